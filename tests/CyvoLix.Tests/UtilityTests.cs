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
			// Mono's LocalMachine registry for these tests, not the machine's (read when first used).
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(dir, "registry"));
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
			cfg.setProperty(1, null, ini);				// Filename
			cfg.setProperty(2, null, "Window");		// Section
			cfg.setProperty(3, null, "Title");		// Item
			int write = p.SetProp(10, 0, 4, null, new clsProperty("New"));		// Value
			int count = p.SetProp(10, 0, 6, "Count", new clsProperty("3"));	// section [Window], key Count
			p.On(UtilityProject.IDE_PageClick, p.Task("WriteIni", write, count, p.Show(1, p.Ref(10, 6, "Title"))));

			EPForm page = UtilityProject.Play(p.Save("config"));
			SampleProject.Click(page);
			Assert.Equal("New", UtilityProject.Text(1));
			Assert.Equal("[Window]\nTitle=New\nCount=3\n", File.ReadAllText(ini));
			page.Close();
		}

		[Fact]
		public void TextMakerFillsTemplateFieldsFoundByRecreateFields()
		{
			UtilityProject p = new UtilityProject("TextMaker");
			p.Box(1, 0, "");
			p.Box(2, 1, "Bob");
			IProperties tm = p.Add(new clsTextMaker(), 20);
			clsTextTemplate t = new clsTextTemplate();
			t.template = "Dear [Name], [] from [From].";
			tm.GetDescObject(1).objProperty.setProperty(t);		// Template, as dlgPropString gives it
			int fields = p.Call(20, 6);		// RecreateFields
			int name = p.SetProp(20, 2, 6, null, new clsProperty("Ann"));		// field [Name]
			int from = p.SetProp(20, 2, 7, null, p.Ref(2, UtilityProject.ID_BoxText, null));	// field [From]
			int make = p.Call(20, 0, p.Ref(1, UtilityProject.ID_BoxText, null));		// MakeText into box 1
			p.On(UtilityProject.IDE_PageClick, p.Task("Make", fields, name, from, make));

			EPForm page = UtilityProject.Play(p.Save("textmaker"));
			SampleProject.Click(page);
			Assert.Equal("Dear Ann, [] from Bob.", UtilityProject.Text(1));
			page.Close();
		}

		[Fact]
		public void DateTimeGivesItsDateParts()
		{
			UtilityProject p = new UtilityProject("DateTime");
			p.Box(1, 0, "");
			p.Box(2, 1, "");
			EPDateTime dt = p.Add(new EPDateTime(), 30);
			UtilityProject.Place(dt, 10, 100, 200, 24);
			p.page.Controls.Add(dt);
			((IProperties)dt).setProperty(9, null, new DateTime(2024, 3, 15, 10, 30, 0));		// Datetime
			p.On(UtilityProject.IDE_PageClick, p.Task("Parts", p.Show(1, p.Ref(30, 39, null)), p.Show(2, p.Ref(30, 43, null))));	// Year, WeekOfYear

			EPForm page = UtilityProject.Play(p.Save("datetime"));
			SampleProject.Click(page);
			Assert.Equal("2024", UtilityProject.Text(1));
			Assert.Equal("11", UtilityProject.Text(2));
			page.Close();
		}

		[Fact]
		public void DateTimeInClockModeRedrawsOnItsTimerUntilTheRateIsZero()
		{
			EPDateTime dt = new EPDateTime();
			IProperties p = dt;
			p.setProperty(26, null, "HH:mm:ss.fff");	// Format
			p.setProperty(28, null, true);		// CurrentTime
			string first = dt.Text;
			p.setProperty(30, null, 20L);		// RefreshRate
			System.Threading.Thread.Sleep(300);
			Assert.NotEqual(first, dt.Text);
			Assert.True(DateTime.Now - (DateTime)p.getProperty(9, null) < TimeSpan.FromSeconds(1));
			p.setProperty(30, null, 0L);
			System.Threading.Thread.Sleep(100);
			string stopped = dt.Text;
			System.Threading.Thread.Sleep(200);
			Assert.Equal(stopped, dt.Text);
		}

		[Fact]
		public void FolderIsCreatedMovedAndActedOnPerSubFolder()
		{
			string a = Path.Combine(dir, "A"), b = Path.Combine(dir, "B");
			if(Directory.Exists(a)) Directory.Delete(a, true);
			if(Directory.Exists(b)) Directory.Delete(b, true);
			UtilityProject p = new UtilityProject("Folder");
			p.Box(1, 0, "");
			IProperties f = p.Add(new EPFolder(), 40);
			f.setProperty(1, null, Path.Combine(a, "Sub"));		// Folder
			int create = p.Call(40, 2);		// Create
			int toA = p.SetProp(40, 0, 1, null, new clsProperty(a));
			int move = p.Call(40, 8, new clsProperty(b));		// MoveTo
			int toB = p.SetProp(40, 0, 1, null, new clsProperty(b));
			int each = p.Task("EachFolder", p.Show(1, p.Ref(40, 9, null)));		// ActionFolder
			int act = p.Call(40, 6, UtilityProject.Actions(each));		// ActOnFolders
			p.On(UtilityProject.IDE_PageClick, p.Task("Folders", create, toA, move, toB, act));

			EPForm page = UtilityProject.Play(p.Save("folder"));
			SampleProject.Click(page);
			Assert.False(Directory.Exists(a));
			Assert.Equal(Path.Combine(b, "Sub"), UtilityProject.Text(1));
			page.Close();
		}

		[Fact]
		public void ClientSettingIsKeptPerComputerInTheRegistry()
		{
			UtilityProject p = new UtilityProject("Settings");
			EPConfig cfg = p.Add(new EPConfig(), 11);
			PropINIfileDesc file = (PropINIfileDesc)cfg.GetDescObject(1);		// Filename, a client setting
			file.ID = 7;
			string project = p.Save("settings");
			EPAppReg reg = new EPAppReg("ClientSettings\\INIFile\\" + clsAppGlobals.sAppName + "\\" + p.page.ID + "_11.1");
			Assert.Equal(7, reg.GetRegValueInt("ID"));

			reg.SetRegValue("ID", 9);
			Program.Open(project);
			Assert.Equal(9, ((PropINIfileDesc)((EPConfig)UtilityProject.Find(11)).GetDescObject(1)).ID);
			reg.DeleteKey();
		}

		[Fact]
		public void IniListsSectionNamesAndEntriesIgnoringCaseAndCommentsBeyondTheFirstBuffer()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder("; top\n");
			for(int i = 0; i < 40; i++)
				sb.Append("[Section number " + i + "]\n; note\nKey = Value " + i + "\n\n");
			string ini = Ini("list.ini", sb.ToString());

			string[] names = EPConfig.getSessions(ini);
			Assert.Equal(40, names.Length);
			Assert.Equal("Section number 39", names[39]);
			Assert.Equal(new string[] { "Key=Value 3" }, EPConfig.getSessions(ini, "SECTION NUMBER 3"));
			Assert.Null(EPConfig.getSessions(ini, "None"));
			Assert.Null(EPConfig.getSessions(Path.Combine(dir, "missing.ini")));
		}

		[Fact]
		public void IniWriteCreatesFileAndSectionAndReplacesKeyInAnyCase()
		{
			string ini = Path.Combine(dir, "write.ini");
			File.Delete(ini);
			EPIniFile f = new EPIniFile();
			f.Filename = ini;
			f.SetValue("Main", "Name", "Ann");
			f.SetValue("Other", "k", "v");
			f.SetValue("main", "NAME", "Bob");
			f.SetValue("MAIN", "Gone", "x");
			Assert.Equal("Bob", f.GetValue("mAiN", "name"));
			Assert.Equal("", f.GetValue("Main", "missing"));
			Assert.Equal("[Main]\nName=Bob\nGone=x\n[Other]\nk=v\n", File.ReadAllText(ini));
			Assert.False(EPConfig.WritePrivateProfileString("S", "k", "v", Path.Combine(dir, "no", "such.ini")));
		}

		[Fact]
		public void ConfigValueIsReadTrimmedUnquotedAndWholeAndKeptWhenTheFileIsMissing()
		{
			string ini = Ini("read.ini", "[S]\nq =  \"quoted \"  \nbig=" + new string('x', 1200) + "\n");
			IProperties cfg = new EPConfig();
			cfg.setProperty(1, null, ini);				// Filename
			cfg.setProperty(2, null, "s");				// Section
			cfg.setProperty(3, null, "Q");				// Item
			Assert.Equal("quoted ", cfg.getProperty(4, null));		// Value
			Assert.Equal(7, cfg.Count);				// six built-in properties and section [S]
			cfg.setProperty(3, null, "big");
			Assert.Equal(1200, cfg.getProperty(5, null));		// ValueSize
			Assert.Equal(new string('x', 1200), cfg.getProperty(6, "big"));		// section [S], key big

			cfg.setProperty(1, null, Path.Combine(dir, "missing.ini"));
			Assert.Equal(6, cfg.Count);
			Assert.Equal(1200, cfg.getProperty(5, null));
		}

		private static void Do(IPerformer p, int method, params clsProperty[] ps)
		{
			clsAction act = new clsAction();
			act.nMethodID = method;
			foreach(clsProperty v in ps)
				act.addParam(v);
			p.DO(act, null, new EPSTDEventArgs());
		}

		[Fact]
		public void TextMakerConvertsCharactersKeepsDataEditsFieldsAndSearches()
		{
			clsTextMaker tm = new clsTextMaker();
			IPerformer pf = tm;
			IProperties p = tm;
			clsTextTemplate t = new clsTextTemplate();
			t.template = "Hello [Name]";
			p.GetDescObject(1).objProperty.setProperty(t);
			Do(tm, 4, new clsProperty("A"), new clsProperty("code"));		// ToASCII
			Do(tm, 5, new clsProperty(66), new clsProperty("char"));		// ToChar
			Do(tm, 3, new clsProperty("x"), new clsProperty(5));		// SetData
			Assert.Equal(65, pf.getRunData("code"));
			Assert.Equal("B", pf.getRunData("char"));
			Assert.Equal(5, pf.getRunData("x"));
			Do(tm, 4, new clsProperty(""), new clsProperty("code"));
			Assert.Equal(-1, pf.getRunData("code"));

			Do(tm, 7, new clsProperty("[Extra]"));		// AddField
			Do(tm, 7, new clsProperty(""));
			Do(tm, 8, new clsProperty("[Name]"));		// DeleteField
			Assert.Equal(new string[] { "[Extra]" }, t.fields);

			p.setProperty(4, null, "llo");		// SearchText
			Assert.Equal(true, p.getProperty(5, null));		// Found
			p.setProperty(4, null, "Bye");
			Assert.Equal(false, p.getProperty(5, null));
		}

		[Fact]
		public void FolderDeletesFilesOrContentsSkipsAMissingFolderAndReportsAFailedMove()
		{
			string root = Path.Combine(dir, "R");
			Directory.CreateDirectory(Path.Combine(root, "S"));
			File.WriteAllText(Path.Combine(root, "a.txt"), "a");
			File.WriteAllText(Path.Combine(root, "S", "b.txt"), "b");
			EPFolder f = new EPFolder();
			IProperties p = f;
			p.setProperty(1, null, root);		// Folder
			p.setProperty(2, null, true);		// IncludeSub
			Do(f, 4);		// DeleteFiles
			Assert.Empty(Directory.GetFiles(root, "*", SearchOption.AllDirectories));
			Assert.Equal(1, p.getProperty(7, null));		// FolderCount
			Do(f, 5);		// DeleteContents
			Assert.Equal(true, p.getProperty(14, null));		// Empty

			p.setProperty(1, null, Path.Combine(dir, "missing"));
			Do(f, 3);		// Delete
			Assert.Equal(false, p.getProperty(4, null));		// Exist
			Assert.Equal(false, p.getProperty(12, null));		// Error
			p.setProperty(1, null, root);
			Do(f, 8, new clsProperty(Path.Combine(dir, "no", "where")));		// MoveTo
			Assert.Equal(true, p.getProperty(12, null));
			Assert.NotEqual("", p.getProperty(13, null));		// ErrorMessage
		}
	}
}
