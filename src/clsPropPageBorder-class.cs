/*
 * Stores a form border style as a page property and offers the seven FormBorderStyle members as a
 * pick list. The descriptor's static selects table decides which values count as valid. The object
 * constructor, setProperty and the deserializer all check against it through IsValidValue and fall
 * back when a value is not listed. SelectIndex and ToDispString read the current value back
 * through ToBorderStyle and map it to a table position and display name.
 */
using System;
using Microsoft.Win32;
using System.Runtime.Serialization;
using System.Windows.Forms;


namespace CyvoLix
{
	[Serializable]
	public class clsPropPageBorder : clsProperty, ISerializable, ICloneable
	{
		/// <summary>
		/// Turns any object into a listed border style. Null, a value that cannot be unboxed, or
		/// one missing from the table all give Fixed3D, whereas the constructors and the
		/// deserializer fall back to Sizable.
		/// </summary>
		public static FormBorderStyle ToBorderStyle( object p )
		{ 
			if (p == null)  
				return FormBorderStyle.Fixed3D;

			try
			{
				FormBorderStyle t = (FormBorderStyle) p ;
				if (clsPropPageBorderDesc.IsValidValue(t)) 
					return t ;
				return FormBorderStyle.Fixed3D ;
			}
			catch
			{
				return FormBorderStyle.Fixed3D ;
			}
		}

		public clsPropPageBorder() : base()
		{
			oValue = FormBorderStyle.Sizable ;
		}
		public clsPropPageBorder(object x)
		{
			// There is no catch here, so an argument that cannot be unboxed to FormBorderStyle
			// throws to the caller instead of falling back.
			FormBorderStyle p = (FormBorderStyle) x;
			if (clsPropPageBorderDesc.IsValidValue(p)) 
				oValue = p ;
			else 
				oValue = FormBorderStyle.Sizable ;
		}
		// Serialization support
  		public override void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			// The style is written as a short under key "s"; a null or non-enum oValue fails the
			// unboxing and is saved as Sizable.
			short i = 0 ;
			FormBorderStyle p = FormBorderStyle.Sizable ;
			try
			{
				p = (FormBorderStyle) oValue ;
			}
			catch
			{
				p = FormBorderStyle.Sizable ;
			}
			i = (short)p ;
			info.AddValue("s", i);
		}
		protected clsPropPageBorder(SerializationInfo info, StreamingContext context)
		{
			short i = info.GetInt16("s") ;
			FormBorderStyle p = FormBorderStyle.Sizable ;
			try
			{
				p = (FormBorderStyle) i ;
			}
			catch
			{
			}
			// A stored number outside the table, for example 99, converts to the enum without
			// error and is only rejected here, which leaves Sizable.
			if (clsPropPageBorderDesc.IsValidValue(p)) 
				oValue = p ;
			else 
				oValue = FormBorderStyle.Sizable ;
		}
		Object ICloneable.Clone() 
		{
			return this.Clone2() ;
		}
		/// <summary>
		/// Assigns the passed parameter's value to the property.
		/// </summary>
		/// <param name="oVal">The property's new value</param>
		/// FALSE if not set. TRUE if property is now set.
		/// 
		public override bool setProperty(Object oVal)
		{
			try
			{
				FormBorderStyle p = (FormBorderStyle) oVal ;
				// An invalid or unconvertible value returns false and leaves the current value
				// unchanged.
				if (clsPropPageBorderDesc.IsValidValue(p))
				{
					oValue = p ;
					return true ;
				}
			}
			catch
			{
			}
			return false ;
		}
	}

	public class clsPropPageBorderDesc : clsPropertyDesc, ICloneable
	{
		static stPropertySelection[] selects = new stPropertySelection[7] ;
		static clsPropPageBorderDesc()
		{
			selects[0].sName = FormBorderStyle.Fixed3D.ToString() ;
			selects[0].Value = FormBorderStyle.Fixed3D ;
			selects[1].sName = FormBorderStyle.FixedDialog.ToString() ;
			selects[1].Value = FormBorderStyle.FixedDialog ;
			selects[2].sName = FormBorderStyle.FixedSingle.ToString() ;
			selects[2].Value = FormBorderStyle.FixedSingle ;
			selects[3].sName = FormBorderStyle.FixedToolWindow.ToString() ;
			selects[3].Value = FormBorderStyle.FixedToolWindow ;
			selects[4].sName = FormBorderStyle.None.ToString() ;
			selects[4].Value = FormBorderStyle.None ;
			selects[5].sName = FormBorderStyle.Sizable.ToString() ;
			selects[5].Value = FormBorderStyle.Sizable ;
			selects[6].sName = FormBorderStyle.SizableToolWindow.ToString() ;
			selects[6].Value = FormBorderStyle.SizableToolWindow ;
		}

		protected override void clsInit()
		{
			objProperty = new clsPropPageBorder(FormBorderStyle.Sizable);
		}

		public clsPropPageBorderDesc() : base()
		{
		}
		public clsPropPageBorderDesc(int idx, bool common, Object sample) : base(idx, common, sample)
		{
			;
		}
		public static bool IsValidValue(object x)
		{
			bool bRet = false;
			try
			{
				FormBorderStyle t = (FormBorderStyle) x ;
				for (int i = 0 ; i < selects.Length ; i++)
				{
					if (((FormBorderStyle)selects[i].Value) == t)
					{
						bRet = true;
						break;
					}
				}
			}
			catch
			{
			}
			return bRet ;
		}

		public override int SelectIndex()
		{
			// ToBorderStyle only returns listed styles, so this loop always finds a match: an
			// unrecognised stored value resolves to Fixed3D and thus to index 0, and the -1 return
			// is not reached.
			FormBorderStyle n = clsPropPageBorder.ToBorderStyle(((clsProperty)objProperty).getCoreValue());
			for (uint i=0 ; i<selects.Length ; i++)
			{
				if (((FormBorderStyle)selects[i].Value) == n)
				{
					return (int)i ;				
				}
			}
			return -1 ;
		}

		public override stPropertySelection[] GetSelectionList()
		{
			return selects ;
		}

		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override string ToDispString()
		{
			int i = SelectIndex() ;
			if (i >= 0)
				return selects[i].sName ;

			return "" ;
		}
		Object ICloneable.Clone() 
		{
			return this.Clone2() ;
		}
	}

}
