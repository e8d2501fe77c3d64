using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	#region UI Area
	/// <summary>
	/// The UI area
	/// </summary>
	public class UIArea
	{
		/// <summary>
		/// Identifier the owner uses to tell areas apart; nothing in this class checks that it is
		/// unique.
		/// </summary>
		public int ID;
		/// <summary>
		/// Hit rectangle for the area; mouse handlers are meant for points inside it, in the same
		/// coordinates as the owning surface.
		/// </summary>
		public Rectangle rc;
		/// <summary>
		/// Any handler may be left null, so callers should check before invoking.
		/// </summary>
		public fnMouseEventHandler onMouseDown;
		public fnMouseEventHandler onMouseMove;
		public fnMouseEventHandler onMouseUp;
		public KeyEventHandler onKeyDown;
		public KeyEventHandler onKeyUp;
	}
	#endregion

	/// <summary>
	/// the delegate method to open a new page
	/// </summary>
	public delegate bool fnRequestPage(System.Windows.Forms.Form frmOwner, clsPropPageDesc prop, ref object retValue);

	/// <summary>
	/// The delegate method to open a new performer
	/// </summary>
	public delegate bool fnRequestPerformer(System.Windows.Forms.Form frmOwner, clsPropPerformerDesc prop, System.Type requestType, ref object retValue);

	/// <summary>
	/// the delegate method to get a set of sub folders
	/// </summary>
	public delegate string[] fnGetSubFolders(string sParentFolder);

	/// <summary>
	/// the delegate method to find a specified performer
	/// </summary>
	public delegate IPerformer fnFindPerformer(int PageID, int ctrlID, bool bCreate, bool bShow);

	/// <summary>
	/// the delegate to find a page by its handle
	/// </summary>
	public delegate EPForm fnFindPageByHandle(IntPtr hWnd);

	/// <summary>
	/// the delegate to return associated page by its ID
	/// </summary>
	public delegate EPForm fnGetPageByID(int PageID);

	/// <summary>
	/// Unlike fnGetPageByID, this returns a plain Form, so the result need not be an EPForm.
	/// </summary>
	public delegate System.Windows.Forms.Form fnGetSpecialFormByID(int ID);

	/// <summary>
	/// the delegate to find a real data which does not exist in local memory from server
	/// </summary>
	public delegate object fnFindData(clsProperty objProp);

	/// <summary>
	/// the delegate for performer related methods used in the pages dialog
	/// </summary>
	public delegate clsPerformer[] fnGetPerformers(System.Windows.Forms.Form caller);

	/// <summary>
	/// get the performer's ID in the system
	/// </summary>
	public delegate void fnFindPerformerID(IPerformer p, out int PageID, out int ctrlID);

	/// <summary>
	/// the delegate method to get an action by the dialog
	/// </summary>
	public delegate clsAction fnGetAction(System.Windows.Forms.Form caller, clsAction action);

	/// <summary>
	/// the delegate method for getting all actions owned by a control
	/// </summary>
	public delegate clsPerformerActions[] fnGetActions(System.Windows.Forms.Form caller);

	/// <summary>
	/// the delegate method to get all actions associated with the specified method
	/// </summary>
	public delegate clsAction[] fnGetMethodActions(int nPageID, int nControlID, int nMethodID);

	/// <summary>
	/// the delegate to execute a single action
	/// </summary>
	public delegate void fnExecuteAction(clsAction act, object sender, EPSTDEventArgs e, int nEventID);

	/// <summary>
	/// the delegate to execute single event handler task
	/// </summary>
	public delegate void fnExecuteTask(clsTask task, object sender, EPSTDEventArgs e, int nEventID, ActionNotify debugger);

	/// <summary>
	/// the delegate to load task from database
	/// </summary>
	public delegate clsTask fnLoadEventHandler(bool IsAction, int ID);

	/// <summary>
	/// delegate for creating context menu
	/// </summary>
	public delegate ContextMenu fnCreateMenu(ContextMenu menu);

	/// <summary>
	/// the delegate method to create the context menu 
	/// for a performer
	/// </summary>
	public delegate ContextMenu fnCreatePerformerMenu(System.Windows.Forms.ContextMenu menu, IPerformer p, System.Windows.Forms.Form frmOwner);

	/// <summary>
	/// the delegate method to check if an assembly file is used in server
	/// </summary>
	public delegate string[] fnCheckAssemblyUsed(clsTypeAssembly objFile, dlgDelType dlg);

	/// <summary>
	/// the EP Control page's events for Framework to process
	/// </summary>
	public delegate void fnNotifyFramework(EPForm frm, IPerformer item);

	/// <summary>
	/// the notify method for the page
	/// </summary>
	public delegate void fnNotifyFrameworkByPage(EPForm frm);

	/// <summary>
	/// Called with a DesignWindowsStates object so the receiver can fill in or read the designer
	/// window states.
	/// </summary>
	public delegate void fnGetWindowsStates(DesignWindowsStates stt);

	/// <summary>
	/// Carries both the DataRow and the matching BLOBRow, so a handler can reach the binary columns
	/// without a second lookup.
	/// </summary>
	public delegate void fnOnRowIndexChange(object sender, System.Data.DataRow row, BLOBRow blobRow);
	public delegate void fnOnPickValue(object Sender, object Value);
	/// <summary>
	/// keyType is passed as a plain int, so sender and receiver must agree on its values.
	/// </summary>
	public delegate void fnSendDesignKey(object sender, EPForm page, int keyType, EPKeyEventArgs epArgs);

	public delegate string fnGetnameByID(int ID);
	public delegate bool fnShowDialogConnectionString(System.Windows.Forms.Form frmOwner, ref object retValue);
	public delegate void fnLoadConnectionString(EPConnectionString cnn);
	public delegate void fnSingString(string sListFile);
	public delegate int fnGetIntInfo(object sender);

	/// <summary>
	/// The property is passed by ref, so the handler may replace the caller's selection; the bool
	/// result tells whether to use it.
	/// </summary>
	public delegate bool fnSelectProperty(System.Windows.Forms.Form frmOwner, IPerformer owner, ref clsPerformerProp objProperty);
	/// <summary>
	/// retValue is only meaningful when the delegate returns true; on false the caller should keep
	/// its old value.
	/// </summary>
	public delegate bool fnRequestProperty(System.Windows.Forms.Form frmOwner, IPerformer owner, ref clsPropPerformerProp objProperty, ref object retValue);

	public delegate stPropertySelection[] fnGetLanuagesInUse();
	public delegate void fnHookSimpleEvent(EventHandler eh);
	public delegate string fnDBgetActionTaskname(int ID, bool IsTask);
	public delegate void fnSaveClientSetting(PropClientSettingsDesc settings);
	public delegate clsTask fnFillTask(int ID);
	public delegate void fnNotify(object sender, object data);
	public delegate bool fnGetBool();
	public delegate void fnPageWindowStateChange(System.Windows.Forms.Form frmOwner, bool ChildVisible);
	public delegate void fnTranslate(clsUIMenuitem menuItem);
	public delegate void fnMakeControlRelation(System.Windows.Forms.Control c1, System.Windows.Forms.Control c2);
	public delegate void fnOnSaveAssemblies(CyvoLix.clsTypeAssembly[] objAssemblies);
	public delegate void fnIntNotify(int nInfo);
	public delegate IEPUIDesigner fnGetUIdesigner(IPerformer pr, CyvoLix.EPForm page);
	public delegate void fnPageWork(EPForm page);
	public delegate void fnOnAssemblyUsed(System.Type tp);
	/// <summary>
	/// Receives the new ID first and the old ID second, so handlers can remap any stored references
	/// to the old ID.
	/// </summary>
	public delegate void fnOnAdjustControlID(int newID, int oldID);
	public delegate int fnRegistertypes(clsTypes objTypes);
	public delegate void fnSimpleNotify();
