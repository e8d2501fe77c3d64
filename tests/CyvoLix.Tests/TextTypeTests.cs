using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.CSharp;
using Xunit;

namespace CyvoLix.Tests
{
	/// <summary>
	/// UI texts and languages, performer-type files.
	/// </summary>
	public class TextTypeTests
	{
		private const int IDM_AppSetProp = 2;
		private const int ID_AppLanguage = 1;

		public TextTypeTests()
		{
			Program.Init();
		}

		[Fact]
		public void PageTitleShowsTheLanguageAnActionChooses()
		{
			LibItemData lib = new LibItemData();
			lib.ItemType = LibItemData.ITEMTYPE_PAGE;
			lib.ItemID = 1;
			EPForm page = lib.CreatePage();
			MultiLangString title = (MultiLangString)((IProperties)page).GetDescObject(EPForm.ID_Text).objProperty.getValue();
			title.SetString("Hello", 1);
			title.SetString("Bonjour", 2);
			clsAction act = new clsAction();
			act.sName = "French";
			act.nMethodID = IDM_AppSetProp;
			clsPropPerformerProp target = new clsPropPerformerProp();
			((clsPerformerProp)target.getValue()).PropertyID = ID_AppLanguage;
			act.addParam(target);
			act.addParam(new clsProperty(2));
			lib.SaveAction(act);
			lib.SaveEventHandler(page.ID, 0, SampleProject.IDE_PageClick, act.nID, 1);
			string file = Path.Combine(Path.GetTempPath(), "languages.cyv");
			clsProjectFile.Save(lib, file);

			Program.Open(file);
			page = Program.Run();
			Assert.Equal("Hello", page.Text);
			SampleProject.Click(page);
			Assert.Equal(2, clsAppGlobals.nLangCode);
			Assert.Equal("Bonjour", page.Text);
			page.Close();
		}

		/// <summary>
		/// Without the text database every text is the default one, and texts are read-only, so
		/// the component menu offers no translation.
		/// </summary>
		[Fact]
		public void WindowsAndMenusShowDefaultTexts()
		{
			Assert.Equal("Unload type file", new dlgDelType().Text);
			Assert.Equal("Failed files", new dlgLoadTypeFailed().Text);
			EventHandler saved = clsAppGlobals.hfnOpenPropertyWindow;
			clsAppGlobals.hfnOpenPropertyWindow = new EventHandler(delegate(object s, EventArgs e) { });
			ContextMenu mnu = clsAppGlobals.CreateComponentMenu(null, new IUIText[] { new dlgDelType() }, new EPForm(), null, 1);
			clsAppGlobals.hfnOpenPropertyWindow = saved;
			Assert.Equal("Properties", mnu.MenuItems[0].Text);
			Assert.Equal("Make action", mnu.MenuItems[1].Text);
			foreach(MenuItem m in mnu.MenuItems)
				Assert.NotEqual("&Translation", m.Text);
		}

		[Fact]
		public void AddedTypeFileIsPlacedSavedReloadedAndUnloadedOnlyWhenUnused()
		{
			string name = "HelloBox" + DateTime.Now.Ticks;
			string dll = Build(name);
			string copy = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".dll");
			clsTypeFiles.sListFile = Path.Combine(Path.GetDirectoryName(dll), "types.txt");
			clsIPerformerTypes types = clsAppGlobals.PerformerFactory;
			try
			{
				dlgAddTypes add = new dlgAddTypes();
				typeof(dlgAddTypes).GetField("objTypes", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(add, types);
				Call(add, "AddFile", dll, false);
				Call(add, "btOK_Click", null, EventArgs.Empty);
				Assert.Equal(new string[] { copy }, File.ReadAllLines(clsTypeFiles.sListFile));
				int n = types.Count - 1;
				Assert.Equal(name, types[n].theAssembly.GetName().Name);

				LibItemData lib = new LibItemData();
				lib.ItemType = LibItemData.ITEMTYPE_PAGE;
				lib.ItemID = 1;
				EPForm page = lib.CreatePage();
				IPerformer box = (IPerformer)types.MakeObject(n, 0);
				box.ID = 5;
				box.ParentID = page.ID;
				page.Controls.Add((Control)box);
				string file = Path.Combine(Path.GetTempPath(), "typefile.cyv");
				clsProjectFile.Save(lib, file);
				Program.Open(file);
				page = (EPForm)Program.objProject.Performers[0];
				Assert.Equal(name, page.Controls[0].GetType().Assembly.GetName().Name);

				dlgDelType del = new dlgDelType();
				del.LoadData(types[n]);
				Assert.Equal(new string[] { "Hello.HelloBox" }, clsAppGlobals.OnCheckAssemblyUsage(types[n], del));
				page.Controls.Clear();
				Assert.Empty(clsAppGlobals.OnCheckAssemblyUsage(types[n], del));
				int id = types[n].AssemblyID;
				Call(del, "btOK_Click", null, EventArgs.Empty);
				Assert.Equal(DialogResult.OK, del.DialogResult);
				Assert.Equal(-1, types.FindIndexByID(id));
				Assert.Empty(File.ReadAllLines(clsTypeFiles.sListFile));
			}
			finally
			{
				File.Delete(copy);
				clsTypeFiles.sListFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CyvoLix.types");
			}
		}

		[Fact]
		public void FileThatIsNotAnAssemblyIsListedAsFailedAndDropped()
		{
			string dir = Path.Combine(Path.GetTempPath(), "typefiles" + DateTime.Now.Ticks);
			Directory.CreateDirectory(dir);
			string junk = Path.Combine(dir, "Junk.dll");
			File.WriteAllText(junk, "not an assembly");
			clsTypeFiles.sListFile = Path.Combine(dir, "types.txt");
			File.WriteAllLines(clsTypeFiles.sListFile, new string[] { junk });
			int count = clsAppGlobals.PerformerFactory.Count;
			try
			{
				dlgLoadTypeFailed failed = clsTypeFiles.Load();
				Assert.Equal(1, failed.FileCount);
				Assert.Equal(count, clsAppGlobals.PerformerFactory.Count);
				Assert.Empty(File.ReadAllLines(clsTypeFiles.sListFile));

				dlgAddTypes add = new dlgAddTypes();
				typeof(dlgAddTypes).GetField("objTypes", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(add, clsAppGlobals.PerformerFactory);
				Call(add, "AddFile", junk, false);
				Assert.IsType<BadImageFormatException>(typeof(dlgAddTypes).GetField("excp", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(add));
			}
			finally
			{
				clsTypeFiles.sListFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CyvoLix.types");
			}
		}

		private static object Call(object o, string method, params object[] args)
		{
			return o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
		}

		/// <summary>
		/// A performer-type file of one class, a group box of its own, built into a new folder.
		/// </summary>
		private static string Build(string name)
		{
			string dir = Path.Combine(Path.GetTempPath(), name);
			Directory.CreateDirectory(dir);
			CompilerParameters cp = new CompilerParameters(new string[] { "System.dll", "System.Drawing.dll", "System.Windows.Forms.dll", typeof(EPForm).Assembly.Location });
			cp.OutputAssembly = Path.Combine(dir, name + ".dll");
			CompilerResults r = new CSharpCodeProvider().CompileAssemblyFromSource(cp,
				"namespace Hello { [System.Serializable] public class HelloBox : CyvoLix.clsGroupBox { public HelloBox() { } " +
				"protected HelloBox(System.Runtime.Serialization.SerializationInfo i, System.Runtime.Serialization.StreamingContext c) : base(i, c) { } } }");
			Assert.Empty(r.Errors);
			return cp.OutputAssembly;
		}
	}
}
