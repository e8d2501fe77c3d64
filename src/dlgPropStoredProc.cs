/*
 * Lists the stored procedures reachable through a StoredProc's connection in a tree, lets the user
 * test-run one, and returns the chosen one. LoadData must be called first. It fills the tree
 * through loadODBC or loadOleDb, depending on the connection's server type. Each node gets its own
 * StoredProc sharing that connection, plus a blank child. A node's procedure name and parameters
 * are filled lazily when it is expanded, tested or selected, and an empty spName marks a node not
 * yet filled. On Select, objRet holds the chosen procedure and DialogResult is OK.
 */
using System;
using System.Text;
using System.Data.OleDb;
using System.Data;
using System.Windows.Forms;
using System.Drawing;

namespace CyvoLix
{
	/// <summary>
	/// Selection of a stored procedure
	/// </summary>
	public class dlgPropStoredProc: System.Windows.Forms.Form
	{		
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton BTopen;
		private System.Windows.Forms.ToolBarButton btSep1;
		private System.Windows.Forms.ToolBarButton btOK;
		private System.Windows.Forms.ToolBarButton btCancel;
		private System.Windows.Forms.ToolBarButton btSep2;
		private System.Windows.Forms.PictureBox picSplit;
		private CyvoLix.ctlGrids dataGrid1;
		private System.Windows.Forms.TreeView treeView1;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Drag state for the splitter: x0 is the pointer's client X at mouse-down, width0 the tree
		/// width at that moment, and bSizing tells whether the mouse has been captured for this
		/// drag.
		/// </summary>
		private int x0 = 0;
		private int width0 = 0;
		private bool bSizing = false;
		/// <summary>
		/// Holds the procedure passed to LoadData until Select replaces it with the node's
		/// procedure, so after Cancel it is still the caller's own object.
		/// </summary>
		public StoredProc objRet = null;

