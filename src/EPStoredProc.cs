/*
 * Wraps a database stored procedure as a performer whose properties, methods and single event are
 * reached by numeric index. The static constructor builds the shared name tables, method
 * descriptors and localizable UI text, and each instance builds its own property descriptors and
 * event array. Actions arrive through DO, which switches on the method ID to set a property,
 * attach a task to the Complete event, set a parameter value in the Params field list, or execute.
 * Execution stores the procedure's return code and, on 0, links the first result table to the
 * EPTable named by Table and later tables to extra descriptors whose number follows the Count
 * property. Property changes made outside run mode set a dirty flag.
 */
using System;

namespace CyvoLix
{
	/// <summary>
	/// EPStoredProc is used to execute stored-procedure in database. 
	/// Can be use to get dataset(s) in stored-procedure.
	/// </summary>
	[Serializable]
	public class EPStoredProc:
		IPerformer
		,Iepid,IProperties,System.Runtime.Serialization.ISerializable,IUIResource
	{
		private const short VERSION = 1;
		private int nParentID = 0;

		/// <summary>
		/// Event ID of Complete; EventIDtoIndex maps it to slot 0, and the AssignActions parameter
		/// default refers to it.
		/// </summary>
		private const int IDE_Complete = 100;

		/// <summary>
		/// Method IDs are both indices into objMethods and the values DO switches on, so
		/// MethodCount must stay equal to the number of IDM constants.
		/// </summary>
		private const int IDM_SetProp=0;
		private const int IDM_AssignActs = 1;		

		private const int IDM_SetParm=2;
		private const int IDM_Exec=3;
		private const int MethodCount=4;

		private const ushort CatID = 42;

		/// <summary>
		/// Property IDs index propDescs, PROPNames, PROPDescs and the UI text slots; indices at or
		/// above PropertyCount address the extra table descriptors in propDescTables.
		/// </summary>
		private const short ID_Name					= 0;
		private const short ID_StoredProc			= 1;
		private const short ID_Enabled				= 2;
		private const short ID_Params				= 3;
		private const short ID_Return				= 4;
		private const short ID_Count				= 5;
		private const short ID_Table				= 6;
		private const short PropertyCount = 7;

		/// <summary>
		/// Used as the type key when InitUIRes builds the message tables; the UI tables are built
		/// once in the static constructor, so a later assignment here does not reach them.
		/// </summary>
		private static string TYPENAME = "StoredProc";
		private static string sDesc = "Execute database stored-procedure and optionally return data sets";
		private static System.Drawing.Image DefImg;

		private System.Drawing.Image instImg = null;

		private int nID = 0;
		private IEPUIDesigner grpOwner = null;
		/// <summary>
		/// Sizes the static name arrays and every instance's EPevents array.
		/// </summary>
		private static short eventCount = 1;
		private static string[] EventNames = new string[eventCount];
		private static string[] EventDescs = new string[eventCount];

		private IEvent[] EPevents = new IEvent[eventCount];
		/// <summary>
		/// Raised by DO after each Execute action.
		/// </summary>
		private clsEPEvent eCompelete = new clsEPEvent(IDE_Complete);
		private bool bDirty = false;		


		private clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];
		/// <summary>
		/// Shared by all instances; getMethod overwrites parameter 0 of SetParameter on each call,
		/// so that descriptor reflects whichever instance asked last.
		/// </summary>
		private static clsMethod[] objMethods = new clsMethod[MethodCount];
		private static clsUIMessages objUIType,objUIProperty, objUIPropertyDesc, objUIEvent, objUIEventDesc,
			objUIMethod, objUIMethodDesc;
		private static string[] PROPNames = new string[PropertyCount];
		private static string[] PROPDescs = new string[PropertyCount];
		/// @cond
		static EPStoredProc()
		{
			// initPropertyNames and initMethodEventNames must run before InitUIRes, because it
			// copies PROPNames, EventNames and the method names in as default texts.
			System.Resources.ResourceManager resManager=new System.Resources.ResourceManager(typeof(FRMRES));
			DefImg = (System.Drawing.Bitmap)resManager.GetObject("picSP.Image");
			initPropertyNames();
			initMethodEventNames();							
			InitUIRes();
		}
		/// <summary>
		/// Called by both the public and the deserialization constructor; propDescs must be filled
		/// before anything reads a property.
		/// </summary>
		private void Init()
		{
			initPropertyTypes();
			initEvents();
		}

