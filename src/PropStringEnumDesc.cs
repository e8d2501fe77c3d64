/*
 * Describes a string property whose value is picked from a fixed list of strings shown in a
 * selection dialog.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
	// Enumerate String property
	public class PropStringEnumDesc : clsPropertyDesc, ICloneable
	{
		protected override void clsInit() {
			objProperty = new clsProperty("");
		}
		public string[] StringEnum = null;
		
		public PropStringEnumDesc() {
			;
		}
		public PropStringEnumDesc(int idx, bool common, object sample) : base(idx,common,sample) { ; }

		/// <summary>
		/// The copy shares the same StringEnum array as this descriptor rather than getting its own
		/// copy.
		/// </summary>
		public override CyvoLix.clsPropertyDesc Clone2() {
			CyvoLix.PropStringEnumDesc pRet = base.Clone2() as CyvoLix.PropStringEnumDesc;
			pRet.StringEnum = this.StringEnum;
			return pRet;
		}
		object ICloneable.Clone() 
		{
			return Clone2(); 
		}

		public static bool IsValidValue(object v) {
			if (v!=null && v is string) return true;
			return false;
		}
		/// <summary>
		/// Returns false without a dialog when StringEnum is null. Each entry is added in order,
		/// and the entry equal to the current value ignoring case is preselected, so a value of
		/// "left" selects "Left". On OK the chosen string becomes the value.
		/// </summary>
		public override bool showSelectionDialog(System.Windows.Forms.Form frmOwner, ref object retValue) {
			if (StringEnum!=null) {
				dlgSelectString p = new dlgSelectString();
				string sv = CyvoLix.clsProperty.ToString(objProperty.getCoreValue()).ToUpper();
				for (int i=0; i<StringEnum.Length; i++) {
					p.LoadData(StringEnum[i]);
					if (sv == StringEnum[i].ToUpper()) p.SetSel(i);
				};
				if (CyvoLix.clsAppGlobals.ShowModule(p, frmOwner) == System.Windows.Forms.DialogResult.OK) {
					objProperty.setProperty(p.sRet);
					retValue = p.sRet;
					return true;
				}

			}
			return false;
		}

		public override bool allowInPlaceEditing() {
			return false;
		}

		public override bool useSelectionDialog() {
			return true;
		}
	}
}