		public dlgPropStoredProc()
		{
			InitializeComponent();		
			// Lays the controls out once at construction, since the Resize handler runs only on
			// later size changes.
			dlgPropStoredProc_Resize(null,null);
		}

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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(dlgPropStoredProc));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.BTopen = new System.Windows.Forms.ToolBarButton();
			this.btSep1 = new System.Windows.Forms.ToolBarButton();
			this.btOK = new System.Windows.Forms.ToolBarButton();
			this.btCancel = new System.Windows.Forms.ToolBarButton();
			this.btSep2 = new System.Windows.Forms.ToolBarButton();
			this.picSplit = new System.Windows.Forms.PictureBox();
			this.dataGrid1 = new CyvoLix.ctlGrids();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// toolBar1
			// 
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						 this.BTopen,
																						 this.btSep1,
																						 this.btOK,
																						 this.btCancel,
																						 this.btSep2});
			this.toolBar1.Cursor = System.Windows.Forms.Cursors.Default;
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.Location = new System.Drawing.Point(0, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(511, 42);
			this.toolBar1.TabIndex = 2;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// BTopen
			// 
			this.BTopen.ImageIndex = 6;
			this.BTopen.Text = "Test";
			this.BTopen.ToolTipText = "Show the performer";
			// 
			// btSep1
			// 
			this.btSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// btOK
			// 
			this.btOK.ImageIndex = 3;
			this.btOK.Text = "Select";
			// 
			// btCancel
			// 
			this.btCancel.ImageIndex = 4;
			this.btCancel.Text = "Cancel";
			// 
			// btSep2
			// 
			this.btSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// picSplit
			// 
			this.picSplit.BackColor = System.Drawing.SystemColors.ControlDark;
			this.picSplit.Cursor = System.Windows.Forms.Cursors.VSplit;
			this.picSplit.Location = new System.Drawing.Point(248, 45);
			this.picSplit.Name = "picSplit";
			this.picSplit.Size = new System.Drawing.Size(4, 96);
			this.picSplit.TabIndex = 7;
			this.picSplit.TabStop = false;
			this.picSplit.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picSplit_MouseUp);
			this.picSplit.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picSplit_MouseMove);
			this.picSplit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picSplit_MouseDown);
			// 
			// dataGrid1
			// 
			this.dataGrid1.AutoScroll = true;
			this.dataGrid1.AutoScrollMinSize = new System.Drawing.Size(30, 30);
			this.dataGrid1.Location = new System.Drawing.Point(272, 45);
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.Size = new System.Drawing.Size(192, 232);
			this.dataGrid1.TabIndex = 6;
			// 
			// treeView1
			// 
			this.treeView1.AllowDrop = true;
			this.treeView1.Cursor = System.Windows.Forms.Cursors.Default;
			this.treeView1.HideSelection = false;
			this.treeView1.HotTracking = true;
			this.treeView1.ImageIndex = -1;
			this.treeView1.Location = new System.Drawing.Point(0, 45);
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = -1;
			this.treeView1.Size = new System.Drawing.Size(248, 224);
			this.treeView1.TabIndex = 5;
			this.treeView1.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
			// 
			// dlgPropStoredProc
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(511, 307);
			this.Controls.Add(this.picSplit);
			this.Controls.Add(this.dataGrid1);
			this.Controls.Add(this.treeView1);
			this.Controls.Add(this.toolBar1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgPropStoredProc";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select stored-procedure";
			this.Resize += new System.EventHandler(this.dlgPropStoredProc_Resize);
			this.ResumeLayout(false);

		}
		#endregion		

		private void dlgPropStoredProc_Resize(object sender, System.EventArgs e)
		{
			this.treeView1.Left = 0;
			this.treeView1.Top = this.toolBar1.Height;
			// The tree height is changed only when the client area is taller than the toolbar, so
			// it never goes zero or negative.
			if (this.ClientSize.Height > this.toolBar1.Height)
				this.treeView1.Height = this.ClientSize.Height - this.toolBar1.Height;
			this.dataGrid1.Top = this.toolBar1.Height;
			this.dataGrid1.Left = this.treeView1.Width+this.picSplit.Width;
			this.dataGrid1.Height = this.treeView1.Height;
			// The grid width is updated only while the result stays positive; otherwise it keeps
			// its previous width.
			if (this.ClientSize.Width > this.treeView1.Width+3)
				this.dataGrid1.Width = this.ClientSize.Width - this.treeView1.Width-3;
			this.picSplit.Left = this.treeView1.Width;
			this.picSplit.Height = this.treeView1.Height;
		}

		private void picSplit_MouseDown(object sender, 
			System.Windows.Forms.MouseEventArgs e)
		{
			// e.X is relative to the splitter, so adding its Left gives the pointer position in
			// form client coordinates.
			this.x0 = e.X + this.picSplit.Left;
			this.width0 = this.treeView1.Width;
		}

		private void picSplit_MouseMove(object sender, 
			System.Windows.Forms.MouseEventArgs e)
		{
			int x;

			if (e.Button == MouseButtons.Left)
			{				
				// The new tree width is the width at press plus the pointer's travel since press.
				// Example: press at e.X 2 with Left 248 gives x0 250 and width0 248. A later
				// client X of 300 gives 300 - 250 + 248 = 298.
				x = e.X - this.x0 + this.width0  + this.picSplit.Left;
				// Keeps the tree at least 4 pixels wide and leaves at least 6 pixels of client
				// width to its right.
				if (x > 3)
					if (x < this.ClientSize.Width - 6)
					{						
						if (! this.bSizing)
						{
							this.bSizing = true;
							// Captures the mouse so moves keep arriving once the pointer leaves
							// the 4-pixel strip.
							this.picSplit.Capture = true;
						}
						this.treeView1.Width = x;
						this.dlgPropStoredProc_Resize(this,null);
					}
			}
		}

		private void picSplit_MouseUp(object sender, 
			System.Windows.Forms.MouseEventArgs e)
		{
			this.picSplit.Capture = false;
			this.bSizing = false;		
		}

		public void LoadData(StoredProc sp)
		{
			objRet = sp;
			if (objRet == null) return;
			// The connection's server type picks the catalog source: the ODBC schema reader, or a
			// SQL query over OLE DB.
			if (sp.GetConnection().ServerType == (byte)ServerTypes.ODBC)
				loadODBC(sp);
			else
				loadOleDb(sp);
			// Preselects the first node whose text equals the incoming procedure's name.
			for (int i=0;i<this.treeView1.Nodes.Count;i++)
				if (this.treeView1.Nodes[i].Text == sp.spName)
				{
					this.treeView1.SelectedNode = this.treeView1.Nodes[i];
					return;
				}
		}

		private void loadOleDb(StoredProc sp)
		{
			OleDbDataReader reader = null;
			OleDbConnection cn = new OleDbConnection(sp.ConnectionString);
			// Any failure while opening or reading ends the load quietly and keeps the nodes
			// already added. The finally block closes the reader and connection either way.
			try
			{
				OleDbCommand cm = cn.CreateCommand();
				// Reads the names of objects of type 'P' from the sysobjects catalog, sorted by
				// name.
				cm.CommandText = "select [name] from sysobjects (nolock) where [type]='P' order by [name]";
				cm.CommandType = CommandType.Text;
				cn.Open();
				reader = cm.ExecuteReader();
				while (reader.Read())
				{
					TreeNode node = new TreeNode(reader.GetString(0));
					this.treeView1.Nodes.Add(node);
					StoredProc p = new StoredProc();
					p.SetConnection(sp.GetConnection());
					node.Tag = p;
					// The blank child gives the node an expander; BeforeExpand replaces it with
					// the parameter list.
					node.Nodes.Add("");
				}
			}
			catch{}
			finally 
			{
				if (reader != null)
				{
					reader.Close();
					reader = null;
				}
				if (cn != null)
				{
					if (cn.State != ConnectionState.Closed)
						cn.Close();
					cn = null;
				}
			}
		}

		/// <summary>
		/// The procedures of an ODBC connection, through the driver's catalog.
		/// </summary>
		private void loadODBC(StoredProc sp)
		{
			ODBCSchema sch = new ODBCSchema();
			// A failed Open leaves names null, which the loop condition treats as an empty list.
			string[] names = sch.Open(sp.ConnectionString) ? sch.ProcedureNames() : null;
			sch.Close();
			for (int i=0; names != null && i<names.Length; i++)
			{
				TreeNode node = new TreeNode(names[i]);
				this.treeView1.Nodes.Add(node);
				StoredProc p = new StoredProc();
				p.SetConnection(sp.GetConnection());
				node.Tag = p;
				node.Nodes.Add("");
			}
		}	

		private void treeView1_BeforeExpand(object sender, 
			System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			TreeNode tn = e.Node;
			if (tn != null)
			{
				StoredProc p = tn.Tag as StoredProc;
				if (p!= null)
				{
					// An empty spName means the node is expanded for the first time. Later expands
					// keep the children built here.
					if (p.spName.Length == 0)
					{
						tn.Nodes.Clear();
						p.spName = tn.Text;
						p.FindParameters();
						for (int j=0;j<p.Parameters.Count;j++)
						{
							// Each child reads as "name - OleDbType, DataSize".
							TreeNode tn2 = new TreeNode(p.Parameters[j].Name + " - "+
								p.Parameters[j].OleDbType.ToString() + ", "+
								p.Parameters[j].DataSize.ToString());
							tn.Nodes.Add(tn2);
						}
					}
				}
			}
		}

		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			int i;
			// Buttons are identified by position: 0 Test, 2 Select, 3 Cancel; 1 and 4 are
			// separators.
			switch (this.toolBar1.Buttons.IndexOf(e.Button))
			{
				case 0: // Execute
				{
					if (this.treeView1.SelectedNode == null) return;
					TreeNode tn = this.treeView1.SelectedNode;
					StoredProc p = tn.Tag as StoredProc;
					if (p == null) return;
					// Resolves the node the same way BeforeExpand does, so an unexpanded node can
					// be tested directly.
					if (p.spName.Length == 0)
					{
						tn.Nodes.Clear();
						p.spName = treeView1.SelectedNode.Text;
						p.FindParameters();
						for (int j=0;j<p.Parameters.Count;j++)
						{
							TreeNode tn2 = new TreeNode(p.Parameters[j].Name + " - "+
								p.Parameters[j].OleDbType.ToString() + ", "+
								p.Parameters[j].DataSize.ToString());
							tn.Nodes.Add(tn2);
						}
					}					
					bool bexec = true;
					// Parameter values are asked for only when there are parameters. Cancelling
					// that dialog skips the run.
					if ((p.Parameters !=null) && (p.Parameters.Count > 0))
					{
						dlgQryParamValues frm = new dlgQryParamValues();
						frm.LoadData(p.Parameters);
						bexec = (clsAppGlobals.ShowModule(frm,this) == DialogResult.OK);
					}
					if (bexec)
					{
						i = p.Execute();
						// A non-zero return value is shown in a message box; the grid shows p.ds
						// in every case.
						if (i != 0)
						{
							clsAppGlobals.MsgBox(this,"Return value = "+i.ToString());
						}
						dataGrid1.SetDataSet(p.ds);
					}
					break;
				}
				case 2: // Accept
				{
					if (this.treeView1.SelectedNode == null) return;
					StoredProc p = this.treeView1.SelectedNode.Tag as StoredProc;
					if (p == null) return;
					// Select fills name and parameters but builds no child nodes, since the dialog
					// closes.
					if (p.spName.Length == 0)
					{
						p.spName = treeView1.SelectedNode.Text;
						p.FindParameters();
					}
					objRet = p;
					this.DialogResult = DialogResult.OK;
					this.Close();
					break;
				}
				case 3: // Cancel
				{
					this.DialogResult = DialogResult.Cancel;
					this.Close();			
					break;
				}
			}
		}		
	}
}
