using System;
using System.Collections;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The designer's pickers and editors behind the clsAppGlobals hooks, over the open project
	/// (Program.objProject): pick a page, a performer, a property, an action or a task, a database
	/// connection; make and edit actions from a performer's methods; assign actions or tasks to
	/// events. The steps that change the project are public here; the dialogs only collect the
	/// user's choice.
	/// </summary>
	public static class clsDesignHooks
	{
		/// <summary>
		/// Sets the hooks; the designer calls it when it starts.
		/// </summary>
		public static void Hook()
		{
			clsAppGlobals.RequestPage = new fnRequestPage(RequestPage);
			clsAppGlobals.RequestPerformer = new fnRequestPerformer(RequestPerformer);
			clsAppGlobals.RequestProperty = new fnRequestProperty(RequestProperty);
			clsAppGlobals.RequestProperty2 = new fnSelectProperty(RequestProperty2);
			clsAppGlobals.RequestActions = new fnRequestActions(RequestActions);
			clsAppGlobals.OnGetLanuagesInUse = new fnGetLanuagesInUse(GetLanguagesInUse);
			clsAppGlobals.ShowDialogConnectionString = new fnShowDialogConnectionString(ShowDialogConnectionString);
			clsAppGlobals.OnGetAction = new fnGetAction(GetAction);
			clsAppGlobals.OnCreateAction = new EventHandler(CreateAction);
			clsAppGlobals.OnAssignActions = new EventHandler(AssignActions);
			clsAppGlobals.OnSelectHandler = new SelectHandler(SelectEventHandler);
			clsAppGlobals.OnDeleteHandler = new SelectHandler(DeleteEventHandler);
			clsAppGlobals.OnSetHandler = new SelectHandler(SetEventHandler);
		}

		#region performers and languages of the project
		/// <summary>
		/// The performers a picker offers: each page with the performers on it (its controls, the
		/// items of those that hold items, its non-visual performers), then the application and
		/// the app-level performers; only those of requestType when it is given.
		/// </summary>
		public static ArrayList GetPerformers(LibItemData lib, Type requestType)
		{
			ArrayList a = new ArrayList();
			if(lib.Performers != null)
			{
				for(int i = 0; i < lib.Performers.Length; i++)
				{
					AddPerformer(a, lib.Performers[i], requestType);
					EPForm page = lib.Performers[i] as EPForm;
					if(page != null && page.Children != null)
					{
						for(int j = 0; j < page.Children.Length; j++)
							AddPerformer(a, page.Children[j], requestType);
					}
				}
			}
			if(lib.objApp != null)
				AddPerformer(a, lib.objApp, requestType);
			if(lib.Enablers != null)
			{
				for(int i = 0; i < lib.Enablers.Length; i++)
					AddPerformer(a, lib.Enablers[i], requestType);
			}
			return a;
		}
		private static void AddPerformer(ArrayList a, IPerformer p, Type requestType)
		{
			if(p == null || a.Contains(p))
				return;
			if(requestType == null || requestType.IsInstanceOfType(p))
				a.Add(p);
			Control c = p as Control;
			if(c != null)
			{
				for(int i = 0; i < c.Controls.Count; i++)
					AddPerformer(a, c.Controls[i] as IPerformer, requestType);
			}
			IPerformerParent pp = p as IPerformerParent;
			if(pp != null)
			{
				for(int i = 0; i < pp.ItemCount; i++)
					AddPerformer(a, pp.Items(i, enumChildCreation.NotCreate), requestType);
			}
		}

		/// <summary>
		/// A page shows as its name, any other performer as its page's name (or "Application")
		/// and its own name.
		/// </summary>
		public static string PerformerName(LibItemData lib, IPerformer p)
		{
			if(p is EPForm || object.ReferenceEquals(p, lib.objApp))
				return p.InstanceName;
			int nPageID, nCtrlID;
			clsAppGlobals.ParsePerformerID(p, out nPageID, out nCtrlID);
			EPForm page = nPageID == 0 ? null : lib.findPerformer(nPageID, 0, false, false) as EPForm;
			return (page == null ? "Application" : page.InstanceName) + "." + p.InstanceName;
		}

		/// <summary>
		/// The languages the project's texts are written in: English (1) and every other language
		/// code found in a multi-language property of a performer, then the next code after them,
		/// so a language can be begun. Codes of 0 or less are the text any language falls back to,
		/// not a language. The project keeps no language names, so a language other than English
		/// shows as its code.
		/// </summary>
		public static stPropertySelection[] GetLanguagesInUse()
		{
			ArrayList codes = new ArrayList();
			codes.Add(1);
			if(Program.objProject != null)
			{
				foreach(IPerformer p in GetPerformers(Program.objProject, null))
				{
					for(int i = 0; i < p.Count; i++)
					{
						clsPropertyDesc d = p.GetDescObject(i);
						MultiLangString m = d == null || d.objProperty == null ? null : d.objProperty.getValue() as MultiLangString;
						if(m == null || m.Strings == null)
							continue;
						foreach(DictionaryEntry de in m.Strings)
						{
							int n = clsProperty.ToInt(de.Key);
							if(n > 0 && !codes.Contains(n))
								codes.Add(n);
						}
					}
				}
			}
			codes.Sort();
			codes.Add((int)codes[codes.Count - 1] + 1);
			stPropertySelection[] sels = new stPropertySelection[codes.Count];
			for(int i = 0; i < sels.Length; i++)
			{
				clsLanguage lang = new clsLanguage();
				lang.LangID = (int)codes[i];
				if(lang.LangID != 1)
				{
					lang.LangCode = lang.LangID.ToString();
					lang.LangName = lang.LangCode;
				}
				sels[i].sName = lang.LangName;
				sels[i].Value = lang.LangID;
				sels[i].Attributes = lang.LangImg;
			}
			return sels;
		}
		#endregion

		#region pickers
		private static bool RequestPage(Form frmOwner, clsPropPageDesc prop, ref object retValue)
		{
			LibItemData lib = Program.objProject;
			if(lib == null)
				return false;
			dlgSelPerformer dlg = new dlgSelPerformer();
			dlg.Text = clsAppGlobals.objUIText.GetText(ep.objUIForms, 70);
			dlg.LoadData(lib, typeof(EPForm), clsProperty.ToInt(prop.objProperty.getValue()), 0);
			if(clsAppGlobals.ShowModule(dlg, frmOwner) != DialogResult.OK)
				return false;
			EPForm page = (EPForm)dlg.objRet;
			prop.objProperty.setTypeAndValue(page.ID);
			clsPropPage pp = prop.objProperty as clsPropPage;
			if(pp != null)
				pp.sPageName = page.InstanceName;
			retValue = page.ID;
			return true;
		}

		private static bool RequestPerformer(Form frmOwner, clsPropPerformerDesc prop, Type requestType, ref object retValue)
		{
			LibItemData lib = Program.objProject;
			if(lib == null)
				return false;
			clsPerformer cur = prop.objProperty.getValue() as clsPerformer;
			dlgSelPerformer dlg = new dlgSelPerformer();
			dlg.LoadData(lib, requestType, cur == null ? -1 : cur.PageID, cur == null ? -1 : cur.ControlID);
			if(clsAppGlobals.ShowModule(dlg, frmOwner) != DialogResult.OK)
				return false;
			clsPerformer ret = new clsPerformer(dlg.objRet);
			prop.objProperty.setTypeAndValue(ret);
			retValue = ret;
			return true;
		}

		private static clsPerformerProp SelectProperty(Form frmOwner, IPerformer owner, clsPerformerProp cur)
		{
			LibItemData lib = Program.objProject;
			if(lib == null)
				return null;
			dlgSelProperty dlg = new dlgSelProperty();
			dlg.LoadData(lib, owner, cur, clsAppGlobals.bRuntimeReadOnlyProperty);
			if(clsAppGlobals.ShowModule(dlg, frmOwner) != DialogResult.OK)
				return null;
			return dlg.objRet;
		}

		/// <summary>
		/// The chosen reference goes into the caller's clsPropPerformerProp itself, which may be
		/// the value of a descriptor, and back through retValue.
		/// </summary>
		private static bool RequestProperty(Form frmOwner, IPerformer owner, ref clsPropPerformerProp objProperty, ref object retValue)
		{
			clsPerformerProp pp = SelectProperty(frmOwner, owner, objProperty == null ? null : objProperty.getValue() as clsPerformerProp);
			if(pp == null)
				return false;
			if(objProperty == null)
				objProperty = new clsPropPerformerProp();
			objProperty.setTypeAndValue(pp);
			retValue = pp;
			return true;
		}

		private static bool RequestProperty2(Form frmOwner, IPerformer owner, ref clsPerformerProp objProperty)
		{
			clsPerformerProp pp = SelectProperty(frmOwner, owner, objProperty);
			if(pp == null)
				return false;
			objProperty = pp;
			return true;
		}

		private static bool RequestActions(Form frmOwner, clsPropActionsDesc prop, ref object retValue)
		{
			LibItemData lib = Program.objProject;
			if(lib == null)
				return false;
			clsPropActions pa = prop.objProperty as clsPropActions;
			clsPerformerActions cur = clsPropActions.ToPerformerActions(prop.objProperty.getValue());
			dlgSelAction dlg = new dlgSelAction();
			dlg.LoadData(lib, pa == null ? enumTaskSelect.TASK_ACTION : pa.usage, cur.ActionID, cur.bIsTask, false, 0);
			if(clsAppGlobals.ShowModule(dlg, frmOwner) != DialogResult.OK)
				return false;
			clsPerformerActions ret = new clsPerformerActions();
			ret.ActionID = dlg.nRetID;
			ret.bIsTask = dlg.bRetTask;
			ret.name = dlg.sRetName;
			prop.objProperty.setProperty(ret);
			retValue = ret;
			return true;
		}

		private static bool ShowDialogConnectionString(Form frmOwner, ref object retValue)
		{
			LibItemData lib = Program.objProject;
			if(lib == null)
				return false;
			dlgSelConnection dlg = new dlgSelConnection();
			dlg.LoadData(lib, retValue as EPConnectionString);
			if(clsAppGlobals.ShowModule(dlg, frmOwner) != DialogResult.OK)
				return false;
			retValue = dlg.objRet;
			return true;
		}
		#endregion

		#region actions
		/// <summary>
		/// A new action of p's method: the performer's page and ID, the method, one parameter slot
		/// per method parameter and a name not yet in use, made of the performer's and the
		/// method's names.
		/// </summary>
		public static clsAction NewAction(LibItemData lib, IPerformer p, clsMethod method)
		{
			clsAction act = new clsAction();
			clsAppGlobals.ParsePerformerID(p, out act.nPageID, out act.nPerformerID);
			act.nMethodID = method.Index;
			act.methodParams = new clsProperty[method.ParamCount];
			string sName = p.InstanceName + "." + method.MethodName;
			act.sName = sName;
			for(int i = 2; !lib.CheckNewActionName(act); i++)
				act.sName = sName + i.ToString();
			return act;
		}

		/// <summary>
		/// Readies an action's parameters for editing the way the methods expect: the method is
		/// given its owner, each parameter gets a copy of the method's descriptor owned by p, whose
		/// value is the action's parameter (a new action takes the descriptor's default), then the
		/// method initialises each parameter in order and hooks the action.
		/// </summary>
		public static clsPropertyDesc[] PrepareAction(clsAction act, IPerformer p, clsMethod method)
		{
			method.owner = p;
			p.OnSetMethodParameter(method);
			int n = method.ParamCount;
			if(act.methodParams == null || act.methodParams.Length < n)
			{
				clsProperty[] a = new clsProperty[n];
				if(act.methodParams != null)
					act.methodParams.CopyTo(a, 0);
				act.methodParams = a;
			}
			clsPropertyDesc[] descs = new clsPropertyDesc[n];
			for(int i = 0; i < n; i++)
			{
				descs[i] = method.getParameterType(i).Clone2();
				if(act.methodParams[i] != null)
					descs[i].objProperty = act.methodParams[i];
				else
					act.methodParams[i] = descs[i].objProperty;
				descs[i].SetOwner(p);
			}
			for(int i = 0; i < n; i++)
				method.OnInitParameter(act, i, descs);
			method.OnHookAction(act, descs);
			Relink(act, descs);
			return descs;
		}

		/// <summary>
		/// After the user set parameter index: the method may replace later descriptors (a new
		/// target property brings its own value type); true when one was replaced, so the list
		/// must be loaded again.
		/// </summary>
		public static bool ParameterSet(clsAction act, clsMethod method, clsPropertyDesc[] descs, int index)
		{
			clsPropertyDesc[] before = (clsPropertyDesc[])descs.Clone();
			method.OnParameterSet(act, index, descs);
			Relink(act, descs);
			for(int i = 0; i < descs.Length; i++)
			{
				if(!object.ReferenceEquals(before[i], descs[i]))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Keeps each parameter the value of its descriptor (a method may have set either side),
		/// numbers the descriptors by row, as the property window reports a change by the
		/// descriptor's Index, and clears the name mark a copied property descriptor may carry: a
		/// parameter is no performer's name.
		/// </summary>
		private static void Relink(clsAction act, clsPropertyDesc[] descs)
		{
			for(int i = 0; i < descs.Length; i++)
			{
				if(act.methodParams[i] != null)
					descs[i].objProperty = act.methodParams[i];
				else
					act.methodParams[i] = descs[i].objProperty;
				descs[i].Index = i;
				descs[i].nAttributes &= ~1;
			}
		}

		/// <summary>
		/// Null when the action's name may be saved, otherwise the code's message: the name is
		/// empty or another action has it.
		/// </summary>
		public static string CheckActionName(LibItemData lib, clsAction act)
		{
			if(act.sName.Length == 0)
				return clsAppGlobals.objUIText.GetText(ep.objMsg, 87);
			if(!lib.CheckNewActionName(act))
				return clsAppGlobals.objUIText.GetText(ep.objMenus, 13);
			return null;
		}

		/// <summary>
		/// Null when a task may be given the name, otherwise the code's message: the name is empty
		/// or another task has it.
		/// </summary>
		public static string CheckTaskName(LibItemData lib, int nTaskID, string sName)
		{
			if(sName.Length == 0)
				return clsAppGlobals.objUIText.GetText(ep.objMsg, 87);
			TaskRec t = lib.FindTaskRec(nTaskID);
			if(t != null && t.TaskName.ToUpper() == sName.ToUpper())
				return null;
			if(!lib.CheckNewTaskName(sName))
				return clsAppGlobals.objUIText.GetText(ep.objMenus, 13);
			return null;
		}

		/// <summary>
		/// Edits an action of the project, or a new one, and saves it when the user confirms. A
		/// saved action is edited as a copy, so Cancel leaves it as it was; on OK the copy is put
		/// back into the same object, which tasks and events hold. A performer whose
		/// SetActionParameters answers OK has set the parameters itself; any other answer leaves
		/// them to the parameter editor.
		/// </summary>
		public static bool EditAction(Form frmOwner, LibItemData lib, clsAction orig)
		{
			IPerformer p = orig.Performer;
			if(p == null)
				return false;
			clsMethod method = p.getMethod(orig.nMethodID);
			clsAction act = orig.nID > 0 ? (clsAction)((ICloneable)orig).Clone() : orig;
			clsPropertyDesc[] descs = PrepareAction(act, p, method);
			if(p.SetActionParameters(method, act) != DialogResult.OK)
			{
				dlgAction dlg = new dlgAction();
				dlg.LoadData(lib, p, method, act, descs);
				if(clsAppGlobals.ShowModule(dlg, frmOwner) != DialogResult.OK)
					return false;
			}
			bool bRenamed = orig.sName != act.sName;
			if(!object.ReferenceEquals(act, orig))
				orig.SimpleCopy(act);
			lib.SaveAction(orig);
			if(bRenamed)
				lib.UpdateActionName(orig.nID, orig.sName, true);
			return true;
		}

		/// <summary>
		/// OnCreateAction: the component menu's New action item of one method.
		/// </summary>
		private static void CreateAction(object sender, EventArgs e)
		{
			clsMethodMenuItem mi = (clsMethodMenuItem)sender;
			LibItemData lib = mi.objLib != null ? mi.objLib : Program.objProject;
			if(lib == null)
				return;
			clsAction act = NewAction(lib, mi.p, mi.method);
			if(EditAction(mi.frmCaller, lib, act))
				mi.objAct = act;
		}

		/// <summary>
		/// OnGetAction: an action of the project is edited; any other (a new, empty one) is
		/// replaced by an action the user picks from the project. Null on cancel.
		/// </summary>
		private static clsAction GetAction(Form caller, clsAction action)
		{
			LibItemData lib = Program.objProject;
			if(lib == null)
				return null;
			clsAction act = action == null || action.nID <= 0 ? null : lib.GetAction(action.nID);
			if(act != null)
				return EditAction(caller, lib, act) ? act : null;
			dlgSelAction dlg = new dlgSelAction();
			dlg.LoadData(lib, enumTaskSelect.ACTION, 0, false, false, 0);
			if(clsAppGlobals.ShowModule(dlg, caller) != DialogResult.OK)
				return null;
			return lib.GetAction(dlg.nRetID);
		}
		#endregion

		#region event handlers
		/// <summary>
		/// The project's record of the action or task p's event runs, or null.
		/// </summary>
		public static EventMap FindHandler(LibItemData lib, IPerformer p, IEvent ev)
		{
			if(lib.Events == null)
				return null;
			int nPageID, nCtrlID;
			clsAppGlobals.ParsePerformerID(p, out nPageID, out nCtrlID);
			for(int i = 0; i < lib.Events.Length; i++)
			{
				if(lib.Events[i].PageID == nPageID && lib.Events[i].ControlID == nCtrlID && lib.Events[i].EventID == ev.ID)
					return lib.Events[i];
			}
			return null;
		}

		/// <summary>
		/// p's event runs the action or task nID from now on, and the project keeps it.
		/// </summary>
		public static void AssignHandler(LibItemData lib, IPerformer p, IEvent ev, int nID, bool bIsTask)
		{
			int nPageID, nCtrlID;
			clsAppGlobals.ParsePerformerID(p, out nPageID, out nCtrlID);
			lib.SaveEventHandler(nPageID, nCtrlID, ev.ID, nID, (byte)(bIsTask ? 0 : 1));
			ev.getBaseEvent().setTask(lib.GetTask(nID, !bIsTask));
		}

		/// <summary>
		/// p's event runs nothing from now on.
		/// </summary>
		public static void ClearHandler(LibItemData lib, IPerformer p, IEvent ev)
		{
			int nPageID, nCtrlID;
			clsAppGlobals.ParsePerformerID(p, out nPageID, out nCtrlID);
			lib.DelEventHandler(nPageID, nCtrlID, ev.ID);
			ev.getBaseEvent().setTask(null);
		}

		/// <summary>
		/// Lets the user pick the action or task for p's event, or none; true when the choice was
		/// made.
		/// </summary>
		private static bool PickHandler(Form frmOwner, IPerformer p, IEvent ev)
		{
			LibItemData lib = Program.objProject;
			if(lib == null)
				return false;
			EventMap cur = FindHandler(lib, p, ev);
			dlgSelAction dlg = new dlgSelAction();
			dlg.Text = p.InstanceName + "." + p.getEventNameByID(ev.ID);
			dlg.LoadData(lib, enumTaskSelect.TASK_ACTION, cur == null ? 0 : cur.TaskID, cur != null && !cur.IsAction, true, 0);
			if(clsAppGlobals.ShowModule(dlg, frmOwner) != DialogResult.OK)
				return false;
			if(dlg.nRetID == 0)
				ClearHandler(lib, p, ev);
			else
				AssignHandler(lib, p, ev, dlg.nRetID, dlg.bRetTask);
			return true;
		}

		/// <summary>
		/// OnAssignActions: an event item of the component menu.
		/// </summary>
		private static void AssignActions(object sender, EventArgs e)
		{
			clsEventMenuItem mi = (clsEventMenuItem)sender;
			if(PickHandler(mi.frmCaller, mi.p, mi.e) && clsAppGlobals.OnRefreshEvents != null)
				clsAppGlobals.OnRefreshEvents();
		}

		private static bool SelectEventHandler(IPerformer sender, IEvent e)
		{
			return PickHandler(null, sender, e);
		}

		private static bool DeleteEventHandler(IPerformer sender, IEvent e)
		{
			LibItemData lib = Program.objProject;
			if(lib == null)
				return false;
			ClearHandler(lib, sender, e);
			return true;
		}

		/// <summary>
		/// OnSetHandler, after an event's handler changed: the event runs what the project holds
		/// for it.
		/// </summary>
		private static bool SetEventHandler(IPerformer sender, IEvent e)
		{
			LibItemData lib = Program.objProject;
			if(lib == null)
				return false;
			EventMap m = FindHandler(lib, sender, e);
			e.getBaseEvent().setTask(m == null ? null : lib.GetTask(m.TaskID, m.IsAction));
			return true;
		}
		#endregion
	}
}
