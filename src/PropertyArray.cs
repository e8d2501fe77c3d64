/*
 * Implements a performer that keeps a list of references to other performers' properties
 * (clsPerformerProp), with a selection Index, navigation, shuffling and conversion of all item
 * values to and from one delimited string. The static constructor builds the shared name tables,
 * the method catalog and the localized UI text, while each instance builds its own property
 * descriptors (propDescs) and two event slots. Runtime actions arrive in DO, which switches on the
 * method ID, edits the array field, the optional orderList permutation and the Index descriptor,
 * and fires PastFirst or PastLast at the ends. Reads through the indexer recompute derived
 * properties from that state, and writes through setProperty flow into OnPropertyChange, which
 * pushes changes back into the list.
 */
namespace CyvoLix
{
	using System;
	using System.Collections;
	using System.Diagnostics;
	using System.Drawing;
	using System.Resources;
	using System.Windows.Forms;
	using System.Runtime.Serialization;


	/// <summary>
	/// Static tables (names, methods, UI messages) are shared by every instance; array, orderList
	/// and propDescs belong to each instance. A logical item position i means array[orderList[i]]
	/// when orderList is set and array[i] otherwise. DO, Items and the indexer apply this mapping
	/// for position-based reads and replacements. exportProperties and importValues walk storage
	/// order instead.
	/// </summary>
	[Serializable()] public class PropertyArray: IPerformer, Iepid, IProperties, System.Runtime.Serialization.ISerializable, IUIResource
	{
		private const short VERSION = 1;

		/// <summary>
		/// Backing list of items; null means no list yet, and ItemCount, Items and DO treat null as
		/// empty. AppendItem, MakePropertyArray and Insert add only clsPerformerProp entries.
		/// ReplaceItem and SelectedProperty writes can place null or other values in a slot.
		/// </summary>
		protected System.Collections.ArrayList array = null;
		/// <summary>
		/// Optional permutation for the shuffled view: shuffle builds it with one entry per item,
		/// and orderList[i] is the storage index shown at logical position i. Null means natural
		/// order, and the Shuffled property reports whether it is set. Appending or inserting
		/// resets it to null, and removal rebuilds it.
		/// </summary>
		protected int[] orderList = null;
		/// <summary>
		/// Gates the SelectedProperty and Values handlers in OnPropertyChange; while it is false,
		/// writes to those two properties change only their descriptors.
		/// </summary>
		protected bool bLoaded = false;

		/// <summary>
		/// Order matters here: InitUIRes copies its default texts from PROPNames, EventNames,
		/// EventDescs and objMethods, so the two init calls that fill those tables must run before
		/// it.
		/// </summary>
		static PropertyArray()
		{
			System.Resources.ResourceManager rm = new ResourceManager(typeof(FRMRES));
			DefImg = (Image)rm.GetObject("picPropertyArray.Image");
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}

		public PropertyArray()
		{
			Init();
		}

		/// <summary>
		/// Shared by both constructors; the serialization constructor also runs it before loading,
		/// so that propDescs and EPevents exist.
		/// </summary>
		private void Init()
		{
			initPropertyTypes();
			initEvents();
		}

		/// <summary>
		/// Loaded once from FRMRES in the static constructor and returned by TypeIcon and, as the
		/// fallback, by ImageIcon.
		/// </summary>
		private static Image DefImg;

		private Image instImg = null;

		public static Image TypeIcon
		{
			get
			{
				return DefImg;
			}
		}

		private static string TYPENAME = "PropertyArray";
		private static string sDesc = "This performer holds an array of properties. Your applications may choose from which property to get value. All properties in the array may be exported as a line of text and save it in a text file. The exported text can be read back and re-assigned to the properties in the array. A sample application, CallSample, demonstrates its uses.";

		public string StaticCategory
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, 0);
			}
		}

		/// <summary>
		/// The getter returns localized entry 0 of objUIType; the setter only replaces the static
		/// TYPENAME field, which all instances share.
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

		public string StaticParentCategory
		{
			get
			{
				return ("");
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

		/// <summary>
		/// A per-instance image takes precedence; setting it to null makes the getter return the
		/// shared DefImg again.
		/// </summary>
		public Image ImageIcon
		{
			get
			{
				if (instImg != null)
				{
					return instImg;
				}
				return DefImg;
			}
			set
			{
				instImg = value;
			}
		}

		/// <summary>
		/// Stored in the Name descriptor, and a null value reads back as an empty string. The
		/// setter also flags the object as changed, which Changed ignores in run mode.
		/// </summary>
		public string InstanceName
		{
			get
			{
				object o = propDescs[(int)ID_Name].objProperty.getCoreValue();
				if (o == null)
				{
					return "";
				}
				else
				{
					return o.ToString();
				}
			}
			set
			{
				propDescs[(int)ID_Name].objProperty.setProperty(value);
				((IProperties)this).Changed = true;
			}
		}

		private int nParentID = 0;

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

		/// <summary>
		/// Two events, PastFirst (ID 100) and PastLast (ID 101). EventIDtoIndex maps an ID to its
		/// slot by subtracting IDE_PastFirst, so the two ID constants must stay consecutive and in
		/// the same order as EventNames and EPevents.
		/// </summary>
		private static short eventCount = 2;
		private const int IDE_PastFirst = 100;
		private static string[] EventNames = new string[(int)eventCount];
		private static string[] EventDescs = new string[(int)eventCount];

		/// <summary>
		/// Method IDs double as indexes into objMethods and into the UI method text groups, and DO
		/// switches on them. MethodCount must stay one more than the highest ID (18 + 1 = 19).
		/// </summary>
		private const int IDM_SetProp = 0;
		private const int IDM_AssignActs = 1;
		private const int IDM_Append = 2;
		private const int IDM_Insert = 3;
		private const int IDM_ReplaceItem = 4;
		private const int IDM_Remove = 5;
		private const int IDM_RemoveAll = 6;
		private const int IDM_Switch = 7;
		private const int IDM_Select = 8;
		private const int IDM_SelFirst = 9;
		private const int IDM_SelNext = 10;
		private const int IDM_SelPrev = 11;
		private const int IDM_SelLast = 12;
		private const int IDM_SearchName = 13;
		private const int IDM_RandSelect = 14;
		private const int IDM_Shuffle = 15;
		private const int IDM_Unshuffle = 16;
		private const int IDM_ExecuteAll = 17;
		private const int IDM_SetValues = 18;
		private const int MethodCount = 19;

		private const int IDE_PastLast = 101;

		/// <summary>
		/// One method catalog shared by every instance; getMethod rebinds its owner on each call.
		/// </summary>
		private static clsMethod[] objMethods = new clsMethod[MethodCount];

		private IEPUIDesigner grpOwner = null;

		/// <summary>
		/// Fills the static event tables and builds each clsMethod with its ID, parameter count and
		/// parameter descriptors. These names and descriptions become the default texts that
		/// InitUIRes registers, and DO reads the parameters in the order declared here.
		/// </summary>
		private static void initMethodEventNames()
		{
			// event names and descriptions

			EventNames[0] = "PastFisrt";
			EventDescs[0] = "Occurs when the first item is selected and the SelectPrevious method is called, or the Select method is called with an index less than 0.";

			EventNames[1] = "PastLast";
			EventDescs[1] = "Occurs when the last item is selected and the SelectNext method is called, or the Select method is called with an index larger than or equal to the number of the items";

			// method names and descriptions

			objMethods[0] = new clsMethodSetProp("Set property", "Change the property of this object", 0, 2);
			objMethods[0].setParamDesc(0, "Property", "The property to change");
			clsPropPerformerPropDesc p = new clsPropPerformerPropDesc();
			p.bRestrictToOwner = true;
			p.nAttributes = 2;
			p.bAllowInPlaceEdit = false;
			objMethods[0].setParameterType(0, p);
			objMethods[0].setParamDesc(1, "Value", "The value to set the property to");
			objMethods[0].setParameterType(1, new clsPropertyDesc());
			objMethods[1] = new clsMethod("AssignActions", "Assign actions to an event.", 1, 2);
			objMethods[1].setParamDesc(0, "Event", "The event to assign the actions to.");
			// The event parameter defaults to an event ID of IDE_PastFirst, owned by a
			// clsPerformer whose control and page IDs are 0.
			clsEventID id = new clsEventID();
			clsPerformer p2 = new clsPerformer();
			p2.ControlID = 0;
			p2.PageID = 0;
			id.EventID = IDE_PastFirst;
			id.EventOwner = p2;
			clsPropEventDesc p3 = new clsPropEventDesc(0, false, id);
			p3.bWritableEvent = false;
			objMethods[1].setParameterType(0, p3);
			objMethods[1].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
			objMethods[1].setParameterType(1, new clsPropActionsDesc(1, false, null));
			// Append
			objMethods[2] = new clsMethod("AppendItem", "Append an item to the end of the item list", 2, 1);
			objMethods[2].setParamDesc(0, "Item", "The item to append.");
			objMethods[2].setParameterType(0, new clsPropPerformerPropDesc(0, false, null));
			// Insert
			objMethods[3] = new clsMethod("InsertItem", "Insert an item to a specified location", 3, 2);
			objMethods[3].setParamDesc(0, "Item", "The item to insert.");
			objMethods[3].setParameterType(0, new clsPropPerformerPropDesc(0, false, null));
			objMethods[3].setParamDesc(1, "Index", "The location to insert the item.");
			objMethods[3].setParameterType(1, new clsPropertyDesc(1, false, 0));
			// Replace
			objMethods[4] = new clsMethod("ReplaceItem", "Replace the selected item with a new item", 4, 1);
			objMethods[4].setParamDesc(0, "Item", "The new item to replace the selected item.");
			objMethods[4].setParameterType(0, new clsPropPerformerPropDesc(0, false, null));
			// Remove
			objMethods[5] = new clsMethod("RemoveItem", "Remove an item from the item list", 5, 1);
			objMethods[5].setParamDesc(0, "Index", "The index of the item to be removed.");
			objMethods[5].setParameterType(0, new clsPropertyDesc(0, false, 0));
			// RemoveAll
			objMethods[6] = new clsMethod("Clear", "Remove all items.", 6, 0);
			// Switch
			objMethods[7] = new clsMethod("SwitchItems", "Switch items", 7, 2);
			objMethods[7].setParamDesc(0, "Index1", "The first index for switching the item.");
			objMethods[7].setParameterType(0, new clsPropertyDesc(0, false, -1));
			objMethods[7].setParamDesc(1, "Index2", "The second index for switching the item.");
			objMethods[7].setParameterType(1, new clsPropertyDesc(0, false, -1));
			// Select
			objMethods[8] = new clsMethod("SelectItem", "Selects the specified item.", 8, 1);
			objMethods[8].setParamDesc(0, "Index", "The index of the item to be selected. 0 indicates the first item, 1 indicates the second item, and so on.");
			objMethods[8].setParameterType(0, new clsPropertyDesc(0, false, 0));
			// First
			objMethods[9] = new clsMethod("SelectFirst", "Select the first item in the list.", 9, 0);
			// Next
			objMethods[IDM_SelNext] = new clsMethod("SelectNext", "Select the next item in the list. If the selected item is the last item when this method is called, a PastLast event is fired and no item will be selected.", IDM_SelNext, 0);
			// Prev
			objMethods[IDM_SelPrev] = new clsMethod("SelectPrev", "Select the previous item in the list. If the selected item is the first item when this method is called, a PastFirst event is fired and no item will be selected.", IDM_SelPrev, 0);
			// Last
			objMethods[IDM_SelLast] = new clsMethod("SelectLast", "Select the last item in the list", IDM_SelLast, 0);
			// SearchName
			objMethods[IDM_SearchName] = new clsMethod("SearchName", "Search the list by property name. If a property is found, that property is selected. If no property is found, no property is selected.", IDM_SearchName, 2);
			objMethods[IDM_SearchName].setParamDesc(0, "Name", "The property name to be searched for");
			objMethods[IDM_SearchName].setParameterType(0, new clsPropertyDesc(0, false, ""));
			objMethods[IDM_SearchName].setParamDesc(1, "FromBeginning", "Set it to true to start the search from the first property. Set it to false to start the search from the next property of the currently selected action.");
			objMethods[IDM_SearchName].setParameterType(1, new clsPropBoolDesc(0, false, true));
			// The ExecuteAll action parameter has its clsPropActions usage set to
			// enumTaskSelect.ACTION before it is attached to the method.
			clsPropActionsDesc act = new clsPropActionsDesc(0, false, null);
			clsPropActions act2 = act.objProperty as clsPropActions;
			act2.usage = enumTaskSelect.ACTION;
			objMethods[IDM_ExecuteAll] = new clsMethod("ExecuteAll", "Execute the action by all property. It goes from the first property to the last property, selects each property as the current property and execute the action.", IDM_ExecuteAll, 1);
			objMethods[IDM_ExecuteAll].DefineParameter(0, "Action", "The action to be executed", act);
			objMethods[IDM_RandSelect] = new clsMethod("RandomlySelect", "Set the Index property to a random position.", IDM_RandSelect, 0);
			objMethods[IDM_Shuffle] = new clsMethod("Shuffle", "Randomly change the order of the array items. Every time this method is called a new order is generated. The Shuffled property turns to True after calling this method.", IDM_Shuffle, 0);
			objMethods[IDM_Unshuffle] = new clsMethod("RestoreOrder", "Restore the array items to its original order and thus remove the shuffling. The Shuffled property will become False after calling this method.", IDM_Unshuffle, 0);
			objMethods[IDM_SetValues] = new clsMethod("SetValues", "Use a delimited string as property values.", IDM_SetValues, 1);
			objMethods[IDM_SetValues].DefineParameter(0, "Values", "This is a delimited string to be used as property values.", new clsPropertyDesc(0, false, ""));
		}

		/// <summary>
		/// Example: 100 gives 0 and 101 gives 1, while 102 or higher gives -1. An ID below 100
		/// gives a negative value that is returned as is, so callers must treat any negative result
		/// as no event, as getEventByID and the name lookups do.
		/// </summary>
		public static int EventIDtoIndex(int ID)
		{
			int index = ID - IDE_PastFirst;
			if (index >= eventCount)
			{
				index = -1;
			}
			return index;
		}

		/// <summary>
		/// Per-instance event slots, indexed as EventIDtoIndex returns them. initEvents puts
		/// ePastFirst at 0 and ePastLast at 1, and SetEventObject may replace them. DO fires
		/// ePastFirst and ePastLast directly rather than through these slots.
		/// </summary>
		private IEvent[] EPevents = new IEvent[(int)eventCount];
		private clsEPEvent ePastFirst = new clsEPEvent(IDE_PastFirst);
		private clsEPEvent ePastLast = new clsEPEvent(IDE_PastLast);

		private void initEvents()
		{
			EPevents[0] = ePastFirst;
			EPevents[1] = ePastLast;
		}

		/// <summary>
		/// Builds a fresh permutation of 0..Count-1 by swapping each position with a randomly
		/// chosen position from the whole range. With fewer than two items, orderList stays null
		/// and Shuffled reads False. Items in array are not moved.
		/// </summary>
		protected void shuffle()
		{
			// Clearing first means a call with no list, or with one item, also removes an earlier
			// shuffle.
			orderList = null;
			if (array != null)
			{
				if (array.Count > 1)
				{
					int n, newpos;
					int newBound = array.Count;
					orderList = new int[array.Count];
					int i;
					for (i = 0; i < orderList.Length; i++)
					{
						orderList[i] = i;
					}
					System.Random r = new Random();
					for (i = 0; i < orderList.Length; i++)
					{
						newpos = r.Next(newBound);
						n = orderList[i];
						orderList[i] = orderList[newpos];
						orderList[newpos] = n;
					}
				}
			}
		}

		/// <summary>
		/// Number of items. Unlike Count, which returns the number of properties (9).
		/// </summary>
		public int ItemCount
		{
			get
			{
				if (array == null)
				{
					return 0;
				}
				return (array.Count);
			}
		}

		/// <summary>
		/// Takes a logical position and maps it through orderList. Returns null when there is no
		/// list or when the index is outside 0..Count-1.
		/// </summary>
		public object Items(int Index)
		{
			if (array == null)
			{
				return null;
			}
			else if (Index < 0 || Index >= array.Count)
			{
				return null;
			}
			else
			{
				if (orderList != null)
				{
					return array[orderList[Index]];
				}
				else
				{
					return array[Index];
				}
			}
		}

		/// <summary>
		/// Replaces the list with a new one that holds only the clsPerformerProp entries of ss, in
		/// order; other entries are skipped. The Properties descriptor is not written here, because
		/// the indexer copies array into it on the next read.
		/// </summary>
		public void MakePropertyArray(object[] ss)
		{
			array = new ArrayList();
			if (ss != null)
			{
				for (int i = 0; i < ss.Length; i++)
				{
					if (ss[i] is clsPerformerProp)
					{
						array.Add(ss[i]);
					}
				}
				orderList = null;
			}
		}

		/// <summary>
		/// Accepts either an object[] or a single value. For example, [propA, "x", propB] appends
		/// propA and then propB, and a value that is neither an array nor a clsPerformerProp adds
		/// nothing. New items go to the end of storage, and any shuffle is dropped.
		/// </summary>
		public void AppendItem(object v)
		{
			if (array == null)
			{
				array = new ArrayList();
				orderList = null;
			}
			object[] arr = v as object[];
			if (arr != null)
			{
				for (int i = 0; i < arr.Length; i++)
				{
					if (arr[i] is clsPerformerProp)
					{
						array.Add(arr[i]);
					}
				}
				orderList = null;
			}
			else if (v is clsPerformerProp)
			{
				array.Add(v);
				orderList = null;
			}
		}

		/// <summary>
		/// Resolves the task through clsAppGlobals.OnLoadEventHandler. If a task comes back, it
		/// runs once per item with Index set to positions 0 through count-1 in turn, so the task
		/// can read SelectedProperty for each item. The count is taken once, before the loop, and
		/// Index is left at the last position afterwards. Nothing runs when the handler is unset or
		/// returns null.
		/// </summary>
		protected void actOnAll(clsPerformerActions acts, object sender, EPSTDEventArgs e)
		{
			if (clsAppGlobals.OnLoadEventHandler != null)
			{
				clsTask t = clsAppGlobals.OnLoadEventHandler(!acts.bIsTask, acts.ActionID);
				if (t != null)
				{
					int count = this.ItemCount;
					for (int i = 0; i < count; i++)
					{
						propDescs[ID_CurIndex].objProperty.setProperty(i);
						// Sleep(0) yields the rest of the time slice to other ready threads
						// between items.
						System.Threading.Thread.Sleep(0);
						clsTask.OnExecuteTask(t, sender, e, e.EventID, null);
					}
				}
			}
		}

		/// <summary>
		/// Joins the current value of each stored item in storage order, not shuffled order, and
		/// stores the result in the Values descriptor. An empty Delimiter falls back to a comma.
		/// Example: values 12, 16 and 29 with delimiter ';' give "12;16;29". A slot that is not a
		/// clsPerformerProp contributes an empty field, so a null middle item gives "12;;29".
		/// </summary>
		private void exportProperties()
		{
			string str = "";
			if (array != null)
			{
				clsPerformerProp p;
				string delim = clsProperty.ToString(propDescs[ID_Delimiter].objProperty.getCoreValue());
				if (delim.Length == 0)
				{
					delim = ",";
				}
				int count = array.Count;
				int i;
				for (i = 0; i < count; i++)
				{
					// A delimiter goes before every item after the first, judged by the item
					// position, so leading items whose values are empty still keep their separator.
					if (i > 0)
					{
						str += delim;
					}
					p = array[i] as clsPerformerProp;
					if (p != null)
					{
						str += clsProperty.ToString(p.GetValue());
					}
				}
			}
			propDescs[ID_Values].objProperty.setTypeAndValue(str);
		}

		/// <summary>
		/// The reverse of exportProperties. It pops one field per stored item, in storage order,
		/// and writes that field to the item with setProperty. Example: "5;6" with ';' over three
		/// items sets 5, then 6, then "" on the third, because pop returns "" once the text is used
		/// up. Fields beyond the item count are ignored, and nothing happens when there is no list.
		/// </summary>
		private void importValues()
		{
			if (array != null)
			{
				string str;
				clsPerformerProp p;
				string delim = clsProperty.ToString(propDescs[ID_Delimiter].objProperty.getCoreValue());
				if (delim.Length == 0)
				{
					delim = ",";
				}
				string s = clsProperty.ToString(propDescs[ID_Values].objProperty.getCoreValue());
				int count = array.Count;
				int i;
				for (i = 0; i < count; i++)
				{
					str = pop(ref s, delim);
					p = array[i] as clsPerformerProp;
					if (p != null)
					{
						p.setProperty(str);
					}
				}
			}
		}

		/// <summary>
		/// Removes the first field and its delimiter from s and returns the field. Examples with
		/// ';': "12;16" returns "12" and leaves "16"; ";29" returns "" and leaves "29"; "12;"
		/// returns "12" and leaves ""; "29" returns "29" and leaves "". An empty s returns "".
		/// </summary>
		private string pop(ref string s, string d)
		{
			if (s.Length == 0)
			{
				return "";
			}
			string ret;
			int pos = s.IndexOf(d);
			if (pos < 0)
			{
				ret = s;
				s = "";
				return ret;
			}
			else if (pos == 0)
			{
				s = s.Substring(d.Length);
				return "";
			}
			else
			{
				ret = s.Substring(0, pos);
				pos += d.Length;
				if (pos >= s.Length)
				{
					s = "";
				}
				else
				{
					s = s.Substring(pos);
				}
				return ret;
			}
		}

		/// <summary>
		/// Entry point for runtime actions. It switches on objAction.nMethodID and reads parameters
		/// from objAction.methodParams in the order initMethodEventNames declared them. Any
		/// exception is caught and handed to clsAppGlobals.NotifyException, and state changes made
		/// before the exception stay in place.
		/// </summary>
		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
			try
			{
				int index;
				switch (objAction.nMethodID)
				{
					case IDM_SetProp:
						// The first parameter must be a clsPropPerformerProp whose value is a
						// clsPerformerProp. Its PropertyID picks which property of this object to
						// set, and its AdditionalID serves as the key both for multi-valued
						// properties and for reading the value parameter.
						clsPropPerformerProp p1 = objAction.methodParams[0] as clsPropPerformerProp;
						clsPerformerProp p2 = objAction.methodParams[0].getValue() as clsPerformerProp;
						if ((p1 != null) && (p2 != null))
						{
							((IProperties)this).setProperty(p2.PropertyID, p2.AdditionalID, objAction.methodParams[1].getCoreValue(p2.AdditionalID));
						}
						break;
					case IDM_AssignActs:
						// Looks up the event by ID, resolves the actions into a task and sets that
						// task on the event's base event. When OnLoadEventHandler is unset,
						// nothing changes; a null task returned by the handler is passed to
						// setTask as is.
						clsEventID evid = objAction.methodParams[0].getCoreValue() as clsEventID;
						if (evid != null)
						{
							clsPerformerActions acts = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
							if (acts != null)
							{
								IEvent ev = ((IPerformer)this).getEventByID(evid.EventID);
								if (ev != null && clsAppGlobals.OnLoadEventHandler != null)
								{
									clsTask t = clsAppGlobals.OnLoadEventHandler(!acts.bIsTask, acts.ActionID);
									ev.getBaseEvent().setTask(t);
								}
							}
						}
						break;
					case IDM_Append:
						// Delegates to AppendItem, so an array of items can be appended in one
						// call.
						this.AppendItem(objAction.methodParams[0].getValue());
						break;
					case IDM_Insert:
						// Negative indexes are ignored. An index at or past the end appends, and
						// with no list the item starts a new one whatever the index. The index is
						// applied to storage directly, and orderList is cleared even when the
						// value was not a clsPerformerProp.
						index = clsProperty.ToInt(objAction.methodParams[1].getCoreValue());
						if (index >= 0)
						{
							object o = objAction.methodParams[0].getValue();
							if (o is clsPerformerProp)
							{
								if (array == null)
								{
									array = new ArrayList();
									array.Add(o);
								}
								else if (index < array.Count)
								{
									array.Insert(index, o);
								}
								else
								{
									array.Add(o);
								}
							}
							orderList = null;
						}
						break;
					case IDM_ReplaceItem:
						if (array != null)
						{
							// Targets the selected item (the Index property), mapped through
							// orderList to its storage slot. A new value that is not a
							// clsPerformerProp sets the slot to null instead of keeping the old
							// item. An Index outside the list does nothing.
							index = clsProperty.ToInt(propDescs[PropertyArray.ID_CurIndex].objProperty.getCoreValue());
							if (index >= 0 && index < array.Count)
							{
								object o = objAction.methodParams[0].getValue();
								if (o is clsPerformerProp)
								{
									if (orderList != null)
									{
										array[orderList[index]] = o;
									}
									else
									{
										array[index] = o;
									}
								}
								else
								{
									if (orderList != null)
									{
										array[orderList[index]] = null;
									}
									else
									{
										array[index] = null;
									}
								}
							}
						}
						break;
					case IDM_Remove:
						if (array != null)
						{
							// The index is a logical position. Without a shuffle, the item is
							// removed directly. With one, the storage item is removed and the
							// permutation is rebuilt by dropping the entry at that position and
							// then decrementing every storage index above the removed one.
							// Example: orderList [2,0,3,1] and position 1 remove storage item 0,
							// and [2,3,1] becomes [1,2,0].
							index = clsProperty.ToInt(objAction.methodParams[0].getCoreValue());
							if (index >= 0 && index < array.Count)
							{
								if (orderList != null)
								{
									int removed = orderList[index];
									array.RemoveAt(removed);
									// Fewer than two items need no permutation, so the shuffle is
									// dropped.
									if (array.Count < 2)
									{
										orderList = null;
									}
									else
									{
										int[] ordList = new int[orderList.Length - 1];
										for (int i = 0; i < orderList.Length; i++)
										{
											if (i < index)
											{
												ordList[i] = orderList[i];
											}
											else if (i > index)
											{
												ordList[i - 1] = orderList[i];
											}
										}
										for (int i = 0; i < ordList.Length; i++)
										{
											if (ordList[i] > removed)
											{
												ordList[i]--;
											}
										}
										orderList = ordList;
									}
								}
								else
								{
									array.RemoveAt(index);
								}
							}
						}
						break;
					case IDM_RemoveAll:
						// Drops the list reference itself, so the Properties descriptor picks up
						// null on its next read, and Index becomes -1.
						array = null;
						propDescs[ID_CurIndex].objProperty.setProperty(-1);
						orderList = null;
						break;
					case IDM_Switch:
						// Both indexes are logical positions; they must differ and both fall
						// inside the list, or nothing happens. With a shuffle, the swap is done on
						// the storage slots those positions map to, so the exchange stays in
						// storage after RestoreOrder.
						index = clsProperty.ToInt(objAction.methodParams[0].getCoreValue());
						if (index >= 0 && index < ItemCount)
						{
							int index2 = clsProperty.ToInt(objAction.methodParams[1].getCoreValue());
							if (index2 != index && index2 >= 0 && index2 < array.Count)
							{
								if (orderList != null)
								{
									object o = array[orderList[index]];
									array[orderList[index]] = array[orderList[index2]];
									array[orderList[index2]] = o;
								}
								else
								{
									object o = array[index];
									array[index] = array[index2];
									array[index2] = o;
								}
							}
						}
						break;
					case IDM_Select:
						// An out-of-range request clears the selection to -1 and then fires
						// PastFirst for a negative index, or PastLast for one at or past
						// ItemCount, so handlers see Index already at -1. Example with 3 items: 2
						// selects the last item, while 3 gives -1 and PastLast.
						index = clsProperty.ToInt(objAction.methodParams[0].getCoreValue());
						if (index < 0)
						{
							propDescs[ID_CurIndex].objProperty.setProperty(-1);
							ePastFirst.epHandler(this, new EventArgs());
						}
						else if (index >= ItemCount)
						{
							propDescs[ID_CurIndex].objProperty.setProperty(-1);
							ePastLast.epHandler(this, new EventArgs());
						}
						else
						{
							propDescs[ID_CurIndex].objProperty.setProperty(index);
						}
						break;
					case IDM_SelFirst:
						// An empty or missing list sets Index to -1, and no event fires;
						// SelectLast below behaves the same way.
						if (ItemCount > 0)
						{
							propDescs[ID_CurIndex].objProperty.setProperty(0);
						}
						else
						{
							propDescs[ID_CurIndex].objProperty.setProperty(-1);
						}
						break;
					case IDM_SelNext:
						// Does nothing when there are no items. From a negative Index (nothing
						// selected) it moves to 0. From the last position it stays there, or wraps
						// to 0 when Loop is true, and PastLast fires in both cases after Index is
						// written. Example with 3 items and Index 2: Loop false keeps 2, and Loop
						// true gives 0.
						if (array != null && array.Count > 0)
						{
							bool bPast = false;
							index = clsProperty.ToInt(propDescs[ID_CurIndex].objProperty.getCoreValue());
							if (index < 0)
							{
								index = 0;
							}
							else if (index < array.Count - 1)
							{
								index++;
							}
							else
							{
								if (clsProperty.ToBool(propDescs[ID_Loop].objProperty.getCoreValue()))
								{
									index = 0;
								}
								else
								{
									index = array.Count - 1;
								}
								bPast = true;
							}
							propDescs[ID_CurIndex].objProperty.setProperty(index);
							if (bPast)
							{
								ePastLast.epHandler(this, new EventArgs());
							}
						}
						break;
					case IDM_SelPrev:
						// Does nothing when there are no items. A negative Index, or one at or
						// past the count, moves to the last item without an event. From 0 it stays
						// at 0, or wraps to the last item when Loop is true, and PastFirst fires
						// in both cases after Index is written.
						if (array != null && array.Count > 0)
						{
							bool bPast = false;
							index = clsProperty.ToInt(propDescs[ID_CurIndex].objProperty.getCoreValue());
							if (index < array.Count)
							{
								if (index < 0)
								{
									index = array.Count - 1;
								}
								else if (index == 0)
								{
									if (clsProperty.ToBool(propDescs[ID_Loop].objProperty.getCoreValue()))
									{
										index = array.Count - 1;
									}
									bPast = true;
								}
								else
								{
									index --;
								}
							}
							else
							{
								index = array.Count - 1;
							}
							propDescs[ID_CurIndex].objProperty.setProperty(index);
							if (bPast)
							{
								ePastFirst.epHandler(this, new EventArgs());
							}
						}
						break;
					case IDM_SelLast:
						if (ItemCount > 0)
						{
							index = array.Count - 1;
							propDescs[ID_CurIndex].objProperty.setProperty(index);
						}
						else
						{
							propDescs[ID_CurIndex].objProperty.setProperty(-1);
						}
						break;
					case IDM_SearchName:
					{
						string nm;
						// Compares, with exact and case-sensitive string equality, the name each
						// item's owning performer reports for its PropertyID against the
						// parameter, scanning logical positions. With FromBeginning false, the
						// scan starts after the current Index, or at 0 when nothing is selected;
						// for example, Index 1 starts the scan at 2. The first match becomes
						// Index, and no match sets Index to -1.
						string nmParam = clsProperty.ToString(objAction.methodParams[0].getCoreValue());
						bool bFromStart = clsProperty.ToBool(objAction.methodParams[1].getCoreValue());
						int startPos = 0;
						if (!bFromStart)
						{
							index = clsProperty.ToInt(propDescs[ID_CurIndex].objProperty.getCoreValue());
							if (index >= 0)
							{
								startPos = index + 1;
							}
						}
						bool bFound = false;
						clsPerformerProp p;
						index = this.ItemCount;
						for (int i = startPos; i < index; i++)
						{
							if (orderList != null)
							{
								p = array[orderList[i]] as clsPerformerProp;
							}
							else
							{
								p = array[i] as clsPerformerProp;
							}
							if (p != null)
							{
								IPerformer perf = p.Owner;
								if (perf != null)
								{
									nm = perf.GetPropertyName(p.PropertyID);
									if (nm == nmParam)
									{
										propDescs[ID_CurIndex].objProperty.setProperty(i);
										bFound = true;
										break;
									}
								}
							}
						}
						if (!bFound)
						{
							propDescs[ID_CurIndex].objProperty.setProperty(-1);
						}
						break;
					}
					case IDM_RandSelect:
						// Picks a logical position in 0..Count-1, using a new Random on each call.
						// An empty list leaves Index unchanged.
						if (array != null && array.Count > 0)
						{
							System.Random r = new Random();
							index = r.Next(array.Count);
							propDescs[ID_CurIndex].objProperty.setProperty(index);
						}
						break;
					case IDM_Shuffle:
						this.shuffle();
						break;
					case IDM_Unshuffle:
						// Discarding the permutation shows storage order again; Shuffle never
						// moved the items themselves.
						orderList = null;
						break;
					case IDM_ExecuteAll:
					{
						// Reads the parameter's value rather than its core value; anything other
						// than clsPerformerActions makes this action do nothing.
						clsPerformerActions acts = objAction.methodParams[0].getValue() as clsPerformerActions;
						if (acts != null)
						{
							actOnAll(acts, sender, e);
						}
						break;
					}
					case IDM_SetValues:
						// Stores the text in Values first, because importValues reads it back from
						// that descriptor, and then parses it into the items whatever bLoaded is.
						propDescs[ID_Values].objProperty.setTypeAndValue(clsProperty.ToString(objAction.methodParams[0].getCoreValue()));
						importValues();
						break;
				}
			}
			catch (Exception ex)
			{
				clsAppGlobals.NotifyException(this, ex);
			}
		}

		/// <summary>
		/// The index must be 0 or 1, the slot order of EPevents; any other value throws.
		/// </summary>
		public void SetEventObject(int index, IEvent ev)
		{
			EPevents[index] = ev;
		}

		public short Version
		{
			get
			{
				return VERSION;
			}
		}

		public void OnLanguageChange()
		{
		}

		public void setDefault()
		{
			string s = ((Iepid)this).InstanceName;
			propDescs[ID_Name].objProperty.setProperty(s);
		}

		/// <summary>
		/// Replays OnPropertyChange with null data for every property after Name, so that state
		/// kept outside the descriptors is rebuilt. In particular, the Properties case reloads
		/// array from its descriptor and clears orderList. Exceptions are swallowed.
		/// </summary>
		public void OnDeserialize()
		{
			try
			{
				bool bReload = false;
				for (int i = ID_Name + 1; i < PropertyCount; i++)
				{
					((IProperties)this).OnPropertyChange(i, null, ref bReload);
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

		public void OnClosing()
		{
			array = null;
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

		/// <summary>
		/// Returns the shared catalog entry after making this instance the owner of the method and
		/// of its parameter descriptors, and after refreshing its localized name and description.
		/// Because the entry is shared, its owner is whichever instance called last.
		/// </summary>
		public clsMethod getMethod(int index)
		{
			if (index < 0 || index >= MethodCount)
			{
				return null;
			}
			objMethods[index].owner = this;
			for (int i = 0; i < objMethods[index].ParamCount; i++)
			{
				objMethods[index].getParameterType(i).SetOwner(this);
			}
			objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)index), clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)index));
			return objMethods[index];
		}

		public System.Windows.Forms.DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
		{
			return DialogResult.Retry;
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
			if (Index < 0 || Index >= EPevents.Length)
			{
				return null;
			}
			else
			{
				return EPevents[Index];
			}
		}

		/// <summary>
		/// Returns null for any ID outside 100..101.
		/// </summary>
		public IEvent getEventByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);
			if (index < 0 || index >= EPevents.Length)
			{
				return null;
			}
			else
			{
				return EPevents[index];
			}
		}

		public string getEventNameByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);
			if (index >= 0 && index < EventNames.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)index);
			}
			else
			{
				return "";
			}
		}

		public string getEventDescByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);
			if (index >= 0 && index < EventDescs.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)index);
			}
			else
			{
				return "";
			}
		}

		private const ushort CatID = 87;

		/// <summary>
		/// Property IDs index propDescs, PROPNames, PROPDescs and the UI property texts.
		/// PropertyCount (9) must equal ID_Delimiter + 1, and a new property belongs at the end of
		/// this chain so that existing IDs keep their values.
		/// </summary>
		private const short ID_Name = 0;
		private const short ID_Count = ID_Name + 1;
		private const short ID_CurProp = ID_Count + 1;
		private const short ID_CurIndex = ID_CurProp + 1;
		private const short ID_Properties = ID_CurIndex + 1;
		private const short ID_Loop = ID_Properties + 1;
		private const short ID_Shuffled = ID_Loop + 1;
		private const short ID_Values = ID_Shuffled + 1;
		private const short ID_Delimiter = ID_Values + 1;

		private const short PropertyCount = 9;

		private static string[] PROPNames = new string[PropertyCount];
		private static string[] PROPDescs = new string[PropertyCount];

		private static void initPropertyNames()
		{
			PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "The performer name";
			PROPNames[ID_Count] = "Count";
			PROPDescs[ID_Count] = "Item count.";
			PROPNames[ID_CurProp] = "SelectedProperty";
			PROPDescs[ID_CurProp] = "The Property selected by the Index.";
			PROPNames[ID_CurIndex] = "Index";
			PROPDescs[ID_CurIndex] = "The Index pointing to the selected Property. 0 indicates the first Property, 1 indicates the second Property, and so on.";
			PROPNames[ID_Properties] = "Properties";
			PROPDescs[ID_Properties] = "Property array.";
			PROPNames[ID_Loop] = "Loop";
			PROPDescs[ID_Loop] = "Set it to True so that when SelectNext is called at the last item the first item will be selected, and when SelectPrev is called at the first item the last item will be selected.";
			PROPNames[ID_Shuffled] = "Shuffled";
			PROPDescs[ID_Shuffled] = "It indicates whether the orders of the array items have been shuffled. Calling Shuffle method will make this property to be True; calling RestoreOrder method will make this property to be False.";
			PROPNames[ID_Values] = "Values";
			PROPDescs[ID_Values] = "It is formed by all property values separated by a text indicated by Delimiter property. For example, suppose this array has 3 property values 12, 16 and 29 and the Delimiter property is a semicolon ';' then this property is 12;16;29. This property can be set at runtime, and the value will be parsed into each property in the array.";
			PROPNames[ID_Delimiter] = "Delimiter";
			PROPDescs[ID_Delimiter] = "It is a text used to separate property values in Values property.";
		}

		/// <summary>
		/// Dirty flag behind Changed.
		/// </summary>
		private bool bDirty = false;

		private clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];

		/// <summary>
		/// Creates one descriptor per property ID with its default: Name "", Count 0, Index -1
		/// (nothing selected), Loop and Shuffled false, and Values and Delimiter "". Count,
		/// SelectedProperty and Shuffled are read-only at design time and at run time, and the
		/// indexer recomputes them on each read.
		/// </summary>
		private void initPropertyTypes()
		{
			propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false, "");
			propDescs[ID_Name].bRuntimeReadOnly = true;
			propDescs[ID_Name].nAttributes = 1;

			propDescs[ID_Count] = new clsPropertyDesc(ID_Count, false, 0);
			propDescs[ID_Count].bReadOnly = true;
			propDescs[ID_Count].bRuntimeReadOnly = true;

			propDescs[ID_CurProp] = new clsPropPerformerPropDesc(ID_CurProp, false, null);
			propDescs[ID_CurProp].bReadOnly = true;
			propDescs[ID_CurProp].bRuntimeReadOnly = true;
			propDescs[ID_CurIndex] = new clsPropertyDesc(ID_CurIndex, false, -1);
			// The Properties descriptor is built from the current array, and array is then read
			// back from it, so both refer to whatever list the descriptor holds, or null.
			propDescs[ID_Properties] = new PropPropertyArrayDesc(ID_Properties, false, array);
			array = propDescs[ID_Properties].objProperty.getCoreValue() as ArrayList;
			propDescs[ID_Loop] = new clsPropBoolDesc(ID_Loop, false, false);
			propDescs[ID_Shuffled] = new clsPropBoolDesc(ID_Shuffled, false, false);
			propDescs[ID_Shuffled].bReadOnly = true;
			propDescs[ID_Shuffled].bRuntimeReadOnly = true;
			propDescs[ID_Values] = new clsPropertyDesc(ID_Values, false, "");
			propDescs[ID_Values].bReadOnly = true;
			propDescs[ID_Delimiter] = new clsPropertyDesc(ID_Delimiter, false, "");

			clsProperty.AssignOwner(this);
		}

		/// <summary>
		/// Before returning a descriptor, refreshes the derived ones from live state: Count from
		/// array, SelectedProperty from the item at Index mapped through orderList, Properties from
		/// array, Shuffled from whether orderList is set, and Values by exporting all item values.
		/// An out-of-range index returns null. getProperty reads through here, while GetDescObject
		/// does not refresh.
		/// </summary>
		public clsPropertyDesc this[int index]
		{
			get
			{
				clsPropertyDesc p = null;
				if (index >= 0 && index < propDescs.Length)
				{
					p = propDescs[index];
					switch (index)
					{
						case ID_Count:
							if (array == null)
							{
								p.objProperty.setProperty(0);
							}
							else
							{
								p.objProperty.setProperty(array.Count);
							}
							break;
						case ID_CurProp:
							if (array != null)
							{
								int i = clsProperty.ToInt(propDescs[ID_CurIndex].objProperty.getCoreValue());
								if (i >= 0 && i < array.Count)
								{
									if (orderList != null)
									{
										p.objProperty.setTypeAndValue(array[orderList[i]]);
									}
									else
									{
										p.objProperty.setTypeAndValue(array[i]);
									}
								}
							}
							break;
						case ID_Properties:
							p.objProperty.setTypeAndValue(array);
							break;
						case ID_Shuffled:
							p.objProperty.setProperty(orderList != null);
							break;
						case ID_Values:
							this.exportProperties();
							break;
					}
				}
				return p;
			}
		}

		/// <summary>
		/// Runs after a descriptor has taken a new value and pushes the change into the item state.
		/// Exceptions are swallowed, and the object is then marked changed.
		/// </summary>
		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			if (index >= 0 && index < PropertyCount)
			{
				try
				{
					int idx;
					switch (index)
					{
						// When bLoaded is true, writing SelectedProperty puts rawData into the
						// slot at Index through orderList. When there is no list, or Index is past
						// the end, it appends rawData instead and points Index at the appended
						// position. A negative Index leaves the list untouched.
						case ID_CurProp:
							if (bLoaded)
							{
								idx = clsProperty.ToInt(propDescs[ID_CurIndex].objProperty.getCoreValue());
								if (idx >= 0)
								{
									if (array == null)
									{
										array = new ArrayList();
										idx = array.Add(rawData);
										orderList = null;
									}
									else if (idx < array.Count)
									{
										if (orderList != null)
										{
											array[orderList[idx]] = rawData;
										}
										else
										{
											array[idx] = rawData;
										}
									}
									else
									{
										idx = array.Add(rawData);
										orderList = null;
									}
									propDescs[ID_CurIndex].objProperty.setProperty(idx);
								}
							}
							break;
						case ID_Properties:
							// Adopts the list that the Properties descriptor now holds; the old
							// permutation no longer applies to it.
							array = propDescs[ID_Properties].objProperty.getCoreValue() as ArrayList;
							orderList = null;
							break;
						// Parses the new Values text into the items only when bLoaded is true;
						// SetValues calls importValues directly.
						case ID_Values:
							if (bLoaded)
							{
								importValues();
							}
							break;
					}
					Changed = true;
				}
				catch
				{
				}
			}
		}

		public int Count
		{
			get
			{
				return PropertyCount;
			}
		}

		/// <summary>
		/// Returns the localized name from objUIProperty; PROPNames supplies only the default texts
		/// and the range check.
		/// </summary>
		public string GetPropertyName(int index)
		{
			if (index >= 0 && index < PROPNames.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
			}
			else
			{
				return "";
			}
		}

		public string GetPropertyDesc(int index)
		{
			if (index >= 0 && index < PROPDescs.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Returns the stored descriptor without the refresh that the indexer performs.
		/// </summary>
		public clsPropertyDesc GetDescObject(int index)
		{
			if (propDescs != null)
			{
				if (index >= 0 && index < propDescs.Length)
				{
					return propDescs[index];
				}
				else
				{
					return null;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Dirty flag for design mode. In run mode the setter ignores writes, so runtime actions
		/// never mark the object as changed.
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
			}
		}

		/// <summary>
		/// Multi-valued descriptors take the value under key, and others ignore key.
		/// OnPropertyChange runs only when the descriptor accepted the value, and it receives the
		/// value as passed in.
		/// </summary>
		public void setProperty(int index, object key, object oValue)
		{
			if (index >= 0 && index < propDescs.Length)
			{
				bool bOk;
				if (propDescs[index].objProperty.IsMultipleValued())
				{
					bOk = propDescs[index].objProperty.setProperty(key, oValue);
				}
				else
				{
					bOk = propDescs[index].objProperty.setProperty(oValue);
				}
				if (bOk)
				{
					bool bReload = false;
					((IProperties)this).OnPropertyChange(index, oValue, ref bReload);
				}
			}
		}

		/// <summary>
		/// Goes through the indexer, so derived properties such as Count and Values are current.
		/// The key is used only for multi-valued descriptors, and an out-of-range index returns
		/// null.
		/// </summary>
		public object getProperty(int index, object key)
		{
			clsPropertyDesc p = ((IProperties)this)[index];
			if (p != null)
			{
				if (p.objProperty.IsMultipleValued())
				{
					return p.objProperty.getCoreValue(key);
				}
				else
				{
					return p.objProperty.getCoreValue();
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Serialization is handed to clsPerformerSerializer, and the deserializing constructor
		/// below mirrors it with Load.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			clsPerformerSerializer ser = new clsPerformerSerializer(this);
			ser.Save(info, context);
		}

		/// <summary>
		/// Init runs first so that the descriptors and event slots exist before ser.Load.
		/// </summary>
		protected PropertyArray(SerializationInfo info, StreamingContext context)
		{
			Init();
			clsPerformerSerializer ser = new clsPerformerSerializer(this);
			ser.Load(info, context);
			int version = ser.VERSION;
		}

		/////////////////////////////////////////////////////////////////////////////
		// User interface descriptions

		private static clsUIMessages objUIType;
		private static clsUIMessages objUIProperty;
		private static clsUIMessages objUIPropertyDesc;
		private static clsUIMessages objUIEvent;
		private static clsUIMessages objUIEventDesc;
		private static clsUIMessages objUIMethod;
		private static clsUIMessages objUIMethodDesc;

		/// <summary>
		/// Builds one message group per kind of text (type, property names and descriptions, event
		/// names and descriptions, method names and descriptions). Each group is sized to its count
		/// and seeded with the default strings from the static tables. The name and description
		/// lookups and getMethod read their text from these groups.
		/// </summary>
		private static void InitUIRes()
		{
			objUIType = new clsUIMessages(2, CatID, TYPENAME, 0, TYPENAME);
			objUIType.SetDefault(0, TYPENAME);
			objUIType.SetDefault(1, sDesc);
			// property names and descriptions
			objUIProperty = new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, IDE_PastFirst, "Properties");
			objUIPropertyDesc = new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, 300, "Property descriptions");
			for (ushort i = 0; i < PropertyCount; i++)
			{
				objUIProperty.SetDefault(i, PROPNames[i]);
				objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
			}
			// event names and descriptions
			objUIEvent = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 600, "Events");
			objUIEventDesc = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 800, "Event descriptions");
			for (ushort i = 0; i < eventCount; i++)
			{
				objUIEvent.SetDefault(i, EventNames[i]);
				objUIEventDesc.SetDefault(i, EventDescs[i]);
			}
			// method names and descriptions
			objUIMethod = new clsUIMessages((ushort)MethodCount, CatID, TYPENAME, 1000, "Method");
			objUIMethodDesc = new clsUIMessages((ushort)MethodCount, CatID, TYPENAME, 1200, "Method descriptions");
			for (ushort i = 0; i < MethodCount; i++)
			{
				objUIMethod.SetDefault(i, objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
			}
		}

		/// <summary>
		/// Returns the seven groups built by InitUIRes in a fixed order: type, property names,
		/// property descriptions, event names, event descriptions, method names, method
		/// descriptions.
		/// </summary>
		public IUIText[] GetUITexts()
		{
			IUIText[] txts = new IUIText[7];
			txts[0] = objUIType;
			txts[1] = objUIProperty;
			txts[2] = objUIPropertyDesc;
			txts[3] = objUIEvent;
			txts[4] = objUIEventDesc;
			txts[5] = objUIMethod;
			txts[6] = objUIMethodDesc;
			return txts;
		}

		public string DistributionFiles()
		{
			return "";
		}
	}
}
