using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits a list of image files and picks one of them by index.
	/// </summary>
	public class dlgPropImageIndex : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.PictureBox picImage;
		private System.Windows.Forms.Button btAdd;
		private System.Windows.Forms.Button btDelete;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// After OK, a new list holding the files shown, in the order shown.
		/// </summary>
		public clsFileList objFiles = null;
		/// <summary>
		/// After OK, the index of the selected file, or -1 when none is selected.
		/// </summary>
		public int nRet = -1;
		private bool bAlwaysOK = false;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgPropImageIndex()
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
				if(picImage.Image != null)
					picImage.Image.Dispose();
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
			this.picImage = new System.Windows.Forms.PictureBox();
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
			this.listBox1.Size = new System.Drawing.Size(240, 186);
			this.listBox1.TabIndex = 0;
			this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
			// 
			// picImage
			// 
			this.picImage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.picImage.Location = new System.Drawing.Point(12, 206);
			this.picImage.Name = "picImage";
			this.picImage.Size = new System.Drawing.Size(240, 96);
			this.picImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.picImage.TabIndex = 1;
			this.picImage.TabStop = false;
			// 
			// btAdd
			// 
			this.btAdd.Location = new System.Drawing.Point(264, 12);
			this.btAdd.Name = "btAdd";
			this.btAdd.TabIndex = 2;
			this.btAdd.Text = "Add";
			this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
			// 
			// btDelete
			// 
			this.btDelete.Location = new System.Drawing.Point(264, 44);
			this.btDelete.Name = "btDelete";
			this.btDelete.TabIndex = 3;
			this.btDelete.Text = "Delete";
			this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
			// 
			// btOK
			// 
			this.btOK.Enabled = false;
			this.btOK.Location = new System.Drawing.Point(264, 246);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 4;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(264, 278);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 5;
			this.btCancel.Text = "Cancel";
			// 
			// dlgPropImageIndex
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(352, 314);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btDelete);
			this.Controls.Add(this.btAdd);
			this.Controls.Add(this.picImage);
			this.Controls.Add(this.listBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgPropImageIndex";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Images";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the files of the list; the list itself is not changed by the dialog.
		/// </summary>
		public void LoadData(clsFileList files)
		{
			if(files != null)
			{
				for(int i = 0; i < files.Count; i++)
				{
					if(files[i] != null)
						listBox1.Items.Add(files[i]);
				}
			}
		}

		/// <summary>
		/// Selects the file at index i; an index outside the list is ignored.
		/// </summary>
		public void SetSelection(int i)
		{
			if(i >= 0 && i < listBox1.Items.Count)
				listBox1.SelectedIndex = i;
		}

		/// <summary>
		/// Lets OK through without a selected file, for callers that only edit the list.
		/// </summary>
		public void EnableOK()
		{
			bAlwaysOK = true;
			btOK.Enabled = true;
		}

		private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			btOK.Enabled = bAlwaysOK || listBox1.SelectedIndex >= 0;
			Image old = picImage.Image;
			picImage.Image = null;
			if(old != null)
				old.Dispose();
			clsPropFile f = listBox1.SelectedItem as clsPropFile;
			if(f != null)
			{
				picImage.Image = clsPropFile.ToImage(f.getCoreValue());
				// A large picture is shrunk to the box; a small one stays centred.
				if(picImage.Image != null && (picImage.Image.Width > picImage.ClientSize.Width || picImage.Image.Height > picImage.ClientSize.Height))
					picImage.SizeMode = PictureBoxSizeMode.Zoom;
				else
					picImage.SizeMode = PictureBoxSizeMode.CenterImage;
			}
		}

		private void btAdd_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog od = new OpenFileDialog();
			od.Filter = clsPropFile.FILTER_IMG;
			od.Multiselect = true;
			if(clsAppGlobals.ShowModule(od, this) == DialogResult.OK)
			{
				for(int i = 0; i < od.FileNames.Length; i++)
					listBox1.Items.Add(new clsPropFile(od.FileNames[i]));
				listBox1.SelectedIndex = listBox1.Items.Count - 1;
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
				else
					listBox1.SelectedIndex = listBox1.Items.Count - 1;
			}
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			objFiles = new clsFileList();
			for(int i = 0; i < listBox1.Items.Count; i++)
				objFiles.AddFile((clsPropFile)listBox1.Items[i]);
			nRet = listBox1.SelectedIndex;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
