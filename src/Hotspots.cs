/*
 * Provides a scriptable hot-spot control that, once created, hides itself and shows a separate
 * top-level frmHotspots window at the same screen position and size, with the configured opacity
 * and with its background set to the window's transparency key. Mouse and key events of that
 * window are routed to the control's event objects. Moves or resizes of the control or any
 * ancestor reposition the window through OnMove2. Eleven property descriptors in propDescs hold
 * the state: OnPropertyChange pushes a stored value onto the control or the window, and DO runs
 * the five action methods. Shared names, method descriptors and localized text tables are built
 * once in the static constructor, and serialization goes through clsPerformerSerializer.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.Serialization;


namespace CyvoLix
{
	/// <summary>
	/// State lives in the propDescs descriptors, indexed by the ID_ constants, and at most one
	/// overlay window is held in form, which InitBK creates and clearBK tears down.
	/// </summary>
	[Serializable]
	public class Hotspots : System.Windows.Forms.UserControl,IPerformer, Iepid,IProperties,IUIResource,ISerializable,IDeserialize2,IEPDesign
	{
		private const short VERSION=0x0001;
		/// <summary>
		/// Set the first time InitBK attaches to the host form's VisibleChanged and GotFocus
		/// events, so later rebuilds of the overlay do not attach those two handlers again.
		/// </summary>
		private bool bLinked=false;
		// Required designer variable.
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The top-level overlay window. It is null until the control is created and again after
		/// clearBK, and every use first checks that it is non-null and not disposed.
		/// </summary>
		private frmHotspots form=null;
		public clsDrawingList GetDrawings()
		{
			return clsPropDrawings.ToDrawingList(propDescs[7].objProperty.getCoreValue());
		}
		public void SetDrawings(clsDrawingList lst)
		{
			propDescs[7].objProperty.setProperty(lst);
		}
		public System.Drawing.Color GetColor()
		{
			return clsProperty.ToColor(propDescs[8].objProperty.getCoreValue());
		}
		/// <summary>
		/// Clamps the stored Opacity into the range 0.01 to 1 before it reaches the window, so a
		/// stored 0 shows at 0.01 and a stored 1.5 shows at 1; the stored value itself is left
		/// unchanged.
		/// </summary>
		public float GetOpacity()
		{
			float v=clsProperty.ToFloat(propDescs[9].objProperty.getCoreValue());
			if (v<0.01f)
			{
				v=0.01f;
			}
			if (v>1)
			{
				v=1;
			}
			return v;
		}

		/// <summary>
		/// A move or a resize of the control itself resyncs the overlay, while moves of ancestors
		/// reach OnMove2 through onPMove instead.
		/// </summary>
		protected override void OnMove(EventArgs e) 
			{ 
			base.OnMove(e); 
			OnMove2();
			} 
		protected override void OnResize(EventArgs e) 
			{ 
			base.OnResize(e); 
			OnMove2();
			} 

		/// <summary>
		/// Under Mono the X window of a moving container takes its new place after the Move
		/// event, so the overlay follows once the event is handled.
		/// </summary>
		protected void onPMove(object sender, EventArgs e)
		{
			BeginInvoke(new MethodInvoker(OnMove2));
		}

		/// <summary>
		/// Converts the control's location, which is in its parent's client coordinates, into
		/// screen coordinates because the overlay is a top-level window. For example, a control at
		/// (10,20) in a parent whose client origin is at screen (300,200) places the window at
		/// (310,220).
		/// </summary>
		public void OnMove2()
		{
			if (form!=null && !form.IsDisposed)
			{
				form.Location=this.Parent.PointToScreen(this.Location);
				form.Size=this.Size;
			}
		}
		
		/// <summary>
		/// Event ids of the enter, leave, click and double-click events; EventIDtoIndex maps 100 to
		/// 103 onto indexes 3 to 6 of EPevents.
		/// </summary>
		private const int IDE_MouseIn=100;
		private const int IDE_MouseOut=101;
		private const int IDE_Click=102;
		private const int IDE_DblClick=103;

		/// <summary>
		/// Method ids, which are also indexes into objMethods and the case labels in DO.
		/// </summary>
		private const int IDM_SetProp=0;
		private const int IDM_Move=1;
		private const int IDM_AssignActs=2;
		private const int IDM_SetColor=3;
		private const int IDM_SetOpacity=4;


		private const int MethodCount=5;

		/// <summary>
		/// Closes and disposes a live overlay and always forgets the reference, so the next InitBK
		/// builds a new one.
		/// </summary>
		public void clearBK()
		{
			if (form!=null)
			{
				if (!form.IsDisposed)
				{
					form.Close();
					form.Dispose();
				}
				form=null;
			}
		}
		/// <summary>
		/// Builds the overlay the first time the control's handle is created.
		/// </summary>
		protected override void OnCreateControl()
		{
			if (form==null)
			{
				InitBK();
			}
		}

		private int nParentID=0;
		public int ParentID
		{
			get
			{
				return nParentID;
			}
			set
			{
				nParentID=value;
			}
		}

		private Image instImg=null;
		/// <summary>
		/// Keeps an existing live overlay and returns when the control is already created.
		/// Otherwise it drops a stale or disposed overlay and, only if the control is created,
		/// builds a new one.
		/// </summary>
		public void InitBK()
		{
			if (form!=null)
			{	
				if (!form.IsDisposed)
				{
					if (!this.Created)
					{
						form.Close();
						form=null;
					}
					else
					{
						return;
					}
				}
				else
				{
					form=null;
				}
			}
			if (this.Created)
			{
				form=new frmHotspots();
				// TopMost is set only for the first Show, so the new window appears above the
				// others, and it is cleared right after.
				form.TopLevel=true;
				form.TopMost=true;
				form.SetCoverOwner(this);
				OnMove2();
				// Painting the background in the transparency key makes those areas of the window
				// transparent. The same BackColor and Opacity pair is reapplied wherever the
				// window is shown again.
				form.BackColor=form.TransparencyKey;
				form.Opacity=GetOpacity();
				form.Show();
				form.Cursor=((EPCursor)propDescs[ID_Cursor].objProperty.getValue()).cur;
				form.TopMost=false;
				// The control hides itself; from here on, the overlay stands in for it on screen
				// and receives the user's input.
				this.Visible=false;
				
				// Forwards the overlay's input to the same event objects that scripts attach
				// actions to.
				form.MouseDown+=new MouseEventHandler(this.eMouseDown.epMouseHandler);
				form.MouseMove+=new MouseEventHandler(this.eMouseMove.epMouseHandler);
				form.MouseUp+=new MouseEventHandler(this.eMouseUp.epMouseHandler);
				form.KeyDown+=new KeyEventHandler(this.eKeyDown.epKeyHandler);
				form.KeyUp+=new KeyEventHandler(this.eKeyUp.epKeyHandler);
				form.MouseEnter+=new EventHandler(this.eMouseEnter.epHandler);
				form.MouseLeave+=new EventHandler(this.eMouseLeave.epHandler);
				form.Click+=new EventHandler(this.eClick.epHandler);
				form.DoubleClick+=new EventHandler(this.eDblClick.epHandler);

				// Subscribes to Move of every ancestor up to the top, because a container's move
				// changes the control's screen position without raising the control's own Move.
				for (Control c=this.Parent;c!=null;c=c.Parent)
				{
					c.Move+=new EventHandler(this.onPMove);
				}

				if (!bLinked)
				{
					bLinked=true;
					this.FindForm().VisibleChanged+=new EventHandler(this.Hotspots_VisibleChanged);
					this.FindForm().GotFocus+=new EventHandler(this.Hotspots_GotFocus);
				}
				// Honours a hidden host recorded earlier by OnHostVisibleChange or by the host
				// form's VisibleChanged handler.
				if (!bHostVisible)
				{
					form.Hide();
				}
			}
		}

		private int nID=0;

		private IEPUIDesigner grpOwner=null;

		#region variables

		/// <summary>
		/// Number of scriptable events exposed through EPevents; it also sizes the event name,
		/// description and text tables.
		/// </summary>
		private static short eventCount=7;

		/// <summary>
		/// Event objects in script index order. The key events are not in this array and are
		/// reached only through getEventByID.
		/// </summary>
		private IEvent[] EPevents=new IEvent[eventCount];

		/// <summary>
		/// The number passed to each event object is its event id, the same value that
		/// EventIDtoIndex and the IDE_ constants use.
		/// </summary>
		private clsEPMouseEvent eMouseDown=new clsEPMouseEvent(0);
		private clsEPMouseEvent eMouseMove=new clsEPMouseEvent(1);
		private clsEPMouseEvent eMouseUp=new clsEPMouseEvent(2);
		private clsEPKeyEvent eKeyDown=new clsEPKeyEvent(3);
		private clsEPKeyEvent eKeyUp=new clsEPKeyEvent(4);
		private clsEPEvent eMouseEnter=new clsEPEvent(100);
		private clsEPEvent eMouseLeave=new clsEPEvent(101);
		private clsEPEvent eClick=new clsEPEvent(102);
		private clsEPEvent eDblClick=new clsEPEvent(103);

		private bool bDirty=false;


		// --------- properties
		private clsPropertyDesc[] propDescs=new clsPropertyDesc[11];


		private static string TYPENAME="Hotspots";
		private static string sDesc="Hot-spots are some graphic shapes with certain degree of transparency. The graphic shapes response to mouse movements and generate mouse events. You may use hot-spots to create special interactive user interfaces.";

		
		#endregion
		/// <summary>
		/// Order matters here: InitUIRes reads PROPNames, EventNames, EventDescs and objMethods, so
		/// both name initializers must run first.
		/// </summary>
		static Hotspots()
		{
			ResourceManager res=new ResourceManager(typeof(FRMRES));
			DefImg=(Bitmap)(res.GetObject("picHotspots.Image"));

			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}

		public Hotspots()
		{
			Init();
		}
		/// <summary>
		/// Shared by the public constructor and the deserialization constructor, so the descriptors
		/// and the event table exist before any property is set or loaded.
		/// </summary>
		private void Init()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			initPropertyTypes();
			initEvents();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	
		#region static initializers
		/// <summary>
		/// Fills the static event name tables in EPevents order and builds the shared method
		/// descriptors, whose parameter descriptors define what is asked for each method.
		/// </summary>
		private static void initMethodEventNames()
		{
			EventNames[0]="MouseDown";
			EventDescs[0]="Mouse key pressed";
			EventNames[1]="MouseMove";
			EventDescs[1]="Mouse moving";
			EventNames[2]="MouseUp";
			EventDescs[2]="Mouse key released";
			EventNames[3]="MouseEnter";
			EventDescs[3]="Mouse enters the object";
			EventNames[4]="MouseLeave";
			EventDescs[4]="Mouse leaves the object";
			EventNames[5]="Click";
			EventDescs[5]="Occurs when the user clicks on the graphic shapes.";
			EventNames[6]="DblClick";
			EventDescs[6]="Occurs when the user double-clicks on the graphic shapes.";

			objMethods[IDM_SetProp]=new clsMethodSetProp("Set property", "Change the property of this object", 0, 2);
			objMethods[IDM_SetProp].setParamDesc(0, "Property", "The property to change");
			clsPropPerformerPropDesc paramPropDesc=new clsPropPerformerPropDesc();
			paramPropDesc.bRestrictToOwner=true;
			paramPropDesc.nAttributes=2;
			paramPropDesc.bAllowInPlaceEdit=false;
			objMethods[IDM_SetProp].setParameterType(0, paramPropDesc);
			objMethods[IDM_SetProp].setParamDesc(1, "Value", "The value to set the property to");
			objMethods[IDM_SetProp].setParameterType(1, new clsPropertyDesc());

			objMethods[IDM_Move]=new clsMethod("Move", "Move it to a new position.", 1, 1);
			objMethods[IDM_Move].setParamDesc(0,"Point","The new location.");
			objMethods[IDM_Move].setParameterType(0, new clsPropPointDesc(0, false, new Point(0, 0)));


			objMethods[IDM_AssignActs]=new clsMethod("AssignActions","Assign actions to an event.", 2,2);
			objMethods[IDM_AssignActs].setParamDesc(0,"Event", "The event to assign the actions to.");

			// The event parameter defaults to the Click event of a performer whose control and
			// page ids are both zero.
			clsEventID ie=new clsEventID();
			clsPerformer performer=new clsPerformer();
			performer.ControlID=0;
			performer.PageID=0;
			ie.EventID=IDE_Click;
			ie.EventOwner=performer;
			clsPropEventDesc d=new clsPropEventDesc(0, false, ie);
			d.bWritableEvent=false;
			objMethods[IDM_AssignActs].setParameterType(0, d);

			objMethods[IDM_AssignActs].setParamDesc(1,"Actions", "The action(s) to be assigned to the event.");
			objMethods[IDM_AssignActs].setParameterType(1, new clsPropActionsDesc(1, false, null));

			objMethods[IDM_SetColor]=new clsMethod("SetColor", "Set the color for the graphic shapes.", 3, 1);
			objMethods[IDM_SetColor].setParamDesc(0, "Color", "The color to use.");
			objMethods[IDM_SetColor].setParameterType(0, new clsEPcolorDesc());

			objMethods[IDM_SetOpacity]=new clsMethod("SetOpacity", "Set the degree of transparency for the graphic shapes.", 4, 1);
			objMethods[IDM_SetOpacity].setParamDesc(0, "Opacity", "0% indicates transparent; 100% indicates not transparent.");
			// Opacity is entered as a percent that also accepts fractional values.
			clsPropPercentDesc pId=new clsPropPercentDesc();
			((clsPropPercent)pId.objProperty).bIntOnly=false;
			objMethods[IDM_SetOpacity].setParameterType(0, pId);
		}

		/// <summary>
		/// Maps an event id to its EPevents index. Ids 0 to 2 map to themselves and other ids are
		/// shifted down by 97, so 100 gives 3 (MouseEnter) and 103 gives 6 (DblClick). Results
		/// outside 0 to 6, such as those for the key event ids 3 and 4 (-94 and -93), become -1.
		/// </summary>
		public static int EventIDtoIndex(int ID)
		{
			int index=-1;
			switch(ID)
			{
				case 0x000:
					index=0;
					break;
				case 0x001:
					index=1;
					break;
				case 0x002:
					index=2;
					break;
				default:
					index=ID-97;
					if (index<0 || index>=eventCount)
					{
						index=-1;
					}
					break;
			}
			return index;
		}

		/// <summary>
		/// The index order here must stay in step with EventNames and with EventIDtoIndex.
		/// </summary>
		private void initEvents()
		{
			EPevents[0]=eMouseDown;
			EPevents[1]=eMouseMove;
			EPevents[2]=eMouseUp;
			EPevents[3]=eMouseEnter;
			EPevents[4]=eMouseLeave;
			EPevents[5]=eClick;
			EPevents[6]=eDblClick;

			// Outside run mode the control's own mouse and key events are forwarded as well; the
			// overlay's events are wired in InitBK in either mode.
			if (!clsAppGlobals.RunMode)
			{
				this.MouseDown+=new MouseEventHandler(this.eMouseDown.epMouseHandler);
				this.MouseMove+=new MouseEventHandler(this.eMouseMove.epMouseHandler);
				this.MouseUp+=new MouseEventHandler(this.eMouseUp.epMouseHandler);
				this.KeyDown+=new KeyEventHandler(this.eKeyDown.epKeyHandler);
				this.KeyUp+=new KeyEventHandler(this.eKeyUp.epKeyHandler);
			}
		}
		/// <summary>
		/// The index must be 0 to 6, or the array access throws.
		/// </summary>
		public void SetEventObject(int index, IEvent ev)
		{
			EPevents[index]=ev;
		}
		#endregion

		#region IPerformer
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
			string sName=this.InstanceName;
			propDescs[0].objProperty.setProperty(sName);
		}

		/// <summary>
		/// Replays OnPropertyChange for properties 1 through 10 so that restored values reach the
		/// control and the overlay; Name is skipped. Any exception silently ends the replay.
		/// </summary>
		public void OnDeserialize()
		{
			try
			{
				bool bReload=false;
				for (int i=ID_Left;i<Count;i++)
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
		/// <summary>
		/// Removes the overlay window when the performer closes.
		/// </summary>
		public void OnClosing()
		{
			clearBK();
		}
		
		public void OnRebindData()
		{
		}

		public IEPUIDesigner GroupOwner
		{
			set
			{
				grpOwner=value;
			}
			get
			{
				return grpOwner;
			}
		}

		
		public int getMethodCount()
		{
			return MethodCount;
		}

		/// <summary>
		/// Refreshes the localized name and description on the shared static method object before
		/// returning it, so the same instance is handed out for every Hotspots.
		/// </summary>
		public clsMethod getMethod(int Index)
		{
			if (Index>=0 && Index < objMethods.Length)
			{
				objMethods[Index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)Index), clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)Index));
				return objMethods[Index];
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
		/// Runs the action by nMethodID, using the IDM_ values. Unknown ids do nothing, and any
		/// exception is reported through NotifyException instead of escaping.
		/// </summary>
		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
			try
			{
				object v;
				switch(objAction.nMethodID)
				{
					case 0:
						//set property action
					
					{
						// Both the parameter descriptor and its value must have the expected
						// types. The value is read with AdditionalID as key, so a multi-valued
						// property gets the matching entry, and setProperty then applies it
						// through OnPropertyChange.
						clsPropPerformerProp popd=objAction.methodParams[0] as clsPropPerformerProp;
						clsPerformerProp pp=objAction.methodParams[0].getValue() as clsPerformerProp;
						if (pp!=null && popd!=null)
						{
							((IProperties)this).setProperty(pp.PropertyID, pp.AdditionalID, objAction.methodParams[1].getCoreValue(pp.AdditionalID));
						}
						break;
					}
					case 1:
						// move
					{
						// Setting Location raises OnMove, which moves the overlay; a parameter
						// that is not a Point is silently ignored.
						try
						{
							Point p=(Point)objAction.methodParams[0].getCoreValue();
							this.Location=p;
							this.Refresh();
						}
						catch
						{
							
						}
						break;
					}
					case 2:
						//assign actions
					{
						clsEventID categ=objAction.methodParams[0].getCoreValue() as clsEventID;
						if (categ!=null)
						{
							clsPerformerActions acts=objAction.methodParams[1].getCoreValue() as clsPerformerActions;
							if (acts!=null)
							{
								// Looks up the target event by id, which also covers KeyDown and
								// KeyUp, and attaches the task loaded by the global handler.
								// Nothing happens when no handler is registered.
								IEvent ev=((IPerformer)this).getEventByID(categ.EventID);
								if (ev!=null)
								{
									if(clsAppGlobals.OnLoadEventHandler!=null)
									{
										clsTask task=clsAppGlobals.OnLoadEventHandler(!acts.bIsTask, acts.ActionID);
										ev.getBaseEvent().setTask(task);
									}
								}
							}
						}
						break;
					}
					case 3:
						//set color
						v=objAction.methodParams[0].getCoreValue();
						// A null value leaves the color unchanged; otherwise the color is stored
						// and the overlay is repainted.
						if (v!=null)
						{
							System.Drawing.Color cl=clsProperty.ToColor(v);
							propDescs[8].objProperty.setProperty(cl);
							if (form!=null && !form.IsDisposed)
							{
								form.Invalidate();
							}
						}
						break;
					case 4:
						//set opacity
						v=objAction.methodParams[0].getCoreValue();
						if (v!=null)
						{
							// The raw value is stored and is only clamped by GetOpacity when
							// applied; for example, 0 is kept as 0 but the window gets 0.01.
							float opa=clsProperty.ToFloat(v);
							propDescs[9].objProperty.setProperty(opa);
							if (form!=null && !form.IsDisposed)
							{
								form.Opacity=GetOpacity();
								form.BackColor=form.TransparencyKey;
								form.Invalidate();
							}
						}
						break;
					}
			}
			catch(Exception e1)
			{
				clsAppGlobals.NotifyException(this, e1);
			}
		}

		public int getEventCount()
		{
			return eventCount;
		}

		public IEvent getEventByIndex(int Index)
		{
			if (Index>=0 && Index<EPevents.Length)
			{
				return EPevents[Index];
			}
			return null;
		}
		/// <summary>
		/// Tries EPevents first, then falls back to the key events, which are not in EPevents, when
		/// the id equals EPSTDEventID's KeyDown or KeyUp value.
		/// </summary>
		public IEvent getEventByID(int eventID)
		{
			int index=EventIDtoIndex(eventID);
			if (index>=0 && index<EPevents.Length)
			{
				return EPevents[index];
			}
			switch((EPSTDEventID)eventID)
			{
				case EPSTDEventID.EPSTDEvent_KeyDown:
					return eKeyDown;
				case EPSTDEventID.EPSTDEvent_KeyUp:
					return eKeyUp;
				default:
					return null;
			}
		}
		/// <summary>
		/// Unknown ids give an empty string; known ids give the localized text at their EPevents
		/// index.
		/// </summary>
		public string getEventNameByID(int eventID)
		{
			int index=EventIDtoIndex(eventID);
			if (index>=0 && index<EventNames.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)index);
			}
			return "";
		}
		public string getEventDescByID(int eventID)
		{
			int index=EventIDtoIndex(eventID);
			if (index>=0 && index<EventDescs.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)index);
			}
			return "";
		}

		/// <summary>
		/// The getter reads the localized text table, which copied TYPENAME when the type was
		/// initialized, so the setter changes only the TYPENAME field.
		/// </summary>
		public string StaticTypeName
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(objUIType, 0); 
			}
			set
			{
				TYPENAME=value;
			}
		}

		public string StaticCategory
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, (ushort)2); 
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
				sDesc=value;
			}
		}

		private static Image DefImg=null;
		/// <summary>
		/// An instance image, when set, takes precedence over the shared default image loaded from
		/// the resources.
		/// </summary>
		public Image ImageIcon
		{
			get
			{
				if (instImg!=null)
					return instImg;
				return DefImg;
			}
			set
			{
				instImg=value;
			}
		}
		
		/// <summary>
		/// Setting the name also marks the object as changed, which is recorded only outside run
		/// mode.
		/// </summary>
		public string InstanceName
		{
			set
			{
				propDescs[0].objProperty.setProperty(value);
				((IProperties)this).Changed=true;
			}
			get
			{
				object v=propDescs[0].objProperty.getCoreValue();
				if (v==null) 
					return "";
				return v.ToString();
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
				nID=value;
			}
		}
		#endregion

		#region IProperties
		/// <summary>
		/// Property ids, which are indexes into propDescs, PROPNames and PROPDescs, and into the
		/// switch cases of the indexer and OnPropertyChange.
		/// </summary>
		public const int ID_Name=0;
		public const int ID_Left=1;
		public const int ID_Top=2;
		public const int ID_Width=3;
		public const int ID_Height=4;
		public const int ID_Visible=5;
		public const int ID_Enabled=6;
		public const int ID_Drawings=7;
		public const int ID_Color=8;
		public const int ID_Opacity=9;
		public const int ID_Cursor=10;

		private const short PropertyCount=11;
		private const ushort CatID=49;

		private static string[] PROPNames=new string[11];
		private static string[] PROPDescs=new string[11];
		
		private static void initPropertyNames()
		{
			PROPNames[0]="Name";
			PROPDescs[0]="The name";
			PROPNames[1]="Left";
			PROPDescs[1]="Left side position";
			PROPNames[2]="Top";
			PROPDescs[2]="Top side position";
			PROPNames[3]="Width";
			PROPDescs[3]="Width";
			PROPNames[4]="Height";
			PROPDescs[4]="Height";
			PROPNames[5]="Visible";
			PROPDescs[5]="Determines whether it is visible or hidden";
			PROPNames[6]="Enabled";
			PROPDescs[6]="Indicates whether the performer is enabled";
			PROPNames[7]="Drawings";
			PROPDescs[7]="Let you visually draw objects at design time. At runtime, the drawing objects become the hot-spots which accept mouse operations.";
			PROPNames[8]="Color";
			PROPDescs[8]="The color of the drawing objects.";
			PROPNames[9]="Opacity";
			PROPDescs[9]="Determines how opaque or transparent the drawing objects are; 0% is transparent; 100% is opaque. For Windows 2000 or later only.";
			PROPNames[10]="Cursor";
			PROPDescs[10]="The cursor that appears when the mouse passes over the hot-spots";
		}

		/// <summary>
		/// Default width and height take IDE_MouseIn's value, 100; opacity defaults to 0.1 and
		/// color to red. The name is read-only at runtime.
		/// </summary>
		private void initPropertyTypes()
		{
			propDescs[0]=new clsPropertyDesc(0, false, "");
			propDescs[0].bRuntimeReadOnly=true;
			propDescs[0].nAttributes=1;
			propDescs[1]=new clsPropertyDesc(1, true, (int)0);
			propDescs[2]=new clsPropertyDesc(2, true, (int)0);
			propDescs[3]=new clsPropertyDesc(3, true, IDE_MouseIn);
			propDescs[4]=new clsPropertyDesc(4, true, IDE_MouseIn);
			propDescs[5]=new clsPropBoolDesc(5, true, true);
			
			propDescs[6]=new clsPropBoolDesc(6, false, true);
			propDescs[7]=new clsPropDrawingsDesc(7, false, 0);
			((clsPropDrawingsDesc)propDescs[7]).nType=1;
			propDescs[8]=new clsEPcolorDesc(8, false, System.Drawing.Color.Red);
			propDescs[9]=new clsPropPercentDesc(9, false, 0.1f);
			propDescs[ID_Cursor]=new clsPropCursorDesc(ID_Cursor, false, new EPCursor());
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
			if (index>=0 && index<PROPNames.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
			}
			return "";
		}
		public string GetPropertyDesc(int index)
		{
			if (index>=0 && index<PROPDescs.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
			}
			return "";

		}

		/// <summary>
		/// For Left, Top, Width and Height, the stored value is first overwritten with the
		/// control's current geometry, so readers get the live value even after a move or resize
		/// made outside the property system. Out-of-range indexes give null.
		/// </summary>
		public clsPropertyDesc this[int index]
		{
			get
			{
				clsPropertyDesc p=null;
				if (index>=0 && index<propDescs.Length)
				{
					p=propDescs[index];
					switch(index)
					{
						case 1:
							p.objProperty.setProperty(this.Location.X);
							break;
						case 2:
							p.objProperty.setProperty(this.Location.Y);
							break;
						case 3:
							p.objProperty.setProperty(this.Size.Width);
							break;
						case 4:
							p.objProperty.setProperty(this.Size.Height);
							break;
						default:
							break;
					}
				}
				return p;
			}
		}

		public clsPropertyDesc GetDescObject(int index)
		{
			if (propDescs!=null && index>=0 && index<propDescs.Length)
			{
				return propDescs[index];
			}
			return null;
		}
		/// <summary>
		/// Applies the already stored value of property index to the control or the overlay;
		/// rawData is not read. Indexes outside 0 to 10 are ignored, and any exception is
		/// swallowed.
		/// </summary>
		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			if (index<0)
				return;
			if (index<PropertyCount)
			{	
				try
				{
					switch(index)
					{
						case 1:
							this.Left=clsProperty.ToInt(propDescs[1].objProperty.getCoreValue());
							break;
						case 2:
							this.Top=clsProperty.ToInt(propDescs[2].objProperty.getValue());
							break;
						// Width and Height both set ClientSize from the two stored values, so
						// changing either one keeps the other.
						case 3:
							this.ClientSize=new System.Drawing.Size(clsProperty.ToInt(propDescs[3].objProperty.getValue()), clsProperty.ToInt(propDescs[4].objProperty.getValue()));
							break;
						case 4:
							this.ClientSize=new System.Drawing.Size(clsProperty.ToInt(propDescs[3].objProperty.getValue()), clsProperty.ToInt(propDescs[4].objProperty.getValue()));
							break;
						case 5:
							// Visible and Enabled take effect only in run mode, and transparency
							// and opacity are reapplied before the window is shown again.
							if (clsAppGlobals.RunMode)
							{
								if (form!=null && !form.IsDisposed)
								{
									bool bVisible=clsProperty.ToBool(propDescs[5].objProperty.getCoreValue());
									if (bVisible)
									{
										form.BackColor=form.TransparencyKey;
										form.Opacity=GetOpacity();
									}
									form.Visible=bVisible;
								}
							}
							break;
						case 6:
							if (clsAppGlobals.RunMode)
							{
								bool boo=clsProperty.ToBool(propDescs[6].objProperty.getCoreValue());
								if (form!=null && !form.IsDisposed)
								{
									form.Enabled=boo;
								}
								this.Enabled=boo;
							}
							break;
						// Drawings and Color only need the overlay repainted.
						case 7:
							if (form!=null && !form.IsDisposed)
							{
								form.BackColor=form.TransparencyKey;
								form.Invalidate();
							}
							break;
						case 8:
							if (form!=null && !form.IsDisposed)
							{
								form.BackColor=form.TransparencyKey;
								form.Invalidate();
							}
							break;
						case 9:
							if (form!=null && !form.IsDisposed)
							{
								form.BackColor=form.TransparencyKey;

								form.Opacity=GetOpacity();
							}
							break;
						case 10:
							try
							{
								if (form!=null && !form.IsDisposed)
								{
									form.Cursor=((EPCursor)propDescs[ID_Cursor].objProperty.getValue()).cur;
								}
								this.Cursor=((EPCursor)propDescs[ID_Cursor].objProperty.getValue()).cur;
							}
							catch{}
							break;
					}
					// Changed is set after any applied change, but its setter ignores the value in
					// run mode.
					Changed=true;
				}
				catch
				{}
			}
		}

		/// <summary>
		/// Dirty flag that records changes only outside run mode.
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
					bDirty=value;
				}
			}
		}

		/// <summary>
		/// A multi-valued property takes key as its subkey. OnPropertyChange runs only when the
		/// store reports that the value was accepted.
		/// </summary>
		public void setProperty(int index, object key, object oValue)
		{
			if (index>=0 && index<propDescs.Length)
			{
				bool bEffective;
				if (propDescs[index].objProperty.IsMultipleValued())
				{
					bEffective=propDescs[index].objProperty.setProperty(key, oValue);
				}
				else
				{
					bEffective=propDescs[index].objProperty.setProperty(oValue);
				}
				if (bEffective)
				{
					bool boo=false;
					((IProperties)this).OnPropertyChange(index, oValue, ref boo);
				}
			}
		}

		/// <summary>
		/// Goes through the indexer, so the geometry properties return live values.
		/// </summary>
		public object getProperty(int index, object key)
		{
			clsPropertyDesc p=((IProperties)this)[index];
			if (p!=null)
			{
				if (p.objProperty.IsMultipleValued())
					return p.objProperty.getCoreValue(key);
				else
					return p.objProperty.getCoreValue();
			}
			return null;
		}	
		#endregion
		
		#region IUIResource
		private static clsUIMessages objUIType;
		private static clsUIMessages objUIProperty;
		private static clsUIMessages objUIPropertyDesc;
		private static clsUIMessages objUIEvent;
		private static clsUIMessages objUIEventDesc;
		private static clsUIMessages objUIMethod;
		private static clsUIMessages objUIMethodDesc;
		/// <summary>
		/// Builds seven localized text tables with defaults from the static names. All share the
		/// value 49, and each has its own numeric base (0, 100, 300, 600, 800, 1000, 1200). Method
		/// names come from objMethods, so initMethodEventNames must run earlier.
		/// </summary>
		private static void InitUIRes() 
		{
			objUIType=new clsUIMessages(2, 49, TYPENAME, 0, TYPENAME);
			objUIType.SetDefault(0, TYPENAME);
			objUIType.SetDefault(1, sDesc);
			
			objUIProperty=new clsUIMessages(PropertyCount, 49, TYPENAME, IDE_MouseIn, "Properties");
			objUIPropertyDesc=new clsUIMessages(PropertyCount, 49, TYPENAME, 300, "Property descriptions");
			ushort i=0;
			for (; i<PropertyCount; i++)
			{
				objUIProperty.SetDefault(i, PROPNames[i]);
				objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
			}
			
			objUIEvent=new clsUIMessages((ushort)eventCount, 49, TYPENAME, 600, "Events");
			objUIEventDesc=new clsUIMessages((ushort)eventCount, 49, TYPENAME, 800, "Event descriptions");
			
			for (i=0; i<eventCount; i++)
			{	
				objUIEvent.SetDefault(i, EventNames[i]);
				objUIEventDesc.SetDefault(i, EventDescs[i]);
			}
			
			objUIMethod=new clsUIMessages(MethodCount, 49, TYPENAME, 1000, "Method");
			objUIMethodDesc=new clsUIMessages(MethodCount, 49, TYPENAME, 1200, "Method descriptions");
			for (i=0; i<MethodCount; i++)
			{
				objUIMethod.SetDefault(i, objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
			}
		}

		/// <summary>
		/// The order of the seven tables is fixed and matches their creation in InitUIRes.
		/// </summary>
		public IUIText[] GetUITexts()
        {
			IUIText[] texts=new IUIText[7];
			texts[0]=objUIType;
			texts[1]=objUIProperty;
			texts[2]=objUIPropertyDesc;
			texts[3]=objUIEvent;
			texts[4]=objUIEventDesc;
			texts[5]=objUIMethod;
			texts[6]=objUIMethodDesc;
			return texts;
        }
		
		#endregion


		#region ISerializable Members
		private static string[] EventNames=new string[eventCount];
		private static string[] EventDescs=new string[eventCount];
		private static clsMethod[] objMethods=new clsMethod[MethodCount];
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			clsPerformerSerializer ps=new clsPerformerSerializer(this);
			ps.Save(info, context);
		}

		/// <summary>
		/// Init runs before Load, so the descriptors exist for the serializer to fill.
		/// </summary>
		protected Hotspots(SerializationInfo info, StreamingContext context)
		{
			Init();
			clsPerformerSerializer ps=new clsPerformerSerializer(this);
			ps.Load(info, context);
		}
		#endregion

		public void OnDeserializeFirst0() {}
		/// <summary>
		/// Drops any overlay built before loading finished and builds a new one from the loaded
		/// values.
		/// </summary>
		public void OnDeserialize2()
		{
			clearBK();
			InitBK();
		}
		public void ResetDeserialize() {}
		public void OnMoveSize() {}


		public Control desiner
		{
			get{return null;}
		}

		/// <summary>
		/// A new container means a new ancestor chain and a new screen position, so the overlay is
		/// rebuilt and the ancestor Move handlers are attached again.
		/// </summary>
		public void OnChangeContainer()
		{
			clearBK();
			InitBK();
		}

		private bool bHostVisible=true;
		/// <summary>
		/// The flag is kept even when no overlay exists, so the next InitBK starts hidden if the
		/// host is hidden.
		/// </summary>
		public void OnHostVisibleChange(bool bVisible)
		{
			bHostVisible=bVisible;
			if (form!=null && !form.IsDisposed)
			{
				form.BackColor=form.TransparencyKey;
				form.Opacity=GetOpacity();
				form.Visible=bVisible;
			}
		}

		public string DistributionFiles()
		{
			return "";
		}

		/// <summary>
		/// Shows or hides the overlay together with the host form and records the host's visibility
		/// for later rebuilds.
		/// </summary>
		private void Hotspots_VisibleChanged(object sender, EventArgs e)
		{
			if (form!=null && !form.IsDisposed)
			{
				form.BackColor=form.TransparencyKey;
				form.Opacity=GetOpacity();
				bHostVisible=this.FindForm().Visible;
				form.Visible=bHostVisible;
			}
		}

		/// <summary>
		/// Reapplies transparency and opacity to the overlay whenever the host form gets focus.
		/// </summary>
		private void Hotspots_GotFocus(object sender, EventArgs e)
		{
			if (form!=null  && !form.IsDisposed)
			{
				form.BackColor=form.TransparencyKey;
				form.Opacity=GetOpacity();
			}
		}
	}
}
