using System;
using System.Collections;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits a list of actions (clsPerformerActions); actions are picked through the host's
	/// action picker.
	/// </summary>
	public class dlgPropActions : dlgPerformerArray
	{
		public dlgPropActions()
		{
			this.Name = "dlgPropActions";
			this.Text = "Actions";
			btAdd.Enabled = clsAppGlobals.RequestActions != null;
		}

		protected override object PickItem()
		{
			clsPropActionsDesc d = new clsPropActionsDesc();
			object v = null;
			if (!clsAppGlobals.RequestActions(this, d, ref v))
				return null;
			// The picker returns the actions through retValue or through the descriptor.
			clsPerformerActions a = v as clsPerformerActions;
			if (a == null)
				a = d.objProperty.getCoreValue() as clsPerformerActions;
			return a;
		}
	}
}
