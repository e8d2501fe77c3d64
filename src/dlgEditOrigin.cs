using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits where an origin drawing moves the drawings after it. OK writes x and y into the
	/// drawing and repaints the drawing board.
	/// </summary>
	public class dlgEditOrigin : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblX;
		private System.Windows.Forms.NumericUpDown nudX;
		private System.Windows.Forms.Label lblY;
		private System.Windows.Forms.NumericUpDown nudY;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private System.ComponentModel.Container components = null;

		private clsDrawOrigin objOrigin = null;
		private dlgDrawings objOwner = null;

		public dlgEditOrigin()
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
			this.lblX = new System.Windows.Forms.Label();
			this.nudX = new System.Windows.Forms.NumericUpDown();
			this.lblY = new System.Windows.Forms.Label();
			this.nudY = new System.Windows.Forms.NumericUpDown();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudY)).BeginInit();
			this.SuspendLayout();
			// 
			// lblX
			// 
			this.lblX.Location = new System.Drawing.Point(12, 16);
			this.lblX.Name = "lblX";
			this.lblX.Size = new System.Drawing.Size(30, 16);
			this.lblX.TabIndex = 0;
			this.lblX.Text = "X:";
			// 
			// nudX
			// 
			this.nudX.Location = new System.Drawing.Point(45, 14);
			this.nudX.Maximum = new decimal(100000);
			this.nudX.Minimum = new decimal(-100000);
			this.nudX.Name = "nudX";
			this.nudX.Size = new System.Drawing.Size(100, 20);
			this.nudX.TabIndex = 1;
			// 
			// lblY
			// 
			this.lblY.Location = new System.Drawing.Point(12, 46);
			this.lblY.Name = "lblY";
			this.lblY.Size = new System.Drawing.Size(30, 16);
			this.lblY.TabIndex = 2;
			this.lblY.Text = "Y:";
			// 
			// nudY
			// 
			this.nudY.Location = new System.Drawing.Point(45, 44);
			this.nudY.Maximum = new decimal(100000);
			this.nudY.Minimum = new decimal(-100000);
			this.nudY.Name = "nudY";
			this.nudY.Size = new System.Drawing.Size(100, 20);
			this.nudY.TabIndex = 3;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(12, 80);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 4;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(93, 80);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 5;
			this.btCancel.Text = "Cancel";
			// 
			// dlgEditOrigin
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(180, 115);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.nudY);
			this.Controls.Add(this.lblY);
			this.Controls.Add(this.nudX);
			this.Controls.Add(this.lblX);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgEditOrigin";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Origin";
			((System.ComponentModel.ISupportInitialize)(this.nudX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudY)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public void LoadData(clsDrawOrigin d, dlgDrawings owner)
		{
			objOrigin = d;
			objOwner = owner;
			nudX.Value = (decimal)Math.Round(d.x);
			nudY.Value = (decimal)Math.Round(d.y);
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			objOrigin.x = (float)nudX.Value;
			objOrigin.y = (float)nudY.Value;
			if(objOwner != null)
				objOwner.Invalidate();
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
