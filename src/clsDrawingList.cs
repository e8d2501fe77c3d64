using System;
using System.Collections;
using System.Drawing;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// The drawings of a page (or of a hot-spot or menu item) in painting order. A coordinate
	/// drawing (origin, rotate) moves every drawing after it, so the order matters. First and Next
	/// walk the list with one shared cursor.
	/// </summary>
	[Serializable]
	public class clsDrawingList : ISerializable, ICloneable
	{
		private ArrayList lstItems = new ArrayList();
		/// <summary>
		/// The drawings as read back; BinaryFormatter fills the array only after the list's own
		/// constructor, so they join the list on first use.
		/// </summary>
		private clsDrawing[] aRead = null;
		private int nCursor = 0;
		private int nPage = 0;

		public clsDrawingList()
		{
		}

		private ArrayList lst
		{
			get
			{
				if(aRead != null)
				{
					lstItems.AddRange(aRead);
					aRead = null;
				}
				return lstItems;
			}
		}

		public int Count
		{
			get{return lst.Count;}
		}

		/// <summary>
		/// Null when the list is empty.
		/// </summary>
		public object First
		{
			get
			{
				nCursor = 0;
				return (lst.Count > 0) ? lst[0] : null;
			}
		}

		/// <summary>
		/// Null after the last drawing.
		/// </summary>
		public object Next
		{
			get
			{
				nCursor++;
				return (nCursor < lst.Count) ? lst[nCursor] : null;
			}
		}

		public clsDrawing this[int index]
		{
			get{return (clsDrawing)lst[index];}
		}

		public int IndexOf(clsDrawing d)
		{
			return lst.IndexOf(d);
		}

		public void Insert(int index, clsDrawing d)
		{
			lst.Insert(index, d);
		}

		public void Remove(clsDrawing d)
		{
			lst.Remove(d);
		}

		public void AddDrawing(clsDrawing d)
		{
			lst.Add(d);
		}

		/// <summary>
		/// A drawing with the same name is replaced in its place, so it keeps the coordinate
		/// drawings before it; otherwise d is added at the end.
		/// </summary>
		public void AddDrawingByName(clsDrawing d)
		{
			int i = indexOfName(d.name);
			if(i >= 0)
				lst[i] = d;
			else
				lst.Add(d);
		}

		public void DeleteDrawingByName(string name)
		{
			for(int i=lst.Count-1;i>=0;i--)
			{
				if(((clsDrawing)lst[i]).name == name)
					lst.RemoveAt(i);
			}
		}

		public void DeleteDrawingByID(int id)
		{
			for(int i=lst.Count-1;i>=0;i--)
			{
				if(((clsDrawing)lst[i]).nActID == id)
					lst.RemoveAt(i);
			}
		}

		public clsDrawing FindDrawingByID(int id)
		{
			for(int i=0;i<lst.Count;i++)
			{
				if(((clsDrawing)lst[i]).nActID == id)
					return (clsDrawing)lst[i];
			}
			return null;
		}

		public void Clear()
		{
			lst.Clear();
		}

		/// <summary>
		/// One more than the highest ID in the list, 1 for an empty list.
		/// </summary>
		public int GetNewDrawingID()
		{
			int n = 0;
			for(int i=0;i<lst.Count;i++)
			{
				if(((clsDrawing)lst[i]).nActID > n)
					n = ((clsDrawing)lst[i]).nActID;
			}
			return n + 1;
		}

		/// <summary>
		/// Applies to g the visible coordinate drawings that come before the drawing called name
		/// (all of them when there is none), so a drawing made now lands where the page will paint
		/// it.
		/// </summary>
		public void SetCoordinates(Graphics g, string name)
		{
			int n = indexOfName(name);
			if(n < 0) n = lst.Count;
			for(int i=0;i<n;i++)
			{
				clsDrawCoordinates c = lst[i] as clsDrawCoordinates;
				if(c != null && c.bVisible)
					c.Draw(g);
			}
		}

		/// <summary>
		/// Report pages: a page always has one; drawings that run over several pages raise it.
		/// </summary>
		public int TotalPage
		{
			get
			{
				int n = 1;
				for(int i=0;i<lst.Count;i++)
				{
					if(((clsDrawing)lst[i]).TotalPage > n)
						n = ((clsDrawing)lst[i]).TotalPage;
				}
				return n;
			}
		}

		/// <summary>
		/// Moves every drawing to report page n; false when there is no such page.
		/// </summary>
		public bool SetPage(int n)
		{
			if(n < 0 || n >= TotalPage)
				return false;
			nPage = n;
			for(int i=0;i<lst.Count;i++)
				((clsDrawing)lst[i]).SetPage(n);
			return true;
		}

		/// <summary>
		/// Each drawing is a deep copy.
		/// </summary>
		public clsDrawingList Clone()
		{
			clsDrawingList l = new clsDrawingList();
			for(int i=0;i<lst.Count;i++)
				l.lstItems.Add(((clsDrawing)lst[i]).Clone());
			return l;
		}

		object ICloneable.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// Only the drawings are saved; the cursor and the report page are not: OnDeserialize sets
		/// them back and lets each drawing restore what it left out.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("d", lst.ToArray(typeof(clsDrawing)), typeof(clsDrawing[]));
		}

		protected clsDrawingList(SerializationInfo info, StreamingContext context)
		{
			aRead = (clsDrawing[])info.GetValue("d", typeof(clsDrawing[]));
		}

		public void OnDeserialize()
		{
			nCursor = 0;
			for(int i=0;i<lst.Count;i++)
				((clsDrawing)lst[i]).OnDeserialize();
			SetPage(nPage);
		}

		private int indexOfName(string name)
		{
			for(int i=0;i<lst.Count;i++)
			{
				if(((clsDrawing)lst[i]).name == name)
					return i;
			}
			return -1;
		}
	}
}
