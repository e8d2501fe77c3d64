/*
 * Holds the form designer's grid display, snap and size settings.
 */
using System.Windows.Forms;

namespace CyvoLix
{
	public class clsFormGrid
	{
		public bool bShowGrid = false;
		public bool bSnapToGrid = false;
		public byte btGridSize = 5;
		public clsFormGrid()
		{
		}
	}

}
