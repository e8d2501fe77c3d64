using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits a transparency colour key: whether it is used and its colour.
	/// </summary>
	public class dlgPropTrKey : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox chkUseKey;
		private System.Windows.Forms.Label lblColor;
		private System.Windows.Forms.Panel pnlColor;
		private System.Windows.Forms.Button btColor;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.ColorDialog colorDialog1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgPropTrKey()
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
			this.chkUseKey = new System.Windows.Forms.CheckBox();
			this.lblColor = new System.Windows.Forms.Label();
			this.pnlColor = new System.Windows.Forms.Panel();
			this.btColor = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.SuspendLayout();
			// 
			// chkUseKey
			// 
			this.chkUseKey.Location = new System.Drawing.Point(16, 12);
			this.chkUseKey.Name = "chkUseKey";
			this.chkUseKey.Size = new System.Drawing.Size(220, 20);
			this.chkUseKey.TabIndex = 0;
			this.chkUseKey.Text = "Use a transparent colour";
			this.chkUseKey.CheckedChanged += new System.EventHandler(this.chkUseKey_CheckedChanged);
			// 
			// lblColor
			// 
			this.lblColor.Location = new System.Drawing.Point(16, 46);
			this.lblColor.Name = "lblColor";
			this.lblColor.Size = new System.Drawing.Size(48, 16);
			this.lblColor.TabIndex = 1;
			this.lblColor.Text = "Colour:";
			// 
			// pnlColor
			// 
			this.pnlColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlColor.Location = new System.Drawing.Point(68, 42);
			this.pnlColor.Name = "pnlColor";
			this.pnlColor.Size = new System.Drawing.Size(64, 24);
			this.pnlColor.TabIndex = 2;
			// 
			// btColor
			// 
			this.btColor.Location = new System.Drawing.Point(144, 42);
			this.btColor.Name = "btColor";
			this.btColor.Size = new System.Drawing.Size(75, 24);
			this.btColor.TabIndex = 3;
			this.btColor.Text = "Choose...";
			this.btColor.Click += new System.EventHandler(this.btColor_Click);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(64, 84);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 4;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(148, 84);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 5;
			this.btCancel.Text = "Cancel";
			// 
			// dlgPropTrKey
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(240, 120);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btColor);
			this.Controls.Add(this.pnlColor);
			this.Controls.Add(this.lblColor);
			this.Controls.Add(this.chkUseKey);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgPropTrKey";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Transparent Colour";
			this.ResumeLayout(false);

		}
		#endregion

		private clsTransColorKey objKey = null;
		private Color colorKey = Color.Black;

		/// <summary>
		/// Shows the dialog for t. On OK the edit is written into t itself and true is returned;
		/// on cancel t is left as it was.
		/// </summary>
		public bool Start(clsTransColorKey t, Form owner)
		{
			objKey = t;
			chkUseKey.Checked = t.bUseKey;
			SetColor(t.colorKey);
			chkUseKey_CheckedChanged(this, EventArgs.Empty);
			return clsAppGlobals.ShowModule(this, owner) == DialogResult.OK;
		}

		private void chkUseKey_CheckedChanged(object sender, System.EventArgs e)
		{
			btColor.Enabled = chkUseKey.Checked;
		}

		private void btColor_Click(object sender, System.EventArgs e)
		{
			colorDialog1.Color = colorKey;
			if (clsAppGlobals.ShowModule(colorDialog1, this) == DialogResult.OK)
			{
				SetColor(colorDialog1.Color);
			}
		}

		private void SetColor(Color c)
		{
			colorKey = c;
			// A panel cannot take a see-through back colour, so the sample shows it opaque.
			pnlColor.BackColor = Color.FromArgb(255, c);
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			objKey.bUseKey = chkUseKey.Checked;
			objKey.colorKey = colorKey;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
