/*
 * Holds the records that tie a page, control and event to a handler, plus a check of whether one
 * record matches a given page, control and event.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
	#region Event Handler helper class
    [Serializable()]
    public class EventMap
	{
		public int PageID;
		public int ControlID;
		public int EventID;
		public int TaskID;
		public bool IsAction;
		public EventMap()
		{
		}
    }
	#endregion
	#region class EventTable

    public class EventTable
	{
		/// <summary>
		/// True only for a non-null map whose page, control and event IDs all match. TaskID and
		/// IsAction are not compared.
		/// </summary>
		public static bool andEventMap(EventMap objEM, int nPageID, int nControlID, int nEventID)
		{
			if (objEM == null)
				return false;
			if (objEM.PageID == nPageID)
			{
				if (objEM.ControlID == nControlID)
				{
					if (objEM.EventID == nEventID)
						return true;
				}
			}
			return false;
		}
		public static EventMap FindCUREvent(EventMap o, int nPageID, int nControlID, int nEventID)
		{
			if (andEventMap(o, nPageID, nControlID, nEventID))
				return o;
			return null;
		}
	}
    #endregion
}
