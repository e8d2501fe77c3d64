namespace CyvoLix
{
	using System;


	/// <summary>
	/// Holds one base event plus an optional array of child events. It counts as handled when the
	/// base event or any child has a handler.
	/// </summary>
	public class clsMultiEvent : IEvent , ICloneable
	{
		protected clsEPBaseEvent objEvent = null;
		// Following is a list of IEvent
		protected IEvent[] events = null;

		// the EPEvent will fire if there is an EPEvent assigned
		public clsMultiEvent(int ID0)
		{
			objEvent = new clsEPBaseEvent(ID0);
		}

		// the EPEvent will fire if there is an EPEvent assigned
		public clsMultiEvent(clsEPBaseEvent e, IEvent[] es)
		{
			objEvent = e;
			// es may be null, which Count reports as 0 children.
			events = es;
		}

		public virtual IEvent[] Events
		{
			set
			{
				events = value;
			}
		}

		public virtual int Count
		{
			get
			{
				if(events != null)
				{
					return events.Length;
				}
				return 0;
			}
		}

		/// <summary>
		/// Out-of-range or missing-list reads return null, and such writes are ignored, so callers
		/// never get an index exception here.
		/// </summary>
		public virtual IEvent this[int index]
		{
			get
			{
				if(events != null && index >= 0 && index < events.Length)
				{
					return events[index];
				}
				return null;
			}
			set
			{
				if(events != null && index >= 0 && index < events.Length)
				{
					events[index] = value;
				}
			}
		}
        // clear this event and remove all child events
		public virtual void Clear()
		{
			events = null;
		}

		// clear the current event list and reset to n new events
		public void ResetSize(int n)
		{
			// Every slot starts null and must be filled through the indexer before hasHandler or
			// ClearHandler walk the list. The array's element type is clsEPEvent, so storing any
			// other IEvent through the indexer throws ArrayTypeMismatchException.
			events = new clsEPEvent[n];
		}
		
		// 'Final' so no derrived classes to override
		clsEPBaseEvent IEvent.getBaseEvent()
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
			// We need to check our base event and all the events in out list 
			// to see whether they have the handlers.
			if(objEvent.hasHandler())
			{
				return true;
			}

			if(events != null)
			{
				for(int i = 0; i < events.Length; i ++)
				{
					if(events[i].hasHandler())
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Only the first child with a handler is listed. For example, base "A" and a child "B"
		/// give "A,B...", and with no base handler the result is ",B...".
		/// </summary>
		string IEvent.handlerName()
		{
			// Combine all the handler names into a long string to save space
			string s = "";
			if(objEvent.hasHandler())
			{
				s += objEvent.EventHandlerName;
			}

			if(events != null)
			{
				for(int i = 0; i < events.Length; i ++)
				{
					if(events[i].hasHandler())
					{
						s += ",";
						s += events[i].handlerName();
						s += "...";
						break;
					}
				}
			}
			return s;
		}
		public void ClearHandler()
		{
			// The the handler from the base event and all the children events
			objEvent.setTask(null);
			// Count and ClearHandler(i) are virtual, so KeyEvents walks its key table here instead
			// of the array.
			int n = Count;
			for(int i = 0; i < n; i ++)
			{
				ClearHandler(i);
			}
		}
		// Clear the ith event handler

		public virtual void ClearHandler(int i)
		{
			if(events!=null && i >= 0 && i < events.Length)
			{
				if(events[i].hasHandler())
				{
					// Assume 'events' are clsEPEvents
					events[i].ClearHandler();
				}
				// If 'events' are clsMultiEvents then we need to clear their children handlers
				clsMultiEvent me = events[i] as clsMultiEvent;
				if(me != null)
				{
					me.ClearHandler();
				}
			}
		}

		// 'true' if the ith event has a handler
		public virtual bool HasHandler(int i)
		{
			if(events != null && i >= 0 && i < events.Length)
			{
				if(events[i].hasHandler())
				{
					return true;
				}
				// If 'events' are clsMultiEvents then we need to check their children handlers
				clsMultiEvent me = events[i] as clsMultiEvent;
				if(me != null)
				{
					int n = me.Count;
					for(int j = 0; j < n; j ++)
					{
						if(me[j].hasHandler())
						{
							return true;
						}
					}
				}
			}
			return false;
		}
        /// <summary>
        /// A single instance is shared by every clsMultiEvent, and getArgs always returns it.
        /// </summary>
        protected static EPSTDEventArgs args = new EPSTDEventArgs();

		object ICloneable.Clone()
		{
			return Clone2();
		}

		// This call does not clone the EPEvent, because every clsEPComponent has only one EPEvent
        // 'virtual' for KeyEvents overridden

		public virtual clsMultiEvent Clone2()
		{
			// Copies the base event and every child through ICloneable, so each child must
			// implement it.
			clsEPBaseEvent eventClone = objEvent == null ? null : (objEvent as ICloneable).Clone() as clsEPBaseEvent;
			IEvent[] events2 = null;
			int n = Count;
			if(n > 0)
			{
				events2 = new IEvent[n];
				for(int i = 0; i < n; i ++)
				{
					events2[i] = (this[i] as ICloneable).Clone() as IEvent;
				}
			}
			clsMultiEvent clone = new clsMultiEvent(eventClone, events2);
			return clone;
		}

		// Now we need a handler for the system events
		// For each event in the events list has a handler, they will at first fire event FireEvent 
		// of the object clsMultiEvent. Next the event of this object will be fired.
		public void epHandler(object sender, EventArgs e)
		{
			// 'Fire' the event.
			// If for some reason this RUNTIME event cannot execute, it will not.

			if(objEvent.EPEvent != null)
			{
				objEvent.EPEvent(sender, null);
			}
			// EPEvent runs before FireEvent, and both receive null arguments. The incoming e is
			// not passed on.
			objEvent.FireEvent(sender, null);
		}
	}
}
