using System;
using System.Collections;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Picks a property of a performer of the project (or of the one owner given) and, for a
	/// property with several values (an IPropertyIndexer), the index of one value. When only
	/// properties that may be set at run time are wanted, the others are not offered.
	/// </summary>
	public class dlgSelProperty : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblPerformers;
		private System.Windows.Forms.ListBox lstPerformers;
		private System.Windows.Forms.Label lblProperties;
		private System.Windows.Forms.ListBox lstProperties;
		private System.Windows.Forms.Label lblIndex;
		private System.Windows.Forms.TextBox txtIndex;
		private System.Windows.Forms.Button btIndex;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// The property chosen; set when OK is pressed.
		/// </summary>
		public clsPerformerProp objRet = null;
		private ArrayList performers = null;
		private ArrayList propIDs = new ArrayList();
		private bool bWritableOnly = false;
		private object objIndex = null;
		private bool bLoading = false;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgSelProperty()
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
			this.lblPerformers = new System.Windows.Forms.Label();
			this.lstPerformers = new System.Windows.Forms.ListBox();
			this.lblProperties = new System.Windows.Forms.Label();
			this.lstProperties = new System.Windows.Forms.ListBox();
			this.lblIndex = new System.Windows.Forms.Label();
			this.txtIndex = new System.Windows.Forms.TextBox();
			this.btIndex = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblPerformers
			// 
			this.lblPerformers.Location = new System.Drawing.Point(12, 9);
			this.lblPerformers.Name = "lblPerformers";
			this.lblPerformers.Size = new System.Drawing.Size(200, 16);
			this.lblPerformers.TabIndex = 0;
			this.lblPerformers.Text = "Performers";
			// 
			// lstPerformers
			// 
			this.lstPerformers.Location = new System.Drawing.Point(12, 28);
			this.lstPerformers.Name = "lstPerformers";
			this.lstPerformers.Size = new System.Drawing.Size(200, 225);
			this.lstPerformers.TabIndex = 1;
			this.lstPerformers.SelectedIndexChanged += new System.EventHandler(this.lstPerformers_SelectedIndexChanged);
			// 
			// lblProperties
			// 
			this.lblProperties.Location = new System.Drawing.Point(222, 9);
			this.lblProperties.Name = "lblProperties";
			this.lblProperties.Size = new System.Drawing.Size(180, 16);
			this.lblProperties.TabIndex = 2;
			this.lblProperties.Text = "Properties";
			// 
			// lstProperties
			// 
			this.lstProperties.Location = new System.Drawing.Point(222, 28);
			this.lstProperties.Name = "lstProperties";
			this.lstProperties.Size = new System.Drawing.Size(180, 225);
			this.lstProperties.TabIndex = 3;
			this.lstProperties.SelectedIndexChanged += new System.EventHandler(this.lstProperties_SelectedIndexChanged);
			this.lstProperties.DoubleClick += new System.EventHandler(this.btOK_Click);
			// 
			// lblIndex
			// 
			this.lblIndex.Location = new System.Drawing.Point(12, 264);
			this.lblIndex.Name = "lblIndex";
			this.lblIndex.Size = new System.Drawing.Size(100, 16);
			this.lblIndex.TabIndex = 4;
			this.lblIndex.Text = "Index:";
			// 
			// txtIndex
			// 
			this.txtIndex.Location = new System.Drawing.Point(116, 262);
			this.txtIndex.Name = "txtIndex";
			this.txtIndex.Size = new System.Drawing.Size(256, 20);
			this.txtIndex.TabIndex = 5;
			this.txtIndex.Text = "";
			this.txtIndex.TextChanged += new System.EventHandler(this.txtIndex_TextChanged);
			// 
			// btIndex
			// 
			this.btIndex.Location = new System.Drawing.Point(376, 261);
			this.btIndex.Name = "btIndex";
			this.btIndex.Size = new System.Drawing.Size(26, 22);
			this.btIndex.TabIndex = 6;
			this.btIndex.Text = "...";
			this.btIndex.Click += new System.EventHandler(this.btIndex_Click);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(414, 28);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 7;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(414, 58);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 8;
			this.btCancel.Text = "Cancel";
			// 
			// dlgSelProperty
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(502, 296);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btIndex);
			this.Controls.Add(this.txtIndex);
			this.Controls.Add(this.lblIndex);
			this.Controls.Add(this.lstProperties);
			this.Controls.Add(this.lblProperties);
			this.Controls.Add(this.lstPerformers);
			this.Controls.Add(this.lblPerformers);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgSelProperty";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Property";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Lists owner alone, or every performer of the project when owner is null, and selects
		/// the property cur refers to. With bWritable only properties an action may set while the
		/// project runs are offered.
		/// </summary>
		public void LoadData(LibItemData lib, IPerformer owner, clsPerformerProp cur, bool bWritable)
		{
			bWritableOnly = bWritable;
			if (owner != null)
			{
				performers = new ArrayList();
				performers.Add(owner);
			}
			else
			{
				performers = clsDesignHooks.GetPerformers(lib, null);
			}
			IPerformer pCur = cur == null ? null : lib.findPerformer(cur.PageID, cur.PerformerID, false, false);
			for (int i = 0; i < performers.Count; i++)
			{
				lstPerformers.Items.Add(clsDesignHooks.PerformerName(lib, (IPerformer)performers[i]));
			}
			int n = pCur == null ? -1 : performers.IndexOf(pCur);
			if (n < 0 && performers.Count == 1)
				n = 0;
			lstPerformers.SelectedIndex = n;
			if (n >= 0 && pCur != null)
			{
				lstProperties.SelectedIndex = propIDs.IndexOf(cur.PropertyID);
				if (lstProperties.SelectedIndex >= 0 && Indexer != null && cur.AdditionalID != null)
					SetIndex(cur.AdditionalID);
			}
			ShowIndexer();
		}

		/// <summary>
		/// The properties of the performer selected that the list offers.
		/// </summary>
		public static ArrayList GetPropertyIDs(IPerformer p, bool bWritable)
		{
			ArrayList a = new ArrayList();
			for (int i = 0; i < p.Count; i++)
			{
				clsPropertyDesc d = p.GetDescObject(i);
				if (d != null && !(bWritable && d.RunTimeReadOnly()))
					a.Add(i);
			}
			return a;
		}

		private IPerformer Performer
		{
			get
			{
				int i = lstPerformers.SelectedIndex;
				return i < 0 ? null : (IPerformer)performers[i];
			}
		}

		private IPropertyIndexer Indexer
		{
			get
			{
				int i = lstProperties.SelectedIndex;
				if (i < 0)
					return null;
				return Performer.GetDescObject((int)propIDs[i]).objProperty as IPropertyIndexer;
			}
		}

		private void SetIndex(object v)
		{
			bLoading = true;
			objIndex = v;
			txtIndex.Text = v == null ? "" : v.ToString();
			bLoading = false;
		}

		private void ShowIndexer()
		{
			IPropertyIndexer idx = Indexer;
			lblIndex.Text = idx == null ? "Index:" : idx.IndexerName + ":";
			txtIndex.Enabled = idx != null && idx.TypeInEdit;
			btIndex.Enabled = idx != null;
		}

		private void lstPerformers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			lstProperties.Items.Clear();
			propIDs.Clear();
			IPerformer p = Performer;
			if (p != null)
			{
				propIDs = GetPropertyIDs(p, bWritableOnly);
				for (int i = 0; i < propIDs.Count; i++)
					lstProperties.Items.Add(p.GetPropertyName((int)propIDs[i]));
			}
			SetIndex(null);
			ShowIndexer();
		}

		private void lstProperties_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetIndex(null);
			ShowIndexer();
		}

		private void txtIndex_TextChanged(object sender, System.EventArgs e)
		{
			if (!bLoading)
				objIndex = txtIndex.Text.Length == 0 ? null : txtIndex.Text;
		}

		private void btIndex_Click(object sender, System.EventArgs e)
		{
			IPropertyIndexer idx = Indexer;
			if (idx == null)
				return;
			object v = idx.SelectIndex(this, objIndex);
			if (v != null)
				SetIndex(v);
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			int i = lstProperties.SelectedIndex;
			if (i < 0)
				return;
			IPerformer p = Performer;
			int nPageID, nCtrlID;
			clsAppGlobals.ParsePerformerID(p, out nPageID, out nCtrlID);
			objRet = new clsPerformerProp();
			objRet.PageID = nPageID;
			objRet.PerformerID = nCtrlID;
			objRet.PropertyID = (int)propIDs[i];
			if (Indexer != null)
				objRet.AdditionalID = objIndex;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
