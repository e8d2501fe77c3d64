using System;
using System.Windows.Forms;
using Xunit;

namespace CyvoLix.Tests
{
	public class RunTests
	{
		public RunTests()
		{
			Program.Init();
		}

		private static string BoxText(int pageID)
		{
			return (string)Program.objProject.findPerformer(pageID, SampleProject.BoxID, false, false).getProperty(SampleProject.ID_BoxText, null);
		}

		[Fact]
		public void PageClickRunsThenListShowsSecondPageAndBackReturns()
		{
			Program.Open(SampleProject.Make(true));
			EPForm page1 = Program.Run();
			page1.Show();
			SampleProject.Click(page1);
			Assert.Equal("Clicked", BoxText(page1.ID));
			EPForm page2 = (EPForm)Program.objProject.Performers[1];
			Assert.True(page2.Visible);
			Assert.Same(page2, Program.pageRing.GetCurPage());

			SampleProject.Click(page2);
			Assert.Same(page1, Program.pageRing.GetCurPage());
			Assert.True(page1.Visible);
			Assert.False(page2.Visible);
			page1.Close();

			// a ring of three that has wrapped: of four pages the first is dropped, and the others
			// lie in slots 1, 2 and 0
			clsPageRing ring = new clsPageRing(3);
			EPForm[] f = new EPForm[4];
			for(int i = 0; i < f.Length; i++)
			{
				f[i] = new EPForm();
				f[i].ID = 9001 + i;
				ring.AddPage(f[i]);
			}
			int n = 0;
			ring.ActOnAllPages(delegate(EPForm p) { n++; });
			Assert.Equal(3, n);
			ring.SetCurPage(f[1], false);
			Assert.False(ring.MoveBack());
			Assert.True(ring.RemovePage(f[3]));
			Assert.Same(f[1], ring.GetCurPage());
			Assert.True(ring.RemovePage(f[1]));
			Assert.Same(f[2], ring.FindPageByID(f[2].ID));
		}

		[Fact]
		public void FalseConditionRunsElseList()
		{
			Program.Open(SampleProject.Make(false));
			EPForm page1 = Program.Run();
			SampleProject.Click(page1);
			Assert.Equal("Else", BoxText(page1.ID));
			Assert.False(((EPForm)Program.objProject.Performers[1]).Visible);
		}

		/// <summary>
		/// Page1's Click shows Page2 as a dialog; Page2's Click closes it and its DoubleClick
		/// hides it. Closing and hiding end the dialog, Page1 takes events again, and Page2 shows
		/// as a dialog again.
		/// </summary>
		[Fact]
		public void PageShownAsDialogClosesOrHidesAndShowsAgain()
		{
			FlowProject f = new FlowProject();
			EPForm p2 = f.lib.CreatePage();
			p2.ID = f.page.ID + 1;
			FlowProject.Place(p2, 100, 100, 200, 150);
			f.On(0, FlowProject.IDE_PageClick, f.Task("Click", f.Action("ShowDialog", p2.ID, 0, EPForm.IDM_ShowDialog)));
			f.lib.SaveEventHandler(p2.ID, 0, FlowProject.IDE_PageClick, f.Task("Close", f.Action("Close", p2.ID, 0, EPForm.IDM_Close)), 0);
			f.lib.SaveEventHandler(p2.ID, 0, IDE_PageDblClick, f.Task("Hide", f.Action("Hide", p2.ID, 0, EPForm.IDM_Hide)), 0);
			Program.Open(f.Save("dialog"));
			EPForm page1 = Program.Run();
			page1.Show();
			EPForm dlg = (EPForm)Program.objProject.Performers[1];

			Assert.True(InDialog(page1, dlg, "OnClick"));
			Assert.True(InDialog(page1, dlg, "OnDoubleClick"));
			Assert.True(page1.Enabled);
			Assert.True(InDialog(page1, dlg, "OnClick"));
			Assert.False(dlg.Visible);
			page1.Close();
		}

		private const int IDE_PageDblClick = 109;

		/// <summary>
		/// Clicks page1, whose task shows dlg as a dialog; while it is up, the window manager
		/// activates it and then sEvent is raised on it. True when sEvent's task ended the dialog
		/// (a late Hide ends it otherwise).
		/// </summary>
		private static bool InDialog(EPForm page1, EPForm dlg, string sEvent)
		{
			int ticks = 0;
			Timer t = new Timer();
			t.Interval = 100;
			t.Tick += delegate
			{
				ticks++;
				if(ticks == 1)
					Raise(dlg, "OnActivated");
				else if(ticks == 5)
					Raise(dlg, sEvent);
				else if(ticks == 30)
					dlg.Hide();
			};
			t.Start();
			SampleProject.Click(page1);
			t.Stop();
			return ticks > 1 && ticks < 30;
		}

		private static void Raise(Control c, string sMethod)
		{
			typeof(Form).GetMethod(sMethod, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
		}

		/// <summary>
		/// A missing file or a file that is not a project is told through the program's exception
		/// path: Open returns false, a run ends with exit code 1, the designer starts a new project.
		/// </summary>
		[Fact]
		public void FileThatIsNoProjectIsToldAndRefused()
		{
			string text = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "notaproject.cyv");
			System.IO.File.WriteAllText(text, "text");
			string told = "";
			clsAppGlobals.OnException = delegate(object sender, string sTrace, string sMsg) { told += sMsg; };
			Assert.False(Program.Open(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "nothing.cyv")));
			Assert.Contains("nothing.cyv", told);
			Assert.False(Program.Open(text));
			Assert.Contains("End of Stream", told);

			Program.Main(new string[] { "/run", text });
			Assert.Equal(1, Environment.ExitCode);
			Environment.ExitCode = 0;
			frmDesigner d = Program.Design();
			d.OpenProject(text);
			Assert.Equal("CyvoLix - (new project)", d.Text);
			Assert.Single(Program.objProject.Performers);
			d.Dispose();
		}
	
		[Fact]
		public void TaskEntriesLoadInTheirOrderWhateverOrderTheyAreKept()
		{
			LibItemData lib = new LibItemData();
			string[] names = { "A", "B", "C" };
			int[] orders = { 300, 100, 200 };
			TaskRec t = new TaskRec();
			t.TaskID = 1;
			lib.AddTaskRec(t);
			for(int i = 0; i < names.Length; i++)
			{
				clsAction act = new clsAction();
				act.sName = names[i];
				lib.SaveAction(act);
				TaskActionRec r = new TaskActionRec();
				r.TaskID = 1;
				r.ActionID = act.nID;
				r.Order = orders[i];
				lib.AddTaskActionRec(r);
			}
			lib.LoadTasks();
			clsTask task = lib.GetTask(1, false);
			Assert.Equal(new string[] { "B", "C", "A" }, Array.ConvertAll(task.objActions, a => a.sName));
			// a clone that fails midway leaves nothing behind for the next one
			task.objActions[1] = null;
			Assert.Throws<NullReferenceException>(() => task.Clone());
			task.objActions[1] = new clsAction();
			Assert.Equal(3, ((clsTask)task.Clone()).objActions.Length);
			// a parameter that cannot be written keeps the later ones in their places
			clsAction withParams = new clsAction(), read = new clsAction();
			withParams.addParam(new clsProperty(new System.Diagnostics.Stopwatch()));
			withParams.addParam(new clsProperty(5));
			read.ReadParameters(withParams.WriteParameters());
			Assert.Equal(5, read.methodParams[1].getCoreValue());
		}
	}
}
