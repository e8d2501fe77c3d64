/*
 * A dialog listing files that failed to load, each with its error message. AddFile appends a
 * FileMsgReport to the list box unless the optional onCheckFile callback returns false for that
 * file. Selecting an entry shows its message in the read-only multiline box. FileCount reports how
 * many entries have been added. The form also supplies replaceable captions through the IUIText
 * members.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	#region Helper classes for this dialog box
	/// <summary>
	/// Pairs a file name with its error text; ToString returns only the name, so the list box shows
	/// names while the message stays attached to the item.
	/// </summary>
	public class FileMsgReport
	{
		public string Filename="";
		public string Message="";
		public FileMsgReport(string file,string msg)
		{
			this.Filename=file;
			this.Message=msg;
		}
		public override string ToString()
		{
			return this.Filename;
		}
	}

	#endregion

	/// <summary>
	/// Summary description for dlgLoadTypeFailed.
	/// </summary>
	public class dlgLoadTypeFailed : System.Windows.Forms.Form, IUIText
	{
	    private string[] txtUI=null;

		private const ushort nSubsetID=(ushort)EPConstants.UISubsets.LoadTF;
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.TextBox txtMsg;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Optional filter: when set, a file is listed only if this returns true; when null, every
        /// file is listed.
        /// </summary>
        public NotifyFramework onCheckFile=null;
		public dlgLoadTypeFailed()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            clsAppGlobals.objUIText.SetupMultiUI(this, ref this.txtUI);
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
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.btOK = new System.Windows.Forms.Button();
			this.txtMsg = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// listBox1
			// 
			this.listBox1.Location = new System.Drawing.Point(8, 104);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(568, 95);
			this.listBox1.TabIndex = 0;
			this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(560, 16);
			this.label1.TabIndex = 1;
			this.label1.Tag = "1";
			this.label1.Text = "The following file(s) failed to load. It could be that some supporting files are m" +
				"issing.";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(560, 32);
			this.label2.TabIndex = 2;
			this.label2.Tag = "2";
			this.label2.Text = "The system will not try to load failed files again in the future. The performer ty" +
				"pes provided by those failed files will not be available for you to be used in y" +
				"our applications.";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 64);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(560, 32);
			this.label3.TabIndex = 3;
			this.label3.Tag = "3";
			this.label3.Text = "Once you resolved the problems for a failed file, you may use \"Project|Performer t" +
				"ypes...\" menu to let the system to try to load the file again.";
			// 
			// btOK
			// 
			this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOK.Location = new System.Drawing.Point(264, 400);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 4;
			this.btOK.Text = "OK";
			// 
			// txtMsg
			// 
			this.txtMsg.Location = new System.Drawing.Point(8, 200);
			this.txtMsg.Multiline = true;
			this.txtMsg.Name = "txtMsg";
			this.txtMsg.ReadOnly = true;
			this.txtMsg.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtMsg.Size = new System.Drawing.Size(568, 192);
			this.txtMsg.TabIndex = 5;
			this.txtMsg.Text = "";
			// 
			// dlgLoadTypeFailed
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(594, 432);
			this.Controls.Add(this.txtMsg);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.listBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgLoadTypeFailed";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Failed files";
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dlgLoadTypeFailed_MouseDown);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// No duplicate check is made, so each accepted call adds a new entry, even for the same
		/// file.
		/// </summary>
		public void AddFile(string file, string sMsg)
		{
			bool bCheck=true;
			if(this.onCheckFile!=null)
			{
				bCheck=this.onCheckFile(file);
			}
			if(bCheck)
			{
				listBox1.Items.Add(new FileMsgReport(file,sMsg));
			}
		}

		private void dlgLoadTypeFailed_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(clsAppGlobals.RunMode ==false && e.Button == MouseButtons.Right && clsAppGlobals.objUIText.ReadOnly ==false)
			{
				IUIText[] txs=new IUIText[1]{this};
				ContextMenu menu = clsAppGlobals.objUIText.CreateUIMenu(txs,this);
				menu.Show(this,new Point(e.X, e.Y));
			}
		}

		public int FileCount
		{
			get{return this.listBox1.Items.Count; }
		}

		#region IUIText Members
		public IUIText[] GetAllUI()
		{
			IUIText[] txs=new IUIText[1];
			txs[0]=(IUIText)this;
			return txs;
		}

		public void SetUIText(object sender,EventArgs e)
		{
			if(this.IsDisposed) return;
			// The title comes from this form's own subset, while OK text is shared with other
			// forms via ep.objUIForms.
			this.Text = clsAppGlobals.objUIText.GetText((IUIText)this,(ushort)EPConstants.Form_LoadTF.Title);
			this.btOK.Text = clsAppGlobals.objUIText.GetText((IUIText)ep.objUIForms,(ushort)EPConstants.Obj_UIForms.Ok);
			clsAppGlobals.objUIText.SetUIText(this);
		}

		public string SubsetName
		{
			get 
			{
				return this.txtUI[0];
			}
		}

		public string CategoryName
		{
			get 
			{
				return "System";
			}
		}

		public ushort Count
		{
			get 
			{
				return (ushort)this.txtUI.Length;
			}
		}

		public ushort CategoryID
		{
			get 
			{
				return (ushort)EPConstants.UICategoryIDs.System;
			}
		}

		public ushort SubsetID
		{
			get 
			{
				return (ushort)EPConstants.UISubsets.LoadTF;
			}
		}

		public string DefaultText(ushort index)
		{
			return this.txtUI[index];
		}

		/// <summary>
		/// Same scheme as the other dialogs: CategoryID + index + SubsetID, truncated to ushort.
		/// </summary>
		public ushort TextID(ushort index)
		{
			return (ushort)(this.CategoryID + index + this.SubsetID);
		}
		#endregion

		private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Cleared first so that no selection (index -1) or a non-FileMsgReport item leaves the
			// box empty.
			this.txtMsg.Text="";
			int nSelected = this.listBox1.SelectedIndex;
			if(nSelected>=0)
			{
				FileMsgReport msg = this.listBox1.Items[nSelected] as FileMsgReport;
				if(msg!=null)
				{
					this.txtMsg.Text=msg.Message;
				}
			}
		}
	}
}
