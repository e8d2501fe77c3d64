using System;
using System.Collections;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Picks a performer of the project (a page, a performer on a page or at application level),
	/// of one type when the caller asks for it. Used by the designer's page and performer pickers.
	/// </summary>
	public class dlgSelPerformer : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox lstPerformers;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// The performer chosen; set when OK is pressed.
		/// </summary>
		public IPerformer objRet = null;
		private ArrayList performers = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgSelPerformer()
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
			this.lstPerformers = new System.Windows.Forms.ListBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstPerformers
			// 
			this.lstPerformers.Location = new System.Drawing.Point(12, 12);
			this.lstPerformers.Name = "lstPerformers";
			this.lstPerformers.Size = new System.Drawing.Size(250, 238);
			this.lstPerformers.TabIndex = 0;
			this.lstPerformers.DoubleClick += new System.EventHandler(this.btOK_Click);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(274, 12);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 1;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(274, 42);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 2;
			this.btCancel.Text = "Cancel";
			// 
			// dlgSelPerformer
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(362, 262);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.lstPerformers);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgSelPerformer";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Performer";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Lists the project's performers of requestType (all when null) and selects the one with
		/// the page and performer IDs given.
		/// </summary>
		public void LoadData(LibItemData lib, Type requestType, int nPageID, int nCtrlID)
		{
			performers = clsDesignHooks.GetPerformers(lib, requestType);
			for (int i = 0; i < performers.Count; i++)
			{
				IPerformer p = (IPerformer)performers[i];
				lstPerformers.Items.Add(clsDesignHooks.PerformerName(lib, p));
				int nPage, nCtrl;
				clsAppGlobals.ParsePerformerID(p, out nPage, out nCtrl);
				if (nPage == nPageID && nCtrl == nCtrlID)
					lstPerformers.SelectedIndex = i;
			}
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			int i = lstPerformers.SelectedIndex;
			if (i < 0)
				return;
			objRet = (IPerformer)performers[i];
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
