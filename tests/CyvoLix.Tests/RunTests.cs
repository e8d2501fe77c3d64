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
		}
	}
}
