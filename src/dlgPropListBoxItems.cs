using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits the items of a list box: add, edit (each item in dlgListBoxItem), delete and move.
	/// The list is rebuilt only on OK, so cancelling leaves it untouched.
	/// </summary>
	public class dlgPropListBoxItems : System.Windows.Forms.Form
	{
		/// <summary>
		/// One row: an existing item, a new value for it, or both. Existing items are changed
		/// only when OK builds the new list.
		/// </summary>
		private class ItemRow
		{
			public clsListBoxItem item = null;
			public clsProperty newValue = null;
			public override string ToString()
			{
				if (newValue != null)
				{
					return clsProperty.ToString(newValue.getCoreValue());
				}
				return item.ToString();
			}
		}

		private System.Windows.Forms.ListBox lstItems;
		private System.Windows.Forms.Button btAdd;
		private System.Windows.Forms.Button btEdit;
		private System.Windows.Forms.Button btDelete;
		private System.Windows.Forms.Button btUp;
		private System.Windows.Forms.Button btDown;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private string sOwnerName = "";
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgPropListBoxItems()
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
			this.lstItems = new System.Windows.Forms.ListBox();
			this.btAdd = new System.Windows.Forms.Button();
			this.btEdit = new System.Windows.Forms.Button();
			this.btDelete = new System.Windows.Forms.Button();
			this.btUp = new System.Windows.Forms.Button();
			this.btDown = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstItems
			// 
			this.lstItems.Location = new System.Drawing.Point(12, 12);
			this.lstItems.Name = "lstItems";
			this.lstItems.Size = new System.Drawing.Size(220, 238);
			this.lstItems.TabIndex = 0;
			this.lstItems.DoubleClick += new System.EventHandler(this.btEdit_Click);
			// 
			// btAdd
			// 
			this.btAdd.Location = new System.Drawing.Point(242, 12);
			this.btAdd.Name = "btAdd";
			this.btAdd.TabIndex = 1;
			this.btAdd.Text = "Add";
			this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
			// 
			// btEdit
			// 
			this.btEdit.Location = new System.Drawing.Point(242, 40);
			this.btEdit.Name = "btEdit";
			this.btEdit.TabIndex = 2;
			this.btEdit.Text = "Edit";
			this.btEdit.Click += new System.EventHandler(this.btEdit_Click);
			// 
			// btDelete
			// 
			this.btDelete.Location = new System.Drawing.Point(242, 68);
			this.btDelete.Name = "btDelete";
			this.btDelete.TabIndex = 3;
			this.btDelete.Text = "Delete";
			this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
			// 
			// btUp
			// 
			this.btUp.Location = new System.Drawing.Point(242, 104);
			this.btUp.Name = "btUp";
			this.btUp.TabIndex = 4;
			this.btUp.Text = "Up";
			this.btUp.Click += new System.EventHandler(this.btUp_Click);
			// 
			// btDown
			// 
			this.btDown.Location = new System.Drawing.Point(242, 132);
			this.btDown.Name = "btDown";
			this.btDown.TabIndex = 5;
			this.btDown.Text = "Down";
			this.btDown.Click += new System.EventHandler(this.btDown_Click);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(242, 198);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 6;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(242, 227);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 7;
			this.btCancel.Text = "Cancel";
			// 
			// dlgPropListBoxItems
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(330, 264);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btDown);
			this.Controls.Add(this.btUp);
			this.Controls.Add(this.btDelete);
			this.Controls.Add(this.btEdit);
			this.Controls.Add(this.btAdd);
			this.Controls.Add(this.lstItems);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgPropListBoxItems";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "List Items";
			this.ResumeLayout(false);

		}
		#endregion

		private clsPropListItemsDesc objDesc = null;

		/// <summary>
		/// Shows the items of d's list. On OK d's property gets the new list and true is returned.
		/// </summary>
		public bool Start(clsPropListItemsDesc d, Form owner)
		{
			objDesc = d;
			if (d.objProperty.owner != null)
			{
				sOwnerName = d.objProperty.owner.InstanceName;
			}
			clsListBoxItems items = clsPropListItems.ToListBoxItems(d.objProperty.getCoreValue());
			for (int i = 0; i < items.Count; i++)
			{
				if (items[i] != null)
				{
					ItemRow row = new ItemRow();
					row.item = items[i];
					lstItems.Items.Add(row);
				}
			}
			return clsAppGlobals.ShowModule(this, owner) == DialogResult.OK;
		}

		private void btAdd_Click(object sender, System.EventArgs e)
		{
			dlgListBoxItem dlg = new dlgListBoxItem();
			if (dlg.Start(null, this, sOwnerName))
			{
				ItemRow row = new ItemRow();
				row.newValue = dlg.objRet;
				lstItems.SelectedIndex = lstItems.Items.Add(row);
			}
		}

		private void btEdit_Click(object sender, System.EventArgs e)
		{
			int i = lstItems.SelectedIndex;
			if (i < 0)
			{
				return;
			}
			ItemRow row = (ItemRow)lstItems.Items[i];
			dlgListBoxItem dlg = new dlgListBoxItem();
			if (dlg.Start(row.newValue != null ? row.newValue : row.item.GetValue(), this, sOwnerName))
			{
				row.newValue = dlg.objRet;
				lstItems.Items[i] = row;
			}
		}

		private void btDelete_Click(object sender, System.EventArgs e)
		{
			int i = lstItems.SelectedIndex;
			if (i >= 0)
			{
				lstItems.Items.RemoveAt(i);
				if (lstItems.Items.Count > 0)
				{
					lstItems.SelectedIndex = Math.Min(i, lstItems.Items.Count - 1);
				}
			}
		}

		private void MoveItem(int i, int j)
		{
			object o = lstItems.Items[i];
			lstItems.Items.RemoveAt(i);
			lstItems.Items.Insert(j, o);
			lstItems.SelectedIndex = j;
		}

		private void btUp_Click(object sender, System.EventArgs e)
		{
			int i = lstItems.SelectedIndex;
			if (i > 0)
			{
				MoveItem(i, i - 1);
			}
		}

		private void btDown_Click(object sender, System.EventArgs e)
		{
			int i = lstItems.SelectedIndex;
			if (i >= 0 && i < lstItems.Items.Count - 1)
			{
				MoveItem(i, i + 1);
			}
		}

		/// <summary>
		/// An edited item takes the new value for the current language and keeps its others.
		/// </summary>
		private void btOK_Click(object sender, System.EventArgs e)
		{
			clsListBoxItems old = clsPropListItems.ToListBoxItems(objDesc.objProperty.getCoreValue());
			clsListBoxItems items = new clsListBoxItems();
			items.nLangID = old.nLangID;
			for (int i = 0; i < lstItems.Items.Count; i++)
			{
				ItemRow row = (ItemRow)lstItems.Items[i];
				if (row.item == null)
				{
					items.AppendItem(row.newValue);
				}
				else
				{
					if (row.newValue != null)
					{
						row.item.SetValue(row.newValue);
					}
					items.InsertItem(items.Count, row.item);
				}
			}
			objDesc.objProperty.setProperty(items);
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
