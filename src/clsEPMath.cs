/*
 * Divides without failing on a zero divisor, returning 0 in that case.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Timers;
using System.Windows;

namespace CyvoLix
{
	/// <summary>
	/// math function class
	/// </summary>
	public class clsEPMath
	{
		public clsEPMath()
		{
		}

		public static double SafeDiv(double y, double div)
		{
			try
			{
				if (div == 0)
					return 0;

				if (Math.Abs(div) > 0.00000001)
					return (y / div);

				// A tiny divisor is scaled together with the dividend by 100, up to eight times.
				// The ratio stays the same: 1/1e-10 becomes 1e4/1e-6.
				for (int i=0; Math.Abs(div) <= 0.00000001 && i<8; i++)
				{
					div *= 100;
					y *= 100;
				}

				return y / div;
			}
			catch
			{
			}
			
			return 0;
		}
	}	
}
