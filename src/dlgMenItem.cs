using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Asks for the text of a menu item, showing the item it goes under.
	/// </summary>
	public class dlgMenItem : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblParent;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtText;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// The item text; stays null unless OK is pressed.
		/// </summary>
		public string sRet = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgMenItem()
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
			this.label1 = new System.Windows.Forms.Label();
			this.lblParent = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtText = new System.Windows.Forms.TextBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "Parent:";
			// 
			// lblParent
			// 
			this.lblParent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblParent.Location = new System.Drawing.Point(80, 12);
			this.lblParent.Name = "lblParent";
			this.lblParent.Size = new System.Drawing.Size(200, 20);
			this.lblParent.TabIndex = 1;
			this.lblParent.Text = "Root";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 20);
			this.label2.TabIndex = 2;
			this.label2.Text = "Text:";
			// 
			// txtText
			// 
			this.txtText.Location = new System.Drawing.Point(80, 44);
			this.txtText.Name = "txtText";
			this.txtText.Size = new System.Drawing.Size(200, 20);
			this.txtText.TabIndex = 3;
			this.txtText.Text = "";
			this.txtText.TextChanged += new System.EventHandler(this.txtText_TextChanged);
			// 
			// btOK
			// 
			this.btOK.Enabled = false;
			this.btOK.Location = new System.Drawing.Point(124, 80);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 4;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(206, 80);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 5;
			this.btCancel.Text = "Cancel";
			// 
			// dlgMenItem
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(294, 116);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.txtText);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lblParent);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgMenItem";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Menu item";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// A new item under sParent: the text starts empty.
		/// </summary>
		public void LoadData(string sParent)
		{
			lblParent.Text = sParent;
		}

		/// <summary>
		/// An existing item under sParent, shown with its text for editing.
		/// </summary>
		public void LoadData(string sParent, string sText)
		{
			lblParent.Text = sParent;
			txtText.Text = sText;
		}

		private void txtText_TextChanged(object sender, System.EventArgs e)
		{
			// An item needs a text, so OK waits for one.
			btOK.Enabled = txtText.Text.Length > 0;
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			sRet = txtText.Text;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
