using System;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits a task of the project: its name, the actions and tasks of its then-list and
	/// else-list, and its enable condition. The lists change at once through the project's own
	/// methods, so its task records stay right (a new task is created by the first change); the
	/// name and the condition are taken on OK.
	/// </summary>
	public class dlgTask : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblThen;
		private System.Windows.Forms.ListBox lstThen;
		private System.Windows.Forms.Label lblElse;
		private System.Windows.Forms.ListBox lstElse;
		private System.Windows.Forms.Button btAddThen;
		private System.Windows.Forms.Button btAddElse;
		private System.Windows.Forms.Button btRemove;
		private System.Windows.Forms.Button btUp;
		private System.Windows.Forms.Button btDown;
		private System.Windows.Forms.Label lblCondition;
		private CyvoLix.LogicExpCtrl ctlCondition;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// The task edited; 0 until a new task is created.
		/// </summary>
		public int nTaskID = 0;
		private LibItemData lib = null;
		private bool bCurElse = false;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgTask()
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
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblThen = new System.Windows.Forms.Label();
			this.lstThen = new System.Windows.Forms.ListBox();
			this.lblElse = new System.Windows.Forms.Label();
			this.lstElse = new System.Windows.Forms.ListBox();
			this.btAddThen = new System.Windows.Forms.Button();
			this.btAddElse = new System.Windows.Forms.Button();
			this.btRemove = new System.Windows.Forms.Button();
			this.btUp = new System.Windows.Forms.Button();
			this.btDown = new System.Windows.Forms.Button();
			this.lblCondition = new System.Windows.Forms.Label();
			this.ctlCondition = new CyvoLix.LogicExpCtrl();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(12, 12);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(50, 16);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "Name:";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(66, 10);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(266, 20);
			this.txtName.TabIndex = 1;
			this.txtName.Text = "";
			// 
			// lblThen
			// 
			this.lblThen.Location = new System.Drawing.Point(12, 40);
			this.lblThen.Name = "lblThen";
			this.lblThen.Size = new System.Drawing.Size(320, 16);
			this.lblThen.TabIndex = 2;
			this.lblThen.Text = "Then:";
			// 
			// lstThen
			// 
			this.lstThen.Location = new System.Drawing.Point(12, 58);
			this.lstThen.Name = "lstThen";
			this.lstThen.Size = new System.Drawing.Size(320, 95);
			this.lstThen.TabIndex = 3;
			this.lstThen.SelectedIndexChanged += new System.EventHandler(this.lstThen_SelectedIndexChanged);
			// 
			// lblElse
			// 
			this.lblElse.Location = new System.Drawing.Point(12, 160);
			this.lblElse.Name = "lblElse";
			this.lblElse.Size = new System.Drawing.Size(320, 16);
			this.lblElse.TabIndex = 4;
			this.lblElse.Text = "Else:";
			// 
			// lstElse
			// 
			this.lstElse.Location = new System.Drawing.Point(12, 178);
			this.lstElse.Name = "lstElse";
			this.lstElse.Size = new System.Drawing.Size(320, 95);
			this.lstElse.TabIndex = 5;
			this.lstElse.SelectedIndexChanged += new System.EventHandler(this.lstElse_SelectedIndexChanged);
			// 
			// btAddThen
			// 
			this.btAddThen.Location = new System.Drawing.Point(344, 58);
			this.btAddThen.Name = "btAddThen";
			this.btAddThen.Size = new System.Drawing.Size(100, 23);
			this.btAddThen.TabIndex = 6;
			this.btAddThen.Text = "Add to then...";
			this.btAddThen.Click += new System.EventHandler(this.btAddThen_Click);
			// 
			// btAddElse
			// 
			this.btAddElse.Location = new System.Drawing.Point(344, 88);
			this.btAddElse.Name = "btAddElse";
			this.btAddElse.Size = new System.Drawing.Size(100, 23);
			this.btAddElse.TabIndex = 7;
			this.btAddElse.Text = "Add to else...";
			this.btAddElse.Click += new System.EventHandler(this.btAddElse_Click);
			// 
			// btRemove
			// 
			this.btRemove.Location = new System.Drawing.Point(344, 118);
			this.btRemove.Name = "btRemove";
			this.btRemove.Size = new System.Drawing.Size(100, 23);
			this.btRemove.TabIndex = 8;
			this.btRemove.Text = "Remove";
			this.btRemove.Click += new System.EventHandler(this.btRemove_Click);
			// 
			// btUp
			// 
			this.btUp.Location = new System.Drawing.Point(344, 148);
			this.btUp.Name = "btUp";
			this.btUp.Size = new System.Drawing.Size(100, 23);
			this.btUp.TabIndex = 9;
			this.btUp.Text = "Up";
			this.btUp.Click += new System.EventHandler(this.btUp_Click);
			// 
			// btDown
			// 
			this.btDown.Location = new System.Drawing.Point(344, 178);
			this.btDown.Name = "btDown";
			this.btDown.Size = new System.Drawing.Size(100, 23);
			this.btDown.TabIndex = 10;
			this.btDown.Text = "Down";
			this.btDown.Click += new System.EventHandler(this.btDown_Click);
			// 
			// lblCondition
			// 
			this.lblCondition.Location = new System.Drawing.Point(12, 282);
			this.lblCondition.Name = "lblCondition";
			this.lblCondition.Size = new System.Drawing.Size(320, 16);
			this.lblCondition.TabIndex = 11;
			this.lblCondition.Text = "Enable condition (right-click to edit):";
			// 
			// ctlCondition
			// 
			this.ctlCondition.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.ctlCondition.Location = new System.Drawing.Point(12, 300);
			this.ctlCondition.Name = "ctlCondition";
			this.ctlCondition.Size = new System.Drawing.Size(320, 90);
			this.ctlCondition.TabIndex = 12;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(344, 300);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(100, 23);
			this.btOK.TabIndex = 13;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(344, 330);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(100, 23);
			this.btCancel.TabIndex = 14;
			this.btCancel.Text = "Cancel";
			// 
			// dlgTask
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(456, 402);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.ctlCondition);
			this.Controls.Add(this.lblCondition);
			this.Controls.Add(this.btDown);
			this.Controls.Add(this.btUp);
			this.Controls.Add(this.btRemove);
			this.Controls.Add(this.btAddElse);
			this.Controls.Add(this.btAddThen);
			this.Controls.Add(this.lstElse);
			this.Controls.Add(this.lblElse);
			this.Controls.Add(this.lstThen);
			this.Controls.Add(this.lblThen);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgTask";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Task";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the task nID, or a new task with a name not yet in use when nID is 0.
		/// </summary>
		public void LoadData(LibItemData objLib, int nID)
		{
			lib = objLib;
			nTaskID = nID;
			TaskRec t = lib.FindTaskRec(nID);
			if (t != null)
			{
				txtName.Text = t.TaskName;
				BoolValue c = t.objTask == null ? null : t.objTask.GetController();
				if (c != null)
					ctlCondition.LogicExp = (BoolValue)c.Clone();
			}
			else
			{
				int n = 1;
				while (!lib.CheckNewTaskName("Task" + n.ToString()))
					n++;
				txtName.Text = "Task" + n.ToString();
			}
			ShowLists();
		}

		/// <summary>
		/// The entries of the then-list or the else-list, in the order they run.
		/// </summary>
		public ActionRec[] GetEntries(bool bIsElse)
		{
			TaskRec t = lib.FindTaskRec(nTaskID);
			ActionList l = t == null ? null : (bIsElse ? t.actListElse : t.actList);
			return l == null ? null : l.actList;
		}

		/// <summary>
		/// An entry's ID in the project's task records: a task's is its ID made negative.
		/// </summary>
		private static int EntryID(ActionRec r)
		{
			return r.objAct.nMethodID == (int)Performer.enumEPFunctions.Execute_action_list ? -r.objAct.nID : r.objAct.nID;
		}

		private void ShowLists()
		{
			ShowList(lstThen, GetEntries(false));
			ShowList(lstElse, GetEntries(true));
		}
		private static void ShowList(ListBox lst, ActionRec[] entries)
		{
			lst.Items.Clear();
			if (entries == null)
				return;
			for (int i = 0; i < entries.Length; i++)
			{
				clsAction a = entries[i].objAct;
				lst.Items.Add(a.nMethodID == (int)Performer.enumEPFunctions.Execute_action_list ? "[Task] " + a.sName : a.sName);
			}
		}

		/// <summary>
		/// A new task is created, under the name typed, before its first entry is added. Null
		/// when the task exists, otherwise the message why the name was refused.
		/// </summary>
		private string EnsureTask()
		{
			if (nTaskID != 0)
				return null;
			string s = txtName.Text.Trim();
			string sMsg = clsDesignHooks.CheckTaskName(lib, 0, s);
			if (sMsg == null)
				nTaskID = lib.CreateTask(1, lib.ItemID, s);
			return sMsg;
		}

		/// <summary>
		/// Appends the action or task nID to the then-list or the else-list. Null when done,
		/// otherwise the message why the task's name was refused.
		/// </summary>
		public string AddEntry(bool bIsElse, int nID, bool bIsTask)
		{
			string sMsg = EnsureTask();
			if (sMsg != null)
				return sMsg;
			lib.AddAction2task(nTaskID, nID, bIsTask, bIsElse);
			ShowLists();
			return null;
		}

		public void RemoveEntry(bool bIsElse, int index)
		{
			ActionRec[] entries = GetEntries(bIsElse);
			if (entries == null || index < 0 || index >= entries.Length)
				return;
			lib.DelActionFromtask(nTaskID, EntryID(entries[index]), entries[index].order, bIsElse);
			ShowLists();
		}

		/// <summary>
		/// Swaps the entry with the one before it (bUp) or after it.
		/// </summary>
		public void MoveEntry(bool bIsElse, int index, bool bUp)
		{
			ActionRec[] entries = GetEntries(bIsElse);
			int j = bUp ? index - 1 : index + 1;
			if (entries == null || index < 0 || index >= entries.Length || j < 0 || j >= entries.Length)
				return;
			lib.SwitchActions(nTaskID, EntryID(entries[index]), entries[index].order, EntryID(entries[j]), entries[j].order, bIsElse);
			ShowLists();
			(bIsElse ? lstElse : lstThen).SelectedIndex = j;
		}

		/// <summary>
		/// Takes the name and, when it was edited, the enable condition (an empty one removes
		/// it). Null when done, otherwise the message why the name was refused.
		/// </summary>
		public string Apply()
		{
			string sMsg = EnsureTask();
			if (sMsg != null)
				return sMsg;
			TaskRec t = lib.FindTaskRec(nTaskID);
			string s = txtName.Text.Trim();
			if (s != t.TaskName)
			{
				sMsg = clsDesignHooks.CheckTaskName(lib, nTaskID, s);
				if (sMsg != null)
					return sMsg;
				lib.ChangeTaskName(nTaskID, s);
				lib.UpdateActionName(nTaskID, s, false);
			}
			if (ctlCondition.Changed)
			{
				BoolValue bv = ctlCondition.LogicExp;
				if (bv.IsEmpty)
					t.objTask.RemoveController();
				else
					t.objTask.SetEnabler(bv);
				lib.UpdateTaskController(t.objTask);
			}
			return null;
		}

		private void AddClick(bool bIsElse)
		{
			dlgSelAction dlg = new dlgSelAction();
			dlg.LoadData(lib, enumTaskSelect.TASK_ACTION, 0, false, false, nTaskID);
			if (clsAppGlobals.ShowModule(dlg, this) != DialogResult.OK)
				return;
			string sMsg = AddEntry(bIsElse, dlg.nRetID, dlg.bRetTask);
			if (sMsg != null)
				clsAppGlobals.MsgBox(this, sMsg, Text);
		}

		private void btAddThen_Click(object sender, System.EventArgs e)
		{
			AddClick(false);
		}

		private void btAddElse_Click(object sender, System.EventArgs e)
		{
			AddClick(true);
		}

		private void lstThen_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (lstThen.SelectedIndex >= 0)
			{
				bCurElse = false;
				lstElse.SelectedIndex = -1;
			}
		}

		private void lstElse_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (lstElse.SelectedIndex >= 0)
			{
				bCurElse = true;
				lstThen.SelectedIndex = -1;
			}
		}

		private void btRemove_Click(object sender, System.EventArgs e)
		{
			RemoveEntry(bCurElse, (bCurElse ? lstElse : lstThen).SelectedIndex);
		}

		private void btUp_Click(object sender, System.EventArgs e)
		{
			MoveEntry(bCurElse, (bCurElse ? lstElse : lstThen).SelectedIndex, true);
		}

		private void btDown_Click(object sender, System.EventArgs e)
		{
			MoveEntry(bCurElse, (bCurElse ? lstElse : lstThen).SelectedIndex, false);
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			string sMsg = Apply();
			if (sMsg != null)
			{
				clsAppGlobals.MsgBox(this, sMsg, Text);
				txtName.Focus();
				return;
			}
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
