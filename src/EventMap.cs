/*
 * Plain record that links a page, control and event to a task.
 */
namespace CyvoLix
{
	public class EventMap
	{
		public int PageID = 0;
		public int ControlID = 0;
		public int EventID = 0;
		public int TaskID = 0;
		public bool IsAction = true;


		public EventMap()
		{
		}
	}


}
