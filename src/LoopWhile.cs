/*
 * Repeats a set of actions while a Boolean condition holds, raising BeforeExecute and AfterExecute
 * around each pass. The static constructor loads the default image and fills shared name,
 * description, method and localized UI message tables; each instance then builds its own three
 * property descriptors (Name, Condition, Actions) and two events through Init. DO runs an action
 * by method ID to set a property, attach actions to an event, or Start, which reads Condition
 * afresh before every pass and stops when it is false or OnClosing has run. Serialization goes
 * through clsPerformerSerializer after Init has built the descriptors.
 */
using System;
using System.Resources;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace CyvoLix
{
    [Serializable()]
    public class LoopWhile : IPerformer, Iepid, IProperties, ISerializable, IUIResource
	{
        /// <summary>
        /// Serves as the Condition descriptor's selection dialog (see initPropertyTypes). Loads the
        /// dialog with the current condition, the current Actions value and the instance name; on
        /// OK it writes both the new condition and the new actions back and hands the condition out
        /// through retValue, while any other result changes nothing and returns false.
        /// </summary>
        public bool chooseCondition(Form frmOwner, ref object retValue)
        {
            dlgLoopWhile dlg = new dlgLoopWhile();
            BoolValue condition = PropCondition.ToBoolValue(propDescs[ID_Condition].objProperty.getCoreValue());
            clsPerformerActions act = clsPropActions.ToPerformerActions(propDescs[ID_Actions].objProperty.getCoreValue());
            dlg.LoadData(condition, act, InstanceName);
            if (clsAppGlobals.ShowModule(dlg, frmOwner) == DialogResult.OK)
            {
                propDescs[ID_Condition].objProperty.setProperty(dlg.boolRet);
                propDescs[ID_Actions].objProperty.setProperty(dlg.ActRet);
                retValue = dlg.boolRet;
                return true;
            }
            return false;
        }

		#region constant defintion
		//identification numbers
		private const int IDE_BeforeExec = 100;
		/// <summary>
		/// Event IDs; EventIDtoIndex subtracts IDE_BeforeExec, so these must stay consecutive and
		/// in the same order as EPevents and EventNames.
		/// </summary>
		private const int IDE_AfterExec = 101;

        /// <summary>
        /// Method IDs double as indices into objMethods and the UI method tables, and are the cases
        /// DO switches on.
        /// </summary>
        private const int IDM_SetProp = 0;
        private const int IDM_AssignActs = 1;
        private const int IDM_Start = 2;

        private const int MethodCount = 3;
        #endregion

        #region class local Attributes
        private const short VERSION = 1;
		//const variable
		private const short ID_Name = 0;
		/// <summary>
		/// Property indices into propDescs, PROPNames, PROPDescs and the property message tables;
		/// PropertyCount is one past the last index and sizes propDescs.
		/// </summary>
		private const short ID_Condition = 1;
		private const short ID_Actions = 2;
		private const short PropertyCount = 3;
		
		/// <summary>
		/// Category number passed to every clsUIMessages table built in InitUIRes.
		/// </summary>
		private const ushort CatID = 92;

        /// <summary>
        /// Sizes the static event name tables and each instance's EPevents, and is the upper bound
        /// EventIDtoIndex checks.
        /// </summary>
        private static short eventCount = 2;
        private static string[] EventNames = new string[eventCount];
        private static string[] EventDescs = new string[eventCount];

        /// <summary>
        /// Shared by all instances; getMethod rebinds the owner to whichever instance asks.
        /// </summary>
        private static clsMethod[] objMethods = new clsMethod[MethodCount];
        #endregion
        #region Class constructor

        /// <summary>
        /// Once OnClosing sets this, Start refuses to begin and a running loop stops before its
        /// next pass; nothing here clears it again.
        /// </summary>
        private bool bClosing = false;

        public LoopWhile()
        {
            Init();
        }
		#endregion
        #region default property variable
        private static Image DefImg;

        static private string TYPENAME = "LoopWhile";
        static private string sDesc = "This performer is for repeatedly executing actions, like WHILE(...)DO(...) in computer languages.";
        #endregion

        static private string[] PROPNames = new string[] {  "Name",
                                                            "Condition",
                                                            "Actions"};
        static private string[] PROPDescs = new string[]{ "The performer name",
														 "Loop condition. When Start method is called the executing of Actions will be done repeatedly until this property evaluates to False.",
                                                         "The actions to be repeatedly executed."};

		#region ClassConstructor

		#region UI Resource
		//ui messages...
        static private clsUIMessages objUIType;
        static private clsUIMessages objUIProperty;
        static private clsUIMessages objUIPropertyDesc;
        static private clsUIMessages objUIEvent;
        static private clsUIMessages objUIEventDesc;
        static private clsUIMessages objUIMethod;
        static private clsUIMessages objUIMethodDesc;
       
		#endregion

		/// <summary>
		/// Order matters: InitUIRes reads EventNames, EventDescs and objMethods, so
		/// initMethodEventNames must run first; the static field initializers have already created
		/// the arrays.
		/// </summary>
		static LoopWhile()
        {
            //load images
            ResourceManager rm = new ResourceManager(typeof(FRMRES));
            DefImg = (Bitmap)rm.GetObject("picLoopWhile.Image");

            //intialize text infos
            initPropertyNames();
            initMethodEventNames();

            //intialize ui messages
            InitUIRes();
        }
		#endregion
        /// <summary>
        /// Per-instance events; initEvents puts BeforeExecute at 0 and AfterExecute at 1 to match
        /// EventIDtoIndex.
        /// </summary>
        private IEvent[] EPevents = new IEvent[eventCount];
        clsEPEvent eBeforeExec = new clsEPEvent(IDE_BeforeExec);
        clsEPEvent eAfterExec = new clsEPEvent(IDE_AfterExec);

        #region private method
        /// <summary>
        /// Run by both the public and the serialization constructor so descriptors and events exist
        /// before anything reads or loads them.
        /// </summary>
        private void Init() 
		{
            initPropertyTypes();
            initEvents();
		}
        
        /// <summary>
        /// Fills the shared event texts and the three method definitions, each stored at the index
        /// equal to its method ID. Set property takes a property parameter and a value;
        /// AssignActions takes an event, defaulted to BeforeExecute, and an action list; Start
        /// takes none.
        /// </summary>
        private static void initMethodEventNames()
        {
            //event
            EventNames[0] = "BeforeExecute";
            EventDescs[0] = "Occurs before executing the actions indicated by the Actions property.";
            EventNames[1] = "AfterExecute";
            EventDescs[1] = "Occurs after executing the actions indicated by the Actions property";

            //method
            objMethods[0] = new clsMethodSetProp("Set property", "Change the property of this object", IDM_SetProp, 2);
            objMethods[0].setParamDesc(0, "Property", "The property to change");
            clsPropPerformerPropDesc objParamPropType = new clsPropPerformerPropDesc();
            objParamPropType.bRestrictToOwner = true;
            objParamPropType.nAttributes = 2;
            objParamPropType.bAllowInPlaceEdit = false;
            objMethods[0].setParameterType(0, objParamPropType);
            objMethods[0].setParamDesc(1, "Value", "The value to set the property to");
            objMethods[0].setParameterType(1, new clsPropertyDesc());

            objMethods[1] = new clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);
            objMethods[1].setParamDesc(0, "Event", "The event to assign the actions to.");
            clsEventID evtid = new clsEventID();
            // A new clsPerformer with ControlID and PageID both zero is set as owner of the event
            // ID that defaults the Event parameter to BeforeExecute.
            clsPerformer tmpPf = new clsPerformer();
            tmpPf.ControlID = 0;
            tmpPf.PageID = 0;
            evtid.EventID = IDE_BeforeExec;
            evtid.EventOwner = tmpPf;
            clsPropEventDesc objParamEventType = new clsPropEventDesc(ID_Name, false, evtid);
            objParamEventType.bWritableEvent = false;
            objMethods[1].setParameterType(0, objParamEventType);
            objMethods[1].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
            objMethods[1].setParameterType(1, new clsPropActionsDesc(1, false, null));

            objMethods[2] = new clsMethod("Start", "Start the repeated execution of the actions indicated by the Actions property.", IDM_Start, 0);
        }

        /// <summary>
        /// Maps an event ID to its array index by subtracting IDE_BeforeExec: 100 gives 0, 101
        /// gives 1, 102 gives 2, which reaches eventCount and becomes -1. IDs below 100 come out
        /// negative, which every caller rejects with its own &gt;= 0 check.
        /// </summary>
        public static int EventIDtoIndex(int ID)
        {
            int nDiff = ID - IDE_BeforeExec;
            if (nDiff >= eventCount) nDiff = -1;
            return nDiff;
        }
        /// <summary>
        /// The order here defines indices 0 and 1 and must match the ID order used by
        /// EventIDtoIndex.
        /// </summary>
        private void initEvents() 
		{
            EPevents[0] = eBeforeExec;
            EPevents[1] = eAfterExec;
		}
		#endregion

		#region Public Method

		#region IPerformer
        public short Version
        {
            get { return VERSION; }
        }

        private int nParentID = 0;
        public int ParentID
        {
            get { return nParentID; }
            set { nParentID = value; }
        }

        public void OnLanguageChange()
        {
        }
        /// <summary>
        /// Writes the current InstanceName back into the Name property, so a null name is stored as
        /// an empty string.
        /// </summary>
        public void setDefault()
		{
            string s = ((Iepid)this).InstanceName;
            propDescs[ID_Name].objProperty.setProperty(s);
		}

        /// <summary>
        /// Replays the change hook for Condition and Actions (index 1 up to PropertyCount - 1),
        /// skipping Name; any exception is swallowed so loading carries on.
        /// </summary>
        public void OnDeserialize()
        {
            try 
            {
                bool bDmy = false;
                for (int i = ID_Condition; i < PropertyCount; i++)
                {
                    ((IProperties)this).OnPropertyChange(i, null, ref bDmy);
                }
            }
            catch
            {
            }
        }
        
        public void setRunData(string dataName, object data)
        {

        }
        public object getRunData(string dataName)
        {
            return null;
        }
        public void OnModeChange(bool bRun)
        {

        }
        /// <summary>
        /// Stops a running Start loop at its next check and blocks later Start calls on this
        /// instance.
        /// </summary>
        public void OnClosing()
        {
            bClosing = true;
        }

        public void OnRebindData()
        { }

        IEPUIDesigner grpOwner = null;
        public IEPUIDesigner GroupOwner
        {
            get
            {
                return grpOwner;
            }
            set
            {
                grpOwner = value;
            }
        }

        #region method
        public int getMethodCount()
        {
            return MethodCount;
        }

        /// <summary>
        /// Returns the shared clsMethod after pointing it and each of its parameter types at this
        /// instance and refreshing its localized name and description; an index outside 0 to
        /// MethodCount - 1 gives null. Because the object is shared, a reference obtained earlier
        /// through another instance is rebound too.
        /// </summary>
        public clsMethod getMethod(int index)
        {
            if (index >= 0 && index < MethodCount)
            {
                objMethods[index].owner = this;
                for (int i = 0; i < objMethods[index].ParamCount; i++)
                {
                    objMethods[index].getParameterType(i).SetOwner(this);
                }
                objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)index), clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)index));
                return objMethods[index];
            }
            return null;
        }

        /// <summary>
        /// Returns DialogResult.Abort for every method and action.
        /// </summary>
        public System.Windows.Forms.DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
        {
            return DialogResult.Abort;
        }
        public void OnSetMethodParameter(clsMethod Method)
        {

        }

        /// <summary>
        /// Runs one action by its method ID; unknown IDs do nothing. Any exception is passed to
        /// NotifyException and not rethrown, so a failing pass ends a Start loop.
        /// </summary>
        public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
        {
            try
            {
                switch (objAction.nMethodID)
                {
                    // Parameter 0 must be a clsPropPerformerProp whose value is a
                    // clsPerformerProp; its PropertyID picks the property, and AdditionalID is
                    // both the key passed to setProperty and the key for reading parameter 1's
                    // value. If either cast fails nothing is set.
                    case IDM_SetProp:
                        clsPropPerformerProp objProp = objAction.methodParams[0] as clsPropPerformerProp;
                        clsPerformerProp p = objAction.methodParams[0].getValue() as clsPerformerProp;
                        if (p != null && objProp != null)
                        {
                            ((IProperties)this).setProperty(p.PropertyID, p.AdditionalID, objAction.methodParams[1].getCoreValue(p.AdditionalID));
                        }
                        break;
                    // Looks up the event by the parameter's ID, asks OnLoadEventHandler for a task
                    // from the action list (passing the inverse of bIsTask and the ActionID) and
                    // installs it on the event; a null at any step leaves the event unchanged.
                    case IDM_AssignActs:
                        {
                            clsEventID evtid = objAction.methodParams[0].getCoreValue() as clsEventID;
                            if (evtid != null)
                            {
                                clsPerformerActions pact = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
                                if (pact != null)
                                {
                                    IEvent iEvt = ((IPerformer)this).getEventByID(evtid.EventID);
                                    if (iEvt != null && clsAppGlobals.OnLoadEventHandler != null)
                                    {
                                        clsTask tsk = clsAppGlobals.OnLoadEventHandler(!pact.bIsTask, pact.ActionID);
                                        iEvt.getBaseEvent().setTask(tsk);
                                    }
                                }
                            }
                            break;
                        }
                    // Runs on the caller's thread and does not return until Condition reads false,
                    // OnClosing has run, or an exception ends it. Needs a non-null OnExecuteTask
                    // and an Actions value that yields a task.
                    case IDM_Start:
                        {
                            if (!bClosing && clsTask.OnExecuteTask != null)
                            {
                                clsPerformerActions pact = propDescs[ID_Actions].objProperty.getCoreValue() as clsPerformerActions;
                                if (pact != null)
                                {
                                    // The task is fetched once, so changing Actions during the
                                    // loop does not change what each pass runs, while Condition is
                                    // re-read every pass.
                                    clsTask tsk = pact.GetTask();
                                    {
                                        if (tsk != null)
                                        {
                                            while (!bClosing)
                                            {
                                                // Checked before each pass, so a condition that is
                                                // false at the start gives zero passes; if actions
                                                // or event handlers turn it false, the loop ends
                                                // after that pass.
                                                BoolValue cond = PropCondition.ToBoolValue(propDescs[ID_Condition].objProperty.getCoreValue());
                                                if (!cond.Value) break;
                                                // Handlers get this performer as sender and null
                                                // event arguments.
                                                this.eBeforeExec.epHandler(this, null);
                                                clsTask.OnExecuteTask(tsk, this, null, 0, null);
                                                this.eAfterExec.epHandler(this, null);
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        }
                }

            }
            catch (Exception ex)
            {
                clsAppGlobals.NotifyException(this, ex);
            }
        }
        #endregion

        #region event
        public int getEventCount()
        {
            return eventCount;
        }

        /// <summary>
        /// Out-of-range indices give null.
        /// </summary>
        public IEvent getEventByIndex(int Index)
        {
            if (Index >= 0 && Index < EPevents.Length)
            {
                return EPevents[Index];
            }
            return null;
        }
        /// <summary>
        /// Unknown IDs map to -1 and give null.
        /// </summary>
        public IEvent getEventByID(int eventID)
        {
            int i = EventIDtoIndex(eventID);
            if (i >= 0 && i < EPevents.Length)
            {
                return EPevents[i];
            }
            return null;
        }
        /// <summary>
        /// Text comes from the localized event table; EventNames only bounds the index here and
        /// supplies the table defaults. An unknown ID gives an empty string.
        /// </summary>
        public string getEventNameByID(int eventID)
        {
            int i = EventIDtoIndex(eventID);
            if (i >= 0 && i < EventNames.Length)
            {
                return clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)i);
            }
            return "";
        }
        public string getEventDescByID(int eventID)
        {
            int i = EventIDtoIndex(eventID);
            if (i >= 0 && i < EventDescs.Length)
            {
                return clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)i);
            }
            return "";
        }
        #endregion

        #region file assemblies method
        public string DistributionFiles()
        {
            return "";
        }
        /// <summary>
        /// The getter reads localized entry 0 of objUIType; the setter assigns the static TYPENAME
        /// shared by every instance.
        /// </summary>
        public string StaticTypeName
        {
            get
            {
                return clsAppGlobals.objUIText.GetText(objUIType, 0);
            }
            set
            {
                TYPENAME = value;
            }
        }
        
        public string StaticCategory
        {
            get
            {
                return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, (ushort)ep.Performer);
            }
        }

        public string StaticParentCategory
        {
            get
            {
                return "";
            }
        }
        

        /// <summary>
        /// The getter reads localized entry 1 of objUIType; the setter assigns the static sDesc
        /// shared by every instance.
        /// </summary>
        public string StaticDescription
        {
            get
            {
                return clsAppGlobals.objUIText.GetText(objUIType, 1);
            }
            set
            {
                sDesc = value;
            }
        }
        private Image instImg = null;
        /// <summary>
        /// An image set on this instance wins; setting null falls back to the shared DefImg.
        /// </summary>
        public Image ImageIcon
        {
            get
            {
                if (instImg != null) return instImg;
                return DefImg;
            }
            set
            {
                instImg = value;
            }
        }

        #endregion
        /// <summary>
        /// Reads the Name property's value, giving an empty string when it is null. The setter
        /// marks the performer changed, which Changed ignores in run mode.
        /// </summary>
        public string InstanceName
		{
			get
			{
                object s = propDescs[ID_Name].objProperty.getCoreValue();
                if (s == null) return "";
                return s.ToString();
			}
			set
			{
                propDescs[ID_Name].objProperty.setProperty(value);
				((IProperties)this).Changed = true;
			}
        }

        private int nID = 0;
        public int ID
        {
            get
            {
                return nID;
            }
            set
            {
                nID = value;
            }
        }
		#endregion
        /// <summary>
        /// Writes the same strings as the array initializers, placed by property index.
        /// </summary>
        static private void initPropertyNames()
        {
            PROPNames[ID_Name] = "Name";
            PROPDescs[ID_Name] = "The performer name";
            PROPNames[ID_Condition] = "Condition";
            PROPDescs[ID_Condition] = "Loop condition. When Start method is called the executing of Actions will be done repeatedly until this property evaluates to False.";
            PROPNames[ID_Actions] = "Actions";
            PROPDescs[ID_Actions] = "The actions to be repeatedly executed.";
        }

        #region private method
        private clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];
        /// <summary>
        /// Name is read-only at run time; Condition gets a PropConditionDesc whose selection dialog
        /// is chooseCondition, tying its editor to dlgLoopWhile; Actions holds the action list
        /// Start runs.
        /// </summary>
        private void initPropertyTypes()
		{
            propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false, "");
            propDescs[ID_Name].bRuntimeReadOnly = true;
            propDescs[ID_Name].nAttributes = 1;
            propDescs[ID_Condition] = new PropConditionDesc(ID_Condition, false, null);
            (((PropConditionDesc)propDescs[ID_Condition])).OnShowSelectionDialog = chooseCondition;

            propDescs[ID_Actions] = new clsPropActionsDesc(ID_Actions, false, null);

            clsProperty.AssignOwner(this);
		}
		#endregion

		#region property	
        public int Count
        {
            get
            {
                return PropertyCount;
            }
        }
		/// <summary>
		/// Returns the localized name for indices 0 to 2 and an empty string for any other index;
		/// GetPropertyDesc does the same for descriptions.
		/// </summary>
		public string GetPropertyName(int index)
		{
            if (index >= 0 && index < PROPNames.Length)
			{
				return  clsAppGlobals.objUIText.GetText(objUIProperty,(ushort)index);
			}
			return "";
		}
		
		public string GetPropertyDesc(int index)
		{
            if (index >= 0 && index < PROPDescs.Length)
			{
                return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
			}
			return "";
		}

        /// <summary>
        /// Out-of-range indices give null; getProperty relies on this.
        /// </summary>
        public clsPropertyDesc this[int index]
        {
            get
            {
                clsPropertyDesc ret = null;
                if (index >= 0 && index < propDescs.Length)
                {
                    ret = propDescs[index];
                }
                return ret;
            }
        }

        public clsPropertyDesc GetDescObject(int index)
        {
            if (propDescs != null && index >= 0 && index < propDescs.Length)
            {
                return propDescs[index];
            }
            return null;
        }

        /// <summary>
        /// Called by setProperty after a successful write and by OnDeserialize; it does nothing
        /// here, so bReload is never set.
        /// </summary>
        public void OnPropertyChange(int index, object rawData, ref bool bReload)
        { 
            
        }

        private bool bDirty = false;
        /// <summary>
        /// The setter stores the flag only in design mode; in run mode the old value is kept.
        /// </summary>
        public bool Changed
        {
            get
            {
                return bDirty;
            }
            set
            {
                if (!clsAppGlobals.RunMode)
                {
                    bDirty = value;
                }
                else
                {
                    //cannot change in run mode
                }
            }
        }

        /// <summary>
        /// Multi-valued properties are written under key, others ignore key; the change hook runs
        /// only when the write reports success, and indices outside propDescs are ignored.
        /// </summary>
        public void setProperty(int index, object key, object oValue)
        {
            if (index >= 0 && index < propDescs.Length)
            {
                bool bSet;
                if (propDescs[index].objProperty.IsMultipleValued())
                {
                    bSet = propDescs[index].objProperty.setProperty(key, oValue);
                }
                else
                {
                    bSet = propDescs[index].objProperty.setProperty(oValue);
                }
                if (bSet)
                {
                    bool bDmy = false;
                    ((IProperties)this).OnPropertyChange(index, oValue, ref bDmy);
                }
            }
        }
		
		/// <summary>
		/// Mirror of setProperty: key is used only for multi-valued properties, and an unknown
		/// index gives null.
		/// </summary>
		public object getProperty(int index, object key)
		{
            clsPropertyDesc objProp = ((IProperties)this)[index];
            if (objProp != null)
            {
                if (objProp.objProperty.IsMultipleValued())
                {
                    return objProp.objProperty.getCoreValue(key);
                }
                else
                {
                    return objProp.objProperty.getCoreValue();
                }
            }
           return null;
		}
		#endregion
        #region Static initialize method
		#endregion
		#endregion

		#region Serialization

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            clsPerformerSerializer ser = new clsPerformerSerializer(this);
            ser.Save(info, context);
        }

        /// <summary>
        /// Init must come first so the serializer has descriptors and events to fill.
        /// </summary>
        protected LoopWhile(SerializationInfo info, StreamingContext context)
        {
            Init();
            clsPerformerSerializer ser = new clsPerformerSerializer(this);
            ser.Load(info, context);
        }
        #endregion


        /// <summary>
        /// Builds the seven shared message tables, each tagged with CatID and TYPENAME, with the
        /// built-in English text as defaults: the type table holds the name at 0 and the
        /// description at 1, then ID_Actions + 1 = 3 property entries, eventCount = 2 event entries
        /// and MethodCount = 3 method entries. Method defaults come from objMethods, so this must
        /// run after initMethodEventNames.
        /// </summary>
        static private void InitUIRes()
        {
            objUIType = new clsUIMessages(2, CatID, TYPENAME, 0, TYPENAME);
            objUIType.SetDefault(0, TYPENAME);
            objUIType.SetDefault(1, sDesc);

            objUIProperty = new clsUIMessages(ID_Actions + 1, CatID, TYPENAME, IDE_BeforeExec, "Properties");
            objUIPropertyDesc = new clsUIMessages(ID_Actions + 1, CatID, TYPENAME, 300, "Property descriptions");

            for (ushort i = 0; i <= ID_Actions; i++)
            {
                objUIProperty.SetDefault(i, PROPNames[i]);
                objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
            }

            objUIEvent = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 600, "Events");
            objUIEventDesc = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 800, "Event descriptions");
            for (ushort i = 0; i < eventCount; i++)
            {
                objUIEvent.SetDefault(i, EventNames[i]);
                objUIEventDesc.SetDefault(i, EventDescs[i]);
            }


            objUIMethod = new clsUIMessages(MethodCount, CatID, TYPENAME, 1000, "Method");
            objUIMethodDesc = new clsUIMessages(MethodCount, CatID, TYPENAME, 1200, "Method descriptions");
            for (ushort i = 0; i < MethodCount; i++)
            {
                objUIMethod.SetDefault(i, objMethods[i].MethodName);
                objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
            }

        }
        /// <summary>
        /// Builds a new array on each call, holding the same shared tables in a fixed order.
        /// </summary>
        public IUIText[] GetUITexts()
        {
            IUIText[] objS = new IUIText[7];
            objS[0] = objUIType;
            objS[1] = objUIProperty;
            objS[2] = objUIPropertyDesc;
            objS[3] = objUIEvent;
            objS[4] = objUIEventDesc;
            objS[5] = objUIMethod;
            objS[6] = objUIMethodDesc;

            return objS;
        }

    }

}
