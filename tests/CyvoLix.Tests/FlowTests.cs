using System;
using System.Windows.Forms;
using Xunit;

namespace CyvoLix.Tests
{
	/// <summary>
	/// The flow and list performers and the keyboard, each in a project saved, reopened and played
	/// through the start (Program.Open / Run, events fired the way Windows Forms fires them), then
	/// the rules their methods rest on.
	/// </summary>
	public class FlowTests
	{
		public FlowTests()
		{
			Program.Init();
		}

		private static string Text(int perfID)
		{
			EPForm page = (EPForm)Program.objProject.Performers[0];
			return Convert.ToString(Program.objProject.findPerformer(page.ID, perfID, false, false).getProperty(FlowProject.ID_BoxText, null));
		}

		private static object Get(int perfID, int propID)
		{
			EPForm page = (EPForm)Program.objProject.Performers[0];
			return ((IProperties)Program.objProject.findPerformer(page.ID, perfID, false, false)).getProperty(propID, null);
		}

		private static string Items(int perfID, int count)
		{
			EPForm page = (EPForm)Program.objProject.Performers[0];
			IPerformer p = Program.objProject.findPerformer(page.ID, perfID, false, false);
			string s = "";
			for(int i = 0; i < count; i++)
			{
				object o = p is EPArray ? ((EPArray)p).Items(i) : p is ActionArray ? ((clsPerformerActions)((ActionArray)p).Items(i)).ActionID : (object)((clsPerformer)((PerformerArray)p).Items(i)).ControlID;
				s += o + ";";
			}
			return s;
		}

		private static clsPerformer Perf(int pageID, int id)
		{
			clsPerformer p = new clsPerformer();
			p.PageID = pageID;
			p.ControlID = id;
			return p;
		}

		private static void Key(EPForm page, Keys key)
		{
			typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(page, new object[] { new KeyEventArgs(key) });
		}

		/// <summary>
		/// Runs one method of a performer of the opened project through the start's engine.
		/// </summary>
		private static void Do(int perfID, int method, params object[] ps)
		{
			clsAction a = new clsAction();
			a.nPageID = Program.objProject.Performers[0].ID;
			a.nPerformerID = perfID;
			a.nMethodID = method;
			foreach(object p in ps)
				a.addParam(p as clsProperty ?? new clsProperty(p));
			clsTask.OnExecuteAction(a, null, new EPSTDEventArgs(), 0);
		}

		private static LogicExp Compare(clsPerformerProp left, enumLogicType2 logic, object value)
		{
			LogicExp x = new LogicExp();
			x.SetValue(left);
			x.SetLogic(logic);
			PropertyValue v = new PropertyValue();
			v.IsObject = true;
			v.AdditionalID = value;
			x.CompareValue = v;
			return x;
		}

		private static LogicExp Is(clsPerformerProp left, object value)
		{
			return Compare(left, enumLogicType2.Equal, value);
		}

		[Fact]
		public void LoopForAppendsEachIndex()
		{
			FlowProject f = new FlowProject();
			f.Box(5, "box1", 10, "");
			LoopFor loop = f.Child(new LoopFor(), 20, "LoopFor1");
			int pass = f.Task("Pass", f.AppendTo(5, 21, f.Ref(20, 1)));
			((IProperties)loop).setProperty(2, null, 1);
			((IProperties)loop).setProperty(3, null, 5);
			((IProperties)loop).setProperty(5, null, FlowProject.Acts(pass, true).getValue());
			f.On(0, FlowProject.IDE_PageClick, f.Task("Click", f.Action("Start", 20, 2)));
			Program.Open(f.Save("loopfor"));
			SampleProject.Click(Program.Run());
			Assert.Equal(" 1 2 3 4 5", Text(5));
		}

