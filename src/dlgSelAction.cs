using System;
using System.Collections;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Picks an action or a task of the project (only actions or only tasks when the caller asks
	/// so), or none for an event. New task and Edit open the task editor or the action editor.
	/// </summary>
	public class dlgSelAction : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox lstActions;
		private System.Windows.Forms.Button btNewTask;
		private System.Windows.Forms.Button btEdit;
		private System.Windows.Forms.Button btNone;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// The action or task chosen (its ID, positive for both), or 0 for none; set when OK is
		/// pressed.
		/// </summary>
		public int nRetID = 0;
		public bool bRetTask = false;
		public string sRetName = "";
		private LibItemData lib = null;
		private bool bActions = true;
		private bool bTasks = true;
		private int nExcludeTask = 0;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// One row of the list: an action or a task of the project.
		/// </summary>
		private class Entry
		{
			public int ID;
			public bool IsTask;
			public string Name;
			public override string ToString()
			{
				return IsTask ? "[Task] " + Name : Name;
			}
		}

		public dlgSelAction()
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
			this.lstActions = new System.Windows.Forms.ListBox();
			this.btNewTask = new System.Windows.Forms.Button();
			this.btEdit = new System.Windows.Forms.Button();
			this.btNone = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstActions
			// 
			this.lstActions.Location = new System.Drawing.Point(12, 12);
			this.lstActions.Name = "lstActions";
			this.lstActions.Size = new System.Drawing.Size(250, 238);
			this.lstActions.TabIndex = 0;
			this.lstActions.DoubleClick += new System.EventHandler(this.btOK_Click);
			// 
			// btNewTask
			// 
			this.btNewTask.Location = new System.Drawing.Point(274, 12);
			this.btNewTask.Name = "btNewTask";
			this.btNewTask.TabIndex = 1;
			this.btNewTask.Text = "New task";
			this.btNewTask.Click += new System.EventHandler(this.btNewTask_Click);
			// 
			// btEdit
			// 
			this.btEdit.Location = new System.Drawing.Point(274, 42);
			this.btEdit.Name = "btEdit";
			this.btEdit.TabIndex = 2;
			this.btEdit.Text = "Edit";
			this.btEdit.Click += new System.EventHandler(this.btEdit_Click);
			// 
			// btNone
			// 
			this.btNone.Location = new System.Drawing.Point(274, 72);
			this.btNone.Name = "btNone";
			this.btNone.TabIndex = 3;
			this.btNone.Text = "None";
			this.btNone.Click += new System.EventHandler(this.btNone_Click);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(274, 197);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 4;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(274, 227);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 5;
			this.btCancel.Text = "Cancel";
			// 
			// dlgSelAction
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(362, 262);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btNone);
			this.Controls.Add(this.btEdit);
			this.Controls.Add(this.btNewTask);
			this.Controls.Add(this.lstActions);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgSelAction";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Action";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Lists the project's actions and tasks as usage allows, without the task nExclude (a
		/// task may not run itself), and selects the one given. bAllowNone offers None, which
		/// returns 0.
		/// </summary>
		public void LoadData(LibItemData objLib, enumTaskSelect usage, int nSelID, bool bSelTask, bool bAllowNone, int nExclude)
		{
			lib = objLib;
			bActions = usage != enumTaskSelect.TASK;
			bTasks = usage != enumTaskSelect.ACTION;
			nExcludeTask = nExclude;
			btNewTask.Visible = bTasks;
			btNone.Visible = bAllowNone;
			ShowList(nSelID, bSelTask);
		}

		private void ShowList(int nSelID, bool bSelTask)
		{
			lstActions.Items.Clear();
			if (bActions && lib.Actions != null)
			{
				for (int i = 0; i < lib.Actions.Length; i++)
					AddEntry(lib.Actions[i].nID, false, lib.Actions[i].sName, nSelID, bSelTask);
			}
			if (bTasks && lib.Tasks != null)
			{
				for (int i = 0; i < lib.Tasks.Length; i++)
				{
					if (lib.Tasks[i].TaskID != nExcludeTask)
						AddEntry(lib.Tasks[i].TaskID, true, lib.Tasks[i].TaskName, nSelID, bSelTask);
				}
			}
		}

		private void AddEntry(int nID, bool bIsTask, string sName, int nSelID, bool bSelTask)
		{
			Entry en = new Entry();
			en.ID = nID;
			en.IsTask = bIsTask;
			en.Name = sName;
			int i = lstActions.Items.Add(en);
			if (nID == nSelID && bIsTask == bSelTask)
				lstActions.SelectedIndex = i;
		}

		private void btNewTask_Click(object sender, System.EventArgs e)
		{
			dlgTask dlg = new dlgTask();
			dlg.LoadData(lib, 0);
			clsAppGlobals.ShowModule(dlg, this);
			// The task exists once an entry was added or OK pressed, even if the editor was
			// cancelled afterwards.
			if (dlg.nTaskID != 0)
				ShowList(dlg.nTaskID, true);
		}

		private void btEdit_Click(object sender, System.EventArgs e)
		{
			Entry en = lstActions.SelectedItem as Entry;
			if (en == null)
				return;
			if (en.IsTask)
			{
				dlgTask dlg = new dlgTask();
				dlg.LoadData(lib, en.ID);
				clsAppGlobals.ShowModule(dlg, this);
			}
			else
			{
				clsDesignHooks.EditAction(this, lib, lib.GetAction(en.ID));
			}
			ShowList(en.ID, en.IsTask);
		}

		private void btNone_Click(object sender, System.EventArgs e)
		{
			nRetID = 0;
			bRetTask = false;
			sRetName = "";
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			Entry en = lstActions.SelectedItem as Entry;
			if (en == null)
				return;
			nRetID = en.ID;
			bRetTask = en.IsTask;
			sRetName = en.Name;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
