using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Shows which type files were copied into the program folder and which were not. OK writes
	/// the files that failed (often because the old copy is in use) to a list file, sListFile, so
	/// they can be copied once the program has closed; Cancel just closes.
	/// </summary>
	public class dlgCopyResults : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblMsg;
		private System.Windows.Forms.ListBox lstResults;
		private System.Windows.Forms.TextBox txtError;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Empty unless OK is pressed. Then it is the path of a text file with one line per failed
		/// file: the source path, a tab, and the path it is to be copied to.
		/// </summary>
		public string sListFile = "";
		private clsAssemblyCopyResult[] objResults = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgCopyResults()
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
			this.lstResults = new System.Windows.Forms.ListBox();
			this.txtError = new System.Windows.Forms.TextBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblMsg
			// 
			this.lblMsg.Location = new System.Drawing.Point(12, 10);
			this.lblMsg.Name = "lblMsg";
			this.lblMsg.Size = new System.Drawing.Size(456, 44);
			this.lblMsg.TabIndex = 0;
			this.lblMsg.Text = "Some files could not be copied to the program folder. Press OK to copy them when " +
				"the program closes, or Cancel to leave them.";
			// 
			// lstResults
			// 
			this.lstResults.Location = new System.Drawing.Point(12, 58);
			this.lstResults.Name = "lstResults";
			this.lstResults.Size = new System.Drawing.Size(456, 134);
			this.lstResults.TabIndex = 1;
			this.lstResults.SelectedIndexChanged += new System.EventHandler(this.lstResults_SelectedIndexChanged);
			// 
			// txtError
			// 
			this.txtError.Location = new System.Drawing.Point(12, 198);
			this.txtError.Multiline = true;
			this.txtError.Name = "txtError";
			this.txtError.ReadOnly = true;
			this.txtError.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtError.Size = new System.Drawing.Size(456, 60);
			this.txtError.TabIndex = 2;
			this.txtError.Text = "";
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(312, 268);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 3;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(393, 268);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 4;
			this.btCancel.Text = "Cancel";
			// 
			// dlgCopyResults
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(480, 302);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.txtError);
			this.Controls.Add(this.lstResults);
			this.Controls.Add(this.lblMsg);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgCopyResults";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Copy Results";
			this.ResumeLayout(false);

		}
		#endregion

		public DialogResult Start(clsAssemblyCopyResult[] results, Form owner)
		{
			objResults = results;
			for (int i = 0; i < results.Length; i++)
			{
				string s = results[i].bOK ? "Copied: " : "Not copied: ";
				if (results[i].objAssembly != null)
				{
					s += results[i].objAssembly.Filename;
				}
				lstResults.Items.Add(s);
			}
			return clsAppGlobals.ShowModule(this, owner);
		}

		private void lstResults_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int i = lstResults.SelectedIndex;
			txtError.Text = i >= 0 ? objResults[i].sError : "";
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			string sFolder = AppDomain.CurrentDomain.BaseDirectory;
			string sFile = Path.Combine(Path.GetTempPath(), "CyvoLixCopy.lst");
			try
			{
				using (StreamWriter w = new StreamWriter(sFile, false))
				{
					for (int i = 0; i < objResults.Length; i++)
					{
						if (!objResults[i].bOK && objResults[i].objAssembly != null)
						{
							string sSource = objResults[i].objAssembly.Filename;
							w.WriteLine(sSource + "\t" + Path.Combine(sFolder, Path.GetFileName(sSource)));
						}
					}
				}
			}
			catch (Exception ex)
			{
				clsAppGlobals.MsgBox(this, ex.Message);
				return;
			}
			sListFile = sFile;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
