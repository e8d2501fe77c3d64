/*
 * Describes a performer property limited to performers whose owner implements IMenu. Its static
 * helper turns such a performer into a context menu.
 */
namespace CyvoLix
{
using System;
using System.Windows.Forms;
using System.Drawing.Design;

public class clsPropMenuPerformerDesc : clsPropPerformerDesc,ICloneable
{
	/// <summary>
	/// Returns null unless v is a clsPerformer whose Owner implements IMenu; otherwise it asks that
	/// owner to build a context menu.
	/// </summary>
	public	static	ContextMenu ToContextMenu(object v)
	{
		ContextMenu cm = null;
		if(v != null)
		{
			clsPerformer ep = v as clsPerformer;
			if(ep != null)
			{
				IMenu menu = ep.Owner as IMenu;
				if(menu != null)
				{
					cm = (ContextMenu) menu.CreateMenus(MenuType.ContextMenu);
				}
			}
		}
		return cm;
	}
	protected override void clsInit()
	{
		objProperty = new clsPropPerformer();
	}
	public clsPropMenuPerformerDesc()
	{
	}
	public clsPropMenuPerformerDesc(int idx,bool common,object sample) : base(idx,common,sample)
	{
	}
	
	public override	bool	showSelectionDialog(Form frmOwner, ref object retValue) 
	{
		if(clsAppGlobals.RequestPerformer != null)
		{
			// Asks for IMenu performers instead of using the tpPerformer field; with no handler
			// set, nothing is chosen.
			return clsAppGlobals.RequestPerformer(frmOwner, this, typeof(IMenu), ref retValue);
		}
		return	false;
	}
	public override	bool	allowInPlaceEditing()
	{
		return	true;
	}

#region ICloneable Members

object ICloneable.Clone()
{
	return Clone2();
}

#endregion
}
}
