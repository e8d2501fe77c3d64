/*
 * Represents one section of an INI file as a multi-valued property. oValue holds the section name,
 * and iniDesc links to the PropINIfileDesc whose file is read and written. A key passed to
 * getCoreValue or setProperty is a value name inside that section, while GetFirstItem and
 * GetNextItem walk the file's section names by position. SelectIndex and ValueCollection load the
 * section's items so a value name can be picked or listed.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace CyvoLix
{
	[Serializable()]
	public class PropIniSect: clsProperty, ISerializable, ICloneable, IPropertyIndexer
	{
		/// <summary>
		/// Must be set, for example by PropIniSectDesc.Clone2 copying it, before the keyed
		/// accessors or enumeration can reach a file; until then they return false or an empty
		/// string.
		/// </summary>
		public PropINIfileDesc iniDesc = null;
		public PropIniSect():base()
		{
			oValue = "";
		}
        public PropIniSect(object p):base()
        {
			oValue = clsProperty.ToString(p);
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		/// <summary>
		/// No state is written or restored during serialization.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)	
		{}
		protected PropIniSect(SerializationInfo info, StreamingContext context){}
		public override bool IsMultipleValued()
		{
			return true;
		}
		/// <summary>
		/// Writes oVal under section oValue and name key. Returns false without writing if any
		/// argument, the section name, the value name or iniDesc is missing or empty.
		/// </summary>
		public override bool setProperty(object key, object oVal)
		{
			bool rt = false;
			if(key != null && oVal != null && oValue != null && iniDesc != null)
			{
				string keyTop = clsProperty.ToString(oValue);
				string keySub = clsProperty.ToString(key);
				if(keyTop.Length>0 && keySub.Length>0)
				{
					string sVal = clsProperty.ToString(oVal);
					EPIniFile iniFile = PropINIfile.ToIniFile(iniDesc.objProperty.getCoreValue());
					iniFile.SetValue(keyTop, keySub, sVal);
					rt = true;
				}
			}
			return rt;
		}
		
		/// <summary>
		/// An empty string is rejected and the previous section name kept.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			string s = clsProperty.ToString(oVal);
			if(s.Length>0)
			{
				oValue = s;
				return true;
			}
			return false;
		}
		
		public override object getCoreValue(object key)
		{
			string rt = "";
			if(key != null && oValue != null && iniDesc != null)
			{
				string keyTop = clsProperty.ToString(oValue);
				string keySub = clsProperty.ToString(key);
				if(keyTop.Length>0 && keySub.Length>0)
				{
					EPIniFile iniFile = PropINIfile.ToIniFile(iniDesc.objProperty.getCoreValue());
					rt = iniFile.GetValue(keyTop, keySub);
				}
			}
			return rt;
		}
		
		/// <summary>
		/// Section positions serve as item keys: the first item is key 0 with the first section's
		/// name. The file is reloaded on each call.
		/// </summary>
		public override bool GetFirstItem(ref object itemKey, ref object itemValue)
		{
			if(iniDesc != null)
			{
				EPIniFile iniFile = PropINIfile.ToIniFile(iniDesc.objProperty.getCoreValue());
				iniFile.Load();
				if(iniFile.config.Count>0)
				{
					itemKey = 0;
					itemValue = iniFile.config.sects[0].sect;
					return true;
				}
			}
			return false;
		}
		public override bool GetNextItem(object currentKey, ref object nextKey, ref object nextValue)
		{
			if(iniDesc != null)
			{
				EPIniFile iniFile = PropINIfile.ToIniFile(iniDesc.objProperty.getCoreValue());
				try
				{
					// Example: currentKey 2 gives key 3, returned only while 3 is below the
					// section count. A currentKey that Convert.ToInt32 cannot handle throws and
					// ends the walk with false.
					int nxtKey = Convert.ToInt32(currentKey)+1;
					iniFile.Load();
					if (nxtKey >= 0 && nxtKey < iniFile.config.Count)
					{
						nextKey = nxtKey;
						nextValue = iniFile.config.sects[nxtKey].sect;
						return true;
					}
				}
				catch{}
			}
			return false;
		}
		
		public override object getCoreValue()
		{
			return clsProperty.ToString(oValue);
		}
		public override string ToDispString()
		{
			return clsProperty.ToString(oValue);
		}

		#region IPropertyIndexer
		
		public object SelectIndex(Form caller, object indexer)
		{
			EPIniFile iniFile = PropINIfile.ToIniFile(iniDesc.objProperty.getCoreValue());
			IniSection ini = new IniSection();
			ini.sect = clsProperty.ToString(getCoreValue());
			ini.Load(iniFile.Filename);
			int MaxList = ini.Count;
			if(MaxList > 0)
			{
				// Value names are compared in upper case, so an indexer "port" preselects an entry
				// named "Port".
				string checkKey = clsProperty.ToString(indexer);
				checkKey = checkKey.ToUpper();
				dlgSelectString dlg = new dlgSelectString();
				for(int i=0; i<MaxList; i++)
				{
					dlg.LoadData( ini.items[i].Key);
					if(checkKey == ini.items[i].Key.ToUpper())
					{
						dlg.SetSel(i);
					}
				}
				// Returns the chosen name, or null when the section has no items or the dialog is
				// not confirmed.
				if(clsAppGlobals.ShowModule(dlg, caller) == DialogResult.OK)
				{
					return dlg.sRet;
				}
			}
			return null;
		}
		public string IndexerName
		{
			get{return "Value name";}
			
		}
		public bool TypeInEdit
		{
			get{return true;}
		}
		public Hashtable ValueCollection
		{
			get
			{
				Hashtable ht = new System.Collections.Hashtable();
				EPIniFile iniFile = PropINIfile.ToIniFile(iniDesc.objProperty.getCoreValue());
				IniSection ini = new IniSection();
				ini.sect = clsProperty.ToString(getCoreValue());
				ini.Load(iniFile.Filename);
				int MaxList = ini.Count;
				if(MaxList > 0)
				{
					for(int i=0; i<MaxList; i++)
					{
						// Hashtable.Add throws if the section holds the same key twice.
						ht.Add(ini.items[i].Key, ini.items[i]);
					}
				}
				return ht;
			}
		}
		public bool AsProperty
		{
			get{return true;}
		}
		public void OnLoad() { }
		
		#endregion IPropertyIndexer
		
		#region IPropertyFacSupport
		public int IconType{get{return 10;}}
		public clsPropertyDesc CreateValueDescObject(object AdditionalID)
		{
			return new clsPropertyDesc();
		}
		#endregion IPropertyFacSupport
	}
}
