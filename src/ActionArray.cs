/*
 * Keeps an ordered list of action sets (clsPerformerActions) that a host can select from, move
 * through, edit and run by method ID, with an optional shuffled view over the list. The host calls
 * DO with an action whose nMethodID picks one of the operations registered in objMethods. The
 * selection lives in the Index property (propDescs[ID_CurIndex]), where -1 means nothing is
 * selected. Every position a caller sees is a view position: when orderList is set, view position
 * i maps to raw slot orderList[i] of the ArrayList, and adding items by append or insert clears
 * that map. Names, descriptions and method definitions are built once by the static constructor
 * and shared by all instances, while the property descriptors, events and item list belong to each
 * instance; items run through the clsTask.OnExecuteTask callback.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Resources;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// Serialization runs through ISerializable: GetObjectData and the protected constructor both
	/// hand the work to clsPerformerSerializer.
	/// </summary>
	[ Serializable ]
	public class ActionArray : IPerformer, Iepid, IProperties, ISerializable, IUIResource
	{
		const short VERSION = 1;


		//------------------------------------------
		//properties
		//------------------------------------------
		protected System.Collections.ArrayList array = null;

		//shuffled order
		protected int [] orderList = null;

		//------------------------------------------
		//Events
		//------------------------------------------
		const int IDE_PastFirst = 100;
		/// <summary>
		/// Event IDs must stay consecutive from IDE_PastFirst, because EventIDtoIndex subtracts
		/// IDE_PastFirst to find the slot in EPevents, EventNames and EventDescs, so 100 maps to 0
		/// and 101 to 1.
		/// </summary>
		const int IDE_PastLast = 101;

		//------------------------------------------
		//Methods
		//------------------------------------------
		//Methods
		const int IDM_SetProp = 0;
		/// <summary>
		/// Each method ID is both the index into objMethods and the method text catalogs and the
		/// case label in DO, so the IDs must run from 0 to MethodCount-1 without gaps; MethodCount
		/// sizes objMethods and those catalogs.
		/// </summary>
		const int IDM_AssignActs = 1;	//Assign actions
		const int IDM_Append = 2;
		const int IDM_Insert = 3;
		const int IDM_ReplaceItem = 4;
		const int IDM_Remove = 5;
		const int IDM_RemoveAll = 6;
		const int IDM_Switch = 7;

		const int IDM_Select = 8;
		const int IDM_SelFirst = 9;
		const int IDM_SelNext = 10;
		const int IDM_SelPrev = 11;
		const int IDM_SelLast = 12;
		const int IDM_SearchName = 13; //search for a name

		const int IDM_ExecuteAll = 14;
		const int IDM_Execute = 15;
		const int IDM_ExecByeName = 16;
		const int IDM_ExecByIndex = 17;

		const int IDM_RandSelect = 18; //randomly change the index
		const int IDM_Shuffle = 19;
		const int IDM_Unshuffle = 20;

		const int IDM_SelectCase = 21; //execute the first enabled action
		const int MethodCount = 22;//number of methods
		//------------------------------------------

		const short ID_Name = 0;
		/// <summary>
		/// Property IDs index propDescs, PROPNames, PROPDescs and the property text catalogs;
		/// PropertyCount must equal the highest ID plus one and the length of propDescs.
		/// </summary>
		const short ID_Count = 1;
		const short ID_CurAction = 2;
		const short ID_CurIndex = 3;
		const short ID_Actions = 4;
		const short ID_Loop = 5;
		const short ID_Shuffled = 6; //shuffled
		const short PropertyCount = 7;
		//---------------------------------------------------------------------------
		const ushort CatID = 80;
		//---------------------------------------------------------------------------
		//Localization support
		//---------------------------------------------------------------------------
		static System.Drawing.Image DefImg;
		
		/// <summary>
		/// Per-instance icon; ImageIcon falls back to the shared DefImg while this is null.
		/// </summary>
		private System.Drawing.Image instImg = null;
		private int nParentID = 0;
		private int nID = 0;

		private IEPUIDesigner grpOwner = null;

		//---------------------------------------------------------------------------
		//Events handlling
		//---------------------------------------------------------------------------
		private IEvent [] EPevents = new IEvent[ (int)eventCount];
		/// <summary>
		/// Both event objects are created with their own IDs and placed at EPevents slots 0 and 1
		/// by initEvents, matching EventIDtoIndex; DO fires them directly through epHandler.
		/// </summary>
		clsEPEvent ePastFirst = new clsEPEvent(IDE_PastFirst);
		clsEPEvent ePastLast = new clsEPEvent(IDE_PastLast);


		//---------------------------------------------------------------------------

		protected bool bLoaded = false;
		/// <summary>
		/// Dirty flag written through Changed, which ignores writes in run mode.
		/// </summary>
		private bool bDirty = false;

		static string TYPENAME = "ActionArray";

		static string sDesc = "This performer holds an array of actions. Your applications may choose which action to execute. A sample application, Jukebox, demonstrates its uses.";

		/// <summary>
		/// Sizes EventNames, EventDescs and EPevents; the static arrays below read it during type
		/// initialization, which runs in textual order.
		/// </summary>
		static short eventCount = 2;

		static string [] EventNames = new string[eventCount];

		static string [] EventDescs = new string[eventCount];

		/// <summary>
		/// Method definitions shared by every instance; getMethod rewrites their owner on each
		/// call, so the owner is the instance last passed through getMethod.
		/// </summary>
		static clsMethod [] objMethods = new clsMethod[MethodCount];


		static string[] PROPNames = new string[PropertyCount];
		static string [] PROPDescs = new string[PropertyCount];

		//UI text
		private static clsUIMessages objUIType;
		private static clsUIMessages objUIProperty;
		private static clsUIMessages objUIPropertyDesc;
		private static clsUIMessages objUIEvent;
		private static clsUIMessages objUIEventDesc;
		private static clsUIMessages objUIMethod;
		private static clsUIMessages objUIMethodDesc;



		/// <summary>
		/// Per-instance property descriptors filled by initPropertyTypes; the length 7 matches
		/// PropertyCount.
		/// </summary>
		clsPropertyDesc [] propDescs = new clsPropertyDesc[7];

		/// <summary>
		/// Builds this instance's property descriptors and event slots; the shared tables are
		/// already filled by the static constructor.
		/// </summary>
		public ActionArray()
		{
			Init();
		}
		/// <summary>
		/// Runs once for the type: loads the default icon from the FRMRES resources, fills the
		/// English property, event and method tables, and only then builds the UI text catalogs,
		/// because InitUIRes reads those tables and the objMethods entries as defaults and would
		/// hit null entries if it ran first.
		/// </summary>
		static ActionArray()
		{
			//picActArray.Image
			ResourceManager rm = new ResourceManager(typeof(FRMRES));
			DefImg = (Bitmap)rm.GetObject("picActArray.Image");

			initPropertyNames();

			initMethodEventNames();

			InitUIRes();
		}
		/// <summary>
		/// Shared by both constructors; the deserializing constructor needs propDescs and EPevents
		/// in place before the serializer loads values into them.
		/// </summary>
		private void Init()
		{
			initPropertyTypes();
			initEvents();
		}
//---------------------------------------------------------------------------
//Localization support
//---------------------------------------------------------------------------
		public string StaticCategory
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, (ushort)0);
			}
		}
		/// <summary>
		/// The setter changes only the static TYPENAME; the getter reads entry 0 of objUIType,
		/// whose default was taken from TYPENAME when the static constructor ran.
		/// </summary>
		public string StaticTypeName
		{
			set
			{
				TYPENAME = value;
			}
			get
			{
				return clsAppGlobals.objUIText.GetText(objUIType, (ushort)0);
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
			// As with the type name, the setter changes only sDesc, while the getter reads entry 1
			// of objUIType.
			set
			{
				sDesc = value;
			}
			get
			{
				return clsAppGlobals.objUIText.GetText(objUIType, (ushort)1);
			}
		}

		public Image ImageIcon
		{
			get
			{
				if(instImg != null)
					return instImg;
				return DefImg;
			}
			set
			{
				instImg = value;
			}
		}

		public string InstanceName
		{
			// The name is stored in propDescs[ID_Name]; setting it marks the performer changed,
			// which only takes effect outside run mode.
			set
			{
				propDescs[ID_Name].objProperty.setProperty(value);
				Changed = true;
			}
			get
			{
				// A null core value reads back as an empty string.
				object value = propDescs[ID_Name].objProperty.getCoreValue();
				if(value == null)
					return "";
				return value.ToString();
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
//---------------------------------------------------------------------------
//
//---------------------------------------------------------------------------
		public int ItemCount
		{
			get
			{
				// A null list, whether never filled, cleared by Clear or dropped by OnClosing,
				// counts as empty.
				if(array == null)
					return 0;
				return array.Count;
			}
		}
		
		/// <summary>
		/// Index is a view position: while a shuffle is active it is mapped through orderList, so
		/// orderList [2,0,1] makes Items(0) return raw slot 2. An out-of-range index or a null list
		/// gives null.
		/// </summary>
		public object Items(int Index)
		{
			if(array == null)
				return null;

			if(Index >= 0 && Index < array.Count)
			{
				if(orderList != null)
					return array[orderList[Index]];
				return array[Index];
			}

			return null;
		}
//---------------------------------------------------------------------------
		public void MakeActionsArray(object [] ss)
		{
			// Replaces the whole list; entries that are not clsPerformerActions are dropped, so
			// the result can be shorter than ss, and a null ss leaves an empty list.
			array = new System.Collections.ArrayList();
			if(ss != null)
			{
				for(int i=0; i<ss.Length; i++)
				{
					if(ss[i] is clsPerformerActions)
						array.Add(ss[i]);
				}
				orderList = null;
			}
		}

		/// <summary>
		/// Accepts either one clsPerformerActions or an object[] of them; anything else is skipped,
		/// and a missing list is created first. An array argument clears the shuffle even if none
		/// of its entries were accepted, while a single rejected item leaves the shuffle in place.
		/// </summary>
		public void AppendItem(object v)
		{
			if(array == null)
			{
				array = new System.Collections.ArrayList();
				orderList = null;
			}
			object[] aa = v as object[];
			if(aa != null)//multiple items
			{
				for(int i=0; i< aa.Length; i++)
				{
					if(aa[i] is clsPerformerActions)
						array.Add(aa[i]);
				}
				orderList = null;
			}
			else
			{
				if(v is clsPerformerActions)
				{
					array.Add(v);
					orderList = null;
				}
			}
		}
//---------------------------------------------------------------------------
		static void initMethodEventNames()
		{
//events
			EventNames[0] = "PastFisrt";

			// English defaults for the event texts; slot order must match EPevents, so slot 0 is
			// PastFirst and slot 1 is PastLast. InitUIRes copies these into the localizable
			// catalogs.
			EventDescs[0] = "Occurs when the first item is selected and the SelectPrevious method is called, or the Select method is called with an index less than 0.";

			EventNames[1] = "PastLast";

			EventDescs[1] = "Occurs when the last item is selected and the SelectNext method is called, or the Select method is called with an index larger than or equal to the number of the items";

//methods --------------------------------

	//"SetProp", IDM_SetProp
			objMethods[IDM_SetProp] = new clsMethodSetProp("Set property", "Change the property of this object", IDM_SetProp, 2);
			// The first SetProp parameter is a property picker limited to this object's own
			// properties, offering all of them with in-place editing off; DO reads the chosen
			// PropertyID and AdditionalID from it.
			objMethods[0].setParamDesc(0, "Property", "The property to change");
			clsPropPerformerPropDesc objParaPerProp = new clsPropPerformerPropDesc(); 
			objParaPerProp.bRestrictToOwner = true; //only this object
			objParaPerProp.nAttributes = (int)SetIDFlags.SIF_ALLPROPERTIES;
			objParaPerProp.bAllowInPlaceEdit = false;
			objMethods[0].setParameterType(0, objParaPerProp);

			objMethods[0].setParamDesc(1, "Value", "The value to set the property to");
			objMethods[0].setParameterType(1, new clsPropertyDesc());

	//"AssignActions", IDM_AssignActs
			objMethods[IDM_AssignActs] = new clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);
			objMethods[IDM_AssignActs].setParamDesc(0, "Event", "The event to assign the actions to.");

			clsEventID objEventID = new clsEventID();

			//let's specify PastFirst (ID: IDE_PastFirst) of self as the default event
			clsPerformer objMyself = new clsPerformer();
			objMyself.ControlID = 0;
			objMyself.PageID = 0;
			objEventID.EventID = IDE_PastFirst;
			objEventID.EventOwner = objMyself;
			clsPropEventDesc objParaPropEvent = new clsPropEventDesc(0, false, objEventID); 
			objParaPropEvent.bWritableEvent = false;  //we don't allow to assign a event to a event
			objMethods[IDM_AssignActs].setParameterType(0, objParaPropEvent);
			objMethods[IDM_AssignActs].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
			// The second AssignActions parameter is an action set; DO turns its ActionID into a
			// task through clsAppGlobals.OnLoadEventHandler.
			objMethods[IDM_AssignActs].setParameterType(1, new clsPropActionsDesc(1, false, null));



	//"Append", IDM_Append
			objMethods[IDM_Append] = new clsMethod("AppendItem", "Append an item to the end of the item list", IDM_Append, 1);
			objMethods[IDM_Append].setParamDesc(0, "Item", "The item to append.");
			objMethods[IDM_Append].setParameterType(0, new clsPropActionsDesc(0, false, null));

	//"Insert", IDM_Insert
			objMethods[IDM_Insert] = new clsMethod("InsertItem", "Insert an item to a specified location", IDM_Insert, 2);
			objMethods[IDM_Insert].setParamDesc(0, "Item", "The item to insert.");
			objMethods[IDM_Insert].setParameterType(0, new clsPropActionsDesc(0, false, null));
			objMethods[IDM_Insert].setParamDesc(1, "Index", "The location to insert the item.");
			// Insert's Index defaults to 0; DO ignores negative positions and appends when the
			// position is past the end.
			objMethods[IDM_Insert].setParameterType(1, new clsPropertyDesc(1, false, 0));


	//"ReplaceItem", IDM_ReplaceItem
			objMethods[IDM_ReplaceItem] = new clsMethod("ReplaceItem", "Replace the selected item with a new item", IDM_ReplaceItem, 1);
			objMethods[IDM_ReplaceItem].setParamDesc(0, "Item", "The new item to replace the selected item.");
			objMethods[IDM_ReplaceItem].setParameterType(0, new clsPropActionsDesc(0, false, null));

	//"RemoveItem", IDM_Remove
			objMethods[IDM_Remove] = new clsMethod("RemoveItem", "Remove an item from the item list", IDM_Remove, 1);
			objMethods[IDM_Remove].setParamDesc(0, "Index", "The index of the item to be removed.");
			objMethods[IDM_Remove].setParameterType(0, new clsPropertyDesc(0, false, 0));

	//"Clear" ,  IDM_RemoveAll
			objMethods[IDM_RemoveAll] = new clsMethod("Clear", "Remove all items.", IDM_RemoveAll, 0);


	//"SwitchItems", IDM_Switch
			objMethods[IDM_Switch] = new clsMethod("SwitchItems", "Switch items", IDM_Switch, 2);
			objMethods[IDM_Switch].setParamDesc(0, "Index1", "The first index for switching the item.");
			// Both Switch indexes default to -1, which DO treats as out of range, so an unset
			// parameter makes the call do nothing.
			objMethods[IDM_Switch].setParameterType(0, new clsPropertyDesc(0, false, -1));
			objMethods[IDM_Switch].setParamDesc(1, "Index2", "The second index for switching the item.");
			objMethods[IDM_Switch].setParameterType(1, new clsPropertyDesc(0, false, -1));


	//"SelectItem", IDM_Select		Select a specified index
			objMethods[IDM_Select] = new clsMethod("SelectItem", "Selects the specified item.", IDM_Select, 1);
			objMethods[IDM_Select].setParamDesc(0, "Index", "The index of the item to be selected. 0 indicates the first item, 1 indicates the second item, and so on.");
			objMethods[IDM_Select].setParameterType(0, new clsPropertyDesc(0, false, 0));


	//"SelectFirst", IDM_SelFirst
			objMethods[IDM_SelFirst] = new clsMethod("SelectFirst", "Select the first item in the list.", IDM_SelFirst, 0);


	//"SelectNext", IDM_SelNext
			objMethods[IDM_SelNext] = new clsMethod("SelectNext", "Select the next item in the list. If the selected item is the last item when this method is called, a PastLast event is fired and no item will be selected.", IDM_SelNext, 0);


	//"SelectPrev", IDM_SelPrev
			objMethods[IDM_SelPrev] = new clsMethod("SelectPrev", "Select the previous item in the list. If the selected item is the first item when this method is called, a PastFirst event is fired and no item will be selected.", IDM_SelPrev, 0);


	//"SelectLast", IDM_SelLast,
			objMethods[IDM_SelLast] = new clsMethod("SelectLast", "Select the last item in the list", IDM_SelLast, 0);

	//"SearchName", IDM_SearchName
			objMethods[IDM_SearchName] = new clsMethod("SearchName", "Search the list by action name. If an action is found, that action is selected. If no action is found, no action is selected.", IDM_SearchName, 2);
			objMethods[IDM_SearchName].setParamDesc(0, "Name", "The action name to be searched for");
			objMethods[IDM_SearchName].setParameterType(0, new clsPropertyDesc(0, false, ""));
			objMethods[IDM_SearchName].setParamDesc(1, "FromBeginning", "Set it to true to start the search from the first action. Set it to false to start the search from the next action of the currently selected action.");
			// FromBeginning defaults to true; when it is false, DO starts at Index+1, or at 0 when
			// nothing is selected.
			objMethods[IDM_SearchName].setParameterType(1, new clsPropBoolDesc(0, false, true));



	//"Execute", IDM_ExecuteAll,
			objMethods[IDM_ExecuteAll] = new clsMethod("ExecuteAll", "Execute all actions. It goes from the first action to the last action, selects each action and executes it.", IDM_ExecuteAll, 0);

	//"Execute", IDM_Execute
			objMethods[IDM_Execute] = new clsMethod("Execute", "Execute the current action.", IDM_Execute, 0);

			objMethods[IDM_ExecByeName] = new clsMethod("ExecuteByName", "Execute the action by action name.", IDM_ExecByeName, 1);
			// ExecuteByName and ExecuteByIndex leave Index unchanged; DO finds the target itself
			// and does nothing for an unknown name or an out-of-range index.
			objMethods[IDM_ExecByeName].DefineParameter(0, "ActionName", "Specify the name of the action to be executed.", new clsPropertyDesc(0, false, ""));
			objMethods[IDM_ExecByIndex] = new clsMethod("ExecuteByIndex", "Execute the action by action index.", IDM_ExecByIndex, 1);
			objMethods[IDM_ExecByIndex].DefineParameter(0, "ActionIndex", "Specify the index of the action to be executed. 0 indicates the first action, 1 indicates the second action, and so on.", new clsPropertyDesc(0, false, 0));

	//"RandSel", IDM_RandSelect,
			objMethods[IDM_RandSelect] = new clsMethod("RandomlySelect", "Set the Index property to a random position.", IDM_RandSelect, 0);

	//"Shuffle", IDM_Shuffle,
			objMethods[IDM_Shuffle]  = new clsMethod("Shuffle", "Randomly change the order of the array items. Every time this method is called a new order is generated. The Shuffled property turns to True after calling this method.", IDM_Shuffle, 0);

	//"Unshuffle", IDM_Unshuffle
			objMethods[IDM_Unshuffle] = new clsMethod("RestoreOrder", "Restore the array items to its original order and thus remove the shuffling. The Shuffled property will become False after calling this method.", IDM_Unshuffle, 0);


	//"SelectCase",		IDM_SelectCase
			objMethods[IDM_SelectCase] = new clsMethod("SelectCase", "Go from the first item and search forward to find the first enabled action (action list) and execute it.", IDM_SelectCase, 0);
		}
		/// <summary>
		/// Maps an event ID to its slot: 100 gives 0, 101 gives 1, 102 and above give -1. IDs below
		/// 100 give negative results, which every caller rejects with its idx &gt;= 0 check.
		/// </summary>
		public static int EventIDtoIndex(int ID)
		{
			int idx = ID - IDE_PastFirst;
			if(idx >= eventCount)
				idx = -1;
			return idx;

		}
//---------------------------------------------------------------------------
		private void initEvents()
		{
			// Slot order here must match EventNames and EventIDtoIndex; SetEventObject can replace
			// these entries later.
			EPevents[0] = ePastFirst; 
			EPevents[1] = ePastLast; 
		}

//---------------------------------------------------------------------------
//Execute a method
//---------------------------------------------------------------------------
		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
			// Dispatches on nMethodID. Any exception from a case, including from parameter
			// conversion or a callback, is caught below and passed to
			// clsAppGlobals.NotifyException, so it does not reach the caller.
			try
			{
				switch(objAction.nMethodID)
				{
					case IDM_SetProp:
					{
					// aa serves only as a type check. The target comes from the parameter's value,
					// and the new value is fetched with the same AdditionalID so that a
					// multi-valued property gets the matching entry.
					clsPropPerformerProp aa = objAction.methodParams[0] as clsPropPerformerProp;
					clsPerformerProp act = objAction.methodParams[0].getValue() as clsPerformerProp;
						if(act != null && aa != null)
							setProperty(act.PropertyID, act.AdditionalID, objAction.methodParams[1].getCoreValue(act.AdditionalID));
					}
						break;
					case IDM_Append:
						AppendItem(objAction.methodParams[0].getCoreValue());
						break;
					case IDM_Insert:
					{
						// Example with 3 items: pos 1 inserts before the second item, pos 3 or 10
						// appends, and pos -1 does nothing. A null list gets the item whatever the
						// position. Any insert clears the shuffle, so raw slots and view positions
						// agree afterwards.
						int pos = clsProperty.ToInt(objAction.methodParams[1].getCoreValue());
						if(pos >= 0)
						{
							object obj = objAction.methodParams[0].getCoreValue();
							if(obj is clsPerformerActions)
							{
								if(array == null)
								{
									array = new System.Collections.ArrayList();
									array.Add(obj);
								}
								else
								{
									if(pos < array.Count)
										array.Insert(pos, obj);
									else
										array.Add(obj);
								}
								orderList = null;
							}
						}
					}
						break;
					case IDM_ReplaceItem:
						if(array != null)
						{
							// Replaces the item at the current Index, a view position mapped
							// through orderList. A value that is not clsPerformerActions is not
							// rejected; it leaves null in that slot, so later reads of that slot
							// see null.
							int index =clsProperty.ToInt(propDescs[ID_CurIndex].objProperty.getCoreValue());
							if( index >= 0 && index < array.Count)
							{
								object obj = objAction.methodParams[0].getCoreValue();
								if(obj is clsPerformerActions)
								{
									if(orderList != null)
										array[orderList[index]] = obj;
									else
										array[index] = obj;
								}
								else //NULL
								{
									if(orderList != null)
										array[orderList[index]] = null;
									else
										array[index] = null;
								}
							}
						}
						break;
					case IDM_Remove:
					{
						if(array != null)
						{
							// pos is a view position. With a shuffle, raw slot orderList[pos] is
							// removed and the map shrinks by one, and once fewer than 2 items
							// remain the shuffle is dropped. Index is not adjusted, so it may now
							// point at a different item or past the end.
							int pos = clsProperty.ToInt(objAction.methodParams[0].getCoreValue());
							if(pos >= 0 && pos < array.Count)
							{
								if(orderList != null)
								{
									array.RemoveAt(orderList[pos]);
									if(array.Count < 2)
										orderList = null;
									else
									{
										// Rebuilds orderList without the removed position. The
										// stored slot numbers above the removed slot move down by
										// one, as array.RemoveAt moved their items.
										int [] aa = new int[orderList.Length-1];
										for(int i=0; i<orderList.Length; i++)
										{
											if(i < pos)
												aa[i] = orderList[i];
											else if(i > pos)
												aa[i-1] = orderList[i];
										}
										// Example: orderList [1,2,0] and pos 0 removes raw slot 1.
										// The copy skips position 0, giving [2,0]; then 2 is above
										// 1 and becomes 1, giving [1,0]. View 0 still reaches the
										// old raw-2 item, now at raw 1, and view 1 still reaches
										// raw 0.
										for(int i=0; i<aa.Length; i++)
										{
											if(aa[i] > orderList[pos])
												aa[i]--;
										}
										orderList = aa;
									}
								}
								else
									array.RemoveAt(pos);
							}
						}
					}
						break;
					case IDM_RemoveAll:
						// Clear drops the list and the selection together; ItemCount then reports
						// 0.
						array = null;
						propDescs[ID_CurIndex].objProperty.setProperty(-1);
						orderList = null;
						break;
					case IDM_Switch:
					{
						// Both positions are view positions. With a shuffle, the contents of the
						// two raw slots swap while orderList stays as it is, so the two items
						// trade view positions. Equal or out-of-range positions do nothing, and
						// reading array.Count is possible because pos1 < ItemCount already proved
						// the list non-null.
						int pos1 = clsProperty.ToInt(objAction.methodParams[0].getCoreValue());
						if(pos1 >= 0 && pos1 < ItemCount)
						{
							int pos2 = clsProperty.ToInt(objAction.methodParams[1].getCoreValue());
							if(pos2 != pos1 && pos2 >= 0 && pos2 < array.Count)
							{
								if(orderList != null)
								{
									object obj = array[orderList[pos1]];
									array[orderList[pos1]] = array[orderList[pos2]];
									array[orderList[pos2]] = obj;
								}
								else
								{
									object obj = array[pos1];
									array[pos1] = array[pos2];
									array[pos2] = obj;
								}
							}
						}
					}
						break;
					case IDM_Select:
					{
						// Example with 3 items: 1 selects the second item, -2 clears the selection
						// and fires PastFirst, and 3 clears it and fires PastLast. Index is
						// written before the event fires, so handlers see -1.
						int index =clsProperty.ToInt(objAction.methodParams[0].getCoreValue());
						if(index < 0)
						{
							propDescs[ID_CurIndex].objProperty.setProperty(-1);
							ePastFirst.epHandler(this, new System.EventArgs());
						}
						else if(index >= ItemCount)
						{
							propDescs[ID_CurIndex].objProperty.setProperty(-1);
							ePastLast.epHandler(this, new System.EventArgs());
						}
						else
						{
							propDescs[ID_CurIndex].objProperty.setProperty(index);
						}
						break;
					}
					case IDM_SelFirst:
						// An empty list gives -1, so a later Execute does nothing.
						if(ItemCount > 0)
						{
							propDescs[ID_CurIndex].objProperty.setProperty(0);
						}
						else
						{
							propDescs[ID_CurIndex].objProperty.setProperty(-1);
						}
						break;
					case IDM_SelNext:
						// Example with 3 items: Index -1 goes to 0 and 0 goes to 1. Index 2, or
						// any stale value past the end, goes to 0 when Loop is true and to 2 when
						// it is false, and in both end cases PastLast fires after Index is
						// written. A null or empty list leaves Index unchanged and fires nothing.
						if(array != null && array.Count > 0)
						{
							bool bLoop = false;
							int index = clsProperty.ToInt(propDescs[ID_CurIndex].objProperty.getCoreValue());
							if(index < 0)
								index = 0;
							else
							if( index < array.Count -1)
								index++;
							else
							{
								if(clsProperty.ToBool(propDescs[ID_Loop].objProperty.getCoreValue()))
								index = 0;
								else
								index = array.Count-1;

								bLoop = true;
							}
							propDescs[ID_CurIndex].objProperty.setProperty(index);
							if(bLoop)
								ePastLast.epHandler(this, new System.EventArgs());

						}
						break;
					case IDM_SelPrev:
						// Example with 3 items: Index -1 or any value of 3 or more moves to 2 with
						// no event, and 2 moves to 1. Index 0 goes to 2 when Loop is true and
						// stays 0 when it is false, and in both of those cases PastFirst fires
						// after Index is written.
						if(array != null && array.Count > 0)
						{
							bool bLoop = false;
							int index = clsProperty.ToInt(propDescs[ID_CurIndex].objProperty.getCoreValue());
							if( index < array.Count)
							{
								if(index < 0)
									index = array.Count-1;
								else
								if(index == 0)
								{
									if(clsProperty.ToBool(propDescs[ID_Loop].objProperty.getCoreValue()))
										index = array.Count-1;
									bLoop = true;
								}
								else
									index--;
							}
							else
								index = array.Count-1;

							propDescs[ID_CurIndex].objProperty.setProperty(index);

							if(bLoop)
								ePastFirst.epHandler(this, new System.EventArgs());
						}
						break;
					case IDM_SelLast:
						if(ItemCount > 0)
						{
							// array is non-null here because ItemCount > 0.
							int index = array.Count-1;
							propDescs[ID_CurIndex].objProperty.setProperty(index);
						}
						else
						{
							propDescs[ID_CurIndex].objProperty.setProperty(-1);
						}
						break;

					case IDM_Execute:	//IDM_ExecSelected
						// Runs the selected item with event ID 0; with nothing selected (-1),
						// execute returns without doing anything.
						execute(clsProperty.ToInt(propDescs[ID_CurIndex].objProperty.getCoreValue()),
								sender, e, 0);
						break;
					case IDM_ExecuteAll:
						// Runs every item in view order without moving Index, passing on the event
						// ID of the incoming arguments, whereas the other execute paths pass 0.
						if(array != null && clsTask.OnExecuteTask != null)
						{
							for(int i=0; i< array.Count; i++)
							{
								execute(i, sender, e, e.EventID);
							}
						}
						break;
					case IDM_SearchName:
					{
						// Matching is an exact, case-sensitive comparison with each item's task
						// name, skipping entries that are not clsPerformerActions or have no task.
						// Example: Index 2 with FromBeginning false starts at position 3, so a
						// match at 0 to 2 is not found; with no match, Index becomes -1.
						string name = clsProperty.ToString(objAction.methodParams[0].getCoreValue());
						bool bFromBeginning = clsProperty.ToBool(objAction.methodParams[1].getCoreValue());
						int start = 0;//from beginning
						if(!bFromBeginning)
						{
							int nowIndex = clsProperty.ToInt(propDescs[ID_CurIndex].objProperty.getCoreValue());
							if(nowIndex >= 0)
								start = nowIndex + 1;
						}
						string actName;
						bool bNotFound = true;
						// A null list gives 0 here, so the loop body never reads array.
						int num = ItemCount;

						for(int i=start; i<num; i++)
						{
							clsPerformerActions act;
							if(orderList != null)//shuffled!
								act = array[orderList[i]] as clsPerformerActions;
							else
								act = array[i] as clsPerformerActions;
							if(act != null)
							{
								clsTask objTask = act.GetTask();
								if(objTask != null)
								{
									actName = objTask.sTaskName;
									if(actName == name)
									{
										propDescs[ID_CurIndex].objProperty.setProperty(i);
										bNotFound = false;
										break;
									}
								}
							}
						}

						if(bNotFound)
						{
							propDescs[ID_CurIndex].objProperty.setProperty(-1);
						}
					}
						break;

					case IDM_AssignActs:
					{
						// The event is looked up in this performer's own slots through
						// getEventByID. The task is produced by the OnLoadEventHandler callback
						// from the action set's ActionID, with !bIsTask as its first argument, and
						// becomes that event's task. If the callback is not set, nothing is
						// assigned.
						clsEventID aa = objAction.methodParams[0].getCoreValue() as clsEventID;
						if(aa != null)
						{
							clsPerformerActions actions = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
							if(actions != null)
							{
								IEvent ev = getEventByID(aa.EventID);
								if(ev != null && clsAppGlobals.OnLoadEventHandler != null)
								{
									clsTask objTask = clsAppGlobals.OnLoadEventHandler(!actions.bIsTask, actions.ActionID);
									ev.getBaseEvent().setTask(objTask);
								}
							}
						}

					}
						break;
					case IDM_ExecByeName:	//search a name then execute it
					{
						// findActionByName returns the view position or -1, and execute ignores
						// -1, so an unknown name does nothing and Index stays unchanged.
						int index = findActionByName(clsProperty.ToString(objAction.methodParams[0].getCoreValue()));
						execute(index, sender, e, 0);
					}
						break;
					case IDM_ExecByIndex:
						execute(clsProperty.ToInt(objAction.methodParams[0].getCoreValue()),
								sender, e, 0);
						break;
					case IDM_RandSelect:
					{
						if(array != null && array.Count > 0)
						{
							// Random.Next(Count) yields 0 to Count-1, so Index always lands on an
							// existing item, and a null or empty list leaves Index alone. A new
							// Random is created on each call.
							Random r = new Random();
							int s = r.Next(array.Count);
							propDescs[ID_CurIndex].objProperty.setProperty(s);
						}

					}
						break;
					case IDM_Shuffle:
						// Shuffle and RestoreOrder change only orderList; the items and Index stay
						// as they are, so the same Index may now refer to a different item.
						shuffle();
						break;
					case IDM_Unshuffle:
						orderList = null;
						break;
					case IDM_SelectCase:
						// Scans in view order and runs only the first item whose task reports
						// IsEnabled, with event ID 0. Index does not change, and nothing runs when
						// no task is enabled.
						if(array != null && clsTask.OnExecuteTask != null)
						{
							for(int i=0; i< array.Count; i++)
							{
								clsPerformerActions act = null;
								if(orderList != null)
									act = array[orderList[i]] as clsPerformerActions;
								else
									act = array[i] as clsPerformerActions;
								if(act != null)
								{
									clsTask objTask = act.GetTask();
									if(objTask != null && objTask.IsEnabled)
									{
										clsTask.OnExecuteTask(objTask, sender, e, 0, null);
										break;
									}
								}
							}
						}
						break;
				}



			}
			catch(System.Exception excep)
			{
				clsAppGlobals.NotifyException(this, excep);
			}

		}
		/// <summary>
		/// Builds orderList as a permutation of 0 to Count-1: it starts from the identity and swaps
		/// each position with a random position drawn from the whole range, and since swaps only
		/// move values, every raw slot appears exactly once. Lists of 0 or 1 items end with no
		/// shuffle, which Shuffled then reports as False.
		/// </summary>
		protected void shuffle()
		{
			orderList = null;
			if(array != null && array.Count > 1)
			{
				int num = array.Count;
				orderList= new int[array.Count];
				for(int i=0; i< orderList.Length; i++)
				{
					orderList[i] = i;
				}
				Random rnd = new Random();
				for(int i=0; i< orderList.Length; i++)
				{
					int rndIndex = rnd.Next(num);
					int swap = orderList[i];
					orderList[i] = orderList[rndIndex];
					orderList[rndIndex] = swap;
				}
			}
		}

		/// <summary>
		/// Returns the view position of the first item whose task name equals sName exactly, or -1.
		/// Unlike SearchName, it always starts from the first position and leaves Index alone.
		/// </summary>
		protected int findActionByName(string sName)
		{
			if(array != null)
			{
				for(int i=0; i< array.Count; i++)
				{
					clsPerformerActions act;
					if(orderList == null)
						act = array[i] as clsPerformerActions;
					else
						act = array[orderList[i]] as clsPerformerActions;
					if(act != null)
					{
						clsTask objTask = act.GetTask();
						if(objTask != null && objTask.sTaskName == sName)
							return i;
					}
				}
			}
			return -1;
		}
		/// <summary>
		/// n is a view position. Does nothing when the list is null, no OnExecuteTask callback is
		/// set, n is out of range, the slot holds no clsPerformerActions, or that item has no task.
		/// </summary>
		private void execute(int n, object sender, EPSTDEventArgs e, int nEventID)
		{
			if(array != null && clsTask.OnExecuteTask != null)
			{
				if(n >=0 && n < array.Count) //valid index
				{
					clsPerformerActions act = null;
					if(orderList != null)
						act = array[orderList[n]] as clsPerformerActions;
					else
						act = array[n] as clsPerformerActions;
					if(act != null)
					{
						clsTask objTask = act.GetTask();
						if(objTask != null)
							clsTask.OnExecuteTask(objTask, sender, e, nEventID, null);
					}
				}
			}
		}

		/// <summary>
		/// Replaces an event slot, where 0 is PastFirst and 1 is PastLast as set by initEvents.
		/// getEventByIndex, getEventByID and AssignActions read these slots, while DO fires
		/// ePastFirst and ePastLast directly.
		/// </summary>
		public void SetEventObject(int index, IEvent ev)
		{
			EPevents[index] = ev;
		}
//---------------------------------------------------------------------------
//Iepid ------------------------------------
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
		/// Reads the name back through the Iepid InstanceName getter, which turns null into an
		/// empty string, and stores it again, so a missing name ends up empty.
		/// </summary>
		public void setDefault()
		{
			String sWorking = ((Iepid)this).InstanceName;
			propDescs[ID_Name].objProperty.setProperty(sWorking);
		}
		/// <summary>
		/// Takes the list from the Actions property, then replays OnPropertyChange with null data
		/// for every property except Name. The Actions step re-reads the list and clears the
		/// shuffle, and the SelectedAction step changes the list only when bLoaded is set. Each
		/// replay also sets Changed, and any exception is swallowed.
		/// </summary>
		public void OnDeserialize()
		{
			try
			{
				bool bIgnore = false;
				array = propDescs[ID_Actions].objProperty.getCoreValue() as ArrayList;
				for(int i=1; i< PropertyCount; i++)
				{
					((IProperties)this).OnPropertyChange(i, null, ref bIgnore);
				}
			}
			catch
			{}
		}

//------------------------------------------
		public void setRunData(String dataName, object data)
		{}
		public object getRunData(String dataName)
		{
			return null;
		}
//------------------------------------------
		public void OnModeChange(bool bRun)
		{}
		/// <summary>
		/// Drops the item list; afterwards the performer behaves as empty until items are added
		/// again.
		/// </summary>
		public void OnClosing()
		{
			array = null;
		}
//------------------------------------------
		public void OnRebindData()
		{}

		public IEPUIDesigner GroupOwner
		{
			set
			{
				grpOwner = value;
			}
			get
			{
				return grpOwner;
			}
		}
//---------------------------------------------------------------------------
//Extensibility for customizable performer --------------------------------
//---------------------------------------------------------------------------
		//methods
		public int getMethodCount()
		{
			return MethodCount;
		}
		/// <summary>
		/// objMethods is static, so each call points the shared method and its parameters at this
		/// instance and refreshes its name and description from the current UI text. The object
		/// returned is the shared entry itself.
		/// </summary>
		public clsMethod getMethod(int index)
		{
			if(index >=0 && index < MethodCount)
			{
				objMethods[index].owner = this;
				for(int pi=0; pi<objMethods[index].ParamCount; pi++)
				{
					objMethods[index].getParameterType(pi).SetOwner(this);
				}
				objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)index), clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)index));
				return objMethods[index];
			}
			return null;
		}

		/// <summary>
		/// Returns Retry without showing anything.
		/// </summary>
		public System.Windows.Forms.DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
		{
			return System.Windows.Forms.DialogResult.Retry;
		}
		public void OnSetMethodParameter(clsMethod Method)
		{
		}

		public int getEventCount()
		{
			return eventCount;
		}
		public IEvent getEventByIndex(int Index)
		{
			if(Index >= 0 && Index < EPevents.Length)
				return EPevents[Index];
			return null;
		}
		/// <summary>
		/// Goes through EventIDtoIndex; unknown IDs give null.
		/// </summary>
		public IEvent getEventByID(int eventID)
		{
			int idx = EventIDtoIndex(eventID);
			if(idx >=0 && idx < EPevents.Length)
				return EPevents[idx];
			return null;
		}
		/// <summary>
		/// Texts come from the localizable catalogs; the English tables serve here only for the
		/// bounds check, and in InitUIRes as defaults.
		/// </summary>
		public string getEventNameByID(int eventID)
		{
			int idx = EventIDtoIndex(eventID);
			if(idx >=0 && idx < EventNames.Length)
				return clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)idx);
			return "";
		}
		public string getEventDescByID(int eventID)
		{
			int idx = EventIDtoIndex(eventID);
			if(idx >=0 && idx < EventDescs.Length)
				return clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)idx);
			return "";
		}

		//properties
		private static void initPropertyNames()
		{
			// These English tables seed the property catalogs in InitUIRes, and their order must
			// follow the ID_ constants.
			PROPNames[ID_Name] = "Name";						
			PROPDescs[ID_Name] = "The performer name";		

			PROPNames[ID_Count] = "Count";						
			PROPDescs[ID_Count] = "Action count.";		

			PROPNames[ID_CurAction] = "SelectedAction";						
			PROPDescs[ID_CurAction] = "The action selected by the Index.";		

			PROPNames[ID_CurIndex] = "Index";						
			PROPDescs[ID_CurIndex] = "The Index pointing to the selected action. 0 indicates the first action, 1 indicates the second action, and so on.";		

			PROPNames[ID_Actions] = "Actions";		
			PROPDescs[ID_Actions] = "Action array.";

			PROPNames[ID_Loop] = "Loop";						
			PROPDescs[ID_Loop] = "Set it to True so that when SelectNext is called at the last item the first item will be selected, and when SelectPrev is called at the first item the last item will be selected.";		

			PROPNames[ID_Shuffled] = "Shuffled";						
			PROPDescs[ID_Shuffled] = "It indicates whether the orders of the array items have been shuffled. Calling Shuffle method will make this property to be True; calling RestoreOrder method will make this property to be False.";		

		}
		private void initPropertyTypes()
		{
			// Name is read-only at run time and flagged with SIF_NAME.
			propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false, "");
			propDescs[ID_Name].bRuntimeReadOnly = true;
			propDescs[ID_Name].nAttributes = (int)SetIDFlags.SIF_NAME;

			// Count, SelectedAction and Shuffled are read-only, and the indexer recomputes their
			// values on each read.
			propDescs[ID_Count] = new clsPropertyDesc(ID_Count, false, 0);
			propDescs[ID_Count].bReadOnly = true;
			propDescs[ID_Count].bRuntimeReadOnly = true;

			propDescs[ID_CurAction] = new clsPropActionsDesc(ID_CurAction, false, null);
			propDescs[ID_CurAction].bReadOnly = true;
			propDescs[ID_CurAction].bRuntimeReadOnly = true;

			// Index starts at -1, meaning nothing is selected.
			propDescs[ID_CurIndex] = new clsPropertyDesc(ID_CurIndex, false, -1);

			// Both constructors reach this with array still null, so the property starts empty,
			// and the list is then taken back from the property's core value so that field and
			// property start out matching.
			propDescs[ID_Actions] = new PropActionsDesc(ID_Actions, false, array);
			array = propDescs[ID_Actions].objProperty.getCoreValue() as ArrayList;

			propDescs[ID_Loop] = new clsPropBoolDesc(ID_Loop, false, false);

			propDescs[ID_Shuffled] = new clsPropBoolDesc(ID_Shuffled, false, false);
			propDescs[ID_Shuffled].bReadOnly = true;
			propDescs[ID_Shuffled].bRuntimeReadOnly = true;


			clsProperty.AssignOwner(this);
		}

//---------------------------------------
// IProperty
//---------------------------------------

		public clsPropertyDesc this[int index]
		{
			// Before returning a descriptor, the indexer refreshes computed values: Count from the
			// list size, SelectedAction from the item at Index mapped through orderList, Actions
			// from the list itself, and Shuffled from whether orderList is set. When Index is out
			// of range, SelectedAction keeps its previous value. An out-of-range index gives null.
			get
			{
				clsPropertyDesc pDesc = null;
				if(index >=0 && index < propDescs.Length)
				{
					pDesc = propDescs[index];

					switch(index)
					{
						case ID_Count:
							if(array == null)
							{
								pDesc.objProperty.setProperty(0);
							}
							else
							{
								pDesc.objProperty.setProperty(array.Count);
							}
							break;
						case ID_CurAction:
						{
							if(array != null)
							{
								int id  = clsProperty.ToInt(propDescs[ID_CurIndex].objProperty.getCoreValue());
								if(id >=0 && id < array.Count)
								{
									if(orderList != null)
										pDesc.objProperty.setTypeAndValue(array[orderList[id]]);
									else
										pDesc.objProperty.setTypeAndValue(array[id]);
								}
							}
						}
							break;
						case ID_Actions:
							{
								pDesc.objProperty.setTypeAndValue(array);
							}
							break;
						case ID_Shuffled:
							pDesc.objProperty.setProperty(orderList == null? false : true);
							break;
						default:
							break;
					}
				}
				return pDesc;
			}
		}

		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{

			// Every valid index marks the performer changed, whichever property it is. Exceptions
			// are swallowed, so steps already done before a failure stay in place.
			if(index >= 0 && index < PropertyCount)
			{
				try
				{
					switch(index)
					{
						// Writing SelectedAction, only while bLoaded is set, puts rawData at the
						// selected view position, or appends it when the list is null or Index is
						// past the end, and then moves Index to it; appending clears the shuffle.
						// Example with 3 items and Index 5: the item lands at 3 and Index becomes
						// 3. A negative Index ignores the write.
						case ID_CurAction:
							if(bLoaded)
							{

								int nIndex = clsProperty.ToInt(propDescs[ID_CurIndex].objProperty.getCoreValue());
								if(nIndex >=0)
								{
									if(array == null)
									{
										array = new System.Collections.ArrayList();
										nIndex = array.Add(rawData);
										orderList = null;
									}
									else
									{
										if(nIndex < array.Count)
										{
											if(orderList != null)
												array[orderList[nIndex]] = rawData;
											else
												array[nIndex] = rawData;
										}
										else
										{
											nIndex = array.Add(rawData);
											orderList = null;
										}
									}
									
									propDescs[ID_CurIndex].objProperty.setProperty(nIndex);
								}
							}
							break;
						case ID_Actions:
							// Replacing the Actions value swaps in the property's list and drops
							// the shuffle, while Index is left as it is.
							array = propDescs[ID_Actions].objProperty.getCoreValue() as ArrayList;
							orderList = null;
							break;
					}

					Changed = true;
				}
				catch{}
			}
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
			if(index >= 0 && index < PROPNames.Length)
				return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
			return "";
		}
		public string GetPropertyDesc(int index)
		{
			if(index >= 0 && index < PROPDescs.Length)
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
			return "";
		}
		public clsPropertyDesc GetDescObject(int index)
		{
			if(propDescs != null)
				if(index >= 0 && index < propDescs.Length)
					return propDescs[index];
			return null;
		}

		public bool Changed
		{
			set
			{
				// Writes are ignored in run mode, so only design-time edits mark the performer
				// dirty.
				if(!clsAppGlobals.RunMode)
					bDirty = value;
			}
			get
			{
				return bDirty;
			}
		}

		/// <summary>
		/// Multi-valued properties are set under key. OnPropertyChange runs only when the property
		/// reports that it accepted the value, and it receives the value as passed in.
		/// </summary>
		public void setProperty(int index, object key, object oValue)
		{
			if(index >= 0 && index < propDescs.Length)
			{
				bool result;
				if(propDescs[index].objProperty.IsMultipleValued())
					result = propDescs[index].objProperty.setProperty(key, oValue);
				else
					result = propDescs[index].objProperty.setProperty(oValue);

				if(result)
				{
					bool ignore = false;
					((IProperties)this).OnPropertyChange(index, oValue, ref ignore);
				}
			}
		}

		public object getProperty(int index, object key)
		{
			// Goes through the indexer so that computed properties such as Count and Shuffled are
			// refreshed before they are read.
			clsPropertyDesc pDesc = ((IProperties)this)[index];

			if(pDesc != null)
				if(pDesc.objProperty.IsMultipleValued())
					return pDesc.objProperty.getCoreValue(key);
				else
					return pDesc.objProperty.getCoreValue();
			return null;
		}


		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			clsPerformerSerializer ss = new clsPerformerSerializer(this);
			ss.Save(info, context);
		}
		/// <summary>
		/// Init must run first so that propDescs and the events exist for the serializer to fill;
		/// pulling the list out of the Actions property is done by OnDeserialize.
		/// </summary>
		protected ActionArray(SerializationInfo info, StreamingContext context)		
		{
			Init();
			clsPerformerSerializer ss = new clsPerformerSerializer(this);
			ss.Load(info, context);
		}
//IUIResource
		private static void InitUIRes()
		{
			// Each catalog is keyed by CatID, TYPENAME and its own base number, and seeded with
			// the English defaults. The type catalog holds two entries, the name at 0 and the
			// description at 1, as read by StaticTypeName and StaticDescription.
			objUIType = new clsUIMessages(2, CatID, TYPENAME, 0, TYPENAME);
			objUIType.SetDefault(0, TYPENAME);
			objUIType.SetDefault(1, sDesc);
			objUIProperty = new clsUIMessages(PropertyCount, CatID, TYPENAME, 100, "Properties");
			objUIPropertyDesc = new clsUIMessages(PropertyCount, CatID, TYPENAME, 300, "Property descriptions");
			ushort it=0;
			for(;it < PropertyCount; it++)
			{
				objUIProperty.SetDefault(it, PROPNames[it]);
				objUIPropertyDesc.SetDefault(it, PROPDescs[it]);
			}

			objUIEvent = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 600, "Events");
			objUIEventDesc = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 800, "Event descriptions");
			it=0;
			for(;it < eventCount; it++)
			{
				objUIEvent.SetDefault(it, EventNames[it]);
				objUIEventDesc.SetDefault(it, EventDescs[it]);
			}

			objUIMethod = new clsUIMessages(MethodCount, CatID, TYPENAME, 1000, "Method");
			objUIMethodDesc = new clsUIMessages(MethodCount, CatID, TYPENAME, 1200, "Method descriptions");
			it=0;
			for(;it < MethodCount; it++)
			{
				// Reads objMethods, so initMethodEventNames must already have filled every slot
				// from 0 to MethodCount-1.
				objUIMethod.SetDefault(it, objMethods[it].MethodName);
				objUIMethodDesc.SetDefault(it, objMethods[it].MethodDesc);
			}
		}
		public IUIText [] GetUITexts()
		{
			// Returns the seven shared catalogs in a fixed order: type, property names, property
			// descriptions, event names, event descriptions, method names, method descriptions.
			IUIText [] aaa = new IUIText[7];
			aaa[0] = objUIType;
			aaa[1] = objUIProperty;
			aaa[2] = objUIPropertyDesc;
			aaa[3] = objUIEvent;
			aaa[4] = objUIEventDesc;
			aaa[5] = objUIMethod;
			aaa[6] = objUIMethodDesc;
			return aaa;
		}
		/// <summary>
		/// No extra files are listed; the result is an empty string.
		/// </summary>
		public string DistributionFiles()
		{
			string aa = "";
			return aa;
		}
//---------------------------------------------------------------------------
	}
}
