/*
 * Extends the Windows Forms GroupBox so it can be laid out as a container in a form designer and
 * driven at run time through tables of indexed properties, events and methods. Each property value
 * lives in propDescs, one descriptor per ID_ constant; the indexer copies live control state into
 * a descriptor before handing it out, and OnPropertyChange pushes a stored value back onto the
 * control, so setProperty, deserialization, language changes and data rebinds all go through that
 * one switch. Names and descriptions shared by every instance are built once in the static
 * constructor and looked up through localizable message tables. Optional data binding keeps the
 * caption and one field of the current DataRow in step, with bDataChanging stopping the two
 * directions from echoing each other. Mouse overrides feed the performer events and can start a
 * drag of the control itself, while the drag overrides accept files, folders or other performers
 * according to the DropTypes property.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Runtime.Serialization;
using System.ComponentModel;
namespace CyvoLix
{
	/// <summary>
	/// Marked serializable and implementing ISerializable, so saved data goes through GetObjectData
	/// and the protected deserializing constructor; every key name written by the one must be read
	/// under the same name by the other.
	/// </summary>
	[Serializable]
	public class clsGroupBox:GroupBox,IPerformer,Iepid,IProperties,ISerializable,IEPUIDesigner,IUIResource,IDeserialize2,IControlAttributes
	{
		/// <summary>
		/// Row-change callback registered with the DataBind object in the ID_DataBind branch of
		/// OnPropertyChange; it shows the bound field of the new current row as the caption and
		/// remembers that row so later caption edits can be written back to it by setDataField.
		/// </summary>
		private void onRowIndexChange(object sender, DataRow row, BLOBRow blobRow)
		{
            // While setDataField is writing a value into the row it sets bDataChanging and fires
            // the row change itself; returning here keeps that notification from reloading the
            // caption and clearing rwCurrent in the middle of the write.
            if (bDataChanging)
            {
                return;
            }
			// Cleared before any checks so that with no binding, a null row or an empty field
			// name, setDataField finds no row and writes nothing back.
			rwCurrent=null;
			DataBind db = propDescs[ID_DataBind].objProperty.getCoreValue() as DataBind;
			if (db != null)
			{
				if (row != null)
				{
					if (row.ItemArray != null)
					{
						string fld = db.BoundField;
						// An empty BoundField means nothing is bound, so the row is not remembered
						// and the caption keeps its current text.
						if (fld.Length > 0)
						{
							// The text goes through IProperties.setProperty rather than Text
							// directly, so the stored ID_Text value is updated and
							// OnPropertyChange applies it with bDataChanging set, which keeps
							// OnTextChanged from writing the same value back into the row.
							rwCurrent = row;
							((IProperties)this).setProperty(ID_Text,null,clsProperty.ToString(row[fld]));
						}
					}
				}
			}
		}
		/// <summary>
		/// Writes caption changes made outside the data path (for example the SetText method) into
		/// the bound field; changes made by the ID_Text branch of OnPropertyChange arrive with
		/// bDataChanging set and are skipped.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			if(!bDataChanging)
			{
				string s=Text;
				setDataField(s);
			}
		}
        /// <summary>
        /// Stores s into the BoundField column of rwCurrent and then fires the DataBind's
        /// row-change notification so other controls bound to the same row pick up the new value.
        /// Nothing is written when there is no DataBind, when a row change is under way, when no
        /// row was remembered or when the field name is empty; any exception is swallowed.
        /// </summary>
        protected void setDataField(string s)
        {
			try
			{
				DataBind db = propDescs[ID_DataBind].objProperty.getCoreValue() as DataBind;
				if (db != null)
				{
					// While the DataBind is itself moving to another row, a text change comes from
					// loading the new row, so writing it back would copy it onto the wrong record.
					if(db.RowChanging)
					{
						return;
					}
					if (rwCurrent != null)
					{
                        if (rwCurrent.ItemArray != null)
                        {
                            string fld = db.BoundField;
                            if (fld.Length > 0)
                            {
                                // The field is written first, then bDataChanging is raised around
                                // FireOnRowIndexChange so this control's own onRowIndexChange
                                // returns at once instead of reloading the text it just wrote.
                                rwCurrent[fld] = s;
                                bDataChanging = true;
                                try
                                {
                                    db.FireOnRowIndexChange();
                                }
                                catch
                                {
                                }
                                // Reset after the catch, so an exception thrown by another
                                // listener still leaves the flag cleared and later text changes
                                // are still written back.
                                bDataChanging = false;
                            }
                        }
					}
				}
			}
			catch
			{}
		}

		/// <summary>
		/// Written as "VER" by GetObjectData; the deserializing constructor reads the other values
		/// only when the stored version equals this one, otherwise the Init defaults stay.
		/// </summary>
		private const short VERSION = 1;
		/// <summary>
		/// Category number passed to every clsUIMessages and clsUIMethodParam table built in the
		/// static constructor.
		/// </summary>
		private const ushort CatID = 14;
		/// <summary>
		/// Each ID_ constant is at once the index into propDescs, PROPNames, PROPDescs and the
		/// localized property tables, so the values must stay dense from 0 up to PropertyCount - 1.
		/// </summary>
		private const short ID_Name = 0;
		private const short ID_Left = 1;
		private const short ID_Top = 2;
		private const short ID_Width = 3;
		private const short ID_Height = 4;
		private const short ID_Visible = 5;
		private const short ID_Enabled = 6;
		private const short ID_Text = 7;
		private const short ID_BKcolor = 8;
		private const short ID_Forecolor = 9;
		private const short ID_BKImage = 10;
		private const short ID_Font = 11;
		private const short ID_RightToLeft = 12;
		private const short ID_Cursor = 13;
		private const short ID_TabOrder = 14;
		private const short ID_Menu = 15;
		private const short ID_FlatStyle = 16;
		private const short ID_DataBind = 17;
		private const short ID_AllowDrop = 18;
		private const short ID_DropTypes = 19;
		private const short ID_DropData = 20;
		private const short ID_AllowDrag = 21;
		private const short ID_DragCursor = 22;
		private const short ID_NoDropCurs = 23;
		private const short ID_X=24;
		private const short ID_Y=25;
		private const short ID_ZOrder = 26;
        private const short ID_Dock = 27;

        /// <summary>
        /// Must equal the highest ID_ value plus one (27 + 1 = 28); it sizes propDescs and both
        /// name arrays and bounds the loops in the static constructor and OnDeserialize.
        /// </summary>
        private const short PropertyCount = 28;


		/// <summary>
		/// Performer event IDs start at 100; EventIDtoIndex subtracts IDE_MouseIn, so IDs 100 to
		/// 107 land on EPevents slots 0 to 7.
		/// </summary>
		private const int IDE_MouseIn = 100;
		private const int IDE_MouseOut = 101;
		private const int IDE_MouseHover = 102;

		private const int IDE_DragEnter = 103;
		private const int IDE_DragOver = 104;
		private const int IDE_DragLeave = 105;
		private const int IDE_DragDrop = 106;
		private const int IDE_DropMe = 107;
		
		/// <summary>
		/// Method IDs match the slots of objMethods built in the static constructor and are the
		/// values DO switches on through objAction.nMethodID.
		/// </summary>
		private const int IDM_Move = 0;
		private const int IDM_SetProp = 1;
		private const int IDM_SetText = 2;
		private const int IDM_Image = 3;
		private const int IDM_Refresh = 4;
		private const int IDM_Size = 5;
		private const int IDM_AssignActs = 6;
		private const int IDM_BringUp = 7;
		
		private const int MethodCount = 8;

		/// <summary>
		/// Static, so the Iepid.StaticTypeName setter changes it for every group box; the static
		/// constructor also uses it as the default type name text.
		/// </summary>
		private static string TYPENAME = "GroupBox";
		private static string sDesc = "Group box can be used to host other Limnor performers. When you move the group box, all the performers inside it will move with the group box. You may use drag-and-drop to put other performers into the group box or take performers out of the group box.";
		/// <summary>
		/// Shared default icon loaded once from resources; Iepid.ImageIcon falls back to it when an
		/// instance has no image of its own.
		/// </summary>
		private static System.Drawing.Image DefImg=null ;
        /// <summary>
        /// Localizable text tables shared by all instances; the getters look text up through
        /// clsAppGlobals.objUIText with these tables and an index, and GetUITexts hands all nine
        /// out.
        /// </summary>
        private static clsUIMessages objUIType=null;
        private static clsUIMessages objUIProperty=null;
        private static clsUIMessages objUIPropertyDesc = null;
        private static clsUIMessages objUIEvent=null;
        private static clsUIMessages objUIEventDesc = null;
        private static clsUIMessages objUIMethod=null;
        private static clsUIMessages objUIMethodDesc = null;
        private static clsUIMethodParam objUIMethodPName = null;
        private static clsUIMethodParam objUIMethodPDesc = null;


		/// <summary>
		/// Default English names and descriptions indexed by the ID_ constants; they only seed
		/// objUIProperty and objUIPropertyDesc, and the getters read the localized tables instead.
		/// </summary>
		private static string[] PROPNames= new string[PropertyCount];
		private static string[] PROPDescs= new string[PropertyCount];

		/// <summary>
		/// Eleven events: the eight IDE_ events plus mouse down, move and up; the two key events
		/// are not counted and can only be reached through getEventByID.
		/// </summary>
		private static short eventCount= 11;
		private static string[] EventNames = new string[eventCount];
		private static string[] EventDescs = new string[eventCount];
		private static clsMethod[] objMethods=new clsMethod[MethodCount];

		private System.Drawing.Point screenOffset;

		/// <summary>
		/// Event slots in the same order as EventNames: slots 0 to 7 follow IDE_MouseIn to
		/// IDE_DropMe, slots 8 to 10 hold mouse down, move and up; filled in Init.
		/// </summary>
		private IEvent[] EPevents = new IEvent[eventCount];
		private clsEPEvent eMouseEnter = new clsEPEvent(IDE_MouseIn);
		private clsEPEvent eMouseLeave = new clsEPEvent(IDE_MouseOut);
		private clsEPEvent eMouseHover = new clsEPEvent(IDE_MouseHover);
		private clsEPEvent eDragEnter = new clsEPEvent(IDE_DragEnter);
		private clsEPEvent eDragOver = new clsEPEvent(IDE_DragOver);
		private clsEPEvent eDragLeave = new clsEPEvent(IDE_DragLeave);
		private clsEPEvent eDragDrop = new clsEPEvent(IDE_DragDrop);
		private clsEPEvent eDropMe = new clsEPEvent(IDE_DropMe);
		/// <summary>
		/// Mouse and key events use small IDs 0 to 4 instead of the 100-based IDE_ numbers;
		/// getEventByID resolves both ranges.
		/// </summary>
		private clsEPMouseEvent eMouseDown = new clsEPMouseEvent(0);
		private clsEPMouseEvent eMouseMove = new clsEPMouseEvent(1);
		private clsEPMouseEvent eMouseUp = new clsEPMouseEvent(2);
		private clsEPKeyEvent eKeyDown = new clsEPKeyEvent(3);
		private clsEPKeyEvent eKeyUp = new clsEPKeyEvent(4);
		/// <summary>
		/// Sequence number of the last shared mouse event whose point was copied into X and Y, so
		/// reading X and then Y for the same event converts the point only once.
		/// </summary>
		private uint mouseSequence = 0;
		/// <summary>
		/// Last mouse arguments seen by this control, set by the mouse overrides and read by the
		/// indexer for X and Y when this control fired the current mouse event.
		/// </summary>
		protected System.Windows.Forms.MouseEventArgs eMouseCurrent = null;
		/// <summary>
		/// True while a value is moving between the caption and the bound data row in either
		/// direction; both OnTextChanged and onRowIndexChange check it to avoid a write-back loop.
		/// </summary>
		private bool bDataChanging = false;
		/// <summary>
		/// Row whose bound field the caption currently shows; null means caption edits are not
		/// written anywhere.
		/// </summary>
		private DataRow rwCurrent = null;

		/// <summary>
		/// Runs once per type and builds all shared metadata: the default icon, default property
		/// and event texts, the eight method descriptors, and then the localizable tables seeded
		/// from them.
		/// </summary>
		static clsGroupBox()
		{
			// FRMRES only serves as the anchor type for locating the resource set that holds the
			// default group box picture.
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
			DefImg=(System.Drawing.Bitmap)resources.GetObject("picGroupBox.Image");
			
			PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "GroupBox name";
			PROPNames[ID_Text] = "Text";
			PROPDescs[ID_Text] = "GroupBox caption";
			PROPNames[ID_Left] = "Left";
			PROPDescs[ID_Left] = "Left side position";
			PROPNames[ID_Top] = "Top";
			PROPDescs[ID_Top] = "Top side position";
			PROPNames[ID_Width] = "Width";
			PROPDescs[ID_Width] = "Width";
			PROPNames[ID_Height] = "Height";
			PROPDescs[ID_Height] = "Height";
			PROPNames[ID_BKcolor] = "BackColor";
			PROPDescs[ID_BKcolor] = "Background color";
			PROPNames[ID_Forecolor] = "ForeColor";
			PROPDescs[ID_Forecolor] = "Text color";
			PROPNames[ID_BKImage] = "BackgroundImage";
			PROPDescs[ID_BKImage] = "Background image";
			PROPNames[ID_Font] = "Font";
			PROPDescs[ID_Font] = "Text font";
			PROPNames[ID_RightToLeft] ="RightToLeft";
			PROPDescs[ID_RightToLeft] = "Indicates whether the text will be displayed from right to left for RTL languages.";
			PROPNames[ID_Enabled] = "Enabled";
			PROPDescs[ID_Enabled] = "Indicates whether it is enabled.";
			PROPNames[ID_Cursor] = "Cursor";
			PROPDescs[ID_Cursor] = "The cursor that appears when the mouse passes over the page";
			PROPNames[ID_Visible] = "Visible";
			PROPDescs[ID_Visible] = "Determines whether it is visible or hidden";
			PROPNames[ID_TabOrder]="TabOrder";
			PROPDescs[ID_TabOrder]="Determines the order it gets focus when the user press TAB key.";
            PROPNames[ID_Menu]="Menu";
            PROPDescs[ID_Menu]="The context menu associated with it";

			PROPNames[ID_FlatStyle] = "FlatStyle";
			PROPDescs[ID_FlatStyle] = "Gets or sets the flat style appearance of the button control.";

			PROPNames[ID_DataBind] = "DataBind";
			PROPDescs[ID_DataBind] = "Link the Text to a database field.";

			PROPNames[ID_AllowDrop] = "AllowDrop";
			PROPDescs[ID_AllowDrop] = "Determines if the performer will receive drag-drop notifications and generate related events";
			PROPNames[ID_DropTypes] = "DropTypes";
			PROPDescs[ID_DropTypes] = "It includes the data types this performer will accept when the data is dropped to it. A Drop event will be fired when an accepted data is dropped.";
			PROPNames[ID_DropData] = "DropData";
			PROPDescs[ID_DropData] = "This is the data dragged over or dropped to this performer. You may only use this property in drag/drop events.";
			
			PROPNames[ID_AllowDrag] = "AllowDrag";
			PROPDescs[ID_AllowDrag] = "Determines if the performer can be dragged. If it is true, hold down left mouse button and move the mouse will start dragging this performer.";
			PROPNames[ID_DragCursor] = "DragCursor";
			PROPDescs[ID_DragCursor] = "This is the cursor you want to use when this performer is dragged over an object and that object will accept the drop of this performer.";
			PROPNames[ID_NoDropCurs] = "NoDropCursor";
			PROPDescs[ID_NoDropCurs] = "This is the cursor you want to use when this performer is dragged over an object and that object will accept the drop of this performer.";
			PROPNames[ID_X]="X";
			PROPDescs[ID_X]="X-position of the mouse.";
			PROPNames[ID_Y]="Y";
			PROPDescs[ID_Y]="Y-position of the mouse.";
			PROPNames[ID_ZOrder] = "Z-Order";
			PROPDescs[ID_ZOrder] = "Z-position of this control. The control with larger z-order number is on the front of other controls with smaller z-order numbers.";
            PROPNames[ID_Dock] = "Dock";
            PROPDescs[ID_Dock] = "Specifies the position and manner in which a control is docked.";

			// Event slot numbers here must match the order of EPevents in Init and the result of
			// EventIDtoIndex, since all three are looked up by the same index.
			EventNames[0] =	"MouseEnter";
			EventDescs[0] =	"Mouse enters the object";
			EventNames[1] =	"MouseLeave";
			EventDescs[1] =	"Mouse leaves the object";
			EventNames[2] =	"MouseHover";
			EventDescs[2] =	"Occurs when the mouse pointer hovers over the control.";

			EventNames[3] =	"DragEnter";
			EventDescs[3] =	"Occurs when an object is dragged into the performer's bounds.";
			EventNames[4] =	"DragOver";
			EventDescs[4] =	"Occurs when an object is dragged over the performer's bounds.";
			EventNames[5] =	"DragLeave";
			EventDescs[5] =	"Occurs when an object is dragged out of the performer's bounds.";
			EventNames[6] =	"DragDrop";
			EventDescs[6] =	"Occurs when a drag-and-drop operation is completed and data is dropped to the performer.";
			EventNames[7] =	"DropMe";
			EventDescs[7] =	"Occurs when a drag-and-drop operation is completed and this performer is dropped to somewhere.";
			
			EventNames[8] =	"MouseDown";
			EventDescs[8] =	"Mouse key pressed";
			EventNames[9] =	"MouseMove";
			EventDescs[9] =	"Mouse moving";
			EventNames[10] =	"MouseUp";
			EventDescs[10] =	"Mouse key released";

			// Each descriptor is stored at the slot equal to its IDM_ id and declares its
			// parameter count; setParamDesc and setParameterType fill the parameters by position.
			objMethods[0]=new clsMethod("Move","Move it to a new position.",IDM_Move,1);
			objMethods[0].setParamDesc(0,"Point","The new location.");
			objMethods[0].setParameterType(0,new clsPropPointDesc(0,false,new System.Drawing.Point(0,0)));

			// The first parameter picks one of this performer's own properties (bRestrictToOwner)
			// and cannot be edited in place; the second holds the value, which DO reads with the
			// chosen property's additional key.
			objMethods[1]=new clsMethodSetProp("Set property","Change the property of this page",IDM_SetProp,2);
			objMethods[1].setParamDesc(0,"Property","The property to change");
			clsPropPerformerPropDesc ppd=new clsPropPerformerPropDesc();
			ppd.bRestrictToOwner=true;
			ppd.nAttributes=2;
			ppd.bAllowInPlaceEdit=false;
			objMethods[1].setParameterType(0,ppd);
			objMethods[1].setParamDesc(1,"Value","The value to set the property to");
			objMethods[1].setParameterType(1,new clsPropertyDesc());

			objMethods[2]=new clsMethod("SetText","Set Text of the object.",IDM_SetText,1);
			objMethods[2].setParamDesc(0,"Text","The text to set.");
			objMethods[2].setParameterType(0,new clsPropertyDesc(0,false,""));

			objMethods[3]=new clsMethod("BackgroundImage","Set background image.",IDM_Image,1);
			objMethods[3].setParamDesc(0,"Image","The image file.");
			objMethods[3].setParameterType(0,new clsPropFileDesc(0,false,""));

			objMethods[4]=new clsMethod("Refresh","Forces the control to invalidate its client area and immediately redraw itself and any child controls. If the caption is linked to a database, the data is re-fetched",IDM_Refresh,0);
			
			objMethods[5]=new clsMethod("Size","Change size.",IDM_Size,1);
			objMethods[5].setParamDesc(0,"Size","The new size.");
			objMethods[5].setParameterType(0,new clsPropSizeDesc(0,false,new System.Drawing.Size(100,100)));
			// The event parameter is seeded with a placeholder clsEventID pointing at MouseEnter
			// of a performer with IDs 0, marked not writable; DO later resolves the chosen event
			// with getEventByID.
			objMethods[6]=new clsMethod("AssignActions","Assign actions to an event.",IDM_AssignActs,2);
			objMethods[6].setParamDesc(0,"Event","The event to assign the actions to.");
			clsEventID ve=new clsEventID();
			clsPerformer pf=new clsPerformer();
			pf.ControlID=0;
			pf.PageID=0;
			ve.EventID=IDE_MouseIn;
			ve.EventOwner=pf;
			clsPropEventDesc ped=new clsPropEventDesc(0,false,ve);
			ped.bWritableEvent=false;
			objMethods[6].setParameterType(0,ped);
			objMethods[6].setParamDesc(1,"Actions","The action(s) to be assigned to the event.");
			objMethods[6].setParameterType(1,new clsPropActionsDesc(1,false,null));
            objMethods[7] = new clsMethod("BringToFront", "Bring this control to the front of all other controls.", IDM_BringUp, 0);

			// iM totals the parameters of all methods and sizes the flat parameter tables; iUI is
			// the running slot while those tables are filled.
			ushort iM=0,iUI=0;
			objUIType= new clsUIMessages(2,CatID,TYPENAME,0,TYPENAME);
			objUIType.SetDefault(0,TYPENAME);
			objUIType.SetDefault(1,sDesc);
			
			// Each message table gets a count, the category, the type name, a fixed numeric offset
			// and a caption; SetDefault then seeds each slot with the English text from the arrays
			// above.
			objUIProperty=new clsUIMessages(PropertyCount,CatID,TYPENAME,80,"Properties");
			objUIPropertyDesc = new clsUIMessages(PropertyCount, CatID, TYPENAME, 160, "Property descriptions"); 
			ushort i;
			for(i=0;i<PropertyCount;i++)
			{
				objUIProperty.SetDefault(i,PROPNames[i]);
				objUIPropertyDesc.SetDefault(i,PROPDescs[i]);
			}

			objUIEvent= new clsUIMessages((ushort)eventCount,CatID,TYPENAME,240,"Events");
			objUIEventDesc = new clsUIMessages((ushort)eventCount,CatID,TYPENAME,320,"Event descriptions");
			for(i=0;i<eventCount;i++)
			{
				objUIEvent.SetDefault(i,EventNames[i]);
				objUIEventDesc.SetDefault(i,EventDescs[i]);
			}


			objUIMethod= new clsUIMessages(MethodCount,CatID,TYPENAME,400,"Method");
			objUIMethodDesc = new clsUIMessages(MethodCount, CatID, TYPENAME, 480, "Method descriptions"); 
			for(i=0;i<MethodCount;i++)
			{
				objUIMethod.SetDefault(i,objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i,objMethods[i].MethodDesc);
				// With the eight methods above the parameter counts are 1, 2, 1, 1, 0, 1, 2 and 0,
				// so iM ends at 8.
				iM+=(ushort) objMethods[i].ParamCount;
			}
			// When no method has parameters the two parameter tables stay null, and GetUITexts
			// returns null in its last two slots.
			if(iM>0)
			{
				objUIMethodPName= new clsUIMethodParam(iM,CatID,TYPENAME,800,"Method parameter name");
				objUIMethodPDesc= new clsUIMethodParam(iM,CatID,TYPENAME,1800,"Method parameter description");
				for(i=0;i<MethodCount;i++)
				{
					for(ushort j=0;j<objMethods[i].ParamCount;j++)
					{
						// Parameters of all methods are stored in one flat list, and MethodIndex
						// remembers the owner; here slot 0 is Move's Point, slots 1 and 2 are the
						// two SetProp parameters, slot 3 is SetText's Text.
						objUIMethodPName.SetDefault(iUI,objMethods[i].GetParameterName(j));
						objUIMethodPDesc.SetDefault(iUI,objMethods[i].GetParameterDesc(j));
						objUIMethodPName.MethodIndex[iUI]=i;
						objUIMethodPDesc.MethodIndex[iUI]=i;
						iUI++;
					}
				}
			}
			else
			{
				objUIMethodPName=null;
				objUIMethodPDesc=null;
			}
		}

        /// <summary>
        /// Maps an event ID to its slot in EPevents and the event name tables: mouse IDs 0, 1, 2 go
        /// to 8, 9, 10, and IDs 100 to 107 go to ID - 100 (for example DragOver 104 gives 4). Any
        /// other ID, including the key IDs 3 and 4, gives -1.
        /// </summary>
        public static int EventIDtoIndex(int ID)
        {
            int n = -1;
            switch (ID)
            {
                case 0:
                    n = 8;
                    break;
                case 1:
                    n = 9;
                    break;
                case 2:
                    n = 10;
                    break;
                default:
                    // The upper bound is written as IDE_DropMe + 1 so that 107 itself is included
                    // while 108 and above are rejected.
                    if (ID >= IDE_MouseIn && ID < IDE_DropMe + 1)
                    {
                        n = ID - IDE_MouseIn;
                    }
                    break;
            }
            return n;
        }
		/// <summary>
		/// Extra shapes painted over the box by OnPaint; created on the first AddControlDrawing
		/// call.
		/// </summary>
		protected clsDrawingList lstDrawingControls=null;

		public clsGroupBox()
		{
			Init();
		}

		/// <summary>
		/// Builds the per-instance property descriptors with their defaults and wires the events;
		/// called by both constructors, so a deserialized instance starts from these defaults
		/// before stored values overwrite them.
		/// </summary>
		private void Init()
		{
			// The name descriptor is read-only at run time; the instance name itself is kept in
			// sName and copied in by the indexer.
			propDescs[ID_Name]=new clsPropertyDesc(0,false,"");
			propDescs[ID_Name].bRuntimeReadOnly=true;
			propDescs[ID_Name].nAttributes=1;
			propDescs[ID_Text]=new clsPropMultiLangStringDesc(ID_Text,false,"");
			propDescs[ID_Left]=new clsPropertyDesc(ID_Left,true,0);
			propDescs[ID_Top]=new clsPropertyDesc(ID_Top,true,0);
			propDescs[ID_Width]=new clsPropertyDesc(ID_Width,true,100);
			propDescs[ID_Height]=new clsPropertyDesc(ID_Height,true,100);
			propDescs[ID_BKcolor]=new clsEPcolorDesc(ID_BKcolor,true,System.Drawing.Color.White);
			propDescs[ID_Forecolor]=new clsEPcolorDesc(ID_Forecolor,true,0);
			propDescs[ID_BKImage]=new clsPropFileDesc(ID_BKImage,false,"");
			// The font descriptor gets its own clsPropFont seeded with the control's current font
			// and fore color, so before anything is loaded the property reports what the control
			// actually shows.
			clsPropFont fontValue=new clsPropFont();
			clsEPFont f=fontValue.getValue() as clsEPFont;
			f.color=ForeColor;
			f.font=Font;
			propDescs[ID_Font]=new clsPropFontDesc(ID_Font,false,0);
			propDescs[ID_Font].objProperty=fontValue;
			propDescs[ID_RightToLeft]=new clsPropRightToLeftDesc(ID_RightToLeft,true,0);
			propDescs[ID_Enabled]=new clsPropBoolDesc(ID_Enabled,true,true);
			propDescs[ID_Cursor]= new clsPropCursorDesc(ID_Cursor,true,new EPCursor());
			propDescs[ID_Visible]=new clsPropBoolDesc(ID_Visible,true,true);
			propDescs[ID_TabOrder]= new clsPropertyDesc(ID_TabOrder,true,0);
            propDescs[ID_Menu] = new clsPropMenuPerformerDesc(ID_Menu, false, null);

			propDescs[ID_FlatStyle] = new clsPropFlatStyleDesc(ID_FlatStyle,false,System.Windows.Forms.FlatStyle.Standard);
			// Starts with no binding; the DataBind value only takes effect once OnPropertyChange
			// for ID_DataBind registers the row-change callback.
			propDescs[ID_DataBind] = new PropDataBindDesc(ID_DataBind,false,null);

			propDescs[ID_AllowDrop] = new clsPropBoolDesc(ID_AllowDrop,false,false);
            propDescs[ID_DropTypes] = new PropDropTypesDesc(ID_DropTypes, false, null);
            // DropData is filled by GotDragData during a drag and read by event actions, so it is
            // read-only both in the designer and at run time.
            propDescs[ID_DropData] = new PropDropDataDesc(ID_DropData, false, null);
            propDescs[ID_DropData].bRuntimeReadOnly = true;
            propDescs[ID_DropData].bReadOnly = true;
			
			propDescs[ID_AllowDrag] = new clsPropBoolDesc(ID_AllowDrag,false,false);
			propDescs[ID_DragCursor] = new clsPropFileDesc(ID_DragCursor,false,"");
			((clsPropFileDesc)propDescs[ID_DragCursor]).sTitle = "Select drag cursor";
			((clsPropFileDesc)propDescs[ID_DragCursor]).sFilter = "Cursor|*.cur";
			propDescs[ID_NoDropCurs] = new clsPropFileDesc(ID_NoDropCurs,false,"");
			((clsPropFileDesc)propDescs[ID_NoDropCurs]).sTitle = "Select no-drop cursor";
			((clsPropFileDesc)propDescs[ID_NoDropCurs]).sFilter = "Cursor|*.cur";

			// X and Y are only refreshed by the indexer from mouse data, never set by the user.
			propDescs[ID_X]=new clsPropertyDesc(ID_X,false,0);
			propDescs[ID_X].bReadOnly=true;
			propDescs[ID_Y]=new clsPropertyDesc(ID_Y,false,0);
			propDescs[ID_Y].bReadOnly=true;
			propDescs[ID_ZOrder]=new clsPropertyDesc(ID_ZOrder,false,0);
            propDescs[ID_Dock] = new PropDockStyleDesc(ID_Dock, false, DockStyle.None);

			// Called after every descriptor exists so each property object can be tied to this
			// control; the deserializing constructor calls it again because it replaces several
			// property objects.
			clsProperty.AssignOwner(this);
            // The order here defines the event slots and must match EventNames and EventIDtoIndex.
            EPevents[0] = eMouseEnter;
            EPevents[1] = eMouseLeave;
            EPevents[2] = eMouseHover;
            EPevents[3] = eDragEnter;
            EPevents[4] = eDragOver;
            EPevents[5] = eDragLeave;
            EPevents[6] = eDragDrop;
            EPevents[7] = eDropMe;
            EPevents[8] = eMouseDown;
            EPevents[9] = eMouseMove;
            EPevents[10] = eMouseUp;
			// Key and mouse enter/leave/hover go through standard event subscriptions. Mouse
			// down/move/up and drag events are raised from the overrides below instead.
			KeyDown += new System.Windows.Forms.KeyEventHandler(eKeyDown.epKeyHandler);
			KeyUp += new System.Windows.Forms.KeyEventHandler(eKeyUp.epKeyHandler);
			
			MouseEnter += new System.EventHandler(eMouseEnter.epHandler);
			MouseLeave += new System.EventHandler(eMouseLeave.epHandler);
			MouseHover += new System.EventHandler(eMouseHover.epHandler);
		}

		
		/// <summary>
		/// ID of the containing performer, stored and returned through IPerformer.ParentID; 0 by
		/// default.
		/// </summary>
		private int	nParentID=0;//the form
		private Image instImg=null;
		private string sName="GroupBox0";
		private int nID=0;
		/// <summary>
		/// Set only in design mode by OnPropertyChange and read or reset through
		/// IProperties.Changed.
		/// </summary>
		private bool bDirty=false;

		private clsPropertyDesc[] propDescs=new clsPropertyDesc[PropertyCount];
		/// <summary>
		/// Guards IPerformer.OnDeserialize so the stored properties are applied to the control only
		/// once.
		/// </summary>
		private bool bDeserialized=false;
        /// <summary>
        /// Becomes true after setDefault or OnDeserialize; until then a Z-order change does not ask
        /// the form to reorder its controls.
        /// </summary>
        private bool bLoaded = false;
        #region IPerformer Members
        short IPerformer.Version
		{
			get{return VERSION;}
		}

		int IPerformer.ParentID{
			get{return nParentID;}
			set{nParentID=value;}
		}
		/// <summary>
		/// Re-runs the ID_DataBind branch of OnPropertyChange, which registers onRowIndexChange
		/// again with the current DataBind object.
		/// </summary>
		void IPerformer.OnRebindData()
		{
			bool b=false;
			((IProperties)this).OnPropertyChange(ID_DataBind,null,ref b);
		}
		/// <summary>
		/// Reapplies the caption, background image and font from their property objects so values
		/// that depend on the current language reach the control.
		/// </summary>
		void IPerformer.OnLanguageChange()
		{
			bool b=false;
			((IProperties)this).OnPropertyChange(ID_Text,null,ref b);
			((IProperties)this).OnPropertyChange(ID_BKImage,null,ref b);
			((IProperties)this).OnPropertyChange(ID_Font,null,ref b);
		}

		void IPerformer.OnClosing(){}
		#endregion

		#region Serialization
		/// <summary>
		/// Writes each property under a fixed key; simple values are read from the descriptors'
		/// core values, while Text, image, font, menu and cursor files are stored as whole property
		/// objects.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			info.AddValue("VER",VERSION);
			info.AddValue("ID",nID);
			// A null name is replaced by an empty string so sName.GetType() below can be called.
			if(sName==null)
				sName="";
			info.AddValue("Name",sName,sName.GetType());
			info.AddValue("Text",propDescs[ID_Text].objProperty,typeof(clsPropMultiLangString));
			// These casts assume the core values of Left, Top, Width and Height are boxed ints;
			// another type throws and aborts serialization.
			int i=(int)propDescs[ID_Left].objProperty.getCoreValue();
			info.AddValue("Left",i);
			
			i=(int)propDescs[ID_Top].objProperty.getCoreValue();
			info.AddValue("Top",i);
			
			i=(int)propDescs[ID_Width].objProperty.getCoreValue();
			info.AddValue("Width",i);
			
			i=(int)propDescs[ID_Height].objProperty.getCoreValue();
			info.AddValue("Height",i);

			bool b=(bool)propDescs[ID_Visible].objProperty.getCoreValue();
			info.AddValue("Visible",b);
			
			// Colors are stored as ARGB integers and rebuilt with Color.FromArgb when loading.
			Color c=clsProperty.ToColor(propDescs[ID_BKcolor].objProperty.getCoreValue());
			info.AddValue("ColorBK",c.ToArgb());
			c=clsProperty.ToColor(propDescs[ID_Forecolor].objProperty.getCoreValue());
			info.AddValue("ColorFR",c.ToArgb());
			bool enable=(bool)propDescs[ID_Enabled].objProperty.getCoreValue();
			info.AddValue("enable",enable);
			
			EPCursor cur=(EPCursor)propDescs[ID_Cursor].objProperty.getCoreValue();
			info.AddValue("Cursor",cur,typeof(EPCursor));
			
			info.AddValue("tab",clsProperty.ToInt(propDescs[ID_TabOrder].objProperty.getCoreValue()));
            info.AddValue("image", propDescs[ID_BKImage].objProperty, typeof(clsPropFile)); 
			info.AddValue("font",propDescs[ID_Font].objProperty,propDescs[ID_Font].objProperty.GetType());
			// RightToLeft is read from the control rather than from its descriptor, and any
			// failure stores 0 instead of aborting.
			try
			{
				i=(int)RightToLeft;
			}
			catch
			{
				i=0;
			}
			info.AddValue("RTL",i);
			info.AddValue("CMnu",propDescs[ID_Menu].objProperty,propDescs[ID_Menu].objProperty.GetType());
			
			i=(int)propDescs[ID_FlatStyle].objProperty.getCoreValue();
			info.AddValue("fs",i);

			// The binding is saved as a DataBind object, converted by PropDataBind.ToDataBind from
			// whatever core value the descriptor holds.
			DataBind db=PropDataBind.ToDataBind(propDescs[ID_DataBind].objProperty.getCoreValue());
			info.AddValue("db",db,typeof(DataBind));

			info.AddValue("Drop",clsProperty.ToBool(propDescs[ID_AllowDrop].objProperty.getCoreValue()));
            info.AddValue("droptypes", PropDropTypes.ToDropTypes(propDescs[ID_DropTypes].objProperty.getCoreValue()), typeof(DropTypes));      
			info.AddValue("Drag",clsProperty.ToBool(propDescs[ID_AllowDrag].objProperty.getCoreValue()));
			info.AddValue("DragCur",(clsPropFile)propDescs[ID_DragCursor].objProperty,typeof(clsPropFile));
			info.AddValue("NoDropCur",(clsPropFile)propDescs[ID_NoDropCurs].objProperty,typeof(clsPropFile));
			info.AddValue("zorder",clsProperty.ToInt(propDescs[ID_ZOrder].objProperty.getCoreValue()));
			info.AddValue("dock",clsProperty.ToInt(propDescs[ID_Dock].objProperty.getCoreValue()));
		}

		/// <summary>
		/// Runs Init first so every property has a default, then overwrites the defaults from the
		/// stored keys. Any exception stops reading at that point and is swallowed, so later
		/// properties keep their Init values instead of failing the load.
		/// </summary>
		protected clsGroupBox(SerializationInfo info,StreamingContext context)
		{
			Init();
			try
			{
				short sVersion=info.GetInt16("VER");
				// Data saved with any other version is ignored completely, leaving the ID, name
				// and all properties at their defaults.
				if(sVersion==VERSION)
				{
					nID=info.GetInt32("ID");
					sName=info.GetString("Name");
					propDescs[ID_Text].objProperty=(clsPropMultiLangString)info.GetValue("Text",typeof(clsPropMultiLangString));
					propDescs[ID_Left].objProperty.setProperty(info.GetInt32("Left"));
					propDescs[ID_Top].objProperty.setProperty(info.GetInt32("Top"));
					propDescs[ID_Width].objProperty.setProperty(info.GetInt32("Width"));
					propDescs[ID_Height].objProperty.setProperty(info.GetInt32("Height"));
					propDescs[ID_Visible].objProperty.setProperty(info.GetBoolean("Visible"));
					propDescs[ID_BKcolor].objProperty.setProperty(Color.FromArgb(info.GetInt32("ColorBK")));
					propDescs[ID_Forecolor].objProperty.setProperty(Color.FromArgb(info.GetInt32("ColorFR")));
					propDescs[ID_Enabled].objProperty.setProperty(info.GetBoolean("enable"));
					// Only the cursor has its own guard, so a cursor that cannot be read leaves
					// the default and the remaining properties still load.
					try
					{
						propDescs[ID_Cursor].objProperty.setProperty((EPCursor)info.GetValue("Cursor",typeof(EPCursor)));
					}
					catch
					{
					}
					propDescs[ID_TabOrder].objProperty.setProperty(info.GetInt32("tab"));
					
                    propDescs[ID_BKImage].objProperty=(clsPropFile)info.GetValue("image", typeof(clsPropFile));      
					propDescs[ID_Font].objProperty=(clsPropFont)info.GetValue("font",propDescs[ID_Font].objProperty.GetType());
					int i=info.GetInt32("RTL");
					propDescs[ID_RightToLeft].objProperty.setProperty(i);
                    // The menu is kept only when the stored value really is a clsPropPerformer;
                    // otherwise the empty menu descriptor from Init remains.
                    object o = info.GetValue("CMnu", typeof(clsPropPerformer));
                    clsPropPerformer cp = o as clsPropPerformer;
                    if (cp != null)
                    {
                        propDescs[ID_Menu].objProperty = cp;
                    }
					i=info.GetInt32("fs");
					propDescs[ID_FlatStyle].objProperty.setProperty(i);

					DataBind db=(DataBind)info.GetValue("db",typeof(DataBind));
					propDescs[ID_DataBind].objProperty.setProperty(db);
					
					propDescs[ID_AllowDrop].objProperty.setProperty(info.GetBoolean("Drop"));
                    propDescs[ID_DropTypes].objProperty.setProperty(info.GetValue("droptypes", typeof(DropTypes))); 
					propDescs[ID_AllowDrag].objProperty.setProperty(info.GetBoolean("Drag"));
					propDescs[ID_DragCursor].objProperty=(clsPropFile)info.GetValue("DragCur",typeof(clsPropFile));
					propDescs[ID_NoDropCurs].objProperty=(clsPropFile)info.GetValue("NoDropCur",typeof(clsPropFile));
					propDescs[ID_ZOrder].objProperty.setProperty(info.GetInt32("zorder"));
                    propDescs[ID_Dock].objProperty.setProperty(info.GetInt32("dock"));
				}
			}
			catch
			{
			}
			// Text, image, font, menu and cursor-file properties were replaced by freshly read
			// objects, so ownership is assigned again to tie them to this control.
			clsProperty.AssignOwner(this);
		}

		#endregion
		#region IEPUIDesigner Members

		/// <summary>
		/// The getter returns the localized type name from objUIType, while the setter only changes
		/// the static TYPENAME shared by all instances.
		/// </summary>
		string Iepid.StaticTypeName{
			get{return clsAppGlobals.objUIText.GetText(objUIType,0);}
			set{TYPENAME=value;}
		}
		string Iepid.StaticParentCategory{
			get{return "";}
		}

		string Iepid.StaticCategory{
			get{return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes,0);}
		}
		string Iepid.InstanceName{
			get{return sName;}
			set{
				sName=value;
			}
		}
		/// <summary>
		/// Returns the instance image when one was assigned, otherwise the shared default picture.
		/// </summary>
		Image Iepid.ImageIcon
		{
			get
			{
				if(instImg!=null)
					return instImg;
				return DefImg;
			}
			set{instImg=value;}
		}

		string Iepid.StaticDescription{
			get{return clsAppGlobals.objUIText.GetText(objUIType,1);}
			set{sDesc=value;}
		}
		int Iepid.ID{
			get{return nID;}
			set{nID=value;}
		}
		#endregion

		#region IPerformer Members (2)
		/// <summary>
		/// Used when a new group box is placed: the instance name becomes both the Name property
		/// and the caption, and the control counts as loaded.
		/// </summary>
		void IPerformer.setDefault()
		{
			string s=((Iepid)this).InstanceName;
			propDescs[ID_Name].objProperty.setProperty(s);
			Text=s;
			bLoaded = true;
		}
		void IPerformer.OnModeChange(bool bRun)
		{
		}
		/// <summary>
		/// Applies every stored property except Name to the control by calling OnPropertyChange for
		/// indexes 1 to 27, then lets child performers do the same and marks the control loaded.
		/// bDeserialized makes a second call do nothing.
		/// </summary>
		void IPerformer.OnDeserialize()
		{
			if(bDeserialized)
				return;
			bDeserialized=true;
			bool b=false;

			
			// Index 0 (Name) is skipped because sName was already restored by the deserializing
			// constructor.
			for(int i=1; i<PropertyCount;i++)
			{
				((IProperties)this).OnPropertyChange(i,null,ref b);
			}
			// Only direct children that are performers are visited; each one recurses into its own
			// children through its own OnDeserialize.
			for(int i=0;i<Controls.Count;i++)
			{
				IPerformer ip=Controls[i] as IPerformer;
				if(ip!=null)
				{
					ip.OnDeserialize();
				}
			}
            bLoaded = true;
		}
		void IPerformer.setRunData(string dataName,object oValue)
		{
		}
		object IPerformer.getRunData(string dataName)
		{
			return null;
		}

		#endregion
		#region IProperties Members
		int IProperties.Count
		{
			get{return PropertyCount;}
		}
		/// <summary>
		/// Range-checked against the name array and then answered from the localized property
		/// table, so the result follows the current language; out-of-range indexes give an empty
		/// string.
		/// </summary>
		string IProperties.GetPropertyName(int index)
		{
			if(index>=0 && index<PROPNames.Length)
				return clsAppGlobals.objUIText.GetText(objUIProperty,(ushort)index);
			return "";
		}
		string IProperties.GetPropertyDesc(int index)
		{
			if(index>=0 && index<PROPDescs.Length)
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc,(ushort)index);
			return "";
		}
		/// <summary>
		/// Returns the raw descriptor without copying live control state into it, unlike the
		/// indexer.
		/// </summary>
		clsPropertyDesc IProperties.GetDescObject(int index)
		{
			if(propDescs!=null)
			{
				if(index>=0 && index<propDescs.Length)
				{
					return propDescs[index];
				}
			}
			return null;
		}
		/// <summary>
		/// Before returning a descriptor, copies the control's live state into it for the
		/// properties that can change on the control itself (name, text, position, size, colors,
		/// tab index and so on), so callers see current values; other properties are returned as
		/// stored. Out-of-range indexes give null.
		/// </summary>
		clsPropertyDesc IProperties.this[int index]
		{
			get{
				clsPropertyDesc o=null;
				if(index>=0 && index<propDescs.Length)
				{
					o=propDescs[index];
					switch(index)
					{
						case ID_Name:
							o.objProperty.setProperty(sName);
							break;
						case ID_Text:
							o.objProperty.setProperty(Text);
							break;
						case ID_Left:
							o.objProperty.setProperty(Location.X);
							break;
						case ID_Top:
							o.objProperty.setProperty(Location.Y);
							break;
						case ID_Width:
							o.objProperty.setProperty(Size.Width);
							break;
						case ID_Height:
							o.objProperty.setProperty(Size.Height);
							break;
						case ID_BKcolor:
							o.objProperty.setProperty(BackColor);
							break;
						case ID_Forecolor:
							o.objProperty.setProperty(ForeColor);
							break;
						case ID_RightToLeft:
							o.objProperty.setProperty(RightToLeft);
							break;
						// In design mode the control is forced enabled and the stored value is
						// returned as it is, so the designed value is not replaced by the
						// control's state; Visible below is handled the same way.
						case ID_Enabled:
							if(clsAppGlobals.RunMode)
							{
								o.objProperty.setProperty(Enabled);
							}
							else
							{
								Enabled=true;
							}
							break;
						case ID_Visible:
							if(clsAppGlobals.RunMode)
							{
								o.objProperty.setProperty(Visible);
							}
							else
							{
								Visible=true;
							}
							break;
						case ID_TabOrder:
							o.objProperty.setProperty(TabIndex);
							break;
						case ID_FlatStyle:
							o.objProperty.setProperty(FlatStyle);
							break;
						// When another control fired the current shared mouse event, the point is
						// converted into this control's client coordinates and both X and Y are
						// stored at once; when this control fired it, the coordinates of its own
						// last mouse arguments are used.
						case ID_X:
							if(clsAppGlobals.MouseEventObject.Firer!=this)
							{
								// The sequence check means the conversion happens once per mouse
								// event: reading X stores both coordinates and a following read of
								// Y finds the same sequence and reuses them.
								if(mouseSequence == clsAppGlobals.MouseEventObject.Sequence)
								{
								}
								else
								{
									mouseSequence = clsAppGlobals.MouseEventObject.Sequence;
									Point pt=clsAppGlobals.MouseEventObject.ClientPoint(this);
									propDescs[ID_X].objProperty.setProperty(pt.X);
									propDescs[ID_Y].objProperty.setProperty(pt.Y);
								}
							}
							else
							{
								// Without any mouse arguments yet, the coordinate reads as 0.
								if(eMouseCurrent!=null)
									propDescs[index].objProperty.setProperty(eMouseCurrent.X);
								else
									propDescs[index].objProperty.setProperty(0);
							}
							break;
						case ID_Y:
							if(clsAppGlobals.MouseEventObject.Firer!=this)
							{
								if(mouseSequence == clsAppGlobals.MouseEventObject.Sequence)
								{
								}
								else
								{
									mouseSequence = clsAppGlobals.MouseEventObject.Sequence;
									Point pt=clsAppGlobals.MouseEventObject.ClientPoint(this);
									propDescs[ID_X].objProperty.setProperty(pt.X);
									propDescs[ID_Y].objProperty.setProperty(pt.Y);
								}
							}
							else
							{
								if(eMouseCurrent!=null)
									propDescs[index].objProperty.setProperty(eMouseCurrent.Y);
								else
									propDescs[index].objProperty.setProperty(0);
							}
							break;
					}
				}
			return o;
			}
		}
		/// <summary>
		/// Applies the stored value of one property to the control. A null core value is ignored,
		/// and any exception, for instance from a failed conversion, is swallowed so a bad value
		/// leaves the control as it was.
		/// </summary>
		void IProperties.OnPropertyChange(int index,object rawData,ref bool bReload)
		{
			//rawData not used
			if(index >= 0 && index<PropertyCount)
			{
				try
				{
					object o=propDescs[index].objProperty.getCoreValue();
					if(o!=null)
					{
						switch(index)
						{
							case ID_Name:
								sName=o.ToString();
								break;
							case ID_Text:
								// bDataChanging is raised around the assignment so OnTextChanged
								// does not write this value back into a bound data row.
								bDataChanging=true;
								this.Text=o.ToString();
								bDataChanging=false;
								break;
							case ID_Left:
								Left=clsProperty.ToInt(o);
								break;
							case ID_Top:
								Top=clsProperty.ToInt(o);
								break;
							case ID_Width:
								Width=clsProperty.ToInt(o);
								break;
							case ID_Height:
								Height=clsProperty.ToInt(o);
								break;
							case ID_BKcolor:
								BackColor=clsProperty.ToColor(o);
								break;
							// The fore color is also written into the font property's color so the
							// two stay in step; for example choosing red here makes the font value
							// report red as well.
							case ID_Forecolor:
								clsPropFont f0=propDescs[ID_Font].objProperty as clsPropFont;
								clsEPFont fo10=f0.getValue() as clsEPFont;
								fo10.color=clsProperty.ToColor(o);
								ForeColor=fo10.color;
								break;
							case ID_BKImage:
							{
								// An empty file name clears the background image; otherwise the
								// path is resolved through clsPropFile.GetFilePath and the file
								// loaded.
								string f=(string)propDescs[ID_BKImage].objProperty.getValue();
								if(f.Length==0)
								{
									BackgroundImage=null;
								}
								else
								{
									try
									{
                                        BackgroundImage = Image.FromFile(clsPropFile.GetFilePath(f));
									}
									catch(Exception e)
									{
										// A failed image load shows a message box only in design
										// mode; at run time the old image simply stays.
										if(!clsAppGlobals.RunMode)
											clsAppGlobals.MsgBox(null,e.Message,clsAppGlobals.objUIText.GetText(ep.objMsg,75),MessageBoxButtons.OK,MessageBoxIcon.Error);
									}
								}
								break;
							}
							// Applies the font's color and typeface and copies the color into the
							// ForeColor descriptor directly, without a second OnPropertyChange
							// call.
							case ID_Font:
								clsEPFont tfo=clsPropFont.ToEPFont(o);
								ForeColor=tfo.color;
								Font=tfo.font;
								propDescs[ID_Forecolor].objProperty.setProperty(tfo.color);
								break;
							case ID_RightToLeft:
								RightToLeft=clsPropRightToLeft.ToRightToLeft(o);
								break;
							// Enabled, Cursor and Visible are applied only at run time, so the
							// designer keeps the control enabled, visible and with its normal
							// cursor.
							case ID_Enabled:
								if(clsAppGlobals.RunMode)
								{
									Enabled=clsProperty.ToBool(o);
								}
								break;
							case ID_Cursor:
								if(clsAppGlobals.RunMode)
								{
									Cursor=clsPropCursor.ToEPCursor(o).cur;
								}
								break;
							case ID_Visible:
								if(clsAppGlobals.RunMode)
								{
									Visible=clsProperty.ToBool(o);
								}
								break;
							case ID_TabOrder:
								TabIndex=clsProperty.ToInt(o);
								break;
							// Builds a context menu from the performer the menu property points to
							// when that performer implements IMenu; otherwise the context menu is
							// removed. Refresh then repaints the control.
							case ID_Menu:
								{
									IMenu m=null;
									clsPropPerformer p=propDescs[ID_Menu].objProperty as clsPropPerformer;
									if(p!=null)
									{
										m=p.Performer as IMenu;
									}
									if(m!=null)
									{
										ContextMenu=(System.Windows.Forms.ContextMenu)m.CreateMenus(MenuType.ContextMenu);
									}
									else
									{
										ContextMenu=null;
									}
									Refresh();
								}
								break;
							case ID_FlatStyle:
								FlatStyle=clsPropFlatStyle.ToFlatStyle(o);
								break;
							// Registers onRowIndexChange with the current DataBind so row changes
							// update the caption; this is also what OnRebindData and the Refresh
							// method re-run.
							case ID_DataBind:
								{
									DataBind db=propDescs[ID_DataBind].objProperty.getCoreValue() as DataBind;
									if(db!=null)
									{
										db.SetOnRowChange(new fnOnRowIndexChange(onRowIndexChange));
									}
								}
								break;
							// At run time AllowDrop follows the property; in design mode it is
							// always on.
							case ID_AllowDrop:
								if(clsAppGlobals.RunMode)
									this.AllowDrop=clsProperty.ToBool(propDescs[ID_AllowDrop].objProperty.getValue());
								else
									this.AllowDrop=true;
								break;
							// Copies the accepted drop types onto the DropData descriptor so that
							// descriptor knows which data types it can hold.
							case ID_DropTypes:
								((PropDropDataDesc)propDescs[ID_DropData]).dataTypes = PropDropTypes.ToDropTypes(propDescs[index].objProperty.getCoreValue());               
								break;
							// Stores the number in this control's own ZOrder field; after loading,
							// the form is asked to reorder its controls by these numbers, skipped
							// when the form is missing or disposed.
							case ID_ZOrder:
								ZOrder=clsProperty.ToInt(propDescs[ID_ZOrder].objProperty.getCoreValue()); 
								if(bLoaded)
								{
									EPForm frm=this.FindForm() as EPForm;
									if(frm!=null)
									{
										if(!frm.IsDisposed)
											frm.SetZOrders();
									}
								}
								break;
							case ID_Dock:
                                Dock = PropDockStyle.ToDockStyle(o);
								break;
						}
						// Any property applied in design mode marks the control as changed.
						if(!clsAppGlobals.RunMode)
							bDirty=true;
					}
				}catch{}
			}
		}
		/// <summary>
		/// A null value is ignored. The control is updated only when the property object reports
		/// that it accepted the value, so a rejected value never reaches OnPropertyChange.
		/// </summary>
		void IProperties.setProperty(int index,object key,object oValue)
		{
			if(oValue==null)
				return ;
			if(index>=0 && index<propDescs.Length)
			{
				if(propDescs[index].objProperty.setProperty(key,oValue))
				{
					bool bb=false;
					((IProperties)this).OnPropertyChange(index,oValue,ref bb);
				}
			}
		}
		/// <summary>
		/// Goes through the indexer so live control state is copied in first, then returns the core
		/// value for the given key; an out-of-range index gives null.
		/// </summary>
		object IProperties.getProperty(int index,object key)
		{
			clsPropertyDesc pd=((IProperties)this)[index];
			if(pd!=null)
			{
				if(pd.objProperty!=null)
				{
					return pd.objProperty.getCoreValue(key);
				}
			}
			return null;
		}

		/// <summary>
		/// Writes are ignored at run time, so the changed flag can only be set or cleared in design
		/// mode.
		/// </summary>
		bool IProperties.Changed
		{
			get
			{
				return bDirty;
			}
			set
			{
				if(!clsAppGlobals.RunMode)
					bDirty=value;
			}
		}


		#endregion

		#region Methods
		int IPerformer.getMethodCount()
		{
			return MethodCount;
		}

		void IPerformer.OnSetMethodParameter(clsMethod Method)
		{
			return ;
		}

		DialogResult IPerformer.SetActionParameters(clsMethod Method, clsAction objAct)
		{
			return DialogResult.Retry;
		}

		/// <summary>
		/// Runs one action against this control by method ID. Any exception from a method is caught
		/// and reported through clsAppGlobals.NotifyException instead of reaching the caller.
		/// </summary>
		void IPerformer.DO(clsAction objAction,Object sender,EPSTDEventArgs e)
		{
			try
			{
				switch(objAction.nMethodID)
				{
                    // Assigning Text directly goes through OnTextChanged with bDataChanging clear,
                    // so unlike the Text property path the new caption is also written into the
                    // bound data field.
                    case IDM_SetText:
                        object o0 = objAction.methodParams[0].getCoreValue();
                        if (o0 != null)
                        {
                            Text = o0.ToString();
                        }
                        break;
                    // A null or empty file name clears the background image; a file that cannot be
                    // loaded is ignored and the old image stays.
                    case IDM_Image:
                        #region
                        string sImg = clsProperty.ToString(objAction.methodParams[0].getCoreValue());
                        if (sImg != null)
                        {
                            if (sImg.Length > 0)
                            {
                                try
                                {
                                    this.BackgroundImage = Image.FromFile(clsPropFile.GetFilePath(sImg));
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                this.BackgroundImage = null;
                            }
                        }
                        else
                        {
                            this.BackgroundImage = null;
                        }
                        #endregion
                        break;
                    // The first parameter names a property of this control and an additional key;
                    // the value is read from the second parameter with that same key and applied
                    // through setProperty.
                    case IDM_SetProp:
                        #region
                        clsPropPerformerProp pps = objAction.methodParams[0] as clsPropPerformerProp;
                        clsPerformerProp pd = objAction.methodParams[0].getValue() as clsPerformerProp;
                        if (pd != null && pps != null)
                        {
                            ((IProperties)this).setProperty(pd.PropertyID, pd.AdditionalID, objAction.methodParams[1].getCoreValue(pd.AdditionalID));
                        }
                        #endregion
                        break;
                    // The first parameter must hold a Point; anything else throws and is
                    // swallowed, leaving the control where it is.
                    case IDM_Move:
                        #region
                        try
                        {
                            System.Drawing.Point pt = (System.Drawing.Point)objAction.methodParams[0].getCoreValue();
                            Location = pt;
                            Refresh();
                        }
                        catch
                        {
                        }
                        #endregion
                        break;
                    // Re-registers the data binding callback before redrawing, matching the method
                    // description that bound data is fetched again.
                    case IDM_Refresh:
                        #region
                        {
                            bool bb = false;
                            ((IProperties)this).OnPropertyChange(ID_DataBind, null, ref bb);
                            Refresh();
                        }
                        #endregion
                        break;
                    // Resolves the chosen event on this control, builds a task from the action
                    // list through the global OnLoadEventHandler and attaches it to the event;
                    // nothing happens when any piece is missing or no handler is installed.
                    case IDM_AssignActs:
                        #region
                        //param0, event
                        clsEventID veID = objAction.methodParams[0].getCoreValue() as clsEventID;
                        if (veID != null)
                        {
                            clsPerformerActions ps = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
                            if (ps != null)
                            {
                                IEvent ev = ((IPerformer)this).getEventByID(veID.EventID);
                                if (ev != null)
                                {
                                    if (clsAppGlobals.OnLoadEventHandler != null)
                                    {
                                        clsTask t = clsAppGlobals.OnLoadEventHandler(!ps.bIsTask, ps.ActionID);
                                        ev.getBaseEvent().setTask(t);
                                    }
                                }
                            }
                        }
                        #endregion
                        break;
                    case IDM_BringUp:
                        BringToFront();
                        break;
				}
			}
			catch(Exception ex)
			{
				clsAppGlobals.NotifyException(this,ex);
			}
		}
		/// <summary>
		/// The method descriptors are static and shared by all group boxes, so each call points the
		/// descriptor and its parameter types at this instance and refreshes its localized name and
		/// description before returning it; the object then belongs to whichever control asked
		/// last.
		/// </summary>
		clsMethod IPerformer.getMethod(int index)
		{
			if(index>=0 && index<MethodCount)
			{
				objMethods[index].owner=this;
				for(int i=0;i<objMethods[index].ParamCount;i++)
				{
					objMethods[index].getParameterType(i).SetOwner(this);
				}
				objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod,(ushort)index),clsAppGlobals.objUIText.GetText(objUIMethodDesc,(ushort)index));
				return objMethods[index];
			}
			return null;
		}

		#endregion

		#region Events
		/// <summary>
		/// Looks up the localized event name through EventIDtoIndex; the key event IDs map to -1
		/// and so return an empty string.
		/// </summary>
		string IPerformer.getEventNameByID(int eventID)
		{
			int n = EventIDtoIndex(eventID);
			if(n>=0 && n<EventNames.Length)
				return clsAppGlobals.objUIText.GetText(objUIEvent,(ushort)n);
			return "";
		}
		string IPerformer.getEventDescByID(int eventID)
		{
			
			int n=EventIDtoIndex(eventID);
			if(n>=0 && n<EventDescs.Length)
				return clsAppGlobals.objUIText.GetText(objUIEventDesc,(ushort)n);
			return "";
		}
		int IPerformer.getEventCount()
		{
			return eventCount;
		}
		/// <summary>
		/// Only the eleven EPevents slots are reachable by index; the key events have no index.
		/// </summary>
		IEvent IPerformer.getEventByIndex(int index)
		{
			if(index>=0 && index<eventCount)
			{
				return EPevents[index];
			}
			return null;
		}
		/// <summary>
		/// IDs 0 to 2 and 100 to 107 are resolved through EventIDtoIndex first; only IDs that map
		/// to -1 reach the switch below, which in practice means the key IDs 3 and 4.
		/// </summary>
		IEvent IPerformer.getEventByID(int eventID)
		{
			
			int n=EventIDtoIndex(eventID);
			if(n>=0)
				return ((IPerformer)this).getEventByIndex(n);
			switch(eventID)
			{
                case 0:
                    return eMouseDown;
                case 1:
                    return eMouseMove;
                case 2:
                    return eMouseUp;
                case 3:
                    return eKeyDown;
                case 4:
                    return eKeyUp;
			}
			return null;
		}

		#endregion
        /// <summary>
        /// Reports the group box as a container that other performers can be dropped into in the
        /// designer.
        /// </summary>
        bool IEPUIDesigner.IsContainer
        {
            get
            {
                return true;
            }
        }
        bool IEPUIDesigner.IsGroup
        {
            get
            {
                return false;
            }
        }
        int IEPUIDesigner.GroupID
        {
            get
            {
                return 0;
            }
        }
        bool IEPUIDesigner.CanDropInPerformer
        {
            get
            {
                return true;
            }
        }
        void IEPUIDesigner.OnItemDeleted(IPerformer item)
        {
        }
        void IEPUIDesigner.BeforeDeleted()
        {
        }
        void IEPUIDesigner.OnAddItem(IPerformer item)
        {
        }
        void IEPUIDesigner.OnMoved(IPerformer item)
        {
        }
        void IEPUIDesigner.OnResized(IPerformer item)
        {
        }
        void IEPUIDesigner.OnPropertyChanged(IPerformer item, int Index, object v)
        {
        }
        void IEPUIDesigner.OnLoadEvents()
        {
        }
        /// <summary>
        /// Creates the drawing list on first use, adds the shape and invalidates so OnPaint draws
        /// it on the next repaint.
        /// </summary>
        public void AddControlDrawing(clsDrawing obj)
        {
            if (lstDrawingControls == null)
            {
                lstDrawingControls = new clsDrawingList();
            }
            lstDrawingControls.AddDrawing(obj);
            this.Invalidate();
        }
        /// <summary>
        /// Removes the shape with the given ID and repaints; does nothing when no shape was ever
        /// added.
        /// </summary>
        public void DelControlDrawing(int id)
        {
            if (lstDrawingControls != null)
            {
                lstDrawingControls.DeleteDrawingByID(id);
                this.Invalidate();
            }
        }
        public IEPUIDesigner CurrentItem
        {
            get
            {
                return null;
            }
        }
		/// <summary>
		/// Draws the extra shapes after the base group box, walking the list from First through
		/// Next and skipping any with bVisible false.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
        {
            // Use the base method to paint the control's background,
            // and borders.
            base.OnPaint(e);

            clsDrawing nd = null;
            if (lstDrawingControls != null)
            {
                nd = lstDrawingControls.First as clsDrawing;
                while (nd != null)
                {
                    if (nd.bVisible)
                    {
                        nd.Draw(e.Graphics);
                    }
                    nd = lstDrawingControls.Next as clsDrawing;
                }
            }
        }

        System.Windows.Forms.Control[] IEPUIDesigner.SubItems
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the nine shared localizable tables in a fixed order: type, property names,
        /// property descriptions, event names, event descriptions, method names, method
        /// descriptions, parameter names, parameter descriptions.
        /// </summary>
        public IUIText[] GetUITexts()
        {
            IUIText[] uis = new IUIText[9];
            //arrays references
            uis[0] = objUIType;
            uis[1] = objUIProperty;
            uis[2] = objUIPropertyDesc;
            uis[3] = objUIEvent;
            uis[4] = objUIEventDesc;
            uis[5] = objUIMethod;
            uis[6] = objUIMethodDesc;
            uis[7] = objUIMethodPName;
            uis[8] = objUIMethodPDesc;
            return uis;
        }

        /// <summary>
        /// The designer group this performer belongs to; only stored here.
        /// </summary>
        IEPUIDesigner IPerformer.GroupOwner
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
        private IEPUIDesigner grpOwner=null;
        /// <summary>
        /// Area around the last left-button press; a drag starts only when the mouse leaves it with
        /// the button still down. Rectangle.Empty means no press is pending.
        /// </summary>
        private Rectangle dragBoxFromMouseDown = Rectangle.Empty;
		/// <summary>
		/// Remembers the arguments for the X and Y properties, then raises the performer MouseDown
		/// event after the base handling.
		/// </summary>
		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			eMouseCurrent = e;
			base.OnMouseDown(e);
			// The box is centered on the press point with the system drag size; for a 4 by 4 drag
			// size and a press at (50, 30) it covers x 48 to 51 and y 28 to 31.
			if (e.Button == MouseButtons.Left)
				dragBoxFromMouseDown = new Rectangle(new Point(e.X - SystemInformation.DragSize.Width / 2, e.Y - SystemInformation.DragSize.Height / 2), SystemInformation.DragSize);
			eMouseDown.epMouseHandler(this, e);
		}
        /// <summary>
        /// At run time, when AllowDrag is on and the left button moves out of the box recorded at
        /// mouse down, starts a drag-and-drop of this control; the MouseMove event is raised in
        /// every case, after any drag has finished.
        /// </summary>
        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            eMouseCurrent = e;
            // Let the base handle this event too.
            base.OnMouseMove(e);
            if (clsAppGlobals.RunMode)
            {
                if (clsProperty.ToBool(propDescs[ID_AllowDrag].objProperty.getCoreValue()))
                {
                    if ((int)(e.Button & MouseButtons.Left) == (int)MouseButtons.Left)
                    {
                        // Moving only inside the drag box, or with no recorded press, is treated
                        // as an ordinary mouse move rather than the start of a drag.
                        if (dragBoxFromMouseDown != Rectangle.Empty && !dragBoxFromMouseDown.Contains(e.X, e.Y))
                        {
                            try
                            {
                                try
                                {
                                	// The drag and no-drop cursors are loaded from the file paths
                                	// in their properties; if either fails, custom cursors are
                                	// turned off and OnGiveFeedback leaves the default cursors in
                                	// place.
                                	MyNormalCursor = new Cursor(clsProperty.ToString(propDescs[ID_DragCursor].objProperty.getCoreValue()));
	                            	MyNoDropCursor = new Cursor(clsProperty.ToString(propDescs[ID_NoDropCurs].objProperty.getCoreValue()));
                                	UsecustomerCursor=true;
                                }
                                catch
                                {
                                	UsecustomerCursor=false;
                                }
                            }
                            finally
                            {
                                // The drag runs in the finally block, so it starts whether or not
                                // the custom cursors could be loaded.
                                screenOffset = SystemInformation.WorkingArea.Location;
                                DataObject dataObject = new DataObject();
                                // Set the DataObject - this is the data being dragged
                                dataObject.SetData("performer", this);
                                // perform a drag-and-drop, with the move and scroll effects
                                DragDropEffects dropEffect = DoDragDrop(dataObject, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll);
                                // DropMe fires only when some target accepted the drop with a
                                // non-None effect.
                                if (dropEffect != DragDropEffects.None)
                                {
                                    eDropMe.epHandler(this, new EventArgs());
                                }
                                // The cursors are disposed once the drag is over; a later drag
                                // creates new ones.
                                if(MyNormalCursor!=null)
                                	MyNormalCursor.Dispose();
                                if(MyNoDropCursor!=null)
                                	MyNoDropCursor.Dispose();
                            }
                        }
                    }
                }
            }
            eMouseMove.epMouseHandler(this, e);
        }
        
		/// <summary>
		/// Releasing the button clears the drag box so the next move cannot start a drag without a
		/// new press.
		/// </summary>
		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            eMouseCurrent = e;
			base.OnMouseUp(e);
			dragBoxFromMouseDown = Rectangle.Empty;
			eMouseUp.epMouseHandler(this,e);
		}
		/// <summary>
		/// Tells OnGiveFeedback whether the custom drag cursors loaded; set on each drag start.
		/// </summary>
		private bool UsecustomerCursor=true;
		private Cursor MyNormalCursor=null;
		private Cursor MyNoDropCursor=null;
		/// <summary>
		/// True after an accepted DragEnter, so DragLeave is raised only for drags this control
		/// accepted.
		/// </summary>
		private bool bDragEnter=false;
		/// <summary>
		/// At run time with AllowDrop on, GotDragData in drop mode fills DropData and raises
		/// DragDrop for an accepted type; otherwise the base handling runs.
		/// </summary>
		protected override void OnDragDrop(DragEventArgs drgevent)
        {
            if (clsAppGlobals.RunMode)
            {
                if (clsProperty.ToBool(propDescs[ID_AllowDrop].objProperty.getCoreValue()))
                {
                    if (GotDragData(drgevent, true))
                    {
                        bDragEnter = false;
                    }
                }
                else
                {
                    base.OnDragDrop(drgevent);
                }
            }
            else
            {
                base.OnDragDrop(drgevent);
            }
        }

        /// <summary>
        /// The drag effect is set and DragEnter raised only when GotDragData finds an accepted data
        /// type; for any other data the effect passed in is left unchanged.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            if (clsAppGlobals.RunMode)
            {
                if (clsProperty.ToBool(propDescs[ID_AllowDrop].objProperty.getCoreValue()))
                {
                    if (GotDragData(drgevent, false))
                    {
                        bDragEnter = true;
                        drgevent.Effect = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll;
                        eDragEnter.epHandler(this, new EventArgs());
                    }
                }
                else
                {
                    base.OnDragEnter(drgevent);
                }
            }
            else
            {
                base.OnDragEnter(drgevent);
            }
        }
        /// <summary>
        /// The base handling always runs, but the performer DragLeave event is raised only if the
        /// drag had been accepted on enter.
        /// </summary>
        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            if (bDragEnter)
            {
                bDragEnter = false;
                eDragLeave.epHandler(this, e);
            }
        }

        /// <summary>
        /// Repeats the acceptance check on every move so the effect stays set while accepted data
        /// is over the control, raising DragOver each time.
        /// </summary>
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            if (clsAppGlobals.RunMode)
            {
                if (clsProperty.ToBool(propDescs[ID_AllowDrop].objProperty.getCoreValue()))
                {
                    if (GotDragData(drgevent, false))
                    {
                        drgevent.Effect = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll;
                        eDragOver.epHandler(this, new EventArgs());
                    }
                }
                else
                {
                    base.OnDragOver(drgevent);
                }
            }
            else
            {
                base.OnDragOver(drgevent);
            }
        }
        /// <summary>
        /// Decides whether the dragged data matches one of the accepted DropTypes and, when drop is
        /// true, records the matched type and raises DragDrop. Returns false at once when no types
        /// are accepted.
        /// </summary>
        protected bool GotDragData(System.Windows.Forms.DragEventArgs e,bool drop)
        {
        	bool b=false;
            DropTypes dp = PropDropTypes.ToDropTypes(propDescs[ID_DropTypes].objProperty.getCoreValue()); 
            // With an empty DropTypes list nothing is accepted, so even an AllowDrop control
            // rejects every drag.
            if (dp.Count > 0)
            {
                string[] s = e.Data.GetFormats();
                if (s != null)
                {
                    for (int i = 0; i < s.Length; i++)
                    {
                        object ob = null;
                        string sf = s[i];
                        // File drops are checked against the file system: any existing file
                        // satisfies FILE or FILES, any existing directory satisfies FOLDER or
                        // FOLDERS.
                        if (sf == "FileDrop")
                        {
                            bool bfile = false;
                            bool bfolder = false;
                            ob = e.Data.GetData(s[i]);
                            int k;
                            DropData dt = new DropData();
                            dt.dropType = new DropType();
                            dt.data = ob;
                            // DropData is filled with the raw dragged data before the type is
                            // known, so event actions can read it even while only dragging over.
                            propDescs[ID_DropData].objProperty.setProperty(dt);
                            if (ob != null)
                            {
                                string[] names = ob as string[];
                                if (names != null)
                                {
                                    if (names.Length > 0)
                                    {
                                        // Only whether at least one existing file and at least one
                                        // existing folder occur is recorded; paths that exist as
                                        // neither are ignored.
                                        for (k = 0; k < names.Length; k++)
                                        {
                                            if (!bfile && System.IO.File.Exists(names[k]))
                                            {
                                                bfile = true;
                                            }
                                            if (!bfolder && System.IO.Directory.Exists(names[k]))
                                            {
                                                bfolder = true;
                                            }
                                        }
                                    }
                                }
                            }
                            // The first accepted type in DropTypes order that matches wins; for
                            // example dropping a folder on a control accepting FILE then FOLDER
                            // skips FILE and reports FOLDER.
                            for (k = 0; k < dp.Count; k++)
                            {
                                if (dp[k] == enumDroptype.FILE)
                                {
                                    if (bfile)
                                    {
                                        if (drop)
                                        {
                                            dt.dropType.droptype = enumDroptype.FILE;
                                            eDragDrop.epHandler(this, new EventArgs());
                                        }
                                        return true;
                                    }
                                }
                                if (dp[k] == enumDroptype.FOLDER)
                                {
                                    if (bfolder)
                                    {
                                        if (drop)
                                        {
                                            dt.dropType.droptype = enumDroptype.FOLDER;
                                            eDragDrop.epHandler(this, new EventArgs());
                                        }
                                        return true;
                                    }
                                }
                                if (dp[k] == enumDroptype.FILES)
                                {
                                    if (bfile)
                                    {
                                        if (drop)
                                        {
                                            dt.dropType.droptype = enumDroptype.FILES;
                                            eDragDrop.epHandler(this, new EventArgs());
                                        }
                                        return true;
                                    }
                                }
                                if (dp[k] == enumDroptype.FOLDERS)
                                {
                                    if (bfolder)
                                    {
                                        if (drop)
                                        {
                                            dt.dropType.droptype = enumDroptype.FOLDERS;
                                            eDragDrop.epHandler(this, new EventArgs());
                                        }
                                        return true;
                                    }
                                }
                            }
                            // A file drop that matches no accepted type ends the search, so later
                            // formats of the same data are not checked.
                            return false;
                        }
                        else if (sf == "performer")
                        {
                            // A dragged performer is accepted only when PERFORMER is among the
                            // accepted types; otherwise the loop goes on to the next format.
                            IPerformer p = e.Data.GetData(sf) as IPerformer;
                            DropData dt = new DropData();
                            dt.dropType = new DropType();
                            dt.data = p;
                            propDescs[ID_DropData].objProperty.setProperty(dt);
                            if (p != null)
                            {
                                for (int i0 = 0; i0 < dp.Count; i0++)
                                {
                                    if (dp[i0] == enumDroptype.PERFORMER)
                                    {
                                        if (drop)
                                        {
                                            dt.dropType.droptype = enumDroptype.PERFORMER;
                                            eDragDrop.epHandler(this, new EventArgs());
                                        }
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return b;
        }
        /// <summary>
        /// While custom cursors are on, shows the drag cursor when the current effect includes Move
        /// and the no-drop cursor otherwise; with them off the default feedback stays.
        /// </summary>
        protected override void OnGiveFeedback(System.Windows.Forms.GiveFeedbackEventArgs e)
        {
            if(UsecustomerCursor)
            {
	        	// Sets the custom cursor based upon the effect.
	            e.UseDefaultCursors = false;
	            if ((e.Effect & DragDropEffects.Move) == DragDropEffects.Move)
	            {
	                Cursor.Current = MyNormalCursor;
	            }
	            else
	            {
	                Cursor.Current = MyNoDropCursor;
	            }
            }
        }
        /// <summary>
        /// Guards OnDeserialize2 so the second deserialization pass reaches the children only once;
        /// ResetDeserialize clears it.
        /// </summary>
        private bool bSerialized = false;
        #region IDeserialize2 Members
        /// <summary>
        /// Walks a control tree: children implementing IDeserialize2 handle their own subtree, and
        /// for any other child this method recurses into that child's controls.
        /// </summary>
        private void onDeserializeFirst0(System.Windows.Forms.Control ctrl)
        {
            {
                for (int i = 0; i < ctrl.Controls.Count; i++)
                {
                    IDeserialize2 o2 = ctrl.Controls[i] as IDeserialize2;
                    if (o2 != null)
                    {
                        o2.OnDeserializeFirst0();
                    }
                    else
                    {
                        this.onDeserializeFirst0(ctrl.Controls[i]);
                    }
                }
            }
        }
        /// <summary>
        /// First deserialization pass for the children: each IDeserialize2 child runs its own pass,
        /// and any other control is handed to EPForm.onDeserializeFirst0.
        /// </summary>
        public void OnDeserializeFirst0()
        {
            {
                for (int i = 0; i < this.Controls.Count; i++)
                {
                    IDeserialize2 o2 = this.Controls[i] as IDeserialize2;
                    if (o2 != null)
                    {
                        o2.OnDeserializeFirst0();
                    }
                    else
                    {
                        EPForm.onDeserializeFirst0(this.Controls[i]);
                    }
                }
            }
        }
        /// <summary>
        /// Second deserialization pass, run only once until ResetDeserialize; IDeserialize2
        /// children handle themselves and others are handed to EPForm.onDeserialControls2.
        /// </summary>
        public void OnDeserialize2()
        {
            if (!bSerialized)
            {
                bSerialized = true;
                {
                    for (int i = 0; i < this.Controls.Count; i++)
                    {
                        IDeserialize2 o2 = this.Controls[i] as IDeserialize2;
                        if (o2 != null)
                        {
                            o2.OnDeserialize2();
                        }
                        else
                        {
                            EPForm.onDeserialControls2(this.Controls[i]);
                        }
                    }
                }
            }
        }
        // call this before control add back from undo. to allow deserialization again
        public void ResetDeserialize()
        {
            bSerialized = false;
        }
        /// <summary>
        /// Z-order number set from the ID_ZOrder property.
        /// </summary>
        private int zorder = 0;
        /// <summary>
        /// The setter only stores the number; the ID_ZOrder branch of OnPropertyChange is what asks
        /// the form to reorder its controls.
        /// </summary>
        public int ZOrder
        {
            get
            {
                return this.zorder;
            }
            set
            {
                this.zorder = value;
            }
        }

        #endregion
        #region IPerformer Members

        /// <summary>
        /// Returns an empty list of files to distribute with this control.
        /// </summary>
        public string DistributionFiles()
        {
            return "";
        }

        #endregion
    }

}
