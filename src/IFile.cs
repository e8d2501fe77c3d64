/*
 * Declares the contracts and enums shared by the program's components. IPerformer is the central
 * one: it extends Iepid and IProperties and adds version, parent ID, lifecycle callbacks, named
 * run data, and methods and events reached by count and index. Other interfaces cover data
 * binding, design-time hooks, event plumbing, file distribution and licensing details. The file
 * holds declarations only, so all behaviour comes from the types that implement them.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Drawing;
using System.Data;

namespace CyvoLix
{
	public interface IAppBrowser
	{
		void RemoveAction(int ActionID);
		void RemoveTask(int TaskID);
		void AddTask(clsTask objTask);
		int GetNewTaskID(int nTaskID);
		int GetNewActionID(int nActionID);
	}
	public interface IAutoSettings
	{
		/// <summary>
		/// The value is passed by ref, so an implementer can replace the caller's object; the bool
		/// chooses between the saving and loading directions.
		/// </summary>
		void AutoSettings(ref object v, bool save);
	}
	public interface IChildPerformer
	{
		IPerformer ParentPerformer { get;set;}
	}
	public interface IChildProperty
	{
		IPerformer GetChildPerformer();
	}
	public interface IControlAttributes
	{
		int ZOrder{get; set;}
	}

	/// <summary>
	/// The Simulate methods take the same argument types as the matching Control events, so input
	/// received elsewhere can be forwarded to the control unchanged.
	/// </summary>
	public interface ICoveredControl
	{
		Form GetCover();
		void SimulateClick(EventArgs e);
		void SimulateKeyDown(KeyEventArgs e);
		void SimulateKeyUp(KeyEventArgs e);
		void SimulateMouseDown (MouseEventArgs e);
		void SimulateMouseEnter(EventArgs e);
		void SimulateMouseHover(EventArgs e);
		void SimulateMouseLeave(EventArgs e);
		void SimulateMouseMove(MouseEventArgs e);
		void SimulateMouseUp(MouseEventArgs e);
		void SimulateDoubleClick(EventArgs e);
	}
	/// <summary>
	/// Handlers come in add and remove pairs (SetOnQuery with RemoveOnQuery, SetOnRowChange with
	/// RemoveOnRowIndexChange); a subscriber should remove whatever it added.
	/// </summary>
	public interface IDataBinder
	{
		DataSet SourceDataSet{get;}
		string DataMemberTable{get;}
		object GetDataSource();
        void SetOnQuery(EventHandler eh);
        bool RowChanging { get; }
        void RemoveOnQuery(EventHandler eh);
		void SetFieldAsFile(string fieldName);
		void SetOnRowChange(fnOnRowIndexChange eh);
		bool AutoNavigate{get;}
		/// <summary>
		/// RowIndex is settable, and FireOnRowIndexChange exists beside it as a separate call that
		/// raises the row change on demand.
		/// </summary>
		int RowIndex{get;set;}
		void FireOnRowIndexChange();
		void RemoveOnRowIndexChange(fnOnRowIndexChange eh);
        EPConnectionString DatabaseConnection{get;}
        FieldList Fields { get; }
    }
	public interface IDataConsumer
	{
		void OnGetRow(object sender, DataRow row, BLOBRow blobRow);
		void OnAddNewRecord(object sender, EventArgs e);
	}
	public interface IDefaultsProvider
	{
		PropertyDesignValue GetDefaults(Type tp);
	}
	public interface IDeserialize2
	{
		void OnDeserializeFirst0();
		void OnDeserialize2();
		void ResetDeserialize();
	}
	public interface IDesignKeyControl
	{
		bool AllowDelete{get;}
		bool AllowMenu{get;}
		bool AllowMove(int x, int y);
	}
	public interface IDesignPage
	{
		int PageID{get;}
		IPerformer GetChild(int id);
	}
	public interface IDesignSelectDraw
	{
		clsDrawingList Drawings();
	}
    /// <summary>
    /// Items is a method taking an index rather than an indexer; valid indexes are 0 to ItemCount -
    /// 1.
    /// </summary>
    public interface IEPArray
    {
        int ItemCount { get; }
        Object Items(int Index);
        void MakeStringArray(string[] ss);
		void AppendItem(object s);

    }
    /// <summary>
    /// Extends ICloneable, so every data destination must also implement Clone.
    /// </summary>
    public interface IEPDataDest : System.ICloneable
    {
        bool IsReady { get; }
        void ReceiveData(System.Data.DataTable tblSrc, bool bSilent);
        bool showSelectionDialog(Form frmOwner, FieldList sourceFields);
    }
    /// <summary>
    /// Timestamp has a setter, so callers as well as the source itself can stamp the data.
    /// </summary>
    public interface IEPDataSource
    {
        System.Data.DataTable DataSource { get; }
        FieldList Parameters { get; }
        FieldList SourceFields { get; }
        void ClearData();
        DateTime Timestamp { get; set; }
        bool showSelectionDialog(Form frmOwner);
    }
	public interface IEPDesign
	{
		void OnMoveSize();
		Control desiner{get;}
		void OnChangeContainer();
		void OnHostVisibleChange(bool bVisible);
	}   
	/// <summary>
	/// Each editing call returns a clsListBoxItem; SwitchtItems swaps two positions and returns
	/// nothing.
	/// </summary>
	public interface IEPList
	{
		clsListBoxItem AppendItem(clsProperty v);
		clsListBoxItem EditItem(int index, clsProperty v);
		clsListBoxItem InsertItem(int index, clsProperty v);
		clsListBoxItem RemoveItem(int index);
		void SwitchtItems(int index1, int index2);
	}   
	public interface IEPSerialize
	{
		bool NeedSerialize{get;}
	}
	public interface IEPUIDesigner
	{
		bool IsContainer{get;}
		bool IsGroup{get;}
		int GroupID{get;}
		void OnItemDeleted(IPerformer item);
		void OnAddItem(IPerformer item);
		void BeforeDeleted();
		void OnMoved(IPerformer item);
		void OnResized(IPerformer item);
		void OnPropertyChanged(IPerformer item, int Index, object v);
		Control[] SubItems{get;}
		bool CanDropInPerformer{get;}
		void AddControlDrawing(clsDrawing obj);
		void DelControlDrawing(int id);
		IEPUIDesigner CurrentItem { get; }
		void OnLoadEvents();
	}
	/// <summary>
	/// Events can be reached by ID here and by index through IPerformer.getEventByIndex.
	/// </summary>
	public interface IEvent
	{
		int ID { get;}
		clsEPBaseEvent getBaseEvent();
		EPSTDEventArgs getArgs();
		bool hasHandler();
		string handlerName();
		void ClearHandler();
	}
	public interface IEvent2
	{
		bool IsAction{get;set;}
		int ActionTaskID{get;set;}
		IPerformer Owner{get;set;}
	}
	/// <summary>
	/// Unplug takes no argument, so an implementer must keep the delegate given to Plug if it needs
	/// to detach it.
	/// </summary>
	public interface IEventPlug
	{
		void Plug(EPSTDEvent eHnd);
		void Unplug();
	}
	public interface IExtraPropertyAttr
	{
		bool SelectIndex(Form caller);
		object GetDataValue(object attr);
		bool DataReady(object attr);
	}
	public interface IFileDistribute
	{
		string FileOwner();
		ListDictionary GetFiles();
		void SetFile(DictionaryEntry entry, string distFolder);
	}
	public interface IForAppOnly
	{
		bool SingleInstance{get;}
	}
	public interface IHealthMonitor
	{
		string DeviceID();
		string HealthInfo();
	}
	public interface IJet
	{
		dbDist[] dbs{get;}
		void CloseConnection();
	}
	public interface ILicense
	{
		string ProductName{get;}
		string ContactInfo{get;}
		int VendorID{get;}
		int AppID{get;}
		bool RoyaltyFree{get;}
	}
	public interface ILoadable
	{
		clsTypes GetLoadableTypeManager();
	}
	public interface IMenu
	{
		Menu CreateMenus(MenuType type);
		event EventHandler OnMenuChange;
	}
	public interface IMultipleValue
	{
		object CurrentName{get;set;}
	}
	public interface INoFocus
	{
		bool NoFocus();
	}
	public interface INoHelp
	{
		bool GenerateHelp { get;}
	}
    /// <summary>
    /// Methods and events are exposed as a count plus an index accessor, so callers loop from 0 to
    /// getMethodCount() - 1 or getEventCount() - 1; events can also be looked up by ID.
    /// </summary>
    public interface IPerformer: Iepid, IProperties
    {
		short Version{get;}
		int ParentID{get;set;}
		void OnLanguageChange();
		void setDefault();
		void OnDeserialize();
		void setRunData(string dataName, object data);
		object getRunData(string dataName);
		void OnModeChange(bool bRun);
		void OnClosing();
		void OnRebindData();
		IEPUIDesigner GroupOwner{get;set;}
		int getMethodCount();
		clsMethod getMethod(int index);
		DialogResult SetActionParameters(clsMethod Method, clsAction objAct);
		void OnSetMethodParameter(clsMethod Method);
        /// <summary>
        /// DO receives a sender and EPSTDEventArgs, the same parameters as the EPSTDEvent delegate,
        /// along with the action to run.
        /// </summary>
        void DO(clsAction objAction, object sender, EPSTDEventArgs e);
		int getEventCount();
		IEvent getEventByIndex(int Index);
		IEvent getEventByID(int eventID);
		string getEventNameByID(int eventID);
		string getEventDescByID(int eventID);
		string DistributionFiles();
	}
	public interface IPerformerDefaults
	{
		void SetDefaults(IDefaultsProvider DefaultsProvider);
	}
	public interface IPerformerParent
	{
		int ItemCount{get;}
		/// <summary>
		/// The enumChildCreation argument is passed along with the index on each call to Items.
		/// </summary>
		IPerformer Items(int Index, enumChildCreation create);
		IPerformer FindChildByID(int id);
	}
    public interface IPicture
    {
		Rectangle IP_RC{get;}
        Image IP_Image { get;}
		double IP_RotateAngle{get;}
		enumPicSizeMode IP_SizeMode{get;}
		void IP_OnMouseEnter (EventArgs e);
		void IP_OnMouseHover( EventArgs e);
		void IP_OnMouseLeave( EventArgs e);
		void IP_OnMouseDown(MouseEventArgs e);
		void IP_OnMouseMove(MouseEventArgs e);
		void IP_OnMouseUp(MouseEventArgs e);
		void IP_OnKeyDown(KeyEventArgs e);
		void IP_OnKeyUp(KeyEventArgs e);
		void IP_OnClick(EventArgs e);
		void IP_OnDBLClick(EventArgs e);
    }
	//string name, int left, int top, int width, int height, bool visible, bool enabled
	public enum EPSTDPropID
	{
		/// <summary>
		/// Values run 0 to 6 in declaration order, so reordering members changes any stored or
		/// compared numbers.
		/// </summary>
		NAME,
		LEFT,
		TOP,
		WIDTH,
		HEIGHT,
		VISIBLE,
		ENABLEED,
	}

	//EPSTDEventArgs,object sender
	public enum EPSTDEventID
	{
		/// <summary>
		/// Values run 0 to 10 in declaration order; inserting a member shifts every later value.
		/// </summary>
		EPSTDEvent_MouseDown,
		EPSTDEvent_MouseMove,
		EPSTDEvent_MouseUp,
		EPSTDEvent_KeyDown,
		EPSTDEvent_KeyUp,
		EPSTDEvent_Move,
		EPSTDEvent_Resize,
		EPSTDEvent_Activate,
		EPSTDEvent_DragEnter,
		EPSTDEvent_DrapDropped,
		EPSTDEvent_DrapAcceptDrop,
	}
	/// <summary>
	/// Same shape as EventHandler, except that the second parameter is EPSTDEventArgs.
	/// </summary>
	public delegate void EPSTDEvent(object sender, EPSTDEventArgs e);
	public enum EPSTDproperty
	{
		/// <summary>
		/// Set explicitly, so this member does not take the default value 0.
		/// </summary>
		EPSTDPROP_SIZE=800,
	}
	public enum EnumPerformerCategory
	{
		/// <summary>
		/// Basic has the value 0 and is therefore the default for an unassigned field of this enum.
		/// </summary>
		Basic,
		Internet,
		Multimedia,
		Telecom,
		CreditControl,
		Database,
		Math,
		Text,
		System,
		Office,
		Drawings,
		Others,
	}
}
