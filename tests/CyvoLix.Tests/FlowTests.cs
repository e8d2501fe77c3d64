using System;
using System.Collections;
using System.Windows.Forms;
using Xunit;

namespace CyvoLix.Tests
{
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

		[Fact]
		public void LoopForAppendsEachIndex()
		{
			FlowProject f = new FlowProject();
			f.Box(5, "box1", 10, "");
			LoopFor loop = f.Child(new LoopFor(), 20, "LoopFor1");
			PropertyArray join = f.Child(new PropertyArray(), 21, "PropertyArray1");
			((IProperties)join).setProperty(4, null, FlowProject.List(f.Ref(5, FlowProject.ID_BoxText), f.Ref(20, 1)));
			((IProperties)join).setProperty(8, null, " ");
			int append = f.SetText("Append", 5, f.Ref(21, 7));
			int pass = f.Task("Pass", append);
			((IProperties)loop).setProperty(2, null, 1);
			((IProperties)loop).setProperty(3, null, 5);
			((IProperties)loop).setProperty(5, null, FlowProject.Acts(pass, true).getValue());
			int start = f.Action("Start", 20, 2);
			f.On(0, FlowProject.IDE_PageClick, f.Task("Click", start));
			Program.Open(f.Save("loopfor"));
			EPForm page = Program.Run();
			SampleProject.Click(page);
			Assert.Equal("1 2 3 4 5", Text(5));
		}
	
