namespace CyvoLix
{
	#region Usings

	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Resources;
	using System.Drawing.Drawing2D;
	using Microsoft.Win32;
	

 
    using System.Runtime.Serialization;
   
	#endregion

	/// 
	/// This performer is for repeatedly executing actions, like FOR(i=1 to 100)DO(...) in computer languages.
	/// 
    [Serializable] public class LoopFor : IPerformer, Iepid, IProperties, ISerializable, IUIResource
    {
        #region Performer internal data

        /// 
        /// event ID to Index translation-these IDs are to be used when using AssignActions method-which assigns actions to events
        /// you must change these IDs always to reflect the orders of Events
        /// if you need more than 50 events in your component, just increment these ID numbers
        /// 
        private const int IDE_BeforeExec = 100;
        private const int IDE_AfterExec = 101;
	
        //increment these values when adding Events-since event IDs are 100, 101,...
        private static short eventCount = 2;
		
        //event handlers for this performer
        private IEvent[] EPevents = new IEvent[(int)eventCount];

        /// 
        /// method IDs
        /// you must change these IDs always to reflect the orders of Methods i.e. 0-based
        /// 
        private const int IDM_SetProp = 0;
        private const int IDM_AssignActs = 1;
        private const int IDM_Start = 2;
        private const int MethodCount = 3;

        //category ID of this performer's UI texts
        private const ushort CatID = 93;

        //event names-assign the names in the order defined above
        private static string[] EventNames = new string[(int)eventCount];

        //event descriptions-assign the names in the order defined above
        private static string[] EventDescs = new string[(int)eventCount];
	
        //method objects
        private static clsMethod[] objMethods = new clsMethod[MethodCount];

        //version fields-Please change Version property to reflect appropriate versions
        private const short VERSION = 1;

        //property values-do exactly as one to one correspondly with the propperty descriptors below
		private int nLoopIndex = 0;
        private bool bClosing = false;

        /// 
        /// base event handlers - the behaviors of the performers are executed using these events.
        /// 
        private clsEPEvent eBeforeExec = new clsEPEvent(IDE_BeforeExec);
        private clsEPEvent eAfterExec = new clsEPEvent(IDE_AfterExec);

        //this performer's default image - loaded from the FRMRES resources in the static constructor.
        private static System.Drawing.Image DefImg;

        //instance image to display
        private System.Drawing.Image instImg = null;

        //static type name - each components' types must be unique - no spaces, etc
        private static string TYPENAME = "LoopFor";

        //static type description
        private static string sDesc = "This performer is for repeatedly executing actions, like FOR(i=1 to 100)DO(...) in computer languages.";

        /// 
        /// scalar property indexes - the index values were used in 'propDesc' member.
        /// you must change the ID always to reflect the orders of Properties i.e. 0-based
        ///
        private const short ID_Name = 0;
        private const short ID_Index = 1;
        private const short ID_StartIndex = 2;
        private const short ID_EndIndex = 3;
        private const short ID_Step = 4;
        private const short ID_Actions = 5;
        private const short ID_Break = 6;

        //the number of properties that this performer is having - 1 higher than the highest index
        private const short PropertyCount = 7;
				  
        //names of properties - you must assign the names in the property orders defined above-the properties can even have
        //arbitrary names, but for the purpose of the standards, one has better follow the naming convention as well as orderness.
        private static string[] PROPNames = new string[(int)PropertyCount];

        //descriptions of properties -assign these in the order defined above by ID_?
        private static string[] PROPDescs = new string[(int)PropertyCount];

        private int nParentID = 0;
        private int nID = 0;
        private IEPUIDesigner grpOwner = null;
        private bool bDirty = false;
	
        private clsPropertyDesc[]propDescs = new clsPropertyDesc[PropertyCount];


        public LoopFor()
        {
            Init();
        }
        #endregion

        #region class initialization & finilization
        /// <summary>
        /// The order matters. InitUIRes reads PROPNames, EventNames and objMethods, so the two name
        /// initializers must run before it.
        /// </summary>
        static LoopFor()
        {
            System.Resources.ResourceManager res = new ResourceManager(typeof(FRMRES));
            // This loads the shared default icon once per type. ImageIcon returns it whenever no
            // instance image has been set.
            DefImg = (System.Drawing.Bitmap)(res.GetObject("picLoopFor.Image"));

            initPropertyNames();
            initMethodEventNames();
            InitUIRes();
        }

        private void Init()
        {
            initPropertyTypes();
            initEvents();
        }
        #endregion

        #region event IDs and names and events

        private static void initMethodEventNames()
        {
            EventNames[0] = "BeforeExecute";
            EventDescs[0] = "Occurs before executing the actions indicated by the Actions property.";

            EventNames[1] = "AfterExecute";
            EventDescs[1] = "Occurs after executing the actions indicated by the Actions property";
		
            //initialize default methods
            objMethods[IDM_SetProp] = new clsMethodSetProp("Set property", 
                "Change the property of this object", IDM_SetProp, 2);
            objMethods[IDM_SetProp].setParamDesc(0, "Property", "The property to change");
            clsPropPerformerPropDesc pp = new clsPropPerformerPropDesc();
            pp.bRestrictToOwner = true;
            // The property-picker parameter is limited to this performer's own properties.
            pp.nAttributes = 2;
            pp.bAllowInPlaceEdit = false;
            objMethods[IDM_SetProp].setParameterType(0, pp);

            objMethods[IDM_SetProp].setParamDesc(1, "Value", "The value to set the property to");
            objMethods[IDM_SetProp].setParameterType(1, new clsPropertyDesc());

            objMethods[IDM_AssignActs] = new clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);
            objMethods[IDM_AssignActs].setParamDesc(0, "Event", "The event to assign the actions to.");
            clsEventID ev = new clsEventID();
            clsPerformer objSelf = new clsPerformer();
            // ControlID and PageID of 0 describe the performer itself as the event owner. The
            // default event offered is BeforeExecute.
            objSelf.ControlID = 0;
            objSelf.PageID = 0;
            ev.EventID = IDE_BeforeExec;
            ev.EventOwner = objSelf;
            clsPropEventDesc ped = new clsPropEventDesc((int)0, false, ev);
            ped.bWritableEvent = false;
            objMethods[IDM_AssignActs].setParameterType(0, ped);

            objMethods[IDM_AssignActs].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
            objMethods[IDM_AssignActs].setParameterType(1, new clsPropActionsDesc((int)1, false, null));

            objMethods[IDM_Start] = new clsMethod("Start", 
                "Start the repeated execution of the actions indicated by the Actions property.", IDM_Start, 0);
        }
		

