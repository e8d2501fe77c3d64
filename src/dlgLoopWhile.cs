using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits the condition of a LoopWhile and the actions it repeats while the condition holds.
	/// </summary>
	public class dlgLoopWhile : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private CyvoLix.LogicExpCtrl logicExp;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblActions;
		private System.Windows.Forms.Button btActions;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// After OK, the edited condition.
		/// </summary>
		public BoolValue boolRet = null;
		/// <summary>
		/// After OK, the actions to repeat.
		/// </summary>
		public clsPerformerActions ActRet = null;
		private clsPerformerActions objAct = new clsPerformerActions();
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgLoopWhile()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Without an action picker registered by the host there is nothing to select from.
			btActions.Enabled = clsAppGlobals.RequestActions != null;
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
			this.label1 = new System.Windows.Forms.Label();
			this.logicExp = new CyvoLix.LogicExpCtrl();
			this.label2 = new System.Windows.Forms.Label();
			this.lblActions = new System.Windows.Forms.Label();
			this.btActions = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(360, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Repeat while (right-click to edit the condition):";
			// 
			// logicExp
			// 
			this.logicExp.Location = new System.Drawing.Point(12, 30);
			this.logicExp.Name = "logicExp";
			this.logicExp.Size = new System.Drawing.Size(360, 136);
			this.logicExp.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 180);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 20);
			this.label2.TabIndex = 2;
			this.label2.Text = "Actions:";
			// 
			// lblActions
			// 
			this.lblActions.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblActions.Location = new System.Drawing.Point(72, 178);
			this.lblActions.Name = "lblActions";
			this.lblActions.Size = new System.Drawing.Size(300, 23);
			this.lblActions.TabIndex = 3;
			// 
			// btActions
			// 
			this.btActions.Location = new System.Drawing.Point(236, 208);
			this.btActions.Name = "btActions";
			this.btActions.Size = new System.Drawing.Size(136, 23);
			this.btActions.TabIndex = 4;
			this.btActions.Text = "Select actions";
			this.btActions.Click += new System.EventHandler(this.btActions_Click);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(216, 248);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 5;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(298, 248);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 6;
			this.btCancel.Text = "Cancel";
			// 
			// dlgLoopWhile
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(386, 284);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btActions);
			this.Controls.Add(this.lblActions);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.logicExp);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgLoopWhile";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Loop while";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows copies of the condition and the actions of the loop performer named name, so a
		/// cancel leaves the originals as they were.
		/// </summary>
		public void LoadData(BoolValue condition, clsPerformerActions act, string name)
		{
			this.Text = "Loop while - " + name;
			if(condition != null)
				logicExp.LogicExp = (BoolValue)condition.Clone();
			if(act != null)
				objAct = (clsPerformerActions)((ICloneable)act).Clone();
			lblActions.Text = objAct.ToString();
		}

		private void btActions_Click(object sender, System.EventArgs e)
		{
			clsPropActionsDesc d = new clsPropActionsDesc();
			d.objProperty.setProperty(((ICloneable)objAct).Clone());
			object v = null;
			if(clsAppGlobals.RequestActions(this, d, ref v))
			{
				// The picker returns the actions through retValue or through the descriptor.
				clsPerformerActions a = v as clsPerformerActions;
				if(a == null)
					a = d.objProperty.getCoreValue() as clsPerformerActions;
				if(a != null)
				{
					objAct = a;
					lblActions.Text = objAct.ToString();
				}
			}
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			boolRet = logicExp.LogicExp;
			ActRet = objAct;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
