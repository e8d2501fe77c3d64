using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Picks a task of a task list, or one action (of the then- or else-list) of such a task.
	/// </summary>
	public class dlgPropTaskIndex : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// After OK when picking a task: the chosen task entry.
		/// </summary>
		public clsDynaTask selectedItem = null;
		/// <summary>
		/// After OK when picking an action: a clsActionIndex naming the task, the action index and
		/// its list.
		/// </summary>
		public object selectedAction = null;
		private bool bPickAction = false;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgPropTaskIndex()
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
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// treeView1
			// 
			this.treeView1.HideSelection = false;
			this.treeView1.Location = new System.Drawing.Point(12, 12);
			this.treeView1.Name = "treeView1";
			this.treeView1.Size = new System.Drawing.Size(260, 260);
			this.treeView1.TabIndex = 0;
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			this.treeView1.DoubleClick += new System.EventHandler(this.btOK_Click);
			// 
			// btOK
			// 
			this.btOK.Enabled = false;
			this.btOK.Location = new System.Drawing.Point(284, 12);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 1;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(284, 44);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 2;
			this.btCancel.Text = "Cancel";
			// 
			// dlgPropTaskIndex
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(372, 284);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.treeView1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgPropTaskIndex";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select task";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Lists the tasks of t for picking a task.
		/// </summary>
		public void LoadData(clsPropTasks t)
		{
			LoadData(t, false);
		}

		/// <summary>
		/// Lists the tasks of t; with pickAction each task shows its actions, and one of those is
		/// to be picked instead of a task.
		/// </summary>
		public void LoadData(clsPropTasks t, bool pickAction)
		{
			bPickAction = pickAction;
			if(pickAction)
				this.Text = "Select action";
			treeView1.Nodes.Clear();
			if(t == null)
				return;
			for(int i = 0; i < t.Count; i++)
			{
				clsDynaTask dt = t[i];
				TreeNode nd = new TreeNode(dt.ToString());
				nd.Tag = dt;
				treeView1.Nodes.Add(nd);
				clsTask task = dt.Task;
				if(pickAction && task != null)
				{
					addActions(nd, dt, task, false);
					addActions(nd, dt, task, true);
					nd.Expand();
				}
			}
		}

		private void addActions(TreeNode nd, clsDynaTask dt, clsTask task, bool isElse)
		{
			for(int j = 0; j < task.Count(isElse); j++)
			{
				clsAction act = task[j, isElse];
				string s = (isElse ? "Else " : "Then ") + (j + 1).ToString();
				if(act != null)
					s += ": " + act.sName;
				TreeNode an = new TreeNode(s);
				clsActionIndex x = new clsActionIndex();
				x.sTaskName = dt.TaskKey;
				x.ActionIndex = j;
				x.IsElse = isElse;
				an.Tag = x;
				nd.Nodes.Add(an);
			}
		}

		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if(bPickAction)
				btOK.Enabled = e.Node.Tag is clsActionIndex;
			else
				btOK.Enabled = e.Node.Tag is clsDynaTask;
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			if(!btOK.Enabled || treeView1.SelectedNode == null)
				return;
			if(bPickAction)
				selectedAction = treeView1.SelectedNode.Tag;
			else
				selectedItem = treeView1.SelectedNode.Tag as clsDynaTask;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
