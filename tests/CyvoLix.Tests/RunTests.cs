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
	}
}
