/*
 * A modal dialog that shows one loaded type assembly, with its file name and the full names of its
 * types, and lets the user unload it. LoadData must run before the buttons are used. Check calls
 * the global usage callback: either a usage list dialog opens, or the Unload button is enabled.
 * Unload passes the assembly ID to the global remove callback. Through IUIText the captions can be
 * replaced by other text, and outside run mode a right-click opens a menu for editing them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyvoLix
{
	public class dlgDelType : System.Windows.Forms.Form, IUIText
	{
		#region Designer generated code
		/// <summary>
		/// Base added in TextID, for example TextID(2) gives 0 + 2 + 1510 = 1512.
		/// </summary>
		private const ushort nSubsetID = 1510;

		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.GroupBox grpMeter;
		private System.Windows.Forms.Label lblMeter;
		private System.Windows.Forms.Button btCheck;
		private System.Windows.Forms.Label lblMsg;
		private System.Windows.Forms.ListBox lstTypes;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.Container components = null;
		#endregion

		protected CyvoLix.clsTypeAssembly objAssembly=null;
		private string[] txtUI=null;

		public dlgDelType()
		{
			InitializeComponent();

			// txtUI is passed by ref here, and SubsetName, Count and DefaultText read it
			// afterwards.
			clsAppGlobals.objUIText.SetupMultiUI(this,ref txtUI);
		}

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
		#region Designer generated code
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(dlgDelType));
			btCancel = new System.Windows.Forms.Button();
			btOK = new System.Windows.Forms.Button();
			grpMeter = new System.Windows.Forms.GroupBox();
			lblMeter = new System.Windows.Forms.Label();
			btCheck = new System.Windows.Forms.Button();
			lblMsg = new System.Windows.Forms.Label();
			lstTypes = new System.Windows.Forms.ListBox();
			label3 = new System.Windows.Forms.Label();
			lblName = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			pictureBox1 = new System.Windows.Forms.PictureBox();
			label1 = new System.Windows.Forms.Label();
			this.grpMeter.SuspendLayout();
			this.SuspendLayout();

			btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btCancel.Location = new System.Drawing.Point(272, 288);
			btCancel.Name = "btCancel";
			btCancel.Size = new System.Drawing.Size(80, 24);
			btCancel.TabIndex = 25;
			btCancel.Text = "Cancel";
			btOK.Enabled = false;
			btOK.Location = new System.Drawing.Point(184, 288);
			btOK.Name = "btOK";
			btOK.Size = new System.Drawing.Size(80, 24);
			btOK.TabIndex = 24;
			btOK.Tag = "6";
			btOK.Text = "Unload";
			btOK.Click += new System.EventHandler(btOK_Click);
			grpMeter.Controls.Add(lblMeter);
			grpMeter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			grpMeter.Location = new System.Drawing.Point(32, 264);
			grpMeter.Name = "grpMeter";
			grpMeter.Size = new System.Drawing.Size(336, 16);
			grpMeter.TabIndex = 23;
			grpMeter.TabStop = false;
			lblMeter.BackColor = System.Drawing.SystemColors.ActiveCaption;
			lblMeter.Location = new System.Drawing.Point(3, 9);
			lblMeter.Name = "lblMeter";
			lblMeter.Size = new System.Drawing.Size(1, 2);
			lblMeter.TabIndex = 12;
			btCheck.Location = new System.Drawing.Point(96, 288);
			btCheck.Name = "btCheck";
			btCheck.Size = new System.Drawing.Size(80, 24);
			btCheck.TabIndex = 22;
			btCheck.Tag = "5";
			btCheck.Text = "Check";
			btCheck.Click += new System.EventHandler(btCheck_Click);
			lblMsg.Location = new System.Drawing.Point(32, 224);
			lblMsg.Name = "lblMsg";
			lblMsg.Size = new System.Drawing.Size(336, 32);
			lblMsg.TabIndex = 21;
			lblMsg.Tag = "4";
			lblMsg.Text = "To remove the above type(s), click the Check button to check if the file is being used by this application.";
			lstTypes.Location = new System.Drawing.Point(136, 144);
			lstTypes.Name = "lstTypes";
			lstTypes.Size = new System.Drawing.Size(232, 69);
			lstTypes.TabIndex = 20;
			label3.Location = new System.Drawing.Point(32, 144);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(96, 24);
			label3.TabIndex = 19;
			label3.Tag = "3";
			label3.Text = "Types";
			lblName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lblName.Location = new System.Drawing.Point(136, 64);
			lblName.Name = "lblName";
			lblName.Size = new System.Drawing.Size(232, 72);
			lblName.TabIndex = 18;
			label2.Location = new System.Drawing.Point(32, 64);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(104, 16);
			label2.TabIndex = 17;
			label2.Tag = "2";
			label2.Text = "File name:";
			pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			pictureBox1.Location = new System.Drawing.Point(56, 16);
			pictureBox1.Name = "pictureBox1";
			pictureBox1.Size = new System.Drawing.Size(16, 16);
			pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			pictureBox1.TabIndex = 16;
			pictureBox1.TabStop = false;
			label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			label1.Location = new System.Drawing.Point(120, 16);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(208, 24);
			label1.TabIndex = 15;
			label1.Tag = "1";
			label1.Text = "Unload File";

			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(384, 328);
			this.Controls.Add(btCancel);
			this.Controls.Add(btOK);
			this.Controls.Add(grpMeter);
			this.Controls.Add(btCheck);
			this.Controls.Add(lblMsg);
			this.Controls.Add(lstTypes);
			this.Controls.Add(label3);
			this.Controls.Add(lblName);
			this.Controls.Add(label2);
			this.Controls.Add(pictureBox1);
			this.Controls.Add(label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgDelType";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Unload type file";
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dlgDelType_MouseDown);
			this.grpMeter.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		//----------------------------------------------------------------------------
		public void LoadData(CyvoLix.clsTypeAssembly objAssembly0)
		{
			// Both button handlers dereference this field, so clicking before LoadData has run
			// would throw.
			this.objAssembly=objAssembly0;

			lblName.Text=objAssembly.Filename;

			lstTypes.Items.Clear();

			for(int i=0;i<objAssembly.Count;i++)
				lstTypes.Items.Add(objAssembly[i].MyType.FullName);
		}
		//----------------------------------------------------------------------------
		public void SetCheckingProgress(double percent)
		{
			// Clamping keeps the bar width from going negative or past the group box.
			if(percent<0)
				percent=0;
			if(percent>1)
				percent=1;

			// The bar fills the group width minus its left margin on both sides. With 336 and 3, a
			// value of 0.5 gives (336 - 6) * 0.5 = 165 pixels.
			lblMeter.Width=(int)((grpMeter.Width-2*lblMeter.Left)*percent);

			// Redraws the bar right away rather than waiting for the next paint.
			lblMeter.Refresh();
		}
		//----------------------------------------------------------------------------
		//Buttons
		//----------------------------------------------------------------------------
    private void btOK_Click(object sender, System.EventArgs e)
		{
		// With no remove callback set, the click does nothing and the dialog stays open.
		if(clsAppGlobals.OnRemoveAssembly!=null)
		{
			try
			{
				clsAppGlobals.OnRemoveAssembly(objAssembly.AssemblyID);

				this.DialogResult=DialogResult.OK;
				this.Close();
			}
			catch(System.Exception ex)
			{
				// A failing removal is shown to the user and the dialog stays open so they can
				// retry or cancel.
				clsAppGlobals.MsgBox(this,ex.Message);
			}
		}
		}
		//----------------------------------------------------------------------------
    private void btCheck_Click(object sender, System.EventArgs e)
    {
		// With no usage callback set, control falls through and unloading is allowed.
		if(clsAppGlobals.OnCheckAssemblyUsage!=null)
		{
		string [] classes=clsAppGlobals.OnCheckAssemblyUsage(objAssembly,this);

		// A null or empty result means no class uses the assembly.
		if(classes!=null&&classes.Length>0)
		{
		dlgTypeUsage dlg=new dlgTypeUsage();

		dlg.LoadData(objAssembly.Filename,classes);

		clsAppGlobals.ShowModule(dlg,this);

		// Returning here leaves Unload disabled while the file is still in use.
		return;
		}//if
		}//if

		lblMsg.Text="This file is not used in the project. You may unload it.";
		btOK.Enabled=true;
	}
		//----------------------------------------------------------------------------
		private void dlgDelType_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Only right-clicks outside run mode open the text menu, and only when the text store
			// is writable.
			if(!clsAppGlobals.RunMode&&e.Button==MouseButtons.Right&&!clsAppGlobals.objUIText.ReadOnly)
			{
				IUIText[] objUIs=new IUIText[1];
				objUIs[0]=this;

				ContextMenu mnu=clsAppGlobals.objUIText.CreateUIMenu(objUIs,this);
				mnu.Show(this,new Point(e.X,e.Y));
			}
		}
		//Implementing the interface IUIText
    public IUIText[] GetAllUI()
		{
			IUIText[] UIs=new IUIText[1];
			UIs[0]=this;

			return UIs;
		}
		//--------------------------------
		public void SetUIText(object sender, EventArgs e)
		{
			if(this.IsDisposed==false)
			{
				this.Text=clsAppGlobals.objUIText.GetText(this,0);
				// The Cancel caption comes from the shared text set at index 3, not from this
				// form's own texts.
				btCancel.Text=clsAppGlobals.objUIText.GetText(ep.objUIForms,3);

				clsAppGlobals.objUIText.SetUIText(this);
			}
		}
		//--------------------------------
		public string SubsetName
		{
			get{return txtUI[0];}
		}
		//--------------------------------
		public string CategoryName
		{
			get{return "System";}
		}
		//--------------------------------
		public ushort Count
		{
			get{return (ushort)txtUI.Length;}
		}
		//--------------------------------
		public ushort CategoryID
		{
			get{return 0;}
		}
		//--------------------------------
		public ushort SubsetID
		{
			get{return nSubsetID;}
		}
		//--------------------------------
		public string DefaultText(ushort index)
		{
			// An index past the end of txtUI throws.
			return txtUI[index];
		}
		//--------------------------------
		public ushort TextID(ushort index)
		{
			return (ushort)((this as IUIText).CategoryID+index+(this as IUIText).SubsetID);
		}
	}
}