		[Fact]
		public void LoopWhileRepeatsWhileItsConditionHolds()
		{
			FlowProject f = new FlowProject();
			f.Box(5, "box1", 10, "");
			f.Child(new EPArray(), 25, "Array1");
			LoopWhile loop = f.Enabler(new LoopWhile(), 26, "LoopWhile1");
			int pass = f.Task("Pass", f.Action("Append", 25, 1, new clsProperty("x")), f.AppendTo(5, 21, f.Ref(25, 1)));
			((IProperties)loop).setProperty(1, null, Compare(f.Ref(25, 1), enumLogicType2.Smaller, 4));
			((IProperties)loop).setProperty(2, null, FlowProject.Acts(pass, true).getValue());
			f.On(0, FlowProject.IDE_PageClick, f.Task("Click", f.Action("Start", 0, 26, 2)));
			Program.Open(f.Save("loopwhile"));
			SampleProject.Click(Program.Run());
			Assert.Equal(" 1 2 3 4", Text(5));
		}

		[Fact]
		public void SwitchRunsTheCaseThatHolds()
		{
			FlowProject f = new FlowProject();
			f.Box(5, "value", 10, "2");
			f.Box(6, "result", 60, "");
			Switch sw = f.Child(new Switch(), 22, "Switch1");
			SwitchItemList cases = new SwitchItemList();
			string[] words = { "one", "two", "three" };
			for(int i = 0; i < 3; i++)
			{
				SwitchItem c = new SwitchItem();
				c.Conditions = Is(f.Ref(5, FlowProject.ID_BoxText), (i + 1).ToString());
				c.Action = f.lib.GetAction(f.SetText("Say" + words[i], 6, words[i]));
				cases.Add(c);
			}
			((IProperties)sw).setProperty(1, null, cases);
			f.On(0, FlowProject.IDE_PageClick, f.Task("Click", f.Action("Execute", 22, 2)));
			Program.Open(f.Save("switch"));
			SampleProject.Click(Program.Run());
			Assert.Equal("two", Text(6));
		}

		[Fact]
		public void PerformerArrayRunsTheActionWithEachItemAsOwner()
		{
			FlowProject f = new FlowProject();
			f.Box(5, "box1", 10, "a");
			f.Box(6, "box2", 60, "b");
			f.Box(7, "box3", 110, "c");
			PerformerArray arr = f.Child(new PerformerArray(), 23, "PerformerArray1");
			((IProperties)arr).setProperty(4, null, FlowProject.List(Perf(f.page.ID, 5), Perf(f.page.ID, 7)));
			int done = f.SetText("Done", 5, "done");
			// ExecuteAll runs Done on each item; Done itself still sets box1 afterwards.
			f.On(0, FlowProject.IDE_PageClick, f.Task("Click", f.Action("ExecuteAll", 23, 14, FlowProject.Acts(done, false)), f.SetText("X", 5, "x"), done));
			Program.Open(f.Save("perfarray"));
			SampleProject.Click(Program.Run());
			Assert.Equal("done", Text(5));
			Assert.Equal("b", Text(6));
			Assert.Equal("done", Text(7));
		}

		[Fact]
		public void PropertyArrayAppendsReferencesAndTakesAndGivesValues()
		{
			FlowProject f = new FlowProject();
			f.Box(5, "box1", 10, "a");
			f.Box(6, "box2", 60, "b");
			f.Box(7, "box3", 110, "");
			PropertyArray arr = f.Child(new PropertyArray(), 21, "PropertyArray1");
			((IProperties)arr).setProperty(8, null, ";");
			int add1 = f.Action("Add1", 21, 2, FlowProject.RefParam(f.Ref(5, FlowProject.ID_BoxText)));
			int add2 = f.Action("Add2", 21, 2, FlowProject.RefParam(f.Ref(6, FlowProject.ID_BoxText)));
			int set = f.Action("SetValues", 21, 18, new clsProperty("x;y"));
			int show = f.SetText("Show", 7, f.Ref(21, 7));
			f.On(0, FlowProject.IDE_PageClick, f.Task("Click", add1, add2, set, f.SetText("Change", 6, "z"), show));
			Program.Open(f.Save("proparray"));
			SampleProject.Click(Program.Run());
			Assert.Equal("x", Text(5));
			Assert.Equal("x;z", Text(7));
		}

