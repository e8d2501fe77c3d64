using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The surface of the drawing board (dlgDrawingBoard): it paints the drawings of lstDrawings
	/// over the page background, makes a new drawing from the clicks the drawing asks for
	/// (dlgDrawingsMouseDown/Move), and selects a drawing with a click so that it can be dragged
	/// or reshaped with its marks.
	/// </summary>
	public class dlgDrawings : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;

		public clsDrawingList lstDrawings = null;
		public Image imgBK = null;
		/// <summary>
		/// When set, a dashed frame shows the size of the printed report page.
		/// </summary>
		public PageAttrs Attrs = null;

		/// <summary>
		/// Raised when another drawing is selected or the list changed.
		/// </summary>
		public event EventHandler SelectionChanged = null;
		/// <summary>
		/// Raised when the selected drawing was moved or reshaped with the mouse.
		/// </summary>
		public event EventHandler DrawingChanged = null;

		private clsDrawing drawNew = null;
		private int nStep = 0;
		private clsDrawing drawSel = null;
		private bool bMove = false;
		private Point ptMove;

		public dlgDrawings()
		{
			InitializeComponent();
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.UserPaint, true);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// dlgDrawings
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "dlgDrawings";
			this.ShowInTaskbar = false;
			this.Text = "Drawings";
			this.TopLevel = false;
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dlgDrawings_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dlgDrawings_MouseMove);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dlgDrawings_MouseUp);
			this.DoubleClick += new System.EventHandler(this.dlgDrawings_DoubleClick);
			this.ResumeLayout(false);

		}
		#endregion

		public clsDrawing SelectedDrawing
		{
			get{return drawSel;}
		}

		/// <summary>
		/// Where the coordinates of d start on the board: the sum of the visible origins before it
		/// (of all of them when d is not in the list yet). Rotations are not taken into account.
		/// </summary>
		public Point OffsetOf(clsDrawing d)
		{
			int n = lstDrawings.IndexOf(d);
			if(n < 0)
				n = lstDrawings.Count;
			float x = 0, y = 0;
			for(int i=0;i<n;i++)
			{
				clsDrawOrigin o = lstDrawings[i] as clsDrawOrigin;
				if(o != null && o.bVisible)
				{
					x += o.x;
					y += o.y;
				}
			}
			return new Point((int)x, (int)y);
		}

		/// <summary>
		/// The next clicks on the board make d; a right click gives it up.
		/// </summary>
		public void StartNew(clsDrawing d)
		{
			SelectDrawing(null);
			drawNew = d;
			nStep = 0;
			d.SetDesignerPage(this);
			d.StartDesign();
			Cursor = Cursors.Cross;
			Invalidate();
		}

		public void CancelNew()
		{
			drawNew = null;
			nStep = 0;
			Cursor = Cursors.Default;
			SelectDrawing(null);
		}

		/// <summary>
		/// The new drawing was made in board coordinates; it is moved into the coordinates of the
		/// end of the list, gets an ID and a name no other drawing has, and is selected.
		/// </summary>
		private void finishNew()
		{
			clsDrawing d = drawNew;
			drawNew = null;
			nStep = 0;
			Cursor = Cursors.Default;
			Point off = OffsetOf(d);
			clsDrawOrigin o = d as clsDrawOrigin;
			if(o != null)
			{
				o.x -= off.X;
				o.y -= off.Y;
			}
			else
			{
				d.ConvertOrigin(off);
			}
			d.FinishDesign();
			d.nActID = Math.Max(1000, lstDrawings.GetNewDrawingID());
			int n = 1;
			while(nameUsed(d.name + n.ToString()))
				n++;
			d.name = d.name + n.ToString();
			lstDrawings.AddDrawing(d);
			SelectDrawing(d);
		}

		private bool nameUsed(string s)
		{
			for(int i=0;i<lstDrawings.Count;i++)
			{
				if(lstDrawings[i].name == s)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Shows the marks of d (null selects nothing).
		/// </summary>
		public void SelectDrawing(clsDrawing d)
		{
			for(int i=Controls.Count-1;i>=0;i--)
			{
				Control c = Controls[i];
				if(c is DrawingMark)
				{
					Controls.RemoveAt(i);
					c.Dispose();
				}
			}
			if(drawSel != null)
				drawSel.designer = null;
			drawSel = d;
			if(d != null)
			{
				d.SetDesignerPage(this);
				d.CreateDesigner(this);
			}
			Invalidate();
			if(SelectionChanged != null)
				SelectionChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Origin and rotate drawings have their own dialog; the others edit what they offer
		/// (the text dialog for text).
		/// </summary>
		public DialogResult EditDrawing(clsDrawing d)
		{
			clsDrawCoordinates c = d as clsDrawCoordinates;
			DialogResult r = (c != null) ? c.Edit(this, this) : d.Edit(this);
			d.SetMarks();
			Invalidate();
			if(DrawingChanged != null)
				DrawingChanged(this, EventArgs.Empty);
			return r;
		}

		/// <summary>
		/// The topmost visible drawing under the point.
		/// </summary>
		private clsDrawing hit(int x, int y)
		{
			for(int i=lstDrawings.Count-1;i>=0;i--)
			{
				clsDrawing d = lstDrawings[i];
				Point off = OffsetOf(d);
				if(d.bVisible && d.HitTest(this, x - off.X, y - off.Y))
					return d;
			}
			return null;
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if(e.Control is DrawingMark)
				e.Control.MouseUp += new MouseEventHandler(this.mark_MouseUp);
		}

		private void mark_MouseUp(object sender, MouseEventArgs e)
		{
			if(DrawingChanged != null)
				DrawingChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// While a drawing is being made the click goes to it; e is null when a coordinate drawing
		/// asks for its dialog on a mouse move.
		/// </summary>
		public void dlgDrawings_MouseDown(object sender, MouseEventArgs e)
		{
			if(drawNew != null)
			{
				if(e != null && e.Button == MouseButtons.Right)
				{
					CancelNew();
					return;
				}
				DialogResult r = drawNew.dlgDrawingsMouseDown(this, e, ref nStep, this);
				if(r == DialogResult.OK)
					finishNew();
				else if(r != DialogResult.None)
					CancelNew();
				else
					Invalidate();
				return;
			}
			if(e == null || e.Button != MouseButtons.Left)
				return;
			clsDrawing d = hit(e.X, e.Y);
			if(d != drawSel)
				SelectDrawing(d);
			if(d != null)
			{
				bMove = true;
				ptMove = new Point(e.X, e.Y);
			}
		}

		private void dlgDrawings_MouseMove(object sender, MouseEventArgs e)
		{
			if(drawNew != null)
			{
				if(drawNew.UseMouseMove() && drawNew.dlgDrawingsMouseMove(this, e, ref nStep, this))
					Invalidate();
				return;
			}
			if(bMove && drawSel != null)
			{
				drawSel.ConvertOrigin(new Point(ptMove.X - e.X, ptMove.Y - e.Y));
				ptMove = new Point(e.X, e.Y);
				drawSel.SetMarks();
				Invalidate();
			}
		}

		private void dlgDrawings_MouseUp(object sender, MouseEventArgs e)
		{
			if(bMove)
			{
				bMove = false;
				if(DrawingChanged != null)
					DrawingChanged(this, EventArgs.Empty);
			}
		}

		private void dlgDrawings_DoubleClick(object sender, EventArgs e)
		{
			if(drawNew == null && drawSel != null)
			{
				bMove = false;
				EditDrawing(drawSel);
			}
		}

		/// <summary>
		/// The drawing being made is painted last and without the coordinate drawings, as it is
		/// still in board coordinates.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			if(imgBK != null)
				g.DrawImage(imgBK, 0, 0, imgBK.Width, imgBK.Height);
			if(Attrs != null)
			{
				Pen pen = new Pen(Color.Gray);
				pen.DashStyle = DashStyle.Dash;
				g.DrawRectangle(pen, 0, 0, Attrs.PageWidthPixel(g.DpiX), Attrs.PageHeightPixel(g.DpiY));
				pen.Dispose();
			}
			if(lstDrawings != null)
			{
				GraphicsState st = g.Save();
				for(int i=0;i<lstDrawings.Count;i++)
				{
					if(lstDrawings[i].bVisible)
						lstDrawings[i].Draw(g);
				}
				g.Restore(st);
			}
			if(drawNew != null)
				drawNew.Draw(g);
		}
	}
}
