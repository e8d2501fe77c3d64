using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits a list of file names: files are added through an open-file dialog and removed from
	/// the list.
	/// </summary>
	public class dlgPropFileList : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Button btAdd;
		private System.Windows.Forms.Button btDelete;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// When set, files are browsed from this folder and only files inside it are taken.
		/// </summary>
		public string RestrictToFolder = "";
		/// <summary>
		/// After OK, the file names shown, in the order shown; stays null unless OK is pressed.
		/// </summary>
		public string[] asRet = null;
		private string sFilter = "";
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgPropFileList()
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
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.btAdd = new System.Windows.Forms.Button();
			this.btDelete = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listBox1
			// 
			this.listBox1.HorizontalScrollbar = true;
			this.listBox1.Location = new System.Drawing.Point(12, 12);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(300, 225);
			this.listBox1.TabIndex = 0;
			// 
			// btAdd
			// 
			this.btAdd.Location = new System.Drawing.Point(324, 12);
			this.btAdd.Name = "btAdd";
			this.btAdd.TabIndex = 1;
			this.btAdd.Text = "Add";
			this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
			// 
			// btDelete
			// 
			this.btDelete.Location = new System.Drawing.Point(324, 44);
			this.btDelete.Name = "btDelete";
			this.btDelete.TabIndex = 2;
			this.btDelete.Text = "Delete";
			this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(324, 182);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 3;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(324, 214);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 4;
			this.btCancel.Text = "Cancel";
			// 
			// dlgPropFileList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(412, 250);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btDelete);
			this.Controls.Add(this.btAdd);
			this.Controls.Add(this.listBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgPropFileList";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Files";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the file names of fl as stored; filter and title go to the open-file dialog, the
		/// title also to this one. Empty strings keep the defaults.
		/// </summary>
		public void LoadData(clsFileList fl, string filter, string title)
		{
			if(fl != null)
			{
				for(int i = 0; i < fl.Count; i++)
				{
					if(fl[i] != null)
						listBox1.Items.Add(fl[i].ToDispString());
				}
			}
			sFilter = filter;
			if(title != null && title.Length > 0)
				this.Text = title;
		}

		private void btAdd_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog od = new OpenFileDialog();
			od.Multiselect = true;
			od.Title = this.Text;
			if(sFilter != null && sFilter.Length > 0)
				od.Filter = sFilter;
			else
				od.Filter = "All files|*.*";
			string sRoot = "";
			if(RestrictToFolder != null && RestrictToFolder.Length > 0)
			{
				sRoot = Path.GetFullPath(RestrictToFolder);
				od.InitialDirectory = sRoot;
			}
			if(clsAppGlobals.ShowModule(od, this) == DialogResult.OK)
			{
				for(int i = 0; i < od.FileNames.Length; i++)
				{
					string s = od.FileNames[i];
					if(sRoot.Length > 0 && !Path.GetFullPath(s).StartsWith(sRoot, StringComparison.OrdinalIgnoreCase))
					{
						clsAppGlobals.MsgBox(this, s + "\n\nThe file must be in " + sRoot, this.Text);
						continue;
					}
					listBox1.Items.Add(s);
				}
			}
		}

		private void btDelete_Click(object sender, System.EventArgs e)
		{
			int i = listBox1.SelectedIndex;
			if(i >= 0)
			{
				listBox1.Items.RemoveAt(i);
				if(i < listBox1.Items.Count)
					listBox1.SelectedIndex = i;
			}
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			asRet = new string[listBox1.Items.Count];
			for(int i = 0; i < asRet.Length; i++)
				asRet[i] = listBox1.Items[i].ToString();
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
