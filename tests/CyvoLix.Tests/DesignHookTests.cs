using System;
using System.IO;
using Xunit;

namespace CyvoLix.Tests
{
	public class DesignHookTests
	{
		private LibItemData lib;
		private EPForm page;
		private clsGroupBox box;

		/// <summary>
		/// The open project: one page holding a group box, as SampleProject has it.
		/// </summary>
		public DesignHookTests()
		{
			Program.Init();
			clsDesignHooks.Hook();
			lib = new LibItemData();
			lib.ItemType = LibItemData.ITEMTYPE_PAGE;
			lib.ItemID = 1;
			page = lib.CreatePage();
			box = new clsGroupBox();
			((IPerformer)box).ID = SampleProject.BoxID;
			((IPerformer)box).ParentID = page.ID;
			((IProperties)box).setProperty(SampleProject.ID_BoxText, null, "Start");
			page.Controls.Add(box);
			Program.objProject = lib;
		}

		private clsAction SavedAction()
		{
			IPerformer p = box;
			clsAction act = clsDesignHooks.NewAction(lib, p, p.getMethod(SampleProject.IDM_SetProp));
			clsDesignHooks.PrepareAction(act, p, p.getMethod(SampleProject.IDM_SetProp));
			lib.SaveAction(act);
			return act;
		}

		[Fact]
		public void SetPropActionMadeAndAssignedInTheDesignerRunsAfterReopening()
		{
			IPerformer p = box;
			clsMethod m = p.getMethod(SampleProject.IDM_SetProp);
			clsAction act = clsDesignHooks.NewAction(lib, p, m);
			clsPropertyDesc[] descs = clsDesignHooks.PrepareAction(act, p, m);
			Assert.Same(descs[0].objProperty, act.methodParams[0]);
			clsPerformerProp target = (clsPerformerProp)act.methodParams[0].getValue();
			Assert.Equal(p.ID, target.PerformerID);

			// The user picks the box's Text: the value parameter becomes a Text value.
			target.PropertyID = SampleProject.ID_BoxText;
			Assert.True(clsDesignHooks.ParameterSet(act, m, descs, 0));
			Assert.Same(descs[1].objProperty, act.methodParams[1]);
			descs[1].objProperty.FromString("Clicked");
			Assert.Null(clsDesignHooks.CheckActionName(lib, act));
			lib.SaveAction(act);
			IEvent click = ((IPerformer)page).getEventByID(SampleProject.IDE_PageClick);
			clsDesignHooks.AssignHandler(lib, page, click, act.nID, false);

			string file = Path.Combine(Path.GetTempPath(), "designhooks.cyv");
			clsProjectFile.Save(lib, file);
			Program.Open(file);
			EPForm page1 = Program.Run();
			SampleProject.Click(page1);
			Assert.Equal("Clicked", Program.objProject.findPerformer(page1.ID, SampleProject.BoxID, false, false).getProperty(SampleProject.ID_BoxText, null));
		}

		[Fact]
		public void DuplicateActionOrTaskNameIsRefusedWithTheCodesMessage()
		{
			clsAction first = SavedAction();
			clsAction second = clsDesignHooks.NewAction(lib, box, ((IPerformer)box).getMethod(SampleProject.IDM_SetProp));
			Assert.NotEqual(first.sName, second.sName);
			Assert.Null(clsDesignHooks.CheckActionName(lib, first));
			string sInUse = clsAppGlobals.objUIText.GetText(ep.objMenus, 13);
			second.sName = first.sName;
			Assert.Equal(sInUse, clsDesignHooks.CheckActionName(lib, second));
			second.sName = "";
			Assert.Equal(clsAppGlobals.objUIText.GetText(ep.objMsg, 87), clsDesignHooks.CheckActionName(lib, second));

			int t = lib.CreateTask(1, lib.ItemID, "OnClick");
			Assert.Equal(sInUse, clsDesignHooks.CheckTaskName(lib, 0, "ONCLICK"));
			Assert.Null(clsDesignHooks.CheckTaskName(lib, t, "onclick"));
		}

		[Fact]
		public void TaskEditorAddsMovesAndRemovesEntriesThroughTheProjectRecords()
		{
			clsAction a1 = SavedAction();
			clsAction a2 = SavedAction();
			int sub = lib.CreateTask(1, lib.ItemID, "Sub");
			dlgTask dlg = new dlgTask();
			dlg.LoadData(lib, 0);
			Assert.Null(dlg.AddEntry(false, a1.nID, false));
			Assert.NotEqual(0, dlg.nTaskID);
			dlg.AddEntry(false, a2.nID, false);
			dlg.AddEntry(false, sub, true);
			dlg.AddEntry(true, a1.nID, false);
			dlg.MoveEntry(false, 2, true);
			dlg.RemoveEntry(false, 0);

			// The task as the engine runs it, and as the saved records rebuild it.
			for (int pass = 0; pass < 2; pass++)
			{
				clsTask task = lib.GetTask(dlg.nTaskID, false);
				Assert.Equal(2, task.Count1);
				Assert.Equal(sub, task[0, false].nID);
				Assert.Equal((int)Performer.enumEPFunctions.Execute_action_list, task[0, false].nMethodID);
				Assert.Equal(a2.nID, task[1, false].nID);
				Assert.Equal(a1.nID, task[0, true].nID);
				lib.LoadTasks();
			}
		}

		[Fact]
		public void AssigningATaskToAnEventKeepsItInTheProjectUntilDeleted()
		{
			IEvent click = ((IPerformer)page).getEventByID(SampleProject.IDE_PageClick);
			int t = lib.CreateTask(1, lib.ItemID, "OnClick");
			clsDesignHooks.AssignHandler(lib, page, click, t, true);
			EventMap m = clsDesignHooks.FindHandler(lib, page, click);
			Assert.Equal(t, m.TaskID);
			Assert.False(m.IsAction);
			Assert.Same(lib.GetTask(t, false), click.getBaseEvent().getTask());

			// After a change the event runs what the project holds.
			click.getBaseEvent().setTask(null);
			clsAppGlobals.OnSetHandler(page, click);
			Assert.Same(lib.GetTask(t, false), click.getBaseEvent().getTask());

			clsAppGlobals.OnDeleteHandler(page, click);
			Assert.Null(clsDesignHooks.FindHandler(lib, page, click));
			Assert.Null(click.getBaseEvent().getTask());

			// a task deleted from the project is taken from a performer inside the group box too
			clsGroupBox inner = new clsGroupBox();
			((IPerformer)inner).ID = SampleProject.BoxID + 1;
			((IPerformer)inner).ParentID = page.ID;
			box.Controls.Add(inner);
			IEvent press = ((IPerformer)inner).getEventByIndex(0);
			clsDesignHooks.AssignHandler(lib, inner, press, t, true);
			Assert.Same(lib.GetTask(t, false), press.getBaseEvent().getTask());
			lib.DelAction(t, false);
			Assert.Null(press.getBaseEvent().getTask());
		}

		[Fact]
		public void LanguagesInUseAreEnglishThoseOfTheProjectsTextsAndTheNextCode()
		{
			MultiLangString text = (MultiLangString)((IProperties)box).GetDescObject(SampleProject.ID_BoxText).objProperty.getValue();
			text.SetString("Start", 3);
			stPropertySelection[] langs = clsAppGlobals.OnGetLanuagesInUse();
			Assert.Equal(3, langs.Length);
			Assert.Equal("English", langs[0].sName);
			Assert.Equal(1, langs[0].Value);
			Assert.Equal(3, langs[1].Value);
			Assert.Equal(4, langs[2].Value);
		}
	}
}
