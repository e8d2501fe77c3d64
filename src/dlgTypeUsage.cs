using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Lists the classes of the project that still use a type file, so it cannot be unloaded yet.
	/// </summary>
	public class dlgTypeUsage : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblMsg;
		private System.Windows.Forms.ListBox lstClasses;
		private System.Windows.Forms.Button btOK;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgTypeUsage()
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
			this.lblMsg = new System.Windows.Forms.Label();
			this.lstClasses = new System.Windows.Forms.ListBox();
			this.btOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblMsg
			// 
			this.lblMsg.Location = new System.Drawing.Point(12, 10);
			this.lblMsg.Name = "lblMsg";
			this.lblMsg.Size = new System.Drawing.Size(368, 44);
			this.lblMsg.TabIndex = 0;
			this.lblMsg.Text = "";
			// 
			// lstClasses
			// 
			this.lstClasses.Location = new System.Drawing.Point(12, 58);
			this.lstClasses.Name = "lstClasses";
			this.lstClasses.Size = new System.Drawing.Size(368, 186);
			this.lstClasses.TabIndex = 1;
			// 
			// btOK
			// 
			this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOK.Location = new System.Drawing.Point(158, 254);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 2;
			this.btOK.Text = "OK";
			// 
			// dlgTypeUsage
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btOK;
			this.ClientSize = new System.Drawing.Size(392, 288);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.lstClasses);
			this.Controls.Add(this.lblMsg);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgTypeUsage";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Type File in Use";
			this.ResumeLayout(false);

		}
		#endregion

		public void LoadData(string file, string[] classes)
		{
			lblMsg.Text = "The file " + file + " cannot be unloaded while the project uses these classes from it:";
			lstClasses.Items.Clear();
			if (classes != null)
			{
				lstClasses.Items.AddRange(classes);
			}
		}
	}
}
