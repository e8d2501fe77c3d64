using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Picks one image of an ImageList by its index.
	/// </summary>
	public class dlgPropImageIndex2 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// After OK, the index of the selected image.
		/// </summary>
		public int nRet = -1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgPropImageIndex2()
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
				// The image list belongs to the caller, so it is detached, not disposed.
				listView1.LargeImageList = null;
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
			this.listView1 = new System.Windows.Forms.ListView();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listView1
			// 
			this.listView1.HideSelection = false;
			this.listView1.Location = new System.Drawing.Point(12, 12);
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(260, 240);
			this.listView1.TabIndex = 0;
			this.listView1.View = System.Windows.Forms.View.LargeIcon;
			this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
			this.listView1.DoubleClick += new System.EventHandler(this.btOK_Click);
			// 
			// btOK
			// 
			this.btOK.Enabled = false;
			this.btOK.Location = new System.Drawing.Point(284, 12);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 1;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(284, 44);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 2;
			this.btCancel.Text = "Cancel";
			// 
			// dlgPropImageIndex2
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(372, 264);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.listView1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgPropImageIndex2";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select image";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows every image of il, each labelled with its index.
		/// </summary>
		public void LoadData(ImageList il)
		{
			listView1.LargeImageList = il;
			for(int i = 0; i < il.Images.Count; i++)
				listView1.Items.Add(i.ToString(), i);
		}

		/// <summary>
		/// Selects the image at index i; an index outside the list is ignored.
		/// </summary>
		public void SetSelection(int i)
		{
			if(i >= 0 && i < listView1.Items.Count)
			{
				listView1.Items[i].Selected = true;
				listView1.Items[i].EnsureVisible();
			}
		}

		private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			btOK.Enabled = listView1.SelectedIndices.Count > 0;
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			if(listView1.SelectedIndices.Count > 0)
			{
				nRet = listView1.SelectedIndices[0];
				DialogResult = System.Windows.Forms.DialogResult.OK;
				Close();
			}
		}
	}
}
