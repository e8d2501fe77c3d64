/*
 * Keeps an ordered list of Performers and lets actions select one, step through the list, edit it,
 * and run an action with any item as its owner. The list lives in `array`, shared with the
 * Performers property descriptor. When the list is shuffled, `orderList` maps each visible
 * position to a slot in `array`; every position-based read and write goes through that map. Static
 * setup builds shared method, event and property tables plus localized text tables, and each
 * instance builds its own property descriptors and event objects. `DO` dispatches a method ID to
 * the matching case, and select-type methods update the Index property and fire PastFirst or
 * PastLast when they run off either end.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using System.Collections;


namespace CyvoLix
{
	[Serializable()]
	public class PerformerArray : IPerformer, Iepid, IProperties, ISerializable, IUIResource, IPerformerParent
	{
		/// <summary>
		/// Builds a fresh random mapping of positions to slots by visiting each position once and
		/// swapping it with a random slot anywhere in the range. For example, with three items it
		/// starts from [0,1,2] and might end as [2,0,1], so position 0 shows `array[2]`. With no
		/// list or fewer than two items, `orderList` stays null, which every reader treats as the
		/// original order.
		/// </summary>
		protected void shuffle()
		{
			orderList = null;
			
			if ( array != null && array.Count > 1 )
			{
				int i,j;
				int Max = array.Count;
				orderList = new int[array.Count];
			
				for ( i = 0; i < orderList.Length; i++ )
				{
					orderList[i] = i;
				}
				
				Random r = new Random();
			
				for ( i = 0; i < orderList.Length; i++ )
				{
					// `Next(Max)` returns 0 to Max-1, so `j` is always a valid slot and the swap
					// never goes out of range.
					j = r.Next( Max );
					int t = orderList[i];
					orderList[i] = orderList[j];
					orderList[j] = t;
				} 
			}
		}
		
		/// <summary>
		/// Runs one action with the item at visible position `n` as its owner. It resolves the
		/// position through `orderList`, unwraps the `clsPerformer` to its Owner, and requires that
		/// owner to have the same runtime type as the action's own performer. It then rewrites the
		/// action's page and performer IDs to point at that owner, wraps the action in a one-action
		/// task, and hands it to the global task executor. A position out of range, a missing
		/// global handler, or a type mismatch makes it do nothing.
		/// </summary>
		private void execute( int n, clsAction act, object sender, EPSTDEventArgs e, int nEventID )
		{
			if ( array != null && clsAppGlobals.ParsePerformerID != null && clsTask.OnExecuteTask != null && n >= 0 && n < array.Count )
			{
				clsPerformer Dest;
				
				if ( orderList != null )
				{
					Dest = array[orderList[n]] as clsPerformer;
				}
				else
				{				
					Dest = array[ n ] as clsPerformer;
				}
				
				if ( Dest != null )
				{
					IPerformer theOwner = Dest.Owner;
				
					if ( theOwner != null )
					{
						IPerformer actOwner = act.Performer;
					
						if ( actOwner != null && theOwner.GetType().Equals( actOwner.GetType() ) )
						{
							// This writes into the caller's action object, so in ExecuteAll the
							// same action is rebound to each item in turn before being run.
							clsAppGlobals.ParsePerformerID( theOwner, out act.nPageID, out act.nPerformerID );
						
							clsTask task = new clsTask();
			
							task.objActions = new clsAction[1];
							task.objActions[0] = act;
							task.nTaskID = act.nID;
							task.sTaskName = act.sName;
						
							clsTask.OnExecuteTask( task, sender, e, nEventID, null );
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Returns the visible position, not the physical slot, of the first item whose owner's
		/// InstanceName equals `sName`, or -1. Because the result is a position, it can be passed
		/// straight to `execute`, which translates it again. The comparison is case-sensitive
		/// string equality, and slots that hold no `clsPerformer` or have no owner are skipped.
		/// </summary>
		protected int findPerformerByName( string sName )
		{
			if ( array != null )
			{
				IPerformer p;
				clsPerformer PF;
				
				for ( int i = 0; i < array.Count; i++ )
				{
					if ( orderList != null )
					{
						PF = array[ orderList[i] ] as clsPerformer;
					}
					else
					{
						PF = array[ i ] as clsPerformer;
					}
					
					if ( PF != null )
					{
						p = PF.Owner;
						
						if ( p != null && p.InstanceName == sName )
						{
							return i;
						}
					}
				}
			}
			
			return -1;
		}
		
		/// <summary>
		/// Turns a stored action reference into a runnable action. It asks the global loader for
		/// the task or action named by the `clsPerformerActions` value and returns the first action
		/// it holds. It returns null when the value is of another type, the loader is missing, or
		/// the loaded task has no actions.
		/// </summary>
		protected clsAction convertToAction( object v )
		{
			clsPerformerActions actions = v as clsPerformerActions;
			
			if ( actions != null && clsAppGlobals.OnLoadEventHandler != null )
			{
				// The first argument is the negation of `bIsTask`, so the loader is told whether
				// the ID names a single action rather than a task.
				clsTask task = clsAppGlobals.OnLoadEventHandler( !actions.bIsTask, actions.ActionID );
				
				if ( task != null && task.objActions != null && task.objActions.Length > 0 )
				{
					return task.objActions[0];
				}
			}
			
			return null;
		}
	
		/// <summary>
		/// This is an array list. It's up to the application to decide how to use it. 
		/// The sample project "JukeBox" uses this array as a play list. 
		/// </summary>
		protected ArrayList array = null;
		/// <summary>
		/// Permutation of 0..Count-1: entry i is the slot in `array` shown at position i. Null
		/// means no shuffle, and position equals slot. Methods that add items or replace the whole
		/// list reset it to null rather than extend it.
		/// </summary>
		protected int[] orderList	= null;
		
		/// <summary>
		/// Gates the SelectedPerformer write-back in OnPropertyChange; while false, edits to that
		/// property do not touch the list.
		/// </summary>
		protected bool bLoaded = false;
		
		private const short VERSION = 1;
		
		/// <summary>
		/// Event IDs; EventIDtoIndex subtracts IDE_PastFirst, so 100 maps to slot 0 and 101 to slot
		/// 1 of the event arrays.
		/// </summary>
		private const int	IDE_PastFirst	= 100;
		private const int	IDE_PastLast	= 101;
		
		/// <summary>
		/// Method IDs double as indexes into `objMethods` and the method text tables, and they are
		/// the values `DO` switches on, so their order must match initMethodEventNames.
		/// </summary>
		private const int	IDM_SetProp			=	0;
		private const int	IDM_AssignActs		=	1;
		private const int	IDM_Append			=	2;
		private const int	IDM_Insert			=	3;
		private const int	IDM_ReplaceItem		=	4;
		private const int	IDM_Remove			=	5;
		private const int	IDM_RemoveAll		=	6;
		private const int	IDM_Switch			=	7;
		private const int	IDM_Select			=	8;
		private const int	IDM_SelFirst		=	9;
		private const int	IDM_SelNext			=	10;
		private const int	IDM_SelPrev			=	11;
		private const int	IDM_SelLast			=	12;
		private const int	IDM_SearchName		=	13;
		private const int	IDM_ExecuteAll		=	14;
		private const int	IDM_Execute			=	15;
		private const int	IDM_ExecByeName		=	16;
		private const int	IDM_ExecByIndex		=	17;
		private const int	IDM_RandSelect		=	18;
		
		private const int	IDM_Shuffle			=	19;
		private const int	IDM_Unshuffle		=	20;
		
		/// <summary>
		/// Sizes `objMethods` and the method text tables; it must be one more than the highest IDM
		/// value.
		/// </summary>
		private const int	MethodCount			=	21;
		
		/// <summary>
		/// Property IDs double as indexes into `propDescs`, `PROPNames`, `PROPDescs` and the
		/// property text tables, and each descriptor is created with its own ID as its first
		/// argument.
		/// </summary>
		private const	short	ID_Name			=	0;
		private const	short	ID_Count		=	1;
		private const	short	ID_CurPerformer	=	2;
		private const	short	ID_CurIndex		=	3;
		private const	short	ID_Performers	=	4;
		private const	short	ID_Loop			=	5;
		private const	short	ID_Shuffled			=	6;
		
		private const	short	PropertyCount	=	7;

		
		private const ushort CatID = 81;	// category ID
		
		/// <summary>
		/// Type-wide data shared by every instance; the static constructor fills it before any
		/// instance exists.
		/// </summary>
		private static Image DefImg;
		private static string TYPENAME;
		private static string sDesc;
		
		/// <summary>
		/// Order matters here. The arrays must be allocated before the name tables are filled, and
		/// both initPropertyNames and initMethodEventNames must run before InitUIRes, which reads
		/// their results to seed the default text.
		/// </summary>
		static PerformerArray()
		{
			TYPENAME = "PerformerArray";
			sDesc = "This performer holds an array of Performers. Your applications may choose which Performer to execute certain actions. A sample application, Jukebox, demonstrates its uses.";
			
			eventCount = 2;
			EventNames = new string[ eventCount ];
			EventDescs = new string[ eventCount ];
			objMethods = new clsMethod[ MethodCount ];
			PROPNames = new string[ PropertyCount ];
			PROPDescs = new string[ PropertyCount ];
			System.Resources.ResourceManager res = new System.Resources.ResourceManager( typeof( FRMRES ) );
			// Default icon for every instance, loaded from the shared form resources; ImageIcon
			// returns it when no per-instance image is set.
			DefImg = (System.Drawing.Bitmap)res.GetObject( "picPerformerArray.Image" );

			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}
		
		/// <summary>
		/// Shared by the normal and the deserializing constructor, so both start with the same
		/// descriptors and event slots before any data is loaded.
		/// </summary>
		private void Init()
		{
			initPropertyTypes();
			initEvents();
		}
		
		public PerformerArray()
		{
			Init();
		}
		
		#region IPerformer Members

		/// <summary>
		/// Category text comes from a table outside this class, at index 0.
		/// </summary>
		public string StaticCategory
		{
			get
			{
				return clsAppGlobals.objUIText.GetText( ep.objCtrlTypes, (ushort)0 );
			}
		}

		public string StaticTypeName
		{
			get
			{
				// Reads entry 0 of the localized type table that InitUIRes seeded from TYPENAME.
				return clsAppGlobals.objUIText.GetText( objUIType, (ushort)0 );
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
				return "";
			}
		}

		public string StaticDescription
		{
			get
			{
				// Reads entry 1 of the localized type table, which InitUIRes seeded from `sDesc`.
				return clsAppGlobals.objUIText.GetText( objUIType, (ushort)1 );
			}
			set
			{
				sDesc = value;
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
		
		/// <summary>
		/// Depending on the current setting, the performer may return different image.
		/// Or it may return the same image every time. If it's the latter case, better use
		/// a StaticImage method instead, so the application doesn't have to create an instance
		/// </summary>
		public Image ImageIcon
		{
			get
			{
				// A per-instance image takes priority; otherwise every instance shows the shared
				// default.
				if ( instImg != null )
					return instImg;
				
				return DefImg;
			}
			set
			{
				instImg = value;
			}
		}
		#endregion
		
		#region IPerformer Members
		public void OnLanguageChange()
		{
		}
		#endregion
		#region Iepid Members

		/// <summary>
		/// The name is stored in the Name property descriptor, so it is saved and edited like any
		/// other property. A null stored value reads back as an empty string.
		/// </summary>
		public string InstanceName
		{
			get
			{
				object v = propDescs[ ID_Name ].objProperty.getCoreValue();
				
				if ( v == null )
					return "";
				
				return v.ToString();
			}
			set
			{
				// Sets the descriptor directly rather than through setProperty, so
				// OnPropertyChange is not called for this edit.
				propDescs[ ID_Name ].objProperty.setProperty( value );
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

		#endregion
		
		#region IPerformer Members
		
		private int nParentID = 0;
		private int nID		= 0;
		private Image	instImg		= null;
		
		/// <summary>
		/// Writes the current name back into the Name descriptor, which normalizes a null stored
		/// name to "" through the getter.
		/// </summary>
		public void setDefault()
		{
			string name = InstanceName;
			
			propDescs[ ID_Name ].objProperty.setProperty( name );
		}
		
		#endregion
		
		#region IPerformer Members


		/// <summary>
		/// Replays a change notification for every property except Name (indexes 1 to 6) after
		/// loading. The Performers case rebinds `array` to the loaded list and clears any shuffle.
		/// Any exception is swallowed so that a partly loaded object still opens.
		/// </summary>
		public void OnDeserialize()
		{
			try
			{
				bool bReload = false;
			
				for ( int i = 1; i < PropertyCount; i++ )
				{
					((IProperties)this).OnPropertyChange( i, null, ref bReload );
				}
			}
			catch
			{
				;
			}
		}

		#endregion
		
		#region IPerformer data methods
		public void setRunData( string dataName, object data )
		{
		}

		public object getRunData( string dataName )
		{
			return null;
		}
		#endregion
		
		#region IPerformer Members


		public void OnModeChange(bool bRun)
		{
		}
		
		#endregion
		
		#region IPerformer Members

		public void OnClosing()
		{
			// Drops only this object's reference; the Performers descriptor keeps whatever list it
			// holds.
			array = null;
		}

		public void OnRebindData()
		{
		}
		#endregion
		
		#region IPerformer Members

		private IEPUIDesigner grpOwner = null;
		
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
		/// The `clsMethod` objects are static and shared by all instances, so each call re-points
		/// the method and its parameter types at this instance and refreshes its localized name and
		/// description before returning it. An index outside 0 to MethodCount-1 returns null.
		/// </summary>
		public clsMethod getMethod(int index)
		{
			if ( index >= 0 && index < MethodCount )
			{
				objMethods[index].owner = this;
				
				for ( int i = 0; i < objMethods[index].ParamCount; i++ )
				{
					objMethods[index].getParameterType(i).SetOwner( this );
				}
				
				objMethods[index].SetDescription( clsAppGlobals.objUIText.GetText( objUIMethod, (ushort)index ),
					clsAppGlobals.objUIText.GetText( objUIMethodDesc, (ushort)index ) );
					
				return objMethods[index];
			}
			return null;
		}

		public DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
		{
			return DialogResult.Retry;
		}

		/// <summary>
		/// Called after making change to the method parameter.
		/// </summary>
		/// <param name="Method"></param>
		public void OnSetMethodParameter( clsMethod Method )
		{
		}
		#endregion

		/// <summary>
		/// Per-instance event objects, indexed by EventIDtoIndex; initEvents fills them, and
		/// SetEventObject can replace an entry.
		/// </summary>
		private		IEvent[]		EPevents		= new IEvent[ eventCount ];
		private		clsEPEvent		ePastFirst		= new clsEPEvent( IDE_PastFirst );
		private		clsEPEvent		ePastLast		= new clsEPEvent( IDE_PastLast );
		
		static private short eventCount = 2;
		static private string[] EventNames;
		static private string[] EventDescs;
		
		private static clsMethod[] objMethods;
		private static string[]	PROPNames;
		private static string[]	PROPDescs;
		
		private	bool			bDirty			= false;

		/// <summary>
		/// Per-instance property descriptors indexed by the ID_ constants; initPropertyTypes fills
		/// every slot.
		/// </summary>
		private clsPropertyDesc[] propDescs	= new clsPropertyDesc[ PropertyCount ];
		
		/// <summary>
		/// Localized text tables, one each for the type, property names, property descriptions,
		/// event names, event descriptions, method names and method descriptions. GetUITexts
		/// returns them in this order.
		/// </summary>
		private static clsUIMessages	objUIType;
		private static clsUIMessages	objUIProperty;
		private static clsUIMessages	objUIPropertyDesc;
		private static clsUIMessages	objUIEvent;
		private static clsUIMessages	objUIEventDesc;
		private static clsUIMessages	objUIMethod;
		private static clsUIMessages	objUIMethodDesc;

		/// <summary>
		/// Fills the static event names and descriptions, and the `objMethods` table, with each
		/// method's parameter descriptions and parameter types. The slot number passed to each
		/// `clsMethod` matches the IDM constant that `DO` switches on, and each parameter index set
		/// here is the index `DO` reads from `methodParams`.
		/// </summary>
		private static void initMethodEventNames()
		{
			EventNames[0] = "PastFisrt";
			EventDescs[0] = "Occurs when the first item is selected and the SelectPrevious method is called, or the Select method is called with an index less than 0.";
		
			EventNames[1] = "PastLast";
			EventDescs[1] = "Occurs when the last item is selected and the SelectNext method is called, or the Select method is called with an index larger than or equal to the number of the items";

			objMethods[0] = new clsMethodSetProp( "Set property", "Change the property of this object", 0, 2 );
			objMethods[0].setParamDesc( 0, "Property", "The property to change" );
			// Property parameter for SetProperty, limited to this performer's own properties; `DO`
			// reads the chosen property from parameter 0 and the value from parameter 1.
			clsPropPerformerPropDesc PropPerformerPropDesc = new clsPropPerformerPropDesc();
			PropPerformerPropDesc.bRestrictToOwner = true;
			PropPerformerPropDesc.nAttributes = 2;
			PropPerformerPropDesc.bAllowInPlaceEdit = false;
			objMethods[0].setParameterType( 0, PropPerformerPropDesc );
			objMethods[0].setParamDesc( 1, "Value", "The value to set the property to" );
			objMethods[0].setParameterType( 1, new clsPropertyDesc() );
			
			objMethods[1] = new clsMethod( "AssignActions", "Assign actions to an event.", 1, 2 );
			objMethods[1].setParamDesc( 0, "Event", "The event to assign the actions to." );
			// The Event parameter starts out pointing at PastFirst on a blank owner with control
			// and page IDs of 0.
			clsEventID objEID = new clsEventID();
			clsPerformer objOwner = new clsPerformer();
			objOwner.ControlID = 0;
			objOwner.PageID = 0;
			objEID.EventID = IDE_PastFirst;
			objEID.EventOwner = objOwner;
			clsPropEventDesc clsPropEventDesc = new clsPropEventDesc( 0, false, objEID );			
			clsPropEventDesc.bWritableEvent = false;
			objMethods[1].setParameterType( 0, clsPropEventDesc );
			objMethods[1].setParamDesc( 1, "Actions", "The action(s) to be assigned to the event." );
			objMethods[1].setParameterType( 1, new clsPropActionsDesc( 1, false, null ) );
			
			objMethods[2] = new clsMethod( "AppendItem", "Append an item to the end of the item list", 2, 1 );
			objMethods[2].setParamDesc( 0, "Item", "The item to append." );
			objMethods[2].setParameterType( 0, new clsPropPerformerDesc( 0, false, null ) );
			
			objMethods[3] = new clsMethod( "InsertItem", "Insert an item to a specified location", 3, 2 );
			objMethods[3].setParamDesc( 0, "Item", "The item to insert." );
			objMethods[3].setParameterType( 0, new clsPropPerformerDesc( 0, false, null ) );
			objMethods[3].setParamDesc( 1, "Index", "The location to insert the item." );
			objMethods[3].setParameterType( 1, new clsPropertyDesc( 1, false, (int)0 ) );
			
			objMethods[4] = new clsMethod( "ReplaceItem", "Replace the selected item with a new item", 4, 1 );
			objMethods[4].setParamDesc( 0, "Item", "The new item to replace the selected item." );
			objMethods[4].setParameterType( 0, new clsPropPerformerDesc( 0, false, null ) );
			
			objMethods[5] = new clsMethod( "RemoveItem", "Remove an item from the item list", 5, 1 );
			objMethods[5].setParamDesc( 0, "Index", "The index of the item to be removed." );
			objMethods[5].setParameterType( 0, new clsPropertyDesc( 0, false, (int)0 ) );
			
			objMethods[6] = new clsMethod( "Clear", "Remove all items.", 6, 0 );
			
			objMethods[7] = new clsMethod( "SwitchItems", "Switch items", 7, 2 );
			objMethods[7].setParamDesc( 0, "Index1", "The first index for switching the item." );
			objMethods[7].setParameterType( 0, new clsPropertyDesc( 0, false, -1 ) );
			objMethods[7].setParamDesc( 1, "Index2", "The second index for switching the item." );
			objMethods[7].setParameterType( 1, new clsPropertyDesc( 0, false, -1 ) );
			
			objMethods[8] = new clsMethod( "SelectItem", "Selects the specified item.", 8, 1 );
			objMethods[8].setParamDesc( 0, "Index", "The index of the item to be selected. 0 indicates the first item, 1 indicates the second item, and so on." );
			objMethods[8].setParameterType( 0, new clsPropertyDesc( 0, false, (int)0 ) );
			
			objMethods[9] = new clsMethod( "SelectFirst", "Select the first item in the list.", 9, 0 );

			objMethods[IDM_SelNext] = new clsMethod( "SelectNext", "Select the next item in the list. If the selected item is the last item when this method is called, a PastLast event is fired and no item will be selected.", IDM_SelNext, 0 );
			
			objMethods[IDM_SelPrev] = new clsMethod( "SelectPrev", "Select the previous item in the list. If the selected item is the first item when this method is called, a PastFirst event is fired and no item will be selected.", IDM_SelPrev, 0 );

			objMethods[IDM_SelLast] = new clsMethod( "SelectLast", "Select the last item in the list", IDM_SelLast, 0 );
			
			objMethods[IDM_SearchName] = new clsMethod( "SearchName", "Search the list by Performer name. If a Performer is found, that Performer is selected. If no Performer is found, no Performer is selected.", IDM_SearchName, 2 );
			objMethods[IDM_SearchName].setParamDesc( 0, "Name", "The Performer name to be searched for" );
			objMethods[IDM_SearchName].setParameterType( 0, new clsPropertyDesc( 0, false, "" ) );
			objMethods[IDM_SearchName].setParamDesc( 1, "FromBeginning", "Set it to true to start the search from the first Performer. Set it to false to start the search from the next Performer of the currently selected action." );
			objMethods[IDM_SearchName].setParameterType( 1, new clsPropBoolDesc( 0, false, true ) );
			
			// Each Execute variant gets its own `clsPropActionsDesc`, so changing one method's
			// parameter type does not change the others.
			clsPropActionsDesc p;
			clsPropActions pp;
			
			p = new clsPropActionsDesc( 0, false, null );
			pp = p.objProperty as clsPropActions;
			pp.usage = enumTaskSelect.ACTION;
			objMethods[IDM_ExecuteAll] = new clsMethod( "ExecuteAll", "Execute the action by all Performers. It goes from the first Performer to the last Performer, selects each Performer as the action owner and executes the action.", IDM_ExecuteAll, 1 );
			objMethods[IDM_ExecuteAll].DefineParameter( 0, "Action", "The action to be executed", p );
			p = new clsPropActionsDesc( 0, false, null );
			pp = p.objProperty as clsPropActions;
			pp.usage = enumTaskSelect.ACTION;
			objMethods[IDM_Execute] = new clsMethod( "Execute", "Let the current Performer to execute the action.", IDM_Execute, 1 );
			objMethods[IDM_Execute].DefineParameter( 0, "Action", "The action to be executed", p );
			p = new clsPropActionsDesc( 0, false, null );
			pp = p.objProperty as clsPropActions;
			pp.usage = enumTaskSelect.ACTION;
			objMethods[IDM_ExecByeName] = new clsMethod( "ExecuteByName", "Find the Performer by name and let it execute the action.", IDM_ExecByeName, 2 );
			objMethods[IDM_ExecByeName].DefineParameter( 0, "PerformerName", "Specify the name of the Performer to execute the action.", new clsPropertyDesc( 0, false, "" ) );
			objMethods[IDM_ExecByeName].DefineParameter( 1, "Action", "The action to be executed", p );
			p = new clsPropActionsDesc( 0, false, null );
			pp = p.objProperty as clsPropActions;
			pp.usage = enumTaskSelect.ACTION;
			objMethods[IDM_ExecByIndex] = new clsMethod( "ExecuteByIndex", "Find the Performer by array index and let it execute the action.", IDM_ExecByIndex, 2 );
			objMethods[IDM_ExecByIndex].DefineParameter( 0, "PerformerIndex", "Specify the index of the Performer in the array to execute the action. 0 indicates the first Performer, 1 indicates the second Performer, and so on.", new clsPropertyDesc( 0, false, (int)0 ) );
			objMethods[IDM_ExecByIndex].DefineParameter( 1, "Action", "The action to be executed", p );
			
			objMethods[IDM_RandSelect] = new clsMethod( "RandomlySelect", "Set the Index property to a random position.", IDM_RandSelect, 0 );
			objMethods[IDM_Shuffle] = new clsMethod( "Shuffle", "Randomly change the order of the array items. Every time this method is called a new order is generated. The Shuffled property turns to True after calling this method.", IDM_Shuffle, 0 );
			objMethods[IDM_Unshuffle] = new clsMethod( "RestoreOrder", "Restore the array items to its original order and thus remove the shuffling. The Shuffled property will become False after calling this method.", IDM_Unshuffle, 0 );
		}
		
		/// <summary>
		/// Maps an event ID to its slot. 100 gives 0 and 101 gives 1, while 102 or higher gives -1.
		/// An ID below 100 gives a negative value, which every caller rejects with its `i &gt;= 0`
		/// check.
		/// </summary>
		public static int EventIDtoIndex(int ID)
		{
			int Ans = ID - IDE_PastFirst;
			
			if ( Ans >= eventCount )
			{
				Ans = -1;
			}
			
			return Ans;
		}

		private void initEvents()
		{
			EPevents[0] = ePastFirst;
			EPevents[1] = ePastLast;
		}

		/// <summary>
		/// Runs one configured method against this list. `nMethodID` selects the case, and
		/// parameters come from `objAction.methodParams` in the order initMethodEventNames defined.
		/// Every index parameter and the Index property use visible positions, and cases translate
		/// through `orderList` where they read or write slots. Any exception from a case is passed
		/// to the global exception notifier rather than thrown.
		/// </summary>
		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
			try
			{
				switch ( objAction.nMethodID )
				{
				case IDM_SetProp:
					clsPropPerformerProp PP;
					PP = objAction.methodParams[0] as clsPropPerformerProp;
				
				
					// Parameter 0 holds a descriptor of which property to set and an optional key.
					// The value in parameter 1 is read with that key, so multi-valued properties
					// get the matching entry.
					clsPerformerProp Prop = objAction.methodParams[0].getValue() as clsPerformerProp;

					if ( Prop != null && PP != null )
						((IProperties)this).setProperty( Prop.PropertyID, Prop.AdditionalID, objAction.methodParams[1].getCoreValue( Prop.AdditionalID ) );
					break;
				
				case IDM_Append:
					AppendItem( objAction.methodParams[0].getCoreValue() );
					break;
					
				case IDM_Insert:
					{
						// Insert works on physical slots and then clears the shuffle. A negative
						// index is ignored, and an index at or past Count appends; for example,
						// with 3 items an index of 5 adds at slot 3.
						int Idx = clsProperty.ToInt( objAction.methodParams[1].getCoreValue() );
						
						if ( Idx >= 0 )
						{
							object t = objAction.methodParams[0].getCoreValue();
							if ( t is clsPerformer )
							{
								if ( array == null )
								{
									array = new ArrayList();
									array.Add( t );
								}
								else if ( Idx < array.Count )
								{
									array.Insert( Idx, t );
								}
								else
								{
									array.Add( t );
								}
							}

							// Reset even when the value was not a Performer and nothing was
							// inserted.
							orderList = null;
						}
					}
					break;
					
				case IDM_ReplaceItem:
					if ( array != null )
					{
						// Replaces the item at the current Index position. A value that is not a
						// `clsPerformer` stores null, so the count and the other positions never
						// change.
						int Idx = clsProperty.ToInt( propDescs[ ID_CurIndex ].objProperty.getCoreValue() );
						
						if ( Idx >= 0 && Idx < array.Count )
						{
							object t = objAction.methodParams[0].getCoreValue();
							if ( t is clsPerformer )
							{
								if ( orderList != null )
								{
									array[orderList[Idx]] = t;
								}
								else
								{
									array[Idx] = t;
								}
							}
							else
							{
								if ( orderList != null )
								{
									array[orderList[Idx]] = null;
								}
								else
								{
									array[Idx] = null;
								}
							}
						}
					}
					break;

				case IDM_Remove:
					if ( array != null )
					{
						// Removes the item at a visible position. When shuffled, the matching slot
						// is removed from `array` and the map is rebuilt without that entry.
						int Idx = clsProperty.ToInt( objAction.methodParams[0].getCoreValue() );
						
						if ( Idx >= 0 && Idx < array.Count )
						{
							if ( orderList != null )
							{
								array.RemoveAt( orderList[Idx] );
								
								// With fewer than two items left there is nothing to shuffle, so
								// the ordering is dropped.
								if ( array.Count < 2 )
								{
									orderList = null;
								}
								else
								{
									// remove from the ordering list
									int[] ol = new int[orderList.Length - 1];
									
									// Copies every entry except position Idx, shifting later
									// entries down by one.
									for ( int i = 0; i < orderList.Length; i++ )
									{
										if ( i < Idx )
										{
											ol[i] = orderList[i];
										}
										else if ( i > Idx )
										{
											ol[i-1] = orderList[i];
										}
									}
									
									// slots above the removed one moved down by one
									for ( int i = 0; i < ol.Length; i++ )
									{
										// Slot numbers above the removed slot now refer one slot
										// lower. For example, with `orderList` [2,0,1,3], removing
										// position 0 deletes slot 2 and turns [0,1,3] into
										// [0,1,2].
										if ( ol[i] > orderList[Idx] )
										{
											ol[i]--;
										}
									}
									
									orderList = ol;
								}
							}
							else
							{
								array.RemoveAt( Idx );
							}
						}
					}
					break;
					
				case IDM_RemoveAll:
					// Clears the list, the selection and the shuffle together, so no stale Index
					// or map is left over.
					array = null;
					propDescs[ ID_CurIndex ].objProperty.setProperty( (int)-1 );
					orderList = null;
					break;
				
				case IDM_Switch:
					{
						int Idx = clsProperty.ToInt( objAction.methodParams[0].getCoreValue() );

						// Swaps the items at two visible positions by swapping the slots they map
						// to, so the items change places while the map stays the same. Equal or
						// out-of-range indexes do nothing.
						if ( Idx >= 0 && Idx < ItemCount )
						{
							int Idx2 = clsProperty.ToInt( objAction.methodParams[1].getCoreValue() );
						
							if ( Idx2 != Idx && Idx2 >= 0 && Idx2 < array.Count )
							{
								if ( orderList != null )
								{
									object t = array[orderList[Idx]];
							
									array[orderList[Idx]] = array[orderList[Idx2]];
									array[orderList[Idx2]] = t;
								}
								else
								{
									object t = array[Idx];
									
									array[Idx] = array[Idx2];
									array[Idx2] = t;
								}
							}
						}
					}
					break;
					
				case IDM_Select:
					{
						int Idx = clsProperty.ToInt( objAction.methodParams[0].getCoreValue() );
						
						// Any out-of-range index clears the selection to -1 and fires the event
						// for the side it overran; negative counts as past first.
						if ( Idx < 0 )
						{
							propDescs[ ID_CurIndex ].objProperty.setProperty( (int)-1 );
							ePastFirst.epHandler( this, new EventArgs() );
						}
						else if ( Idx >= ItemCount )
						{
							propDescs[ ID_CurIndex ].objProperty.setProperty( (int)-1 );
							ePastLast.epHandler( this, new EventArgs() );
						}
						else
						{
							propDescs[ ID_CurIndex ].objProperty.setProperty( Idx );
						}
					}
					break;
				
				case IDM_SelFirst:
					// Index 0 is the first visible position, so with a shuffle this selects
					// whatever `orderList[0]` points to.
					if ( ItemCount > 0 )
					{
						propDescs[ ID_CurIndex ].objProperty.setProperty( (int)0 );	// zero-based
					}
					else
					{
						propDescs[ ID_CurIndex ].objProperty.setProperty( (int)-1 );
					}
					break;
				
				case IDM_SelNext:
					if ( array != null && array.Count > 0 )
					{
						bool bPast = false;
						
						// No selection (-1 or below) moves to the first item. At the last item,
						// Loop chooses between wrapping to 0 and staying put, and either way
						// PastLast fires. For example, with 3 items at Index 2 and Loop off, Index
						// stays 2 and PastLast fires.
						int i = clsProperty.ToInt( propDescs[ ID_CurIndex ].objProperty.getCoreValue() );
				
						if ( i < 0 )
						{
							i = 0;
						}
						else if ( i < array.Count - 1 )
						{
							++i;
						}
						else
						{
							if ( clsProperty.ToBool( propDescs[ ID_Loop ].objProperty.getCoreValue() ) )
							{
								i = 0;
							}
							else
							{
								i = array.Count - 1;
							}
								
							bPast = true;
						}

						// The Index is stored before the event fires, so handlers see the new
						// position.
						propDescs[ ID_CurIndex ].objProperty.setProperty( i );
						
						if ( bPast )
						{
							ePastLast.epHandler( this, new EventArgs() );
						}
					}
					break;
					
				case IDM_SelPrev:
					if ( array != null && array.Count > 0 )
					{
						bool bPast = false;
						
						// No selection moves to the last item without an event. At the first item,
						// Loop wraps to the last; otherwise Index stays 0, and PastFirst fires in
						// both cases. An Index at or beyond Count is clamped to the last item
						// without an event.
						int i = clsProperty.ToInt( propDescs[ ID_CurIndex ].objProperty.getCoreValue() );
				
						if ( i < array.Count )
						{
							if ( i < 0 )
							{
								i = array.Count - 1;
							}
							else if ( i == 0 )
							{
								if ( clsProperty.ToBool( propDescs[ ID_Loop ].objProperty.getCoreValue() ) )
								{
									i = array.Count - 1;
								}
								
								bPast = true;
							}
							else
							{
								--i;
							}

							propDescs[ ID_CurIndex ].objProperty.setProperty( i );
						
							if ( bPast )
							{
								ePastFirst.epHandler( this, new EventArgs() );
							}
						}
						else
						{
							i = array.Count - 1;

							propDescs[ ID_CurIndex ].objProperty.setProperty( i );
						}
					}
					break;
					
				case IDM_SelLast:
					if ( ItemCount > 0 )
					{
						int iD = array.Count - 1;

						propDescs[ ID_CurIndex ].objProperty.setProperty( iD );
					}
					else
					{
						propDescs[ ID_CurIndex ].objProperty.setProperty( (int)-1 );
					}
					break;
				
				case IDM_Execute:
					{
						// The current Index is passed as a position; execute ignores it when it is
						// -1 or out of range.
						clsAction task = convertToAction( objAction.methodParams[0].getCoreValue() );
				
						if ( task != null )
						{
							execute( clsProperty.ToInt( propDescs[ ID_CurIndex ].objProperty.getCoreValue() ), task, sender, e, 0 );
						}
					}
					break;
					
				case IDM_ExecuteAll:
					{
						clsAction task = convertToAction( objAction.methodParams[0].getCoreValue() );
				
						if ( task != null )
						{
							// Each position runs the same action object in turn, rebound to that
							// item's owner by execute.
							for ( int i = 0; i < array.Count; i++ )
							{
								execute( i, task, sender, e, 0 );
							}
						}
					}
					break;
				
				case IDM_SearchName:
					{
						// Searches visible positions for an exact name match, starting at 0 or
						// just after the current selection. For example, with names A, B, A, Index
						// 0 and FromBeginning false, the search starts at 1 and selects position
						// 2. With no match, Index becomes -1.
						string s = clsProperty.ToString( objAction.methodParams[0].getCoreValue() );
						bool bFromBeginning = clsProperty.ToBool( objAction.methodParams[1].getCoreValue() );
						int i = 0;
						if ( !bFromBeginning )
						{
							int idx = clsProperty.ToInt( propDescs[ID_CurIndex].objProperty.getCoreValue() );
							
							if ( idx >= 0 )
							{
								i = idx + 1;
							}
						}
						
						bool b = false;
						
						int Cnt = ItemCount;
						
						clsPerformer PF;
				
						for ( ; i < Cnt; i++ )
						{
							if ( orderList != null )
							{
								PF = array[ orderList[i] ] as clsPerformer;
							}
							else
							{				
								PF = array[ i ] as clsPerformer;
							}
							
							if ( PF != null )
							{
							IPerformer p = PF.Owner;
					
							if ( p != null )
							{
								string t = p.InstanceName;
								
								if ( t == s )
								{
									propDescs[ ID_CurIndex ].objProperty.setProperty( i );
									b = true;
									break;
								}
							}
							}
						}
						
						if ( !b )
							propDescs[ ID_CurIndex ].objProperty.setProperty( (int)-1 );
					}
					break;
				
				case IDM_AssignActs:
					{
						clsEventID eid = objAction.methodParams[0].getCoreValue() as clsEventID;
						
						if ( eid != null )
						{
							clsPerformerActions actions = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
							
							if ( actions != null )
							{
								// Looks up the event by ID, loads the referenced task or action,
								// and attaches it as that event's task. An unknown event ID or a
								// missing loader leaves the event unchanged.
								IEvent evt = ((IPerformer)this).getEventByID( eid.EventID );
								
								if ( evt != null && clsAppGlobals.OnLoadEventHandler != null )
								{
									clsTask task = clsAppGlobals.OnLoadEventHandler( !actions.bIsTask, actions.ActionID );
									
									evt.getBaseEvent().setTask( task );
								}
							}
						}
					}
					break;
				
				case IDM_ExecByeName:
					{
						clsAction task = convertToAction( objAction.methodParams[1].getCoreValue() );
				
						if ( task != null )
						{
							// findPerformerByName returns a visible position, which execute
							// translates again, so the shuffle is applied exactly once.
							int i = findPerformerByName( clsProperty.ToString( objAction.methodParams[0].getCoreValue() ) );

							if ( i >= 0 )
							{
								execute( i, task, sender, e, 0 );
							}
						}
					}
					break;
					
				case IDM_ExecByIndex:
					{
						clsAction task = convertToAction( objAction.methodParams[1].getCoreValue() );
				
						if ( task != null )
						{
							int i = clsProperty.ToInt( objAction.methodParams[0].getCoreValue() );

							// Only negative indexes are rejected here; indexes past the end are
							// dropped by execute's own range check.
							if ( i >= 0 )
							{
								execute( i, task, sender, e, 0 );
							}
						}
					}
					break;
					
				case IDM_RandSelect:
					if ( array != null && array.Count > 0 )
					{
						// Picks a visible position from 0 to Count-1; an empty or missing list
						// leaves Index unchanged.
						Random r = new Random();
					
						int i = r.Next( array.Count );
						propDescs[ ID_CurIndex ].objProperty.setProperty( i );
					}
					break;
					
				case IDM_Shuffle:
					// Each call draws a new ordering from the original slots; the item order in
					// `array` itself is never changed.
					shuffle();
					break;
				
				case IDM_Unshuffle:
					// Clearing the map restores the original order at once, since `array` is never
					// reordered by shuffling.
					orderList = null;
					break;
				}
			}
			catch( Exception ex )
			{
				clsAppGlobals.NotifyException( this, ex );
			}
		}
		
		/// <summary>
		/// Replaces the event object in slot `index` with no range check, so the slot must be 0 or
		/// 1.
		/// </summary>
		public void SetEventObject( int index, IEvent ev )
		{
			EPevents[index] = ev;
		}
		
		#region IPerformer Members

		/// <summary>
		/// Replaces the list with only the inputs that are `clsPerformer` or `IPerformer`. Null
		/// input gives an empty list.
		/// </summary>
		public void MakePerformerArray(object[] ss)
		{
			array	= new ArrayList();

			if ( ss != null )
			{
				for ( int i = 0; i < ss.Length; i++ )
				{
					if ( ss[i] is clsPerformer || ss[i] is IPerformer )
					{
						array.Add( ss[i] );
					}
				}
				orderList = null;
			}
		}

		/// <summary>
		/// Accepts either one `clsPerformer` or an object array, from which only `clsPerformer`
		/// entries are added in order. Anything else leaves the list as it was. Adding clears the
		/// shuffle, so new items show at the end in original order.
		/// </summary>
		public void AppendItem(object v)
		{
			if ( array == null )
			{
				array = new ArrayList();
				orderList = null;
			}

			object[] a = v as object[];
			
			if ( a != null )
			{
				for ( int i = 0, j = a.Length; i < j; i++ )
				{
					if ( a[i] is clsPerformer )
					{
						array.Add( a[i] );
					}
				}
				orderList = null;
			}
			else if ( v is clsPerformer )
			{
				array.Add( v );
				orderList = null;
			}
		}

		public int ItemCount
		{
			get
			{
				if ( array == null )
				{
					return 0;
				}
				else
				{
					return array.Count;
				}
			}
		}

		/// <summary>
		/// Returns the item at a visible position, going through `orderList` when shuffled, or null
		/// for a missing list or an out-of-range position.
		/// </summary>
		public object Items(int Index)
		{
			if ( array == null )
			{
				return null;
			}
			else
			{
				if ( Index >= 0 && Index < array.Count )
				{
					if ( orderList != null )
					{
						return array[ orderList[Index] ];
					}
					else
					{				
						return array[ Index ];
					}
				}
				else
				{
					return null;
				}
			}
		}

		#endregion

		#region IPerformer Members

		public short Version
		{
			get
			{
				return VERSION;
			}
		}
		#endregion

		#region IPerformer Members
		

		public int getEventCount()
		{
			return eventCount;
		}

		/// <summary>
		/// Bounded by the array length, so any index outside 0 to 1 returns null.
		/// </summary>
		public IEvent getEventByIndex(int Index)
		{
			if ( Index >= 0 && Index < EPevents.Length )
			{
				return EPevents[Index];
			}

			return null;
		}

		public IEvent getEventByID(int eventID)
		{
			int i = EventIDtoIndex( eventID );
			
			if ( i >= 0 && i < EPevents.Length )
			{
				return EPevents[i];
			}
			
			return null;
		}

		public string getEventNameByID(int eventID)
		{
			int i = EventIDtoIndex( eventID );
			
			if ( i >= 0 && i < EventNames.Length )
			{
				return clsAppGlobals.objUIText.GetText( objUIEvent, (ushort)i );
			}
			
			return "";
		}

		public string getEventDescByID(int eventID)
		{
			int i = EventIDtoIndex( eventID );
			
			if ( i >= 0 && i < EventDescs.Length )
			{
				return clsAppGlobals.objUIText.GetText( objUIEventDesc, (ushort)i );
			}
			
			return "";
		}
		#endregion
		
		#region IProperties Members
		
		/// <summary>
		/// Default English names and descriptions for the property tables, indexed by the ID_
		/// constants; InitUIRes copies them into the localized tables.
		/// </summary>
		private static void initPropertyNames()
		{
			PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "The performer name";
			PROPNames[ID_Count] = "Count";
			PROPDescs[ID_Count] = "Performer count.";
			PROPNames[ID_CurPerformer] = "SelectedPerformer";
			PROPDescs[ID_CurPerformer] = "The Performer selected by the Index.";
			PROPNames[ID_CurIndex] = "Index";
			PROPDescs[ID_CurIndex] = "The Index pointing to the selected Performer. 0 indicates the first Performer, 1 indicates the second Performer, and so on.";
			PROPNames[ID_Performers] = "Performers";
			PROPDescs[ID_Performers] = "Performer array.";
			PROPNames[ID_Loop] = "Loop";
			PROPDescs[ID_Loop] = "Set it to True so that when SelectNext is called at the last item the first item will be selected, and when SelectPrev is called at the first item the last item will be selected.";
			PROPNames[ID_Shuffled] = "Shuffled";
			PROPDescs[ID_Shuffled] = "It indicates whether the orders of the array items have been shuffled. Calling Shuffle method will make this property to be True; calling RestoreOrder method will make this property to be False.";
		}

		/// <summary>
		/// Creates each instance's property descriptors. Count, SelectedPerformer and Shuffled are
		/// read-only because their values are computed when read through the indexer. Index starts
		/// at -1, meaning no selection.
		/// </summary>
		private void initPropertyTypes()
		{
			propDescs[ID_Name] = new clsPropertyDesc( 0, false, "" );
			propDescs[ID_Name].bRuntimeReadOnly = true;
			propDescs[ID_Name].nAttributes = 1;
		
			propDescs[ID_Count] = new clsPropertyDesc( 1, false, (int)0 );
			propDescs[ID_Count].bReadOnly = true;
			propDescs[ID_Count].bRuntimeReadOnly = true;
		
			propDescs[ID_CurPerformer] = new clsPropPerformerDesc( 2, false, null );
			propDescs[ID_CurPerformer].bReadOnly = true;							// don't allow drag and drop
			propDescs[ID_CurPerformer].bRuntimeReadOnly = true;
			
			propDescs[ID_CurIndex] = new clsPropertyDesc( 3, false, -1 );

			propDescs[ID_Performers] = new PropPerformerArrayDesc( 4, false, array ) ;
			// Takes the list back from the Performers descriptor, so `array` and that property
			// refer to whatever list the descriptor holds.
			array = propDescs[ID_Performers].objProperty.getCoreValue() as ArrayList;
			
			propDescs[ID_Loop] = new clsPropBoolDesc( 5, false, false );
			propDescs[ID_Shuffled] = new clsPropBoolDesc( 6, false, false );
			propDescs[ID_Shuffled].bReadOnly = true;
			propDescs[ID_Shuffled].bRuntimeReadOnly = true;
			
			clsProperty.AssignOwner( this );
		}
		
		/// <summary>
		/// Return the object descriptor
		/// </summary>
		public clsPropertyDesc this[int index]
		{
			// Before returning a descriptor, refreshes the computed ones: Count from the list
			// size, SelectedPerformer from the item at Index through the shuffle map, Performers
			// from `array`, and Shuffled from whether a map exists. When Index is out of range or
			// the list is missing, SelectedPerformer keeps whatever value it last held. Any other
			// index returns the stored descriptor unchanged, and an out-of-range index returns
			// null.
			get
			{
				clsPropertyDesc Ans = null;
				
				if ( index >= 0 && index < propDescs.Length )
				{
					Ans = propDescs[ index ];
					
					switch ( index )
					{
					case ID_Count:
						if ( array == null )
						{
							Ans.objProperty.setProperty( 0 );
						}
						else
						{
							Ans.objProperty.setProperty( array.Count );
						}
						break;
						
					case ID_CurPerformer:
						{
							if ( array == null )
							{
								break;
							}
							
							int n = clsProperty.ToInt( propDescs[ID_CurIndex].objProperty.getCoreValue() );
							if ( n >= 0 && n < array.Count )
							{
								if ( orderList != null )
								{
									Ans.objProperty.setTypeAndValue( array[ orderList[n] ] );
								}
								else
								{				
									Ans.objProperty.setTypeAndValue( array[ n ] );
								}
							}
						}
						break;
					
					case ID_Performers:
						Ans.objProperty.setTypeAndValue( array );
						break;
						
					case ID_Shuffled:
						Ans.objProperty.setProperty( ( orderList != null ) );
						break;
					}
				}
				
				return Ans;
			}
		}


		/// <summary>
		/// Keeps `array` in step with edits made through the property descriptors, then marks the
		/// object changed for every index in range. Exceptions are swallowed.
		/// </summary>
		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			if ( index >= 0 && index < PropertyCount )
			{
				try
				{
					switch ( index )
					{
					case ID_CurPerformer:
						if ( bLoaded )
						{
							// Writes the new value at the selected position. If the list is
							// missing or Index is past the end, it appends instead and clears the
							// shuffle. It then moves Index to the slot actually written; for
							// example, with 2 items and Index 5, the value goes to slot 2 and
							// Index becomes 2. A negative Index leaves the list unchanged.
							int n = clsProperty.ToInt( propDescs[ID_CurIndex].objProperty.getCoreValue() );
						
							if ( n >= 0 )
							{
								if ( array == null )
								{
									array = new ArrayList();
									n = array.Add( rawData );
									orderList = null;
								}
								else if ( n < array.Count )
								{
									if ( orderList != null )
									{
										array[ orderList[n] ] = rawData;
									}
									else
									{				
										array[ n ] = rawData;
									}
								}
								else
								{
									n = array.Add( rawData );
									orderList = null;
								}
								
								propDescs[ ID_CurIndex ].objProperty.setProperty( n );
							}
						}
						break;
					
					case ID_Performers:
						// The descriptor now holds the list, so `array` is rebound to it and any
						// previous shuffle map is discarded because it may no longer fit.
						array = propDescs[ID_Performers].objProperty.getCoreValue() as ArrayList;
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
			if ( index >= 0 && index < PROPNames.Length )
			{
				return clsAppGlobals.objUIText.GetText( objUIProperty, (ushort)index );
			}
			
			return "";
		}

		public string GetPropertyDesc(int index)
		{
			if ( index >= 0 && index < PROPDescs.Length )
			{
				return clsAppGlobals.objUIText.GetText( objUIPropertyDesc, (ushort)index );
			}
			
			return "";
		}

		public clsPropertyDesc GetDescObject(int index)
		{
			if ( propDescs != null && index >= 0 && index < propDescs.Length )
			{
				return propDescs[index];
			}
			
			return null;
		}

		public bool Changed
		{
			get
			{
				return bDirty;
			}
			set
			{
				// Edits are only tracked at design time; in run mode the flag keeps its last
				// value.
				if ( !clsAppGlobals.RunMode )
				{
					bDirty = value;
				}
			}
		}

		/// <summary>
		/// Writes through the descriptor, using `key` only when the property holds several values.
		/// OnPropertyChange runs only when the descriptor reports that the write succeeded.
		/// </summary>
		public void setProperty(int index, object key, object oValue)
		{
			if ( index >= 0 && index < propDescs.Length )
			{
				bool b;
			
				if ( propDescs[index].objProperty.IsMultipleValued() )
				{
					b = propDescs[index].objProperty.setProperty( key, oValue );
				}
				else
				{
					b = propDescs[index].objProperty.setProperty( oValue );
				}
				
				if ( b )
				{
					bool bReload = false;
					((IProperties)this).OnPropertyChange( index, oValue, ref bReload );
				}
			}
		}

		public object getProperty(int index, object key)
		{
			// Goes through the indexer so computed properties such as Count and Shuffled are
			// current when read.
			clsPropertyDesc desc = ((IProperties)this)[index];

			if ( desc != null )
			{
				if ( desc.objProperty.IsMultipleValued() )
				{
					return desc.objProperty.getCoreValue( key );
				}
				else
				{
					return desc.objProperty.getCoreValue();
				}
			}
			
			return null;
		}

		#endregion

		#region ISerializable Members

		/// <summary>
		/// Saving is handed entirely to `clsPerformerSerializer`, which works on this object as a
		/// whole.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			clsPerformerSerializer ps = new clsPerformerSerializer( this );
			
			ps.Save( info, context );
		}

		protected PerformerArray(SerializationInfo info, StreamingContext context)
		{
			// Init runs first so the descriptors and events exist for the serializer to fill;
			// OnDeserialize later rebinds `array` from the loaded Performers property.
			Init();
			
			clsPerformerSerializer ps = new clsPerformerSerializer( this );
			
			ps.Load( info, context );
			
			short ver = (short)ps.VERSION;
		}

		#endregion

		#region resource

		/// <summary>
		/// Builds the localized text tables and seeds each entry with the default English text.
		/// Each table gets its own numeric base offset next to the category and type name. It must
		/// run after the name tables and `objMethods` are filled.
		/// </summary>
		private static void InitUIRes()
		{
			// performer description
			objUIType = new clsUIMessages( 2, CatID, TYPENAME, 0 , TYPENAME );
			objUIType.SetDefault( 0, TYPENAME );
			objUIType.SetDefault( 1, sDesc );
			
			// property
			objUIProperty = new clsUIMessages( PropertyCount, CatID, TYPENAME, IDE_PastFirst , "Properties" );
			objUIPropertyDesc = new clsUIMessages( PropertyCount, CatID, TYPENAME, IDE_PastFirst+200 , "Property descriptions" );
			ushort i = 0;
			while ( i < PropertyCount )
			{
				objUIProperty.SetDefault( i, PROPNames[i] );
				objUIPropertyDesc.SetDefault( i, PROPDescs[i] );
				++i;
			}
			
			// events
			objUIEvent = new clsUIMessages( (ushort)eventCount, CatID, TYPENAME, IDE_PastFirst+500 , "Events" );
			objUIEventDesc = new clsUIMessages( (ushort)eventCount, CatID, TYPENAME, IDE_PastFirst+700 , "Event descriptions" );
			i = 0;
			while ( i < eventCount )
			{
				objUIEvent.SetDefault( i, EventNames[i] );
				objUIEventDesc.SetDefault( i, EventDescs[i] );
				++i;
			}

			// methods
			objUIMethod = new clsUIMessages( MethodCount, CatID, TYPENAME, IDE_PastFirst+900 , "Method" );
			objUIMethodDesc = new clsUIMessages( MethodCount, CatID, TYPENAME, IDE_PastFirst+1100 , "Method descriptions" );
			i = 0;
			while ( i < MethodCount )
			{
				objUIMethod.SetDefault( i, objMethods[i].MethodName );
				objUIMethodDesc.SetDefault( i, objMethods[i].MethodDesc );				
				++i;
			}
		}

		public CyvoLix.IUIText[] GetUITexts()
		{
			IUIText[] Ans = new IUIText[7];
			Ans[0] = objUIType;
			Ans[1] = objUIProperty;
			Ans[2] = objUIPropertyDesc;
			Ans[3] = objUIEvent;
			Ans[4] = objUIEventDesc;
			Ans[5] = objUIMethod;
			Ans[6] = objUIMethodDesc;
			
			return Ans;
		}

		#endregion

		#region IPerformer Members

		public string DistributionFiles()
		{
			return "";
		}

		#endregion

		#region IPerformerParent Members

		/// <summary>
		/// Presents each item as a child performer. A `clsPerformer` is unwrapped to its Owner, and
		/// a raw `IPerformer` is returned as is. Any other value, including an empty slot or a
		/// position out of range, yields a new `ObjData`.
		/// </summary>
		IPerformer IPerformerParent.Items(int i, enumChildCreation create)
		{
			object o = Items( i );
			
			clsPerformer Item = o as clsPerformer;
			if ( Item != null )
				return Item.Owner;
				
			IPerformer g = o as IPerformer;
			if ( g == null )
				g = new ObjData();
				
			return g;
		}

		public void SetChildren()
		{
		}

		/// <summary>
		/// Scans children in visible order and returns the first whose ID matches, or null. Null
		/// children are skipped.
		/// </summary>
		public IPerformer FindChildByID(int id)
		{
			for ( int i = 0, j = ItemCount; i < j; i++ )
			{
				IPerformer g = (( IPerformerParent)this).Items( i, enumChildCreation.NotCreate );
				
				if ( g != null )
				{
					if ( g.ID == id )
						return g;
				}
			}
			
			return null;
		}

		#endregion
	}
}
