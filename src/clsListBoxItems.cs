/*
 * Keeps the ordered clsListBoxItem array behind a list box and exposes it through its own methods
 * and through IList. AppendItem, InsertItem, RemoveItem and SwitchItems call SetIndex with base ID
 * 600 so that each moved or new item's index and event ID match its position. The IList members
 * Insert, Add, RemoveAt and the indexer setter store items without renumbering. Insertions and
 * removals build a new array, and removing the last item sets the array to null, which Count
 * treats as zero. IndexOf and Contains match by reference or by the text of the current-language
 * value.
 */
namespace CyvoLix
{
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Runtime.Serialization;

/*! Implementation of list of items inside an EPListbox
\par
	Main data structure for implementing EPListbox
*/

[Serializable()]
public class clsListBoxItems : ISerializable,ICloneable,IList
{
public clsListBoxItem[]	items = null;	//!< real storage of the listitems
public int			nLangID = 0;
/// <summary>
/// Not serialized or cloned; event IDs are 600 plus the item's position.
/// </summary>
protected int		nBaseID = 600;
public clsListBoxItems()
{
}
public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
{
	int nCount = Count;
	info.AddValue("c",nCount);
	
	for(int i = 0; i < nCount;i++)
	{
		if(items[i] == null)
		{
			info.AddValue("b"+i.ToString(),false);
		}
		else
		{
			info.AddValue("b"+i.ToString(),true);
			info.AddValue("v"+i.ToString(),items[i],typeof(clsListBoxItem));
		}
	}
}

//! serialize constructor
protected clsListBoxItems(SerializationInfo info, StreamingContext context)
{
	int nCount = info.GetInt32("c");
	
	items = new clsListBoxItem[nCount];
	bool bData;
	int i;
	for(i = 0; i < nCount; i++)
	{
		bData = info.GetBoolean("b"+i.ToString());
		if(bData)
		{
			items[i] = (clsListBoxItem)info.GetValue("v"+i.ToString(),typeof(clsListBoxItem));
			// Field initializers run before this body, so loaded items are renumbered from base ID
			// 600.
			items[i].SetIndex(nBaseID,i);
		}
	}
}

public int Count
{
	get
	{
		if(items == null)
		{
			return 0;
		}
		return items.Length;
	}
}

public clsListBoxItem	this[int Index]
{
	get
	{
		if(Index >= 0 && Index < Count)
		{
			return items[Index];
		}
		return null;
	}
}

/*!
	\remarks 
		only clsProperty simply copied in
*/
public clsListBoxItem	AppendItem(clsProperty v)
{
	int nCount = Count;
	clsListBoxItem[] tmp = new clsListBoxItem[nCount + 1];
	int i;
	for(i = 0; i < nCount; i++)
	{
		tmp[i] = items[i];
	}
	items = tmp;
	items[nCount] = new clsListBoxItem();
	// The new item's value is stored under this collection's nLangID, not the global language
	// code.
	items[nCount].SetValue(nLangID,v);
	items[nCount].SetIndex(nBaseID,nCount);
	return items[nCount];
}

/*!
	\remarks
		the easy way to append a data
*/
public void		AppendItem(object v)
{
	// Null is ignored, a string[] adds one item per string, an IList is walked recursively so
	// nested lists are flattened, and any other value is wrapped in a clsProperty.
	if(v != null)
	{
		clsProperty p0;
		p0 = v as clsProperty;
		if(p0 != null)
		{
			AppendItem(p0);
		}
		else
		{
			string[] s = v as string[];
			if(s != null)
			{
				int i;
				for(i = 0; i < s.Length; i++)
				{
					this.AppendItem(new clsProperty(s[i]));
				}
				return;
			}
			IList l = v as IList;
			if(l != null)
			{
				object o;
				for(int i = 0; i < l.Count; i++)
				{
					o = l[i];
					AppendItem(o);
				}
				return;
			}
			AppendItem(new clsProperty(v));
		}
	}
}

/*!
	\remarks
		for Designer
*/
public clsListBoxItem		EditItem(int index,clsProperty v)
{
	clsListBoxItem lbi = null;
	int nCount = Count;
	if(index >= 0 && index < nCount)
	{
		lbi = this[index];
		lbi.SetValue(v);
	}
	return lbi;
}

/*!
	\remarks
		for Designer
*/
public void		SwitchItems(int index1,int index2)
{
	// Example: swapping 3 and 1 in [A,B,C,D] removes D then B to give [A,C], inserts D at 1 to
	// give [A,D,C], then inserts B at 3 to give [A,D,C,B]. Removing the higher index first keeps
	// the lower index valid.
	if(index1 == index2)
	{
		return;
	}
	int nCount = Count;
	if(index1 >= 0 && index1 < nCount && index2 >= 0 && index2 < nCount)
	{
		if(index1 > index2)
		{
			clsListBoxItem i = RemoveItem(index1);
			clsListBoxItem j = RemoveItem(index2);
			InsertItem(index2,i);
			InsertItem(index1,j);
		}
		else
		{
			clsListBoxItem j = RemoveItem(index2);
			clsListBoxItem i = RemoveItem(index1);
			InsertItem(index1,j);
			InsertItem(index2,i);
		}
	}
}

public clsListBoxItem	InsertItem(int index,clsProperty v)
{
	int nCount = Count;
	// An index outside the list appends the value instead of failing.
	if(index >= nCount || index < 0)
	{
		return AppendItem(v);
	}
	
	clsListBoxItem[] tmp = new clsListBoxItem[nCount + 1];
	int i;
	// Slot index is left empty for the new item, and every item after it moves up one and is
	// renumbered.
	for(i = 0; i <= nCount; i++)
	{
		if(i < index)
		{
			tmp[i] = items[i];
		}
		else if(i > index)
		{
			tmp[i] = items[i-1];
			tmp[i].SetIndex(nBaseID,i);
		}
	}
	items = tmp;
	items[index] = new clsListBoxItem();
	items[index].SetValue(nLangID,v);
	items[index].SetIndex(nBaseID,index);

	return items[index];
}

public clsListBoxItem	ReplaceItem(int index,clsProperty v)
{
	int nCount = Count;
	if(index < nCount && index >= 0)
	{
		// The replacement holds only v and takes over the old item's event object, so the event ID
		// for this position does not change. SetIndex is not called, so the new item's Index stays
		// 0.
		clsListBoxItem lbi = new clsListBoxItem(v);
		lbi.SetEventObject(items[index].GetEventObject());
		items[index] = lbi;
		return items[index];
	}
	return null;
}

/*!
	\remarks 
		does not clone item.
*/
public void			InsertItem(int index, clsListBoxItem item)
{
	int nCount = Count;
	// An index equal to Count appends; any larger or negative index inserts nothing. The item is
	// stored as given, not cloned, and is renumbered to its new position.
	if(index > nCount || index < 0)
	{
		return;
	}
	
	clsListBoxItem[] tmp = new clsListBoxItem[nCount + 1];
	int i;
	for(i = 0; i <= nCount; i++)
	{
		if(i < index)
		{
			tmp[i] = items[i];
		}
		else if(i > index)
		{
			tmp[i] = items[i-1];
			tmp[i].SetIndex(nBaseID,i);
		}
	}
	tmp[index] = item;
	tmp[index].SetIndex(nBaseID,index);
	items = tmp;
}

public clsListBoxItem	RemoveItem(int index)
{
	int nCount = Count;
	if(index >= nCount || index < 0)
	{
		return null;
	}
	
	clsListBoxItem ret = items[index];

	if(nCount == 1)
	{
		items = null;
	}
	else
	{
		clsListBoxItem[] tmp = new clsListBoxItem[nCount-1];
		// j is the destination slot for the items after the removed one, so each shifts down one
		// and is renumbered.
		int j = index;
		int i;
		for(i = 0; i < nCount; i++)
		{
			if(i < index)
			{
				tmp[i] = items[i];
			}
			else if(i > index)
			{
				tmp[j] = items[i];
				tmp[j].SetIndex(nBaseID,j);
				j++;
			}
		}
		items = tmp;
	}

	return ret;		
}


public object	Clone()
{
	// nLangID is copied but nBaseID keeps its default. Cloned items share their value arrays with
	// the originals, and null entries stay null.
	clsListBoxItems lbi = new clsListBoxItems();
	int nCount = Count;
	if(nCount > 0)
	{
		lbi.items = new clsListBoxItem[nCount];
		int i;
		for(i = 0; i < nCount; i++)
		{
			if(items[i] != null)
			{
				lbi.items[i] = (clsListBoxItem)((ICloneable)items[i]).Clone();
			}
		}
	}
	lbi.nLangID = this.nLangID;
	return lbi;
}
#region IList Members

public bool IsReadOnly
{
	get
	{
		return false;
	}
}

object System.Collections.IList.this[int index]
{
	get
	{
		if(items != null)
		{
			if(index >= 0 && index < items.Length)
			{
				return items[index];
			}
		}
		return null;
	}
	set
	{
		if(items != null)
		{
			if(index >= 0 && index < items.Length)
			{
				// Out-of-range writes are ignored. A value that is not a clsListBoxItem is wrapped
				// in one, and nothing is renumbered.
				if(value is clsListBoxItem)
				{
					items[index] = (clsListBoxItem)value;
				}
				else
				{
					items[index] = new clsListBoxItem(value);
				}
			}
		}
	}
}

public void RemoveAt(int index)
{
	if(items != null)
	{
		// Unlike RemoveItem, this does not renumber the items that shift down.
		int nCount = items.Length;
		if(index >= 0 && index < nCount)
		{
			if(nCount == 1)
			{
				items = null;
			}
			else
			{
				clsListBoxItem[] tmp = new clsListBoxItem[nCount-1];
				int i;
				for(i = 0; i < nCount; i++)
				{
					if(i < index)
					{
						tmp[i] = items[i];
					}
					else if(i > index)
					{
						tmp[i-1] = items[i];
					}
				} 
				items = tmp;
			}
		}
	}
}

/// <summary>
/// With an index inside the list this inserts at that index and shifts later items up; an index at
/// or past the end, or an empty list, appends.
/// </summary>
public void Insert(int index, object value)
{
	// n0 is the slot that receives the value; items are not renumbered. With a non-empty list, a
	// negative index makes Array.Copy throw.
	int n0;
	if(items == null)
	{
		n0		= 0;
		items	= new clsListBoxItem[1];
	}
	else if(index >= items.Length)
	{
		n0 = items.Length;
		clsListBoxItem[] tmp = new clsListBoxItem[n0 + 1];
		int i;
		for(i = 0; i < n0; i++)
		{
			tmp[i] = items[i];
		}
		items = tmp;
	}
	else
	{
		n0 = index;
		clsListBoxItem[] tmp = new clsListBoxItem[items.Length + 1];
		Array.Copy(items, 0, tmp, 0, index);
		// Example: with length 3 and index 1, items[0] goes to tmp[0] and items[1..2] go to
		// tmp[2..3], leaving tmp[1] for the value.
		Array.Copy(items, index, tmp, index + 1, items.Length - index);
		items = tmp;
	}
	if(value is clsListBoxItem)
	{
		items[n0] = (clsListBoxItem)value;
	}
	else
	{
		items[n0] = new clsListBoxItem(value);
	}
}

public void Remove(object value)
{
	int nIndex = IndexOf(value);
	if(nIndex >= 0)
	{
		this.RemoveAt(nIndex);
	}
}

public bool Contains(object value)
{
	if(items != null)
	{
		if(value != null)
		{
			// The first match wins: the same item reference, or an item whose current-language
			// core value has the same ToString text as value. An item passed in is compared by its
			// own text as well, so a different item with equal text also matches.
			string v = value.ToString();
			int nCount = items.Length;
			clsListBoxItem lbi;
			clsProperty p;
			object o;
			for(int i = 0; i < nCount; i++)
			{
				lbi = value as clsListBoxItem;
				if(lbi != null && items[i] == lbi)
				{
					return true;
				}
				
				if(items[i] != null)
				{
					p = items[i].GetValue();
					if(p != null)
					{
						o = p.getCoreValue();
						if(o != null)
						{
							if(v == o.ToString())
							{
								return true;
							}
						}
					}
				}
			}
		}
	}
	return false;
}

public void Clear()
{
	items = null;
}

public int IndexOf(object value)
{
	if(items != null)
	{
		if(value != null)
		{
			// Uses the same matching rules as Contains, returning the first matching position or
			// -1.
			string v = value.ToString();
			int nCount = items.Length;
			clsListBoxItem lbi;
			clsProperty p;
			object o;
			for(int i = 0; i < nCount; i++)
			{
				lbi = value as clsListBoxItem;
				if(lbi != null && items[i] == lbi)
				{
					return i;
				}
				
				
				if(items[i] != null)
				{
					p = items[i].GetValue();
					if(p != null)
					{
						o = p.getCoreValue();
						if(o != null)
						{
							if(v == o.ToString())
							{
								return i;
							}
						}
					}
				}
			}
		}
	}
	return -1;
}

public int Add(object value)
{
	// A null value adds nothing and returns -1.
	int lIndex = -1;
	if(value != null)
	{
		if(items == null)
		{
			lIndex = 0;
			items = new clsListBoxItem[1];
		}
		else
		{
			lIndex = items.Length;
			clsListBoxItem[] tmp = new clsListBoxItem[lIndex + 1];
			int i;
			for(i = 0; i < lIndex; i++)
			{
				tmp[i] = items[i];
			}
			items = tmp;
		}
		if(value is clsListBoxItem)
		{
			items[lIndex] = (clsListBoxItem)value;
		}
		else
		{
			items[lIndex] = new clsListBoxItem(value);
		}
	}
	return lIndex;
}

public bool IsFixedSize
{
	get
	{
		return false;
	}
}

#endregion

#region ICollection Members

public bool IsSynchronized
{
	get
	{
		return false;
	}
}

public void CopyTo(Array array, int index)
{

}

public object SyncRoot
{
	get
	{
		return null;
	}
}

#endregion

#region IEnumerable Members

public IEnumerator GetEnumerator()
{
	return null;
}

#endregion
};
}