		private static LogicExp Equals(clsPerformerProp left, object value)
		{
			LogicExp x = new LogicExp();
			x.SetValue(left);
			PropertyValue v = new PropertyValue();
			v.IsObject = true;
			v.AdditionalID = value;
			x.CompareValue = v;
			return x;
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
				c.Conditions = Equals(f.Ref(5, FlowProject.ID_BoxText), (i + 1).ToString());
				c.Action = f.lib.GetAction(f.SetText("Say" + words[i], 6, words[i]));
				cases.Add(c);
			}
			((IProperties)sw).setProperty(1, null, cases);
			f.On(0, FlowProject.IDE_PageClick, f.Task("Click", f.Action("Execute", 22, 2)));
			Program.Open(f.Save("switch"));
			EPForm page = Program.Run();
			SampleProject.Click(page);
			Assert.Equal("two", Text(6));
		}
	
		private static clsPerformer Perf(int pageID, int id)
		{
			clsPerformer p = new clsPerformer();
			p.PageID = pageID;
			p.ControlID = id;
			return p;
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
			f.On(0, FlowProject.IDE_PageClick, f.Task("Click", f.Action("ExecuteAll", 23, 14, FlowProject.Acts(done, false))));
			Program.Open(f.Save("perfarray"));
			EPForm page = Program.Run();
			SampleProject.Click(page);
			Assert.Equal("done", Text(5));
			Assert.Equal("b", Text(6));
			Assert.Equal("done", Text(7));
		}
	
		[Fact]
		public void ActionArrayExecutesAllByIndexAndByName()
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
			EPForm page = Program.Run();
			SampleProject.Click(page);
			Assert.Equal("C", Text(5));
			Assert.Equal("B", Text(6));
		}

		[Fact]
		public void EPArrayBatchExecutesPerItem()
		{
			FlowProject f = new FlowProject();
			f.Box(5, "box1", 10, "");
			EPArray arr = f.Child(new EPArray(), 25, "Array1");
			((IProperties)arr).setProperty(4, null, FlowProject.List("red", "green", "blue"));
			PropertyArray join = f.Child(new PropertyArray(), 21, "PropertyArray1");
			((IProperties)join).setProperty(4, null, FlowProject.List(f.Ref(5, FlowProject.ID_BoxText), f.Ref(25, 2)));
			((IProperties)join).setProperty(8, null, " ");
			int append = f.SetText("Append", 5, f.Ref(21, 7));
			f.On(0, FlowProject.IDE_PageClick, f.Task("Click", f.Action("Batch", 25, 12, FlowProject.Acts(append, false))));
			Program.Open(f.Save("eparray"));
			EPForm page = Program.Run();
			SampleProject.Click(page);
			Assert.Equal("red green blue", Text(5));
		}
	
		private static void Key(EPForm page, Keys key)
		{
			typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(page, new object[] { new KeyEventArgs(key) });
		}

		[Fact]
		public void KeyPressRunsItsKeyTaskAndKeyDownTestsTheRange()
		{
			FlowProject f = new FlowProject();
			f.Box(5, "box1", 10, "");
			f.Box(6, "box2", 60, "");
			f.Box(7, "count", 110, "");
			f.On(0, 1000 + (int)Keys.K, f.Task("OnK", f.SetText("K", 5, "K pressed")));
			KeyTest ctrlLetter = new KeyTest();
			ctrlLetter.Control = true;
			clsPerformerProp test = f.Ref(0, EPForm.ID_KeyTest);
			test.AdditionalID = ctrlLetter;
			BoolValue cond = new BoolValue();
			cond.SetValue(test);
			int down = f.Task("OnKeyDown", f.SetText("Ctrl", 6, "Ctrl+letter"));
			f.lib.AddAction2task(down, f.SetText("Other", 6, "other"), false, true);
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
			Key(page, Keys.T);
			clsAppGlobals.SetExitCode(null);
			Assert.True(page.IsDisposed);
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

		[Fact]
		public void LoopWhileRepeatsWhileItsConditionHolds()
		{
			FlowProject f = new FlowProject();
			f.Box(5, "box1", 10, "");
			EPArray arr = f.Child(new EPArray(), 25, "Array1");
			PropertyArray join = f.Child(new PropertyArray(), 21, "PropertyArray1");
			((IProperties)join).setProperty(4, null, FlowProject.List(f.Ref(5, FlowProject.ID_BoxText), f.Ref(25, 1)));
			((IProperties)join).setProperty(8, null, " ");
			LoopWhile loop = f.Child(new LoopWhile(), 26, "LoopWhile1");
			int pass = f.Task("Pass", f.Action("Append", 25, 1, new clsProperty("x")), f.SetText("Show", 5, f.Ref(21, 7)));
			((IProperties)loop).setProperty(1, null, Compare(f.Ref(25, 1), enumLogicType2.Smaller, 4));
			((IProperties)loop).setProperty(2, null, FlowProject.Acts(pass, true).getValue());
			f.On(0, FlowProject.IDE_PageClick, f.Task("Click", f.Action("Start", 26, 2)));
			Program.Open(f.Save("loopwhile"));
			EPForm page = Program.Run();
			SampleProject.Click(page);
			Assert.Equal("1 2 3 4", Text(5));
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
			EPForm page = Program.Run();
			SampleProject.Click(page);
			Assert.Equal("x", Text(5));
			Assert.Equal("x;z", Text(7));
		}
	
		[Fact]
		public void ExpSwitchInLoop()
		{
			FlowProject f = new FlowProject();
			f.Box(6, "result", 60, "");
			Switch sw = f.Child(new Switch(), 22, "Switch1");
			LoopFor loop = f.Child(new LoopFor(), 20, "LoopFor1");
			SwitchItemList cases = new SwitchItemList();
			SwitchItem c = new SwitchItem();
			c.Conditions = Equals(f.Ref(20, 1), 2);
			c.Action = f.lib.GetAction(f.SetText("Say", 6, "two"));
			cases.Add(c);
			((IProperties)sw).setProperty(1, null, cases);
			((IProperties)loop).setProperty(2, null, 1);
			((IProperties)loop).setProperty(3, null, 3);
			((IProperties)loop).setProperty(5, null, FlowProject.Acts(f.Action("Execute", 22, 2), false).getValue());
			f.On(0, FlowProject.IDE_PageClick, f.Task("Click", f.Action("Start", 20, 2)));
			Program.Open(f.Save("switchloop"));
			EPForm page = Program.Run();
			SampleProject.Click(page);
			Assert.Equal("two", Text(6));
		}
	}
}