		[Fact]
		public void EPArrayBatchExecutesPerItem()
		{
			FlowProject f = new FlowProject();
			f.Box(5, "box1", 10, "");
			EPArray arr = f.Child(new EPArray(), 25, "Array1");
			((IProperties)arr).setProperty(4, null, FlowProject.List("red", "green", "blue"));
			f.On(0, FlowProject.IDE_PageClick, f.Task("Click", f.Action("Batch", 25, 12, FlowProject.Acts(f.AppendTo(5, 21, f.Ref(25, 2)), false))));
			Program.Open(f.Save("eparray"));
			SampleProject.Click(Program.Run());
			Assert.Equal(" red green blue", Text(5));
		}

		[Fact]
		public void ActionArrayExecutesByIndexAndByName()
		{
			FlowProject f = new FlowProject();
			f.Box(5, "box1", 10, "");
			f.Box(6, "box2", 60, "");
			ActionArray arr = f.Child(new ActionArray(), 24, "ActionArray1");
			int a = f.SetText("SetA", 5, "A");
			int b = f.SetText("SetB", 6, "B");
			int c = f.SetText("SetC", 5, "C");
			((IProperties)arr).setProperty(4, null, FlowProject.List(FlowProject.Acts(a, false).getValue(), FlowProject.Acts(b, false).getValue(), FlowProject.Acts(c, false).getValue()));
			f.On(0, FlowProject.IDE_PageClick, f.Task("Click", f.Action("ByIndex", 24, 17, new clsProperty(1)), f.Action("ByName", 24, 16, new clsProperty("SetC"))));
			Program.Open(f.Save("actarray"));
			SampleProject.Click(Program.Run());
			Assert.Equal("C", Text(5));
			Assert.Equal("B", Text(6));
		}

		[Fact]
		public void KeyPressRunsItsKeyTaskAndKeyDownTestsTheRange()
		{
			FlowProject f = new FlowProject();
			f.Box(5, "box1", 10, "");
			f.Box(6, "box2", 60, "");
			f.On(0, 1000 + (int)Keys.K, f.Task("OnK", f.SetText("K", 5, "K pressed")));
			KeyTest ctrlLetter = new KeyTest();
			ctrlLetter.Control = true;
			clsPerformerProp test = f.Ref(0, EPForm.ID_KeyTest);
			test.AdditionalID = ctrlLetter;
			BoolValue cond = new BoolValue();
			cond.SetValue(test);
			f.Child(new EPArray(), 25, "Array1");
			int logKey = f.Action("Log", 25, 1, new clsProperty("k"));
			int down = f.Task("OnKeyDown", f.SetText("Ctrl", 6, "Ctrl+letter"), logKey);
			f.lib.AddAction2task(down, f.SetText("Other", 6, "other"), false, true);
			f.lib.AddAction2task(down, logKey, false, true);
			clsTask t = f.lib.FindTaskRec(down).objTask;
			t.SetEnabler(cond);
			f.lib.UpdateTaskController(t);
			f.On(0, 3, down);
			Program.Open(f.Save("keys"));
			EPForm page = Program.Run();
			page.OnShow();
			Key(page, Keys.K);
			Assert.Equal("K pressed", Text(5));
			Assert.Equal("other", Text(6));
			Key(page, Keys.Control | Keys.B);
			Assert.Equal("Ctrl+letter", Text(6));
			Key(page, Keys.Control | Keys.D5);
			Assert.Equal("other", Text(6));
			Assert.Equal(3, Get(25, 1));
		}

		[Fact]
		public void ExitKeySequenceRequestsQuit()
		{
			FlowProject f = new FlowProject();
			Program.Open(f.Save("exit"));
			EPForm page = Program.Run();
			page.Show();
			clsAppGlobals.SetExitCode("QT");
			Key(page, Keys.Q);
			Key(page, Keys.X);
			Key(page, Keys.T);
			Assert.False(page.IsDisposed);
			Key(page, Keys.Q);
			Key(page, Keys.T);
			clsAppGlobals.SetExitCode(null);
			Assert.True(page.IsDisposed);
		}

