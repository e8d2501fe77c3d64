using System;
using Xunit;

namespace CyvoLix.Tests
{
	public class PageTests
	{
		public PageTests()
		{
			Program.Init();
		}

		[Fact]
		public void PageComesBackFromMemoryWithItsProperties()
		{
			EPForm page = new EPForm();
			IProperties props = page;
			props.setProperty(EPForm.ID_Text, null, "Welcome");
			props.setProperty(EPForm.ID_Width, null, 321);
			byte[] bs = page.CopyToMem();

			IProperties copy = EPForm.GetFromMem(bs, 7);
			Assert.Equal("Welcome", copy.getProperty(EPForm.ID_Text, null));
			Assert.Equal(321, clsProperty.ToInt(copy.getProperty(EPForm.ID_Width, null)));
		}
	}
}
