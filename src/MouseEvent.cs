/*
 * Holds the latest mouse event and the control that raised it, together with a wrapping sequence
 * counter, and converts that event's position into screen coordinates or another control's client
 * coordinates.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing;
using System.Timers;
using System.Windows;

namespace CyvoLix
{
	public class MouseEvent
	{
		public MouseEventArgs MouseEventData = null;
		public Control Firer = null;
		public uint Sequence = 0;

		public MouseEvent()
		{
		}

		public void Increase()
		{
			// The counter wraps to 0 after uint.MaxValue instead of overflowing.
			if (Sequence == uint.MaxValue)
			{
				Sequence = 0;
			}
			else
			{
				Sequence++;
			}
		}

		public Point ScreenPoint()
		{
			try
			{
				if (Firer != null && MouseEventData != null) 
				{
					return Firer.PointToScreen(new Point(MouseEventData.X, MouseEventData.Y));
				}
			}
			catch
			{
			}

			// Returned when either field is null or PointToScreen throws.
			return new Point(0, 0);
		}

		public Point ClientPoint(Control ctrl)
		{
			return ctrl.PointToClient( ScreenPoint() );
		}

	}	
}
