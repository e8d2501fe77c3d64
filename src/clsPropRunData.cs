/*
 * Keeps an ordered array of clsRunData entries in the inherited oValue slot and uses it as a
 * collection keyed by name, with names matched case-insensitively. CreateRunData grows the array
 * by copying it into a new one and appends an entry under the first free "dataN" name. SetRunData,
 * GetDataByName, Rename and RemoveDataByName scan that same array in order. Serialization writes
 * the count under "n" and each entry under "d0", "d1" and so on, and the protected constructor
 * reads them back with the same keys. setProperty and getCoreValue look up each entry's missing
 * owner through clsAppGlobals.RequestFindPerformer, and the IPropertyIndexer members offer the
 * names for choosing in a dialog.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	#region clsPropRunData
	[Serializable]
	public class clsPropRunData : clsProperty, System.Runtime.Serialization.ISerializable, ICloneable, IPropertyIndexer
	{
		public clsPropRunData()
		{
			this.oValue = new clsRunData[0];
		}
		/// <summary>
		/// A null argument, or one that is not a clsRunData[], gives an empty array, so oValue
		/// holds an array after construction.
		/// </summary>
		public clsPropRunData(Object p)
		{
			if(p == null) this.oValue = new clsRunData[0];
			else
			{
				try
				{
					clsRunData[] arr = p as clsRunData[];
					if(arr == null) this.oValue = new clsRunData[0];
					else this.oValue = arr;
				}
				catch
				{
					this.oValue = new clsRunData[0];
				}
			}
		}

		#region Clone
		Object ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion

		#region Methods: Data list
		/// <summary>
		/// Picks the smallest k from 1 up whose "data"+k does not match any existing name in lower
		/// case. For example, with names "Data1" and "data3", k=1 collides, k=2 is free, and the
		/// new entry is named "data2".
		/// </summary>
		public clsRunData CreateRunData()
		{
			if(oValue == null) oValue = new clsRunData[0];
			clsRunData[] arr = oValue as clsRunData[];
			clsRunData data = new clsRunData();
			int i;
			int n = arr.Length;
			int k = 1;
			string sName = "";
			bool bExists = true;
			while(bExists)
			{
				sName = "data" + k.ToString();
				bExists = false;
				for(i=0;i<n;i++)
				{
					// Every entry and its sDataName must be non-null here, because ToLower is
					// called on each one.
					string s = arr[i].sDataName.ToLower();
					if(sName.CompareTo(s) == 0)
					{
						bExists = true;
						break;
					}
				}
				k++;
			}
			data.sDataName = sName;
			// The existing entries are copied by reference into an array one slot longer, with the
			// new entry last. oValue is then swapped to the new array, so anyone holding the old
			// array does not see the addition.
			clsRunData[] a = new clsRunData[n+1];
			for(i=0;i<n;i++)
			{
				a[i] = arr[i];
			}
			a[n] = data;
			oValue = a;
			return data;
		}
		public int Count
		{
			get
			{
				if(oValue == null) oValue = new clsRunData[0];
				clsRunData[] arr = oValue as clsRunData[];
				if(arr == null) return 0;
				return arr.Length;
			}
		}
		public clsRunData this[int index]
		{
			get
			{
				if(oValue == null) oValue = new clsRunData[0];
				clsRunData[] arr = oValue as clsRunData[];
				if(arr == null) return null;
				if(index >= 0 && index < arr.Length) return arr[index];
				return null;
			}
		}
		/// <summary>
		/// When no name matches case-insensitively, the new entry first gets a generated name and
		/// is then renamed to sName with its casing kept. The value goes into the data field in
		/// both cases.
		/// </summary>
		public void SetRunData(string sName, object val)
		{
			clsRunData data = GetDataByName(sName);
			if(data == null)
			{
				data = CreateRunData();
				data.sDataName = sName;
			}
			data.data = val;
		}
		public object GetRunData(string sName)
		{
			clsRunData data = GetDataByName(sName);
			// The value comes from getDataValue, not from the raw data field.
			if(data != null) return data.getDataValue();
			return null;
		}
		/// <summary>
		/// Checks every index except idx for a case-insensitive clash, so renaming an entry to
		/// another casing of its own name succeeds. On a clash it returns false and changes
		/// nothing. idx must be a valid index and sName0 must be non-null.
		/// </summary>
		public bool Rename(int idx, string sName0)
		{
			string sName = sName0.ToLower();
			if(oValue == null) oValue = new clsRunData[0];
			clsRunData[] arr = oValue as clsRunData[];
			int n = arr.Length;
			bool bExists = false;
			for(int i=0;i<n;i++)
			{
				if(i != idx)
				{
					string s = arr[i].sDataName.ToLower();
					if(sName.CompareTo(s) == 0)
					{
						bExists = true;
						break;
					}
				}
			}
			if(!bExists)
			{
				arr[idx].sDataName = sName0;
				return true;
			}
			return false;
		}
		/// <summary>
		/// A null name returns null. Otherwise the first case-insensitive match wins.
		/// </summary>
		public clsRunData GetDataByName(string sName)
		{
			if(sName == null) return null;
			sName = sName.ToLower();
			if(oValue == null) oValue = new clsRunData[0];
			clsRunData[] arr = oValue as clsRunData[];
			clsRunData ret = null;
			for(int i=0;i<arr.Length;i++)
			{
				string s = arr[i].sDataName.ToLower();
				if(sName.CompareTo(s) == 0)
				{
					ret = arr[i];
					break;
				}
			}
			return ret;
		}
		/// <summary>
		/// sName must be non-null, because it is lowered before any check. The first match is
		/// dropped by copying the others, in order, into an array one slot shorter. For example,
		/// removing the middle of three entries leaves the old [0] and [2]. With no match it
		/// returns null and oValue is left as it was.
		/// </summary>
		public clsRunData RemoveDataByName(string sName)
		{
			sName = sName.ToLower();
			if(oValue == null) oValue = new clsRunData[0];
			clsRunData[] arr = oValue as clsRunData[];
			clsRunData ret = null;
			int n = arr.Length;
			for(int i=0;i<n;i++)
			{
				string s = arr[i].sDataName.ToLower();
				if(sName.CompareTo(s) == 0)
				{
					clsRunData[] a = new clsRunData[n-1];
					ret = arr[i];
					int k = 0;
					for(int j=0;j<n;j++)
					{
						if(j != i)
						{
							a[k] = arr[j];
							k++;
						}
					}
					oValue = a;
					break;
				}
			}
			return ret;
		}
		#endregion

		#region ISerializable
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			if(oValue == null) oValue = new clsRunData[0];
			clsRunData[] arr = oValue as clsRunData[];
			if(arr == null)
			{
				arr = new clsRunData[0];
				oValue = arr;
			}
			// The "n" count and the "d"+index keys must stay in step with the deserializing
			// constructor below.
			info.AddValue("n", arr.Length);
			for(int i=0;i<arr.Length;i++)
			{
				if(arr[i] == null) arr[i] = CreateRunData();
				info.AddValue("d" + i.ToString(), arr[i], typeof(clsRunData));
			}
		}

		// The special constructor is used to deserialize values.
		protected clsPropRunData( SerializationInfo info, StreamingContext context ) 
		{
			// Rebuilds the array by reading "n" and then every "d"+i key written by GetObjectData,
			// in the same order.
			int n = info.GetInt32("n");
			clsRunData[] arr = new clsRunData[n];
			for(int i=0;i<arr.Length;i++)
			{
				arr[i] = (clsRunData)info.GetValue("d" + i.ToString(), typeof(clsRunData));
			}
			oValue = arr;
		}
		#endregion

		public override bool IsMultipleValued()
		{
			return true;
		}
		/// <summary>
		/// Needs a non-null key, value and oValue. The key is turned into a string and passed to
		/// SetRunData, which adds an entry when the name is absent.
		/// </summary>
		public override bool setProperty(object key, object oVal)
		{
			bool bRet = false;
			if(key != null && oVal != null && oValue != null)
			{
				SetRunData(key.ToString(), oVal);
				bRet = true;
			}
			return bRet;
		}
		/// <summary>
		/// A null argument clears oValue, and the other accessors put an empty array back on
		/// demand. A value that is not a clsRunData[] returns false and leaves the current value
		/// untouched. An array is adopted as it is, and each entry's data is pushed to its owner,
		/// which is looked up by PageID and PerformerID if it is missing.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			if(oVal == null) oValue = null;
			else
			{
				clsRunData[] arr = oVal as clsRunData[];
				if(arr == null) return false;
				oValue = oVal;
				for(int i=0;i<arr.Length;i++)
				{
					if(arr[i].owner == null && clsAppGlobals.RequestFindPerformer != null)
						arr[i].owner = clsAppGlobals.RequestFindPerformer(arr[i].PageID, arr[i].PerformerID, true, false);
					if(arr[i].owner != null) arr[i].owner.setRunData(arr[i].sDataName, arr[i].data);
				}
			}
			return true;
		}
		public override Object getCoreValue(object key)
		{
			// The key is cast to string, so a key of any other type throws InvalidCastException.
			return GetRunData((string)key);
		}
		public override bool GetFirstItem(ref object itemKey, ref object itemValue)
		{
			if(oValue == null) oValue = new clsRunData[0];
			clsRunData[] arr = oValue as clsRunData[];
			if(arr.Length > 0)
			{
				itemKey = arr[0].sDataName;
				itemValue = arr[0].getDataValue();
				return true;
			}
			return false;
		}
		/// <summary>
		/// Finds currentKey by exact, case-sensitive comparison and returns the entry after it. For
		/// example, with names a, b, c: "b" gives "c", while "c" or an unknown key gives false,
		/// because the scan stops before the last index. Exceptions are swallowed and also give
		/// false.
		/// </summary>
		public override bool GetNextItem(object currentKey, ref object nextKey, ref object nextValue)
		{
			if(oValue == null) oValue = new clsRunData[0];
			clsRunData[] arr = oValue as clsRunData[];
			try
			{
				string sKey = clsProperty.ToString(currentKey);
				for(int i=0;i<arr.Length-1;i++)
				{
					if(arr[i].sDataName == sKey)
					{
						i++;
						nextKey = arr[i].sDataName;
						nextValue = arr[i].getDataValue();
						return true;
					}
				}
			}
			catch
			{}
			return false;
		}
		/// <summary>
		/// Fills in missing owners and then returns the live array itself, so changes made by the
		/// caller affect this property.
		/// </summary>
		public override Object getCoreValue()
		{
			if(oValue == null) return null;
			clsRunData[] arr = oValue as clsRunData[];
			if(arr == null) return null;
			for(int i=0;i<arr.Length;i++)
			{
				if(arr[i].owner == null && clsAppGlobals.RequestFindPerformer != null)
					arr[i].owner = clsAppGlobals.RequestFindPerformer(arr[i].PageID, arr[i].PerformerID, true, false);
			}
			return arr;
		}
		/// <summary>
		/// Shows at most the first 10 entries, each as "name" or "name=value" followed by "; ". For
		/// example, 12 entries show 10 items and then " ...". A clsPropPerformerProp value is shown
		/// through its own ToDispString.
		/// </summary>
		public override string ToDispString()
		{
			clsRunData[] arr = oValue as clsRunData[];
			if(arr != null)
			{
				int n = arr.Length;
				if(n > 10) n = 10;
				string sRet = "";
				for(int i=0;i<n;i++)
				{
					if(arr[i].data == null) sRet += arr[i].sDataName;
					else
					{
						clsPropPerformerProp p = arr[i].data as clsPropPerformerProp;
						if(p == null)
							sRet = sRet+arr[i].sDataName + "=" + arr[i].data.ToString();
						else
							sRet = sRet+arr[i].sDataName+"="+ p.ToDispString();
					}
					sRet += "; ";
				}
				if(n < arr.Length) sRet += " ...";
				return sRet;
			}
			if(oValue != null) return oValue.ToString();
			return "";
		}

		#region IPropertyIndexer Members
		/// <summary>
		/// Loads every name into dlgSelectString and preselects the one that equals indexer when
		/// both are upper-cased. It returns the chosen string on OK, and null when the dialog is
		/// cancelled or the array is empty.
		/// </summary>
		public object SelectIndex(Form caller, object indexer)
		{
			clsRunData[] arr = oValue as clsRunData[];
			if(arr != null)
			{
				int n = arr.Length;
				if(n > 0)
				{
					string s = clsProperty.ToString(indexer);
					s = s.ToUpper();
					dlgSelectString dlg = new dlgSelectString();
					for(int i=0;i<n;i++)
					{
						dlg.LoadData(arr[i].sDataName);
						if(s == arr[i].sDataName.ToUpper()) dlg.SetSel(i);
					}
					if(clsAppGlobals.ShowModule(dlg, caller) == DialogResult.OK)
						return dlg.sRet;
				}
			}
			return null;
		}
		public string IndexerName
		{
			get
			{
				return "Data name";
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
		/// Builds a new Hashtable on each call, keyed by name. Hashtable keys are case-sensitive,
		/// so "A" and "a" can both be added, but two identical names make Add throw.
		/// </summary>
		public Hashtable ValueCollection
		{
			get
			{
				Hashtable tbl = new Hashtable();
				clsRunData[] arr = oValue as clsRunData[];
				if(arr != null)
				{
					for(int i=0;i<arr.Length;i++)
					{
						tbl.Add(arr[i].sDataName, arr[i]);
					}
				}
				return tbl;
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
		{
		}
		public int IconType
		{
			get
			{
				return 11;
			}
		}
		public clsPropertyDesc CreateValueDescObject(object AdditionalID)
		{
			clsRunData data = GetDataByName(AdditionalID.ToString());
			if(data == null) return new clsPropertyDesc();
			return new clsPropertyDesc();
		}
		#endregion
	}
	#endregion
}
