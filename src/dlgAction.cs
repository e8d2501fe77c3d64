using System;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits an action: its name, and its method's parameters in the property window, each
	/// through its own descriptor's editor (text, drop-down list or dialog).
	/// </summary>
	public class dlgAction : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblMethod;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblParams;
		private CyvoLix.clsPropertyWnd propWnd;
		private System.Windows.Forms.Label lblDesc;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private LibItemData lib = null;
		private clsAction objAction = null;
		private clsActionParameters objParams = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgAction()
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
			this.lblMethod = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblParams = new System.Windows.Forms.Label();
			this.propWnd = new CyvoLix.clsPropertyWnd();
			this.lblDesc = new System.Windows.Forms.Label();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblMethod
			// 
			this.lblMethod.Location = new System.Drawing.Point(12, 9);
			this.lblMethod.Name = "lblMethod";
			this.lblMethod.Size = new System.Drawing.Size(340, 32);
			this.lblMethod.TabIndex = 0;
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(12, 47);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(50, 16);
			this.lblName.TabIndex = 1;
			this.lblName.Text = "Name:";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(66, 45);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(286, 20);
			this.txtName.TabIndex = 2;
			this.txtName.Text = "";
			// 
			// lblParams
			// 
			this.lblParams.Location = new System.Drawing.Point(12, 74);
			this.lblParams.Name = "lblParams";
			this.lblParams.Size = new System.Drawing.Size(340, 16);
			this.lblParams.TabIndex = 3;
			this.lblParams.Text = "Parameters:";
			// 
			// propWnd
			// 
			this.propWnd.Location = new System.Drawing.Point(12, 92);
			this.propWnd.Name = "propWnd";
			this.propWnd.Size = new System.Drawing.Size(340, 150);
			this.propWnd.TabIndex = 4;
			this.propWnd.SelectedIndexChanged += new System.EventHandler(this.propWnd_SelectedIndexChanged);
			// 
			// lblDesc
			// 
			this.lblDesc.Location = new System.Drawing.Point(12, 248);
			this.lblDesc.Name = "lblDesc";
			this.lblDesc.Size = new System.Drawing.Size(340, 44);
			this.lblDesc.TabIndex = 5;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(364, 45);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 6;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(364, 75);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 7;
			this.btCancel.Text = "Cancel";
			// 
			// dlgAction
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(452, 302);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.lblDesc);
			this.Controls.Add(this.propWnd);
			this.Controls.Add(this.lblParams);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblMethod);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgAction";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Action";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows act, an action of p's method, whose parameters clsDesignHooks.PrepareAction
		/// readied as descs. The parameters are edited in place; the name is taken on OK.
		/// </summary>
		public void LoadData(LibItemData objLib, IPerformer p, clsMethod method, clsAction act, clsPropertyDesc[] descs)
		{
			lib = objLib;
			objAction = act;
			lblMethod.Text = p.InstanceName + "." + method.MethodName + ": " + method.MethodDesc;
			txtName.Text = act.sName;
			objParams = new clsActionParameters(act, method, descs);
			propWnd.setPerformer(objParams);
		}

		private void propWnd_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int i = propWnd.SelectedIndex;
			lblDesc.Text = i < 0 ? "" : objParams.GetPropertyDesc(i);
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			string sOld = objAction.sName;
			objAction.sName = txtName.Text.Trim();
			string sMsg = clsDesignHooks.CheckActionName(lib, objAction);
			if (sMsg != null)
			{
				objAction.sName = sOld;
				clsAppGlobals.MsgBox(this, sMsg, Text);
				txtName.Focus();
				return;
			}
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}

	/// <summary>
	/// An action's parameters as the property list the property window shows: row i is parameter
	/// i, its descriptor descs[i], whose value is the action's parameter. A change is passed to
	/// the method, which may replace later descriptors; the window then loads the list again.
	/// </summary>
	public class clsActionParameters : IProperties
	{
		private clsAction objAction;
		private clsMethod objMethod;
		private clsPropertyDesc[] descs;
		private bool bChanged = false;

		public clsActionParameters(clsAction act, clsMethod method, clsPropertyDesc[] paramDescs)
		{
			objAction = act;
			objMethod = method;
			descs = paramDescs;
		}
		public int Count
		{
			get { return descs.Length; }
		}
		public string GetPropertyName(int index)
		{
			return objMethod.GetParameterName(index);
		}
		public string GetPropertyDesc(int index)
		{
			return objMethod.GetParameterDesc(index);
		}
		public clsPropertyDesc this[int index]
		{
			get { return GetDescObject(index); }
		}
		public clsPropertyDesc GetDescObject(int index)
		{
			if (index >= 0 && index < descs.Length)
				return descs[index];
			return null;
		}
		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			bChanged = true;
			bReload = clsDesignHooks.ParameterSet(objAction, objMethod, descs, index);
		}
		public bool Changed
		{
			get { return bChanged; }
			set { bChanged = value; }
		}
		public void setProperty(int index, object key, object oValue)
		{
			descs[index].objProperty.setProperty(key, oValue);
		}
		public object getProperty(int index, object key)
		{
			return descs[index].objProperty.getCoreValue(key);
		}
	}
}
