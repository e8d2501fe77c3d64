/*
 * Moves a visible cover form sideways so it stops overlapping a shown form, leaving its vertical
 * position alone. Placing it left of the shown form is tried first, and it goes to the right when
 * that would need a negative Left. A cover starting right of frmShow.Right is left where it is.
 */
using System.Windows.Forms;

namespace CyvoLix
{
	public class UtilForm
	{
		//avoid X-pos less than 0
		public static void UncoverForm(Form frmShow, Form frmCover)
		{
			if (frmCover == null)
				return;
			if (frmCover.IsDisposed)
				return;
			if (frmCover.Visible)
			{
				if (frmCover.Left <= frmShow.Left)
				{
					if (frmCover.Right > frmShow.Left)
					{
						// Overlap width; e.g. show.Left 300 and cover 100 to 400 give deltax 100,
						// so the cover moves to Left 0 and ends at 300.
						int deltax = frmCover.Right - frmShow.Left;
						if (frmCover.Left >= deltax)
						{
							frmCover.Left = frmCover.Left - deltax;
						}
						else
						{
							frmCover.Left = frmShow.Right;
						}
					}
				}
				else if (frmCover.Left <= frmShow.Right)
				{
					if (frmShow.Left >= frmCover.Width)
					{
						frmCover.Left = frmShow.Left - frmCover.Width;
					}
					else
					{
						frmCover.Left = frmShow.Right;
					}
				}
			}
		}
	}
}
