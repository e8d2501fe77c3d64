using System;
using System.IO;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The program's start and host: sets the globals the code reads, sends exceptions, log and
	/// trace lines to a log file and stderr instead of a blocking box, joins the hooks of
	/// clsAppGlobals and clsTask to the open project (a LibItemData), the task engine and a page
	/// ring, and plays a project (/run file) or shows a page.
	/// </summary>
	public class Program
	{
		public static string sLogFile = "";
		public static LibItemData objProject = null;
		public static clsPageRing pageRing = new clsPageRing(100);

		[STAThread]
		public static void Main(string[] args)
		{
			Init();
			Application.EnableVisualStyles();
			if(args.Length >= 2 && string.Compare(args[0], "/run", true) == 0)
			{
				// A file that cannot be read as a project ends the run with exit code 1.
				if(!Open(args[1]))
				{
					Environment.ExitCode = 1;
					return;
				}
				Application.Run(Run());
			}
			else
			{
				frmDesigner d = Design();
				dlgLoadTypeFailed failed = clsTypeFiles.Load();
				d.FillTypes();
				if(failed.FileCount > 0)
					clsAppGlobals.ShowModule(failed, null);
				if(args.Length == 1)
					d.OpenProject(args[0]);
				else
					d.NewProject();
				Application.Run(d);
			}
		}

		/// <summary>
		/// The designer window and the hooks the designer parts call: new performer IDs, names,
		/// the property window, design mode for the pages, and the main window's messages.
		/// </summary>
		public static frmDesigner Design()
		{
			clsAppGlobals.RunMode = false;
			frmDesigner d = new frmDesigner();
			// The name check (LibItemData.checkNewName) takes its caption and message from here.
			clsAppGlobals.objMainMsg = new clsUIMessages(35, 0, "System", 9500, "Designer");
			clsAppGlobals.objMainMsg.SetDefault(33, ((IUIText)ep.objButtons).DefaultText(14));
			clsAppGlobals.objMainMsg.SetDefault(34, ((IUIText)ep.objMenus).DefaultText(13));
			clsAppGlobals.GetNewPerformerID = new fnGetIntInfo(GetNewPerformerID);
			clsAppGlobals.onPerformerNameChange = new NotifyFramework(d.RefreshNames);
			clsAppGlobals.hfnOpenPropertyWindow = new EventHandler(d.OpenPropertyWindow);
			clsAppGlobals.InDesignMode = new NotifyFramework(InDesignMode);
			clsAppGlobals.OnGetUIdesigner = new fnGetUIdesigner(GetUIdesigner);
			clsAppGlobals.OnRequestMainForm = new fnGetSpecialFormByID(GetMainForm);
			clsDesignHooks.Hook();
			designer = d;
			return d;
		}
		private static frmDesigner designer = null;
		private static EPForm pageLastNewID = null;
		private static int nLastNewID = 0;
		/// <summary>
		/// The next ID of the page; calls in a row for one page give new IDs also before the
		/// performers they were given to join the page (the menu dialog names several items
		/// before they reach it).
		/// </summary>
		private static int GetNewPerformerID(object sender)
		{
			EPForm page = (EPForm)sender;
			int n = page.GetMaximumIDUsed();
			if(page == pageLastNewID && nLastNewID > n)
				n = nLastNewID;
			pageLastNewID = page;
			nLastNewID = n + 1;
			return nLastNewID;
		}
		private static bool InDesignMode(object sender)
		{
			return !clsAppGlobals.RunMode;
		}
		/// <summary>
		/// The designer told of a performer's changes is the container holding it, if it is one.
		/// </summary>
		private static IEPUIDesigner GetUIdesigner(IPerformer p, EPForm page)
		{
			Control c = p as Control;
			return c == null ? null : c.Parent as IEPUIDesigner;
		}
		private static Form GetMainForm(int ID)
		{
			return designer;
		}

		/// <summary>
		/// The globals and hooks every part of the code expects to find set.
		/// </summary>
		public static void Init()
		{
			clsAppGlobals.sAppFolder = AppDomain.CurrentDomain.BaseDirectory;
			clsAppGlobals.sAppName = "CyvoLix";
			clsUIText.UseDefault = true;
			// Texts start in the default language, the one every multi-language text falls back to.
			clsAppGlobals.nLangCode = 1;
			sLogFile = Path.Combine(Path.GetTempPath(), clsAppGlobals.sAppName + ".log");
			clsAppGlobals.OnException = new NotifyInfo(OnException);
			clsAppGlobals.WriteLog = new fnSingString(WriteLog);
			clsAppGlobals.WriteTrace = new fnSingString(WriteLog);
			clsAppGlobals.RunMode = true;

			clsTask.OnExecuteTask = new fnExecuteTask(clsTaskEngine.ExecuteTask);
			clsTask.OnExecuteAction = new fnExecuteAction(clsTaskEngine.ExecuteAction);
			clsAppGlobals.RequestFindPerformer = new fnFindPerformer(FindPerformer);
			clsAppGlobals.OnLoadEventHandler = new fnLoadEventHandler(LoadEventHandler);
			clsAppGlobals.FillTaskByID = new fnFillTask(FillTask);
			clsAppGlobals.GetPageByID = new fnGetPageByID(GetPage);
			clsAppGlobals.ParsePerformerID = new fnFindPerformerID(ParsePerformerID);
			clsAppGlobals.GetActionTaskID = new fnDBgetActionTaskname(GetActionTaskName);
			clsAppGlobals.GetPageNameByInstanceID = new fnGetnameByID(GetPageName);
			clsAppGlobals.LoadConnectionString = new fnLoadConnectionString(LoadConnection);
			clsAppGlobals.AddPageToPageRing = new fnNotifyFramework(AddPage);
			clsAppGlobals.OnShowPage = new fnIntNotify(OnShowPage);
			clsAppGlobals.OnPageShow = new NotifyFramework(OnPageShow);
			clsAppGlobals.OnPageActivate = new NotifyFramework(OnPageActivate);
			clsAppGlobals.OnRequestQuite = new NotifyFramework(RequestQuit);
			// The kiosk exit key sequence (typed on a page at run time) comes from the setting
			// CYVOLIX_EXITCODE in the environment; without it there is none.
			string exitKeys = Environment.GetEnvironmentVariable("CYVOLIX_EXITCODE");
			if(!string.IsNullOrEmpty(exitKeys))
				clsAppGlobals.SetExitCode(exitKeys);
			clsAppGlobals.objUIText.OnUILanguageChange -= new EventHandler(OnLanguageChange);
			clsAppGlobals.objUIText.OnUILanguageChange += new EventHandler(OnLanguageChange);
			clsTypeFiles.Hook();
		}

		/// <summary>
		/// Loads a project and makes it the one the hooks look in; a file that cannot be read is
		/// told through the program's exception path and false is returned.
		/// </summary>
		public static bool Open(string sFile)
		{
			try
			{
				objProject = clsProjectFile.Load(sFile, new fnLoadedRecords(SetProject));
			}
			catch(Exception ex)
			{
				clsAppGlobals.NotifyException(null, ex);
				return false;
			}
			return true;
		}
		private static void SetProject(LibItemData lib)
		{
			objProject = lib;
			lib.objApp = new clsApplication(pageRing);
		}

		/// <summary>
		/// The first page of the project, made the ring's current page and ready to show.
		/// </summary>
		public static EPForm Run()
		{
			EPForm first = objProject.Performers[0] as EPForm;
			pageRing.SetCurPage(first, false);
			first.OnBeforeShow();
			first.StartOnShow();
			return first;
		}

		#region hooks
		private static IPerformer FindPerformer(int PageID, int ctrlID, bool bCreate, bool bShow)
		{
			if(objProject == null)
				return null;
			return objProject.findPerformer(PageID, ctrlID, bCreate, bShow);
		}
		/// <summary>
		/// The caller gets its own copy of the project's task or action, as a store that loads
		/// one hands out a new one each time: a performer that changes it (PerformerArray
		/// re-targets it per item) does not change the project's.
		/// </summary>
		private static clsTask LoadEventHandler(bool IsAction, int ID)
		{
			clsTask task = objProject == null ? null : objProject.GetTask(ID, IsAction);
			return task == null ? null : (clsTask)task.Clone();
		}
		private static clsTask FillTask(int ID)
		{
			return LoadEventHandler(false, ID);
		}
		private static EPForm GetPage(int PageID)
		{
			return FindPerformer(PageID, 0, false, false) as EPForm;
		}
		/// <summary>
		/// A page is (its ID, 0); the application is (0, 0); any other performer is (its page, its ID).
		/// </summary>
		private static void ParsePerformerID(IPerformer p, out int PageID, out int ctrlID)
		{
			if(p is EPForm)
			{
				PageID = p.ID;
				ctrlID = 0;
			}
			else
			{
				PageID = p.ParentID;
				ctrlID = p.ID;
			}
		}
		private static string GetActionTaskName(int ID, bool IsTask)
		{
			clsTask t = LoadEventHandler(!IsTask, ID);
			return t == null ? "" : t.sTaskName;
		}
		private static string GetPageName(int ID)
		{
			EPForm page = GetPage(ID);
			return page == null ? "" : page.InstanceName;
		}
		private static void LoadConnection(EPConnectionString cnn)
		{
			EPConnectionString saved = objProject == null ? null : objProject.GetDBConnection(cnn.ConnectionID);
			if(saved != null)
			{
				// CopyConnection takes the strings only: a connection read back by its ID also
				// needs its server type, qualifier delimiter, name, account and TOP setting.
				cnn.CopyConnection(saved);
				cnn.Name = saved.Name;
				cnn.ServerType = saved.ServerType;
				cnn.Delimeter = saved.Delimeter;
				cnn.AllowTop = saved.AllowTop;
				cnn.UserAccount = saved.UserAccount;
			}
		}
		private static void AddPage(EPForm frm, IPerformer item)
		{
			pageRing.AddPage(frm);
		}
		private static void OnShowPage(int nID)
		{
			pageRing.SetCurPage(nID);
			pageRing.OnShowPage(nID);
		}
		/// <summary>
		/// The language changed: every performer of the project shows its texts in the new one.
		/// </summary>
		private static void OnLanguageChange(object sender, EventArgs e)
		{
			if(objProject == null)
				return;
			for(int i = 0; objProject.Performers != null && i < objProject.Performers.Length; i++)
				objProject.Performers[i].OnLanguageChange();
			for(int i = 0; objProject.Enablers != null && i < objProject.Enablers.Length; i++)
				objProject.Enablers[i].OnLanguageChange();
		}
		private static bool OnPageShow(object sender)
		{
			EPForm page = sender as EPForm;
			if(page != null)
				page.StartOnShow();
			return true;
		}
		/// <summary>
		/// A page shown as a dialog, also one shown again after it was closed, is loaded and
		/// started when it is activated, as Show does for a shown page.
		/// </summary>
		private static bool OnPageActivate(object sender)
		{
			EPForm page = sender as EPForm;
			if(page != null && clsAppGlobals.RunMode)
			{
				page.bLoaded = true;
				page.StartOnShow();
			}
			return true;
		}
		/// <summary>
		/// The exit key sequence was typed: the project's pages close, which ends a /run.
		/// </summary>
		private static bool RequestQuit(object sender)
		{
			if(objProject != null && objProject.Performers != null)
			{
				for(int i = 0; i < objProject.Performers.Length; i++)
				{
					EPForm page = objProject.Performers[i] as EPForm;
					if(page != null && !page.IsDisposed)
						page.Close();
				}
			}
			return true;
		}
		#endregion

		private static void OnException(object sender, string sTrace, string sMsg)
		{
			WriteLog(sMsg + sTrace);
		}

		public static void WriteLog(string s)
		{
			string line = DateTime.Now.ToString("s") + " " + s;
			Console.Error.WriteLine(line);
			try
			{
				File.AppendAllText(sLogFile, line + Environment.NewLine);
			}
			catch
			{
			}
		}
	}
}
