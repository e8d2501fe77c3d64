/*
 * Connects a TreeView selection event to a clsEPBaseEvent in the same way as the form-close
 * wrapper: IEvent calls go to the wrapped base event, cloning copies it, and epHandler fires it
 * only in run mode. The event args passed along carry no parameters.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
	public class clsEventTreeViewSelect : IEvent, ICloneable
	{
		private clsEPBaseEvent objEvent = null;

		public clsEventTreeViewSelect(int ID0)
		{
			objEvent = new clsEPBaseEvent(ID0);
		}

		public clsEventTreeViewSelect(clsEPBaseEvent e)
		{
			objEvent = e;
		}

		object ICloneable.Clone()

		{
			// A null base event stays null in the clone; otherwise the clone gets its own copy
			// from the base event's ICloneable.
			clsEPBaseEvent ce = (objEvent == null) ? null : ((ICloneable)objEvent).Clone() as clsEPBaseEvent;
			clsEventTreeViewSelect me = new clsEventTreeViewSelect (ce);
			return me;
		}

		void IEvent.ClearHandler()
		{
			objEvent.setTask(null);
			return;
		}

		clsEPBaseEvent IEvent.getBaseEvent()
		{
			return objEvent;
		}

		int IEvent.ID
		{
			get {return objEvent.ID;}
		}

		EPSTDEventArgs IEvent.getArgs()
		{
			return args;
		}

		bool IEvent.hasHandler()
		{
			return objEvent.hasHandler();
			
		}

		String IEvent.handlerName()
		{
			return objEvent.EventHandlerName;
		}


		public void epHandler(Object sender, TreeViewEventArgs e)
		{
			EPTreeViewSelectArgs ea = null;
			// EPTreeViewSelectArgs has no parameters, so the TreeViewEventArgs e is not stored;
			// handlers receive only the sender.
			if (objEvent.EPEvent != null || objEvent.hasHandler())
			{
				ea = new EPTreeViewSelectArgs();
			}
			// Firing is limited to run mode, so selections made while RunMode is false trigger
			// nothing.
			if (clsAppGlobals.RunMode)
			{
				objEvent.FireEvent(sender, ea);
			}
		}

		/// <summary>
		/// getArgs returns this shared instance for parameter descriptions; each real selection
		/// gets a new one above.
		/// </summary>
		private static EPTreeViewSelectArgs args = new EPTreeViewSelectArgs();
	}
}
