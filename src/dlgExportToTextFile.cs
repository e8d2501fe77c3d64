using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Second page of the text file destination settings: append, buffer size and encoding.
	/// </summary>
	public class dlgExportToTextFile : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox chkAppend;
		private System.Windows.Forms.Label lblBuffer;
		private System.Windows.Forms.NumericUpDown numBuffer;
		private System.Windows.Forms.Label lblEncoding;
		private System.Windows.Forms.ComboBox cboEncoding;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Stays null unless OK is pressed. Then it is a copy of the loaded settings with the
		/// append, buffer and encoding values of this dialog.
		/// </summary>
		public DTDestTextFile objRet = null;
		private DTDestTextFile objData = null;
		private System.Collections.ArrayList encodings = new System.Collections.ArrayList();
		private System.ComponentModel.Container components = null;

		public dlgExportToTextFile()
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
			this.chkAppend = new System.Windows.Forms.CheckBox();
			this.lblBuffer = new System.Windows.Forms.Label();
			this.numBuffer = new System.Windows.Forms.NumericUpDown();
			this.lblEncoding = new System.Windows.Forms.Label();
			this.cboEncoding = new System.Windows.Forms.ComboBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numBuffer)).BeginInit();
			this.SuspendLayout();
			// 
			// chkAppend
			// 
			this.chkAppend.Location = new System.Drawing.Point(16, 16);
			this.chkAppend.Name = "chkAppend";
			this.chkAppend.Size = new System.Drawing.Size(260, 24);
			this.chkAppend.TabIndex = 0;
			this.chkAppend.Text = "Append to an existing file";
			// 
			// lblBuffer
			// 
			this.lblBuffer.Location = new System.Drawing.Point(16, 52);
			this.lblBuffer.Name = "lblBuffer";
			this.lblBuffer.Size = new System.Drawing.Size(100, 20);
			this.lblBuffer.TabIndex = 1;
			this.lblBuffer.Text = "Buffer size:";
			// 
			// numBuffer
			// 
			this.numBuffer.Location = new System.Drawing.Point(120, 50);
			this.numBuffer.Maximum = new decimal(new int[] {1048576, 0, 0, 0});
			this.numBuffer.Minimum = new decimal(new int[] {1, 0, 0, 0});
			this.numBuffer.Name = "numBuffer";
			this.numBuffer.Size = new System.Drawing.Size(156, 20);
			this.numBuffer.TabIndex = 2;
			this.numBuffer.Value = new decimal(new int[] {10240, 0, 0, 0});
			// 
			// lblEncoding
			// 
			this.lblEncoding.Location = new System.Drawing.Point(16, 86);
			this.lblEncoding.Name = "lblEncoding";
			this.lblEncoding.Size = new System.Drawing.Size(100, 20);
			this.lblEncoding.TabIndex = 3;
			this.lblEncoding.Text = "Encoding:";
			// 
			// cboEncoding
			// 
			this.cboEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboEncoding.Location = new System.Drawing.Point(120, 84);
			this.cboEncoding.Name = "cboEncoding";
			this.cboEncoding.Size = new System.Drawing.Size(156, 21);
			this.cboEncoding.TabIndex = 4;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(120, 124);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 5;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(201, 124);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 6;
			this.btCancel.Text = "Cancel";
			// 
			// dlgExportToTextFile
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(292, 162);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.cboEncoding);
			this.Controls.Add(this.lblEncoding);
			this.Controls.Add(this.numBuffer);
			this.Controls.Add(this.lblBuffer);
			this.Controls.Add(this.chkAppend);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgExportToTextFile";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Export to Text File";
			((System.ComponentModel.ISupportInitialize)(this.numBuffer)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public void LoadData(DTDestTextFile d)
		{
			objData = d;
			chkAppend.Checked = d.bAppend;
			if (d.BufferSize >= (int)numBuffer.Minimum && d.BufferSize <= (int)numBuffer.Maximum)
				numBuffer.Value = d.BufferSize;
			Encoding[] known = new Encoding[] {Encoding.ASCII, Encoding.UTF8, Encoding.Unicode, Encoding.BigEndianUnicode};
			encodings.Clear();
			cboEncoding.Items.Clear();
			int nSel = -1;
			for (int i=0;i<known.Length;i++)
			{
				encodings.Add(known[i]);
				cboEncoding.Items.Add(known[i].EncodingName);
				if (d.EncodingType != null && d.EncodingType.CodePage == known[i].CodePage)
					nSel = i;
			}
			// An encoding outside the list is kept as an extra entry.
			if (nSel < 0 && d.EncodingType != null)
			{
				encodings.Add(d.EncodingType);
				nSel = cboEncoding.Items.Add(d.EncodingType.EncodingName);
			}
			cboEncoding.SelectedIndex = (nSel < 0) ? 0 : nSel;
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			objRet = (DTDestTextFile)objData.Clone();
			objRet.bAppend = chkAppend.Checked;
			objRet.BufferSize = (int)numBuffer.Value;
			if (cboEncoding.SelectedIndex >= 0)
				objRet.EncodingType = (Encoding)encodings[cboEncoding.SelectedIndex];
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
