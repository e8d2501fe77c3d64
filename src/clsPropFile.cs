/*
 * Holds a file reference as a MultiLangString and turns relative names into full paths whenever
 * the value is read. Relative names are combined with a static root folder taken from the
 * application folder, and a static list of extra folders is searched when the file is not there.
 * Static and per-instance flags on getValue decide whether callers get the stored object, the raw
 * text or the resolved path, while serialization stores only the MultiLangString.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Runtime.Serialization;

namespace CyvoLix
{
	#region clsproperty
	[Serializable]
	public class clsPropFile : clsProperty, ISerializable, ICloneable
	{
		public const string FILTER_IMG = "All|*.bmp;*.jpg;*.gif;*.ico|Bitmap|*.bmp|Jpeg|*.jpg|Gif|*.gif|Icon|*.ico";

		#region constructing & terminate
		public clsPropFile() : base()
		{
			oValue = new MultiLangString();
		}

		public clsPropFile(object p): base()
		{
			//in fact it is a string
			if(p is string)
			{
				MultiLangString m = new MultiLangString();
				m.SetString(p.ToString());
				oValue = m;
			}
			else
				this.oValue = clsPropMultiLangString.ToMultiLangString(p);
		}
		#endregion

		#region ISerializable Members
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			MultiLangString m = (MultiLangString)clsPropMultiLangString.ToMultiLangString(oValue);
			info.AddValue("f", m, typeof(MultiLangString));
		}

		protected clsPropFile(SerializationInfo info, StreamingContext context)
		{
			MultiLangString m = (MultiLangString)info.GetValue("f", typeof(MultiLangString));
			oValue = m;
		}

		#endregion

		#region public members
		public static string RootFolder
		{
			get{return sRootFolder;}
		}

		public static void SetRootFolder(string sRoot)
		{
			sRootFolder = sRoot;
		}

		/// <summary>
		/// Paths of three or more characters are resolved first; shorter strings go to
		/// Image.FromFile as they are. Any load failure returns null instead of throwing.
		/// </summary>
		public static System.Drawing.Image ToImage(object v)
		{
			string sFile = clsPropFile.ToString(v);
			if(sFile.Length > 2)
				sFile = GetFilePath(sFile);
			System.Drawing.Image retv = null;
			try
			{
				retv = System.Drawing.Image.FromFile(sFile);
			}
			catch
			{
			}
			return retv;
		}
		#endregion

		#region private properties
		private static string sRootFolder = "";
		/// <summary>
		/// Copies the application folder and drops one trailing backslash, so "C:\App\" is kept as
		/// "C:\App".
		/// </summary>
		private static void retrieveAppFolder()
		{
			sRootFolder = clsAppGlobals.sAppFolder;
			if(sRootFolder.Length > 0)
			{
				if(sRootFolder[sRootFolder.Length - 1] == '\\')
					sRootFolder = sRootFolder.Substring(0,sRootFolder.Length - 1);
			}
		}

		/// <summary>
		/// Reads the folder once when the type is first used and again on each OnAppStarting, so a
		/// folder set later during startup replaces the early value.
		/// </summary>
		static clsPropFile()
		{
			clsAppGlobals.OnAppStarting += new System.EventHandler(clsAppGlobals_OnAppStarting);
			retrieveAppFolder();
		}

		private static void clsAppGlobals_OnAppStarting(object sender, System.EventArgs e)
		{
			retrieveAppFolder();
		}

		#endregion

		#region ICloneable Members

		object ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion

		#region clsProperty abstracts
		/// <summary>
		/// Returns a displayable string.
		/// </summary>
		/// <returns></returns>
		public override string ToDispString()
		{
			MultiLangString m = clsPropMultiLangString.ToMultiLangString(oValue);
			return m.ToString();
		}
		/// <summary>
		/// Returns a serializable string.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return ToDispString();
		}

		/// <summary>
		/// Set the value from this generic object
		/// </summary>
		/// <param name="oVal"></param>
		public override bool setProperty(object oVal)
		{
			MultiLangString m = clsPropMultiLangString.ToMultiLangString(this.oValue);
			if(oVal == null)
				m.SetString("");
			else
				m.SetString(oVal.ToString());
			oValue = m;
			return true;
		}
		/// <summary>
		/// Set the property through the serializable string.
		/// </summary>
		/// <param name="s"></param>
		public override void FromString(string s)
		{
			this.setProperty(s);
		}
		#endregion

		#region extra file-property functions
		public MultiLangString GetFiles()
		{
			MultiLangString m = clsPropMultiLangString.ToMultiLangString(oValue);
			return m;
		}

		public void SetFiles(MultiLangString mf)
		{
			oValue = mf;
		}

		/// <summary>
		/// Each language entry is resolved through GetFilePath into a new dictionary. Entries whose
		/// text is empty are left out, and a value with no dictionary is left as it is.
		/// </summary>
		public void MakeFullPaths()
		{
			MultiLangString m = GetFiles();
			ListDictionary d = m.Strings;
			ListDictionary d2 = new ListDictionary();
			if(d != null)
			{
				IDictionaryEnumerator en = d.GetEnumerator();
				while(en.MoveNext())
				{
					object pp2 = en.Key;
					string s = ToString(en.Value);
					if(s.Length > 0)
					{
						s = GetFilePath(s);
						d2[pp2] = s;

					}
				}
				oValue = new MultiLangString(d2);
			}
		}
		#endregion

		#region clsProperty Members

		/// <summary>
		/// Both overloads return getValue, so readers normally see a resolved path rather than the
		/// stored MultiLangString. The key is ignored.
		/// </summary>
		public override object getCoreValue(object key)
		{
			return getValue();
		}

		public override object getCoreValue()
		{
			return getValue();
		}

		#endregion

		public static string GetFilePath(string v)
		{
			if(v.Length < 2)
				return "";
			//check http files, this is my private protocol
			if(v.Length > 7)
			{
				string sHTTP = v.Substring(0,7).ToUpper();
				if(sHTTP == "HTTP://")
					return v;
			}
			if(v[1] == ':' || v[0] == '\\' && v[1] == '\\')
				return v;
			if(sRootFolder.Length == 0)
				retrieveAppFolder();
			string retv = Path.Combine(sRootFolder, v);
			if(File.Exists(retv))
				return retv;
			if(PreviousFolders != null)
			{
				for(int i = 0; i < PreviousFolders.Length; ++i)
				{
					string s = Path.Combine(PreviousFolders[i], v);
					if(File.Exists(s))
					{
						retv = s;
						break;
					}
				}
			}
			return retv;
		}

		/// <summary>
		/// While the static bSaving flag is set, the stored object itself is returned.
		/// bNoCombinePath returns the stored text untouched. With bForDLL, a bare name without any
		/// backslash, such as "x.dll", is also returned untouched, and anything else is resolved
		/// through GetFilePath.
		/// </summary>
		public override object getValue()
		{
			if(bSaving)
				return oValue;
			MultiLangString m = clsPropMultiLangString.ToMultiLangString(oValue);
			string sFile = m.ToString();
			if(bNoCombinePath)
				return sFile;
			if(bForDLL)
			{
				if(sFile.IndexOf('\\') < 0)
					return sFile;
				return GetFilePath(sFile);
			}
			else
				return GetFilePath(sFile);
		}
		public static bool bSaving = false;
		public bool bForDLL = false;
		public bool bNoCombinePath = false;
		public static string[] PreviousFolders = null; //virtual labview directories
	}
	#endregion
}
