using System;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits the type, size and value of each parameter of a list. The names come from the SQL
	/// text and are shown, not edited.
	/// </summary>
	public class dlgPropParams : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.ComboBox cboType;
		private System.Windows.Forms.Label lblSize;
		private System.Windows.Forms.NumericUpDown numSize;
		private System.Windows.Forms.Label lblValue;
		private System.Windows.Forms.TextBox txtValue;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Stays null unless OK is pressed. Then it is the edited copy of the loaded list.
		/// </summary>
		public FieldList fields = null;
		private FieldList work = null;
		private string[] texts = null;
		private int nCur = -1;
		private System.ComponentModel.Container components = null;

		public dlgPropParams()
		{
			InitializeComponent();
			Array a = Enum.GetValues(typeof(OleDbType));
			for (int i=0;i<a.Length;i++)
			{
				cboType.Items.Add(a.GetValue(i));
			}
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
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.lblName = new System.Windows.Forms.Label();
			this.lblType = new System.Windows.Forms.Label();
			this.cboType = new System.Windows.Forms.ComboBox();
			this.lblSize = new System.Windows.Forms.Label();
			this.numSize = new System.Windows.Forms.NumericUpDown();
			this.lblValue = new System.Windows.Forms.Label();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numSize)).BeginInit();
			this.SuspendLayout();
			// 
			// listBox1
			// 
			this.listBox1.Location = new System.Drawing.Point(12, 12);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(150, 186);
			this.listBox1.TabIndex = 0;
			this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(176, 12);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(200, 20);
			this.lblName.TabIndex = 1;
			// 
			// lblType
			// 
			this.lblType.Location = new System.Drawing.Point(176, 44);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(50, 20);
			this.lblType.TabIndex = 2;
			this.lblType.Text = "Type:";
			// 
			// cboType
			// 
			this.cboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboType.Location = new System.Drawing.Point(230, 42);
			this.cboType.Name = "cboType";
			this.cboType.Size = new System.Drawing.Size(146, 21);
			this.cboType.TabIndex = 3;
			this.cboType.SelectedIndexChanged += new System.EventHandler(this.cboType_SelectedIndexChanged);
			// 
			// lblSize
			// 
			this.lblSize.Location = new System.Drawing.Point(176, 76);
			this.lblSize.Name = "lblSize";
			this.lblSize.Size = new System.Drawing.Size(50, 20);
			this.lblSize.TabIndex = 4;
			this.lblSize.Text = "Size:";
			// 
			// numSize
			// 
			this.numSize.Location = new System.Drawing.Point(230, 74);
			this.numSize.Maximum = new decimal(new int[] {int.MaxValue, 0, 0, 0});
			this.numSize.Name = "numSize";
			this.numSize.Size = new System.Drawing.Size(146, 20);
			this.numSize.TabIndex = 5;
			this.numSize.ValueChanged += new System.EventHandler(this.numSize_ValueChanged);
			// 
			// lblValue
			// 
			this.lblValue.Location = new System.Drawing.Point(176, 108);
			this.lblValue.Name = "lblValue";
			this.lblValue.Size = new System.Drawing.Size(50, 20);
			this.lblValue.TabIndex = 6;
			this.lblValue.Text = "Value:";
			// 
			// txtValue
			// 
			this.txtValue.Location = new System.Drawing.Point(230, 106);
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(146, 20);
			this.txtValue.TabIndex = 7;
			this.txtValue.Text = "";
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(220, 176);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 8;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(301, 176);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 9;
			this.btCancel.Text = "Cancel";
			// 
			// dlgPropParams
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(388, 212);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.txtValue);
			this.Controls.Add(this.lblValue);
			this.Controls.Add(this.numSize);
			this.Controls.Add(this.lblSize);
			this.Controls.Add(this.cboType);
			this.Controls.Add(this.lblType);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.listBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgPropParams";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Parameters";
			((System.ComponentModel.ISupportInitialize)(this.numSize)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// A copy is edited; the given list is not changed.
		/// </summary>
		public void LoadData(FieldList f)
		{
			work = (FieldList)f.Clone();
			texts = new string[work.Count];
			listBox1.Items.Clear();
			for (int i=0;i<work.Count;i++)
			{
				texts[i] = dlgQryParamValues.ValueText(work[i].Value);
				listBox1.Items.Add(work[i].Name);
			}
			if (work.Count > 0)
				listBox1.SelectedIndex = 0;
		}

		private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (nCur >= 0)
				texts[nCur] = txtValue.Text;
			// nCur stays -1 while the controls are filled, so their change handlers leave the
			// parameter alone.
			nCur = -1;
			int i = listBox1.SelectedIndex;
			if (i >= 0)
			{
				EPField f = work[i];
				lblName.Text = f.Name;
				cboType.SelectedItem = f.OleDbType;
				numSize.Value = Math.Max(0, f.DataSize);
				txtValue.Text = texts[i];
				nCur = i;
			}
		}

		private void cboType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (nCur >= 0 && cboType.SelectedItem != null)
				work[nCur].OleDbType = (OleDbType)cboType.SelectedItem;
		}

		private void numSize_ValueChanged(object sender, System.EventArgs e)
		{
			if (nCur >= 0)
				work[nCur].DataSize = (int)numSize.Value;
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			if (nCur >= 0)
				texts[nCur] = txtValue.Text;
			object[] vals = new object[work.Count];
			for (int i=0;i<work.Count;i++)
			{
				if (!dlgQryParamValues.ParseValue(work[i].OleDbType, texts[i], out vals[i]))
				{
					listBox1.SelectedIndex = i;
					clsAppGlobals.MsgBox(this, "'" + texts[i] + "' is not a valid " + work[i].OleDbType.ToString() + " value for " + work[i].Name + ".");
					return;
				}
			}
			for (int i=0;i<work.Count;i++)
			{
				work[i].Value = vals[i];
			}
			fields = work;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
