using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Manages the performer-type files: lists the files in use with their types, adds files
	/// (dlgAddTypes) and unloads one (dlgDelType), and lists the files that failed to load with
	/// their errors, reported through AddFile.
	/// </summary>
	public class dlgtypeMan : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblFiles;
		private System.Windows.Forms.ListBox lstFiles;
		private System.Windows.Forms.TextBox txtTypes;
		private System.Windows.Forms.Label lblFailed;
		private System.Windows.Forms.ListBox lstFailed;
		private System.Windows.Forms.TextBox txtError;
		private System.Windows.Forms.Button btAdd;
		private System.Windows.Forms.Button btRemove;
		private System.Windows.Forms.Button btClose;
		private clsTypes objTypes = null;
		/// <summary>
		/// True once a file was added or removed.
		/// </summary>
		private bool bChanged = false;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgtypeMan()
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
			this.lblFiles = new System.Windows.Forms.Label();
			this.lstFiles = new System.Windows.Forms.ListBox();
			this.txtTypes = new System.Windows.Forms.TextBox();
			this.lblFailed = new System.Windows.Forms.Label();
			this.lstFailed = new System.Windows.Forms.ListBox();
			this.txtError = new System.Windows.Forms.TextBox();
			this.btAdd = new System.Windows.Forms.Button();
			this.btRemove = new System.Windows.Forms.Button();
			this.btClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblFiles
			// 
			this.lblFiles.Location = new System.Drawing.Point(12, 10);
			this.lblFiles.Name = "lblFiles";
			this.lblFiles.Size = new System.Drawing.Size(440, 16);
			this.lblFiles.TabIndex = 0;
			this.lblFiles.Text = "Type files:";
			// 
			// lstFiles
			// 
			this.lstFiles.HorizontalScrollbar = true;
			this.lstFiles.Location = new System.Drawing.Point(12, 28);
			this.lstFiles.Name = "lstFiles";
			this.lstFiles.Size = new System.Drawing.Size(440, 121);
			this.lstFiles.TabIndex = 1;
			this.lstFiles.SelectedIndexChanged += new System.EventHandler(this.lstFiles_SelectedIndexChanged);
			// 
			// txtTypes
			// 
			this.txtTypes.Location = new System.Drawing.Point(12, 154);
			this.txtTypes.Multiline = true;
			this.txtTypes.Name = "txtTypes";
			this.txtTypes.ReadOnly = true;
			this.txtTypes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtTypes.Size = new System.Drawing.Size(440, 60);
			this.txtTypes.TabIndex = 2;
			this.txtTypes.Text = "";
			// 
			// lblFailed
			// 
			this.lblFailed.Location = new System.Drawing.Point(12, 224);
			this.lblFailed.Name = "lblFailed";
			this.lblFailed.Size = new System.Drawing.Size(440, 16);
			this.lblFailed.TabIndex = 3;
			this.lblFailed.Text = "Files that failed to load:";
			// 
			// lstFailed
			// 
			this.lstFailed.HorizontalScrollbar = true;
			this.lstFailed.Location = new System.Drawing.Point(12, 242);
			this.lstFailed.Name = "lstFailed";
			this.lstFailed.Size = new System.Drawing.Size(440, 69);
			this.lstFailed.TabIndex = 4;
			this.lstFailed.SelectedIndexChanged += new System.EventHandler(this.lstFailed_SelectedIndexChanged);
			// 
			// txtError
			// 
			this.txtError.Location = new System.Drawing.Point(12, 316);
			this.txtError.Multiline = true;
			this.txtError.Name = "txtError";
			this.txtError.ReadOnly = true;
			this.txtError.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtError.Size = new System.Drawing.Size(440, 60);
			this.txtError.TabIndex = 5;
			this.txtError.Text = "";
			// 
			// btAdd
			// 
			this.btAdd.Location = new System.Drawing.Point(462, 28);
			this.btAdd.Name = "btAdd";
			this.btAdd.TabIndex = 6;
			this.btAdd.Text = "Add...";
			this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
			// 
			// btRemove
			// 
			this.btRemove.Location = new System.Drawing.Point(462, 56);
			this.btRemove.Name = "btRemove";
			this.btRemove.TabIndex = 7;
			this.btRemove.Text = "Remove...";
			this.btRemove.Click += new System.EventHandler(this.btRemove_Click);
			// 
			// btClose
			// 
			this.btClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btClose.Location = new System.Drawing.Point(462, 353);
			this.btClose.Name = "btClose";
			this.btClose.TabIndex = 8;
			this.btClose.Text = "Close";
			// 
			// dlgtypeMan
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btClose;
			this.ClientSize = new System.Drawing.Size(550, 390);
			this.Controls.Add(this.btClose);
			this.Controls.Add(this.btRemove);
			this.Controls.Add(this.btAdd);
			this.Controls.Add(this.txtError);
			this.Controls.Add(this.lstFailed);
			this.Controls.Add(this.lblFailed);
			this.Controls.Add(this.txtTypes);
			this.Controls.Add(this.lstFiles);
			this.Controls.Add(this.lblFiles);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgtypeMan";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Performer Types";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the type files of t. While it is open it is clsToolList.dlgReport, so types that
		/// fail to be created are reported into it. Returns true when a file was added or removed.
		/// </summary>
		public bool Start(clsTypes t, Form owner)
		{
			objTypes = t;
			lblFiles.Text = t.InterfaceName() + " type files:";
			FillFiles();
			clsToolList.dlgReport = this;
			try
			{
				clsAppGlobals.ShowModule(this, owner);
			}
			finally
			{
				clsToolList.dlgReport = null;
			}
			return bChanged;
		}

		/// <summary>
		/// Adds a file that failed to load, with the error text shown when it is selected.
		/// </summary>
		public void AddFile(string file, string err)
		{
			lstFailed.Items.Add(new FileMsgReport(file, err));
		}

		private void FillFiles()
		{
			lstFiles.Items.Clear();
			for (int i = 0; i < objTypes.Count; i++)
			{
				lstFiles.Items.Add(objTypes[i]);
			}
			txtTypes.Text = "";
		}

		private void lstFiles_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			clsTypeAssembly a = lstFiles.SelectedItem as clsTypeAssembly;
			txtTypes.Text = "";
			if (a != null)
			{
				for (int i = 0; i < a.Count; i++)
				{
					txtTypes.Text += a[i].ToString() + "; ";
				}
			}
		}

		private void lstFailed_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			FileMsgReport r = lstFailed.SelectedItem as FileMsgReport;
			txtError.Text = r == null ? "" : r.Message;
		}

		/// <summary>
		/// When files could not be copied, dlgAddTypes ends with Abort and a list file; the list
		/// is handed to the host (clsAppGlobals.OnCopySysFiles) to copy them later. A file that
		/// failed to load there (Start throws its error) joins the failed files.
		/// </summary>
		private void btAdd_Click(object sender, System.EventArgs e)
		{
			dlgAddTypes dlg = new dlgAddTypes();
			DialogResult dr;
			try
			{
				dr = dlg.Start(objTypes, this);
			}
			catch (Exception ex)
			{
				BadImageFormatException bad = ex as BadImageFormatException;
				AddFile(bad == null ? ex.Message : bad.FileName, Utils.ExceptionString(ex));
				dr = DialogResult.OK;
			}
			if (dr == DialogResult.OK || dr == DialogResult.Abort)
			{
				bChanged = true;
				FillFiles();
			}
			if (dr == DialogResult.Abort && dlg.sListFile.Length > 0 && clsAppGlobals.OnCopySysFiles != null)
			{
				clsAppGlobals.OnCopySysFiles(dlg.sListFile);
			}
		}

		private void btRemove_Click(object sender, System.EventArgs e)
		{
			clsTypeAssembly a = lstFiles.SelectedItem as clsTypeAssembly;
			if (a != null && objTypes.ShowDelDialog(this, a))
			{
				bChanged = true;
				FillFiles();
			}
		}
	}
}
