/*
 * Turns Windows Forms mouse events into the designer's event model. clsEPMouseEvent wraps a
 * clsEPBaseEvent behind IEvent. Its epMouseHandler first records the sender and the event data in
 * the shared clsAppGlobals.MouseEventObject and advances that object's sequence. It then packs the
 * button, X and Y into EPMouseEventArgs for an attached delegate and, in run mode, for FireEvent.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Timers;
using System.Windows;

namespace CyvoLix
{
	/// <summary> 
	/// for manipulate mouse events
	/// </summary>
	public class clsEPMouseEvent : IEvent, ICloneable
	{
		clsEPBaseEvent objEvent = null;
		public clsEPMouseEvent(int ID0)
		{
			objEvent = new clsEPBaseEvent( ID0 );
		}
		
		public clsEPMouseEvent( clsEPBaseEvent e, EPMouseEventArgs a)
		{
			objEvent = e;
			args = a;
		}

		#region ICloneable ≥…‘±

		object ICloneable.Clone()
		{
			clsEPBaseEvent e = (objEvent == null)?null:(objEvent as ICloneable).Clone() as clsEPBaseEvent;
			EPMouseEventArgs a = (args == null)?null:(args as ICloneable).Clone() as EPMouseEventArgs;

			clsEPMouseEvent cc = new clsEPMouseEvent(e, a);
			return cc;
		}

		#endregion

		#region IEvent ≥…‘±

		void IEvent.ClearHandler()
		{
			objEvent.setTask(null);
		}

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
			return objEvent.hasHandler();
		}

		string IEvent.handlerName()
		{
			return objEvent.EventHandlerName;
		}

		#endregion

		static EPMouseEventArgs args = new EPMouseEventArgs();
		public void epMouseHandler( object sender, MouseEventArgs e )
		{
			// This is recorded before any handler runs, so handlers that read the shared object
			// see the current event.
			clsAppGlobals.MouseEventObject.Firer = sender as Control;
			clsAppGlobals.MouseEventObject.MouseEventData = e;
			clsAppGlobals.MouseEventObject.Increase();
			EPMouseEventArgs a = null;
			// When no delegate or handler exists, a stays null.
			if (objEvent.EPEvent != null || objEvent.hasHandler())
			{
				a = new EPMouseEventArgs();
				a.setParameter(0, e.Button);
				a.setParameter(1, e.X);
				a.setParameter(2, e.Y);
			}

			// Unlike the key handler, these are two separate checks. With a delegate attached and
			// run mode on, the event reaches both.
			if (objEvent.EPEvent != null)
				objEvent.EPEvent( sender, a );
			
			if (clsAppGlobals.RunMode)
				objEvent.FireEvent( sender, a);
		}
	}	
}
