using System;
using System.IO;
using Xunit;

namespace CyvoLix.Tests
{
	/// <summary>
	/// The utility performers (EPConfig, TextMaker, EPDateTime, EPFolder, client settings) in
	/// projects played through the start, and the rules of the INI stand-in (stubs/kernel32.c)
	/// as EPConfig and EPIniFile use it.
	/// </summary>
	public class UtilityTests
	{
		private static readonly string dir = Path.Combine(Path.GetTempPath(), "CyvoLixUtilityTests");

		public UtilityTests()
		{
			Program.Init();
			Directory.CreateDirectory(dir);
		}

		private static string Ini(string name, string text)
		{
			string file = Path.Combine(dir, name);
			File.WriteAllText(file, text);
			return file;
		}

		[Fact]
		public void ConfigWritesValueAndSectionKeyAndReadsThemBack()
		{
			string ini = Ini("config.ini", "[Window]\nTitle=Old\n");
			UtilityProject p = new UtilityProject("Config");
			p.Box(1, 0, "");
			IProperties cfg = p.Add(new EPConfig(), 10);
			cfg.setProperty(1, null, ini);
			cfg.setProperty(2, null, "Window");
			cfg.setProperty(3, null, "Title");
			int write = p.SetProp(10, 0, 4, null, new clsProperty("New"));
			int count = p.SetProp(10, 0, 6, "Count", new clsProperty("3"));
			p.On(UtilityProject.IDE_PageClick, p.Task("WriteIni", write, count, p.Show(1, p.Ref(10, 6, "Title"))));

			EPForm page = UtilityProject.Play(p.Save("config"));
			SampleProject.Click(page);
			Assert.Equal("New", UtilityProject.Text(1));
			Assert.Equal("[Window]\nTitle=New\nCount=3\n", File.ReadAllText(ini));
			page.Close();
		}
	}
}
