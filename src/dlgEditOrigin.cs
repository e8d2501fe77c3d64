using System;

namespace CyvoLix
{
	/// <summary>
	/// Edits where an origin drawing moves the drawings after it: the size dialog with x and y,
	/// which may be negative. OK writes x and y into the drawing and repaints the drawing board.
	/// </summary>
	public class dlgEditOrigin : dlgSize
	{
		private clsDrawOrigin objOrigin = null;
		private dlgDrawings objOwner = null;

		public dlgEditOrigin()
		{
			lblWidth.Text = "X:";
			lblHeight.Text = "Y:";
			numWidth.Minimum = new decimal(-100000);
			numHeight.Minimum = new decimal(-100000);
			Text = "Origin";
		}

		public void LoadData(clsDrawOrigin d, dlgDrawings owner)
		{
			objOrigin = d;
			objOwner = owner;
			numWidth.Value = (decimal)Math.Round(d.x);
			numHeight.Value = (decimal)Math.Round(d.y);
		}

		protected override void btOK_Click(object sender, System.EventArgs e)
		{
			objOrigin.x = (float)numWidth.Value;
			objOrigin.y = (float)numHeight.Value;
			if(objOwner != null)
				objOwner.Invalidate();
			base.btOK_Click(sender, e);
		}
	}
}
