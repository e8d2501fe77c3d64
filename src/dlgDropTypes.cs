using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Chooses the kinds of dropped data a performer accepts.
	/// </summary>
	public class dlgDropTypes : System.Windows.Forms.Form
	{
		private static readonly enumDroptype[] kinds = new enumDroptype[] {
			enumDroptype.STRING, enumDroptype.FILE, enumDroptype.FOLDER,
			enumDroptype.FILES, enumDroptype.FOLDERS, enumDroptype.PERFORMER };
		private static readonly string[] kindNames = new string[] {
			"Text", "File", "Folder", "Files", "Folders", "Performer" };

		private System.Windows.Forms.CheckedListBox lstTypes;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// After OK, a new list of the checked kinds; stays null unless OK is pressed.
		/// </summary>
		public DropTypes dropTypes = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgDropTypes()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			for(int i = 0; i < kindNames.Length; i++)
				lstTypes.Items.Add(kindNames[i]);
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
			this.lstTypes = new System.Windows.Forms.CheckedListBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstTypes
			// 
			this.lstTypes.CheckOnClick = true;
			this.lstTypes.Location = new System.Drawing.Point(12, 12);
			this.lstTypes.Name = "lstTypes";
			this.lstTypes.Size = new System.Drawing.Size(160, 124);
			this.lstTypes.TabIndex = 0;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(184, 12);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 1;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(184, 44);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 2;
			this.btCancel.Text = "Cancel";
			// 
			// dlgDropTypes
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(272, 150);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.lstTypes);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgDropTypes";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Drop types";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Checks the kinds listed in d.
		/// </summary>
		public void LoadData(DropTypes d)
		{
			if(d != null)
			{
				for(int i = 0; i < d.Count; i++)
				{
					int k = Array.IndexOf(kinds, d[i]);
					if(k >= 0)
						lstTypes.SetItemChecked(k, true);
				}
			}
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			dropTypes = new DropTypes();
			for(int i = 0; i < kinds.Length; i++)
			{
				if(lstTypes.GetItemChecked(i))
					dropTypes.Add(kinds[i]);
			}
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
