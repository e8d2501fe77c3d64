/*
 * Holds one list-box entry as an array of clsProperty values with one slot per language, plus a
 * position index and an event object. Language IDs map to slots through a static table that all
 * items share, and ID 0 always takes slot 0. GetValue falls back to slot 0 when the requested slot
 * is missing or null. SetValue grows the array as needed and fills slot 0 on the first write.
 * Serialization stores only the value slots, so the index and the event must be set again through
 * SetIndex after loading.
 */
namespace CyvoLix
{
using System;
using System.Data;
using System.Windows.Forms;
using System.Runtime.Serialization;

/*! Implementation of an item inside EPListbox
*/
[Serializable()]
public class clsListBoxItem : ISerializable,ICloneable
{
	protected clsProperty[]		data = null;
	protected int				nIndex	= 0;
	private clsEPEvent			eSelected = null;
	
	public clsListBoxItem()
	{
	}
	/// <summary>
	/// The argument becomes slot 0, and any value that is not already a clsProperty is wrapped in
	/// one.
	/// </summary>
	public clsListBoxItem(object v)
	{
		data = new clsProperty[1];
		if(v is clsProperty)
		{
			data[0] = (clsProperty)v;
		}
		else
		{
			data[0] = new clsProperty(v);
		}
	}
	public int Index 
	{
		get
		{
			return nIndex;
		}
	}
	public virtual IEvent Event
	{
		get
		{
			return eSelected;
		}
	}

	public void SetEventObject(clsEPEvent e)
	{
		eSelected = e;
	}
	
	public clsEPEvent GetEventObject()
	{
		return eSelected;
	}
	
	//! !!used only by clsListBoxItems!!
	public void SetIndex(int baseID,int index)
	{
		// In run mode an existing event object is kept and only its ID changes, so holders of that
		// object see the new ID. Outside run mode a new event always replaces it. Example: baseID
		// 600 and index 2 give ID 602.
		nIndex = index;
		if(clsAppGlobals.RunMode)
		{
			if(eSelected == null)
			{
				eSelected = new clsEPEvent(baseID + nIndex);
			}
			else
			{
				clsEPBaseEvent b = eSelected.getBaseEvent();
				b.ChangeID(baseID + nIndex);
			}
		}
		else
		{
			eSelected = new clsEPEvent(baseID + nIndex);
		}
	}
	
	/*!
		\par
		used by clsListBoxItem.Clone: copies the reference of d and a clone of e
	*/
	public clsListBoxItem(clsProperty[] d,int i,clsEPEvent e)
	{
		// The value array is shared with the caller, so SetValue on either item writes into the
		// same array unless it has to grow it.
		data	= d;
		nIndex	= i;
		eSelected	= e == null ? null : (clsEPEvent)((ICloneable)e).Clone();
	}	
	public int Count
	{
		get
		{
			if(data == null)
			{
				return 0;
			}
			return data.Length;
		}
	}
	
	public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		int nCount = Count;
		// Writes the count under "c", then a "b" flag for each slot, plus a "v" value only when
		// the slot is non-null, so null slots survive a round trip.
		info.AddValue("c",nCount);
		
		for(int i = 0; i < nCount;i++)
		{
			if(data[i] == null)
			{
				info.AddValue("b"+i.ToString(),false);
			}
			else
			{
				info.AddValue("b"+i.ToString(),true);
				info.AddValue("v"+i.ToString(),data[i],typeof(clsProperty));
			}
		}
	}
	
	//! serialize constructor
	protected clsListBoxItem(SerializationInfo info, StreamingContext context)
	{
		int nCount = info.GetInt32("c");
		
		data = new clsProperty[nCount];
		bool bData;
		int i;
		for(i = 0; i < nCount; i++)
		{
			bData = info.GetBoolean("b"+i.ToString());
			if(bData)
			{
				data[i] = (clsProperty)info.GetValue("v"+i.ToString(),typeof(clsProperty));
			}
		}
	}
	
	/// <summary>
	/// Static table shared by every item; a language's slot is the position where its ID was first
	/// seen.
	/// </summary>
	protected static int[] langIDs = null;
	
	/// <summary>
	/// Example: the table is {0} and langID 7 is not found, so the table becomes {0,7} and the
	/// method returns 1. Later lookups of 7 also return 1.
	/// </summary>
	protected int langIdToIndex(int langID)
	{
		if(langIDs == null)
		{
			langIDs = new int[1];
			langIDs[0] = 0;
		}
		for(int i = 0; i < langIDs.Length;i++)
		{
			if(langIDs[i] == langID)
			{
				return i;
			}
		}
		// add new ID
		int n0		= langIDs.Length;
		int[] nw	= new int[n0 + 1];
		for(int j = 0; j < n0;j++)
		{
			nw[j] = langIDs[j];
		}
		nw[n0] = langID;
		langIDs = nw;
		
		return n0;
	}
	
	public clsProperty GetValue()
	{
		return GetValue(clsAppGlobals.nLangCode);
	}
	public clsProperty GetValue(int langID)
	{
		// The lookup runs before the null check, so even a read on an empty item registers a new
		// language.
		int i = langIdToIndex(langID);
		if(data == null)
		{
			return null;
		}
		if(data.Length == 0)
		{
			return null;
		}
		// Example: with one slot and the language at slot 2, slot 0 is returned.
		if(data.Length <= i)
		{
			return data[0];
		}
		if(data[i] == null)
		{
			return data[0];
		}
		return data[i];
	}
	
	public void SetValue(clsProperty v)
	{
		SetValue(clsAppGlobals.nLangCode,v);
	}
	public void SetValue(int langID, clsProperty v)
	{
		int i = langIdToIndex(langID);
		if(data == null)
		{
			data = new clsProperty[i+1];
		}
		if(data.Length <= i)
		{
			int n0 = data.Length;
			clsProperty[] nw = new clsProperty[i + 1];
			for(int j = 0; j < n0;j++)
			{
				nw[j] = data[j];
			}
			data = nw;
		}

		if(v == null)
		{
			// A null value is stored as an empty-string property, not as a null slot.
			data[i] = new clsProperty("");
		}
		else
		{
			// Stores a new clsProperty built from v's core value, not the object v itself.
			clsProperty tmp = new clsProperty(v.getCoreValue());			
			data[i] = tmp;
			// The first language ever written also fills slot 0, so the GetValue fallback has a
			// value to return.
			if(data[0] == null)
			{
				data[0] = tmp;
			}
		}
	}
	
	public override string ToString()
	{
		clsProperty p = GetValue(clsAppGlobals.nLangCode);
		if(p == null)
		{
			return "";
		}
		object o = p.getCoreValue();
		if(o == null)
		{
			return "";
		}

		return o.ToString();
	}
	#region ICloneable Members

	public object Clone()
	{
		// The copy shares the value array but gets its own clone of the event.
		clsListBoxItem o = new clsListBoxItem(data,Index,eSelected);
		return o;
	}

	#endregion
}
}
