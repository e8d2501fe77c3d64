/*
 * Describes the list-items property for the property editor. Its value is a clsPropListItems,
 * in-place editing is off, and editing goes through a dialog.
 */
namespace CyvoLix
{
using System;
using System.Windows.Forms;
using System.Drawing.Design;

public class clsPropListItemsDesc : clsPropertyDesc , ICloneable
{
protected override void clsInit()
{
	objProperty = new clsPropListItems();
}

public clsPropListItemsDesc()
{

}
public clsPropListItemsDesc(int idx,bool common,object sample) : base (idx,common,sample)
{
}
#region ICloneable Members

object ICloneable.Clone()
{
	return Clone2();
}

#endregion

public override bool showSelectionDialog(Form frmOwner,ref object retValue)
{
	dlgPropListBoxItems dlg = new dlgPropListBoxItems();
	// The dialog receives this descriptor; on success the result is the current core value of
	// objProperty.
	if(dlg.Start(this,frmOwner))
	{
		retValue = objProperty.getCoreValue();
		return true;
	}
	return false;
}

public override	bool	allowInPlaceEditing()
{
	return false;
}
public override	bool	useSelectionDialog()
{
	return true;
}
};
}
