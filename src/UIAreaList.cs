/*
 * Keeps screen areas in a linked list keyed by integer ID. Adding an area either gives it a fresh
 * ID or replaces the area that has the same ID. Lookups return the first area whose rectangle
 * contains a point.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace CyvoLix
{
	public class UIAreaList : clsLinkedList
	{
		public UIAreaList()
		{
		}
		public	override	void	Add(object obj)
		{
			AddUIArea(obj as UIArea);
		}
		public	void	AddUIArea(UIArea obj)
		{
			UIArea	ar;

			if(obj == null)
				return;

			lock(this)
			{
				// A non-positive ID is raised past every existing one. With IDs 3, 1 and 5 in the
				// list, an ID of 0 becomes 4 and then 6. On an empty list the ID is left as given.
				if(obj.ID <= 0)
				{
					// Set ID and add
					ar = First as UIArea;
					while(ar != null)
					{
						if(obj.ID <= ar.ID)
							obj.ID = ar.ID + 1;
						ar = Next as UIArea;
					}
					base.Add(obj);
				}
				else
				{
					// Attempt to replaceexisting area if ID given
					ar = First as UIArea;
					// Only the first area with the same ID is removed; the new one is then
					// appended.
					while(ar != null)
					{
						if(obj.ID == ar.ID)
						{
							DeleteCurrent();
							break;
						}
						ar = Next as UIArea;
					}
					base.Add(obj);
				}
			}
		}
		public	void	DelUIAreaByID(int nID)
		{
			UIArea	ar;

			lock(this)
			{
				ar = First as UIArea;
				while(ar != null)
				{
					if(nID == ar.ID)
					{
						DeleteCurrent();
						break;
					}
					ar = Next as UIArea;
				}
			}
		}
		public	UIArea		GetUIAreaByPoint(Point pt)
		{
			// Areas are tested in list order, so where rectangles overlap the earlier one wins.
			UIArea	ar = First as UIArea;
			while(ar != null)
			{
				if(ar.rc.Contains(pt))
				{
					return	ar;
				}
				ar = Next as UIArea;
			}
			return null;
		}
		public	UIArea		GetUIAreaByPoint(int x, int y)
		{
			UIArea	ar = First as UIArea;
			while(ar != null)
			{
				if(ar.rc.Contains(x, y))
				{
					return	ar;
				}
				ar = Next as UIArea;
			}
			return null;
		}
	}
}