		#region rules
		[Fact]
		public void LoopForPassOrderStartPastEndAndStepZeroUntilBreak()
		{
			FlowProject f = new FlowProject();
			f.Child(new EPArray(), 25, "Array1");
			LoopFor loop = f.Child(new LoopFor(), 20, "LoopFor1");
			f.On(20, 100, f.Task("Before", f.Action("B", 25, 1, new clsProperty("b"))));
			f.On(20, 101, f.Task("After", f.Action("A", 25, 1, new clsProperty("a"))));
			int stop = f.SetProp("Break", 20, 0, 6, true);
			BoolValue third = Compare(f.Ref(25, 1), enumLogicType2.LargerEqual, 8);
			f.lib.GetAction(stop).SetController(third);
			((IProperties)loop).setProperty(2, null, 1);
			((IProperties)loop).setProperty(3, null, 2);
			((IProperties)loop).setProperty(5, null, FlowProject.Acts(f.Task("Pass", f.Action("T", 25, 1, new clsProperty("t")), stop), true).getValue());
			Program.Open(f.Save("looprules"));
			Program.Run();
			Do(20, 2);
			Assert.Equal("b;t;a;b;t;a;", Items(25, 6));
			Assert.Equal(3, Get(20, 1));
			Do(25, 5);
			Do(20, 0, FlowProject.RefParam(FlowProject.Ref(0, 20, 2)), 3);
			Do(20, 2);
			Assert.Equal(0, Get(25, 1));
			Do(20, 0, FlowProject.RefParam(FlowProject.Ref(0, 20, 2)), 1);
			Do(20, 0, FlowProject.RefParam(FlowProject.Ref(0, 20, 4)), 0);
			Do(20, 2);
			Assert.Equal(9, Get(25, 1));
			Assert.Equal(1, Get(20, 1));
		}

		[Fact]
		public void SwitchInsideALoopChoosesByTheLoopIndex()
		{
			FlowProject f = new FlowProject();
			f.Box(6, "result", 60, "");
			Switch sw = f.Child(new Switch(), 22, "Switch1");
			LoopFor loop = f.Child(new LoopFor(), 20, "LoopFor1");
			SwitchItemList cases = new SwitchItemList();
			SwitchItem c = new SwitchItem();
			c.Conditions = Is(f.Ref(20, 1), 2);
			c.Action = f.lib.GetAction(f.SetText("Say", 6, "two"));
			cases.Add(c);
			((IProperties)sw).setProperty(1, null, cases);
			((IProperties)loop).setProperty(2, null, 1);
			((IProperties)loop).setProperty(3, null, 3);
			((IProperties)loop).setProperty(5, null, FlowProject.Acts(f.Action("Execute", 22, 2), false).getValue());
			f.On(0, FlowProject.IDE_PageClick, f.Task("Click", f.Action("Start", 20, 2)));
			Program.Open(f.Save("switchloop"));
			SampleProject.Click(Program.Run());
			Assert.Equal("two", Text(6));
		}

		[Fact]
		public void SwitchRunsEveryHoldingCaseOrOnlyTheFirst()
		{
			FlowProject f = new FlowProject();
			f.Box(5, "box1", 10, "");
			f.Child(new EPArray(), 25, "Array1");
			Switch sw = f.Child(new Switch(), 22, "Switch1");
			SwitchItemList cases = new SwitchItemList();
			foreach(string w in new string[] { "x", "y", "z" })
			{
				SwitchItem c = new SwitchItem();
				c.Conditions = Is(f.Ref(5, FlowProject.ID_BoxText), w == "z" ? "never" : "");
				c.Action = f.lib.GetAction(f.Action("Log" + w, 25, 1, new clsProperty(w)));
				cases.Add(c);
			}
			((IProperties)sw).setProperty(1, null, cases);
			Program.Open(f.Save("switchrules"));
			Program.Run();
			Do(22, 2);
			Assert.Equal("x;", Items(25, 1));
			Assert.Equal(0, Get(22, 3));
			Do(22, 0, FlowProject.RefParam(FlowProject.Ref(0, 22, 2)), false);
			Do(22, 2);
			Assert.Equal("x;x;y;", Items(25, 3));
			Assert.Equal(1, Get(22, 3));
			Do(5, FlowProject.IDM_BoxSetProp, FlowProject.RefParam(FlowProject.Ref(0, 5, FlowProject.ID_BoxText)), "other");
			Do(22, 2);
			Assert.Equal(3, Get(25, 1));
			Assert.Equal(1, Get(22, 3));
		}

