using System;
using Microsoft.Win32;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	public class clsPropPageDesc : clsPropertyDesc, ICloneable
	{
		/// <summary>
		/// bTemplate is carried across Clone2 and has no other use in this file.
		/// </summary>
		public bool bTemplate = true ;

		protected override void clsInit()
		{
			objProperty = new clsPropPage();
		}
		
		public clsPropPageDesc() : base()
		{
		}
		public clsPropPageDesc(int idx, bool common, Object sample) : base(idx, common, sample)
		{
			;
		}

		public override clsPropertyDesc Clone2()
		{
			clsPropPageDesc ret = base.Clone2() as clsPropPageDesc;
			ret.bTemplate = bTemplate ;
			return ret ;
		}

		// Example of a cloneable interface which calls the base implementation returning Another clsProperty
		Object ICloneable.Clone() 
		{
			return this.Clone2() ;
		}

		/// <summary>
		/// Returns false when no page request handler is registered.
		/// </summary>
		public override bool showSelectionDialog(Form frmOwner, ref object retValue)
		{
			if (clsAppGlobals.RequestPage != null)
				return clsAppGlobals.RequestPage(frmOwner, this, ref retValue) ;
			return false ;
		}

		public override bool allowInPlaceEditing()
		{
			return false;
		}

		public override bool useSelectionDialog()
		{
			return true ;
		}
	}

	[Serializable]
	public class clsPropPage : clsProperty, ISerializable, ICloneable
	{
		public string sPageName = "";

	    // Serialization support
  		public override void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			// oValue must be a boxed int here, or the cast throws.
			info.AddValue("p", (int)oValue);
			info.AddValue("s", sPageName);
		}

		protected clsPropPage(SerializationInfo info, StreamingContext context)
		{
			// Only the id and the name are restored. The page itself is looked up again by id in
			// getCoreValue.
			oValue = info.GetInt32("p");
			sPageName = info.GetString("s") ;
		}	
		
		public clsPropPage() : base()
		{
			oValue = 0 ;
		}
		/// <summary>
		/// Anything other than a boxed int becomes page id 0.
		/// </summary>
		public clsPropPage(object p)
		{
			try
			{
				oValue = (int) p ;
			}
			catch
			{
				oValue = 0 ;
			}
		}

		// clone this property making a deep copy of the object.
		// to be overridden by subclasses if needed
		public override clsProperty Clone2() 
		{
			clsPropPage ret = base.Clone2() as clsPropPage ;	// this will create the right type
			ret.sPageName = this.sPageName;
			return ret ;
		}

		// Example of a cloneable interface which calls the base implementation returning Another clsProperty
		Object ICloneable.Clone() 
		{
			return this.Clone2() ;
		}
		/// <summary>
		/// This shows the stored name, which is not refreshed from the page that the id points to.
		/// </summary>
		public override string ToDispString() 
		{
			return sPageName ;
		}
		public override Object getCoreValue()
		{
			return clsAppGlobals.GetPageByID((int)oValue);
		}
	}
	
}
