using System;
using System.IO;
using System.Windows.Forms;

namespace CyvoLix.Tests
{
	/// <summary>
	/// The sample project, made through the project's own API: Page1 holds a group box (ID 5);
	/// Page1's Click runs a task whose enable condition picks the then-list (set the box's text to
	/// "Clicked", show Page2) or the else-list (set it to "Else"); Page2's Click runs the
	/// application's Back. The other project builders derive from it: its lib, page, Place, Task
	/// and Save serve them all.
	/// </summary>
	public class SampleProject
	{
		public const int BoxID = 5;
		public const int IDE_PageClick = 108;
		public const int IDM_PageShow = 20;
		public const int IDM_SetProp = 1;
		public const int ID_BoxText = 7;
		public const int IDM_AppBack = 0;

		public LibItemData lib = new LibItemData();
		public EPForm page;

		public static string Make(bool bCondition)
		{
			SampleProject s = new SampleProject();
			LibItemData lib = s.lib;
			lib.ItemType = LibItemData.ITEMTYPE_PAGE;
			lib.ItemID = 1;
			EPForm page1 = lib.CreatePage();
			EPForm page2 = lib.CreatePage();
			page2.ID = page1.ID + 1;
			Place(page1, 40, 40, 400, 300);
			Place(page2, 80, 80, 400, 300);
			((IProperties)page2).setProperty(EPForm.ID_Text, null, "Page2");
			clsGroupBox box = new clsGroupBox();
			((IPerformer)box).ID = BoxID;
			((IPerformer)box).ParentID = page1.ID;
			Place(box, 20, 20, 200, 80);
			((IProperties)box).setProperty(ID_BoxText, null, "Start");
			page1.Controls.Add(box);

			int setClicked = SetText(lib, page1.ID, "Clicked");
			int setElse = SetText(lib, page1.ID, "Else");
			clsAction show = new clsAction();
			show.sName = "ShowPage2";
			show.nPageID = page2.ID;
			show.nMethodID = IDM_PageShow;
			lib.SaveAction(show);
			clsAction back = new clsAction();
			back.sName = "Back";
			back.nMethodID = IDM_AppBack;
			lib.SaveAction(back);

			int task = lib.CreateTask(1, lib.ItemID, "OnPage1Click");
			lib.AddAction2task(task, setClicked, false, false);
			lib.AddAction2task(task, show.nID, false, false);
			lib.AddAction2task(task, setElse, false, true);
			BoolValue condition = new BoolValue();
			condition.SetValue(bCondition);
			clsTask objTask = lib.FindTaskRec(task).objTask;
			objTask.SetEnabler(condition);
			lib.UpdateTaskController(objTask);
			lib.SaveEventHandler(page1.ID, 0, IDE_PageClick, task, 0);
			lib.SaveEventHandler(page2.ID, 0, IDE_PageClick, back.nID, 1);

			return s.Save("sample" + bCondition);
		}

		public static void Place(IProperties p, int x, int y, int w, int h)
		{
			p.setProperty(EPForm.ID_Left, null, x);
			p.setProperty(EPForm.ID_Top, null, y);
			p.setProperty(EPForm.ID_Width, null, w);
			p.setProperty(EPForm.ID_Height, null, h);
		}

		public int Task(string name, params int[] actions)
		{
			int task = lib.CreateTask(1, lib.ItemID, name);
			foreach(int a in actions)
				lib.AddAction2task(task, a, false, false);
			return task;
		}

		public string Save(string name)
		{
			string file = Path.Combine(Path.GetTempPath(), name + ".cyv");
			clsProjectFile.Save(lib, file);
			return file;
		}

		private static int SetText(LibItemData lib, int pageID, string text)
		{
			clsAction act = new clsAction();
			act.sName = "Set" + text;
			act.nPageID = pageID;
			act.nPerformerID = BoxID;
			act.nMethodID = IDM_SetProp;
			clsPropPerformerProp target = new clsPropPerformerProp();
			clsPerformerProp pp = (clsPerformerProp)target.getValue();
			pp.PageID = pageID;
			pp.PerformerID = BoxID;
			pp.PropertyID = ID_BoxText;
			act.addParam(target);
			act.addParam(new clsProperty(text));
			lib.SaveAction(act);
			return act.nID;
		}

		/// <summary>
		/// Clicks a control the way Windows Forms does, through its protected OnClick.
		/// </summary>
		public static void Click(Control c)
		{
			typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
		}
	}
}
