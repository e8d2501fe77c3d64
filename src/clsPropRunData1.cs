/*
 * Wraps a single clsRunData in oValue through clsPropRunData1, and pairs it with
 * clsPropRunData1Desc, which edits it through dlgEditRunData and reports a file it names for
 * distribution. setProperty adopts a clsRunData and pushes its data to the owner, and it wraps any
 * other value as the data of a new clsRunData. getCoreValue unwraps the entry back to its value.
 * GetFiles and SetFile treat a string data value as a file path, which is resolved through
 * clsPropFile.GetFilePath.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace CyvoLix
{
	[Serializable]
	public class clsPropRunData1 : clsProperty, System.Runtime.Serialization.ISerializable, ICloneable
	{
		public clsPropRunData1()
		{
			this.oValue = new clsRunData();
		}
		/// <summary>
		/// A null argument, or anything that is not a clsRunData, gives a fresh entry.
		/// </summary>
		public clsPropRunData1(Object p)
		{
			if(p == null) this.oValue = new clsRunData();
			else
			{
				try
				{
					clsRunData arr = p as clsRunData;
					if(arr == null) this.oValue = new clsRunData();
					else this.oValue = arr;
				}
				catch
				{
					this.oValue = new clsRunData();
				}
			}
		}

		#region Clone
		Object ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion
	
		#region ISerializable
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			if(oValue == null) oValue = new clsRunData();
			// Stores the whole entry under "d" together with its runtime type.
			info.AddValue("d", oValue, oValue.GetType());
		}

		// The special constructor is used to deserialize values.
		protected clsPropRunData1( SerializationInfo info, StreamingContext context ) 
		{
			// The temporary clsRunData only supplies the type for GetValue, and the stored value
			// then replaces it.
			if(oValue == null) oValue = new clsRunData();
			oValue = info.GetValue("d", oValue.GetType());
		}
		#endregion

		/// <summary>
		/// Sends values through setProperty so that both paths share the same wrapping rules.
		/// </summary>
		public override bool fromObject(object val)
		{
			return setProperty(val);
		}
		public override bool setProperty(object oVal)
		{
			// A null value returns false and keeps the current entry.
			if(oVal != null) 
			{
				clsRunData Arr = oVal as clsRunData;
				if(Arr == null)
				{
					// A plain value, for example a string path, becomes the data of a new entry,
					// and that entry replaces the old one.
					Arr = new clsRunData();
					this.oValue = Arr;
					Arr.data = oVal;
				}
				else
				{
					// An adopted entry whose owner is missing is looked up by PageID and
					// PerformerID. Its data is pushed to the owner only when one is found.
					this.oValue = oVal;
					if(Arr.owner == null)
					{
						if(clsAppGlobals.RequestFindPerformer != null)
							Arr.owner = clsAppGlobals.RequestFindPerformer(Arr.PageID, Arr.PerformerID, true, false);
					}
					if(Arr.owner != null) Arr.owner.setRunData(Arr.sDataName, Arr.data);
				}
				return true;
			}
			return false;
		}
		public override Object getCoreValue()
		{
			if(oValue == null) return null;
			clsRunData arr = oValue as clsRunData;
			// When oValue is not a clsRunData, it is returned as it is, without unwrapping.
			if(arr == null) return this.oValue;
			return arr.getDataValue();
		}

		public override string ToString()
		{
			return ToDispString();
		}
		/// <summary>
		/// Stores the string as data and keeps the entry's name, creating an entry first if there
		/// is none.
		/// </summary>
		public override void FromString(string s)
		{
			clsRunData data = oValue as clsRunData;
			if(data == null)
			{
				data = new clsRunData();
				oValue = data;
			}
			data.data = s;
		}
		public override string ToDispString()
		{
			clsRunData Arr = oValue as clsRunData;
			if(Arr != null)
			{
				string sRet = "";
				if(Arr.data == null) sRet += Arr.sDataName;
				else 
				{
					clsPropPerformerProp p = Arr.data as clsPropPerformerProp;
					if(p == null)
						sRet = sRet+Arr.sDataName + "=" + Arr.data.ToString();
					else
						sRet = sRet+Arr.sDataName+"="+ p.ToDispString();
				}
				return sRet;
			}
			return "";
		}
	}
	#region clsPropRunData1Desc
	public class clsPropRunData1Desc : clsPropertyDesc, ICloneable, IFileDistribute
	{
		#region ICloneable
		Object ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion
		#region Methods: Constructors
		protected override void clsInit()
		{
			objProperty = new clsPropRunData1();
		}
		public clsPropRunData1Desc()
		{
		}
		public clsPropRunData1Desc(int idx, bool common, object sample) : base(idx, common, sample)
		{
		}
		#endregion
		#region Methods: Overridables
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override bool useSelectionDialog()
		{
			return true;
		}
		/// <summary>
		/// If objProperty is not a clsPropRunData1, it is replaced with a new one that keeps the
		/// old owner. On success, the edited data is written into the property and also handed back
		/// through retValue.
		/// </summary>
		public override bool showSelectionDialog(Form frmOwner, ref object retValue)
		{
			clsPropRunData1 prop = objProperty as clsPropRunData1;
			if(prop == null)
			{
				prop = new clsPropRunData1();
				prop.owner = this.objProperty.owner;
				this.objProperty = prop;
			}
			clsRunData data = prop.getValue() as clsRunData;
			dlgEditRunData run = new dlgEditRunData();
			if(run.Start(frmOwner, data))
			{
				retValue = run.objData;
				prop.setTypeAndValue(run.objData);
				return true;
			}
			return false;
		}
		public override string ToDispString()
		{
			string s = base.ToDispString();
			// Removes a leading "Data1=" (6 characters) from the base text. For example,
			// "Data1=abc" is shown as "abc".
			if(s.IndexOf("Data1=") == 0) s = s.Substring(6);
			return s;
		}
		#endregion

		#region IFileDistribute Members
		/// <summary>
		/// Produces "&lt;InstanceName&gt; - Single Variable", or just "Single Variable" when there
		/// is no owner.
		/// </summary>
		public string FileOwner()
		{
			string ret = "";
			if(objProperty.owner != null)
			{
				ret += objProperty.owner.InstanceName;
				ret += " - ";
			}
			ret += "Single Variable";
			return ret;
		}

		/// <summary>
		/// Returns a one-item dictionary keyed 1 with the resolved path, but only when data is a
		/// non-empty string naming a file that exists. Otherwise it returns null.
		/// </summary>
		public ListDictionary GetFiles()
		{
			clsPropRunData1 prop = objProperty as clsPropRunData1;
			if(prop != null)
			{
				clsRunData data = prop.getValue() as clsRunData;
				if(data != null)
				{
					object v = data.data;
					if(v != null && v is string)
					{
						string s = clsProperty.ToString(v);
						if(s.Length > 0)
						{
							s = clsPropFile.GetFilePath(s);
							if(File.Exists(s))
							{
								ListDictionary dic = new ListDictionary();
								dic.Add(1, s);
								return dic;
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Creates the property and the entry if they are missing, then stores entry.Value, as a
		/// string, as the entry's data.
		/// </summary>
		public void SetFile(DictionaryEntry entry, string distFolder)
		{
			clsPropRunData1 prop = objProperty as clsPropRunData1;
			if(prop == null)
			{
				prop = new clsPropRunData1();
				objProperty = prop;
			}
			clsRunData run = prop.getValue() as clsRunData;
			if(run == null)
			{
				run = new clsRunData();
				prop.setTypeAndValue(run);
			}
			run.data = clsProperty.ToString(entry.Value);
		}
		#endregion
	}
	#endregion
}
