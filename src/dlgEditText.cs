using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits the text, font and color of a text drawing (and the alignment of a text rectangle).
	/// OK writes them into the drawing and repaints the drawing board.
	/// </summary>
	public class dlgEditText : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.TextBox txtText;
		private System.Windows.Forms.Button btFont;
		private System.Windows.Forms.Label lblSample;
		private System.Windows.Forms.Label lblAlign;
		private System.Windows.Forms.ComboBox cbAlign;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private System.ComponentModel.Container components = null;

		private clsDrawText objText = null;
		private dlgDrawings objOwner = null;

		public dlgEditText()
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
			this.lblText = new System.Windows.Forms.Label();
			this.txtText = new System.Windows.Forms.TextBox();
			this.btFont = new System.Windows.Forms.Button();
			this.lblSample = new System.Windows.Forms.Label();
			this.lblAlign = new System.Windows.Forms.Label();
			this.cbAlign = new System.Windows.Forms.ComboBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblText
			// 
			this.lblText.Location = new System.Drawing.Point(12, 12);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(100, 16);
			this.lblText.TabIndex = 0;
			this.lblText.Text = "Text:";
			// 
			// txtText
			// 
			this.txtText.AcceptsReturn = true;
			this.txtText.Location = new System.Drawing.Point(12, 30);
			this.txtText.Multiline = true;
			this.txtText.Name = "txtText";
			this.txtText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtText.Size = new System.Drawing.Size(300, 80);
			this.txtText.TabIndex = 1;
			this.txtText.Text = "";
			// 
			// btFont
			// 
			this.btFont.Location = new System.Drawing.Point(12, 120);
			this.btFont.Name = "btFont";
			this.btFont.TabIndex = 2;
			this.btFont.Text = "Font...";
			this.btFont.Click += new System.EventHandler(this.btFont_Click);
			// 
			// lblSample
			// 
			this.lblSample.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblSample.Location = new System.Drawing.Point(95, 116);
			this.lblSample.Name = "lblSample";
			this.lblSample.Size = new System.Drawing.Size(217, 40);
			this.lblSample.TabIndex = 3;
			this.lblSample.Text = "AaBbYyZz";
			this.lblSample.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblAlign
			// 
			this.lblAlign.Location = new System.Drawing.Point(12, 170);
			this.lblAlign.Name = "lblAlign";
			this.lblAlign.Size = new System.Drawing.Size(80, 16);
			this.lblAlign.TabIndex = 4;
			this.lblAlign.Text = "Alignment:";
			// 
			// cbAlign
			// 
			this.cbAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbAlign.Location = new System.Drawing.Point(95, 167);
			this.cbAlign.Name = "cbAlign";
			this.cbAlign.Size = new System.Drawing.Size(217, 21);
			this.cbAlign.TabIndex = 5;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(156, 204);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 6;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(237, 204);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 7;
			this.btCancel.Text = "Cancel";
			// 
			// dlgEditText
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(324, 239);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.cbAlign);
			this.Controls.Add(this.lblAlign);
			this.Controls.Add(this.lblSample);
			this.Controls.Add(this.btFont);
			this.Controls.Add(this.txtText);
			this.Controls.Add(this.lblText);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgEditText";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Text";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The alignment is offered only for a text rectangle.
		/// </summary>
		public void LoadData(clsDrawText d, dlgDrawings owner)
		{
			objText = d;
			objOwner = owner;
			txtText.Text = d.text;
			lblSample.Font = d.font;
			lblSample.ForeColor = d.color;
			clsDrawTextRect tr = d as clsDrawTextRect;
			lblAlign.Visible = (tr != null);
			cbAlign.Visible = (tr != null);
			if(tr != null)
			{
				foreach(ContentAlignment a in Enum.GetValues(typeof(ContentAlignment)))
					cbAlign.Items.Add(a);
				cbAlign.SelectedItem = tr.align;
			}
		}

		private void btFont_Click(object sender, System.EventArgs e)
		{
			FontDialog dlg = new FontDialog();
			dlg.ShowColor = true;
			dlg.Font = lblSample.Font;
			dlg.Color = lblSample.ForeColor;
			if(clsAppGlobals.ShowModule(dlg, this) == DialogResult.OK)
			{
				lblSample.Font = dlg.Font;
				lblSample.ForeColor = dlg.Color;
			}
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			objText.text = txtText.Text;
			objText.font = lblSample.Font;
			objText.color = lblSample.ForeColor;
			clsDrawTextRect tr = objText as clsDrawTextRect;
			if(tr != null && cbAlign.SelectedItem != null)
				tr.align = (ContentAlignment)cbAlign.SelectedItem;
			if(objOwner != null)
				objOwner.Invalidate();
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
