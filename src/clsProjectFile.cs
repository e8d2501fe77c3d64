using System;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace CyvoLix
{
	/// <summary>
	/// A project on disk: one BinaryFormatter stream with the project name, the database
	/// connections, the task and action descriptions, the actions (with their parameters), the
	/// tasks (with their enable conditions), the task entries, the event map, and last the pages
	/// with the application's performers as a PageCollection. Connections come first because
	/// performers load theirs by ID while the pages are read.
	/// </summary>
	public class clsProjectFile
	{
		private const string HEADER = "CyvoLix project 1";

		public static void Save(LibItemData lib, string sFile)
		{
			IFormatter f = new BinaryFormatter();
			using(FileStream s = new FileStream(sFile, FileMode.Create))
			{
				f.Serialize(s, HEADER);
				f.Serialize(s, lib.ItemName);
				f.Serialize(s, lib.SaveDBConnections());
				f.Serialize(s, lib.TaskDescriptions);
				f.Serialize(s, lib.ActionDescriptions);
				int n = lib.Actions == null ? 0 : lib.Actions.Length;
				f.Serialize(s, n);
				for(int i = 0; i < n; i++)
				{
					f.Serialize(s, lib.Actions[i]);
					f.Serialize(s, lib.Actions[i].WriteParameters());
				}
				n = lib.Tasks == null ? 0 : lib.Tasks.Length;
				f.Serialize(s, n);
				for(int i = 0; i < n; i++)
				{
					TaskRec t = lib.Tasks[i];
					f.Serialize(s, new object[] { t.TaskID, t.TaskName, t.enableCondition });
				}
				n = lib.TaskActions == null ? 0 : lib.TaskActions.Length;
				f.Serialize(s, n);
				for(int i = 0; i < n; i++)
				{
					TaskActionRec r = lib.TaskActions[i];
					f.Serialize(s, new int[] { r.TaskID, r.ActionID, r.Order, r.IsElse ? 1 : 0 });
				}
				f.Serialize(s, lib.Events == null ? new EventMap[0] : lib.Events);
				PageCollection pages = new PageCollection();
				if(lib.Performers != null)
				{
					for(int i = 0; i < lib.Performers.Length; i++)
						pages.AddPage((EPForm)lib.Performers[i]);
				}
				if(lib.Enablers != null)
				{
					for(int i = 0; i < lib.Enablers.Length; i++)
						pages.AddChild(lib.Enablers[i]);
				}
				f.Serialize(s, pages);
			}
		}

		/// <summary>
		/// Reads a project into a new LibItemData. The connections are handed to the hooks through
		/// onRecords before the pages are read, so the caller can make them reachable first.
		/// </summary>
		public static LibItemData Load(string sFile, fnLoadedRecords onRecords)
		{
			LibItemData lib = new LibItemData();
			lib.ItemType = LibItemData.ITEMTYPE_PAGE;
			lib.ItemID = 1;
			IFormatter f = new BinaryFormatter();
			using(FileStream s = new FileStream(sFile, FileMode.Open, FileAccess.Read))
			{
				if((string)f.Deserialize(s) != HEADER)
					throw new SerializationException(sFile + " is not a project file");
				lib.ItemName = (string)f.Deserialize(s);
				lib.LoadDBConnections((byte[])f.Deserialize(s));
				lib.TaskDescriptions = (ListDictionary)f.Deserialize(s);
				lib.ActionDescriptions = (ListDictionary)f.Deserialize(s);
				int n = (int)f.Deserialize(s);
				for(int i = 0; i < n; i++)
				{
					clsAction act = (clsAction)f.Deserialize(s);
					act.ReadParameters((byte[])f.Deserialize(s));
					lib.AddAction(act);
				}
				n = (int)f.Deserialize(s);
				for(int i = 0; i < n; i++)
				{
					object[] r = (object[])f.Deserialize(s);
					TaskRec t = new TaskRec();
					t.TaskID = (int)r[0];
					t.TaskName = (string)r[1];
					t.enableCondition = (BoolValue)r[2];
					lib.AddTaskRec(t);
				}
				n = (int)f.Deserialize(s);
				for(int i = 0; i < n; i++)
				{
					int[] r = (int[])f.Deserialize(s);
					TaskActionRec ta = new TaskActionRec();
					ta.TaskID = r[0];
					ta.ActionID = r[1];
					ta.Order = r[2];
					ta.IsElse = r[3] != 0;
					lib.AddTaskActionRec(ta);
				}
				EventMap[] events = (EventMap[])f.Deserialize(s);
				lib.Events = events.Length == 0 ? null : events;
				lib.LoadTasks();
				if(onRecords != null)
					onRecords(lib);
				PageCollection pages = (PageCollection)f.Deserialize(s);
				lib.Performers = pages.PageObjs();
				lib.Enablers = pages.appChildren;
			}
			// A page is known by the name its Name property keeps, as LibItemData names a new one.
			for(int i = 0; lib.Performers != null && i < lib.Performers.Length; i++)
			{
				EPForm page = (EPForm)lib.Performers[i];
				page.PageTemplateName = clsProperty.ToString(((IProperties)page).getProperty(EPForm.ID_Name, null));
				page.InstanceName = page.PageTemplateName;
			}
			if(lib.Enablers != null)
			{
				for(int i = 0; i < lib.Enablers.Length; i++)
					lib.Enablers[i].OnDeserialize();
			}
			lib.OnDeserialize();
			return lib;
		}
	}

	public delegate void fnLoadedRecords(LibItemData lib);
}