#if DUPLICATE_COPY // built from epPropertyWnd.cs, beside the property window that raises it
	public delegate void fnBeforeNamechange(object sender, NameEventArgs e, System.Windows.Forms.Form dlgOwner);
#endif

	/// <summary>
	/// previousState is the window state before the resize, so handlers can tell which transition
	/// happened.
	/// </summary>
	public delegate void fnOnEPFormResize(EPForm page, System.Windows.Forms.FormWindowState previousState);
	public delegate void fnBoolNotify(bool bInfo);
	public delegate void fnAddPageMenus(ContextMenu menu);
	public delegate bool fnRequestActions(System.Windows.Forms.Form frmOwner, clsPropActionsDesc prop, ref object retValue);
	public delegate bool fnShowSelectionDialog(System.Windows.Forms.Form frmOwner, ref object retValue);
	public delegate void fnRemoveAssembly(int AssemblyID);
	/// <summary>
	/// control's multi-select event handler
	/// </summary>
	public delegate bool SelectHandler(IPerformer sender, IEvent e);
	public enum MenuType { MainMenu, ContextMenu };
	/// <summary>
	/// Except Default, these values match the Win32 MessageBeep / MB_ICON* constants, so they can
	/// be passed straight through; Default is -1, which asks for the simple beep.
	/// </summary>
	public enum MessageBeepType { Default = -1, Ok = 0, Error = 0x00000010, Question = 0x00000020, Warning = 0x00000030, Information = 0x00000040 };
	public delegate void fnMouseEventHandler(System.Windows.Forms.MouseEventArgs e);
	public delegate void NotifyFrameworkControlChange(IPerformer sender, int nAssembylIndex, int nTypeIndex, bool bAdding);
	public delegate bool NotifyFramework(object sender);
	public delegate void NotifyInfo(object sender, string sInfo, string sMsgUser);
	/// <summary>
	/// Members are single bits so they can be combined, e.g. Key | Value gives 5.
	/// </summary>
	[FlagsAttribute]
	public enum RegChangeNotifyFilter
	{
		Key = 1,
		Attribute = 2,
		Value = 4,
		Security = 8,
	}
}
