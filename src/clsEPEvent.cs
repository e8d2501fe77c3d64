using System;

namespace CyvoLix
{
	// This is a subclass of IEvent

	public class clsEPEvent : IEvent, ICloneable
	{
		protected clsEPBaseEvent objEvent = null;

		// the EPEvent will fire if there is an EPEvent assigned
		public clsEPEvent(int ID0)
		{
			objEvent = new clsEPBaseEvent(ID0);
		}

		// the EPEvent will fire if there is an EPEvent assigned
		public clsEPEvent(clsEPBaseEvent e)
		{
			objEvent = e;
		}

		object ICloneable.Clone()
		{
			// Copies the base event, and a null base event stays null.
			clsEPBaseEvent eventClone = objEvent == null ? null : (objEvent as ICloneable).Clone() as clsEPBaseEvent;
			clsEPEvent clone = new clsEPEvent(eventClone);
			return clone;
		}

		// 'Final' so no derrived classes to override
		public clsEPBaseEvent getBaseEvent()
		{
			return objEvent;
		}

		int IEvent.ID
		{
			get
			{
				return objEvent.ID;
			}
		}
		EPSTDEventArgs IEvent.getArgs()
		{
			return args;
		}

		bool IEvent.hasHandler()
		{
			return objEvent.hasHandler();
		}
		string IEvent.handlerName()
		{
			return objEvent.EventHandlerName;
		}
		void IEvent.ClearHandler()
		{
			objEvent.setTask(null);
		}
		protected static EPSTDEventArgs args = new EPSTDEventArgs();
		/// <summary>
		/// While set, an epHandler call on this instance is ignored. It is cleared even if
		/// either call throws.
		/// </summary>
		bool bFiring = false; // avoid reentry

		// Now we need a handler for the system events
		public void epHandler(object sender, EventArgs e)
		{
			if(!this.bFiring)
			{
				this.bFiring = true;
				try
				{
				// 'Fire' the event.
				// If for some reason this RUNTIME event cannot execute, it will not.

				if(objEvent.EPEvent != null)
				{
					// Each call gets a fresh args object, unlike the shared static args returned
					// by getArgs.
					objEvent.EPEvent(sender, new EPSTDEventArgs());
				}
				objEvent.FireEvent(sender, new EPSTDEventArgs());
				}
				finally
				{
					this.bFiring = false;
				}
			}
		}
	}
}
