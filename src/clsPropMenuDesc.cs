/*
 * Describes the menu property, which cannot be edited in place and is edited through a modal menu
 * dialog. When the dialog ends with OK, the dialog's property object replaces this descriptor's
 * objProperty.
 */
namespace CyvoLix
{
using System;
using System.Windows.Forms;
using System.Drawing.Design;

public class clsPropMenuDesc : clsPropertyDesc,ICloneable
{
protected override void clsInit()
{
	objProperty = new clsPropMenu();
}
public	clsPropMenuDesc()
{

}

public	clsPropMenuDesc(int idx,bool common,object sample) : base(idx,common,sample)
{
}

#region ICloneable Members

object ICloneable.Clone()
{
	return Clone2();
}

#endregion


public override	bool	showSelectionDialog(Form frmOwner,ref object retValue) 
{
	dlgPropMenu frmPropMenu = new dlgPropMenu();
	if(frmPropMenu.Start(objProperty as clsPropMenu,frmOwner) == DialogResult.OK)
	{
		// The owner is saved first because objProperty is replaced by the dialog's object; copying
		// it back keeps the new property linked to the same owner.
		IPerformer owner = (objProperty as clsProperty).owner;
		retValue = frmPropMenu.objMenu.getValue();
		objProperty = frmPropMenu.objMenu;
		(objProperty as clsProperty).owner = owner;
		// The global refresh callback runs only when one is set, after the new menu is in place.
		if(clsAppGlobals.OnRefreshEvents != null)
		{
			clsAppGlobals.OnRefreshEvents();
		}
		return true;
	}
	return false;
}

public override	bool	allowInPlaceEditing()
{
	return false;
}

public override bool useSelectionDialog()
{
	return true;
}
};
}
