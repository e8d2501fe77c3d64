/*
 * Exposes a Windows tray icon as a page performer. Static tables of property, event and method
 * names feed the localizable text catalogs, and each instance holds its own property descriptors
 * and five event objects. At design time a property change only marks the object dirty. Once the
 * performer is deserialized in run mode, OnDeserialize creates the NotifyIcon on the parent page,
 * wires the mouse events to the event objects and replays the stored properties onto the icon
 * through OnPropertyChange. DO runs the two methods, which set a property or attach a loaded task
 * to an event, and serialization goes through clsPerformerSerializer.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace CyvoLix
{
	/// <summary>
	/// Summary description for SystemTray.
	/// </summary>
	[Serializable]
	public class SystemTray : IPerformer, Iepid, IProperties, ISerializable, IUIResource
	{
		/// <summary>
		/// Created only by OnDeserialize in run mode; the run-mode branches of OnPropertyChange
		/// write to it.
		/// </summary>
		private NotifyIcon	notifyIcon = null;
		/// <summary>
		/// ID of the page that owns this performer; OnDeserialize looks the page up by this ID to
		/// host the icon.
		/// </summary>
		private int nParentID = 0;
		/// <summary>
		/// Per-instance image; ImageIcon falls back to the shared DefImg while this is null.
		/// </summary>
		private Image	instImg = null;
		private int		nID = 0;
		private const short		VERSION			= 1;
		/// <summary>
		/// Event objects indexed by event ID minus 100, filled by initEvents and replaceable
		/// through SetEventObject.
		/// </summary>
		private IEvent[]		EPevents;

		#region Event definitions
		/// <summary>
		/// Event IDs run consecutively from 100 so that EventIDtoIndex can subtract 100 to get an
		/// array index. The order must match EventNames, EventDescs and EPevents.
		/// </summary>
		private const int	IDE_Click		= 100 + 0;
		private const int	IDE_DblClick	= 100 + 1;
		private const int	IDE_MouseDown	= 100 + 2;
		private const int	IDE_MouseMove	= 100 + 3;
		private const int	IDE_MouseUp		= 100 + 4;
		private	clsEPEvent	eClick		= new clsEPEvent(IDE_Click);
		private	clsEPEvent	eDblClick	= new clsEPEvent(IDE_DblClick);
		private	clsEPEvent	eMouseDown	= new clsEPEvent(IDE_MouseDown);
		private	clsEPEvent	eMouseMove	= new clsEPEvent(IDE_MouseMove);
		private	clsEPEvent	eMouseUp	= new clsEPEvent(IDE_MouseUp);
		#endregion // Event definitions
		#region Event names and description

		private static	string		TYPENAME = "SystemTray";
		private static	string		sDesc	 = "By adding this performer to a page, an icon will appear on the System Tray when the page is loaded.";
		private static	Image		DefImg;
		/// <summary>
		/// Must equal the number of event ID constants and the number of entries written in
		/// initMethodEventNames. The static arrays, EPevents and the event catalogs are all sized
		/// from it.
		/// </summary>
		private static	short		eventCount = 5;
		private static	string[]	EventNames;
		private static	string[]	EventDescs;
		#endregion // Event names and description
		#region Method definitions

		/// <summary>
		/// Backing store for the IPerformer.GroupOwner interface property only; the public
		/// GroupOwner property never reads it.
		/// </summary>
		private	IEPUIDesigner		grpOwner = null;
		/// <summary>
		/// Dirty flag behind Changed; it is only updated outside run mode.
		/// </summary>
		private	bool				bDirty = false;
		/// <summary>
		/// Method IDs double as indexes into objMethods and are the values DO switches on.
		/// </summary>
		private const int	IDM_SetProp	= 0;
		private const int	IDM_AssignActs	= 1;
		private	const int	MethodCount = 2;
		/// <summary>
		/// Shared by every instance; getMethod rebinds the owners each time it hands a method out.
		/// </summary>
		private	static clsMethod[]	objMethods;
		#endregion // Method definitions

		#region Localizable resources definition
		/// <summary>
		/// Category number passed to every clsUIMessages catalog built in InitUIRes.
		/// </summary>
		private const ushort	CatID		= 54;
		private	static	clsUIMessages	objUIType, objUIProperty, objUIPropertyDesc, objUIEvent, objUIEventDesc, objUIMethod, objUIMethodDesc;
		#endregion // Localizable resources definition
		#region Property definitions
		/// <summary>
		/// Property IDs are indexes into propDescs, PROPNames and PROPDescs. OnDeserialize replays
		/// IDs from 1 upward, so Name at 0 is never pushed onto the icon.
		/// </summary>
		private const short	ID_Name			= 0;
		private const short	ID_Menu			= 1;
		private const short	ID_Icon			= 2;
		private const short	ID_Text			= 3;
		private const short	ID_Visible		= 4;
		private const short PropertyCount	= 5;

		private static	string[]				PROPNames;
		private static	string[]				PROPDescs;
		/// <summary>
		/// Built per instance in initPropertyTypes, so each tray performer keeps its own property
		/// values.
		/// </summary>
		private clsPropertyDesc[]		propDescs = new clsPropertyDesc[PropertyCount];


		#endregion // Property definitions

		/// <summary>
		/// The order matters: the arrays are allocated before they are filled. InitUIRes runs last
		/// because it copies the names and descriptions already placed in PROPNames, EventNames,
		/// EventDescs and objMethods into the text catalogs.
		/// </summary>
		static SystemTray()
		{
			System.Resources.ResourceManager	resMgr = new System.Resources.ResourceManager( typeof(CyvoLix.FRMRES) );
			DefImg = (Bitmap)resMgr.GetObject("picTray.Image");

			// Initial allocations
			EventNames = new string[eventCount];
			EventDescs = new string[eventCount];
			objMethods = new clsMethod[MethodCount];
			PROPNames = new string[PropertyCount];
			PROPDescs = new string[PropertyCount];
			// Initial configurations
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}
		public SystemTray()
		{
			Init();
		}
		/// <summary>
		/// Shared by both constructors. It creates the event array and the property descriptors
		/// before any property or event access.
		/// </summary>
		private void Init()
		{
			EPevents = new IEvent[eventCount];
			initPropertyTypes();
			initEvents();
		}
		/// <summary>
		/// Initializes the names and descriptions of the methods and events
		/// </summary>
		private static void initMethodEventNames()
		{
			// Set event names and descriptions
			EventNames[0]	= "Click";
			EventDescs[0]	= "Occurs when the user clicks the icon in the status area.";
			EventNames[1]	= "DoubleClick";
			EventDescs[1]	= "Occurs when the user double-clicks the icon in the status notification area of the taskbar.";
			EventNames[2]	= "MouseDown";
			EventDescs[2]	= "Occurs when the user presses the mouse button while the pointer is over the icon in the status notification area of the taskbar.";
			EventNames[3]	= "MouseMove";
			EventDescs[3]	= "Occurs when the user moves the mouse while the pointer is over the icon in the status notification area of the taskbar.";
			EventNames[4]	= "MouseUp";
			EventDescs[4]	= "Occurs when the user releases the mouse button while the pointer is over the icon in the status notification area of the taskbar.";

			// SetPropValue
			objMethods[IDM_SetProp] = new clsMethodSetProp("Set property", "Change the property of this object", 0, 2);
			// Set property takes two parameters. The first is a writable property of this same
			// performer, chosen without in-place editing; the second is the value to give it.
			objMethods[IDM_SetProp].setParamDesc(0, "Property", "The property to change");
			clsPropPerformerPropDesc	desc	= new clsPropPerformerPropDesc();
			desc.bRestrictToOwner = true;
			desc.nAttributes = (short)(eDescAttributes.WritableAttribute);
			desc.bAllowInPlaceEdit = false;
			objMethods[IDM_SetProp].setParameterType(0, desc);

			objMethods[IDM_SetProp].setParamDesc(1, "Value", "The value to set the property to");
			objMethods[IDM_SetProp].setParameterType(1, new clsPropertyDesc());

			// Assign actions to an event
			objMethods[IDM_AssignActs] = new clsMethod("AssignActions", "Assign actions to an event.", 1, 2);
			// AssignActions takes an event of this performer, with Click as the initial choice,
			// and the actions to attach. The event descriptor starts with an owner whose control
			// and page IDs are 0.
			objMethods[IDM_AssignActs].setParamDesc(0, "Event", "The event to assign the actions to.");
			clsEventID			eventID = new clsEventID();
			clsPerformer		performer = new clsPerformer();
			performer.ControlID = 0;
			performer.PageID = 0;
			eventID.EventID = (int)IDE_Click;
			eventID.EventOwner = performer;
			clsPropEventDesc	eventDesc = new clsPropEventDesc(0, false, eventID);
			eventDesc.bWritableEvent = false;
			objMethods[IDM_AssignActs].setParameterType(0, eventDesc);
			objMethods[IDM_AssignActs].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
			objMethods[IDM_AssignActs].setParameterType(1, new clsPropActionsDesc(1, false, null));
		}
		/// <summary>
		/// Maps an event ID to its EPevents index. 103 gives 3 (MouseMove). 105 gives 5, which is
		/// not below eventCount, so the result is -1. IDs below 100 give a negative index, which
		/// callers reject with their own range checks.
		/// </summary>
		public static int EventIDtoIndex(int ID)
		{
			int		index = ID-100;

			if(index >= eventCount)
				return -1;
			return index;
		}
		/// <summary>
		/// Initaizes Event objects.
		/// </summary>
		private void initEvents()
		{
			EPevents[0] = eClick;
			EPevents[1] = eDblClick;
			EPevents[2] = eMouseDown;
			EPevents[3] = eMouseMove;
			EPevents[4] = eMouseUp;
		}
		/// <summary>
		/// Replaces the event object in the given array slot, so later lookups by index or by ID
		/// return the new object.
		/// </summary>
		public void SetEventObject(int index, IEvent ev)
		{
			EPevents[index] = ev;
		}
		public	short	Version
		{
			get{return VERSION;}
		}
		/// <summary>
		/// Reached only through an IPerformer reference and stores the owner, whereas the public
		/// GroupOwner property below always returns null.
		/// </summary>
		IEPUIDesigner IPerformer.GroupOwner
		{
			get{return grpOwner;}
			set{grpOwner = value;}
		}
		public	int		ParentID
		{
			set{nParentID = value;}
			get{return nParentID;}
		}
		public void OnLanguageChange()
		{
		}
		/// <summary>
		/// Sets essential properties to default values.
		/// </summary>
		public void	setDefault()
		{
			string		s = InstanceName;

			propDescs[ID_Name].objProperty.setProperty(s);
		}
		/// <summary>
		///  This event occurs after the object has been serailized. Common usage is in the perfomer is to terminate the design-time activity and initialize for runtime.
		/// </summary>
		public void		OnDeserialize()
		{
			// Any exception is caught and discarded, so a failure partway through leaves the icon
			// with only the settings applied up to that point.
			try
			{
				bool		dummy = false;

				// Create a NotifyIcon object if runtime
				if(clsAppGlobals.RunMode)
				{
					// The icon is hosted by the parent page's form container. It starts with the
					// page's own icon, visible, with fixed tooltip text until the stored
					// properties are replayed below.
					EPForm		form = clsAppGlobals.GetPageByID(nParentID);

					notifyIcon = new NotifyIcon(form.FormContainer);
					notifyIcon.Icon = form.Icon;
					notifyIcon.Visible = true;
					notifyIcon.Text = "SysTray";
					// Each tray mouse event is forwarded to the handler of the matching event
					// object.
					notifyIcon.Click += new EventHandler(eClick.epHandler);
					notifyIcon.DoubleClick += new EventHandler(eDblClick.epHandler);
					notifyIcon.MouseDown += new MouseEventHandler(eMouseDown.epHandler);
					notifyIcon.MouseMove += new MouseEventHandler(eMouseMove.epHandler);
					notifyIcon.MouseUp += new MouseEventHandler(eMouseUp.epHandler);
				}
				// Replays Menu, Icon, Text and Visible through OnPropertyChange so that the stored
				// values reach the new icon; the reload flag is ignored.
				for(int i=1; i<PropertyCount; i++)
					((IProperties)this).OnPropertyChange(i, null, ref dummy);
			}
			catch
			{
			}
		}
		public void		setRunData(string dataName, object data)
		{
		}
		public object	getRunData(string dataName)
		{
			return null;
		}
		public void OnModeChange(bool bRun)
		{
		}
		public void		OnClosing()
		{
		}
		/// <summary>
		/// Notifies that the performer need reloading of data.
		/// </summary>
		public void OnRebindData()
		{
		}
		public IEPUIDesigner GroupOwner
		{
			set{}
			get{return null;}
		}
		/// <summary>
		/// Retrieves the number of methods available with the performer
		/// </summary>
		/// <returns>Number of methods</returns>
		public int		getMethodCount()
		{
			return MethodCount;
		}
		/// <summary>
		///	Retrieves a method by index
		/// </summary>
		/// <param name="index">The method inedx</param>
		/// <returns>The method</returns>
		public clsMethod	getMethod(int index)
		{
			// Returns null for any index outside 0 to 1.
			if(index<0 || index>=MethodCount)
				return null;
			// objMethods is static and shared, so on every call the owner of the method and of
			// each parameter type is set to this instance. The localized name and description are
			// also refreshed from the method catalogs.
			objMethods[index].owner = this;
			for(int i=0; i<objMethods[index].ParamCount; i++)
			{
				objMethods[index].getParameterType(i).SetOwner(this);
			}

			objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)index), clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)index));
			return objMethods[index];
		}
		public DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
		{
			return DialogResult.Retry;
		}
		public void		OnSetMethodParameter(clsMethod Method)
		{
		}
		/// <summary>
		/// Runs an action
		/// </summary>
		/// <param name="objAction">The action to run</param>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">Event arguments</param>
		public void		DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
			try
			{			
				switch(objAction.nMethodID)
				{
					case IDM_SetProp:
					{
						// The first parameter names the property to change: its PropertyID picks
						// the target and its AdditionalID the key. The value is read from the
						// second parameter for that key.
						clsPropPerformerProp	param0 = objAction.methodParams[0] as clsPropPerformerProp;
						clsPerformerProp	prop = objAction.methodParams[0].getValue() as clsPerformerProp;
						if(prop!=null && param0!=null)
						{
							((IProperties)this).setProperty(prop.PropertyID, prop.AdditionalID, objAction.methodParams[1].getCoreValue(prop.AdditionalID));
						}
						break;
					}
					case IDM_AssignActs:
					{
						// The first parameter gives the event ID and the second the actions. The
						// global loader builds a task from the actions' ID, receiving the inverse
						// of bIsTask, and the task is set on the matching event. Nothing happens
						// if no loader is registered or if the ID is not one of this performer's
						// five events.
						clsEventID		eventID = objAction.methodParams[0].getCoreValue() as clsEventID;
						if(eventID != null)
						{
							clsPerformerActions	actions = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
							if(actions != null)
							{
								IEvent	evt = ((IPerformer)this).getEventByID(eventID.EventID);
								if(evt!=null && clsAppGlobals.OnLoadEventHandler != null)
								{
									clsTask	task = clsAppGlobals.OnLoadEventHandler(!actions.bIsTask, actions.ActionID);
									evt.getBaseEvent().setTask(task);
								}
							}
						}
						break;
					}
				}
			}
			catch(Exception exc)
			{
				// Exceptions are reported through the application's notifier instead of reaching
				// the caller.
				clsAppGlobals.NotifyException(this, exc);
			}
		}
		/// <summary>
		/// Retrieves the number of events that the performer has.
		/// </summary>
		public int		getEventCount()
		{
			return eventCount;
		}
		/// <summary>
		/// Retrieves the event object by index.
		/// </summary>
		public IEvent		getEventByIndex(int Index)
		{
			if(Index>=0 && Index<EPevents.Length)
				return EPevents[Index];
			return null;
		}
		public IEvent		getEventByID(int eventID)
		{
			int		Index = EventIDtoIndex(eventID);
			if(Index>=0 && Index<EPevents.Length)
				return EPevents[Index];
			return null;
		}
		public string		getEventNameByID(int eventID)
		{
			int		index = EventIDtoIndex(eventID);
			// The text comes from the localized event catalog; the static array only bounds the
			// index. An unknown ID gives an empty string.
			if(index>=0 && index<EventNames.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)index);
			}
			return "";
		}
		public string		getEventDescByID(int eventID)
		{
			int		index = EventIDtoIndex(eventID);
			if(index>=0 && index<EventDescs.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)index);
			}
			// An unknown ID gives null here, whereas getEventNameByID gives an empty string.
			return null;
		}
		/// <summary>
		/// Retrieves the type name of this performer
		/// </summary>
		public	string	StaticTypeName
		{
			// Returns localized entry 0 of the type catalog. The setter only changes the static
			// TYPENAME shared by all instances.
			get{return clsAppGlobals.objUIText.GetText(objUIType, 0);}
			set
			{
				TYPENAME = value;
			}
		}
		/// <summary>
		/// Retrieves the category of this performer type (such as Data, Table, Control...)
		/// </summary>
		public	string	StaticCategory
		{
			get{return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, 8);}
		}
		/// <summary>
		/// Retrieves the category of the parent this performer type (Page, Ctrl, Table or Data)
		/// </summary>
		public	string	StaticParentCategory
		{
			get{return "";}
		}
		public	string	StaticDescription
		{
			get{return clsAppGlobals.objUIText.GetText(objUIType, 1);}
			set{sDesc = value;}
		}
		public	Image		ImageIcon
		{
			set{instImg = value;}
			get
			{
				if(instImg != null)
					return instImg;
				return DefImg;
			}
		}
		public	string	InstanceName
		{
			set
			{
				// Name is property 0. Setting it also marks the object changed when not in run
				// mode.
				propDescs[0].objProperty.setProperty(value);
				Changed = true;
			}
			get
			{
				// A null stored name reads as an empty string.
				object	oName = propDescs[0].objProperty.getCoreValue();

				if(oName == null)
					return "";
				return oName.ToString();
			}
		}
		public int	ID
		{
			set{nID = value;}
			get{return nID;}
		}
		#region UI resources
		private static void InitUIRes()
		{
			ushort	i;

			// Two-entry catalog: entry 0 is the type name and entry 1 the description, as read by
			// StaticTypeName and StaticDescription.
			objUIType = new clsUIMessages(2, CatID, TYPENAME, 0, TYPENAME);
			objUIType.SetDefault(0, TYPENAME);
			objUIType.SetDefault(1, sDesc);

			// Each catalog gets its own base value passed to clsUIMessages; the property catalog
			// reuses IDE_Click (100) for it. The defaults come from the static name arrays, so
			// those must already be filled.
			objUIProperty = new clsUIMessages(PropertyCount, CatID, TYPENAME, (ushort)(IDE_Click), "Properties");
			objUIPropertyDesc = new clsUIMessages(PropertyCount, CatID, TYPENAME, (ushort)300, "Property descriptions");
			for(i=0; i<PropertyCount; i++)
			{
				objUIProperty.SetDefault(i, PROPNames[i]);
				objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
			}

			objUIEvent = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, (ushort)(600), "Events");
			objUIEventDesc = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, (ushort)(800), "Event descriptions");
			for(i=0; i<eventCount; i++)
			{
				objUIEvent.SetDefault(i, EventNames[i]);
				objUIEventDesc.SetDefault(i, EventDescs[i]);
			}

			objUIMethod = new clsUIMessages(MethodCount, CatID, TYPENAME, (ushort)(1000), "Method");
			objUIMethodDesc = new clsUIMessages(MethodCount, CatID, TYPENAME, (ushort)(1200), "Method descriptions");
			for(i=0; i<MethodCount; i++)
			{
				objUIMethod.SetDefault(i, objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
			}
		}
		public IUIText[] GetUITexts()
		{
			// Returns the seven catalogs in a fixed order: type, properties, property
			// descriptions, events, event descriptions, methods, method descriptions.
			IUIText[]		arUIText = new IUIText[7];

			arUIText[0] = objUIType;
			arUIText[1] = objUIProperty;
			arUIText[2] = objUIPropertyDesc;
			arUIText[3] = objUIEvent;
			arUIText[4] = objUIEventDesc;
			arUIText[5] = objUIMethod;
			arUIText[6] = objUIMethodDesc;
			return arUIText;
		}
		#endregion // UI resources
		#region Serialization
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			clsPerformerSerializer	xs = new clsPerformerSerializer(this);
			xs.Save(info, context);
		}
		/// <summary>
		/// Init runs before Load so that the property descriptors and the event array exist for the
		/// serializer to fill.
		/// </summary>
		protected SystemTray(SerializationInfo info, StreamingContext context)
		{
			Init();
			clsPerformerSerializer	xs = new clsPerformerSerializer(this);
			xs.Load(info, context);
		}
		#endregion // Serialization

		private static void	initPropertyNames()
		{
			PROPNames[0] = "Name";
			PROPDescs[0] = "The name";

			PROPNames[1] = "Menu";
			PROPDescs[1] = "Gets or sets the shortcut menu for the icon.";

			PROPNames[2] = "Icon";
			PROPDescs[2] = "Gets or sets the current icon.";

			PROPNames[3] = "Text";
			PROPDescs[3] = "Gets or sets the ToolTip text displayed when the mouse hovers over a status area icon.";

			PROPNames[4] = "Visible";
			PROPDescs[4] = "Gets or sets a value indicating whether the icon is visible in the status notification area of the taskbar.";
		}
		private void	initPropertyTypes()
		{
			// Name is read-only at run time and flagged as the main attribute.
			propDescs[ID_Name]	 = new clsPropertyDesc(ID_Name, false, "");
			propDescs[ID_Name].bRuntimeReadOnly = true;
			propDescs[ID_Name].nAttributes		= (short)(eDescAttributes.MainAttribute);

			propDescs[ID_Menu] = new clsPropMenuPerformerDesc(ID_Menu, false, null);

			// The icon is stored as a file path limited to .ico files; OnPropertyChange loads it
			// in run mode.
			propDescs[ID_Icon]	 = new clsPropFileDesc(ID_Icon, false, "");
			((clsPropFileDesc)propDescs[ID_Icon]).sTitle = "Select System Tray icon";
			((clsPropFileDesc)propDescs[ID_Icon]).sFilter = "Icons|*.ico";

			propDescs[ID_Text]	 = new clsPropertyDesc(ID_Text, false, "");
			// Visible defaults to true.
			propDescs[ID_Visible] = new clsPropBoolDesc(ID_Visible, false, true);
			clsProperty.AssignOwner(this);
		}
		public	int		Count
		{
			get{return	PropertyCount;}
		}
		/// <summary>
		/// Retrieves the name of the property
		/// </summary>
		/// <param name="index">Index number of the property</param>
		/// <returns>Property name</returns>
		public	string	GetPropertyName(int index)
		{
			if(index >=0 && index<PROPNames.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
			}
			return "";
		}
		/// <summary>
		/// Retrieves the description of the property
		/// </summary>
		/// <param name="index">Index number of the property</param>
		/// <returns>Property description</returns>
		public	string	GetPropertyDesc(int index)
		{
			if(index >=0 && index<PROPDescs.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
			}
			return "";
		}
		/// <summary>
		/// Retrieves the property by specifing index nubmer.
		/// </summary>
		public	clsPropertyDesc	this[int index]
		{
			get
			{
				clsPropertyDesc	desc = null;
				if(index >=0 && index<propDescs.Length)
				{
					desc = propDescs[index];
				}
				return desc;
			}
		}
		public	clsPropertyDesc		GetDescObject(int index)
		{
			if(propDescs != null && index >=0 && index<propDescs.Length)
			{
				return propDescs[index];
			}
			return null;
		}
		/// <summary>
		/// Notifies that a property value has changed.
		/// </summary>
		/// <param name="index"></param>
		public	void		OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			// Outside run mode only the dirty flag changes. In run mode each case pushes the
			// stored value onto notifyIcon. Name has no case.
			if(index >=0 && index<PropertyCount)
			{
				try
				{
					object	val = propDescs[index].objProperty.getCoreValue();
					switch(index)
					{
						case ID_Menu:
						{
							// The Menu property holds another performer. If that performer
							// implements IMenu, its context menu is built and attached; otherwise
							// the tray menu is cleared.
							if(clsAppGlobals.RunMode)
							{
								IMenu	menu = null;
								clsPropPerformer	p = propDescs[ID_Menu].objProperty as clsPropPerformer;
								if(p != null)
									menu = p.Performer as IMenu;
								if(menu != null)
									notifyIcon.ContextMenu = (ContextMenu)menu.CreateMenus(MenuType.ContextMenu);
								else
									notifyIcon.ContextMenu = null;
							}
							break;
						}
						case ID_Icon:
						{
							if(clsAppGlobals.RunMode)
							{
								// Display File
								string	sFilePath = clsProperty.ToString(val);
								// An empty path removes the icon. Otherwise the path is resolved
								// through clsPropFile.GetFilePath and loaded, and a load failure
								// is caught so the previous icon stays.
								if(sFilePath.Length == 0)
									notifyIcon.Icon = null;
								else
								{
									try
									{
										notifyIcon.Icon = new Icon(clsPropFile.GetFilePath(sFilePath));
									}
									catch(Exception ex)
									{
										if(!clsAppGlobals.RunMode)
											clsAppGlobals.MsgBox(null, ex.Message, clsAppGlobals.objUIText.GetText(ep.objMsg, 95), MessageBoxButtons.OK);
									}
								}
							}
							break;
						}
						case ID_Text:
						{
							if(clsAppGlobals.RunMode)
							{
								notifyIcon.Text = clsProperty.ToString(val);
							}
							break;
						}
						case ID_Visible:
						{
							if(clsAppGlobals.RunMode)
							{
								notifyIcon.Visible = clsProperty.ToBool(val);
							}
							break;
						}
					}
					// Reached only if no exception was thrown; Changed ignores the write in run
					// mode.
					Changed		    = true;
				}
				catch
				{}
			}
		}
		/// <summary>
		/// Sets or gets a flag indicating the modification status of the object since last save.
		/// </summary>
		public	bool			Changed
		{
			// Writes are dropped in run mode, so runtime property changes never make the performer
			// dirty.
			set
			{				
				if(clsAppGlobals.RunMode == false)
				{
					bDirty = value;
				}
			}
			get {return bDirty;}
		}
		public	void			setProperty(int index, object key, object oValue)
		{
			if(index >= 0 && index<propDescs.Length)
			{
				bool	bReload;

				// Multiple-valued properties are set by key. OnPropertyChange runs only when the
				// property reports that a reload is needed.
				if(propDescs[index].objProperty.IsMultipleValued())
					bReload = propDescs[index].objProperty.setProperty(key, oValue);
				else
					bReload = propDescs[index].objProperty.setProperty(oValue);
				if(bReload)
					OnPropertyChange(index, oValue, ref bReload);
			}
		}
		public	object			getProperty(int index, object key)
		{
			// Goes through the indexer, so an out-of-range index returns null; multiple-valued
			// properties are read by key.
			clsPropertyDesc		desc = this[index];

			if(desc != null)
			{
				if(desc.objProperty.IsMultipleValued())
					return desc.objProperty.getCoreValue(key);
				return desc.objProperty.getCoreValue();
			}
			return null;
		}
		public string DistributionFiles()
		{
			return "";
		}
	}
}
