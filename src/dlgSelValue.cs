using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Picks a constant value for a property, using the editor the property's descriptor offers:
	/// a list of choices, typed text, or its own dialog ("...").
	/// </summary>
	public class dlgSelValue : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblValue;
		private System.Windows.Forms.TextBox txtValue;
		private System.Windows.Forms.ComboBox cmbValue;
		private System.Windows.Forms.Button btDialog;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Stays null unless OK is pressed. Then it is a constant (IsObject) holding the value in
		/// AdditionalID.
		/// </summary>
		public PropertyValue objRet = null;
		/// <summary>
		/// The descriptor that edits the value; LoadData gets a copy the dialog may change.
		/// </summary>
		private clsPropertyDesc objDesc = null;
		private object objValue = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgSelValue()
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
			this.lblValue = new System.Windows.Forms.Label();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.cmbValue = new System.Windows.Forms.ComboBox();
			this.btDialog = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblValue
			// 
			this.lblValue.Location = new System.Drawing.Point(12, 18);
			this.lblValue.Name = "lblValue";
			this.lblValue.Size = new System.Drawing.Size(44, 16);
			this.lblValue.TabIndex = 0;
			this.lblValue.Text = "Value:";
			// 
			// txtValue
			// 
			this.txtValue.Location = new System.Drawing.Point(60, 16);
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(220, 20);
			this.txtValue.TabIndex = 1;
			this.txtValue.Text = "";
			// 
			// cmbValue
			// 
			this.cmbValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbValue.Location = new System.Drawing.Point(60, 16);
			this.cmbValue.MaxDropDownItems = 16;
			this.cmbValue.Name = "cmbValue";
			this.cmbValue.Size = new System.Drawing.Size(220, 21);
			this.cmbValue.TabIndex = 2;
			this.cmbValue.Visible = false;
			// 
			// btDialog
			// 
			this.btDialog.Location = new System.Drawing.Point(286, 15);
			this.btDialog.Name = "btDialog";
			this.btDialog.Size = new System.Drawing.Size(28, 22);
			this.btDialog.TabIndex = 3;
			this.btDialog.Text = "...";
			this.btDialog.Click += new System.EventHandler(this.btDialog_Click);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(158, 52);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 4;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(240, 52);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 5;
			this.btCancel.Text = "Cancel";
			// 
			// dlgSelValue
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(328, 88);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btDialog);
			this.Controls.Add(this.cmbValue);
			this.Controls.Add(this.txtValue);
			this.Controls.Add(this.lblValue);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgSelValue";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Value";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// pd is changed by the edit, so the caller passes a copy. A constant v is shown as the
		/// starting value; anything else starts from pd's own value.
		/// </summary>
		public void LoadData(clsPropertyDesc pd, PropertyValue v)
		{
			objDesc = pd;
			if (v != null && v.IsObject && v.AdditionalID != null)
			{
				pd.objProperty.setProperty(v.AdditionalID);
			}
			objValue = pd.objProperty.getCoreValue();
			stPropertySelection[] sels = pd.GetSelectionList();
			if (sels != null)
			{
				txtValue.Visible = false;
				cmbValue.Visible = true;
				for (int i = 0; i < sels.Length; i++)
				{
					cmbValue.Items.Add(sels[i]);
					if (sels[i].Value != null && sels[i].Value.Equals(objValue))
					{
						cmbValue.SelectedIndex = i;
					}
				}
			}
			else
			{
				txtValue.Text = pd.ToDispString();
				txtValue.ReadOnly = !pd.allowInPlaceEditing();
			}
			btDialog.Enabled = pd.useSelectionDialog();
		}

		/// <summary>
		/// The descriptor's dialog stores the chosen value in its property. Its answer is not
		/// used, as some descriptors store the value and still answer false.
		/// </summary>
		private void btDialog_Click(object sender, System.EventArgs e)
		{
			object a = objDesc.objProperty.getValue();
			objDesc.showSelectionDialog(this, ref a);
			objValue = objDesc.objProperty.getCoreValue();
			txtValue.Text = objDesc.ToDispString();
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			if (cmbValue.Visible)
			{
				if (cmbValue.SelectedItem == null)
				{
					return;
				}
				objValue = ((stPropertySelection)cmbValue.SelectedItem).Value;
			}
			else if (!txtValue.ReadOnly && txtValue.Text != objDesc.ToDispString())
			{
				objDesc.objProperty.FromString(txtValue.Text);
				objValue = objDesc.objProperty.getCoreValue();
			}
			objRet = new PropertyValue();
			objRet.IsObject = true;
			objRet.AdditionalID = objValue;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
