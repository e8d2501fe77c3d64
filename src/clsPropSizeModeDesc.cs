/*
 * Stores a picture size mode as a validated property value and offers it as a fixed five-item
 * choice list. clsPropSizeMode keeps an enumPicSizeMode in oValue and checks incoming values
 * against the static table of clsPropSizeModeDesc, falling back to Normal on anything unknown. It
 * also maps modes to the WinForms PictureBoxSizeMode. Serialization writes the mode as a single
 * integer under d.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Runtime.Serialization;

namespace CyvoLix
{
	[Serializable]
	public class clsPropSizeMode : clsProperty, ISerializable, ICloneable
	{
		public static bool IsExtendedMode(enumPicSizeMode v)
		{
			return v == enumPicSizeMode.FitToSize;
		}
		/// <summary>
		/// FitToSize, the only mode IsExtendedMode accepts, has no PictureBoxSizeMode counterpart
		/// and, like any unlisted value, comes back as Normal.
		/// </summary>
		public static PictureBoxSizeMode ToPictureBoxSizeMode(enumPicSizeMode p)
		{
			switch(p)
			{
				case enumPicSizeMode.AutoSize:
					return PictureBoxSizeMode.AutoSize;
				case enumPicSizeMode.CenterImage:
					return PictureBoxSizeMode.CenterImage;
				case enumPicSizeMode.Normal:
					return PictureBoxSizeMode.Normal;
				case enumPicSizeMode.StretchImage:
					return PictureBoxSizeMode.StretchImage;
			}
			return PictureBoxSizeMode.Normal;
		}

		/// <summary>
		/// Returns the argument only when it casts to enumPicSizeMode and appears in the selection
		/// table; null or an unlisted value gives Normal.
		/// </summary>
		public static enumPicSizeMode ToExtPictureBoxSizeMode(object p)
		{
			if(clsPropSizeModeDesc.IsValidValue(p))
			{
				return (enumPicSizeMode)p;
			}
			return enumPicSizeMode.Normal;
		}
		public clsPropSizeMode()
		{
			oValue = PictureBoxSizeMode.Normal;
		}
		public clsPropSizeMode(object p)
		{
			try
			{
					if(clsPropSizeModeDesc.IsValidValue(p))
					{
					oValue = p;
				}
				else
				{
					oValue = enumPicSizeMode.Normal;
				}
			}
			catch
			{
				oValue = enumPicSizeMode.Normal;
			}
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if(oValue==null) oValue = enumPicSizeMode.Normal;
			int p = (int)oValue;			
			info.AddValue("d", p);
		}
 
		protected clsPropSizeMode(SerializationInfo info, StreamingContext context)
		{
			// An integer read from the stream that matches none of the five table entries is
			// stored as Normal rather than kept.
			int p = info.GetInt32("d");
			try
			{
				enumPicSizeMode x = (enumPicSizeMode)p;
					if(clsPropSizeModeDesc.IsValidValue(x))
					{
						oValue = x;				
					}
					else
					{
						oValue = enumPicSizeMode.Normal;
					}
			}
			catch
			{
				oValue = enumPicSizeMode.Normal;
			}
		}

		/// <summary>
		/// Stores the value and returns true only when it is a listed mode; anything else,
		/// including null, leaves oValue untouched and returns false.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			try
			{
				enumPicSizeMode v = (enumPicSizeMode)oVal;
					if(clsPropSizeModeDesc.IsValidValue(v))
					{
					oValue = v;
					return true;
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
		public override string ToString()
		{
			return ToDispString();
		}

		/// <summary>
		/// Unlisted values leave the result empty, and a value that cannot be cast returns the
		/// exception message as the text.
		/// </summary>
		public override string ToDispString()
		{
			string s = "";
			try
			{
				enumPicSizeMode t = (enumPicSizeMode)oValue;
				switch(t)
				{
					case enumPicSizeMode.Normal:
						s="Normal";
						break;
					case enumPicSizeMode.AutoSize:
						s="AutoSize";
						break;
					case enumPicSizeMode.CenterImage:
						s="CenterImage";
						break;
					case enumPicSizeMode.StretchImage:
						s="StretchImage";
						break;
					case enumPicSizeMode.FitToSize:
						s="FitToSize";
						break;
				}
			}
			catch(Exception e)
			{
				s=e.Message;
			}
			return s;
		}
	}


	public class clsPropSizeModeDesc : clsPropertyDesc, ICloneable
	{
		/// <summary>
		/// Shared by all instances and filled once by the static constructor; the array order
		/// defines the indexes SelectIndex returns, for example StretchImage at 3.
		/// </summary>
		static stPropertySelection[] selects;
		static clsPropSizeModeDesc()
		{
			selects = new stPropertySelection[5];
			selects[0] = new stPropertySelection();
			selects[0].sName = "Normal";
			selects[0].Value = enumPicSizeMode.Normal;
			selects[1] = new stPropertySelection();
			selects[1].sName = "AutoSize";
			selects[1].Value = enumPicSizeMode.AutoSize;
			selects[2] = new stPropertySelection();
			selects[2].sName = "CenterImage";
			selects[2].Value = enumPicSizeMode.CenterImage;
			selects[3] = new stPropertySelection();
			selects[3].sName = "StretchImage";
			selects[3].Value = enumPicSizeMode.StretchImage;
			selects[4] = new stPropertySelection();
			selects[4].sName = "FitToSize";
			selects[4].Value = enumPicSizeMode.FitToSize;
		}
		protected override void clsInit()
		{
			objProperty = new clsPropSizeMode();
		}
		public clsPropSizeModeDesc()
		{
		}

		/// <summary>
		/// Linear search of the five entries; a value that fails the cast to enumPicSizeMode, such
		/// as null or a string, yields false instead of throwing.
		/// </summary>
		public static bool IsValidValue(object x)
		{
			bool bRet = false;
			try
			{
				enumPicSizeMode src = (enumPicSizeMode)x;
				for(int i=0;i<selects.Length;i++)
				{
					if((enumPicSizeMode)selects[i].Value == src)
					{
						bRet = true;
						break;
					}
				}
			}
			catch
			{
			}				
			return bRet;
		}
		public clsPropSizeModeDesc(int idx, bool common, object sample) : base(idx,common,sample)
		{
		}
		public override int SelectIndex()
		{
			// The current value is normalised first, so an invalid stored value is reported as
			// Normal at index 0.
			enumPicSizeMode p = clsPropSizeMode.ToExtPictureBoxSizeMode(objProperty.getCoreValue());
			for(int i=0;i<selects.Length;i++)
			{
				if((enumPicSizeMode)selects[i].Value == p)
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
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}

		/// <summary>
		/// Looks the stored value up in the table to get its label; an unlisted value gives an
		/// empty string.
		/// </summary>
		public override string ToDispString()
		{
			string s = "";
			try
			{
				enumPicSizeMode vIndex = (enumPicSizeMode)objProperty.getCoreValue();
				for(int i=0;i<selects.Length;i++)
				{
					if(vIndex == (enumPicSizeMode)selects[i].Value)
					{
						s = selects[i].sName;
						break;
					}
				}
			}
			catch(Exception e)
			{
				s=e.Message;
			}
			return s;
		}

	
	}

}
