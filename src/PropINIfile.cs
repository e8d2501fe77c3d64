/*
 * Wraps an EPIniFile as a property value. Any other input becomes a new EPIniFile whose Filename
 * is the input's text, so a value set through the constructors, FromString or setProperty is
 * always an EPIniFile. ToIniFile is the shared converter the descriptor and section classes use to
 * reach that file.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	[Serializable()]
	public class PropINIfile : PropClientSettings, ISerializable, ICloneable
	{ 
		/// <summary>
		/// Null or non-EPIniFile input yields a fresh instance, so edits to the result persist only
		/// when v was already the stored EPIniFile.
		/// </summary>
		public static EPIniFile ToIniFile(object v)
		{
			if(v == null)
				return new EPIniFile();
			if(v is EPIniFile)
				return v as EPIniFile;
			return new EPIniFile();
		}
		public PropINIfile()
		{
			oValue = new EPIniFile();
		}
		public PropINIfile(object p)
		{
			if(p is EPIniFile)
				oValue = p;
			else
			{
				oValue = new EPIniFile();
				if(p != null)
					( (EPIniFile)oValue).Filename = p.ToString();
			}
		}

		public override string ToDispString()
		{
			if(oValue != null)
			{
				EPIniFile infile = ToIniFile(getCoreValue());
				return infile.ToString();
			}
			return "";
		}
		public override void FromString(string s)
		{
			EPIniFile infile = new EPIniFile();
			infile.Filename = s;
			oValue = infile;
		}
		public override bool setProperty(object oVal)
		{
			if(oVal is EPIniFile)
				oValue = oVal;
			else
			{
				oValue = new EPIniFile();
				if(oVal != null)
					( (EPIniFile)oValue).Filename = oVal.ToString();
			}
			return true;
		}
		/// <summary>
		/// A null value is replaced by an empty EPIniFile before writing, so the "s" entry always
		/// holds an EPIniFile.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)	
		{
			if(oValue == null)
				oValue = new EPIniFile();
			info.AddValue("s", oValue, typeof(EPIniFile));
		}
		
		protected PropINIfile(SerializationInfo info, StreamingContext context)
		{
			oValue = info.GetValue("s", typeof(EPIniFile));
		}
		public object Clone()
		{
			return Clone2();
		}
	}
}
