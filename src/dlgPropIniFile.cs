using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Chooses a configuration (INI) file and shows its sections and their values.
	/// </summary>
	public class dlgPropIniFile : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtFile;
		private System.Windows.Forms.Button btBrowse;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListBox lstSect;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ListBox lstItems;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// After OK, the file name as typed or browsed.
		/// </summary>
		public string sRet = "";
		private IniContents config = new IniContents();
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgPropIniFile()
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
			this.txtFile = new System.Windows.Forms.TextBox();
			this.btBrowse = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.lstSect = new System.Windows.Forms.ListBox();
			this.label3 = new System.Windows.Forms.Label();
			this.lstItems = new System.Windows.Forms.ListBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "File:";
			// 
			// txtFile
			// 
			this.txtFile.Location = new System.Drawing.Point(56, 12);
			this.txtFile.Name = "txtFile";
			this.txtFile.Size = new System.Drawing.Size(320, 20);
			this.txtFile.TabIndex = 1;
			this.txtFile.Text = "";
			this.txtFile.Leave += new System.EventHandler(this.txtFile_Leave);
			// 
			// btBrowse
			// 
			this.btBrowse.Location = new System.Drawing.Point(384, 11);
			this.btBrowse.Name = "btBrowse";
			this.btBrowse.Size = new System.Drawing.Size(32, 22);
			this.btBrowse.TabIndex = 2;
			this.btBrowse.Text = "...";
			this.btBrowse.Click += new System.EventHandler(this.btBrowse_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 44);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(140, 16);
			this.label2.TabIndex = 3;
			this.label2.Text = "Sections:";
			// 
			// lstSect
			// 
			this.lstSect.Location = new System.Drawing.Point(12, 62);
			this.lstSect.Name = "lstSect";
			this.lstSect.Size = new System.Drawing.Size(140, 199);
			this.lstSect.TabIndex = 4;
			this.lstSect.SelectedIndexChanged += new System.EventHandler(this.lstSect_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(164, 44);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(212, 16);
			this.label3.TabIndex = 5;
			this.label3.Text = "Values:";
			// 
			// lstItems
			// 
			this.lstItems.HorizontalScrollbar = true;
			this.lstItems.Location = new System.Drawing.Point(164, 62);
			this.lstItems.Name = "lstItems";
			this.lstItems.Size = new System.Drawing.Size(252, 199);
			this.lstItems.TabIndex = 6;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(260, 272);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 7;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(342, 272);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 8;
			this.btCancel.Text = "Cancel";
			// 
			// dlgPropIniFile
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(430, 308);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.lstItems);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.lstSect);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.btBrowse);
			this.Controls.Add(this.txtFile);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgPropIniFile";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Configuration file";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the file name and, when the file exists, its sections.
		/// </summary>
		public void LoadData(string file)
		{
			txtFile.Text = file;
			loadSections();
		}

		/// <summary>
		/// Selects the section named sect, ignoring case; an unknown name selects nothing.
		/// </summary>
		public void SelectSect(string sect)
		{
			if(sect != null)
			{
				int i = config.FindSect(sect);
				if(i >= 0)
					lstSect.SelectedIndex = i;
			}
		}

		private void loadSections()
		{
			lstSect.Items.Clear();
			lstItems.Items.Clear();
			config = new IniContents();
			string s = txtFile.Text;
			if(s.Length > 0 && File.Exists(s))
				config.Load(s);
			for(int i = 0; i < config.Count; i++)
				lstSect.Items.Add(config.sects[i]);
		}

		private void lstSect_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			lstItems.Items.Clear();
			IniSection sect = lstSect.SelectedItem as IniSection;
			if(sect != null)
			{
				for(int i = 0; i < sect.Count; i++)
					lstItems.Items.Add(sect.items[i]);
			}
		}

		private void txtFile_Leave(object sender, System.EventArgs e)
		{
			loadSections();
		}

		private void btBrowse_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog od = new OpenFileDialog();
			od.Filter = "Configuration files|*.ini|All files|*.*";
			// A new file may be named; it is created when values are first written.
			od.CheckFileExists = false;
			if(File.Exists(txtFile.Text))
				od.FileName = txtFile.Text;
			if(clsAppGlobals.ShowModule(od, this) == DialogResult.OK)
			{
				txtFile.Text = od.FileName;
				loadSections();
			}
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			sRet = txtFile.Text;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
