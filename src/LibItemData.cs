/*
 * Holds the in-memory model of one library item: performers (pages and controls), non-UI enablers,
 * actions, tasks, the records linking tasks to actions, event-to-handler maps and database
 * connections. Most of these live in plain arrays that are regrown or shrunk by copying on each
 * add or delete. The editing methods keep the arrays consistent with each other. Deleting an
 * action also strips it from task links, task action lists, event maps and performer handlers, and
 * renumbering a page or control walks events, task conditions, action parameters and performer
 * properties. On load, LoadTasks rebuilds task objects from TaskRec and TaskActionRec before
 * events are bound to tasks, and an ActionID below zero stands for a task used as a step.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Collections.Specialized;

namespace CyvoLix
{
    public class LibItemData
	{
		/// <summary>
		/// Values for ItemType. The code below tests ItemType == 0 directly. For that kind of item
		/// it folds every performer onto page 1, keeps enablers on page 0, and finds performers by
		/// ID whatever page is asked for.
		/// </summary>
		public const int ITEMTYPE_CTRL = 0;
		public const int ITEMTYPE_PAGE = 1;
		public string dbFile = "";
		public int ItemID = 0;
		public string ItemName = "LibItem";
		public string ItemDesc = "LibItem";
		public int ItemType = 0;
		/// <summary>
		/// Top-level performers. For page items these include the EPForm pages, which findPerformer
		/// and GetPerformer locate by their ID before searching their child controls through
		/// FindComponentByID.
		/// </summary>
		public IPerformer[] Performers = null;
		/// <summary>
		/// Non-UI performers. Lookups search them when the page ID is 0 or the item is a control
		/// item, and checkName compares a page-0 performer only against this list.
		/// </summary>
		public IPerformer[] Enablers = null;
		/// <summary>
		/// Returned by findPerformer and GetPerformer when both the page and the control ID are 0.
		/// </summary>
		public IPerformer objApp = null;
		public TaskRec[] Tasks = null;
		/// <summary>
		/// Flat link records of TaskID, ActionID, Order and IsElse. LoadTasks groups these into
		/// each task's main and else action lists, and a negative ActionID names a task, by its
		/// negated ID, used as a step of another task.
		/// </summary>
		public TaskActionRec[] TaskActions = null;
		public clsAction[] Actions = null;
		/// <summary>
		/// Event-to-handler maps. When IsAction is set, TaskID holds an action ID; otherwise it
		/// holds a task ID. OnDeserialize and LoadEventHandlers bind each map to the live event of
		/// its performer.
		/// </summary>
		public EventMap[] Events = null;
		public ListDictionary TaskDescriptions = new ListDictionary();
		public ListDictionary ActionDescriptions = new ListDictionary();
		public EPConnectionStringSaver [] DBConnects = null;
		public EPForm ControlHolder = null;
		/// <summary>
		/// When set, it supplies new action and task IDs, is told of each created task, and is told
		/// when an action or task is removed.
		/// </summary>
		public IAppBrowser objAppBrowser = null;
		public LibItemData()
		{

		}

		public string GetTaskDesc(int nTaskID)
		{
			return clsProperty.ToString(TaskDescriptions[nTaskID]);
		}
		public void SetTaskDesc(int nTaskID, string desc)
		{
			// A null description is stored as an empty string, so later reads through GetTaskDesc
			// see text rather than a missing entry.
			if (null == desc) desc = "";
			TaskDescriptions[nTaskID] = desc;
		}
		public string GetActDesc(int nActID)
		{
			return clsProperty.ToString(ActionDescriptions[nActID]);
		}
		public void SetActDesc(int nActID, string desc)
		{
			if (null == desc) desc = "";
			ActionDescriptions[nActID] = desc;
		}
		/// <summary>
		/// Each saved connection is asked to expand its own path. With no connections nothing
		/// happens.
		/// </summary>
		public void MakeDBFullPaths()
		{
			if (DBConnects == null)
				return;
			for (int i = 0; i < DBConnects.Length; i++)
			{
				DBConnects[i].MakeFullPath();
			}
		}

		/// <summary>
		/// Walks the property descriptors of an IProperties object and asks every file and
		/// file-list property to expand its paths. If the object is also a Control, it recurses
		/// into each child control, so a whole page tree is covered by one call.
		/// </summary>
		public static void MakeFullPaths(object pr)
		{
            IProperties pp = pr as IProperties;
            if (pp != null)
            {
                int j = pp.Count;
                for (int i = 0; i < j; i++)
                {
                    clsPropertyDesc pd = pp.GetDescObject(i);
                    if (pd != null)
                    {
                        clsPropFile fp = pd.objProperty as clsPropFile;
                        if (fp != null)
                        {
                            fp.MakeFullPaths();
                        }
                        else
                        {
                            clsPropFileList fl = pd.objProperty as clsPropFileList;
                            if (fl != null)
                            {
                                fl.MakeFullPaths();
                            }
                        }
                    }
                }

            }

			Control ctrl = pr as Control;
			if (ctrl != null)
			{
				for (int i = 0; i < ctrl.Controls.Count; i++)
				{
					MakeFullPaths(ctrl.Controls[i]);
				}
			}
		}

		/// <summary>
		/// Collects the connection of every data-bound control in the tree through AddDBConnection.
		/// That call skips a connection whose ID is already stored, so a connection shared by
		/// several controls ends up stored once.
		/// </summary>
		public void FindDBConnections(Control ctrl)
		{
			IDataBinder ibd = ctrl as IDataBinder;
			if (ibd != null)
			{
				EPConnectionString cn = ibd.DatabaseConnection;
				if (cn != null)
				{
					AddDBConnection(cn);
				}
			}
			if (ctrl != null)
			{
				for (int i = 0; i < ctrl.Controls.Count; i++)
					FindDBConnections(ctrl.Controls[i]);
			}
		}
		/// <summary>
		/// Same collection starting from a performer: its own connection is added, then its child
		/// controls are searched if it is a Control.
		/// </summary>
		public void FindDBConnections(IPerformer p)
		{
			IDataBinder ibd = p as IDataBinder;
			if (ibd != null)
			{
				EPConnectionString cn = ibd.DatabaseConnection;
				if (cn != null)
				{
					AddDBConnection(cn);
				}
			}
			Control ctrl = p as Control;
			if (ctrl != null)
			{
				for (int i = 0; i < ctrl.Controls.Count; i++)
					FindDBConnections(ctrl.Controls[i]);
			}
		}
		/// <summary>
		/// Page that onAdjustControlID renumbers controls in. It is set by SetPageID and stays -1
		/// until then.
		/// </summary>
		int nCurrentPageID = -1;
		public void onAdjustControlID(int newID, int oldID)
		{
			SetControlID(nCurrentPageID, oldID, newID);
        }

		/// <summary>
		/// Linear search by ConnectionID that returns the first match, or null when the list is
		/// empty or nothing matches.
		/// </summary>
		public EPConnectionString GetDBConnection(int connectID)
		{

			if (DBConnects != null)
			{
				for (int i = 0; i < DBConnects.Length; i++)
				{
					if (DBConnects[i].ConnectionID == connectID)
						return DBConnects[i];
				}
			}
			return null;

		}

		/// <summary>
		/// Only the first entry with the ID gets the new file. An unknown ID does nothing.
		/// </summary>
		public void SetDBFile(int connectID, string sFile)
		{
			if (DBConnects != null)
			{
				for (int i = 0; i < DBConnects.Length; i++)
				{
					if (DBConnects[i].ConnectionID == connectID)
					{


						DBConnects[i].SetDBFile(sFile);
						return;
					}
				}
			}
		}
		/// <summary>
		/// Renumbers the connection held by p when its ID equals oldID, then recurses only into
		/// child controls that are performers. A performer nested beneath a non-performer control
		/// is therefore not reached.
		/// </summary>
		public void AdjustConnectionID(IPerformer p, int oldID, int newID)
		{
			IDataBinder ibd = p as IDataBinder;
			if (ibd != null)
			{
				EPConnectionString cn = ibd.DatabaseConnection;
				if (cn != null)
				{
					if (cn.ConnectionID == oldID)
					{
						cn.ConnectionID = newID;
					}
				}
			}
			Control ctrl = p as Control;
			if (ctrl != null)
			{
				for (int i = 0; i < ctrl.Controls.Count; i++)
				{
					IPerformer pr = ctrl.Controls[i] as IPerformer;
					if (pr != null)
						AdjustConnectionID(pr, oldID, newID);
				}
			}
		}

		/// <summary>
		/// Walks enablers first and then performers. The saved entries in DBConnects keep their IDs
		/// here; only the connections held by the performers change.
		/// </summary>
		public void AdjustConnectionID(int oldID, int newID)
		{
			if (Enablers != null)
			{
				for (int i = 0; i < Enablers.Length; i++)
					AdjustConnectionID(Enablers[i], oldID, newID);
			}
			if (Performers != null)
			{
				for (int i = 0; i < Performers.Length; i++)
					AdjustConnectionID(Performers[i], oldID, newID);
			}


		}
		/// <summary>
		/// True when a connection with a different ID already uses the same name. The name test is
		/// the case-sensitive string ==, so "Main" and "MAIN" do not clash.
		/// </summary>
		public bool ConnectionNameDuplicate(EPConnectionString cn)
		{
			if (DBConnects != null)
			{
				int j = DBConnects.Length;
				for (int i = 0; i < j; i++)
				{
					if (cn.ConnectionID != DBConnects[i].ConnectionID)
					{
						if (cn.Name == DBConnects[i].Name)
						{
							return true;
						}
					}
				}
			}
			return false;

		}



		/// <summary>
		/// Removes the first entry with the ID by copying every other entry into an array one
		/// shorter. For example, deleting index 1 from [A,B,C] copies A to slot 0 and C to slot 1.
		/// Removing the last entry leaves DBConnects null rather than empty.
		/// </summary>
		public void DeleteDBConnection(int id)
		{
			if (DBConnects != null)
			{
				int j = DBConnects.Length;
				for (int i = 0; i < j; i++)
				{
					if (id == DBConnects[i].ConnectionID)
					{

						if (j == 1)
						{
							DBConnects = null;
							return;
						}
						EPConnectionStringSaver[] objs = new EPConnectionStringSaver[j - 1];

						for (int k = 0; k < j; k++)
						{
							if (k < i)
							{
								objs[k] = DBConnects[k];
							}
							else if (k > i)
							{
								objs[k - 1] = DBConnects[k];
							}
						}
						DBConnects = objs;

						return;
					}
				}
			}


		}
		/// <summary>
		/// Appends the result of cn.CloneSaver() rather than cn itself. If an entry with the same
		/// ConnectionID already exists, it returns before DBConnects is replaced, so the grown copy
		/// is dropped and the list stays as it was.
		/// </summary>
		public void AddDBConnection(EPConnectionString cn)
		{
			int j;

			if (DBConnects == null)
			{
				j = 0;
				DBConnects = new EPConnectionStringSaver[1];
			}
			else
			{
				j = DBConnects.Length;
				EPConnectionStringSaver[] objs = new EPConnectionStringSaver[j + 1];
				for (int i = 0; i < j; i++)
				{
					if (DBConnects[i].ConnectionID == cn.ConnectionID)
					{
						return;
					}
					else
						objs[i] = DBConnects[i];
				}
				DBConnects = objs;
			}

			DBConnects[j] = cn.CloneSaver();
		}
		/// <summary>
		/// Gives cn an ID one above the largest stored one, or 1 when there is none, and writes
		/// that ID into cn as well. For example, stored IDs 3 and 7: the ID starts at 1, goes to 4
		/// after 3, then to 8 after 7.
		/// </summary>
		public void AddNewDBConnection(EPConnectionString cn)
		{
			cn.ConnectionID = 1;
			int j;
			if (DBConnects == null)
			{
				j = 0;
				DBConnects = new EPConnectionStringSaver[1];
			}
			else
			{
				j = DBConnects.Length;
				EPConnectionStringSaver[] objs = new EPConnectionStringSaver[j + 1];
				for (int i = 0; i < j; i++)
				{
					objs[i] = DBConnects[i];
					if (cn.ConnectionID <= DBConnects[i].ConnectionID)
						cn.ConnectionID = DBConnects[i].ConnectionID + 1;
				}
				DBConnects = objs;
			}

			DBConnects[j] = cn.CloneSaver();
		}

		/// <summary>
		/// Reads the layout SaveDBConnections writes: an int count followed by that many connection
		/// objects in order. A null buffer or a count of 0 leaves DBConnects as it was instead of
		/// clearing it.
		/// </summary>
		public void LoadDBConnections(byte[] bs)
		{
			if (bs == null)
				return;
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream(bs))
			{
				System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				int j = (int)formatter.Deserialize(ms);
				if (j > 0)
				{
					DBConnects = new EPConnectionStringSaver[j];
					for (int k = 0; k < j; k++)
					{
						DBConnects[k] = (EPConnectionStringSaver)formatter.Deserialize(ms);
						string strConn = DBConnects[k].GetString();
					}
				}
				ms.Close();
			}
		}
		/// <summary>
		/// Writes the count first, 0 when there are no connections, then each entry, so
		/// LoadDBConnections can size its array before reading.
		/// </summary>
		public byte[] SaveDBConnections()
		{


			using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
			{
				System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				int j = 0;
				if (DBConnects != null)
					j = DBConnects.Length;
				formatter.Serialize(ms, j);
				for (int k = 0; k < j; k++)
				{
					formatter.Serialize(ms, DBConnects[k]);
				}
				ms.Close();
				// ToArray still returns the buffer after Close on a MemoryStream, so the bytes
				// survive the early close.
				return ms.ToArray();
			}
		}
		public void AddChildPerform(IPerformer p)
		{
			// In a control item every non-zero parent is folded onto page 1, and a parent of 0
			// (application level) stays 0.
			if (ItemType == 0 && p.ParentID != 0)
				p.ParentID = 1;
			int len;

			if (Performers == null)
			{
				len = 0;
				Performers = new IPerformer[1];
			}
			else
			{
				len = Performers.Length;
				IPerformer[] objs = new IPerformer[len + 1];
				for (int i = 0; i < len; i++)
				{
					objs[i] = Performers[i];
				}
				Performers = objs;
			}
			Performers[len] = p;
		}

		/// <summary>
		/// Removes the first map matching the page, control and event triple. It then clears the
		/// task on the live event of that performer, which happens even when no map matched.
		/// </summary>
		public void DelEventHandler(int pageID, int ctrlID, int eventID)
		{
			int k;
			EventMap[] objs;
			int j, len;
			if (Events != null)
			{
				for (j = 0; j < Events.Length; j++)
				{
					if (Events[j].PageID == pageID && Events[j].ControlID == ctrlID && Events[j].EventID == eventID)
					{
						if (Events.Length == 1)
						{
							Events = null;
							break;
						}
						objs = new EventMap[Events.Length - 1];
						for (k = 0; k < Events.Length; k++)
						{
							if (k < j)
							{
								objs[k] = Events[k];
							}
							else if (k > j)
							{
								objs[k - 1] = Events[k];
							}
						}
						Events = objs;
						break;
					}
				}
			}
			IPerformer ctrl = findPerformer(pageID, ctrlID, false, false);
			if (ctrl != null)
			{
				IEvent objE = ctrl.getEventByID(eventID);
				if (objE != null)
				{
					objE.getBaseEvent().setTask(null);
				}
			}



		}
		public void SaveEventHandler(int PageID, int ControlID, int EventID, int TaskID, byte IsAction)
		{
			EventMap ev = new EventMap();
			ev.ControlID = ControlID;
			ev.EventID = EventID;
			// Any non-zero byte counts as an action. AddEventHandler then replaces an existing map
			// for the same triple instead of adding a second one.
			ev.IsAction = IsAction != 0;
			ev.PageID = PageID;
			ev.TaskID = TaskID;
			AddEventHandler(ev);
		}

		/// <summary>
		/// When a map with the same page, control and event IDs exists, that slot is overwritten
		/// and the grown copy is dropped. Otherwise the map is appended, so adds through here keep
		/// one map per triple.
		/// </summary>
		public void AddEventHandler(EventMap ep)
		{
			int len;
			EventMap[] objs;

			if (Events == null)
			{
				len = 0;
				Events = new EventMap[1];
			}
			else
			{
				len = Events.Length;
				objs = new EventMap[len + 1];
				for (int i = 0; i < len; i++)
				{
					if (Events[i].PageID == ep.PageID && Events[i].ControlID == ep.ControlID && Events[i].EventID == ep.EventID)
					{
						Events[i] = ep;
						return;
					}
					objs[i] = Events[i];
				}
				Events = objs;
			}
			Events[len] = ep;
		}

		/// <summary>
		/// First deserialization pass over a subtree. Each IDeserialize2 child gets
		/// OnDeserializeFirst0, and only children that are not IDeserialize2 are descended into. An
		/// exception is reported through NotifyException and the loop goes on with the next child.
		/// </summary>
		private void onDeserializeFirst0(Control c)
		{
			for (int i = 0; i < c.Controls.Count; i++)
			{
				IDeserialize2 d = c.Controls[i] as IDeserialize2;
				if (d != null)
				{
					try
					{
						d.OnDeserializeFirst0();
					}
					catch (System.Exception exp)
					{
						clsAppGlobals.NotifyException(d, exp);
					}

				}
				else if (c.Controls[i].Controls.Count > 0)
					onDeserializeFirst0(c.Controls[i]);
			}
		}

		/// <summary>
		/// Second pass, with the same descent rule as the first: recursion continues only below
		/// children that do not themselves take the call.
		/// </summary>
		private void onDeserialControls2(Control c)
		{
			for (int i = 0; i < c.Controls.Count; i++)
			{
				IDeserialize2 d = c.Controls[i] as IDeserialize2;
				if (d != null)
				{
					try
					{
						d.OnDeserialize2();
					}
					catch (System.Exception exp)
					{
						clsAppGlobals.NotifyException(d, exp);
					}
				}
				else if (c.Controls[i].Controls.Count > 0)
					onDeserialControls2(c.Controls[i]);
			}
		}
		/// <summary>
		/// Calls OnDeserialize on each performer child and descends only below performers, so the
		/// controls under a plain container are not visited.
		/// </summary>
		private void onDeserialControls(Control c)
		{
			for (int i = 0; i < c.Controls.Count; i++)
			{
				IPerformer p = c.Controls[i] as IPerformer;
				if (p != null)
				{
					try
					{
						p.OnDeserialize();
					}
					catch (System.Exception exp)
					{
						clsAppGlobals.NotifyException(p, exp);
					}
					if (c.Controls[i].Controls.Count > 0)
						onDeserialControls(c.Controls[i]);
				}
			}
		}

		/// <summary>
		/// Order matters. The application goes first. For control items, a first pass then runs on
		/// each IDeserialize2 performer and its subtree. Every performer then gets OnDeserialize,
		/// together with its nested performers in control items. A second pass follows, and last
		/// each event map is bound to its task. Exceptions from the top-level OnDeserialize calls
		/// are not caught here and reach the caller.
		/// </summary>
		public void OnDeserialize()
		{
			if (objApp != null)
				objApp.OnDeserialize();
			if (Performers != null)
			{
				if (ItemType == 0)
				{
					for (int i = 0; i < Performers.Length; i++)
					{
						IDeserialize2 p = Performers[i] as IDeserialize2;
						if (p != null)
						{
							try
							{
								p.OnDeserializeFirst0();
							}
							catch (System.Exception exp)
							{
								clsAppGlobals.NotifyException(p, exp);
							}
							Control ctrl = Performers[i] as Control;
							if (ctrl != null)
							{
								onDeserializeFirst0(ctrl);

							}
						}
					}

				}
				for (int i = 0; i < Performers.Length; i++)
				{
					if (Performers[i] != null)
					{
						Performers[i].OnDeserialize();
						if (ItemType == 0)
						{
							Control ctrl = Performers[i] as Control;
							if (ctrl != null)
							{
								onDeserialControls(ctrl);
							}
						}
					}
				}
				if (ItemType == 0)
				{
					for (int i = 0; i < Performers.Length; i++)
					{
						IDeserialize2 p = Performers[i] as IDeserialize2;
						if (p != null)
						{
							try
							{
								p.OnDeserialize2();
							}
							catch (System.Exception exp)
							{
								clsAppGlobals.NotifyException(p, exp);
							}
							Control ctrl = Performers[i] as Control;
							if (ctrl != null)
							{
								onDeserialControls2(ctrl);

							}
						}
					}
				}
			}
			// Binding runs after all performers are deserialized, so findPerformer and
			// getEventByID see the loaded objects. A map whose performer or event is not found is
			// left unbound.
			if (Events != null)
			{
				for (int i = 0; i < Events.Length; i++)
				{
					if (Events[i] != null)
					{
						IPerformer objPF = findPerformer(Events[i].PageID, Events[i].ControlID, false, false);
						if (objPF != null)
						{
							IEvent objE = objPF.getEventByID(Events[i].EventID);
							if (objE != null)
							{
								clsTask tsk1 = GetTask(Events[i].TaskID, Events[i].IsAction);
								objE.getBaseEvent().setTask(tsk1);
							}
						}
					}
				}
			}

		}

		public void ReloadEventHandler(int PageID)
		{
			if (Events != null)
			{
				for (int i = 0; i < Events.Length; i++)
				{
					if (Events[i] != null)
					{
						if (Events[i].PageID == PageID)
						{
							IPerformer objPF = findPerformer(Events[i].PageID, Events[i].ControlID, false, false);
						}
					}
				}
			}
		}
		/// <summary>
		/// Sets ParentID to 1 on every performer in the subtree. It recurses through every child
		/// control, including those that are not performers.
		/// </summary>
		public void AdjustPageIDForType0(Control ctrl)
		{
			IPerformer p = ctrl as IPerformer;
			if (p != null)
			{
				p.ParentID = 1;
			}
			for (int i = 0; i < ctrl.Controls.Count; i++)
			{
				AdjustPageIDForType0(ctrl.Controls[i]);
			}

		}

		/// <summary>
		/// Only for control items: collapses every page reference onto page 1 while keeping page 0,
		/// the application level, at 0. Performers and their nested performers become page 1 and
		/// enablers page 0. Actions, their controller conditions, their performer-typed parameters,
		/// the event maps and the task enable conditions are adjusted to match.
		/// </summary>
		public void AdjustPageIDForType0()
		{
			if (ItemType == 0)
			{
				int i;
				if (Performers != null)
				{
					for (i = 0; i < Performers.Length; i++)
					{
						if (Performers[i] != null)
						{
							Performers[i].ParentID = 1;
							Control ctrl = Performers[i] as Control;
							if (ctrl != null)
							{
								for (int j = 0; j < ctrl.Controls.Count; j++)
									AdjustPageIDForType0(ctrl.Controls[j]);
							}
						}
					}
				}
				if (Enablers != null)
				{
					for (i = 0; i < Enablers.Length; i++)
					{
						if (Enablers[i] != null)
						{
							Enablers[i].ParentID = 0;
						}
					}
				}
				if (Actions != null)
				{
					for (i = 0; i < Actions.Length; i++)
					{
						if (Actions[i] != null)
						{
							if (Actions[i].nPageID != 0)
								Actions[i].nPageID = 1;
							BoolValue bv = Actions[i].GetController();
							if (bv != null)
							{
								bv.ChangePageIDTo1();
							}
							if (Actions[i].methodParams != null)
							{
								for (int j = 0; j < Actions[i].methodParams.Length; j++)
								{
									if (Actions[i].methodParams[j] != null)
									{
										// A parameter holding a performer property or a performer
										// is changed and stored back through setTypeAndValue, and
										// only when it points at a page other than 0.
										clsPerformerProp prop = Actions[i].methodParams[j].getValue() as clsPerformerProp;
										if (prop != null)
										{
											if (prop.PageID != 0)
											{
												prop.PageID = 1;
												Actions[i].methodParams[j].setTypeAndValue(prop);
											}
										}
										else
										{
											clsPerformer performer = Actions[i].methodParams[j].getValue() as clsPerformer;
											if (performer != null)
											{
												if (performer.PageID != 0)
												{
													performer.PageID = 1;
													Actions[i].methodParams[j].setTypeAndValue(performer);
												}
											}
										}
									}
								}
							}
						}
					}
				}
				if (Events != null)
				{
					for (i = 0; i < Events.Length; i++)
					{
						if (Events[i] != null)
						{
							if (Events[i].PageID != 0)
								Events[i].PageID = 1;
						}
					}
				}
			}
			if (ItemType == 0 && Tasks != null)
			{
				for (int i = 0; i < Tasks.Length; i++)
				{
					if (Tasks[i].enableCondition != null)
					{
						Tasks[i].enableCondition.ChangePageIDTo1();
					}
				}
			}

		}

		/// <summary>
		/// Removes the enabler with the ID, using the same copy-to-a-shorter-array pattern. Actions
		/// aimed at it are left in place; CleanupActions drops page-0 actions whose performer ID no
		/// longer matches any enabler.
		/// </summary>
		public void DeleteNonUIPerformer(int id)
		{
			if (Enablers != null)
			{
				int j = Enablers.Length;
				for (int i = 0; i < j; i++)
				{
					if (Enablers[i].ID == id)
					{

						if (j == 1)
						{
							Enablers = null;
							return;
						}
						IPerformer[] objs = new IPerformer[j - 1];

						for (int k = 0; k < j; k++)
						{
							if (k < i)
							{
								objs[k] = Enablers[k];
							}
							else if (k > i)
							{
								objs[k - 1] = Enablers[k];
							}
						}
						Enablers = objs;

						return;
					}
				}
			}
		}
		/// <summary>
		/// Case-insensitive check: both sides are upper-cased before comparing.
		/// </summary>
		public bool NonUINameExists(string sName)
		{
			string u = sName.ToUpper();
			if (Enablers != null)
			{
				for (int i = 0; i < Enablers.Length; i++)
				{
					if (Enablers[i].InstanceName.ToUpper() == u)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A control item has a single holder form, which is returned whatever template ID is asked
		/// for. Page items return the first EPForm performer with a matching PageTemplateID.
		/// </summary>
		public EPForm FindPageTemplateInDesign(int PageTemplaeID)
		{
			if (ItemType == 0)
				return ControlHolder;
			else
			{
				if (Performers != null)
				{
					for (int i = 0; i < Performers.Length; i++)
					{
						EPForm frm = Performers[i] as EPForm;
						if (frm != null && frm.PageTemplateID == PageTemplaeID) return frm;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// A PageID of -1 means ctrlID is really a page: (-1, 5) becomes (5, 0) and returns page 5
		/// itself. For page 0 or a control item, control 0 gives objApp; otherwise enablers are
		/// searched, then top-level performers. Other pages return the form itself or the component
		/// FindComponentByID finds in it.
		/// </summary>
		public IPerformer findPerformer(int PageID, int ctrlID, bool bCreate, bool bShow)
		{

			if (PageID == -1)
			{
				PageID = ctrlID;
				ctrlID = 0;
			}
			if (PageID < 0 || ctrlID < 0)
				return null;
			IPerformer pr = null;
			if (PageID == 0 || ItemType == 0)
			{
				if (ctrlID == 0)
				{
					return objApp;
				}
				if (Enablers != null)
				{
					for (int i = 0; i < Enablers.Length; i++)
					{
						if (Enablers[i].ID == ctrlID)
						{
							pr = Enablers[i];
							break;
						}
					}
				}
				if (pr == null)
				{
					if (Performers != null)
					{
						for (int i = 0; i < Performers.Length; i++)
						{
							if (Performers[i].ID == ctrlID)
							{
								pr = Performers[i];
								break;
							}
						}
					}
				}
			}
			else
			{
				if (Performers != null)
				{
					for (int i = 0; i < Performers.Length; i++)
					{
						EPForm pForm = Performers[i] as EPForm;
						if (pForm != null && pForm.ID == PageID)
						{
							if (ctrlID == 0)
							{
								pr = pForm;
								break;
							}
							pr = pForm.FindComponentByID(ctrlID);
							break;

						}

					}
				}
			}

			return pr;
		}
		/// <summary>
		/// An nID of 0 or below marks a new action. It gets one more than the largest existing ID,
		/// possibly replaced by objAppBrowser, and is appended; AddAction keeps that non-zero ID. A
		/// positive nID replaces the stored action with the same ID. PrjID is set in both cases.
		/// </summary>
		public void SaveAction(clsAction objAction)
		{
			objAction.PrjID = ItemID;
			if (objAction.nID <= 0)
			{
				objAction.nID = 1;
				if (Actions != null)
				{
					for (int i = 0; i < Actions.Length; i++)
					{
						if (objAction.nID <= Actions[i].nID)
							objAction.nID = Actions[i].nID + 1;
					}
				}
				if (objAppBrowser != null)
					objAction.nID = objAppBrowser.GetNewActionID(objAction.nID);
				AddAction(objAction);
			}
			else
				UpdateAction(objAction);
		}
		/// <summary>
		/// Replaces the stored reference with the same nID. Nothing happens when no action has it.
		/// </summary>
		public void UpdateAction(clsAction objAction)
		{
			if (Actions != null)
			{
				for (int i = 0; i < Actions.Length; i++)
				{
					if (Actions[i].nID == objAction.nID)
					{
						Actions[i] = objAction;
						return;
					}
				}
			}
		}
		/// <summary>
		/// False when another action already has the name; the comparison is case-sensitive. A new
		/// action (nID 0) is compared with every action, while an existing one skips its own entry,
		/// so keeping its own name passes.
		/// </summary>
		public bool CheckNewActionName(clsAction objAct)
		{
			if (Actions != null)
			{
				for (int i = 0; i < Actions.Length; i++)
				{
					if (objAct.nID == 0 || Actions[i].nID != objAct.nID)
					{
						if (Actions[i].sName == objAct.sName)
							return false;
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Truncates the name to 20 characters and then tries suffixes 2, 3 and so on until no task
		/// has the result. For example, "Load" with tasks "Load2" and "Load3" gives "Load4". The
		/// copy gets an ID one above the largest and a cloned clsTask renamed to match. Its enable
		/// condition is taken from the clone.
		/// </summary>
		public bool CopyTask(int nTaskID, string sCurName, out int nNewTaskID, out string sNewTaskName)
		{
			bool bRes = false;
			bool bNameDuplicate = true;
			int nCount = 2;
			if(sCurName.Length > 20) sCurName = sCurName.Substring(0, 20);
			sNewTaskName = sCurName + nCount.ToString();
			nNewTaskID = 1;
			clsTask objTask = GetTask(nTaskID, false);
			// The out values already hold the name with suffix 2 and ID 1 when false is returned.
			if (objTask == null)
				return false;
			int nLen = 0;
			if (Tasks != null)
			{
				nLen = Tasks.Length;
				while (bNameDuplicate)
				{
					bNameDuplicate = false;
					for (int i = 0; i < nLen; i++)
					{
						if (Tasks[i].TaskName == sNewTaskName)
						{
							nCount++;
							sNewTaskName = sCurName + nCount.ToString();
							bNameDuplicate = true;
							break;
						}
					}
				}

				TaskRec[] objRec = new TaskRec[nLen + 1];
				for (int i = 0; i < nLen; i++)
				{
					objRec[i] = Tasks[i];
					if (nNewTaskID <= Tasks[i].TaskID)
						nNewTaskID = Tasks[i].TaskID + 1;
				}
				// Only Tasks grows here. TaskActions and the new record's action lists are left as
				// they are.
				Tasks = objRec;
				Tasks[nLen] = new TaskRec();
				Tasks[nLen].TaskID = nNewTaskID;
				Tasks[nLen].TaskName = sNewTaskName;
				Tasks[nLen].objTask = (clsTask)(((ICloneable)objTask).Clone());
				Tasks[nLen].objTask.nTaskID = nNewTaskID;
				Tasks[nLen].objTask.sTaskName = sNewTaskName;
				Tasks[nLen].enableCondition = Tasks[nLen].objTask.GetController();
				bRes = true;
			}
			return bRes;

		}
		/// <summary>
		/// Considers only top-level entries whose ParentID is -1 or 0 and removes the one with the
		/// page's ID. Page 0 is never removed. Event maps and actions that refer to the page are
		/// not touched here.
		/// </summary>
		public void DeletePage(int PageID)
		{
			if (PageID == 0)
				return;
			if (Performers == null)
				return;
			int len = Performers.Length;
			for (int i = 0; i < len; i++)
			{
				if (Performers[i].ParentID == -1 || Performers[i].ParentID == 0)
				{
					if (Performers[i].ID == PageID)
					{
						if (len == 1)
						{
							Performers = null;
							return;
						}
						IPerformer[] objs = new IPerformer[len - 1];
						for (int j = 0; j < len; j++)
						{
							if (j < i)
							{
								objs[j] = Performers[j];
							}
							else if (j > i)
							{
								objs[j - 1] = Performers[j];
							}
						}

						Performers = objs;
						return;


					}
				}
			}
		}
		/// <summary>
		/// Removes only a top-level performer whose ParentID is the page and whose ID matches.
		/// Controls held inside a form's Controls are not searched.
		/// </summary>
		public void DeleteSubPerformer(int PageID, int PerformerID)
		{
			if (PageID == 0)
				return;

			if (Performers == null)
				return;
			int len = Performers.Length;
			for (int i = 0; i < len; i++)
			{
				if (Performers[i].ParentID == PageID)
				{
					if (Performers[i].ID == PerformerID)
					{
						if (len == 1)
						{
							Performers = null;
							return;
						}
						IPerformer[] objs = new IPerformer[len - 1];
						for (int j = 0; j < len; j++)
						{
							if (j < i)
							{
								objs[j] = Performers[j];
							}
							else if (j > i)
							{
								objs[j - 1] = Performers[j];
							}
						}

						Performers = objs;
						return;
					}
				}
			}
		}
		/// <summary>
		/// True when any performer in the subtree has the control ID and sits on the page. For page
		/// 0, a ParentID of -1 also counts.
		/// </summary>
		public bool CleanupActions(Control ctrl, int PageID, int ControlID)
		{
			for (int i = 0; i < ctrl.Controls.Count; i++)
			{
				IPerformer pp = ctrl.Controls[i] as IPerformer;
				if (pp != null && pp.ID == ControlID)
				{
					if (pp.ParentID == PageID || (pp.ParentID == -1 && PageID == 0))
					{
						return true;
					}
				}
				bool b = CleanupActions(ctrl.Controls[i], PageID, ControlID);
				if (b)
					return true;
			}
			return false;
		}
		/// <summary>
		/// Deletes every action whose target no longer exists. On page 0, performer 0 (the
		/// application) always counts as present, and other IDs must match an enabler. On other
		/// pages the target may be the form itself (performer 0), a top-level performer, or any
		/// nested performer found by the recursive search. The index moves on only when an action
		/// is kept: DelAction shrinks Actions, so the same index then holds the next action, and
		/// the loop ends when Actions runs out or becomes null.
		/// </summary>
		public void CleanupActions()
		{
			if (Actions != null)
			{
				int len, j;
				int i = 0;
				while (Actions != null)
				{
					len = Actions.Length;
					if (i >= len)
						break;
					bool m = false;
					if (Actions[i].nPageID == 0)
					{
						if (Actions[i].nPerformerID == 0)
						{
							m = true;
						}
						else
						{
							if (Enablers != null)
							{
								for (j = 0; j < Enablers.Length; j++)
								{
									if (Enablers[j].ID == Actions[i].nPerformerID)
									{
										m = true;
										break;
									}
								}
							}
						}
					}
					else
					{
						if (Performers != null)
						{
							for (j = 0; j < Performers.Length; j++)
							{
								EPForm ctrl = Performers[j] as EPForm;
								if (ctrl != null)
								{
									if (Actions[i].nPerformerID == 0 && Actions[i].nPageID == Performers[j].ID)
									{
										m = true;
										break;
									}
								}
								else if (Performers[j].ID == Actions[i].nPerformerID)
								{
									if (Performers[j].ParentID == Actions[i].nPageID || (Performers[j].ParentID == -1 && Actions[i].nPageID == 0))
									{
										m = true;
										break;
									}
								}
								Control c = Performers[j] as Control;
								if (c != null)
								{
									m = CleanupActions(c, Actions[i].nPageID, Actions[i].nPerformerID);
									if (m)
										break;
								}
							}
						}
					}
					if (m)
						i++;
					else
					{
						DelAction(Actions[i].nID, true);
					}
				}

			}
		}
		/// <summary>
		/// With bIsAction, the action is removed from Actions, then from task links, task action
		/// lists, task objects, action-bound event maps and performer handlers. For a task, the ID
		/// is made negative before the link and list passes, because a task used as a step is
		/// stored there as its negated ID. Example: DelAction(5, false) tells the browser
		/// RemoveTask(5), drops links whose ActionID is -5, then uses 5 again for the handler pass.
		/// The Tasks entry itself is not removed here.
		/// </summary>
		public void DelAction(int nActID, bool bIsAction)
		{
			if (objAppBrowser != null)
			{
				if (bIsAction)
					objAppBrowser.RemoveAction(nActID);
				else
				{
					if (nActID < 0)
						nActID = -nActID;
					objAppBrowser.RemoveTask(nActID);
				}
			}
			int j;

			if (Actions != null)
			{
				if (bIsAction)
				{
					j = Actions.Length;
					for (int i = 0; i < j; i++)
					{
						if (Actions[i].nID == nActID)
						{
							if (j == 1)
							{
								Actions = null;
								break;
							}
							clsAction[] objs = new clsAction[j - 1];
							for (int k = 0; k < j; k++)
							{
								if (k < i)
								{
									objs[k] = Actions[k];
								}
								else if (k > i)
								{
									objs[k - 1] = Actions[k];
								}
							}
							Actions = objs;
							break;
						}
					}
				}
			}
			if (!bIsAction)
			{
				if (nActID > 0) nActID = -nActID;
			}
			if (TaskActions != null)
			{
				j = TaskActions.Length;
				int i = 0;
				// After a removal the index stays put and only the length shrinks, so consecutive
				// matching links are all removed.
				while (i < j)
				{
					if (TaskActions[i].ActionID == nActID)
					{

						if (j == 1)
						{
							TaskActions = null;
							break;
						}
						TaskActionRec[] objs = new TaskActionRec[j - 1];
						for (int k = 0; k < j; k++)
						{
							if (k < i)
							{
								objs[k] = TaskActions[k];
							}
							else if (k > i)
							{
								objs[k - 1] = TaskActions[k];
							}
						}
						TaskActions = objs;
						j--;
					}
					else i++;
				}
			}
			if (Tasks != null)
			{
				for (int i = 0; i < Tasks.Length; i++)
				{
					if (Tasks[i].actList != null)
						Tasks[i].actList.DeleteAction(nActID);
					if (Tasks[i].objTask != null && Tasks[i].objTask.objActions != null)
					{
						j = Tasks[i].objTask.objActions.Length;
						int r = 0;
						while (r < j)
						{
							if (Tasks[i].objTask.objActions[r].nID == nActID)
							{
								if (j == 1)
								{
									Tasks[i].objTask.objActions = null;
									break;
								}
								clsAction[] objs = new clsAction[j - 1];
								for (int k = 0; k < j; k++)
								{
									if (k < r)
									{
										objs[k] = Tasks[i].objTask.objActions[k];
									}
									else if (k > r)
									{
										objs[k - 1] = Tasks[i].objTask.objActions[k];
									}
								}

								Tasks[i].objTask.objActions = objs;
								j--;
							}
							else r++;

						}
					}
				}
			}
			if (Events != null)
			{
				j = Events.Length;
				int i = 0;
				while (i < j)
				{
					// Only maps with IsAction set are checked, so maps bound to a task stay even
					// when the task ID is deleted.
					if (Events[i].IsAction)
					{
						if (Events[i].TaskID == nActID)
						{
							if (j == 1)
							{
								Events = null;
								break;
							}
							EventMap[] objs = new EventMap[j - 1];

							for (int k = 0; k < j; k++)
							{
								if (k < i)
								{
									objs[k] = Events[k];
								}
								else if (k > i)
								{
									objs[k - 1] = Events[k];
								}
							}
							Events = objs;

							j--;
						}
						else i++;
					}
					else i++;
				}


			}
			// Handler removal takes the positive ID together with the kind flag.
			nActID = System.Math.Abs(nActID);
			if (Performers != null)
			{
				for (int i = 0; i < Performers.Length; i++)
				{
					clsAppGlobals.RemoveActionFromHandlers(Performers[i], nActID, bIsAction);
				}
			}
			if (Enablers != null)
			{
				for (int i = 0; i < Enablers.Length; i++)
				{
					clsAppGlobals.RemoveActionFromHandlers(Enablers[i], nActID, bIsAction);
				}
			}
		}
		/// <summary>
		/// The copy gets an ID one above the largest and the source name, cut to 20 characters,
		/// with the first free suffix from 2 up. For example, "Save" with "Save2" taken gives
		/// "Save3". On failure the out values are 1 and "Action1".
		/// </summary>
		public bool CopyAction(int nActID, string sName, out int nNewID, out string sNewName)
		{
			bool bRes = false;
			nNewID = 1;
			sNewName = "Action1";
			clsAction obj = GetAction(nActID);
			if (obj == null)
				return false;
			int nLen = 0;
			if (Actions != null)
			{
				nLen = Actions.Length;
				clsAction[] objA = new clsAction[nLen + 1];
				int i = 0;
                for (; i < nLen; i++)
				{
					objA[i] = Actions[i];
					if (nNewID <= Actions[i].nID)
						nNewID = Actions[i].nID + 1;
				}
				i = 2;
				if (sName.Length > 20)
					sName = sName.Substring(0, 20);
				sNewName = sName + i.ToString();
				bool bNameDuplicate = true;
                while (bNameDuplicate)
				{
                    bNameDuplicate = false;
					for (int j = 0; j < nLen; j++)
					{
						if (Actions[j].sName == sNewName)
						{
							bNameDuplicate = true;

							i++;
							sNewName = sName + i.ToString();
							break;
						}
					}
				}

				Actions = objA;
				Actions[nLen] = (clsAction)((ICloneable)obj).Clone();
				Actions[nLen].nID = nNewID;
				Actions[nLen].sName = sNewName;
				bRes = true;
			}
			return bRes;
		}
		/// <summary>
		/// Passes the new name to every top-level performer and enabler so that handlers naming
		/// this action or task show it.
		/// </summary>
		public void UpdateActionName(int TaskID, string name, bool bIsAction)
		{
			if (Performers != null)
			{
				for (int i = 0; i < Performers.Length; i++)
				{
					clsAppGlobals.UpdateActionName(Performers[i], TaskID, name, bIsAction);
				}
			}
			if (Enablers != null)
			{
				for (int i = 0; i < Enablers.Length; i++)
				{
					clsAppGlobals.UpdateActionName(Enablers[i], TaskID, name, bIsAction);
				}
			}
		}
		/// <summary>
		/// Adds a table named by the caller, but fills ds.Tables[0], so the DataSet is expected to
		/// start empty. Rows follow SortArray's order, with the ID in column 0 and the name, up to
		/// 80 characters, in column 1.
		/// </summary>
		public void FillActions(DataSet ds, string name)
		{
			ds.Tables.Add(name);
			ds.Tables[0].Columns.Add();
			ds.Tables[0].Columns.Add();
			ds.Tables[0].Columns[0].Caption = "ActionID";
			ds.Tables[0].Columns[0].ColumnName = "ActionID";
			ds.Tables[0].Columns[0].DataType = typeof(System.Int32);
			ds.Tables[0].Columns[1].Caption = "ActionName";
			ds.Tables[0].Columns[1].ColumnName = "ActionName";
			ds.Tables[0].Columns[1].DataType = typeof(System.String);
			ds.Tables[0].Columns[1].MaxLength = 80;
			if (Actions == null)
				return;

			SortArray sa = new SortArray();

			for (int i = 0; i < Actions.Length; i++)
			{
				sa.AddValue(Actions[i].sName, Actions[i].nID);
			}
			int j = sa.Count;
			for (int i = 0; i < j; i++)
			{
				object[] row = new object[2];
				row[0] = sa[i].Value;
				row[1] = sa[i].SortName;
				ds.Tables[0].Rows.Add(row);
			}

		}
		/// <summary>
		/// Same layout as FillActions, over tasks. It also writes to ds.Tables[0], so it relies on
		/// an empty DataSet too.
		/// </summary>
		public void FillTasks(DataSet ds, string name)
		{
			ds.Tables.Add(name);
			ds.Tables[0].Columns.Add();
			ds.Tables[0].Columns.Add();
			ds.Tables[0].Columns[0].Caption = "TaskID";
			ds.Tables[0].Columns[0].ColumnName = "TaskID";
			ds.Tables[0].Columns[0].DataType = typeof(System.Int32);
			ds.Tables[0].Columns[1].Caption = "TaskName";
			ds.Tables[0].Columns[1].ColumnName = "TaskName";
			ds.Tables[0].Columns[1].DataType = typeof(System.String);
			ds.Tables[0].Columns[1].MaxLength = 80;
			if (Tasks == null)
				return;

			SortArray sa = new SortArray();

			for (int i = 0; i < Tasks.Length; i++)
			{
				sa.AddValue(Tasks[i].TaskName, Tasks[i].TaskID);
			}
			int j = sa.Count;
			for (int i = 0; i < j; i++)
			{
				object[] row = new object[2];
				row[0] = sa[i].Value;
				row[1] = sa[i].SortName;
				ds.Tables[0].Rows.Add(row);
			}

		}

		/// <summary>
		/// Changes the first link matching task, order, old action and branch. In the task's list
		/// for that branch it then swaps in the new action at the entry with the same order and old
		/// ID, and mirrors it at the same index j in objTask. That relies on the list and objTask
		/// being position-aligned, as LoadTasks builds them. The result is always true.
		/// </summary>
		public bool ReplaceAction(int nTaskID, int nActionOrder, int nExistActID, int nNewActID, bool bIsElse)
		{

			if (TaskActions != null)
			{
				int j = TaskActions.Length;
				for (int i = 0; i < j; i++)
				{
					if (TaskActions[i].ActionID == nExistActID && TaskActions[i].Order == nActionOrder && TaskActions[i].TaskID == nTaskID && TaskActions[i].IsElse == bIsElse)
					{
						TaskActions[i].ActionID = nNewActID;
						break;
					}
				}
			}

			if (Tasks != null)
			{
				for (int i = 0; i < Tasks.Length; i++)
				{
					if (Tasks[i].TaskID == nTaskID)
					{
						if (bIsElse)
						{
							if (Tasks[i].actListElse != null && Tasks[i].actListElse.actList != null)
							{
								for (int j = 0; j < Tasks[i].actListElse.actList.Length; j++)
								{
									if (Tasks[i].actListElse.actList[j].order == nActionOrder && Tasks[i].actListElse.actList[j].objAct.nID == nExistActID)
									{
										Tasks[i].actListElse.actList[j].objAct = GetAction(nNewActID);
										Tasks[i].objTask.ReplaceAction(j, Tasks[i].actListElse.actList[j].objAct, bIsElse);
										break;
									}
								}
							}
						}
						else
						{
							if (Tasks[i].actList != null && Tasks[i].actList.actList != null)
							{
								for (int j = 0; j < Tasks[i].actList.actList.Length; j++)
								{
									if (Tasks[i].actList.actList[j].order == nActionOrder && Tasks[i].actList.actList[j].objAct.nID == nExistActID)
									{
										Tasks[i].actList.actList[j].objAct = GetAction(nNewActID);
										Tasks[i].objTask.ReplaceAction(j, Tasks[i].actList.actList[j].objAct, bIsElse);
										break;
									}
								}
							}
						}
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Finds the two links of the task on the given branch, stopping once both are found, and
		/// swaps their ActionIDs while each keeps its Order. Then, in the task's list for that
		/// branch, it swaps the actions of the two matching entries and the same two positions in
		/// objTask. It returns false before changing anything when either link is missing.
		/// </summary>
		public bool SwitchActions(int taskID, int act1, int order1, int act2, int order2, bool IsElse)
		{
			int j, i;
			j = -1;
			int k = -1;
			if (TaskActions != null)
			{
				int len = TaskActions.Length;
				for (i = 0; i < len; i++)
				{
					if (TaskActions[i].TaskID == taskID)
					{
						if (TaskActions[i].ActionID == act1 && TaskActions[i].Order == order1 && TaskActions[i].IsElse == IsElse)
						{
							j = i;
							if (k >= 0)
								break;
						}
						else if (TaskActions[i].ActionID == act2 && TaskActions[i].Order == order2 && TaskActions[i].IsElse == IsElse)
						{
							k = i;
							if (j >= 0)
								break;
						}
					}
				}
			}
			if (j < 0 || k < 0)
				return false;
			i = TaskActions[j].ActionID;
			TaskActions[j].ActionID = TaskActions[k].ActionID;
			TaskActions[k].ActionID = i;

			// switch actions in task object
			j = -1;
			k = -1;
			if (Tasks != null)
			{
				for (i = 0; i < Tasks.Length; i++)
				{
					if (Tasks[i].TaskID == taskID)
					{
						if (IsElse)
						{
							if (Tasks[i].actListElse == null)
								break;
							j = Tasks[i].actListElse.FindAction(act1, order1);
							k = Tasks[i].actListElse.FindAction(act2, order2);
							if (j < 0 || k < 0)
								return false;
							clsAction objAct = Tasks[i].actListElse.actList[j].objAct;
							Tasks[i].actListElse.actList[j].objAct = Tasks[i].actListElse.actList[k].objAct;
							Tasks[i].actListElse.actList[k].objAct = objAct;
							Tasks[i].objTask.SwitchActions(j, k, IsElse);
							break;

						}
						else
						{
							if (Tasks[i].actList == null)
								break;
							j = Tasks[i].actList.FindAction(act1, order1);
							k = Tasks[i].actList.FindAction(act2, order2);
							if (j < 0 || k < 0)
								return false;
							clsAction objAct = Tasks[i].actList.actList[j].objAct;
							Tasks[i].actList.actList[j].objAct = Tasks[i].actList.actList[k].objAct;
							Tasks[i].actList.actList[k].objAct = objAct;
							Tasks[i].objTask.SwitchActions(j, k, IsElse);
							break;
						}
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Drops the first matching link. The index the branch list's DeleteAction reports for the
		/// removed order is then used to remove the same position from objTask.
		/// </summary>
		public void DelActionFromtask(int nTaskID, int nActionID, int nOrder, bool bIsElse)
		{
			int j;

			if (TaskActions != null)
			{
				j = TaskActions.Length;
				for (int i = 0; i < j; i++)
				{
					if (TaskActions[i].TaskID == nTaskID && TaskActions[i].ActionID == nActionID && TaskActions[i].Order == nOrder && TaskActions[i].IsElse == bIsElse)
					{
						if (j == 1)
						{
							TaskActions = null;
							break;
						}
						TaskActionRec[] objs = new TaskActionRec[j - 1];
						for (int k = 0; k < j; k++)
						{
							if (k < i)
							{
								objs[k] = TaskActions[k];
							}
							else if (k > i)
							{
								objs[k - 1] = TaskActions[k];
							}
						}
						TaskActions = objs;
						break;
					}
				}
			}
			if (Tasks != null)
			{
				for (int i = 0; i < Tasks.Length; i++)
				{
					if (Tasks[i].TaskID == nTaskID)
					{
						if (bIsElse)
						{
							int index;
							if (Tasks[i].actListElse == null)
								break;
							index = Tasks[i].actListElse.DeleteAction(nActionID, nOrder);
							if (Tasks[i].objTask == null)
								break;
							Tasks[i].objTask.DeleteAction(index, bIsElse);
							break;

						}
						else
						{
							if (Tasks[i].actList == null)
								break;
							int index = Tasks[i].actList.DeleteAction(nActionID, nOrder);
							if (Tasks[i].objTask == null)
								break;
							Tasks[i].objTask.DeleteAction(index, bIsElse);
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// A task added as a step is stored with its negated ID. The new order is 100 past the
		/// highest order among the task's links on either branch, or 100 for the first. For
		/// example, orders 100 and 300 give dg 200 after the first, then 400. The branch list and
		/// clsTask are created on demand, and the order is returned.
		/// </summary>
		public int AddAction2task(int nTaskID, int nActionID, bool bIsTask, bool bIsElse)
		{
			if (bIsTask)
			{
				if (nActionID > 0) nActionID = -nActionID;
			}
			int j, dg;
			j = 0;
			dg = 100;
			if (TaskActions != null)
			{
				j = TaskActions.Length;
				TaskActionRec[] objs = new TaskActionRec[j + 1];
				for (int i = 0; i < j; i++)
				{
					objs[i] = TaskActions[i];
					if (TaskActions[i].TaskID == nTaskID)
					{
						if (TaskActions[i].Order >= dg)
							dg = TaskActions[i].Order + 100;
					}
				}
				this.TaskActions = objs;
			}
			else this.TaskActions = new TaskActionRec[1];

			this.TaskActions[j] = new TaskActionRec();
			this.TaskActions[j].TaskID = nTaskID;
			this.TaskActions[j].ActionID = nActionID;
			this.TaskActions[j].Order = dg;
			this.TaskActions[j].IsElse = bIsElse;
			if (Tasks != null)
			{
				for (int i = 0; i < Tasks.Length; i++)
				{
					if (Tasks[i].TaskID == nTaskID)
					{
						ActionRec obj = new ActionRec();
						obj.order = dg;
						if (bIsElse)
						{
							obj.objAct = GetAction(nActionID);
							if (Tasks[i].actListElse == null)
								Tasks[i].actListElse = new ActionList();
							Tasks[i].actListElse.AddAction(obj);
							if (Tasks[i].objTask == null)
							{
								Tasks[i].objTask = new clsTask();
								Tasks[i].objTask.nTaskID = nTaskID;
								Tasks[i].objTask.sTaskName = Tasks[i].TaskName;
							}
							Tasks[i].objTask.AppendAction(obj.objAct, bIsElse);
							break;
						}
						else
						{
							obj.objAct = GetAction(nActionID);
							if (Tasks[i].actList == null)
								Tasks[i].actList = new ActionList();
							Tasks[i].actList.AddAction(obj);
							if (Tasks[i].objTask == null)
							{
								Tasks[i].objTask = new clsTask();
								Tasks[i].objTask.nTaskID = nTaskID;
								Tasks[i].objTask.sTaskName = Tasks[i].TaskName;
							}
							Tasks[i].objTask.AppendAction(obj.objAct, bIsElse);
							break;
						}
					}
				}
			}
			return dg;
		}
		/// <summary>
		/// The ID is at least nTaskID and above every existing ID. For example, nTaskID 1 with IDs
		/// 2 and 5 becomes 3 and then 6. objAppBrowser may then replace it. The name is not checked
		/// for uniqueness here; CheckNewTaskName does that, ignoring case.
		/// </summary>
		public int CreateTask(int nTaskID, int nPrjID, string sTaskName)
		{
			int len, i;
			int nID = nTaskID;
			len = 0;
			if (Tasks != null)
			{
				len = Tasks.Length;
				TaskRec[] objs = new TaskRec[len + 1];
				for (i = 0; i < len; i++)
				{
					if (nID <= Tasks[i].TaskID)
						nID = Tasks[i].TaskID + 1;
					objs[i] = Tasks[i];
				}
				Tasks = objs;
			}
			else
			{
				this.Tasks = new TaskRec[1];
			}
			if (objAppBrowser != null)
				nID = objAppBrowser.GetNewTaskID(nID);
			this.Tasks[len] = new TaskRec();
			this.Tasks[len].TaskID = nID;
			this.Tasks[len].TaskName = sTaskName;
			this.Tasks[len].objTask = new clsTask();
			this.Tasks[len].objTask.nTaskID = nID;
			this.Tasks[len].objTask.sTaskName = sTaskName;
			if (objAppBrowser != null)
				objAppBrowser.AddTask(this.Tasks[len].objTask);
			return nID;
		}
		public bool CheckNewTaskName(string sTaskName)
		{
			string u = sTaskName.ToUpper();

			if (Tasks != null)
			{
				for (int i = 0; i < Tasks.Length; i++)
				{
					if (Tasks[i].TaskName.ToUpper() == u)
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Builds two tables, the main branch in "ActionList" and the else branch in "ActionList2",
		/// and addresses them as Tables[0] and Tables[1], so the DataSet must start empty. A step
		/// with nMethodID -100 is a task, shown with a negative ID and IsTask true. The order
		/// column is read from the branch list at the same index as objActions.
		/// </summary>
		public void FillTaskActions(DataSet ds, int nTaskID)
		{
			string[] tableNames = new string[] { "ActionList", "ActionList2" };
			for (int t = 0; t < tableNames.Length; t++)
			{
				ds.Tables.Add(tableNames[t]);
				DataTable tbl = ds.Tables[t];
				tbl.Columns.Add();
				tbl.Columns.Add();
				tbl.Columns.Add();
				tbl.Columns.Add();
				tbl.Columns[0].Caption = "ActionID";
				tbl.Columns[0].ColumnName = "ActionID";
				tbl.Columns[0].DataType = typeof(System.Int32);
				tbl.Columns[1].Caption = "IsTask";
				tbl.Columns[1].ColumnName = "IsTask";
				tbl.Columns[1].DataType = typeof(System.Boolean);
				tbl.Columns[2].Caption = "ActionName";
				tbl.Columns[2].ColumnName = "ActionName";
				tbl.Columns[2].DataType = typeof(System.String);
				tbl.Columns[2].MaxLength = 80;
				tbl.Columns[3].Caption = "ActionOrder";
				tbl.Columns[3].ColumnName = "ActionOrder";
				tbl.Columns[3].DataType = typeof(System.Int32);
			}
			if (Tasks == null)
				return;
			for (int i = 0; i < Tasks.Length; i++)
			{
				if (Tasks[i].TaskID == nTaskID)
				{
					if (Tasks[i].objTask == null)
						break;
					if (Tasks[i].objTask.objActions != null)
					{
						for (int j = 0; j < Tasks[i].objTask.objActions.Length; j++)
						{
							clsAction act = Tasks[i].objTask.objActions[j];
							bool isTask = act.nMethodID == -100;
							int absID = Math.Abs(act.nID);
							object[] row = new object[4];
							row[0] = isTask ? -absID : absID;
							row[1] = isTask;
							row[2] = act.sName;
							row[3] = Tasks[i].actList.actList[j].order;
							ds.Tables[0].Rows.Add(row);
						}
					}
					if (Tasks[i].objTask.objActions2 == null)
						break;
					for (int k = 0; k < Tasks[i].objTask.objActions2.Length; k++)
					{
						clsAction act = Tasks[i].objTask.objActions2[k];
						bool isTask = act.nMethodID == -100;
						int absID = Math.Abs(act.nID);
						object[] row = new object[4];
						row[0] = isTask ? -absID : absID;
						row[1] = isTask;
						row[2] = act.sName;
						row[3] = Tasks[i].actListElse.actList[k].order;
						ds.Tables[1].Rows.Add(row);
					}
					return;
				}
			}
		}
		/// <summary>
		/// Replaces the task object whose ID matches and refreshes the stored enable condition from
		/// its controller. An unknown ID does nothing.
		/// </summary>
		public void UpdateTaskController(clsTask objTask)
		{
			if (Tasks != null)
			{
				for (int i = 0; i < Tasks.Length; i++)
				{
					if (Tasks[i].TaskID == objTask.nTaskID)
					{
						Tasks[i].objTask = objTask;
						Tasks[i].enableCondition = objTask.GetController();
						return;
					}
				}
			}

		}
		/// <summary>
		/// False only when a different task already has the name, ignoring case. Otherwise the
		/// record and its task object are renamed and true is returned, even when no task has the
		/// ID.
		/// </summary>
		public bool ChangeTaskName(int nTaskID, string name)
		{

			if (Tasks != null)
			{
				int j = -1;
				string namecmp = name.ToUpper();
				for (int i = 0; i < Tasks.Length; i++)
				{
					if (Tasks[i].TaskID == nTaskID)
					{
						j = i;
					}
					else if (namecmp == Tasks[i].TaskName.ToUpper())
					{
						return false;
					}
				}
				if (j >= 0)
				{
					Tasks[j].TaskName = name;
					if (Tasks[j].objTask != null)
					{
						Tasks[j].objTask.sTaskName = name;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Expects name already upper-cased. It looks for a performer with another ID and the same
		/// name anywhere below ctrl, descending only beneath performers.
		/// </summary>
		private bool nameDuplicate(Control ctrl, string name, int id)
		{

			for (int i = 0; i < ctrl.Controls.Count; i++)
			{
				IPerformer ctrl1 = ctrl.Controls[i] as IPerformer;
				if (ctrl1 != null)
				{
					if (ctrl1.ID != id && ctrl1.InstanceName.ToUpper() == name)
						return true;
					else
					{
						if (nameDuplicate(ctrl.Controls[i], name, id))
							return true;
					}

				}
			}
			return false;
		}
		/// <summary>
		/// Refuses a name another page, or another performer of the same page or of the
		/// application, already has, and then tells the user so.
		/// </summary>
		public void checkNewName(object sender, NameEventArgs e, Form dlgOwner)
		{
			checkName(sender, e);
			if (e.bCancel)
			{
				clsAppGlobals.MsgBox(dlgOwner, clsAppGlobals.objUIText.GetText(clsAppGlobals.objMainMsg, (ushort)34),
					clsAppGlobals.objUIText.GetText(clsAppGlobals.objMainMsg, (ushort)33));
			}
		}
		/// <summary>
		/// Sets bCancel on a clash, comparing upper-cased names. An enabler (ParentID 0) is checked
		/// against other enablers. A control is checked against every performer, direct or nested,
		/// on its parent page form. A page is checked against other top-level performers and, when
		/// unique, renamed right here; other senders are not renamed.
		/// </summary>
		private void checkName(object sender, NameEventArgs e)
		{

			EPForm pgForm = sender as EPForm;
			e.bCancel = false;
			string sName = e.sNewName.ToUpper();
			
			if (pgForm == null)
			{
				IPerformer pr = sender as IPerformer;
				if (pr != null)
				{
					if (pr.ParentID == 0)
					{
						if (Enablers != null)
						{
							for (int i = 0; i < Enablers.Length; i++)
							{
								if (Enablers[i].ID != pr.ID)
								{
									if (sName == Enablers[i].InstanceName.ToUpper())
									{
										e.bCancel = true;
										return;
									}
								}
							}
						}
					}
					else
					{
						if (Performers != null)
						{
							for (int i = 0; i < Performers.Length; i++)
							{
								pgForm = Performers[i] as EPForm;
								if (pgForm != null)
								{
									if (pgForm.ID == pr.ParentID)
									{
										for (int j = 0; j < pgForm.Controls.Count; j++)
										{
											IPerformer ctrl1 = pgForm.Controls[j] as IPerformer;
											if (ctrl1 != null)
											{
												if (ctrl1.ID != pr.ID)
												{
													if (ctrl1.InstanceName.ToUpper() == sName)
													{
														e.bCancel = true;
														return;
													}
													if (nameDuplicate(pgForm.Controls[j], sName, pr.ID))
													{
														e.bCancel = true;
														return;
													}
												}
											}
										}
										break;
									}
								}
							}
						}
					}
				}
			}
			else
			{
				if (Performers != null)
				{
					for (int i = 0; i < Performers.Length; i++)
					{
						if (Performers[i].ID != pgForm.ID)
						{
							if (Performers[i].InstanceName.ToUpper() == sName)
							{
								e.bCancel = true;
								break;
							}
						}
					}
					if (e.bCancel)
						return;
					pgForm.InstanceName = e.sNewName;
				}
			}
		}

		/// <summary>
		/// Starts from the system tick count and steps upward until no top-level performer has that
		/// ID, wrapping to 10 at Int32.MaxValue. The page is named "Page" plus the ID, marked as
		/// changed and appended to Performers.
		/// </summary>
		public EPForm CreatePage()
		{
			EPForm pgForm = new EPForm();
			int id = (int)NativeWIN32.GetTickCount();
			if (Performers != null)
			{
				bool bok = true;
				while (bok)
				{
					bok = false;
					for (int i = 0; i < Performers.Length; i++)
					{
						if (Performers[i].ID == id)
						{
							bok = true;
							break;
						}
					}
					if (!bok)
						break;
					if (id >= Int32.MaxValue)
						id = 10;
					else id++;
				}
			}
			pgForm.PrjID = ItemID;
			pgForm.ID = id;
			pgForm.PageTemplateName = "Page" + id.ToString();
			pgForm.InstanceName = pgForm.PageTemplateName;

			pgForm.Changed = true;

			if (Performers == null)
			{
				this.Performers = new IPerformer[1];
				this.Performers[0] = pgForm;
			}
			else
			{
				int len = Performers.Length;
				IPerformer[] objs = new IPerformer[len + 1];
				for (int i = 0; i < len; i++)
				{
					objs[i] = Performers[i];
				}
				this.Performers = objs;
				this.Performers[len] = pgForm;
			}
			return pgForm;
		}
		/// <summary>
		/// Collects actions aimed at the page, control and method. It returns null, not an empty
		/// array, when none match.
		/// </summary>
		public clsAction[] GetActions(int nPageID, int nControlID, int nMethodID)
		{
			int j = 0;
			clsAction[] objs = null;
			if (Actions != null)
			{
				for (int i = 0; i < Actions.Length; i++)
				{
					if (Actions[i].nMethodID == nMethodID && Actions[i].nPerformerID == nControlID && Actions[i].nPageID == nPageID)
					{
						clsAction[] objA = new clsAction[j + 1];
						for (int k = 0; k < j; k++)
						{
							objA[k] = objs[k];
						}
						objs = objA;
						objs[j] = Actions[i];
						j++;
					}
				}
			}
			return objs;
		}
		/// <summary>
		/// bIsTask picks maps with IsAction cleared. Each header gets "InstanceName.EventName" only
		/// when the performer is found; otherwise EventName stays unset. The result is null when
		/// nothing matches.
		/// </summary>
		public ActionEventHeader[] GetEventsByAction(int ActID, bool bIsTask)
		{
			ActionEventHeader[] objs = null;
			if (Events != null)
			{
				int j = 0;
				bool bIs = !bIsTask;
				for (int i = 0; i < Events.Length; i++)
				{
					if (Events[i].IsAction == bIs && Events[i].TaskID == ActID)
					{
						ActionEventHeader[] objA = new ActionEventHeader[j + 1];
						int k = 0;
                        for (; k < j; k++)
						{
							objA[k] = objs[k];
						}
						objs = objA;
						objs[j] = new ActionEventHeader();
						objs[j].PageID = Events[i].PageID;
						objs[j].ControlID = Events[i].ControlID;
						objs[j].EventID = Events[i].EventID;
						IPerformer pr = GetPerformer(Events[i].PageID, Events[i].ControlID);
						if (pr != null)
							objs[j].EventName = pr.InstanceName + "." + pr.getEventNameByID(Events[i].EventID);
						j++;
					}
				}
			}
			return objs;
		}
		/// <summary>
		/// Lists each task whose main-branch objActions contains the action, or the task when
		/// bIsTask, once per task. The else branch is not searched. Task steps are told apart by
		/// nMethodID -100. The result is null when nothing matches.
		/// </summary>
		public ActionTaskHeader[] GetTasksByAction(int ActID, bool bIsTask)
		{
			ActionTaskHeader[] objs = null;
			bool bFound;
			int j = 0;
			if (Tasks != null)
			{
				int k;
				for (int i = 0; i < Tasks.Length; i++)
				{
					if (Tasks[i].objTask != null)
					{
						if (Tasks[i].objTask.objActions != null)
						{
							bFound = false;
							for (int r = 0; r < Tasks[i].objTask.objActions.Length; r++)
							{
								if (Tasks[i].objTask.objActions[r] != null)
								{
									if (Tasks[i].objTask.objActions[r].nID == ActID)
									{
										if (bIsTask)
										{
											if (Tasks[i].objTask.objActions[r].nMethodID != -100)
												continue;
											j++;
											bFound = true;
											break;
										}
										else
										{
											if (Tasks[i].objTask.objActions[r].nMethodID == -100)
												continue;
											j++;
											bFound = true;
											break;
										}
									}
								}
							}
							if (bFound)
							{
								ActionTaskHeader[] objA = new ActionTaskHeader[j];
								k = j - 1;
								for (int r = 0; r < k; r++)
								{
									objA[r] = objs[r];
								}
								objA[k] = new ActionTaskHeader();
								objs = objA;
								objs[k].ActionID = ActID;
								objs[k].IsAction = !bIsTask;
								objs[k].TaskID = Tasks[i].objTask.nTaskID;
								objs[k].TaskName = Tasks[i].objTask.sTaskName;
							}
						}
					}
				}
			}
			return objs;
		}
		/// <summary>
		/// Counts with the same page, control and method test GetActions uses.
		/// </summary>
		public int GetActionCount(int pageID, int ControlID, int methodIndex)
		{
			int j = 0;
			if (Actions != null)
			{
				for (int i = 0; i < Actions.Length; i++)
				{
					if (Actions[i].nMethodID == methodIndex && Actions[i].nPerformerID == ControlID && Actions[i].nPageID == pageID)
					{
						j++;
					}
				}
			}
			return j;

		}
		public TaskRec FindTaskRec(int nTaskID)
		{
			if (Tasks != null)
			{
				for (int i = 0; i < Tasks.Length; i++)
				{
					if (Tasks[i].TaskID == nTaskID)
						return Tasks[i];
				}
			}
			return null;
		}
		/// <summary>
		/// The first loop gives every task a fresh clsTask before any links are read. GetAction
		/// then wraps a negative link ID around the task's new objTask, even for a task listed
		/// later. When links exist, each task's links are split by IsElse into lists and copied
		/// into objActions and objActions2 in list order. With no links, the old action lists stay
		/// in place.
		/// </summary>
		public void LoadTasks()
		{
			if (Tasks != null)
			{
				for (int i = 0; i < Tasks.Length; i++)
				{
					Tasks[i].objTask = new clsTask();
					Tasks[i].objTask.nTaskID = Tasks[i].TaskID;
					Tasks[i].objTask.sTaskName = Tasks[i].TaskName;
					Tasks[i].objTask.SetEnabler(Tasks[i].enableCondition);

				}

				if (TaskActions != null)
				{
					for (int i = 0; i < Tasks.Length; i++)
					{
						ActionList actList = new ActionList();
						ActionList actListElse = new ActionList();
						for (int j = 0; j < TaskActions.Length; j++)
						{
							if (Tasks[i].TaskID == TaskActions[j].TaskID)
							{
								ActionRec obj = new ActionRec();
								obj.order = TaskActions[j].Order;
								obj.objAct = GetAction(TaskActions[j].ActionID);
								if (TaskActions[j].IsElse)
									actListElse.AddAction(obj);
								else
									actList.AddAction(obj);
							}
						}
						Tasks[i].actList = actList;
						Tasks[i].actListElse = actListElse;
						if (actList.actList != null)
						{
							Tasks[i].objTask.objActions = new clsAction[actList.actList.Length];
							for (int j = 0; j < actList.actList.Length; j++)
							{
								Tasks[i].objTask.objActions[j] = actList.actList[j].objAct;
							}
						}
						if (actListElse.actList != null)
						{
							Tasks[i].objTask.objActions2 = new clsAction[actListElse.actList.Length];
							for (int j = 0; j < actListElse.actList.Length; j++)
							{
								Tasks[i].objTask.objActions2[j] = actListElse.actList[j].objAct;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// A positive ID is looked up in Actions. Zero or negative builds a new wrapper around the
		/// task with the negated ID, marked with nMethodID -100 and a positive nID. For example,
		/// GetAction(-4) wraps task 4.
		/// </summary>
		public clsAction GetAction(int id)
		{
			if (id > 0)
			{
				if (Actions != null)
				{
					for (int i = 0; i < Actions.Length; i++)
					{
						if (Actions[i].nID == id)
						{
							return Actions[i];

						}

					}

				}
			}
			else if (Tasks != null)
			{
				id = -id;
				for (int i = 0; i < Tasks.Length; i++)
				{
					if (id == Tasks[i].TaskID)
					{
						clsAction obj = new clsAction();
						obj.nID = id;
						obj.nMethodID = -100;
						obj.objTask = Tasks[i].objTask;
						obj.sName = Tasks[i].TaskName;
						return obj;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// An action is wrapped in a new one-step clsTask carrying the action's ID and name. A task
		/// returns its stored objTask, which LoadTasks sets.
		/// </summary>
		public clsTask GetTask(int taskID, bool isAction)
		{
			clsTask objTask = null;
			if (isAction)
			{
				if (Actions != null)
				{
					for (int i = 0; i < Actions.Length; i++)
					{
						if (Actions[i].nID == taskID)
						{
							objTask = new clsTask();
							objTask.nTaskID = taskID;
							objTask.objActions = new clsAction[1];
							objTask.objActions[0] =Actions[i];
							objTask.sTaskName = Actions[i].sName;
							break;
						}
					}
				}
			}
			else
			{
				if (Tasks != null)
				{
					for (int i = 0; i < Tasks.Length; i++)
					{
						if (Tasks[i].TaskID == taskID)
						{
							objTask = Tasks[i].objTask;
							break;
						}
					}
				}
			}
			return objTask;
		}
		/// <summary>
		/// Depth-first search for a performer with both the page and the ID, through every child
		/// control.
		/// </summary>
		public IPerformer GetPerformer(Control ctrl, int pageID, int performerID)
		{
			for (int i = 0; i < ctrl.Controls.Count; i++)
			{
				IPerformer pp = ctrl.Controls[i] as IPerformer;
				if (pp != null)
				{
					if (pp.ParentID == pageID && pp.ID == performerID)
						return pp;
				}
				pp = GetPerformer(ctrl.Controls[i], pageID, performerID);
				if (pp != null)
					return pp;
			}
			return null;
		}
		public IPerformer GetPerformer(int pageID, int performerID)
		{
			// In a control item the page ID is ignored for top-level performers: any matching ID
			// is returned, then nested performers on the page are checked, then enablers.
			if (ItemType == 0)
			{
				if (Performers != null)
				{
					for (int i = 0; i < Performers.Length; i++)
					{
						if (Performers[i].ID == performerID)
							return Performers[i];
						Control ctrl = Performers[i] as Control;
						if (ctrl != null)
						{
							IPerformer pp = GetPerformer(ctrl, pageID, performerID);
							if (pp != null)
								return pp;
						}
					}
				}
				if (Enablers != null)
				{
					for (int i = 0; i < Enablers.Length; i++)
					{
						if (Enablers[i].ID == performerID)
							return Enablers[i];
					}
				}
			}
			else
			{
				if (pageID == 0)
				{
					if (performerID == 0)
						return objApp;
					if (Enablers != null)
					{
						for (int i = 0; i < Enablers.Length; i++)
						{
							if (Enablers[i].ID == performerID)
								return Enablers[i];
						}
					}
				}
				else if (Performers != null)
				{
					for (int i = 0; i < Performers.Length; i++)
					{
						if (Performers[i].ID == pageID)
						{
							if (performerID == 0)
								return Performers[i];
							EPForm frm = Performers[i] as EPForm;
							if (frm != null)
							{
								return frm.FindComponentByID(performerID);
							}
							break;
						}
					}
				}
			}
			return null;
		}
		public void LoadEventHandlers()
		{
			// Tasks are rebuilt first so that GetTask hands out the new task objects when the
			// events are bound.
			LoadTasks();
			if (Events != null)
			{
				for (int i = 0; i < Events.Length; i++)
				{
					IPerformer objPF = GetPerformer(Events[i].PageID, Events[i].ControlID);
					if (objPF != null)
					{
						IEvent objE = objPF.getEventByID(Events[i].EventID);
						if (objE != null)
						{
							clsTask tsk1 = GetTask(Events[i].TaskID, Events[i].IsAction);
							objE.getBaseEvent().setTask(tsk1);
						}
					}
				}
			}
		}
		/// <summary>
		/// Renumbers a task in task-bound event maps, in the links' TaskID, and in links that use
		/// it as a step. For example, SetTaskID(3, 8) turns an ActionID of -3 into -8.
		/// </summary>
		public void SetTaskID(int curID, int newID)
		{
			if (Events != null)
			{
				for (int i = 0; i < Events.Length; i++)
				{
					if (!Events[i].IsAction)
					{
						if(Events[i].TaskID == curID)
						{
							Events[i].TaskID = newID;
						}
					}
				}
			}
			if (TaskActions != null)
			{
				for (int i = 0; i < TaskActions.Length; i++)
				{
					if (TaskActions[i].TaskID == curID)
					{
						TaskActions[i].TaskID = newID;
					}
					if (TaskActions[i].ActionID == -curID)
					{
						TaskActions[i].ActionID = -newID;
					}
				}
			}
		}

		/// <summary>
		/// Renumbers an action in action-bound event maps and in links. Task steps are negative, so
		/// they do not match a positive action ID.
		/// </summary>
		public void SetActionID(int curID, int newID)
		{
			if (Events != null)
			{
				for (int i = 0; i < Events.Length; i++)
				{
					if (Events[i].IsAction)
					{
						if(Events[i].TaskID == curID)
						{
							Events[i].TaskID = newID;
						}
					}
				}
			}
			if (TaskActions != null)
			{
				for (int i = 0; i < TaskActions.Length; i++)
				{
					if (TaskActions[i].ActionID == curID)
					{
						TaskActions[i].ActionID = newID;
					}
				}
			}

		}
		/// <summary>
		/// Renumbers one control within one page. It covers event maps, task conditions, action
		/// targets and conditions, performer-typed action parameters, and the properties of
		/// top-level performers and enablers. Properties of nested controls are not visited here.
		/// </summary>
		public void SetControlID(int pageID, int curID, int newID)
		{
			if (Events != null)
			{

				for (int i = 0; i < Events.Length; i++)
				{
					if (Events[i].PageID == pageID && Events[i].ControlID == curID)
					{
						Events[i].ControlID = newID;
					}
				}
			}
			if (Tasks != null)
			{
				for (int i = 0; i < Tasks.Length; i++)
				{
					if (Tasks[i].enableCondition != null)
					{
						Tasks[i].enableCondition.ChangeCtrlID(pageID, curID, newID);
					}
				}
			}
            clsPerformer performer;
            clsPerformerProp prop;
			if (Actions != null)
			{
				int j;
				for (int i = 0; i < Actions.Length; i++)
				{
					if (Actions[i].nPageID == pageID)
					{
						if (Actions[i].nPerformerID == curID)
						{
							Actions[i].nPerformerID = newID;
						}
					}
					BoolValue bv = Actions[i].GetController();
					if(bv != null)
					{
						bv.ChangeCtrlID(pageID, curID, newID);
					}
					if (Actions[i].methodParams != null)
						for (j = 0; j < Actions[i].methodParams.Length; j++)
						{
							if (Actions[i].methodParams[j] != null)
							{
								prop = Actions[i].methodParams[j].getValue() as clsPerformerProp;
								if (prop != null)
								{
									if (prop.PageID == pageID && prop.PerformerID == curID)
									{
										prop.PerformerID = newID;
										Actions[i].methodParams[j].setTypeAndValue(prop);
									}
								}
								else
								{
									performer = Actions[i].methodParams[j].getValue() as clsPerformer;
									if (performer != null)
									{
										if (performer.PageID == pageID && performer.ControlID == curID)
										{
											performer.ControlID = newID;
											Actions[i].methodParams[j].setTypeAndValue(performer);
										}
									}
								}
							}
						}
				}
			}


			if (Performers != null)
			{
				for (int i = 0; i < Performers.Length; i++)
				{
                    IProperties pro = Performers[i] as IProperties;
                    if (pro != null)
                    {
						int count = pro.Count;
						int j;
                        for (j = 0; j < count; j++)
                        {
                            performer = Performers[i].GetDescObject(j).objProperty.getValue() as clsPerformer;
                            if (performer != null)
                            {
                                if (performer.PageID == pageID && performer.ControlID == curID)
                                {
                                    performer.ControlID = newID;
                                    Performers[i].GetDescObject(j).objProperty.setTypeAndValue(performer);
                                }
                            }
                            else
                            {
                                prop = Performers[i].GetDescObject(j).objProperty.getValue() as clsPerformerProp;
                                if (prop != null)
                                {
                                    if (prop.PageID == pageID && prop.PerformerID == curID)
                                    {
                                        prop.PerformerID = newID;
                                        Performers[i].GetDescObject(j).objProperty.setTypeAndValue(prop);
                                    }
                                }
                            }
                        }
                    }
				}
			}
			if (Enablers != null)
			{
				for (int i = 0; i < Enablers.Length; i++)
				{
                    IProperties pro = Enablers[i] as IProperties;
                    if (pro != null)
                    {
						int count = pro.Count;
						int j;
						for (j = 0; j < count; j++)
                        {
                            performer = Enablers[i].GetDescObject(j).objProperty.getValue() as clsPerformer;
                            if (performer != null)
                            {
                                if (performer.PageID == pageID && performer.ControlID == curID)
                                {
                                    performer.ControlID = newID;
                                    Enablers[i].GetDescObject(j).objProperty.setTypeAndValue(performer);
                                }
                            }
                            else
                            {
                                prop = Enablers[i].GetDescObject(j).objProperty.getValue() as clsPerformerProp;
                                if (prop != null)
                                {
                                    if (prop.PageID == pageID && prop.PerformerID == curID)
                                    {
                                        prop.PerformerID = newID;
                                        Enablers[i].GetDescObject(j).objProperty.setTypeAndValue(prop);
                                    }
                                }
                            }
                        }
                    }
                }
			}
		}
		/// <summary>
		/// Records pageID as the page onAdjustControlID works in, then renumbers the page in event
		/// maps, task conditions, actions and their parameters. It also renumbers the form's own
		/// ID, top-level children's ParentID, and every property that refers to the page. Run-data
		/// parameters wrapping a performer property are followed one level in.
		/// </summary>
		public void SetPageID(int pageID, int oldID)
		{
			nCurrentPageID = pageID;
			if (Events != null)
			{

				for (int i = 0; i < Events.Length; i++)
				{
					if (Events[i].PageID == oldID)
					{
						Events[i].PageID = pageID;
					}
				}
			}
			if (Tasks != null)
			{
				for (int i = 0; i < Tasks.Length; i++)
				{
					if (Tasks[i].enableCondition != null)
					{
						Tasks[i].enableCondition.ChangePageID(oldID, pageID);
					}
				}
			}
			if (Actions != null)
			{
				int j;
                clsPerformer performer;
                clsPerformerProp prop;
                clsRunData runData;
				for (int i = 0; i < Actions.Length; i++)
				{
					if (Actions[i].nPageID == oldID)
					{
						Actions[i].nPageID = pageID;
					}
					BoolValue bv = Actions[i].GetController();
					if(bv != null)
					{
						bv.ChangePageID(oldID, pageID);
					}
					if (Actions[i].methodParams != null)
						for (j = 0; j < Actions[i].methodParams.Length; j++)
						{
							if (Actions[i].methodParams[j] != null)
							{
								object o = Actions[i].methodParams[j].getValue();
								prop = o as clsPerformerProp;
								if (prop != null)
								{
									if (prop.PageID == oldID)
									{
										prop.PageID = pageID;
										Actions[i].methodParams[j].setTypeAndValue(prop);
									}
								}
								else
								{
									performer = o as clsPerformer;
									if (performer != null)
									{
										if (performer.PageID == oldID)
										{
											performer.PageID = pageID;
											Actions[i].methodParams[j].setTypeAndValue(performer);
										}
									}
									else
									{
										runData = o as clsRunData;
										if (runData != null)
										{
											clsPropPerformerProp prop1 = runData.data as clsPropPerformerProp;
											if (prop1 != null)
											{
												prop = prop1.getValue() as clsPerformerProp;
												if(prop != null && prop.PageID == oldID)
												{
													prop.PageID = pageID;
													Actions[i].methodParams[j].setTypeAndValue(runData);
												}
											}
										}
									}
								}
							}
						}
				}
			}
			if (Performers != null)
			{
				for (int i = 0; i < Performers.Length; i++)
				{
					if (Performers[i] is EPForm)
					{
						if (Performers[i].ID == oldID)
							Performers[i].ID = pageID;
					}
					else
					{
						if (Performers[i].ParentID == oldID)
							Performers[i].ParentID = pageID;
					}
                    IProperties pro = Performers[i] as IProperties;
                    if (pro != null)
                    {
						int count = pro.Count;
						int j;
                        for (j = 0; j < count; j++)
                        {
                            SetPropertyPageID(Performers[i], j, oldID, pageID);
                        }
                    }
					Control ctrl = Performers[i] as Control;
					if (ctrl != null)
					{
						for (int j = 0; j < ctrl.Controls.Count; j++)
						{
							IPerformer pp = ctrl.Controls[j] as IPerformer;
							// Every nested performer under a top-level performer has its ParentID
							// set to the new page, whatever it was before.
							if (pp != null)
								setSubObjPageID(pp, oldID, pageID);
						}
					}

				}
			}
			if (Enablers != null)
			{
				for (int i = 0; i < Enablers.Length; i++)
				{
                    IProperties pro = Enablers[i] as IProperties;
                    if (pro != null)
                    {
						int count = pro.Count;
						int j;
                        for (j = 0; j < count; j++)
                        {
                            SetPropertyPageID(Enablers[i], j, oldID, pageID);
                        }
                    }
                }
			}
		}
		/// <summary>
		/// Sets ParentID unconditionally, updates the performer's page references in its
		/// properties, and recurses only through child controls that are performers.
		/// </summary>
		public void setSubObjPageID(IPerformer p, int oldID, int pageID)
        {
			p.ParentID = pageID;
			int j;
			IProperties pro = p as IProperties;
			if (pro != null)
			{
				int count = pro.Count;
				for (j = 0; j < count; j++)
				{
					SetPropertyPageID(p, j, oldID, pageID);
				}
			}
			Control ctrl = p as Control;
			if (ctrl != null)
			{
				for (j = 0; j < ctrl.Controls.Count; j++)
				{
					p = ctrl.Controls[j] as IPerformer;
					if (p != null)
						setSubObjPageID(p, oldID, pageID);
				}
			}
        }
        /// <summary>
        /// Renames the page in one property when it holds a performer, a performer property, or run
        /// data wrapping a performer property. Only the first two kinds are stored back through
        /// setTypeAndValue.
        /// </summary>
        public void SetPropertyPageID(IPerformer p, int j, int oldID, int pageID)
        {
            object o = p.GetDescObject(j).objProperty.getValue();
            clsPerformer performer = o as clsPerformer;
			clsPerformerProp prop;
            if (performer != null)
            {
                if (performer.PageID == oldID)
                {
                    performer.PageID = pageID;
					p.GetDescObject(j).objProperty.setTypeAndValue(performer);
                }
            }
            else
            {
                prop = o as clsPerformerProp;
                if (prop != null)
                {
                    if (prop.PageID == oldID)
                    {
                        prop.PageID = pageID;
						p.GetDescObject(j).objProperty.setTypeAndValue(prop);
                    }
                }
                else
				{
					clsRunData runData = o as clsRunData;
					if (runData != null)
					{
						clsPropPerformerProp prop1 = runData.data as clsPropPerformerProp;
						if (prop1 != null)
						{
							prop = prop1.getValue() as clsPerformerProp;
							if (prop != null && prop.PageID == oldID)
							{
								prop.PageID = pageID;
							}
						}
					}
                }
            }
        }
		/// <summary>
		/// Appends without checking for an existing page, control and event triple, unlike
		/// AddEventHandler.
		/// </summary>
		public void AddEventRec(EventMap obj)
		{
			int len;
			if (Events == null)
			{
				len = 0;
				this.Events = new EventMap[1];
			}
			else
			{
				len = Events.Length;
				EventMap[] objs = new EventMap[len + 1];
				for (int i = 0; i < len; i++)
				{
					objs[i] = Events[i];
				}
				this.Events = objs;
			}
			this.Events[len] = obj;
		}
		/// <summary>
		/// Appends the link as given; TaskID, order and branch are not checked.
		/// </summary>
		public void AddTaskActionRec(TaskActionRec obj)
		{
			int len;
			if (TaskActions == null)
			{
				len = 0;
				this.TaskActions = new TaskActionRec[1];
			}
			else
			{
				len = TaskActions.Length;
				TaskActionRec[] objs = new TaskActionRec[len + 1];
				for (int i = 0; i < len; i++)
				{
					objs[i] = TaskActions[i];
				}
				this.TaskActions = objs;
			}
			this.TaskActions[len] = obj;
		}
		/// <summary>
		/// Appends the record as given; neither its ID nor its name is checked.
		/// </summary>
		public void AddTaskRec(TaskRec obj)
		{
			int len;
			if (Tasks == null)
			{
				len = 0;
				this.Tasks = new TaskRec[1];
			}
			else
			{
				len = Tasks.Length;
				TaskRec[] objs = new TaskRec[len + 1];
				for (int i = 0; i < len; i++)
				{
					objs[i] = Tasks[i];
				}
				this.Tasks = objs;
			}
			this.Tasks[len] = obj;
		}
		/// <summary>
		/// An nID of 0 is replaced with one above the largest stored ID. A non-zero nID is kept as
		/// given without a duplicate check.
		/// </summary>
		public void AddAction(clsAction act)
		{
			int len;
			if (act.nID == 0)
			{
				act.nID = 1;
				if (Actions != null)
				{
					for (int i = 0; i < Actions.Length; i++)
					{
						if (Actions[i].nID >= act.nID)
							act.nID = Actions[i].nID + 1;
					}
				}
			}
			if (Actions == null)
			{
				len = 0;
				this.Actions = new clsAction[1];
			}
			else
			{
				len = Actions.Length;
				clsAction[] objs = new clsAction[len + 1];
				for (int i = 0; i < len; i++)
				{
					objs[i] = Actions[i];
				}
				this.Actions = objs;
			}
			this.Actions[len] = act;
		}
	}
}
