using System;

namespace CyvoLix
{
	/// <summary>
	/// Runs the tasks events fire: the enable condition picks the then-list (objActions) or the
	/// else-list (objActions2); each action runs its performer's method, an entry that stands for
	/// a task runs that task, and actions marked Skip or disabled by their own condition are
	/// passed over. Tasks run only while the project plays, not while it is designed.
	/// </summary>
	public class clsTaskEngine
	{
		public static void ExecuteTask(clsTask task, object sender, EPSTDEventArgs e, int nEventID, ActionNotify debugger)
		{
			if(task == null || !clsAppGlobals.RunMode)
				return;
			// A loop runs its task with no event arguments; the performers its actions reach read
			// the arguments of the event running them (Switch, the arrays: e.EventID).
			if(e == null)
				e = new EPSTDEventArgs();
			clsAction[] acts = task.Enabled ? task.objActions : task.objActions2;
			if(acts == null)
				return;
			for(int i = 0; i < acts.Length; i++)
			{
				clsAction act = acts[i];
				if(act == null || act.Skip)
					continue;
				if(act.nMethodID == (int)Performer.enumEPFunctions.Execute_action_list)
					ExecuteTask(act.objTask, sender, e, nEventID, debugger);
				else if(act.Enabled)
					clsTask.OnExecuteAction(act, sender, e, nEventID);
			}
		}

		public static void ExecuteAction(clsAction act, object sender, EPSTDEventArgs e, int nEventID)
		{
			// An action kept in a performer's property (a Switch case) is saved by its header
			// alone (clsAction.GetObjectData): its parameters are those of the project's action
			// with the same ID.
			if(act.methodParams == null && clsAppGlobals.OnLoadEventHandler != null)
			{
				clsTask saved = clsAppGlobals.OnLoadEventHandler(true, act.nID);
				if(saved != null)
					act = saved.objActions[0];
			}
			IPerformer p = act.Performer;
			if(p == null)
			{
				clsAppGlobals.WriteTraceInfo(act, "performer not found");
				return;
			}
			try
			{
				p.DO(act, sender, e);
			}
			catch(Exception ex)
			{
				clsAppGlobals.NotifyException(p, ex);
			}
		}
	}
}
