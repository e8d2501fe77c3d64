using System;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Picks a database connection of the project, or makes a new one: its name, server type
	/// (OLE DB or ODBC), name delimiter, connection string, account and password. The project
	/// keeps the connection; the caller gets a copy, which finds the settings again by its ID.
	/// </summary>
	public class dlgSelConnection : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox lstConnections;
		private System.Windows.Forms.Button btNew;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.ComboBox cmbType;
		private System.Windows.Forms.Label lblDelim;
		private System.Windows.Forms.ComboBox cmbDelim;
		private System.Windows.Forms.Label lblConnect;
		private System.Windows.Forms.TextBox txtConnect;
		private System.Windows.Forms.Label lblAccount;
		private System.Windows.Forms.TextBox txtAccount;
		private System.Windows.Forms.Label lblPass;
		private System.Windows.Forms.TextBox txtPass;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// The connection chosen; set when OK is pressed.
		/// </summary>
		public EPConnectionString objRet = null;
		private LibItemData lib = null;
		private static readonly byte[] serverTypes = new byte[] { 0, 2 };
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgSelConnection()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			cmbType.Items.Add("OLE DB");
			cmbType.Items.Add("ODBC");
			cmbDelim.Items.AddRange(Enum.GetNames(typeof(EnumQulifierDelimiter)));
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
			this.lstConnections = new System.Windows.Forms.ListBox();
			this.btNew = new System.Windows.Forms.Button();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblType = new System.Windows.Forms.Label();
			this.cmbType = new System.Windows.Forms.ComboBox();
			this.lblDelim = new System.Windows.Forms.Label();
			this.cmbDelim = new System.Windows.Forms.ComboBox();
			this.lblConnect = new System.Windows.Forms.Label();
			this.txtConnect = new System.Windows.Forms.TextBox();
			this.lblAccount = new System.Windows.Forms.Label();
			this.txtAccount = new System.Windows.Forms.TextBox();
			this.lblPass = new System.Windows.Forms.Label();
			this.txtPass = new System.Windows.Forms.TextBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstConnections
			// 
			this.lstConnections.Location = new System.Drawing.Point(12, 12);
			this.lstConnections.Name = "lstConnections";
			this.lstConnections.Size = new System.Drawing.Size(150, 212);
			this.lstConnections.TabIndex = 0;
			this.lstConnections.SelectedIndexChanged += new System.EventHandler(this.lstConnections_SelectedIndexChanged);
			// 
			// btNew
			// 
			this.btNew.Location = new System.Drawing.Point(12, 230);
			this.btNew.Name = "btNew";
			this.btNew.TabIndex = 1;
			this.btNew.Text = "New";
			this.btNew.Click += new System.EventHandler(this.btNew_Click);
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(174, 14);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(100, 16);
			this.lblName.TabIndex = 2;
			this.lblName.Text = "Name:";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(278, 12);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(200, 20);
			this.txtName.TabIndex = 3;
			this.txtName.Text = "";
			// 
			// lblType
			// 
			this.lblType.Location = new System.Drawing.Point(174, 42);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(100, 16);
			this.lblType.TabIndex = 4;
			this.lblType.Text = "Server type:";
			// 
			// cmbType
			// 
			this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbType.Location = new System.Drawing.Point(278, 40);
			this.cmbType.Name = "cmbType";
			this.cmbType.Size = new System.Drawing.Size(200, 21);
			this.cmbType.TabIndex = 5;
			// 
			// lblDelim
			// 
			this.lblDelim.Location = new System.Drawing.Point(174, 70);
			this.lblDelim.Name = "lblDelim";
			this.lblDelim.Size = new System.Drawing.Size(100, 16);
			this.lblDelim.TabIndex = 6;
			this.lblDelim.Text = "Name delimiter:";
			// 
			// cmbDelim
			// 
			this.cmbDelim.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDelim.Location = new System.Drawing.Point(278, 68);
			this.cmbDelim.Name = "cmbDelim";
			this.cmbDelim.Size = new System.Drawing.Size(200, 21);
			this.cmbDelim.TabIndex = 7;
			// 
			// lblConnect
			// 
			this.lblConnect.Location = new System.Drawing.Point(174, 98);
			this.lblConnect.Name = "lblConnect";
			this.lblConnect.Size = new System.Drawing.Size(300, 16);
			this.lblConnect.TabIndex = 8;
			this.lblConnect.Text = "Connection string:";
			// 
			// txtConnect
			// 
			this.txtConnect.Location = new System.Drawing.Point(174, 116);
			this.txtConnect.Multiline = true;
			this.txtConnect.Name = "txtConnect";
			this.txtConnect.Size = new System.Drawing.Size(304, 52);
			this.txtConnect.TabIndex = 9;
			this.txtConnect.Text = "";
			// 
			// lblAccount
			// 
			this.lblAccount.Location = new System.Drawing.Point(174, 178);
			this.lblAccount.Name = "lblAccount";
			this.lblAccount.Size = new System.Drawing.Size(100, 16);
			this.lblAccount.TabIndex = 10;
			this.lblAccount.Text = "Account:";
			// 
			// txtAccount
			// 
			this.txtAccount.Location = new System.Drawing.Point(278, 176);
			this.txtAccount.Name = "txtAccount";
			this.txtAccount.Size = new System.Drawing.Size(200, 20);
			this.txtAccount.TabIndex = 11;
			this.txtAccount.Text = "";
			// 
			// lblPass
			// 
			this.lblPass.Location = new System.Drawing.Point(174, 206);
			this.lblPass.Name = "lblPass";
			this.lblPass.Size = new System.Drawing.Size(100, 16);
			this.lblPass.TabIndex = 12;
			this.lblPass.Text = "Password:";
			// 
			// txtPass
			// 
			this.txtPass.Location = new System.Drawing.Point(278, 204);
			this.txtPass.Name = "txtPass";
			this.txtPass.PasswordChar = '*';
			this.txtPass.Size = new System.Drawing.Size(200, 20);
			this.txtPass.TabIndex = 13;
			this.txtPass.Text = "";
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(322, 238);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 14;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(403, 238);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 15;
			this.btCancel.Text = "Cancel";
			// 
			// dlgSelConnection
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(490, 272);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.txtPass);
			this.Controls.Add(this.lblPass);
			this.Controls.Add(this.txtAccount);
			this.Controls.Add(this.lblAccount);
			this.Controls.Add(this.txtConnect);
			this.Controls.Add(this.lblConnect);
			this.Controls.Add(this.cmbDelim);
			this.Controls.Add(this.lblDelim);
			this.Controls.Add(this.cmbType);
			this.Controls.Add(this.lblType);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.btNew);
			this.Controls.Add(this.lstConnections);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgSelConnection";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Database Connection";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Lists the project's connections and selects cur's; with none selected the fields
		/// describe a new connection (ODBC by default).
		/// </summary>
		public void LoadData(LibItemData objLib, EPConnectionString cur)
		{
			lib = objLib;
			if (lib.DBConnects != null)
			{
				for (int i = 0; i < lib.DBConnects.Length; i++)
				{
					lstConnections.Items.Add(lib.DBConnects[i].Name);
					if (cur != null && cur.ConnectionID == lib.DBConnects[i].ConnectionID)
						lstConnections.SelectedIndex = i;
				}
			}
			if (lstConnections.SelectedIndex < 0)
				btNew_Click(null, null);
		}

		private void lstConnections_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int i = lstConnections.SelectedIndex;
			if (i < 0)
				return;
			EPConnectionString cn = lib.DBConnects[i];
			txtName.Text = cn.Name;
			cmbType.SelectedIndex = cn.ServerType == 2 ? 1 : 0;
			cmbDelim.SelectedIndex = (int)cn.Delimeter;
			txtConnect.Text = cn.GetString();
			txtAccount.Text = cn.UserAccount;
			txtPass.Text = cn.GetUserPass();
		}

		private void btNew_Click(object sender, System.EventArgs e)
		{
			lstConnections.SelectedIndex = -1;
			txtName.Text = "";
			cmbType.SelectedIndex = 1;
			cmbDelim.SelectedIndex = (int)EnumQulifierDelimiter.Microsoft;
			txtConnect.Text = "";
			txtAccount.Text = "";
			txtPass.Text = "";
			txtName.Focus();
		}

		/// <summary>
		/// Writes the fields into cn.
		/// </summary>
		private void SetFields(EPConnectionString cn)
		{
			cn.Name = txtName.Text.Trim();
			cn.ServerType = serverTypes[cmbType.SelectedIndex];
			cn.Delimeter = (EnumQulifierDelimiter)cmbDelim.SelectedIndex;
			cn.SetString(clsAppGlobals.nLangCode, txtConnect.Text.Trim());
			cn.UserAccount = txtAccount.Text.Trim();
			cn.SetUserPass(clsAppGlobals.nLangCode, txtPass.Text);
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			int i = lstConnections.SelectedIndex;
			EPConnectionString cn = i < 0 ? new EPConnectionString() : (EPConnectionString)lib.DBConnects[i].Clone();
			SetFields(cn);
			string sMsg = null;
			if (cn.Name.Length == 0)
				sMsg = clsAppGlobals.objUIText.GetText(ep.objMsg, 87);
			else if (lib.ConnectionNameDuplicate(cn))
				sMsg = clsAppGlobals.objUIText.GetText(ep.objMenus, 13);
			if (sMsg != null)
			{
				clsAppGlobals.MsgBox(this, sMsg, Text);
				txtName.Focus();
				return;
			}
			if (i < 0)
			{
				lib.AddNewDBConnection(cn);
			}
			else
			{
				SetFields(lib.DBConnects[i]);
			}
			objRet = (EPConnectionString)lib.GetDBConnection(cn.ConnectionID).Clone();
			objRet.UserAccount = cn.UserAccount;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
