using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Descriptor of a color (clsEPcolor): picked in a ColorDialog, shown as Color.ToString text.
	/// </summary>
	public class clsEPcolorDesc : clsPropertyDesc, ICloneable
	{
		protected override void clsInit()
		{
			objProperty = new clsEPcolor();
		}
		public clsEPcolorDesc()
		{
		}
		/// <summary>
		/// A sample that is not a Color (performers pass 0 for their text color) keeps the
		/// default, black.
		/// </summary>
		public clsEPcolorDesc(int idx, bool common, object sample) : base(idx, common, sample is Color ? sample : null)
		{
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override bool useSelectionDialog()
		{
			return true;
		}
		public override bool showSelectionDialog(Form frmOwner, ref object retValue)
		{
			ColorDialog dlg = new ColorDialog();
			dlg.Color = clsProperty.ToColor(objProperty.getCoreValue());
			if(clsAppGlobals.ShowModule(dlg, frmOwner) == DialogResult.OK)
			{
				objProperty.setProperty(dlg.Color);
				retValue = dlg.Color;
				return true;
			}
			return false;
		}
	}
}
