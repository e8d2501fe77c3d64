/*
 * Edits and stores an ordered list of file properties. clsFileList keeps clsPropFile entries in a
 * plain array that is reallocated on each insert or removal and is null when empty.
 * clsPropFileList wraps one such list as a property value and deep-copies it when cloned.
 * clsPropFileListDesc shows an editing dialog, or a caller-supplied OnShowDialog delegate, and
 * writes the result back into the property. Entry values read back through getCoreValue are
 * resolved paths, so searches and display text use those.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Data;



namespace CyvoLix
{
	#region clsPropFileListDesc
	/// <summary>
	/// The descriptor for clsPropFileList
	/// </summary>
	public class clsPropFileListDesc : clsPropertyDesc, ICloneable
	{
		protected override void clsInit()
		{
			objProperty = new clsPropFileList();
		}

		public string sFileter = "";
		public string sTitle = "";
		public fnShowSelectionDialog OnShowDialog = null;
		public string RestrictToFolder = "";

		public clsPropFileListDesc()
		{
		}

		public clsPropFileListDesc(int idx, bool common, object sample): base(idx, common, sample)
		{
		}

		#region ICloneable Members

		object ICloneable.Clone()
		{
			return Clone2();
		}

		#endregion

		/// <summary>
		/// A supplied OnShowDialog replaces the built-in dialog entirely. Otherwise the dialog's
		/// asRet names are copied into the current list by resizing it and filling each slot, and
		/// the list is stored through setProperty. The method returns false in both outcomes.
		/// </summary>
		public override bool showSelectionDialog(System.Windows.Forms.Form frmOwner, ref object retValue)
		{
			if(OnShowDialog != null)
				return OnShowDialog(frmOwner, ref retValue);
			clsFileList fl = clsPropFileList.ToFileList(objProperty.getCoreValue());
			dlgPropFileList dlg = new dlgPropFileList();
			dlg.LoadData(fl, sFileter, sTitle);
			dlg.RestrictToFolder = RestrictToFolder;
			if(clsAppGlobals.ShowModule(dlg, frmOwner) == DialogResult.OK)
			{
				fl.SetSize(dlg.asRet.Length);
				for(int i = 0; i < dlg.asRet.Length; ++i)
				{
					fl.SetFile(i, dlg.asRet[i]);
				}
				objProperty.setProperty(fl);
			}
			return false;
		}

		public override bool allowInPlaceEditing()
		{
			return false;
		}

		public override bool useSelectionDialog()
		{
			return true;
		}

		public override string ToDispString()
		{
			return objProperty.ToDispString();
		}
	}
	#endregion

	/// <summary>
	/// FileList class
	/// </summary>
	[Serializable]
	public class clsFileList : ISerializable, ICloneable, IList
	{
		#region private properties
		/// <summary>
		/// Null stands for an empty list, and Count reports 0 for it.
		/// </summary>
		private clsPropFile[] files = null;
		#endregion

		public clsFileList()
		{
		}
		/// <summary>
		/// Appends "; " after each entry's resolved value, so two entries give "x; y; ".
		/// </summary>
		public override string ToString()
		{
			string s = "";
			int Num = this.Count;
			for(int i = 0; i < Num; ++i)
			{
				s += clsProperty.ToString(files[i].getCoreValue());
				s += "; ";
			}
			return s;
		}
		public clsFileList(clsPropFile[] a)
		{
			files = a;
		}
		#region public properties
        public int Count
        {
            get
            {
                if (files == null) return 0;
                return files.Length;
            }
        }
		public void Clear()
		{
			files = null;
		}
		public clsPropFile this[int index]
        {
			get
			{
				if(index >= 0 && index < Count)
					return files[index];
				return null;
			}
		}

		/// <summary>
		/// A null slot, as left by SetSize, gets a new clsPropFile before the name is set. An index
		/// outside the list appends instead, so SetFile(7, s) on a three-entry list adds s at
		/// position 3.
		/// </summary>
		public void SetFile(int index, string file)
		{
			if(index >= 0 && index < Count)
			{
				if(files[index] == null)
					files[index] = new clsPropFile();

				files[index].setProperty(file);
				return;
			}
			AddFile(file);
		}

		public void SetFile(int index, clsPropFile file)
		{
			if(index >= 0 && index < Count)
			{
				files[index] = file;
				return;
			}
			AddFile(file);
		}

		/// <summary>
		/// Truncates or pads with null slots while keeping the leading entries. Three entries
		/// resized to 5 keep entries 0 to 2 and leave slots 3 and 4 null. Resizing a non-empty list
		/// to 0 leaves an empty array rather than null.
		/// </summary>
		public void SetSize(int Size)
		{
			int Num = this.Count;
			if(Size != Num)
			{
				clsPropFile [] a = new clsPropFile[Size];
				for(int i = 0; i < Size && i < Num; ++i)
				{
					a[i] = files[i];
				}
				files = a;
			}
		}

		/// <summary>
		/// Wraps the name in a new clsPropFile, copies the array into one that is a slot larger,
		/// and returns the new entry.
		/// </summary>
		public clsPropFile AddFile(string s)
		{
			clsPropFile p = new clsPropFile(s);
            int Num;
			if(files == null)
			{
				files = new clsPropFile[1];
				Num = 0;
			}
			else
			{
				Num = files.Length;
                clsPropFile[] a = new clsPropFile[Num + 1];
				for(int i = 0; i < Num; ++i)
				{
					a[i] = files[i];
				}
				files = a;
			}
			files[Num] = p;
			return p;
		}

		/// <summary>
		/// Null is refused with -1; otherwise the entry is appended and its index is returned.
		/// </summary>
		public int AddFile(clsPropFile obj)
		{
            int Num;
			if(obj == null)
				return -1;
			if(files == null)
			{
				files = new clsPropFile[1];
				Num = 0;
			}
			else
			{
				Num = files.Length;
                clsPropFile[] a = new clsPropFile[Num + 1];
				for(int i = 0; i < Num; ++i)
				{
					a[i] = files[i];
				}
				files = a;
			}
			files[Num] = obj;
			return Num;
		}

        /// <summary>
        /// Returns the removed entry, or null for an index out of range. Removing the only entry
        /// resets the array to null, and later entries shift down by one.
        /// </summary>
        public clsPropFile RemoveFile(int index)
        {
            clsPropFile p = null;
            if (index >= 0 && index < Count)
            {
                p = files[index];
                int Num = files.Length;
                if (Num <= 1)
                    files = null;
                else
                {
                    clsPropFile[] a = new clsPropFile[Num - 1];
                    for (int i = 0; i < Num; ++i)
                    {
                        if (i < index)
                            a[i] = files[i];
                        else if (i > index)
                            a[i - 1] = files[i];
                    }
                    files = a;
                }
            }
            return p;
		}

        public void SwitchFiles(int i1, int i2)
        {
            int Num = this.Count;
            if(i1 >= 0 && i1 < Num && i2 >= 0 && i2 < Num)
			{
                clsPropFile p = files[i1];
                files[i1] = files[i2];
                files[i2] = p;
			}
		}

		#endregion
		         
		#region ISerializable Members

		/// <summary>
		/// Stores the count under "n" and each entry under "i" plus its index, as "i0", "i1". The
		/// serialization constructor reads them back in the same order and treats a negative count
		/// as zero.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			int Num = this.Count;
			info.AddValue("n", Num);
			for(int i = 0; i < Num; ++i)
			{
				info.AddValue("i"+i.ToString(), files[i], typeof(clsPropFile));
			}
		}

		protected clsFileList(SerializationInfo info, StreamingContext context)
		{
			int Num = info.GetInt32("n");
			if(Num < 0)
				Num = 0;
			files = new clsPropFile[Num];
			for(int i = 0; i < Num; ++i)
			{
				files[i] = (clsPropFile)info.GetValue("i"+i.ToString(), typeof(clsPropFile));
			}
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// Makes a deep copy by cloning each entry through Clone2, so edits to the copy leave this
		/// list's entries alone.
		/// </summary>
		public object Clone()
		{
            int Num = this.Count;
			clsPropFile[] a = new clsPropFile[Num];
			for(int i = 0; i < Num; ++i)
			{
				a[i] = (clsPropFile)files[i].Clone2();
			}
			clsFileList fl = new clsFileList(a);
			return fl;
		}
		#endregion

		#region IList Members

		public bool IsReadOnly
		{
			get { return false; }
		}
		object IList.this[int index]
		{
			get
			{
				if(files != null && index >= 0 && index < files.Length)
					return files[index];
				return null;
			}
			// Only replaces an existing slot; an index outside the list is ignored. Values that
			// are not clsPropFile are wrapped in a new one.
			set
			{
				if(files != null && index >= 0 && index < files.Length)
				{
					if(value is clsPropFile)
						files[index] = (clsPropFile)value;
					else
						files[index] = new clsPropFile(value);

				}
			}
		}

        public void RemoveAt(int index)
        {
            if (files != null)
            {
                int Num = files.Length;
                if (index >= 0 && index < Num)
                {
                    if (Num == 1)
                        files = null;
                    else
                    {
                        clsPropFile[] a = new clsPropFile[Num - 1];
                        for (int i = 0; i < Num; ++i)
                        {
                            if (i < index)
                                a[i] = files[i];
                            else if (i > index)
                                a[i - 1] = files[i];
                        }
                        files = a;
                    }
                }
            }
        }

		/// <summary>
		/// Example: for [a, b, c], Insert(1, x) sets Num to 1, moves b and c to slots 2 and 3 and
		/// puts x at 1, giving [a, x, b, c].
		/// </summary>
		public void Insert(int index, object value)
		{
			int Num;
			if(files == null)
			{
				Num = 0;
				files = new clsPropFile[1];
			}
			else
			{
				// An index outside the list appends the value. An index inside it shifts the
				// entries from that index up by one.
				int n = files.Length;
				Num = (index >= 0 && index < n) ? index : n;
				clsPropFile[] a = new clsPropFile[n+1];
				for(int i = 0; i < n; ++i)
				{
					a[i < Num ? i : i + 1] = files[i];
				}
				files = a;
			}
			if(value is clsPropFile)
				files[Num] = (clsPropFile)value;
			else
				files[Num] = new clsPropFile(value);
		}

		public void Remove(object value)
		{
			int idx = IndexOf(value);
			if(idx >= 0)
			{
				this.RemoveAt(idx);
			}
		}

		/// <summary>
		/// An entry matches by reference when the value is a clsPropFile. Otherwise it matches when
		/// the value's ToString equals the entry's getCoreValue text, which is the resolved path.
		/// IndexOf applies the same test and returns the first matching index.
		/// </summary>
		public bool Contains(object value)
		{
			if(files != null && value != null)
			{
				object oCoreValue;
				string sValue = value.ToString();
				for(int i = 0; i < files.Length; ++i)
				{
					clsPropFile p = value as clsPropFile;
					if(p != null)
					{
						if(files[i] == p)
							return true;
					}
					if(files[i] != null)
					{
						oCoreValue = files[i].getCoreValue();
						if(oCoreValue != null)
							if(sValue == oCoreValue.ToString())
								return true;
					}
				}
			}
			return false;
		}

		public int IndexOf(object value)
		{
			if(files != null && value != null)
			{
				object oCoreValue;
				string sValue = value.ToString();
				for(int i = 0; i < files.Length; ++i)
				{
					clsPropFile p = value as clsPropFile;
					if(p != null)
					{
						if(files[i] == p)
							return i;
					}
					if(files[i] != null)
					{
						oCoreValue = files[i].getCoreValue();
						if(oCoreValue != null)
							if(sValue == oCoreValue.ToString())
								return i;
					}
				}

			}
			return -1;
		}

		/// <summary>
		/// A null value is ignored and -1 is returned. A value that is not a clsPropFile is stored
		/// by its ToString text in a new entry.
		/// </summary>
		public int Add(object value)
		{
			int nIdx = -1;
			if(value != null)
			{
				if(files == null)
				{
					nIdx = 0;
					files = new clsPropFile[1];
				}
				else
				{
					nIdx = files.Length;
					clsPropFile[] a = new clsPropFile[nIdx+1];
					for(int i = 0; i < nIdx; ++i)
					{
						a[i] = files[i];
					}
					files = a;
				}

				if(value is clsPropFile)
					files[nIdx] = (clsPropFile)value;
				else
					files[nIdx] = new clsPropFile(value.ToString());
			}
			return nIdx;
		}

		public bool IsFixedSize
		{
			get { return false; }
		}

		#endregion

		#region ICollection Members

		public bool IsSynchronized
		{
			get { return false; }
		}

		public void CopyTo(Array array, int index)
		{
		}

		public object SyncRoot
		{
			get {	return null; }
		}

		#endregion

		#region IEnumerable Members

		public System.Collections.IEnumerator GetEnumerator()
		{
			return null; 
		}

		#endregion
	}
	#region clsPropFileList
	/// <summary>
	/// Summary description for clsPropFileList.
	/// </summary>
	[Serializable]
	public class clsPropFileList : clsProperty, ISerializable , ICloneable
	{
		#region public functions
		public clsPropFileList() : base()
		{
			oValue = new clsFileList();
		}

		/// <summary>
		/// Returns the value when it is a clsFileList. Null or any other type gives a new empty
		/// list rather than an error, so callers never receive null.
		/// </summary>
		public static clsFileList ToFileList(object v)
		{
			if(v == null)
				return new clsFileList();
			try
			{
				clsFileList m = (clsFileList)v;
				return m;
			}
			catch
			{
			}
			return new clsFileList();
		}

		public clsPropFileList(object p): base()
		{
			oValue = ToFileList(p);
		}

		/// <summary>
		/// Resolves every language entry of each file in place, using clsPropFile.MakeFullPaths on
		/// each entry.
		/// </summary>
		public void MakeFullPaths()
		{
			clsFileList fl = ToFileList(oValue);
			for(int i = 0; i < fl.Count; ++i)
				fl[i].MakeFullPaths();
			oValue = fl;
		}
		#endregion

		#region ICloneable Members

		object ICloneable.Clone()
		{
			return Clone2();
		}

		/// <summary>
		/// Builds the copy from a deep clone of the list, so the two properties share no entries.
		/// </summary>
		public override clsProperty Clone2()
		{
			clsFileList m = ToFileList(oValue);
			return new clsPropFileList(m.Clone());
		}
		#endregion

		#region ISerializable Members

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			clsFileList ml = ToFileList(oValue);
			info.AddValue("f", ml, typeof(clsFileList));
		}

		protected clsPropFileList(SerializationInfo info, StreamingContext context)
		{
			clsFileList ml = (clsFileList)info.GetValue("f", typeof(clsFileList));
			oValue = ml;
		}

		#endregion

		#region clsProperty members
		/// <summary>
		/// Shows only the number of entries, for example "Count=3".
		/// </summary>
		public override string ToDispString()
		{
			clsFileList ml = ToFileList(oValue);
			return "Count=" + ml.Count.ToString();
		}

		/// <summary>
		/// The method for setting the property, from an object upon
		/// the correct type.
		/// </summary>
		/// <param name="oVal"></param>
		/// <returns></returns>
		public override bool setProperty(object oVal)
		{
			// A clsFileList is kept by reference, not copied. Any other IList is copied through
			// Add, which skips null items and turns non-file items into entries from their text.
			// Other values return false and leave the current list unchanged.
			if(oVal != null)
			{
				if(oVal is clsFileList)
				{
					oValue = oVal;
					return true;
				}
				IList f = oVal as IList;
				if(f != null)
				{
					int Num = f.Count;
					clsFileList l = new clsFileList();
					for(int i = 0; i < Num; ++i)
					{
						l.Add(f[i]);
					}
					this.oValue = l;
					return true;
				}
			}
			return false;
		}
		#endregion
	}
	#endregion
}
