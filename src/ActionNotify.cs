/*
 * Records one step of a running task for a debugger: which action of the task's main or else
 * branch it is, plus the sender, event ID, nesting level and the parent step. Steps link upward
 * through Parent to form a chain for nested action lists, and each new step takes its parent's
 * DebugID, so a whole chain shares one value. The properties look the action up in the task to
 * find its performer, ID and whether it is an action list. They also walk the parent chain to
 * decide whether this step is the final action of the outermost run.
 */
using System;

namespace CyvoLix
{
    /// <summary>
    /// very important class for debugger, storing information for every task or action. 
    /// </summary>
    public class ActionNotify
    {
        public int DebugID = 0;
        public int ActionIdx;
        public clsTask Task;
        public Boolean LastAction = false;
        public ActionNotify Child = null;
        public Boolean IsElse;
        public object Sender;
        public Boolean Break = false;
        public bool SubThread = false;
        public int EventID;
        public int Level;
        public ActionNotify Parent;

        /// <summary>
        /// DebugID is copied from the parent, so nested steps report the same value as their root;
        /// a root step keeps 0.
        /// </summary>
        public ActionNotify(int idx, bool isElse, clsTask task, object sender, int eventID, int level, ActionNotify parent, bool isLast)
        {
            ActionIdx = idx;
            IsElse = isElse;
            Task = task;
            Sender = sender;
            EventID = eventID;
            Level = level;
            Parent = parent;
            LastAction = isLast;
            if (parent != null)
                DebugID = parent.DebugID;
        }
        /// <summary>
        /// True only when this step and every ancestor up to the root have LastAction set; a last
        /// action inside a parent step that is not last gives false.
        /// </summary>
        public bool InLastDebugActionTree
        {
            get
            {
                if (LastAction) {
                    if (Parent == null)
                        return LastAction;
                    return Parent.InLastDebugActionTree;
                }
                return false;
            }
        }
        /// <summary>
        /// If the task's action here is an action list, the result is false even when LastAction is
        /// set. With no task, only the ancestor check applies.
        /// </summary>
        public bool LastDebugAction
        {
            get
            {
                if (LastAction) {
                    if (Task != null) {
                        if (!IsActionList)
                            return Parent == null || Parent.InLastDebugActionTree;
                    }
                    else
                        return Parent == null || Parent.InLastDebugActionTree;
                }
                return false;
            }
        }
        public IPerformer EventFirer
        {
            get {
                return Sender as IPerformer;
            }
        }

        public IPerformer ActionExecuter
        {
            get
            {
               // A negative ActionIdx falls back to the first action of the chosen branch.
               if (Task != null) {
                    if (ActionIdx >= 0) {
                        clsAction act = Task[ActionIdx, IsElse];
                        if (act != null)
                            return act.Performer;
                    }
                    else {
                        clsAction act = Task[0, IsElse];
                        if (act != null)
                            return act.Performer;
                    }
                }
                return null;
            }
        }
        public bool IsActionList
        {
            get
            {
               if (Task != null) {
                    clsAction act = Task[ActionIdx, IsElse];
                    if (act != null)
                        return act.nMethodID == (int)(Performer.enumEPFunctions.Execute_action_list);
                }
                return false;
            }
        }
        public clsAction GetAction()
        {
            if (Task != null)
                return Task[ActionIdx, IsElse];
            return null;
        }
        public bool IsLast
        {
            get
            {
               if (Task != null) {
                    int n = Task.Count(IsElse);
                    // Counts within the selected branch; with 3 actions in the else branch, only
                    // index 2 is last.
                    return ActionIdx == n - 1;
                }
                return false;
            }
        }
        public int ActionID
        {
            get
            {
                // A missing task or an index outside the branch's range yields 0 instead of an
                // indexer lookup.
                if (Task != null && ActionIdx >= 0 && ActionIdx < Task.Count(IsElse))
                    return (int)(Task[ActionIdx, IsElse].nID);
                return 0;
            }
        }
        public int TaskID
        {
            get
            {
                if (Task != null)
                    return (int)Task.nTaskID;
                return 0;
            }
        }
    }
}
