/*
 * Wraps an EnumSaveFile value as an editable property. PropEnumSaveFile stores and serializes the
 * value, and PropEnumSaveFileDesc holds the static list of its three allowed choices and their
 * display names. The constructors and setProperty pass values through ToEnumSaveFile, which checks
 * the list and falls back to SaveToOriginalFile.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
	[Serializable]
	public class PropEnumSaveFile: clsProperty, System.Runtime.Serialization.ISerializable, ICloneable
	{
		public static EnumSaveFile ToEnumSaveFile(object p)
		{
			// Any value not in the list, including null or a non-enum object, becomes
			// SaveToOriginalFile rather than throwing.
			if(PropEnumSaveFileDesc.IsValidValue(p))return (EnumSaveFile)p;
			return EnumSaveFile.SaveToOriginalFile;
		}

		public PropEnumSaveFile():base()
		{
			this.oValue = EnumSaveFile.SaveToOriginalFile;
		}
		public PropEnumSaveFile(object p)
		{
			oValue = ToEnumSaveFile(p);
		}
		#region clsProperty members

		object ICloneable.Clone()
		{
			return this.Clone2();
		}

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{	
			// The value is stored as a plain integer under "d". The constructor below re-validates
			// it, so an unknown number read back becomes SaveToOriginalFile.
			int v = (int)ToEnumSaveFile(this.oValue);
			info.AddValue("d",v);
		}

		protected PropEnumSaveFile(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			int a = info.GetInt32("d");
			this.oValue = ToEnumSaveFile((object)a);
		}

		public override bool setProperty(object oVal)
		{
			// Unlike the constructors, which coerce bad input to the default, setProperty rejects
			// it and leaves the old value in place.
			if(PropEnumSaveFileDesc.IsValidValue(oVal))
			{
				this.oValue = PropEnumSaveFile.ToEnumSaveFile(oVal);
				return true;
			}
			else
			{
				return false;
			}
		}

		public override object getCoreValue()
		{
			return this.oValue;
		}

		public override string ToString()
		{
			return this.ToDispString();
		}
		public override string ToDispString()
		{
			return PropEnumSaveFileDesc.ToString(this.oValue);
		}

		 
		#endregion

	}

	public class PropEnumSaveFileDesc: clsPropertyDesc, ICloneable
	{
		private static stPropertySelection[] selects;

		/// <summary>
		/// Returns the display name of the matching entry. If no entry matches it returns an empty
		/// string, and if the cast fails it returns the exception message.
		/// </summary>
		public static string ToString(object v)
		{
			string s = "";
			try
			{
				EnumSaveFile e = (EnumSaveFile)v;
				for(int i=0;i<selects.Length;i++)
				{
					if(e==(EnumSaveFile)selects[i].Value)
					{
						s = selects[i].sName;
						break;
					}
				}
			}
			catch(Exception err)
			{
				s = err.Message;
			}
			return s;
		}

		static PropEnumSaveFileDesc()
		{
			selects = new stPropertySelection[3];
			selects[0].sName = "SaveToOriginalFile";
			selects[0].Value = EnumSaveFile.SaveToOriginalFile;
			selects[1].sName = "SaveToFilename";
			selects[1].Value = EnumSaveFile.SaveToFilename;
			selects[2].sName = "AskFilename";
			selects[2].Value = EnumSaveFile.AskFilename;
		}
		object ICloneable.Clone()
		{
			return this.Clone2();
		}

		protected override void clsInit()
		{
			this.objProperty = new PropEnumSaveFile();
		}

		public PropEnumSaveFileDesc():base()
		{

		}

		public PropEnumSaveFileDesc ( int idx, bool common, object sample ):base(idx, common, sample )
		{}

		public static bool IsValidValue(object x)
		{
			if(x==null)return false;
			bool v = false;
			// A failed cast is swallowed, so the method only answers true or false.
			try
			{
				EnumSaveFile s = (EnumSaveFile)x;
				for(int i=0;i<selects.Length;i++)
				{
					if(((EnumSaveFile)selects[i].Value)==s)
					{ v = true; break;}
				}
			}
			catch
			{

			}
			return v;
		}

		/// <summary>
		/// ToEnumSaveFile always yields a listed value, so with this list the result is 0 to 2 and
		/// -1 is not reached.
		/// </summary>
		public override int SelectIndex()
		{
			EnumSaveFile e = PropEnumSaveFile.ToEnumSaveFile(this.objProperty.getCoreValue());
			for(int i=0;i<selects.Length;i++)
			{
				if((EnumSaveFile)selects[i].Value==e)
				{
					return i;
				}
			}
			return -1;
		}

		public override stPropertySelection[] GetSelectionList()
		{
			return selects;
		}
		public override bool allowInPlaceEditing () 
		{
			return false;
		}

		public override string ToDispString()
		{
			return ToString(this.objProperty.getCoreValue());
		}
	}
}
