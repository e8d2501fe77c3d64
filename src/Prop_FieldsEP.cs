/*
 * Supports table fields in a property grid. PropField wraps one EPField and PropFields wraps a
 * FieldList; each is paired with a descriptor that creates it in clsInit and runs its selection
 * dialog. FieldList is an array-backed list of EPField objects, null when empty, matched by name
 * in any letter case, with an IList surface built on its own add and delete methods. Values of the
 * wrong type are replaced by empty objects through ToEPField and ToFieldList, and serialization
 * stores the wrapped object under one key.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.Serialization;
namespace CyvoLix
{
	//*********************************************************************
	//	PropField
	[Serializable]
	public class PropField:clsProperty,ISerializable,ICloneable
	{
		/// <summary>
		/// A real EPField comes back as the same object; anything else, null included, yields a
		/// fresh empty field.
		/// </summary>
		public static EPField ToEPField(object p)
		{
			if(p == null)
				return new EPField();
			if(p is EPField)
				return (EPField)p;
			return new EPField();
		}
		public PropField():
			base()
		{
			oValue = new EPField();;
		}
		public PropField(object p):
			base()
		{
			oValue = ToEPField(p);
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		/// <summary>
		/// Stores the field under "c", the key the deserialization constructor reads back.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			EPField fl = ToEPField(oValue);			
			info.AddValue("c", fl, typeof(EPField));
		}
		protected PropField(SerializationInfo info, StreamingContext context)
		{
			oValue = info.GetValue("c",typeof(EPField));
		}
		/// <summary>
		/// Only an EPField instance is accepted; anything else returns false and leaves the current
		/// field unchanged.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			if(PropFieldDesc.IsValidValue(oVal))
			{
				oValue = ToEPField(oVal);
				return true;
			}
			return false;
		}
		public override bool IsMultipleValued()
		{
			return false;
		}
		/// <summary>
		/// Single-valued, so the key is ignored and the whole field is replaced.
		/// </summary>
		public override bool setProperty(object key, object oVal)
		{
			return setProperty(oVal);
		}
		public override object getCoreValue(object key)
		{
			return getCoreValue();
		}
		public override object getCoreValue()
		{
			return oValue;
		}
		/// <summary>
		/// Renames the current field in place when it is an EPField; otherwise a new empty field
		/// receives the name.
		/// </summary>
		public override void FromString(string s)
		{
			EPField ff = ToEPField(oValue);
			ff.Name = s;
			oValue = ff;
		}
	}

	public class PropFieldDesc:clsPropertyDesc,ICloneable
	{
		protected override void clsInit()
		{
			objProperty = new PropField();
		}

		//------Delegates----------------------------------
		public fnShowSelectionDialog ShowFieldsDialog = null;
		public bool AllowInPlaceEditing = false;
		//------end-----------------------------------------
		
		public PropFieldDesc():
			base()
		{
		}
		public PropFieldDesc(int idx, bool common, object sample):
			base(idx,common,sample)
		{
		}
		public override clsPropertyDesc Clone2()
		{
			PropFieldDesc p = base.Clone2() as PropFieldDesc;
			p.ShowFieldsDialog = ShowFieldsDialog;
			p.AllowInPlaceEditing = AllowInPlaceEditing;
			return p;
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		public static bool IsValidValue(object v)
		{
			if(v != null && v is EPField)
				return true;
			return false;
		}
		/// <summary>
		/// With ShowFieldsDialog set, the current field goes out in retValue, and the result is
		/// stored only when the delegate returns true. Otherwise the owner must implement
		/// IDataBinder with a non-null Fields list; dlgSelParam then lists those fields, preselects
		/// the current one, and on OK stores the pick through setTypeAndValue. Every other path
		/// returns false.
		/// </summary>
		public override bool showSelectionDialog(System.Windows.Forms.Form frmOwner, ref object retValue)
		{
			EPField cf = objProperty.getCoreValue() as EPField;

			if(ShowFieldsDialog != null)
			{
				retValue = cf;
				if(ShowFieldsDialog(frmOwner, ref retValue))
				{
					objProperty.setProperty(retValue);
					return true;
				}
			}
			else
			{
				string InstName = objProperty.owner.InstanceName;
				IDataBinder db = objProperty.owner as IDataBinder;
				if(db != null)
				{
					FieldList fields = db.Fields;
					if(fields != null)
					{
						dlgSelParam dlg = new dlgSelParam();
						dlg.Text = "Fields of " + InstName;
						dlg.LoadData(fields);
						if(cf != null)
							dlg.SetSelection(cf);
						if(clsAppGlobals.ShowModule(dlg, frmOwner) == DialogResult.OK)
						{
							retValue = dlg.objRet;
							objProperty.setTypeAndValue(dlg.objRet);
							return true;
						}
					}				
				}
			}
			return false;
		}
		public override bool allowInPlaceEditing()
		{
			return AllowInPlaceEditing;
		}
		public override bool useSelectionDialog()
		{
			return true;
		}
	}
	//************************************************************
	//	FieldList
	[Serializable]
	public class FieldList: ISerializable,ICloneable,IList
	{
		public EPField[] fields = null;

		public FieldList():base(){}

		//*****************************************************
		//	properties
		public int Count
		{
			get
			{
				if(fields == null)
					return 0;
				return fields.Length;
			}
		}
		/// <summary>
		/// Out-of-range reads return null, but the setter indexes the array directly and needs a
		/// valid index.
		/// </summary>
		public EPField this[int index]
		{
			get
			{
				if(index >= 0 && index < Count)
					return fields[index];
				return null;
			}
			set
			{
				fields[index] = value;
			}
		}
		/// <summary>
		/// First field whose name matches in any letter case, or null.
		/// </summary>
		public EPField this[string name]
		{
			get
			{
				string s = name.ToUpper();				
				for(int i = Count, j = 0; j < i; j++)
				{
					if(fields[j].Name.ToUpper() == s)
						return fields[j];
				}
				return null;
			}
		}
		/// <summary>
		/// Table name and field name must both match, ignoring case.
		/// </summary>
		public EPField FindField(string table, string name)
		{
			string s = table.ToUpper();
			string n = name.ToUpper();
			for(int i = Count, j = 0; j < i; j++)
			{
				if(fields[j].FromTableName.ToUpper() == s && fields[j].Name.ToUpper() == n)
					return fields[j];
			}
			return null;
		}
		public int FindFieldIndex(string name)
		{
			string s = name.ToUpper();				
			for(int i = Count, j = 0; j < i; j++)
			{
				if(fields[j].Name.ToUpper() == s)
					return j;
			}
			return -1;
		}

		public void SetDefaultEditor()
		{
			if(fields != null)
			{
				for(int i = 0; i < fields.Length; i++)
					fields[i].SetDefaultEditor();
			}
		}
		public void AdjustEditor()
		{
			if(fields != null)
			{
				for(int i = 0; i < fields.Length; i++)
					if(fields[i].editor != null)
						fields[i].editor.SetFieldsAttribute(this);
			}
		}

		public bool HasRowID()
		{
			if(fields != null)
			{
				for(int i = 0; i < fields.Length; i++)
					if(fields[i].Indexed)
						return true;
					else if(fields[i].IsIdentity)
						return true;
			}
			return false;
		}
		public bool HasIdentity()
		{
			if(fields != null)
			{
				for(int i = 0; i < fields.Length; i++)
					if(fields[i].IsIdentity)
						return true;
			}
			return false;
		}
		//*****************************************************
		//	methods
		public override string ToString()
		{
			string ss = "";
			for(int i = Count, j = 0; j < i; j++)
			{
				if(ss.Length > 0)
					ss += ",";
				ss += this[j].Name;
			}
			return ss;
		}
		/// <summary>
		/// Appends fld and returns its new index. If a field with the same name in any letter case
		/// exists, it returns -1 and changes nothing. Example: with A and B, adding C returns 2 and
		/// adding "a" returns -1.
		/// </summary>
		public int AddField(EPField fld)
		{
			int i = -1;
			if(this[fld.Name] == null)
			{
				if(fields == null)
				{
					i = 0;
					fields = new EPField[1];
				}
				else
				{
					i = fields.Length;
					EPField[] nflds = new EPField[i + 1];
					for(int n = 0; n < i; n++)
						nflds[n] = fields[n];
					fields = nflds;
				}
				fields[i] = fld;
			}
			return i;
		}
		/// <summary>
		/// Same as AddField without the name check, so duplicates can coexist; the name indexer and
		/// FindFieldIndex then find only the first.
		/// </summary>
		public int AddFieldDup(EPField fld)
		{
			int i;
			if(fields == null)
			{
				i = 0;
				fields = new EPField[1];
			}
			else
			{
				i = fields.Length;
				EPField[] nflds = new EPField[i + 1];
				for(int n = 0; n < i; n++)
					nflds[n] = fields[n];
				fields = nflds;
			}
			fields[i] = fld;
			return i;
		}
		/// <summary>
		/// Copies all but slot k into an array one shorter: with four fields and k=1, slots 0,1,2
		/// receive fields 0,2,3. An out-of-range k returns false. Removing the only field leaves
		/// fields null.
		/// </summary>
		public bool DeleteField(int k)
		{
			int i = Count;
			if(k >= 0 && k < i)
			{
				if(i == 1)
				{
					fields = null;
				}
				else
				{
					EPField[] fld = new EPField[i - 1];
					int n = k;
					for(int j = 0;  j < i; j++)
					{
						if(j < k)
							fld[j] = fields[j];
						else if(j > k)
						{
							fld[n] = fields[j];
							n++;
						}
					}
					fields = fld;
				}
				return true;
			}
			return false;
		}		
		public bool DeleteField(string name)
		{
			int i = FindFieldIndex(name);
			return i >= 0 && DeleteField(i);
		}
		/// <summary>
		/// Adds clones, so the two lists share no EPField objects; names already present are
		/// skipped by AddField.
		/// </summary>
		public void AppendList(FieldList lst)
		{
			if(lst.fields != null && lst.fields.Length > 0)
				for(int i = 0; i < lst.fields.Length; i ++)
					AddField((EPField)lst.fields[i].Clone());
		}
		/// <summary>
		/// Also rewrites each moved field's Index to match its new slot. Equal or out-of-range
		/// positions do nothing.
		/// </summary>
		public void SwapFields(int i, int j)
		{
			if(fields != null && i != j && i >= 0 && i < fields.Length && j >= 0 && j < fields.Length)
			{
				EPField f = fields[i];
				fields[i] = fields[j];
				fields[i].Index = i;
				fields[j] = f;
				fields[j].Index = j;
			}
		}
		/// <summary>
		/// Writes the count under "n" and the fields under "s0", "s1" and so on. The constructor
		/// below reads them back in that order and leaves fields null for a count of 0.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			int n = Count;
			info.AddValue("n",n);
			for(int i = 0; i < n; i++)
				info.AddValue("s" + i.ToString(), fields[i], typeof(EPField));			
		}
		protected FieldList(SerializationInfo info, StreamingContext context)
		{
			int n = info.GetInt32("n");
			if(n > 0)
			{
				fields = new EPField[n];
				for(int i = 0; i < n; i++)
					fields[i] = (EPField)info.GetValue("s" + i.ToString(),typeof(EPField));
			}
		}
		/// <summary>
		/// Deep copy: each EPField is cloned, so edits to the copy don't reach this list.
		/// </summary>
		public object Clone()
		{
			FieldList f = new FieldList();
			int n = Count;
			if(n > 0)
			{
				f.fields = new EPField[n];
				for(int i = 0; i < n; i++)
					f.fields[i] = (EPField)fields[i].Clone();
			}
			return f;
		}
		//--------IList----------------------------------------------------------
		public bool IsReadOnly
		{
			get{return false;}
		}
		/// <summary>
		/// A non-EPField value is wrapped in a new EPField built from the index and the value's
		/// text. Out-of-range sets are ignored.
		/// </summary>
		object IList.this[int index]
		{
			get
			{
				if(index >= 0 && index < Count)
					return fields[index];
				return null;
			}
			set
			{
				if(index >= 0 && index < Count)
				{
					if(value == null)
						fields[index] = null;
					else
						if(value is EPField)
							fields[index] = (EPField)value;
						else
							fields[index] = new EPField(index, value.ToString());
				}
			}
		}

		public void RemoveAt(int index)
		{
			if(fields != null)
			{
				int n = fields.Length;
				if(index >= 0 && index < n)
				{
					if(n == 1)
					{
						fields = null;
						return;
					}
					DeleteField(index);
				}
			}
		}
		/// <summary>
		/// The clamped index only serves as the new field's constructor argument. The field itself
		/// goes through AddField, which appends at the end and skips duplicate names.
		/// </summary>
		public void Insert(int index, object value)
		{
			if(value != null && index >= 0)
			{
				EPField ef = value as EPField;

				if(index > Count)
					index = Count;
				if(ef == null)
					ef = new EPField(index, value.ToString());
				AddField(ef);
			}
		}
		/// <summary>
		/// Remove, Contains and IndexOf treat value.ToString() as a field name and match it in any
		/// letter case.
		/// </summary>
		public void Remove(object value)
		{
			if(value != null)
				DeleteField(value.ToString());
		}
		public bool Contains(object value)
		{
			return value != null && this[value.ToString()] != null;
		}
		public void Clear()
		{
			fields = null;
		}

		public int IndexOf(object value)
		{
			if(value != null && fields != null)
			{
				string s = value.ToString().ToUpper();
				for(int i = Count, j = 0; j < i; j++)
				{
					if(fields[j].Name.ToUpper() == s)
						return j;
				}
			}
			return -1;
		}
		/// <summary>
		/// A non-EPField value becomes a new field named by its text, with the current count as
		/// index. Returns -1 when the name already exists.
		/// </summary>
		public int Add(object value)
		{	
			EPField ef = value as EPField;

			if(ef == null)
				ef = new EPField(Count, value.ToString());
			return AddField(ef);
		}
		public bool IsFixedSize
		{
			get{return false;}
		}
		//ICollection:
		public bool IsSynchronized
		{
			get{return false;}
		}
		public void CopyTo(System.Array array, int index)
		{}
		public object SyncRoot
		{
			get{return null;}
		}
		//IEnumerable:
		public IEnumerator GetEnumerator()
		{
			return null;
		}
	}
	//*********************************************************************
	//	PropFields
	[Serializable]
	public class PropFields:clsProperty,ISerializable,ICloneable, IPropertyIndexer
	{
		/// <summary>
		/// Same coercion as ToEPField: a FieldList comes back as the same object, anything else
		/// gives a new empty list.
		/// </summary>
		public static FieldList ToFieldList(object p)
		{
			if(p == null)
				return new FieldList();
			if(p is FieldList)
				return (FieldList)p;
			return new FieldList();
		}
		public PropFields():
			base()
		{
			oValue = new FieldList();;
		}
		public PropFields(object p):
			base()
		{
			oValue = ToFieldList(p);
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			FieldList fl = ToFieldList(oValue);			
			info.AddValue("c", fl, typeof(FieldList));
		}
		protected PropFields(SerializationInfo info, StreamingContext context)
		{
			oValue = info.GetValue("c",typeof(FieldList));
		}

		/// <summary>
		/// Null empties the current list in place instead of replacing it, so every holder of that
		/// FieldList sees it cleared. Otherwise only a FieldList is accepted.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			if(oVal == null)
			{
				FieldList fl1 = ToFieldList(oValue);
				fl1.fields = null;
				oValue = fl1;
				return true;
			}
			if(PropFieldsDesc.IsValidValue(oVal))
			{
				oValue = ToFieldList(oVal);
				return true;
			}
			return false;
		}
		public override bool IsMultipleValued()
		{
			return true;
		}
		/// <summary>
		/// A string key is first matched as a field name in any letter case; failing that, the key
		/// is converted to an int position. An EPField value replaces the field in that slot, and
		/// any other value is written to the field's Value. Conversion and lookup exceptions are
		/// swallowed, and the result is true whenever key, value and the current list are all
		/// non-null.
		/// </summary>
		public override bool setProperty(object key, object oVal)
		{
			bool bRet = false;

			if(key!= null && oVal != null && oValue != null) 
			{
				try
				{
					int nIndex = -1;
					string s;
					FieldList fields = ToFieldList(oValue);
					if(key.GetType().Equals(typeof(string)))
					{
						s = key.ToString().ToUpper();
						for(int i = 0; i < fields.Count; i++)
						{
							if(s == fields[i].Name.ToUpper())
							{
								nIndex = i;
								break;
							}
						}
					}
					if(nIndex < 0)
						nIndex = Convert.ToInt32(key);
					if(nIndex >= 0 && nIndex < fields.Count)
					{
							if(oVal is EPField)
								fields.fields[nIndex] = (EPField)oVal;
							else
								fields.fields[nIndex].Value = oVal;
						oValue = fields;
					}
				}
				catch
				{}
				bRet = true;
			}
			return bRet;
		}
		/// <summary>
		/// String keys are looked up by name first, then the key is tried as a position. A
		/// non-numeric string makes Convert.ToInt32 throw; getCoreValue catches that and returns
		/// null.
		/// </summary>
		private EPField getField(object key)
		{
			EPField fld = null;
			FieldList fields = ToFieldList(oValue);
			if(key.GetType().Equals(typeof(string)))
				fld = fields[key.ToString()];
			if(fld == null)
			{
				//	try to convert it as number
				int nk =  Convert.ToInt32(key);
				if( nk >= 0 && nk <  fields.Count)
					fld = fields[nk];
			}
			return fld;
		}
		public override object getCoreValue(object key)
		{
			try
			{
				EPField fld = getField(key);
				if(fld != null)
					return fld.Value;
			}
			catch
			{
			}
			return null;
		}
		public override bool GetFirstItem(ref object itemKey, ref object itemValue)
		{
			FieldList fields = ToFieldList(oValue);
			if(fields.Count > 0)
			{
				itemKey = fields[0].Name;
				itemValue = fields[0].Value;
				return true;
			}
			return false;
		}
		/// <summary>
		/// Finds currentKey by exact, case-sensitive name and returns the field after it. The last
		/// field or an unknown name yields false.
		/// </summary>
		public override bool GetNextItem(object currentKey, ref object nextKey, ref object nextValue)
		{
			FieldList fields = ToFieldList(oValue);
			try
			{
				string s = clsProperty.ToString(currentKey);
				for(int i = 0; i < fields.Count - 1; i++)
				{
					if(fields[i].Name == s)
					{
						i++;
						nextKey = fields[i].Name;
						nextValue = fields[i].Value;
						return true;
					}
				}
			}
			catch
			{
			}
			return false;
		}
		public override object getCoreValue()
		{
			return oValue;
		}
		//	for name indexing
		public object SelectIndex(System.Windows.Forms.Form caller, object indexer)
		{
			FieldList fields = ToFieldList(oValue);
			if(fields != null && fields.Count > 0)
			{
				string s = clsProperty.ToString(indexer);
				s = s.ToUpper();
				dlgSelectString dlg = new dlgSelectString();
				for(int i = 0; i < fields.Count; i++)
				{
					dlg.LoadData(fields[i].Name);
					if(s == fields[i].Name.ToUpper())
						dlg.SetSel(i);
				}
				if(clsAppGlobals.ShowModule(dlg, caller) == DialogResult.OK)
					return dlg.sRet;
			}
			return null;
		}
		public string IndexerName
		{
			get
			{
				return "Field Name";
			}
		}
		public bool TypeInEdit
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Builds a new name-to-field table on each read. Hashtable.Add throws on a repeated name,
		/// which fields added through AddField never have.
		/// </summary>
		public Hashtable ValueCollection
		{
			get
			{
				Hashtable lst = new Hashtable();
				FieldList fields = ToFieldList(oValue);
				if(fields != null && fields.Count > 0)
				{
					for(int i = 0; i < fields.Count; i++)					
						lst.Add(fields[i].Name, fields[i]);
				}
				return lst;
			}
		}
		public bool AsProperty
		{
			get
			{
				return true;
			}
		}
		public void OnLoad()
		{}
		public int IconType
		{
			get
			{
				return 10;
			}
		}
		public clsPropertyDesc CreateValueDescObject(object AdditionalID)
		{
			return new clsPropertyDesc();
		}
	}

	public class PropFieldsDesc:clsPropertyDesc, ICloneable,IMultipleValue
	{
		protected override void clsInit()
		{
			objProperty = new PropFields();
		}
		//------Delegates----------------------------------
		public fnShowSelectionDialog ShowFieldsDialog = null;
		//------end-----------------------------------------
		public PropFieldsDesc():
			base()
		{
		}
		public PropFieldsDesc(int idx, bool common, object sample):
			base(idx,common,sample)
		{
		}
		public override clsPropertyDesc Clone2()
		{
			PropFieldsDesc p = base.Clone2() as PropFieldsDesc;
			p.ShowFieldsDialog = ShowFieldsDialog;
			return p;
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		public static bool IsValidValue(object v)
		{
			if(v != null && v is FieldList)
				return true;
			return false;
		}
		/// <summary>
		/// Unlike PropFieldDesc, nothing is stored here: the delegate's retValue is left to the
		/// caller. Returns false when no delegate is set.
		/// </summary>
		public override bool showSelectionDialog(System.Windows.Forms.Form frmOwner, ref object retValue)
		{
			if(ShowFieldsDialog != null)
				return ShowFieldsDialog(frmOwner, ref retValue);
			else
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

		private object _activeField = null;
		public object CurrentName
		{
			get
			{
				return _activeField;
			}
			set
			{
				_activeField = value;
			}
		}
	}
}
