using System.Windows.Forms;
using System.Drawing;

namespace CyvoLix
{
	public class GMenuItem : MenuItem
	{
		public Image img = null;

		public GMenuItem()
		{
		}

		public GMenuItem(string text):base(text)
		{
		}

		/// <summary>
		/// With an image set, only the image is drawn at (1,1) within the item bounds and the base drawing is skipped;
		/// with none, normal drawing applies.
		/// </summary>
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if(img==null)
			{	
				base.OnDrawItem(e);
				return;
			}
			e.Graphics.DrawImage(img,e.Bounds.X+1,e.Bounds.Y+1);
		}
	}
}
