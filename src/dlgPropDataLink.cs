using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits a data link that joins on several fields: the bound field of the linked table, and
	/// for each source field the table field it maps to (AdditionalJoins, source name first).
	/// On OK the given DataBind itself is changed.
	/// </summary>
	public class dlgPropDataLink : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblTable;
		private System.Windows.Forms.Label lblField;
		private System.Windows.Forms.ComboBox cboField;
		private System.Windows.Forms.Label lblJoins;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private DataBind objData = null;
		private FieldList fields = null;
		private ComboBox[] cboMaps = null;
		private System.ComponentModel.Container components = null;

		public dlgPropDataLink()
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
			this.lblTable = new System.Windows.Forms.Label();
			this.lblField = new System.Windows.Forms.Label();
			this.cboField = new System.Windows.Forms.ComboBox();
			this.lblJoins = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTable
			// 
			this.lblTable.Location = new System.Drawing.Point(12, 10);
			this.lblTable.Name = "lblTable";
			this.lblTable.Size = new System.Drawing.Size(360, 18);
			this.lblTable.TabIndex = 0;
			this.lblTable.Text = "Table:";
			// 
			// lblField
			// 
			this.lblField.Location = new System.Drawing.Point(12, 38);
			this.lblField.Name = "lblField";
			this.lblField.Size = new System.Drawing.Size(100, 18);
			this.lblField.TabIndex = 1;
			this.lblField.Text = "Bound field:";
			// 
			// cboField
			// 
			this.cboField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboField.Location = new System.Drawing.Point(116, 36);
			this.cboField.Name = "cboField";
			this.cboField.Size = new System.Drawing.Size(170, 21);
			this.cboField.TabIndex = 2;
			// 
			// lblJoins
			// 
			this.lblJoins.Location = new System.Drawing.Point(12, 68);
			this.lblJoins.Name = "lblJoins";
			this.lblJoins.Size = new System.Drawing.Size(360, 18);
			this.lblJoins.TabIndex = 3;
			this.lblJoins.Text = "Source field = table field:";
			// 
			// panel1
			// 
			this.panel1.AutoScroll = true;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Location = new System.Drawing.Point(12, 88);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(360, 160);
			this.panel1.TabIndex = 4;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(216, 260);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 5;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(297, 260);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 6;
			this.btCancel.Text = "Cancel";
			// 
			// dlgPropDataLink
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(384, 294);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.lblJoins);
			this.Controls.Add(this.cboField);
			this.Controls.Add(this.lblField);
			this.Controls.Add(this.lblTable);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgPropDataLink";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Data Link";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The table's fields come from its data binding (IDataBinder). Each field choice starts
		/// with an empty entry, meaning none.
		/// </summary>
		public void LoadData(DataBind db)
		{
			objData = db;
			IPerformer p = (db.table == null) ? null : db.table.Owner;
			lblTable.Text = "Table: " + ((p == null) ? "" : p.InstanceName);
			IDataBinder binder = p as IDataBinder;
			fields = (binder == null) ? null : binder.Fields;
			fillFields(cboField, (db.field == null) ? "" : db.field.Name);
			panel1.Controls.Clear();
			cboMaps = new ComboBox[db.SourceFieldCount];
			for (int i=0;i<cboMaps.Length;i++)
			{
				Label lbl = new Label();
				lbl.Location = new Point(4, 6 + i * 26);
				lbl.Size = new Size(150, 20);
				lbl.Text = db.SourceFields[i] + " =";
				ComboBox cbo = new ComboBox();
				cbo.DropDownStyle = ComboBoxStyle.DropDownList;
				cbo.Location = new Point(158, 4 + i * 26);
				cbo.Size = new Size(170, 21);
				fillFields(cbo, db.GetMappedField(db.SourceFields[i]));
				panel1.Controls.Add(lbl);
				panel1.Controls.Add(cbo);
				cboMaps[i] = cbo;
			}
		}

		private void fillFields(ComboBox cbo, string sSel)
		{
			cbo.Items.Add("");
			int nSel = 0;
			if (fields != null)
			{
				for (int i=0;i<fields.Count;i++)
				{
					cbo.Items.Add(fields[i].Name);
					if (string.Compare(fields[i].Name, sSel, true) == 0)
						nSel = i + 1;
				}
			}
			cbo.SelectedIndex = nSel;
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			int k = cboField.SelectedIndex;
			objData.field = (k > 0) ? (EPField)fields[k - 1].Clone() : null;
			objData.ClearFieldMaps();
			for (int i=0;i<cboMaps.Length;i++)
			{
				if (cboMaps[i].SelectedIndex > 0)
					objData.AddFieldMap(objData.SourceFields[i], cboMaps[i].Text);
			}
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
