using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Picks the kind of dropped data to read, out of the drop types a performer accepts.
	/// </summary>
	public class dlgSelDropData : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblTypes;
		private System.Windows.Forms.ListBox lstTypes;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Stays null unless OK is pressed. Then it is a new DropData of the chosen kind, with no
		/// data.
		/// </summary>
		public DropData objRet = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgSelDropData()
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
			this.lblTypes = new System.Windows.Forms.Label();
			this.lstTypes = new System.Windows.Forms.ListBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTypes
			// 
			this.lblTypes.Location = new System.Drawing.Point(12, 10);
			this.lblTypes.Name = "lblTypes";
			this.lblTypes.Size = new System.Drawing.Size(176, 16);
			this.lblTypes.TabIndex = 0;
			this.lblTypes.Text = "Dropped data type:";
			// 
			// lstTypes
			// 
			this.lstTypes.Location = new System.Drawing.Point(12, 30);
			this.lstTypes.Name = "lstTypes";
			this.lstTypes.Size = new System.Drawing.Size(176, 134);
			this.lstTypes.TabIndex = 1;
			this.lstTypes.DoubleClick += new System.EventHandler(this.btOK_Click);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(196, 30);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 2;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(196, 60);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 3;
			this.btCancel.Text = "Cancel";
			// 
			// dlgSelDropData
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(282, 178);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.lstTypes);
			this.Controls.Add(this.lblTypes);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgSelDropData";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Dropped Data";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Lists the kinds in t and selects the kind of d when it is one of them.
		/// </summary>
		public void LoadData(DropTypes t, DropData d)
		{
			for (int i = 0; i < t.Count; i++)
			{
				DropType dt = new DropType();
				dt.droptype = t[i];
				lstTypes.Items.Add(dt);
				if (d != null && d.dropType != null && d.dropType.droptype == t[i])
				{
					lstTypes.SelectedIndex = i;
				}
			}
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			DropType dt = lstTypes.SelectedItem as DropType;
			if (dt == null)
			{
				return;
			}
			objRet = new DropData();
			objRet.dropType = dt;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
