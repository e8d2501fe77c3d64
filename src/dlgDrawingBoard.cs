using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits the drawings of a page (LoadData(clsDrawingList), result in lstDrawings) or the
	/// shapes of a hot-spot (LoadData(Hotspots), result in lstShapes) on a copy of the list: new
	/// drawings are made with the mouse on the board (dlgDrawings), the selected one is moved or
	/// reshaped with the mouse and its properties are edited in the property list.
	/// </summary>
	public class dlgDrawingBoard : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel pnlTools;
		private System.Windows.Forms.ListBox lstItems;
		private System.Windows.Forms.Button btNew;
		private System.Windows.Forms.Button btEdit;
		private System.Windows.Forms.Button btDelete;
		private System.Windows.Forms.Button btUp;
		private System.Windows.Forms.Button btDown;
		private System.Windows.Forms.Label lblHelp;
		private CyvoLix.clsPropertyWnd pWnd;
		private System.Windows.Forms.Button btPage;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Panel pnlBoard;
		private CyvoLix.dlgDrawings board;
		private System.ComponentModel.Container components = null;

		public clsDrawingList lstDrawings = null;
		public clsDrawingList lstShapes = null;
		/// <summary>
		/// The page's background picture, shown behind the drawings.
		/// </summary>
		public Image imgBK = null;
		public int PageID = 0;
		/// <summary>
		/// The report page size of the page; the Page size button changes it.
		/// </summary>
		public PageAttrs Attrs = null;

		private bool bHotspots = false;
		private bool bLoading = false;
		private Form frmPage = null;
		private const string HELP = "Click a drawing to select it, then drag it or its marks. Double-click to edit it.";

		public dlgDrawingBoard()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.pnlTools = new System.Windows.Forms.Panel();
			this.lstItems = new System.Windows.Forms.ListBox();
			this.btNew = new System.Windows.Forms.Button();
			this.btEdit = new System.Windows.Forms.Button();
			this.btDelete = new System.Windows.Forms.Button();
			this.btUp = new System.Windows.Forms.Button();
			this.btDown = new System.Windows.Forms.Button();
			this.lblHelp = new System.Windows.Forms.Label();
			this.pWnd = new CyvoLix.clsPropertyWnd();
			this.btPage = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.pnlBoard = new System.Windows.Forms.Panel();
			this.board = new CyvoLix.dlgDrawings();
			this.pnlTools.SuspendLayout();
			this.pnlBoard.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlTools
			// 
			this.pnlTools.Controls.Add(this.btCancel);
			this.pnlTools.Controls.Add(this.btOK);
			this.pnlTools.Controls.Add(this.btPage);
			this.pnlTools.Controls.Add(this.pWnd);
			this.pnlTools.Controls.Add(this.lblHelp);
			this.pnlTools.Controls.Add(this.btDown);
			this.pnlTools.Controls.Add(this.btUp);
			this.pnlTools.Controls.Add(this.btDelete);
			this.pnlTools.Controls.Add(this.btEdit);
			this.pnlTools.Controls.Add(this.btNew);
			this.pnlTools.Controls.Add(this.lstItems);
			this.pnlTools.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlTools.Location = new System.Drawing.Point(0, 0);
			this.pnlTools.Name = "pnlTools";
			this.pnlTools.Size = new System.Drawing.Size(210, 560);
			this.pnlTools.TabIndex = 0;
			// 
			// lstItems
			// 
			this.lstItems.Location = new System.Drawing.Point(5, 5);
			this.lstItems.Name = "lstItems";
			this.lstItems.Size = new System.Drawing.Size(200, 160);
			this.lstItems.TabIndex = 0;
			this.lstItems.SelectedIndexChanged += new System.EventHandler(this.lstItems_SelectedIndexChanged);
			this.lstItems.DoubleClick += new System.EventHandler(this.btEdit_Click);
			// 
			// btNew
			// 
			this.btNew.Location = new System.Drawing.Point(5, 170);
			this.btNew.Name = "btNew";
			this.btNew.Size = new System.Drawing.Size(64, 23);
			this.btNew.TabIndex = 1;
			this.btNew.Text = "New...";
			this.btNew.Click += new System.EventHandler(this.btNew_Click);
			// 
			// btEdit
			// 
			this.btEdit.Location = new System.Drawing.Point(73, 170);
			this.btEdit.Name = "btEdit";
			this.btEdit.Size = new System.Drawing.Size(64, 23);
			this.btEdit.TabIndex = 2;
			this.btEdit.Text = "Edit...";
			this.btEdit.Click += new System.EventHandler(this.btEdit_Click);
			// 
			// btDelete
			// 
			this.btDelete.Location = new System.Drawing.Point(141, 170);
			this.btDelete.Name = "btDelete";
			this.btDelete.Size = new System.Drawing.Size(64, 23);
			this.btDelete.TabIndex = 3;
			this.btDelete.Text = "Delete";
			this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
			// 
			// btUp
			// 
			this.btUp.Location = new System.Drawing.Point(5, 198);
			this.btUp.Name = "btUp";
			this.btUp.Size = new System.Drawing.Size(98, 23);
			this.btUp.TabIndex = 4;
			this.btUp.Text = "Move up";
			this.btUp.Click += new System.EventHandler(this.btUp_Click);
			// 
			// btDown
			// 
			this.btDown.Location = new System.Drawing.Point(107, 198);
			this.btDown.Name = "btDown";
			this.btDown.Size = new System.Drawing.Size(98, 23);
			this.btDown.TabIndex = 5;
			this.btDown.Text = "Move down";
			this.btDown.Click += new System.EventHandler(this.btDown_Click);
			// 
			// lblHelp
			// 
			this.lblHelp.Location = new System.Drawing.Point(5, 226);
			this.lblHelp.Name = "lblHelp";
			this.lblHelp.Size = new System.Drawing.Size(200, 56);
			this.lblHelp.TabIndex = 6;
			this.lblHelp.Text = HELP;
			// 
			// pWnd
			// 
			this.pWnd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.pWnd.Location = new System.Drawing.Point(5, 286);
			this.pWnd.Name = "pWnd";
			this.pWnd.Size = new System.Drawing.Size(200, 200);
			this.pWnd.TabIndex = 7;
			this.pWnd.OnPropertyChanged += new CyvoLix.NotifyFrameworkControlChange(this.pWnd_OnPropertyChanged);
			// 
			// btPage
			// 
			this.btPage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btPage.Location = new System.Drawing.Point(5, 494);
			this.btPage.Name = "btPage";
			this.btPage.Size = new System.Drawing.Size(200, 23);
			this.btPage.TabIndex = 8;
			this.btPage.Text = "Report page size...";
			this.btPage.Click += new System.EventHandler(this.btPage_Click);
			// 
			// btOK
			// 
			this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btOK.Location = new System.Drawing.Point(5, 528);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(98, 23);
			this.btOK.TabIndex = 9;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btCancel.Location = new System.Drawing.Point(107, 528);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(98, 23);
			this.btCancel.TabIndex = 10;
			this.btCancel.Text = "Cancel";
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// pnlBoard
			// 
			this.pnlBoard.AutoScroll = true;
			this.pnlBoard.BackColor = System.Drawing.SystemColors.ControlDark;
			this.pnlBoard.Controls.Add(this.board);
			this.pnlBoard.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlBoard.Location = new System.Drawing.Point(210, 0);
			this.pnlBoard.Name = "pnlBoard";
			this.pnlBoard.Size = new System.Drawing.Size(590, 560);
			this.pnlBoard.TabIndex = 1;
			// 
			// board
			// 
			this.board.Location = new System.Drawing.Point(0, 0);
			this.board.Name = "board";
			this.board.Visible = true;
			this.board.SelectionChanged += new System.EventHandler(this.board_SelectionChanged);
			this.board.DrawingChanged += new System.EventHandler(this.board_DrawingChanged);
			// 
			// dlgDrawingBoard
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(800, 560);
			this.Controls.Add(this.pnlBoard);
			this.Controls.Add(this.pnlTools);
			this.MinimizeBox = false;
			this.Name = "dlgDrawingBoard";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Drawings";
			this.pnlTools.ResumeLayout(false);
			this.pnlBoard.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Mono disables every other form while a dialog is modal, this one's board too (a form
		/// inside it), so the board is enabled again once the dialog shows.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			board.Enabled = false;
			board.Enabled = true;
		}

		/// <summary>
		/// The drawings of the page PageID; the board takes the page's size and color when the page
		/// can be found.
		/// </summary>
		public void LoadData(clsDrawingList lst)
		{
			lstDrawings = lst.Clone();
			if(clsAppGlobals.RequestFindPerformer != null)
				frmPage = clsAppGlobals.RequestFindPerformer(PageID, 0, false, false) as Form;
			Size sz = new Size(640, 480);
			if(frmPage != null)
			{
				sz = frmPage.ClientSize;
				board.BackColor = frmPage.BackColor;
			}
			else if(imgBK != null)
			{
				sz = imgBK.Size;
			}
			if(Attrs != null)
			{
				// Room for the whole report page (at 96 dots per inch).
				sz.Width = Math.Max(sz.Width, Attrs.PageWidthPixel(96f) + 1);
				sz.Height = Math.Max(sz.Height, Attrs.PageHeightPixel(96f) + 1);
			}
			start(lstDrawings, sz);
		}

		/// <summary>
		/// The shapes of a hot-spot, on a board of the hot-spot's size.
		/// </summary>
		public void LoadData(Hotspots h)
		{
			bHotspots = true;
			btPage.Visible = false;
			lstShapes = h.GetDrawings().Clone();
			start(lstShapes, h.Size);
		}

		private void start(clsDrawingList lst, Size sz)
		{
			board.lstDrawings = lst;
			board.imgBK = imgBK;
			board.Attrs = Attrs;
			board.ClientSize = sz;
			for(int i=0;i<lst.Count;i++)
				lst[i].SetDesignerPage(board);
			fillList();
		}

		/// <summary>
		/// Finds a drawing of this board while it is open (PageID, ctrlID = drawing ID); null
		/// for anything else.
		/// </summary>
		public IPerformer FindPerformer(int PageID, int ctrlID, bool bCreate, bool bShow)
		{
			if(PageID == this.PageID && board.lstDrawings != null)
				return board.lstDrawings.FindDrawingByID(ctrlID);
			return null;
		}

		private void fillList()
		{
			bLoading = true;
			lstItems.Items.Clear();
			for(int i=0;i<board.lstDrawings.Count;i++)
				lstItems.Items.Add(board.lstDrawings[i]);
			lstItems.SelectedItem = board.SelectedDrawing;
			bLoading = false;
		}

		private void board_SelectionChanged(object sender, System.EventArgs e)
		{
			fillList();
			lblHelp.Text = HELP;
			if(board.SelectedDrawing != null)
				pWnd.setPerformer(board.SelectedDrawing);
			else
				pWnd.removePerformer();
		}

		private void board_DrawingChanged(object sender, System.EventArgs e)
		{
			fillList();
			pWnd.Invalidate();
		}

		private void pWnd_OnPropertyChanged(IPerformer sender, int nAssembylIndex, int nTypeIndex, bool bAdding)
		{
			fillList();
			board.Invalidate();
		}

		private void lstItems_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!bLoading)
				board.SelectDrawing(lstItems.SelectedItem as clsDrawing);
		}

		private void btNew_Click(object sender, System.EventArgs e)
		{
			dlgNewDrawing dlg = new dlgNewDrawing();
			dlg.LoadData(bHotspots);
			if(clsAppGlobals.ShowModule(dlg, this) == DialogResult.OK)
			{
				board.StartNew(dlg.objRet);
				lblHelp.Text = dlg.objRet.Help() + " A right click gives it up.";
			}
		}

		private void btEdit_Click(object sender, System.EventArgs e)
		{
			if(board.SelectedDrawing != null)
				board.EditDrawing(board.SelectedDrawing);
		}

		private void btDelete_Click(object sender, System.EventArgs e)
		{
			clsDrawing d = board.SelectedDrawing;
			if(d != null)
			{
				board.lstDrawings.Remove(d);
				board.SelectDrawing(null);
			}
		}

		/// <summary>
		/// The order matters: an origin or a rotation changes the drawings after it.
		/// </summary>
		private void move(int nBy)
		{
			clsDrawing d = board.SelectedDrawing;
			if(d != null)
			{
				int i = board.lstDrawings.IndexOf(d) + nBy;
				if(i >= 0 && i < board.lstDrawings.Count)
				{
					board.lstDrawings.Remove(d);
					board.lstDrawings.Insert(i, d);
					board.SelectDrawing(d);
				}
			}
		}

		private void btUp_Click(object sender, System.EventArgs e)
		{
			move(-1);
		}

		private void btDown_Click(object sender, System.EventArgs e)
		{
			move(1);
		}

		private void btPage_Click(object sender, System.EventArgs e)
		{
			PropPrintPageSizeDesc desc = new PropPrintPageSizeDesc(0, false, Attrs);
			object v = Attrs;
			desc.showSelectionDialog(this, ref v);
			Attrs = PropPrintPageSize.ToPageAttrs(v);
			board.Attrs = Attrs;
			board.Width = Math.Max(board.Width, Attrs.PageWidthPixel(96f) + 1);
			board.Height = Math.Max(board.Height, Attrs.PageHeightPixel(96f) + 1);
			board.Invalidate();
		}

		/// <summary>
		/// The drawings go back to the page, which repaints them from now on.
		/// </summary>
		private void btOK_Click(object sender, System.EventArgs e)
		{
			board.CancelNew();
			for(int i=0;i<board.lstDrawings.Count;i++)
				board.lstDrawings[i].SetDesignerPage(frmPage);
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		private void btCancel_Click(object sender, System.EventArgs e)
		{
			board.CancelNew();
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Close();
		}
	}
}
