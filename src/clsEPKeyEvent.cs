/*
 * Turns Windows Forms key events into the designer's event model. EPKeyEventArgs describes four
 * parameters (key code, Alt, Ctrl, Shift), whose names and descriptions live in static tables.
 * clsEPKeyEvent wraps a clsEPBaseEvent and exposes it through IEvent. Its epKeyHandler copies the
 * incoming KeyEventArgs into a new EPKeyEventArgs and passes it either to an attached delegate or,
 * in run mode, to the base event's FireEvent. Cloning copies the base event and the arguments
 * through their ICloneable implementations.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Timers;
using System.Windows;

namespace CyvoLix
{
	public class EPKeyEventArgs : EPSTDEventArgs, ICloneable
	{
		const int count = 4;
		static string[] paramNames = new string[count];
		static string[] paramDescs = new string[count];

		static EPKeyEventArgs()
		{
			paramNames[0] = "KeyCode";
			paramDescs[0] = "Key code";
			
			paramNames[1] = "Alt";
			paramDescs[1] = "Indicate Alt key pressed or not";
			
			paramNames[2] = "Ctrl";
			paramDescs[2] = "Indicate Ctrl key pressed or not";
			
			paramNames[3] = "Shift";
			paramDescs[3] = "Indicate Shift key pressed or not";
		}

		public EPKeyEventArgs()
		{
			// The slot order must match the name tables and the setParameter indices used in
			// epKeyHandler.
			Params = new clsProperty[4];

			Params[0] = new clsProperty(Keys.None);
			Params[1] = new clsProperty(false);
			Params[2] = new clsProperty(false);
			Params[3] = new clsProperty(false);	
		}

		#region ICloneable ≥…‘±

		object ICloneable.Clone()
		{
			return Clone2();
		}

		#endregion
		
		public override int getParameterCount()
		{
			return count;
		}

		public override string GetParameterName( int index )
		{
			// Any index outside 0 to 3 gives an empty string rather than an exception.
			if (index >= 0 && index < paramNames.Length)
				return paramNames[index];
			
			return "";
		}

		public override string GetParameterDesc( int index )
		{
			if (index >= 0 && index < paramDescs.Length)
				return paramDescs[index];
			
			return "";

		}
		
	}

	public class clsEPKeyEvent : IEvent, ICloneable
	{
		clsEPBaseEvent objEvent = null;
		public clsEPKeyEvent(int ID0)
		{
			objEvent = new clsEPBaseEvent( ID0 );
		}
		
		public clsEPKeyEvent( clsEPBaseEvent e, EPKeyEventArgs a)
		{
			objEvent = e;
			args = a;
		}
		
		#region ICloneable ≥…‘±

		object ICloneable.Clone()
		{
			// Each part is cloned only when it is present, so a null part stays null in the copy.
			clsEPBaseEvent e = (objEvent == null)?null:(objEvent as ICloneable).Clone() as clsEPBaseEvent;
			EPKeyEventArgs a = (args == null)?null:(args as ICloneable).Clone() as EPKeyEventArgs;

			clsEPKeyEvent cc = new clsEPKeyEvent(e, a);
			return cc;
		}

		#endregion

		#region IEvent ≥…‘±

		void IEvent.ClearHandler()
		{
			// Clears the handler by giving the base event a null task.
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

		static EPKeyEventArgs args = new EPKeyEventArgs();

		public void epKeyHandler( object sender, KeyEventArgs e )
		{
			EPKeyEventArgs a = null;
			// Arguments are built only when a delegate or handler exists to consume them.
			// Otherwise a stays null, and that null is what FireEvent receives in run mode.
			if (objEvent.EPEvent != null || objEvent.hasHandler())
			{
				a = new EPKeyEventArgs();
				a.setParameter(0, e.KeyCode);
				a.setParameter(1, e.Alt);
				a.setParameter(2, e.Control);
				a.setParameter(3, e.Shift);
				a.e = e;
			}

			// An attached delegate (a page plugs its own key handlers) fires the designed actions
			// itself; otherwise they run here, only in run mode.
			if (objEvent.EPEvent != null)
				objEvent.EPEvent( sender, a );
			else if (clsAppGlobals.RunMode)
				objEvent.FireEvent( sender, a);
		}
		
	}	
}
