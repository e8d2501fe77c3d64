/*
 * Wraps a clsListBoxItems collection as a property value and coerces other input into one.
 * ToListBoxItems returns the value when it is a clsListBoxItems, and a new empty collection for
 * null or any other type. Because of this, getCoreValue and ToDispString never work on null.
 * Serialization stores the coerced collection under the key "v".
 */
namespace CyvoLix
{
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Runtime.Serialization;

[Serializable()]
public class clsPropListItems : clsProperty, ISerializable,ICloneable
{
public	int		nLangID		= 0;	//!< multilanguage support
public	int		nBaseEventID = 600;

public static clsListBoxItems ToListBoxItems(object p)
{
	try
	{
		// A null value casts to null, and other types make the cast throw; both cases end in a new
		// empty collection.
		clsListBoxItems ret = (clsListBoxItems) p;
		if(ret == null)
		{
			return new clsListBoxItems();
		}
		else
		{
			return ret;
		}
	}
	catch 
	{
		return new clsListBoxItems();
	}
}

public override	clsProperty	Clone2()
{
	clsPropListItems p = base.Clone2() as clsPropListItems;
	// Only nBaseEventID is copied explicitly here.
	p.nBaseEventID = this.nBaseEventID;
	return p;
}

#region ICloneable Members

object ICloneable.Clone()
{
	return Clone2();
}

#endregion


public override void GetObjectData(SerializationInfo info, StreamingContext context)
{
	clsListBoxItems lbis = ToListBoxItems(oValue);
	info.AddValue("v",lbis,typeof(clsListBoxItems));
}

//! serialize constructor (for remoting)	
protected clsPropListItems(SerializationInfo info, StreamingContext context)
{
	// nLangID and nBaseEventID are not restored and keep their defaults of 0 and 600.
	oValue = info.GetValue("v",typeof(clsListBoxItems));
}
		
public	clsPropListItems()
{
	oValue = new clsListBoxItems();
}
public	clsPropListItems(object p)
{
	oValue = ToListBoxItems(p);
}
public override	string	ToDispString()
{
	clsListBoxItems lbi = ToListBoxItems(oValue);
	return "Count=" + lbi.Count.ToString();
}
public override	object	getCoreValue()
{
	return ToListBoxItems(oValue);
}
public override	bool	setProperty(object oVal)
{
	if(oVal != null)
	{
		if(oVal is clsListBoxItems)
		{
			oValue = oVal;
		}
		else
		{
			clsListBoxItems lbs = new clsListBoxItems();
			// Other values go through AppendItem, so a string[] {"a","b"} becomes two items.
			lbs.AppendItem(oVal);
			oValue			= lbs;
		}
		return true;
	}
	return false;
}
};
}
