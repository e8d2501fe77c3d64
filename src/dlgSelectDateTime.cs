using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Picks a date and a time of day; dRet holds the result after OK.
	/// </summary>
	public class dlgSelectDateTime : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblDate;
		private System.Windows.Forms.DateTimePicker dtDate;
		private System.Windows.Forms.Label lblTime;
		private System.Windows.Forms.DateTimePicker dtTime;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// The value given to LoadData until OK is pressed, then the picked date and time.
		/// </summary>
		public DateTime dRet = DateTime.Now;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgSelectDateTime()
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
			this.lblDate = new System.Windows.Forms.Label();
			this.dtDate = new System.Windows.Forms.DateTimePicker();
			this.lblTime = new System.Windows.Forms.Label();
			this.dtTime = new System.Windows.Forms.DateTimePicker();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblDate
			// 
			this.lblDate.Location = new System.Drawing.Point(12, 16);
			this.lblDate.Name = "lblDate";
			this.lblDate.Size = new System.Drawing.Size(48, 20);
			this.lblDate.TabIndex = 0;
			this.lblDate.Text = "Date:";
			// 
			// dtDate
			// 
			this.dtDate.Format = System.Windows.Forms.DateTimePickerFormat.Long;
			this.dtDate.Location = new System.Drawing.Point(64, 12);
			this.dtDate.Name = "dtDate";
			this.dtDate.Size = new System.Drawing.Size(200, 20);
			this.dtDate.TabIndex = 1;
			// 
			// lblTime
			// 
			this.lblTime.Location = new System.Drawing.Point(12, 48);
			this.lblTime.Name = "lblTime";
			this.lblTime.Size = new System.Drawing.Size(48, 20);
			this.lblTime.TabIndex = 2;
			this.lblTime.Text = "Time:";
			// 
			// dtTime
			// 
			this.dtTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dtTime.Location = new System.Drawing.Point(64, 44);
			this.dtTime.Name = "dtTime";
			this.dtTime.ShowUpDown = true;
			this.dtTime.Size = new System.Drawing.Size(120, 20);
			this.dtTime.TabIndex = 3;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(108, 84);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 4;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(190, 84);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 5;
			this.btCancel.Text = "Cancel";
			// 
			// dlgSelectDateTime
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(278, 120);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.dtTime);
			this.Controls.Add(this.lblTime);
			this.Controls.Add(this.dtDate);
			this.Controls.Add(this.lblDate);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgSelectDateTime";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select date and time";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows dt in both pickers. A value the pickers cannot show (before 1753, as an unset
		/// DateTime is) starts them at the current time instead.
		/// </summary>
		public void LoadData(DateTime dt)
		{
			dRet = dt;
			if(dt < DateTimePicker.MinimumDateTime || dt > DateTimePicker.MaximumDateTime)
				dt = DateTime.Now;
			dtDate.Value = dt;
			dtTime.Value = dt;
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			dRet = dtDate.Value.Date + dtTime.Value.TimeOfDay;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
