using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The marks of the drawing being edited on the drawing board, plus the geometry the drawings
	/// share. Mark i stands for point i of the drawing; the drawing reads it back in OnMouseMove.
	/// </summary>
	public class DrawingDesign
	{
		public clsDrawing drawing = null;
		/// <summary>
		/// Where the drawing's own coordinates start on the board: the sum of the origins before it.
		/// </summary>
		public Point Offset = Point.Empty;
		private DrawingMark[] marks;

		public DrawingDesign(clsDrawing d, Form owner, int nMarks)
		{
			drawing = d;
			dlgDrawings board = owner as dlgDrawings;
			if(board != null)
				Offset = board.OffsetOf(d);
			marks = new DrawingMark[nMarks];
			for(int i=0;i<nMarks;i++)
			{
				marks[i] = new DrawingMark(d, i);
				owner.Controls.Add(marks[i]);
				marks[i].BringToFront();
			}
		}

		/// <summary>
		/// pt is in the drawing's coordinates.
		/// </summary>
		public void SetMark(int index, Point pt)
		{
			marks[index].Center = new Point(pt.X + Offset.X, pt.Y + Offset.Y);
		}

		public Point GetPoint(int index)
		{
			Point c = marks[index].Center;
			return new Point(c.X - Offset.X, c.Y - Offset.Y);
		}

		/// <summary>
		/// The rectangle with corners a and b, whichever way round they are.
		/// </summary>
		public static Rectangle ToRect(Point a, Point b)
		{
			return Rectangle.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
		}

		/// <summary>
		/// Adds the stroke of an open line (line, arc, curve) as an area at least 4 pixels wide, so
		/// it can be filled and hit with the mouse.
		/// </summary>
		public static void AddStroke(GraphicsPath path, GraphicsPath line, float width)
		{
			line.Flatten();
			PointF[] pts = line.PathPoints;
			float h = Math.Max(width, 4f) / 2;
			path.FillMode = FillMode.Winding;
			for(int i=1;i<pts.Length;i++)
			{
				float dx = pts[i].X - pts[i-1].X;
				float dy = pts[i].Y - pts[i-1].Y;
				float len = (float)Math.Sqrt(dx * dx + dy * dy);
				if(len == 0)
					continue;
				float nx = -dy / len * h;
				float ny = dx / len * h;
				path.AddPolygon(new PointF[] {
					new PointF(pts[i-1].X + nx, pts[i-1].Y + ny), new PointF(pts[i].X + nx, pts[i].Y + ny),
					new PointF(pts[i].X - nx, pts[i].Y - ny), new PointF(pts[i-1].X - nx, pts[i-1].Y - ny)});
			}
		}

		/// <summary>
		/// The area of d (its AddToPath) grown by half the pen width.
		/// </summary>
		public static Rectangle Bounds(clsDrawing d, float width)
		{
			GraphicsPath path = new GraphicsPath();
			d.AddToPath(path);
			RectangleF r = path.GetBounds();
			path.Dispose();
			int n = (int)Math.Ceiling(width / 2) + 1;
			return Rectangle.FromLTRB((int)Math.Floor(r.Left) - n, (int)Math.Floor(r.Top) - n,
				(int)Math.Ceiling(r.Right) + n, (int)Math.Ceiling(r.Bottom) + n);
		}

		public static bool HitTest(clsDrawing d, int x, int y)
		{
			GraphicsPath path = new GraphicsPath();
			d.AddToPath(path);
			bool b = path.IsVisible(x, y);
			path.Dispose();
			return b;
		}
	}
}
