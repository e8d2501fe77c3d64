/*
 * Describes the selection-mode property. Its value object is a clsPropListSelmode, and it offers a
 * fixed four-entry name and value table that the static constructor builds once. IsValidValue and
 * SelectIndex both search that table, and GetSelectionList hands back the shared array itself.
 */
namespace CyvoLix
{
using System;
using System.Windows.Forms;
using System.Drawing.Design;

public class clsPropListSelmodeDesc : clsPropertyDesc,ICloneable
{
#region ICloneable Members

object ICloneable.Clone()
{
	return Clone2();
}

#endregion
	
protected override void clsInit()
{
	objProperty = new clsPropListSelmode();
}
public	clsPropListSelmodeDesc()
{
}
public	clsPropListSelmodeDesc(int idx,bool common,object sample) : base(idx,common,sample)
{
}

#region property select

static private stPropertySelection[] selects = null;

static clsPropListSelmodeDesc()
{
	selects = new stPropertySelection[4];

	selects[0].sName = "None";
	selects[0].Value = SelectionMode.None;

	selects[1].sName = "One";
	selects[1].Value = SelectionMode.One;

	selects[2].sName = "MultiSimple";
	selects[2].Value = SelectionMode.MultiSimple;

	selects[3].sName = "MultiExtended";
	selects[3].Value = SelectionMode.MultiExtended;
}
/// <summary>
/// Input that is not a SelectionMode makes the cast throw, which is caught and gives false.
/// </summary>
static public bool IsValidValue(object x)
{
	bool ret = false;
	try
	{
		SelectionMode lbsm = (SelectionMode)x;
		for(int i = 0; i < selects.Length;i++)
		{
			if((SelectionMode)selects[i].Value == lbsm)
			{
				ret = true;
				break;
			}
		}
	}
	catch 
	{
	}
	return ret;
}

public override int SelectIndex()
{
	// Example: a core value of MultiSimple gives index 2. ToListSelMode only yields table values,
	// so a value that cannot be read maps to One and gives index 1.
	SelectionMode lbsm = clsPropListSelmode.ToListSelMode(objProperty.getCoreValue());
	for(int i = 0; i < selects.Length;i++)
	{
		if((SelectionMode)selects[i].Value == lbsm)
		{
			return i;
		}
	}
	return -1;
}
public override stPropertySelection[] GetSelectionList()
{
	// Callers receive the shared static array, so a change to it affects every instance.
	return selects;
}
#endregion

public override	bool	allowInPlaceEditing()
{
	return false;
}

public override string ToDispString()
{
	string str = "";
	// Without a property the display text is empty.
	if(objProperty != null)
	{
		str = objProperty.ToDispString();
	}

	return str;
}

};

}
