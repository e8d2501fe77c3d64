using System;
using System.Collections;

namespace CyvoLix
{
	/// <summary>
	/// A list walked with a cursor: First moves it to the first item, Next to the following one;
	/// both give null past the end. DeleteCurrent removes the item under the cursor, and the next
	/// Next gives the item that followed it.
	/// </summary>
	public class clsLinkedList
	{
		private ArrayList items = new ArrayList();
		private int nCurrent = -1;

		public clsLinkedList()
		{
		}
		public virtual void Add(object obj)
		{
			items.Add(obj);
		}
		public object First
		{
			get
			{
				nCurrent = 0;
				return nCurrent < items.Count ? items[nCurrent] : null;
			}
		}
		public object Next
		{
			get
			{
				if(nCurrent < items.Count)
					nCurrent++;
				return nCurrent < items.Count ? items[nCurrent] : null;
			}
		}
		public void DeleteCurrent()
		{
			if(nCurrent >= 0 && nCurrent < items.Count)
			{
				items.RemoveAt(nCurrent);
				nCurrent--;
			}
		}
	}
}
