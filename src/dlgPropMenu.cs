/*
 * Provides a modal editor for a hierarchical menu property, shown as a tree with buttons,
 * drag-and-drop moves, and property and event panes for the selected item. Start works on the
 * value returned by Clone2 rather than the object passed in, fills the tree through loadData and
 * addNode, and shows the form. From then on every edit changes two things in step: the
 * clsEPMenuItem model (the root array inside objMenu, or an item's sub-items) and the matching
 * TreeView nodes, whose Tag holds the item. The drag handlers share the ndDrag and ndDrop fields,
 * and the drag auto-scroll and the separator splitter share y0.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyvoLix
{
	public class dlgPropMenu : System.Windows.Forms.Form, IUIText
	{
		const ushort nSubsetID = 2110;
		System.Windows.Forms.Label label1;
		System.Windows.Forms.TextBox txtName;
		System.Windows.Forms.PictureBox picMenu;
		System.Windows.Forms.TreeView treeView1;
		System.Windows.Forms.Button btOK;
        System.Windows.Forms.Button btCancel;
		System.Windows.Forms.Button btRoot;
		System.Windows.Forms.Button btSub;
		System.Windows.Forms.Button btDel;
		System.Windows.Forms.Button btEdit;
		System.Windows.Forms.Button btUP;
		System.Windows.Forms.Button btDN;
		System.Windows.Forms.Button btMoveToTop;
		clsPropertyWnd listBox1;
		System.Windows.Forms.Label lblSep;
		clsEventWnd listBox2;
		System.Windows.Forms.RadioButton rdoProp;
		System.Windows.Forms.RadioButton rdoEvent;
		System.Windows.Forms.TextBox txtDesc;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Parent window for the empty-name message in btOK_Click.
		/// </summary>
		System.Windows.Forms.Form dlgOwner = null;
		/// <summary>
		/// The working copy made by Start; callers read the edited menu from here after OK.
		/// </summary>
		public clsPropMenu objMenu = null;
		string[] txtUI = null;

		/// <summary>
		/// Set on mouse press and cleared when a drag starts, so one press starts at most one drag.
		/// </summary>
		bool bMouseDown = false;
		System.Windows.Forms.TreeNode ndDrag = null;
		System.Windows.Forms.TreeNode ndDrop = null;
		/// <summary>
		/// Pointer position at the last auto-scroll step during a drag; lblSep_MouseDown also
		/// writes y0 as its press offset.
		/// </summary>
		int x0=0;
		int y0=0;
		/// <summary>
		/// Minimum pointer movement in pixels, on either axis, before a drag near the tree's edge
		/// scrolls one more node.
		/// </summary>
		int nDeltaDragMove=3;

		public dlgPropMenu()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Runs after InitializeComponent because it works on the controls created there, and
			// fills txtUI, which the IUIText members read.
			clsAppGlobals.objUIText.SetupMultiUI(this, ref txtUI);
			listBox1.OnPropertyChanged+= new NotifyFrameworkControlChange(listBox1_OnPropertyChanged);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(dlgPropMenu));
            this.label1 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.picMenu = new System.Windows.Forms.PictureBox();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.btRoot = new System.Windows.Forms.Button();
            this.btSub = new System.Windows.Forms.Button();
            this.btDel = new System.Windows.Forms.Button();
            this.btEdit = new System.Windows.Forms.Button();
            this.btUP = new System.Windows.Forms.Button();
            this.btDN = new System.Windows.Forms.Button();
            this.btMoveToTop = new System.Windows.Forms.Button();
            this.listBox1 = new clsPropertyWnd();
            this.lblSep = new System.Windows.Forms.Label();
            this.listBox2 = new clsEventWnd();
            this.rdoProp = new System.Windows.Forms.RadioButton();
            this.rdoEvent = new System.Windows.Forms.RadioButton();
            this.txtDesc = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(40, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(69, 16);
            this.label1.TabIndex = 0;
            this.label1.Tag = "1";
            this.label1.Text = "Menu name:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(120, 16);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(224, 20);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "Menu1";
            // 
            // picMenu
            // 
            this.picMenu.Image = ((System.Drawing.Image)(resources.GetObject("picMenu.Image")));
            this.picMenu.Location = new System.Drawing.Point(16, 16);
            this.picMenu.Name = "picMenu";
            this.picMenu.Size = new System.Drawing.Size(19, 18);
            this.picMenu.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picMenu.TabIndex = 7;
            this.picMenu.TabStop = false;
            // 
            // treeView1
            // 
            this.treeView1.AllowDrop = true;
            this.treeView1.FullRowSelect = true;
            this.treeView1.HideSelection = false;
            this.treeView1.HotTracking = true;
            this.treeView1.ImageIndex = -1;
            this.treeView1.Location = new System.Drawing.Point(16, 48);
            this.treeView1.Name = "treeView1";
            this.treeView1.SelectedImageIndex = -1;
            this.treeView1.Size = new System.Drawing.Size(328, 192);
            this.treeView1.TabIndex = 8;
            this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
            this.treeView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView1_DragDrop);
            this.treeView1.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView1_DragOver);
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            this.treeView1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseMove);
            this.treeView1.DragLeave += new System.EventHandler(this.treeView1_DragLeave);
            this.treeView1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseUp);
            // 
            // btOK
            // 
            this.btOK.Location = new System.Drawing.Point(352, 256);
            this.btOK.Name = "btOK";
            this.btOK.TabIndex = 9;
            this.btOK.Text = "OK";
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(352, 288);
            this.btCancel.Name = "btCancel";
            this.btCancel.TabIndex = 10;
            this.btCancel.Text = "Cancel";
            // 
            // btRoot
            // 
            this.btRoot.Location = new System.Drawing.Point(352, 48);
            this.btRoot.Name = "btRoot";
            this.btRoot.TabIndex = 11;
            this.btRoot.Tag = "2";
            this.btRoot.Text = "Add to root";
            this.btRoot.Click += new System.EventHandler(this.btRoot_Click);
            // 
            // btSub
            // 
            this.btSub.Location = new System.Drawing.Point(352, 72);
            this.btSub.Name = "btSub";
            this.btSub.TabIndex = 12;
            this.btSub.Tag = "3";
            this.btSub.Text = "Add to sub";
            this.btSub.Click += new System.EventHandler(this.btSub_Click);
            // 
            // btDel
            // 
            this.btDel.Location = new System.Drawing.Point(352, 104);
            this.btDel.Name = "btDel";
            this.btDel.TabIndex = 13;
            this.btDel.Text = "Delete";
            this.btDel.Click += new System.EventHandler(this.btDel_Click);
            // 
            // btEdit
            // 
            this.btEdit.Location = new System.Drawing.Point(352, 128);
            this.btEdit.Name = "btEdit";
            this.btEdit.TabIndex = 14;
            this.btEdit.Text = "Edit";
            this.btEdit.Click += new System.EventHandler(this.btEdit_Click);
            // 
            // btUP
            // 
            this.btUP.Image = ((System.Drawing.Image)(resources.GetObject("btUP.Image")));
            this.btUP.Location = new System.Drawing.Point(352, 184);
            this.btUP.Name = "btUP";
            this.btUP.TabIndex = 15;
            this.btUP.Click += new System.EventHandler(this.btUP_Click);
            // 
            // btDN
            // 
            this.btDN.Image = ((System.Drawing.Image)(resources.GetObject("btDN.Image")));
            this.btDN.Location = new System.Drawing.Point(352, 208);
            this.btDN.Name = "btDN";
            this.btDN.TabIndex = 16;
            this.btDN.Click += new System.EventHandler(this.btDN_Click);
            // 
            // btMoveToTop
            // 
            this.btMoveToTop.Location = new System.Drawing.Point(352, 160);
            this.btMoveToTop.Name = "btMoveToTop";
            this.btMoveToTop.TabIndex = 17;
            this.btMoveToTop.Text = "Move to top";
            this.btMoveToTop.Click += new System.EventHandler(this.btMoveToTop_Click);
            // 
            // listBox1
            // 
            this.listBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBox1.IntegralHeight = false;
            this.listBox1.ItemHeight = 18;
            this.listBox1.Location = new System.Drawing.Point(16, 244);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(328, 180);
            this.listBox1.TabIndex = 18;
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // lblSep
            // 
            this.lblSep.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.lblSep.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.lblSep.Location = new System.Drawing.Point(16, 240);
            this.lblSep.Name = "lblSep";
            this.lblSep.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblSep.Size = new System.Drawing.Size(328, 4);
            this.lblSep.TabIndex = 19;
            this.lblSep.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblSep_MouseMove);
            this.lblSep.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblSep_MouseDown);
            // 
            // listBox2
            // 
            this.listBox2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBox2.Font = new System.Drawing.Font("Times New Roman", 8F);
            this.listBox2.IntegralHeight = false;
            this.listBox2.ItemHeight = 18;
            this.listBox2.Location = new System.Drawing.Point(288, 408);
            this.listBox2.Name = "listBox2";
            this.listBox2.Size = new System.Drawing.Size(120, 95);
            this.listBox2.TabIndex = 20;
            this.listBox2.Visible = false;
            // 
            // rdoProp
            // 
            this.rdoProp.Checked = true;
            this.rdoProp.Image = ((System.Drawing.Image)(resources.GetObject("rdoProp.Image")));
            this.rdoProp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rdoProp.Location = new System.Drawing.Point(352, 328);
            this.rdoProp.Name = "rdoProp";
            this.rdoProp.Size = new System.Drawing.Size(72, 24);
            this.rdoProp.TabIndex = 21;
            this.rdoProp.TabStop = true;
            this.rdoProp.CheckedChanged += new System.EventHandler(this.rdoProp_CheckedChanged);
            // 
            // rdoEvent
            // 
            this.rdoEvent.Image = ((System.Drawing.Image)(resources.GetObject("rdoEvent.Image")));
            this.rdoEvent.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rdoEvent.Location = new System.Drawing.Point(352, 360);
            this.rdoEvent.Name = "rdoEvent";
            this.rdoEvent.Size = new System.Drawing.Size(64, 24);
            this.rdoEvent.TabIndex = 22;
            this.rdoEvent.CheckedChanged += new System.EventHandler(this.rdoEvent_CheckedChanged);
            // 
            // txtDesc
            // 
            this.txtDesc.Location = new System.Drawing.Point(16, 424);
            this.txtDesc.Multiline = true;
            this.txtDesc.Name = "txtDesc";
            this.txtDesc.ReadOnly = true;
            this.txtDesc.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDesc.Size = new System.Drawing.Size(328, 56);
            this.txtDesc.TabIndex = 23;
            this.txtDesc.Text = "";
            // 
            // dlgPropMenu
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(434, 480);
            this.Controls.Add(this.txtDesc);
            this.Controls.Add(this.rdoEvent);
            this.Controls.Add(this.rdoProp);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listBox2);
            this.Controls.Add(this.lblSep);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.btMoveToTop);
            this.Controls.Add(this.btDN);
            this.Controls.Add(this.btUP);
            this.Controls.Add(this.btEdit);
            this.Controls.Add(this.btDel);
            this.Controls.Add(this.btSub);
            this.Controls.Add(this.btRoot);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.picMenu);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgPropMenu";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Menu builder";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dlgPropMenu_MouseDown);
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// Adds one node for item and recurses into its sub-items, so the whole subtree is
		/// mirrored. Each node's Tag is its clsEPMenuItem, and every handler below finds the model
		/// item through that Tag.
		/// </summary>
		private void addNode(System.Windows.Forms.TreeNodeCollection nodeParent, clsEPMenuItem item)
		{
			
			System.Windows.Forms.TreeNode nd = new System.Windows.Forms.TreeNode(item.Caption);
			nd.Tag = item;
			nodeParent.Add(nd);
			int count=item.ItemCount;
			for(int i=0; i<count; i++)
				addNode(nd.Nodes, item.SubItems[i]);
		}

		private void loadData()
		{
			treeView1.Nodes.Clear();

			// A missing or non-array value is replaced by an empty array and stored back, so the
			// root list is an array from here on.
			clsEPMenuItem[] items = objMenu.getValue() as clsEPMenuItem[];
			if(items == null)
			{
				items = new clsEPMenuItem[0];
				objMenu.setTypeAndValue(items);
			}

			for(int i=0; i<items.Length; i++)
				addNode(treeView1.Nodes, items[i]);
		}

		/// <summary>
		/// Throws if the clone is null, has no owner, or its owner is not a clsMenuPerformer.
		/// Returns the result of the modal show.
		/// </summary>
		public DialogResult Start(clsPropMenu obj, System.Windows.Forms.Form frmOwner)
		{
			dlgOwner = frmOwner;
			objMenu = (clsPropMenu)obj.Clone2();
			if(objMenu == null)
				throw new Exception("Menu owner is not specified");

			if(objMenu.owner == null)
				throw new Exception("Menu property owner is not specified");

			clsMenuPerformer menu = objMenu.owner as clsMenuPerformer;
			if(menu == null)
				throw new Exception("Menu property owner is not correct");

			txtName.Text = objMenu.owner.InstanceName;
			loadData();
			DialogResult res = clsAppGlobals.ShowModule(this, frmOwner);
			return res;
		}

		/// <summary>
		/// Recursively raises maxID to one above every ID in the tree. Example: starting at 1 with
		/// IDs 1, 5, 3, maxID becomes 2, then 6, and stays 6.
		/// </summary>
		private void getMaxID(ref int maxID, clsEPMenuItem[] items)
		{
			if(items != null)
			{
				for(int i=0; i<items.Length; i++)
				{
					if(items[i].ID >= maxID)
						maxID = items[i].ID+1;
					getMaxID(ref maxID, items[i].SubItems);
				}
			}
		}

		/// <summary>
		/// Asks the global generator for an ID when the owner's page is found. A result of 1, or no
		/// generator, falls back to one above the largest ID already in this menu.
		/// </summary>
		private int getNewID()
		{
			int nID = 1;
			if(objMenu.owner != null)
			{
				EPForm form = clsAppGlobals.GetPageByID(objMenu.owner.ParentID);
				if(form != null && clsAppGlobals.GetNewPerformerID != null)
					nID = clsAppGlobals.GetNewPerformerID(form);
			}
	
			if(nID == 1)
			{
				clsEPMenuItem[] items = objMenu.getValue() as clsEPMenuItem[];
				getMaxID(ref nID, items);
			}
	
			return nID;
		}

		/// <summary>
		/// Appends item to the root array by copying into a one-longer array; a null value becomes
		/// a new one-element array.
		/// </summary>
		private void addRootItem(clsEPMenuItem item)
		{
			int i=0;
			clsEPMenuItem[] items = objMenu.getValue() as clsEPMenuItem[];
			if(items == null)
				items = new clsEPMenuItem[1];
			else
			{
				i = items.Length;
				clsEPMenuItem[] newItems = new clsEPMenuItem[i+1];
				for(int j=0; j<i; j++)
					newItems[j] = items[j];
				items = newItems;
			}
			items[i] = item;
			objMenu.setTypeAndValue(items);
		}

		/// <summary>
		/// With a null parent the item gets the menu owner as its performer parent and goes to the
		/// root list; otherwise it is added under parent. The caller must still add the tree node.
		/// </summary>
		private clsEPMenuItem AddNewItem(clsEPMenuItem parent, string name)
		{
			int nID = getNewID();
			int parentID = objMenu.owner.ParentID;
			IPerformerParent parentObj = (IPerformerParent)parent;
			if(parentObj == null)
				parentObj = objMenu.owner as IPerformerParent;
			clsEPMenuItem item = new clsEPMenuItem(nID, parentID, parentObj);
			item.Caption = name;
			item.SetName(name);
			if(parent == null)
				addRootItem(item);
			else
				parent.AddSubItem(item);
			return item;
		}

		/// <summary>
		/// Removes the first root item whose ID matches. Removing the last one stores null rather
		/// than an empty array; addRootItem accepts null. With no match, the unchanged array is
		/// stored again.
		/// </summary>
		private void DeleteItem(clsEPMenuItem item)
		{
			clsEPMenuItem[] items = objMenu.getValue() as clsEPMenuItem[];
			if(items != null)
			{
				for(int i=0; i<items.Length; i++)
				{
					if(items[i].ID == item.ID)
					{
						if(items.Length <= 1)
						{
							items = null;
							break;
						}
						else
						{
							clsEPMenuItem[] newItems = new clsEPMenuItem[items.Length-1];
							int j=0;
							for(int k=0; k<items.Length; k++)
							{
								if(k != i)
								{
									newItems[j] = items[k];
									j++;
								}
							}
							items = newItems;
							break;
						}
					}
				}
				objMenu.setTypeAndValue(items);
			}
		}
					
		private void btOK_Click(object sender, System.EventArgs e)
		{
			// An empty name shows a message and keeps the dialog open; Cancel closes through the
			// button's DialogResult.
			if(txtName.Text.Length == 0)
			{
				clsAppGlobals.MsgBox(dlgOwner, clsAppGlobals.objUIText.GetText(ep.objMsg, (ushort)87));
				return;
			}

			objMenu.owner.InstanceName = txtName.Text;
			DialogResult = DialogResult.OK;
			Close();
		}

		private void btRoot_Click(object sender, System.EventArgs e)
		{
			dlgMenItem dlg = new dlgMenItem();
			if(clsAppGlobals.ShowModule(dlg, this) == DialogResult.OK)
			{
				// The model item is created first and its node is then built from it, so the
				// node's Tag is set.
				clsEPMenuItem item = AddNewItem(null, dlg.sRet);
				addNode(treeView1.Nodes, item);
			}
		}

		private void btSub_Click(object sender, System.EventArgs e)
		{
			if(treeView1.SelectedNode != null)
			{
				dlgMenItem dlg = new dlgMenItem();
				dlg.LoadData(treeView1.SelectedNode.Text);
				if(clsAppGlobals.ShowModule(dlg, this) == DialogResult.OK)
				{
					// The new item is added to the selected item's model and to its node, so both
					// grow in step.
					clsEPMenuItem parent = treeView1.SelectedNode.Tag as clsEPMenuItem;
					clsEPMenuItem item = AddNewItem(parent, dlg.sRet);
					addNode(treeView1.SelectedNode.Nodes, item);
				}
			}
		}

		private void btDel_Click(object sender, System.EventArgs e)
		{
			if(treeView1.SelectedNode != null)
			{
				bool bDel = true;
				clsEPMenuItem item = treeView1.SelectedNode.Tag as clsEPMenuItem;
				// Nodes that have children get a different confirmation text, because their whole
				// subtree is removed with them.
				if(treeView1.SelectedNode.Nodes.Count > 0)
				{
					if(clsAppGlobals.MsgBox(this, 
						clsAppGlobals.objUIText.GetText(ep.objMsg, (ushort)91), 
						clsAppGlobals.objUIText.GetText(ep.objMsg, (ushort)92),
						MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
						bDel = false;
				}
				else if(clsAppGlobals.MsgBox(this, 
					clsAppGlobals.objUIText.GetText(ep.objMsg, (ushort)93), 
					clsAppGlobals.objUIText.GetText(ep.objMsg, (ushort)92), 
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
					bDel = false;

				if(bDel)
				{
					// Child items are removed through their parent item; top-level items are
					// removed from the root array.
					if(treeView1.SelectedNode.Parent != null)
					{
						clsEPMenuItem parent = treeView1.SelectedNode.Parent.Tag as clsEPMenuItem;
						parent.DeleteItem(item);
						treeView1.SelectedNode.Parent.Nodes.Remove(treeView1.SelectedNode);
					}
					else
					{
						DeleteItem(item);
						treeView1.Nodes.Remove(treeView1.SelectedNode);
					}
				}
			}
		}

		private void btEdit_Click(object sender, System.EventArgs e)
		{
			if(treeView1.SelectedNode != null)
			{
				dlgMenItem dlg = new dlgMenItem();
				if( treeView1.SelectedNode.Parent != null)
					dlg.LoadData(treeView1.SelectedNode.Parent.Text, treeView1.SelectedNode.Text);
				else
					dlg.LoadData("Root", treeView1.SelectedNode.Text);
				if(clsAppGlobals.ShowModule(dlg, this) == DialogResult.OK)
				{
					clsEPMenuItem item = treeView1.SelectedNode.Tag as clsEPMenuItem;
					item.Caption = dlg.sRet;
					treeView1.SelectedNode.Text = dlg.sRet;
					item.SetName(dlg.sRet);
				}
			}
		}

		private void dlgPropMenu_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Opens the UI-text editing menu only outside run mode, on a right click, and when UI
			// text is not read-only.
			if(!clsAppGlobals.RunMode && e.Button == MouseButtons.Right && !clsAppGlobals.objUIText.ReadOnly)
			{
				IUIText[] uis = new IUIText[1];
				uis[0] = this;
				ContextMenu men = clsAppGlobals.objUIText.CreateUIMenu(uis, this);
				men.Show(this, new Point(e.X, e.Y));
			}
		}

		public IUIText[] GetAllUI()
		{
			IUIText[] uis = new IUIText[1];
			uis[0] = this;
			return uis;
		}
		public void SetUIText(object sender, EventArgs e)
		{
			if(!IsDisposed)
			{
				Text = clsAppGlobals.objUIText.GetText(this, 0);
				btOK.Text = clsAppGlobals.objUIText.GetText(ep.objUIForms, 2);
				btCancel.Text = clsAppGlobals.objUIText.GetText(ep.objUIForms, 3);
				btDel.Text = clsAppGlobals.objUIText.GetText(ep.objButtons, 2);
				btEdit.Text = clsAppGlobals.objUIText.GetText(ep.objButtons, 1);
				clsAppGlobals.objUIText.SetUIText(this);
			}
		}

		public string SubsetName
		{
			get
			{
				// Filled by SetupMultiUI in the constructor, so this is valid only after
				// construction.
				return txtUI[0];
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
				return (ushort)txtUI.Length;
			}
		}
		public ushort CategoryID
		{
			get
			{
				return 0;
			}
		}
		public ushort SubsetID
		{
			get
			{
				return nSubsetID;
			}
		}
		public string DefaultText(ushort index)
		{
			return txtUI[index];
		}
		/// <summary>
		/// Adds CategoryID (0), index and nSubsetID; for example index 3 gives 2113.
		/// </summary>
		public ushort TextID(ushort index)
		{
			return (ushort)(((IUIText)this).CategoryID + index + ((IUIText)this).SubsetID);
		}

		private void btUP_Click(object sender, System.EventArgs e)
		{
			if(treeView1.SelectedNode != null)
			{
				// Index 0 is already first, so nothing moves.
				if(treeView1.SelectedNode.Index > 0)
				{
					int index1 = treeView1.SelectedNode.Index;
					int index2 = index1-1;

					System.Windows.Forms.TreeNodeCollection parent;
					if( treeView1.SelectedNode.Parent != null)
					{
						clsEPMenuItem item = treeView1.SelectedNode.Parent.Tag as clsEPMenuItem;
						parent = treeView1.SelectedNode.Parent.Nodes;
						item.SwitchItems(index1, index2);
					}
					else
					{
						objMenu.SwitchItems(index1, index2);
						parent = treeView1.Nodes;
					}
					// Swaps the two adjacent nodes after the model swap. Example: index1 3, index2
					// 2: both RemoveAt(2) calls take nd2 and then nd1, nd1 goes in at 2 and nd2 at
					// 3.
					System.Windows.Forms.TreeNode nd1 = parent[index1];
					System.Windows.Forms.TreeNode nd2 = parent[index2];

					parent.RemoveAt(index2);
					parent.RemoveAt(index2);
					parent.Insert(index2, nd1);	
					parent.Insert(index1, nd2);	
					treeView1.SelectedNode = nd1;
				}
			}
		}

		private void btDN_Click(object sender, System.EventArgs e)
		{
			if(treeView1.SelectedNode != null)
			{
				bool bDone = false;
				System.Windows.Forms.TreeNodeCollection parent;
				int index1 = treeView1.SelectedNode.Index;
				int index2 = index1+1;

				if( treeView1.SelectedNode.Parent != null)
				{
					clsEPMenuItem item = treeView1.SelectedNode.Parent.Tag as clsEPMenuItem;
					parent = treeView1.SelectedNode.Parent.Nodes;
					// The last node cannot move down, so bDone stays false and neither the model
					// nor the tree changes.
					if(index1 < parent.Count-1)
					{
						item.SwitchItems(index1, index2);
						bDone = true;
					}
				}
				else
				{
					parent = treeView1.Nodes;
					if(index1 < parent.Count-1)
					{
						objMenu.SwitchItems(index1, index2);
						bDone = true;
					}
				}
				if(bDone)
				{
					// Example: index1 2: both RemoveAt(2) calls take nd1 and then nd2, nd2 goes
					// back in at 2 and nd1 at 3.
					System.Windows.Forms.TreeNode nd1 = parent[index1];
					System.Windows.Forms.TreeNode nd2 = parent[index2];

					parent.RemoveAt(index1);
					parent.RemoveAt(index1);
					parent.Insert(index1, nd2);	
					parent.Insert(index2, nd1);	
					treeView1.SelectedNode = nd1;
				}
			}
		}

		private void treeView1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			bMouseDown = true;
		}

		private void treeView1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left && bMouseDown)
			{
				bMouseDown = false;
				Point pt = new Point(e.X, e.Y);
				System.Windows.Forms.TreeNode nd = treeView1.GetNodeAt(pt);
				if(nd != null)
				{
					ndDrag = nd;
					treeView1.SelectedNode = ndDrag;
					// DoDragDrop runs the whole drag loop and returns after the drop or cancel;
					// the effect it returns is not used.
					DragDropEffects er= treeView1.DoDragDrop(ndDrag, DragDropEffects.Move | DragDropEffects.Copy | DragDropEffects.Scroll );
				}
			}
		}

		private void treeView1_DragOver (object sender, System.Windows.Forms.DragEventArgs e)
		{
			bool b = false;
			Point pt = new Point(e.X, e.Y);
			pt = treeView1.PointToClient(pt);
			System.Windows.Forms.TreeNode nd = treeView1.GetNodeAt(pt);
			// A valid target is not the dragged node, not a "-" separator, not its current parent,
			// and not one of its descendants, because dropping into its own subtree would make a
			// cycle.
			if(nd != null && ndDrag != null && nd != ndDrag && nd.Text != "-" && nd != ndDrag.Parent)
			{
				b = !IsParent(ndDrag, nd);
				if(b)
				{
					e.Effect = DragDropEffects.Move | DragDropEffects.Copy;
					if(ndDrop != null)
						ndDrop.BackColor  = Color.White;
					ndDrop = nd;
					ndDrop.BackColor  = Color.GreenYellow;
				}
			}
			if(!b && ndDrop != null)
			{
				ndDrop.BackColor  = Color.White;
				ndDrop = null;
			}

			int Dx;
			int Dy;
			// Near the top edge (within one item height), scroll only after the pointer has moved
			// more than nDeltaDragMove on either axis since the last step. Example: last (10,5),
			// now (12,9): Dx 2, Dy 4, and 4 > 3, so one more node is revealed.
			if(pt.Y < treeView1.ItemHeight)
			{
				Dy = pt.Y-y0;
				if(Dy < 0)
					Dy = -Dy;
				Dx = pt.X-x0;
				if(Dx < 0)
					Dx = -Dx;
				if(Dx < Dy)
					Dx = Dy;
				if(Dx > nDeltaDragMove)
				{
					y0 = pt.Y;
					x0 = pt.X;

					// Reveals the top node's previous sibling, or its parent when there is none.
					nd = treeView1.TopNode;
					while(nd != null)
					{
						System.Windows.Forms.TreeNode ndNext = FindInvisibleNodeUp(nd);
						if(ndNext != null)
						{
							ndNext.EnsureVisible();
							break;
						}
						nd = nd.Parent;
					}
				}
			}
			else if(pt.Y > treeView1.ClientSize.Height-treeView1.ItemHeight)
			{
				Dy = pt.Y-y0;
				if(Dy < 0)
					Dy = -Dy;
				Dx = pt.X-x0;
				if(Dx < 0)
					Dx = -Dx;
				if(Dx < Dy)
					Dx = Dy;
				if(Dx > nDeltaDragMove)
				{
					y0 = pt.Y;
					x0 = pt.X;
					// Near the bottom edge, reveals the next node in display order below the one
					// under the pointer.
					nd = treeView1.GetNodeAt(pt);
					if(nd != null)
						nd = FindInvisibleNodeDn(nd);
					if(nd != null)
						nd.EnsureVisible();
				}
			}

			

		}


		/// <summary>
		/// Returns the previous sibling, else the parent, which is the node shown just above in a
		/// tree whose nodes are expanded.
		/// </summary>
		static public System.Windows.Forms.TreeNode FindInvisibleNodeUp(System.Windows.Forms.TreeNode nd0)
		{
			if(nd0.PrevNode != null)
				return nd0.PrevNode;
			return nd0.Parent;
		}

		/// <summary>
		/// Depth-first search for the first child that is not visible, going into visible children;
		/// returns null if every descendant is visible.
		/// </summary>
		static public System.Windows.Forms.TreeNode FindNextInvisibleNode(System.Windows.Forms.TreeNode nd0)
		{
			System.Windows.Forms.TreeNode ndRet = null;
			for(int i=0; i<nd0.Nodes.Count; i++)
			{
				if(nd0.Nodes[i].IsVisible)
				{
					ndRet = FindNextInvisibleNode(nd0.Nodes[i]);
					if(ndRet != null)
						break;
				}
				else
				{
					ndRet = nd0.Nodes[i];
					break;
				}
			}
			return ndRet;
		}
		/// <summary>
		/// Expands nd0 as a side effect, then returns its first child, else its next sibling, else
		/// the next sibling of its nearest ancestor that has one. Returns null at the end of the
		/// tree.
		/// </summary>
		static public System.Windows.Forms.TreeNode FindInvisibleNodeDn(System.Windows.Forms.TreeNode nd0)
		{
			while(nd0 != null)
			{
				nd0.Expand();
				System.Windows.Forms.TreeNode ndRet = nd0.FirstNode;
				if(ndRet != null)
					return ndRet;

				ndRet = nd0.NextNode;
				if(ndRet != null)
					return ndRet;

				while(nd0 != null)
				{
					nd0 = nd0.Parent;
					if(nd0 != null)
					{
						ndRet = nd0.NextNode;
						if(ndRet != null)
							return ndRet;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// True only when ndParent is a proper ancestor of ndChild; a node is not its own parent
		/// here.
		/// </summary>
		static public bool IsParent(System.Windows.Forms.TreeNode ndParent, System.Windows.Forms.TreeNode ndChild)
		{
			System.Windows.Forms.TreeNode nd = ndChild.Parent;
			while(nd != null)
			{
				if(nd == ndParent)
					return true;
				nd = nd.Parent;
			}
			return false;
		}

		private void treeView1_DragLeave (object sender, System.EventArgs e)
		{
			if(ndDrop != null)
			{
				ndDrop.BackColor  = Color.White;
				ndDrop = null;
			}
		}

		private void treeView1_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			try
			{
				Point pt = new Point(e.X, e.Y);
				pt = treeView1.PointToClient(pt);
				System.Windows.Forms.TreeNode nd = treeView1.GetNodeAt(pt);
				// Same target rules as DragOver, checked again because the drop point can differ
				// from the last highlighted node.
				if(nd != null && ndDrag != null && nd != ndDrag && nd.Text != "-" && nd != ndDrag.Parent && !IsParent(ndDrag, nd))
				{
					clsEPMenuItem itSrc = ndDrag.Tag as clsEPMenuItem;
					if(ndDrag.Parent != null)
					{
						clsEPMenuItem itP = ndDrag.Parent.Tag as clsEPMenuItem;
						itP.DeleteItem(itSrc);
						// The node leaves its old collection before nd.Nodes.Add, because a
						// TreeNode can belong to only one tree collection at a time.
						ndDrag.Parent.Nodes.Remove(ndDrag);
					}
					else
					{
						DeleteItem(itSrc);
						treeView1.Nodes.Remove(ndDrag);
					}

					clsEPMenuItem item = nd.Tag as clsEPMenuItem;
					// The moved item becomes the last child of the target, in the tree and in the
					// model.
					nd.Nodes.Add(ndDrag);
					item.AddSubItem(itSrc);
					treeView1.SelectedNode = ndDrag;
				}
			}
			catch(Exception exc)
			{
				clsAppGlobals.NotifyException(this, exc);
			}
			// Runs after both success and a reported exception, so no highlight or drag node is
			// left behind.
			clearDrag();
		}

		void clearDrag()
		{
			if(ndDrop != null)
			{
				ndDrop.BackColor  = Color.White;
				ndDrop = null;
			}
			if(ndDrag != null)
			{
				ndDrag.BackColor  = Color.White;
				ndDrag = null;
			}

		}

		/// <summary>
		/// Clears the press flag and highlights when a click ends without a drag.
		/// </summary>
		private void treeView1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			bMouseDown = false;
			clearDrag();
		}

		private void btMoveToTop_Click(object sender, System.EventArgs e)
		{
			// Only nested items can move; a root item stays where it is.
			if(treeView1.SelectedNode != null && treeView1.SelectedNode.Parent != null)
			{
				System.Windows.Forms.TreeNode nd = treeView1.SelectedNode;
				clsEPMenuItem parent = treeView1.SelectedNode.Parent.Tag as clsEPMenuItem;
				// The model removal uses nd.Index before the node is removed, while that index
				// still matches the item's place. The item is then added at the end of the root
				// list.
				clsEPMenuItem item = parent.DeleteItem(nd.Index);
				nd.Parent.Nodes.RemoveAt(nd.Index);
				treeView1.Nodes.Add(nd);
				addRootItem(item);
				treeView1.SelectedNode = nd;
			}
		}

		private void lblSep_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Saves the press offset inside the separator; MouseMove adds the pointer's offset
			// from it to the separator's top.
			y0 = e.Y;
		}

		private void lblSep_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				// The tree keeps at least 30 px and the separator stays at least 35 px above the
				// description box; the lists fill the space down to it. E.g. description top 424,
				// iTop 300: listBox1 top 304, height 120.
				int iTop = lblSep.Top+e.Y-y0;
				if(iTop > treeView1.Top+30)
				{
					if(iTop < txtDesc.Top-35)
					{
						lblSep.Top = iTop;
						treeView1.Height = iTop-treeView1.Top;

						listBox1.Top = iTop+lblSep.Height;
						listBox1.Height = txtDesc.Top-iTop-lblSep.Height;

						// The event list follows the property list, so both panes share one area.
						listBox2.Location = new Point(listBox1.Left, listBox1.Top);
						listBox2.Size = new Size(listBox1.Width, listBox1.Height);
					}
				}
			}
		}

		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Both panes get the selected item, so switching the radio buttons needs no reload.
			clsEPMenuItem item = e.Node.Tag as clsEPMenuItem;
			if(item != null)
			{
				listBox1.setPerformer(item);
				listBox2.setPerformer(item);
			}
		}

		private void listBox1_OnPropertyChanged(IPerformer sender, int nAssembylIndex, int nTypeIndex, bool bAdding)
		{
			if(nAssembylIndex == 1 && treeView1.SelectedNode != null)
			{	// Property was changed or added, caption could be changed 
				// Refreshes the node text from the item's Caption so the tree shows the edited
				// caption.
				treeView1.SelectedNode.Text = ((clsEPMenuItem)sender).Caption;
			}
		}

		private void rdoProp_CheckedChanged(object sender, System.EventArgs e)
		{
			if(rdoProp.Checked)
			{
				listBox1.Visible = true;
				listBox2.Visible = false;
			}

		}

		private void rdoEvent_CheckedChanged(object sender, System.EventArgs e)
		{
			if(rdoEvent.Checked)
			{
				// The event list starts at its designer position, so it is moved over the property
				// list before it is shown.
				listBox2.Location = new Point(listBox1.Left, listBox1.Top);
				listBox2.Size = new Size(listBox1.Width, listBox1.Height);

				listBox1.Visible = false;
				listBox2.Visible = true;
			}
		}

		private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int nSelIndex = listBox1.SelectedIndex;
			if(nSelIndex >= 0)
			{
				try
				{
					string sDesc = "";
					// Indices at or beyond the performer's Count show an empty description; a
					// failure is reported, not thrown.
					if(nSelIndex < listBox1.objPerformer.Count)
						sDesc = listBox1.objPerformer.GetPropertyDesc(nSelIndex);
					txtDesc.Text = sDesc;
				}
				catch(Exception exc)
				{
					clsAppGlobals.NotifyException(this, exc);
				}
			}
		}
	}
}
