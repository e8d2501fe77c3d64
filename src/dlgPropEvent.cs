using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Picks one event of a performer.
	/// </summary>
	public class dlgPropEvent : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblOwner;
		private System.Windows.Forms.ListBox lstEvents;
		private System.Windows.Forms.TextBox txtDesc;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// When true only events with a parameter that may be changed are listed, for actions
		/// that set an event parameter; when false every event is listed.
		/// </summary>
		public bool bWritableEvent = false;
		private IPerformer objPerformer = null;
		/// <summary>
		/// The events in list order.
		/// </summary>
		private ArrayList events = new ArrayList();
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgPropEvent()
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
			this.lblOwner = new System.Windows.Forms.Label();
			this.lstEvents = new System.Windows.Forms.ListBox();
			this.txtDesc = new System.Windows.Forms.TextBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblOwner
			// 
			this.lblOwner.Location = new System.Drawing.Point(12, 10);
			this.lblOwner.Name = "lblOwner";
			this.lblOwner.Size = new System.Drawing.Size(256, 16);
			this.lblOwner.TabIndex = 0;
			this.lblOwner.Text = "";
			// 
			// lstEvents
			// 
			this.lstEvents.Location = new System.Drawing.Point(12, 30);
			this.lstEvents.Name = "lstEvents";
			this.lstEvents.Size = new System.Drawing.Size(256, 186);
			this.lstEvents.TabIndex = 1;
			this.lstEvents.DoubleClick += new System.EventHandler(this.btOK_Click);
			this.lstEvents.SelectedIndexChanged += new System.EventHandler(this.lstEvents_SelectedIndexChanged);
			// 
			// txtDesc
			// 
			this.txtDesc.Location = new System.Drawing.Point(12, 222);
			this.txtDesc.Multiline = true;
			this.txtDesc.Name = "txtDesc";
			this.txtDesc.ReadOnly = true;
			this.txtDesc.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtDesc.Size = new System.Drawing.Size(339, 48);
			this.txtDesc.TabIndex = 2;
			this.txtDesc.Text = "";
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(276, 30);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 3;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(276, 60);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 4;
			this.btCancel.Text = "Cancel";
			// 
			// dlgPropEvent
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(362, 282);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.txtDesc);
			this.Controls.Add(this.lstEvents);
			this.Controls.Add(this.lblOwner);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgPropEvent";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Event";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Lists the events of p with e selected. On OK e becomes the chosen event; on cancel it
		/// is left as it was.
		/// </summary>
		public DialogResult Start(Form owner, IPerformer p, ref IEvent e)
		{
			objPerformer = p;
			lblOwner.Text = "Events of " + p.InstanceName + ":";
			int n = p.getEventCount();
			for (int i = 0; i < n; i++)
			{
				IEvent ev = p.getEventByIndex(i);
				if (ev == null)
				{
					continue;
				}
				if (bWritableEvent)
				{
					EPSTDEventArgs args = ev.getArgs();
					if (args == null || !args.HasWritableParam())
					{
						continue;
					}
				}
				events.Add(ev);
				lstEvents.Items.Add(p.getEventNameByID(ev.ID));
				if (e != null && e.ID == ev.ID)
				{
					lstEvents.SelectedIndex = lstEvents.Items.Count - 1;
				}
			}
			DialogResult dr = clsAppGlobals.ShowModule(this, owner);
			if (dr == DialogResult.OK)
			{
				e = (IEvent)events[lstEvents.SelectedIndex];
			}
			return dr;
		}

		private void lstEvents_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int i = lstEvents.SelectedIndex;
			if (i >= 0)
			{
				txtDesc.Text = objPerformer.getEventDescByID(((IEvent)events[i]).ID);
			}
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			if (lstEvents.SelectedIndex < 0)
			{
				return;
			}
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
