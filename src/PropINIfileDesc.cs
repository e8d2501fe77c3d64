/*
 * Describes an INI-file property: clsInit gives it a PropINIfile, and every member reaches the
 * file through PropINIfile.ToIniFile on the core value. ID, LoadSettings and SaveSettings pass
 * straight to that file. showSelectionDialog lets the user pick a file and can preselect the
 * section held in sect. The IFileDistribute members list the INI file plus each existing file its
 * entries point to, then rewrite those names once the files are copied to a distribution folder.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.Serialization;
namespace CyvoLix
{
	[Serializable]
	public class PropINIfileDesc : PropClientSettingsDesc, ICloneable, ISerializable, IFileDistribute
	{
		protected override void  clsInit()
		{
			objProperty = new PropINIfile();		
		}
		/// <summary>
		/// Section to preselect in the file dialog; PropIniSectDesc sets it just before opening the
		/// dialog.
		/// </summary>
		public string sect = "";
		public PropINIfileDesc()
		{
		}
		public PropINIfileDesc(int idx, bool common, object sample):base(idx, common, sample)
		{
		}
		public override int ID
		{
			set
			{ 
				EPIniFile file = PropINIfile.ToIniFile(objProperty.getCoreValue());
				file.ID = value;
			}
			get
			{ 
				EPIniFile file = PropINIfile.ToIniFile(objProperty.getCoreValue());
				return file.ID ;
			}
		}
		
		public override void LoadSettings()
		{
			EPIniFile file = PropINIfile.ToIniFile(objProperty.getCoreValue());
			file.LoadSettings();
		}
		public override void SaveSettings()
		{
			EPIniFile file = PropINIfile.ToIniFile(objProperty.getCoreValue());
			file.SaveSettings();
		}
		
		public override bool showSelectionDialog(Form frmOwner, ref object retValue)
		{
			dlgPropIniFile dlg = new CyvoLix.dlgPropIniFile();
			EPIniFile file = PropINIfile.ToIniFile(objProperty.getCoreValue());
			dlg.LoadData(file.Filename);
			// Preselects sect only when the caller passed no current value, as PropIniSectDesc
			// does with its null dummy.
			if(retValue == null)
			{
				dlg.SelectSect(sect);
			}
			
			if(clsAppGlobals.ShowModule(dlg, frmOwner) == DialogResult.OK)
			{
				// On OK the same EPIniFile object takes the new name, is returned in retValue and
				// is stored back as the core value.
				file.Filename = dlg.sRet;
				retValue = file;
				objProperty.setTypeAndValue(file);
				return true;
			}
			return false;
		}
		public override bool allowInPlaceEditing()
		{
			return true;
		}
		public override bool useSelectionDialog()
		{
			return true;
		}
		public override string ToString()
		{
			EPIniFile file = PropINIfile.ToIniFile(objProperty.getCoreValue());
			return file.ToString();
		}
		public object Clone()
		{
			return Clone2();
		}
		
		public override void GetObjectData(SerializationInfo info, StreamingContext context)	
		{
			base.GetObjectData(info, context);
		}

		protected PropINIfileDesc(SerializationInfo info, StreamingContext context):base(info, context)
		{
		}
		#region IFileDistribute
		
		/// <summary>
		/// Returns, for example, "Main - Configuration File" when the owner's InstanceName is
		/// "Main", or just "Configuration File" with no owner.
		/// </summary>
		public string FileOwner()
		{
			string rt = "";
			if(objProperty.owner != null)
			{
				rt += objProperty.owner.InstanceName;
				rt += " - ";
			}
			rt += "Configuration File";
			return rt;
		}
		public ListDictionary GetFiles()
		{
			// The first entry maps a new IniItem to the INI file's own name. After it comes one
			// entry per item whose non-empty value resolves through clsPropFile.GetFilePath to an
			// existing file, with the item's sec set to its section so SetFile can write it back.
			ListDictionary ld = new ListDictionary();
			EPIniFile ifile = PropINIfile.ToIniFile(objProperty.getCoreValue());
			ld.Add(new IniItem(), ifile.Filename);
			ifile.Load();
			int i, j;
			IniSection[] ss = ifile.config.sects;
			if(ss != null)
			{
				for(i=0; i<ss.Length; i++)
				{
					IniItem[] items = ss[i].items;
					if(items != null)
					{
						for(j=0; j<items.Length; j++)
						{
							if(items[j].val != null && items[j].val.Length>0)
							{
								string sPath = clsPropFile.GetFilePath(items[j].val);
								if(File.Exists(sPath))
								{
									items[j].sec = ss[i].sect;
									ld.Add(items[j], sPath);
								}
							}
						}
					}
				}
			}
			return ld;
		}
		
		public void SetFile(DictionaryEntry entry, string distFolder)
		{
			IniItem item = entry.Key as IniItem;
			if(item != null)
			{
				EPIniFile ifile = PropINIfile.ToIniFile(objProperty.getCoreValue());
				// An empty Key renames the INI file itself to the entry's value.
				if(item.Key.Length == 0)
				{
					ifile.Filename = clsProperty.ToString(entry.Value);
				}
				else
				{
					// Filename points at the copy under distFolder only while SetValue runs, so
					// the new value lands in the distributed file and the descriptor names the
					// original file again afterwards.
					string sOld = ifile.innerFilename;
					ifile.Filename = distFolder + UtilFiles.GetFolderName(sOld) + "\\" + Path.GetFileName(sOld);
					ifile.SetValue(item.sec, item.Key, clsProperty.ToString(entry.Value));
					ifile.Filename = sOld;
				}
			}
		}
		
		#endregion IFileDistribute
	}
}
