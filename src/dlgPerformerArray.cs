using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits a list of performer references (clsPerformer); performers are picked through the
	/// host's performer picker. dlgPropActions, dlgPropertyArray and dlgPropFileList are the same
	/// list with another picker (PickItem).
	/// </summary>
	public class dlgPerformerArray : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.ListBox listBox1;
		protected System.Windows.Forms.Button btAdd;
		private System.Windows.Forms.Button btDelete;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Stays null unless OK is pressed. Then it is a new list holding the items shown.
		/// </summary>
		public ArrayList objRet = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgPerformerArray()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Without a picker registered by the host there is nothing to add from.
			btAdd.Enabled = clsAppGlobals.RequestPerformer != null;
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
			this.listBox1.Location = new System.Drawing.Point(12, 12);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(200, 225);
			this.listBox1.TabIndex = 0;
			// 
			// btAdd
			// 
			this.btAdd.Location = new System.Drawing.Point(224, 12);
			this.btAdd.Name = "btAdd";
			this.btAdd.TabIndex = 1;
			this.btAdd.Text = "Add";
			this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
			// 
			// btDelete
			// 
			this.btDelete.Location = new System.Drawing.Point(224, 44);
			this.btDelete.Name = "btDelete";
			this.btDelete.TabIndex = 2;
			this.btDelete.Text = "Delete";
			this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(224, 182);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 3;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(224, 214);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 4;
			this.btCancel.Text = "Cancel";
			// 
			// dlgPerformerArray
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(312, 250);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btDelete);
			this.Controls.Add(this.btAdd);
			this.Controls.Add(this.listBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgPerformerArray";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Performers";
			this.ResumeLayout(false);

		}
		#endregion

		public void LoadData(ArrayList a)
		{
			if (a != null)
			{
				for (int i = 0; i < a.Count; i++)
				{
					if (a[i] != null)
						listBox1.Items.Add(a[i]);
				}
			}
		}

		private void btAdd_Click(object sender, System.EventArgs e)
		{
			object p = PickItem();
			if (p != null)
			{
				listBox1.Items.Add(p);
				listBox1.SelectedIndex = listBox1.Items.Count - 1;
			}
		}

		/// <summary>
		/// Asks the host's picker for one item; null when nothing was picked.
		/// </summary>
		protected virtual object PickItem()
		{
			clsPropPerformerDesc d = new clsPropPerformerDesc();
			object v = null;
			if (!clsAppGlobals.RequestPerformer(this, d, null, ref v))
				return null;
			// The picker returns the performer through retValue or through the descriptor.
			clsPerformer p = v as clsPerformer;
			if (p == null)
				p = d.objProperty.getCoreValue() as clsPerformer;
			return p;
		}

		private void btDelete_Click(object sender, System.EventArgs e)
		{
			int i = listBox1.SelectedIndex;
			if (i >= 0)
			{
				listBox1.Items.RemoveAt(i);
				if (i < listBox1.Items.Count)
					listBox1.SelectedIndex = i;
			}
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			objRet = new ArrayList();
			for (int i = 0; i < listBox1.Items.Count; i++)
				objRet.Add(listBox1.Items[i]);
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
