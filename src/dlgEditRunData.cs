using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits one named data entry: its name and its value, either a constant text or a reference
	/// to a performer property.
	/// </summary>
	public class dlgEditRunData : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.RadioButton rdoData;
		private System.Windows.Forms.TextBox txtData;
		private System.Windows.Forms.RadioButton rdoProp;
		private System.Windows.Forms.Label lblProp;
		private System.Windows.Forms.Button btProp;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// The edited entry after OK: the entry given to Start, or a new one when Start got null.
		/// </summary>
		public clsRunData objData = null;
		private clsRunData objEdit = null;
		private clsPropPerformerProp objProp = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgEditRunData()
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
			this.label1 = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.rdoData = new System.Windows.Forms.RadioButton();
			this.txtData = new System.Windows.Forms.TextBox();
			this.rdoProp = new System.Windows.Forms.RadioButton();
			this.lblProp = new System.Windows.Forms.Label();
			this.btProp = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 16);
			this.label1.Name = "label1";
			this.label1.TabIndex = 0;
			this.label1.Text = "Name:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(136, 16);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(224, 20);
			this.txtName.TabIndex = 1;
			this.txtName.Text = "";
			// 
			// rdoData
			// 
			this.rdoData.Checked = true;
			this.rdoData.Location = new System.Drawing.Point(24, 56);
			this.rdoData.Name = "rdoData";
			this.rdoData.TabIndex = 2;
			this.rdoData.TabStop = true;
			this.rdoData.Text = "Constant:";
			this.rdoData.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
			// 
			// txtData
			// 
			this.txtData.Location = new System.Drawing.Point(136, 56);
			this.txtData.Name = "txtData";
			this.txtData.Size = new System.Drawing.Size(224, 20);
			this.txtData.TabIndex = 3;
			this.txtData.Text = "";
			// 
			// rdoProp
			// 
			this.rdoProp.Location = new System.Drawing.Point(24, 96);
			this.rdoProp.Name = "rdoProp";
			this.rdoProp.TabIndex = 4;
			this.rdoProp.Text = "Property:";
			this.rdoProp.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
			// 
			// lblProp
			// 
			this.lblProp.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblProp.Location = new System.Drawing.Point(136, 96);
			this.lblProp.Name = "lblProp";
			this.lblProp.Size = new System.Drawing.Size(224, 23);
			this.lblProp.TabIndex = 5;
			// 
			// btProp
			// 
			this.btProp.Enabled = false;
			this.btProp.Location = new System.Drawing.Point(224, 128);
			this.btProp.Name = "btProp";
			this.btProp.Size = new System.Drawing.Size(136, 23);
			this.btProp.TabIndex = 6;
			this.btProp.Text = "Select property";
			this.btProp.Click += new System.EventHandler(this.btProp_Click);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(136, 176);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 7;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(232, 176);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 8;
			this.btCancel.Text = "Cancel";
			// 
			// dlgEditRunData
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(386, 216);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btProp);
			this.Controls.Add(this.lblProp);
			this.Controls.Add(this.rdoProp);
			this.Controls.Add(this.txtData);
			this.Controls.Add(this.rdoData);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgEditRunData";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Data";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows data (a new entry when null) and returns true on OK, with the edit written into
		/// the entry and objData set to it. Cancel leaves the entry untouched.
		/// </summary>
		public bool Start(Form owner, clsRunData data)
		{
			objEdit = data;
			if(objEdit == null)
				objEdit = new clsRunData();
			txtName.Text = objEdit.sDataName;
			objProp = objEdit.data as clsPropPerformerProp;
			if(objProp != null)
			{
				lblProp.Text = objProp.ToDispString();
				rdoProp.Checked = true;
			}
			else if(objEdit.data != null)
			{
				txtData.Text = objEdit.data.ToString();
			}
			setui();
			return clsAppGlobals.ShowModule(this, owner) == DialogResult.OK;
		}

		private void setui()
		{
			txtData.Enabled = rdoData.Checked;
			// Without a property picker registered by the host there is nothing to select from.
			btProp.Enabled = rdoProp.Checked && clsAppGlobals.RequestProperty != null;
		}

		private void rdo_CheckedChanged(object sender, System.EventArgs e)
		{
			setui();
		}

		private void btProp_Click(object sender, System.EventArgs e)
		{
			object v = null;
			// A copy is handed to the picker so a cancelled pick keeps the current reference.
			clsPropPerformerProp pp;
			if(objProp == null)
				pp = new clsPropPerformerProp();
			else
				pp = objProp.Clone2() as clsPropPerformerProp;
			if(clsAppGlobals.RequestProperty(this, null, ref pp, ref v))
			{
				objProp = pp;
				lblProp.Text = objProp.ToDispString();
			}
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			if(rdoProp.Checked)
			{
				if(objProp == null)
				{
					btProp.Focus();
					return;
				}
				objEdit.data = objProp;
			}
			else if(objEdit.data == null || objEdit.data is clsPropPerformerProp || objEdit.data.ToString() != txtData.Text)
			{
				// An unchanged constant keeps its own type; edited text is stored as text.
				objEdit.data = txtData.Text;
			}
			objEdit.sDataName = txtName.Text;
			objData = objEdit;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
