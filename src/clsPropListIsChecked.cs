/*
 * Exposes the checked states of a CheckedListBox as a multi-valued property keyed by item index.
 * The box is stored only when the constructor receives a CheckedListBox; otherwise every keyed
 * read and write finds nothing and fails. Keys are converted with ToInt. setProperty(key, value)
 * checks or unchecks that item, getCoreValue(key) returns its bool or null, and GetFirstItem with
 * GetNextItem walk indexes 0, 1, 2 and so on. The single-value setProperty always returns false.
 */
namespace CyvoLix
{
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Runtime.Serialization;

//! CheckList box's checked items.  
/**
    Use only when the object(Control) and the property(ListBox) is both set.
*/
[Serializable()]
public class clsPropListIsChecked : clsProperty, ISerializable, ICloneable
{
	public clsPropListIsChecked()
	{
	}
	public clsPropListIsChecked(object p)
	{
		if(p is CheckedListBox)
		{
			oValue = p;
		}
	}

	public override	bool IsMultipleValued()
	{
		return true;
	}

	public override	bool setProperty(object p)
	{
		return false;
	}
	public override	bool setProperty(object key,object p)
	{
		object o = oValue;
		// for implementing an editor for ListBox's ListItems
		if(o is CheckedListBox)
		{
			CheckedListBox cb = o as CheckedListBox;
			if(cb != null)
			{
				// An index outside the box's items changes nothing and returns false.
				int i = ToInt(key);
				if(i >= 0 && i < cb.Items.Count)
				{
					cb.SetItemChecked(i,ToBool(p));
					return true;
				}
			}
			
		}
		return false;
	}
	public override	object getCoreValue( object key)
	{
		object d = null;
		object o = oValue;
		// for implementing an editor for ListBox's ListItems
		if(o is CheckedListBox)
		{
			CheckedListBox cb = o as CheckedListBox;
			if(cb != null)
			{
				// Exceptions from converting the key or reading the box are swallowed and give
				// null.
				try
				{
					int i = ToInt(key);
					if(i >= 0 && i < cb.Items.Count)
					{
						return cb.GetItemChecked(i);
					}
				}
				catch 
				{
				}
			}
		}
		return d;
	}
	
	public override	bool GetFirstItem(ref object itemKey,ref object itemValue)
	{
		CheckedListBox cb = oValue as CheckedListBox;
		if(cb != null)
		{
			try
			{
				if(cb.Items.Count > 0)
				{
					itemKey	= 0;
					itemValue = cb.GetItemChecked(0);
					return true;
				}
			}
			catch 
			{
			}
		}
		return false;
	}
	
	public override	bool GetNextItem(object currentKey,   ref object nextKey,ref object nextValue)
	{
		CheckedListBox cb = oValue as CheckedListBox;
		if(cb != null)
		{
			try
			{
				int i = ToInt(currentKey);
				// Example: with 3 items, current key 2 gives 3, which is not below 3, so the walk
				// ends with false.
				i ++;
				if(i >= 0 && i < cb.Items.Count)
				{
					nextKey = i;
					nextValue = cb.GetItemChecked(i);
					return true;
				}
			}
			catch 
			{
			}
		}
		return false;
	}

	public override	string ToString()
	{
		// Returns the fixed text "False" whatever the items' states are.
		return "False";
	}
	public override void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		base.GetObjectData(info, context);
	}
	
	//! serialize constructor. (only for remoting call)
	protected clsPropListIsChecked(SerializationInfo info, StreamingContext context) : base(info, context)
	{
	}
	#region ICloneable Members

	public object Clone()
	{
		return Clone2();
	}

	#endregion
};
}
