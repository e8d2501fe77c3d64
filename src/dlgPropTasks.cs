using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits a task list: each entry is a key and the task it names. Tasks are picked with the
	/// designer's action picker (clsAppGlobals.RequestActions), offering tasks only.
	/// </summary>
	public class dlgPropTasks : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox lstTasks;
		private System.Windows.Forms.Label lblKey;
		private System.Windows.Forms.TextBox txtKey;
		private System.Windows.Forms.Button btAdd;
		private System.Windows.Forms.Button btDelete;
		private System.Windows.Forms.Button btTask;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Stays null unless OK is pressed. Then it is a new property holding the edited list.
		/// </summary>
		public clsPropTasks objRet = null;
		private IPerformer objOwner = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgPropTasks()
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
			this.lstTasks = new System.Windows.Forms.ListBox();
			this.lblKey = new System.Windows.Forms.Label();
			this.txtKey = new System.Windows.Forms.TextBox();
			this.btAdd = new System.Windows.Forms.Button();
			this.btDelete = new System.Windows.Forms.Button();
			this.btTask = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstTasks
			// 
			this.lstTasks.Location = new System.Drawing.Point(12, 12);
			this.lstTasks.Name = "lstTasks";
			this.lstTasks.Size = new System.Drawing.Size(240, 199);
			this.lstTasks.TabIndex = 0;
			this.lstTasks.SelectedIndexChanged += new System.EventHandler(this.lstTasks_SelectedIndexChanged);
			// 
			// lblKey
			// 
			this.lblKey.Location = new System.Drawing.Point(12, 222);
			this.lblKey.Name = "lblKey";
			this.lblKey.Size = new System.Drawing.Size(32, 16);
			this.lblKey.TabIndex = 1;
			this.lblKey.Text = "Key:";
			// 
			// txtKey
			// 
			this.txtKey.Location = new System.Drawing.Point(48, 220);
			this.txtKey.Name = "txtKey";
			this.txtKey.Size = new System.Drawing.Size(204, 20);
			this.txtKey.TabIndex = 2;
			this.txtKey.Text = "";
			this.txtKey.Leave += new System.EventHandler(this.txtKey_Leave);
			// 
			// btAdd
			// 
			this.btAdd.Location = new System.Drawing.Point(262, 12);
			this.btAdd.Name = "btAdd";
			this.btAdd.TabIndex = 3;
			this.btAdd.Text = "Add";
			this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
			// 
			// btDelete
			// 
			this.btDelete.Location = new System.Drawing.Point(262, 40);
			this.btDelete.Name = "btDelete";
			this.btDelete.TabIndex = 4;
			this.btDelete.Text = "Delete";
			this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
			// 
			// btTask
			// 
			this.btTask.Location = new System.Drawing.Point(262, 68);
			this.btTask.Name = "btTask";
			this.btTask.TabIndex = 5;
			this.btTask.Text = "Task...";
			this.btTask.Click += new System.EventHandler(this.btTask_Click);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(262, 156);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 6;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(262, 186);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 7;
			this.btCancel.Text = "Cancel";
			// 
			// dlgPropTasks
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(348, 254);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btTask);
			this.Controls.Add(this.btDelete);
			this.Controls.Add(this.btAdd);
			this.Controls.Add(this.txtKey);
			this.Controls.Add(this.lblKey);
			this.Controls.Add(this.lstTasks);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgPropTasks";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Task List";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The entries are copied, so cancelling leaves t unchanged. A null t starts empty.
		/// </summary>
		public void LoadData(clsPropTasks t)
		{
			if (t == null)
			{
				return;
			}
			objOwner = t.owner;
			for (int i = 0; i < t.Count; i++)
			{
				lstTasks.Items.Add(((ICloneable)t[i]).Clone());
			}
		}

		private bool KeyInUse(string key, int nExcept)
		{
			for (int i = 0; i < lstTasks.Items.Count; i++)
			{
				if (i != nExcept && ((clsDynaTask)lstTasks.Items[i]).TaskKey == key)
				{
					return true;
				}
			}
			return false;
		}

		private void lstTasks_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			clsDynaTask t = lstTasks.SelectedItem as clsDynaTask;
			txtKey.Text = t == null ? "" : t.TaskKey;
		}

		/// <summary>
		/// Renames the selected entry when the key box is left. Keys must be unique and not empty,
		/// since entries are looked up by key.
		/// </summary>
		private void txtKey_Leave(object sender, System.EventArgs e)
		{
			int i = lstTasks.SelectedIndex;
			if (i < 0)
			{
				return;
			}
			clsDynaTask t = (clsDynaTask)lstTasks.Items[i];
			string s = txtKey.Text.Trim();
			if (s.Length == 0 || KeyInUse(s, i))
			{
				txtKey.Text = t.TaskKey;
				return;
			}
			if (s != t.TaskKey)
			{
				t.TaskKey = s;
				lstTasks.Items[i] = t;
			}
		}

		private void btAdd_Click(object sender, System.EventArgs e)
		{
			// The first free key of Task1, Task2, ...
			int n = 1;
			while (KeyInUse("Task" + n.ToString(), -1))
			{
				n++;
			}
			clsDynaTask t = new clsDynaTask();
			t.TaskKey = "Task" + n.ToString();
			lstTasks.SelectedIndex = lstTasks.Items.Add(t);
		}

		private void btDelete_Click(object sender, System.EventArgs e)
		{
			int i = lstTasks.SelectedIndex;
			if (i >= 0)
			{
				lstTasks.Items.RemoveAt(i);
			}
		}

		private void btTask_Click(object sender, System.EventArgs e)
		{
			int i = lstTasks.SelectedIndex;
			if (i < 0 || clsAppGlobals.RequestActions == null)
			{
				return;
			}
			clsDynaTask t = (clsDynaTask)lstTasks.Items[i];
			clsPropActionsDesc desc = new clsPropActionsDesc();
			clsPropActions pa = (clsPropActions)desc.objProperty;
			pa.usage = enumTaskSelect.TASK;
			pa.objOwner = objOwner;
			object ret = null;
			if (clsAppGlobals.RequestActions(this, desc, ref ret))
			{
				clsPerformerActions act = ret as clsPerformerActions;
				if (act == null)
				{
					act = clsPropActions.ToPerformerActions(desc.objProperty.getValue());
				}
				if (act.bIsTask && act.ActionID > 0)
				{
					t.TaskID = act.ActionID;
					lstTasks.Items[i] = t;
				}
			}
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			txtKey_Leave(sender, e);
			objRet = new clsPropTasks();
			objRet.Allocate(lstTasks.Items.Count);
			for (int i = 0; i < lstTasks.Items.Count; i++)
			{
				objRet.AssignItem(i, (clsDynaTask)lstTasks.Items[i]);
			}
			// The caller replaces its property with this one, so it keeps the old one's owner.
			objRet.owner = objOwner;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