        ///For standardization use name-array indexes
        ///If you need to handle the event IDs, use this function to convert the index to the event ID.
        ///Don't touch this method. If you want to change the different event-implementation, just use different
        ///indexes, not IDs.
        public static int EventIDtoIndex(int ID)
        {
            // Event IDs start at IDE_BeforeExec, so ID 100 maps to index 0 and ID 101 to index 1.
            // IDs of 102 or more give -1. IDs below 100 give a negative index, so every caller
            // must also test for index >= 0.
            int index = ID - IDE_BeforeExec;
            if (index >= eventCount)
                index = -1;
            return index;
        }

        //initialize and store events in the event array
        private void initEvents()
        {
            EPevents[0] = eBeforeExec;
            EPevents[1] = eAfterExec;
        }
        #endregion

        #region Performer custom event implementation
        public short Version
        {
            get
            {
                return VERSION;
            }
        }

        public int ParentID
        {
            get
            {
                return nParentID;
            }
            set
            {
                nParentID = value;
            }
        }

        public void OnLanguageChange()
        {
        }
               
        #endregion

        #region Design-time UI support
		
        public void setDefault()
        {
            string objName = ((Iepid)this).InstanceName;
            propDescs[ID_Name].objProperty.setProperty(objName);
        }

        public void OnDeserialize()
        {
            //initializes default property values
            try
            {
                bool bReload = false;
                // ID_Name is skipped and the loop starts at ID_Index. In this class
                // OnPropertyChange is empty, so this loop currently has no effect, and the catch
                // swallows anything a future override throws.
                for(int ID = ID_Index; ID< PropertyCount; ID++)
                    ((IProperties)this).OnPropertyChange(ID, null, ref bReload);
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

        public void OnClosing()
        {
            bClosing = true;
        }

        public void OnRebindData()
        {
        }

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

        public int getMethodCount()
        {
            return MethodCount;
        }

        public clsMethod getMethod(int index)
        {
            if(index >= 0 && index< MethodCount)
            {
                // The method object is shared, so owner and parameter owners are overwritten on
                // every call. A caller should use the returned object before another instance
                // calls getMethod.
                objMethods[index].owner = this;
                for(int i =0; i < objMethods[index].ParamCount; i++)
                    objMethods[index].getParameterType(i).SetOwner(this);
                // Names and descriptions are refreshed from the localized text tables on every
                // call, so a language change takes effect the next time the method is fetched.
                objMethods[index].SetDescription(
                    clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)index), 
                    clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)index));
                return objMethods[index];
            }
            // An index outside 0 to MethodCount-1 returns null instead of throwing.
            return null;
        }

        public DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
        {
            return DialogResult.Ignore;
        }

        public void OnSetMethodParameter(clsMethod Method)
        {
        }

        #endregion

        #region method implementation
        public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
        {
            try
            {
                switch(objAction.nMethodID)
                {
                    case IDM_SetProp:
                    {
                        // The property to set is taken from the first parameter. The value is read
                        // from the second parameter using the same AdditionalID key, so
                        // multi-valued properties receive the matching entry.
                        clsPropPerformerProp pppp = objAction.methodParams[0] as clsPropPerformerProp;
                        clsPerformerProp ppp = objAction.methodParams[0].getValue() as clsPerformerProp;
                        if(ppp != null && pppp != null)
                            ((IProperties)this).setProperty(ppp.PropertyID, ppp.AdditionalID, 
                                objAction.methodParams[1].getCoreValue(ppp.AdditionalID));
                    }
                        break;
                    case IDM_AssignActs:
                        clsEventID eid = objAction.methodParams[0].getCoreValue() as clsEventID;
                        if(eid != null)
                        {
                            clsPerformerActions pact = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
                            if(pact != null)
                            {
                                // An event ID that belongs to no event of this performer gives
                                // null, and the assignment is then skipped without error.
                                IEvent e2 = ((IPerformer)this).getEventByID(eid.EventID);
                                if(e2 != null && clsAppGlobals.OnLoadEventHandler != null)
                                {
                                    // The first argument is the inverse of bIsTask, as the loader
                                    // expects.
                                    clsTask tk = clsAppGlobals.OnLoadEventHandler(!pact.bIsTask, pact.ActionID);
                                    //assign this task to the event
                                    e2.getBaseEvent().setTask(tk);
                                }
                            }						
                        }
                        break;
                    case IDM_Start:
                        {
                            // Once OnClosing has run, Start does nothing, because bClosing is
                            // never reset here.
                            if(!bClosing)
                            {
                                // Every link in this chain is optional. A missing executor,
                                // Actions value or task makes Start return without running
                                // anything and without raising an error.
                                if(clsTask.OnExecuteTask != null)
                                {
                                    clsPerformerActions actObj = propDescs[ID_Actions].objProperty.getCoreValue
                                        () as clsPerformerActions;
                                    if(actObj != null)
                                    {
                                        clsTask tk = actObj.GetTask();
                                        if(tk != null)
                                        {
                                            // The counter restarts from StartIndex on every Start
                                            // call, so a value left in LoopIndex by an earlier run
                                            // never carries over.
                                            nLoopIndex = clsProperty.ToInt(propDescs[ID_StartIndex].objProperty.
                                                getCoreValue());
                                            propDescs[ID_Break].objProperty.setProperty(false);
                                            // bClosing and Break are checked before each pass so
                                            // that closing the form or an action setting Break
                                            // stops the loop between passes. They do not
                                            // interrupt a task already running.
                                            while(!bClosing && !clsProperty.ToBool(propDescs[ID_Break].objProperty.getCoreValue()))
                                            {
                                                // EndIndex is read again on every pass, so actions
                                                // or event handlers that change it during the loop
                                                // move the stopping point. The test is inclusive:
                                                // with StartIndex 0, EndIndex 10 and Step 1, the
                                                // actions run 11 times with LoopIndex 0 through 10.
                                                int nEnd = clsProperty.ToInt(propDescs[ID_EndIndex].objProperty.getCoreValue());
                                                if(nLoopIndex > nEnd)
                                                    break;
                                                // This order is fixed: BeforeExecute, then the task,
                                                // then AfterExecute. Handlers see LoopIndex before
                                                // it is advanced, so both events of one pass read
                                                // the same value.
                                                eBeforeExec.epHandler(this, null);
                                                clsTask.OnExecuteTask(tk, this, null, 0, null);
                                                eAfterExec.epHandler(this, null);
                                                // Step is also read again on every pass. If
                                                // StartIndex is greater than EndIndex, the actions
                                                // never run. A step of zero or less only ends
                                                // through Break or OnClosing setting bClosing.
                                                nLoopIndex += clsProperty.ToInt(propDescs[ID_Step].objProperty.getCoreValue());
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                }
            }
            catch(System.Exception Exp)
            {
                clsAppGlobals.NotifyException(this, Exp);
            }
        }
        #endregion

        #region Events related
        public int getEventCount()
        {
            // This is the fixed count shared with the event arrays. Event IDs run from
            // IDE_BeforeExec up to IDE_BeforeExec plus eventCount minus 1.
            return eventCount;
        }

        public IEvent getEventByIndex(int Index)
        {
            IEvent eReturn;
            if(Index >= 0 && Index < EPevents.Length)
            {
                eReturn = EPevents[Index];
            }
            else
                eReturn = null;
            return eReturn;
        }

        public IEvent getEventByID(int eventID)
        {
            IEvent sReturn;
            int index = EventIDtoIndex(eventID);
            if(index >= 0 && index < EPevents.Length)
            {
                sReturn = EPevents[index];
            }
            else
                sReturn = null;
            return sReturn;
        }

        ///'nIndex' must be converted to event ID using EventIDtoIndex function.
        public string getEventNameByID(int eventID)
        {
            string sReturn;
            int index = EventIDtoIndex(eventID);
            if(index >= 0 && index < EventNames.Length)
            {
                // The event ID is mapped to its 0-based index, which is also the text slot in the
                // localized event table.
                sReturn = clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)index);
            }
            else
                sReturn = "";
            return sReturn;
        }

        ///'nIndex' must be converted to event ID using EventIDtoIndex function.
        public string getEventDescByID(int eventID)
        {
            string sReturn;
            int index = EventIDtoIndex(eventID);
            if(index >= 0 && index < EventDescs.Length)
            {
                sReturn = clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)index);
            }
            else
                sReturn = "";
            return sReturn;
        }
        #endregion

        #region static methods
        public string DistributionFiles()
        {
            return "";
        }

        public string StaticTypeName
        {
            get
            {
                // The name comes from the localized table. The setter only changes TYPENAME, which
                // the table read once in the static constructor, so setting it later does not
                // change what this getter returns.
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
                return clsAppGlobals.objUIText.GetText((IUIText)ep.objCtrlTypes, (ushort)ep.ObjectType.PerformerFlow);
            }
        }

        public string StaticParentCategory
        {
            get
            {
                return "";
            }
        }

        public string StaticDescription
        {
            get
            {
                // As with StaticTypeName, setting sDesc after the static constructor has run does
                // not change the localized text returned here.
                return clsAppGlobals.objUIText.GetText(objUIType, 1);
            }
            set
            {
                sDesc = value;
            }
        }

        public System.Drawing.Image ImageIcon
        {
            get
            {
                // An instance image, when set, overrides the shared default icon.
                if(instImg != null)
                    return instImg;
                return DefImg;
            }
            set
            {
                instImg = value;
            }
        }
        #endregion

        #region instance-specific custom properties and methods
        public string InstanceName
        {
            get
            {
                string name;
                object o = propDescs[ID_Name].objProperty.getCoreValue();
                // A null name is reported as an empty string, never as null.
                if(o == null)
                    name = "";
                else
                    name = o.ToString();
                return name;
            }
            set
            {
                propDescs[ID_Name].objProperty.setProperty(value);
                ((IProperties)this).Changed = true;					
            }
        }

        public int ID
        {
            /// Using 'set' accessor is very very important
            /// The characteristic of groups-like clsPerformerCollection for grouping and categorizing Performers-is determined by
            /// The derived object in this case. DON'T make 'set' accessor private or just make the property
            /// read-only by not having 'set' accessor at all!!!
            /// 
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

        #region property support for PropertyGrid UI support
        #region property constants and initializations
        #region initializes property names and descriptions
        private static void initPropertyNames()
        {
            PROPNames[0] = "Name";
            PROPDescs[0] = "The performer name";

            PROPNames[1] = "LoopIndex";
            PROPDescs[1] = "When Start method is called the LoopIndex will start from the value of the StartIndex property and increase " +
                "by the value of the Step property until it reaches the value of the EndIndex property, executing " +
                "Actions once in each increment";
		
            PROPNames[2] = "StartIndex";
            PROPDescs[2] = "When Start method is called the LoopIndex will start from the value of the StartIndex property and increase" +
                " by the value of the Step property until it reaches the value of the EndIndex property, executing " +
                "Actions once in each increment";
		
            PROPNames[3] = "EndIndex";
            PROPDescs[3] = "When Start method is called the LoopIndex will start from the value of the StartIndex property and increase " +
                "by the value of the Step property until it reaches the value of the EndIndex property, executing " +
                "Actions once in each increment";

            PROPNames[4] = "Step";
            PROPDescs[4] = "When Start method is called the LoopIndex will start from the value of the StartIndex property and increase " +
                "by the value of the Step property until it reaches the value of the EndIndex property, executing " +
                "Actions once in each increment";

            PROPNames[5] = "Actions";
            PROPDescs[5] = "The actions to be repeatedly executed.";

            PROPNames[6] = "Break";
            PROPDescs[6] = "While repeatedly executing the Actions, set this property to True to break the loop.";
        }
        #endregion

        #region init property types
        private void initPropertyTypes()
        {
            /// Set up property types of properties and assign initial values
            propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false, "");
            propDescs[ID_Name].bRuntimeReadOnly = true;
            propDescs[ID_Name].nAttributes = 1;

            // LoopIndex is read-only in the grid because its value comes from the running counter.
            propDescs[ID_Index] = new clsPropertyDesc(ID_Index, false, (int)0);
            propDescs[ID_Index].bReadOnly = true;

            propDescs[ID_StartIndex] = new clsPropertyDesc(ID_StartIndex, false, (int)0);

            // The defaults of StartIndex 0, EndIndex 10 and Step 1 give 11 passes.
            propDescs[ID_EndIndex] = new clsPropertyDesc(ID_EndIndex, false, (int)10);

            propDescs[ID_Step] = new clsPropertyDesc(ID_Step, false, (int)1);

            propDescs[ID_Actions] = new clsPropActionsDesc(ID_Actions, false, null);

            propDescs[ID_Break] = new clsPropBoolDesc(ID_Break, false, false);
            // Break is read-only in the designer grid.
            propDescs[ID_Break].bReadOnly = true;

            // initialize property sets owner
            clsProperty.AssignOwner(this);
        }
        #endregion

        #endregion

        #region public methods to access properties

        public int Count
        {
            get
            {
                return PropertyCount;
            }
        }

        public string GetPropertyName(int index)
        {
            string reVal;
            if(index >= 0 && index < PROPNames.Length)
            {
                reVal = clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
            }
            else
                reVal = "";
            return reVal;
        }

        public string GetPropertyDesc(int index)
        {
            string reVal;
            if(index >= 0 && index < PROPDescs.Length)
            {
                reVal = clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
            }
            else
                reVal = "";
            return reVal;
        }

        public clsPropertyDesc this[int index]
        {
            get
            {
                clsPropertyDesc objReturn = null;
                // Indexes outside the array return null. Callers such as getProperty rely on this
                // to return null for unknown indexes.
                if(index >= 0 && index < propDescs.Length)
                {
                    objReturn = propDescs[index];
                    /// handling variable properties this way is not optimal programming style.
                    /// but this approach just works.
                    ///
                    if(index == ID_Index)
                        objReturn.objProperty.setTypeAndValue(nLoopIndex);
                }
                return objReturn;
            }
        }

        public clsPropertyDesc GetDescObject(int index)
        {
            clsPropertyDesc objReturn;
            // Unlike the indexer, this returns the stored descriptor as it is, without refreshing
            // LoopIndex from the counter.
            if(propDescs != null && index >= 0 && index < propDescs.Length)
                objReturn = propDescs[index];
            else
                objReturn = null;
            return objReturn;
        }

        ///called when the performer's properties are going to be changed
        ///'index' is the index of the property and 'rawData' is the pointer to containing the raw data.
        ///'index' is not the index of the property group but the index of the mother array which was passed when an object is created.
		///'bReload' indicates that if any of sibling properties need to be reloaded from PropertyGrid's UI window or not.
        public void OnPropertyChange(int index, object rawData, ref bool bReload)
        {
        }

        public bool Changed
        {
            get
            {
                return bDirty;
            }
            set
            {
                // Changes made in run mode never mark the performer as modified, so runtime
                // property changes are not treated as unsaved edits.
                if(!clsAppGlobals.RunMode)
                    bDirty = value;
            }
        }

        public void setProperty(int index, object key, object oValue)
        {
            if(index >= 0 && index < propDescs.Length)
            {
                bool bRet;
                // Multi-valued properties are set per key. Single-valued ones ignore the key.
                if(propDescs[index].objProperty.IsMultipleValued())
                    bRet = propDescs[index].objProperty.setProperty(key, oValue);
                else
                    bRet = propDescs[index].objProperty.setProperty(oValue);
                // OnPropertyChange is called only when the stored value actually accepted the
                // change.
                if(bRet)
                {
                    bool bTemp = false;
                    ((IProperties)this).OnPropertyChange(index, oValue, ref bTemp);
                }
            }
        }

        public object getProperty(int index, object key)
        {
            object oReturn = null;
            // This read goes through the indexer, not propDescs, so reading LoopIndex returns the
            // live counter.
            clsPropertyDesc objReturn = ((IProperties)this)[index];
            if(objReturn != null)
            {
                if(objReturn.objProperty.IsMultipleValued())
                    oReturn = objReturn.objProperty.getCoreValue(key);
                else
                    oReturn = objReturn.objProperty.getCoreValue();
            }
            return oReturn;
        }
        #endregion

        #region ISerializable
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.
            SecurityAction.LinkDemand, Flags=System.Security.Permissions.
            SecurityPermissionFlag.SerializationFormatter)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            clsPerformerSerializer serializer = new clsPerformerSerializer(this);
            serializer.Save(info, context);
        }

        // The special constructor is used to deserialize values. 
        protected LoopFor(SerializationInfo info, StreamingContext context) 
        {
            // Init must run before Load so that the descriptor and event arrays exist for the
            // serializer to fill.
            Init();
            clsPerformerSerializer serializer = new clsPerformerSerializer(this);
            serializer.Load(info, context);
            // The stored version is read here, and VERSION is what this class reports.
            int version = serializer.VERSION;
        }
        #endregion
        #endregion

        #region localization
        #region UI resources
        private static clsUIMessages objUIType, objUIProperty, objUIPropertyDesc, objUIEvent, objUIEventDesc, objUIMethod, objUIMethodDesc;

        private static void InitUIRes()
        {
            //initialize static objects
            objUIType = new clsUIMessages(2, CatID, TYPENAME, 0, TYPENAME);
            // ID_Name is 0 here, the slot for the type name. Slot 1 holds the type description,
            // which is why the table size is 2.
            objUIType.SetDefault(ID_Name, TYPENAME);
            objUIType.SetDefault(1, sDesc);
			
            // The base passed here equals IDE_BeforeExec, 100, so changing that event ID also
            // moves the text IDs of the property names. The other bases (300, 600, 800, 1000,
            // 1200) leave 200 slots per table, so each count must stay at or below 200 to keep the
            // ranges apart.
            objUIProperty = new clsUIMessages(PropertyCount, CatID, TYPENAME, IDE_BeforeExec, "Properties");
            objUIPropertyDesc = new clsUIMessages(PropertyCount, CatID, TYPENAME, 300, "Property descriptions");
            for(ushort i = 0; i < PropertyCount; i++)
            {
                objUIProperty.SetDefault(i, PROPNames[(int)i]);
                objUIPropertyDesc.SetDefault(i, PROPDescs[(int)i]);
            }

            // The event tables are sized by eventCount, so adding an event needs a new entry in
            // EventNames and EventDescs before this runs.
            objUIEvent = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 600, "Events");
            objUIEventDesc = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 800, "Event descriptions");
            for(ushort i = 0; i < eventCount; i++)
            {
                objUIEvent.SetDefault(i, EventNames[(int)i]);
                objUIEventDesc.SetDefault(i, EventDescs[(int)i]);
            }

            objUIMethod = new clsUIMessages(MethodCount, CatID, TYPENAME, 1000, "Method");
            objUIMethodDesc = new clsUIMessages(MethodCount, CatID, TYPENAME, 1200, "Method descriptions");
            for(ushort i =0; i < MethodCount; i++)
            {
                objUIMethod.SetDefault(i, objMethods[(int)i].MethodName);
                objUIMethodDesc.SetDefault(i, objMethods[(int)i].MethodDesc);
            }
        }

        public IUIText[] GetUITexts()
        {
            // The array order is fixed: type, property names, property descriptions, event names,
            // event descriptions, method names, method descriptions.
            IUIText[] objs = new IUIText[7];
            objs[0] = objUIType;
            objs[1] = objUIProperty;
            objs[2] = objUIPropertyDesc;
            objs[3] = objUIEvent;
            objs[4] = objUIEventDesc;
            objs[5] = objUIMethod;
            objs[6] = objUIMethodDesc;
            return objs;
        }
        #endregion

        #endregion
    }
}
