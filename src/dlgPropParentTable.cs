using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits the field pairs that join a table to its parent table. In each pair field1 is the
	/// parent's field and field2 the owner's, whose value the parent row supplies.
	/// </summary>
	public class dlgPropParentTable : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblParent;
		private System.Windows.Forms.Label lblParentField;
		private System.Windows.Forms.ComboBox cboParent;
		private System.Windows.Forms.Label lblOwnerField;
		private System.Windows.Forms.ComboBox cboOwner;
		private System.Windows.Forms.Button btAdd;
		private System.Windows.Forms.ListBox lstJoins;
		private System.Windows.Forms.Button btDelete;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Stays null unless OK is pressed. Then it is the loaded object with the joins set here.
		/// </summary>
		public EPParentTable objRet = null;
		private EPParentTable objData = null;
		private FieldList parentFields = null;
		private FieldList ownerFields = null;
		private ArrayList joins = new ArrayList();
		private System.ComponentModel.Container components = null;

		public dlgPropParentTable()
		{
			InitializeComponent();
		}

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
		private void InitializeComponent()
		{
			this.lblParent = new System.Windows.Forms.Label();
			this.lblParentField = new System.Windows.Forms.Label();
			this.cboParent = new System.Windows.Forms.ComboBox();
			this.lblOwnerField = new System.Windows.Forms.Label();
			this.cboOwner = new System.Windows.Forms.ComboBox();
			this.btAdd = new System.Windows.Forms.Button();
			this.lstJoins = new System.Windows.Forms.ListBox();
			this.btDelete = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblParent
			// 
			this.lblParent.Location = new System.Drawing.Point(12, 10);
			this.lblParent.Name = "lblParent";
			this.lblParent.Size = new System.Drawing.Size(360, 18);
			this.lblParent.TabIndex = 0;
			this.lblParent.Text = "Parent table:";
			// 
			// lblParentField
			// 
			this.lblParentField.Location = new System.Drawing.Point(12, 36);
			this.lblParentField.Name = "lblParentField";
			this.lblParentField.Size = new System.Drawing.Size(140, 16);
			this.lblParentField.TabIndex = 1;
			this.lblParentField.Text = "Parent field:";
			// 
			// cboParent
			// 
			this.cboParent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboParent.Location = new System.Drawing.Point(12, 54);
			this.cboParent.Name = "cboParent";
			this.cboParent.Size = new System.Drawing.Size(140, 21);
			this.cboParent.TabIndex = 2;
			// 
			// lblOwnerField
			// 
			this.lblOwnerField.Location = new System.Drawing.Point(160, 36);
			this.lblOwnerField.Name = "lblOwnerField";
			this.lblOwnerField.Size = new System.Drawing.Size(140, 16);
			this.lblOwnerField.TabIndex = 3;
			this.lblOwnerField.Text = "This table\'s field:";
			// 
			// cboOwner
			// 
			this.cboOwner.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboOwner.Location = new System.Drawing.Point(160, 54);
			this.cboOwner.Name = "cboOwner";
			this.cboOwner.Size = new System.Drawing.Size(140, 21);
			this.cboOwner.TabIndex = 4;
			// 
			// btAdd
			// 
			this.btAdd.Location = new System.Drawing.Point(308, 53);
			this.btAdd.Name = "btAdd";
			this.btAdd.Size = new System.Drawing.Size(64, 23);
			this.btAdd.TabIndex = 5;
			this.btAdd.Text = "Add";
			this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
			// 
			// lstJoins
			// 
			this.lstJoins.Location = new System.Drawing.Point(12, 88);
			this.lstJoins.Name = "lstJoins";
			this.lstJoins.Size = new System.Drawing.Size(288, 121);
			this.lstJoins.TabIndex = 6;
			// 
			// btDelete
			// 
			this.btDelete.Location = new System.Drawing.Point(308, 88);
			this.btDelete.Name = "btDelete";
			this.btDelete.Size = new System.Drawing.Size(64, 23);
			this.btDelete.TabIndex = 7;
			this.btDelete.Text = "Delete";
			this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(216, 222);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 8;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(297, 222);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 9;
			this.btCancel.Text = "Cancel";
			// 
			// dlgPropParentTable
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(384, 256);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btDelete);
			this.Controls.Add(this.lstJoins);
			this.Controls.Add(this.btAdd);
			this.Controls.Add(this.cboOwner);
			this.Controls.Add(this.lblOwnerField);
			this.Controls.Add(this.cboParent);
			this.Controls.Add(this.lblParentField);
			this.Controls.Add(this.lblParent);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgPropParentTable";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Parent Table";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The field lists come from the parent's and the owner's data binding (IDataBinder).
		/// </summary>
		public void LoadData(EPParentTable t)
		{
			objData = t;
			IPerformer p = (t.ParentTable == null) ? null : t.ParentTable.Owner;
			lblParent.Text = "Parent table: " + ((p == null) ? "" : p.InstanceName);
			parentFields = fillFields(cboParent, p as IDataBinder);
			ownerFields = fillFields(cboOwner, t.Owner as IDataBinder);
			joins.Clear();
			lstJoins.Items.Clear();
			if (t.JoinFields != null)
			{
				for (int i=0;i<t.JoinFields.Length;i++)
				{
					if (t.JoinFields[i] != null)
						addJoin(t.JoinFields[i]);
				}
			}
		}

		private FieldList fillFields(ComboBox cbo, IDataBinder db)
		{
			cbo.Items.Clear();
			FieldList f = (db == null) ? null : db.Fields;
			if (f != null)
			{
				for (int i=0;i<f.Count;i++)
				{
					cbo.Items.Add(f[i].Name);
				}
				if (f.Count > 0)
					cbo.SelectedIndex = 0;
			}
			return f;
		}

		private void addJoin(EPJoin j)
		{
			joins.Add(j);
			lstJoins.Items.Add(((j.field1 == null) ? "" : j.field1.Name) + " = " + ((j.field2 == null) ? "" : j.field2.Name));
		}

		private void btAdd_Click(object sender, System.EventArgs e)
		{
			if (cboParent.SelectedIndex >= 0 && cboOwner.SelectedIndex >= 0)
			{
				EPJoin j = new EPJoin();
				j.field1 = (EPField)parentFields[cboParent.SelectedIndex].Clone();
				j.field2 = (EPField)ownerFields[cboOwner.SelectedIndex].Clone();
				addJoin(j);
			}
		}

		private void btDelete_Click(object sender, System.EventArgs e)
		{
			int i = lstJoins.SelectedIndex;
			if (i >= 0)
			{
				joins.RemoveAt(i);
				lstJoins.Items.RemoveAt(i);
			}
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			objData.JoinFields = (joins.Count == 0) ? null : (EPJoin[])joins.ToArray(typeof(EPJoin));
			objRet = objData;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
