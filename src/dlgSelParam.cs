using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Picks one field or parameter from a FieldList.
	/// </summary>
	public class dlgSelParam : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Stays null unless OK is pressed with an item selected. Then it is a copy of that item.
		/// </summary>
		public EPField objRet = null;
		private FieldList fields = null;
		private System.ComponentModel.Container components = null;

		public dlgSelParam()
		{
			InitializeComponent();
		}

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
		private void InitializeComponent()
		{
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listBox1
			// 
			this.listBox1.Location = new System.Drawing.Point(12, 12);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(180, 225);
			this.listBox1.TabIndex = 0;
			this.listBox1.DoubleClick += new System.EventHandler(this.btOK_Click);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(204, 12);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 1;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(204, 44);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 2;
			this.btCancel.Text = "Cancel";
			// 
			// dlgSelParam
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(292, 250);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.listBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgSelParam";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select";
			this.ResumeLayout(false);

		}
		#endregion

		public void LoadData(FieldList f)
		{
			fields = f;
			listBox1.Items.Clear();
			for (int i=0;i<f.Count;i++)
			{
				listBox1.Items.Add(f[i].Name);
			}
		}

		/// <summary>
		/// Selects the item with the same name, ignoring case; an unknown name selects nothing.
		/// </summary>
		public void SetSelection(EPField f)
		{
			listBox1.SelectedIndex = fields.FindFieldIndex(f.Name);
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			int i = listBox1.SelectedIndex;
			if (i >= 0)
			{
				objRet = (EPField)fields[i].Clone();
				DialogResult = System.Windows.Forms.DialogResult.OK;
				Close();
			}
		}
	}
}
