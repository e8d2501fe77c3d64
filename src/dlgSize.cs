using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits a width and a height. w and h keep the values given to SetData until OK is pressed.
	/// </summary>
	public class dlgSize : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.Label lblWidth;
		protected System.Windows.Forms.Label lblHeight;
		protected System.Windows.Forms.NumericUpDown numWidth;
		protected System.Windows.Forms.NumericUpDown numHeight;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		public int w = 0;
		public int h = 0;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgSize()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
			this.lblWidth = new System.Windows.Forms.Label();
			this.lblHeight = new System.Windows.Forms.Label();
			this.numWidth = new System.Windows.Forms.NumericUpDown();
			this.numHeight = new System.Windows.Forms.NumericUpDown();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numHeight)).BeginInit();
			this.SuspendLayout();
			// 
			// lblWidth
			// 
			this.lblWidth.Location = new System.Drawing.Point(16, 20);
			this.lblWidth.Name = "lblWidth";
			this.lblWidth.Size = new System.Drawing.Size(56, 16);
			this.lblWidth.TabIndex = 0;
			this.lblWidth.Text = "Width:";
			// 
			// numWidth
			// 
			this.numWidth.Location = new System.Drawing.Point(80, 18);
			this.numWidth.Maximum = new decimal(100000);
			this.numWidth.Name = "numWidth";
			this.numWidth.Size = new System.Drawing.Size(96, 20);
			this.numWidth.TabIndex = 1;
			// 
			// lblHeight
			// 
			this.lblHeight.Location = new System.Drawing.Point(16, 52);
			this.lblHeight.Name = "lblHeight";
			this.lblHeight.Size = new System.Drawing.Size(56, 16);
			this.lblHeight.TabIndex = 2;
			this.lblHeight.Text = "Height:";
			// 
			// numHeight
			// 
			this.numHeight.Location = new System.Drawing.Point(80, 50);
			this.numHeight.Maximum = new decimal(100000);
			this.numHeight.Name = "numHeight";
			this.numHeight.Size = new System.Drawing.Size(96, 20);
			this.numHeight.TabIndex = 3;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(16, 88);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 4;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(101, 88);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 5;
			this.btCancel.Text = "Cancel";
			// 
			// dlgSize
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(194, 124);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.numHeight);
			this.Controls.Add(this.lblHeight);
			this.Controls.Add(this.numWidth);
			this.Controls.Add(this.lblWidth);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgSize";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Size";
			((System.ComponentModel.ISupportInitialize)(this.numWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numHeight)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// With bPositive a size must be at least 1 by 1; otherwise 0 is allowed. Values outside
		/// the range are moved to its nearest end.
		/// </summary>
		public void SetData(int w, int h, bool bPositive)
		{
			this.w = w;
			this.h = h;
			decimal nMin = bPositive ? 1 : 0;
			numWidth.Minimum = nMin;
			numHeight.Minimum = nMin;
			numWidth.Value = Math.Max(nMin, Math.Min(numWidth.Maximum, w));
			numHeight.Value = Math.Max(nMin, Math.Min(numHeight.Maximum, h));
		}

		protected virtual void btOK_Click(object sender, System.EventArgs e)
		{
			w = (int)numWidth.Value;
			h = (int)numHeight.Value;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
