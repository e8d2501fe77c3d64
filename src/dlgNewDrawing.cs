using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Picks the kind of drawing to make on the drawing board; objRet is a new drawing of that
	/// kind. The drawing icons are in this dialog's resources.
	/// </summary>
	public class dlgNewDrawing : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox lstKinds;
		private System.Windows.Forms.Label lblHelp;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Stays null unless OK is pressed.
		/// </summary>
		public clsDrawing objRet = null;

		private static Type[] kinds = new Type[] {
			typeof(clsDrawLine), typeof(clsDrawRect), typeof(clsDrawEllips), typeof(clsDrawCircle),
			typeof(clsDrawArc), typeof(clsDrawBezier), typeof(clsDrawText), typeof(clsDrawImage),
			typeof(clsDrawOrigin), typeof(clsDrawRotate)};

		public dlgNewDrawing()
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
			this.lstKinds = new System.Windows.Forms.ListBox();
			this.lblHelp = new System.Windows.Forms.Label();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstKinds
			// 
			this.lstKinds.DisplayMember = "StaticTypeName";
			this.lstKinds.Location = new System.Drawing.Point(12, 12);
			this.lstKinds.Name = "lstKinds";
			this.lstKinds.Size = new System.Drawing.Size(150, 160);
			this.lstKinds.TabIndex = 0;
			this.lstKinds.SelectedIndexChanged += new System.EventHandler(this.lstKinds_SelectedIndexChanged);
			this.lstKinds.DoubleClick += new System.EventHandler(this.btOK_Click);
			// 
			// lblHelp
			// 
			this.lblHelp.Location = new System.Drawing.Point(172, 12);
			this.lblHelp.Name = "lblHelp";
			this.lblHelp.Size = new System.Drawing.Size(160, 120);
			this.lblHelp.TabIndex = 1;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(172, 149);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 2;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(257, 149);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 3;
			this.btCancel.Text = "Cancel";
			// 
			// dlgNewDrawing
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(344, 184);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.lblHelp);
			this.Controls.Add(this.lstKinds);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgNewDrawing";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New drawing";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Hot-spots offer only the kinds that make a shape.
		/// </summary>
		public void LoadData(bool bForHotspots)
		{
			for(int i=0;i<kinds.Length;i++)
			{
				clsDrawing d = (clsDrawing)Activator.CreateInstance(kinds[i]);
				if(!bForHotspots || d.ForHotspots())
					lstKinds.Items.Add(d);
			}
			lstKinds.SelectedIndex = 0;
		}

		private void lstKinds_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			clsDrawing d = lstKinds.SelectedItem as clsDrawing;
			if(d != null)
				lblHelp.Text = d.StaticDescription + "\r\n\r\n" + d.Help();
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			objRet = lstKinds.SelectedItem as clsDrawing;
			if(objRet != null)
			{
				DialogResult = System.Windows.Forms.DialogResult.OK;
				Close();
			}
		}
	}
}
