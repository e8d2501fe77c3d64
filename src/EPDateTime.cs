/*
 * Shows a date-time value as label text, formatted by a stored format string in the current or
 * invariant culture, and lets the user pick a new value through a "..." button and dialog. Every
 * setting lives in the propDescs array, indexed by the ID_ constants: setProperty stores a value,
 * OnPropertyChange pushes the stored value onto the control, and the indexer refreshes derived or
 * live values before handing a descriptor out. A DataBind can feed the value in through
 * onRowIndexChange, and user picks flow back to the row through setDataField, with bDataChanging
 * stopping the two from re-entering each other. When RefreshRate is positive, a thread-pool timer
 * calls showDate through onTimerCall. The static constructor builds shared name, method and
 * UI-text tables; DO runs actions by method ID, and the drag overrides raise drag events when the
 * data matches DropTypes.
 */
namespace CyvoLix
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Threading;
	using System.Runtime.Serialization;
	using System.Data;
	using System.Globalization;

	/// <summary>
	/// Serialization goes through GetObjectData and the protected constructor, both of which hand
	/// the work to clsPerformerSerializer.
	/// </summary>
	[Serializable]

	public class EPDateTime : Label,IPerformer, Iepid, IProperties, ISerializable, IUIResource, ICloneable , IControlAttributes
	{

		#region Basic

		/// <summary>
		/// Reported by the Version property.
		/// </summary>
		private const short VERSION = 1;

		/// <summary>
		/// Event IDs from 100 up map to EPevents slots by subtracting 95 in EventIDtoIndex, so 100
		/// becomes slot 5 and 109 becomes slot 14. The mouse and key events use IDs 0 to 4, which
		/// equal their slots. Any new ID must keep this offset and stay below 95 + eventCount.
		/// </summary>
		private const int IDE_MouseIn = 100;
		private const int IDE_MouseOut = 101;
		private const int IDE_Click = 102;
		private const int IDE_DblClick = 103;
		private const int IDE_SelectDatetime = 104;
		//Event IDs: Drag Drops IDE_dragenter and other drag drop events
		private const int IDE_DragEnter = 105;
		private const int IDE_DragOver = 106;
		private const int IDE_DragLeave = 107;
		private const int IDE_DragDrop = 108;
		private const int IDE_DropMe = 109;

		/// <summary>
		/// Method IDs are both indexes into objMethods and the values DO switches on. MethodCount
		/// must equal the number of entries, because InitUIRes reads objMethods[0] to
		/// objMethods[MethodCount-1].
		/// </summary>
		private const int IDM_SetDatetime = 0;
		private const int IDM_SetProp = 1;
		private const int IDM_Move = 2;
		private const int IDM_AssignActs = 3;
		private const int IDM_BringUp = 4;
		private const int MethodCount = 5;

		/// <summary>
		/// Name is index 0. OnDeserialize starts its loop at 1, so Name is never re-applied there.
		/// </summary>
		const short ID_Name = 0;

		/// <summary>
		/// These indexes address propDescs, PROPNames, PROPDescs and the two property UI-text
		/// tables in parallel. The highest is 46, so PropertyCount must stay 47; a new property
		/// needs the next number and a larger count.
		/// </summary>
		const short ID_Left = 1;
		const short ID_Top = 2;
		const short ID_Width = 3;
		const short ID_Height = 4;
		const short ID_Visible = 5;
		const short ID_Enabled = 6;
		const short ID_TabOrder = 7;
		const short ID_Cursor = 8;
		const short ID_Datetime = 9;
		const short ID_BKcolor = 10;
		const short ID_Forecolor = 11;
		const short ID_Align = 12;
		const short ID_Font = 13;
		const short ID_Border = 14;
		const short ID_AutoSize = 15;
		const short ID_RightToLeft = 16;
		const short ID_ReadOnly = 17;
		const short ID_DataBind = 18;
		const short ID_Cultrue = 19;
		const short ID_AllowDrop = 20;
		const short ID_DropTypes = 21;
		const short ID_DropData = 22;
		const short ID_AllowDrag = 23;
		const short ID_DragCursor = 24;
		const short ID_NoDropCurs = 25;
		const short ID_Format = 26;
		const short ID_ShowButton = 27;
		const short ID_Current = 28;
		const short ID_Text = 29;
		const short ID_RefreshRate = 30;
		const short ID_Menu = 31;
		const short ID_ZOrder = 32;
		const short ID_Date = 33;
		const short ID_Hour = 34;
		const short ID_Minute = 35;
		const short ID_Second = 36;
		const short ID_Ticks = 37;
		const short ID_Month = 38;
		const short ID_Year = 39;
		const short ID_DayOfMonth = 40;
		const short ID_DayOfWeek = 41;
		const short ID_DayOfYear = 42;
		const short ID_WeekOfYear = 43;
		const short ID_WeekRule = 44;
		const short ID_FirstWeekDay = 45;
		const short ID_Dock = 46;

		private const short PropertyCount = 47;

		/// <summary>
		/// Only exists while RefreshRate is positive. OnPropertyChange(ID_RefreshRate) creates,
		/// retimes or disposes it, and OnClosing disposes it and resets it to null, so a later rate
		/// change starts a new timer.
		/// </summary>
		private System.Threading.Timer tm = null;

		/// <summary>
		/// DataBind calls this, after the ID_DataBind branch of OnPropertyChange registers it,
		/// whenever the bound row changes. It records the row that setDataField will later write to
		/// and shows that row's field value.
		/// </summary>
		private void onRowIndexChange(object sender,DataRow row,BLOBRow blobRow)
		{
			// True while this control's own setDataField is firing FireOnRowIndexChange. Returning
			// here keeps the write-back from reloading itself.
			if(bDataChanging) return;

			// Cleared before any early return, so that with no usable row, or with CurrentTime on,
			// setDataField has no row to write into.
			rwCurrent = null;
			// With CurrentTime on, binding is ignored and the clock value keeps showing.
			if(clsProperty.ToBool(propDescs[ID_Current].objProperty.getCoreValue()))
				return;
			bNoValueBind = false;
			
			DataBind db = propDescs[ID_DataBind].objProperty.getCoreValue() as DataBind;
			if(db!=null && row!=null && row.ItemArray!=null)
			{
				string Field = db.BoundField;
				if(Field.Length>0)
				{
					rwCurrent = row;
					// A null field value sets bNoValueBind, which makes the "..." dialog open at
					// the current time rather than parsing the displayed text.
					if(row[Field] == System.DBNull.Value)
					{
						bNoValueBind = true;
					}
					DateTimeValue = clsProperty.ToDateTime(row[Field]);
				}
			}
		}
		/// <summary>
		/// Writes the chosen value into the bound field of rwCurrent, then tells DataBind the row
		/// changed so other bound controls refresh. It does nothing while DataBind is itself moving
		/// rows or this control is already mid-write. Any exception, such as a missing field name
		/// or a value the column rejects, is swallowed by the outer catch.
		/// </summary>
		protected void setDataField(DateTime dt)
		{
			if(bDataChanging) return;
			try
			{
				DataBind db = propDescs[ID_DataBind].objProperty.getCoreValue() as DataBind;
				if(db!=null)
				{
					if(db.RowChanging)
						return;
					
					if (rwCurrent!=null && rwCurrent.ItemArray!=null)
					{
						string Field = db.BoundField;
						if(Field.Length>0)
						{
							rwCurrent[Field] = dt;
							// The flag stays raised while FireOnRowIndexChange runs, so the
							// onRowIndexChange callback on this control returns at once. The inner
							// catch ensures the flag is lowered again even when a listener throws.
							bDataChanging = true;
							try
							{
								db.FireOnRowIndexChange();
							}catch{}
							bDataChanging = false;
						}
					}
				}
			}
			catch
			{}
		}
		/// <summary>
		/// This runs on a thread-pool thread from System.Threading.Timer, not on the UI thread, so a
		/// control with a window has showDate run on its UI thread. The state passed in is the
		/// control itself.
		/// </summary>
		protected static void onTimerCall(object state)
		{
			// A state that is not an EPDateTime does nothing. Without a window handle
			// InvokeRequired is false, so showDate then runs directly on the timer thread.
			EPDateTime obj = state as EPDateTime;
			if(obj!=null && obj.InvokeRequired)
			{
				try
				{
					// BeginInvoke queues showDate and returns at once, so the timer thread is not
					// held up. InvalidOperationException, which BeginInvoke raises when the
					// control has no handle, is dropped.
					obj.BeginInvoke(new MethodInvoker(obj.showDate));
				}
				catch(InvalidOperationException){}
			}
			else if(obj!=null)
				obj.showDate();
		}
		/// <summary>
		/// Renders the value into Text. With CurrentTime on it uses DateTime.Now; otherwise it uses
		/// the stored Datetime property. An empty format gives the standard general pattern. For
		/// example, "yyyy-MM-dd" for 17 Aug 2000 gives "2000-08-17".
		/// </summary>
		public void showDate()
		{
			DateTime dt;

			if (clsProperty.ToBool(propDescs[ID_Current].objProperty.getCoreValue()))
				dt = DateTime.Now;
			else
				dt = clsProperty.ToDateTime(propDescs[ID_Datetime].objProperty.getCoreValue());

			string format = clsProperty.ToString(propDescs[ID_Format].objProperty.getCoreValue());
			bool bCurCulture =clsProperty.ToBool(propDescs[ID_Cultrue].objProperty.getCoreValue());
			// An invalid custom format makes ToString throw a FormatException. The catch then
			// falls back to the default pattern in the same culture, so the label still shows a
			// value.
			try
			{
				if (bCurCulture)
					this.Text = dt.ToString(format,System.Globalization.DateTimeFormatInfo.CurrentInfo);
				else
					this.Text = dt.ToString(format,System.Globalization.DateTimeFormatInfo.InvariantInfo);
			}
			catch
			{
				if (bCurCulture)
					this.Text = dt.ToString(System.Globalization.DateTimeFormatInfo.CurrentInfo);
				else
					this.Text = dt.ToString(System.Globalization.DateTimeFormatInfo.InvariantInfo);
			}
		}
		/// <summary>
		/// The getter returns the stored value, not DateTime.Now, even with CurrentTime on; the
		/// indexer is what substitutes Now. The setter stores the value and redraws, but does not
		/// write to a bound row or raise ValueChanged.
		/// </summary>
		public DateTime DateTimeValue
		{
			get
			{
				DateTime dt = clsProperty.ToDateTime( propDescs[ID_Datetime].objProperty.getCoreValue());
				return dt;
			}
			set
			{
				DateTime dt = clsProperty.ToDateTime(value);
				propDescs[ID_Datetime].objProperty.setProperty(dt);
				showDate();
			}

		}

		/// <summary>
		/// A child of the label created in Init and kept at the right edge by OnSizeChanged. Its
		/// visibility follows ReadOnly, ShowButton and CurrentTime in OnPropertyChange.
		/// </summary>
		private Button btDateTime=null;
		/// <summary>
		/// Opens the selection dialog seeded with the current text parsed back to a date, or with
		/// now when the bound field held null. Only an OK result stores the pick, redraws, writes
		/// it to the bound row and raises ValueChanged, in that order.
		/// </summary>
		private void btDateTime_Click(object sender,EventArgs e)
		{
			dlgSelectDateTime frm = new dlgSelectDateTime();
			DateTime dt;
			if(bNoValueBind)
				dt = DateTime.Now;
			else
				dt = clsProperty.ToDateTime(this.Text);
			frm.LoadData(dt);
			if(clsAppGlobals.ShowModule(frm,FindForm()) == System.Windows.Forms.DialogResult.OK)
			{
				dt = frm.dRet;
				propDescs[ID_Datetime].objProperty.setProperty(dt);
				DateTimeValue = dt;
				setDataField(dt);

				eMouseValueChange.epHandler(sender,e);
			}
		}

		/// <summary>
		/// Keeps the button flush right. For example, Width 100 with the 20-pixel button gives Left
		/// 80.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
			btDateTime.Left = Width - btDateTime.Width;
		}

		private int nParentID = 0;
		/// <summary>
		/// When set, replaces DefImg as the icon returned by ImageIcon.
		/// </summary>
		private Image instImg = null;
		private int nID = 0;
		/// <summary>
		/// Re-entry guard shared by setDataField and onRowIndexChange.
		/// </summary>
		private bool bDataChanging = false;
		/// <summary>
		/// The data row last loaded from a DataBind, and the target of setDataField; null when
		/// unbound.
		/// </summary>
		private System.Data.DataRow rwCurrent = null;
		/// <summary>
		/// True when the last bound field value was DBNull.
		/// </summary>
		private bool bNoValueBind = false;

		/// <summary>
		/// Slots 0 to 14 follow the EventNames order. initEvents fills them, and SetEventObject may
		/// replace them.
		/// </summary>
		private IEvent[] EPevents = new IEvent[eventCount];

		/// <summary>
		/// The first five events take IDs 0 to 4, equal to their slots, matching the identity cases
		/// of EventIDtoIndex.
		/// </summary>
		private clsEPMouseEvent		eMouseDown			= new clsEPMouseEvent(0);
		private clsEPMouseEvent		eMouseMove			= new clsEPMouseEvent(1);
		private clsEPMouseEvent		eMouseUp			= new clsEPMouseEvent(2);
		private clsEPKeyEvent		eKeyDown			= new clsEPKeyEvent(3);
		private clsEPKeyEvent		eKeyUp				= new clsEPKeyEvent(4);
		private clsEPEvent			eMouseEnter			= new clsEPEvent(IDE_MouseIn);
		private clsEPEvent			eMouseLeave			= new clsEPEvent(IDE_MouseOut);
		private clsEPEvent			eMouseClick			= new clsEPEvent(IDE_Click);
		private clsEPEvent			eMouseDblClick		= new clsEPEvent(IDE_DblClick);
		/// <summary>
		/// Raised only from btDateTime_Click after the dialog returns OK.
		/// </summary>
		private clsEPEvent			eMouseValueChange	= new clsEPEvent(IDE_SelectDatetime);
		/// <summary>
		/// The drag events are not wired to Control events. The drag overrides and GotDragData
		/// raise them by hand.
		/// </summary>
		private clsEPEvent			eDragEnter			= new clsEPEvent(IDE_DragEnter);
		private clsEPEvent			eDragOver			= new clsEPEvent(IDE_DragOver);
		private clsEPEvent			eDragLeave			= new clsEPEvent(IDE_DragLeave);
		private clsEPEvent			eDragDrop			= new clsEPEvent(IDE_DragDrop);
		private clsEPEvent			eDropMe				= new clsEPEvent(IDE_DropMe);


		private IEPUIDesigner grpOwner = null;

		//design mode properties
		private bool bLoaded = false;

		/// <summary>
		/// Only changes in design mode; both OnPropertyChange and the Changed setter skip it at run
		/// time.
		/// </summary>
		private bool bDirty = false;
		private clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];

		//Drag/Drop related
		private Rectangle	dragBoxFromMouseDown = Rectangle.Empty;
		Point screenOffset;
		/// <summary>
		/// Loaded from the DragCursor and NoDropCursor files at the start of each drag and disposed
		/// when DoDragDrop returns.
		/// </summary>
		private System.Windows.Forms.Cursor MyNoDropCursor=null;
		private System.Windows.Forms.Cursor MyNormalCursor=null;
		/// <summary>
		/// False when either cursor file failed to load. OnGiveFeedback then leaves the system
		/// cursors in place.
		/// </summary>
		private bool UsecustomerCursor=true;
		/// <summary>
		/// Set only when DragEnter accepted the data, so DragLeave is raised only after an accepted
		/// enter.
		/// </summary>
		private bool bDragEnter=false;

		//end of drag/drop
		private int zorder=0;

		#endregion

		#region Static Varaibles and methods
		
		/// <summary>
		/// Seeds objUIType in InitUIRes. The StaticTypeName and StaticDescription getters read that
		/// table, so assigning these fields later does not change what they return.
		/// </summary>
		private static string TYPENAME = "Datetime";//performer type name
		private static string sDesc = "Show or select date and time";//performer type description
		/// <summary>
		/// Passed to every clsUIMessages table built in InitUIRes.
		/// </summary>
		private const ushort CatID = 34;
		private static Image DefImg;

		// Event and action names and descriptions
		private static short eventCount = 15;
		private static string[] EventNames = new string[eventCount];
		private static string[] EventDescs = new string[eventCount];

		//method and properties information, used in designtime
		private static clsMethod[] objMethods=new clsMethod[MethodCount];
		private static string[] PROPNames = new string[PropertyCount];
		private static string[] PROPDescs = new string[PropertyCount];

		/// <summary>
		/// The order of calls matters. InitUIRes copies PROPNames, EventNames and the method names
		/// and descriptions out of objMethods, so both init methods must run first. DefImg comes
		/// from the FRMRES resources and is the icon for instances without their own image.
		/// </summary>
		static EPDateTime()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
			DefImg = (Bitmap)resources.GetObject("picDateTime.Image");
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}

		/// <summary>
		/// Assigns all 47 property indexes. InitUIRes copies each slot as a default text, so a new
		/// property needs its entry here too.
		/// </summary>
		private static void initPropertyNames()
		{
			PROPNames[ID_Name]		= "Name";					PROPDescs[ID_Name]			= "The name";
			PROPNames[ID_Datetime]	= "Datetime";				PROPDescs[ID_Datetime]		= "The date time value";
			PROPNames[ID_Left]		= "Left";					PROPDescs[ID_Left]			= "Left side position";
			PROPNames[ID_Top]		= "Top";					PROPDescs[ID_Top]			= "Top side position";
			PROPNames[ID_Width]		= "Width";					PROPDescs[ID_Width]			= "Width";
			PROPNames[ID_Height]	= "Height";					PROPDescs[ID_Height]		= "Height";
			PROPNames[ID_BKcolor]	= "BackColor";				PROPDescs[ID_BKcolor]		= "Background color";
			PROPNames[ID_Forecolor] = "ForeColor"; 				PROPDescs[ID_Forecolor]		= "Text color";
			PROPNames[ID_Align]		= "TextAlign";				PROPDescs[ID_Align]			= "Text alignment";
			PROPNames[ID_Font]		= "Font";					PROPDescs[ID_Font]			= "Text font";
			PROPNames[ID_Border]	= "BorderStyle";			PROPDescs[ID_Border]		= "Border style";
			PROPNames[ID_AutoSize]	= "AutoSize";				PROPDescs[ID_AutoSize]		= "Enables automatic resizing based on font size.";
			PROPNames[ID_RightToLeft] = "RightToLeft";			PROPDescs[ID_RightToLeft]	= "Indicates whether the text will be displayed from right to left for RTL languages.";

			PROPNames[ID_Enabled]	= "Enabled";				PROPDescs[ID_Enabled]		= "Indicates whether it is enabled.";
			PROPNames[ID_Cursor]	= "Cursor";					PROPDescs[ID_Cursor]		= "The cursor that appears when the mouse passes over the object";
			PROPNames[ID_Visible]	= "Visible";				PROPDescs[ID_Visible]		= "Determines whether it is visible or hidden";
			PROPNames[ID_TabOrder]	= "TabOrder";				PROPDescs[ID_TabOrder]		= "Determines the order it gets focus when the user press TAB key.";
			PROPNames[ID_ReadOnly]	= "ReadOnly";				PROPDescs[ID_ReadOnly]		= "If this property is set to True, the date/time selection button is hidden.";
			PROPNames[ID_DataBind]	= "DataBind";				PROPDescs[ID_DataBind]		= "Link the Date/time to a database field.";
			PROPNames[ID_Cultrue]	= "Current Culture";		PROPDescs[ID_Cultrue]		= "Indicate whether the date-time display is culture-specific.";
			PROPNames[ID_AllowDrop]	= "AllowDrop";				PROPDescs[ID_AllowDrop]		= "Determines if the performer will receive drag-drop notifications and generate related events";
			PROPNames[ID_DropTypes]	= "DropTypes";				PROPDescs[ID_DropTypes]		= "It includes the data types this performer will accept when the data is dropped to it. A Drop event will be fired when an accepted data is dropped.";
			PROPNames[ID_DropData]	= "DropData";				PROPDescs[ID_DropData]		= "This is the data dragged over or dropped to this performer. You may only use this property in drag/drop events.";
			PROPNames[ID_AllowDrag] = "AllowDrag";				PROPDescs[ID_AllowDrag]		= "Determines if the performer can be dragged. If it is true, hold down left mouse button and move the mouse will start dragging this performer.";
			PROPNames[ID_DragCursor]= "DragCursor";				PROPDescs[ID_DragCursor]	= "This is the cursor you want to use when this performer is dragged over an object and that object will accept the drop of this performer.";
			PROPNames[ID_NoDropCurs]= "NoDropCursor";			PROPDescs[ID_NoDropCurs]	= "This is the cursor you want to use when this performer is dragged over an object and that object will accept the drop of this performer.";
			PROPNames[ID_Format]	= "Format";					PROPDescs[ID_Format]		= "This is a format specifier character or a custom format pattern. The following examples show <format>:\"date-time display\". d:\"08/17/2000\"; D:\"Thursday, August 17, 2000\"; f:\"Thursday, August 17, 2000 16:32\"; F:\"Thursday, August 17, 2000 16:32:32\"; g:\"08/17/2000 16:32\"; G:\"08/17/2000 16:32:32\"; m:\"August 17\"; r:\"Thu, 17 Aug 2000 23:32:32 GMT\"; s:\"2000-08-17T16:32:32\"; t:\"16:32\"; T:\"16:32:32\"; u:\"2000-08-17 23:32:32Z\"; U:\"Thursday, August 17, 2000 23:32:32\"; y:\"August, 2000\"; dddd, MMMM dd yyyy:\"Thursday, August 17 2000\"; ddd, MMM d \"'\"yy:\"Thu, Aug 17 '00\"; dddd, MMMM dd:\"Thursday, August 17\"; M/yy:\"8/00\"; dd-MM-yy:\"17-08-00\"; ";
			PROPNames[ID_ShowButton]= "ShowButton";				PROPDescs[ID_ShowButton]	= "Determines whether the date-time selection button should be displayed when ReadOnly is false and CurrentTime is false. ";
			PROPNames[ID_Current]	= "CurrentTime";			PROPDescs[ID_Current]		= "If this property is true then the DateTime property becomes read-only and reflects the current date-time of the computer. Data-binding will also be disabled is this property is true.";
			PROPNames[ID_Text]		= "Text";					PROPDescs[ID_Text]			= "This is the date-time display string as the date-time value shown on the screen.";
			PROPNames[ID_RefreshRate]= "RefreshRate";			PROPDescs[ID_RefreshRate]	= "When CurrentTime is true, RefreshRate is the time interval, in miliseconds, for refreshing date-time displayed on the screen. 0 means no refresh. 1000 means refresh every second. RefreshRate has nothing to do with CurrentTime property which is always the current date-time value when accessing it.";
			PROPNames[ID_Menu]		= "Menu";					PROPDescs[ID_Menu]			= "The context menu associated with it";
			PROPNames[ID_ZOrder]	= "Z-Order";				PROPDescs[ID_ZOrder]		= "Z-position of this control. The control with larger z-order number is on the front of other controls with smaller z-order numbers.";
			PROPNames[ID_Dock]		= "Dock";					PROPDescs[ID_Dock]			= "Specifies the position and manner in which a control is docked.";

			PROPNames[ID_Date]		= "Date";					PROPDescs[ID_Date]			= "Gets the date component of this instance.";
			PROPNames[ID_Hour]		= "Hour";					PROPDescs[ID_Hour]			= "Gets the hour component of the date represented by this instance.";
			PROPNames[ID_Minute]	= "Minute";					PROPDescs[ID_Minute]		= "Gets the minute component of the date represented by this instance.";
			PROPNames[ID_Second]	= "Second";					PROPDescs[ID_Second]		= "Gets the seconds component of the date represented by this instance.";
			PROPNames[ID_Ticks]		= "Ticks";					PROPDescs[ID_Ticks]			= "Gets the number of ticks that represent the date and time of this instance.";
			PROPNames[ID_Month]		= "Month";					PROPDescs[ID_Month]			= "Gets the month component of the date represented by this instance.";
			PROPNames[ID_Year]		= "Year";					PROPDescs[ID_Year]			= "Gets the year component of the date represented by this instance.";
			PROPNames[ID_DayOfMonth]= "Day";					PROPDescs[ID_DayOfMonth]	= "Gets the day of the month represented by this instance.";
			PROPNames[ID_DayOfWeek]	= "DayOfWeek";				PROPDescs[ID_DayOfWeek]		= "Gets the day of the week represented by this instance.";
			PROPNames[ID_DayOfYear]	= "DayOfYear";				PROPDescs[ID_DayOfYear]		= "Gets the day of the year represented by this instance.";
			PROPNames[ID_WeekOfYear]= "WeekOfYear";				PROPDescs[ID_WeekOfYear]	= "Returns the week of the year that includes the date in the specified DateTime. It uses the WeekRule property to define a calendar week. It uses the FirstWeekDay property to define the first day of weeks.";
			PROPNames[ID_WeekRule]	= "WeekRule";				PROPDescs[ID_WeekRule]		= "Indicates which week is the first week of a year. This property is used to calculate the value of WeekOfYear property";
			PROPNames[ID_FirstWeekDay]="FirstWeekDay";			PROPDescs[ID_FirstWeekDay]	= "Indicates which day is the first of a week. This property is used to calculate the value of WeekOfYear property.";

		}
		/// <summary>
		/// Event names must sit in the same positions as initEvents fills EPevents, because
		/// getEventNameByID uses the EPevents slot as the text index. The method descriptors built
		/// below define the parameters that DO reads from methodParams.
		/// </summary>
		private static void initMethodEventNames()
		{
			EventNames[0] = "MouseDown";				EventDescs[0] ="Mouse key pressed";
			EventNames[1] = "MouseMove";				EventDescs[1] ="Mouse moving";
			EventNames[2] = "MouseUp";					EventDescs[2] ="Mouse key released";
			EventNames[3] = "KeyDown";					EventDescs[3] ="Key pressed";
			EventNames[4] = "KeyUp";					EventDescs[4] ="Key released";
			EventNames[5] = "MouseEnter";				EventDescs[5] ="Mouse enters the object";
			EventNames[6] = "MouseLeave";				EventDescs[6] ="Mouse leaves the object";
			EventNames[7] = "Click";					EventDescs[7] ="Mouse click";
			EventNames[8] = "DoubleClick";				EventDescs[8] ="Mouse double click";
			EventNames[9] = "ValueChanged";				EventDescs[9] ="User selected a new date time";
			//Drag Drops
			EventNames[10] = "DragEnter";				EventDescs[10] = "Occurs when an object is dragged into the performer's bounds.";
			EventNames[11] = "DragOver";				EventDescs[11] = "Occurs when an object is dragged over the performer's bounds.";
			EventNames[12] = "DragLeave";				EventDescs[12] = "Occurs when an object is dragged out of the performer's bounds.";
			EventNames[13] = "DragDrop";				EventDescs[13] = "Occurs when a drag-and-drop operation is completed and data is dropped to the performer.";
			EventNames[14] = "DropMe";					EventDescs[14] = "Occurs when a drag-and-drop operation is completed and this performer is dropped to somewhere.";

			//Method definitions: 
			//Set date time	
			objMethods[IDM_SetDatetime]	= new clsMethod("SetDatetime","Set date time to a new value.",IDM_SetDatetime,1);
			objMethods[IDM_SetDatetime].setParamDesc(0,"Datetime","The date time to set.");
			objMethods[IDM_SetDatetime].setParameterType(0,new clsPropertyDesc(0,false,DateTime.Now));

			// Parameter 0 picks one of this performer's own properties (bRestrictToOwner).
			// Parameter 1 is the value, which DO reads with the chosen property's AdditionalID as
			// the key.
			objMethods[IDM_SetProp]	= new clsMethodSetProp("Set property","Change the property of this object",IDM_SetProp,2);
			objMethods[IDM_SetProp].setParamDesc(0,"Property","The property to change");
			clsPropPerformerPropDesc ppp = new clsPropPerformerPropDesc();
			ppp.bRestrictToOwner = true;
			ppp.nAttributes = 2;
			ppp.bAllowInPlaceEdit = false;
			objMethods[IDM_SetProp].setParameterType(0,ppp);
			objMethods[IDM_SetProp].setParamDesc(1,"Value","The value to set the property to");
			objMethods[IDM_SetProp].setParameterType(1,new clsPropertyDesc());

			//Move
			objMethods[IDM_Move]		= new clsMethod("Move","Move it to a new position.",IDM_Move,1);
			objMethods[IDM_Move].setParamDesc(0,"Point","The new location.");
			objMethods[IDM_Move].setParameterType(0,new clsPropPointDesc(0,false,new Point(0,0)));

			//Assign actions
			objMethods[IDM_AssignActs]=new clsMethod("AssignActions","Assign actions to an event.",IDM_AssignActs,2);
			objMethods[IDM_AssignActs].setParamDesc(0,"Event","The event to assign the actions to.");
			clsEventID eid = new clsEventID();
			clsPerformer tp = new clsPerformer();
			tp.ControlID = 0;tp.PageID = 0;//these are only for designtimes
			eid.EventID = IDE_Click;
			eid.EventOwner = tp;

			clsPropEventDesc ped = new clsPropEventDesc(0,false,eid);
			ped.bWritableEvent = false;
			objMethods[IDM_AssignActs].setParameterType(0,ped);
			objMethods[IDM_AssignActs].setParamDesc(1,"Actions","The action(s) to be assigned to the event.");
			objMethods[IDM_AssignActs].setParameterType(1,new clsPropActionsDesc(1,false,null));

			// Takes no parameters; DO calls BringToFront.
			objMethods[IDM_BringUp]=new clsMethod("BringToFront","Bring this control to the front of all other controls.",IDM_BringUp,0);
		}

		/// <summary>
		/// Turns an event ID into an EPevents slot, or -1. IDs 0 to 4 map to themselves, and any
		/// other ID has 95 subtracted and must land in 0 to 14. For example, 104 gives 9
		/// (ValueChanged), while 110 gives 15 and 50 gives -45, both of which return -1.
		/// </summary>
		public static int EventIDtoIndex(int ID)
		{
			int index =-1;
			switch(ID)
			{
				case 0:
					index = 0;
					break;
				case 1:
					index = 1;
					break;
				case 2:
					index = 2;
					break;
				case 3:
					index = 3;
					break;
				case 4:
					index = 4;
					break;

				default:
					index = ID-95;
					if(index <0 || index >=eventCount) index = -1;
					break;
			}

			return index;

		}

		#endregion

		#region Constructors and initializations

		public EPDateTime() 
		{
			Init();
		}
		

		/// <summary>
		/// Runs from both constructors, so a deserialized instance has descriptors, event wiring
		/// and the button before the serializer loads values. The button's first Left is taken from
		/// the default label width and corrected by OnSizeChanged afterwards.
		/// </summary>
		private void Init()
		{
			initPropertyTypes();
			initEvents();
			
			btDateTime = new Button();
			btDateTime.Parent = this;
			btDateTime.Width = 20;
			btDateTime.Height= 20;
			btDateTime.Top = 0;
			btDateTime.Text = "...";
			btDateTime.Left = Width-btDateTime.Width;
			btDateTime.BackColor = Color.FromArgb(255,236,233,216);
			btDateTime.Click +=new EventHandler(this.btDateTime_Click);
		}

		/// <summary>
		/// Gives every property slot its descriptor and default. The font property starts from the
		/// control's current ForeColor and Font, and Border from the current BorderStyle, so the
		/// property values match the control. Date down to WeekOfYear are read-only placeholders
		/// that the indexer recomputes on each read.
		/// </summary>
		private void initPropertyTypes()
		{
			propDescs[ID_Name] = new clsPropertyDesc(ID_Name,false,"");
			propDescs[ID_Name].bRuntimeReadOnly = true;
			propDescs[ID_Name].nAttributes = 1;
			propDescs[ID_Datetime] = new clsPropertyDesc(ID_Datetime,false,DateTime.Now);
			propDescs[ID_Left] = new clsPropertyDesc(ID_Left,true,0);
			propDescs[ID_Top] = new clsPropertyDesc(ID_Top,true,0);
			propDescs[ID_Width] = new clsPropertyDesc(ID_Width,true,100);
			propDescs[ID_Height] = new clsPropertyDesc(ID_Height,true,30);
			propDescs[ID_BKcolor] = new clsEPcolorDesc(ID_BKcolor,true,0);
			propDescs[ID_Forecolor] = new clsEPcolorDesc(ID_Forecolor,true,0);
			propDescs[ID_Align] = new clsPropTextAlignDesc(ID_Align,false,0);

			clsPropFont propFont = new clsPropFont();
			clsEPFont epFont = propFont.getValue() as clsEPFont;
			epFont.color = this.ForeColor;
			epFont.font = this.Font;
			propDescs[ID_Font] = new clsPropFontDesc(ID_Font,false,0);
			propDescs[ID_Font].objProperty = propFont;

			propDescs[ID_Border] = new clsPropBorderStyleDesc(ID_Border,false,0);
			propDescs[ID_Border].objProperty.setProperty(BorderStyle);
			propDescs[ID_AutoSize] = new clsPropBoolDesc(ID_AutoSize,false,false);
			propDescs[ID_RightToLeft] = new clsPropRightToLeftDesc(ID_RightToLeft,true,0);
			propDescs[ID_Enabled] = new clsPropBoolDesc(ID_Enabled,true,true);
			propDescs[ID_Cursor] = new clsPropCursorDesc(ID_Cursor,true,new EPCursor());
			propDescs[ID_Visible] = new clsPropBoolDesc(ID_Visible,true,true);
			propDescs[ID_TabOrder] = new clsPropertyDesc(ID_TabOrder,true,0);
			propDescs[ID_ReadOnly] = new clsPropBoolDesc(ID_ReadOnly,false,false);
			propDescs[ID_DataBind] = new PropDataBindDesc(ID_DataBind,false,null);
			propDescs[ID_Cultrue] = new clsPropBoolDesc(ID_Cultrue,false,true);

			//Drag/Drop related
			propDescs[ID_AllowDrop] = new clsPropBoolDesc(ID_AllowDrop,false,false);
			propDescs[ID_DropTypes] = new PropDropTypesDesc(ID_DropTypes,false,null);
			propDescs[ID_DropData] = new PropDropDataDesc(ID_DropData,false,null);
			propDescs[ID_DropData].bRuntimeReadOnly = true;
			propDescs[ID_DropData].bReadOnly = true;
			propDescs[ID_AllowDrag] = new clsPropBoolDesc(ID_AllowDrag,false,false);
			propDescs[ID_DragCursor] = new clsPropFileDesc(ID_DragCursor,false,"");
			((clsPropFileDesc)propDescs[ID_DragCursor]).sTitle = "Select drag cursor";
			((clsPropFileDesc)propDescs[ID_DragCursor]).sFilter = "Cursor|*.cur";
			propDescs[ID_NoDropCurs] = new clsPropFileDesc(ID_NoDropCurs,false,"");
			((clsPropFileDesc)propDescs[ID_NoDropCurs]).sTitle = "Select no-drop cursor";
			((clsPropFileDesc)propDescs[ID_NoDropCurs]).sFilter = "Cursor|*.cur";

			propDescs[ID_Format] = new clsPropertyDesc(ID_Format,false,"");
			propDescs[ID_ShowButton] = new clsPropBoolDesc(ID_ShowButton,false,true);
			propDescs[ID_Current] = new clsPropBoolDesc(ID_Current,false,false);
			propDescs[ID_Text] = new clsPropertyDesc(ID_Text,false,"");
			propDescs[ID_Text].bReadOnly = true;
			propDescs[ID_Text].bRuntimeReadOnly = true;
			propDescs[ID_RefreshRate] = new clsPropertyDesc(ID_Format,false,0L);
			propDescs[ID_Menu] = new clsPropMenuPerformerDesc(ID_Menu,false,null);
			propDescs[ID_ZOrder] = new clsPropertyDesc(ID_ZOrder,false,0);

			propDescs[ID_Date] = new clsPropertyDesc(ID_Date,false,DateTime.Now.Date);
			propDescs[ID_Date].bReadOnly = true;
			propDescs[ID_Date].bRuntimeReadOnly = true;
			propDescs[ID_Hour] = new clsPropertyDesc(ID_Text,false,0);
			propDescs[ID_Hour].bReadOnly = true;
			propDescs[ID_Hour].bRuntimeReadOnly = true;
			propDescs[ID_Minute] = new clsPropertyDesc(ID_Minute,false,0);
			propDescs[ID_Minute].bReadOnly = true;
			propDescs[ID_Minute].bRuntimeReadOnly = true;
			propDescs[ID_Second] = new clsPropertyDesc(ID_Second,false,0);
			propDescs[ID_Second].bReadOnly = true;
			propDescs[ID_Second].bRuntimeReadOnly = true;
			propDescs[ID_Ticks] = new clsPropertyDesc(ID_Ticks,false,0);
			propDescs[ID_Ticks].bReadOnly = true;
			propDescs[ID_Ticks].bRuntimeReadOnly = true;
			propDescs[ID_Month] = new clsPropertyDesc(ID_Month,false,0);
			propDescs[ID_Month].bReadOnly = true;
			propDescs[ID_Month].bRuntimeReadOnly = true;
			propDescs[ID_Year] = new clsPropertyDesc(ID_Year,false,0);
			propDescs[ID_Year].bReadOnly = true;
			propDescs[ID_Year].bRuntimeReadOnly = true;
			propDescs[ID_DayOfMonth] = new clsPropertyDesc(ID_DayOfMonth,false,1);
			propDescs[ID_DayOfMonth].bReadOnly = true;
			propDescs[ID_DayOfMonth].bRuntimeReadOnly = true;
			propDescs[ID_DayOfWeek] = new PropWeekDayDesc(ID_DayOfWeek,false,1);
			propDescs[ID_DayOfWeek].bReadOnly = true;
			propDescs[ID_DayOfWeek].bRuntimeReadOnly = true;
			propDescs[ID_DayOfYear] = new clsPropertyDesc(ID_DayOfYear,false,1);
			propDescs[ID_DayOfYear].bReadOnly = true;
			propDescs[ID_DayOfYear].bRuntimeReadOnly = true;
			propDescs[ID_WeekOfYear] = new clsPropertyDesc(ID_WeekOfYear,false,1);
			propDescs[ID_WeekOfYear].bReadOnly = true;
			propDescs[ID_WeekOfYear].bRuntimeReadOnly = true;
			propDescs[ID_WeekRule] = new PropWeekRuleDesc(ID_WeekRule,false,CalendarWeekRule.FirstDay);
			propDescs[ID_FirstWeekDay] = new PropWeekDayDesc(ID_FirstWeekDay,false,DayOfWeek.Sunday);
			propDescs[ID_Dock] = new PropDockStyleDesc(ID_Dock,false,DockStyle.None);

			clsProperty.AssignOwner(this);
		}

		/// <summary>
		/// Only the first nine events are hooked to Control events. ValueChanged and the drag
		/// events are raised by code elsewhere in the class.
		/// </summary>
		private void initEvents()
		{
			//Mouse events
			EPevents[0] = eMouseDown;
			EPevents[1] = eMouseMove;
			EPevents[2] = eMouseUp;
			//Key events
			EPevents[3] = eKeyDown;
			EPevents[4] = eKeyUp;
			EPevents[5] = eMouseEnter;
			EPevents[6] = eMouseLeave;
			EPevents[7] = eMouseClick;
			EPevents[8] = eMouseDblClick;
			EPevents[9] = eMouseValueChange;
			//Drag drop events
			EPevents[10] = eDragEnter;
			EPevents[11] = eDragOver;
			EPevents[12] = eDragLeave;
			EPevents[13] = eDragDrop;
			EPevents[14] = eDropMe;

			//register events;
			this.MouseDown += eMouseDown.epMouseHandler;
			this.MouseMove += eMouseMove.epMouseHandler;
			this.MouseUp += eMouseUp.epMouseHandler;
			this.KeyDown += eKeyDown.epKeyHandler;
			this.KeyUp += eKeyUp.epKeyHandler;
			this.MouseEnter += eMouseEnter.epHandler;
			this.MouseLeave += eMouseLeave.epHandler;
			this.Click += eMouseClick.epHandler;
			this.DoubleClick += eMouseDblClick.epHandler;
		}

		/// <summary>
		/// The index must be 0 to 14, or the array store throws.
		/// </summary>
		public void SetEventObject(int index, IEvent ev)
		{
			EPevents[index] = ev;
		}

		#endregion

		#region Interfaces

		#region IPerformer Interface

		public short Version
		{
			get{return VERSION;}
		}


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

		public int ParentID
		{	get{return nParentID;}
			set{nParentID = value;}
		}

		/// <summary>
		/// Re-running the DataBind branch registers onRowIndexChange again with the current
		/// DataBind.
		/// </summary>
		public void OnRebindData()
		{
			//rebind the colum name
			bool bb = false;
			((IProperties)this).OnPropertyChange(ID_DataBind,null,ref bb);
		}

		/// <summary>
		/// Re-applying Font pushes the stored font and its color back onto the control.
		/// </summary>
		public void OnLanguageChange()
		{
			bool bb = false;
			((IProperties)this).OnPropertyChange(ID_Font,null,ref bb);
		}

		/// <summary>
		/// Stores the current time as the value and marks the instance loaded, which lets later
		/// Z-order changes reorder the form.
		/// </summary>
		public void setDefault()
		{
			String s= ((Iepid)this).InstanceName;
			propDescs[ID_Name].objProperty.setProperty(s);
			DateTime n = DateTime.Now;
			DateTimeValue=n;
			bLoaded = true;
		}

		/// <summary>
		/// Pushes every stored value except Name onto the control, in index order. ReadOnly (17)
		/// comes before ShowButton (27) and CurrentTime (28), which recompute button visibility
		/// last. DataBind (18) registers the row callback, and RefreshRate (30) starts the timer if
		/// positive.
		/// </summary>
		public void OnDeserialize()
		{
			try
			{
				bool bb=false;
				for(int i=1;i<PropertyCount;i++)
					((IProperties)this).OnPropertyChange(i,null,ref bb);
			}
			catch{}
			bLoaded = true;
		}

		public void setRunData(string dataName,object data)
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
		/// Stops the refresh timer so no more callbacks reach a closing control.
		/// </summary>
		public void OnClosing()
		{
			if(tm!=null)
			{
				tm.Dispose();
				tm = null;
			}
		}

		public int getMethodCount()
		{
			return MethodCount;
		}

		/// <summary>
		/// The method objects are shared statics. Each call binds the requested one and its
		/// parameter types to this instance and reloads its name and description from the UI-text
		/// tables, so the text follows the current language. Out-of-range indexes return null.
		/// </summary>
		public clsMethod getMethod(int Index)
		{
			if (Index >= 0 && Index < objMethods.Length)
			{
				objMethods[Index].owner = this;
				for(int i=0;i<objMethods[Index].ParamCount;i++)
					objMethods[Index].getParameterType(i).SetOwner(this);

				objMethods[Index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod,(ushort)Index),clsAppGlobals.objUIText.GetText(objUIMethodDesc,(ushort)Index));
				return objMethods[Index];
			}

			return null;

		}
		public System.Windows.Forms.DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
		{
			return DialogResult.Retry;
		}

		public void OnSetMethodParameter(clsMethod Method)
		{
		}

		/// <summary>
		/// Dispatches an action by its method ID. Any exception is passed to NotifyException
		/// instead of escaping.
		/// </summary>
		public void DO(clsAction objAction,object sender,EPSTDEventArgs e)
		{
			try
			{
				switch (objAction.nMethodID)
				{
					case IDM_SetDatetime:
					{
						// A null value is ignored. The new value is stored and shown but not
						// written to a bound row, and ValueChanged is not raised.
						object objData = objAction.methodParams[0].getCoreValue();
						if(objData !=null)
						{
							DateTime tm = clsProperty.ToDateTime(objData);
							propDescs[ID_Datetime].objProperty.setProperty(tm);
							showDate();
						}
						break;
					}
					case IDM_SetProp:
					{
						clsPropPerformerProp pp = objAction.methodParams[0] as clsPropPerformerProp;
						clsPerformerProp p = objAction.methodParams[0].getValue() as clsPerformerProp;
						if(p!=null && pp!=null)
						{
							((IProperties)this).setProperty(p.PropertyID,p.AdditionalID,objAction.methodParams[1].getCoreValue(p.AdditionalID));
						}

						break;
					}
					case IDM_Move:
					{
						// A parameter that is not a Point makes the cast throw; the throw is
						// swallowed here and the control does not move.
						try
						{
							Point pPos = (Point)objAction.methodParams[0].getCoreValue();
							this.Location = pPos;
							this.Refresh();
						}
						catch{}
						break;
					}

					case IDM_AssignActs:
					{
						clsEventID eid = objAction.methodParams[0].getCoreValue() as clsEventID;
						if(eid!=null)
						{
							clsPerformerActions acts = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
							if(acts!=null)
							{
								// The event comes from its ID. The global loader builds the task
								// from the action ID, and bIsTask is passed negated; the task is
								// attached to the event's base event.
								IEvent ev = ((IPerformer)this).getEventByID(eid.EventID);
								if(ev!=null && clsAppGlobals.OnLoadEventHandler!=null)
								{
									clsTask t = clsAppGlobals.OnLoadEventHandler(!acts.bIsTask,acts.ActionID);
									ev.getBaseEvent().setTask(t);
								}
							}
						}
						break;
					}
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

		public int getEventCount()
		{
			return eventCount;
		}

		public IEvent getEventByIndex(int Index)
		{
			if (Index >= 0 && Index < EPevents.Length)
				return EPevents[Index];

			return null;
		}

		public IEvent getEventByID(int eventID)
		{
			// Uses EventIDtoIndex, so only IDs 0 to 4 and 100 to 109 resolve.
			int index = EventIDtoIndex(eventID);
			if(index>=0 && index < EPevents.Length)
				return EPevents[index];
			return null;
		}

		public string getEventNameByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);
			if(index>=0 && index < EventNames.Length)
				return clsAppGlobals.objUIText.GetText(objUIEvent,(ushort)index);
			return null;
		}

		public string getEventDescByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);
			if(index>=0 && index < EventDescs.Length)
				return clsAppGlobals.objUIText.GetText(objUIEventDesc,(ushort)index);
			return null;
		}


		#endregion

		#region Iepid Interface

		public string StaticTypeName
		{
			// Returns the possibly translated text, not TYPENAME.
			get{return clsAppGlobals.objUIText.GetText(objUIType,0);}
			set{TYPENAME = value;}
		}

		public string StaticCategory
		{
			get{return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes,(ushort)5);}
		}

		public string StaticParentCategory
		{
			get{return "";}
		}

		public string StaticDescription
		{
			get{return clsAppGlobals.objUIText.GetText(objUIType,1);}//performer type description
			set{sDesc=value;}
		}

		/// <summary>
		/// Falls back to the shared DefImg while no instance image is set.
		/// </summary>
		public Image ImageIcon
		{
			get
			{
				if(instImg!=null)
					return instImg;
				return DefImg;
			}
			set
			{
				instImg = value;
			}
		}
		/// <summary>
		/// A null stored name reads as an empty string. Setting the name marks the instance
		/// changed, which takes effect only in design mode.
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
			get{return nID;}
			set{nID=value;}
		}

		#endregion

		#region IProperties Interface

		public int Count
		{
			get{return PropertyCount;}
		}

		public string GetPropertyName(int index)
		{
			if (index >= 0 && index < PROPNames.Length)
				return clsAppGlobals.objUIText.GetText(objUIProperty,(ushort)index);

			return "";
		}

		public string GetPropertyDesc(int index)
		{
			if (index >= 0 && index < PROPDescs.Length)
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc,(ushort)index);
			return "";
		}

		/// <summary>
		/// Returns the descriptor after refreshing it. Layout, color and state properties are
		/// copied from the live control, so moves made by the user or by docking show up. Datetime
		/// becomes Now when CurrentTime is on, and it takes its read-only flag from ReadOnly. The
		/// date parts are computed from this[ID_Datetime], so they follow the clock too. An index
		/// outside 0 to 46 returns null.
		/// </summary>
		public clsPropertyDesc this[int index]
		{
			get
			{
				clsPropertyDesc ret=null;

				if(index >=0 && index <propDescs.Length)
					ret = propDescs[index];

				switch(index)
				{

					case ID_Left:
						propDescs[ID_Left].objProperty.setProperty(base.Location.X);
						ret = propDescs[ID_Left];
						break;

					case ID_Top:
						propDescs[ID_Top].objProperty.setProperty(base.Location.Y);
						ret = propDescs[ID_Top];
						break;

					case ID_Width:
						propDescs[ID_Width].objProperty.setProperty(base.Size.Width);
						ret = propDescs[ID_Width];
						break;

					case ID_Height:
						propDescs[ID_Height].objProperty.setProperty(base.Size.Height);
						ret = propDescs[ID_Height];
						break;

					case ID_BKcolor:
						propDescs[ID_BKcolor].objProperty.setProperty(BackColor);
						ret = propDescs[ID_BKcolor];
						break;

					case ID_Forecolor:
						propDescs[ID_Forecolor].objProperty.setProperty(ForeColor);
						ret = propDescs[ID_Forecolor];
						break;

					case ID_Border:
						propDescs[ID_Border].objProperty.setProperty(BorderStyle);
						ret = propDescs[ID_Border];
						break;

					case ID_AutoSize:
						propDescs[ID_AutoSize].objProperty.setProperty(AutoSize);
						ret = propDescs[ID_AutoSize];
						break;

					case ID_RightToLeft:
						propDescs[ID_RightToLeft].objProperty.setProperty(this.RightToLeft);
						ret = propDescs[ID_RightToLeft];
						break;

					case ID_Enabled:
						propDescs[ID_Enabled].objProperty.setProperty(Enabled);
						ret = propDescs[ID_Enabled];
						break;
						
				case ID_Datetime:

					if(clsProperty.ToBool(propDescs[ID_Current].objProperty.getCoreValue()))
					{
						ret.objProperty.setProperty(DateTime.Now);
					}
					ret.bReadOnly = clsProperty.ToBool(propDescs[ID_ReadOnly].objProperty.getCoreValue());

					break;

				// showDate renders fresh text first, so the returned Text reflects the latest
				// value and format.
				case ID_Text:
					showDate();
					ret.objProperty.setProperty(Text);
					break;

				case ID_Date:
				{
					// For 17 Aug 2000 16:32:32 the parts are Hour 16, Minute 32, Month 8, Day 17,
					// DayOfWeek Thursday and DayOfYear 230 (213 days through July plus 17).
					DateTime tm = clsProperty.ToDateTime(this[ID_Datetime].objProperty.getCoreValue());
					ret.objProperty.setProperty(tm.Date);
					break;
				}
				case ID_Hour:
				{
					DateTime tm = clsProperty.ToDateTime(this[ID_Datetime].objProperty.getCoreValue());
					ret.objProperty.setProperty(tm.Hour);
					break;
				}
				case ID_Minute:
				{
					DateTime tm = clsProperty.ToDateTime(this[ID_Datetime].objProperty.getCoreValue());
					ret.objProperty.setProperty(tm.Minute);
					break;
				}
				case ID_Second:
				{
					DateTime tm = clsProperty.ToDateTime(this[ID_Datetime].objProperty.getCoreValue());
					ret.objProperty.setProperty(tm.Second);
					break;
				}
				case ID_Ticks:
				{
					DateTime tm = clsProperty.ToDateTime(this[ID_Datetime].objProperty.getCoreValue());
					ret.objProperty.setProperty(tm.Ticks);
					break;
				}
				case ID_Month:
				{
					DateTime tm = clsProperty.ToDateTime(this[ID_Datetime].objProperty.getCoreValue());
					ret.objProperty.setProperty(tm.Month);
					break;
				}
				case ID_Year:
				{
					DateTime tm = clsProperty.ToDateTime(this[ID_Datetime].objProperty.getCoreValue());
					ret.objProperty.setProperty(tm.Year);
					break;
				}
				case ID_DayOfMonth:
				{
					DateTime tm = clsProperty.ToDateTime(this[ID_Datetime].objProperty.getCoreValue());
					ret.objProperty.setProperty(tm.Day);
					break;
				}
				case ID_DayOfWeek:
				{
					DateTime tm = clsProperty.ToDateTime(this[ID_Datetime].objProperty.getCoreValue());
					ret.objProperty.setProperty(tm.DayOfWeek);
					break;
				}
				case ID_DayOfYear:
				{
					DateTime tm = clsProperty.ToDateTime(this[ID_Datetime].objProperty.getCoreValue());
					ret.objProperty.setProperty(tm.DayOfYear);
					break;
				}
				case ID_WeekOfYear:
				{
					DateTime tm = clsProperty.ToDateTime(this[ID_Datetime].objProperty.getCoreValue());
					// Uses the calendar of the current thread culture, with the stored WeekRule
					// and FirstWeekDay. With FirstDay and Sunday, 2000 starts on a Saturday that
					// forms week 1. Week 2 begins Sunday 2 Jan, so Thursday 17 Aug falls in week
					// 34.
					ret.objProperty.setProperty(System.Threading.Thread.CurrentThread.CurrentCulture.Calendar.GetWeekOfYear(tm,PropWeekRule.ToWeekRule(this[ID_WeekRule].objProperty.getCoreValue()),PropWeekDay.ToWeekDay(this[ID_FirstWeekDay].objProperty.getCoreValue())));
					break;
				}

				default:
					if (index >= 0 && index < propDescs.Length)
						ret = propDescs[index];
					break;
				}

				return ret;
			}
		}


		/// <summary>
		/// Unlike the indexer, returns the stored descriptor as is, without any refresh.
		/// </summary>
		public clsPropertyDesc GetDescObject(int index)
		{
			if (propDescs != null && index >= 0 && index < propDescs.Length)
				return propDescs[index];
			return null;

		}


		/// <summary>
		/// Applies the value already stored in propDescs[index] to the control; rawData is not
		/// read. Any exception in a branch is swallowed, and in design mode every in-range call
		/// marks the instance dirty.
		/// </summary>
		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			if(index >=0 && index < PropertyCount)
			{
				try
				{
					object oData = propDescs[index].objProperty.getCoreValue();
					switch(index)
					{
						// The converted value is stored back, shown, and written to the bound row.
						case ID_Datetime:
							if(oData != null)
							{
								DateTime dt = clsProperty.ToDateTime(oData);
								propDescs[ID_Datetime].objProperty.setProperty(dt);
								showDate();
								setDataField(dt);
							}
							break;

						case ID_Left:
							if(oData != null)
								base.Left = clsProperty.ToInt(oData);
							break;
						case ID_Top:
							if(oData != null)
								base.Top = clsProperty.ToInt(oData);
							break;
						case ID_Width:
							if(oData != null)
								base.Width = clsProperty.ToInt(oData);
							break;
						case ID_Height:
							if(oData != null)
								base.Height = clsProperty.ToInt(oData);
							break;

						case ID_BKcolor:
							if(oData != null)
								this.BackColor = clsProperty.ToColor(oData);
							break;

						case ID_Forecolor:

							if(oData != null)
							{
								// The font property carries its own color, so it is kept in step
								// with ForeColor. Otherwise a later Font re-apply would restore
								// the old color.
								clsPropFont pp = propDescs[ID_Font].objProperty as clsPropFont;
								clsEPFont fnt = pp.getValue() as clsEPFont;
								fnt.color = clsProperty.ToColor(oData);
								this.ForeColor = fnt.color;
							}
							break;

						case ID_Align:
							if(oData != null)
								TextAlign = clsPropTextAlign.ToContentAlignment(oData);
							break;
						case ID_Font:
							if(oData != null)
							{
								clsEPFont ft = clsPropFont.ToEPFont(oData);
								this.ForeColor = ft.color;
								this.Font = ft.font;
							}
							break;
						case ID_Border:
							if(oData != null)
								BorderStyle = clsPropBorderStyle.ToBorderStyle(oData);
							break;
						case ID_AutoSize:
							if(oData != null)
								AutoSize  = clsProperty.ToBool(oData);
							break;
						case ID_RightToLeft:
							if(oData != null)
								this.RightToLeft = clsPropRightToLeft.ToRightToLeft(oData);
							break;

						case ID_Enabled:
							// Enabled, Cursor and Visible are applied only in run mode, so the
							// designer keeps every control visible and usable.
							if(clsAppGlobals.RunMode && oData !=null)
								base.Enabled = clsProperty.ToBool(oData);
							break;

						case ID_Cursor:
							if(oData !=null && clsAppGlobals.RunMode)
								this.Cursor = clsPropCursor.ToEPCursor(oData).cur;
							break;

						case ID_Visible:
							if(clsAppGlobals.RunMode && oData !=null)
								Visible  = clsProperty.ToBool(oData);
							break;

						case ID_TabOrder:
							if(oData !=null)
								base.TabIndex = clsProperty.ToInt(oData);
							break;

						case ID_ReadOnly:
							// All three branches use one rule: the button shows only when
							// ShowButton is on and both ReadOnly and CurrentTime are off. For
							// example, ShowButton on, ReadOnly off and CurrentTime on hides it.
							if(clsProperty.ToBool(oData))
								btDateTime.Visible = false;
							else
								btDateTime.Visible = clsProperty.ToBool(propDescs[ID_ShowButton].objProperty.getCoreValue()) && !clsProperty.ToBool(propDescs[ID_Current].objProperty.getCoreValue());
							break;

						case ID_DataBind:
						{
							// The direct cast throws on a value of another type; the outer catch
							// absorbs it.
							DataBind db = (DataBind)propDescs[ID_DataBind].objProperty.getCoreValue();
							if(db!=null)
							{
								db.SetOnRowChange(new fnOnRowIndexChange(onRowIndexChange));
							}
							break;
						}

						case ID_Cultrue:
							showDate();
							break;

						case ID_AllowDrop:
							// In design mode drops are always enabled, whatever the property says.
							if(clsAppGlobals.RunMode)
								this.AllowDrop = clsProperty.ToBool(propDescs[ID_AllowDrop].objProperty.getValue());
							else
								this.AllowDrop = true;
							break;

						case ID_DropTypes:
							((PropDropDataDesc)propDescs[ID_DropData]).dataTypes = PropDropTypes.ToDropTypes(propDescs[index].objProperty.getCoreValue());
							break;

						case ID_Format:
						{
							showDate();
							break;
						}

						case ID_ShowButton:
							btDateTime.Visible = clsProperty.ToBool(oData) && !clsProperty.ToBool(propDescs[ID_ReadOnly].objProperty.getCoreValue()) && !clsProperty.ToBool(propDescs[ID_Current].objProperty.getCoreValue());
							break;

						case ID_Current:
							btDateTime.Visible = !clsProperty.ToBool(oData) && !clsProperty.ToBool(propDescs[ID_ReadOnly].objProperty.getCoreValue()) && clsProperty.ToBool(propDescs[ID_ShowButton].objProperty.getCoreValue());
							showDate();
							break;

						case ID_RefreshRate:
						{
							// Values of 0 or less stop the timer. A positive value is both the
							// first delay and the period in milliseconds, so 1000 redraws once a
							// second. The timer runs whatever CurrentTime says; with CurrentTime
							// off it just redraws the stored value.
							long tt = clsProperty.ToLong(oData);
							if(tt <=0)
							{
								if(tm!=null)
								{
									tm.Dispose();
									tm=null;
								}
							}
							else
							{
								if(tm!=null)
								{
									tm.Change(tt,tt);
								}
								else
								{
									tm = new System.Threading.Timer(new TimerCallback(onTimerCall),this,tt,tt);
								}
							}
							break;
						}

						case ID_Menu:
						{
							IMenu	menu = null;

							// A missing performer or one that is not an IMenu clears the context
							// menu.
							clsPropPerformer pp = propDescs[ID_Menu].objProperty as clsPropPerformer;
							if(pp!=null)
								menu = pp.Performer as IMenu;
							if(menu!=null)
								this.ContextMenu = menu.CreateMenus(MenuType.ContextMenu) as ContextMenu;
							else
								this.ContextMenu = null;

							this.Refresh();
							break;
						}
						case ID_ZOrder:
							ZOrder = clsProperty.ToInt(propDescs[ID_ZOrder].objProperty.getCoreValue());
							// Before loading completes, only the number is stored. This keeps
							// deserialization from reordering the form halfway through.
							if(bLoaded)
							{
								EPForm frm = FindForm() as EPForm;
								if(frm!=null && !frm.IsDisposed)
									frm.SetZOrders();
							}
							break;
						case ID_Dock:
							this.Dock = PropDockStyle.ToDockStyle(oData);
							break;
					}

					if(!clsAppGlobals.RunMode)
					{
						bDirty = true;
					}
				}
				catch{}
			}

		}

		public bool Changed
		{
			get
			{
				return bDirty;
			}
			set
			{
				// Run-mode assignments are ignored.
				if(!clsAppGlobals.RunMode)
				{
					bDirty = value;
				}
			}
		}

		/// <summary>
		/// Multi-valued properties are stored under a key. OnPropertyChange runs only when the
		/// store returns true, so the value is applied to the control only then.
		/// </summary>
		public void setProperty(int index,object key,object oValue)
		{
			if(index>=0 && index < propDescs.Length)
			{
				bool bb ;
				if(propDescs[index].objProperty.IsMultipleValued())
				{
					bb = propDescs[index].objProperty.setProperty(key,oValue);
				}
				else
				{
					bb= propDescs[index].objProperty.setProperty(oValue);
				}
				
				if(bb)
				{
					bool bReload = false;
					OnPropertyChange(index,oValue,ref bReload);
				}
			}
		}

		public object getProperty(int index,object key)
		{
			// Reads through the indexer, so live and derived values are refreshed before the value
			// is returned.
			clsPropertyDesc pd = this[index];

			if(pd != null)
			{
				if(pd.objProperty.IsMultipleValued())
					return pd.objProperty.getCoreValue(key);
				else
					return pd.objProperty.getCoreValue();
			}

			return null;
		}

		#endregion

		#region ISerializable Members

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			clsPerformerSerializer ss = new clsPerformerSerializer(this);
			ss.Save(info,context);
		}

		/// <summary>
		/// Init must come first so the descriptors exist for Load to fill. Pushing the loaded
		/// values onto the control is OnDeserialize's job.
		/// </summary>
		protected EPDateTime(SerializationInfo info, StreamingContext context)
		{
			Init();

			clsPerformerSerializer ss = new clsPerformerSerializer(this);
			ss.Load(info,context);
		}

		#endregion

		#region IUIResource Members

		//UI Texts
		private static clsUIMessages	objUIType	= null;
		private static clsUIMessages	objUIProperty	= null;
		private static clsUIMessages	objUIPropertyDesc= null;
		private static clsUIMessages	objUIEvent	= null;
		private static clsUIMessages	objUIEventDesc	= null;
		private static clsUIMessages	objUIMethod	= null;
		private static clsUIMessages	objUIMethodDesc	= null;

		/// <summary>
		/// Builds one text table each for the type, property names and descriptions, event names
		/// and descriptions, and method names and descriptions. Each table is seeded with the
		/// English defaults so that lookups by index return something before a translation loads.
		/// </summary>
		private static void InitUIRes()
		{
			objUIType = new clsUIMessages(2,CatID,TYPENAME,0,TYPENAME);
			objUIType.SetDefault(0,TYPENAME);
			objUIType.SetDefault(1,sDesc);

			objUIProperty = new clsUIMessages(PropertyCount,CatID,TYPENAME,100,"Properties");
			objUIPropertyDesc = new clsUIMessages(PropertyCount,CatID,TYPENAME,300,"Property descriptions");
			for(ushort i=0 ;i< PropertyCount ;i++)
			{
				objUIProperty.SetDefault(i,PROPNames[i]);
				objUIPropertyDesc.SetDefault(i,PROPDescs[i]);
			}

			objUIEvent = new clsUIMessages((ushort)eventCount,CatID,TYPENAME,600,"Events");
			objUIEventDesc = new clsUIMessages((ushort)eventCount,CatID,TYPENAME,800,"Event descriptions");
			for(ushort i=0 ;i< eventCount ;i++)
			{
				objUIEvent.SetDefault(i,EventNames[i]);
				objUIEventDesc.SetDefault(i,EventDescs[i]);
			}

			objUIMethod = new clsUIMessages(MethodCount,CatID,TYPENAME,1000,"Method");
			objUIMethodDesc = new clsUIMessages(MethodCount,CatID,TYPENAME,1200,"Method descriptions");
			for(ushort i=0 ;i< MethodCount ;i++)
			{
				objUIMethod.SetDefault(i,objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i,objMethods[i].MethodDesc);
			}

		}

		/// <summary>
		/// The seven tables come back in the same order InitUIRes builds them.
		/// </summary>
		public IUIText[] GetUITexts()
		{
			IUIText[] ret = new IUIText[7];
			ret[0] = objUIType;
			ret[1] = objUIProperty;
			ret[2] = objUIPropertyDesc;
			ret[3] = objUIEvent;
			ret[4] = objUIEventDesc;
			ret[5] = objUIMethod;
			ret[6] = objUIMethodDesc;
			return ret;
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// Creates an instance with fresh defaults, then replaces each property value with a Clone2
		/// copy of this one's. Nothing here pushes the copied values onto the clone's control, so
		/// position, colors and similar settings apply only once OnPropertyChange runs for them.
		/// </summary>
		public object Clone()
		{
			EPDateTime c = new EPDateTime();

			for(int i = 0, pcount = ((IProperties)this).Count; i < pcount; i++)
				c.GetDescObject(i).objProperty = this.GetDescObject(i).objProperty.Clone2();

			return c;
		}

		#endregion

		#endregion

		#region Drag and drop

		protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
		{
			
			// The cursors come from OnMouseMove. The drag cursor shows while Move is allowed, and
			// the no-drop cursor shows otherwise.
			if(UsecustomerCursor)
			{
				e.UseDefaultCursors = false;
				if((e.Effect & DragDropEffects.Move) == DragDropEffects.Move)
					Cursor.Current = this.MyNormalCursor;
				else
					Cursor.Current = this.MyNoDropCursor;
			}
		}


		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if(e.Button == MouseButtons.Left)
				dragBoxFromMouseDown = new Rectangle(new Point(e.X - SystemInformation.DragSize.Width / 2, e.Y - SystemInformation.DragSize.Height / 2), SystemInformation.DragSize);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			// Dragging happens only at run time and with AllowDrag on.
			if(clsAppGlobals.RunMode && clsProperty.ToBool(propDescs[ID_AllowDrag].objProperty.getCoreValue()))
			{
				// A drag starts only when the left button is held and the mouse has left
				// dragBoxFromMouseDown, set on left button down and reset on mouse up.
				if(((int)e.Button & (int)MouseButtons.Left) == (int)MouseButtons.Left)
				{
					if (dragBoxFromMouseDown != Rectangle.Empty && !dragBoxFromMouseDown.Contains(e.X,e.Y))
					{
						try
						{
							// An empty or missing cursor file makes the Cursor constructor throw.
							// Custom cursors are then turned off for this drag.
							MyNormalCursor =new Cursor(clsProperty.ToString( propDescs[ID_DragCursor].objProperty.getCoreValue()));
							MyNoDropCursor = new Cursor(clsProperty.ToString( propDescs[ID_NoDropCurs].objProperty.getCoreValue()));

							UsecustomerCursor = true;
						}
						catch
						{
							UsecustomerCursor = false;
						}

						try
						{
							screenOffset = SystemInformation.WorkingArea.Location;

							DataObject obj2Drag = new DataObject();
							obj2Drag.SetData("performer",this);

							// DoDragDrop returns only when the drag ends. Targets find this
							// control under the "performer" format that GotDragData checks. Any
							// effect other than None raises DropMe on this source.
							DragDropEffects dde = DoDragDrop(obj2Drag,DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll);

							if(dde!=DragDropEffects.None)
								eDropMe.epHandler(this,new EventArgs());
						}
						finally
						{
							// Dispose of the cursors since they are no longer needed.
							if (MyNormalCursor != null)
								MyNormalCursor.Dispose();

							if (MyNoDropCursor != null)
								MyNoDropCursor.Dispose();

						}
					}
				}

			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			// Reset the drag rectangle when the mouse button is raised.            
			dragBoxFromMouseDown = Rectangle.Empty;

		}


		/// <summary>
		/// Decides whether the dragged data matches DropTypes, and with drop true also raises
		/// DragDrop. DropData is stored before the check, so drag event handlers can read it even
		/// for rejected data. An empty DropTypes list rejects everything.
		/// </summary>
		protected bool GotDragData(DragEventArgs e,bool drop)
		{
			bool ret = false;

			DropTypes dropTypes = PropDropTypes.ToDropTypes(propDescs[ID_DropTypes].objProperty.getCoreValue());

			if(dropTypes.Count<=0)
				return ret;

			String[] formats = e.Data.GetFormats();

			if(formats == null)
				return ret;

			for(int i=0;i<formats.Length;i++)
			{
				string format = formats[i];
				// The first FileDrop format found settles the result. It reports whether any path
				// is an existing file and whether any is an existing folder. DropTypes is then
				// scanned in order, and the first match wins: FILE and FILES accept when a file is
				// present, FOLDER and FOLDERS when a folder is present. For example, one folder
				// with [FILE, FOLDER] is accepted as FOLDER.
				if(format =="FileDrop")
				{
					bool bDir = false;
					bool bFile = false;
					object oo = e.Data.GetData(formats[i]);
					DropData dd = new DropData();
					dd.dropType = new DropType();
					dd.data = oo;
					propDescs[ID_DropData].objProperty.setProperty(dd);
					if(oo!=null)
					{
						string[] sss = oo as string[];
						if(sss!=null && sss.Length>0)
						{
							for(int j=0;j<sss.Length;j++)
							{
								if(!bFile && System.IO.File.Exists(sss[j])) bFile = true;
								if(!bDir && System.IO.Directory.Exists(sss[j])) bDir = true;

							}
						}
					}

					for(int j=0;j<dropTypes.Count;j++)
					{
						if(dropTypes[j] == enumDroptype.FILE)
						{
							if(bFile)
							{
								if(drop)
								{
									dd.dropType.droptype = enumDroptype.FILE;
									eDragDrop.epHandler(this,new EventArgs());
								}
								return true;
							}
						}
						if(dropTypes[j] == enumDroptype.FOLDER)
						{
							if(bDir)
							{
								if(drop)
								{
									dd.dropType.droptype = enumDroptype.FOLDER;
									eDragDrop.epHandler(this,new EventArgs());
								}

								return true;
							}
						}
						if(dropTypes[j] == enumDroptype.FILES)
						{
							if(bFile)
							{
								if(drop)
								{
									dd.dropType.droptype = enumDroptype.FILES;
									eDragDrop.epHandler(this,new EventArgs());
								}
								return true;
							}
						}

						if(dropTypes[j] == enumDroptype.FOLDERS)
						{
							if(bDir)
							{
								if(drop)
								{
									dd.dropType.droptype = enumDroptype.FOLDERS;
									eDragDrop.epHandler(this,new EventArgs());
								}
								return true;
							}
						}
					}

					return false;
				}

				// A performer is accepted only when its data is an IPerformer and PERFORMER
				// appears in DropTypes.
				if(format == "performer")
				{
					IPerformer objData = e.Data.GetData(format) as IPerformer;
					DropData dd = new DropData();
					dd.dropType = new DropType();
					dd.data = objData;
					propDescs[ID_DropData].objProperty.setProperty(dd);
					if(objData!=null)
					{
						for(int j=0;j<dropTypes.Count;j++)
						{
							if(dropTypes[j] == enumDroptype.PERFORMER)
							{
								if(drop)
								{
									dd.dropType.droptype = enumDroptype.PERFORMER;
									eDragDrop.epHandler(this,new EventArgs());
								}
								return true;
							}
						}
					}
				}

			}

			return ret;
		}

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			if(clsAppGlobals.RunMode)
			{
				if(clsProperty.ToBool(propDescs[ID_AllowDrop].objProperty.getCoreValue()))
				{
					// The DragDrop event fires inside GotDragData. Clearing bDragEnter afterwards
					// keeps a later DragLeave from being raised.
					if(GotDragData(drgevent,true))
					{
						bDragEnter = false;
					}
				}
				else
					base.OnDragDrop (drgevent);
			}
			else
				base.OnDragDrop (drgevent);
		}

		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			if(clsAppGlobals.RunMode)
			{
				if(clsProperty.ToBool(propDescs[ID_AllowDrop].objProperty.getCoreValue()))
				{
					// The effect is set and DragEnter raised only for accepted data, which also
					// arms DragLeave.
					if(GotDragData(drgevent,false))
					{
						bDragEnter = true;

						drgevent.Effect = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll;
						eDragEnter.epHandler(this,new EventArgs());
					}
				}
				else
					base.OnDragEnter (drgevent);
			}
			else
				base.OnDragEnter(drgevent);
		}

		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave (e);

			if(bDragEnter)
			{
				bDragEnter = false;
				eDragLeave.epHandler(this,e);
			}
		}

		protected override void OnDragOver(DragEventArgs drgevent)
		{
			if(clsAppGlobals.RunMode)
			{
				if(clsProperty.ToBool(propDescs[ID_AllowDrop].objProperty.getCoreValue()))
				{
					// Re-checked on every move, so DragOver is raised repeatedly while accepted
					// data hovers.
					if(GotDragData(drgevent,false))
					{
						drgevent.Effect = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll;
						eDragOver.epHandler(this,new EventArgs());

					}
				}
				else
					base.OnDragOver (drgevent);
			}
			else
				base.OnDragOver (drgevent);
		}

		#endregion

		#region Z-order

		/// <summary>
		/// A plain field that the ID_ZOrder branch of OnPropertyChange sets from the property
		/// value.
		/// </summary>
		public int ZOrder
		{
			get
			{
				return zorder;
			}
			set
			{
				zorder = value;
			}
		}

		#endregion

		public string DistributionFiles()
		{
			return "";
		}

	}

}
