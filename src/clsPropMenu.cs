/*
 * Wraps a clsEPmenu as a property value. It serializes a presence flag and the menu, displays the
 * menu's name, and swaps items either inside a clsEPmenu or in a bare clsEPMenuItem array.
 */
namespace CyvoLix
{
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Runtime.Serialization;

//! property for clsEPmenu
[Serializable()]
public class clsPropMenu : clsProperty, ISerializable,ICloneable
	{
	public	clsPropMenu()
	{
		oValue = new clsEPmenu();
	}
	public	clsPropMenu(object p)
	{
		try
		{
			// The as cast does not throw, so any value that is not a clsEPmenu leaves oValue null.
			clsEPmenu lbi = p as clsEPmenu;
			oValue	= lbi;
		}
		catch 
		{
			oValue	= new clsEPmenu();
		}
	}
	public	void SwitchItems(int i0,int i1)
	{
		clsEPmenu m = oValue as clsEPmenu;
		if(m != null)
		{
			m.SwitchItems(i0,i1);
		}
		else
		{
			// Fallback when the value is a bare item array; the swap is done in place.
			clsEPMenuItem[] mi = oValue as clsEPMenuItem[];
			if(mi != null)
			{
				clsEPMenuItem t	= mi[i0];
				mi[i0]			= mi[i1];
				mi[i1]			= t;
			}
		}
	}
	#region ICloneable Members

	object ICloneable.Clone()
	{
		return Clone2();
	}

	#endregion

	public override void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		clsEPmenu m = oValue as clsEPmenu;
		if(m == null)
		{
			// A missing menu is saved as a false flag and loaded back as null.
			info.AddValue("b",false);
		}
		else
		{
			info.AddValue("b",true);
			info.AddValue("m",m,typeof(clsEPmenu));
		}
	}
	
	//! serialize constructor
	protected clsPropMenu(SerializationInfo info, StreamingContext context)
	{
		bool t = info.GetBoolean("b");
		if(t)
		{
			clsEPmenu m = (clsEPmenu)info.GetValue("m",typeof(clsEPmenu));
			oValue = m;
		}
		else
		{
			oValue = null;
		}
	}

	public override	string	ToDispString()
	{
		clsEPmenu m = oValue as clsEPmenu;
		if(m != null)
		{
			// The display text is the menu's name, or empty text when there is no menu.
			return m.sName;
		}
		return "";
	}

	public override	string ToString()
	{
		return ToDispString();
	}
};
}