		[Fact]
		public void PerformerArrayNavigatesEditsSearchesAndShuffles()
		{
			FlowProject f = new FlowProject();
			f.Box(5, "box1", 10, "");
			f.Box(6, "box2", 60, "");
			f.Box(7, "box3", 110, "");
			f.Box(8, "events", 160, "");
			PerformerArray arr = f.Child(new PerformerArray(), 23, "PerformerArray1");
			f.On(23, 100, f.Task("PastFirst", f.SetText("First", 8, "past first")));
			f.On(23, 101, f.Task("PastLast", f.SetText("Last", 8, "past last")));
			int done = f.SetText("Done", 5, "done");
			Program.Open(f.Save("perfrules"));
			Program.Run();
			int page = Program.objProject.Performers[0].ID;
			Do(23, 2, new clsPropPerformer(Perf(page, 5)));
			Do(23, 2, new clsPropPerformer(Perf(page, 7)));
			Do(23, 3, new clsPropPerformer(Perf(page, 6)), 1);
			Assert.Equal("5;6;7;", Items(23, 3));
			Do(23, 9);
			Do(23, 11);
			Assert.Equal(0, Get(23, 3));
			Assert.Equal("past first", Text(8));
			Do(23, 0, FlowProject.RefParam(FlowProject.Ref(0, 23, 5)), true);
			Do(23, 11);
			Assert.Equal(2, Get(23, 3));
			Do(23, 10);
			Assert.Equal(0, Get(23, 3));
			Assert.Equal("past last", Text(8));
			Do(23, 8, 7);
			Assert.Equal(-1, Get(23, 3));
			Do(23, 13, "box3", true);
			Assert.Equal(2, Get(23, 3));
			Do(23, 13, "nobody", true);
			Assert.Equal(-1, Get(23, 3));
			Do(23, 17, 3, FlowProject.Acts(done, false));
			Assert.Equal("", Text(5) + Text(6) + Text(7));
			Do(23, 16, "box2", FlowProject.Acts(done, false));
			Assert.Equal("done", Text(6));
			Do(23, 19);
			Assert.Equal(true, Get(23, 6));
			Do(23, 5, Array.IndexOf(Items(23, 3).Split(';'), "5"));
			string left = Items(23, 2);
			Assert.True(left == "6;7;" || left == "7;6;");
			Do(23, 20);
			Assert.Equal(false, Get(23, 6));
			Do(23, 8, 0);
			Do(23, 4, new clsPropPerformer(Perf(page, 5)));
			Assert.Equal("5;7;", Items(23, 2));
			Do(23, 6);
			Assert.Equal(0, Get(23, 1));
			Assert.Equal(-1, Get(23, 3));
		}

		[Fact]
		public void PropertyArrayEditsReferencesAndSplitsAndJoinsValues()
		{
			FlowProject f = new FlowProject();
			f.Box(5, "box1", 10, "a");
			f.Box(6, "box2", 60, "b");
			f.Box(7, "box3", 110, "c");
			PropertyArray arr = f.Child(new PropertyArray(), 21, "PropertyArray1");
			((IProperties)arr).setProperty(4, null, FlowProject.List(f.Ref(5, FlowProject.ID_BoxText), f.Ref(6, FlowProject.ID_BoxText), f.Ref(7, FlowProject.ID_BoxText)));
			Program.Open(f.Save("propvalues"));
			Program.Run();
			Assert.Equal("a,b,c", Get(21, 7));
			Do(21, 18, "1,,3,4");
			Assert.Equal("1,,3", Get(21, 7));
			Do(21, 0, FlowProject.RefParam(FlowProject.Ref(0, 21, 8)), "; ");
			Do(21, 18, "x; y; ");
			Assert.Equal("x", Text(5));
			Assert.Equal("y", Text(6));
			Assert.Equal("", Text(7));
			Assert.Equal("x; y; ", Get(21, 7));
			int page = Program.objProject.Performers[0].ID;
			Do(21, 3, FlowProject.RefParam(FlowProject.Ref(page, 7, FlowProject.ID_BoxText)), 0);
			Do(21, 8, 1);
			Do(21, 4, FlowProject.RefParam(FlowProject.Ref(page, 6, FlowProject.ID_BoxText)));
			Do(21, 5, 3);
			Assert.Equal("; y; y", Get(21, 7));
		}

