/*
 * Connects a form's closing event (CancelEventArgs) to a clsEPBaseEvent. epHandler wraps the event
 * args in a new EPFormCloseArgs so a handler can set Cancel, then fires the base event only in run
 * mode. The IEvent members pass straight through to the wrapped base event, and cloning copies
 * that base event through its own ICloneable.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace CyvoLix
{
	public class clsEventFormClose : IEvent, ICloneable
	{
		private clsEPBaseEvent objEvent = null;

		public clsEventFormClose(int ID0)
		{
			objEvent = new clsEPBaseEvent(ID0);
		}

		public clsEventFormClose(clsEPBaseEvent e)
		{
			objEvent = e;
		}

		object ICloneable.Clone()

		{
			// A null base event clones to a wrapper that also holds null, so the copy keeps no
			// reference to the original's base event.
			clsEPBaseEvent ce = (objEvent == null) ? null : ((ICloneable)objEvent).Clone() as clsEPBaseEvent;
			clsEventFormClose me = new clsEventFormClose (ce);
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


		public void epHandler(Object sender, System.ComponentModel.CancelEventArgs e)
		{
			EPFormCloseArgs ea = null;
			// Args are built only when an EPEvent or handler exists; otherwise FireEvent receives
			// null.
			if (objEvent.EPEvent != null || objEvent.hasHandler())
			{
				ea = new EPFormCloseArgs();
				ea.e = e;
			}
			// When RunMode is false nothing fires, so the form closes as it would without this
			// handler.
			if (clsAppGlobals.RunMode)
			{
				objEvent.FireEvent(sender, ea);
			}
		}

		/// <summary>
		/// getArgs returns this shared instance to describe parameters; epHandler never fires it
		/// and creates a fresh instance for each close.
		/// </summary>
		private static EPFormCloseArgs args = new EPFormCloseArgs();
	}
}
