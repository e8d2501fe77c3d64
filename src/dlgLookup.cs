/*
 * A dialog that lets the user pick one row from a query result. LoadData creates a new DataSet,
 * fills its "Lookup" table through the provider-specific adapter that matches the query's server
 * type, and binds the grid to it. btOK_Click reads the grid's current row through the same
 * binding, stores it in rwRet, and closes with OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.Odbc;

namespace CyvoLix
{
	/// <summary>
	/// Summary description for dlgLookup.
	/// </summary>
	public class dlgLookup : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Replaced by each LoadData call; btOK_Click relies on this same instance and the "Lookup"
		/// table name.
		/// </summary>
		public DataSet ds=null;
		public DataRow rwRet=null;

		public dlgLookup()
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
				if(components != null)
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
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGrid1
			// 
			this.dataGrid1.DataMember = "";
			this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid1.Location = new System.Drawing.Point(13, 9);
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.Size = new System.Drawing.Size(269, 212);
			this.dataGrid1.TabIndex = 0;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(92, 231);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 1;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(177, 231);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 2;
			this.btCancel.Text = "Cancel";
			// 
			// dlgLookup
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.dataGrid1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgLookup";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Make selection";
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public void LoadData(EPQuery qry)
		{
			try
			{
				bool done = false;
				this.ds=new DataSet("LookupDS");
				// A server type outside these three cases leaves done false, so the grid is not
				// bound and stays empty.
				switch(qry.ServerType)
				{
					case((byte)ep.EPServerType.MSAccess):
					{
						// MakeOleDbCommand is used for every provider; its result is cast to that
						// provider's command type.
						OleDbCommand cmd=(OleDbCommand)qry.MakeOleDbCommand(clsAppGlobals.nLangCode,null);
						OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
						adp.Fill(ds,"Lookup");
						done=true;
						break;
					}
					case((byte)ep.EPServerType.SQLServer):
					{
						SqlCommand cmd=(SqlCommand)qry.MakeOleDbCommand(clsAppGlobals.nLangCode,null);
						SqlDataAdapter adp = new SqlDataAdapter(cmd);
						adp.Fill(ds,"Lookup");
						done=true;
						break;
					}
					case((byte)ep.EPServerType.ODBC):
					{
						OdbcCommand cmd=(OdbcCommand)qry.MakeOleDbCommand(clsAppGlobals.nLangCode,null);
						OdbcDataAdapter adp = new OdbcDataAdapter(cmd);
						adp.Fill(ds,"Lookup");
						done=true;
						break;
					}
				}
				if(done)
				{
					this.dataGrid1.SetDataBinding(this.ds,"Lookup");
				}
			}
			catch(Exception ex)
			{
				// Failures are reported and the dialog stays usable with whatever was loaded,
				// possibly nothing.
				clsAppGlobals.NotifyException(this,ex);
			}
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			// With no current row the click does nothing and the dialog stays open.
			if(this.dataGrid1.CurrentRowIndex>=0)
			{
				// Reads through the binding manager for the same ds and "Lookup" pair bound in
				// LoadData, and Row returns the underlying DataRow of the current view row.
				BindingManagerBase bmb = this.dataGrid1.BindingContext[this.ds,"Lookup"];
				DataRowView rw=(DataRowView)bmb.Current;
				this.rwRet=rw.Row;
				this.DialogResult=DialogResult.OK;
				this.Close();
			}
		}
	}
}
