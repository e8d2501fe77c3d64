using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Shows the sub-events of a performer's event group (for example one event per key) with the
	/// handler of each, and sets or removes those handlers through the designer's hooks
	/// (clsAppGlobals.OnSelectHandler / OnDeleteHandler). A sub-event that is a group itself
	/// opens in another such dialog.
	/// </summary>
	public class dlgEvents : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblEvent;
		private System.Windows.Forms.ListView lvEvents;
		private System.Windows.Forms.ColumnHeader colEvent;
		private System.Windows.Forms.ColumnHeader colHandler;
		private System.Windows.Forms.Button btSet;
		private System.Windows.Forms.Button btRemove;
		private System.Windows.Forms.Button btClose;
		private IPerformer objPerformer = null;
		private clsMultiEvent objEvents = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgEvents()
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
			this.lblEvent = new System.Windows.Forms.Label();
			this.lvEvents = new System.Windows.Forms.ListView();
			this.colEvent = new System.Windows.Forms.ColumnHeader();
			this.colHandler = new System.Windows.Forms.ColumnHeader();
			this.btSet = new System.Windows.Forms.Button();
			this.btRemove = new System.Windows.Forms.Button();
			this.btClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblEvent
			// 
			this.lblEvent.Location = new System.Drawing.Point(12, 10);
			this.lblEvent.Name = "lblEvent";
			this.lblEvent.Size = new System.Drawing.Size(340, 16);
			this.lblEvent.TabIndex = 0;
			this.lblEvent.Text = "";
			// 
			// colEvent
			// 
			this.colEvent.Text = "Event";
			this.colEvent.Width = 160;
			// 
			// colHandler
			// 
			this.colHandler.Text = "Handler";
			this.colHandler.Width = 170;
			// 
			// lvEvents
			// 
			this.lvEvents.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.colEvent,
																					   this.colHandler});
			this.lvEvents.FullRowSelect = true;
			this.lvEvents.HideSelection = false;
			this.lvEvents.Location = new System.Drawing.Point(12, 30);
			this.lvEvents.MultiSelect = false;
			this.lvEvents.Name = "lvEvents";
			this.lvEvents.Size = new System.Drawing.Size(340, 240);
			this.lvEvents.TabIndex = 1;
			this.lvEvents.View = System.Windows.Forms.View.Details;
			this.lvEvents.DoubleClick += new System.EventHandler(this.btSet_Click);
			// 
			// btSet
			// 
			this.btSet.Location = new System.Drawing.Point(362, 30);
			this.btSet.Name = "btSet";
			this.btSet.Size = new System.Drawing.Size(90, 23);
			this.btSet.TabIndex = 2;
			this.btSet.Text = "Set handler...";
			this.btSet.Click += new System.EventHandler(this.btSet_Click);
			// 
			// btRemove
			// 
			this.btRemove.Location = new System.Drawing.Point(362, 60);
			this.btRemove.Name = "btRemove";
			this.btRemove.Size = new System.Drawing.Size(90, 23);
			this.btRemove.TabIndex = 3;
			this.btRemove.Text = "Remove handler";
			this.btRemove.Click += new System.EventHandler(this.btRemove_Click);
			// 
			// btClose
			// 
			this.btClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btClose.Location = new System.Drawing.Point(362, 247);
			this.btClose.Name = "btClose";
			this.btClose.Size = new System.Drawing.Size(90, 23);
			this.btClose.TabIndex = 4;
			this.btClose.Text = "Close";
			// 
			// dlgEvents
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btClose;
			this.ClientSize = new System.Drawing.Size(464, 284);
			this.Controls.Add(this.btClose);
			this.Controls.Add(this.btRemove);
			this.Controls.Add(this.btSet);
			this.Controls.Add(this.lvEvents);
			this.Controls.Add(this.lblEvent);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgEvents";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Event Handlers";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the dialog for the sub-events of em, which belongs to p. Changes are made at once
		/// through the designer's hooks, so there is nothing to cancel.
		/// </summary>
		public void Start(IPerformer p, clsMultiEvent em, Form owner)
		{
			objPerformer = p;
			objEvents = em;
			lblEvent.Text = p.InstanceName + "." + p.getEventNameByID(((IEvent)em).ID) + ":";
			for (int i = 0; i < em.Count; i++)
			{
				ListViewItem item = new ListViewItem(new string[] { "", "" });
				lvEvents.Items.Add(item);
				ShowRow(i);
			}
			clsAppGlobals.ShowModule(this, owner);
		}

		private void ShowRow(int i)
		{
			IEvent ev = objEvents[i];
			ListViewItem item = lvEvents.Items[i];
			item.SubItems[0].Text = ev == null ? "" : objPerformer.getEventNameByID(ev.ID);
			item.SubItems[1].Text = ev == null ? "" : ev.handlerName();
		}

		private void btSet_Click(object sender, System.EventArgs e)
		{
			if (lvEvents.SelectedIndices.Count == 0)
			{
				return;
			}
			int i = lvEvents.SelectedIndices[0];
			IEvent ev = objEvents[i];
			if (ev == null)
			{
				return;
			}
			clsMultiEvent em = ev as clsMultiEvent;
			if (em != null)
			{
				dlgEvents dlg = new dlgEvents();
				dlg.Start(objPerformer, em, this);
			}
			else if (clsAppGlobals.OnSelectHandler != null)
			{
				clsAppGlobals.OnSelectHandler(objPerformer, ev);
				if (clsAppGlobals.OnSetHandler != null)
				{
					clsAppGlobals.OnSetHandler(objPerformer, ev);
				}
			}
			ShowRow(i);
		}

		/// <summary>
		/// Without a designer hook the handler is cleared directly, the way
		/// clsMultiEvent.ClearHandler does.
		/// </summary>
		private void btRemove_Click(object sender, System.EventArgs e)
		{
			if (lvEvents.SelectedIndices.Count == 0)
			{
				return;
			}
			int i = lvEvents.SelectedIndices[0];
			IEvent ev = objEvents[i];
			if (ev == null)
			{
				return;
			}
			if (clsAppGlobals.OnDeleteHandler != null)
			{
				clsAppGlobals.OnDeleteHandler(objPerformer, ev);
			}
			else
			{
				objEvents.ClearHandler(i);
			}
			if (clsAppGlobals.OnSetHandler != null)
			{
				clsAppGlobals.OnSetHandler(objPerformer, ev);
			}
			ShowRow(i);
		}
	}
}
