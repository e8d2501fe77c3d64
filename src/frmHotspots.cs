using System;
using System.Drawing;
using System.Drawing.Drawing2D;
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
			lstShown = lst;
			nShown = lst.Count;
		}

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
