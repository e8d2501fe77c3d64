using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Defines a cross-tab: the data query's value field, the column query's field giving each
	/// column's title, the link fields found in both queries (they match a data row to a
	/// column), and the data fields that key and sort the rows.
	/// </summary>
	public class dlgPropPivotDefine : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblValue;
		private System.Windows.Forms.ComboBox cboValue;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.ComboBox cboTitle;
		private System.Windows.Forms.Label lblLink;
		private System.Windows.Forms.CheckedListBox listLink;
		private System.Windows.Forms.Label lblSort;
		private System.Windows.Forms.CheckedListBox listSort;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Stays null unless OK is pressed. Then it is a new definition holding copies of the
		/// chosen fields.
		/// </summary>
		public PivotDefine objRet = null;
		private FieldList dataFields = null;
		private FieldList linkCandidates = null;
		private System.ComponentModel.Container components = null;

		public dlgPropPivotDefine()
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
			this.lblValue = new System.Windows.Forms.Label();
			this.cboValue = new System.Windows.Forms.ComboBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.cboTitle = new System.Windows.Forms.ComboBox();
			this.lblLink = new System.Windows.Forms.Label();
			this.listLink = new System.Windows.Forms.CheckedListBox();
			this.lblSort = new System.Windows.Forms.Label();
			this.listSort = new System.Windows.Forms.CheckedListBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblValue
			// 
			this.lblValue.Location = new System.Drawing.Point(12, 14);
			this.lblValue.Name = "lblValue";
			this.lblValue.Size = new System.Drawing.Size(120, 18);
			this.lblValue.TabIndex = 0;
			this.lblValue.Text = "Value field:";
			// 
			// cboValue
			// 
			this.cboValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboValue.Location = new System.Drawing.Point(136, 12);
			this.cboValue.Name = "cboValue";
			this.cboValue.Size = new System.Drawing.Size(200, 21);
			this.cboValue.TabIndex = 1;
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(12, 44);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(120, 18);
			this.lblTitle.TabIndex = 2;
			this.lblTitle.Text = "Column title field:";
			// 
			// cboTitle
			// 
			this.cboTitle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTitle.Location = new System.Drawing.Point(136, 42);
			this.cboTitle.Name = "cboTitle";
			this.cboTitle.Size = new System.Drawing.Size(200, 21);
			this.cboTitle.TabIndex = 3;
			// 
			// lblLink
			// 
			this.lblLink.Location = new System.Drawing.Point(12, 74);
			this.lblLink.Name = "lblLink";
			this.lblLink.Size = new System.Drawing.Size(160, 18);
			this.lblLink.TabIndex = 4;
			this.lblLink.Text = "Link fields:";
			// 
			// listLink
			// 
			this.listLink.CheckOnClick = true;
			this.listLink.Location = new System.Drawing.Point(12, 94);
			this.listLink.Name = "listLink";
			this.listLink.Size = new System.Drawing.Size(160, 154);
			this.listLink.TabIndex = 5;
			// 
			// lblSort
			// 
			this.lblSort.Location = new System.Drawing.Point(180, 74);
			this.lblSort.Name = "lblSort";
			this.lblSort.Size = new System.Drawing.Size(160, 18);
			this.lblSort.TabIndex = 6;
			this.lblSort.Text = "Row (sort) fields:";
			// 
			// listSort
			// 
			this.listSort.CheckOnClick = true;
			this.listSort.Location = new System.Drawing.Point(180, 94);
			this.listSort.Name = "listSort";
			this.listSort.Size = new System.Drawing.Size(160, 154);
			this.listSort.TabIndex = 7;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(184, 262);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 8;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(265, 262);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 9;
			this.btCancel.Text = "Cancel";
			// 
			// dlgPropPivotDefine
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(352, 296);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.listSort);
			this.Controls.Add(this.lblSort);
			this.Controls.Add(this.listLink);
			this.Controls.Add(this.lblLink);
			this.Controls.Add(this.cboTitle);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.cboValue);
			this.Controls.Add(this.lblValue);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgPropPivotDefine";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Pivot Definition";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Link fields are offered only for data fields whose name the column query also has,
		/// since each column reads their values from its column row by name.
		/// </summary>
		public void LoadData(PivotDefine d, FieldList dataFields, FieldList columnFields)
		{
			this.dataFields = dataFields;
			linkCandidates = new FieldList();
			for (int i=0;i<dataFields.Count;i++)
			{
				string s = dataFields[i].Name;
				cboValue.Items.Add(s);
				if (d.valueField != null && string.Compare(d.valueField.Name, s, true) == 0)
					cboValue.SelectedIndex = i;
				listSort.Items.Add(s, d.sortFields != null && d.sortFields[s] != null);
				if (columnFields[s] != null)
				{
					linkCandidates.AddFieldDup(dataFields[i]);
					listLink.Items.Add(s, d.linkFields != null && d.linkFields[s] != null);
				}
			}
			for (int i=0;i<columnFields.Count;i++)
			{
				cboTitle.Items.Add(columnFields[i].Name);
				if (string.Compare(columnFields[i].Name, d.titleField, true) == 0)
					cboTitle.SelectedIndex = i;
			}
		}

		private static FieldList checkedFields(CheckedListBox lst, FieldList from)
		{
			FieldList f = new FieldList();
			for (int i=0;i<lst.Items.Count;i++)
			{
				if (lst.GetItemChecked(i))
					f.AddFieldDup((EPField)from[i].Clone());
			}
			return f;
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			objRet = new PivotDefine();
			if (cboValue.SelectedIndex >= 0)
				objRet.valueField = (EPField)dataFields[cboValue.SelectedIndex].Clone();
			if (cboTitle.SelectedIndex >= 0)
				objRet.titleField = cboTitle.Text;
			objRet.linkFields = checkedFields(listLink, linkCandidates);
			objRet.sortFields = checkedFields(listSort, dataFields);
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
