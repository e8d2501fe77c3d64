/*
 * Turns a Windows Forms toolbar into a scripted "performer" that the host can drive at design time
 * and at run time. The type publishes a fixed catalogue of 32 properties, 9 events and 7 methods,
 * whose display texts are built once in the static constructor and then localised. Each instance
 * keeps its property values in descriptors inside propDescs. A change goes from setProperty to
 * OnPropertyChange, which reads the stored value and pushes it onto the matching ToolBar member.
 * Events are addressed both by ID constants and by their position in EPevents, and EventIDtoIndex
 * also maps offset IDs to individual buttons. After deserialization, OnDeserialize replays
 * OnPropertyChange so the control shows the loaded values.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Drawing;
using System.IO;
using System.Resources;
namespace CyvoLix
{
	[Serializable]
	public class clsEPToolbar : ToolBar, IPerformer, Iepid, IProperties, ISerializable, IUIResource, IPerformerParent
	{
		#region Definitions
		/// <summary>
		/// Returned as IPerformer.Version.
		/// </summary>
		private const short VERSION			=	1;
		/// <summary>
		/// Category passed to every clsUIMessages table built in the static constructor.
		/// </summary>
		private const ushort	CatID	= 22;
		/// <summary>
		/// Property IDs are array positions in PROPNames, PROPDescs, propDescs and the property
		/// text tables. They must stay contiguous from 0 to PropertyCount-1, because the loops over
		/// properties simply count through that range.
		/// </summary>
		private const short ID_Name		=	0;
		private const short ID_Left		=	1;
		private const short ID_Top		=	2;
		private const short ID_Width		=	3;
		private const short ID_Height	=	4;
		private const short ID_Visible	=	5;
		private const short ID_Enabled	=	6;
		private const short ID_Anchor	=	7;		
		private const short ID_Appearance =	8;
		private const short ID_AutoSize	=	9;	
		private const short ID_BKcolor	=	10;	
		private const short ID_Forecolor	=	11;
		private const short ID_BKImage	=	12;		
		private const short ID_BorderStyle	=	13;
		/// <summary>
		/// Public so that other classes can address the buttons descriptor by index.
		/// </summary>
		public const short ID_Buttons		=	14;
		private const short ID_ButtonSize	=	15;
		private const short ID_CanFocus		=	16;
		private const short ID_CanSelect		=	17;
		private const short ID_Divider		=	18;
		private const short ID_DockStyle	=	19;
		private const short ID_DropDownArrows	=	20;
		private const short ID_ImageSize	=	21;
		private const short ID_Font	=	22;		
		private const short ID_RightToLeft	=	23;

		private const short ID_Cursor		=	24;
		private const short ID_Menu			=	25;
		private const short ID_ShowToolTips	=	26;
		private const short ID_TextAlign	=	27;
		private const short ID_TabOrder	=	28;
		private const short ID_Wrappable	=	29;
		public const short ID_Images		=	30;
		private const short ID_FIXBTSIZE	=	31;
		/// <summary>
		/// Sizes every per-property array and bounds every property loop, so adding a property
		/// means adding an ID below this value and raising it.
		/// </summary>
		private const short PropertyCount	=	32;		
		/// <summary>
		/// Event IDs are not array positions. EventIDtoIndex and EventIndexToID convert them to and
		/// from EPevents slots; for example IDE_ButtonClick (103) is slot 0 and IDE_MouseDown (0)
		/// is slot 2.
		/// </summary>
		private const int IDE_MouseDown	=	0;
		private const int IDE_MouseMove	=	1;
		private const int IDE_MouseUp	=	2;
		private const int IDE_KeyDown	=	3;
		private const int IDE_KeyUp	=	4;
		private const int IDE_MouseIn	=	100;
		private const int IDE_MouseOut	=	101;
		private const int IDE_Click	=	102;
		private const int IDE_ButtonClick	=	103;
		/// <summary>
		/// Method IDs are indices into objMethods and are compared with clsAction.nMethodID in DO.
		/// </summary>
		private const int IDM_BringToFront	=	0;				
		private const int IDM_SendToBack	=	1;
		private const int IDM_Hide	=	2;
		private const int IDM_Show	=	3;
		private const int IDM_SetProp	=	4;		
		private const int IDM_Move	=	5;	
		private const int IDM_AssignActs	=	6;	
		private const int MethodCount		=	7;
		/// <summary>
		/// Static fields, shared by every toolbar. The Iepid setters write TYPENAME and sDesc,
		/// while the getters read objUIType, which copied both values when the type was
		/// initialised.
		/// </summary>
		private static string TYPENAME="Toolbar";
		private static string sDesc="Toolbar performer is a tool bar displayed on the top of a page. You may create many buttons on the tool bar, and assign actions to each button.";
		/// <summary>
		/// Loaded once from the FRMRES resources and shown as the icon while an instance has no
		/// image of its own.
		/// </summary>
		private static System.Drawing.Image DefImg;
		private static clsUIMessages objUIType;
		private static clsUIMessages objUIProperty;
		private static clsUIMessages objUIPropertyDesc;
		private static clsUIMessages objUIEvent;
		private static clsUIMessages objUIEventDesc;
		private static clsUIMessages objUIMethod;
		private static clsUIMessages objUIMethodDesc;
		private static string[] PROPNames;
		private static string[] PROPDescs;
		private static short eventCount;
		private static string[] EventNames;
		private static string[] EventDescs;
		private static clsMethod[] objMethods;

		/// <summary>
		/// Runs once before any toolbar exists. It fills the shared name and description tables,
		/// builds the method catalogue with its parameter types, and creates the localisable text
		/// tables from those defaults.
		/// </summary>
		static clsEPToolbar()
		{
			PROPNames	= new string[PropertyCount];
			PROPDescs	= new string[PropertyCount];
			// Must equal the number of EventNames entries and EPevents slots. Instance field
			// initialisers run after this constructor, so EPevents is sized from this value.
			eventCount	=	9;
			EventNames	= new string[eventCount];
			EventDescs	= new string[eventCount];
			objMethods=new clsMethod[MethodCount];
			System.Resources.ResourceManager resmgr;
			resmgr=new ResourceManager(typeof(FRMRES));
			DefImg = (Bitmap)resmgr.GetObject("picToolbar.Image");
			
			PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "Toolbar name";
			
			PROPNames[ID_Left] = "Left";
			PROPDescs[ID_Left] = "Left side position";
			
			PROPNames[ID_Top] = "Top";
			PROPDescs[ID_Top] = "Top side position";

			PROPNames[ID_Width] = "Width";
			PROPDescs[ID_Width] = "Width";

			PROPNames[ID_Height] = "Height";
			PROPDescs[ID_Height] = "Height";
			
			PROPNames[ID_Visible] = "Visible";
			PROPDescs[ID_Visible] = "Determines whether it is visible or hidden";

			PROPNames[ID_Enabled] = "Enabled";
			PROPDescs[ID_Enabled] = "Indicates whether it is enabled.";
		
			PROPNames[ID_Anchor] = "Anchor";
			PROPDescs[ID_Anchor] = "Gets or sets which edges of the control are anchored to the edges of its container.";
			
			PROPNames[ID_Appearance] = "Appearance";
			PROPDescs[ID_Appearance] = "Gets or set the value that determines the appearance of a toolbar control and its buttons.";
			
			PROPNames[ID_AutoSize] = "AutoSize";
			PROPDescs[ID_AutoSize] = "Gets or sets a value indicating whether the toolbar adjusts its size automatically, based on the size of the buttons and the dock style.";
			
			PROPNames[ID_BKcolor] = "BackColor";
			PROPDescs[ID_BKcolor] = "Background color";			
			
			PROPNames[ID_Forecolor] = "ForeColor";
			PROPDescs[ID_Forecolor] = "Text color";			

			PROPNames[ID_BKImage] = "BackgroundImage";
			PROPDescs[ID_BKImage] = "Background Image";			
			
			PROPNames[ID_BorderStyle] = "BorderStyle";
			PROPDescs[ID_BorderStyle] = "Gets or sets the border style of the toolbar control.";			

			PROPNames[ID_Buttons] = "Buttons";
			PROPDescs[ID_Buttons] = "Toolbar buttons";	
	
			PROPNames[ID_ButtonSize] = "ButtonSize";
			PROPDescs[ID_ButtonSize] = "Gets or sets the size of the buttons on the toolbar control.";						
			
			PROPNames[ID_CanFocus] = "CanFocus";
			PROPDescs[ID_CanFocus] = "Gets a value indicating whether the control can receive focus.";						
			
			PROPNames[ID_CanSelect] = "CanSelect";
			PROPDescs[ID_CanSelect] = "Gets a value indicating whether the control can be selected.";						

			PROPNames[ID_Divider] = "Divider";
			PROPDescs[ID_Divider] = "Gets or sets a value indicating whether the toolbar displays a divider.";						

			PROPNames[ID_DockStyle] = "DockStyle";
			PROPDescs[ID_DockStyle] = "Gets or sets which edge of the parent container a control is docked to.";						
		
			PROPNames[ID_DropDownArrows] = "DropDownArrows";
			PROPDescs[ID_DropDownArrows] = "Gets or sets a value indicating whether drop-down buttons on a toolbar display down arrows.";						

			PROPNames[ID_ImageSize] = "ImageSize";
			PROPDescs[ID_ImageSize] = "Gets the size of the images for the toolbar buttons.";						
	
			PROPNames[ID_Font] = "Font";
			PROPDescs[ID_Font] = "Text font";			
			
			PROPNames[ID_RightToLeft] = "RightToLeft";
			PROPDescs[ID_RightToLeft] = "Indicates whether the text will be displayed from right to left for RTL languages.";			 

			PROPNames[ID_Cursor] = "Cursor";
			PROPDescs[ID_Cursor] = "The cursor that appears when the mouse passes over the object";			 
			
			PROPNames[ID_Menu] = "Menu";
			PROPDescs[ID_Menu] = "The context menu associated with it";			 

			PROPNames[ID_ShowToolTips] = "ShowToolTips";
			PROPDescs[ID_ShowToolTips] = "Gets or sets a value indicating whether the toolbar displays a ToolTip for each button.";			 
	
			PROPNames[ID_TextAlign] = "TextAlign";
			PROPDescs[ID_TextAlign] = "Gets or sets the alignment of text in relation to each image displayed on the toolbar button controls.";	
		
			PROPNames[ID_TabOrder] = "TabOrder";
			PROPDescs[ID_TabOrder] = "Determines the order it gets focus when the user press TAB key.";

			PROPNames[ID_Wrappable] = "Wrappable";
			PROPDescs[ID_Wrappable] = "Gets or sets a value indicating whether the toolbar buttons wrap to the next line if the toolbar becomes too small to display all the buttons on the same line.";
			
			PROPNames[ID_Images] = "Images";
			PROPDescs[ID_Images] = "Images displayed on toolbar buttons.";	

			PROPNames[ID_FIXBTSIZE] = "FixedButtonSize";
			PROPDescs[ID_FIXBTSIZE] = "Determines if all buttons should have the same size as specified by ButtonSize";

			// Event positions here must match the EPevents slots filled in Init and the indices
			// returned by EventIDtoIndex.
			EventNames[0] = "ButtonClick";
			EventDescs[0] = "Occurs when a ToolBarButton on the ToolBar is clicked.";

			EventNames[1] = "Click";
			EventDescs[1] = "Mouse click.";
			
			EventNames[2] = "MouseDown";
			EventDescs[2] = "Mouse key pressed";

			EventNames[3] = "MouseMove";
			EventDescs[3] = "Mouse moving";

			EventNames[4] = "MouseUp";
			EventDescs[4] = "Mouse key released";

			EventNames[5] = "KeyDown";
			EventDescs[5] = "Key pressed";

			EventNames[6] = "KeyUp";
			EventDescs[6] = "Key released";

			EventNames[7] = "MouseEnter";
			EventDescs[7] = "Mouse enters the object";
	
			EventNames[8] = "MouseLeave";
			EventDescs[8] = "Mouse leaves the object";

			objMethods[IDM_BringToFront] = new clsMethod("BringToFront", "Brings the control to the front of the z-order.", IDM_BringToFront, 0);			
			objMethods[IDM_SendToBack] = new clsMethod("SendToBack", "Sends the control to the back of the z-order.", IDM_SendToBack, 0);			

			objMethods[IDM_Hide] = new clsMethod("Hide", "Make it invisible.", IDM_Hide, 0);
			objMethods[IDM_Show] = new clsMethod("Show", "Make it visible.", IDM_Show, 0);

			// Takes two parameters: the property to change, picked from this performer's own
			// properties, and the value to give it.
			objMethods[IDM_SetProp] = new clsMethodSetProp("Set property", "Change the property of this object", IDM_SetProp, 2);
			objMethods[IDM_SetProp].setParamDesc(0, "Property", "The property to change");

			// Parameter 0 is limited to the owner's properties and cannot be edited in place.
			clsPropPerformerPropDesc PDesc	=	new clsPropPerformerPropDesc();
			PDesc.bRestrictToOwner = true;
			PDesc.nAttributes = 2;
			PDesc.bAllowInPlaceEdit = false;
			objMethods[IDM_SetProp].setParameterType(0, PDesc);
			objMethods[IDM_SetProp].setParamDesc(1, "Value", "The value to set the property to");		
			objMethods[IDM_SetProp].setParameterType(1, new clsPropertyDesc());
					
			objMethods[IDM_Move]		= new clsMethod("Move", "Move it to a new position.", IDM_Move, 1);
			objMethods[IDM_Move].setParamDesc(0, "Point", "The new location.");	
			objMethods[IDM_Move].setParameterType(0, new clsPropPointDesc(0, false, new Point(0,0)));

			objMethods[IDM_AssignActs] = new clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);			
			objMethods[IDM_AssignActs].setParamDesc(0, "Event", "The event to assign the actions to.");
			// The event parameter starts out pointing at the Click event of a placeholder
			// performer with ControlID and PageID both 0. getMethod later assigns the real toolbar
			// as owner of each parameter type.
			clsEventID EID		=	new clsEventID();
			clsPerformer Perf	=	new clsPerformer();
			Perf.ControlID = 0; Perf.PageID = 0;
			EID.EventID = IDE_Click; EID.EventOwner = Perf;
			
			clsPropEventDesc EDesc	=	new clsPropEventDesc(0, false, EID);
			EDesc.bWritableEvent	=	false;

			objMethods[IDM_AssignActs].setParameterType(0, EDesc);
			objMethods[IDM_AssignActs].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");		
			objMethods[IDM_AssignActs].setParameterType(1, new clsPropActionsDesc(1, false, null));			
			
			// Holds two entries: 0 is the type name, read by StaticTypeName, and 1 is the
			// description, read by StaticDescription.
			objUIType = new clsUIMessages(2, CatID, TYPENAME, 0, TYPENAME);
			objUIType.SetDefault(0, TYPENAME);
			objUIType.SetDefault(1, sDesc);
			
			
			objUIProperty		=	new clsUIMessages(PropertyCount, CatID, TYPENAME, 80, "Properties");
			objUIPropertyDesc		=	new clsUIMessages(PropertyCount, CatID, TYPENAME, 160, "Property descriptions");
			// Copies the English defaults into the text tables. The getters below read them back
			// through objUIText.GetText by the same index.
			for(ushort k=0; k<PropertyCount; k++)
			{
				objUIProperty.SetDefault(k, PROPNames[k]);
				objUIPropertyDesc.SetDefault(k, PROPDescs[k]);
			}
			objUIEvent =	new clsUIMessages((ushort)eventCount , CatID, TYPENAME, 240, "Events");
			objUIEventDesc =	new clsUIMessages((ushort)eventCount , CatID, TYPENAME, 320, "Event descriptions");
			for(ushort k=0; k<eventCount; k++)
			{
				objUIEvent.SetDefault(k, EventNames[k]);
				objUIEventDesc.SetDefault(k, EventDescs[k]);
			}
			// Method texts come from the clsMethod objects built above, so objMethods must be
			// fully filled before this loop.
			objUIMethod	=	new clsUIMessages(MethodCount, CatID, TYPENAME, 400, "Method");
			objUIMethodDesc	=	new clsUIMessages(MethodCount, CatID, TYPENAME, 480, "Method descriptions");
			for(ushort k=0; k<MethodCount; k++)
			{
				objUIMethod.SetDefault(k, objMethods[k].MethodName);
				objUIMethodDesc.SetDefault(k, objMethods[k].MethodDesc);
			}
		}
		#endregion
		#region Internal Data
		/// <summary>
		/// Stored and returned through IPerformer.ParentID; nothing else in this class reads it.
		/// </summary>
		private int nParentID=0;
		/// <summary>
		/// Per-instance icon. While it is null, Iepid.ImageIcon returns the shared DefImg.
		/// </summary>
		private Image instImg=null;
		private int nID	= 0;
		/// <summary>
		/// Dirty flag. It is only raised outside run mode, both here and in IProperties.Changed.
		/// </summary>
		private bool bDirty	= false;
		/// <summary>
		/// Per-instance property descriptors indexed by the ID constants. Init fills them, and
		/// SetButtons may replace the Images and Buttons entries with clones.
		/// </summary>
		clsPropertyDesc[] propDescs=new clsPropertyDesc[PropertyCount];
		/// <summary>
		/// Event objects in catalogue order; Init fills every slot.
		/// </summary>
		private IEvent[]	EPevents = new IEvent[eventCount];
		#endregion
		#region Events
		/// <summary>
		/// Each event object carries its ID constant. eButtonClick groups the click events of all
		/// buttons and is refilled by makeButtonClickEvents.
		/// </summary>
		private clsEPMouseEvent eMouseDown	=	new clsEPMouseEvent(IDE_MouseDown);
		private clsEPMouseEvent eMouseMove	=	new clsEPMouseEvent(IDE_MouseMove);
		private clsEPMouseEvent eMouseUp	=	new clsEPMouseEvent(IDE_MouseUp);
		private clsEPKeyEvent	eKeyDown	=	new clsEPKeyEvent(IDE_KeyDown);
		private clsEPKeyEvent	eKeyUp		=	new clsEPKeyEvent(IDE_KeyUp);
		private clsEPEvent		eMouseEnter	=	new clsEPEvent(IDE_MouseIn);
		private clsEPEvent		eMouseLeave	=	new clsEPEvent(IDE_MouseOut);
		private clsEPEvent		eMouseClick	=	new clsEPEvent(IDE_Click);
		private clsMultiEvent	eButtonClick  =new clsMultiEvent(IDE_ButtonClick);	

		#endregion
		#region Internal Function
		/// <summary>
		/// For the fixed IDs, returns an EPevents slot with nCat 0. Any other ID is tried as a
		/// button ID plus 2000 (nCat 1) and then plus 3000 (nCat 2), and the button's position is
		/// returned. For example, if the second button has ID 5, then 2005 gives index 1 with nCat
		/// 1 and 3005 gives index 1 with nCat 2. When nothing matches, the result is -1 with nCat
		/// 0, which callers reject through their bounds checks.
		/// </summary>
		private int EventIDtoIndex(int ID, out int nCat)
		{
			int nEvtIndex	=	-1;		
			nCat	= 0;
			switch(ID)
			{
				case IDE_MouseDown:	nEvtIndex = 2;	break;
				case IDE_MouseMove:	nEvtIndex = 3;	break;
				case IDE_MouseUp:	nEvtIndex = 4;	break;
				case IDE_KeyDown:	nEvtIndex = 5;	break;
				case IDE_KeyUp:		nEvtIndex = 6;	break;
				case IDE_MouseIn:	nEvtIndex = 7;	break;
				case IDE_MouseOut:	nEvtIndex = 8;	break;
				case IDE_Click:	nEvtIndex = 1;	break;
				case IDE_ButtonClick:	nEvtIndex = 0;	break;
				default:
					{
						int i;
						// ID now holds the candidate button ID for nCat 1.
						ID -= 2000;
						for(i=0; i<Buttons.Count; i++)
						{
							if(((IPerformer)Buttons[i]).ID == ID)
							{
								nEvtIndex = i; break;
							}
						}
						// After this, ID is the original value minus 3000, which is the candidate
						// button ID for nCat 2.
						if(nEvtIndex < 0 || nEvtIndex >= Buttons.Count )
						{
							ID -= 1000;
							for(i=0; i<Buttons.Count; i++)
							{
								if(((IPerformer)Buttons[i]).ID == ID)
								{
									nEvtIndex = i; nCat = 2;
									break;
								}
							}
						}
						else
							nCat = 1;
						break;
					}
			}
			return nEvtIndex;
		}
		/// <summary>
		/// Inverse of the fixed part of EventIDtoIndex. Slots outside 0 to 8 give -1.
		/// </summary>
		static private int EventIndexToID(int index)
		{
			switch(index)
			{
				case 0:	return IDE_ButtonClick;
				case 7: return IDE_MouseIn;
				case 8: return IDE_MouseOut;
				case 1: return IDE_Click;				
				case 2: return IDE_MouseDown;	
				case 3: return IDE_MouseMove;	
				case 4: return IDE_MouseUp;	
				case 5: return IDE_KeyDown;	
				case 6: return IDE_KeyUp;	
				default: return -1;
			}
		}
		/// <summary>
		/// Builds this instance's descriptors with their default values, hooks the control's
		/// WinForms events to the performer event objects, and prepares button images. Both
		/// constructors reach it, so the descriptors exist before serialized data is loaded into
		/// them.
		/// </summary>
		private void Init()
		{
			// The name cannot be changed at run time.
			propDescs[ID_Name]	= new clsPropertyDesc(ID_Name, false, "");
			propDescs[ID_Name].bRuntimeReadOnly	= true;
			propDescs[ID_Name].nAttributes		= 1;
			propDescs[ID_Left]	= new clsPropertyDesc(ID_Left, true, (Int32)0);
			propDescs[ID_Top]	= new clsPropertyDesc(ID_Top, true, (Int32)0);
			propDescs[ID_Width]	= new clsPropertyDesc(ID_Width, true, (Int32)100);
			propDescs[ID_Height]	= new clsPropertyDesc(ID_Height, true, (Int32)100);
						
			propDescs[ID_Visible]	= new clsPropBoolDesc(ID_Visible, true, true);
			propDescs[ID_Enabled]	= new clsPropBoolDesc(ID_Enabled, true, true);
			propDescs[ID_Anchor]	= new clsPropAnchorDesc(ID_Anchor, false, AnchorStyles.Top);
			
			propDescs[ID_Appearance]	= new clsPropToolBarAppearanceDesc(ID_Appearance, false, ToolBarAppearance.Flat);
			
			propDescs[ID_AutoSize]	= new clsPropBoolDesc(ID_AutoSize, false, true);
			propDescs[ID_BKcolor]	= new clsEPcolorDesc(ID_BKcolor, true, Color.White);
			propDescs[ID_Forecolor]	= new clsEPcolorDesc(ID_Forecolor, true, (Int32)0);
			propDescs[ID_BKImage]	= new clsPropFileDesc(ID_BKImage, false, "");
			((clsPropFileDesc)propDescs[ID_BKImage]).sTitle = "Select background image";
			((clsPropFileDesc)propDescs[ID_BKImage]).sFilter = "All|*.bmp;*.jpg;*.gif|Bitmap|*.bmp|Jpeg|*.jpg|Gif|*.gif";
			
			propDescs[ID_BorderStyle]	= new clsPropBorderStyleDesc(ID_BorderStyle, false, BorderStyle.Fixed3D);

			clsPropToolbarButtonsDesc tempProp = new clsPropToolbarButtonsDesc(ID_Buttons, false, null);
			propDescs[ID_Buttons]	=	tempProp;
			
			propDescs[ID_ButtonSize]	= new clsPropSizeDesc(ID_ButtonSize, false, new Size(32,32));
			propDescs[ID_CanFocus]	=	new clsPropBoolDesc(ID_CanFocus, false, true);
			// CanFocus and CanSelect are read-only; the indexer refreshes them from the live
			// control.
			propDescs[ID_CanFocus].bReadOnly	= true;
			propDescs[ID_CanSelect]	= new clsPropBoolDesc(ID_CanSelect, false, true);
			propDescs[ID_CanSelect].bReadOnly	= true;
			propDescs[ID_Divider]	= new clsPropBoolDesc(ID_Divider, false, true);		
			propDescs[ID_DockStyle]	= new clsPropDockStyleDesc(ID_DockStyle, false, DockStyle.Top);
			propDescs[ID_DropDownArrows]	= new clsPropBoolDesc(ID_DropDownArrows, false, true);
			propDescs[ID_ImageSize]	= new clsPropSizeDesc(ID_ImageSize, false, new Size(32,32));
			// Seeds the font descriptor with the control's current ForeColor and Font, so applying
			// ID_Font before any edit keeps the look unchanged.
			clsPropFont FontDesc=new clsPropFont();
			clsEPFont obj= FontDesc.getValue() as clsEPFont;
			obj.color = this.ForeColor;
			obj.font = this.Font;
			propDescs[ID_Font]= new clsPropFontDesc(ID_Font, false, 0);
			propDescs[ID_Font].objProperty = FontDesc;
			propDescs[ID_RightToLeft]	= new clsPropRightToLeftDesc(ID_RightToLeft, true, RightToLeft.Inherit);
			propDescs[ID_Cursor]	= new clsPropCursorDesc(ID_Cursor, true, new EPCursor());
			propDescs[ID_Menu]	= new clsPropMenuPerformerDesc(ID_Menu, false, null);
			propDescs[ID_ShowToolTips]	= new clsPropBoolDesc(ID_ShowToolTips, false, true);
			propDescs[ID_TextAlign]	= new clsPropToolbarTextAlignDesc(ID_TextAlign, false, ToolBarTextAlign.Underneath);
			propDescs[ID_TabOrder]	= new clsPropertyDesc(ID_TabOrder, true, (Int32)0);
			propDescs[ID_Wrappable]	= new clsPropBoolDesc(ID_Wrappable, false, true);
			clsPropFileListDesc tempFileList = new clsPropFileListDesc(ID_Images, false, null);
			// The Images property is edited through onSelecctFiles.
			tempFileList.OnShowDialog = new fnShowSelectionDialog(onSelecctFiles);
			propDescs[ID_Images]	=	tempFileList;
			propDescs[ID_FIXBTSIZE]	= new clsPropBoolDesc(ID_FIXBTSIZE, false, false);		

			clsProperty.AssignOwner(this);
	
			//Events
			EPevents[0]	=	eButtonClick;
			// The slot order must match EventNames, because getEventByIndex and the text lookups
			// share the same index.
			EPevents[1]	=	eMouseClick;
			EPevents[2]	=	eMouseDown;
			EPevents[3]	=	eMouseMove;
			EPevents[4]	=	eMouseUp;
			EPevents[5]	=	eKeyDown;
			EPevents[6]	=	eKeyUp;
			EPevents[7]	=	eMouseEnter;
			EPevents[8]	=	eMouseLeave;	
			// Forwards the control's WinForms events to the performer events. Button clicks are
			// not hooked here; they arrive through OnButtonClick.
			this.MouseDown += new MouseEventHandler(eMouseDown.epMouseHandler);
			this.MouseMove += new MouseEventHandler(eMouseMove.epMouseHandler);
			this.MouseUp += new MouseEventHandler(eMouseUp.epMouseHandler);
			this.KeyDown += new KeyEventHandler(eKeyDown.epKeyHandler);
			this.KeyUp += new KeyEventHandler(eKeyUp.epKeyHandler);
			this.MouseEnter += new EventHandler(eMouseEnter.epHandler);
			this.MouseLeave += new EventHandler(eMouseLeave.epHandler);
			this.Click += new EventHandler(eMouseClick.epHandler);
			// The buttons descriptor was created just above, so its objProperty is expected to be
			// a clsPropToolbarButtons.
			clsPropToolbarButtons TBP	=	(clsPropToolbarButtons)tempProp.objProperty;
			TBP.SetImages();
		}
		/// <summary>
		/// Opens the image-index dialog on the current file list. On OK it stores the dialog's
		/// files, repaints the toolbar and returns true; otherwise it returns false and leaves the
		/// list as it was.
		/// </summary>
		protected bool onSelecctFiles(Form frmOwner, ref object val) // Perform Designing here
		{
			dlgPropImageIndex dlg = new dlgPropImageIndex();
			clsFileList files = clsPropFileList.ToFileList(propDescs[ID_Images].objProperty.getCoreValue());
			dlg.LoadData(files);
			dlg.EnableOK();
			if(clsAppGlobals.ShowModule(dlg, frmOwner) ==	DialogResult.OK)			
			{
				propDescs[ID_Images].objProperty.setProperty(dlg.objFiles);	
				Invalidate();			
				return true;
			}
			return false;		
		}
		/// <summary>
		/// In run mode, fires the clicked button's event 0 (its click) with the button as sender.
		/// At design time it calls the button's OnDesignSelect callback instead, if one is set. The
		/// base method is not called.
		/// </summary>
		protected override void OnButtonClick(ToolBarButtonClickEventArgs e)
		{
			// The cast requires every button in the collection to be a clsToolbarButton; any other
			// ToolBarButton throws here.
			clsToolbarButton BT	=	(clsToolbarButton)e.Button;
			if(clsAppGlobals.RunMode)
			{				
				IEvent evt = ((IPerformer)BT).getEventByIndex(0); //Click
				evt.getBaseEvent().FireEvent(BT, null);
			}
			else if(BT.OnDesignSelect != null)
				BT.OnDesignSelect(BT, null);
		}
		#endregion
		#region Class firendly interface
		/// <summary>
		/// Hands out the live image list property object itself rather than a copy made here.
		/// </summary>
		public clsPropFileList GetImageFiles()
		{			
			return (clsPropFileList)propDescs[ID_Images].objProperty;
		}
		#endregion
		/// <summary>
		/// A single ImageList per toolbar, cleared and refilled whenever ID_Images is applied.
		/// </summary>
		ImageList imagelist=new ImageList();
		#region ICUDesigner Members
		private IEPUIDesigner grpOwner=null;
		#endregion
		/// <summary>
		/// Init must run before any property access, because every property method indexes
		/// propDescs.
		/// </summary>
		public clsEPToolbar()
		{
			Init();
		}
		#region IPerformer Members
		short IPerformer.Version
		{
			get {return VERSION;}
		}
		int IPerformer.ParentID
		{
			get{return nParentID;}
			set{nParentID = value;}
		}
		
		void IPerformer.OnClosing()
		{
		}
		void IPerformer.OnRebindData()
		{
		}
		/// <summary>
		/// Reapplies the background image and the font, then passes the language change on to each
		/// button.
		/// </summary>
		void IPerformer.OnLanguageChange()
		{
			bool bReload = false;
			((IProperties)this).OnPropertyChange(ID_BKImage, null, ref bReload);
			((IProperties)this).OnPropertyChange(ID_Font, null, ref bReload);
			for(int i=0; i<Buttons.Count; i++)
				((IPerformer)Buttons[i]).OnLanguageChange();
		}
		IEPUIDesigner IPerformer.GroupOwner
		{
			get { return grpOwner; }
			set {grpOwner = value; }
		}
		#endregion
		#region ISerializable Members
		/// <summary>
		/// All field-by-field saving is done by clsPerformerSerializer.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			clsPerformerSerializer serializer = new clsPerformerSerializer(this);
			serializer.Save(info, context);
		}
		/// <summary>
		/// The chained this() runs Init first, so Load has descriptors to fill. Applying ID_Buttons
		/// afterwards rebuilds the image list and the Buttons collection from the loaded values.
		/// </summary>
		protected clsEPToolbar(SerializationInfo info, StreamingContext context)
		: this()
		{
			clsPerformerSerializer serializer = new clsPerformerSerializer(this);
			serializer.Load(info, context);
			bool bReload = false;
			((IProperties)this).OnPropertyChange(ID_Buttons, null, ref bReload);
		}
		#endregion
		#region IPerformer Members
		void IPerformer.setRunData(string dataName, object oValue)
		{
		}
		object IPerformer.getRunData(string dataName)
		{
			return null;
		}
		/// <summary>
		/// The getter returns localised text; the setter only changes the shared TYPENAME field.
		/// </summary>
		string Iepid.StaticTypeName
		{
			get{return clsAppGlobals.objUIText.GetText(objUIType, (ushort)0);}
			set{TYPENAME = value;}
		}
		string Iepid.StaticParentCategory
		{
			get{return "";}
		}
		string Iepid.StaticCategory
		{
			get{return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, (ushort)0);}
		}
		/// <summary>
		/// A null stored name reads back as "". Setting a name marks the toolbar changed, which
		/// only takes effect at design time.
		/// </summary>
		string Iepid.InstanceName
		{
			get{
				object val = propDescs[ID_Name].objProperty.getCoreValue();
				if(val==null)
					return "";
				return val.ToString();
			}
			set{propDescs[ID_Name].objProperty.setProperty(value); ((IProperties)this).Changed = true;}
		}
		Image Iepid.ImageIcon
		{
			get { return (instImg == null) ? DefImg : instImg;}
			set { instImg = value;}
		}
		string Iepid.StaticDescription
		{
			get{return clsAppGlobals.objUIText.GetText(objUIType, (ushort)1);}
			set{sDesc = value;}
		}		
		int Iepid.ID
		{
			get {return nID;}
			set { nID = value;}
		}
		/// <summary>
		/// Sets Text to the type name plus the ID, for example "Toolbar3" when nID is 3. It applies
		/// properties 5 and up, leaving position and size to the host, and then copies the
		/// control's actual Width and Height back into their descriptors. Any exception is
		/// swallowed.
		/// </summary>
		void IPerformer.setDefault()
		{
			this.Text = TYPENAME + nID.ToString();
			try
			{
				bool bReload = false;
				for(int i=5; i<PropertyCount; i++)
					((IProperties)this).OnPropertyChange(i, null, ref bReload);
				
				propDescs[ID_Width].objProperty.setProperty(this.Width);
				propDescs[ID_Height].objProperty.setProperty(this.Height);
			}
			catch
			{
			}
		
		}
		void IPerformer.OnModeChange(bool bRun)
		{
		}
		/// <summary>
		/// Refreshes the button images, lets each button finish its own deserialization, and then
		/// applies every property except Name (the loop starts at 1) and Images. Images is applied
		/// anyway, because the ID_Buttons case applies it first.
		/// </summary>
		void IPerformer.OnDeserialize()
		{
			clsPropToolbarButtons pToolBarButtons = (clsPropToolbarButtons)propDescs[ID_Buttons].objProperty;
			pToolBarButtons.SetImages();
			ValToolbarButtons valBT = clsPropToolbarButtons.ToValToolbarButtons(pToolBarButtons.getCoreValue());
			foreach(clsToolbarButton BT in valBT)
				((IPerformer)BT).OnDeserialize();
			try
			{
				bool bReload = false;
				for(int i=1; i<PropertyCount; i++)
					if(i != ID_Images)
						((IProperties)this).OnPropertyChange(i, null, ref bReload);
			}
			catch{}
		}
		#endregion
		#region IProperties Members
		/// <summary>
		/// Writes are ignored in run mode, so run-time changes never mark the toolbar dirty.
		/// </summary>
		bool IProperties.Changed
		{
			get{return bDirty;}
			set{if(!clsAppGlobals.RunMode) bDirty = value;}
		}
		int IProperties.Count
		{
			get{return PropertyCount;}
		}
		/// <summary>
		/// Returns localised text; an index out of range gives "".
		/// </summary>
		string IProperties.GetPropertyName(int index)
		{
			if(index >= 0 && index < PROPNames.Length)
				return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
			return "";		
		}
		string IProperties.GetPropertyDesc(int index)
		{
			if(index >= 0 && index < PROPDescs.Length)
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
			return "";
		}
		clsPropertyDesc IProperties.GetDescObject(int index)
		{
			if(propDescs != null && index >= 0 && index < propDescs.Length)
				return propDescs[index];
			return null;
		}
		/// <summary>
		/// Before returning, reloads CanFocus, CanSelect and ImageSize from the live control,
		/// because those values are owned by the control rather than the descriptor.
		/// </summary>
		clsPropertyDesc IProperties.this[int index]
		{
			get{
				clsPropertyDesc desc = null;
				if(index >= 0 && index < propDescs.Length)
				{
					desc = propDescs[index];
					switch(index)
					{
						case ID_CanFocus: desc.objProperty.setProperty(this.CanFocus); break;
						case ID_CanSelect: desc.objProperty.setProperty(this.CanSelect); break;
						case ID_ImageSize: desc.objProperty.setProperty(this.ImageSize); break;
					}
				}
				return desc;
			}
		}

		/// <summary>
		/// Applies the value stored in the descriptor at index to the control, not rawData. A null
		/// stored value changes nothing and leaves the dirty flag alone. Exceptions are reported
		/// through NotifyException instead of being thrown.
		/// </summary>
		void IProperties.OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			if(index >= 0 && index < PropertyCount )
			try
			{
				object val = propDescs[index].objProperty.getCoreValue();
				if(val != null)
				{
					switch(index)
					{
						case ID_Left:
							this.Left = clsProperty.ToInt(val);
							break;
						case ID_Top:
							this.Top = clsProperty.ToInt(val);
							break;
						case ID_Width:
							Width = clsProperty.ToInt(val);
							break;
						case ID_Height:
							Height = clsProperty.ToInt(val);
							break;
						case ID_Enabled:
							Enabled = clsProperty.ToBool(val);
							break;
						case ID_Visible:
							Visible = clsProperty.ToBool(val);
							break;
						case ID_Anchor:
							Anchor = clsPropAnchor.ToAnchorStyles(val);
							break;
						case ID_Appearance:
							Appearance = clsPropToolBarAppearance.ToToolBarAppearance(val);
							break;
						case ID_AutoSize:
							AutoSize = clsProperty.ToBool(val);
							break;
						case ID_BKcolor:
							this.BackColor = clsProperty.ToColor(val);
							break;
						case ID_Forecolor:
							this.ForeColor = clsProperty.ToColor(val);
							break;
						case ID_BKImage:
							{
								// If the resolved file does not exist, the current background
								// image stays in place.
								string fn = clsPropFile.GetFilePath(val.ToString());
								if(File.Exists(fn))
									this.BackgroundImage = Image.FromFile(fn);
							}
							break;
						case ID_BorderStyle:
							BorderStyle = clsPropBorderStyle.ToBorderStyle(val);
							break;
						// Images are rebuilt first so the new buttons find their image list. The
						// collection is then replaced from the stored button values. ButtonSize
						// takes the stored size only when FixedButtonSize is true; otherwise it is
						// set to 0,0.
						case ID_Buttons:
							{
								((IProperties)this).OnPropertyChange(ID_Images, null , ref bReload);
								ValToolbarButtons valBT = clsPropToolbarButtons.ToValToolbarButtons(val);
								Buttons.Clear();
								for(int i=0; i<valBT.Count; i++)
									Buttons.Add(valBT[i]);
								if(clsProperty.ToBool(propDescs[ID_FIXBTSIZE].objProperty.getCoreValue()))
									ButtonSize = (System.Drawing.Size)propDescs[ID_ButtonSize].objProperty.getCoreValue();
								else
									ButtonSize = new System.Drawing.Size(0,0);
							}
							break;
						// The stored size is ignored unless FixedButtonSize is true.
						case ID_ButtonSize:
							if(clsProperty.ToBool(propDescs[ID_FIXBTSIZE].objProperty.getCoreValue()))
								ButtonSize = (System.Drawing.Size)val;
							break;
						case ID_Divider:
							Divider = clsProperty.ToBool(val);
							break;
						case ID_DockStyle:
							Dock = clsPropDockStyle.ToDockStyle(val);
							break;
						case ID_DropDownArrows:
							DropDownArrows = clsProperty.ToBool(val);
							break;
						// Has effect only once an ImageList has been assigned.
						case ID_ImageSize:
							if(ImageList != null)
								ImageList.ImageSize = (Size)val;
							break;
						// The font value also carries a colour, so this sets ForeColor too. In the
						// ascending property loops, Font (22) runs after ForeColor (11), so the
						// font's colour wins.
						case ID_Font:
							clsEPFont FT	= clsPropFont.ToEPFont(val);
							ForeColor	= FT.color;
							Font =FT.font;
							break;
						case ID_RightToLeft:
							RightToLeft	= clsPropRightToLeft.ToRightToLeft(val);
							break;
						case ID_Cursor:
							Cursor = clsPropCursor.ToEPCursor(val).cur;
							break;
						// Builds a context menu from the chosen performer when it implements
						// IMenu; otherwise the context menu is cleared.
						case ID_Menu:
							{
								IMenu objIMenu = null;
								clsPropPerformer objPerf = propDescs[ID_Menu].objProperty as clsPropPerformer;
								if(objPerf != null)
									objIMenu = objPerf.Performer as IMenu;
								if(objIMenu != null)
									ContextMenu=(ContextMenu)objIMenu.CreateMenus(MenuType.ContextMenu);
								else
									ContextMenu = null;
							}
							break;
						case ID_ShowToolTips:
							ShowToolTips = clsProperty.ToBool(val);
							break;
						case ID_TextAlign:
							TextAlign = clsPropToolbarTextAlign.ToToolBarTextAlign(val);
							break;
						case ID_TabOrder:
							TabIndex = clsProperty.ToInt(val);
							break;
						case ID_Wrappable:
							Wrappable = clsProperty.ToBool(val);
							break;
						// Reloads every non-null file at the size from the ImageSize property and
						// then assigns the list to the control. If a file fails to load, the
						// exception goes to the outer catch, so later files are not added and the
						// list is not reassigned.
						case ID_Images:
							imagelist.Images.Clear();
							imagelist.ImageSize = (Size)propDescs[ID_ImageSize].objProperty.getCoreValue();
							clsFileList files = clsPropFileList.ToFileList(val);
							int num=files.Count;
							for(int i=0; i<num; i++)
							{
								object v = files[i].getCoreValue();
								if(v!= null)
									imagelist.Images.Add(Image.FromFile(clsPropFile.GetFilePath(v.ToString())));
							}
							this.ImageList = imagelist;
							break;
					}
					// Set after any non-null value is applied, even when the index has no case
					// above.
					if(!clsAppGlobals.RunMode)
						bDirty = true;
				}
			}
			catch(Exception exc){clsAppGlobals.NotifyException(this, exc);}
		}
		/// <summary>
		/// Null values are dropped. The control is updated only when the descriptor reports that it
		/// accepted the value.
		/// </summary>
		void IProperties.setProperty(int index, object key, object oValue)
		{
			if(oValue == null)
				return;
			if(index >= 0 && index < propDescs.Length	&& propDescs[index].objProperty.setProperty(key, oValue))
			{
				bool bReload = false;
				((IProperties)this).OnPropertyChange(index, oValue, ref bReload);
			}
		}
		/// <summary>
		/// Goes through the indexer, so CanFocus, CanSelect and ImageSize are read fresh from the
		/// control.
		/// </summary>
		object IProperties.getProperty(int index, object key)
		{
			clsPropertyDesc desc	= ((IProperties)this)[index];
			if(desc != null && desc.objProperty != null)
				return desc.objProperty.getCoreValue(key);
			return null;
		}
		#endregion
		#region IC4Prototype
		int IPerformer.getMethodCount()
		{
			return MethodCount;
		}
		/// <summary>
		/// Returns Ignore; no parameter dialog is shown here.
		/// </summary>
		DialogResult IPerformer.SetActionParameters(clsMethod Method, clsAction objAct)
		{
			return DialogResult.Ignore;
		}
		/// <summary>
		/// Runs one action by its method ID. IDs outside the catalogue do nothing, and errors are
		/// reported rather than thrown.
		/// </summary>
		void IPerformer.DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
			try
			{
				switch(objAction.nMethodID)
				{
					case IDM_BringToFront:
					{
						BringToFront();
					}break;
					case IDM_SendToBack:	
					{
						SendToBack();
					}break;
					case IDM_Hide:
					{
						Hide();
					}break;
					case IDM_Show:
					{
						Show();
					}break;
					case IDM_SetProp:
					{
						// Parameter 0 names a property together with an extra key (AdditionalID).
						// The value is read from parameter 1 using the same key.
						clsPropPerformerProp Prop = objAction.methodParams[0] as clsPropPerformerProp;
						clsPerformerProp pp = objAction.methodParams[0].getValue() as clsPerformerProp;
						if(pp != null && Prop != null)
						{
							((IProperties)this).setProperty(pp.PropertyID, pp.AdditionalID, objAction.methodParams[1].getCoreValue(pp.AdditionalID));
						}
					}break;		
					case IDM_Move:
					{
						// A parameter that cannot be turned into a Point is ignored without
						// notice.
						try
						{
							Point	pt	=  (Point)objAction.methodParams[0].getCoreValue();
							Location=pt;
						}
						catch
						{
						}
					}break;
					// Looks up the target event by ID, asks the global loader for a task (passing
					// !bIsTask and the ActionID), and attaches that task to the event. Nothing
					// happens if any of these pieces is null.
					case IDM_AssignActs:
					{
						clsEventID EID	= objAction.methodParams[0].getCoreValue() as clsEventID;
						if(EID != null)
						{
							clsPerformerActions actID = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
							if(actID != null)
							{
								IEvent objEvent = ((IPerformer)this).getEventByID(EID.EventID);
								if(objEvent != null && clsAppGlobals.OnLoadEventHandler != null)
								{
									clsTask task = clsAppGlobals.OnLoadEventHandler(!actID.bIsTask, actID.ActionID);
									objEvent.getBaseEvent().setTask(task);
								}
							}
						}
					}break;
				}
			}			
			catch(Exception exc)
			{clsAppGlobals.NotifyException(this, exc);}
		}

		/// <summary>
		/// The method objects are static and shared. Each call makes this toolbar the owner of the
		/// method and of its parameter types, and refreshes the localised texts, so a returned
		/// method belongs to whichever toolbar asked for it last.
		/// </summary>
		clsMethod IPerformer.getMethod(int index)
		{
			if(index >= 0 && index < MethodCount)
			{
				objMethods[index].owner = this;
				for(int i=0; i<objMethods[index].ParamCount; i++)
					objMethods[index].getParameterType(i).SetOwner(this);
				objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)index), clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)index));
				return objMethods[index];
			}
			return null;
		}

		void IPerformer.OnSetMethodParameter(clsMethod Method)
		{
		}
		#endregion
		/// <summary>
		/// Resizes eButtonClick to the current button count and fills it with each button's event
		/// 0. It runs on every request for slot 0, so it always reflects the current buttons.
		/// </summary>
		protected void makeButtonClickEvents()
		{
			eButtonClick.ResetSize(Buttons.Count);
			for(int i=0; i<Buttons.Count; i++)
				eButtonClick[i] = ((IPerformer)Buttons[i]).getEventByIndex(0);
		}
		#region IEventList Members
		/// <summary>
		/// nCat 0 gives the localised event name. nCat 1 gives the button's instance name, taken
		/// from the stored button list when it is in range, else from the live button, joined with
		/// "-" to menu text 5. Any other category gives "".
		/// </summary>
		string IPerformer.getEventNameByID(int eventID)
		{
			int nCat;
			int nEvtIndex = EventIDtoIndex(eventID, out nCat);
			if(nCat == 0)
			{
				if(nEvtIndex >=0 && nEvtIndex < EventNames.Length)
					return clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)nEvtIndex);
			}
			else if(nCat==1 && nEvtIndex >= 0 && nEvtIndex < Buttons.Count)
			{
				ValToolbarButtons valBT = clsPropToolbarButtons.ToValToolbarButtons(propDescs[ID_Buttons].objProperty.getCoreValue());
				if(nEvtIndex >= 0 && nEvtIndex < valBT.Count)
					return ((Iepid)valBT[nEvtIndex]).InstanceName + "-" + clsAppGlobals.objUIText.GetText(ep.objMenus, (ushort)5);
				clsToolbarButton BT = Buttons[nEvtIndex] as clsToolbarButton;
				if(BT!=null)
					return ((Iepid)BT).InstanceName + "("+BT.Text+")-" + clsAppGlobals.objUIText.GetText(ep.objMenus, (ushort)5);
				else
					return Buttons[nEvtIndex].Text + "-" + clsAppGlobals.objUIText.GetText(ep.objMenus, (ushort)5);
			}
			return "";
		}
		/// <summary>
		/// Only fixed events and nCat 1 button IDs have descriptions; everything else gives "".
		/// </summary>
		string IPerformer.getEventDescByID(int eventID)
		{
			int nCat;
			int nEvtIndex = EventIDtoIndex(eventID, out nCat);
			if(nCat == 0)
			{
				if(nEvtIndex >=0 && nEvtIndex < EventDescs.Length)
					return clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)nEvtIndex);
			}
			else if(nCat==1 && nEvtIndex >= 0 && nEvtIndex < Buttons.Count)
			{
				return Buttons[nEvtIndex].Text + "-" + clsAppGlobals.objUIText.GetText(ep.objMenus, (ushort)7);
			}
			return "";
		}
		int IPerformer.getEventCount()
		{
			return eventCount;
		}
		/// <summary>
		/// Requesting slot 0 first rebuilds the grouped button-click event.
		/// </summary>
		IEvent IPerformer.getEventByIndex(int index)
		{
			if(index >= 0 && index < eventCount)
			{
				if(index == 0) makeButtonClickEvents();
				return EPevents[index];
			}
			return null;
		}
		/// <summary>
		/// nCat 1 returns the button's own click event. nCat 2 and unmatched IDs return null.
		/// </summary>
		IEvent IPerformer.getEventByID(int eventID)
		{
			int nCat;
			int nEvtIndex = EventIDtoIndex(eventID, out nCat);
			if(nCat == 0)
			{
				if(nEvtIndex >=0 && nEvtIndex < EPevents.Length)
				{
					if(nEvtIndex == 0) makeButtonClickEvents();
					return EPevents[nEvtIndex];
				}
			}
			else if(nCat==1 && nEvtIndex >= 0 && nEvtIndex < Buttons.Count)
				return ((IPerformer)(Buttons[nEvtIndex])).getEventByIndex(0);
			return null;
		}
		#endregion
		/// <summary>
		/// Copies the Images and Buttons descriptors from another toolbar through Clone2 and makes
		/// this toolbar their owner. It then prepares images, finishes each button and applies
		/// ID_Buttons, following the same steps as OnDeserialize for these two properties.
		/// </summary>
		public void SetButtons(clsEPToolbar T)
		{			
			propDescs[ID_Images]	=	(clsPropFileListDesc)((IProperties)T)[ID_Images].Clone2();
			propDescs[ID_Images].SetOwner(this);
			propDescs[ID_Buttons]	=	(clsPropToolbarButtonsDesc)((IProperties)T)[ID_Buttons].Clone2();
			propDescs[ID_Buttons].SetOwner(this);
			clsPropToolbarButtons TBP	=	(clsPropToolbarButtons)propDescs[ID_Buttons].objProperty;
			TBP.SetImages();
			bool bReload	= false;
			ValToolbarButtons valBT = clsPropToolbarButtons.ToValToolbarButtons(TBP.getCoreValue());			
			foreach(clsToolbarButton BT in valBT)
				((IPerformer)BT).OnDeserialize();
			((IProperties)this).OnPropertyChange(ID_Buttons, null, ref bReload);
		}
		#region IUIResource Members
		/// <summary>
		/// Returns the seven shared text tables in a fixed order: type, properties, property
		/// descriptions, events, event descriptions, methods, method descriptions.
		/// </summary>
		public IUIText[] GetUITexts()
		{
			IUIText[] objUIs = new IUIText[7];
			objUIs[0] = objUIType; 
			objUIs[1] = objUIProperty; 
			objUIs[2] = objUIPropertyDesc; 
			objUIs[3] = objUIEvent; 
			objUIs[4] = objUIEventDesc; 
			objUIs[5] = objUIMethod; 
			objUIs[6] = objUIMethodDesc; 
			return objUIs;
		}
		public string DistributionFiles()
		{
			return "";
		}
		#endregion
		#region IPerformerParent Members
		/// <summary>
		/// The child performers are the toolbar's buttons.
		/// </summary>
		public int ItemCount
		{
			get
			{
				return Buttons.Count;
			}
		}

		/// <summary>
		/// Returns the existing button at Index; an index out of range gives null.
		/// </summary>
		public IPerformer Items(int Index, enumChildCreation create)
		{
			if(Index >= 0 && Index < Buttons.Count)
				return (IPerformer)Buttons[Index];
			return null;
		}
		public void SetChildren()
		{
		}

		/// <summary>
		/// Linear search over the buttons; it returns the first with a matching ID, or null.
		/// </summary>
		public IPerformer FindChildByID(int id)
		{
			int i, nCount = this.ItemCount;
			for(i=0; i<nCount; i++)
			{
				IPerformer perf = this.Items(i, enumChildCreation.NotCreate);
				if(perf != null && perf.ID == id)
					return perf;
			}
			return null;
		}
		#endregion
	}
}
