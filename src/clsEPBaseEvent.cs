using System;

namespace CyvoLix
{
    /// <summary>
    /// An event that runs an attached task and keeps a swappable delegate subscription. FireEvent
    /// hands the task to the static clsTask.OnExecuteTask hook. The epEvent invocation list is
    /// managed separately, through translateHandler, Plug and Unplug, which keep at most one
    /// handler attached by this class at a time.
    /// </summary>
    public class clsEPBaseEvent : IEventPlug, ICloneable
    {
        protected int nID;
        protected EPSTDEvent epCurHdn;
        protected EPSTDEvent eSavedH;
        protected event EPSTDEvent epEvent;
        protected clsTask objTask = null;
        public clsEPBaseEvent(int ID0)
        {
            nID = ID0;
        }
        public clsEPBaseEvent() {
        }
        /// <summary>
        /// The handler passed as ep is subscribed right away, so a clone has the same delegate
        /// attached.
        /// </summary>
        public clsEPBaseEvent(int id, EPSTDEvent ep, EPSTDEvent es, clsTask task)
        {
            nID = id;
            epCurHdn = ep;
            eSavedH = es;
            objTask = task;
            epEvent += epCurHdn;
        }
        /// <summary>
        /// The handler delegates are reused, but the task is cloned, so the copy's task can be
        /// changed without touching this one.
        /// </summary>
        object ICloneable.Clone()
        {
            clsEPBaseEvent ret;
            if (this.objTask == null)
            {
                ret = new clsEPBaseEvent(nID, epCurHdn, eSavedH, null);
            }
            else
            {
                ret = new clsEPBaseEvent(nID, epCurHdn, eSavedH, ((ICloneable)objTask).Clone() as clsTask);
            }
            return ret;
        }
        public void setTask(clsTask t)
        {
            objTask = t;
        }
        public clsTask getTask()
        {
            return objTask;
        }
        public string EventHandlerName
        {
            get
            {
                if (objTask != null)
                {
                    return objTask.sTaskName;
                }
                return "";
            }

            set
            {
                if (objTask != null)
                {
                    objTask.sTaskName = value;
                }
            }

        }
        public virtual bool hasHandler()
        {
            return (objTask != null);
        }
        /// <summary>
        /// This does nothing unless both a task and the OnExecuteTask hook are set. It does not
        /// invoke epEvent.
        /// </summary>
        public virtual void FireEvent(object sender, EPSTDEventArgs e)
        {
            if (objTask != null)
            {
                if (clsTask.OnExecuteTask != null)
                {
                    clsTask.OnExecuteTask(objTask, sender, e, nID, null);
                }
            }
        }
        public EPSTDEvent EPEvent
        {
            get
            {
                return epEvent;
            }
        }
        public int ID
        {
            get {
                return nID;
            }
        }
        public void ChangeID(int id)
        {
            nID = id;
        }
        /// <summary>
        /// The handler it replaces is saved so Unplug can put it back. For example, with A
        /// attached, Plug(B) leaves B attached and A saved, and Unplug reattaches A.
        /// </summary>
        void IEventPlug.Plug(EPSTDEvent eHnd)
        {
            eSavedH = translateHandler(eHnd);
        }
        void IEventPlug.Unplug()
        {
            // The returned handler is discarded, and eSavedH keeps its value.
            translateHandler(eSavedH);
        }
        /// <summary>
        /// Internal use only function.
        /// </summary>
        /// <param name="eHnd"></param>
        /// <returns></returns>
        public EPSTDEvent translateHandler(EPSTDEvent eHnd)
        {
            // The old handler is unsubscribed before the new one is added, so only one handler set
            // here is ever attached. The previous handler is returned, which may be null.
            EPSTDEvent temp = epCurHdn;
            if (epCurHdn != null)
            {
                epEvent -= epCurHdn;
            }
            epCurHdn = eHnd;
            if (epCurHdn != null)
            {
                epEvent += epCurHdn;
            }
            return temp;
        }
    }
}
