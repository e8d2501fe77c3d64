using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Summary description for clsPropMouseButton.
	/// </summary>
	/// 
	[Serializable]
	public class clsPropMouseButton : clsProperty, ISerializable, ICloneable
	{
		/// <summary>
		/// Helper method for other classes to get a valid mouse button, or 
		/// MouseButtons.Left if unable to convert the value.
		/// </summary>
		/// <param name="p">the value to be converted</param>
		/// <returns>Valid element of MouseButtons</returns>
		public static MouseButtons ToMouseButton( object p )
		{
			MouseButtons k ;
			try
			{
				// Unboxing only succeeds when p is a boxed MouseButtons; any other type, including
				// null, throws and falls back to Left.
				k = (MouseButtons) p ;
			}
			catch
			{
				k = MouseButtons.Left ;
			}
			// A cast that succeeds can still carry a combined or undefined flag value, so it is
			// also checked against the pick list.
			if (clsPropMouseButtonDesc.IsValidValue(k)) 
				return k ;
			return MouseButtons.Left ;
		}

		public clsPropMouseButton() : base()
		{
			oValue = MouseButtons.Left ;
		}
		/// <summary>
		/// Any value that fails to unbox or is not in the pick list is stored as Left, so oValue is
		/// never left null.
		/// </summary>
		public clsPropMouseButton(object p)
		{
			try
			{
				MouseButtons k = (MouseButtons) p ;
				if (clsPropMouseButtonDesc.IsValidValue(k)) 
					oValue = k ;
				else
					oValue = MouseButtons.Left ;
			}
			catch
			{
				oValue = MouseButtons.Left ;
			}
		}

		Object ICloneable.Clone() 
		{
			return this.Clone2() ;
		}

	    // Serialization support
  		public override void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			// A missing value is saved as Left so the int cast below cannot throw on null.
			if (oValue == null)
				oValue = MouseButtons.Left ;
			int i = (int) oValue ;
			info.AddValue("d", i);
		}

		protected clsPropMouseButton(SerializationInfo info, StreamingContext context)
		{
			int i = info.GetInt32("d") ;
			try
			{
				// An int read from a stream may not match any pick-list entry; those fall back to
				// Left.
				MouseButtons p = (MouseButtons) i ;
				if (clsPropMouseButtonDesc.IsValidValue(p))
					oValue = p ;
				else
					oValue = MouseButtons.Left ;
			}
			catch
			{
				oValue = MouseButtons.Left ;
			}
		}
	    /// <summary>
		/// Assigns the passed parameter's value to the property.
		/// </summary>
		/// <param name="oVal">The property's new value</param>
		/// FALSE if not set. TRUE if property is now set.
        public override bool setProperty(Object oVal)
		{
			// Returns false and keeps the old value when oVal is not a listed MouseButtons.
			try
			{
				MouseButtons p = (MouseButtons) oVal ;
				if (clsPropMouseButtonDesc.IsValidValue(p))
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
		/// <summary>
		/// Retrieve the property's value as an object.  Actual type returned will depend
		/// on the page object and property descriptor.
		/// </summary>
		/// <returns>An object containing the property's value or NULL</returns>
        public override Object getCoreValue()
		{
			return oValue ;
		}
		/// <summary>
		/// Convert the property's value to a string.  This is virtual so you may inherit 
		/// from this class and perform special string formatting if desired.
		/// </summary>
		public override string ToString() 
		{
			return this.ToDispString() ;
		}
		/// <summary>
		/// The value is listed with a name only when it is a single listed button; other values
		/// give an empty string, and a failed cast gives the exception message.
		/// </summary>
		public override string ToDispString() 
		{
			string strRet = "" ;
			try
			{
				MouseButtons p = (MouseButtons) oValue ;
				switch (p)
				{
					case MouseButtons.Left : 
						strRet = "Left";
						break;
					case MouseButtons.Middle : 
						strRet = "Middle";
						break;
					case MouseButtons.None : 
						strRet = "None";
						break;
					case MouseButtons.Right : 
						strRet = "Right";
						break;
					case MouseButtons.XButton1 : 
						strRet = "XButton1";
						break;
					case MouseButtons.XButton2 :
						strRet = "XButton2";
						break;
				}
			}
			catch(Exception e)
			{
				strRet = e.Message ;
			}
			return strRet;
		}
	}
	public class clsPropMouseButtonDesc : clsPropertyDesc, ICloneable
	{
		/// <summary>
		/// The same pick list backs IsValidValue, SelectIndex and the display names, so adding an
		/// entry here widens what every setter accepts.
		/// </summary>
		static stPropertySelection[] selects = new stPropertySelection[6] ;
		static clsPropMouseButtonDesc()
		{
			selects[0].sName = "Left" ;
			selects[0].Value = MouseButtons.Left ;
			selects[1].sName = "Middle" ;
			selects[1].Value = MouseButtons.Middle ;
			selects[2].sName = "None" ;
			selects[2].Value = MouseButtons.None ;
			selects[3].sName = "Right" ;
			selects[3].Value = MouseButtons.Right ;
			selects[4].sName = "XButton1" ;
			selects[4].Value = MouseButtons.XButton1 ;
			selects[5].sName = "XButton2" ;
			selects[5].Value = MouseButtons.XButton2 ;
		}
		Object ICloneable.Clone() 
		{
			return this.Clone2() ;
		}
		protected override void clsInit()
		{
			objProperty = new clsPropMouseButton();
		}

		public clsPropMouseButtonDesc():base()
		{
		}
		public clsPropMouseButtonDesc(int idx, bool common, Object sample) : base(idx, common, sample)
		{
			;
		}
		/// <summary>
		/// True only for values equal to one of the six listed buttons; anything that cannot be
		/// unboxed gives false.
		/// </summary>
		public static bool IsValidValue(object x)
		{
			bool bRet = false;
			try
			{
				MouseButtons t = (MouseButtons) x ;
				for (int i = 0 ; i < selects.Length ; i++)
				{
					if (((MouseButtons)selects[i].Value) == t)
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
			// ToMouseButton never gives an unlisted value, so -1 is reached only if the list
			// changes.
			MouseButtons n = clsPropMouseButton.ToMouseButton(((clsProperty)objProperty).getCoreValue());
			for (uint i=0 ; i<selects.Length ; i++)
			{
				if (((MouseButtons)selects[i].Value) == n)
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
			string strRet = "" ;
			try
			{
				MouseButtons t = (MouseButtons) (((clsProperty)objProperty).getCoreValue());
				for (int i = 0 ; i < selects.Length ; i++)
				{
					if (t == (MouseButtons)selects[i].Value)
					{
						strRet = selects[i].sName ;
						break;
					}
				}
			}
			catch( Exception e)
			{
				strRet = e.Message ;
			}
			return strRet ;
		}
	}
}
