using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The designer window: the performer types of this assembly to add, the pages of the project
	/// and the performers of the page in design, the property window and the event window. The
	/// page itself shows in its own window in design mode; clicking a performer on it or in the
	/// list selects it, right-clicking opens clsAppGlobals.CreateComponentMenu.
	/// </summary>
	public class frmDesigner : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.ListBox lstTypes;
		private System.Windows.Forms.Button btAdd;
		private System.Windows.Forms.ComboBox cbPages;
		private System.Windows.Forms.Button btNewPage;
		private System.Windows.Forms.ListBox lstPerformers;
		private clsPropertyWnd propWnd;
		private clsEventWnd evtWnd;
		private System.ComponentModel.Container components = null;

		private string sFile = "";
		private EPForm page = null;
		/// <summary>
		/// What Copy took: the bytes of a PerformerSaver, or of a page when bCopiedPage is set.
		/// </summary>
		private static byte[] copied = null;
		private static bool bCopiedPage = false;

		public frmDesigner()
		{
			InitializeComponent();
			clsAssemblyReg reg = new clsAssemblyReg(1, typeof(frmDesigner).Assembly.Location.Replace('/', '\\').ToLower(), 0);
			clsAppGlobals.PerformerFactory.AddAssembly(reg);
			FillTypes();
			propWnd.OnBeforeNameChange += new fnBeforeNamechange(checkNewName);
			lstTypes.FormattingEnabled = true;
			lstTypes.Format += new ListControlConvertEventHandler(typeName_Format);
			lstPerformers.FormattingEnabled = true;
			lstPerformers.Format += new ListControlConvertEventHandler(performerName_Format);
			cbPages.FormattingEnabled = true;
			cbPages.Format += new ListControlConvertEventHandler(performerName_Format);
		}

		private void typeName_Format(object sender, ListControlConvertEventArgs e)
		{
			e.Value = ((clsType)e.ListItem).MyType.Name;
		}

		private void performerName_Format(object sender, ListControlConvertEventArgs e)
		{
			e.Value = ((IPerformer)e.ListItem).InstanceName;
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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.lstTypes = new System.Windows.Forms.ListBox();
			this.btAdd = new System.Windows.Forms.Button();
			this.cbPages = new System.Windows.Forms.ComboBox();
			this.btNewPage = new System.Windows.Forms.Button();
			this.lstPerformers = new System.Windows.Forms.ListBox();
			this.propWnd = new clsPropertyWnd();
			this.evtWnd = new clsEventWnd();
			MenuItem mnuFile = new MenuItem("&File");
			mnuFile.MenuItems.Add(new MenuItem("&New", new EventHandler(this.mnuNew_Click)));
			mnuFile.MenuItems.Add(new MenuItem("&Open...", new EventHandler(this.mnuOpen_Click)));
			mnuFile.MenuItems.Add(new MenuItem("&Save", new EventHandler(this.mnuSave_Click)));
			mnuFile.MenuItems.Add(new MenuItem("Save &as...", new EventHandler(this.mnuSaveAs_Click)));
			mnuFile.MenuItems.Add(new MenuItem("&Run", new EventHandler(this.mnuRun_Click)));
			MenuItem mnuEdit = new MenuItem("&Edit");
			mnuEdit.MenuItems.Add(new MenuItem("&Copy performer", new EventHandler(this.mnuCopy_Click)));
			mnuEdit.MenuItems.Add(new MenuItem("Copy &page", new EventHandler(this.mnuCopyPage_Click)));
			mnuEdit.MenuItems.Add(new MenuItem("&Paste", new EventHandler(this.mnuPaste_Click)));
			this.mainMenu1.MenuItems.Add(mnuFile);
			this.mainMenu1.MenuItems.Add(mnuEdit);
			MenuItem mnuProject = this.mainMenu1.MenuItems.Add("&Project");
			mnuProject.MenuItems.Add(new MenuItem(clsAppGlobals.objUIText.GetText(ep.objUIForms, 58) + "...", new EventHandler(this.mnuTypes_Click)));
			// 
			// lstTypes
			// 
			this.lstTypes.Location = new System.Drawing.Point(8, 8);
			this.lstTypes.Size = new System.Drawing.Size(170, 420);
			this.lstTypes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.lstTypes.DoubleClick += new System.EventHandler(this.btAdd_Click);
			// 
			// btAdd
			// 
			this.btAdd.Location = new System.Drawing.Point(8, 436);
			this.btAdd.Size = new System.Drawing.Size(170, 24);
			this.btAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.btAdd.Text = "Add to page";
			this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
			// 
			// cbPages
			// 
			this.cbPages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPages.Location = new System.Drawing.Point(186, 8);
			this.cbPages.Size = new System.Drawing.Size(130, 21);
			this.cbPages.SelectedIndexChanged += new System.EventHandler(this.cbPages_SelectedIndexChanged);
			// 
			// btNewPage
			// 
			this.btNewPage.Location = new System.Drawing.Point(320, 7);
			this.btNewPage.Size = new System.Drawing.Size(76, 23);
			this.btNewPage.Text = "New page";
			this.btNewPage.Click += new System.EventHandler(this.btNewPage_Click);
			// 
			// lstPerformers
			// 
			this.lstPerformers.Location = new System.Drawing.Point(186, 36);
			this.lstPerformers.Size = new System.Drawing.Size(210, 424);
			this.lstPerformers.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.lstPerformers.SelectedIndexChanged += new System.EventHandler(this.lstPerformers_SelectedIndexChanged);
			this.lstPerformers.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lstPerformers_MouseUp);
			// 
			// propWnd
			// 
			this.propWnd.Location = new System.Drawing.Point(404, 8);
			this.propWnd.Size = new System.Drawing.Size(300, 280);
			this.propWnd.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			// 
			// evtWnd
			// 
			this.evtWnd.Location = new System.Drawing.Point(404, 296);
			this.evtWnd.Size = new System.Drawing.Size(300, 164);
			this.evtWnd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			// 
			// frmDesigner
			// 
			this.ClientSize = new System.Drawing.Size(712, 468);
			this.Controls.Add(this.lstTypes);
			this.Controls.Add(this.btAdd);
			this.Controls.Add(this.cbPages);
			this.Controls.Add(this.btNewPage);
			this.Controls.Add(this.lstPerformers);
			this.Controls.Add(this.propWnd);
			this.Controls.Add(this.evtWnd);
			this.Menu = this.mainMenu1;
			this.Name = "frmDesigner";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Location = new System.Drawing.Point(300, 0);
		}
		#endregion

		public static LibItemData Project
		{
			get { return Program.objProject; }
		}

		/// <summary>
		/// A project with one empty page.
		/// </summary>
		public void NewProject()
		{
			LibItemData lib = new LibItemData();
			lib.ItemType = LibItemData.ITEMTYPE_PAGE;
			lib.ItemID = 1;
			lib.ItemName = "Project";
			Program.objProject = lib;
			lib.objApp = new clsApplication(Program.pageRing);
			lib.CreatePage();
			setProject("");
		}

		public void OpenProject(string file)
		{
			// A file that cannot be read leaves a new project in the designer.
			if(Program.Open(file))
				setProject(file);
			else
				NewProject();
		}

		private void setProject(string file)
		{
			sFile = file;
			Text = "CyvoLix - " + (file.Length == 0 ? "(new project)" : file);
			cbPages.Items.Clear();
			for(int i = 0; i < Project.Performers.Length; i++)
				cbPages.Items.Add(Project.Performers[i]);
			clsPropLanguageDesc.languageSels = clsAppGlobals.OnGetLanuagesInUse();
			cbPages.SelectedIndex = 0;
		}

		/// <summary>
		/// Shows a page in design in its own window, hiding the one designed before.
		/// </summary>
		private void designPage(EPForm p)
		{
			if(page != null && page != p)
				page.Hide();
			page = p;
			if(p.Owner == null)
			{
				p.CheckDeserialize();
				p.Owner = this;
				hookControls(p);
			}
			p.Show();
			fillPerformers();
			select(p);
		}

		/// <summary>
		/// Performers on the page select themselves when clicked and open the component menu on
		/// a right click.
		/// </summary>
		private void hookControls(Control c)
		{
			c.MouseUp += new MouseEventHandler(performer_MouseUp);
			for(int i = 0; i < c.Controls.Count; i++)
				hookControls(c.Controls[i]);
		}

		private void fillPerformers()
		{
			lstPerformers.Items.Clear();
			lstPerformers.Items.Add(page);
			addControls(page);
			if(page.Children != null)
			{
				for(int i = 0; i < page.Children.Length; i++)
					lstPerformers.Items.Add(page.Children[i]);
			}
			lstPerformers.Items.Add(Project.objApp);
		}
		private void addControls(Control c)
		{
			for(int i = 0; i < c.Controls.Count; i++)
			{
				if(c.Controls[i] is IPerformer)
					lstPerformers.Items.Add(c.Controls[i]);
				addControls(c.Controls[i]);
			}
		}

		private void select(IPerformer p)
		{
			if(lstPerformers.SelectedItem != p)
				lstPerformers.SelectedItem = p;
			propWnd.setPerformer(p);
			evtWnd.setPerformer(p);
		}

		private IPerformer selected
		{
			get { return lstPerformers.SelectedItem as IPerformer; }
		}

		private void showMenu(IPerformer p, Control c, Point pt)
		{
			EventHandler onDelete = null;
			if(p != page && p != Project.objApp)
				onDelete = new EventHandler(mnuDelete_Click);
			ContextMenu mnu = clsAppGlobals.CreateComponentMenu(onDelete, null, p, this, 1);
			mnu.Show(c, pt);
		}

		#region adding, deleting, copying and pasting performers
		/// <summary>
		/// Gives a performer new to the page its ID, the page as its parent and a name from its
		/// type and ID, and puts it on the page: a control among the page's controls, any other
		/// performer among its children.
		/// </summary>
		public IPerformer AddToPage(IPerformer p, bool bNew)
		{
			int nID = clsAppGlobals.GetNewPerformerID(page);
			p.ID = nID;
			p.ParentID = page.ID;
			p.InstanceName = p.StaticTypeName + nID.ToString();
			if(bNew)
				p.setDefault();
			else
				p.setProperty(0, null, p.InstanceName);
			Control c = p as Control;
			if(c != null)
			{
				page.Controls.Add(c);
				c.BringToFront();
				hookControls(c);
			}
			else
			{
				page.AddChildPerformer(p);
			}
			page.Changed = true;
			fillPerformers();
			select(p);
			return p;
		}

		private void btAdd_Click(object sender, System.EventArgs e)
		{
			if(lstTypes.SelectedIndex >= 0 && page != null)
			{
				clsIPerformerTypes f = clsAppGlobals.PerformerFactory;
				int n = lstTypes.SelectedIndex;
				int a = 0;
				for(; a < f.Count && n >= f[a].Count; a++)
					n -= f[a].Count;
				IPerformer p = f.MakeObject(a, n) as IPerformer;
				if(p != null)
					AddToPage(p, true);
			}
		}

		/// <summary>
		/// The types of every registered performer-type file, file by file.
		/// </summary>
		public void FillTypes()
		{
			lstTypes.Items.Clear();
			for(int a = 0; a < clsAppGlobals.PerformerFactory.Count; a++)
			{
				for(int i = 0; i < clsAppGlobals.PerformerFactory[a].Count; i++)
					lstTypes.Items.Add(clsAppGlobals.PerformerFactory[a][i]);
			}
		}

		private void mnuTypes_Click(object sender, System.EventArgs e)
		{
			clsAppGlobals.PerformerFactory.ShowManageDialog(this);
			FillTypes();
		}

		private void mnuDelete_Click(object sender, System.EventArgs e)
		{
			IPerformer p = selected;
			if(p == null || p == page || p == Project.objApp)
				return;
			Control c = p as Control;
			if(c != null)
				c.Parent.Controls.Remove(c);
			else
				page.DeleteChildPerformerByID(p.ID);
			page.Changed = true;
			fillPerformers();
			select(page);
		}

		private void mnuCopy_Click(object sender, System.EventArgs e)
		{
			IPerformer p = selected;
			if(p != null && p != page && p != Project.objApp)
				Copy(p);
		}

		public void Copy(IPerformer p)
		{
			copied = new PerformerSaver(new IPerformer[] { p }, page.ID).Data;
			bCopiedPage = false;
		}

		private void mnuCopyPage_Click(object sender, System.EventArgs e)
		{
			if(page != null)
				CopyPage(page);
		}

		public void CopyPage(EPForm p)
		{
			copied = new PageData(p).Data;
			bCopiedPage = true;
		}

		/// <summary>
		/// A copied page becomes a new page of the project; copied performers join the page in
		/// design with new IDs and names.
		/// </summary>
		private void mnuPaste_Click(object sender, System.EventArgs e)
		{
			Paste();
		}

		public void Paste()
		{
			if(copied == null)
				return;
			if(bCopiedPage)
			{
				PageData pd = new PageData();
				pd.Data = copied;
				EPForm p = pd.GetPage();
				if(p == null)
					return;
				EPForm fresh = Project.CreatePage();
				p.ID = fresh.ID;
				p.InstanceName = fresh.InstanceName;
				p.PageTemplateName = fresh.PageTemplateName;
				Project.Performers[Project.Performers.Length - 1] = p;
				EPForm.SetControlParentID(p);
				cbPages.Items.Add(p);
				cbPages.SelectedItem = p;
			}
			else
			{
				PerformerSaver saver = new PerformerSaver();
				saver.Data = copied;
				IPerformer[] ps = saver.GetPerformers();
				for(int i = 0; ps != null && i < ps.Length; i++)
				{
					ps[i].OnDeserialize();
					AddToPage(ps[i], false);
				}
			}
		}
		#endregion

		#region events of the window
		private void cbPages_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			EPForm p = cbPages.SelectedItem as EPForm;
			if(p != null)
				designPage(p);
		}

		private void btNewPage_Click(object sender, System.EventArgs e)
		{
			EPForm p = Project.CreatePage();
			cbPages.Items.Add(p);
			cbPages.SelectedItem = p;
		}

		private void lstPerformers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(selected != null)
				select(selected);
		}

		private void lstPerformers_MouseUp(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right && selected != null)
				showMenu(selected, lstPerformers, new Point(e.X, e.Y));
		}

		/// <summary>
		/// A click on the page or on a control selects the performer it belongs to.
		/// </summary>
		private void performer_MouseUp(object sender, MouseEventArgs e)
		{
			Control c = sender as Control;
			while(c != null && !(c is IPerformer))
				c = c.Parent;
			if(c == null)
				return;
			select((IPerformer)c);
			if(e.Button == MouseButtons.Right)
				showMenu((IPerformer)c, (Control)sender, new Point(e.X, e.Y));
		}

		private void checkNewName(object sender, NameEventArgs e, Form dlgOwner)
		{
			Project.checkNewName(sender, e, dlgOwner);
		}

		/// <summary>
		/// After a rename the lists show the new name.
		/// </summary>
		public bool RefreshNames(object sender)
		{
			object sel = lstPerformers.SelectedItem;
			fillPerformers();
			lstPerformers.SelectedItem = sel;
			for(int i = 0; i < cbPages.Items.Count; i++)
				cbPages.Items[i] = cbPages.Items[i];
			return true;
		}

		/// <summary>
		/// Edit properties on the component menu: the performer the item carries is shown.
		/// </summary>
		public void OpenPropertyWindow(object sender, EventArgs e)
		{
			MenuItemObject mnu = sender as MenuItemObject;
			IPerformer p = mnu == null ? null : mnu.data as IPerformer;
			if(p != null)
				select(p);
			propWnd.Focus();
		}
		#endregion

		#region File
		private void mnuNew_Click(object sender, System.EventArgs e)
		{
			closePages();
			NewProject();
		}

		private void mnuOpen_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "Projects (*.cyv)|*.cyv|All files|*.*";
			if(dlg.ShowDialog(this) == DialogResult.OK)
			{
				closePages();
				OpenProject(dlg.FileName);
			}
		}

		private void mnuSave_Click(object sender, System.EventArgs e)
		{
			if(sFile.Length == 0)
				mnuSaveAs_Click(sender, e);
			else
				Save(sFile);
		}

		private void mnuSaveAs_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "Projects (*.cyv)|*.cyv|All files|*.*";
			if(dlg.ShowDialog(this) == DialogResult.OK)
				Save(dlg.FileName);
		}

		public void Save(string file)
		{
			clsProjectFile.Save(Project, file);
			sFile = file;
			Text = "CyvoLix - " + file;
		}

		/// <summary>
		/// Saves the project and plays it in a program of its own (CyvoLix.exe /run).
		/// </summary>
		private void mnuRun_Click(object sender, System.EventArgs e)
		{
			if(sFile.Length == 0)
				mnuSaveAs_Click(sender, e);
			else
				Save(sFile);
			if(sFile.Length > 0)
				Process.Start(Application.ExecutablePath, "/run \"" + sFile + "\"");
		}

		private void closePages()
		{
			propWnd.removePerformer();
			evtWnd.RemovePerformer();
			for(int i = 0; Project != null && Project.Performers != null && i < Project.Performers.Length; i++)
				((EPForm)Project.Performers[i]).Dispose();
			page = null;
		}
		#endregion
	}
}
