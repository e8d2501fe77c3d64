using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Text file settings shared by the text source and the text destination: file name (typed,
	/// browsed, or taken from a performer property), delimiter and header row.
	/// </summary>
	public class dlgDTSTextSource : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblFile;
		private System.Windows.Forms.TextBox txtFile;
		private System.Windows.Forms.Button btBrowse;
		private System.Windows.Forms.Label lblProp;
		private System.Windows.Forms.TextBox txtProp;
		private System.Windows.Forms.Button btProp;
		private System.Windows.Forms.Button btClearProp;
		private System.Windows.Forms.Label lblDelimiter;
		private System.Windows.Forms.ComboBox cboDelimiter;
		private System.Windows.Forms.CheckBox chkHeader;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Stays null unless OK is pressed. Then it holds the file name, property, delimiter and
		/// header flag set here.
		/// </summary>
		public DTSSourceText objRet = null;
		private clsPerformerProp prop = null;
		/// <summary>
		/// True when loaded from a destination: browsing then asks for a file to save.
		/// </summary>
		private bool bDest = false;
		private System.ComponentModel.Container components = null;

		public dlgDTSTextSource()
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
			this.lblFile = new System.Windows.Forms.Label();
			this.txtFile = new System.Windows.Forms.TextBox();
			this.btBrowse = new System.Windows.Forms.Button();
			this.lblProp = new System.Windows.Forms.Label();
			this.txtProp = new System.Windows.Forms.TextBox();
			this.btProp = new System.Windows.Forms.Button();
			this.btClearProp = new System.Windows.Forms.Button();
			this.lblDelimiter = new System.Windows.Forms.Label();
			this.cboDelimiter = new System.Windows.Forms.ComboBox();
			this.chkHeader = new System.Windows.Forms.CheckBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblFile
			// 
			this.lblFile.Location = new System.Drawing.Point(12, 16);
			this.lblFile.Name = "lblFile";
			this.lblFile.Size = new System.Drawing.Size(90, 20);
			this.lblFile.TabIndex = 0;
			this.lblFile.Text = "File:";
			// 
			// txtFile
			// 
			this.txtFile.Location = new System.Drawing.Point(104, 14);
			this.txtFile.Name = "txtFile";
			this.txtFile.Size = new System.Drawing.Size(240, 20);
			this.txtFile.TabIndex = 1;
			this.txtFile.Text = "";
			// 
			// btBrowse
			// 
			this.btBrowse.Location = new System.Drawing.Point(350, 13);
			this.btBrowse.Name = "btBrowse";
			this.btBrowse.Size = new System.Drawing.Size(28, 22);
			this.btBrowse.TabIndex = 2;
			this.btBrowse.Text = "...";
			this.btBrowse.Click += new System.EventHandler(this.btBrowse_Click);
			// 
			// lblProp
			// 
			this.lblProp.Location = new System.Drawing.Point(12, 48);
			this.lblProp.Name = "lblProp";
			this.lblProp.Size = new System.Drawing.Size(90, 20);
			this.lblProp.TabIndex = 3;
			this.lblProp.Text = "File from property:";
			// 
			// txtProp
			// 
			this.txtProp.Location = new System.Drawing.Point(104, 46);
			this.txtProp.Name = "txtProp";
			this.txtProp.ReadOnly = true;
			this.txtProp.Size = new System.Drawing.Size(160, 20);
			this.txtProp.TabIndex = 4;
			this.txtProp.Text = "";
			// 
			// btProp
			// 
			this.btProp.Location = new System.Drawing.Point(270, 45);
			this.btProp.Name = "btProp";
			this.btProp.Size = new System.Drawing.Size(52, 22);
			this.btProp.TabIndex = 5;
			this.btProp.Text = "Select";
			this.btProp.Click += new System.EventHandler(this.btProp_Click);
			// 
			// btClearProp
			// 
			this.btClearProp.Location = new System.Drawing.Point(326, 45);
			this.btClearProp.Name = "btClearProp";
			this.btClearProp.Size = new System.Drawing.Size(52, 22);
			this.btClearProp.TabIndex = 6;
			this.btClearProp.Text = "Clear";
			this.btClearProp.Click += new System.EventHandler(this.btClearProp_Click);
			// 
			// lblDelimiter
			// 
			this.lblDelimiter.Location = new System.Drawing.Point(12, 80);
			this.lblDelimiter.Name = "lblDelimiter";
			this.lblDelimiter.Size = new System.Drawing.Size(90, 20);
			this.lblDelimiter.TabIndex = 7;
			this.lblDelimiter.Text = "Delimiter:";
			// 
			// cboDelimiter
			// 
			this.cboDelimiter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDelimiter.Items.AddRange(new object[] {"Tab", "Comma"});
			this.cboDelimiter.Location = new System.Drawing.Point(104, 78);
			this.cboDelimiter.Name = "cboDelimiter";
			this.cboDelimiter.Size = new System.Drawing.Size(120, 21);
			this.cboDelimiter.TabIndex = 8;
			// 
			// chkHeader
			// 
			this.chkHeader.Location = new System.Drawing.Point(104, 108);
			this.chkHeader.Name = "chkHeader";
			this.chkHeader.Size = new System.Drawing.Size(240, 24);
			this.chkHeader.TabIndex = 9;
			this.chkHeader.Text = "First line holds the column names";
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(222, 146);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 10;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(303, 146);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 11;
			this.btCancel.Text = "Cancel";
			// 
			// dlgDTSTextSource
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(392, 184);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.chkHeader);
			this.Controls.Add(this.cboDelimiter);
			this.Controls.Add(this.lblDelimiter);
			this.Controls.Add(this.btClearProp);
			this.Controls.Add(this.btProp);
			this.Controls.Add(this.txtProp);
			this.Controls.Add(this.lblProp);
			this.Controls.Add(this.btBrowse);
			this.Controls.Add(this.txtFile);
			this.Controls.Add(this.lblFile);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgDTSTextSource";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Text File";
			this.ResumeLayout(false);

		}
		#endregion

		public void LoadData(DTSSourceText d)
		{
			bDest = false;
			this.Text = "Text File Source";
			showData(d.sFile, d.prop, d.delimiter, d.HasHeader);
		}

		public void LoadData(DTDestTextFile d)
		{
			bDest = true;
			this.Text = "Text File Destination";
			showData(d.sFile, d.prop, d.delimiter, d.HasHeader);
		}

		private void showData(string sFile, clsPerformerProp p, enumSourceTextDelimiter delim, bool bHeader)
		{
			txtFile.Text = sFile;
			prop = p;
			txtProp.Text = (prop == null) ? "" : prop.ToString();
			cboDelimiter.SelectedIndex = (int)delim;
			chkHeader.Checked = bHeader;
			btProp.Enabled = (clsAppGlobals.RequestProperty2 != null);
		}

		private void btBrowse_Click(object sender, System.EventArgs e)
		{
			FileDialog dlg;
			if (bDest)
				dlg = new SaveFileDialog();
			else
				dlg = new OpenFileDialog();
			dlg.Filter = "Text files (*.txt;*.csv)|*.txt;*.csv|All files (*.*)|*.*";
			dlg.FileName = txtFile.Text;
			if (dlg.ShowDialog(this) == DialogResult.OK)
				txtFile.Text = dlg.FileName;
			dlg.Dispose();
		}

		private void btProp_Click(object sender, System.EventArgs e)
		{
			// A copy is edited, so a cancelled pick keeps the current property.
			clsPerformerProp p = (prop == null) ? new clsPerformerProp() : (clsPerformerProp)prop.Clone();
			if (clsAppGlobals.RequestProperty2(this, null, ref p) && p != null)
			{
				prop = p;
				txtProp.Text = prop.ToString();
			}
		}

		private void btClearProp_Click(object sender, System.EventArgs e)
		{
			prop = null;
			txtProp.Text = "";
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			objRet = new DTSSourceText();
			objRet.sFile = txtFile.Text.Trim();
			objRet.prop = prop;
			objRet.delimiter = (enumSourceTextDelimiter)cboDelimiter.SelectedIndex;
			objRet.HasHeader = chkHeader.Checked;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
