/*
 * Edits an ordered list of items in a list box and returns the edited copy through objRet.
 * LoadData appends the caller's items. Add and Edit open dlgEditRunData, and the result of its
 * Start call decides whether the list changes. OK copies every list box item into a new ArrayList;
 * cancelling leaves objRet null.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Summary description for dlgArrayList.
	/// </summary>
	public class dlgArrayList : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Button btAdd;
		private System.Windows.Forms.Button btDelete;
		private System.Windows.Forms.Button btEdit;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.TextBox txtValue;
		/// <summary>
		/// Stays null unless OK was pressed, so callers can tell a cancel from an empty list.
		/// </summary>
		public ArrayList objRet = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgArrayList()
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
			this.btEdit = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// listBox1
			// 
			this.listBox1.Location = new System.Drawing.Point(27, 19);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(159, 225);
			this.listBox1.TabIndex = 0;
			this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
			// 
			// btAdd
			// 
			this.btAdd.Location = new System.Drawing.Point(202, 22);
			this.btAdd.Name = "btAdd";
			this.btAdd.TabIndex = 1;
			this.btAdd.Text = "Add";
			this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
			// 
			// btDelete
			// 
			this.btDelete.Location = new System.Drawing.Point(202, 50);
			this.btDelete.Name = "btDelete";
			this.btDelete.TabIndex = 2;
			this.btDelete.Text = "Delete";
			this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
			// 
			// btEdit
			// 
			this.btEdit.Location = new System.Drawing.Point(202, 78);
			this.btEdit.Name = "btEdit";
			this.btEdit.TabIndex = 3;
			this.btEdit.Text = "Edit";
			this.btEdit.Click += new System.EventHandler(this.btEdit_Click);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(202, 129);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 4;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(202, 166);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 5;
			this.btCancel.Text = "Cancel";
			// 
			// txtValue
			// 
			this.txtValue.Location = new System.Drawing.Point(27, 246);
			this.txtValue.Multiline = true;
			this.txtValue.Name = "txtValue";
			this.txtValue.ReadOnly = true;
			this.txtValue.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtValue.Size = new System.Drawing.Size(252, 47);
			this.txtValue.TabIndex = 6;
			this.txtValue.Text = "";
			// 
			// dlgArrayList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 301);
			this.Controls.Add(this.txtValue);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btEdit);
			this.Controls.Add(this.btDelete);
			this.Controls.Add(this.btAdd);
			this.Controls.Add(this.listBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgArrayList";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Array Items";
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// A null list adds nothing, and items are appended without clearing what is already shown.
		/// </summary>
		public void LoadData(ArrayList a)
		{
			if (a != null)
			{
				for (int i=0;i<a.Count;i++)
				{
					listBox1.Items.Add(a[i]);
				}
			}
		}

		private void btAdd_Click(object sender, System.EventArgs e)
		{
			// Add new item.
			clsRunData oNew = new clsRunData() ;
			dlgEditRunData dlg = new dlgEditRunData() ;
			// The new item is added only when Start returns true; otherwise it is dropped.
			if (dlg.Start(this,oNew))
			{
				int count = listBox1.Items.Count ;
				// The name comes from the item count before adding, so with two items the new one
				// is named Data2.
				dlg.objData.sDataName = "Data"+count.ToString();
				listBox1.Items.Add(dlg.objData) ;
			}
		}

		private void btDelete_Click(object sender, System.EventArgs e)
		{
			//Delete selected item.
			int i = listBox1.SelectedIndex ;
			if (i>=0)
			{
				listBox1.Items.RemoveAt(i) ;
			}
		}

		private void btEdit_Click(object sender, System.EventArgs e)
		{
			//Edit selected item.
			int i = listBox1.SelectedIndex ;
			if (i>= 0)
			{
				// Items that are not clsRunData are wrapped in a new clsRunData so the editor can
				// handle them; the edited result then replaces the original object.
				clsRunData data = listBox1.Items[i] as clsRunData ;
				if (data == null)
				{
					data = new clsRunData();
					data.data = listBox1.Items[i] ;
				}
				dlgEditRunData dlg = new dlgEditRunData() ;
				if (dlg.Start(this,data))
				{
					// Removing and inserting at the same index keeps the item's position in the
					// list.
					listBox1.Items.RemoveAt(i) ;
					listBox1.Items.Insert(i,dlg.objData) ;
				}
			}
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			objRet = new ArrayList() ;
			for (int i=0;i<listBox1.Items.Count ;i++)
			{
				objRet.Add (listBox1.Items[i]) ;
			}
			DialogResult = System.Windows.Forms.DialogResult.OK ;
			Close() ;
		}

		private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int i = listBox1.SelectedIndex ;
			// Shows the full ToString text of the selected item in the read-only box; nothing is
			// shown when there is no selection.
			if (i >=0 )txtValue.Text = listBox1.Items[i].ToString();
		}
	}
}
