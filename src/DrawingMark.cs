using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A small square on the drawing board that the user drags to move one point of a drawing.
	/// The drawing is told of each move (OnMouseMove) and of the release (OnMouseUp).
	/// </summary>
	public class DrawingMark : System.Windows.Forms.Control
	{
		public clsDrawing drawing = null;
		public int Index = 0;
		private bool bDrag = false;
		private Point ptGrab;

		public DrawingMark(clsDrawing d, int index)
		{
			drawing = d;
			Index = index;
			this.Size = new Size(clsDrawing.BOXSIZE, clsDrawing.BOXSIZE);
			this.BackColor = Color.White;
			this.Cursor = Cursors.Cross;
		}

		/// <summary>
		/// The point the mark stands for, in the board's coordinates.
		/// </summary>
		public Point Center
		{
			get{return new Point(Left + clsDrawing.BOXSIZE2, Top + clsDrawing.BOXSIZE2);}
			set{Location = new Point(value.X - clsDrawing.BOXSIZE2, value.Y - clsDrawing.BOXSIZE2);}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.DrawRectangle(Pens.Black, 0, 0, Width - 1, Height - 1);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if(e.Button == MouseButtons.Left)
			{
				bDrag = true;
				ptGrab = new Point(e.X, e.Y);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if(bDrag)
			{
				Location = new Point(Left + e.X - ptGrab.X, Top + e.Y - ptGrab.Y);
				drawing.OnMouseMove(this, e);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if(bDrag)
			{
				bDrag = false;
				drawing.OnMouseUp(this, e);
			}
			base.OnMouseUp(e);
		}
	}
}
