using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Picks one action of a task, from its list of actions or its else list.
	/// </summary>
	public class dlgPropActionIndex : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblTask;
		private System.Windows.Forms.ListBox lstActions;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// The ID (nID) of the chosen action; -1 until OK is pressed.
		/// </summary>
		public int nRet = -1;
		/// <summary>
		/// The action IDs in list order.
		/// </summary>
		private ArrayList actionIDs = new ArrayList();
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgPropActionIndex()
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
			this.lblTask = new System.Windows.Forms.Label();
			this.lstActions = new System.Windows.Forms.ListBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTask
			// 
			this.lblTask.Location = new System.Drawing.Point(12, 10);
			this.lblTask.Name = "lblTask";
			this.lblTask.Size = new System.Drawing.Size(256, 16);
			this.lblTask.TabIndex = 0;
			this.lblTask.Text = "Task:";
			// 
			// lstActions
			// 
			this.lstActions.Location = new System.Drawing.Point(12, 30);
			this.lstActions.Name = "lstActions";
			this.lstActions.Size = new System.Drawing.Size(256, 199);
			this.lstActions.TabIndex = 1;
			this.lstActions.DoubleClick += new System.EventHandler(this.btOK_Click);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(276, 30);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 2;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(276, 60);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 3;
			this.btCancel.Text = "Cancel";
			// 
			// dlgPropActionIndex
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(362, 242);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.lstActions);
			this.Controls.Add(this.lblTask);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgPropActionIndex";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Action";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Lists the task's actions first, then its else actions marked "Else:".
		/// </summary>
		public void LoadData(clsTask t)
		{
			lblTask.Text = "Task: " + t.sTaskName;
			for (int i = 0; i < t.Count1; i++)
			{
				if (t[i, false] != null)
				{
					lstActions.Items.Add(t[i, false].sName);
					actionIDs.Add(t[i, false].nID);
				}
			}
			for (int i = 0; i < t.Count2; i++)
			{
				if (t[i, true] != null)
				{
					lstActions.Items.Add("Else: " + t[i, true].sName);
					actionIDs.Add(t[i, true].nID);
				}
			}
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			int i = lstActions.SelectedIndex;
			if (i < 0)
			{
				return;
			}
			nRet = (int)actionIDs[i];
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
