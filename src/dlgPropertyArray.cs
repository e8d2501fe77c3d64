using System;
using System.Collections;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits a list of performer property references (clsPerformerProp); properties are picked
	/// through the host's property picker.
	/// </summary>
	public class dlgPropertyArray : dlgPerformerArray
	{
		public dlgPropertyArray()
		{
			this.Name = "dlgPropertyArray";
			this.Text = "Properties";
			btAdd.Enabled = clsAppGlobals.RequestProperty != null;
		}

		protected override object PickItem()
		{
			clsPropPerformerProp pp = new clsPropPerformerProp();
			object v = null;
			if (!clsAppGlobals.RequestProperty(this, null, ref pp, ref v))
				return null;
			// The picker returns the reference through retValue or through pp.
			clsPerformerProp p = v as clsPerformerProp;
			if (p == null && pp != null)
				p = pp.getValue() as clsPerformerProp;
			return p;
		}
	}
}
