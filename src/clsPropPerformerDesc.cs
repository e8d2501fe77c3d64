/*
 * Describes a property that refers to a performer. Choosing one is left to the global
 * RequestPerformer handler, which receives the owner form, this descriptor, the wanted performer
 * type and the result slot.
 */
namespace CyvoLix
{
using System;
using System.Windows.Forms;
using System.Drawing.Design;

/*! Type descriptor for clsPropPerformer
*/
public class clsPropPerformerDesc : clsPropertyDesc,ICloneable
{
protected override void clsInit()
{
	objProperty = new clsPropPerformer();
}
/// <summary>
/// Performer type passed to the handler as the filter; it is null unless set.
/// </summary>
public	Type	tpPerformer = null;

public	clsPropPerformerDesc()
{

}
public	clsPropPerformerDesc(int idx,bool common,object sample) : base(idx,common,sample)
{
}


public override clsPropertyDesc Clone2()
	{
		clsPropPerformerDesc p = base.Clone2() as clsPropPerformerDesc;
		// Clone2 copies the type so the clone asks for the same kind of performer.
		p.tpPerformer	= this.tpPerformer;
		return p;
	}
#region ICloneable Members

object ICloneable.Clone()
{
	return Clone2();
}

#endregion


public override	bool	showSelectionDialog(Form frmOwner, ref object retValue) 
{
	if(clsAppGlobals.RequestPerformer != null)
	{
		return clsAppGlobals.RequestPerformer(frmOwner, this,tpPerformer, ref retValue);
	}
	// When no handler is set, nothing is chosen and retValue is left unchanged.
	return	false;
}

public override	bool	allowInPlaceEditing()
{
	return true;
}

public override bool useSelectionDialog()
{
	return true;
}
};
}
