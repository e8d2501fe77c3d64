/*
 * Reads, edits and rewrites Windows-style INI files in two ways. IniContents and IniSection load a
 * whole file into arrays of sections and key/value items through EPConfig.getSessions, then
 * rewrite it with a StreamWriter. EPIniFile instead reads and writes single values through the
 * Win32 private-profile calls, going through its Filename property each time. Names are compared
 * case-insensitively by upper-casing both sides, and arrays grow or shrink by copying into a new
 * array one element longer or shorter, with null standing for empty.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.Serialization;
namespace CyvoLix
{
	public class IniItem
	{
		public string sec = "";
		public string Key = "";
		public string val = "";
		public IniItem()
		{
		}
		public override string ToString()
		{
			return Key + "=" + val;
		}
	}
	public class IniSection
	{
		/// <summary>
		/// Stores section name
		/// </summary>
		public string sect = "";
		public IniItem[] items = null;
		public IniSection()
		{
		}
		public int Count
		{
			get
			{
				if(items == null)
					return 0;
				return items.Length;
			}
		}
		/// <summary>
		/// Appends v unless its key is empty or already present in any letter case; in that case it
		/// returns false and leaves the array unchanged. The array grows by exactly one per call,
		/// so adding n items copies O(n²) references.
		/// </summary>
		public bool Add(IniItem v)
		{
			string s = v.Key.ToUpper();
			if(s.Length == 0)
				return false;
			int n = Count;
			for(int i = 0; i < n; i++)
				if(items[i].Key.ToUpper() == s)
					return false;
			IniItem[] newarr = new IniItem[n + 1];
			for(int i = 0; i < n; i++)
				newarr[i] = items[i];
			items = newarr;
			items[n] = v;
			return true;
		}
		/// <summary>
		/// Removes only the first item whose key matches s in any letter case. Removing the last
		/// remaining item sets items back to null. Example with keys A,B,C and s="b": newarr gets A
		/// at 0 and C at 1.
		/// </summary>
		public void Delete(string s)
		{
			s = s.ToUpper();
			if(s.Length == 0)
				return;
			int n = Count;
			for(int i = 0; i < n; i++)
			{
				if(items[i].Key.ToUpper() == s)
				{
					if(n == 1)
					{
						items = null;
						break;
					}
					IniItem[] newarr = new IniItem[n - 1];
					for(int j = 0; j < n; j++)
					{
						if(j < i)
							newarr[j] = items[j];
						else if(j > i)
							newarr[j - 1] = items[j];
					}
					items = newarr;
					break;
				}
			}
		}
		public override string ToString()
		{
			return sect;
		}
		/// <summary>
		/// Replaces all items with the strings getSessions returns for this section, splitting each
		/// at its first '='. A string with no '=' becomes a key with an empty value. One starting
		/// with '=' is kept whole as the value, with an empty key. "a=b=c" gives key "a" and value
		/// "b=c". sect must be set before the call.
		/// </summary>
		public void Load(string sFile)
		{
			string [] ss = EPConfig.getSessions(sFile,sect);
			items = null;
			if(ss != null)
			{
				items = new IniItem[ss.Length];
				int indx;
				for(int i = 0; i < ss.Length; i++)
				{
					items[i] = new IniItem();
					indx = ss[i].IndexOf('=');
					if(indx < 0)
						items[i].Key = ss[i];
					else if(indx == 0)
						items[i].val = ss[i];
					else if(indx == ss[i].Length -1)
					{
						items[i].Key = ss[i].Substring(0,indx);
						items[i].val = "";
					}
					else
					{
						items[i].Key = ss[i].Substring(0,indx);
						items[i].val = ss[i].Substring(indx+1);
					}
				}
			}
		}
		/// <summary>
		/// Writes a [name] header and one key=value line per item to a writer the caller opened and
		/// will close. A section with an empty name writes nothing, not even its items.
		/// </summary>
		public void Save(StreamWriter sw)
		{
			if(sect.Length > 0)
			{
				sw.WriteLine("[" + sect + "]");
				int n = Count;
				for(int i = 0; i < n; i++)
					sw.WriteLine(items[i].Key + "=" + items[i].val);
			}
		}
	}
	public class IniContents
	{
		public IniSection[] sects = null;
		public IniContents()
		{
		}
		public int Count
		{
			get
			{
				if(sects == null)
					return 0;
				return sects.Length;
			}
		}
		/// <summary>
		/// Returns the array index of the section matching s in any letter case, or -1 for an empty
		/// name or no match.
		/// </summary>
		public int FindSect(string s)
		{
			if(s.Length == 0)
				return -1;
			s = s.ToUpper();
			int n = Count;
			for(int i = 0; i < n; i++)
				if(sects[i].sect.ToUpper() == s)
					return i;
			return -1;
		}
		public bool Add(IniSection sect)
		{
			string s = sect.sect.ToUpper();
			if(s.Length == 0)
				return false;
			int n = Count;
			for(int i = 0; i < n; i++)
				if(sects[i].sect.ToUpper() == s)
					return false;
			IniSection[] newarr = new IniSection[n + 1];
			for(int i = 0; i < n; i++)
				newarr[i] = sects[i];
			sects = newarr;
			sects[n] = sect;
			return true;
		}
		public void Delete(string s)
		{
			s = s.ToUpper();
			if(s.Length == 0)
				return;
			int n = Count;
			for(int i = 0; i < n; i++)
			{
				if(sects[i].sect.ToUpper() == s)
				{
					if(n == 1)
					{
						sects = null;
						break;
					}
					IniSection[] newarr = new IniSection[n - 1];
					for(int j = 0; j < n; j++)
					{
						if(j < i)
							newarr[j] = sects[j];
						else if(j > i)
							newarr[j - 1] = sects[j];
					}
					sects = newarr;
					break;
				}
			}
		}
		public override string ToString()
		{
			return "config";
		}
		/// <summary>
		/// Rebuilds the model from sFile. getSessions called with only the file name yields the
		/// section names. Each new IniSection gets its name before its own Load, which needs it to
		/// read its items.
		/// </summary>
		public void Load(string sFile)
		{
			string [] sect = EPConfig.getSessions(sFile);
			sects = null;
			if(sect != null)
			{
				sects = new IniSection[sect.Length];
				for(int i = 0; i < sect.Length; i++)
				{
					sects[i] = new IniSection();
					sects[i].sect = sect[i];
					sects[i].Load(sFile);
				}
			}
		}
		/// <summary>
		/// Overwrites sFile (append is false) with the sections in array order; with no sections
		/// the file ends up empty.
		/// </summary>
		public void Save(string sFile)
		{
			StreamWriter sw = new StreamWriter(sFile, false);
			int n = Count;
			for(int i = 0; i < n; i++)
				sects[i].Save(sw);
			sw.Close();
		}
	}
	[Serializable]
	public class EPIniFile: EPClientSettings, System.Runtime.Serialization.ISerializable, ICloneable
	{
		protected string filename = "";
		public IniContents config = new IniContents();
        public bool NameChecked = false;
		private EventHandler onChanged = null;
		private string checkedName = "";
		public EPIniFile():
			base()
		{
		}
		public void SetAfterChange(EventHandler eh)
		{
			onChanged = eh;
		}
		/// <summary>
		/// Writes straight to disk through the Win32 WritePrivateProfileString call using the
		/// resolved Filename, so in run mode it may target the redirected copy.
		/// </summary>
		public void SetValue(string sect, string item, string val)
		{
			EPConfig.WritePrivateProfileString(sect,item,val,Filename);
		}
		public override string MainRegistryKey
		{
			get
			{
				return "INIFile";
			}
		}
		/// <summary>
		/// Returns "" when the key or section is missing. GetPrivateProfileString returns size-1
		/// when it had to cut the text short, so the buffer doubles and the read repeats while the
		/// result fills it: 500, 1000, …, 64000, then 128000, after which n is no longer below
		/// 65536 and the loop ends.
		/// </summary>
		public string GetValue(string sect, string item)
		{
			string s = "";
			uint n = 500;
			StringBuilder sb = new StringBuilder((int)n);
			uint l = EPConfig.GetPrivateProfileString(sect, item, "", sb, n, Filename);
			while(l >= n-1 && n < 65536)
			{
				n *= 2;
				sb = new StringBuilder((int)n);
				l = EPConfig.GetPrivateProfileString(sect, item, "", sb, n, Filename);
			}
			s = sb.ToString();
			return s;
		}
		public void Load()
		{
			config.Load(Filename);
		}
		public string innerFilename
		{
			get
			{
				return filename;
			}
		}
		/// <summary>
		/// Returns "" when no name is set, otherwise the path from clsPropFile.GetFilePath. In run
		/// mode the first read runs a one-time check and may switch to a copy remembered in
		/// checkedName, which later reads return. Outside run mode the resolved path is returned
		/// every time.
		/// </summary>
		public string Filename
		{
			get
			{
				string s = "";
				if(filename.Length > 0)
				{
					s = clsPropFile.GetFilePath(filename);
                    if (clsAppGlobals.RunMode && !NameChecked)
                    {
                        NameChecked = true; /*Precaution against infinite loop, should not normally happen. If s is null. */
                        checkedName = "";
                        // bReady ends true only when the file exists, is read-only, and clearing
                        // that flag throws; every other outcome keeps the resolved path.
                        bool bReady = true;
                        if (File.Exists(s))
                        {
                            FileInfo fi = new FileInfo(s);
                            if ((fi.Attributes & FileAttributes.ReadOnly) != 0)
                            {
                                try
                                {
                                    fi.Attributes = FileAttributes.Normal;
                                    bReady = false;
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                bReady = false;
                            }
                        }
                        else
                        {
                            bReady = false;
                        }
                        if (bReady)
                        {
                            // The copy goes to the Windows directory under the same file name, and
                            // an existing copy there is reused. Any failure leaves s as the
                            // original path and checkedName empty.
                            string sfn = Path.GetFileName(s);
                            StringBuilder sb = new StringBuilder(300);
                            EPConfig.GetWindowsDirectory(sb, 300);
                            string spath = sb.ToString();
                            if (spath[spath.Length - 1] != '\\') spath += "\\"; /*May exist*/
                            sfn = spath + sfn;
                            try
                            {
                                if (!File.Exists(sfn))
                                {
                                    File.Copy(s, sfn, false);
                                }
                                {
                                    FileInfo fi = new FileInfo(sfn);
                                    if ((fi.Attributes & (FileAttributes.ReadOnly)) != 0)
                                    {
                                        try
                                        {
                                            fi.Attributes = FileAttributes.Normal;
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    s = sfn;
                                    checkedName = sfn;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    else if (clsAppGlobals.RunMode && checkedName.Length > 0)
                    {
                        s = checkedName;
                    }
				}
				return s;
			}
			// Null is stored as "". Setting a name clears the run-mode check, so the next Filename
			// read repeats it.
			set
			{
				if(value == null)
					filename = "";
				else
					filename = value;
                NameChecked = false;
                checkedName = "";
			}
		}
		public override void SaveSettings()
		{
			base.SaveSettings ();
		}
		public override void LoadSettings()
		{
			base.LoadSettings ();
		}
		/// <summary>
		/// Goes through the Filename getter, so in run mode even this can change attributes or copy
		/// the file.
		/// </summary>
		public override string ToString()
		{
			return Filename;
		}
		public override void OnBeforeConfig()
		{
		}
		public override void OnAfterConfig()
		{
			if(onChanged != null)
				onChanged(this, new EventArgs());
		}
		/// <summary>
		/// Only filename is written, under "file". NameChecked and checkedName are not saved, so a
		/// deserialized object repeats the run-mode check.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
			info.AddValue("file",filename);
		}
		protected EPIniFile(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			filename = info.GetString("file");
		}
		/// <summary>
		/// Assigns through the setter so the copy starts with its run-mode check cleared.
		/// </summary>
		public override object Clone()
		{
			EPIniFile n = (EPIniFile)base.Clone();
			n.Filename = this.filename;
			return n;
		}
	}
}
