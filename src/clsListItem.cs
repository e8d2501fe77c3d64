/*
 * Node of a doubly linked list, holding any object with next and previous links.
 */
namespace CyvoLix
{
	public class clsListItem
	{
		public object obj = null;
		public clsListItem next = null;
		public clsListItem prev = null;
		public clsListItem(object v) { obj = v; }
	}
}