		[Fact]
		public void EPArraySearchesTextAndNumbersAndBatchesNothingWhenEmpty()
		{
			FlowProject f = new FlowProject();
			f.Box(5, "box1", 10, "");
			EPArray arr = f.Child(new EPArray(), 25, "Array1");
			((IProperties)arr).setProperty(4, null, FlowProject.List("Red", 7, "red", 2.5));
			int show = f.SetText("Show", 5, f.Ref(25, 2));
			Program.Open(f.Save("eparules"));
			Program.Run();
			Do(25, 13, "RED", true, false);
			Assert.Equal(0, Get(25, 3));
			Do(25, 13, "RED", false, false);
			Assert.Equal(2, Get(25, 3));
			Do(25, 13, "RED", true, true);
			Assert.Equal(-1, Get(25, 3));
			Do(25, 14, 2.5, true);
			Assert.Equal(-1, Get(25, 3));
			Do(25, 4, 0);
			Do(25, 14, 7, true);
			Assert.Equal(0, Get(25, 3));
			Do(25, 5);
			Do(25, 12, FlowProject.Acts(show, false));
			Assert.Equal("", Text(5));
		}

		[Fact]
		public void ActionArraySelectsCaseSkipsPastTheEndAndRemovesWhenShuffled()
		{
			FlowProject f = new FlowProject();
			f.Box(5, "box1", 10, "");
			f.Box(6, "events", 60, "");
			ActionArray arr = f.Child(new ActionArray(), 24, "ActionArray1");
			f.On(24, 101, f.Task("PastLast", f.SetText("Last", 6, "past last")));
			int a = f.SetText("SetA", 5, "A");
			BoolValue off = new BoolValue();
			off.SetValue(false);
			f.lib.GetAction(a).SetController(off);
			int b = f.SetText("SetB", 5, "B");
			int c = f.SetText("SetC", 5, "C");
			Program.Open(f.Save("actrules"));
			Program.Run();
			foreach(int id in new int[] { a, b, c })
				Do(24, 2, FlowProject.Acts(id, false));
			Do(24, 21);
			Assert.Equal("B", Text(5));
			Do(24, 17, 3);
			Assert.Equal("B", Text(5));
			Do(24, 8, 3);
			Assert.Equal(-1, Get(24, 3));
			Assert.Equal("past last", Text(6));
			Do(24, 19);
			Assert.Equal(true, Get(24, 6));
			Do(24, 5, Array.IndexOf(Items(24, 3).Split(';'), a.ToString()));
			string left = Items(24, 2);
			Assert.True(left == b + ";" + c + ";" || left == c + ";" + b + ";");
			Do(24, 18);
			int r = (int)Get(24, 3);
			Assert.True(r == 0 || r == 1);
		}

		[Fact]
		public void KeyTestNeedsItsModifiersWithinItsRange()
		{
			PropKeyTest p = new PropKeyTest();
			KeyTest t = new KeyTest();
			t.keyStart = Keys.D0;
			t.keyEnd = Keys.D9;
			t.Shift = true;
			p.eArgs = new KeyEventArgs(Keys.D9 | Keys.Shift | Keys.Alt);
			Assert.Equal(true, p.getCoreValue(t));
			p.eArgs = new KeyEventArgs(Keys.D9);
			Assert.Equal(false, p.getCoreValue(t));
			p.eArgs = new KeyEventArgs(Keys.A | Keys.Shift);
			Assert.Equal(false, p.getCoreValue(t));
			t.Alt = true;
			p.eArgs = new KeyEventArgs(Keys.D0 | Keys.Shift);
			Assert.Equal(false, p.getCoreValue(t));
			p.eArgs = null;
			Assert.Equal(false, p.getCoreValue(t));
		}
		#endregion
	}
}
