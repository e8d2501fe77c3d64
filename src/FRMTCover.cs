/*
 * A borderless, topmost, white cover form with a vertical-split cursor that passes mouse moves to
 * its IWndSplit owner and ends the split when the mouse is released.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyvoLix
{
	public class FRMTCover : System.Windows.Forms.Form
	{
		IWndSplit splitOwner;

		private System.ComponentModel.Container components = null;

		public FRMTCover(IWndSplit splitOwner0)
		{
			InitializeComponent();
			// The owner is stored without a null check, so a null owner throws on the first mouse
			// move or release.
			splitOwner = splitOwner0;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(300, 300);
			this.Cursor = System.Windows.Forms.Cursors.VSplit;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "FRMTCover";
			this.ShowInTaskbar = false;
			this.Text = "FRMTCover";
			this.TopMost = true;
			this.TransparencyKey = System.Drawing.SystemColors.Control;
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FRMTCover_MouseUp);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FRMTCover_MouseMove);
		
		}
		#endregion

		private void FRMTCover_MouseUp(object sender, MouseEventArgs e)
		{
			// Capture is released and the cover is hidden before SplitFinish runs, so the owner
			// finishes the split with the cover already gone.
			this.Capture = false;
			this.Hide();
			splitOwner.SplitFinish();
		}

		private void FRMTCover_MouseMove(object sender, MouseEventArgs e)
		{
			splitOwner.SplitMouseMove(sender, e);
		}
	}
}
