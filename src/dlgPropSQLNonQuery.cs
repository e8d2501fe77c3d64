using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits the SQL text of a statement that returns no rows (INSERT, UPDATE, DELETE, ...) on the
	/// connection already chosen and opened by the caller.
	/// </summary>
	public class dlgPropSQLNonQuery : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblConnection;
		private System.Windows.Forms.TextBox txtSQL;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Stays null unless OK is pressed and the text parses. Then it is a new statement on the
		/// loaded connection.
		/// </summary>
		public SQLNoneQuery objRet = null;
		private SQLNoneQuery objData = null;
		private System.ComponentModel.Container components = null;

		public dlgPropSQLNonQuery()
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
			this.lblConnection = new System.Windows.Forms.Label();
			this.txtSQL = new System.Windows.Forms.TextBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblConnection
			// 
			this.lblConnection.Location = new System.Drawing.Point(12, 10);
			this.lblConnection.Name = "lblConnection";
			this.lblConnection.Size = new System.Drawing.Size(440, 18);
			this.lblConnection.TabIndex = 0;
			this.lblConnection.Text = "Connection:";
			// 
			// txtSQL
			// 
			this.txtSQL.AcceptsReturn = true;
			this.txtSQL.Location = new System.Drawing.Point(12, 32);
			this.txtSQL.Multiline = true;
			this.txtSQL.Name = "txtSQL";
			this.txtSQL.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtSQL.Size = new System.Drawing.Size(440, 200);
			this.txtSQL.TabIndex = 1;
			this.txtSQL.Text = "";
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(296, 244);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 2;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(377, 244);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 3;
			this.btCancel.Text = "Cancel";
			// 
			// dlgPropSQLNonQuery
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(464, 278);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.txtSQL);
			this.Controls.Add(this.lblConnection);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgPropSQLNonQuery";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "SQL Statement";
			this.ResumeLayout(false);

		}
		#endregion

		public void LoadData(SQLNoneQuery sp)
		{
			objData = sp;
			lblConnection.Text = "Connection: " + sp.dbConnect.ToString();
			txtSQL.Text = sp.SQL;
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			string sErr;
			SQLNoneQuery sp = new SQLNoneQuery();
			sp.dbConnect = objData.dbConnect;
			if (!sp.parseSQLNoneQuery(txtSQL.Text.Trim(), out sErr))
			{
				clsAppGlobals.MsgBox(this, sErr);
				return;
			}
			objRet = sp;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
