using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits the angle by which a rotate drawing turns the drawings after it. OK writes the angle
	/// into the drawing and repaints the drawing board.
	/// </summary>
	public class dlgEditRotate : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblAngle;
		private System.Windows.Forms.NumericUpDown nudAngle;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private System.ComponentModel.Container components = null;

		private clsDrawRotate objRotate = null;
		private dlgDrawings objOwner = null;

		public dlgEditRotate()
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
			this.lblAngle = new System.Windows.Forms.Label();
			this.nudAngle = new System.Windows.Forms.NumericUpDown();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudAngle)).BeginInit();
			this.SuspendLayout();
			// 
			// lblAngle
			// 
			this.lblAngle.Location = new System.Drawing.Point(12, 16);
			this.lblAngle.Name = "lblAngle";
			this.lblAngle.Size = new System.Drawing.Size(95, 16);
			this.lblAngle.TabIndex = 0;
			this.lblAngle.Text = "Angle (degrees):";
			// 
			// nudAngle
			// 
			this.nudAngle.DecimalPlaces = 1;
			this.nudAngle.Location = new System.Drawing.Point(110, 14);
			this.nudAngle.Maximum = new decimal(360);
			this.nudAngle.Minimum = new decimal(-360);
			this.nudAngle.Name = "nudAngle";
			this.nudAngle.Size = new System.Drawing.Size(70, 20);
			this.nudAngle.TabIndex = 1;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(24, 50);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 2;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(105, 50);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 3;
			this.btCancel.Text = "Cancel";
			// 
			// dlgEditRotate
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(195, 85);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.nudAngle);
			this.Controls.Add(this.lblAngle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgEditRotate";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Rotate";
			((System.ComponentModel.ISupportInitialize)(this.nudAngle)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Whole turns are dropped: 370 degrees shows as 10.
		/// </summary>
		public void LoadData(clsDrawRotate d, dlgDrawings owner)
		{
			objRotate = d;
			objOwner = owner;
			nudAngle.Value = (decimal)Math.Round(d.angle % 360f, 1);
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			objRotate.angle = (float)nudAngle.Value;
			if(objOwner != null)
				objOwner.Invalidate();
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
