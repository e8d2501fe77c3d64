namespace CyvoLix
{
	/// <summary>
	/// Doubly linked list of LinkedListItem nodes. Callers may also link or unlink nodes in the
	/// middle themselves; First and Last are only kept by the methods here.
	/// </summary>
	public class LinkedList
	{
		protected LinkedListItem first = null;
		protected LinkedListItem last = null;

		public LinkedList()
		{
		}
		public LinkedListItem First
		{
			get
			{
				return first;
			}
		}
		public LinkedListItem Last
		{
			get
			{
				return last;
			}
		}
		/// <summary>
		/// Appends the value and returns its new node.
		/// </summary>
		public LinkedListItem Add(object v)
		{
			return AddLast(v);
		}
		public LinkedListItem AddLast(object v)
		{
			LinkedListItem n = new LinkedListItem(v);
			n.Previous = last;
			if(last == null)
				first = n;
			else
				last.Next = n;
			last = n;
			return n;
		}
		public LinkedListItem AddFirst(object v)
		{
			LinkedListItem n = new LinkedListItem(v);
			n.Next = first;
			if(first == null)
				last = n;
			else
				first.Previous = n;
			first = n;
			return n;
		}
		public void RemoveFirst()
		{
			if(first == null)
				return;
			first = first.Next;
			if(first == null)
				last = null;
			else
				first.Previous = null;
		}
		public void RemoveLast()
		{
			if(last == null)
				return;
			last = last.Previous;
			if(last == null)
				first = null;
			else
				last.Next = null;
		}
		/// <summary>
		/// Cuts the list before the first node holding v: that node and all after it leave the
		/// list, still linked to each other. Returns the node, or null when v is not found.
		/// </summary>
		public LinkedListItem CutOff(object v)
		{
			for(LinkedListItem n = first; n != null; n = n.Next)
			{
				if(object.Equals(n.Value, v))
				{
					last = n.Previous;
					if(last == null)
						first = null;
					else
						last.Next = null;
					return n;
				}
			}
			return null;
		}
	}
}
