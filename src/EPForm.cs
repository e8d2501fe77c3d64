/*
 * Implements a page: a Windows Forms window that a host drives by number rather than by member
 * name. Properties, events and methods sit in tables indexed by the ID_, IDE_ and IDM_ constants.
 * Writes go through setProperty and OnPropertyChange onto the window, and reads go through the
 * indexer, which refreshes values from the live window once the page is loaded. Methods run
 * through DO. CopyToMem writes a loader record, each control subtree and the non-UI children into
 * one byte array, and GetFromMem rebuilds a page from it, after which OnDeserialize and
 * OnDeserialize2 apply properties in phases. Drawings are painted in OnPaint and reused when
 * printing.
 */
using System;
using System.Data;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using System.IO;

namespace CyvoLix
{
    /// <summary>
    /// Page state is written through a loader object and the control stream in CopyToMem; the
    /// ISerializable members further down read and write nothing themselves.
    /// </summary>
    [Serializable()]
    public class EPForm : System.Windows.Forms.Form, IPerformer, Iepid, IProperties, ISerializable, IUIResource
    {
        /// <summary>
        /// Win32 scroll message numbers (WM_HSCROLL 0x0114, WM_VSCROLL 0x0115). WndProc repaints
        /// the whole page after either one, so drawings, which are painted with the scroll offset,
        /// move together with the scrolled controls.
        /// </summary>
        private const int WM_HSCROLL = 276;
        private const int WM_VSCROLL = 277;
        /// <summary>
        /// Category number handed to every clsUIMessages catalog the static constructor creates for
        /// this type.
        /// </summary>
        private const ushort CatID = 2;
        /// <summary>
        /// Reported through IPerformer.Version.
        /// </summary>
        public const short VERSION = 1;
        /// <summary>
        /// Property IDs index propDescs, PROPNames and PROPDescs. SetControlLeft, SetControlTop,
        /// ApplySizes and setControlSize also pass ID_Left through ID_Height to GetDescObject on
        /// other performers, so those four numbers must mean the same geometry slot on every
        /// performer type.
        /// </summary>
        public const int ID_Name = 0;
        public const int ID_Left = 1;
        public const int ID_Top = 2;
        public const int ID_Width = 3;
        public const int ID_Height = 4;
        public const int ID_Visible = 5;
        public const int ID_Enabled = 6;
        public const int ID_Text = 7;
        public const int ID_BKcolor = 8;
        public const int ID_Forecolor = 9;
        public const int ID_Security = 10;
        public const int ID_Opacity = 11;
        public const int ID_AllowDrop = 12;
        public const int ID_AutoScroll = 13;
        public const int ID_BKImage = 14;
        public const int ID_ControlBox = 15;
        public const int ID_Cursor = 16;
        public const int ID_Border = 17;
        public const int ID_Icon = 18;
        public const int ID_MaxBox = 19;
        public const int ID_MaxSize = 20;
        public const int ID_MinBox = 21;
        public const int ID_MinSize = 22;
        public const int ID_ShowInTask = 23;
        public const int ID_Center = 24;
        public const int ID_TopMost = 25;
        public const int ID_TransColor = 26;
        public const int ID_WinStt = 27;
        public const int ID_Drawings = 28;
        public const int ID_RunData = 29;
        public const int ID_RightToLeft = 30;
        public const int ID_MainMenu = 31;
        public const int ID_ContextMenu = 32;
        public const int ID_KeyPreview = 33;
        public const int ID_Toolbar = 34;
        public const int ID_Scale = 35;
        public const int ID_DropTypes = 36;
        public const int ID_DropData = 37;
        public const int ID_AllowDrag = 38;
        public const int ID_DragCursor = 39;
        public const int ID_NoDropCurs = 40;
        public const int ID_Capture = 41;
        public const int ID_X = 42;
        public const int ID_Y = 43;
        public const int ID_KeyCode = 44;
        public const int ID_Loaded = 45;
        public const int ID_Ctrl = 46;
        public const int ID_Alt = 47;
        public const int ID_Shift = 48;
        public const int ID_MouseRight = 49;
        public const int ID_MouseLeft = 50;
        public const int ID_MouseMiddle = 51;
        public const int ID_KeyTest = 52;
        public const int ID_CurPage = 53;
        public const int ID_TotalP = 54;
        public const int ID_PrintPage = 55;
        public const int ID_PrintSize = 56;
        public const int ID_Dock = 57;
        /// <summary>
        /// Must stay one above the highest property ID (ID_Dock is 57). It sizes propDescs and the
        /// name tables, bounds the catalog loop in the static constructor and the loop in
        /// setPropertyReadOnly, and is what IProperties.Count reports.
        /// </summary>
        public const int PropertyCount = 58;
        /// <summary>
        /// Number of event slots in EPevents, EventNames and EventDescs; eventIDToIndex only
        /// returns indexes below it.
        /// </summary>
        private const int eventCount = 24;
        /// <summary>
        /// Page-only event IDs start at 100. eventIDToIndex maps each to slot ID - 100 + 7, so
        /// Deactivate (100) lands in slot 7 and KeyPreview (116) in slot 23. Slots 0 to 6 belong to
        /// the mouse, key, activate and move events, whose IDs are the small numbers given to their
        /// constructors further down.
        /// </summary>
        private const int IDE_Deactivate = 100;
        private const int IDE_Closing = 101;
        private const int IDE_Closed = 102;
        private const int IDE_BeforeShow = 103;
        private const int IDE_OnShow = 104;
        private const int IDE_MouseEnter = 105;
        private const int IDE_MouseLeave = 106;
        private const int IDE_Resize = 107;
        private const int IDE_Click = 108;
        private const int IDE_DblClick = 109;
        private const int IDE_DragEnter = 110;
        private const int IDE_DragOver = 111;
        private const int IDE_DragLeave = 112;
        private const int IDE_DragDrop = 113;
        private const int IDE_DropMe = 114;
        private const int IDE_KeyPress = 115;
        private const int IDE_KeyPreview = 116;
        /// <summary>
        /// Method IDs are both the index into objMethods and the case labels in DO. A new method
        /// needs the same number in both places and MethodCount raised to match.
        /// </summary>
        public const int IDM_Close = 0;
        public const int IDM_SetProp = 1;
        private const int IDM_DrawLine = 2;
        private const int IDM_DrawCircle = 3;
        private const int IDM_DrawEllips = 4;
        private const int IDM_DrawRect = 5;
        private const int IDM_DrawArc = 6;
        private const int IDM_DrawText = 7;
        private const int IDM_DrawImage = 8;
        private const int IDM_DrawBezier = 9;
        private const int IDM_Rotate = 10;
        private const int IDM_DelDraw = 11;
        private const int IDM_ClearDraws = 12;
        private const int IDM_Print = 13;
        private const int IDM_Activate = 14;
        private const int IDM_ToFront = 15;
        private const int IDM_StartDrag = 16;
        private const int IDM_SetFocus = 17;
        public const int IDM_Hide = 18;
        private const int IDM_Refresh = 19;
        private const int IDM_Show = 20;
        public const int IDM_ShowDialog = 21;
        private const int IDM_AddChildPage = 22;
        private const int IDM_SetRunData = 23;
        private const int IDM_FadeOut = 24;
        private const int IDM_FadeIn = 25;
        private const int IDM_SetText = 26;
        private const int IDM_Move = 27;
        private const int IDM_Size = 28;
        private const int IDM_SaveToBmp = 29;
        private const int IDM_PrintCtrl = 30;
        private const int IDM_SetEventData = 31;
        private const int IDM_AssignActs = 32;
        private const int IDM_SetOwner = 33;
        private const int IDM_CancelKey = 34;
        private const int IDM_AnimateShow = 35;
        private const int IDM_AnimateHide = 36;
        private const int IDM_PrintCurPage = 37;
        private const int IDM_PrintAllPage = 38;
        private const int IDM_PrintPreview = 39;
        private const int IDM_NextPage = 40;
        private const int IDM_PrevPage = 41;
        private const int IDM_LastPage = 42;
        private const int IDM_FirstPage = 43;
        private const int IDM_GotoPage = 44;
        private const int IDM_EditDrawing = 45;
        private const int IDM_SavePage = 46;
        private const int IDM_SaveDrawing = 47;
        private const int IDM_LoadDrawing = 48;
        /// <summary>
        /// One above the highest method ID (IDM_LoadDrawing is 48). The static constructor reads
        /// MethodName from every slot below this count, so each slot must be filled before that
        /// loop or the type initializer throws and the class cannot be used.
        /// </summary>
        private const int MethodCount = 49;

        /// <summary>
        /// Created enabled with a 300 ms interval in InitializeComponent. tmInitDraw_Tick repaints
        /// the page three times and then switches it off, and OnClosing stops it early.
        /// </summary>
        private System.Windows.Forms.Timer tmInitDraw;

        /// <summary>
        /// One-shot timer started by the AnimateShow method; the field keeps it referenced until
        /// its callback, onRefresh, clears it.
        /// </summary>
        private System.Threading.Timer tmAnimateShow = null;

        /// <summary>
        /// Callback of tmAnimateShow, fired once after the show animation's duration plus 200 ms;
        /// it repaints the page and releases the timer reference.
        /// </summary>
        private void onRefresh(object v)
        {
            this.Refresh();
            tmAnimateShow = null;
        }
        /// <summary>
        /// Writes a control's current X into its Left property in unscrolled coordinates.
        /// AutoScrollPosition is zero or negative, so a control at X 30 in a parent scrolled right
        /// by 100 px (AutoScrollPosition.X = -100) stores 130. Controls that are not IProperties
        /// are left alone.
        /// </summary>
        public static void SetControlLeft(Control c)
        {
            ScrollableControl p = c.Parent as ScrollableControl;
            IProperties obj = c as IProperties;
            if (obj != null)
            {
                if (p != null)
                {
                    obj.GetDescObject(ID_Left).objProperty.setProperty(c.Location.X - p.AutoScrollPosition.X);
                }
                else
                {
                    obj.GetDescObject(ID_Left).objProperty.setProperty(c.Location.X);
                }
            }
        }
        /// <summary>
        /// Vertical counterpart of SetControlLeft: Location.Y minus the parent's zero-or-negative
        /// AutoScrollPosition.Y is stored in the control's Top property.
        /// </summary>
        public static void SetControlTop(Control c)
        {
            ScrollableControl p = c.Parent as ScrollableControl;
            IProperties obj = c as IProperties;
            if (obj != null)
            {
                if (p != null)
                {
                    obj.GetDescObject(ID_Top).objProperty.setProperty(c.Location.Y - p.AutoScrollPosition.Y);
                }
                else
                {
                    obj.GetDescObject(ID_Top).objProperty.setProperty(c.Location.Y);
                }
            }
        }
        /// <summary>
        /// Invisible 1 x 1 label parked at the bottom of the lowest drawing. Drawings are not
        /// controls, so without it AutoScroll would not know they extend below the client area and
        /// would offer no scroll range to reach them.
        /// </summary>
        private Label lblDrawingBottom = null;
        /// <summary>
        /// Full path of the file last read by the LoadDrawing method. SaveDrawing with
        /// SaveToOriginalFile writes back to it and falls back to a file dialog while it is null.
        /// </summary>
        private string drawingFile;
        /// <summary>
        /// Keeps the scroll helper label in step with the drawings. With AutoScroll on, the label
        /// is created once and hidden, and is shown again only at the lowest drawing bottom when
        /// that bottom lies below the client height. With AutoScroll off, an existing label is just
        /// hidden.
        /// </summary>
        private void ensureDrawingScroll()
        {
            if (AutoScroll)
            {
                if (lblDrawingBottom == null)
                {
                    lblDrawingBottom = new Label();
                    // A blank text on the page's back colour keeps the helper label from being
                    // seen even while it is visible.
                    lblDrawingBottom.Text = " ";
                    lblDrawingBottom.BackColor = BackColor;
                    lblDrawingBottom.Size = new System.Drawing.Size(1, 1);
                    this.Controls.Add(lblDrawingBottom);
                }
                lblDrawingBottom.Visible = false;
                if (lstDrawings != null)
                {
                    // The bottom is the largest Top + Height over all drawings. Example: bounds
                    // with Top 50, Height 400 and with Top 600, Height 100 give 700. With a client
                    // height of 500, the label moves to Top 700 and becomes visible, giving 200 px
                    // of scroll range.
                    int bottom = 0;
                    clsDrawing draw = lstDrawings.First as clsDrawing;
                    while (draw != null)
                    {
                        // Each drawing is attached to this page before its bounds are read.
                        draw.SetDesignerPage(this);
                        Rectangle r = draw.Bounds();
                        if (r.Top + r.Height > bottom)
                        {
                            bottom = r.Top + r.Height;
                        }
                        // First restarts and Next advances the list's own cursor; the walk ends
                        // when Next gives null or an item that is not a drawing.
                        draw = lstDrawings.Next as clsDrawing;
                    }
                    if (bottom > ClientSize.Height)
                    {
                        lblDrawingBottom.Top = bottom;
                        lblDrawingBottom.Visible = true;
                    }
                }
            }
            else
            {
                if (lblDrawingBottom != null)
                {
                    lblDrawingBottom.Visible = false;
                }
            }
        }
        /// <summary>
        /// Exposes the container created in InitializeComponent, which holds the page's four
        /// Windows Forms timers.
        /// </summary>
        public System.ComponentModel.IContainer FormContainer
        {
            get
            {
                return components;
            }
        }

        /// <summary>
        /// Repaints a control synchronously and then, depth first, every control below it.
        /// </summary>
        public void RefreshAll(Control c)
        {
            c.Refresh();
            for (int i = 0; i < c.Controls.Count; i++)
            {
                RefreshAll(c.Controls[i]);
            }
        }
        /// <summary>
        /// The base handler runs first, so scrolling has already happened when the page repaints.
        /// Nothing more is done once the form is disposed or disposing, because reading Handle then
        /// would fail. Only messages addressed to the page window itself trigger the repaint.
        /// </summary>
        protected override void WndProc(ref Message msg)
        {
            base.WndProc(ref msg);
            if (IsDisposed || Disposing)
            {
                return;
            }
            if (msg.HWnd != this.Handle)
            {
                return;
            }
            switch (msg.Msg)
            {
                case WM_HSCROLL:
                    Refresh();
                    break;
                case WM_VSCROLL:
                    Refresh();
                    break;
            }
        }
        /// <summary>
        /// Synchronous repaint of the page and its whole control tree.
        /// </summary>
        public void RefreshAll()
        {
            RefreshAll(this);
        }

        /// <summary>
        /// Clears WS_EX_NOACTIVATE in the window's extended style so clicking the page activates it
        /// again. The mask keeps the value within 32 bits before it is written back.
        /// </summary>
        public void AllowFocus()
        {
            uint dwExStyle = (uint)NativeWIN32.GetWindowLong(Handle, NativeWIN32.GWL_EXSTYLE);
            dwExStyle = (uint)((dwExStyle & ~NativeWIN32.WS_EX_NOACTIVATE) & 0xffffffff);
            NativeWIN32.SetWindowLong(Handle, NativeWIN32.GWL_EXSTYLE, dwExStyle);

        }
        /// <summary>
        /// Sets WS_EX_NOACTIVATE so the page can be clicked without becoming the active window;
        /// AllowFocus undoes it.
        /// </summary>
        public void NotAllowFocus()
        {
            uint dwExStyle = (uint)NativeWIN32.GetWindowLong(Handle, NativeWIN32.GWL_EXSTYLE);
            dwExStyle = (uint)(dwExStyle | NativeWIN32.WS_EX_NOACTIVATE);
            NativeWIN32.SetWindowLong(Handle, NativeWIN32.GWL_EXSTYLE, dwExStyle);

        }

        /// <summary>
        /// Print page attributes kept in the PrintingPageSize property. The getter converts the
        /// stored value on every read; the setter ignores null, so this property cannot clear the
        /// stored value.
        /// </summary>
        public PageAttrs Attrs
        {
            get
            {
                return PropPrintPageSize.ToPageAttrs(propDescs[ID_PrintSize].objProperty.getCoreValue());
            }
            set
            {
                if (value != null)
                {
                    propDescs[ID_PrintSize].objProperty.setProperty(value);
                }
            }
        }

        /// <summary>
        /// Builds the PaperSize given to each PrintDocument by the report printing methods in DO,
        /// from the same stored page attributes Attrs converts.
        /// </summary>
        protected PaperSize CreatePageSize()
        {
            PageAttrs p = PropPrintPageSize.ToPageAttrs(propDescs[ID_PrintSize].objProperty.getCoreValue());
            return p.CreatePageSize();
        }

