using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits a value together with its type: the type chosen gives the descriptor (propDesc) that
	/// edits the value, as text, from a list or through the descriptor's own dialog.
	/// </summary>
	public class dlgSelTypedValue : System.Windows.Forms.Form
	{
		// The value types offered; each is a descriptor type and the value it starts from.
		private static readonly string[] typeNames = new string[] {
			"Text", "Integer", "Number", "True/False", "Date and time", "File", "Folder" };
		private static readonly Type[] descTypes = new Type[] {
			typeof(clsPropertyDesc), typeof(clsPropertyDesc), typeof(clsPropertyDesc), typeof(clsPropBoolDesc),
			typeof(clsPropertyDesc), typeof(clsPropFileDesc), typeof(clsPropFolderDesc) };
		private static readonly object[] samples = new object[] {
			"", 0, 0.0, false, DateTime.Today, "", "" };

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cmbType;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtValue;
		private System.Windows.Forms.ComboBox cmbValue;
		private System.Windows.Forms.Button btBrowse;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// The descriptor of the chosen type, holding the value being edited.
		/// </summary>
		public clsPropertyDesc propDesc = null;
		/// <summary>
		/// After OK, the edited value.
		/// </summary>
		public object objRet = null;
		private object oValue = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgSelTypedValue()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			cmbType.Items.AddRange(typeNames);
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
			this.cmbType = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.cmbValue = new System.Windows.Forms.ComboBox();
			this.btBrowse = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "Type:";
			// 
			// cmbType
			// 
			this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbType.Location = new System.Drawing.Point(64, 12);
			this.cmbType.Name = "cmbType";
			this.cmbType.Size = new System.Drawing.Size(160, 21);
			this.cmbType.TabIndex = 1;
			this.cmbType.SelectedIndexChanged += new System.EventHandler(this.cmbType_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(48, 20);
			this.label2.TabIndex = 2;
			this.label2.Text = "Value:";
			// 
			// txtValue
			// 
			this.txtValue.Location = new System.Drawing.Point(64, 44);
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(240, 20);
			this.txtValue.TabIndex = 3;
			this.txtValue.Text = "";
			// 
			// cmbValue
			// 
			this.cmbValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbValue.Location = new System.Drawing.Point(64, 44);
			this.cmbValue.Name = "cmbValue";
			this.cmbValue.Size = new System.Drawing.Size(240, 21);
			this.cmbValue.TabIndex = 4;
			this.cmbValue.Visible = false;
			// 
			// btBrowse
			// 
			this.btBrowse.Location = new System.Drawing.Point(310, 43);
			this.btBrowse.Name = "btBrowse";
			this.btBrowse.Size = new System.Drawing.Size(32, 22);
			this.btBrowse.TabIndex = 5;
			this.btBrowse.Text = "...";
			this.btBrowse.Visible = false;
			this.btBrowse.Click += new System.EventHandler(this.btBrowse_Click);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(186, 84);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 6;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(268, 84);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 7;
			this.btCancel.Text = "Cancel";
			// 
			// dlgSelTypedValue
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(356, 120);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btBrowse);
			this.Controls.Add(this.cmbValue);
			this.Controls.Add(this.txtValue);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cmbType);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgSelTypedValue";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Value";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The value to edit; call before SetPType.
		/// </summary>
		public void LoadData(object v)
		{
			oValue = v;
		}

		/// <summary>
		/// Chooses the type from the descriptor type name stored with the value. Several types
		/// share a descriptor, so the value's own type decides among them; with no match the
		/// value's type alone decides, and Text is the default.
		/// </summary>
		public void SetPType(string typeName)
		{
			Type tp = null;
			if(typeName != null && typeName.Length > 0)
				tp = Type.GetType(typeName, false);
			int n = -1;
			for(int i = 0; i < descTypes.Length; i++)
			{
				bool bSameValue = oValue != null && oValue.GetType().Equals(samples[i].GetType());
				if(descTypes[i].Equals(tp) && (n < 0 || bSameValue))
					n = i;
				else if(tp == null && n < 0 && bSameValue)
					n = i;
			}
			if(n < 0)
				n = 0;
			cmbType.SelectedIndex = n;
		}

		private void cmbType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int i = cmbType.SelectedIndex;
			if(i < 0)
				return;
			object v = oValue;
			if(propDesc != null)
			{
				commitEdit();
				v = propDesc.objProperty.getCoreValue();
			}
			propDesc = (clsPropertyDesc)Activator.CreateInstance(descTypes[i], new object[] { 0, false, samples[i] });
			// The value is converted to the new type where it can be; otherwise the type's
			// starting value stays.
			if(v != null)
				propDesc.objProperty.setProperty(v);
			showEditor();
		}

		private void showEditor()
		{
			stPropertySelection[] sel = propDesc.GetSelectionList();
			cmbValue.Visible = sel != null;
			txtValue.Visible = sel == null;
			if(sel != null)
			{
				cmbValue.Items.Clear();
				for(int k = 0; k < sel.Length; k++)
					cmbValue.Items.Add(sel[k]);
				cmbValue.SelectedIndex = propDesc.SelectIndex();
			}
			else
			{
				txtValue.Text = propDesc.objProperty.ToString();
				txtValue.ReadOnly = !propDesc.allowInPlaceEditing();
			}
			btBrowse.Visible = propDesc.useSelectionDialog();
		}

		private void commitEdit()
		{
			if(txtValue.Visible && !txtValue.ReadOnly)
			{
				propDesc.objProperty.FromString(txtValue.Text);
			}
			else if(cmbValue.Visible && cmbValue.SelectedIndex >= 0)
			{
				propDesc.objProperty.setProperty(((stPropertySelection)cmbValue.SelectedItem).Value);
			}
		}

		private void btBrowse_Click(object sender, System.EventArgs e)
		{
			commitEdit();
			object v = propDesc.objProperty.getValue();
			if(propDesc.showSelectionDialog(this, ref v))
				showEditor();
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			commitEdit();
			objRet = propDesc.objProperty.getCoreValue();
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
