/*
 * Holds a list-box SelectionMode as a property value. Each constructor and setProperty passes the
 * value through ToListSelMode, which keeps one of the four modes in clsPropListSelmodeDesc's table
 * and falls back to One. The mode is serialized as an int and displayed by its name.
 */
namespace CyvoLix
{
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Runtime.Serialization;

[Serializable()]
public class clsPropListSelmode : clsProperty, ISerializable,ICloneable
{
public static SelectionMode ToListSelMode(object p)
{
	if(p == null)
	{
		return SelectionMode.One;
	}
	try
	{
		// Unboxing accepts a boxed SelectionMode or a boxed int, because the enum's underlying
		// type is int. Other types throw and fall back to One, and an int outside the table, such
		// as 5, also gives One.
		SelectionMode i = (SelectionMode)p;
		if(clsPropListSelmodeDesc.IsValidValue(i))
		{
			return i;
		}
		return SelectionMode.One;
	}
	catch 
	{
		return SelectionMode.One;
	}
}
public	clsPropListSelmode()
{
	oValue	= SelectionMode.One;
}
public	clsPropListSelmode(object p)
{
	oValue = ToListSelMode(p);
}

#region ICloneable Members

object ICloneable.Clone()
{
	return Clone2();
}

#endregion

public override void GetObjectData(SerializationInfo info, StreamingContext context)
{
	int d = (int)ToListSelMode(oValue);
	info.AddValue("d",d);
}
	
//! serialize constructor (for remoting)	
protected clsPropListSelmode(SerializationInfo info, StreamingContext context)
{
	int t = info.GetInt32("d");
	// The boxed int read here unboxes to the enum inside ToListSelMode.
	oValue = ToListSelMode(t);
}
public override	bool	setProperty(object oVal)
{
	oValue	= ToListSelMode(oVal);
	return true;
}
public override	object	getCoreValue()
{
	return oValue;
}
public override	string	ToString()
{
	return ToDispString();
}
public override	string	ToDispString()
{
	string ret = "";
	try
	{
		SelectionMode i = ToListSelMode(oValue);
		switch(i)
		{
			case(SelectionMode.None):
				ret = "None";
				break;
			case(SelectionMode.One):
				ret = "One";
				break;
			case(SelectionMode.MultiSimple):
				ret = "MultiSimple";
				break;
			case(SelectionMode.MultiExtended):
				ret = "MultiExtended";
				break;
		}
	}
	catch(Exception e)
	{
		// Any exception's message becomes the display text.
		ret = e.Message;
	}
	return ret;
}
};
}
