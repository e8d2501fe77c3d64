/*
 * Implements a performer that branches action execution over a list of cases: its Execute method
 * walks the Cases property and, for each case that has an action and is marked Selected, records
 * the case's position in Index, raises BeforeExecute, runs the action and raises AfterExecute. If
 * OnlyOne is true, or the performer starts closing, the walk stops after the first case that runs.
 * The static constructor fills the shared name tables and method metadata, then builds the
 * localized UI message sets from them. Both instance constructors build the per-instance property
 * descriptors and the event array. Property reads and writes go through the descriptor array,
 * indexed by the ID_ constants, and successful writes mark the instance dirty outside run mode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Security.Cryptography;


namespace CyvoLix
{
	[Serializable]
	public class Switch : IPerformer, Iepid, IProperties, ISerializable, IUIResource
	{
		/// <summary>
		/// EventIDtoIndex subtracts IDE_BeforeExec from an event ID, so these IDs must stay
		/// consecutive from 100: 101 maps to index 1.
		/// </summary>
		private const int IDE_BeforeExec = 100;
		private const int IDE_AfterExec = 101;

		/// <summary>
		/// Method IDs are both indexes into objMethods and the values DO matches against nMethodID.
		/// MethodCount sizes that array and the method message sets.
		/// </summary>
		private const int IDM_SetProp					= 0;
		private const int IDM_AssignActs				= 1;
		private const int IDM_Execute					= 2;
		private const int MethodCount					= 3;

		/// <summary>
		/// Property IDs index propDescs, PROPNames and PROPDescs. initPropertyTypes uses the
		/// literals 0 to 3, which must stay in step with these IDs.
		/// </summary>
		private const short VERSION	= 1;
		private const short ID_Name				= 0;
		private const short ID_Cases			= 1;
		private const short ID_OnlyOne			= 2;
		private const short ID_Index			= 3;
		private const short PropertyCount		= 4;
		private const ushort CatID				= 94;

		/// <summary>
		/// eventCount sizes the static name tables and each instance's EPevents array.
		/// </summary>
		private static short eventCount			= 2;
		private static string[] EventNames		= new string[eventCount];
		private static string[] EventDescs		= new string[eventCount];
		/// <summary>
		/// One method table is shared by all instances, so getMethod rebinds its owner to the
		/// calling instance each time.
		/// </summary>
		private static clsMethod[] objMethods	= new clsMethod[MethodCount];

		private static System.Drawing.Image DefImg;
		private static string TYPENAME = "Switch";
		private static string sDesc = "This performer is for branching the execution of actions according to conditions.";
		private static string[] PROPNames = new string[PropertyCount];
		private static string[] PROPDescs = new string[PropertyCount];

		private static clsUIMessages objUIType = null;
		private static clsUIMessages objUIProperty = null;
		private static clsUIMessages objUIPropertyDesc = null;
		private static clsUIMessages objUIEvent = null;
		private static clsUIMessages objUIEventDesc = null;
		private static clsUIMessages objUIMethod = null;
		private static clsUIMessages objUIMethodDesc = null;

		/// <summary>
		/// Set by OnClosing. Execute checks it before starting and again after each case's action.
		/// </summary>
		private bool			bClosing			= false;
		private IEvent[]		EPevents			= new IEvent[eventCount];
		private clsEPEvent		eBeforeExec			= new clsEPEvent(IDE_BeforeExec);
		private clsEPEvent		eAfterExec			= new clsEPEvent(IDE_AfterExec);
		private System.Drawing.Image
				instImg								= null;
		private int				nParentID			= 0;
		private int				nID					= 0;
		private IEPUIDesigner	grpOwner			= null;

		private bool			bDirty				= false;
		/// <summary>
		/// Per-instance property descriptors, filled by initPropertyTypes in both constructors.
		/// </summary>
		private clsPropertyDesc[]		propDescs	= new clsPropertyDesc[PropertyCount];


		public Switch()
		{
			Init();
		}

		/// <summary>
		/// initPropertyNames and initMethodEventNames must run before InitUIRes, because InitUIRes
		/// reads PROPNames, EventNames and objMethods to set its default texts.
		/// </summary>
		static Switch()
		{
			System.Resources.ResourceManager resManager = new System.Resources.ResourceManager(typeof(FRMRES));
			DefImg = (System.Drawing.Bitmap)resManager.GetObject("picSwitch.Image");
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}

		private void Init()
		{
			initPropertyTypes();
			initEvents();
		}

		
		private static void initMethodEventNames()
		{
			// event names
			EventNames[0] = "BeforeExecute";
			EventDescs[0] = "Occurs before executing the actions when a case is selected.";
			EventNames[1] = "AfterExecute";
			EventDescs[1] = "Occurs after executing the actions when a case is selected.";


			// method names
			objMethods[IDM_SetProp] = new clsMethodSetProp("Set property", "Change the property of this object", IDM_SetProp, 2);
			objMethods[IDM_SetProp].setParamDesc(0, "Property", "The property to change");
			clsPropPerformerPropDesc objProp = new clsPropPerformerPropDesc();
			objProp.bRestrictToOwner = true;
			objProp.nAttributes = (int)PerformerPropAttributes.BindWriteAttr;
			objProp.bAllowInPlaceEdit = false;
			objMethods[IDM_SetProp].setParameterType(0, objProp);
			objMethods[IDM_SetProp].setParamDesc(1, "Value", "The value to set the property to");
			objMethods[IDM_SetProp].setParameterType(1, new clsPropertyDesc());

			objMethods[IDM_AssignActs] = new clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);
			objMethods[IDM_AssignActs].setParamDesc(0, "Event", "The event to assign the actions to.");
			// The default event parameter points at BeforeExecute on a performer with ControlID
			// and PageID 0. The event choice is not writable.
			clsEventID objEventID = new clsEventID();
			clsPerformer objP = new clsPerformer();
			objP.ControlID = 0;
			objP.PageID = 0;
			objEventID.EventID = IDE_BeforeExec;
			objEventID.EventOwner = objP;
			clsPropEventDesc objEventProp = new clsPropEventDesc(0, false, objEventID);
			objEventProp.bWritableEvent = false;
			objMethods[IDM_AssignActs].setParameterType(0, objEventProp);
			objMethods[IDM_AssignActs].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
			objMethods[IDM_AssignActs].setParameterType(1, new clsPropActionsDesc(1, false, null));


			// Created with the literal ID 2, which equals IDM_Execute, and with no parameters.
			objMethods[IDM_Execute] = new clsMethod("Execute", "Start checking condition on each case and executing the case actions is the condition is True. If the OnlyOne property is True then only the first case with True condition is executed. If the OnlyOne property is False then all the cases with True conditions are executed.", 2, 0);
		}
		/// <summary>
		/// Returns an event's index, or -1. Examples: 100 gives 0, 101 gives 1, and 102 gives 2,
		/// which is at least eventCount, so -1. IDs below 100 give negative values, which callers
		/// reject with their nIndex &gt;= 0 check.
		/// </summary>
		public static int EventIDtoIndex(int ID)
		{
			int nIndex = ID - IDE_BeforeExec;
			if (nIndex >= eventCount)
				nIndex = -1;
			return nIndex;
		}
		private void initEvents()
		{
			EPevents[0] = eBeforeExec;
			EPevents[1] = eAfterExec;
		}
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
		/// <summary>
		/// Reads the Name property through InstanceName and writes it back, so a null name becomes
		/// an empty string.
		/// </summary>
		public void setDefault()
		{
			string sInstName = ((Iepid)this).InstanceName;
			propDescs[ID_Name].objProperty.setProperty(sInstName);
		}
		/// <summary>
		/// Replays a change notification for properties 1 to 3, skipping Name. With the current
		/// OnPropertyChange this only marks the instance dirty. Any exception is swallowed.
		/// </summary>
		public void OnDeserialize()
		{
			try
			{
				bool bReload = false;
				for (int i=1;i<PropertyCount;i++)
					((IProperties)this).OnPropertyChange(i,null,ref bReload);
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
				grpOwner	= value;
			}
		}
		public int getMethodCount()
		{
			return MethodCount;
		}
		/// <summary>
		/// Binds the shared method and each of its parameter types to this instance and refreshes
		/// the localized name and description. The returned object is shared, so its owner is
		/// whichever instance called last.
		/// </summary>
		public clsMethod getMethod(int index)
		{
			if (index >= 0 && index < MethodCount)
			{
				objMethods[index].owner = this;
				for (int i=0;i<objMethods[index].ParamCount; i++)
					objMethods[index].getParameterType(i).SetOwner(this);
				objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)index), clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)index));
				return objMethods[index];
			}
			return null;
		}
		public DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
		{
			return DialogResult.Retry;
		}
		public void OnSetMethodParameter(clsMethod Method)
		{
		}
		/// <summary>
		/// Dispatches on the action's method ID. Exceptions are passed to NotifyException instead
		/// of propagating to the caller.
		/// </summary>
		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
			try
			{
				switch (objAction.nMethodID)
				{
					case IDM_SetProp:
						// The chosen property value supplies PropertyID and the AdditionalID key,
						// and the new value is read from parameter 1 with that key. If either cast
						// fails, nothing is set.
						clsPropPerformerProp prop = objAction.methodParams[0] as clsPropPerformerProp;
						clsPerformerProp value = objAction.methodParams[0].getValue() as clsPerformerProp;
						if (value != null && prop != null)
						{
							((IProperties)this).setProperty(value.PropertyID, value.AdditionalID, objAction.methodParams[1].getCoreValue(value.AdditionalID));
						}
						break;
					case IDM_AssignActs:
						// Looks up this performer's event by ID, loads a task through
						// OnLoadEventHandler (passing the inverse of bIsTask) and attaches it to
						// the event. An unknown event or a missing handler leaves the event
						// unchanged.
						clsEventID	objEID = objAction.methodParams[0].getCoreValue() as clsEventID;
						if (objEID != null)
						{
							clsPerformerActions act = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
							if (act != null)
							{
								IEvent ev = ((IPerformer)this).getEventByID(objEID.EventID);
								if (ev != null && clsAppGlobals.OnLoadEventHandler != null)
								{
									clsTask t = clsAppGlobals.OnLoadEventHandler(!act.bIsTask, act.ActionID);
									ev.getBaseEvent().setTask(t);
								}
							}
						}
						break;
					// Example: cases [A not selected, B selected, C selected]. With OnlyOne true,
					// Index becomes 1, B runs between the two events, and the loop breaks. With
					// OnlyOne false, C also runs and Index ends at 2.
					case IDM_Execute:
						if (!bClosing && clsTask.OnExecuteAction != null)
						{
							bool bOnlyOne	= clsProperty.ToBool(propDescs[ID_OnlyOne].objProperty.getCoreValue());
							SwitchItemList items	= PropSwitchItems.ToSwitchItemList(propDescs[ID_Cases].objProperty.getCoreValue());
							int nCount = items.Count;
							for (int i=0;i<nCount;i++)
							{
								SwitchItem item	= items.GetItem(i);
								if (item != null && item.Action != null && item.Selected)
								{
									// Index is set before BeforeExecute fires, so handlers can
									// read which case is about to run.
									propDescs[ID_Index].objProperty.setTypeAndValue(i);
									eBeforeExec.epHandler(this, null);
									clsTask.OnExecuteAction(item.Action, this, e, e.EventID);
									eAfterExec.epHandler(this, null);
									if (bOnlyOne || bClosing)
										break;
								}
							}
						}
						break;
				}
			}
			catch (Exception ex)
			{
				clsAppGlobals.NotifyException(this, ex);
			}
		}
		public int getEventCount()
		{
			return eventCount;
		}
		public IEvent getEventByIndex(int Index)
		{
			if (Index >= 0 && Index < EPevents.Length)
			{
				return EPevents[Index];
			}
			return null;
		}
		public IEvent getEventByID(int eventID)
		{
			int nIndex = EventIDtoIndex(eventID);
			if (nIndex >= 0 && nIndex < EPevents.Length)
			{
				return EPevents[nIndex];
			}
			return null;
		}
		public string getEventNameByID(int eventID)
		{
			int nIndex = EventIDtoIndex(eventID);
			if (nIndex >= 0 && nIndex < EventNames.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)nIndex);
			}
			return "";
		}
		public string getEventDescByID(int eventID)
		{
			int nIndex = EventIDtoIndex(eventID);
			if (nIndex >= 0 && nIndex < EventDescs.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)nIndex);
			}
			return "";
		}
		public string DistributionFiles()
		{
			return "";
		}

		/// <summary>
		/// The getter reads entry 0 of the type message set. The setter only stores into TYPENAME,
		/// which InitUIRes reads during static construction.
		/// </summary>
		public string StaticTypeName
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(objUIType, (ushort)ID_Name);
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
				// The category comes from entry 8 of ep.objCtrlTypes, not from this type's own
				// message sets.
				return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, (ushort)8);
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
				return clsAppGlobals.objUIText.GetText(objUIType, (ushort)1);
			}
			set
			{
				sDesc = value;
			}
		}
		/// <summary>
		/// A per-instance image overrides the shared default image loaded in the static
		/// constructor.
		/// </summary>
		public System.Drawing.Image ImageIcon
		{
			get
			{
				if (instImg != null)
					return instImg;
				return DefImg;
			}
			set
			{
				instImg = value;
			}
		}
		/// <summary>
		/// Backed by the Name property. The setter marks the instance changed, subject to the
		/// run-mode rule in Changed.
		/// </summary>
		public string InstanceName
		{
			get
			{
				object oValue = propDescs[ID_Name].objProperty.getCoreValue();
				if (oValue == null)
					return "";
				return oValue.ToString();
			}
			set
			{
				propDescs[ID_Name].objProperty.setProperty(value);
				((IProperties)this).Changed = true;
			}
		}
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
		private static void initPropertyNames()
		{
			PROPNames[ID_Name]	= "Name";
			PROPDescs[ID_Name]	= "The performer name";
			PROPNames[ID_Cases]	= "Cases";
			PROPDescs[ID_Cases]	= "The cases with actions and associated conditions.";
			PROPNames[ID_OnlyOne]	= "OnlyOne";
			PROPDescs[ID_OnlyOne]	= "When the Execute method is called, the program searches from the first case to the last case, one by one. When a case\'s condition is evaluated to True the associated actions are executed. If this property is True then the search stops after a True condition is found.";
			PROPNames[ID_Index]	= "Index";
			PROPDescs[ID_Index]	= "When the Execute method is called, the program searches from the first case to the last case, one by one. When a case\'s condition is evaluated to True the associated actions are executed; this property indicates the index number of the case selected.";
		}
		/// <summary>
		/// Name defaults to an empty string, is read-only at run time and can be deleted in design.
		/// OnlyOne defaults to true. Index starts at 0 and is read-only, and Execute writes it
		/// through setTypeAndValue. AssignOwner runs after all four descriptors exist.
		/// </summary>
		private void initPropertyTypes()
		{
			propDescs[0]	= new clsPropertyDesc(0, false, "");
			propDescs[0].bRuntimeReadOnly	= true;
			propDescs[0].nAttributes		= (int) DesignPropAttribs.Deleteable;

			propDescs[1]	= new PropSwitchItemsDesc(1, false, null);

			propDescs[2]	= new clsPropBoolDesc(2, false, true);
			
			propDescs[3]	= new clsPropertyDesc(3, false, 0);
			propDescs[3].bReadOnly = true;

			clsProperty.AssignOwner(this);
		}
		public int Count
		{
			get
			{
				return PropertyCount;
			}
		}
		public string GetPropertyName(int index)
		{
			if (index >= 0 && index < PROPNames.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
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

		public clsPropertyDesc this[int index]		// returns the property descriptor
		{
			get
			{
				clsPropertyDesc pd = null;
				if (index >= 0 && index < propDescs.Length)
				{
					pd = propDescs[index];
				}
				return pd;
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
		/// Ignores which property changed and its data, and only marks the instance dirty.
		/// </summary>
		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			Changed = true;
		}
		/// <summary>
		/// Writes are dropped in run mode, so changes made while running never set the dirty flag.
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
					bDirty = value;
			}
		}
		
		/// <summary>
		/// Multi-valued properties are set by key and others by value alone. OnPropertyChange runs
		/// only when the property reports a successful set. Out-of-range indexes are ignored.
		/// </summary>
		public void setProperty(int index, object key, object oValue)
		{
			if (index >= 0 && index < propDescs.Length)
			{
				bool bRet;
				if (propDescs[index].objProperty.IsMultipleValued())
					bRet = propDescs[index].objProperty.setProperty(key, oValue);
				else
					bRet = propDescs[index].objProperty.setProperty(oValue);

				if (bRet)
				{
					bool bReload = false;
					((IProperties)this).OnPropertyChange(index, oValue, ref bReload);
				}
			}
		}
		/// <summary>
		/// Returns null for an out-of-range index, because the indexer yields no descriptor.
		/// </summary>
		public object getProperty(int index, object key)
		{
			clsPropertyDesc pd = ((IProperties)this)[index];
			if (pd != null)
			{
				if (pd.objProperty.IsMultipleValued())
					return pd.objProperty.getCoreValue(key);
				else
					return pd.objProperty.getCoreValue();
			}
			return null;
		}

		/// <summary>
		/// The serializer works on this instance, so all saved state comes from this performer.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			clsPerformerSerializer ps = new clsPerformerSerializer(this);
			ps.Save(info, context);
		}
		/// <summary>
		/// Init must run before Load so the descriptors and events exist to receive the stored
		/// values.
		/// </summary>
		protected Switch(SerializationInfo info, StreamingContext context)
		{
			Init();

			clsPerformerSerializer ps = new clsPerformerSerializer(this);
			ps.Load(info, context);
		}
	
		/// <summary>
		/// Builds seven message sets, each given the category, the type name and its own number
		/// (100, 300, 600, 800, 1000 and 1200 for the sets after the type set). Each set's defaults
		/// come from the static tables filled earlier.
		/// </summary>
		private static void InitUIRes()
		{
			objUIType			= new clsUIMessages(2, CatID, TYPENAME, 0, TYPENAME);
			objUIType.SetDefault(ID_Name,		TYPENAME);
			objUIType.SetDefault(1,	sDesc);

			objUIProperty		= new clsUIMessages(PropertyCount, CatID, TYPENAME, IDE_BeforeExec, "Properties");
			objUIPropertyDesc	= new clsUIMessages(PropertyCount, CatID, TYPENAME, 300, "Property descriptions");
			ushort i = 0;
			for (;i<PropertyCount;i++)
			{
				objUIProperty.SetDefault(i,		PROPNames[i]);
				objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
			}

			objUIEvent			= new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 600, "Events");
			objUIEventDesc		= new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 800, "Event descriptions");
			i = 0;
			for (;i<eventCount;i++)
			{
				objUIEvent.SetDefault(i,		EventNames[i]);
				objUIEventDesc.SetDefault(i,	EventDescs[i]);
			}

			objUIMethod			= new clsUIMessages(MethodCount, CatID, TYPENAME, 1000, "Method");
			objUIMethodDesc		= new clsUIMessages(MethodCount, CatID, TYPENAME, 1200, "Method descriptions");
			i = 0;
			for (;i<MethodCount;i++)
			{
				objUIMethod.SetDefault(i,		objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i,	objMethods[i].MethodDesc);
			}
		}

		/// <summary>
		/// Returns the seven shared message sets in a fixed order that starts with the type texts
		/// and ends with the method descriptions.
		/// </summary>
		public IUIText[] GetUITexts()
		{
			IUIText[] texts	= new IUIText[7];
			texts[0]	= objUIType;
			texts[1]	= objUIProperty;
			texts[2]	= objUIPropertyDesc;
			texts[3]	= objUIEvent;
			texts[4]	= objUIEventDesc;
			texts[5]	= objUIMethod;
			texts[6]	= objUIMethodDesc;
			return texts;
		}
	}
}