        // OnPaintBackGround event
        private PaintEventHandler ar = null;
        /// <summary>
        /// Handlers are kept in ar and called by OnPaint after the base paint and before the
        /// drawings, so whatever they paint lies under the page's drawings. The synchronized
        /// accessors lock on the page instance while combining or removing delegates.
        /// </summary>
        public event PaintEventHandler OnPaintBackGround
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                ar = (PaintEventHandler)System.Delegate.Combine(ar, value);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                ar = (PaintEventHandler)System.Delegate.Remove(ar, value);
            }
        }

        public int nRuntimeAttrs = 0;
        /// <summary>
        /// Shared by every page. It names the text catalogs built in the static constructor and is
        /// overwritten by the Iepid.StaticTypeName setter.
        /// </summary>
        private static string TypeName = "Page";
        /// <summary>
        /// Default type description, stored as entry 1 of the type catalog.
        /// </summary>
        private static string sDesc = "A page is a window to contain other performers. You may create many pages in a Lorvaza application.";

        /// <summary>
        /// Text catalogs seeded with the default names and descriptions. The Iepid, IProperties and
        /// IPerformer members read display text from them through clsAppGlobals.objUIText.GetText,
        /// and GetUITexts hands all seven to the host.
        /// </summary>
        private static clsUIMessages objUIType;
        private static clsUIMessages objUIProperty;
        private static clsUIMessages objUIPropertyDesc;
        private static clsUIMessages objUIEvent;
        private static clsUIMessages objUIEventDesc;
        private static clsUIMessages objUIMethod;
        private static clsUIMessages objUIMethodDesc;
        /// <summary>
        /// Default names and descriptions indexed by property and event number. They seed the
        /// catalogs and bound-check the indexes in GetPropertyName, GetPropertyDesc and the event
        /// lookups.
        /// </summary>
        private static string[] PROPNames;
        private static string[] PROPDescs;
        private static string[] EventNames;
        private static string[] EventDescs;
        /// <summary>
        /// One clsMethod object per method ID, shared by all pages. On every call, getMethod stamps
        /// the requesting page as owner of the method and of each parameter descriptor, so after
        /// several pages ask, the objects point at the last one.
        /// </summary>
        private static clsMethod[] objMethods;

        /// <summary>
        /// Set through IPerformer.ParentID; -1 until a caller assigns it.
        /// </summary>
        private int nParentID = -1;
        /// <summary>
        /// Selects what the next tmSecClose tick does: 0 closes the page and 1 runs OnShow. The
        /// tick resets it to 0.
        /// </summary>
        private int nTimerCode = 0;
        /// <summary>
        /// Checked by the Show method, which closes the page instead of displaying it while this is
        /// set.
        /// </summary>
        private bool bToBeClosed = false; //if Close was called before the page is loaded

        /// <summary>
        /// Guards against re-entry: both paths pump messages through DoEvents or a modal loop, so
        /// an action fired meanwhile could ask to show the same page again.
        /// </summary>
        private bool bPreparing = false; //in ShowDialog/Show.
        /// <summary>
        /// Per-page icon set through Iepid.ImageIcon; while it is null the shared DefImg is
        /// returned.
        /// </summary>
        private System.Drawing.Image instImg = null;

        /// <summary>
        /// Shared default icon loaded from the FRMRES resources in the static constructor.
        /// </summary>
        public static System.Drawing.Image DefImg;

        /// <summary>
        /// Page ID behind Iepid.ID. FindComponentByID treats id 0 as the page itself, whatever this
        /// value is.
        /// </summary>
        private int nID = 0;

        /// <summary>
        /// Set by the six-argument GetFromMem after the page is rebuilt.
        /// </summary>
        public int PageTemplateID = 0;
        public int PrjID = 0;

        /// <summary>
        /// Sequence number of the last global mouse event whose position was copied into X and Y,
        /// so reading X and then Y for the same event computes the client point only once.
        /// </summary>
        private uint mouseSequence = 0;

        /// <summary>
        /// Zero-based index of the report page being printed by pd_PrintPage; the PrintingPage
        /// property holds this plus one.
        /// </summary>
        private int nPrintPage = 0;
        /// <summary>
        /// Refreshed from the Security property by RetPropertyReadOnlyBySecurity, and changed
        /// tentatively in OnPropertyChange while the permission callback checks it.
        /// </summary>
        public enumSecurityTypes security = 0; //inherits from page template
        /// <summary>
        /// Design-time modified flag. OnPropertyChange sets it on every change while not in run
        /// mode. The Changed property adds the changed state of controls and children on top of it.
        /// </summary>
        public bool bDirty = false;
        /// <summary>
        /// True once the page has been shown (Show, SetFocus, OnShow). While false, the indexer
        /// returns stored values without reading the window, run-time Left changes are not applied
        /// and OnResize does nothing. OnDeserialize clears it temporarily and the page's OnClosing
        /// clears it for good.
        /// </summary>
        public bool bLoaded = false;
        /// <summary>
        /// Set at the end of OnDeserialize2 to record that the second deserialization pass has run.
        /// </summary>
        public bool bChildDeserialize = false;
        /// <summary>
        /// Makes IPerformer.OnDeserialize run only once per page; CheckDeserialize tests it.
        /// </summary>
        bool bDeserialized = false;
        /// <summary>
        /// Makes OnDeserialize2 run once until ResetDeserialize2 clears it.
        /// </summary>
        bool bDeserialize2Called = false;
        public bool bVisible = true;
        /// <summary>
        /// Instance name reported by InstanceName. ControlNameExists compares such names
        /// upper-cased.
        /// </summary>
        private string sName = "Form0";
        /// <summary>
        /// True only while clsAppGlobals.ShowModule runs for the ShowDialog method.
        /// </summary>
        public bool ModuleState = false;
        /// <summary>
        /// While false at design time, Left, Top, ControlBox and BorderStyle changes stay in the
        /// descriptors and are not applied to the window.
        /// </summary>
        public bool ShowLocationInDesign = true;
        /// <summary>
        /// Mirror of the PageTemplateName property; the property setter and OnPropertyChange keep
        /// the two in step.
        /// </summary>
        private string sPageTemplateName = "";
        /// <summary>
        /// Path of the last icon that loaded. The indexer reports it, and a failed icon load writes
        /// it back into the Icon property.
        /// </summary>
        private string sIcon = "";
        /// <summary>
        /// Fallback for GetFromMem. It is cleared under a lock on the type before each load, and
        /// its content is used as the result when the loader yields no page.
        /// </summary>
        public static EPForm tmpPage = null;
        /// <summary>
        /// Performers that are not controls. The array grows and shrinks by copying in
        /// AddChildPerformer and DeleteChildPerformerByID. It is null, not empty, when there are
        /// none, so every reader checks for null first.
        /// </summary>
        protected IPerformer[] objChildren = null;
        /// <summary>
        /// One descriptor per property ID. The array is sized here, but its entries are created by
        /// InitPropertypes during classInit.
        /// </summary>
        private clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];
        /// <summary>
        /// Events by slot, filled in classInit in the same order as EventNames; getEventByID
        /// reaches them through eventIDToIndex.
        /// </summary>
        private IEvent[] EPevents = new IEvent[eventCount];
        /// <summary>
        /// The constructor argument is the event ID. Mouse, key, move and activate events use small
        /// IDs, with eActivate (7) in slot 5 and eMove (5) in slot 6; eventIDToIndex maps these two
        /// accordingly. Page-only events use the IDE_ numbers.
        /// </summary>
        private clsEPMouseEvent eMouseDown = new clsEPMouseEvent(0);
        private clsEPMouseEvent eMouseMove = new clsEPMouseEvent(1);
        private clsEPMouseEvent eMouseUp = new clsEPMouseEvent(2);
        private clsEPKeyEvent eKeyDown = new clsEPKeyEvent(3);
        private clsEPKeyEvent eKeyUp = new clsEPKeyEvent(4);
        private clsEPEvent eActivate = new clsEPEvent(7);
        private clsEPEvent eMove = new clsEPEvent(5);
        private clsEPEvent eDeactivate = new clsEPEvent(IDE_Deactivate);
        private clsEventFormClose eClosing = new clsEventFormClose(IDE_Closing);
        private clsEPEvent eClosed = new clsEPEvent(IDE_Closed);
        private clsEPEvent eBeforeShow = new clsEPEvent(IDE_BeforeShow);
        private clsEPEvent eAfterShow = new clsEPEvent(IDE_OnShow);
        private clsEPEvent eMouseEnter = new clsEPEvent(IDE_MouseEnter);
        private clsEPEvent eMouseLeave = new clsEPEvent(IDE_MouseLeave);
        private clsEPEvent eResize = new clsEPEvent(IDE_Resize);
        private clsEPEvent eClick = new clsEPEvent(IDE_Click);
        private clsEPEvent eDblClick = new clsEPEvent(IDE_DblClick);
        private clsEPEvent eDragEnter = new clsEPEvent(IDE_DragEnter);
        private clsEPEvent eDragOver = new clsEPEvent(IDE_DragOver);
        private clsEPEvent eDragLeave = new clsEPEvent(IDE_DragLeave);
        private clsEPEvent eDragDrop = new clsEPEvent(IDE_DragDrop);
        private clsEPEvent eDropMe = new clsEPEvent(IDE_DropMe);
        /// <summary>
        /// Per-key events. IDs from BaseEventID (set to 1000 in classInit) upward stand for
        /// BaseEventID plus a key code.
        /// </summary>
        private KeyEvents emKeyPress = new KeyEvents(IDE_KeyPress);
        private clsEPEvent eKeyPreview = new clsEPEvent(IDE_KeyPreview);
        /// <summary>
        /// The drawing list held by the Drawings property. It is re-read from that property after a
        /// Drawings change, EditDrawing, LoadDrawing and GetDrawings.
        /// </summary>
        private clsDrawingList lstDrawings = null;
        /// <summary>
        /// Drawings registered by child controls through AddControlDrawing. The list is created on
        /// first use and painted after the page drawings, without the page rotation.
        /// </summary>
        private clsDrawingList lstDrawingControls = null;
        /// <summary>
        /// Mouse regions, created on the first AddUIArea. OnMouseMove and OnMouseUp pass events to
        /// the region under the pointer.
        /// </summary>
        private UIAreaList lstUIAreas = null;
        /// <summary>
        /// Rotation in degrees that draw applies to the page drawings only while bRotate is true.
        /// </summary>
        public float rotateAngle = 0;
        public bool bRotate = false;
        // true if the transform key is set
        public bool bSetTransKey = true;
        /// <summary>
        /// Window state last reported to clsAppGlobals.OnEPFormResize; tmResize_Tick passes the old
        /// value and then stores the current one.
        /// </summary>
        public System.Windows.Forms.FormWindowState previousState = FormWindowState.Normal;
        /// <summary>
        /// Arguments of the last mouse event on the page itself. X, Y and the mouse button
        /// properties read it when the page fired the last mouse event.
        /// </summary>
        protected MouseEventArgs eMouseCurrent = null;

        /// <summary>
        /// Size at the last Scale step. OnResize divides the new size by these values and then
        /// stores the new size, so each resize scales relative to the previous one.
        /// </summary>
        private double fWidth0 = 100d;
        private double fHeight0 = 100d;
        /// <summary>
        /// Drag threshold box, of system drag size, centred on the last left-button press; moving
        /// outside it starts a drag. OnMouseUp resets it to Empty, which disables the check.
        /// </summary>
        private System.Drawing.Rectangle dragBoxFromMouseDown = System.Drawing.Rectangle.Empty;
        /// <summary>
        /// Cursors loaded from the DragCursor and NoDropCursor files when a drag starts, and
        /// disposed when it ends.
        /// </summary>
        private System.Windows.Forms.Cursor MyNoDropCursor = null;
        private System.Windows.Forms.Cursor MyNormalCursor = null;
        /// <summary>
        /// False when either drag cursor file failed to load, so OnGiveFeedback leaves the default
        /// drag cursors in place.
        /// </summary>
        private bool UsecustomerCursor = true;
        /// <summary>
        /// Set after an accepted DragEnter so that DragLeave fires the page event only for drags
        /// the page accepted; cleared on leave and on an accepted drop.
        /// </summary>
        private bool bDragEnter = false;
        /// <summary>
        /// Counts tmInitDraw ticks; the timer stops after the third.
        /// </summary>
        private int nInitDraw = 0;

        /// <summary>
        /// Fade in progress, driven by tmTailCall_Tick; null when no fade is active.
        /// </summary>
        clsPageFade objPageFade = null;
        public bool bOpenForDesign = true;
        /// <summary>
        /// Callbacks set by the host: OnEPFormClose runs at the end of close handling and
        /// OnEPFormActivate on every activation.
        /// </summary>
        public NotifyFramework OnEPFormClose = null;
        public NotifyFramework OnEPFormActivate = null;

        /// <summary>
        /// Builds the shared tables once for the type, in this order: property defaults and
        /// descriptions, method definitions with their parameter descriptors, event names, and
        /// finally the text catalogs. The catalog loops read every PROPNames, EventNames and
        /// objMethods entry, so each index must already be filled when they run.
        /// </summary>
        static EPForm()
        {
            PROPNames = new string[PropertyCount];
            PROPDescs = new string[PropertyCount];
            EventNames = new string[eventCount];
            EventDescs = new string[eventCount];
            objMethods = new clsMethod[MethodCount];
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
            // Loaded as the shared default icon, returned by Iepid.ImageIcon when no instance
            // image is set.
            DefImg = (System.Drawing.Bitmap)resources.GetObject("picForm.Image");

            PROPNames[ID_Name] = "PageTemplateName";
            PROPDescs[ID_Name] = "Page template name";
            PROPNames[ID_Text] = "Title";
            PROPDescs[ID_Text] = "Page title";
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
            PROPNames[ID_Security] = "Security";
            PROPDescs[ID_Security] = "Page template security. All page instances from the same page template have the same security set here";
            PROPNames[ID_Opacity] = "Opacity";
            PROPDescs[ID_Opacity] = "Determines how opaque or transparent the page is; 0% is transparent; 100% is opaque. It takes the effect only at run time and for applications without background coverage (See Application properties). For Windows 2000 or later only.";
            PROPNames[ID_AllowDrop] = "AllowDrop";
            PROPDescs[ID_AllowDrop] = "Determines if the page will receive drag-drop notifications and generate related events";
            PROPNames[ID_AutoScroll] = "AutoScroll";
            PROPDescs[ID_AutoScroll] = "Determines whether scroll bars will automatically appear if performers are placed outside of the page's client area";
            PROPNames[ID_BKImage] = "BackgroundImage";
            PROPDescs[ID_BKImage] = "Background image";
            PROPNames[ID_ControlBox] = "ControlBox";
            PROPDescs[ID_ControlBox] = "Determines whether a page has a Control/System menu box";
            PROPNames[ID_Cursor] = "Cursor";
            PROPDescs[ID_Cursor] = "The cursor that appears when the mouse passes over the page";
            PROPNames[ID_Enabled] = "Enabled";
            PROPDescs[ID_Enabled] = "Indicates whether the page is enabled";
            PROPNames[ID_Border] = "BorderStyle";
            PROPDescs[ID_Border] = "Controls the border style of the page. This will also affect how the caption bar is displayed, and what buttons are allowed to appear on it. If you set BorderStyle to None, the title bar disappears, and you may hold down Control key and drag the page to move it at design time.";
            PROPNames[ID_Icon] = "Icon";
            PROPDescs[ID_Icon] = "Indicates the icon for a page. This is displayed on the page's system menu box and when the page is minimized.";
            PROPNames[ID_MaxBox] = "MaximizeBox";
            PROPDescs[ID_MaxBox] = "Determines whether the page has a maximize box in the uper-right corner of its caption bar";
            PROPNames[ID_MaxSize] = "MaximumSize";
            PROPDescs[ID_MaxSize] = "The maximum size the page can be resized to.";
            PROPNames[ID_MinBox] = "MinimizeBox";
            PROPDescs[ID_MinBox] = "Determines whether the page has a minimize box in the uper-right corner of its caption bar";
            PROPNames[ID_MinSize] = "MinimumSize";
            PROPDescs[ID_MinSize] = "The minimum size the page can be resized to.";
            PROPNames[ID_ShowInTask] = "ShowInTaskbar";
            PROPDescs[ID_ShowInTask] = "Determines whether the page appears in the Windows Taskbar.";
            PROPNames[ID_Center] = "StartInCenter";
            PROPDescs[ID_Center] = "Determines if the page appears centered in its parent on screen when the page started.";
            PROPNames[ID_TopMost] = "TopMost";
            PROPDescs[ID_TopMost] = "Determines whether the page is above all other non-top most pages, even when deactivated. It takes the effect only at run time and for applications without background coverage (See Application properties).";
            PROPNames[ID_TransColor] = "TransparentColor";
            PROPDescs[ID_TransColor] = "A color which will appear transparent when painted on the page.";
            PROPNames[ID_WinStt] = "WindowState";
            PROPDescs[ID_WinStt] = "Determines the visual state of the page.";
            PROPNames[ID_Drawings] = "Drawings";
            PROPDescs[ID_Drawings] = "Let you visually draw objects at design time.";
            PROPNames[ID_RunData] = "Variables";
            PROPDescs[ID_RunData] = "Variables used in methods. Set/Get by names of your choices. Use SetVariable method to set it. Use this property to get it; it will give you a chance to provide/select a variable name.";
            PROPNames[ID_RightToLeft] = "RightToLeft";
            PROPDescs[ID_RightToLeft] = "Indicates whether the text will be displayed from right to left for RTL languages.";
            PROPNames[ID_Visible] = "Visible";
            PROPDescs[ID_Visible] = "Determines whether it is visible or hidden";
            PROPNames[ID_MainMenu] = "MainMenu";
            PROPDescs[ID_MainMenu] = "Main menu on top of the page.";
            PROPNames[ID_ContextMenu] = "ContextMenu";
            PROPDescs[ID_ContextMenu] = "Context menu when the user right-clicks on the page.";
            PROPNames[ID_KeyPreview] = "KeyPreview";
            PROPDescs[ID_KeyPreview] = "Indicating whether the page will receive key events before the event is passed to the Performer that has focus.";
            PROPNames[ID_Toolbar] = "Toolbar";
            PROPDescs[ID_Toolbar] = "Toolbar";
            PROPNames[ID_Scale] = "Scale";
            PROPDescs[ID_Scale] = "Scale the elements on the page when resizing at runtime.";
            PROPNames[ID_DropTypes] = "DropTypes";
            PROPDescs[ID_DropTypes] = "It includes the data types this page will accept when the data is dropped to it. A Drop event will be fired when an accepted data is dropped.";
            PROPNames[ID_DropData] = "DropData";
            PROPDescs[ID_DropData] = "This is the data dragged over or dropped to this page. You may only use this property in drag/drop events.";
            PROPNames[ID_AllowDrag] = "AllowDrag";
            PROPDescs[ID_AllowDrag] = "Determines if the page can be dragged. If it is true, hold down left mouse button and move the mouse will start dragging this page.";
            PROPNames[ID_DragCursor] = "DragCursor";
            PROPDescs[ID_DragCursor] = "This is the cursor you want to use when this page is dragged over an object and that object will accept the drop of this page.";
            PROPNames[ID_NoDropCurs] = "NoDropCursor";
            PROPDescs[ID_NoDropCurs] = "This is the cursor you want to use when this page is dragged over an object and that object will accept the drop of this page.";
            PROPNames[ID_Capture] = "MouseCapture";
            PROPDescs[ID_Capture] = "Set it to True to capture mouse; set it to False to release mouse capture.";
            PROPNames[ID_X] = "X";
            PROPDescs[ID_X] = "X-position of the mouse.";
            PROPNames[ID_Y] = "Y";
            PROPDescs[ID_Y] = "Y-position of the mouse.";
            PROPNames[ID_KeyCode] = "KeyCode";
            PROPDescs[ID_KeyCode] = "This is the key code for KeyDown, KeyUp events.";
            PROPNames[ID_Loaded] = "Loaded";
            PROPDescs[ID_Loaded] = "This property indicates whether this page is fully loaded.";
            PROPNames[ID_Ctrl] = "KeyControl";
            PROPDescs[ID_Ctrl] = "This property indicates whether the Control key is pressed for the last KeyDown/KeyUp events.";
            PROPNames[ID_Alt] = "KeyAlt";
            PROPDescs[ID_Alt] = "This property indicates whether the Alt key is pressed for the last KeyDown/KeyUp events.";
            PROPNames[ID_Shift] = "KeyShift";
            PROPDescs[ID_Shift] = "This property indicates whether the Shift key is pressed for the last KeyDown/KeyUp events.";
            PROPNames[ID_MouseRight] = "MouseRight";
            PROPDescs[ID_MouseRight] = "This property indicates whether the right mouse button is pressed during the last mouse event.";
            PROPNames[ID_MouseLeft] = "MouseLeft";
            PROPDescs[ID_MouseLeft] = "This property indicates whether the left mouse button is pressed during the last mouse event.";
            PROPNames[ID_MouseMiddle] = "MouseMiddle";
            PROPDescs[ID_MouseMiddle] = "This property indicates whether the middle mouse button is pressed during the last mouse event.";
            PROPNames[ID_KeyTest] = "KeyTest";
            PROPDescs[ID_KeyTest] = "Your applications may use this property to test whether the specified keys are pressed during the last keyboard event.";
            PROPNames[ID_CurPage] = "CurrentPage";
            PROPDescs[ID_CurPage] = "Indicates the current report page number. 0 indicates the first report page; 1 indicates the second report page; and so on. The following methods will change this property: NextReportPage, PreviousReportPage, LastReportPage, FirstReportPage, and GotoReportPage.";
            PROPNames[ID_TotalP] = "TotalPage";
            PROPDescs[ID_TotalP] = "Indicates the total number of report pages.";
            PROPNames[ID_PrintPage] = "PrintingPage";
            PROPDescs[ID_PrintPage] = "Indicates the current report page being printed. 1 indicates the first report page; 2 indicates the second report page; and so on.";
            PROPNames[ID_PrintSize] = "PrintingPageSize";
            PROPDescs[ID_PrintSize] = "Indicates the size of report page being printed.";
            PROPNames[ID_Dock] = "Dock";
            PROPDescs[ID_Dock] = "Specifies the position and manner in which a control is docked.";

            // Shared description for the Persistent parameter of every Draw method. When
            // Persistent is true, DO calls SetCoordinates and AddDrawingByName; otherwise it draws
            // straight onto the screen.
            string sPersistent = "If it is set to true, it will try to find and replace the existing drawing with the same name, and use the existing drawing's coordinate-transform. If it is set to false, it will draw immediately without coordinate-transform and it will be gone the next time Windows paints the page.";

            // clsMethod takes name, description, method ID and parameter count. The setParamDesc
            // and setParameterType calls must cover positions 0 to count - 1, and DO reads
            // methodParams by the same positions.
            objMethods[IDM_Close] = new clsMethod("Close", "Close this page", IDM_Close, 0);

            // The property parameter is restricted to this owner's properties. DO takes the chosen
            // property ID and its AdditionalID from it and reads the value with that key.
            objMethods[IDM_SetProp] = new clsMethodSetProp("Set property", "Change the property of this page", IDM_SetProp, 2);
            objMethods[IDM_SetProp].setParamDesc(0, "Property", "The property to change");
            clsPropPerformerPropDesc propDesc = new clsPropPerformerPropDesc();
            propDesc.bRestrictToOwner = true;
            propDesc.nAttributes = 2;
            propDesc.bAllowInPlaceEdit = false;
            objMethods[IDM_SetProp].setParameterType(0, propDesc);
            objMethods[IDM_SetProp].setParamDesc(1, "Value", "The value to set the property to");
            objMethods[IDM_SetProp].setParameterType(1, new clsPropertyDesc(1, false, ""));

            // Positions 0 to 5 are name, start, end, width, colour and Persistent; DO reads
            // exactly these positions into a clsDrawLine.
            objMethods[IDM_DrawLine] = new clsMethod("DrawLine", "Draw a line on the page", IDM_DrawLine, 6);
            objMethods[IDM_DrawLine].setParamDesc(0, "Name", "The name of the drawing.");
            objMethods[IDM_DrawLine].setParameterType(0, new clsPropertyDesc(0, false, "Draw1"));
            objMethods[IDM_DrawLine].setParamDesc(1, "Start point", "The starting point of the line");
            objMethods[IDM_DrawLine].setParameterType(1, new clsPropPointDesc(0, false, null));
            objMethods[IDM_DrawLine].setParamDesc(2, "End point", "The ending point of the line");
            objMethods[IDM_DrawLine].setParameterType(2, new clsPropPointDesc(1, false, null));
            objMethods[IDM_DrawLine].setParamDesc(3, "Width", "The width of the line");
            objMethods[IDM_DrawLine].setParameterType(3, new clsPropertyDesc(2, false, 1f));
            objMethods[IDM_DrawLine].setParamDesc(4, "Color", "The color of the line");
            objMethods[IDM_DrawLine].setParameterType(4, new clsEPcolorDesc(3, false, System.Drawing.Color.Black));
            objMethods[IDM_DrawLine].setParamDesc(5, "Persistent", sPersistent);
            objMethods[IDM_DrawLine].setParameterType(5, new clsPropBoolDesc(4, false, true));

            // Eight parameters with Persistent at position 7; the line colour and the fill colour
            // are separate parameters at positions 4 and 6.
            objMethods[IDM_DrawCircle] = new clsMethod("DrawCircle", "Draw a circle on the page", IDM_DrawCircle, 8);
            objMethods[IDM_DrawCircle].setParamDesc(0, "Name", "The name of the drawing.");
            objMethods[IDM_DrawCircle].setParameterType(0, new clsPropertyDesc(0, false, "Draw1"));
            objMethods[IDM_DrawCircle].setParamDesc(1, "Center", "The center of the circle");
            objMethods[IDM_DrawCircle].setParameterType(1, new clsPropPointDesc());
            objMethods[IDM_DrawCircle].setParamDesc(2, "Radius", "The Radius of the circle");
            objMethods[IDM_DrawCircle].setParameterType(2, new clsPropertyDesc(1, false, 10));
            objMethods[IDM_DrawCircle].setParamDesc(3, "Width", "The width of the line");
            objMethods[IDM_DrawCircle].setParameterType(3, new clsPropertyDesc(2, false, 1f));
            objMethods[IDM_DrawCircle].setParamDesc(4, "Color", "The color of the line");
            objMethods[IDM_DrawCircle].setParameterType(4, new clsEPcolorDesc(3, false, System.Drawing.Color.Black));
            objMethods[IDM_DrawCircle].setParamDesc(5, "Fill", "Indicates if the interior is filled or not.");
            objMethods[IDM_DrawCircle].setParameterType(5, new clsPropBoolDesc(4, false, false));
            objMethods[IDM_DrawCircle].setParamDesc(6, "Color", "The color of the interior filling");
            objMethods[IDM_DrawCircle].setParameterType(6, new clsEPcolorDesc(5, false, System.Drawing.Color.Black));
            objMethods[IDM_DrawCircle].setParamDesc(7, "Persistent", sPersistent);
            objMethods[IDM_DrawCircle].setParameterType(7, new clsPropBoolDesc(6, false, true));

            // Ellipse, rectangle and arc share a layout: name, rectangle, line width, colour, then
            // two shape-specific parameters and Persistent at position 6.
            objMethods[IDM_DrawEllips] = new clsMethod("DrawEllips", "Draw an ellips on the page", IDM_DrawEllips, 7);
            objMethods[IDM_DrawEllips].setParamDesc(0, "Name", "The name of the drawing.");
            objMethods[IDM_DrawEllips].setParameterType(0, new clsPropertyDesc(0, false, "Draw1"));
            objMethods[IDM_DrawEllips].setParamDesc(1, "Rectangle", "The rectangle around the ellips");
            objMethods[IDM_DrawEllips].setParameterType(1, new clsPropRectDesc());
            objMethods[IDM_DrawEllips].setParamDesc(2, "Width", "The line-width of the ellips");
            objMethods[IDM_DrawEllips].setParameterType(2, new clsPropertyDesc(2, false, 1f));
            objMethods[IDM_DrawEllips].setParamDesc(3, "Color", "The color of the ellips");
            objMethods[IDM_DrawEllips].setParameterType(3, new clsEPcolorDesc(3, false, System.Drawing.Color.Black));
            objMethods[IDM_DrawEllips].setParamDesc(4, "Fill", "Indicates if the interior is filled or not.");
            objMethods[IDM_DrawEllips].setParameterType(4, new clsPropBoolDesc(4, false, false));
            objMethods[IDM_DrawEllips].setParamDesc(5, "Color", "The color of the interior filling");
            objMethods[IDM_DrawEllips].setParameterType(5, new clsEPcolorDesc(5, false, System.Drawing.Color.Black));
            objMethods[IDM_DrawEllips].setParamDesc(6, "Persistent", sPersistent);
            objMethods[IDM_DrawEllips].setParameterType(6, new clsPropBoolDesc(6, false, true));

            objMethods[IDM_DrawRect] = new clsMethod("DrawRectangle", "Draw a rectangle on the page", IDM_DrawRect, 7);
            objMethods[IDM_DrawRect].setParamDesc(0, "Name", "The name of the drawing.");
            objMethods[IDM_DrawRect].setParameterType(0, new clsPropertyDesc(0, false, "Draw1"));
            objMethods[IDM_DrawRect].setParamDesc(1, "Rectangle", "The rectangle to draw");
            objMethods[IDM_DrawRect].setParameterType(1, new clsPropRectDesc());
            objMethods[IDM_DrawRect].setParamDesc(2, "Width", "The line-width of the rectangle");
            objMethods[IDM_DrawRect].setParameterType(2, new clsPropertyDesc(2, false, 1f));
            objMethods[IDM_DrawRect].setParamDesc(3, "Color", "The color of the ellips");
            objMethods[IDM_DrawRect].setParameterType(3, new clsEPcolorDesc(3, false, System.Drawing.Color.Black));
            objMethods[IDM_DrawRect].setParamDesc(4, "Fill", "Indicates if the interior is filled or not.");
            objMethods[IDM_DrawRect].setParameterType(4, new clsPropBoolDesc(4, false, false));
            objMethods[IDM_DrawRect].setParamDesc(5, "Color", "The color of the interior filling");
            objMethods[IDM_DrawRect].setParameterType(5, new clsEPcolorDesc(5, false, System.Drawing.Color.Black));
            objMethods[IDM_DrawRect].setParamDesc(6, "Persistent", sPersistent);
            objMethods[IDM_DrawRect].setParameterType(6, new clsPropBoolDesc(6, false, true));

            // For the arc, positions 4 and 5 are the start and sweep angles in degrees; DO stores
            // the sweep value in the drawing's endAngle field.
            objMethods[IDM_DrawArc] = new clsMethod("DrawArc", "Draw an arc on the page", IDM_DrawArc, 7);
            objMethods[IDM_DrawArc].setParamDesc(0, "Name", "The name of the drawing.");
            objMethods[IDM_DrawArc].setParameterType(0, new clsPropertyDesc(0, false, "Draw1"));
            objMethods[IDM_DrawArc].setParamDesc(1, "Rectangle", "The rectangle around the arc");
            objMethods[IDM_DrawArc].setParameterType(1, new clsPropRectDesc());
            objMethods[IDM_DrawArc].setParamDesc(2, "Width", "The line-width of the arc");
            objMethods[IDM_DrawArc].setParameterType(2, new clsPropertyDesc(2, false, 1f));
            objMethods[IDM_DrawArc].setParamDesc(3, "Color", "The color of the arc");
            objMethods[IDM_DrawArc].setParameterType(3, new clsEPcolorDesc(3, false, System.Drawing.Color.Black));
            objMethods[IDM_DrawArc].setParamDesc(4, "StartAngle", "Starting angle in degree, clockwise from x-axis.");
            objMethods[IDM_DrawArc].setParameterType(4, new clsPropertyDesc(4, false, 0f));
            objMethods[IDM_DrawArc].setParamDesc(5, "SweepAngle", "Angle in degrees measured clockwise from the startAngle parameter to ending point of the arc");
            objMethods[IDM_DrawArc].setParameterType(5, new clsPropertyDesc(5, false, 30f));
            objMethods[IDM_DrawArc].setParamDesc(6, "Persistent", sPersistent);
            objMethods[IDM_DrawArc].setParameterType(6, new clsPropBoolDesc(6, false, true));

            // The font parameter supplies both font and text colour; DO takes both from the
            // clsEPFont it converts the value to.
            objMethods[IDM_DrawText] = new clsMethod("DrawText", "Draw text on the page", IDM_DrawText, 5);
            objMethods[IDM_DrawText].setParamDesc(0, "Name", "The name of the drawing.");
            objMethods[IDM_DrawText].setParameterType(0, new clsPropertyDesc(0, false, "Draw1"));
            objMethods[IDM_DrawText].setParamDesc(1, "Text", "Text to draw");
            objMethods[IDM_DrawText].setParameterType(1, new clsPropertyDesc(1, false, ""));
            objMethods[IDM_DrawText].setParamDesc(2, "Location", "Location to draw the text");
            objMethods[IDM_DrawText].setParameterType(2, new clsPropPointDesc());
            objMethods[IDM_DrawText].setParamDesc(3, "Font", "Font of the text");
            objMethods[IDM_DrawText].setParameterType(3, new clsPropFontDesc());
            objMethods[IDM_DrawText].setParamDesc(4, "Persistent", sPersistent);
            objMethods[IDM_DrawText].setParameterType(4, new clsPropBoolDesc(3, false, true));

            // DO resolves the image file through clsPropFile.GetFilePath and uses only the X and Y
            // of the location; Center set to true ignores the location.
            objMethods[IDM_DrawImage] = new clsMethod("DrawImage", "Draw an image on the page", IDM_DrawImage, 5);
            objMethods[IDM_DrawImage].setParamDesc(0, "Name", "The name of the drawing.");
            objMethods[IDM_DrawImage].setParameterType(0, new clsPropertyDesc(0, false, "Draw1"));
            objMethods[IDM_DrawImage].setParamDesc(1, "Image", "Image file to draw");
            objMethods[IDM_DrawImage].setParameterType(1, new clsPropFileDesc(1, false, ""));
            objMethods[IDM_DrawImage].setParamDesc(2, "Location", "Location to draw the image");
            objMethods[IDM_DrawImage].setParameterType(2, new clsPropPointDesc());
            objMethods[IDM_DrawImage].setParamDesc(3, "Center", "If set it to true, the Location is ignored and the image is centered on the page");
            objMethods[IDM_DrawImage].setParameterType(3, new clsPropBoolDesc());
            objMethods[IDM_DrawImage].setParamDesc(4, "Persistent", sPersistent);
            objMethods[IDM_DrawImage].setParameterType(4, new clsPropBoolDesc(3, false, true));

            // Unlike the other Draw methods, colour comes before width here (positions 5 and 6),
            // and DO reads them in that order.
            objMethods[IDM_DrawBezier] = new clsMethod("DrawBezier", "Draw a Bezier spline on the page", IDM_DrawBezier, 8);
            objMethods[IDM_DrawBezier].setParamDesc(0, "Name", "The name of the drawing.");
            objMethods[IDM_DrawBezier].setParameterType(0, new clsPropertyDesc(0, false, "Draw1"));
            objMethods[IDM_DrawBezier].setParamDesc(1, "StartPoint", "The start point of the Bezier spline");
            objMethods[IDM_DrawBezier].setParameterType(1, new clsPropPointDesc());
            objMethods[IDM_DrawBezier].setParamDesc(2, "Control point 1", "The first control point");
            objMethods[IDM_DrawBezier].setParameterType(2, new clsPropPointDesc());
            objMethods[IDM_DrawBezier].setParamDesc(3, "Control point 2", "The second control point");
            objMethods[IDM_DrawBezier].setParameterType(3, new clsPropPointDesc());
            objMethods[IDM_DrawBezier].setParamDesc(4, "EndPoint", "End point of the Bezier spline");
            objMethods[IDM_DrawBezier].setParameterType(4, new clsPropPointDesc());
            objMethods[IDM_DrawBezier].setParamDesc(5, "Color", "The color of the Bezier spline");
            objMethods[IDM_DrawBezier].setParameterType(5, new clsEPcolorDesc(5, false, System.Drawing.Color.Black));
            objMethods[IDM_DrawBezier].setParamDesc(6, "Width", "The line-width of the Bezier spline");
            objMethods[IDM_DrawBezier].setParameterType(6, new clsPropertyDesc(6, false, 1f));
            objMethods[IDM_DrawBezier].setParamDesc(7, "Persistent", sPersistent);
            objMethods[IDM_DrawBezier].setParameterType(7, new clsPropBoolDesc(7, false, true));

            // DO adds a clsDrawRotate under the given name to the drawing list without drawing
            // anything at once; it takes effect on the next paint.
            objMethods[IDM_Rotate] = new clsMethod("Rotate", "Change rotation angle for the named rotation operation", IDM_Rotate, 2);
            objMethods[IDM_Rotate].setParamDesc(0, "Name", "The name of the rotation. The rotation must be created at design time.");
            objMethods[IDM_Rotate].setParameterType(0, new clsPropertyDesc(0, false, "Rotate1"));
            objMethods[IDM_Rotate].setParamDesc(1, "Angle", "The angle of the rotation.");
            objMethods[IDM_Rotate].setParameterType(1, new clsPropertyDesc(1, false, 0f));

            // DelayRedraw true skips the Invalidate in DO, so several removals can share a single
            // repaint.
            objMethods[IDM_DelDraw] = new clsMethod("RemoveDrawing", "Remove the drawing", IDM_DelDraw, 2);
            objMethods[IDM_DelDraw].setParamDesc(0, "Name", "The name of the drawing to be removed.");
            objMethods[IDM_DelDraw].setParameterType(0, new clsPropertyDesc(0, false, "Draw1"));
            objMethods[IDM_DelDraw].setParamDesc(1, "DelayRedraw", "If it is set to false, then redrawing of the page happens immediately; if it is set to true, then the redraw will happen the next time Windows paints the page. If you delete several drawings at one time, you may set this parameter to true for all the RemoveDraw methods except the last one");
            objMethods[IDM_DelDraw].setParameterType(1, new clsPropBoolDesc(1, false, false));

            objMethods[IDM_ClearDraws] = new clsMethod("Clear", "Remove all drawings", IDM_ClearDraws, 0);

            // DO turns ClientOnly true into 2 and false into 1 before calling the native print
            // routine, and converts both scale values to 16-bit integers.
            objMethods[IDM_Print] = new clsMethod("Print", "Print the page", IDM_Print, 6);
            objMethods[IDM_Print].setParamDesc(0, "ClientOnly", "True: print client area only; False: print entire window, including the title bar.");
            objMethods[IDM_Print].setParameterType(0, new clsPropBoolDesc(0, false, true));
            objMethods[IDM_Print].setParamDesc(1, "ScaleMode", "Specify the scaling of the printing.");
            objMethods[IDM_Print].setParameterType(1, new clsPropPrintOptionDesc(1, false, enumPrintOption.BestFit));
            objMethods[IDM_Print].setParamDesc(2, "XScale", "If the ScaleMode is Scale, specify the width scaling of the printing.");
            objMethods[IDM_Print].setParameterType(2, new clsPropertyDesc(2, false, 1d));
            objMethods[IDM_Print].setParamDesc(3, "YScale", "If the ScaleMode is Scale, specify the height scaling of the printing.");
            objMethods[IDM_Print].setParameterType(3, new clsPropertyDesc(3, false, 1d));
            objMethods[IDM_Print].setParamDesc(4, "JobName", "Print job name. It will appear on the print job list");
            objMethods[IDM_Print].setParameterType(4, new clsPropertyDesc(4, false, "PrintWindow"));
            objMethods[IDM_Print].setParamDesc(5, "DefaultPrinter", "True: printing using default printer; False: let user select printer.");
            objMethods[IDM_Print].setParameterType(5, new clsPropBoolDesc(5, false, true));

            // Parameterless methods; DO maps each to the matching Form call or handler.
            objMethods[IDM_Activate] = new clsMethod("Activate", "Activate the page", IDM_Activate, 0);
            objMethods[IDM_ToFront] = new clsMethod("BringToFront", "Bring the page to font", IDM_ToFront, 0);
            objMethods[IDM_StartDrag] = new clsMethod("DoDrag", "Start dragging operation", IDM_StartDrag, 0);
            objMethods[IDM_SetFocus] = new clsMethod("SetFocus", "Set the page to have input focus", IDM_SetFocus, 0);
            objMethods[IDM_Hide] = new clsMethod("Hide", "Hide the page", IDM_Hide, 0);
            objMethods[IDM_Refresh] = new clsMethod("Refresh", "Refresh the page", IDM_Refresh, 0);
            objMethods[IDM_Show] = new clsMethod("Show", "Show the page", IDM_Show, 0);
            objMethods[IDM_ShowDialog] = new clsMethod("ShowDialog", "Show the page as a dialog box", IDM_ShowDialog, 0);

            // A page-picking descriptor with bTemplate cleared serves as the AddChildPage
            // parameter.
            clsPropPageDesc pageDesc = new clsPropPageDesc();
            pageDesc.bTemplate = false;
            objMethods[IDM_AddChildPage] = new clsMethod("AddChildPage", "Add a page to be a child of this page. When this closes, all its child-pages close as well.", IDM_AddChildPage, 1);
            objMethods[IDM_AddChildPage].setParamDesc(0, "Page", "The page to be set as a child");
            objMethods[IDM_AddChildPage].setParameterType(0, pageDesc);

            // getMethod links the VariableName parameter's selector to the Variables property on
            // every call, so the editor can list existing variable names.
            objMethods[IDM_SetRunData] = new clsMethod("SetVariable", "Set variable value.", IDM_SetRunData, 2);
            objMethods[IDM_SetRunData].setParamDesc(0, "VariableName", "Name of the variable");
            objMethods[IDM_SetRunData].setParameterType(0, new PropVariableNameDesc(0, false, "Data1"));
            objMethods[IDM_SetRunData].setParamDesc(1, "Value", "The value to be assigned to the variable");
            objMethods[IDM_SetRunData].setParameterType(1, new clsPropertyDesc(1, false, ""));

            // A fresh descriptor, so FadeOut's page parameter is a separate object from
            // AddChildPage's.
            pageDesc = new clsPropPageDesc();
            pageDesc.bTemplate = false;
            // DO reads position 0 as the fade delta and position 1 as the duration argument of
            // clsPageFadeOut; tmTailCall_Tick later uses the delta as its interval.
            objMethods[IDM_FadeOut] = new clsMethod("FadeOut", "Fade out the page.", IDM_FadeOut, 4);
            objMethods[IDM_FadeOut].setParamDesc(0, "Duration", "The time spent on fading out, in seconds. It is an estimation. The actual time will be longer.");
            objMethods[IDM_FadeOut].setParameterType(0, new clsPropertyDesc(0, false, 2f));
            objMethods[IDM_FadeOut].setParamDesc(1, "RefreshRate", "How many time the page is refreshed in one second. The larger this value is, the smooth the fading process is. The valid value is between 5 and 100.");
            objMethods[IDM_FadeOut].setParameterType(1, new clsPropertyDesc(0, false, 20));
            objMethods[IDM_FadeOut].setParamDesc(2, "FadeInPage", "The page to fade in while this page is fading out.");
            objMethods[IDM_FadeOut].setParameterType(2, pageDesc);
            objMethods[IDM_FadeOut].setParamDesc(3, "Unload", "If it is set to true, on fading out, this page is unloaded from the memory; if it is set to false, then this page is hidden but still in memory.");
            objMethods[IDM_FadeOut].setParameterType(3, new clsPropBoolDesc(2, false, false));

            // Same two parameters as FadeOut, read the same way by DO.
            objMethods[IDM_FadeIn] = new clsMethod("FadeIn", "Fade in the page.", IDM_FadeIn, 2);
            objMethods[IDM_FadeIn].setParamDesc(0, "Duration", "The time spent on fading in, in seconds. It is an estimation. The actual time will be longer.");
            objMethods[IDM_FadeIn].setParameterType(0, new clsPropertyDesc(0, false, 2f));
            objMethods[IDM_FadeIn].setParamDesc(1, "RefreshRate", "How many time the page is refreshed in one second. The larger this value is, the smooth the fading process is. The valid value is between 5 and 100.");
            objMethods[IDM_FadeIn].setParameterType(1, new clsPropertyDesc(0, false, 20));

            objMethods[IDM_SetText] = new clsMethod("SetText", "Set Text of the page.", IDM_SetText, 1);
            objMethods[IDM_SetText].setParamDesc(0, "Text", "The text to set.");
            objMethods[IDM_SetText].setParameterType(0, new clsPropertyDesc(0, false, ""));

            // DO casts the value straight to Point and ignores a failed cast. Size works the same
            // way and sets the whole window Size, not ClientSize.
            objMethods[IDM_Move] = new clsMethod("Move", "Move it to a new position.", IDM_Move, 1);
            objMethods[IDM_Move].setParamDesc(0, "Point", "The new location.");
            objMethods[IDM_Move].setParameterType(0, new clsPropPointDesc(0, false, new System.Drawing.Point(0, 0)));

            objMethods[IDM_Size] = new clsMethod("Size", "Change size.", IDM_Size, 1);
            objMethods[IDM_Size].setParamDesc(0, "Size", "The new size.");
            objMethods[IDM_Size].setParameterType(0, new clsPropSizeDesc(0, false, new System.Drawing.Size(100, 100)));

            // The same file descriptor doubles as the save dialog DO opens when the filename
            // parameter resolves to an empty path.
            objMethods[IDM_SaveToBmp] = new clsMethod("SaveAsPicture", "Save this page to a file as a bitmap picture.", IDM_SaveToBmp, 2);
            objMethods[IDM_SaveToBmp].setParamDesc(0, "ClientOnly", "True: only save client area; False: save entire window including title bar");
            objMethods[IDM_SaveToBmp].setParameterType(0, new clsPropBoolDesc(0, false, false));
            objMethods[IDM_SaveToBmp].setParamDesc(1, "Filename", "Picture file name to save the window");
            clsPropFileDesc bmpFileDesc = new clsPropFileDesc(1, false, "");
            bmpFileDesc.sFilter = "Bitmap|*.bmp";
            bmpFileDesc.bForSave = true;
            objMethods[IDM_SaveToBmp].setParameterType(1, bmpFileDesc);

            // The performer parameter only offers Control types; DO prints the control behind the
            // chosen performer through its window handle.
            objMethods[IDM_PrintCtrl] = new clsMethod("PrintPerformer", "Print a performer.", IDM_PrintCtrl, 6);
            objMethods[IDM_PrintCtrl].setParamDesc(0, "Performer", "The performer to print");
            clsPropPerformerDesc performerDesc = new clsPropPerformerDesc(0, false, null);
            performerDesc.tpPerformer = typeof(System.Windows.Forms.Control);
            objMethods[IDM_PrintCtrl].setParameterType(0, performerDesc);
            objMethods[IDM_PrintCtrl].setParamDesc(1, "ScaleMode", "Specify the scaling of the printing.");
            objMethods[IDM_PrintCtrl].setParameterType(1, new clsPropPrintOptionDesc(1, false, enumPrintOption.BestFit));
            objMethods[IDM_PrintCtrl].setParamDesc(2, "XScale", "If the ScaleMode is Scale, specify the width scaling of the printing.");
            objMethods[IDM_PrintCtrl].setParameterType(2, new clsPropertyDesc(2, false, 1d));
            objMethods[IDM_PrintCtrl].setParamDesc(3, "YScale", "If the ScaleMode is Scale, specify the height scaling of the printing.");
            objMethods[IDM_PrintCtrl].setParameterType(3, new clsPropertyDesc(3, false, 1d));
            objMethods[IDM_PrintCtrl].setParamDesc(4, "JobName", "Print job name. It will appear on the print job list");
            objMethods[IDM_PrintCtrl].setParameterType(4, new clsPropertyDesc(4, false, "PrintWindow"));
            objMethods[IDM_PrintCtrl].setParamDesc(5, "DefaultPrinter", "True: printing using default printer; False: let user select printer.");
            objMethods[IDM_PrintCtrl].setParameterType(5, new clsPropBoolDesc(5, false, true));

            // DO applies this through SetRunParameter on the event arguments passed to it, so it
            // acts on the event whose actions are running. The default event is the Closing event
            // of owner 0 on page 0.
            objMethods[IDM_SetEventData] = new clsMethodSetEventData("SetEventData", "For some events, the paramteres can be changed. Use this method to change an event parameter. After creating an action using this method, you may assign the action to the events you want to change their parameters.", IDM_SetEventData, 3);
            objMethods[IDM_SetEventData].setParamDesc(0, "Event", "The event to set its parameter");
            clsEventID eventID = new clsEventID();
            clsPerformer eventOwner = new clsPerformer();
            eventOwner.ControlID = 0;
            eventOwner.PageID = 0;
            eventID.EventID = IDE_Closing;
            eventID.EventOwner = eventOwner;
            clsPropEventDesc eventDesc = new clsPropEventDesc(0, false, eventID);
            eventDesc.bWritableEvent = true;
            objMethods[IDM_SetEventData].setParameterType(0, eventDesc);
            objMethods[IDM_SetEventData].setParamDesc(1, "Parameter", "Specify the parameter to be changed.");
            objMethods[IDM_SetEventData].setParameterType(1, new clsPropEventDataDesc(1, false, null));
            objMethods[IDM_SetEventData].setParamDesc(2, "Data", "The data to be set to the event parameter.");
            objMethods[IDM_SetEventData].setParameterType(2, new clsPropertyDesc(2, false, ""));

            // The event parameter here is not marked writable. DO looks the event up on this page
            // by ID and replaces its task.
            objMethods[IDM_AssignActs] = new clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);
            objMethods[IDM_AssignActs].setParamDesc(0, "Event", "The event to assign the actions to.");
            eventID = new clsEventID();
            eventOwner = new clsPerformer();
            eventOwner.ControlID = 0;
            eventOwner.PageID = 0;
            eventID.EventID = IDE_Closing;
            eventID.EventOwner = eventOwner;
            eventDesc = new clsPropEventDesc(0, false, eventID);
            eventDesc.bWritableEvent = false;
            objMethods[IDM_AssignActs].setParameterType(0, eventDesc);
            objMethods[IDM_AssignActs].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
            objMethods[IDM_AssignActs].setParameterType(1, new clsPropActionsDesc(1, false, null));

            // Only pages can be chosen; DO ignores the call when the chosen page is this page.
            objMethods[IDM_SetOwner] = new clsMethod("SetOwner", "Set owner of this page. This page will appear on top of the owner page.", IDM_SetOwner, 1);
            objMethods[IDM_SetOwner].setParamDesc(0, "Owner", "The owner page.");
            clsPropPerformerDesc ownerDesc = new clsPropPerformerDesc(0, false, null);
            ownerDesc.tpPerformer = typeof(EPForm);
            objMethods[IDM_SetOwner].setParameterType(0, ownerDesc);

            // Sets bCancelKey, which OnKeyDown, OnKeyUp, OnKeyPress and ProcessCmdKey check after
            // firing their events.
            objMethods[IDM_CancelKey] = new clsMethod("CancelKey", "Call this method during KeyDown/KeyUp events to cancel the key event.", IDM_CancelKey, 0);

            string sAnimationDuration = "Specifies how long it takes to play the animation, in milliseconds. Typically, an animation takes 200 milliseconds to play.";
            // ForHide selects between the show and the hide animation choices offered by the
            // descriptor.
            PropPageAnimationDesc animationDesc = new PropPageAnimationDesc();
            animationDesc.ForHide = false;
            objMethods[IDM_AnimateShow] = new clsMethod("AnimateShow", "Show the page with animation.", IDM_AnimateShow, 2);
            objMethods[IDM_AnimateShow].DefineParameter(0, "Animation", "The type of animation", animationDesc);
            objMethods[IDM_AnimateShow].DefineParameter(1, "Duration", sAnimationDuration, new clsPropertyDesc(1, false, 200));
            animationDesc = new PropPageAnimationDesc();
            animationDesc.ForHide = true;
            objMethods[IDM_AnimateHide] = new clsMethod("AnimateHide", "Hide the page with animation.", IDM_AnimateHide, 3);
            objMethods[IDM_AnimateHide].DefineParameter(0, "Animation", "The type of animation", animationDesc);
            objMethods[IDM_AnimateHide].DefineParameter(1, "Duration", sAnimationDuration, new clsPropertyDesc(1, false, 200));
            objMethods[IDM_AnimateHide].DefineParameter(2, "Unload", "If it is set to true, on ending the animation out, this page is unloaded from the memory; if it is set to false, then this page is hidden but still in memory.", new clsPropBoolDesc(2, false, true));

            // Report printing. PrintCurrentReportPage prints once through pd_PrintPage2; the
            // print-all and preview methods reset to report page 0 and let pd_PrintPage walk the
            // pages.
            objMethods[IDM_PrintCurPage] = new clsMethod("PrintCurrentReportPage", "Print the currently displayed report page.", IDM_PrintCurPage, 1);
            objMethods[IDM_PrintCurPage].DefineParameter(0, "PrintJobName", "This is the name for the print job", new clsPropertyDesc(0, false, "Doc"));
            objMethods[IDM_PrintAllPage] = new clsMethod("PrintAllReportPage", "Print all the report pages.", IDM_PrintAllPage, 1);
            objMethods[IDM_PrintAllPage].DefineParameter(0, "PrintJobName", "This is the name for the print job", new clsPropertyDesc(0, false, "Doc"));
            objMethods[IDM_PrintPreview] = new clsMethod("PrintPreviewReport", "Preview all the report pages before printing.", IDM_PrintPreview, 1);
            objMethods[IDM_PrintPreview].DefineParameter(0, "PrintJobName", "This is the name for the print job", new clsPropertyDesc(0, false, "Doc"));
            // Navigation methods move the drawing list's current report page and update
            // CurrentPage only when the list accepts the page.
            objMethods[IDM_NextPage] = new clsMethod("NextReportPage", "Display the next report page.", IDM_NextPage, 0);
            objMethods[IDM_PrevPage] = new clsMethod("PreviousReportPage", "Display the previous report page.", IDM_PrevPage, 0);
            objMethods[IDM_LastPage] = new clsMethod("LastReportPage", "Display the last report page.", IDM_LastPage, 0);
            objMethods[IDM_FirstPage] = new clsMethod("FirstReportPage", "Display the first report page.", IDM_FirstPage, 0);
            objMethods[IDM_GotoPage] = new clsMethod("GotoReportPage", "Display the specified report page.", IDM_GotoPage, 1);
            objMethods[IDM_GotoPage].DefineParameter(0, "PageNumber", "0 indicates the first report page; 1 indicates the second report page; and so on.", new clsPropertyDesc(0, false, 0));
            // EditDrawing opens the Drawings editor at run time; SavePage hands the page to the
            // host's RequestSavePage callback.
            objMethods[IDM_EditDrawing] = new clsMethod("EditDrawing", "Launch the drawing editor to modify the Drawings property at runtime.", IDM_EditDrawing, 0);
            objMethods[IDM_SavePage] = new clsMethod("SavePage", "Call this method to save the results of previous calls of EditDrawing method.", IDM_SavePage, 0);

            // Save dialog settings, also used by DO as the fallback dialog when SaveDrawing has no
            // usable filename.
            clsPropFileDesc drawingFileDesc = new clsPropFileDesc(0, false, null);
            drawingFileDesc.bForSave = true;
            drawingFileDesc.sTitle = "Save drawings to file";
            drawingFileDesc.sFilter = "Drawing files|*.drawings";
            objMethods[IDM_SaveDrawing] = new clsMethod("SaveDrawing", "Save the drawings to a file. LoadDrawing method can be used to load the drawings back from the file.", IDM_SaveDrawing, 2);
            objMethods[IDM_SaveDrawing].DefineParameter(0, "Filename", "The file name for saving the drawings.", drawingFileDesc);
            objMethods[IDM_SaveDrawing].DefineParameter(1, "DestinationType", "SaveToOriginalFile:save drawings back to the file used in LoadDrawings action; if no original file or AskFilename then Launch a dialogue box to ask for a file name to save the drawings. The Filename parameter is ignored in such cases. SaveToFilename: use Filename parameter to save the drawings.", new PropEnumSaveFileDesc(1, false, EnumSaveFile.SaveToOriginalFile));
            // The dialog does not check that the file exists; DO tests File.Exists itself and does
            // nothing for a missing file.
            drawingFileDesc = new clsPropFileDesc(0, false, null);
            drawingFileDesc.bForSave = false;
            drawingFileDesc.bCheckFileExist = false;
            drawingFileDesc.sTitle = "Load drawings from file";
            drawingFileDesc.sFilter = "Drawing files|*.drawings";
            objMethods[IDM_LoadDrawing] = new clsMethod("LoadDrawing", "Load drawings from a file. The file should be created by calling Saverawing method.", IDM_LoadDrawing, 2);
            objMethods[IDM_LoadDrawing].DefineParameter(0, "Filename", "The full path of the file for loading the drawings.", drawingFileDesc);
            objMethods[IDM_LoadDrawing].DefineParameter(1, "AskFilename", "Launch a dialogue box to ask for a file name to load the drawings. The Filename parameter is ignored..", new clsPropBoolDesc(1, false, true));

            // An event name's index equals its EPevents slot and the eventIDToIndex result for its
            // ID; the three must stay aligned.
            EventNames[0] = "MouseDown";
            EventDescs[0] = "Mouse key pressed";
            EventNames[1] = "MouseMove";
            EventDescs[1] = "Mouse moving";
            EventNames[2] = "MouseUp";
            EventDescs[2] = "Mouse key released";
            EventNames[3] = "KeyDown";
            EventDescs[3] = "Key pressed";
            EventNames[4] = "KeyUp";
            EventDescs[4] = "Key released";
            EventNames[5] = "Activate";
            EventDescs[5] = "Page activated";
            EventNames[6] = "Move";
            EventDescs[6] = "Page moved";
            EventNames[7] = "Deactivate";
            EventDescs[7] = "Occurs whenever the page is deactivated";
            EventNames[8] = "Closing";
            EventDescs[8] = "Occurs when the page is closing.";
            EventNames[9] = "Closed";
            EventDescs[9] = "Occurs when the page is closed.";
            EventNames[10] = "BeforeShow";
            EventDescs[10] = "Occurs when the page is loaded but not displayed";
            EventNames[11] = "AfterShow";
            EventDescs[11] = "Occurs when the page is just displayed";
            EventNames[12] = "MouseEnter";
            EventDescs[12] = "Occurs when the mouse pointer enters the page.";
            EventNames[13] = "MouseLeave";
            EventDescs[13] = "Occurs when the mouse pointer leaves the page.";
            EventNames[14] = "Resize";
            EventDescs[14] = "Occurs when the page is resized.";
            EventNames[15] = "Click";
            EventDescs[15] = "Occurs when the page is clicked.";
            EventNames[16] = "DoubleClick";
            EventDescs[16] = "Occurs when the page is double-clicked.";
            EventNames[17] = "DragEnter";
            EventDescs[17] = "Occurs when an object is dragged into the page's bounds.";
            EventNames[18] = "DragOver";
            EventDescs[18] = "Occurs when an object is dragged over the page's bounds.";
            EventNames[19] = "DragLeave";
            EventDescs[19] = "Occurs when an object is dragged out of the page's bounds.";
            EventNames[20] = "DragDrop";
            EventDescs[20] = "Occurs when a drag-and-drop operation is completed and data is dropped to the page.";
            EventNames[21] = "DropMe";
            EventDescs[21] = "Occurs when a drag-and-drop operation is completed and this page is dropped to somewhere.";
            EventNames[22] = "KeyPress";
            EventDescs[22] = "Occurs when a keyboard key is pressed. Each key is one event. You may assign actions to each key.";
            EventNames[23] = "KeyPreview";
            EventDescs[23] = "Occurs when a keyboard key is pressed and before the other performers on the page receive keyboard events. You may use KeyTest property to do keyboard filtering at this event by creating a CancelKey action and enable/disable the action using KeyTest property.";

            // Two entries: 0 is the type name read by StaticTypeName, 1 the description read by
            // StaticDescription.
            objUIType = new clsUIMessages(2, CatID, TypeName, 0, TypeName);
            objUIType.SetDefault(0, TypeName);
            objUIType.SetDefault(1, sDesc);
            objUIProperty = new clsUIMessages(PropertyCount, CatID, TypeName, 100, "Properties");
            objUIPropertyDesc = new clsUIMessages(PropertyCount, CatID, TypeName, 300, "Property descriptions");
            // ushort because SetDefault and GetText take the catalog index as ushort.
            ushort index;
            for (index = 0; index < PropertyCount; index++)
            {
                objUIProperty.SetDefault(index, PROPNames[index]);
                objUIPropertyDesc.SetDefault(index, PROPDescs[index]);
            }
            objUIEvent = new clsUIMessages(eventCount, CatID, TypeName, 600, "Events");
            objUIEventDesc = new clsUIMessages(eventCount, CatID, TypeName, 800, "Event descriptions");
            for (index = 0; index < eventCount; index++)
            {
                objUIEvent.SetDefault(index, EventNames[index]);
                objUIEventDesc.SetDefault(index, EventDescs[index]);
            }
            // Method catalogs take their defaults from the clsMethod objects just built.
            objUIMethod = new clsUIMessages(MethodCount, CatID, TypeName, 1000, "Method");
            objUIMethodDesc = new clsUIMessages(MethodCount, CatID, TypeName, 1200, "Method descriptions");
            for (index = 0; index < MethodCount; index++)
            {
                objUIMethod.SetDefault(index, objMethods[index].MethodName);
                objUIMethodDesc.SetDefault(index, objMethods[index].MethodDesc);
            }
        }
        /// <summary>
        /// Creates a fresh descriptor, with default value and editor type, for every property ID in
        /// the given array. Values the page produces itself (mouse position and buttons, key state,
        /// report page counters, Loaded, DropData) are marked read-only because the indexer
        /// overwrites them from live state.
        /// </summary>
        public static void InitPropertypes(clsPropertyDesc[] propDescs)
        {
            // The page template name cannot be changed at run time.
            propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false, "Page1");
            propDescs[ID_Name].bRuntimeReadOnly = true;
            propDescs[ID_Name].nAttributes = 1;
            // Multi-language text, which is why OnLanguageChange re-applies it.
            propDescs[ID_Text] = new clsPropMultiLangStringDesc(ID_Text, true, "Page");
            propDescs[ID_Left] = new clsPropertyDesc(ID_Left, true, 0);
            propDescs[ID_Top] = new clsPropertyDesc(ID_Top, true, 0);
            // The 100 x 100 default matches the initial fWidth0 and fHeight0.
            propDescs[ID_Width] = new clsPropertyDesc(ID_Width, true, 100);
            propDescs[ID_Height] = new clsPropertyDesc(ID_Height, true, 100);
            propDescs[ID_BKcolor] = new clsEPcolorDesc(ID_BKcolor, true, System.Drawing.Color.FromArgb(236, 233, 216));
            propDescs[ID_Forecolor] = new clsEPcolorDesc(ID_Forecolor, true, System.Drawing.Color.Black);
            propDescs[ID_Security] = new clsPropSecurityDesc(ID_Security, false, 0);
            // 1.0 is Form.Opacity's fully opaque value.
            propDescs[ID_Opacity] = new clsPropPercentDesc(ID_Opacity, false, 1d);
            propDescs[ID_AllowDrop] = new clsPropBoolDesc(ID_AllowDrop, false, false);
            propDescs[ID_AutoScroll] = new clsPropScrollDesc(ID_AutoScroll, false, 0);
            propDescs[ID_BKImage] = new clsPropFileDesc(ID_BKImage, false, "");
            ((clsPropFileDesc)propDescs[ID_BKImage]).sTitle = "Select background image";
            ((clsPropFileDesc)propDescs[ID_BKImage]).sFilter = "All|*.bmp;*.jpg;*.gif|Bitmap|*.bmp|Jpeg|*.jpg|Gif|*.gif";
            propDescs[ID_ControlBox] = new clsPropBoolDesc(ID_ControlBox, false, true);
            propDescs[ID_Cursor] = new clsPropCursorDesc(ID_Cursor, false, new EPCursor());
            propDescs[ID_Enabled] = new clsPropBoolDesc(ID_Enabled, false, true);
            propDescs[ID_Border] = new clsPropPageBorderDesc(ID_Border, false, System.Windows.Forms.FormBorderStyle.Sizable);
            propDescs[ID_Icon] = new clsPropFileDesc(ID_Icon, false, "");
            ((clsPropFileDesc)propDescs[ID_Icon]).sTitle = "Select page icon";
            ((clsPropFileDesc)propDescs[ID_Icon]).sFilter = "Icons|*.ico";
            propDescs[ID_MaxBox] = new clsPropBoolDesc(ID_MaxBox, false, true);
            // A 0 x 0 MaximumSize or MinimumSize means no limit in Windows Forms.
            propDescs[ID_MaxSize] = new clsPropSizeDesc(ID_MaxSize, false, new System.Drawing.Size(0, 0));
            propDescs[ID_MinBox] = new clsPropBoolDesc(ID_MinBox, false, true);
            propDescs[ID_MinSize] = new clsPropSizeDesc(ID_MinSize, false, new System.Drawing.Size(0, 0));
            propDescs[ID_ShowInTask] = new clsPropBoolDesc(ID_ShowInTask, false, false);
            propDescs[ID_Center] = new clsPropBoolDesc(ID_Center, false, false);
            propDescs[ID_TopMost] = new clsPropBoolDesc(ID_TopMost, false, false);
            propDescs[ID_TransColor] = new clsPropTransColorKeyDesc(ID_TransColor, false, null);
            propDescs[ID_WinStt] = new clsPropWinStateDesc(ID_WinStt, false, FormWindowState.Normal);
            // Its value is the clsDrawingList that classInit copies into lstDrawings.
            propDescs[ID_Drawings] = new clsPropDrawingsDesc(ID_Drawings, false, 0);
            // Holds the page variables; setRunData and getRunData go through its clsPropRunData.
            propDescs[ID_RunData] = new clsPropRunDataDesc(ID_RunData, false, 0);
            propDescs[ID_RightToLeft] = new clsPropRightToLeftDesc(ID_RightToLeft, true, 0);
            propDescs[ID_Visible] = new clsPropBoolDesc(ID_Visible, true, true);
            propDescs[ID_MainMenu] = new clsPropMenuPerformerDesc(ID_MainMenu, false, null);
            propDescs[ID_ContextMenu] = new clsPropMenuPerformerDesc(ID_ContextMenu, false, null);
            propDescs[ID_KeyPreview] = new clsPropBoolDesc(ID_KeyPreview, false, false);
            propDescs[ID_Toolbar] = new clsPropertyDesc(ID_Toolbar, false, 0);
            propDescs[ID_Scale] = new clsPropBoolDesc(ID_Scale, false, false);
            propDescs[ID_DropTypes] = new PropDropTypesDesc(ID_DropTypes, false, null);
            // Filled by GotDragData during drag and drop; OnPropertyChange copies the accepted
            // types from DropTypes into it.
            propDescs[ID_DropData] = new PropDropDataDesc(ID_DropData, false, null);
            propDescs[ID_DropData].bRuntimeReadOnly = true;
            propDescs[ID_DropData].bReadOnly = true;
            propDescs[ID_AllowDrag] = new clsPropBoolDesc(ID_AllowDrag, false, false);
            propDescs[ID_DragCursor] = new clsPropFileDesc(ID_DragCursor, false, "");
            ((clsPropFileDesc)propDescs[ID_DragCursor]).sTitle = "Select drag cursor";
            ((clsPropFileDesc)propDescs[ID_DragCursor]).sFilter = "Cursor|*.cur";
            propDescs[ID_NoDropCurs] = new clsPropFileDesc(ID_NoDropCurs, false, "");
            ((clsPropFileDesc)propDescs[ID_NoDropCurs]).sTitle = "Select no-drop cursor";
            ((clsPropFileDesc)propDescs[ID_NoDropCurs]).sFilter = "Cursor|*.cur";
            propDescs[ID_Capture] = new clsPropBoolDesc(ID_Capture, false, false);
            propDescs[ID_Capture].bReadOnly = true;
            propDescs[ID_X] = new clsPropertyDesc(ID_X, false, 0);
            propDescs[ID_X].bReadOnly = true;
            propDescs[ID_Y] = new clsPropertyDesc(ID_Y, false, 0);
            propDescs[ID_Y].bReadOnly = true;
            propDescs[ID_KeyCode] = new clsPropertyDesc(ID_KeyCode, false, 0);
            propDescs[ID_KeyCode].bReadOnly = true;
            propDescs[ID_Loaded] = new clsPropBoolDesc(ID_Loaded, false, false);
            propDescs[ID_Loaded].bRuntimeReadOnly = true;
            propDescs[ID_Loaded].bReadOnly = true;
            propDescs[ID_Ctrl] = new clsPropBoolDesc(ID_Ctrl, false, false);
            propDescs[ID_Ctrl].bRuntimeReadOnly = true;
            propDescs[ID_Ctrl].bReadOnly = true;
            propDescs[ID_Alt] = new clsPropBoolDesc(ID_Alt, false, false);
            propDescs[ID_Alt].bRuntimeReadOnly = true;
            propDescs[ID_Alt].bReadOnly = true;
            propDescs[ID_Shift] = new clsPropBoolDesc(ID_Shift, false, false);
            propDescs[ID_Shift].bRuntimeReadOnly = true;
            propDescs[ID_Shift].bReadOnly = true;
            propDescs[ID_MouseRight] = new clsPropBoolDesc(ID_MouseRight, false, false);
            propDescs[ID_MouseRight].bRuntimeReadOnly = true;
            propDescs[ID_MouseRight].bReadOnly = true;
            propDescs[ID_MouseLeft] = new clsPropBoolDesc(ID_MouseLeft, false, false);
            propDescs[ID_MouseLeft].bRuntimeReadOnly = true;
            propDescs[ID_MouseLeft].bReadOnly = true;
            propDescs[ID_MouseMiddle] = new clsPropBoolDesc(ID_MouseMiddle, false, false);
            propDescs[ID_MouseMiddle].bRuntimeReadOnly = true;
            propDescs[ID_MouseMiddle].bReadOnly = true;
            propDescs[ID_KeyTest] = new PropKeyTestDesc(ID_KeyTest, false, 0);
            propDescs[ID_KeyTest].bRuntimeReadOnly = true;
            propDescs[ID_KeyTest].bReadOnly = true;
            // CurrentPage changes only through the report navigation methods in DO.
            propDescs[ID_CurPage] = new clsPropertyDesc(ID_CurPage, false, 0);
            propDescs[ID_CurPage].bReadOnly = true;
            propDescs[ID_CurPage].bRuntimeReadOnly = true;
            propDescs[ID_TotalP] = new clsPropertyDesc(ID_TotalP, false, 0);
            propDescs[ID_TotalP].bReadOnly = true;
            propDescs[ID_TotalP].bRuntimeReadOnly = true;
            propDescs[ID_PrintPage] = new clsPropertyDesc(ID_PrintPage, false, 0);
            propDescs[ID_PrintPage].bReadOnly = true;
            propDescs[ID_PrintPage].bRuntimeReadOnly = true;
            // Starts with no value; Attrs and CreatePageSize convert whatever it holds.
            propDescs[ID_PrintSize] = new PropPrintPageSizeDesc(ID_PrintSize, false, null);
            propDescs[ID_Dock] = new PropDockStyleDesc(ID_Dock, false, System.Windows.Forms.DockStyle.None);
        }
        /// <summary>
        /// Setting the name also writes it into the PageTemplateName property, so the indexer and
        /// saved data agree.
        /// </summary>
        public string PageTemplateName
        {
            get
            {
                return sPageTemplateName;
            }
            set
            {
                sPageTemplateName = value;
                propDescs[ID_Name].objProperty.setProperty(sPageTemplateName);
            }
        }
        /// <summary>
        /// Layout is suspended while timers, descriptors and handlers are set up;
        /// ResumeLayout(false) resumes without forcing a layout pass.
        /// </summary>
        public EPForm()
        {
            this.SuspendLayout();
            classInit();
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Pushes stored geometry back onto the window and every control. The window itself is
        /// sized and placed only in Normal state; controls are sized in every state.
        /// </summary>
        public void ApplySizes()
        {
            if (WindowState == FormWindowState.Normal)
            {
                ClientSize = new Size(nWidth, nHeight);
                Location = new Point(nLeft, nTop);
            }
            ApplySizes(Controls);
        }
        /// <summary>
        /// nLeft, nTop, nWidth and nHeight read the stored property on every call, so they give the
        /// saved geometry, not the window's current bounds.
        /// </summary>
        public int nLeft
        {
            get
            {
                return clsProperty.ToInt(propDescs[ID_Left].objProperty.getCoreValue());
            }
        }
        public int nTop
        {
            get
            {
                return clsProperty.ToInt(propDescs[ID_Top].objProperty.getCoreValue());
            }
        }
        public int nWidth
        {
            get
            {
                return clsProperty.ToInt(propDescs[ID_Width].objProperty.getCoreValue());
            }
        }
        public int nHeight
        {
            get
            {
                return clsProperty.ToInt(propDescs[ID_Height].objProperty.getCoreValue());
            }
        }
        /// <summary>
        /// Walks the tree depth first. Every performer gets ClientSize and Location from its own
        /// Left, Top, Width and Height properties; non-performer controls keep their bounds, but
        /// their children are still visited.
        /// </summary>
        public void ApplySizes(Control.ControlCollection cs)
        {
            int iL, iT, iW, iH;
            for (int i = 0; i < cs.Count; i++)
            {
                IPerformer obj = cs[i] as IPerformer;
                if (obj != null)
                {
                    iL = clsProperty.ToInt(obj.GetDescObject(ID_Left).objProperty.getCoreValue());
                    iT = clsProperty.ToInt(obj.GetDescObject(ID_Top).objProperty.getCoreValue());
                    iW = clsProperty.ToInt(obj.GetDescObject(ID_Width).objProperty.getCoreValue());
                    iH = clsProperty.ToInt(obj.GetDescObject(ID_Height).objProperty.getCoreValue());
                    cs[i].ClientSize = new Size(iW, iH);
                    cs[i].Location = new Point(iL, iT);
                }
                if (cs[i].Controls.Count > 0)
                {
                    ApplySizes(cs[i].Controls);
                }
            }
        }
        /// <summary>
        /// Copies the window position into Left and Top only after load, so positions set while the
        /// page is being built do not overwrite the stored values.
        /// </summary>
        public void SaveDesignLocation()
        {
            if (bLoaded)
            {
                propDescs[ID_Left].objProperty.setProperty(Left);
                propDescs[ID_Top].objProperty.setProperty(Top);
            }
        }
        /// <summary>
        /// Order: design-time hook, then the run-time Closing event, whose actions may cancel.
        /// Cleanup runs when the close was not cancelled and also, whatever the cancel flag, for a
        /// page that has an owner.
        /// </summary>
        private void FormClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (clsAppGlobals.OnDesignPageClosing != null)
            {
                clsAppGlobals.OnDesignPageClosing(this);
            }
            if (clsAppGlobals.RunMode)
            {
                eClosing.epHandler(sender, e);
            }
            if (!e.Cancel || Owner != null)
            {
                // Owned pages, such as those added by AddChildPage, are closed before this page's
                // own cleanup.
                Form[] forms = this.OwnedForms;
                if (forms != null)
                {
                    for (int i = 0; i < forms.Length; i++)
                    {
                        forms[i].Close();
                    }
                }
                ((IPerformer)this).OnClosing();
                // Host notification comes last, after controls and children have run their closing
                // code.
                if (OnEPFormClose != null)
                {
                    OnEPFormClose(this);
                }
            }
        }
        /// <summary>
        /// Tries typeName1, typeName2 and so on until ControlNameExists finds no other performer
        /// with that name, ignoring case and the performer whose ID is id. Example: with Button1
        /// and BUTTON2 present, Button3 is returned.
        /// </summary>
        public string GetNewControlName(string typeName, int id)
        {
            string controlName;
            int n = 1;
            controlName = typeName + n.ToString();
            while (ControlNameExists(controlName, id))
            {
                n++;
                controlName = typeName + n.ToString();
            }
            return controlName;
        }
        /// <summary>
        /// Expects name already upper-cased. Searches every control under c, including those below
        /// non-performer controls, and skips the performer whose ID is id.
        /// </summary>
        private bool ControlNameExists(string name, int id, Control c)
        {
            bool b = false;
            for (int i = 0; i < c.Controls.Count; i++)
            {
                IPerformer obj = c.Controls[i] as IPerformer;
                if (obj != null)
                {
                    if (obj.ID != id)
                    {
                        if (name == obj.InstanceName.ToUpper())
                        {
                            b = true;
                            break;
                        }
                    }
                }
                if (ControlNameExists(name, id, c.Controls[i]))
                {
                    b = true;
                    break;
                }
            }
            return b;
        }
        /// <summary>
        /// Case-insensitive check across the whole control tree and then the non-UI children. The
        /// performer with ID id is skipped, so a performer never clashes with its own name.
        /// </summary>
        public bool ControlNameExists(string name, int id)
        {
            string s = name.ToUpper();
            bool b = false;
            for (int i = 0; i < Controls.Count; i++)
            {
                IPerformer obj = Controls[i] as IPerformer;
                if (obj != null)
                {
                    if (obj.ID != id)
                    {
                        if (s == obj.InstanceName.ToUpper())
                        {
                            b = true;
                            break;
                        }
                    }
                }
                if (ControlNameExists(s, id, Controls[i]))
                {
                    b = true;
                    break;
                }
            }
            if (!b)
            {
                if (Children != null)
                {
                    for (int i = 0; i < Children.Length; i++)
                    {
                        if (id != Children[i].ID)
                        {
                            if (s == Children[i].InstanceName.ToUpper())
                            {
                                b = true;
                                break;
                            }
                        }
                    }
                }
            }
            return b;
        }
        /// <summary>
        /// Every IEPUIDesigner in the tree gets OnLoadEvents, each parent before its own children;
        /// the host's OnPageLoadCompleted runs only after the whole tree is done.
        /// </summary>
        public void OnLoadEvents()
        {
            IEPUIDesigner obj;
            for (int i = 0; i < Controls.Count; i++)
            {
                obj = Controls[i] as IEPUIDesigner;
                if (obj != null)
                {
                    obj.OnLoadEvents();
                }
                OnControlLoadEvents(Controls[i]);
            }
            if (clsAppGlobals.OnPageLoadCompleted != null)
            {
                clsAppGlobals.OnPageLoadCompleted(this, null);
            }
        }
        private void OnControlLoadEvents(System.Windows.Forms.Control ctrl)
        {
            for (int i = 0; i < ctrl.Controls.Count; i++)
            {
                IEPUIDesigner obj = ctrl.Controls[i] as IEPUIDesigner;
                if (obj != null)
                {
                    obj.OnLoadEvents();
                }
                OnControlLoadEvents(ctrl.Controls[i]);
            }
        }
        /// <summary>
        /// Runs a control's closing code, reporting rather than throwing its exceptions so one
        /// failing control does not stop the rest, then recurses only into containers that report
        /// IsContainer.
        /// </summary>
        private void OnControlClosing(System.Windows.Forms.Control ctrl)
        {
            IEPUIDesigner objd;
            IPerformer obj = ctrl as IPerformer;
            if (obj != null)
            {
                try
                {
                    obj.OnClosing();
                }
                catch (System.Exception e)
                {
                    clsAppGlobals.NotifyException(this, e);
                }
            }
            objd = ctrl as IEPUIDesigner;
            if (objd != null)
            {
                if (objd.IsContainer)
                {
                    for (int i = 0; i < ctrl.Controls.Count; i++)
                    {
                        OnControlClosing(ctrl.Controls[i]);
                    }
                }
            }
        }


        // For IPerformer
        void IPerformer.OnClosing()
        {
            // Cleared first so the indexer and OnResize stop reading live window state while the
            // tree is torn down.
            bLoaded = false;
            for (int i = 0; i < Controls.Count; i++)
            {
                OnControlClosing(Controls[i]);
            }
            if (Children != null)
            {
                for (int i = 0; i < Children.Length; i++)
                {
                    try
                    {
                        Children[i].OnClosing();
                    }
                    catch (System.Exception e)
                    {
                        clsAppGlobals.NotifyException(this, e);
                    }
                }
            }
        }
        IEPUIDesigner grpOwner = null;
        /// <summary>
        /// The same constant for every instance.
        /// </summary>
        short IPerformer.Version
        {
            get
            {
                return VERSION;
            }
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
        int IPerformer.ParentID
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
        /// Lets every performer in the tree, at any depth, reload its language-dependent text.
        /// </summary>
        private void setControlLanguage(System.Windows.Forms.Control ctrl)
        {
            IPerformer obj = ctrl as IPerformer;
            if (obj != null)
            {
                obj.OnLanguageChange();
            }
            for (int i = 0; i < ctrl.Controls.Count; i++)
            {
                setControlLanguage(ctrl.Controls[i]);
            }
        }
        /// <summary>
        /// Re-applies the title and background image from their descriptors, which carry
        /// language-dependent values, then walks the controls and non-UI children. The reload flag
        /// from OnPropertyChange is ignored.
        /// </summary>
        void IPerformer.OnLanguageChange()
        {
            bool bReload = false;
            ((IProperties)this).OnPropertyChange(ID_Text, null, ref bReload);
            ((IProperties)this).OnPropertyChange(ID_BKImage, null, ref bReload);
            for (int i = 0; i < Controls.Count; i++)
            {
                setControlLanguage(Controls[i]);
            }
            if (Children != null)
            {
                for (int i = 0; i < Children.Length; i++)
                {
                    Children[i].OnLanguageChange();
                }
            }
        }
        /// <summary>
        /// The Variables descriptor holds the clsPropRunData created by InitPropertypes.
        /// </summary>
        void IPerformer.setRunData(string dataName, object data)
        {
            clsPropRunData prop = propDescs[ID_RunData].objProperty as clsPropRunData;
            prop.SetRunData(dataName, data);
        }
        object IPerformer.getRunData(string dataName)
        {
            clsPropRunData prop = propDescs[ID_RunData].objProperty as clsPropRunData;
            return prop.GetRunData(dataName);
        }

        /// <summary>
        /// Rebinds every performer below c, reporting each failure against the performer that
        /// threw. Recursion continues only beneath performers.
        /// </summary>
        private void rebindControl(System.Windows.Forms.Control c)
        {
            for (int i = 0; i < c.Controls.Count; i++)
            {
                IPerformer obj = c.Controls[i] as IPerformer;
                if (obj != null)
                {
                    try
                    {
                        obj.OnRebindData();
                    }
                    catch (System.Exception e1)
                    {
                        clsAppGlobals.NotifyException(obj, e1);
                    }
                    if (c.Controls[i].Controls.Count > 0)
                    {
                        rebindControl(c.Controls[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Same rebinding for top-level controls, then for non-UI children, skipping null entries.
        /// </summary>
        void IPerformer.OnRebindData()
        {
            for (int i = 0; i < Controls.Count; i++)
            {
                IPerformer obj = Controls[i] as IPerformer;
                if (obj != null)
                {
                    try
                    {
                        obj.OnRebindData();
                    }
                    catch (System.Exception e1)
                    {
                        clsAppGlobals.NotifyException(obj, e1);
                    }
                    if (Controls[i].Controls.Count > 0)
                    {
                        rebindControl(Controls[i]);
                    }
                }
            }
            if (Children != null)
            {
                for (int i = 0; i < Children.Length; i++)
                {
                    if (Children[i] != null)
                    {
                        try
                        {
                            Children[i].OnRebindData();
                        }
                        catch (System.Exception e1)
                        {

                            clsAppGlobals.NotifyException(Children[i], e1);
                        }
                    }
                }
            }
        }
        //
        // for ISerializable
        //
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }
        /// <summary>
        /// Reads nothing from info.
        /// </summary>
        protected EPForm(SerializationInfo info, StreamingContext context)
        {
        }

        // For Iepid
        string Iepid.StaticTypeName
        {
            // Reads the localized type name from catalog entry 0; the setter changes the shared
            // TypeName field.
            get
            {
                return clsAppGlobals.objUIText.GetText(objUIType, (ushort)0);
            }
            set
            {
                TypeName = value;
            }
        }
        string Iepid.StaticParentCategory
        {
            get
            {
                return "";
            }
        }
        string Iepid.StaticCategory
        {
            get
            {
                return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, (ushort)0);
            }
        }
        public string InstanceName
        {
            get
            {
                return sName;
            }
            set
            {
                sName = value;
            }
        }
        /// <summary>
        /// Falls back to the shared DefImg while no instance image is set.
        /// </summary>
        System.Drawing.Image Iepid.ImageIcon
        {
            get
            {
                if (instImg != null)
                {
                    return instImg;
                }
                else
                {
                    return DefImg;
                }
            }
            set
            {
                instImg = value;
            }
        }
        string Iepid.StaticDescription
        {
            get
            {
                // Reads catalog entry 1; the setter changes the shared default description.
                return clsAppGlobals.objUIText.GetText(objUIType, (ushort)1);
            }
            set
            {
                sDesc = value;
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
        /// <summary>
        /// New-page defaults: the title and Text property take the instance name, and the page
        /// takes two thirds of the primary screen, centred. Example: on a 1920 x 1080 screen the
        /// client area becomes 1280 x 720 at (320, 180).
        /// </summary>
        void IPerformer.setDefault()
        {
            this.Text = ((Iepid)this).InstanceName;
            propDescs[ID_Text].objProperty.setProperty(((Iepid)this).InstanceName);

            int iWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width * 2 / 3;
            int iHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height * 2 / 3;
            int iX = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width - iWidth) / 2;
            int iY = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - iHeight) / 2;
            propDescs[ID_Width].objProperty.setProperty(iWidth);
            propDescs[ID_Height].objProperty.setProperty(iHeight);
            propDescs[ID_Left].objProperty.setProperty(iX);
            propDescs[ID_Top].objProperty.setProperty(iY);
            this.ClientSize = new Size(iWidth, iHeight);
            this.Location = new Point(iX, iY);
        }
        private void OncontrolModeChange(Control ctrl, bool bRun)
        {
            IPerformer obj = ctrl as IPerformer;
            if (obj != null)
            {
                obj.OnModeChange(bRun);
            }
            IEPUIDesigner objd = ctrl as IEPUIDesigner;
            if (objd != null)
            {
                if (objd.IsContainer)
                {
                    for (int i = 0; i < ctrl.Controls.Count; i++)
                    {
                        OncontrolModeChange(ctrl.Controls[i], bRun);
                    }
                }
            }
        }
        void IPerformer.OnModeChange(bool bRun)
        {
        }
        private void OnControlOnDeserialize(Control ctrl)
        {
            IEPUIDesigner objd;
            IPerformer obj = ctrl as IPerformer;
            if (obj != null)
            {
                try
                {
                    obj.OnDeserialize();
                    obj.Changed = false;
                }
                catch (Exception e)
                {
                    clsAppGlobals.NotifyException(obj, e);
                }
            }
            objd = ctrl as IEPUIDesigner;
            if (objd != null)
            {
                if (objd.IsContainer)
                {
                    for (int i = 0; i < ctrl.Controls.Count; i++)
                    {
                        OnControlOnDeserialize(ctrl.Controls[i]);
                    }
                }
            }
        }
        /// <summary>
        /// Runs OnDeserialize on performers below c, reporting failures per performer. Recursion
        /// continues only beneath performers.
        /// </summary>
        public static void onDeserialControls(Control c)
        {
            for (int i = 0; i < c.Controls.Count; i++)
            {
                IPerformer obj = c.Controls[i] as IPerformer;
                if (obj != null)
                {
                    try
                    {
                        obj.OnDeserialize();
                    }
                    catch (Exception e)
                    {
                        clsAppGlobals.NotifyException(obj, e);
                    }
                    if (c.Controls[i].Controls.Count > 0)
                    {
                        onDeserialControls(c.Controls[i]);
                    }
                }
            }
        }
        /// <summary>
        /// First deserialization pass for controls below c that implement IDeserialize2; recursion
        /// continues only beneath such controls.
        /// </summary>
        public static void onDeserializeFirst0(Control c)
        {
            for (int i = 0; i < c.Controls.Count; i++)
            {
                IDeserialize2 obj = c.Controls[i] as IDeserialize2;
                if (obj != null)
                {
                    try
                    {
                        obj.OnDeserializeFirst0();
                    }
                    catch (Exception e)
                    {
                        clsAppGlobals.NotifyException(obj, e);
                    }
                    if (c.Controls[i].Controls.Count > 0)
                    {
                        onDeserializeFirst0(c.Controls[i]);
                    }
                }
            }
        }
        /// <summary>
        /// Second-pass counterpart of onDeserializeFirst0, calling OnDeserialize2.
        /// </summary>
        public static void onDeserialControls2(Control c)
        {
            for (int i = 0; i < c.Controls.Count; i++)
            {
                IDeserialize2 obj = c.Controls[i] as IDeserialize2;
                if (obj != null)
                {
                    try
                    {
                        obj.OnDeserialize2();
                    }
                    catch (Exception e)
                    {
                        clsAppGlobals.NotifyException(obj, e);
                    }
                    if (c.Controls[i].Controls.Count > 0)
                    {
                        onDeserialControls2(c.Controls[i]);
                    }
                }
            }
        }
        /// <summary>
        /// Copies the Security property into security. When the host supplies CheckPagePermission,
        /// every property of the page, its controls and its non-UI children is made read-only if
        /// permission is denied, or editable if granted. Without the callback nothing is locked or
        /// unlocked.
        /// </summary>
        public void RetPropertyReadOnlyBySecurity()
        {
            security = (enumSecurityTypes)(propDescs[ID_Security].objProperty.getValue());
            if (clsAppGlobals.CheckPagePermission != null)
            {
                this.setPropertyReadOnly(!clsAppGlobals.CheckPagePermission(this));
            }
        }
        /// <summary>
        /// New drawing IDs start at 1000; otherwise the larger suggestion of the two drawing lists
        /// wins. Example: suggestions 1005 and 1012 give 1012, while suggestions 3 and 7 give 1000.
        /// </summary>
        public int GetNewDrawingID()
        {
            int iRet = 1000;
            if (lstDrawings != null)
            {
                int i = lstDrawings.GetNewDrawingID();
                if (iRet <= i)
                {
                    iRet = i;
                }
            }
            if (lstDrawingControls != null)
            {
                int i = lstDrawingControls.GetNewDrawingID();
                if (iRet <= i)
                {
                    iRet = i;
                }
            }
            return iRet;
        }
        /// <summary>
        /// Runs deserialization only if it has not happened yet.
        /// </summary>
        public void CheckDeserialize()
        {
            if (!bDeserialized)
            {
                ((IPerformer)this).OnDeserialize();
            }
        }

        /// <summary>
        /// True only when every control below ctrl has its window handle; the first control without
        /// one stops the walk.
        /// </summary>
        public bool AllControlsCreated(Control ctrl)
        {
            for (int i = 0; i < ctrl.Controls.Count; i++)
            {
                if (!ctrl.Controls[i].Created)
                {
                    return false;
                }
                if (!AllControlsCreated(ctrl.Controls[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public bool AllControlsCreated()
        {
            for (int i = 0; i < Controls.Count; i++)
            {
                if (!Controls[i].Created)
                {
                    return false;
                }
                if (!AllControlsCreated(Controls[i]))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Applies the loaded state to the window and lets every part of the page finish loading,
        /// once per page. The steps run in this order: geometry, properties from Enabled on,
        /// security, OnDeserializeFirst0 for all controls and children, OnDeserialize for them,
        /// then drawings.
        /// </summary>
        void IPerformer.OnDeserialize()
        {
            if (bDeserialized)
            {
                return;
            }
            // The page is registered with the host before any control code runs.
            if (clsAppGlobals.AddPageToPageRing != null)
            {
                clsAppGlobals.AddPageToPageRing(this, null);
            }
            bDeserialized = true;
            // bLoaded is cleared so the property changes below take their not-loaded paths. bDirty
            // is saved because OnPropertyChange marks the page dirty in design mode. Both are
            // restored at the end.
            bool bSaveLoaded = bLoaded;
            bLoaded = false;
            bool bSaveDirty = bDirty;
            this.SuspendLayout();
            // A manual start position keeps Windows from replacing the location set here when the
            // page is shown.
            this.StartPosition = FormStartPosition.Manual;
            this.ClientSize = new Size(nWidth, nHeight);
            // With StartInCenter on, placement is left to the Center property, which the loop
            // below applies.
            if (!clsProperty.ToBool(propDescs[ID_Center].objProperty.getCoreValue()))
            {
                this.Location = new Point(nLeft, nTop);
            }
            // Baseline for the Scale property's proportional resizing.
            fWidth0 = nWidth;
            fHeight0 = nHeight;
            int i;
            bool b = false;
            IPerformer obj = this;
            // Applies every property from Enabled (6) upward. Name, Left, Top, Width, Height and
            // Visible are skipped, since geometry was set above. Security is never applied here,
            // and TransparentColor only when bSetTransKey is set.
            for (i = ID_Enabled; i < PropertyCount; i++)
            {
                if (i != ID_TransColor && i != ID_Security)
                {
                    obj.OnPropertyChange(i, null, ref b);
                }
                else
                {
                    if (bSetTransKey && i == ID_TransColor)
                    {
                        obj.OnPropertyChange(i, null, ref b);
                    }
                }
            }
            // Security is handled separately, so a denied permission locks the properties only
            // after they have been applied.
            RetPropertyReadOnlyBySecurity();

            // A snapshot of the performer controls, so both passes below walk a fixed set even if
            // a control's code changes the page's Controls collection.
            System.Collections.ArrayList lstc = new System.Collections.ArrayList();
            for (i = 0; i < Controls.Count; i++)
            {
                if (Controls[i] is IPerformer)
                {
                    lstc.Add(Controls[i]);
                }
            }
            // First pass: every control and non-UI child gets OnDeserializeFirst0 before any of
            // them gets OnDeserialize. A control that implements IDeserialize2 handles its own
            // subtree; for other controls, their IDeserialize2 descendants are visited here.
            for (i = 0; i < lstc.Count; i++)
            {
                IDeserialize2 o2 = lstc[i] as IDeserialize2;
                if (o2 != null)
                {
                    try
                    {
                        o2.OnDeserializeFirst0();
                    }
                    catch (System.Exception e)
                    {
                        clsAppGlobals.NotifyException(o2, e);
                    }
                }
                else
                {
                    if (((Control)lstc[i]).Controls.Count > 0)
                    {
                        onDeserializeFirst0((Control)lstc[i]);
                    }
                }
            }
            if (Children != null)
            {
                for (i = 0; i < Children.Length; i++)
                {
                    IDeserialize2 o2 = Children[i] as IDeserialize2;
                    if (o2 != null)
                    {
                        try
                        {
                            o2.OnDeserializeFirst0();
                        }
                        catch (System.Exception e)
                        {
                            clsAppGlobals.NotifyException(Children[i], e);
                        }
                    }
                }
            }
            // Second pass: full OnDeserialize for each control and non-UI child, each failure
            // reported separately.
            for (i = 0; i < lstc.Count; i++)
            {
                Control c = (Control)lstc[i];
                obj = c as IPerformer;
                if (obj != null)
                {
                    try
                    {
                        obj.OnDeserialize();
                        // Loading is not an edit, so the changed flag is cleared afterwards.
                        obj.Changed = false;
                    }
                    catch (System.Exception e)
                    {
                        clsAppGlobals.NotifyException(obj, e);
                    }
                }
                else
                {
                    if (c.Controls.Count > 0)
                    {
                        onDeserialControls(c);
                    }
                }
            }
            if (Children != null)
            {
                for (i = 0; i < Children.Length; i++)
                {
                    obj = Children[i];
                    if (obj != null)
                    {
                        try
                        {
                            obj.OnDeserialize();
                            obj.Changed = false;
                        }
                        catch (System.Exception e)
                        {
                            clsAppGlobals.NotifyException(obj, e);
                        }
                    }
                }
            }
            // Drawings are deserialized last, and only the visible ones are attached to the page.
            if (lstDrawings != null)
            {
                lstDrawings.OnDeserialize();
                clsDrawing draw = lstDrawings.First as clsDrawing;
                while (draw != null)
                {
                    if (draw.bVisible)
                    {
                        draw.SetDesignerPage(this);
                    }
                    draw = lstDrawings.Next as clsDrawing;
                }
            }
            bDirty = bSaveDirty;
            bLoaded = bSaveLoaded;
            this.ResumeLayout(false);
        }
        public void ResetDeserialize2()
        {
            bDeserialize2Called = false;
        }
        /// <summary>
        /// Third pass, called separately after OnDeserialize. Each top-level control that
        /// implements IDeserialize2 gets OnDeserialize2; for other controls, their IDeserialize2
        /// descendants are visited. The non-UI children follow. Runs once until ResetDeserialize2.
        /// </summary>
        public void OnDeserialize2()
        {
            if (bDeserialize2Called)
            {
                return;
            }
            bDeserialize2Called = true;
            for (int i = 0; i < Controls.Count; i++)
            {
                IDeserialize2 o2 = Controls[i] as IDeserialize2;
                if (o2 != null)
                {
                    try
                    {
                        o2.OnDeserialize2();
                    }
                    catch (System.Exception e)
                    {
                        clsAppGlobals.NotifyException(o2, e);
                    }
                }
                else
                {
                    if (Controls[i].Controls.Count > 0)
                    {
                        onDeserialControls2(Controls[i]);
                    }
                }
            }
            if (Children != null)
            {
                for (int i = 0; i < Children.Length; i++)
                {
                    IDeserialize2 o2 = Children[i] as IDeserialize2;
                    if (o2 != null)
                    {
                        try
                        {
                            o2.OnDeserialize2();
                        }
                        catch (System.Exception e)
                        {
                            clsAppGlobals.NotifyException(Children[i], e);
                        }
                    }
                }
            }
            bChildDeserialize = true;
        }

        int IProperties.Count
        {
            get
            {
                return PropertyCount;
            }
        }
        /// <summary>
        /// Out-of-range indexes give an empty string rather than an exception.
        /// </summary>
        string IProperties.GetPropertyName(int index)
        {
            if (index >= 0 && index < PROPNames.Length)
            {
                return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
            }
            return "";
        }
        string IProperties.GetPropertyDesc(int index)
        {
            if (index >= 0 && index < PROPDescs.Length)
            {
                return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
            }
            return "";
        }
        /// <summary>
        /// Raw descriptor access without the live refresh the indexer performs; null for an
        /// out-of-range index.
        /// </summary>
        public clsPropertyDesc GetDescObject(int index)
        {
            if (propDescs != null)
            {
                if (index >= 0 && index < propDescs.Length)
                {
                    return propDescs[index];
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the descriptor for index, first refreshing it from the window once the page is
        /// loaded, so callers see current values. Before load the stored value is returned
        /// unchanged. Several cases refresh only in run mode, because in design mode the window
        /// does not carry those values.
        /// </summary>
        clsPropertyDesc IProperties.this[int index]
        {
            get
            {
                clsPropertyDesc obj = null;
                if (index >= 0 && index < propDescs.Length)
                {

                    obj = propDescs[index];
                    if (!bLoaded)
                    {
                        return obj;
                    }
                    switch (index)
                    {
                        case ID_Name:
                            propDescs[ID_Name].objProperty.setProperty(sPageTemplateName);
                            break;
                        case ID_Text:
                            propDescs[ID_Text].objProperty.setProperty(this.Text);
                            break;
                        case ID_Left:
                            propDescs[ID_Left].objProperty.setProperty(Location.X);
                            break;
                        case ID_Top:
                            propDescs[ID_Top].objProperty.setProperty(Location.Y);
                            break;
                        case ID_Width:
                            propDescs[ID_Width].objProperty.setProperty(this.ClientSize.Width);
                            break;
                        case ID_Height:
                            propDescs[ID_Height].objProperty.setProperty(this.ClientSize.Height);
                            break;
                        case ID_BKcolor:
                            propDescs[ID_BKcolor].objProperty.setProperty(this.BackColor);
                            break;
                        case ID_Forecolor:
                            propDescs[ID_Forecolor].objProperty.setProperty(this.ForeColor);
                            break;
                        // Reports the security field, which can differ from the descriptor while a
                        // change is being checked.
                        case ID_Security:
                            propDescs[ID_Security].objProperty.setProperty(security);
                            break;
                        case ID_Opacity:
                            if (clsAppGlobals.RunMode)
                            {
                                propDescs[ID_Opacity].objProperty.setProperty(this.Opacity);
                            }
                            break;
                        // The clsScroll object inside the descriptor is updated in place rather
                        // than replaced.
                        case ID_AutoScroll:
                            {
                                clsScroll scroll = (clsScroll)propDescs[ID_AutoScroll].objProperty.getValue();
                                scroll.bEnabled = this.AutoScroll;
                                scroll.Margin = this.AutoScrollMargin;
                                scroll.MinSize = this.AutoScrollMinSize;
                            }
                            break;
                        case ID_ControlBox:
                            propDescs[ID_ControlBox].objProperty.setProperty(this.ControlBox);
                            break;
                        // Reading the cursor into the descriptor can fail; the stored value is
                        // then kept.
                        case ID_Cursor:
                            try
                            {
                                if (clsAppGlobals.RunMode)
                                {
                                    propDescs[ID_Cursor].objProperty.setProperty(this.Cursor);
                                }
                            }
                            catch
                            {
                            }
                            break;
                        case ID_Enabled:
                            if (clsAppGlobals.RunMode)
                            {
                                propDescs[ID_Enabled].objProperty.setProperty(this.Enabled);
                            }
                            break;
                        case ID_Border:
                            propDescs[ID_Border].objProperty.setProperty(this.FormBorderStyle);
                            break;
                        case ID_Icon:
                            {
                                propDescs[ID_Icon].objProperty.setProperty(sIcon);
                            }
                            break;
                        case ID_MaxBox:
                            propDescs[ID_MaxBox].objProperty.setProperty(this.MaximizeBox);
                            break;
                        case ID_MaxSize:
                            propDescs[ID_MaxSize].objProperty.setProperty(this.MaximumSize);
                            break;
                        case ID_MinBox:
                            if (clsAppGlobals.RunMode)
                            {
                                propDescs[ID_MinBox].objProperty.setProperty(this.MinimizeBox);
                            }
                            break;
                        case ID_MinSize:
                            propDescs[ID_MinSize].objProperty.setProperty(this.MinimumSize);
                            break;
                        case ID_TopMost:
                            if (clsAppGlobals.RunMode)
                            {
                                propDescs[ID_TopMost].objProperty.setProperty(this.TopMost);
                            }
                            break;
                        case ID_TransColor:
                            propDescs[ID_TransColor].objProperty.setProperty(this.TransparencyKey);
                            break;
                        case ID_WinStt:
                            if (clsAppGlobals.RunMode)
                            {
                                propDescs[ID_WinStt].objProperty.setProperty(this.WindowState);
                            }
                            break;
                        // Stamps every variable with this page's ID, performer 0 and this page as
                        // owner; a null list is treated as empty.
                        case ID_RunData:
                            {
                                clsPropRunDataDesc dtdesc = (clsPropRunDataDesc)propDescs[ID_RunData];
                                clsPropRunData o = (clsPropRunData)dtdesc.objProperty;
                                clsRunData[] runDatas = o.getValue() as clsRunData[];
                                if (runDatas == null)
                                {
                                    runDatas = new clsRunData[0];
                                }
                                for (int i = 0; i < runDatas.Length; i++)
                                {
                                    runDatas[i].PageID = ((Iepid)this).ID;
                                    runDatas[i].PerformerID = 0;
                                    runDatas[i].owner = this;
                                }
                            }
                            break;
                        case ID_RightToLeft:
                            propDescs[ID_RightToLeft].objProperty.setProperty(RightToLeft);
                            break;
                        case ID_Visible:
                            if (clsAppGlobals.RunMode)
                            {
                                propDescs[ID_Visible].objProperty.setProperty(this.Visible);
                            }
                            break;
                        case ID_KeyPreview:
                            if (clsAppGlobals.RunMode)
                            {
                                propDescs[index].objProperty.setProperty(this.KeyPreview);
                            }
                            break;
                        case ID_Loaded:
                            propDescs[index].objProperty.setProperty(bLoaded);
                            break;
                        // When another performer fired the last mouse event, X and Y are computed
                        // together from the global mouse event in this page's client coordinates,
                        // once per event sequence. When the page itself fired it, X comes from
                        // eMouseCurrent, or is 0 before any mouse event.
                        case ID_X:
                            if (clsAppGlobals.MouseEventObject.Firer != this)
                            {
                                if (mouseSequence != clsAppGlobals.MouseEventObject.Sequence)
                                {
                                    mouseSequence = clsAppGlobals.MouseEventObject.Sequence;
                                    System.Drawing.Point pp = clsAppGlobals.MouseEventObject.ClientPoint(this);
                                    propDescs[ID_X].objProperty.setProperty(pp.X);
                                    propDescs[ID_Y].objProperty.setProperty(pp.Y);
                                }
                            }
                            else
                            {
                                if (eMouseCurrent != null)
                                {
                                    propDescs[index].objProperty.setProperty(eMouseCurrent.X);
                                }
                                else
                                {
                                    propDescs[index].objProperty.setProperty(0);
                                }
                            }
                            break;
                        // Mirror of the X case: whichever of X or Y is read first for a new
                        // sequence fills both, so the second read skips the computation.
                        case ID_Y:
                            if (clsAppGlobals.MouseEventObject.Firer != this)
                            {
                                if (mouseSequence != clsAppGlobals.MouseEventObject.Sequence)
                                {
                                    mouseSequence = clsAppGlobals.MouseEventObject.Sequence;
                                    System.Drawing.Point p = clsAppGlobals.MouseEventObject.ClientPoint(this);
                                    propDescs[ID_X].objProperty.setProperty(p.X);
                                    propDescs[ID_Y].objProperty.setProperty(p.Y);
                                }
                            }
                            else
                            {
                                if (eMouseCurrent != null)
                                {
                                    propDescs[index].objProperty.setProperty(eMouseCurrent.Y);
                                }
                                else
                                {
                                    propDescs[index].objProperty.setProperty(0);
                                }
                            }
                            break;
                        // Key properties come from the last key event arguments stored by
                        // OnKeyDown, OnKeyUp or ProcessCmdKey; before any key event they read 0 or
                        // false.
                        case ID_KeyCode:
                            if (eKeyArgs != null)
                            {
                                propDescs[ID_KeyCode].objProperty.setProperty(eKeyArgs.KeyCode);
                            }
                            else
                            {
                                propDescs[ID_KeyCode].objProperty.setProperty(0);
                            }
                            break;
                        case ID_Ctrl:
                            if (eKeyArgs != null)
                            {
                                propDescs[ID_Ctrl].objProperty.setProperty(eKeyArgs.Control);
                            }
                            else
                            {
                                propDescs[ID_Ctrl].objProperty.setProperty(false);
                            }
                            break;
                        case ID_Alt:
                            if (eKeyArgs != null)
                            {
                                propDescs[ID_Alt].objProperty.setProperty(eKeyArgs.Alt);
                            }
                            else
                            {
                                propDescs[ID_Alt].objProperty.setProperty(false);
                            }
                            break;
                        case ID_Shift:
                            if (eKeyArgs != null)
                            {
                                propDescs[ID_Shift].objProperty.setProperty(eKeyArgs.Shift);
                            }
                            else
                            {
                                propDescs[ID_Shift].objProperty.setProperty(false);
                            }
                            break;
                        // Button is a flag set, so each button is tested by masking: with left and
                        // right both down, MouseLeft and MouseRight are both true.
                        case ID_MouseRight:
                            if (eMouseCurrent != null)
                            {
                                propDescs[index].objProperty.setProperty(((int)(eMouseCurrent.Button & MouseButtons.Right) == 0) ? false : true);
                            }
                            else
                            {
                                propDescs[index].objProperty.setProperty(false);
                            }
                            break;
                        case ID_MouseLeft:
                            if (eMouseCurrent != null)
                            {
                                propDescs[index].objProperty.setProperty(((int)(eMouseCurrent.Button & MouseButtons.Left) == 0) ? false : true);
                            }
                            else
                            {
                                propDescs[index].objProperty.setProperty(false);
                            }
                            break;
                        case ID_MouseMiddle:
                            if (eMouseCurrent != null)
                            {
                                propDescs[index].objProperty.setProperty(((int)(eMouseCurrent.Button & MouseButtons.Middle) == 0) ? false : true);
                            }
                            else
                            {
                                propDescs[index].objProperty.setProperty(false);
                            }
                            break;
                        // KeyTest receives the key event arguments themselves to test key
                        // combinations against.
                        case ID_KeyTest:
                            ((PropKeyTest)(propDescs[index].objProperty)).eArgs = eKeyArgs;
                            break;
                        // Total report pages come from the drawing list, or 0 without one.
                        case ID_TotalP:
                            if (lstDrawings != null)
                            {
                                propDescs[index].objProperty.setProperty(lstDrawings.TotalPage);
                            }
                            else
                            {
                                propDescs[index].objProperty.setProperty(0);
                            }
                            break;
                    }
                }
                return obj;
            }
        }

        /// <summary>
        /// Pushes the stored value of one property onto the window; rawData is not read. In design
        /// mode any call marks the page dirty, even for IDs without a case. Exceptions are reported
        /// instead of thrown.
        /// </summary>
        void IProperties.OnPropertyChange(int index, object rawData, ref bool bReload)
        {
            try
            {
                bool bOld;
                switch (index)
                {
                    case ID_Name:
                        {
                            sPageTemplateName = clsProperty.ToString(propDescs[ID_Name].objProperty.getCoreValue());
                        }
                        break;
                    case ID_Text:
                        this.Text = propDescs[ID_Text].objProperty.getCoreValue().ToString();
                        break;
                    // At run time Left is applied only after load; in design mode only while
                    // ShowLocationInDesign is set.
                    case ID_Left:
                        if (bLoaded || !clsAppGlobals.RunMode)
                        {
                            if (clsAppGlobals.RunMode || ShowLocationInDesign)
                            {
                                Left = clsProperty.ToInt(propDescs[ID_Left].objProperty.getCoreValue());
                            }
                        }
                        break;
                    case ID_Top:
                        if (clsAppGlobals.RunMode || ShowLocationInDesign)
                        {
                            Top = clsProperty.ToInt(propDescs[ID_Top].objProperty.getValue());
                        }
                        break;
                    // Width and Height both rebuild ClientSize from the two stored values, so
                    // changing one keeps the other.
                    case ID_Width:
                        ClientSize = new System.Drawing.Size(clsProperty.ToInt(propDescs[ID_Width].objProperty.getValue()), clsProperty.ToInt(propDescs[ID_Height].objProperty.getValue()));
                        break;
                    case ID_Height:
                        ClientSize = new System.Drawing.Size(clsProperty.ToInt(propDescs[ID_Width].objProperty.getValue()), clsProperty.ToInt(propDescs[ID_Height].objProperty.getValue()));
                        break;
                    case ID_BKcolor:
                        System.Drawing.Color c = (System.Drawing.Color)(propDescs[ID_BKcolor].objProperty.getValue());
                        this.BackColor = c;
                        break;
                    case ID_Forecolor:
                        System.Drawing.Color c1 = (System.Drawing.Color)(propDescs[ID_Forecolor].objProperty.getValue());
                        this.ForeColor = c1;
                        break;
                    // Acts only when the host supplies CheckPagePermission. The new level is tried
                    // first; if permission holds, the page's properties are unlocked, otherwise
                    // the descriptor and the field go back to the old level.
                    case ID_Security:
                        enumSecurityTypes vOld = security;
                        enumSecurityTypes v = (enumSecurityTypes)(propDescs[ID_Security].objProperty.getValue());
                        if (clsAppGlobals.CheckPagePermission != null)
                        {
                            security = v;
                            if (clsAppGlobals.CheckPagePermission(this))
                            {
                                setPropertyReadOnly(false);
                            }
                            else
                            {
                                propDescs[ID_Security].objProperty.setProperty(vOld);
                                security = vOld;
                            }
                        }
                        break;
                    case ID_Opacity:
                        if (clsAppGlobals.RunMode)
                        {
                            float o1 = (float)(propDescs[ID_Opacity].objProperty.getValue());
                            this.Opacity = o1;
                        }
                        break;
                    // In design mode the window always accepts drops, whatever the stored value.
                    case ID_AllowDrop:
                        if (clsAppGlobals.RunMode)
                        {
                            this.AllowDrop = clsProperty.ToBool(propDescs[ID_AllowDrop].objProperty.getValue());
                        }
                        else
                        {
                            this.AllowDrop = true;
                        }
                        break;
                    case ID_AutoScroll:
                        {
                            clsScroll scroll = (clsScroll)propDescs[ID_AutoScroll].objProperty.getValue();
                            this.AutoScroll = scroll.bEnabled;
                            this.AutoScrollMargin = scroll.Margin;
                            this.AutoScrollMinSize = scroll.MinSize;
                        }
                        break;
                    // clsPropFile.bSaving is switched off for the read and restored right after.
                    // An empty path removes the image. A load failure is shown in design mode only
                    // and leaves the previous image in place.
                    case ID_BKImage:
                        {
                            bOld = clsPropFile.bSaving;
                            clsPropFile.bSaving = false;
                            string s1 = (string)(propDescs[ID_BKImage].objProperty.getValue());
                            clsPropFile.bSaving = bOld;
                            if (s1.Length == 0)
                            {
                                this.BackgroundImage = null;
                            }
                            else
                            {
                                try
                                {
                                    this.BackgroundImage = System.Drawing.Image.FromFile(clsPropFile.GetFilePath(s1));
                                }
                                catch (Exception exp)
                                {
                                    if (!clsAppGlobals.RunMode)
                                    {
                                        clsAppGlobals.MsgBox(null, exp.Message, clsAppGlobals.objUIText.GetText(ep.objMsg, (ushort)(ep.IDM_Msg_BadImageFile - 1)), MessageBoxButtons.OK);
                                    }
                                }
                            }
                        }
                        break;
                    case ID_ControlBox:
                        if (clsAppGlobals.RunMode || ShowLocationInDesign)
                        {
                            this.ControlBox = (bool)(propDescs[ID_ControlBox].objProperty.getValue());
                        }
                        break;
                    case ID_Cursor:
                        try
                        {
                            EPCursor cx = (EPCursor)(propDescs[ID_Cursor].objProperty.getValue());
                            this.Cursor = cx.cur;
                        }
                        catch
                        {
                        }
                        break;
                    case ID_Enabled:
                        if (clsAppGlobals.RunMode)
                        {
                            this.Enabled = clsProperty.ToBool(propDescs[ID_Enabled].objProperty.getCoreValue());
                        }
                        break;
                    case ID_Border:
                        if (clsAppGlobals.RunMode || ShowLocationInDesign)
                        {
                            this.FormBorderStyle = (System.Windows.Forms.FormBorderStyle)(propDescs[ID_Border].objProperty.getValue());
                        }
                        break;
                    // sIcon changes only on a successful load. On failure the Icon property is set
                    // back to sIcon, so it reverts to the last icon that loaded; an empty path
                    // removes the icon.
                    case ID_Icon:
                        {
                            bOld = clsPropFile.bSaving;
                            clsPropFile.bSaving = false;
                            string s1 = (string)(propDescs[ID_Icon].objProperty.getValue());
                            clsPropFile.bSaving = bOld;
                            if (s1.Length == 0)
                            {
                                this.Icon = null;
                                sIcon = "";
                            }
                            else
                            {
                                try
                                {
                                    this.Icon = new System.Drawing.Icon(clsPropFile.GetFilePath(s1));
                                    sIcon = s1;
                                }
                                catch (Exception exp)
                                {
                                    if (!clsAppGlobals.RunMode)
                                    {
                                        clsAppGlobals.MsgBox(null, exp.Message, clsAppGlobals.objUIText.GetText(ep.objMsg, (ushort)(ep.IDM_Msg_BadIcon - 1)), MessageBoxButtons.OK);
                                    }
                                    propDescs[ID_Icon].objProperty.setProperty(sIcon);
                                }
                            }
                        }
                        break;
                    case ID_MaxBox:
                        this.MaximizeBox = (bool)(propDescs[ID_MaxBox].objProperty.getValue());
                        break;
                    case ID_MaxSize:
                        System.Drawing.Size p = (System.Drawing.Size)(propDescs[ID_MaxSize].objProperty.getValue());
                        this.MaximumSize = p;
                        break;
                    case ID_MinBox:
                        if (clsAppGlobals.RunMode)
                        {
                            this.MinimizeBox = clsProperty.ToBool(propDescs[ID_MinBox].objProperty.getValue());
                        }
                        break;
                    case ID_MinSize:
                        if (clsAppGlobals.RunMode)
                        {
                            System.Drawing.Size p1 = (System.Drawing.Size)(propDescs[ID_MinSize].objProperty.getValue());
                            this.MinimumSize = p1;
                        }
                        break;
                    // At design time the page never shows in the taskbar.
                    case ID_ShowInTask:
                        if (clsAppGlobals.RunMode)
                        {
                            this.ShowInTaskbar = clsProperty.ToBool(propDescs[ID_ShowInTask].objProperty.getValue());
                        }
                        else
                        {
                            this.ShowInTaskbar = false;
                        }
                        break;
                    // Centres on the primary screen, or inside Parent when the page has one.
                    // Example: a 1920-pixel-wide screen and an 800-pixel-wide page give Left 560.
                    case ID_Center:
                        if (clsProperty.ToBool(propDescs[ID_Center].objProperty.getValue()))
                        {
                            if (Parent == null)
                            {
                                Left = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width - Width) / 2;
                                Top = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - Height) / 2;
                            }
                            else
                            {
                                Left = (Parent.Width - Width) / 2;
                                Top = (Parent.Height - Height) / 2;
                            }
                        }
                        break;
                    case ID_TopMost:
                        if (clsAppGlobals.RunMode)
                        {
                            this.TopMost = (bool)(propDescs[ID_TopMost].objProperty.getValue());
                        }
                        break;
                    // The transparency key is set only while the stored key is enabled.
                    case ID_TransColor:
                        clsTransColorKey ckx = clsPropTransColorKey.ToTrColorKey(propDescs[ID_TransColor].objProperty.getValue());
                        if (ckx.bUseKey)
                        {
                            this.TransparencyKey = ckx.colorKey;
                        }
                        break;
                    case ID_WinStt:
                        this.WindowState = (FormWindowState)(propDescs[ID_WinStt].objProperty.getValue());
                        break;
                    // Re-reads the drawing list, repositions the scroll helper and repaints.
                    case ID_Drawings:
                        lstDrawings = propDescs[ID_Drawings].objProperty.getCoreValue() as clsDrawingList;
                        ensureDrawingScroll();
                        Invalidate();
                        break;
                    case ID_RightToLeft:
                        RightToLeft = (RightToLeft)(propDescs[ID_RightToLeft].objProperty.getValue());
                        break;
                    // Run-time only; hiding also notifies the host through OnHidePage.
                    case ID_Visible:
                        if (clsAppGlobals.RunMode)
                        {
                            Visible = clsProperty.ToBool(propDescs[ID_Visible].objProperty.getCoreValue());
                            if (!Visible)
                            {
                                if (clsAppGlobals.OnHidePage != null)
                                {
                                    clsAppGlobals.OnHidePage(this);
                                }
                            }
                        }
                        break;
                    // Builds a MainMenu from the chosen menu performer and subscribes to its
                    // changes so mnu_OnMenuChange can rebuild it; without a menu performer the
                    // menu is cleared.
                    case ID_MainMenu:
                        {
                            IMenu objm1 = null;
                            clsPropPerformer objp1 = propDescs[ID_MainMenu].objProperty as clsPropPerformer;
                            if (objp1 != null)
                            {
                                objm1 = objp1.Performer as IMenu;
                            }
                            if (objm1 != null)
                            {
                                objm1.OnMenuChange += new EventHandler(mnu_OnMenuChange);
                                this.Menu = objm1.CreateMenus(MenuType.MainMenu) as MainMenu;
                            }
                            else
                            {
                                this.Menu = null;
                            }
                            this.Refresh();
                        }
                        break;
                    // Context menus are built at run time only.
                    case ID_ContextMenu:
                        if (clsAppGlobals.RunMode)
                        {
                            IMenu objm1 = null;
                            clsPropPerformer objp1 = propDescs[ID_ContextMenu].objProperty as clsPropPerformer;
                            if (objp1 != null)
                            {
                                objm1 = objp1.Performer as IMenu;
                            }
                            if (objm1 != null)
                            {
                                this.ContextMenu = objm1.CreateMenus(MenuType.ContextMenu) as ContextMenu;
                            }
                            else
                            {
                                this.ContextMenu = null;
                            }
                            this.Refresh();
                        }
                        break;
                    case ID_KeyPreview:
                        if (clsAppGlobals.RunMode)
                        {
                            this.KeyPreview = clsProperty.ToBool(propDescs[index].objProperty.getCoreValue());
                        }
                        break;
                    // Copies the accepted types into the DropData descriptor so drop handling can
                    // consult them.
                    case ID_DropTypes:
                        ((PropDropDataDesc)propDescs[ID_DropData]).dataTypes = PropDropTypes.ToDropTypes(propDescs[index].objProperty.getCoreValue());
                        break;
                    case ID_Dock:
                        Dock = PropDockStyle.ToDockStyle(propDescs[index].objProperty.getCoreValue());
                        break;
                }
                if (!clsAppGlobals.RunMode)
                {
                    bDirty = true;
                }
            }
            catch (Exception e)
            {
                clsAppGlobals.NotifyException(this, e);
            }
        }

        /// <summary>
        /// Multi-valued descriptors are written with key. OnPropertyChange runs only when the
        /// descriptor's setProperty returns true, so the window is updated only for accepted
        /// writes.
        /// </summary>
        void IProperties.setProperty(int index, object key, object oValue)
        {
            if (index >= 0 && index < propDescs.Length)
            {
                bool b;
                if (propDescs[index].objProperty.IsMultipleValued())
                {
                    b = propDescs[index].objProperty.setProperty(key, oValue);
                }
                else
                {
                    b = propDescs[index].objProperty.setProperty(oValue);
                }
                if (b)
                {
                    bool b1 = false;
                    ((IProperties)this).OnPropertyChange(index, oValue, ref b1);
                }
            }
        }
        /// <summary>
        /// Goes through the indexer, so loaded pages return live values. Variables are always read
        /// by key.
        /// </summary>
        object IProperties.getProperty(int index, object key)
        {
            clsPropertyDesc desc = ((IProperties)this)[index];
            if (desc != null)
            {
                if (index == ID_RunData)
                {
                    return desc.objProperty.getCoreValue(key);
                }
                else if (desc.objProperty.IsMultipleValued())
                {
                    return desc.objProperty.getCoreValue(key);
                }
                else
                {
                    return desc.objProperty.getCoreValue();
                }
            }
            return null;
        }
        /// <summary>
        /// True if ctrl or any descendant inside IsContainer controls reports Changed; the walk
        /// stops at the first one found.
        /// </summary>
        private bool ControlsChanged(Control ctrl)
        {
            bool b = false;
            IPerformer sp = ctrl as IPerformer;
            if (sp != null)
            {
                b = sp.Changed;
            }
            if (!b)
            {
                IEPUIDesigner objd = ctrl as IEPUIDesigner;
                if (objd != null)
                {
                    if (objd.IsContainer)
                    {
                        for (int i = 0; i < ctrl.Controls.Count; i++)
                        {
                            b = ControlsChanged(ctrl.Controls[i]);
                            if (b)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return b;
        }
        /// <summary>
        /// Clears Changed on ctrl and on every descendant inside IsContainer controls.
        /// </summary>
        private void OnResetControlsChanged(Control ctrl)
        {
            IEPUIDesigner objd;
            IPerformer obj = ctrl as IPerformer;
            if (obj != null)
            {
                obj.Changed = false;
            }
            objd = ctrl as IEPUIDesigner;
            if (objd != null)
            {
                if (objd.IsContainer)
                {
                    for (int i = 0; i < ctrl.Controls.Count; i++)
                    {
                        OnResetControlsChanged(ctrl.Controls[i]);
                    }
                }
            }
        }
        /// <summary>
        /// The getter reports bDirty, or, when that is false, whether any control subtree, any
        /// existing item of an IPerformerParent or any non-UI child has changed. Items are not
        /// created to check them, and exceptions during the control scan are ignored. The setter
        /// works in design mode only: false clears every flag below, true sets only bDirty.
        /// </summary>
        public bool Changed
        {
            get
            {
                if (!bDirty)
                {
                    for (int i = 0; i < Controls.Count; i++)
                    {
                        try
                        {
                            if (ControlsChanged(Controls[i]))
                            {
                                return true;
                            }
                            IPerformerParent pp = Controls[i] as IPerformerParent;
                            if (pp != null)
                            {
                                bool b = checkChildChanged(pp);
                                if (b)
                                {
                                    return true;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    if (objChildren != null)
                    {
                        for (int i = 0; i < objChildren.Length; i++)
                        {
                            if (objChildren[i].Changed)
                            {
                                return true;
                            }
                            IPerformerParent pp = objChildren[i] as IPerformerParent;
                            if (pp != null)
                            {
                                bool b = checkChildChanged(pp);
                                if (b)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                return bDirty;
            }
            set
            {
                if (!clsAppGlobals.RunMode)
                {
                    bDirty = value;
                    if (!bDirty)
                    {
                        for (int i = 0; i < Controls.Count; i++)
                        {
                            try
                            {
                                OnResetControlsChanged(Controls[i]);
                            }
                            catch
                            {
                            }
                        }
                        if (objChildren != null)
                        {
                            for (int i = 0; i < objChildren.Length; i++)
                            {
                                objChildren[i].Changed = false;
                                IPerformerParent pp = objChildren[i] as IPerformerParent;
                                if (pp != null)
                                {
                                    resetChildChanged(pp);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// NotCreate keeps items that were never created from being built just to clear their flag.
        /// </summary>
        private void resetChildChanged(IPerformerParent pp)
        {
            int cnt = pp.ItemCount;
            for (int i = 0; i < cnt; i++)
            {
                IPerformer p = pp.Items(i, enumChildCreation.NotCreate);
                if (p != null)
                {
                    p.Changed = false;
                    IPerformerParent pp2 = p as IPerformerParent;
                    if (pp2 != null)
                    {
                        resetChildChanged(pp2);
                    }
                }
            }
        }
        /// <summary>
        /// Depth-first search over existing items for the first changed one.
        /// </summary>
        private bool checkChildChanged(IPerformerParent pp)
        {
            bool b = false;
            int cnt = pp.ItemCount;
            for (int i = 0; i < cnt; i++)
            {
                IPerformer p = pp.Items(i, enumChildCreation.NotCreate);
                if (p != null)
                {
                    if (p.Changed)
                    {
                        return true;
                    }
                    IPerformerParent pp2 = p as IPerformerParent;
                    if (pp2 != null)
                    {
                        b = checkChildChanged(pp2);
                        if (b)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        int IPerformer.getMethodCount()
        {
            return MethodCount;
        }
        /// <summary>
        /// Prepares the shared method object for this page: owner, owner of each parameter
        /// descriptor, and localized name and description. An out-of-range index or any exception
        /// gives null.
        /// </summary>
        clsMethod IPerformer.getMethod(int index)
        {
            try
            {
                if (index >= 0 && index < MethodCount)
                {
                    objMethods[index].owner = this;
                    for (int i = 0; i < objMethods[index].ParamCount; i++)
                    {
                        clsPropertyDesc d = objMethods[index].getParameterType(i);
                        if (d != null)
                        {
                            d.SetOwner(this);
                        }
                    }
                    objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)index), clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)index));
                    if (index == IDM_SetRunData)
                    {
                        PropVariableNameDesc pt = objMethods[index].getParameterType(0) as PropVariableNameDesc;
                        pt.selector = propDescs[ID_RunData].objProperty as IPropertyIndexer;
                    }
                    return objMethods[index];
                }
            }
            catch (Exception e)
            {
                clsAppGlobals.NotifyException(this, e);
            }
            return null;
        }
        void IPerformer.OnSetMethodParameter(clsMethod Method)
        {
        }
        /// <summary>
        /// Always Retry.
        /// </summary>
        DialogResult IPerformer.SetActionParameters(clsMethod Method, clsAction objAct)
        {
            return DialogResult.Retry;
        }

        /// <summary>
        /// Runs one action against this page by method ID. A Close requested before the page is
        /// loaded is recorded in bToBeClosed and carried out when Show runs. Any exception is
        /// reported through NotifyException rather than passed to the caller.
        /// </summary>
        void IPerformer.DO(clsAction objAction, object sender, EPSTDEventArgs e)
        {
            try
            {
                if (!bLoaded && objAction.nMethodID == IDM_Close)
                {
                    bToBeClosed = true;
                    return;
                }
                switch (objAction.nMethodID)
                {
                    case IDM_Close:
                        this.Close();
                        break;
                    case IDM_SetProp:
                        // Both the property parameter and the chosen property must be present. The
                        // value is read with the property's AdditionalID as key and applied
                        // through setProperty, so OnPropertyChange runs.
                        clsPropPerformerProp o = objAction.methodParams[0] as clsPropPerformerProp;
                        clsPerformerProp pp = objAction.methodParams[0].getValue() as clsPerformerProp;
                        {
                            if (pp != null && o != null)
                            {
                                ((IProperties)this).setProperty(pp.PropertyID, pp.AdditionalID, objAction.methodParams[1].getCoreValue(pp.AdditionalID));
                            }
                        }
                        break;
                    // Builds the line from positions 0 to 5. With Persistent true, SetCoordinates
                    // prepares the graphics for the named drawing's transform, the line is drawn
                    // and stored by name, and a repaint is queued. Otherwise it is only drawn, and
                    // the next paint erases it.
                    case IDM_DrawLine:
                        {
                            clsDrawLine dline = new clsDrawLine();
                            dline.name = clsProperty.ToString(objAction.methodParams[0].getCoreValue());
                            Point p = clsPropPoint.ToPoint(objAction.methodParams[1].getCoreValue());
                            dline.P1 = p;
                            p = clsPropPoint.ToPoint(objAction.methodParams[2].getCoreValue());
                            dline.P2 = p;
                            dline.width = clsProperty.ToFloat(objAction.methodParams[3].getCoreValue());
                            dline.color = clsProperty.ToColor(objAction.methodParams[4].getCoreValue());
                            dline.nActID = objAction.nID;
                            System.Drawing.Graphics glDL = this.CreateGraphics();
                            if (clsProperty.ToBool(objAction.methodParams[5].getCoreValue()))
                            {
                                lstDrawings.SetCoordinates(glDL, dline.name);
                                dline.Draw(glDL);
                                lstDrawings.AddDrawingByName(dline);
                                Invalidate();
                            }
                            else
                            {
                                dline.Draw(glDL);
                            }
                            glDL.Dispose();
                        }
                        break;
                    // Same pattern as DrawLine for a circle, except that the drawing is stored
                    // before it is drawn.
                    case IDM_DrawCircle:
                        clsDrawCircle dcicle = new clsDrawCircle();
                        dcicle.name = clsProperty.ToString(objAction.methodParams[0].getCoreValue());
                        dcicle.center = clsPropPoint.ToPoint(objAction.methodParams[1].getCoreValue());
                        dcicle.radius = clsProperty.ToInt(objAction.methodParams[2].getCoreValue());
                        dcicle.width = clsProperty.ToFloat(objAction.methodParams[3].getCoreValue());
                        dcicle.color = clsProperty.ToColor(objAction.methodParams[4].getCoreValue());
                        dcicle.fill = clsProperty.ToBool(objAction.methodParams[5].getCoreValue());
                        dcicle.fillColor = clsProperty.ToColor(objAction.methodParams[6].getCoreValue());
                        dcicle.nActID = objAction.nID;
                        System.Drawing.Graphics glDD = this.CreateGraphics();
                        if (clsProperty.ToBool(objAction.methodParams[7].getCoreValue()))
                        {
                            lstDrawings.SetCoordinates(glDD, dcicle.name);
                            lstDrawings.AddDrawingByName(dcicle);
                            dcicle.Draw(glDD);
                            Invalidate();
                        }
                        else
                        {
                            dcicle.Draw(glDD);
                        }
                        glDD.Dispose();
                        break;
                    // Ellipse, rectangle, arc, text, image and Bezier below all follow the circle
                    // pattern with their own parameter layouts.
                    case IDM_DrawEllips:
                        clsDrawEllips dellips = new clsDrawEllips();
                        dellips.name = clsProperty.ToString(objAction.methodParams[0].getCoreValue());
                        dellips.rc = clsPropRect.ToRect(objAction.methodParams[1].getCoreValue());
                        dellips.width = clsProperty.ToFloat(objAction.methodParams[2].getCoreValue());
                        dellips.color = clsProperty.ToColor(objAction.methodParams[3].getCoreValue());
                        dellips.fill = clsProperty.ToBool(objAction.methodParams[4].getCoreValue());
                        dellips.fillColor = clsProperty.ToColor(objAction.methodParams[5].getCoreValue());
                        dellips.nActID = objAction.nID;
                        System.Drawing.Graphics glDE = this.CreateGraphics();
                        if (clsProperty.ToBool(objAction.methodParams[6].getCoreValue()))
                        {
                            lstDrawings.SetCoordinates(glDE, dellips.name);
                            lstDrawings.AddDrawingByName(dellips);
                            dellips.Draw(glDE);
                            Invalidate();
                        }
                        else
                        {
                            dellips.Draw(glDE);
                        }
                        glDE.Dispose();
                        break;
                    case IDM_DrawRect:
                        clsDrawRect drect = new clsDrawRect();
                        drect.name = clsProperty.ToString(objAction.methodParams[0].getCoreValue());
                        drect.rc = clsPropRect.ToRect(objAction.methodParams[1].getCoreValue());
                        drect.width = clsProperty.ToFloat(objAction.methodParams[2].getCoreValue());
                        drect.color = clsProperty.ToColor(objAction.methodParams[3].getCoreValue());
                        drect.fill = clsProperty.ToBool(objAction.methodParams[4].getCoreValue());
                        drect.fillColor = clsProperty.ToColor(objAction.methodParams[5].getCoreValue());
                        drect.nActID = objAction.nID;
                        System.Drawing.Graphics glDR = this.CreateGraphics();
                        if (clsProperty.ToBool(objAction.methodParams[6].getCoreValue()))
                        {
                            lstDrawings.SetCoordinates(glDR, drect.name);
                            lstDrawings.AddDrawingByName(drect);
                            drect.Draw(glDR);
                            Invalidate();
                        }
                        else
                        {
                            drect.Draw(glDR);
                        }
                        glDR.Dispose();
                        break;
                    case IDM_DrawArc:
                        clsDrawArc darc = new clsDrawArc();
                        darc.name = clsProperty.ToString(objAction.methodParams[0].getCoreValue());
                        darc.rc = clsPropRect.ToRect(objAction.methodParams[1].getCoreValue());
                        darc.width = clsProperty.ToFloat(objAction.methodParams[2].getCoreValue());
                        darc.color = clsProperty.ToColor(objAction.methodParams[3].getCoreValue());
                        darc.startAngle = clsProperty.ToFloat(objAction.methodParams[4].getCoreValue());
                        darc.endAngle = clsProperty.ToFloat(objAction.methodParams[5].getCoreValue());
                        darc.nActID = objAction.nID;
                        System.Drawing.Graphics glDA = this.CreateGraphics();
                        if (clsProperty.ToBool(objAction.methodParams[6].getCoreValue()))
                        {
                            lstDrawings.SetCoordinates(glDA, darc.name);
                            lstDrawings.AddDrawingByName(darc);
                            darc.Draw(glDA);
                            Invalidate();
                        }
                        else
                        {
                            darc.Draw(glDA);
                        }
                        glDA.Dispose();
                        break;
                    case IDM_DrawText:
                        clsDrawText dText = new clsDrawText();
                        dText.name = clsProperty.ToString(objAction.methodParams[0].getCoreValue());
                        dText.Text = clsProperty.ToString(objAction.methodParams[1].getCoreValue());
                        dText.pos = clsPropPoint.ToPoint(objAction.methodParams[2].getCoreValue());
                        clsEPFont miFont = clsPropFont.ToEPFont(objAction.methodParams[3].getCoreValue());
                        dText.font = miFont.font;
                        dText.color = miFont.color;
                        dText.nActID = objAction.nID;
                        System.Drawing.Graphics glDT = this.CreateGraphics();
                        if (clsProperty.ToBool(objAction.methodParams[4].getCoreValue()))
                        {
                            lstDrawings.SetCoordinates(glDT, dText.name);
                            lstDrawings.AddDrawingByName(dText);
                            dText.Draw(glDT);
                            Invalidate();
                        }
                        else
                        {
                            dText.Draw(glDT);
                        }
                        glDT.Dispose();
                        break;
                    case IDM_DrawImage:
                        clsDrawImage dImg = new clsDrawImage();
                        dImg.name = clsProperty.ToString(objAction.methodParams[0].getCoreValue());
                        dImg.filename = clsPropFile.GetFilePath(clsProperty.ToString(objAction.methodParams[1].getCoreValue()));
                        Point pt = clsPropPoint.ToPoint(objAction.methodParams[2].getCoreValue());
                        dImg.rc.X = pt.X;
                        dImg.rc.Y = pt.Y;
                        dImg.bCenter = clsProperty.ToBool(objAction.methodParams[3].getCoreValue());
                        dImg.nActID = objAction.nID;
                        Graphics glDImg = CreateGraphics();
                        if (clsProperty.ToBool(objAction.methodParams[4].getCoreValue()))
                        {
                            lstDrawings.SetCoordinates(glDImg, dImg.name);
                            lstDrawings.AddDrawingByName(dImg);
                            dImg.Draw(glDImg);
                            Invalidate();
                        }
                        else
                        {
                            dImg.Draw(glDImg);
                        }
                        glDImg.Dispose();
                        break;
                    case IDM_DrawBezier:
                        clsDrawBezier db = new clsDrawBezier();
                        db.name = clsProperty.ToString(objAction.methodParams[0].getCoreValue());
                        db.ptStart = clsPropPoint.ToPoint(objAction.methodParams[1].getCoreValue());
                        db.ptControl1 = clsPropPoint.ToPoint(objAction.methodParams[2].getCoreValue());
                        db.ptControl2 = clsPropPoint.ToPoint(objAction.methodParams[3].getCoreValue());
                        db.ptEnd = clsPropPoint.ToPoint(objAction.methodParams[4].getCoreValue());
                        db.color = clsProperty.ToColor(objAction.methodParams[5].getCoreValue());
                        db.width = clsProperty.ToFloat(objAction.methodParams[6].getCoreValue());
                        db.nActID = objAction.nID;
                        System.Drawing.Graphics glDB = CreateGraphics();
                        if (clsProperty.ToBool(objAction.methodParams[7].getCoreValue()))
                        {
                            lstDrawings.SetCoordinates(glDB, db.name);
                            lstDrawings.AddDrawingByName(db);
                            db.Draw(glDB);
                            Invalidate();
                        }
                        else
                        {
                            db.Draw(glDB);
                        }
                        glDB.Dispose();
                        break;
                    // Stored by name in the drawing list without any immediate drawing; it takes
                    // effect on the next paint.
                    case IDM_Rotate:
                        clsDrawRotate dRotate = new clsDrawRotate();
                        dRotate.name = clsProperty.ToString(objAction.methodParams[0].getCoreValue());
                        dRotate.angle = clsProperty.ToFloat(objAction.methodParams[1].getCoreValue());
                        dRotate.nActID = objAction.nID;
                        lstDrawings.AddDrawingByName(dRotate);
                        break;
                    case IDM_DelDraw:
                        string sn = clsProperty.ToString(objAction.methodParams[0].getCoreValue());
                        lstDrawings.DeleteDrawingByName(sn);
                        if (!clsProperty.ToBool(objAction.methodParams[1].getCoreValue()))
                        {
                            Invalidate();
                        }
                        break;
                    // Empties the drawing list and repaints.
                    case IDM_ClearDraws:
                        lstDrawings.Clear();
                        Invalidate();
                        break;
                    // The page is repainted and messages are pumped five times so the window is
                    // fully painted before the native print call. Results 0 and 7 are accepted;
                    // any other result becomes an exception reported by the catch at the end of
                    // DO.
                    case IDM_Print:
                        {
                            bool bc = clsProperty.ToBool(objAction.methodParams[0].getCoreValue());
                            ushort er = 1;
                            if (bc)
                            {
                                er = 2;
                            }
                            ushort ps = clsProperty.ToU16(clsPropPrintOption.ToPrintOption(objAction.methodParams[1].getCoreValue()));
                            ushort xs = clsProperty.ToU16(clsProperty.ToInt16(objAction.methodParams[2].getCoreValue()));
                            ushort ys = clsProperty.ToU16(clsProperty.ToInt16(objAction.methodParams[3].getCoreValue()));
                            string sj = clsProperty.ToString(objAction.methodParams[4].getCoreValue());
                            bool bd = clsProperty.ToBool(objAction.methodParams[5].getCoreValue());
                            int i;
                            for (i = 0; i < 5; i++)
                            {
                                Invalidate();
                                Refresh();
                                System.Windows.Forms.Application.DoEvents();
                            }
                            ushort iret = dibapi.DLLPrintWindow(Handle, er, ps, xs, ys, sj, bd);
                            if (iret != 0 && iret != 7)
                            {
                                throw new System.Exception("printing returned " + iret.ToString());
                            }
                        }
                        break;
                    case IDM_Activate:
                        Activate();
                        break;
                    case IDM_ToFront:
                        BringToFront();
                        break;
                    case IDM_StartDrag:
                        DoDragDrop(this, DragDropEffects.Copy);
                        break;
                    // Shows the page non-modally, marks it loaded, gives it focus through both
                    // Windows Forms and Win32, then clicks at client point (2, 2). Example: a
                    // client origin at screen (100, 200) gives a click at (102, 202).
                    case IDM_SetFocus:
                        {
                            clsAppGlobals.ShowNonModule(this);
                            bLoaded = true;
                            Focus();
                            NativeWIN32.SetFocus(Handle);
                            Point pf = PointToScreen(new Point(2, 2));
                            dibapi.DLLClickMouse(pf.X, pf.Y);
                        }
                        break;
                    case IDM_Hide:
                        Hide();
                        break;
                    // Queues repaints of the page and every control below it without painting
                    // synchronously.
                    case IDM_Refresh:
                        this.Invalidate();
                        onInvalidateSubs(this.Controls);
                        break;
                    // At run time, a denied CheckPagePermission moves the page off screen to the
                    // left, shows it there and closes it at once, so nothing is seen. Otherwise
                    // the stored geometry is applied to the page and all controls and bLoaded is
                    // set. The page then closes if Close was requested earlier, or else becomes
                    // visible in front.
                    case IDM_Show:
                        if (!bPreparing)
                        {
                            bPreparing = true;
                            bool bIsRTWOSecurity = true;
                            if (clsAppGlobals.RunMode)
                            {
                                if (clsAppGlobals.CheckPagePermission != null)
                                {
                                    bIsRTWOSecurity = clsAppGlobals.CheckPagePermission(this);
                                    if (!bIsRTWOSecurity)
                                    {
                                        Left = -Width;
                                    }
                                }
                            }
                            clsAppGlobals.ShowNonModule(this);
                            if (bIsRTWOSecurity)
                            {
                                ClientSize = new Size(nWidth, nHeight);
                                Location = new Point(nLeft, nTop);
                                for (int i = 0; i < this.Controls.Count; i++)
                                {
                                    setControlSize(Controls[i]);
                                }
                            }
                            bLoaded = true;
                            Application.DoEvents();
                            if (clsAppGlobals.OnPageShow != null)
                            {
                                clsAppGlobals.OnPageShow(this);
                            }
                            if (!bIsRTWOSecurity)
                            {
                                bPreparing = false;
                                this.Close();
                            }
                            else
                            {
                                bPreparing = false;
                                if (bToBeClosed)
                                {
                                    this.Close();
                                }
                                else
                                {
                                    Visible = true;
                                    this.BringToFront();
                                    // In kiosk mode the page is made topmost once to come to the
                                    // front, then returned to its TopMost property.
                                    if (clsAppGlobals.bKiosk)
                                    {
                                        this.TopMost = true;
                                        Application.DoEvents();
                                        if (!clsProperty.ToBool(propDescs[ID_TopMost].objProperty.getCoreValue()))
                                        {
                                            this.TopMost = false;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    // Skipped if a dialog for this page ID is already open. With permission
                    // denied, tmSecClose is enabled before ShowModule, so its tick (nTimerCode 0)
                    // closes the page once the modal loop runs. ShowModule blocks until the dialog
                    // ends, after which the flags and the timer are reset.
                    case IDM_ShowDialog:
                        {
                            if (!bPreparing)
                            {
                                bPreparing = true;
                                if (!clsAppGlobals.HasDialog(((Iepid)this).ID))
                                {
                                    bool bIsRTWOSecurity = true;
                                    if (clsAppGlobals.RunMode)
                                    {
                                        if (clsAppGlobals.CheckPagePermission != null)
                                        {
                                            bIsRTWOSecurity = clsAppGlobals.CheckPagePermission(this);
                                            if (!bIsRTWOSecurity)
                                            {
                                                Left = -Width;
                                            }
                                        }
                                    }
                                    if (!bIsRTWOSecurity)
                                    {
                                        tmSecClose.Enabled = true;
                                    }
                                    Visible = false;
                                    ModuleState = true;
                                    clsAppGlobals.ShowModule(this, null);
                                    ModuleState = false;
                                    bNeedCallOnShow = false;
                                    tmSecClose.Enabled = false;
                                }
                                bPreparing = false;
                            }
                        }
                        break;
                    // The chosen page becomes an owned form, so FormClosing closes it when this
                    // page closes.
                    case IDM_AddChildPage:
                        {
                            EPForm frm = (EPForm)objAction.methodParams[0].getCoreValue();
                            this.AddOwnedForm(frm);
                        }
                        break;
                    case IDM_SetRunData:
                        string dataName = clsProperty.ToString(objAction.methodParams[0].getCoreValue());
                        object data = objAction.methodParams[1].getCoreValue();
                        ((IPerformer)this).setRunData(dataName, data);
                        break;
                    // Creates the fade, shows the fade-in page almost transparent, starts
                    // tmTailCall and pumps messages until the tick disables the timer, so DO
                    // returns only after the fade has finished.
                    case IDM_FadeOut:
                        {
                            float delta = clsProperty.ToFloat(objAction.methodParams[0].getCoreValue());
                            int duration = clsProperty.ToInt(objAction.methodParams[1].getCoreValue());
                            EPForm frm1 = objAction.methodParams[2].getCoreValue() as EPForm;
                            bool bUnload = clsProperty.ToBool(objAction.methodParams[3].getCoreValue());
                            objPageFade = new clsPageFadeOut(this, delta, duration);
                            (objPageFade as clsPageFadeOut).bUnload = bUnload;
                            (objPageFade as clsPageFadeOut).Fade_frmIn = frm1;
                            if (frm1 != null)
                            {
                                frm1.Opacity = 0.01f;
                                frm1.Show();
                            }
                            tmTailCall.Enabled = true;
                            while (tmTailCall.Enabled)
                            {
                                Application.DoEvents();
                            }
                        }
                        break;
                    // The page starts fully transparent at its stored location; the fade then runs
                    // the same way as FadeOut.
                    case IDM_FadeIn:
                        {
                            float delta = clsProperty.ToFloat(objAction.methodParams[0].getCoreValue());
                            int duration = clsProperty.ToInt(objAction.methodParams[1].getCoreValue());
                            int x = clsProperty.ToInt(propDescs[ID_Left].objProperty.getCoreValue());
                            int y = clsProperty.ToInt(propDescs[ID_Top].objProperty.getCoreValue());
                            this.Opacity = 0;
                            this.Location = new Point(x, y);
                            objPageFade = new clsPageFadeIn(this, delta, duration);
                            tmTailCall.Enabled = true;
                            while (tmTailCall.Enabled)
                            {
                                Application.DoEvents();
                            }
                        }
                        break;
                    case IDM_SetText:
                        {
                            object obj = objAction.methodParams[0].getCoreValue();
                            this.Text = clsProperty.ToString(obj);
                        }
                        break;
                    case IDM_Move:
                        try
                        {
                            Point p = (Point)(objAction.methodParams[0].getCoreValue());
                            Location = p;
                        }
                        catch
                        {
                        }
                        break;
                    case IDM_Size:
                        try
                        {
                            Size s = (Size)(objAction.methodParams[0].getCoreValue());
                            Size = s;
                        }
                        catch
                        {
                        }
                        break;
                    // Nothing happens when the filename parameter is null. A path that resolves
                    // empty opens the save dialog. A nonzero result from the native save becomes
                    // an exception carrying dibapi's error text.
                    case IDM_SaveToBmp:
                        {
                            object o4 = objAction.methodParams[1].getCoreValue();
                            if (o4 != null)
                            {
                                string fn = clsPropFile.GetFilePath(o4.ToString());
                                bool bCO = clsProperty.ToBool(objAction.methodParams[0].getCoreValue());
                                if (fn == null || fn.Length == 0)
                                {
                                    clsPropFileDesc desc = (clsPropFileDesc)objMethods[IDM_SaveToBmp].getParameterType(1);
                                    object oldv = desc.objProperty.getCoreValue();
                                    if (desc.showSelectionDialog(this, ref oldv))
                                    {
                                        fn = oldv.ToString();
                                        Invalidate();
                                    }
                                }
                                if ((fn != null) && (fn.Length > 0))
                                {
                                    int iRet = dibapi.DLLSaveWindowToBmp(this.Handle, bCO, fn);
                                    if (iRet != 0)
                                    {
                                        throw new System.Exception(dibapi.GetDibErr(iRet));
                                    }
                                }
                            }
                        }
                        break;
                    // Prints the control behind the chosen performer; any nonzero result becomes
                    // an exception.
                    case IDM_PrintCtrl:
                        {
                            clsPerformer objPer = objAction.methodParams[0].getCoreValue() as clsPerformer;
                            if (objPer != null)
                            {
                                System.Windows.Forms.Control objc = objPer.Owner as System.Windows.Forms.Control;
                                if ((objc != null))
                                {
                                    ushort ir = 2;
                                    ushort ps = clsProperty.ToU16(clsPropPrintOption.ToPrintOption(objAction.methodParams[1].getCoreValue()));
                                    ushort xs = clsProperty.ToU16(objAction.methodParams[2].getCoreValue());
                                    ushort ys = clsProperty.ToU16(objAction.methodParams[3].getCoreValue());
                                    string sj = clsProperty.ToString(objAction.methodParams[4].getCoreValue());
                                    bool bd = clsProperty.ToBool(objAction.methodParams[5].getCoreValue());
                                    ushort iret = dibapi.DLLPrintWindow(objc.Handle, ir, ps, xs, ys, sj, bd);
                                    if (iret != 0)
                                    {
                                        throw new System.Exception("printing returned " + iret.ToString());
                                    }
                                }
                            }
                        }
                        break;
                    // Writes the chosen parameter into the arguments of the event now being
                    // handled.
                    case IDM_SetEventData:
                        e.SetRunParameter(clsProperty.ToInt(objAction.methodParams[1].getCoreValue()), objAction.methodParams[2].getCoreValue());
                        break;
                    // Resolves the event on this page by ID and, through the host's
                    // OnLoadEventHandler, loads the chosen action or task and sets it as the
                    // event's task. Any missing piece leaves the event unchanged.
                    case IDM_AssignActs:
                        {
                            clsEventID objEvtID = objAction.methodParams[0].getCoreValue() as clsEventID;
                            if (objEvtID != null)
                            {
                                System.Object obj = objAction.methodParams[1].getCoreValue();
                                clsPerformerActions obja = obj as clsPerformerActions;
                                if (obja != null)
                                {
                                    IEvent ei = ((IPerformer)this).getEventByID(objEvtID.EventID);
                                    if (ei != null)
                                    {
                                        if (clsAppGlobals.OnLoadEventHandler != null)
                                        {
                                            clsTask tsk = clsAppGlobals.OnLoadEventHandler(!obja.bIsTask, obja.ActionID);
                                            ei.getBaseEvent().setTask(tsk);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    // Sets Owner only when the chosen performer is another page.
                    case IDM_SetOwner:
                        {
                            clsPerformer objOwner = objAction.methodParams[0].getCoreValue() as clsPerformer;
                            if (objOwner != null)
                            {
                                EPForm pr = objOwner.Owner as EPForm;
                                if (pr != null)
                                {
                                    if (pr != this)
                                    {
                                        this.Owner = pr;
                                    }
                                }
                            }
                        }
                        break;
                    case IDM_CancelKey:
                        bCancelKey = true;
                        break;
                    // The page is hidden, moved to its stored position and animated by
                    // AnimateWindow. A one-shot timer repaints it 200 ms after the animation's
                    // duration; example: a duration of 200 gives a repaint at 400 ms.
                    case IDM_AnimateShow:
                        {
                            uint nDuration = clsProperty.ToU32(objAction.methodParams[1].getCoreValue());
                            uint anm = clsProperty.ToU32(objAction.methodParams[0].getCoreValue());
                            this.Visible = false;
                            this.Left = clsProperty.ToInt(propDescs[ID_Left].objProperty.getCoreValue());
                            this.Top = clsProperty.ToInt(propDescs[ID_Top].objProperty.getCoreValue());
                            tmAnimateShow = new System.Threading.Timer(this.onRefresh, null, nDuration + 200, Timeout.Infinite);
                            NativeWIN32.AnimateWindow(this.Handle, nDuration, anm);
                        }
                        break;
                    // Runs the hide animation, then closes the page when Unload is true.
                    case IDM_AnimateHide:
                        {
                            uint nDuration = clsProperty.ToU32(objAction.methodParams[0].getCoreValue());
                            uint anm = clsProperty.ToU32(objAction.methodParams[1].getCoreValue());
                            bool bClose = clsProperty.ToBool(objAction.methodParams[2].getCoreValue());
                            NativeWIN32.AnimateWindow(this.Handle, anm, nDuration);
                            if (bClose)
                            {
                                this.Close();
                            }
                        }
                        break;
                    // Prints the current report page as a single page through pd_PrintPage2.
                    case IDM_PrintCurPage:
                        {
                            PrintDocument pd1 = new PrintDocument();
                            pd1.DocumentName = clsProperty.ToString(objAction.methodParams[0].getCoreValue());
                            pd1.DefaultPageSettings.PaperSize = CreatePageSize();
                            pd1.PrintPage += new PrintPageEventHandler(this.pd_PrintPage2);
                            pd1.Print();
                        }
                        break;
                    // Starts from report page 0 with PrintingPage 1; pd_PrintPage then prints and
                    // advances until the list has no next page.
                    case IDM_PrintAllPage:
                        nPrintPage = 0;
                        propDescs[ID_PrintPage].objProperty.setTypeAndValue(1);
                        if (lstDrawings != null)
                        {
                            lstDrawings.SetPage(0);
                        }
                        {
                            PrintDocument pd1 = new PrintDocument();
                            pd1.DocumentName = clsProperty.ToString(objAction.methodParams[0].getCoreValue());
                            pd1.DefaultPageSettings.PaperSize = CreatePageSize();
                            pd1.PrintPage += new PrintPageEventHandler(this.pd_PrintPage);
                            pd1.Print();
                        }
                        break;
                    // Same preparation as PrintAllReportPage, shown in a preview dialog owned by
                    // this page.
                    case IDM_PrintPreview:
                        {
                            nPrintPage = 0;
                            propDescs[ID_PrintPage].objProperty.setTypeAndValue(1);
                            if (lstDrawings != null)
                            {
                                lstDrawings.SetPage(0);
                            }
                            PrintDocument pd1 = new PrintDocument();
                            pd1.DocumentName = clsProperty.ToString(objAction.methodParams[0].getCoreValue());
                            pd1.DefaultPageSettings.PaperSize = CreatePageSize();
                            pd1.PrintPage += new PrintPageEventHandler(this.pd_PrintPage);
                            PrintPreviewDialog ppd = new PrintPreviewDialog();
                            ppd.Document = pd1;
                            ppd.ShowDialog(this);
                        }
                        break;
                    // Tries CurrentPage + 1; if the list refuses that page, nothing changes.
                    // Example: CurrentPage 2 asks for page 3.
                    case IDM_NextPage:
                        if (lstDrawings != null)
                        {
                            int n1 = clsProperty.ToInt(propDescs[ID_CurPage].objProperty.getCoreValue()) + 1;
                            if (lstDrawings.SetPage(n1))
                            {
                                propDescs[ID_CurPage].objProperty.setProperty(n1);
                                Invalidate();
                            }
                        }
                        break;
                    // Refuses to go below page 0 before asking the list.
                    case IDM_PrevPage:
                        if (lstDrawings != null)
                        {
                            int n1 = clsProperty.ToInt(propDescs[ID_CurPage].objProperty.getCoreValue()) - 1;
                            if (n1 >= 0)
                            {
                                if (lstDrawings.SetPage(n1))
                                {
                                    propDescs[ID_CurPage].objProperty.setProperty(n1);
                                    Invalidate();
                                }
                            }
                        }
                        break;
                    // The last page is TotalPage - 1; the list decides whether that index is
                    // valid.
                    case IDM_LastPage:
                        if (lstDrawings != null)
                        {
                            int n1 = lstDrawings.TotalPage - 1;
                            if (lstDrawings.SetPage(n1))
                            {
                                propDescs[ID_CurPage].objProperty.setProperty(n1);
                                Invalidate();
                            }
                        }
                        break;
                    // Sets page 0 and CurrentPage 0 without checking the list's answer.
                    case IDM_FirstPage:
                        if (lstDrawings != null)
                        {
                            int n1 = 0;
                            lstDrawings.SetPage(n1);
                            propDescs[ID_CurPage].objProperty.setProperty(n1);
                            Invalidate();
                        }
                        break;
                    case IDM_GotoPage:
                        if (lstDrawings != null)
                        {
                            int n1 = clsProperty.ToInt(objAction.methodParams[0].getCoreValue());
                            if (lstDrawings.SetPage(n1))
                            {
                                propDescs[ID_CurPage].objProperty.setProperty(n1);
                                Invalidate();
                            }
                        }
                        break;
                    // When the editor is accepted, the page is marked dirty and the drawing list
                    // re-read from the property.
                    case IDM_EditDrawing:
                        {
                            clsPropDrawingsDesc desc = (clsPropDrawingsDesc)(propDescs[ID_Drawings]);
                            object oldv = desc.objProperty.getCoreValue();
                            if (desc.showSelectionDialog(this, ref oldv))
                            {
                                bDirty = true;
                                lstDrawings = propDescs[ID_Drawings].objProperty.getValue() as clsDrawingList;
                                Invalidate();
                            }
                        }
                        break;
                    // Saving is left entirely to the host callback; without one nothing happens.
                    case IDM_SavePage:
                        if (clsAppGlobals.RequestSavePage != null)
                        {
                            clsAppGlobals.RequestSavePage(this);
                        }

                        break;
                    // With the DestinationType parameter present, SaveToFilename uses the Filename
                    // parameter and SaveToOriginalFile uses the file last loaded; any other
                    // choice, or an empty name, opens the save dialog. An action carrying only
                    // Filename uses it directly. The whole list is written with BinaryFormatter,
                    // creating or overwriting the file.
                    case IDM_SaveDrawing:
                        {
                            string sfn = null;
                            if (objAction.methodParams.Length > 1)
                            {
                                EnumSaveFile evSaveTo = PropEnumSaveFile.ToEnumSaveFile(objAction.methodParams[1].getCoreValue());
                                if (evSaveTo == EnumSaveFile.SaveToFilename)
                                {
                                    object o4 = objAction.methodParams[0].getCoreValue();
                                    if (o4 != null)
                                    {
                                        sfn = clsPropFile.GetFilePath(o4.ToString());
                                    }
                                }
                                else if (evSaveTo == EnumSaveFile.SaveToOriginalFile)
                                {
                                    sfn = drawingFile;
                                }
                                if (sfn == null || sfn.Length == 0)
                                {
                                    clsPropFileDesc desc = (clsPropFileDesc)(objMethods[IDM_SaveDrawing].getParameterType(0));
                                    object oldv = desc.objProperty.getCoreValue();
                                    if (desc.showSelectionDialog(this, ref oldv))
                                    {
                                        sfn = oldv.ToString();
                                    }
                                }
                            }
                            else
                            {
                                object o4 = objAction.methodParams[0].getCoreValue();
                                if (o4 != null)
                                {
                                    sfn = clsPropFile.GetFilePath(o4.ToString());
                                }
                            }
                            if (sfn != null && sfn.Length > 0)
                            {
                                System.Runtime.Serialization.IFormatter format = new BinaryFormatter();
                                FileStream st = new FileStream(sfn, FileMode.Create, FileAccess.Write);
                                format.Serialize(st, lstDrawings);
                                st.Close();
                            }
                        }
                        break;
                    // AskFilename true opens the open dialog; otherwise the Filename parameter is
                    // used. A missing file does nothing. A loaded list replaces the current one
                    // and the Drawings property, marks the page dirty and becomes the target of
                    // SaveToOriginalFile.
                    case IDM_LoadDrawing:
                        {
                            string sfn = null;
                            if (objAction.methodParams.Length > 1 && clsProperty.ToBool(objAction.methodParams[1].getCoreValue()))
                            {
                                clsPropFileDesc desc = (clsPropFileDesc)(objMethods[IDM_LoadDrawing].getParameterType(0));
                                object oldv = desc.objProperty.getCoreValue();
                                if (desc.showSelectionDialog(this, ref oldv))
                                {
                                    sfn = oldv.ToString();
                                }
                            }
                            else
                            {
                                object o4 = objAction.methodParams[0].getCoreValue();
                                if (o4 != null)
                                {
                                    sfn = clsPropFile.GetFilePath(o4.ToString());
                                }
                            }
                            if (sfn != null && sfn.Length > 0)
                            {
                                if (File.Exists(sfn))
                                {
                                    System.Runtime.Serialization.IFormatter format = new BinaryFormatter();
                                    FileStream st = new FileStream(sfn, FileMode.Open, FileAccess.Read);
                                    lstDrawings = (clsDrawingList)format.Deserialize(st);
                                    st.Close();
                                    propDescs[ID_Drawings].objProperty.setProperty(lstDrawings);
                                    this.Invalidate();
                                    bDirty = true;
                                    drawingFile = sfn;
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception err)
            {
                clsAppGlobals.NotifyException(this, err);
            }
        }

        /// <summary>
        /// Maps event IDs to EPevents slots: 0 to 4 stay as they are, 7 goes to 5 and 5 to 6, and
        /// 100 to 116 go to 7 to 23. Examples: 103 gives 10, while 6 and 117 give -1.
        /// </summary>
        private int eventIDToIndex(int eventID)
        {
            switch (eventID)
            {
                case 0:
                    return 0;
                case 1:
                    return 1;
                case 2:
                    return 2;
                case 3:
                    return 3;
                case 4:
                    return 4;
                case 7:
                    return 5;
                case 5:
                    return 6;
                default:
                    int n = eventID - IDE_Deactivate + 7;
                    if (n >= 7 && n < eventCount)
                    {
                        return n;
                    }
                    break;
            }
            return -1;
        }
        /// <summary>
        /// IDs at or above BaseEventID name single keys: with base 1000, ID 1065 is key code 65,
        /// Keys.A. Other IDs go through eventIDToIndex and the catalog, and unknown ones give an
        /// empty string.
        /// </summary>
        string IPerformer.getEventNameByID(int eventID)
        {
            if (eventID >= emKeyPress.BaseEventID)
            {
                return KeyEvents.GetKeyNameByKeyCode(eventID - emKeyPress.BaseEventID);
            }
            int n = eventIDToIndex(eventID);
            if (n >= 0 && n < EventNames.Length)
            {
                return clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)n);
            }
            return "";
        }
        string IPerformer.getEventDescByID(int eventID)
        {
            if (eventID >= emKeyPress.BaseEventID)
            {
                int k = eventID - emKeyPress.BaseEventID;
                return KeyEvents.GetKeyDescriptionByKeyCode(k);
            }
            int n = eventIDToIndex(eventID);
            if (n >= 0 && n < EventDescs.Length)
            {
                return clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)n);
            }
            return "";
        }
        int IPerformer.getEventCount()
        {
            return eventCount;
        }
        IEvent IPerformer.getEventByIndex(int index)
        {
            if (index >= 0 && index < EPevents.Length)
            {
                return EPevents[index];
            }
            return null;
        }
        /// <summary>
        /// Per-key IDs return that key's event; other IDs give the slot's event, or null for
        /// unknown IDs.
        /// </summary>
        IEvent IPerformer.getEventByID(int eventID)
        {
            if (eventID >= emKeyPress.BaseEventID)
            {
                return emKeyPress.GetKeyEvent((Keys)(eventID - emKeyPress.BaseEventID));
            }
            return ((IPerformer)this).getEventByIndex(eventIDToIndex(eventID));
        }
        /// <summary>
        /// Depth-first search for the performer with the given ID, descending only into IsContainer
        /// controls.
        /// </summary>
        public IPerformer OnFindControlByID(Control ctrl, int id)
        {
            IPerformer obj = null;
            IPerformer obj1 = ctrl as IPerformer;
            if (obj1 != null)
            {
                if (obj1.ID == id)
                {
                    obj = obj1;
                }
            }
            if (obj == null)
            {
                IEPUIDesigner objp1 = ctrl as IEPUIDesigner;
                if (objp1 != null)
                {
                    if (objp1.IsContainer)
                    {
                        for (int i = 0; i < ctrl.Controls.Count; i++)
                        {
                            obj = OnFindControlByID(ctrl.Controls[i], id);
                            if (obj != null)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return obj;
        }
        /// <summary>
        /// Largest ID on ctrl or anywhere below it, 0 when there is none; unlike OnFindControlByID,
        /// this descends into every control.
        /// </summary>
        public int OnGetMaxUsedControlID(Control ctrl)
        {
            int nMax = 0;
            IPerformer obj1 = ctrl as IPerformer;
            if (obj1 != null)
            {
                if (obj1.ID > nMax)
                {
                    nMax = obj1.ID;
                }
            }
            for (int i = 0; i < ctrl.Controls.Count; i++)
            {
                int k = OnGetMaxUsedControlID(ctrl.Controls[i]);
                if (k > nMax)
                {
                    nMax = k;
                }
            }
            return nMax;
        }
        /// <summary>
        /// Largest ID used anywhere on the page: the control tree, first-level items of
        /// IPerformerParent controls and of non-UI children (items are not created), the children
        /// themselves and drawings that are performers. Returns 0 when nothing has an ID above 0.
        /// </summary>
        public int GetMaximumIDUsed()
        {
            IPerformer obj = null;
            int k;
            int nMax = 0;
            for (int i = 0; i < Controls.Count; i++)
            {
                try
                {
                    k = OnGetMaxUsedControlID(Controls[i]);
                    if (k > nMax)
                    {
                        nMax = k;
                    }
                    IPerformerParent pp = Controls[i] as IPerformerParent;
                    if (pp != null)
                    {
                        int cnt = pp.ItemCount;
                        for (int j = 0; j < cnt; j++)
                        {
                            obj = pp.Items(j, enumChildCreation.NotCreate);
                            if (obj != null)
                            {
                                if (obj.ID > nMax)
                                {
                                    nMax = obj.ID;
                                }
                            }
                        }

                    }
                }
                catch
                {
                }
            }
            if (Children != null)
            {
                for (int i = 0; i < Children.Length; i++)
                {
                    if (Children[i].ID > nMax)
                    {
                        nMax = Children[i].ID;
                    }
                    IPerformerParent pp = Children[i] as IPerformerParent;
                    if (pp != null)
                    {
                        int cnt = pp.ItemCount;
                        for (int j = 0; j < cnt; j++)
                        {
                            obj = pp.Items(j, enumChildCreation.NotCreate);
                            if (obj != null)
                            {
                                if (obj.ID > nMax)
                                {
                                    nMax = obj.ID;
                                }
                            }
                        }
                    }
                }
            }
            if (lstDrawings != null)
            {
                object iterator = lstDrawings.First;
                while (iterator != null)
                {
                    IPerformer pf = iterator as IPerformer;
                    if (pf != null)
                    {
                        if (pf.ID > nMax)
                        {
                            nMax = pf.ID;
                        }
                    }
                    iterator = lstDrawings.Next;
                }
            }
            return nMax;
        }
        /// <summary>
        /// Finds a performer by ID, with 0 always meaning the page. It searches the control tree
        /// with each top-level control's items, then non-UI children and their nested items, then
        /// performer drawings. The first match wins, and lookup errors on a control are skipped.
        /// </summary>
        public IPerformer FindComponentByID(int id)
        {
            IPerformer obj = null;
            if (id == 0)
            {
                return this;
            }
            int i;
            for (i = 0; i < Controls.Count; i++)
            {
                try
                {
                    obj = OnFindControlByID(Controls[i], id);
                    if (obj != null)
                    {
                        break;
                    }
                    IPerformerParent pp = Controls[i] as IPerformerParent;
                    if (pp != null)
                    {
                        obj = pp.FindChildByID(id);
                        if (obj != null)
                        {
                            break;
                        }
                    }
                }
                catch
                {
                }
            }
            if (obj == null)
            {
                if (Children != null)
                {
                    for (i = 0; i < Children.Length; i++)
                    {
                        if (Children[i].ID == id)
                        {
                            obj = Children[i];
                            break;
                        }
                        IPerformerParent pp = Children[i] as IPerformerParent;
                        if (pp != null)
                        {
                            IPerformer objp = pp.FindChildByID(id);
                            if (objp != null)
                            {
                                obj = objp;
                                break;
                            }
                            objp = findChildPerformer(pp, id);
                            if (objp != null)
                            {
                                obj = objp;
                                break;
                            }
                        }
                    }
                }
            }
            if (obj == null)
            {
                if (lstDrawings != null)
                {
                    object iterator = lstDrawings.First;
                    while (iterator != null)
                    {

                        IPerformer pf = iterator as IPerformer;
                        if (pf != null)
                        {
                            if (pf.ID == id)
                            {
                                obj = pf;
                                break;
                            }
                        }
                        iterator = lstDrawings.Next;
                    }
                }
            }
            return obj;
        }
        /// <summary>
        /// Depth-first search through the existing items of pp and their own items, never creating
        /// items.
        /// </summary>
        private IPerformer findChildPerformer(IPerformerParent pp, int id)
        {
            IPerformer obj = null;
            int cnt = pp.ItemCount;
            for (int j = 0; j < cnt; j++)
            {
                IPerformer objp = pp.Items(j, enumChildCreation.NotCreate);
                if (objp != null)
                {
                    if (objp.ID == id)
                    {
                        obj = objp;
                        break;
                    }
                    IPerformerParent pp1 = objp as IPerformerParent;
                    if (pp1 != null)
                    {
                        IPerformer objp1 = findChildPerformer(pp1, id);
                        if (objp1 != null)
                        {
                            obj = objp1;
                            break;
                        }
                    }
                }
            }
            return obj;
        }
        /// <summary>
        /// Creates the four timers inside components and wires their Tick handlers; only tmInitDraw
        /// starts enabled. The page starts unscaled, with key preview on, no minimize box, hidden
        /// from the taskbar and manually positioned.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EPForm));
            this.tmTailCall = new System.Windows.Forms.Timer(this.components);
            this.tmResize = new System.Windows.Forms.Timer(this.components);
            this.tmSecClose = new System.Windows.Forms.Timer(this.components);
            this.tmInitDraw = new System.Windows.Forms.Timer(this.components);
            // 
            // tmTailCall
            // 
            this.tmTailCall.Tick += new System.EventHandler(this.tmTailCall_Tick);
            // 
            // tmResize
            // 
            this.tmResize.Tick += new System.EventHandler(this.tmResize_Tick);
            // 
            // tmSecClose
            // 
            this.tmSecClose.Tick += new System.EventHandler(this.tmSecClose_Tick);
            // 
            // tmInitDraw
            // 
            this.tmInitDraw.Enabled = true;
            this.tmInitDraw.Interval = 300;
            this.tmInitDraw.Tick += new System.EventHandler(this.tmInitDraw_Tick);
            // 
            // EPForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            // A page shows at the size its properties give: scaling to the font of the machine
            // (Mono's default font is wider than the 5 x 13 base) would stretch it and its
            // performers.
            this.AutoScale = false;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "EPForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        }
        /// <summary>
        /// Order matters: timers exist before the descriptors, the descriptors before lstDrawings
        /// is read from them, and all events before handlers are attached. In run mode, runKeyDown
        /// and runKeyUp are plugged into the KeyDown and KeyUp base events.
        /// </summary>
        private void classInit()
        {
            InitializeComponent();
            InitPropertypes(propDescs);
            lstDrawings = propDescs[ID_Drawings].objProperty.getValue() as clsDrawingList;
            // Passes this page to clsProperty as owner after the descriptors are built.
            clsProperty.AssignOwner(this);
            EPevents[0] = eMouseDown;
            EPevents[1] = eMouseMove;
            EPevents[2] = eMouseUp;
            EPevents[3] = eKeyDown;
            EPevents[4] = eKeyUp;
            EPevents[5] = eActivate;
            EPevents[6] = eMove;
            EPevents[7] = eDeactivate;
            EPevents[8] = eClosing;
            EPevents[9] = eClosed;
            EPevents[10] = eBeforeShow;
            EPevents[11] = eAfterShow;
            EPevents[12] = eMouseEnter;
            EPevents[13] = eMouseLeave;
            EPevents[14] = eResize;
            EPevents[15] = eClick;
            EPevents[16] = eDblClick;
            EPevents[17] = eDragEnter;
            EPevents[18] = eDragOver;
            EPevents[19] = eDragLeave;
            EPevents[20] = eDragDrop;
            EPevents[21] = eDropMe;
            EPevents[22] = emKeyPress;
            EPevents[23] = eKeyPreview;
            // Must stay above every ordinary event ID (the highest is 116) so per-key IDs cannot
            // collide with them.
            emKeyPress.BaseEventID = 1000;
            this.Move += new System.EventHandler(eMove.epHandler);
            this.Deactivate += new System.EventHandler(eDeactivate.epHandler);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormClosing);
            if (clsAppGlobals.RunMode)
            {
                IEventPlug bp;
                bp = ((IPerformer)this).getEventByID(3).getBaseEvent();
                bp.Plug(new EPSTDEvent(runKeyDown));
                bp = ((IPerformer)this).getEventByID(4).getBaseEvent();
                bp.Plug(new EPSTDEvent(runKeyUp));
            }
            this.MouseEnter += new System.EventHandler(eMouseEnter.epHandler);
            this.MouseLeave += new System.EventHandler(eMouseLeave.epHandler);
            this.Click += new System.EventHandler(eClick.epHandler);
            this.DoubleClick += new System.EventHandler(eDblClick.epHandler);
        }
        /// <summary>
        /// Re-reads the list from the Drawings property before returning it.
        /// </summary>
        public clsDrawingList GetDrawings()
        {
            lstDrawings = propDescs[ID_Drawings].objProperty.getCoreValue() as clsDrawingList;
            return lstDrawings;
        }

        /// <summary>
        /// The region list is created on first use.
        /// </summary>
        public void AddUIArea(UIArea obj)
        {
            if (lstUIAreas == null)
            {
                lstUIAreas = new UIAreaList();
            }
            lstUIAreas.AddUIArea(obj);
        }
        public void DelUIAreaByID(int nID)
        {
            if (lstUIAreas != null)
            {
                lstUIAreas.DelUIAreaByID(nID);
            }
        }
        /// <summary>
        /// A negative nActID is replaced with a new ID from this list before the drawing is added,
        /// and the page repaints.
        /// </summary>
        public void AddControlDrawing(clsDrawing obj)
        {
            if (lstDrawingControls == null)
            {
                lstDrawingControls = new clsDrawingList();
            }
            if (obj.nActID < 0)
            {
                obj.nActID = lstDrawingControls.GetNewDrawingID();
            }
            lstDrawingControls.AddDrawing(obj);
            Invalidate();
        }
        /// <summary>
        /// Removes by ID and repaints; does nothing before the first AddControlDrawing.
        /// </summary>
        public void DelControlDrawing(int id)
        {
            if (lstDrawingControls != null)
            {
                lstDrawingControls.DeleteDrawingByID(id);
                Invalidate();
            }
        }
        /// <summary>
        /// Paints the page drawings with the scroll offset and optional rotation, then the control
        /// drawings with the offset only, restoring the saved state after each. AutoScrollPosition
        /// is zero or negative: scrolled down 120 px it is -120, so a drawing at y 300 appears at
        /// 180. Invisible drawings are skipped.
        /// </summary>
        private void draw(System.Drawing.Graphics g)
        {
            clsDrawing drawing = null;
            System.Drawing.Drawing2D.GraphicsState state = g.Save();
            g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
            if (bRotate)
            {
                g.RotateTransform(rotateAngle);
            }
            if (lstDrawings != null)
            {
                drawing = lstDrawings.First as clsDrawing;
                while (drawing != null)
                {
                    if (drawing.bVisible)
                    {
                        drawing.Draw(g);
                    }
                    drawing = lstDrawings.Next as clsDrawing;
                }
            }
            g.Restore(state);
            g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
            if (lstDrawingControls != null)
            {
                drawing = lstDrawingControls.First as clsDrawing;
                while (drawing != null)
                {
                    if (drawing.bVisible)
                    {
                        drawing.Draw(g);
                    }
                    drawing = lstDrawingControls.Next as clsDrawing;
                }
            }
            g.Restore(state);
        }
        /// <summary>
        /// Base paint first, then OnPaintBackGround handlers, then the drawings on top.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (ar != null)
            {
                ar(this, e);
            }
            draw(e.Graphics);
        }

        /// <summary>
        /// Stops the initial repaint timer before closing proceeds.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            tmInitDraw.Enabled = false;
            base.OnClosing(e);
        }
        /// <summary>
        /// The run-time Closed event fires before the base raises Closed.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            if (clsAppGlobals.RunMode)
            {
                eClosed.epHandler(this, e);
            }
            base.OnClosed(e);
        }

        /// <summary>
        /// Queues a repaint for every control in the collection and below it.
        /// </summary>
        private void onInvalidateSubs(Control.ControlCollection ctrls)
        {
            if (ctrls != null)
            {
                for (int i = 0; i < ctrls.Count; i++)
                {
                    ctrls[i].Invalidate();
                    onInvalidateSubs(ctrls[i].Controls);
                }
            }
        }

        /// <summary>
        /// Sets the dynamic read-only flag on every property of every performer below c.
        /// </summary>
        private void onsetPropertyReadOnly(System.Windows.Forms.Control c, bool bReadOnly)
        {
            for (int i = 0; i < c.Controls.Count; i++)
            {
                IPerformer obj = c.Controls[i] as IPerformer;
                if (obj != null)
                {
                    for (int k = 0; k < obj.Count; k++)
                    {
                        obj.GetDescObject(k).bDynamicReadOnly = bReadOnly;
                    }
                }
                onsetPropertyReadOnly(c.Controls[i], bReadOnly);
            }
        }
        /// <summary>
        /// Locks or unlocks every property of the page, of each performer in the control tree and
        /// of each non-UI child.
        /// </summary>
        public void setPropertyReadOnly(bool bReadOnly)
        {
            for (int k = 0; k < PropertyCount; k++)
            {
                propDescs[k].bDynamicReadOnly = bReadOnly;
            }
            IPerformer obj;
            for (int i = 0; i < Controls.Count; i++)
            {
                obj = Controls[i] as IPerformer;
                if (obj != null)
                {
                    for (int k = 0; k < obj.Count; k++)
                    {
                        clsPropertyDesc desc = obj.GetDescObject(k);
                        if (desc != null)
                        {
                            desc.bDynamicReadOnly = bReadOnly;
                        }
                    }
                }
                onsetPropertyReadOnly(Controls[i], bReadOnly);
            }
            if (Children != null)
            {
                for (int i = 0; i < Children.Length; i++)
                {
                    obj = Children[i];
                    if (obj != null)
                    {
                        for (int k = 0; k < obj.Count; k++)
                        {
                            clsPropertyDesc desc = obj.GetDescObject(k);
                            if (desc != null)
                            {
                                desc.bDynamicReadOnly = bReadOnly;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// At run time, when the custom drag cursors loaded, shows the drag cursor if the current
        /// effect includes Move and the no-drop cursor otherwise.
        /// </summary>
        protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
        {
            base.OnGiveFeedback(e);
            if (clsAppGlobals.RunMode)
            {
                if (UsecustomerCursor)
                {
                    e.UseDefaultCursors = false;
                    if ((e.Effect & DragDropEffects.Move) == DragDropEffects.Move)
                    {
                        System.Windows.Forms.Cursor.Current = MyNormalCursor;
                    }
                    else
                    {
                        System.Windows.Forms.Cursor.Current = MyNoDropCursor;
                    }
                }
            }
        }
        /// <summary>
        /// Records the event for the mouse properties and, for a left press, the drag threshold
        /// box. Example: with a 4 x 4 drag size, a press at (50, 60) gives the box (48, 58, 4, 4).
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            eMouseCurrent = e;
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
                dragBoxFromMouseDown = new Rectangle(new Point(e.X - SystemInformation.DragSize.Width / 2, e.Y - SystemInformation.DragSize.Height / 2), SystemInformation.DragSize);
            eMouseDown.epMouseHandler(this, e);
        }
        /// <summary>
        /// At run time with AllowDrag on, a left-button move outside the threshold box starts a
        /// drag carrying this page under the format name performer. DoDragDrop blocks until the
        /// drag ends, and any effect other than None fires DropMe. The mouse event then fires, the
        /// UI area under the pointer is notified, and at run time every visible drawing gets the
        /// move.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            eMouseCurrent = e;
            base.OnMouseMove(e);
            if (clsAppGlobals.RunMode)
            {
                if (clsProperty.ToBool(propDescs[ID_AllowDrag].objProperty.getCoreValue()))
                {
                    // by default, left mouse key to start dragging
                    if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
                    {
                        if (dragBoxFromMouseDown != Rectangle.Empty && !dragBoxFromMouseDown.Contains(e.X, e.Y))
                        {
                            // Cursor loading can fail for a missing or invalid file; the drag
                            // still starts, with default cursors.
                            try
                            {
                                MyNormalCursor = new Cursor(clsProperty.ToString(propDescs[ID_DragCursor].objProperty.getCoreValue()));
                                MyNoDropCursor = new Cursor(clsProperty.ToString(propDescs[ID_NoDropCurs].objProperty.getCoreValue()));
                                UsecustomerCursor = true;
                            }
                            catch
                            {
                                UsecustomerCursor = false;
                            }
                            finally
                            {
                                screenOffset = System.Windows.Forms.SystemInformation.WorkingArea.Location;
                                System.Windows.Forms.DataObject dragData = new DataObject();
                                dragData.SetData("performer", this);
                                DragDropEffects effect = this.DoDragDrop(dragData, DragDropEffects.All);
                                if (effect != DragDropEffects.None)
                                {
                                    eDropMe.epHandler(this, new EventArgs());
                                }
                                if (MyNormalCursor != null)
                                {
                                    MyNormalCursor.Dispose();
                                }
                                if (MyNoDropCursor != null)
                                {
                                    MyNoDropCursor.Dispose();
                                }
                            }
                        }
                    }
                }
            }
            eMouseMove.epMouseHandler(this, e);
            if (lstUIAreas != null)
            {
                UIArea area = lstUIAreas.GetUIAreaByPoint(e.X, e.Y);
                if (area != null)
                {
                    if (area.onMouseMove != null)
                    {
                        area.onMouseMove(e);
                    }
                }
            }
            if (clsAppGlobals.RunMode)
            {
                clsDrawing draw = null;
                if (lstDrawings != null)
                {
                    draw = lstDrawings.First as clsDrawing;
                    while (draw != null)
                    {
                        if (draw.bVisible)
                        {
                            draw.ProcessMouseEvent(this, e, EPSTDEventID.EPSTDEvent_MouseMove);
                        }
                        draw = lstDrawings.Next as clsDrawing;
                    }
                }
                if (lstDrawingControls != null)
                {
                    draw = lstDrawingControls.First as clsDrawing;
                    while (draw != null)
                    {
                        if (draw.bVisible)
                        {
                            draw.ProcessMouseEvent(this, e, EPSTDEventID.EPSTDEvent_MouseMove);
                        }
                        draw = lstDrawingControls.Next as clsDrawing;
                    }
                }
            }
        }
        /// <summary>
        /// Clears the drag threshold box, fires the mouse event and notifies the UI area under the
        /// pointer. At run time visible drawings are first copied into an array, so a drawing's
        /// handler that changes the list does not disturb the list cursor; unused array slots stay
        /// null and are skipped.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            eMouseCurrent = e;
            base.OnMouseUp(e);
            dragBoxFromMouseDown = Rectangle.Empty;
            eMouseUp.epMouseHandler(this, e);
            if (lstUIAreas != null)
            {
                UIArea area = lstUIAreas.GetUIAreaByPoint(e.X, e.Y);
                if (area != null)
                {
                    if (area.onMouseUp != null)
                    {
                        area.onMouseUp(e);
                    }
                }
            }
            if (clsAppGlobals.RunMode)
            {
                clsDrawing draw = null;
                if (lstDrawings != null)
                {
                    int j = 0;
                    clsDrawing[] draws = new clsDrawing[lstDrawings.Count];
                    draw = lstDrawings.First as clsDrawing;
                    while (draw != null)
                    {
                        if (draw.bVisible)
                        {
                            draws[j++] = draw;
                        }
                        draw = lstDrawings.Next as clsDrawing;
                    }
                    for (j = 0; j < draws.Length; j++)
                    {
                        if (draws[j] != null)
                        {
                            draws[j].ProcessMouseEvent(this, e, EPSTDEventID.EPSTDEvent_MouseUp);
                        }
                    }
                }
                if (lstDrawingControls != null)
                {
                    int j = 0;
                    clsDrawing[] draws = new clsDrawing[lstDrawingControls.Count];
                    draw = lstDrawingControls.First as clsDrawing;
                    while (draw != null)
                    {
                        if (draw.bVisible)
                        {
                            draws[j++] = draw;
                        }
                        draw = lstDrawingControls.Next as clsDrawing;
                    }
                    for (j = 0; j < draws.Length; j++)
                    {
                        if (draws[j] != null)
                        {
                            draws[j].ProcessMouseEvent(this, e, EPSTDEventID.EPSTDEvent_MouseUp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether the drag data matches the page's DropTypes and, when drop is true, fires
        /// DragDrop. Without DropTypes it returns false. FileDrop data is published in DropData,
        /// then DropTypes are tried in order: FILE and FILES match if any path is an existing file,
        /// FOLDER and FOLDERS if any path is an existing directory. Example: one folder with
        /// DropTypes FILE, FOLDER matches FOLDER.
        /// </summary>
        protected bool GotDragData(DragEventArgs e, bool drop)
        {
            bool bRet = false;
            DropTypes dropTypes = PropDropTypes.ToDropTypes(propDescs[ID_DropTypes].objProperty.getCoreValue());
            if (dropTypes.Count > 0)
            {
                string[] formats = e.Data.GetFormats();
                if (formats != null)
                {
                    for (int i = 0; i < formats.Length; i++)
                    {
                        string f = formats[i];
                        if (f == "FileDrop")
                        {
                            object ot = e.Data.GetData(formats[i]);
                            bool bFile = false;
                            bool bFolder = false;
                            DropData pd = new DropData();
                            pd.dropType = new DropType();
                            pd.data = ot;
                            propDescs[ID_DropData].objProperty.setProperty(pd);
                            if (ot != null)
                            {
                                string[] fs = ot as string[];
                                if (fs != null && fs.Length > 0)
                                {
                                    for (int j = 0; j < fs.Length; j++)
                                    {
                                        if (!bFile && System.IO.File.Exists(fs[j]))
                                        {
                                            bFile = true;
                                        }
                                        if (!bFolder && System.IO.Directory.Exists(fs[j]))
                                        {
                                            bFolder = true;
                                        }
                                    }
                                }
                            }
                            for (int j = 0; j < dropTypes.Count; j++)
                            {
                                if (dropTypes[j] == enumDroptype.FILE)
                                {
                                    if (bFile)
                                    {
                                        if (drop)
                                        {
                                            pd.dropType.droptype = enumDroptype.FILE;
                                            eDragDrop.epHandler(this, new EventArgs());
                                        }
                                        return true;
                                    }
                                }
                                if (dropTypes[j] == enumDroptype.FOLDER)
                                {
                                    if (bFolder)
                                    {
                                        if (drop)
                                        {
                                            pd.dropType.droptype = enumDroptype.FOLDER;
                                            eDragDrop.epHandler(this, new EventArgs());
                                        }
                                        return true;
                                    }
                                }
                                if (dropTypes[j] == enumDroptype.FILES)
                                {
                                    if (bFile)
                                    {
                                        if (drop)
                                        {
                                            pd.dropType.droptype = enumDroptype.FILES;
                                            eDragDrop.epHandler(this, new EventArgs());
                                        }
                                        return true;
                                    }
                                }
                                if (dropTypes[j] == enumDroptype.FOLDERS)
                                {
                                    if (bFolder)
                                    {
                                        if (drop)
                                        {
                                            pd.dropType.droptype = enumDroptype.FOLDERS;
                                            eDragDrop.epHandler(this, new EventArgs());
                                        }
                                        return true;
                                    }
                                }
                            }
                            // File data decides the result on its own; later formats are not
                            // considered.
                            return false;
                        }
                        else if (f == "performer")
                        {
                            // A dragged performer is published in DropData and then matches only
                            // the PERFORMER drop type.
                            IPerformer obj = e.Data.GetData(f) as IPerformer;
                            DropData pd = new DropData();
                            pd.dropType = new DropType();
                            pd.data = obj;
                            propDescs[ID_DropData].objProperty.setProperty(pd);
                            if (obj != null)
                            {
                                for (int j = 0; j < dropTypes.Count; j++)
                                {
                                    if (dropTypes[j] == enumDroptype.PERFORMER)
                                    {
                                        if (drop)
                                        {
                                            pd.dropType.droptype = enumDroptype.PERFORMER;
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
            return bRet;
        }
        /// <summary>
        /// At run time with AllowDrop on, matching data is handled here; with AllowDrop off, or in
        /// design mode, the base handler runs.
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
                        return;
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
        /// An accepted drag is allowed every effect, records bDragEnter and fires DragEnter.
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
                        drgevent.Effect = System.Windows.Forms.DragDropEffects.All;
                        eDragEnter.epHandler(this, new EventArgs());
                        return;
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
        /// DragLeave reaches the page event only after an accepted DragEnter.
        /// </summary>
        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            if (clsAppGlobals.RunMode)
            {
                if (bDragEnter)
                {
                    bDragEnter = false;
                    eDragLeave.epHandler(this, e);
                }
            }
        }
        /// <summary>
        /// Repeats the DragEnter test on each move; accepted drags keep every effect allowed and
        /// fire DragOver.
        /// </summary>
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            if (clsAppGlobals.RunMode)
            {
                if (clsProperty.ToBool(propDescs[ID_AllowDrop].objProperty.getCoreValue()))
                {
                    if (GotDragData(drgevent, false))
                    {
                        drgevent.Effect = System.Windows.Forms.DragDropEffects.All;
                        eDragOver.epHandler(this, new EventArgs());
                        return;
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
        /// Re-applies the back colour and then the transparency key, in that order.
        /// </summary>
        public void SetRansColor()
        {
            bool bReload = false;
            IPerformer ip = this;
            ip.OnPropertyChange(ID_BKcolor, null, ref bReload);
            ip.OnPropertyChange(ID_TransColor, null, ref bReload);
        }
        /// <summary>
        /// Re-applies Left, Top, Width and Height on ctrl and every control below it, restoring
        /// each performer's Changed flag so the re-application is not counted as an edit.
        /// </summary>
        public static void setControlSize(Control ctrl)
        {
            bool bSave;
            bool bDummy = false;
            IPerformer p = ctrl as IPerformer;
            if (p != null)
            {
                bSave = p.Changed;
                p.OnPropertyChange(ID_Left, null, ref bDummy);
                p.OnPropertyChange(ID_Top, null, ref bDummy);
                p.OnPropertyChange(ID_Width, null, ref bDummy);
                p.OnPropertyChange(ID_Height, null, ref bDummy);
                p.Changed = bSave;
            }
            for (int i = 0; i < ctrl.Controls.Count; i++)
            {
                setControlSize(ctrl.Controls[i]);
            }
        }

        /// <summary>
        /// Notifies each ITopMostCover in the tree that the page was deactivated.
        /// </summary>
        protected void onDeactivatedCtrl(Control ctrl)
        {
            ITopMostCover objc = ctrl as ITopMostCover;
            if (objc != null)
            {
                objc.OnDeactivate();
            }
            int count = ctrl.Controls.Count;
            for (int i = 0; i < count; i++)
            {
                onDeactivatedCtrl(ctrl.Controls[i]);
            }
        }

        public void OnDeactivated()
        {
            int count = this.Controls.Count;
            for (int i = 0; i < count; i++)
            {
                onDeactivatedCtrl(this.Controls[i]);
            }
        }

        /// <summary>
        /// The host callback runs first. At run time, on the first activation before OnShow or
        /// ShowDialog, systems that NativeWIN32.LowerThanWinXP reports as older get the stored
        /// geometry re-applied with bDirty preserved; the host and the Activate event are then
        /// notified. In design mode only the host is told.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            if (OnEPFormActivate != null)
            {
                OnEPFormActivate(this);
            }
            if (clsAppGlobals.RunMode)
            {
                if (bNeedCallOnShow)
                {
                    bNeedCallOnShow = false;
                    if (NativeWIN32.LowerThanWinXP())
                    {
                        bool bd = bDirty;
                        ClientSize = new Size(nWidth, nHeight);
                        Location = new Point(nLeft, nTop);
                        for (int i = 0; i < Controls.Count; i++)
                        {
                            setControlSize(Controls[i]);
                        }
                        bDirty = bd;
                    }
                }
                if (clsAppGlobals.OnPageActivate != null)
                {
                    clsAppGlobals.OnPageActivate(this);
                }
                eActivate.epHandler(this, e);
            }
            else
            {
                if (clsAppGlobals.OnPageActivate != null)
                {
                    clsAppGlobals.OnPageActivate(this);
                }
            }
        }

        private fnPageWindowStateChange at = null;
        /// <summary>
        /// Handlers are stored in at and called by FireOnPageWindowStateChange with the child
        /// visibility flag.
        /// </summary>
        public event fnPageWindowStateChange OnPageWindowStateChange
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                at = (fnPageWindowStateChange)System.Delegate.Combine(at, value);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                at = (fnPageWindowStateChange)System.Delegate.Remove(at, value);
            }
        }
        public EPForm prevPage = null;
        public EPForm nextPage = null;
        /// <summary>
        /// Makes the body of OnShow run only once.
        /// </summary>
        private bool bOnShowFired = false;
        /// <summary>
        /// True until OnShow runs or ShowDialog returns; OnActivated uses it to detect the first
        /// activation.
        /// </summary>
        private bool bNeedCallOnShow = true;
        /// <summary>
        /// First show only: marks the page loaded, centres it on the primary screen or moves it to
        /// its stored location, and runs OnResize with null arguments so Resize handling and Scale
        /// see the shown size. It then fires AfterShow and applies stored z-orders.
        /// </summary>
        public void OnShow()
        {
            bNeedCallOnShow = false;
            if (!bOnShowFired)
            {
                bOnShowFired = true;
                bLoaded = true;
                if (clsProperty.ToBool(propDescs[ID_Center].objProperty.getCoreValue()))
                {
                    int iX = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width - this.Width) / 2;
                    int iY = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - this.Height) / 2;
                    this.Location = new System.Drawing.Point(iX, iY);
                }
                else
                {
                    this.Location = new System.Drawing.Point(nLeft, nTop);
                }
                this.OnResize(null);
                eAfterShow.epHandler(this, null);
                SetZOrders();
            }
        }
        public void SetZOrders()
        {
            setZorder(this);
        }
        /// <summary>
        /// Sorts the IControlAttributes children by ascending ZOrder through insertion into a
        /// linked list, then calls BringToFront in that order, so the highest ZOrder ends on top.
        /// Example: ZOrders 3, 1, 2 give the order 1, 2, 3, leaving the control with 3 in front.
        /// Containers are then processed the same way.
        /// </summary>
        private void setZorder(Control ctrl)
        {
            LinkedList linklist = new LinkedList();
            for (int i = 0; i < ctrl.Controls.Count; i++)
            {
                IControlAttributes ca = ctrl.Controls[i] as IControlAttributes;
                if (ca != null)
                {
                    LinkedListItem n = linklist.First;
                    if (n == null)
                    {
                        linklist.Add(ca);
                    }
                    else
                    {
                        while (true)
                        {
                            IControlAttributes c1 = n.Value as IControlAttributes;
                            if (c1.ZOrder < ca.ZOrder)
                            {
                                // go on
                                if (n.Next == null)
                                {
                                    linklist.AddLast(ca);
                                    break;
                                }
                                n = n.Next;
                            }
                            else
                            {
                                // A new item whose ZOrder is not above the current one goes before
                                // it, so among equal values the newer item ends up lower.
                                if (n.Previous == null)
                                {
                                    linklist.AddFirst(ca);
                                    break;
                                }
                                LinkedListItem ni = new LinkedListItem(ca);
                                LinkedListItem ni1 = n.Previous;
                                ni1.Next = ni;
                                ni.Previous = ni1;
                                ni.Next = n;
                                n.Previous = ni;
                                break;
                            }
                        }
                    }
                }
            }
            LinkedListItem li = linklist.First;
            while (li != null)
            {
                Control ctl = li.Value as Control;
                if (ctl != null)
                {
                    ctl.BringToFront();
                }
                li = li.Next;
            }
            for (int i = 0; i < ctrl.Controls.Count; i++)
            {
                IEPUIDesigner objp = ctrl.Controls[i] as IEPUIDesigner;
                if (objp != null)
                {
                    if (objp.IsContainer)
                    {
                        setZorder(ctrl.Controls[i]);
                    }
                }
            }
        }
        /// <summary>
        /// Fires the BeforeShow event.
        /// </summary>
        public void OnBeforeShow()
        {
            eBeforeShow.epHandler(this, null);
        }
        /// <summary>
        /// Plugged into the KeyUp base event at run time; fires its actions.
        /// </summary>
        private void runKeyUp(object sender, EPSTDEventArgs e)
        {
            IEvent evt = ((IPerformer)this).getEventByID(4);
            clsEPBaseEvent be = evt.getBaseEvent();
            be.FireEvent(sender, e);
        }
        /// <summary>
        /// At run time in run-only mode, F2 goes to the host's OnSetDeltaSchedule instead of
        /// KeyDown. Other keys fire the KeyDown actions and push the key value as an exit code.
        /// </summary>
        private void runKeyDown(object sender, EPSTDEventArgs e)
        {
            if (((KeyEventArgs)e.e).KeyCode == Keys.F2)
            {
                if (clsAppGlobals.RunMode)
                {
                    if (clsAppGlobals.bRunOnly)
                    {
                        if (clsAppGlobals.OnSetDeltaSchedule != null)
                        {
                            clsAppGlobals.OnSetDeltaSchedule(sender, null);
                        }
                    }
                }
            }
            else
            {
                IEvent evt = ((IPerformer)this).getEventByID(3);
                clsEPBaseEvent be = evt.getBaseEvent();
                be.FireEvent(sender, e);
                clsAppGlobals.PushExitCode(((KeyEventArgs)e.e).KeyValue);
            }
        }

        private System.Windows.Forms.Timer tmTailCall;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Drives objPageFade. The first tick starts the fade and sets the interval to its delta in
        /// whole milliseconds; later ticks step until Step returns true, then Finish runs and the
        /// timer stops. With no fade the timer just stops, which ends DO's wait loop.
        /// </summary>
        private void tmTailCall_Tick(object sender, EventArgs e)
        {
            if (objPageFade != null)
            {
                switch (objPageFade.status)
                {
                    case enmTailCallStatus.START:
                        objPageFade.run();
                        tmTailCall.Interval = System.Convert.ToInt32(objPageFade.delta);
                        objPageFade.status = enmTailCallStatus.STEP;
                        break;
                    case enmTailCallStatus.STEP:
                        if (objPageFade.Step())
                        {
                            tmTailCall.Enabled = false;
                            objPageFade.Finish();
                            objPageFade = null;
                        }
                        break;
                }
            }
            else
            {
                tmTailCall.Enabled = false;
            }
        }

        public IPerformer[] Children
        {
            get
            {
                return objChildren;
            }
        }
        /// <summary>
        /// Appends obj and returns its index. Each call copies into a new array one longer;
        /// example: with two children, the new one gets index 2.
        /// </summary>
        public int AddChildPerformer(IPerformer obj)
        {
            int iRet;
            if (objChildren == null)
            {
                objChildren = new IPerformer[1];
                iRet = 0;
            }
            else
            {
                IPerformer[] objs = new IPerformer[objChildren.Length + 1];
                for (int i = 0; i < objChildren.Length; i++)
                {
                    objs[i] = objChildren[i];
                }
                iRet = objChildren.Length;
                objChildren = objs;
            }
            objChildren[iRet] = obj;
            return iRet;
        }
        /// <summary>
        /// Removes the first child with the given ID and reports whether one was found; removing
        /// the only child sets the array back to null.
        /// </summary>
        public bool DeleteChildPerformerByID(int ID)
        {
            bool b = false;
            if (objChildren != null)
            {
                for (int i = 0; i < objChildren.Length; i++)
                {
                    if (objChildren[i].ID == ID)
                    {
                        if (objChildren.Length == 1)
                        {
                            objChildren = null;
                        }
                        else
                        {
                            int j = 0;
                            IPerformer[] objs = new IPerformer[objChildren.Length - 1];
                            for (int k = 0; k < objChildren.Length; k++)
                            {
                                if (k != i)
                                {
                                    objs[j++] = objChildren[k];
                                }
                            }
                            objChildren = objs;
                        }
                        b = true;
                        break;
                    }
                }
            }
            return b;
        }
        public IPerformer GetNonUIChild(int id)
        {
            if (objChildren != null)
            {
                for (int i = 0; i < objChildren.Length; i++)
                {
                    if (objChildren[i].ID == id)
                    {
                        return objChildren[i];
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Matches by reference; -1 when p is not a non-UI child.
        /// </summary>
        public int GetNonUIChildID(IPerformer p)
        {
            if (objChildren != null)
            {
                for (int i = 0; i < objChildren.Length; i++)
                {
                    if (objChildren[i] == p)
                    {
                        return objChildren[i].ID;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Depth-first search below ctrl; recursion continues only beneath performers.
        /// </summary>
        public IPerformer GetChildByID(int id, Control ctrl)
        {
            for (int i = 0; i < ctrl.Controls.Count; i++)
            {
                IPerformer obj = ctrl.Controls[i] as IPerformer;
                if (obj != null)
                {
                    if (obj.ID == id)
                    {
                        return obj;
                    }
                    obj = GetChildByID(id, ctrl.Controls[i]);
                    if (obj != null)
                    {
                        return obj;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Non-UI children are searched before the control tree.
        /// </summary>
        public IPerformer GetChildByID(int id)
        {
            if (objChildren != null)
            {
                for (int i = 0; i < objChildren.Length; i++)
                {
                    if (objChildren[i].ID == id)
                    {
                        return objChildren[i];
                    }
                }
            }
            for (int i = 0; i < Controls.Count; i++)
            {
                IPerformer obj = Controls[i] as IPerformer;
                if (obj != null)
                {
                    if (obj.ID == id)
                    {
                        return obj;
                    }
                    obj = GetChildByID(id, Controls[i]);
                    if (obj != null)
                    {
                        return obj;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Performers are saved unless they implement IEPSerialize and report NeedSerialize false.
        /// </summary>
        private bool NeedSerialize(Control ctrl)
        {
            bool bRet = false;
            if (ctrl is IPerformer)
            {
                bRet = true;
                if (ctrl is IEPSerialize)
                {
                    bRet = ((IEPSerialize)ctrl).NeedSerialize;
                }
            }
            return bRet;
        }
        /// <summary>
        /// Writes ctrl to stream and, for containers, the number of savable children followed by
        /// each child, recursively; OnDeserializeControls and GetFromMem read this layout back.
        /// Serialization failures are reported and logged with the performer's name.
        /// </summary>
        private void OnSaveControls(Control ctrl, IFormatter formatter, MemoryStream stream)
        {
            try
            {
                if (NeedSerialize(ctrl))
                {
                    try
                    {
                        ISerializeHandle o2 = ctrl as ISerializeHandle;
                        if (o2 != null)
                        {
                            o2.OnBeforeSerialize();
                        }
                        formatter.Serialize(stream, ctrl);
                        if (o2 != null)
                        {
                            o2.OnAfterSerialize();
                        }
                    }
                    catch (System.Exception e)
                    {
                        clsAppGlobals.NotifyException(this, e);
                        try
                        {
                            IPerformer obj = ctrl as IPerformer;
                            if (obj != null)
                            {
                                clsAppGlobals.WriteLog("The above exception is for " + obj.InstanceName);
                            }
                            else
                            {
                                clsAppGlobals.WriteLog("Not a Performer:" + ctrl.Name);
                            }
                        }
                        catch
                        {

                        }
                    }
                    ((IProperties)(ctrl)).Changed = false;
                    IEPUIDesigner objd = ctrl as IEPUIDesigner;
                    if (objd != null)
                    {
                        if (objd.IsContainer)
                        {
                            System.Collections.ArrayList lst = new System.Collections.ArrayList();
                            for (int i = 0; i < ctrl.Controls.Count; i++)
                            {
                                if (NeedSerialize(ctrl.Controls[i]))
                                {
                                    lst.Add(ctrl.Controls[i]);
                                }
                            }
                            // The count precedes the children so the reader knows how many
                            // subtrees follow.
                            formatter.Serialize(stream, lst.Count);
                            for (int i = 0; i < lst.Count; i++)
                            {
                                OnSaveControls((Control)(lst[i]), formatter, stream);
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                clsAppGlobals.NotifyException(this, e);
            }
        }
        /// <summary>
        /// Writes, in order, a clsPageLoader for the page, each savable control subtree and each
        /// non-UI child, clearing changed flags as it goes. MemoryStream.ToArray still works after
        /// Close, so the stream can be closed first.
        /// </summary>
        public byte[] CopyToMem()
        {
            int i;
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            clsPageLoader loader = new clsPageLoader();
            loader.SetPage(this);
            formatter.Serialize(stream, loader);
            for (i = 0; i < Controls.Count; i++)
            {
                OnSaveControls(Controls[i], formatter, stream);
            }

            IPerformer[] cps = Children;
            if (cps != null)
            {
                for (i = 0; i < cps.Length; i++)
                {
                    ISerializeHandle o2 = cps[i] as ISerializeHandle;
                    if (o2 != null)
                    {
                        o2.OnBeforeSerialize();
                    }
                    formatter.Serialize(stream, cps[i]);
                    if (o2 != null)
                    {
                        o2.OnAfterSerialize();
                    }
                    cps[i].Changed = false;
                }
            }
            stream.Close();
            byte[] bRet = stream.ToArray();
            return bRet;
        }

        /// <summary>
        /// Sets ParentID on every existing item below pp and points each IChildPerformer at its
        /// direct parent item.
        /// </summary>
        private static void OnSetChildParentID(IPerformerParent pp, int pageID)
        {
            // do not create any children 
            int cnt = pp.ItemCount;
            for (int i = 0; i < cnt; i++)
            {
                IPerformer p = pp.Items(i, enumChildCreation.NotCreate);
                if (p != null)
                {
                    p.ParentID = pageID;
                    IChildPerformer pc = p as IChildPerformer;
                    if (pc != null)
                    {
                        pc.ParentPerformer = (IPerformer)pp;
                    }
                    IPerformerParent pp2 = p as IPerformerParent;
                    if (pp2 != null)
                    {
                        OnSetChildParentID(pp2, pageID);
                    }
                }
            }
        }
        /// <summary>
        /// Sets ParentID on every performer below ctrl, then on the items of ctrl itself if it is
        /// an IPerformerParent.
        /// </summary>
        private static void OnSetControlsParentID(Control ctrl, int pageID)
        {
            int i;
            for (i = 0; i < ctrl.Controls.Count; i++)
            {
                IPerformer p = ctrl.Controls[i] as IPerformer;
                if (p != null)
                {
                    p.ParentID = pageID;
                }
                OnSetControlsParentID(ctrl.Controls[i], pageID);
            }
            IPerformerParent pp = ctrl as IPerformerParent;
            if (pp != null)
            {
                OnSetChildParentID(pp, pageID);
            }
        }
        /// <summary>
        /// Rebuilds a page, then stamps template, project, ID, instance name and template name on
        /// it before setting parent IDs.
        /// </summary>
        public static EPForm GetFromMem(byte[] bs, int PageTemplateID, int PrjID, int pageID, string sName, string PageTemplate)
        {
            EPForm o = GetFromMem(bs, pageID);
            if (o != null)
            {
                o.PageTemplateID = PageTemplateID;
                o.PrjID = PrjID;
                ((Iepid)o).ID = pageID;
                ((Iepid)o).InstanceName = sName;
                o.PageTemplateName = PageTemplate;
                SetControlParentID(o);
            }
            return o;
        }
        /// <summary>
        /// Points every performer on the page, every non-UI child, every nested item and every
        /// performer drawing at the page's ID; direct controls and children also get the page as
        /// ParentPerformer.
        /// </summary>
        public static void SetControlParentID(EPForm frm)
        {
            int i;
            int pageID = ((Iepid)frm).ID;
            for (i = 0; i < frm.Controls.Count; i++)
            {
                IPerformer p = frm.Controls[i] as IPerformer;
                if (p != null)
                {
                    p.ParentID = pageID;
                }
                IChildPerformer pc = frm.Controls[i] as IChildPerformer;
                if (pc != null)
                {
                    pc.ParentPerformer = frm;
                }
                OnSetControlsParentID(frm.Controls[i], pageID);
            }
            if (frm.Children != null)
            {
                for (i = 0; i < frm.Children.Length; i++)
                {
                    frm.Children[i].ParentID = pageID;
                    IChildPerformer pc = frm.Children[i] as IChildPerformer;
                    if (pc != null)
                    {
                        pc.ParentPerformer = frm;
                    }
                    IPerformerParent pp = frm.Children[i] as IPerformerParent;
                    if (pp != null)
                    {
                        OnSetChildParentID(pp, pageID);
                    }
                }
            }
            clsDrawingList lstDrawigs = frm.GetDrawings();
            if (lstDrawigs != null)
            {
                object obj = lstDrawigs.First;
                while (obj != null)
                {
                    try
                    {
                        IPerformer p = obj as IPerformer;
                        if (p != null)
                        {
                            p.ParentID = pageID;
                        }
                    }
                    catch
                    {
                    }
                    obj = lstDrawigs.Next;
                }
            }
        }
        /// <summary>
        /// False when any performer in the tree other than id already has sNewName; the comparison
        /// is an exact CompareTo, not upper-cased.
        /// </summary>
        private bool checkControlNewName(Control.ControlCollection ctrls, int id, string sNewName)
        {
            for (int i = 0; i < ctrls.Count; i++)
            {
                IPerformer p = ctrls[i] as IPerformer;
                if (p != null)
                {
                    if (p.ID != id)
                    {
                        if (sNewName.CompareTo(p.InstanceName) == 0)
                        {
                            return false;
                        }
                    }
                }
                bool b = checkControlNewName(ctrls[i].Controls, id, sNewName);
                if (!b)
                {
                    return b;
                }
            }
            return true;
        }
        /// <summary>
        /// Checks the control tree and then the non-UI children for a clash with p's proposed name.
        /// </summary>
        public bool CheckNewChildName(IPerformer p, string sNewName)
        {
            if (!checkControlNewName(this.Controls, p.ID, sNewName))
            {
                return false;
            }
            if (Children != null)
            {
                for (int i = 0; i < Children.Length; i++)
                {
                    if (Children[i].ID != p.ID)
                    {
                        if (sNewName.CompareTo(Children[i].InstanceName) == 0)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        private System.Windows.Forms.Timer tmResize;
        private System.Windows.Forms.Timer tmSecClose;
        private System.Drawing.Point screenOffset;

        /// <summary>
        /// One-shot: reports the previous window state to the host, then records the current one.
        /// </summary>
        private void tmResize_Tick(object sender, EventArgs e)
        {
            tmResize.Enabled = false;
            if (clsAppGlobals.OnEPFormResize != null)
            {
                clsAppGlobals.OnEPFormResize(this, previousState);
            }
            previousState = this.WindowState;
        }
        /// <summary>
        /// At run time, once loaded, fires Resize and, with Scale on, scales every top-level
        /// control by the ratio to the last size. Example: 400 x 300 to 600 x 450 gives factors 1.5
        /// and 1.5 and a new baseline of 600 x 450. In design mode the normal-state geometry is
        /// written back to the properties, and a window state change starts tmResize.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if (clsAppGlobals.RunMode)
            {
                if (bLoaded)
                {
                    eResize.epHandler(this, e);
                    if (clsProperty.ToBool(propDescs[ID_Scale].objProperty.getCoreValue()))
                    {
                        float fw = (float)(Width / fWidth0);
                        float fh = (float)(Height / fHeight0);
                        fWidth0 = Width;
                        fHeight0 = Height;
                        for (int i = 0; i < Controls.Count; i++)
                        {
                            Controls[i].Scale(fw, fh);
                        }
                    }
                }
            }
            else
            {
                if (bLoaded)
                {
                    if (this.WindowState == FormWindowState.Normal)
                    {
                        if (clsAppGlobals.InDesignMode != null)
                        {
                            if (clsAppGlobals.InDesignMode(this))
                            {
                                propDescs[ID_Left].objProperty.setProperty(Left);
                                propDescs[ID_Top].objProperty.setProperty(Top);
                                propDescs[ID_Width].objProperty.setProperty(ClientSize.Width);
                                propDescs[ID_Height].objProperty.setProperty(ClientSize.Height);
                                propDescs[ID_WinStt].objProperty.setProperty(this.WindowState);
                                bDirty = true;
                            }
                        }
                    }
                    if (WindowState != previousState)
                    {
                        tmResize.Enabled = true;
                    }
                }
            }
        }
        /// <summary>
        /// Reads one control and, for a container, the child count and that many subtrees, then
        /// attaches them. ISortedChildParent containers get the children ordered by ChildItemIndex
        /// first. Errors are reported against ctrl, and whatever was read is returned.
        /// </summary>
        private static Control OnDeserializeControls(MemoryStream stream, IFormatter formatter, Control ctrl)
        {
            Control retC = null;
            try
            {
                object oC = null;
                oC = formatter.Deserialize(stream);
                retC = oC as Control;
                IEPUIDesigner objd = oC as IEPUIDesigner;
                if (objd != null)
                {
                    if (objd.IsContainer)
                    {
                        int n;
                        n = (int)formatter.Deserialize(stream);
                        
                        if (n > 0)
                        {
                            System.Collections.ArrayList lst = new System.Collections.ArrayList();
                            for (int i = 0; i < n; i++)
                            {
                                Control c = OnDeserializeControls(stream, formatter, retC);
                                if (c != null)
                                {
                                    lst.Add(c);
                                }
                            }
                            if (lst.Count > 0)
                            {
                                ISortedChildParent p = retC as ISortedChildParent;
                                if (p != null)
                                {
                                    // Exchange sort by ascending ChildItemIndex, skipping pairs
                                    // with a negative index. Example: indexes 2, 0, 1 become 0, 2,
                                    // 1 and then 0, 1, 2.
                                    for (int i1 = 1; i1 < lst.Count; i1++)
                                    {
                                        for (int j = 0; j < i1; j++)
                                        {
                                            if (((ISortedChildItem)(lst[i1])).ChildItemIndex >= 0 && ((ISortedChildItem)(lst[j])).ChildItemIndex >= 0)
                                            {
                                                if (((ISortedChildItem)(lst[i1])).ChildItemIndex < ((ISortedChildItem)(lst[j])).ChildItemIndex)
                                                {
                                                    object o = lst[j];
                                                    lst[j] = lst[i1];
                                                    lst[i1] = o;
                                                }
                                            }
                                        }
                                    }
                                    Control[] cs = new Control[lst.Count];
                                    lst.CopyTo(cs);
                                    p.AddChildControls(cs);
                                }
                                else
                                {
                                    Control[] cs = new Control[lst.Count];
                                    lst.CopyTo(cs);
                                    retC.Controls.AddRange(cs);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                clsAppGlobals.NotifyException(ctrl, e);
            }
            return retC;
        }
        /// <summary>
        /// Rebuilds a page from CopyToMem output. The loader record is read under a lock on the
        /// type because the tmpPage fallback is shared. Then every remaining object is read. A
        /// performer whose ID is not yet on the page is either added as a control, followed by its
        /// subtree for containers, or kept as a non-UI child. Anything else is reported as unknown.
        /// </summary>
        public static EPForm GetFromMem(byte[] bs, int id)
        {
            EPForm frm = null;
            if (bs != null)
            {
                System.IO.MemoryStream stream = new System.IO.MemoryStream(bs);
                System.Runtime.Serialization.IFormatter formatter = new BinaryFormatter();
                try
                {
                    lock (typeof(EPForm))
                    {
                        tmpPage = null;
                        try
                        {
                            clsPageLoader loader = (clsPageLoader)formatter.Deserialize(stream);
                            frm = loader.LoadPage(id);
                        }
                        catch (System.Exception e)
                        {
                            clsAppGlobals.NotifyException(null, e);
                        }
                        if (frm == null)
                        {
                            frm = tmpPage;
                        }
                    }
                    object o = null;
                    // Reading stops once at most one byte remains.
                    while (stream.Position < stream.Length - 1)
                    {
                        try
                        {
                            o = null;
                            o = formatter.Deserialize(stream);
                        }
                        catch (SerializationException se)
                        {
                            o = null;
                            clsAppGlobals.NotifyException(null, se);
                        }
                        catch (System.Exception e)
                        {
                            o = null;
                            clsAppGlobals.NotifyException(null, e);
                        }
                        if (o != null)
                        {
                            if (frm != null)
                            {
                                IPerformer objp = o as IPerformer;
                                if (objp != null)
                                {
                                    try
                                    {
                                        if (frm.GetChildByID(objp.ID) == null)
                                        {
                                            // The parent ID is set before the control joins the
                                            // page.
                                            objp.ParentID = ((Iepid)frm).ID;
                                            Control c = o as Control;
                                            if (c != null)
                                            {
                                                frm.Controls.Add(c);
                                                IEPUIDesigner objd = c as IEPUIDesigner;
                                                if (objd != null)
                                                {
                                                    if (objd.IsContainer)
                                                    {
                                                        int n;
                                                        n = (int)formatter.Deserialize(stream);
                                                        if (n > 0)
                                                        {
                                                            System.Collections.ArrayList lst = new System.Collections.ArrayList();
                                                            for (int i = 0; i < n; i++)
                                                            {
                                                                Control cs = OnDeserializeControls(stream, formatter, c);
                                                                if (cs != null)
                                                                {
                                                                    lst.Add(cs);
                                                                }
                                                            }
                                                            if (lst.Count > 0)
                                                            {
                                                                ISortedChildParent p = c as ISortedChildParent;
                                                                if (p != null)
                                                                {
                                                                    for (int i1 = 1; i1 < lst.Count; i1++)
                                                                    {
                                                                        for (int j = 0; j < i1; j++)
                                                                        {
                                                                            if (((ISortedChildItem)(lst[i1])).ChildItemIndex >= 0 && ((ISortedChildItem)(lst[j])).ChildItemIndex >= 0)
                                                                            {
                                                                                if (((ISortedChildItem)(lst[i1])).ChildItemIndex < ((ISortedChildItem)(lst[j])).ChildItemIndex)
                                                                                {
                                                                                    object o1 = lst[j];
                                                                                    lst[j] = lst[i1];
                                                                                    lst[i1] = o1;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    Control[] cs = new Control[lst.Count];
                                                                    lst.CopyTo(cs);
                                                                    p.AddChildControls(cs);
                                                                }
                                                                else
                                                                {
                                                                    Control[] cs = new Control[lst.Count];
                                                                    lst.CopyTo(cs);
                                                                    c.Controls.AddRange(cs);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                frm.AddChildPerformer(objp);
                                            }
                                        }
                                    }
                                    catch (Exception e1)
                                    {
                                        clsAppGlobals.NotifyException(null, e1);
                                    }
                                }
                                else
                                {
                                    clsAppGlobals.NotifyException(null, new Exception("Unknown object:" + o.ToString()));
                                }
                            }
                        }
                    }
                }
                catch (System.Exception e)
                {
                    clsAppGlobals.NotifyException(null, e);
                    // A failure outside the per-object handling marks the page as changed.
                    if (frm != null)
                    {
                        ((IProperties)frm).Changed = true;
                    }
                }
                stream.Close();
            }
            return frm;
        }

        // For IUIResource
        public IUIText[] GetUITexts()
        {
            // Seven catalogs in fixed order: type, property names, property descriptions, event
            // names, event descriptions, method names, method descriptions.
            IUIText[] texts = new IUIText[7];
            texts[0] = objUIType;
            texts[1] = objUIProperty;
            texts[2] = objUIPropertyDesc;
            texts[3] = objUIEvent;
            texts[4] = objUIEventDesc;
            texts[5] = objUIMethod;
            texts[6] = objUIMethodDesc;
            return texts;
        }
        // for page owner

        public void FireOnPageWindowStateChange(bool childVisible)
        {
            // The design hook gets non-null EventArgs when the child is visible and null when it
            // is not; subscribers of OnPageWindowStateChange get the flag directly.
            if (clsAppGlobals.OnDesignPageStateChange != null)
            {
                if (childVisible)
                {
                    clsAppGlobals.OnDesignPageStateChange(this, new System.EventArgs());
                }
                else
                {
                    clsAppGlobals.OnDesignPageStateChange(this, null);
                }
            }

            if (at != null)
            {
                at(this, childVisible);
            }
        }
        /// <summary>
        /// One-shot: stops itself and sets 100 ms for its next use. Code 0 closes the page and 1
        /// runs OnShow; the code is reset to 0 either way.
        /// </summary>
        private void tmSecClose_Tick(object sender, EventArgs e)
        {
            tmSecClose.Enabled = false;
            tmSecClose.Interval = 100;
            if (nTimerCode == 0)
            {
                this.Close();
            }
            else
            {
                if (nTimerCode == 1)//on show
                {
                    OnShow();
                }
            }
            nTimerCode = 0;
        }
        /// <summary>
        /// Queues OnShow for the next tmSecClose tick, so it runs from the message loop rather than
        /// inside the caller.
        /// </summary>
        public void StartOnShow()
        {
            nTimerCode = 1;
            tmSecClose.Enabled = true;
        }
        /// <summary>
        /// Set by the CancelKey method while key actions run; eKeyArgs keeps the last key arguments
        /// for the key properties.
        /// </summary>
        protected bool bCancelKey = false;
        protected KeyEventArgs eKeyArgs = null;
        /// <summary>
        /// At run time: KeyDown actions, then the KeyPress event, then the event for this
        /// particular key, with key code, Alt, Control and Shift as parameters 0 to 3. A CancelKey
        /// during either of the first two marks the key handled and stops. In design mode only
        /// KeyDown fires.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (clsAppGlobals.RunMode)
            {
                eKeyArgs = e;
                bCancelKey = false;
                eKeyDown.epKeyHandler(this, e);
                if (bCancelKey)
                {
                    e.Handled = true;
                    return;
                }
                emKeyPress.epHandler(this, e);
                if (bCancelKey)
                {
                    e.Handled = true;
                    return;
                }
                IEvent evk = emKeyPress.GetKeyEventForFiring(e.KeyCode);
                if (evk != null)
                {
                    EPKeyEventArgs eargs = new EPKeyEventArgs();
                    eargs.setParameter(0, e.KeyCode);
                    eargs.setParameter(1, e.Alt);
                    eargs.setParameter(2, e.Control);
                    eargs.setParameter(3, e.Shift);
                    eargs.e = e;
                    evk.getBaseEvent().FireEvent(this, eargs);
                }
            }
            else
            {
                eKeyDown.epKeyHandler(this, e);
            }
        }
        /// <summary>
        /// At run time the key arguments are recorded, and the key is marked handled if the KeyUp
        /// actions cancel it.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (clsAppGlobals.RunMode)
            {
                eKeyArgs = e;
                bCancelKey = false;
                eKeyUp.epKeyHandler(this, e);
                if (bCancelKey)
                {
                    e.Handled = true;
                    return;
                }
            }
            else
            {
                eKeyUp.epKeyHandler(this, e);
            }
        }
        /// <summary>
        /// Suppresses the character of a key whose KeyDown or KeyUp actions cancelled it.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (bCancelKey)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// With KeyPreview on, the KeyPreview event sees every command key before the focused
        /// control; a CancelKey there returns true, which consumes the key.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (KeyPreview)
            {
                eKeyArgs = new KeyEventArgs(keyData);
                bCancelKey = false;
                eKeyPreview.epHandler(this, null);
                if (bCancelKey)
                {
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// Rebuilds the main menu when the menu performer changes.
        /// </summary>
        private void mnu_OnMenuChange(object sender, EventArgs e)
        {
            IMenu mnu = sender as IMenu;
            if (mnu != null)
            {
                this.Menu = mnu.CreateMenus(MenuType.MainMenu) as MainMenu;
            }
        }

        /// <summary>
        /// A page needs no extra distribution files.
        /// </summary>
        public string DistributionFiles()
        {
            string sFiles = "";
            return sFiles;
        }

        /// <summary>
        /// Prints one report page and advances. Example with three pages: successive calls print
        /// pages 0, 1 and 2, with PrintingPage at 1, 2 and 3 while each is drawn. After the third,
        /// SetPage(3) is refused, so HasMorePages is false and the list is reset to page 0.
        /// </summary>
        private void pd_PrintPage(object sender, PrintPageEventArgs e)
        {
            draw(e.Graphics);
            nPrintPage++;
            propDescs[ID_PrintPage].objProperty.setTypeAndValue(nPrintPage + 1);
            if (lstDrawings != null)
            {
                e.HasMorePages = lstDrawings.SetPage(nPrintPage);
                if (!e.HasMorePages)
                {
                    nPrintPage = 0;
                    lstDrawings.SetPage(0);
                }
            }
            else
            {
                nPrintPage = 0;
                e.HasMorePages = false;
            }
        }
        /// <summary>
        /// Prints whatever report page is current, as the only page.
        /// </summary>
        private void pd_PrintPage2(object sender, PrintPageEventArgs e)
        {
            draw(e.Graphics);
            e.HasMorePages = false;
        }
        /// <summary>
        /// Repaints on three ticks, about 300 ms apart after creation, then stops the timer; a
        /// disposed page is left alone.
        /// </summary>
        private void tmInitDraw_Tick(object sender, EventArgs e)
        {
            if (!IsDisposed)
            {
                this.Invalidate();
                nInitDraw++;
                if (nInitDraw > 2)
                {
                    tmInitDraw.Enabled = false;
                }
            }
        }
    }
}
