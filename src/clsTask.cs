/*
 * Represents a task as an ID, a name, a main action list, an "else" action list, an optional
 * BoolValue enable condition and a link to a parent task. The action-list methods take a
 * bIsElse/isElse flag that picks which list they work on, and they replace the arrays rather than
 * resize them. Clone copies the task deeply, using a static table keyed by task ID to share parent
 * clones within one cloning pass. Only the ID and name go through ISerializable, while the
 * condition is stored separately as bytes through WriteController and ReadController.
 */
using System;
using System.Text;
using System.Collections.Specialized; 
using System.Runtime.Serialization; 
using System.Runtime.Serialization.Formatters.Binary; 
using System.IO;
namespace CyvoLix
{
	[Serializable]
    public class clsTask : ICloneable, ISerializable
	{
		public int		nTaskID=0;
		public String	sTaskName="";
		public clsAction[] objActions = null;
		public clsAction[] objActions2 = null;
		protected EPSTDEventArgs er = null;
		protected BoolValue enableCondition = null;
		public clsTask ParentTask = null;

        public static fnExecuteTask OnExecuteTask = null;
        public static fnExecuteAction OnExecuteAction = null;

        /// <summary>
        /// Holds the clones made during the current outermost Clone call, keyed by task ID, and is
        /// cleared when that call ends.
        /// </summary>
        protected static ListDictionary clonedTasks = new ListDictionary();
        /// <summary>
        /// Set by the outermost Clone call so that nested calls, made while cloning ParentTask,
        /// know not to clear clonedTasks.
        /// </summary>
        protected static bool bCloneStarted = false;

        public clsTask()
        {
           
        }
		/// <summary>
		/// Returns null when no task with that ID has been cloned in the current pass, because the
		/// ListDictionary indexer gives null for a missing key.
		/// </summary>
		public static clsTask GetCloned(int nTaskID)
        {
            clsTask tsk = clonedTasks[nTaskID] as clsTask;

            return tsk;
        }
		/// <summary>
		/// Copies the name, the two arrays and the condition by reference, so the two tasks then
		/// share the same arrays. The ID, event args and ParentTask are left unchanged, and a null
		/// argument does nothing.
		/// </summary>
		public void SimpleCopy(clsTask obj)
        {
            if (obj != null) {
                sTaskName = obj.sTaskName;
                objActions = obj.objActions;
                objActions2 = obj.objActions2;
                enableCondition = obj.GetController();
            }
        }
        public bool IsAction
        {
            get { 
                // True only when the task simply wraps one action: it has no condition, no else
                // list, exactly one non-null main action, and that action's method is not
                // Execute_action_list. ControllerDisplayString, ActionID and IsEnabled then defer
                // to that action.
                if (enableCondition == null && objActions2 == null && objActions != null && objActions.Length == 1 && objActions[0] != null && objActions[0].nMethodID != (int)Performer.enumEPFunctions.Execute_action_list)
                    return true;
                return false;
            }
        }
        public string ControllerDisplayString
        {
            get
            {
                if (IsAction)
                    return objActions[0].ControllerDisplayString;

                if (enableCondition == null)
                    return "";

                return enableCondition.DisplayString();
            }
	 
        }
        public int ActionID
        {
            get
            {
                if (IsAction)
                    return objActions[0].nID;
                return 0;
            }
        }

        /// <summary>
        /// Indexes are not checked, so a null array or an out-of-range n throws instead of being
        /// ignored as it is in the indexer.
        /// </summary>
        public void ReplaceAction(int n, clsAction act, bool bIsElse)
        {
            if (bIsElse)
                objActions2[n] = act;
            else
                objActions[n] = act;
        }

        public void DeleteAction(int n, bool bIsElse)
        {
            clsAction[] cur;
            if (bIsElse)
                cur = objActions2;
            else
                cur = objActions;
            if (cur != null) {
                if (n >= 0 && n < cur.Length) {
                    // Removing the only element sets the list to null, so Count1 or Count2 then
                    // reports 0.
                    if (cur.Length == 1)
                        cur = null;
                    else {
                        // Builds a shorter copy without index n; for example, with three actions
                        // and n = 1 the result holds the old elements 0 and 2.
                        clsAction[] res = new clsAction[cur.Length - 1];
                        for (int i = 0; i < cur.Length; i++) {
                            if (i < n)
                                res[i] = cur[i];
                            else if (i > n)
                                res[i - 1] = cur[i];
                        }
                        cur = res;
                    }
                }
                // The chosen field is reassigned even when n was out of range, and in that case it
                // keeps the same array.
                if (bIsElse)
                    objActions2 = cur;
                else
                    objActions = cur;
            }              
        }
        /// <summary>
        /// Swaps in place with no bounds or null check, so both indexes must be valid for the
        /// chosen list.
        /// </summary>
        public void SwitchActions(int n1, int n2, bool bIsElse)
        {
            if (bIsElse) {
                clsAction act = objActions2[n1];
                objActions2[n1] = objActions2[n2];
                objActions2[n2] = act;
            }
            else {
                clsAction act = objActions[n1];
                objActions[n1] = objActions[n2];
                objActions[n2] = act;
            }
        }

