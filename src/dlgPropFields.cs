using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Picks which fields of a query are kept, and their order.
	/// </summary>
	public class dlgPropFields : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckedListBox listFields;
		private System.Windows.Forms.Button btUp;
		private System.Windows.Forms.Button btDown;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Stays null unless OK is pressed. Then it holds copies of the checked fields in the
		/// order shown.
		/// </summary>
		public FieldList fields = null;
		private System.ComponentModel.Container components = null;

		public dlgPropFields()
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
			this.listFields = new System.Windows.Forms.CheckedListBox();
			this.btUp = new System.Windows.Forms.Button();
			this.btDown = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listFields
			// 
			this.listFields.CheckOnClick = true;
			this.listFields.Location = new System.Drawing.Point(12, 12);
			this.listFields.Name = "listFields";
			this.listFields.Size = new System.Drawing.Size(200, 244);
			this.listFields.TabIndex = 0;
			// 
			// btUp
			// 
			this.btUp.Location = new System.Drawing.Point(224, 12);
			this.btUp.Name = "btUp";
			this.btUp.TabIndex = 1;
			this.btUp.Text = "Up";
			this.btUp.Click += new System.EventHandler(this.btUp_Click);
			// 
			// btDown
			// 
			this.btDown.Location = new System.Drawing.Point(224, 40);
			this.btDown.Name = "btDown";
			this.btDown.TabIndex = 2;
			this.btDown.Text = "Down";
			this.btDown.Click += new System.EventHandler(this.btDown_Click);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(224, 200);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 3;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(224, 230);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 4;
			this.btCancel.Text = "Cancel";
			// 
			// dlgPropFields
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(312, 268);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btDown);
			this.Controls.Add(this.btUp);
			this.Controls.Add(this.listFields);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgPropFields";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Fields";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Lists the query's fields, all checked; the query itself is not changed.
		/// </summary>
		public void LoadData(EPQuery q)
		{
			listFields.Items.Clear();
			if (q != null && q.Fields != null)
			{
				for (int i=0;i<q.Fields.Count;i++)
				{
					listFields.Items.Add(new FieldItem((EPField)q.Fields[i].Clone()), true);
				}
			}
		}

		private void moveField(int nStep)
		{
			int k = listFields.SelectedIndex;
			int m = k + nStep;
			if (k >= 0 && m >= 0 && m < listFields.Items.Count)
			{
				object o = listFields.Items[k];
				bool b = listFields.GetItemChecked(k);
				listFields.Items.RemoveAt(k);
				listFields.Items.Insert(m, o);
				listFields.SetItemChecked(m, b);
				listFields.SelectedIndex = m;
			}
		}

		private void btUp_Click(object sender, System.EventArgs e)
		{
			moveField(-1);
		}

		private void btDown_Click(object sender, System.EventArgs e)
		{
			moveField(1);
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			fields = new FieldList();
			for (int i=0;i<listFields.Items.Count;i++)
			{
				if (listFields.GetItemChecked(i))
				{
					EPField f = ((FieldItem)listFields.Items[i]).field;
					f.Index = fields.Count;
					fields.AddFieldDup(f);
				}
			}
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		/// <summary>
		/// List entry showing a field as table.name.
		/// </summary>
		private class FieldItem
		{
			public EPField field;
			public FieldItem(EPField f)
			{
				field = f;
			}
			public override string ToString()
			{
				if (field.FromTableName.Length > 0)
					return field.FromTableName + "." + field.Name;
				return field.Name;
			}
		}
	}
}
