using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Picks a folder from a folder tree, either of the whole machine or of one root folder.
	/// </summary>
	public class dlgPropFolder : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.TextBox txtFolder;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgPropFolder()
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
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.txtFolder = new System.Windows.Forms.TextBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// treeView1
			// 
			this.treeView1.HideSelection = false;
			this.treeView1.Location = new System.Drawing.Point(12, 12);
			this.treeView1.Name = "treeView1";
			this.treeView1.Size = new System.Drawing.Size(300, 280);
			this.treeView1.TabIndex = 0;
			this.treeView1.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			// 
			// txtFolder
			// 
			this.txtFolder.Location = new System.Drawing.Point(12, 300);
			this.txtFolder.Name = "txtFolder";
			this.txtFolder.ReadOnly = true;
			this.txtFolder.Size = new System.Drawing.Size(300, 20);
			this.txtFolder.TabIndex = 1;
			this.txtFolder.Text = "";
			// 
			// btOK
			// 
			this.btOK.Enabled = false;
			this.btOK.Location = new System.Drawing.Point(324, 12);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 2;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(324, 44);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 3;
			this.btCancel.Text = "Cancel";
			// 
			// dlgPropFolder
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(412, 332);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.txtFolder);
			this.Controls.Add(this.treeView1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgPropFolder";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select folder";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the tree (only prop.sRoot and below when prop.bRestrictToRoot) with the folder in
		/// prop selected. On OK the chosen full path is set into prop and true is returned.
		/// </summary>
		public bool Start(Form owner, clsPropFolderDesc prop)
		{
			if(prop.bRestrictToRoot && prop.sRoot.Length > 0)
			{
				addFolder(treeView1.Nodes, Path.GetFullPath(prop.sRoot), prop.sRoot);
			}
			else
			{
				string[] drives = Environment.GetLogicalDrives();
				for(int i = 0; i < drives.Length; i++)
					addFolder(treeView1.Nodes, drives[i], drives[i]);
			}
			string sFolder = clsProperty.ToString(prop.objProperty.getCoreValue());
			if(sFolder.Length > 0 && Directory.Exists(sFolder))
				selectFolder(treeView1.Nodes, Path.GetFullPath(sFolder));
			if(clsAppGlobals.ShowModule(this, owner) == DialogResult.OK)
			{
				prop.objProperty.setProperty(txtFolder.Text);
				return true;
			}
			return false;
		}

		/// <summary>
		/// A node keeps its full path in Tag; a placeholder child (no Tag) shows the expander
		/// until the subfolders are read on first expand.
		/// </summary>
		private TreeNode addFolder(TreeNodeCollection nodes, string sPath, string sText)
		{
			TreeNode nd = new TreeNode(sText);
			nd.Tag = sPath;
			nd.Nodes.Add(new TreeNode("."));
			nodes.Add(nd);
			return nd;
		}

		private void loadSubFolders(TreeNode nd)
		{
			if(nd.Nodes.Count == 1 && nd.Nodes[0].Tag == null)
			{
				nd.Nodes.Clear();
				string[] subs;
				try
				{
					subs = Directory.GetDirectories((string)nd.Tag);
				}
				catch(Exception)
				{
					// An unreadable folder simply shows no subfolders.
					return;
				}
				Array.Sort(subs, StringComparer.OrdinalIgnoreCase);
				for(int i = 0; i < subs.Length; i++)
					addFolder(nd.Nodes, subs[i], Path.GetFileName(subs[i]));
			}
		}

		/// <summary>
		/// Opens the tree down to sFolder and selects the deepest node on its path.
		/// </summary>
		private void selectFolder(TreeNodeCollection nodes, string sFolder)
		{
			string sFull = withSeparator(sFolder);
			for(int i = 0; i < nodes.Count; i++)
			{
				string sNode = withSeparator((string)nodes[i].Tag);
				if(sFull.StartsWith(sNode, StringComparison.OrdinalIgnoreCase))
				{
					treeView1.SelectedNode = nodes[i];
					if(sFull.Length > sNode.Length)
					{
						loadSubFolders(nodes[i]);
						nodes[i].Expand();
						selectFolder(nodes[i].Nodes, sFolder);
					}
					return;
				}
			}
		}

		private static string withSeparator(string s)
		{
			if(s.Length > 0 && s[s.Length - 1] != Path.DirectorySeparatorChar)
				return s + Path.DirectorySeparatorChar;
			return s;
		}

		private void treeView1_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			loadSubFolders(e.Node);
		}

		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			txtFolder.Text = (string)e.Node.Tag;
			btOK.Enabled = true;
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
