/*
 * A doubly linked node holding one object; Next and Previous start null, and nothing in this class
 * links them.
 */
namespace CyvoLix
{
	public class LinkedListItem
	{
		protected object Val;
		public LinkedListItem Next = null;
		public LinkedListItem Previous = null;
		public LinkedListItem(object v)
		{
			Val = v;
		}
		public object Value
		{
			get { return Val; }
			set { Val = value; }
		}
	}
}