        public void AppendAction(clsAction act, bool bIsElse)
        {
            clsAction[] cur; ;
            if (bIsElse)
                cur = objActions2;
            else
                cur = objActions;
            int n = 0;
            // A null list starts as a one-element array, so n stays 0; otherwise, with three
            // existing actions, a four-element copy is made and the new action goes into slot 3.
            if (cur == null)
                cur = new clsAction[1];
            else {
                n = cur.Length;
                clsAction[] res = new clsAction[n + 1];
                for (int i = 0; i < n; i++)
                    res[i] = cur[i];
                cur = res;
            }
            cur[n] = act;
            if (bIsElse)
                objActions2 = cur;
            else
                objActions = cur;
        }

        public clsTask(EPSTDEventArgs e)
        {
            er = e;
        }
        public clsTask FindParentTask(int nTaskID)
        {
            clsTask act = null;
            // The search starts at the parent, not at this task, and returns the nearest ancestor
            // with a matching ID, or null.
            for (clsTask task = ParentTask;  task != null; task = task.ParentTask)
                if (task.nTaskID == nTaskID) {
                    act = task;
                    break;
                }
            
            return act;
        }
 
        /// <summary>
        /// With no condition, Enable, Enabled and IsEnabled all give true; with a condition, Enable
        /// reads its Enable flag while Enabled reads its Value.
        /// </summary>
        public bool Enable
        {
            get
            {
                if (enableCondition == null)
                  return true;
                return enableCondition.Enable;
            }
            
        }
        public bool Enabled
        {
            get
            {
                if (enableCondition == null)
                    return true;
                return enableCondition.Value;
            }
        }
        public bool IsEnabled
        {
            get
            {
                if (IsAction)
                    return objActions[0].Enabled;
                return Enabled;
            }
        }
     
        public bool ControledByProperty
        {
            get
            {
                if (enableCondition == null)
                    return false;
                return true;
            }
        }
        public void RemoveController()
        {
            enableCondition = null;
        }
        public void SetEnable(bool v)
        {
            // Always replaces any existing condition with a new fixed one, unlike the property
            // overload below, which reuses an existing BoolValue.
            enableCondition = new BoolValue();
            enableCondition.SetValue(v);
        }
        public void SetEnable(clsPerformerProp v)
        {
            if (enableCondition == null)
                enableCondition = new BoolValue();
            enableCondition.SetValue(v);
        }
        public void SetEnabler(BoolValue e)
        {
            enableCondition = e;
        }

        public BoolValue GetController()
        {
            return enableCondition;
        }
        public clsPerformerProp[] Controllers
        {
            get
            {
                if (enableCondition != null)
                    return enableCondition.Controllers;

                return null;
            }
        }
        public void ReadController(byte[] bs)
        {
            // Arrays of two bytes or fewer are ignored and leave the current condition unchanged.
            // A deserialization error is reported through clsAppGlobals and also leaves it
            // unchanged.
            if (bs != null && bs.Length > 2) {
                Stream stream=  new MemoryStream(bs); 
                IFormatter formatter = new BinaryFormatter();
               try
                {
                   enableCondition = (BoolValue)formatter.Deserialize(stream);
               }
               catch(Exception e)
               {
                clsAppGlobals.NotifyException(this, e);
               }
               finally
               {
                   stream.Close();
               }
            }
        } 

        /// <summary>
        /// Returns null when there is no condition, which ReadController in turn skips.
        /// MemoryStream.ToArray still works after Close, so the bytes can be read after the stream
        /// is closed.
        /// </summary>
        public byte[] WriteController()
        {
            byte[] bStatus = null;
            if (enableCondition != null) {
                IFormatter formatter = new BinaryFormatter();
                Stream stream = new MemoryStream();
                formatter.Serialize(stream, enableCondition);
                stream.Close();
                bStatus = ((MemoryStream)stream).ToArray();
            }
            return bStatus;
        } 

