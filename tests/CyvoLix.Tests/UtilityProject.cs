using System;
using System.IO;

namespace CyvoLix.Tests
{
	/// <summary>
	/// Builds a one-page project through the project's own API, the way SampleProject does:
	/// group boxes (whose caption shows a result), non-visual performers as page children,
	/// actions (a method call, or SetProp with a value or a reference to another performer's
	/// property), tasks, and the page's Click (or DoubleClick) running a task.
	/// </summary>
	public class UtilityProject : SampleProject
	{
		public const int IDE_PageDblClick = 109;
		public const int BoxSetProp = 1;

		public UtilityProject(string title)
		{
			lib.ItemType = LibItemData.ITEMTYPE_PAGE;
			lib.ItemID = 1;
			page = lib.CreatePage();
			Place(page, 40, 40, 640, 420);
			((IProperties)page).setProperty(EPForm.ID_Text, null, title);
		}

		/// <summary>
		/// A group box on the page (performer ID id); row r of the page's list of results.
		/// </summary>
		public clsGroupBox Box(int id, int r, string text)
		{
			clsGroupBox box = new clsGroupBox();
			Add(box, id);
			Place(box, 10, 10 + r * 44, 600, 40);
			((IProperties)box).setProperty(ID_BoxText, null, text);
			page.Controls.Add(box);
			return box;
		}

		/// <summary>
		/// Gives p its ID on the page; a performer that is not a control becomes a page child.
		/// </summary>
		public T Add<T>(T p, int id) where T : IPerformer
		{
			p.ID = id;
			p.ParentID = page.ID;
			if(!(p is System.Windows.Forms.Control))
				page.AddChildPerformer(p);
			return p;
		}

		public clsPropPerformerProp Ref(int perfID, int propID, object key)
		{
			clsPropPerformerProp r = new clsPropPerformerProp();
			clsPerformerProp pp = (clsPerformerProp)r.getValue();
			pp.PageID = page.ID;
			pp.PerformerID = perfID;
			pp.PropertyID = propID;
			pp.AdditionalID = key;
			return r;
		}

		public int Call(int perfID, int methodID, params clsProperty[] ps)
		{
			clsAction act = new clsAction();
			act.sName = "A" + perfID + "_" + methodID + "_" + (lib.Actions == null ? 0 : lib.Actions.Length);
			act.nPageID = page.ID;
			act.nPerformerID = perfID;
			act.nMethodID = methodID;
			foreach(clsProperty p in ps)
				act.addParam(p);
			lib.SaveAction(act);
			return act.nID;
		}

		/// <summary>
		/// SetProp (method setPropID of the performer) of property propID (by key) to value.
		/// </summary>
		public int SetProp(int perfID, int setPropID, int propID, object key, clsProperty value)
		{
			return Call(perfID, setPropID, Ref(perfID, propID, key), value);
		}

		/// <summary>
		/// A box's caption set to a value or to another performer's property.
		/// </summary>
		public int Show(int boxID, clsProperty value)
		{
			return SetProp(boxID, BoxSetProp, ID_BoxText, null, value);
		}

		/// <summary>
		/// A task as an action parameter (ActOnFiles, ActOnFolders).
		/// </summary>
		public static clsPropActions Actions(int task)
		{
			clsPropActions p = new clsPropActions();
			clsPerformerActions pa = (clsPerformerActions)p.getValue();
			pa.ActionID = task;
			pa.bIsTask = true;
			return p;
		}

		public void On(int eventID, int task)
		{
			lib.SaveEventHandler(page.ID, 0, eventID, task, 0);
		}

		/// <summary>
		/// Opens a saved project through the start and gives its page, shown.
		/// </summary>
		public static EPForm Play(string file)
		{
			Program.Open(file);
			EPForm page = Program.Run();
			page.Show();
			return page;
		}

		public static string Text(int boxID)
		{
			EPForm page = (EPForm)Program.objProject.Performers[0];
			return (string)Program.objProject.findPerformer(page.ID, boxID, false, false).getProperty(ID_BoxText, null);
		}

		public static IPerformer Find(int id)
		{
			EPForm page = (EPForm)Program.objProject.Performers[0];
			return Program.objProject.findPerformer(page.ID, id, false, false);
		}

		public static void DoubleClick(System.Windows.Forms.Control c)
		{
			typeof(System.Windows.Forms.Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
		}
	}
}
