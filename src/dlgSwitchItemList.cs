using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits the cases of a Switch: each case is a condition and the action run when it holds.
	/// The condition is edited in place (right-click it); the action is picked with the
	/// designer's action dialog (clsAppGlobals.OnGetAction).
	/// </summary>
	public class dlgSwitchItemList : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox lstItems;
		private System.Windows.Forms.Label lblCondition;
		private LogicExpCtrl ctlCondition;
		private System.Windows.Forms.Label lblAction;
		private System.Windows.Forms.TextBox txtAction;
		private System.Windows.Forms.Button btAction;
		private System.Windows.Forms.Button btAdd;
		private System.Windows.Forms.Button btDelete;
		private System.Windows.Forms.Button btUp;
		private System.Windows.Forms.Button btDown;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Stays null unless OK is pressed. Then it is a new list of the edited cases.
		/// </summary>
		public SwitchItemList objRet = null;
		/// <summary>
		/// The case whose condition the editor shows.
		/// </summary>
		private SwitchItem objCurrent = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgSwitchItemList()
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
			this.lstItems = new System.Windows.Forms.ListBox();
			this.lblCondition = new System.Windows.Forms.Label();
			this.ctlCondition = new LogicExpCtrl();
			this.lblAction = new System.Windows.Forms.Label();
			this.txtAction = new System.Windows.Forms.TextBox();
			this.btAction = new System.Windows.Forms.Button();
			this.btAdd = new System.Windows.Forms.Button();
			this.btDelete = new System.Windows.Forms.Button();
			this.btUp = new System.Windows.Forms.Button();
			this.btDown = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstItems
			// 
			this.lstItems.HorizontalScrollbar = true;
			this.lstItems.Location = new System.Drawing.Point(12, 12);
			this.lstItems.Name = "lstItems";
			this.lstItems.Size = new System.Drawing.Size(380, 134);
			this.lstItems.TabIndex = 0;
			this.lstItems.SelectedIndexChanged += new System.EventHandler(this.lstItems_SelectedIndexChanged);
			// 
			// lblCondition
			// 
			this.lblCondition.Location = new System.Drawing.Point(12, 154);
			this.lblCondition.Name = "lblCondition";
			this.lblCondition.Size = new System.Drawing.Size(380, 16);
			this.lblCondition.TabIndex = 1;
			this.lblCondition.Text = "Condition (right-click to edit; empty means always):";
			// 
			// ctlCondition
			// 
			this.ctlCondition.Location = new System.Drawing.Point(12, 172);
			this.ctlCondition.Name = "ctlCondition";
			this.ctlCondition.Size = new System.Drawing.Size(380, 90);
			this.ctlCondition.TabIndex = 2;
			this.ctlCondition.OnExpChanged += new System.EventHandler(this.ctlCondition_OnExpChanged);
			// 
			// lblAction
			// 
			this.lblAction.Location = new System.Drawing.Point(12, 274);
			this.lblAction.Name = "lblAction";
			this.lblAction.Size = new System.Drawing.Size(48, 16);
			this.lblAction.TabIndex = 3;
			this.lblAction.Text = "Action:";
			// 
			// txtAction
			// 
			this.txtAction.Location = new System.Drawing.Point(64, 272);
			this.txtAction.Name = "txtAction";
			this.txtAction.ReadOnly = true;
			this.txtAction.Size = new System.Drawing.Size(294, 20);
			this.txtAction.TabIndex = 4;
			this.txtAction.Text = "";
			// 
			// btAction
			// 
			this.btAction.Location = new System.Drawing.Point(364, 271);
			this.btAction.Name = "btAction";
			this.btAction.Size = new System.Drawing.Size(28, 22);
			this.btAction.TabIndex = 5;
			this.btAction.Text = "...";
			this.btAction.Click += new System.EventHandler(this.btAction_Click);
			// 
			// btAdd
			// 
			this.btAdd.Location = new System.Drawing.Point(402, 12);
			this.btAdd.Name = "btAdd";
			this.btAdd.TabIndex = 6;
			this.btAdd.Text = "Add";
			this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
			// 
			// btDelete
			// 
			this.btDelete.Location = new System.Drawing.Point(402, 40);
			this.btDelete.Name = "btDelete";
			this.btDelete.TabIndex = 7;
			this.btDelete.Text = "Delete";
			this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
			// 
			// btUp
			// 
			this.btUp.Location = new System.Drawing.Point(402, 68);
			this.btUp.Name = "btUp";
			this.btUp.TabIndex = 8;
			this.btUp.Text = "Up";
			this.btUp.Click += new System.EventHandler(this.btUp_Click);
			// 
			// btDown
			// 
			this.btDown.Location = new System.Drawing.Point(402, 96);
			this.btDown.Name = "btDown";
			this.btDown.TabIndex = 9;
			this.btDown.Text = "Down";
			this.btDown.Click += new System.EventHandler(this.btDown_Click);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(402, 240);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 10;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(402, 270);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 11;
			this.btCancel.Text = "Cancel";
			// 
			// dlgSwitchItemList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(490, 306);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btDown);
			this.Controls.Add(this.btUp);
			this.Controls.Add(this.btDelete);
			this.Controls.Add(this.btAdd);
			this.Controls.Add(this.btAction);
			this.Controls.Add(this.txtAction);
			this.Controls.Add(this.lblAction);
			this.Controls.Add(this.ctlCondition);
			this.Controls.Add(this.lblCondition);
			this.Controls.Add(this.lstItems);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgSwitchItemList";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Switch Cases";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The cases are copied, so cancelling leaves l unchanged.
		/// </summary>
		public void LoadData(SwitchItemList l)
		{
			for (int i = 0; i < l.Count; i++)
			{
				SwitchItem s = l.GetItem(i);
				if (s != null)
				{
					lstItems.Items.Add(s.Clone());
				}
			}
			if (lstItems.Items.Count > 0)
			{
				lstItems.SelectedIndex = 0;
			}
			else
			{
				ShowItem(null);
			}
		}

		private void ShowItem(SwitchItem s)
		{
			objCurrent = s;
			ctlCondition.LogicExp = s == null ? null : s.Conditions;
			ctlCondition.Enabled = s != null;
			txtAction.Text = s == null ? "" : s.ActionName;
			btAction.Enabled = s != null;
		}

		/// <summary>
		/// Redraws the list row of the shown case after its condition or action changed.
		/// </summary>
		private void RefreshCurrent()
		{
			int i = lstItems.Items.IndexOf(objCurrent);
			if (i >= 0)
			{
				lstItems.Items[i] = objCurrent;
			}
		}

		private void lstItems_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SwitchItem s = lstItems.SelectedItem as SwitchItem;
			if (s != objCurrent)
			{
				ShowItem(s);
			}
		}

		private void ctlCondition_OnExpChanged(object sender, System.EventArgs e)
		{
			if (objCurrent != null)
			{
				objCurrent.Conditions = ctlCondition.LogicExp;
				RefreshCurrent();
			}
		}

		private void btAction_Click(object sender, System.EventArgs e)
		{
			if (objCurrent == null || clsAppGlobals.OnGetAction == null)
			{
				return;
			}
			// A null answer is a cancel and keeps the action.
			clsAction act = clsAppGlobals.OnGetAction(this, objCurrent.Action);
			if (act != null)
			{
				objCurrent.Action = act;
				txtAction.Text = objCurrent.ActionName;
				RefreshCurrent();
			}
		}

		private void btAdd_Click(object sender, System.EventArgs e)
		{
			lstItems.SelectedIndex = lstItems.Items.Add(new SwitchItem());
		}

		private void btDelete_Click(object sender, System.EventArgs e)
		{
			int i = lstItems.SelectedIndex;
			if (i >= 0)
			{
				lstItems.Items.RemoveAt(i);
				if (lstItems.Items.Count > 0)
				{
					lstItems.SelectedIndex = Math.Min(i, lstItems.Items.Count - 1);
				}
				else
				{
					ShowItem(null);
				}
			}
		}

		private void MoveItem(int i, int j)
		{
			object o = lstItems.Items[i];
			lstItems.Items.RemoveAt(i);
			lstItems.Items.Insert(j, o);
			lstItems.SelectedIndex = j;
		}

		private void btUp_Click(object sender, System.EventArgs e)
		{
			int i = lstItems.SelectedIndex;
			if (i > 0)
			{
				MoveItem(i, i - 1);
			}
		}

		private void btDown_Click(object sender, System.EventArgs e)
		{
			int i = lstItems.SelectedIndex;
			if (i >= 0 && i < lstItems.Items.Count - 1)
			{
				MoveItem(i, i + 1);
			}
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			objRet = new SwitchItemList();
			for (int i = 0; i < lstItems.Items.Count; i++)
			{
				objRet.Add(lstItems.Items[i]);
			}
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
