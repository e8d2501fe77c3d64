/*
 * Holds a named array of menu items that can be counted, read by index, swapped in place,
 * deep-cloned and serialized. Count and the indexer treat a null array as empty, and the indexer
 * returns null for an out-of-range index instead of throwing. Serialization writes the item count
 * under "n" and each item under "m0", "m1" and so on, and the serialization constructor reads them
 * back in the same order.
 */
namespace CyvoLix
{
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Runtime.Serialization;

/*!
\brief
	Data structure implementing main menu
*/
[Serializable()]
public class clsEPmenu : ISerializable,ICloneable
	{
	public string sName = "";
	public clsEPMenuItem[] menus = null;

	public clsEPmenu()
	{
	}
	public int	Count
	{
		get
		{
			if(menus == null)
			{
				return 0;
			}
			return menus.Length;
		}
	}
	public clsEPMenuItem this[int index]
	{
		get
		{
			if(menus != null)
			{
				if(index >= 0 && index < menus.Length)
				{
					return menus[index];
				}
			}
			return null;
		}
	}
	
	/// <summary>
	/// Precondition: menus is non-null and both indexes are in range. The swap changes the existing
	/// array in place.
	/// </summary>
	public void SwitchItems(int i0,int i1)
	{
		clsEPMenuItem m = menus[i0];
		menus[i0]		= menus[i1];
		menus[i1]		= m;
	}
	
	#region ICloneable Members
	//! clsEPMenuItem[n] is recreated to avoid pointer copy
	object ICloneable.Clone()
	{
		clsEPmenu r = new clsEPmenu();
		r.sName			= sName;
		if(menus != null)
		{
			r.menus			= new clsEPMenuItem[menus.Length];
			for(int i = 0; i < menus.Length;i++)
			{
				// Each item is cloned through ICloneable, so the copy does not share item objects
				// with this menu.
				r.menus[i]	= (menus[i] as ICloneable).Clone() as clsEPMenuItem;
			}
		}
		return r;
	}
	#endregion

	public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		Type ti		= typeof(clsEPMenuItem);
		int nCount	= Count;
		info.AddValue("n",nCount);

		for(int i = 0; i < nCount; i++)
		{
			info.AddValue("m" + i.ToString(),this[i],ti);
		}
	}
	
	//! serialize constructor
	protected clsEPmenu(SerializationInfo info, StreamingContext context)
	{
		Type ti		= typeof(clsEPMenuItem);
		int nCount	= info.GetInt32("n");

		// A menu saved with a null array comes back with an empty array instead of null; Count
		// gives 0 in both cases.
		menus = new clsEPMenuItem[nCount];
		for(int i = 0; i < nCount; i++)
		{
			menus[i] = (clsEPMenuItem)info.GetValue("m" + i.ToString(),ti);
		}
	}
};
}