		public EPStoredProc()
		{	
			Init();
		}

		public string StaticTypeName
		{
			get
			{
				// Returns localized slot 0 of objUIType rather than the TYPENAME field the setter
				// writes.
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
				return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, 5);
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
				return clsAppGlobals.objUIText.GetText(objUIType, 1);
			}
			set
			{
				sDesc = value;
			}
		}
		public string InstanceName
		{
			get
			{
				// An unset name yields an empty string instead of null.
				object oName = this.propDescs[ID_Name].objProperty.getCoreValue();
				if(oName == null)
					return "";
				else
					return oName.ToString();
			}
			set
			{
				this.propDescs[ID_Name].objProperty.setProperty(value);
				((IProperties)this).Changed = true;
			}
		}
		public System.Drawing.Image ImageIcon
		{
			get
			{
				// Falls back to the shared resource image until an instance image is assigned.
				if(instImg != null)
					return instImg;
				else
					return DefImg;
			}
			set
			{
				instImg = value;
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
		/// @endcond
		private static void initMethodEventNames()
		{
			EventNames[0] = "Complete";
			EventDescs[0] = "Execution of the stored procedure completed";

			objMethods[IDM_SetProp] = new clsMethodSetProp("Set property","Change the property of this object", IDM_SetProp,2);
			objMethods[IDM_SetProp].setParamDesc(0,"Property", "The property to change");
			clsPropPerformerPropDesc propDesc = new clsPropPerformerPropDesc();
			propDesc.bRestrictToOwner = true;
			propDesc.nAttributes = 2; //perfomer and prop
			propDesc.bAllowInPlaceEdit = false;
			objMethods[IDM_SetProp].setParameterType(0, propDesc);
			objMethods[IDM_SetProp].setParamDesc(1,"Value", "The value to set the property to");

			// The value parameter uses a plain descriptor, so the value editor depends on the
			// property chosen in parameter 0.
			objMethods[IDM_SetProp].setParameterType(1, new clsPropertyDesc());

			objMethods[IDM_AssignActs] = new clsMethod("AssignActions","Assign actions to an event.", IDM_AssignActs,2); 
			objMethods[IDM_AssignActs].setParamDesc(0,"Event", "The event to assign the actions to.");
			clsEventID evID = new clsEventID();
			clsPerformer performer = new clsPerformer();
			performer.ControlID = 0;
			performer.PageID = 0;
			evID.EventID = IDE_Complete;
			evID.EventOwner = performer;
			clsPropEventDesc pedEvent = new clsPropEventDesc(0, false, evID);
			pedEvent.bWritableEvent = false;
			objMethods[IDM_AssignActs].setParameterType(0, pedEvent);
			objMethods[IDM_AssignActs].setParamDesc(1,"Actions", "The action(s) to be assigned to the event.");
			objMethods[IDM_AssignActs].setParameterType(1, new clsPropActionsDesc(1, false, null));

			// This unowned descriptor is replaced by getMethod with one tied to the calling
			// instance and its parameter dialog.
			objMethods[IDM_SetParm] = new clsMethod("SetParameter", "Set value for the stored-procedure parameter.",
				IDM_SetParm, 2);
				
			objMethods[IDM_SetParm].setParamDesc(0, "Parameter", "The parameter to set");
			PropFieldDesc pfd = new PropFieldDesc();
			objMethods[IDM_SetParm].setParameterType(0, pfd);
			objMethods[IDM_SetParm].setParamDesc(1, "Value", "The value to be set to the parameter");
			objMethods[IDM_SetParm].setParameterType(1, new clsPropertyDesc());

			objMethods[IDM_Exec] = new clsMethod("Execute", "Execute the stored-procedure.",
				IDM_Exec, 0);
		}

		/// <summary>
		/// Only IDE_Complete maps to a slot; any other ID gives -1, which the getEvent* methods
		/// turn into null.
		/// </summary>
		public static int EventIDtoIndex(int ID)
		{
			if(IDE_Complete == ID)
				return 0;
			else
				return -1;
		}

		private void initEvents()
		{
			this.EPevents[0] = eCompelete;			
		}

		/// <summary>
		/// Out-of-range indices are ignored silently.
		/// </summary>
		public void SetEventObject(int index, IEvent ev)
		{
			if(index >= 0 && index < this.EPevents.Length)
				this.EPevents[index] = ev;
		}

		public short Version
		{
			get{ return VERSION;}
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
		/// @cond
		public void OnLanguageChange()
		{
		}
		public void setDefault()
		{			
			string name = ((Iepid)this).InstanceName;
			this.propDescs[ID_Name].objProperty.setProperty(name);
		}
		public void OnDeserialize()
		{
			try
			{
				bool b = false;
				// Replays OnPropertyChange for every fixed property except Name, so a restored
				// StoredProc refreshes Params and the dirty flag is set outside run mode;
				// exceptions are swallowed.
				for(int j = 1; j < PropertyCount; j++)
					((IProperties)this).OnPropertyChange(j, null, ref b);
			}
			catch{}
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
		public bool showSelParamDialog(System.Windows.Forms.Form frmOwner, ref object retValue)
		{
			// The dialog is shown only when Params holds at least one field; retValue gets the
			// same list object that was loaded into the dialog, and an empty list or a cancel
			// returns false.
			FieldList objFL = propDescs[ID_Params].objProperty.getCoreValue() as FieldList;
			if(objFL != null && objFL.Count > 0)
			{
				dlgQryParamValues dlg = new dlgQryParamValues();
				dlg.LoadData(objFL);
				if(clsAppGlobals.ShowModule(dlg, frmOwner) == System.Windows.Forms.DialogResult.OK)
				{				
					retValue = objFL;
					return true;
				}
			}
			return false;
		}
		private void exec()
		{
			// Nothing runs unless Enabled is true and StoredProc holds a StoredProc object.
			if(clsProperty.ToBool(this.propDescs[ID_Enabled].objProperty.getCoreValue()) == true)
			{
				StoredProc objStoredP = this.propDescs[ID_StoredProc].objProperty.getCoreValue() as StoredProc;
				if(objStoredP != null)
				{
					int retVal = objStoredP.Execute();
					// The return code is stored whatever its value; per the CompleteCode
					// description, 0 means the run finished and negative values mean connection or
					// execution failure.
					this.propDescs[ID_Return].objProperty.setProperty(retVal);
					if(retVal == 0)
					{
						int nCount = clsProperty.ToInt(this.propDescs[ID_Count].objProperty.getCoreValue());
						// Tables are linked only when Count is positive and the result set has at
						// least one table.
						if(nCount > 0 && objStoredP.ds.Tables.Count > 0)
						{
							clsPerformer objPerformer = this.propDescs[ID_Table].objProperty.getCoreValue() as clsPerformer;
							if(objPerformer != null)
							{
								EPTable objTable = objPerformer.Owner as EPTable;
								if(objTable != null)
									objTable.LinkToTable(objStoredP.ds.Tables[0]);
							}
							// Table j (j >= 1) goes to propDescTables[j-1]. With 3 tables and a
							// descriptor array of length 1, j=1 links to slot 0, then j=2 exceeds
							// the length and the loop stops. The array is created only in
							// GetDescObject, so extra tables are linked only after those
							// descriptors were requested.
							if(propDescTables != null)
							{
								for(int j = 1; j < objStoredP.ds.Tables.Count; j++)
								{
									if(j > this.propDescTables.Length)
										break;
									objPerformer = this.propDescTables[j-1].objProperty.getCoreValue() as clsPerformer;
									if(objPerformer != null)
									{
										EPTable objTable = objPerformer.Owner as EPTable;
										if(objTable != null)
											objTable.LinkToTable(objStoredP.ds.Tables[j]);
									}
								}
							}
						}
					}
				}
			}
		}
		public IUIText[] GetUITexts()
		{
			// The order matches the fields filled by InitUIRes: type, properties, property
			// descriptions, events, event descriptions, methods, method descriptions.
			IUIText[] rlt = new IUIText[7];
			rlt[0] = objUIType;
			rlt[1] = objUIProperty;
			rlt[2] = objUIPropertyDesc;
			rlt[3] = objUIEvent;
			rlt[4] = objUIEventDesc;
			rlt[5] = objUIMethod;
			rlt[6] = objUIMethodDesc;
			return rlt;
		}
		private static void InitUIRes()
		{	
			objUIType = new clsUIMessages(2, 42, TYPENAME, 0, TYPENAME);
			objUIType.SetDefault(0, TYPENAME);
			objUIType.SetDefault(1, sDesc);

			objUIProperty = new clsUIMessages(PropertyCount, 42, TYPENAME, 100, "Properties");
			objUIPropertyDesc = new clsUIMessages(PropertyCount, 42, TYPENAME, 300, "Property descriptions");
			// Slot i of each table gets the English default for property ID i, so the ID constants
			// also select the UI text.
			for(ushort i = 0; i < PropertyCount; i++)
			{
				objUIProperty.SetDefault(i, PROPNames[i]);
				objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
			}

			objUIEvent = new clsUIMessages(eventCount, CatID, TYPENAME, 600, "Events");
			objUIEventDesc = new clsUIMessages(eventCount, CatID, TYPENAME, 800, "Event descriptions");

			for(ushort i = 0; i < eventCount; i++)
			{
				objUIEvent.SetDefault(i, EventNames[i]);
				objUIEventDesc.SetDefault(i, EventDescs[i]);
			}

			objUIMethod = new clsUIMessages(MethodCount, CatID, TYPENAME, 1000, "Method");
			objUIMethodDesc = new clsUIMessages(MethodCount, CatID, TYPENAME, 1200, "Method descriptions");

			for(ushort i = 0; i < MethodCount; i++)
			{
				objUIMethod.SetDefault(i, objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
			}
		}		
		/// @endcond
		public int getMethodCount()
		{
			return MethodCount;
		}
		/// <summary>
		/// SetParameter gets a fresh field descriptor owned by this instance and bound to
		/// showSelParamDialog, so the parameter picker lists this object's Params. Name and
		/// description are reloaded from localized text on each call; an out-of-range index returns
		/// null.
		/// </summary>
		public clsMethod getMethod(int Index)
		{
			if(Index >= 0 && Index < objMethods.Length)
			{
				if(Index == IDM_SetParm)
				{
					PropFieldDesc pfd = new PropFieldDesc();
					pfd.SetOwner(this);
					pfd.ShowFieldsDialog = showSelParamDialog;
					objMethods[IDM_SetParm].setParameterType(0, pfd);
				}
				objMethods[Index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)Index),
					clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)Index));
				return objMethods[Index];
			}
			else return null;
		}
		public System.Windows.Forms.DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
		{
			// Always reports Yes; no parameter editing happens here.
			return System.Windows.Forms.DialogResult.Yes;
		}
		public void OnSetMethodParameter(clsMethod Method)
		{
			
		}
		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{			
			// Any exception from an action is passed to NotifyException rather than thrown to the
			// caller.
			try
			{
				clsPerformerProp perfProp;
				clsEventID objEvID;
				object value;
				EPField objEPf;
				FieldList objFL;
				switch(objAction.nMethodID)
				{
					case IDM_SetProp:
						// Parameter 0 must be a clsPropPerformerProp whose value is a
						// clsPerformerProp; the new value is read with AdditionalID as key and
						// goes through setProperty, so OnPropertyChange runs only if the value
						// changed.
						clsPropPerformerProp myProp = objAction.methodParams[0] as clsPropPerformerProp;
						perfProp = objAction.methodParams[0].getValue() as clsPerformerProp;
						if(perfProp != null && myProp != null)
							((IProperties)this).setProperty(perfProp.PropertyID, perfProp.AdditionalID,
								objAction.methodParams[1].getCoreValue(perfProp.AdditionalID));
						break;
					case IDM_AssignActs:
						// Only the Complete event resolves through getEventByID; the task comes
						// from the global load handler, which gets the negation of bIsTask and the
						// action ID, and nothing happens when that handler is null.
						objEvID = objAction.methodParams[0].getCoreValue() as clsEventID;
						if(objEvID != null)
						{
							clsPerformerActions perfAct = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
							if(perfAct != null)
							{
								IEvent objEvent = ((IPerformer)this).getEventByID(objEvID.EventID);
								if(objEvent != null)
								{
									if(clsAppGlobals.OnLoadEventHandler != null)
									{
										clsTask objTask = clsAppGlobals.OnLoadEventHandler(!perfAct.bIsTask, perfAct.ActionID);
										objEvent.getBaseEvent().setTask(objTask);
									}
								}
							}
						}
						break;
					case IDM_SetParm:
						// The parameter is matched by name in the Params list; an unknown name is
						// ignored, and a null value resets the field to the default for its
						// OleDbType.
						objEPf = objAction.methodParams[0].getValue() as EPField;
						if(objEPf != null)
						{
							value = objAction.methodParams[1].getCoreValue();
							objFL = propDescs[ID_Params].objProperty.getCoreValue() as FieldList;
							if(objFL != null)
							{
								EPField objF = objFL[objEPf.Name];
								if(objF != null)
								{
									if(value != null)
										objF.Value = value;
									else
										objF.Value = EPField.DefaultFieldValue(objF.OleDbType);
								}
							}
						}
						break;
					case IDM_Exec:	
						// Complete fires after exec returns even when the procedure is disabled,
						// missing or returned a nonzero code; an exception inside exec skips the
						// event.
						this.exec();
						this.eCompelete.epHandler(this, new System.EventArgs());
						break;
					default:
						break;
				}
			}
			catch(System.Exception ex)
			{
				clsAppGlobals.NotifyException(this,ex);
			}
		}
		/// @cond
		public int getEventCount()
		{
			return eventCount;
		}
		public IEvent getEventByIndex(int Index)
		{
			if(Index >= 0 && Index < EPevents.Length)
				return EPevents[Index];
			else
				return null;
		}
		public IEvent getEventByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);
			if(index >= 0 && index < EPevents.Length)
				return EPevents[index];
			else
				return null;	
		}
		public string getEventNameByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);
			if(index >= 0 && index < EventNames.Length)
				return clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)index);
			else
				return null;	
		}
		public string getEventDescByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);
			if(index >= 0 && index < EventDescs.Length)
				return clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)index);
			else
				return null;	
		}
		/// @endcond
		//=================================================
		// Serialization
		//=================================================
		public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context)
		{
			// Both directions go through clsPerformerSerializer; the loading constructor calls
			// Init first so the descriptors exist before Load fills them.
			clsPerformerSerializer objSSer = new clsPerformerSerializer(this);
			objSSer.Save(info, context);
		}
		protected EPStoredProc(System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context)
		{
			Init();
			clsPerformerSerializer objSSer = new clsPerformerSerializer(this);
			objSSer.Load(info, context);
		}
		//=================================================
		// End of Serialization
		//=================================================
		
		private static void initPropertyNames()
		{
			PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "The name";
			PROPNames[ID_StoredProc] = "StoredProcedure";
			PROPDescs[ID_StoredProc] = "The stored-procedure to run.";
			PROPNames[ID_Enabled] = "Enabled";
			PROPDescs[ID_Enabled] = "Indicates whether it is enabled.";
			PROPNames[ID_Params] = "Params";
			PROPDescs[ID_Params] = "The parameters for the stored-procedure.";
			PROPNames[ID_Return] = "CompleteCode";
			PROPDescs[ID_Return] = "A value indicates the execution result. 0=execution finished; -1:database connection not set; -2: cannot open database connection; -3: cannot execute the stored-procedure. ";
			PROPNames[ID_Count] = "Count";
			PROPDescs[ID_Count] = "The number of data sets this stored-procedure returns.";
			PROPNames[ID_Table] = "Table";
			PROPDescs[ID_Table] = "The data table to show the data";
		}
		private void initPropertyTypes()
		{
			// Runtime read-only, so the instance name can be changed only while designing.
			propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false, "");
			propDescs[ID_Name].bRuntimeReadOnly = true;
			propDescs[ID_Name].nAttributes = 1;

			propDescs[ID_StoredProc] = new PropStoredProcDesc(ID_StoredProc, false, null);

			propDescs[ID_Enabled] = new clsPropBoolDesc(ID_Enabled, false, true);

			// Runtime read-only; its editor opens showSelParamDialog to enter parameter values.
			this.propDescs[ID_Params] = new PropFieldsDesc(ID_Params, false, null);
			propDescs[ID_Params].bRuntimeReadOnly = true;
			((PropFieldsDesc)this.propDescs[ID_Params]).ShowFieldsDialog = showSelParamDialog;

			// Read-only, default 0; only exec writes it.
			propDescs[ID_Return] = new clsPropertyDesc(ID_Return, false, 0);
			propDescs[ID_Return].bReadOnly = true;

			// Default 0; a change asks the caller to reload so the extra table descriptors counted
			// by Count appear.
			propDescs[ID_Count] = new clsPropertyDesc(ID_Count, false, 0);

			// Accepts only EPTable performers and receives the first result table.
			clsPropPerformerDesc propPerfDesc = new clsPropPerformerDesc(ID_Table, false, null);
			propPerfDesc.tpPerformer = typeof(EPTable);
			propPerfDesc.bRuntimeReadOnly = true;
			propDescs[ID_Table] =  propPerfDesc;

			clsProperty.AssignOwner(this);
		}
		public int Count
		{
			get
			{
				// The Table property covers the first data set and each further set adds one
				// descriptor. Count 3 gives 7 + 3 - 1 = 9, with indices 7 and 8 as extra tables;
				// Count 0 gives 6, so the range 0..Count-1 leaves out Table.
				return PropertyCount + clsProperty.ToInt(this.propDescs[ID_Count].objProperty.getCoreValue()) - 1;
			}
		}
		public string GetPropertyName(int index)
		{
			// Indices beyond the fixed names, which are the extra tables, reuse the Table name.
			if(index >= 0 && index < PROPNames.Length)
				return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
			else
				return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)ID_Table);
		}
		/// <summary>
		/// Extra table indices share the Table description, as with the names above.
		/// </summary>
		public string GetPropertyDesc(int index)
		{
			if(index >= 0 && index < PROPDescs.Length)
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
			else
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)ID_Table);
		}		
		public clsPropertyDesc this[int index]
		{
			get
			{
				return GetDescObject(index);
			}
		}
		/// <summary>
		/// Has side effects: Table becomes read-only while Count is 0 or less, and Params is
		/// reloaded from the procedure's Parameters each time it is requested. Negative or
		/// out-of-range indices return null.
		/// </summary>
		public clsPropertyDesc GetDescObject(int index)
		{
			if(propDescs != null)
			{
				clsPropertyDesc objPD = null;
				if(index >= 0)
				{
					if(index < PropertyCount)
					{
						objPD = propDescs[index];																								
						if(index == ID_Table)
						{
							objPD.SetOwner(this);
							if(clsProperty.ToInt(this.propDescs[ID_Count].objProperty.getCoreValue()) <= 0)
								objPD.bReadOnly = true;
							else
								objPD.bReadOnly = false;
						}
						else if(index == ID_Params)
						{
							StoredProc objSP = propDescs[ID_StoredProc].objProperty.getCoreValue() as StoredProc;
							if(objSP != null)
								this.propDescs[ID_Params].objProperty.setProperty(objSP.Parameters);
						}
					}
					else
					{
						// Extra descriptors number Count - 1. Count 3 gives nCount 2, so only
						// indices 7 and 8 are valid here.
						int nCount = clsProperty.ToInt(this.propDescs[ID_Count].objProperty.getCoreValue()) - 1;
						if(nCount > 0 && index < (nCount + PropertyCount))
						{
							if(this.propDescTables == null)
							{
								this.propDescTables = new clsPropertyDesc[nCount];
								for(int j = 0; j < nCount; j++)
								{
									clsPropPerformerDesc perfDesc = new clsPropPerformerDesc(PropertyCount + j, false, null);
									perfDesc.tpPerformer = typeof(EPTable);
									perfDesc.bRuntimeReadOnly = true;
									perfDesc.SetOwner(this);

									propDescTables[j] = perfDesc;
								}
							}
							else if(propDescTables.Length < nCount)
							{
								clsPropertyDesc[] pds = new clsPropertyDesc[nCount];
								for(int j = 0; j < propDescTables.Length; j++)
									pds[j] = propDescTables[j];
								for(int j = propDescTables.Length; j < nCount; j++)
								{
									clsPropPerformerDesc perfDesc = new clsPropPerformerDesc(PropertyCount + j, false, null);
									perfDesc.tpPerformer = typeof(EPTable);
									perfDesc.bRuntimeReadOnly = true;
									perfDesc.SetOwner(this);

									pds[j] = perfDesc;
								}
								propDescTables = pds;
							}
							objPD = propDescTables[index - PropertyCount];
							if(objPD == null)
							{
								clsPropPerformerDesc p = new clsPropPerformerDesc(index, false, null);
								p.tpPerformer = typeof(EPTable);
								p.bRuntimeReadOnly = true;
								propDescTables[index - PropertyCount] = p;
								p.SetOwner(this);
								objPD = p;
							}
						}
					}
				}
				return objPD;
			}
			else return null;
		}
		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			// Indices at or above PropertyCount, which are the extra tables, are ignored.
			if(index >= 0 && index < PropertyCount)
			{
				try
				{
					propDescs[index].objProperty.getCoreValue();

					switch(index)
					{
						case ID_StoredProc:
							StoredProc objStoredProc = propDescs[ID_StoredProc].objProperty.getCoreValue() as StoredProc;
							// Changing the procedure replaces Params with that procedure's
							// parameter list.
							this.propDescs[ID_Params].objProperty.setProperty(objStoredProc.Parameters);
							break;
						case ID_Count:
							bReload = true;
							break;
						default:
							break;
					}
					// Any exception in this block is caught, and then the dirty flag is not set.
					if(!clsAppGlobals.RunMode)
						this.bDirty = true;
				}
				catch
				{
				}
			}
		}
		/// <summary>
		/// Property to indicate the properties of this object has been changed.
		/// </summary>
		public bool Changed
		{
			get
			{
				return this.bDirty;
			}
			set
			{
				// In run mode assignments are dropped, so the flag tracks only design-time edits.
				if(!clsAppGlobals.RunMode)
					this.bDirty = value;
			}
		}
		/// <summary>
		/// Set a value to the property specified by index and key.
		/// </summary>
		public void setProperty(int index, object key, object oValue)
		{
			// Limited to the fixed properties, so extra table descriptors cannot be set through
			// this method.
			if(index >= 0 && index < propDescs.Length)
			{
				bool changed;
				// Multi-valued properties are written under the given key and other properties
				// ignore it; OnPropertyChange runs only when the underlying write reports a
				// change.
				if(propDescs[index].objProperty.IsMultipleValued())
					changed = propDescs[index].objProperty.setProperty(key, oValue);
				else
					changed = propDescs[index].objProperty.setProperty(oValue);
				if(changed)
				{
					bool ld = false;
					((IProperties)this).OnPropertyChange(index, oValue, ref ld);
				}
			}
		}
		/// <summary>
		/// Return a value of the property specified by its index and sub-property key.
		/// </summary>
		public object getProperty(int index, object key)
		{
			// Goes through the indexer, so extra table indices work here and GetDescObject's side
			// effects, such as the Params refresh, apply.
			clsPropertyDesc objDesc=((IProperties)this)[index];
			if(objDesc != null)
			{
				if(objDesc.objProperty.IsMultipleValued())
					return objDesc.objProperty.getCoreValue(key);
				else
					return objDesc.objProperty.getCoreValue();
			}
			else
				return null;
		}
		/// <summary>
		/// Distribution files this performer uses.
		/// </summary>
		/// <returns>The names of the files separated by comma. </returns>
		public string DistributionFiles()
		{
			return "";
		}
		/// @cond
		private clsPropertyDesc[] propDescTables = null;
		/// @endcond
	}
}
