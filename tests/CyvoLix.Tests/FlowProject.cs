using System;
using System.Collections;
using System.IO;

namespace CyvoLix.Tests
{
	/// <summary>
	/// Builds a one-page project through the project's own API for the flow and list performers:
	/// group boxes on the page show results; non-visual performers are page children
	/// (EPForm.AddChildPerformer) or application performers (lib.Enablers, page 0); actions, tasks
	/// and event handlers are saved into the LibItemData the way the designer saves them.
	/// </summary>
	public class FlowProject : SampleProject
	{
		public const int IDM_BoxSetProp = 1;

		public FlowProject()
		{
			lib.ItemType = LibItemData.ITEMTYPE_PAGE;
			lib.ItemID = 1;
			page = lib.CreatePage();
			Place(page, 40, 40, 520, 400);
		}

		/// <summary>
		/// A group box on the page whose Text shows a result.
		/// </summary>
		public clsGroupBox Box(int id, string name, int y, string text)
		{
			clsGroupBox box = new clsGroupBox();
			((IPerformer)box).ID = id;
			((IPerformer)box).ParentID = page.ID;
			((Iepid)box).InstanceName = name;
			Place(box, 10, y, 480, 40);
			((IProperties)box).setProperty(ID_BoxText, null, text);
			page.Controls.Add(box);
			return box;
		}

		/// <summary>
		/// A non-visual performer as a child of the page.
		/// </summary>
		public T Child<T>(T p, int id, string name) where T : IPerformer
		{
			p.ID = id;
			p.ParentID = page.ID;
			p.InstanceName = name;
			page.AddChildPerformer(p);
			return p;
		}

		/// <summary>
		/// A non-visual performer at application level (page 0).
		/// </summary>
		public T Enabler<T>(T p, int id, string name) where T : IPerformer
		{
			p.ID = id;
			p.ParentID = 0;
			p.InstanceName = name;
			int n = lib.Enablers == null ? 0 : lib.Enablers.Length;
			IPerformer[] a = new IPerformer[n + 1];
			if(lib.Enablers != null)
				lib.Enablers.CopyTo(a, 0);
			a[n] = p;
			lib.Enablers = a;
			return p;
		}

		public static clsPerformerProp Ref(int pageID, int perfID, int propID)
		{
			clsPerformerProp pp = new clsPerformerProp();
			pp.PageID = pageID;
			pp.PerformerID = perfID;
			pp.PropertyID = propID;
			return pp;
		}

		public clsPerformerProp Ref(int perfID, int propID)
		{
			return Ref(page.ID, perfID, propID);
		}

		public static clsPropPerformerProp RefParam(clsPerformerProp pp)
		{
			clsPropPerformerProp p = new clsPropPerformerProp();
			p.setTypeAndValue(pp);
			return p;
		}

		/// <summary>
		/// A parameter naming an action (isTask false) or a task (isTask true).
		/// </summary>
		public static clsPropActions Acts(int id, bool isTask)
		{
			clsPerformerActions a = new clsPerformerActions();
			a.ActionID = id;
			a.bIsTask = isTask;
			return new clsPropActions(a);
		}

		public int Action(string name, int pageID, int perfID, int method, params clsProperty[] ps)
		{
			clsAction act = new clsAction();
			act.sName = name;
			act.nPageID = pageID;
			act.nPerformerID = perfID;
			act.nMethodID = method;
			foreach(clsProperty p in ps)
				act.addParam(p);
			lib.SaveAction(act);
			return act.nID;
		}

		public int Action(string name, int perfID, int method, params clsProperty[] ps)
		{
			return Action(name, page.ID, perfID, method, ps);
		}

		/// <summary>
		/// Set property: a performer's own property (first parameter) to a value or to the value
		/// of a referenced property.
		/// </summary>
		public int SetProp(string name, int perfID, int method, int propID, object value)
		{
			clsPerformerProp v = value as clsPerformerProp;
			clsProperty pv = v != null ? RefParam(v) : new clsProperty(value);
			return Action(name, perfID, method, RefParam(Ref(perfID, propID)), pv);
		}

		public int SetText(string name, int boxID, object value)
		{
			return SetProp(name, boxID, IDM_BoxSetProp, ID_BoxText, value);
		}

		/// <summary>
		/// An action appending a property's value to a box's Text: a PropertyArray (ID joinID)
		/// holds the box's Text and the property, and its Values (joined by a space) become the
		/// box's Text.
		/// </summary>
		public int AppendTo(int boxID, int joinID, clsPerformerProp what)
		{
			PropertyArray join = Child(new PropertyArray(), joinID, "PropertyArray" + joinID);
			((IProperties)join).setProperty(4, null, List(Ref(boxID, ID_BoxText), what));
			((IProperties)join).setProperty(8, null, " ");
			return SetText("AppendTo" + boxID, boxID, Ref(joinID, 7));
		}

		public void On(int perfID, int eventID, int taskID)
		{
			lib.SaveEventHandler(page.ID, perfID, eventID, taskID, 0);
		}

		public static ArrayList List(params object[] items)
		{
			return new ArrayList(items);
		}
	}
}
