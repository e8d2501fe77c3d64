/*
 * Stores a text alignment as a validated ContentAlignment property and offers the nine standard
 * alignments as a choice list. clsPropTextAlign checks values against the static table of
 * clsPropTextAlignDesc before keeping them and serializes the value as one integer under d.
 * clsPropTextAlignDesc supplies the table, the index of the current value and its label.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing;
using System.Runtime.Serialization;

namespace CyvoLix
{
	[Serializable]
	public class clsPropTextAlign : clsProperty, ISerializable, ICloneable
	{
		/// <summary>
		/// Two fallbacks apply: a value that cannot be cast, such as null, becomes MiddleLeft,
		/// which is listed and so is returned; a castable value outside the table, such as TopLeft
		/// and MiddleLeft combined, returns TopLeft.
		/// </summary>
		public static ContentAlignment ToContentAlignment(object p)
		{
			ContentAlignment x;
			try
			{
				x = (ContentAlignment)p;
			}
			catch
			{
				x = ContentAlignment.MiddleLeft;
			}
			
			if(clsPropTextAlignDesc.IsValidValue(x))
			{
				return x;
			}
			return ContentAlignment.TopLeft;
		}
		public clsPropTextAlign()
		{
			oValue = ContentAlignment.TopLeft;
		}
		public clsPropTextAlign(object p)
		{
			try
			{
				ContentAlignment x = (ContentAlignment)p;
				if(clsPropTextAlignDesc.IsValidValue(x))
				{
					oValue = x;
				}
				else
				{
					oValue = ContentAlignment.TopLeft;
				}
			}
			catch
			{
				oValue = ContentAlignment.TopLeft;
			}
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if(oValue==null) oValue = ContentAlignment.TopLeft;
			int p = (int)oValue;			
			info.AddValue("d", p);
		}
 
		/// <summary>
		/// On load, a value outside the table is replaced by MiddleLeft, whereas the constructors
		/// fall back to TopLeft.
		/// </summary>
		protected clsPropTextAlign(SerializationInfo info, StreamingContext context)
		{
			int p = info.GetInt32("d");
			try
			{
				ContentAlignment x = (ContentAlignment)p;
				if(clsPropTextAlignDesc.IsValidValue(x))
				{
					oValue = x;				
				}
				else
				{
					oValue = ContentAlignment.MiddleLeft;
				}
			}
			catch
			{
				oValue = ContentAlignment.MiddleLeft;
			}
		}

		/// <summary>
		/// Stores the value and returns true only for one of the nine listed alignments; anything
		/// else leaves the current value in place and returns false.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			try
			{
				ContentAlignment v = (ContentAlignment)oVal;
				if(clsPropTextAlignDesc.IsValidValue(v))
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
		/// A combined or unlisted alignment leaves the text empty; a value that cannot be cast
		/// returns the exception message.
		/// </summary>
		public override string ToDispString()
		{
			string s = "";
			try
			{
				ContentAlignment t = (ContentAlignment)oValue;
				switch(t)
				{
					case ContentAlignment.TopLeft:
						s="TopLeft";
						break;
					case ContentAlignment.MiddleLeft:
						s="MiddleLeft";
						break;
					case ContentAlignment.BottomLeft:
						s="BottomLeft";
						break;
					case ContentAlignment.TopCenter:
						s="TopCenter";
						break;
					case ContentAlignment.MiddleCenter:
						s="MiddleCenter";
						break;
					case ContentAlignment.BottomCenter:
						s="BottomCenter";
						break;
					case ContentAlignment.TopRight:
						s="TopRight";
						break;
					case ContentAlignment.MiddleRight:
						s="MiddleRight";
						break;
					case ContentAlignment.BottomRight:
						s="BottomRight";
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

	public class clsPropTextAlignDesc : clsPropertyDesc, ICloneable
	{
		/// <summary>
		/// Filled once by the static constructor and shared through Selects and GetSelectionList;
		/// the entry order, left column then centre then right, sets the indexes SelectIndex
		/// returns, for example MiddleCenter at 4.
		/// </summary>
		static stPropertySelection[] selects;
		static clsPropTextAlignDesc()
		{
			selects = new stPropertySelection[9];
			selects[0] = new stPropertySelection();
			selects[0].sName = "TopLeft";
			selects[0].Value = ContentAlignment.TopLeft;
			selects[1] = new stPropertySelection();
			selects[1].sName = "MiddleLeft";
			selects[1].Value = ContentAlignment.MiddleLeft;
			selects[2] = new stPropertySelection();
			selects[2].sName = "BottomLeft";
			selects[2].Value = ContentAlignment.BottomLeft;
			selects[3] = new stPropertySelection();
			selects[3].sName = "TopCenter";
			selects[3].Value = ContentAlignment.TopCenter;
			selects[4] = new stPropertySelection();
			selects[4].sName = "MiddleCenter";
			selects[4].Value = ContentAlignment.MiddleCenter;
			selects[5] = new stPropertySelection();
			selects[5].sName = "BottomCenter";
			selects[5].Value = ContentAlignment.BottomCenter;
			selects[6] = new stPropertySelection();
			selects[6].sName = "TopRight";
			selects[6].Value = ContentAlignment.TopRight;
			selects[7] = new stPropertySelection();
			selects[7].sName = "MiddleRight";
			selects[7].Value = ContentAlignment.MiddleRight;
			selects[8] = new stPropertySelection();
			selects[8].sName = "BottomRight";
			selects[8].Value = ContentAlignment.BottomRight;
		}

		public static stPropertySelection[] Selects
		{
			get
			{
				return selects; 
			}
		}
		protected override void clsInit()
		{
			objProperty = new clsPropTextAlign();
		}
		public clsPropTextAlignDesc()
		{
		}

		/// <summary>
		/// Linear search of the table; values that fail the cast, such as null or a boxed string,
		/// give false instead of an exception.
		/// </summary>
		public static bool IsValidValue(object x)
		{
			bool bRet = false;
			try
			{
				ContentAlignment src = (ContentAlignment)x;
				for(int i=0;i<selects.Length;i++)
				{
					if((ContentAlignment)selects[i].Value == src)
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
		public clsPropTextAlignDesc(int idx, bool common, object sample) : base(idx,common,sample)
		{
		}
		public override int SelectIndex()
		{
			// The value is normalised through ToContentAlignment first, so an unlisted stored
			// value is reported at TopLeft's index 0.
			ContentAlignment p = clsPropTextAlign.ToContentAlignment(objProperty.getCoreValue());
			for(int i=0;i<selects.Length;i++)
			{
				if((ContentAlignment)selects[i].Value == p)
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

		public override string ToDispString()
		{
			string s = "";
			try
			{
				// Maps the stored value to its table label; an unlisted value leaves the result
				// empty.
				ContentAlignment vIndex = (ContentAlignment)objProperty.getCoreValue();
				for(int i=0;i<selects.Length;i++)
				{
					if(vIndex == (ContentAlignment)selects[i].Value)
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
