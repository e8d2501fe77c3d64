using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The see-through window a Hotspots performer lays over its place on the page: it has the
	/// shape of the hot-spot's drawings, filled with the hot-spot color, so only the shapes show
	/// (with the hot-spot's opacity) and take the mouse. Hotspots positions it, shows it and
	/// listens to its mouse and key events.
	/// </summary>
	public class frmHotspots : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;
		private Hotspots objOwner = null;
		/// <summary>
		/// The list the window shape was made from; another list means a new shape.
		/// </summary>
		private clsDrawingList lstShown = null;
		private int nShown = 0;

		public frmHotspots()
		{
			InitializeComponent();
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
			// frmHotspots
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(100, 100);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "frmHotspots";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "";
			this.TransparencyKey = System.Drawing.Color.Magenta;
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The window belongs to the page of h, so it stays above the page.
		/// </summary>
		public void SetCoverOwner(Hotspots h)
		{
			objOwner = h;
			Form f = h.FindForm();
			if(f != null)
				this.Owner = f;
			setShape();
		}

		private void setShape()
		{
			clsDrawingList lst = objOwner.GetDrawings();
			Region rg = new Region();
			rg.MakeEmpty();
			for(int i=0;i<lst.Count;i++)
			{
				if(lst[i].bVisible)
				{
					GraphicsPath path = new GraphicsPath();
					lst[i].AddToPath(path);
					rg.Union(path);
					path.Dispose();
				}
			}
			this.Region = rg;
			shapeX(rg);
			lstShown = lst;
			nShown = lst.Count;
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if(Region != null)
				shapeX(Region);
		}

		#region the window's shape on X
		[StructLayout(LayoutKind.Sequential)]
		private struct XRectangle
		{
			public short x, y;
			public ushort width, height;
		}
		[DllImport("libX11.so.6")]
		private static extern IntPtr XOpenDisplay(IntPtr name);
		[DllImport("libX11.so.6")]
		private static extern int XCloseDisplay(IntPtr d);
		[DllImport("libX11.so.6")]
		private static extern int XQueryTree(IntPtr d, IntPtr w, out IntPtr root, out IntPtr parent, out IntPtr kids, out int n);
		[DllImport("libX11.so.6")]
		private static extern int XFree(IntPtr p);
		[DllImport("libXext.so.6")]
		private static extern void XShapeCombineRectangles(IntPtr d, IntPtr w, int kind, int x, int y, XRectangle[] rects, int n, int op, int ordering);

		/// <summary>
		/// Mono's Windows Forms on X does not cut a window to its Region as Windows does, so the
		/// form's X window (the parent of its client area, Handle) takes the region's rectangles
		/// as its shape through the X shape extension: outside the shapes the page shows and
		/// takes the mouse.
		/// </summary>
		private void shapeX(Region rg)
		{
			if(Environment.OSVersion.Platform != PlatformID.Unix || !IsHandleCreated)
				return;
			try
			{
				IntPtr d = XOpenDisplay(IntPtr.Zero);
				if(d == IntPtr.Zero)
					return;
				IntPtr root, parent, kids;
				int n;
				if(XQueryTree(d, Handle, out root, out parent, out kids, out n) != 0)
				{
					if(kids != IntPtr.Zero)
						XFree(kids);
					RectangleF[] scans = rg.GetRegionScans(new Matrix());
					XRectangle[] rs = new XRectangle[scans.Length];
					for(int i = 0; i < scans.Length; i++)
					{
						Rectangle r = Rectangle.Round(scans[i]);
						rs[i].x = (short)r.X;
						rs[i].y = (short)r.Y;
						rs[i].width = (ushort)r.Width;
						rs[i].height = (ushort)r.Height;
					}
					// bounding shape (0), set (0), rectangles in no order (0)
					XShapeCombineRectangles(d, parent, 0, 0, 0, rs, rs.Length, 0, 0);
				}
				XCloseDisplay(d);
			}
			catch(DllNotFoundException)
			{
			}
		}
		#endregion

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if(objOwner == null)
				return;
			clsDrawingList lst = objOwner.GetDrawings();
			if(lst != lstShown || lst.Count != nShown)
				setShape();
			SolidBrush br = new SolidBrush(objOwner.GetColor());
			e.Graphics.FillRectangle(br, this.ClientRectangle);
			br.Dispose();
		}
	}
}