        #region ICloneable Members
        public object Clone()
		{
			// The lock is re-entrant for the same thread, so the nested Clone of ParentTask can
			// enter it while the outer call holds it.
			lock (clonedTasks)
			{
               bool bStarted = bCloneStarted;
		       if(!bCloneStarted)
					bCloneStarted = true;
               try
               {
               clsTask task;
               if (er == null)
                   task = new clsTask(er);
               else
                   task = new clsTask(((ICloneable)er).Clone() as EPSTDEventArgs);
                task.nTaskID = nTaskID;
				// The clone is registered before its actions and parent are copied, so a parent
				// lookup later in the same pass can find it. Adding an ID that is already in the
				// table throws.
				clonedTasks.Add(nTaskID, task);
                if (enableCondition != null)
                    task.enableCondition= (BoolValue)((ICloneable)enableCondition).Clone();
                if (sTaskName == null)
					task.sTaskName = null;
				else
					task.sTaskName = sTaskName.Substring(0, sTaskName.Length);
				if (objActions != null)
				{
					task.objActions = new clsAction[objActions.Length];
					for (int i = 0; i < objActions.Length; i++)
						task.objActions[i] = ((ICloneable)(objActions[i])).Clone() as clsAction;
				}
				if (objActions2 != null)
				{
					task.objActions2 = new clsAction[objActions2.Length];
					for (int i = 0; i < objActions2.Length; i++)
						task.objActions2[i] = ((ICloneable)(objActions2[i])).Clone() as clsAction;
				}
				if (ParentTask != null)
				{
					// A parent already cloned in this pass is reused, so siblings that share a
					// parent also share one cloned parent. Otherwise the parent is cloned through
					// a nested call, which registers it.
					clsTask tsk = GetCloned(ParentTask.nTaskID);
                    if (tsk != null)
                        task.ParentTask = tsk;
                    else
                       task.ParentTask = ((ICloneable)ParentTask).Clone() as clsTask;
				}
                return task;
               }
               finally
               {
				// Only the call that started the pass clears the table and resets the flag, even
				// when an exception is thrown, so the next outermost Clone starts with an empty
				// table.
				if(!bStarted)
				{
                    clonedTasks.Clear();
					bCloneStarted = false;
				}
               }
			} 
		}

		#endregion
		/// <summary>
		/// Marks the action as skipped instead of removing it; an index out of range for the chosen
		/// list is ignored.
		/// </summary>
		public void DisableAction(int i, bool isElse)
		{
           if (isElse)
			{
				if (i >= 0 && i < Count2)
					objActions2[i].Skip = true;
			}
			else
			{
				if (i >= 0 && i < Count1)
					objActions[i].Skip = true;
			}
 		
		}
		public int Count1
		{
			get
			{
				if (objActions != null)
                    return objActions.Length;
                return 0;
			}
		}
		public int Count2
		{
			get
			{
				if (objActions2 != null)
                    return objActions2.Length;
                return 0;
			}
		}
		public int Count(bool isElse)
		{
           if (isElse)
               return Count2;
           return Count1;
		}
		public bool IsEmpty
		{
			get
            {
                int n = Count1 + Count2;
				return n == 0;
			}
		}
		/// <summary>
		/// Reading out of range, or from a null list, gives null. Writing in those cases does
		/// nothing and never creates the list.
		/// </summary>
		public clsAction this[int index, bool isElse]
		{
			get
			{
                if (isElse) {
                    if (objActions2 != null && index >= 0 && index < objActions2.Length)
                        return (clsAction)objActions2[index];
                }
                else
                {
                    if (objActions != null && index >= 0 && index < objActions.Length)
                        return (clsAction)objActions[index];
                }
                return null;
			}
            set
            {
                if (isElse) {
                    if (objActions2 != null && index >= 0 && index < objActions2.Length)
                        objActions2[index] = value as clsAction;
                }
                else
                {
                    if (objActions != null && index >= 0 && index < objActions.Length)
                        objActions[index] = value as clsAction;
                }

            }

		}
		public EPSTDEventArgs getEventArgs()
        {
            return er;
        }
		public void setEventArgs(EPSTDEventArgs er0)
        {
            er = er0;
        }	
		public override string ToString()
		{
			return sTaskName;
		}

         #region ISerializable Members
        /// <summary>
        /// Only the ID and name are written; the actions, condition, parent and event args are not.
        /// The protected constructor below restores only those two fields.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context) 
        {
            info.AddValue("id", nTaskID);
            info.AddValue("name", sTaskName);
        }
        protected clsTask(SerializationInfo info, StreamingContext context)
        {
            nTaskID = info.GetInt32("id");
            sTaskName = info.GetString("name");
        }
        #endregion
		
     }
}
