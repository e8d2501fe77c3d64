/*
 * Wraps one SQL insert, update or delete command as a configurable component with ten indexed
 * properties, two events and six scripted methods. The static constructor fills the shared name,
 * description and method tables once. Each instance then builds its own property descriptors and
 * event objects. Changes to the Database, password, account and Command properties pass through
 * OnPropertyChange, which keeps the connection, the command and its parameter list in step.
 * Actions arrive through DO, where Execute binds the parameters for one of three server types,
 * runs the command, and then sets Rows or the error properties and raises Finish or Error.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.Odbc;
using System.Resources;
using System.Runtime.Serialization;

namespace CyvoLix
{
    /// <summary>
    /// Serialization goes through the protected constructor and GetObjectData, and both hand the
    /// work to clsPerformerSerializer. After loading, OnDeserialize replays the links between
    /// properties.
    /// </summary>
    [Serializable]
    public class DataUpdator : IPerformer, Iepid, IProperties, ISerializable, IUIResource
	{
        #region IUIResource Members
        
        /// <summary>
        /// Builds seven message tables from the static name arrays. It must run after
        /// initPropertyNames and initMethodEventNames have filled those arrays, which is the order
        /// the static constructor uses. Each table gets an item count, the category, the type name
        /// and its own starting number, and every index from zero to count minus one gets its
        /// default text.
        /// </summary>
        private static void InitUIRes()
        {
            // The type table has two entries: index 0 holds the type name and index 1 the
            // description, which StaticTypeName and StaticDescription read back.
            objUIType = new clsUIMessages(2,DataUpdator.CatID,DataUpdator.TYPENAME,0,DataUpdator.TYPENAME);
            objUIType.SetDefault(0,DataUpdator.TYPENAME);
            objUIType.SetDefault(1,DataUpdator.sDesc);

            // Both property tables are sized from PropertyCount, so each of the ten ID_ indexes
            // has a name slot and a description slot.
            objUIProperty = new clsUIMessages(DataUpdator.PropertyCount,DataUpdator.CatID,DataUpdator.TYPENAME,100,"Properties");
            objUIPropertyDesc = new clsUIMessages(DataUpdator.PropertyCount,DataUpdator.CatID,DataUpdator.TYPENAME,300,"Property descriptions");
            ushort j = 0;
            for (;j<DataUpdator.PropertyCount;j++)
            {
                objUIProperty.SetDefault(j,DataUpdator.PROPNames[j]);
                objUIPropertyDesc.SetDefault(j,DataUpdator.PROPDescs[j]);
            }

            objUIEvent = new clsUIMessages((ushort)DataUpdator.eventCount,DataUpdator.CatID,DataUpdator.TYPENAME,600,"Events");
            objUIEventDesc = new clsUIMessages((ushort)DataUpdator.eventCount,DataUpdator.CatID,DataUpdator.TYPENAME,800,"Event descriptions");
            // The same ushort counter is reset and reused for the event loop and then the method
            // loop.
            j = 0;
            for (;j<DataUpdator.eventCount;j++)
            {
                objUIEvent.SetDefault(j, DataUpdator.EventNames[j]);
                objUIEventDesc.SetDefault(j, DataUpdator.EventDescs[j]);
            }

            objUIMethod = new clsUIMessages((ushort)DataUpdator.MethodCount, DataUpdator.CatID, DataUpdator.TYPENAME, 1000, "Method");
            objUIMethodDesc = new clsUIMessages((ushort)DataUpdator.MethodCount, DataUpdator.CatID, DataUpdator.TYPENAME, 1200, "Method descriptions");
            j = 0;
            // objMethods must hold an object at every index below MethodCount here, or reading
            // MethodName throws.
            for (;j<DataUpdator.MethodCount;j++)
            {
                objUIMethod.SetDefault(j, DataUpdator.objMethods[j].MethodName);
                objUIMethodDesc.SetDefault(j, DataUpdator.objMethods[j].MethodDesc);
            }
        }

        /// <summary>
        /// Returns the seven static tables in a fixed order: type, property names, property
        /// descriptions, event names, event descriptions, method names, method descriptions. A new
        /// array is built on each call, but all instances share the tables inside it.
        /// </summary>
        public IUIText[] GetUITexts()
        {
            IUIText[] texts = new IUIText[7];
            texts[0] = DataUpdator.objUIType;
            texts[1] = DataUpdator.objUIProperty;
            texts[2] = DataUpdator.objUIPropertyDesc;
            texts[3] = DataUpdator.objUIEvent;
            texts[4] = DataUpdator.objUIEventDesc;
            texts[5] = DataUpdator.objUIMethod;
            texts[6] = DataUpdator.objUIMethodDesc;
            return texts;
        }
        /// <summary>
        /// Names the single extra file this component needs in a distribution.
        /// </summary>
        public string DistributionFiles()
        {
            return "ODBCSchema.dll";
        }

        #endregion

        #region Private/Public member functions
        /// <summary>
        /// Reported through the Version property.
        /// </summary>
        private const short VERSION = 1;

        /// <summary>
        /// Handlers added here are kept in al. Execute invokes them on success only, just before
        /// the Finish event object fires.
        /// </summary>
        public event EventHandler OnFinish
        {
            add 
            {
                this.al = (EventHandler)System.Delegate.Combine(this.al, value);
            }
            remove 
            {
                this.al = (EventHandler)System.Delegate.Remove(this.al, value);
            }
        }

        /// <summary>
        /// Stays null until the first handler is added, so Execute checks it before invoking.
        /// </summary>
        private EventHandler al = null;

        protected string TableName = "";
        /// <summary>
        /// Set to true by OnDeserialize and setDefault.
        /// </summary>
        protected bool bLoaded = false;

        /// <summary>
        /// Marks the last run as failed, stores the message and raises the Error event object, the
        /// same steps as the failure branch at the end of Execute.
        /// </summary>
        public void SetError(string sErr)
        {
            propDescs[ID_Error].objProperty.setProperty(true);
            propDescs[ID_ErrorMsg].objProperty.setProperty(sErr);
            eError.epHandler(this,new EventArgs());
        }
        /// <summary>
        /// Lets the user pick one of the current parameters; getMethod attaches this dialog to
        /// argument 0 of SetParameter and SetParameterToNull. An EPField already in retValue is
        /// preselected. Returns false and leaves retValue unchanged when there are no parameters or
        /// the dialog does not end with OK.
        /// </summary>
        public bool showSelParamDialog(Form frmOwner,ref object retValue)
        {
            FieldList prms = propDescs[ID_Parms].objProperty.getCoreValue() as FieldList;
            if ((prms!=null)&&(prms.Count>0))
            {
                dlgSelParam frmSelParam = new dlgSelParam();
                frmSelParam.LoadData(prms);
                EPField curSel = retValue as EPField;
                if (curSel!=null)
                {
                    frmSelParam.SetSelection(curSel);
                }
                // Only OK counts as a choice; any other dialog result falls through to return
                // false.
                if (clsAppGlobals.ShowModule(frmSelParam,frmOwner)==DialogResult.OK)
                {
                    retValue = frmSelParam.objRet;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Edits the whole parameter list; initPropertyTypes hooks it to the Parameters property.
        /// On OK the edited fields replace the property value through setTypeAndValue. With an
        /// empty or missing list the dialog is not shown and the method returns false.
        /// </summary>
        public bool showParamsFieldsDialog(Form frmOwner,ref object retValue)
        {
            FieldList prms = propDescs[ID_Parms].objProperty.getCoreValue() as FieldList;
            if ((prms!=null)&&(prms.Count>0))
            {
                dlgPropParams frmPropParams = new dlgPropParams();
                frmPropParams.LoadData(prms);
                if (clsAppGlobals.ShowModule(frmPropParams,frmOwner)==DialogResult.OK)
                {
                    propDescs[ID_Parms].objProperty.setTypeAndValue(frmPropParams.fields);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Runs the stored command once. Failures are collected in errMSG instead of being thrown.
        /// A missing command, a missing or unopened connection, or any exception while building or
        /// running the command all end with Error set to true, ErrorMessage set and the Error event
        /// fired. On success Rows gets the affected row count and Error is cleared.
        /// </summary>
        protected void Execute()
        {
            string errMSG = "";
            EventArgs e = new EventArgs();
			SQLNoneQuery sql = propDescs[ID_SQL].objProperty.getCoreValue() as SQLNoneQuery;

            if (sql!=null)
            {
                // bLocal records whether this call opened the connection. Only a connection opened
                // here is closed again; one that was already open is left open.
                bool bLocal = sql.dbConnect != null && !sql.dbConnect.Opened;
                if (bLocal)
                    sql.dbConnect.Open();
                if (sql.dbConnect != null && sql.dbConnect.Opened)
                {
                    try
                    {
                        int i;
                        // GetSQLStatement fills this new list with the parameters of the statement
                        // it returns. They are bound in list order, each with the name, type and
                        // size its field carries.
                        FieldList prms = new FieldList();
                        string strSQL = sql.GetSQLStatement(prms);
                        int ret = 0;
                        EPField temp1;
                        int count1 = prms.Count;
                        object conn = sql.dbConnect.GetConnectionObj();
                        // A server type that matches no case below runs nothing and still takes
                        // the success path, with Rows set to 0.
                        switch (sql.dbConnect.ServerType)
						{
							// This path uses OLE DB, so each field's OleDbType is passed through
							// unchanged.
							case (byte)ServerTypes.ACCESS:{
                                OleDbConnection objConn = (OleDbConnection)conn;
                                OleDbCommand objComm = objConn.CreateCommand();
                                objComm.CommandText = strSQL;
                                objComm.CommandType = CommandType.Text;
                                for (i=0;i<count1;i++)
                                {
                                    temp1 = prms[i];
                                    OleDbParameter prm = objComm.Parameters.Add(temp1.Name,
                                        temp1.OleDbType,temp1.DataSize);
                                    prm.Value = temp1.Value;
                                }
                                ret = objComm.ExecuteNonQuery();
								break;
							}
							// SQL Server parameters use the type converted by GetSqlDbType.
							case (byte)ServerTypes.SQLSERVER:
							{
								SqlConnection objConn = (SqlConnection)conn;
								SqlCommand objComm = objConn.CreateCommand();
								objComm.CommandType = CommandType.Text;
								objComm.CommandText = strSQL;
								for (i=0;i<count1;i++)
								{
									temp1 = prms[i];
									SqlParameter prm = objComm.Parameters.Add(temp1.Name,temp1.GetSqlDbType(),
										temp1.DataSize);
									prm.Value = temp1.Value;
								}
								ret = objComm.ExecuteNonQuery();
								break;
							}
							// ODBC parameters use the type converted by GetOdbcDbType.
							case (byte)ServerTypes.ODBC:
							{
								OdbcConnection objConn = (OdbcConnection)conn;
								OdbcCommand objComm = objConn.CreateCommand();
								objComm.CommandType = CommandType.Text;
								objComm.CommandText = strSQL;
								for (i=0;i<count1;i++)
								{
									temp1 = prms[i];
									OdbcParameter prm = objComm.Parameters.Add(temp1.Name,temp1.GetOdbcDbType(),
										temp1.DataSize);
                                    // Fields typed as DBTimeStamp get DbType.DateTime set after
                                    // they are added, so the parameter is sent as a date and time
                                    // value.
                                    if (temp1.OleDbType == OleDbType.DBTimeStamp)
                                        prm.DbType = DbType.DateTime;
									prm.Value = temp1.Value;
								}
								ret = objComm.ExecuteNonQuery();
								break;
							}
						}
                        // The connection is closed as soon as the command completes, but only
                        // when this call opened it.
                        if (bLocal)
                            this.CloseConnections();
                        // Results are stored before any handler runs, so OnFinish and Finish
                        // handlers can read Rows and Error. An exception from a handler is caught
                        // below and reported as an error after Rows has already been set.
                        propDescs[ID_Rows].objProperty.setProperty(ret);
                        propDescs[ID_Error].objProperty.setProperty(false);
                        if (this.al!=null)
                            this.al(this,e);
                        this.eFinish.epHandler(this,e);
                    }
                    catch (Exception exp)
                    {
                        // An inner exception's message is appended after a period and a space, for
                        // example "Outer. Inner".
                        errMSG = exp.Message;
                        if (exp.InnerException!=null)
                            errMSG = errMSG + ". " + exp.InnerException.Message;
                    }
                    finally
                    {
                        // This close also runs when the command throws, so a connection opened by
                        // this call is not left open after a failure.
                        if (bLocal)
                            sql.dbConnect.CloseConnection();
                    }
                }
                else
                    errMSG = "Database connection not set";
            }
            else
                errMSG = "SQL statement not set";

            // Any non-empty message, whichever branch set it, is reported here. This block does
            // not change Rows.
            if (errMSG.Length>0)
            {
                propDescs[ID_Error].objProperty.setProperty(true);
                propDescs[ID_ErrorMsg].objProperty.setProperty(errMSG);
                eError.epHandler(this,e);
            }
        }
        /// <summary>
        /// Closes the connection held by the current command when both the command and the
        /// connection exist. OnClosing and Execute both call it.
        /// </summary>
        protected void CloseConnections()
        {
            SQLNoneQuery sql = propDescs[ID_SQL].objProperty.getCoreValue() 
                as SQLNoneQuery;
            if (sql!=null && sql.dbConnect!=null)
            {
                sql.dbConnect.CloseConnection();
            }
        }
        #endregion

        #region Class members

        #region Public members
        /// <summary>
        /// Set by the static constructor and by StaticDescription's setter. In this class only
        /// InitUIRes reads it.
        /// </summary>
        private static string sDesc;
        #endregion
        #region Public Methods

        private int nParentID = 0;
        /// <summary>
        /// Builds per-instance descriptors and event objects; the static tables are already filled
        /// by then.
        /// </summary>
        public DataUpdator()
        {
            Init();
        }
        /// <summary>
        /// Runs once, before first use. The order matters: the arrays are sized from eventCount,
        /// MethodCount and PropertyCount, then filled, and only after that does InitUIRes copy
        /// their contents into the message tables.
        /// </summary>
        static DataUpdator()
        {
            TYPENAME = "DataUpdater";
            sDesc = "A DataUpdater can be used to execute a SQL UPDATE/INSERT/DELETE statement. You may use it to modify records, insert new records, and delete records. At design time, you may use Query Builder to help you build SQL statement to be executed. At runtime, you may assign SQL string to it and execute the SQL string.";
            // This must be set before any instance exists, because the instance field EPevents is
            // sized from it.
            eventCount = 2;
            EventNames = new string[eventCount];
            EventDescs = new string[eventCount];
            objMethods = new clsMethod[MethodCount];
            PROPNames = new string[PropertyCount];
            PROPDescs = new string[PropertyCount];
            // Loads the shared default icon that ImageIcon returns when no instance image is set.
            ResourceManager resources = new ResourceManager(typeof(FRMRES));
            DefImg = (Bitmap)resources.GetObject("picDBUpdator.Image");
            initPropertyNames();
            initMethodEventNames();
            InitUIRes();
        }
        /// <summary>
        /// Shared by both constructors, so a deserialized object has the same descriptors and
        /// events before the serializer loads values into them.
        /// </summary>
        private void Init()
        {
            initPropertyTypes();
            initEvents();
        }
        #endregion

        #region Private members

        private static string TYPENAME;
        private Image instImg = null;
		private static Image DefImg;
		private static short eventCount;

		private static string[] EventNames;
		private static string[] EventDescs;
        private static clsMethod[] objMethods;
		/// <summary>
		/// Sized from eventCount, which is 2 by the time any instance is created.
		/// </summary>
		private IEvent[] EPevents = new IEvent[eventCount];
        private static string[] PROPNames;
        private static string[] PROPDescs;
        /// <summary>
        /// Event IDs used by callers; EventIDtoIndex maps them to array positions 0 and 1.
        /// </summary>
        public const int IDE_Finish = 101;
        public const int IDE_Error = 102;
        private clsEPEvent eFinish = new clsEPEvent(IDE_Finish);
        private clsEPEvent eError = new clsEPEvent(IDE_Error);

        /// <summary>
        /// Method IDs serve as indexes into objMethods and as the nMethodID values matched in DO.
        /// </summary>
        private const int IDM_SetProp = 0;
        private const int IDM_Connect = 1;
        private const int IDM_Execute = 2;
        private const int IDM_SetParm = 3;
        private const int IDM_AssignActs = 4;
        private const int IDM_SetParmNull = 5;
        private const int MethodCount = 6;

        /// <summary>
        /// Set and read only through the explicit IPerformer.GroupOwner property.
        /// </summary>
        private IEPUIDesigner grpOwner = null;
        private int nID = 0;
        /// <summary>
        /// Flags unsaved changes; OnPropertyChange and the Changed setter update it only outside
        /// run mode.
        /// </summary>
        private bool bDirty = false;
        #endregion
        #region EventID and event object

        /// <summary>
        /// Maps 101 (Finish) to 0 and 102 (Error) to 1, matching the slots initEvents fills. Any
        /// other ID gives -1, which callers treat as not found.
        /// </summary>
        public static int EventIDtoIndex(int ID)
        {
            if (ID==IDE_Finish)
                return 0;
            if (ID==IDE_Error)
                return 1;
            return -1;
        }

        /// <summary>
        /// Replaces the event object at an index without a range check; an index outside 0 to 1
        /// throws.
        /// </summary>
        public void SetEventObject(int index,IEvent ev)
        {
            EPevents[index] = ev;
        }

        /// <summary>
        /// Fills slot 0 with the Finish event object and slot 1 with the Error event object, then
        /// makes this component the owner of every slot object that supports IEvent2.
        /// </summary>
        private void initEvents()
        {
            EPevents[0] = eFinish;
            EPevents[1] = eError;
            for (int i=0;i<EPevents.Length;i++)
            {
                IEvent2 ev = EPevents[i] as IEvent2;
                if (ev!=null)
                {
                    ev.Owner = this;
                }
            }
        }

        #endregion

        #region Methods/Events arrays init member functions
        /// <summary>
        /// Fills the event names and descriptions and builds one clsMethod per method ID. Each
        /// method states how many arguments it takes and gets a descriptor for each argument.
        /// getMethod later replaces argument 0 of SetParameter and SetParameterToNull with
        /// descriptors bound to one instance.
        /// </summary>
        private static void initMethodEventNames()
        {

            DataUpdator.EventNames[0] = "Finish";
			DataUpdator.EventDescs[0] = "This event occurs when the Execute method completes successfully.";
            DataUpdator.EventNames[1] = "Error";
            DataUpdator.EventDescs[1] = "This event occurs when the Execute method fails. The ErrorMessage property gives information about why the execution failed.";

            DataUpdator.objMethods[IDM_SetProp] = new clsMethodSetProp(
                "Set property",
                @"Change the property of this object",
                (ushort)IDM_SetProp,2);
            DataUpdator.objMethods[IDM_SetProp].setParamDesc(0,
                "Property","The property to change");
            clsPropPerformerPropDesc prop1 = new clsPropPerformerPropDesc();
            // The property argument is limited to this component's own properties and cannot be
            // edited in place.
            prop1.bRestrictToOwner = true;
            prop1.nAttributes = 2;
            prop1.bAllowInPlaceEdit = false;
            DataUpdator.objMethods[IDM_SetProp].setParameterType(0,prop1);
            DataUpdator.objMethods[IDM_SetProp].setParamDesc(1,
                "Value","The value to set the property to");
            DataUpdator.objMethods[IDM_SetProp].setParameterType(1,new clsPropertyDesc());

            DataUpdator.objMethods[IDM_Connect] = new clsMethod(
                "Database", 
                "Change the database.",
                (ushort)IDM_Connect,1);
            DataUpdator.objMethods[IDM_Connect].setParamDesc(0,
                "Database","The database to use");
            // The single Database argument takes a connection, which DO then stores in the
            // Database property.
            DataUpdator.objMethods[IDM_Connect].setParameterType(0,new PropConnectDesc(0,
                false,null));

            // Execute takes no arguments; DO calls Execute directly.
            DataUpdator.objMethods[IDM_Execute] = new clsMethod(
                "Execute", 
                "Execute the database updating command to insert, delete or update data in the database.",
                (ushort)IDM_Execute,0);

            DataUpdator.objMethods[IDM_SetParm] = new clsMethod(
                "SetParameter", 
                "Set value for the SQL command parameter.",
                (ushort)IDM_SetParm,2);
            DataUpdator.objMethods[IDM_SetParm].setParamDesc(0,
                "Parameter","The parameter to set");
            PropFieldDesc field = new PropFieldDesc();
            DataUpdator.objMethods[IDM_SetParm].setParameterType(0,field);
            DataUpdator.objMethods[IDM_SetParm].setParamDesc(1,
                "Value","The value to be set to the parameter");
            DataUpdator.objMethods[IDM_SetParm].setParameterType(1,new clsPropertyDesc());

            DataUpdator.objMethods[IDM_AssignActs] = new clsMethod(
                "AssignActions", 
                "Assign actions to an event.",
                (ushort)IDM_AssignActs,2);
            DataUpdator.objMethods[IDM_AssignActs].setParamDesc(0,
                "Event","The event to assign the actions to.");

            // The event argument descriptor is seeded with the Finish event ID, owned by a
            // performer whose control and page IDs are both 0.
            clsEventID eventID = new clsEventID();
            clsPerformer me = new clsPerformer();
            me.ControlID = 0;
            me.PageID =0;
            eventID.EventID = IDE_Finish;
            eventID.EventOwner = me;

            clsPropEventDesc prop = new clsPropEventDesc((short)PropertyID.Event,
                false,eventID);
            prop.bWritableEvent = false;
            DataUpdator.objMethods[IDM_AssignActs].setParameterType(0,prop);

            DataUpdator.objMethods[IDM_AssignActs].setParamDesc(1,
                "Actions","The action(s) to be assigned to the event.");
            DataUpdator.objMethods[IDM_AssignActs].setParameterType(1,
                new clsPropActionsDesc((short)PropertyID.Action,false,null));

            // Takes only the parameter to clear, because the value is always DBNull.
            DataUpdator.objMethods[IDM_SetParmNull] = new clsMethod(
                "SetParameterToNull", 
                "Set the value of the SQL command parameter to null.",
                (ushort)DataUpdator.IDM_SetParmNull,1);

            DataUpdator.objMethods[IDM_SetParmNull].setParamDesc(0,
                "Parameter","The parameter to set");
            field = new PropFieldDesc();
            DataUpdator.objMethods[IDM_SetParmNull].setParameterType(0,field);
        }
        #endregion
        #region Property Indexes & names/descriptions

        /// <summary>
        /// Property IDs are the indexes into propDescs, PROPNames and PROPDescs. They must stay
        /// below PropertyCount (10) and keep the order of the text tables.
        /// </summary>
        public const short ID_Name = 0;
        public const short ID_Connect = 1;
        public const short ID_DBPassword = 2;
        public const short ID_UserPass = 3;
        public const short ID_UserAccount = 4;
        public const short ID_SQL = 5;
        public const short ID_Parms = 6;
        public const short ID_Error = 7;
        public const short ID_ErrorMsg = 8;
        public const short ID_Rows = 9;
		private const short PropertyCount = 10;
        private static clsUIMessages objUIType;
        private static clsUIMessages objUIProperty;
        private static clsUIMessages objUIPropertyDesc;
        private static clsUIMessages objUIEvent;
        private static clsUIMessages objUIEventDesc;
        private static clsUIMessages objUIMethod;
        private static clsUIMessages objUIMethodDesc;
        /// <summary>
        /// Category ID passed to every message table.
        /// </summary>
        private const ushort CatID = 48;

        /// <summary>
        /// Per-instance property descriptors indexed by the ID_ constants. initPropertyTypes fills
        /// them, and the rest of the class reads them by index.
        /// </summary>
        private clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];

        private static void initPropertyNames()
        {
            DataUpdator.PROPNames[ID_Name] = "Name";
            DataUpdator.PROPDescs[ID_Name] = "The name of the performer.";
            DataUpdator.PROPNames[ID_Connect] = "Database";
            DataUpdator.PROPDescs[ID_Connect] = "The database to be used.";
            DataUpdator.PROPNames[ID_DBPassword] = "DatabasePassword";
            DataUpdator.PROPDescs[ID_DBPassword] = "Database password (Access database allows you to set a database password). This is mostly for runtime security checking.";
            DataUpdator.PROPNames[ID_UserPass] = "UserPassword";
            DataUpdator.PROPDescs[ID_UserPass] = "User password. It should match the user account. This is mostly for runtime security checking.";
            DataUpdator.PROPNames[ID_UserAccount] = "UserAccount";
            DataUpdator.PROPDescs[ID_UserAccount] = "Database user account. This is mostly for runtime security checking.";
            DataUpdator.PROPNames[ID_SQL] = "Command";
            DataUpdator.PROPDescs[ID_SQL] = "The SQL statement to be executed.";
            DataUpdator.PROPNames[ID_Parms] = "Parameters";
            DataUpdator.PROPDescs[ID_Parms] = "Parameters for filtering the data.";
            DataUpdator.PROPNames[ID_Error] = "Error";
            DataUpdator.PROPDescs[ID_Error] = "If this value is “true” then the last execution of the SQL command failed. If this value is “false” then the last execution of the SQL command succeeded.";
            DataUpdator.PROPNames[ID_ErrorMsg] = "ErrorMessage";
            DataUpdator.PROPDescs[ID_ErrorMsg] = "This is the error message for the last failed SQL command execution.";
            DataUpdator.PROPNames[ID_Rows] = "Rows";
            DataUpdator.PROPDescs[ID_Rows] = "If the execution succeeds then this property returns the number of database rows affected by the execution.";
        }

        /// <summary>
        /// Creates a descriptor for every property index, with specialised kinds for the
        /// connection, the passwords, the command, the parameter list and the error flag. Error,
        /// ErrorMessage and Rows are marked read-only at both design time and run time; Name is
        /// read-only only at run time.
        /// </summary>
        private void initPropertyTypes()
        {
            this.propDescs[ID_Name] = new clsPropertyDesc(ID_Name,false,"");
            this.propDescs[ID_Name].bRuntimeReadOnly = true;
            this.propDescs[ID_Name].nAttributes = 1;
            this.propDescs[ID_Connect] = new PropConnectDesc(ID_Connect,false,null);
            this.propDescs[ID_DBPassword] = new PropPasswordDesc(ID_DBPassword,false,"");
            this.propDescs[ID_UserPass] = new PropPasswordDesc(ID_UserPass,false,"");
            this.propDescs[ID_UserAccount] = new clsPropertyDesc(ID_UserAccount,false,"");
            this.propDescs[ID_SQL] = new PropSQLNoneQueryDesc(ID_SQL,false,null);
            PropFieldsDesc flds = new PropFieldsDesc(ID_Parms,false,null);
            // Editing the Parameters property opens showParamsFieldsDialog for this instance.
            flds.ShowFieldsDialog = new fnShowSelectionDialog(this.showParamsFieldsDialog);
            this.propDescs[ID_Parms] = flds;
            this.propDescs[ID_Error] = new clsPropBoolDesc(ID_Error,false,false);
            this.propDescs[ID_Error].bReadOnly = true;
            this.propDescs[ID_Error].bRuntimeReadOnly = true;
            this.propDescs[ID_ErrorMsg] = new clsPropertyDesc(ID_ErrorMsg,false,"");
            this.propDescs[ID_ErrorMsg].bReadOnly = true;
            this.propDescs[ID_ErrorMsg].bRuntimeReadOnly = true;
            this.propDescs[ID_Rows] = new clsPropertyDesc(ID_Rows,false,0);
            this.propDescs[ID_Rows].bRuntimeReadOnly = true;
            this.propDescs[ID_Rows].bReadOnly = true;
            clsProperty.AssignOwner(this);
        }

        #endregion
        #region IProperties Members

        /// <summary>
        /// Always 10, the number of ID_ property indexes.
        /// </summary>
        public int Count
        {
            get {return PropertyCount;}
        }
        public string GetPropertyName(int index)
        {
            // Returns the localized name for an index from 0 to 9, or an empty string outside that
            // range.
            if (index>=0 && index<DataUpdator.PROPNames.Length)
                return clsAppGlobals.objUIText.GetText(DataUpdator.objUIProperty,(ushort)index);
            return "";
        }
        public string GetPropertyDesc(int index)
        {
            if (index>=0 && index<DataUpdator.PROPDescs.Length)
                return clsAppGlobals.objUIText.GetText(DataUpdator.objUIPropertyDesc,(ushort)index);
            return "";
        }
        /// <summary>
        /// Returns null instead of throwing for an index outside 0 to 9.
        /// </summary>
        public clsPropertyDesc this[int index]
        {
            get
            {
                clsPropertyDesc ret = null;
                if (index>=0 && index<this.propDescs.Length)
                    ret = this.propDescs[index];
                return ret;
            }
        }
        /// <summary>
        /// Same range check as the indexer, plus a guard for a null descriptor array.
        /// </summary>
        public clsPropertyDesc GetDescObject(int index)
        {
            if ((this.propDescs!=null)&&(index>=0)&&(index<this.propDescs.Length))
                return propDescs[index];
            return null;
        }
        /// <summary>
        /// Passes a change of one property on to the properties that depend on it. It reads the
        /// stored value, not rawData, so callers such as OnDeserialize can pass null. Nothing
        /// happens when the stored value is null. Any exception is swallowed, so steps before the
        /// failing one stay applied.
        /// </summary>
        public void OnPropertyChange(int index,object rawData, ref bool bReload)
        {
            if (index>=0 && index<DataUpdator.PropertyCount)
            {
                try
                {
                    object oValue = propDescs[index].objProperty.getCoreValue();
                    if (oValue!=null)
                    {
                        switch (index)
                        {
                            // A new Database is handed to the command. When no command exists yet,
                            // an empty SQLNoneQuery is created to carry it, and the command is
                            // written back to the Command property.
                            case ID_Connect:
                                SQLNoneQuery sql = propDescs[ID_SQL].objProperty.getCoreValue() 
                                    as SQLNoneQuery;
                                if (sql==null)
                                    sql = new SQLNoneQuery();

                                EPConnectionString r = propDescs[ID_Connect].objProperty.getCoreValue() as EPConnectionString;
                                sql.dbConnect = r;
                            
                                propDescs[ID_SQL].objProperty.setProperty(sql);
                                break;
						    // A non-empty database password is passed to the current connection
						    // along with the application's language code. An empty password, or a
						    // missing connection, leaves the connection as it is.
						    case ID_DBPassword:
							    if (oValue!=null)
							    {
                                    string dpass = oValue.ToString();
								    if (dpass.Length>0)
								    {
									    EPConnectionString con = propDescs[DataUpdator.ID_Connect].objProperty.getCoreValue() 
										    as EPConnectionString;
									    if (con!=null)
									    {
										    con.SetDBPass(clsAppGlobals.nLangCode,dpass);
									    }
								    }
							    }
							    break;
						    // Same rule as the database password, applied to the user password.
						    case ID_UserPass:
							    if (oValue!=null)
							    {
                                    string upass = oValue.ToString();
								    if (upass.Length>0)
								    {
									    EPConnectionString con = propDescs[DataUpdator.ID_Connect].objProperty.getCoreValue() 
										    as EPConnectionString;
									    if (con!=null)
									    {
										    con.SetUserPass(clsAppGlobals.nLangCode,upass);
									    }
								    }
							    }
							    break;
						    // A non-empty account name replaces the connection's UserAccount; an
						    // empty one is ignored.
						    case ID_UserAccount:
							    if (oValue!=null)
							    {
                                    string userAcc = oValue.ToString();
								    if (userAcc.Length>0)
								    {
									    EPConnectionString con = propDescs[DataUpdator.ID_Connect].objProperty.getCoreValue() 
										    as EPConnectionString;
									    if (con!=null)
									    {
										    con.UserAccount = userAcc;
									    }
								    }
							    }
							    break;
						    // A new command is parsed for its parameters. Old types, values and
						    // sizes are copied by position, not by name, and only when both lists
						    // have the same count. For example, editing a statement that still has
						    // two parameters keeps both values, while going from two parameters to
						    // three drops all old values.
						    case ID_SQL:
                                SQLNoneQuery objSQL = oValue as SQLNoneQuery;
                                if (objSQL!=null)
                                {
                                    FieldList prms = objSQL.ParseParams();
                                    FieldList curPar = propDescs[DataUpdator.ID_Parms].objProperty.getCoreValue() as FieldList;
                                    // if the count are the same, then move the old value to 
                                    // the new one.
                                    if (prms != null && curPar!=null && prms.Count == curPar.Count)
                                    {
                                        for (int i=0;i<prms.Count;i++)
                                        {
                                            prms[i].OleDbType = curPar[i].OleDbType;
                                            prms[i].Value = curPar[i].Value;
                                            prms[i].DataSize = curPar[i].DataSize;
                                        }
                                    }   

                                    propDescs[DataUpdator.ID_Parms].objProperty.setProperty(prms);
                                    // The command's connection is written back to Database, so
                                    // setting a command also updates that property.
                                    propDescs[DataUpdator.ID_Connect].objProperty.setProperty(objSQL.dbConnect);
                                }
							    break;
                            default:
                                break;
                        }
                        if (!clsAppGlobals.RunMode)
                        {
                            this.bDirty = true; // mark as dirty
                        }
                    }
                }
                catch 
                {
                    // do not do any thing.
                }
            }
        }

        /// <summary>
        /// In run mode the setter does nothing, so Changed keeps its design-time value.
        /// </summary>
        public bool Changed
        {
            get
            {
                return this.bDirty;
            }
            set
            {
                if (!clsAppGlobals.RunMode)
                {
                    this.bDirty = value;
                }
            }
        }

        /// <summary>
        /// Multi-valued properties are set for the given key; other properties ignore the key.
        /// OnPropertyChange runs only when the descriptor reports the value as set, and the reload
        /// flag it returns is discarded.
        /// </summary>
        public void setProperty(int index, object key, object oValue)
        {
            if (index >= 0 && index < this.propDescs.Length)
            {
                bool bSetObj;
                if (this.propDescs[index].objProperty.IsMultipleValued())
                {
                    bSetObj = this.propDescs[index].objProperty.setProperty(key,oValue);
                }
                else
                {
                    bSetObj = this.propDescs[index].objProperty.setProperty(oValue);
                }
                if (bSetObj)
                {
                    bool bReloadWindow = false;
                    ((IProperties)this).OnPropertyChange(index, oValue, ref bReloadWindow);
                }
            }
        }
        /// <summary>
        /// Goes through the range-checked indexer, so an out-of-range index returns null.
        /// </summary>
        public object getProperty(int index, object key)
        {
            clsPropertyDesc obj = ((IProperties)this)[index];
            if (obj != null)
            {
                if (obj.objProperty.IsMultipleValued())
                {
                    return obj.objProperty.getCoreValue(key);
                }
                else
                {
                    return obj.objProperty.getCoreValue();
                }
            }
            return null;
        }

        #endregion
        #region IPerformer Members

        public short Version
        {
            get {return DataUpdator.VERSION;}
        }
        IEPUIDesigner IPerformer.GroupOwner
        {
            get
            {
                return this.grpOwner;
            }
            set
            {
                this.grpOwner = value;
            }
        }

        #region EventID and IEvent objects

        public int getEventCount()
        {
            return eventCount;
        }
        /// <summary>
        /// An unknown ID maps to -1, so the result is null.
        /// </summary>
        public IEvent getEventByID(int eventID)
        {
            int i = EventIDtoIndex(eventID);
            if ((i>=0)&&(i<EPevents.Length))
            {
                return EPevents[i];
            }
            return null;
        }
        public IEvent getEventByIndex(int Index)
        {
            if ((Index >=0)&&(Index < EPevents.Length))
            {
                return EPevents[Index];
            }
            return null;
        }
        #endregion
        #region Method/Event names/descriptions

        /// <summary>
        /// Unknown IDs return null here, unlike GetPropertyName, which returns an empty string.
        /// </summary>
        public string getEventNameByID(int eventID)
        {
            int i = EventIDtoIndex(eventID);
            if ((i >= 0) && (i < DataUpdator.EventNames.Length))
            {
                return clsAppGlobals.objUIText.GetText(DataUpdator.objUIEvent,
                    (ushort)i);
            }
            return null;
        }

        public string getEventDescByID(int eventID)
        {
            int i = EventIDtoIndex(eventID);
            if ((i >= 0) && (i < DataUpdator.EventDescs.Length))
            {
                return clsAppGlobals.objUIText.GetText(DataUpdator.objUIEventDesc,
                    (ushort)i);
            }
            return null;
        }

        /// <summary>
        /// Always 6, matching the IDM_ constants 0 to 5.
        /// </summary>
        public int getMethodCount()
        {
            return MethodCount;
        }

        /// <summary>
        /// For SetParameter and SetParameterToNull, a new field descriptor is created, owned by
        /// this instance and wired to showSelParamDialog. It replaces argument 0 of the shared
        /// method object before that object is returned, so the picker lists this instance's
        /// parameters. Because objMethods is static, the replacement stays for all instances until
        /// the next such call.
        /// </summary>
        public clsMethod getMethod(int Index)
        {
            if ((Index >= 0) && (Index < DataUpdator.objMethods.Length))
            {
				if ((Index == IDM_SetParm)||(Index==IDM_SetParmNull))
				{
					PropFieldDesc param1 = new PropFieldDesc();
					param1.SetOwner(this);
					param1.ShowFieldsDialog = new fnShowSelectionDialog(this.showSelParamDialog);
					DataUpdator.objMethods[Index].setParameterType(0,param1);
				}
                return DataUpdator.objMethods[Index];
            }
            return null;
        }
        /// <summary>
        /// Dispatches an action by its method ID and ignores unknown IDs. The arguments are read
        /// from objAction.methodParams in the order initMethodEventNames declared them.
        /// </summary>
        public void DO(clsAction objAction,object sender,EPSTDEventArgs e)
        {
            switch (objAction.nMethodID)
            {
                // Argument 0 names the target property and, for multi-valued properties, its key.
                // Argument 1's value is read for that key and applied through setProperty, which
                // also runs change propagation.
                case IDM_SetProp:
                    clsPropPerformerProp prop = 
                        objAction.methodParams[0] as clsPropPerformerProp;
                    clsPerformerProp p = 
                        objAction.methodParams[0].getValue() as clsPerformerProp;
                    if (p!=null && prop!=null)
                    {
                        ((IProperties)this).setProperty(p.PropertyID,p.AdditionalID,objAction.methodParams[1].getCoreValue(
                            p.AdditionalID));
                    }
                    break;
                case IDM_Connect:
                    EPConnectionString connect = 
                        objAction.methodParams[0].getCoreValue() as EPConnectionString;
                    // This sets Database and then calls OnPropertyChange, so the Command
                    // receives the new connection object.
                    if (connect!=null)
                    {
                        propDescs[ID_Connect].objProperty.setProperty(connect);
                        bool bReloadConn = false;
                        ((IProperties)this).OnPropertyChange(ID_Connect, connect, ref bReloadConn);
                    }
                    break;
                case IDM_Execute:
                    this.Execute();
                    break;
                // The parameter is found by name in the current list. A null value is ignored, so
                // SetParameterToNull is the way to clear a parameter. The changed list is written
                // back to the Parameters property.
                case IDM_SetParm:
                {
					EPField fld = objAction.methodParams[0].getCoreValue() as EPField;
					if (fld!=null)
					{
						object oValue = objAction.methodParams[1].getCoreValue();
						if (oValue!=null)
						{
							FieldList prms = propDescs[ID_Parms].objProperty.getCoreValue() as FieldList;
							if ((prms!=null)&&(prms.Count>0))
							{
								EPField prm = prms[fld.Name];
								if (prm!=null)
								{
									prm.Value = oValue;
									propDescs[ID_Parms].objProperty.setProperty(prms);
								}
							}
						}
					}
                    break;
                }
                // The application-wide OnLoadEventHandler turns the actions argument into a task.
                // It receives whether the argument is a plain action rather than a task, plus its
                // ID, and the task is attached to the chosen event. Nothing happens if no handler
                // is registered or the event ID is unknown.
                case IDM_AssignActs:
                {
                    clsEventID eventID = 
                        objAction.methodParams[0].getCoreValue() as clsEventID;
                    if (eventID!=null)
                    {                            
                        clsPerformerActions acts = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
                        if (acts!=null)
                        {
                            IEvent ev = ((IPerformer)this).getEventByID(eventID.EventID);
                            if (ev!=null && clsAppGlobals.OnLoadEventHandler != null)
                            {
                                clsTask t = clsAppGlobals.OnLoadEventHandler(!acts.bIsTask,acts.ActionID);
                                ev.getBaseEvent().setTask(t);
                            }
                        }
                    }
                    break;
                }
                case IDM_SetParmNull:
                {
                    EPField fld = objAction.methodParams[0].getCoreValue() as EPField;
                    if (fld!=null)
                    {
                        FieldList prms = propDescs[ID_Parms].objProperty.getCoreValue() as FieldList;
                        if ((prms!=null)&&(prms.Count>0))
                        {
                            EPField prm = prms[fld.Name];
                            if (prm!=null)
                            {
                                // DBNull.Value makes Execute bind the parameter as SQL NULL.
                                prm.Value = System.DBNull.Value;
                                propDescs[ID_Parms].objProperty.setProperty(prms);
                            }
                        }
                    }
                    break;
                }
            }
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// Init must run before Load so the descriptors exist for the serializer to fill.
        /// </summary>
        protected DataUpdator(SerializationInfo info, StreamingContext context)
        {
            Init();
            clsPerformerSerializer ser = new clsPerformerSerializer(this);
            ser.Load(info,context);
        }

        /// <summary>
        /// Replays change propagation in index order for every property except Name (index 0).
        /// Database (1) feeds the command, the passwords and account (2 to 4) reach the connection,
        /// and Command (5) rebuilds Parameters, keeping stored values when the counts match, then
        /// writes its connection back to Database.
        /// </summary>
        public void OnDeserialize()
        {
            bool bReload = false;
            IPerformer obj = this;
            for (int i = 1; i < DataUpdator.PropertyCount; i++ )
                obj.OnPropertyChange(i,null, ref bReload);

            this.bLoaded = true;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            clsPerformerSerializer ser = new clsPerformerSerializer(this);
            ser.Save(info,context);
        }

        #endregion

        #region IInstProps Members

        /// <summary>
        /// Writes InstanceName back into the Name property and marks the object as loaded.
        /// </summary>
        public void setDefault()
        {
            string name = ((Iepid)this).InstanceName;
            propDescs[ID_Name].objProperty.setProperty(name);
            bLoaded = true;
        }

        #endregion

        /// <summary>
        /// The getter returns entry 0 of the type table; the setter only replaces the static
        /// TYPENAME field.
        /// </summary>
        public string StaticTypeName
        {
            get {return clsAppGlobals.objUIText.GetText(objUIType,0);}
            set {DataUpdator.TYPENAME = value;}
        }
        public string StaticCategory
        {
            get
            {
                return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes,5);
            }
        }
        public string StaticParentCategory
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// The getter returns entry 1 of the type table; the setter only replaces sDesc.
        /// </summary>
        public string StaticDescription
        {
            get {return clsAppGlobals.objUIText.GetText(objUIType,1);}
            set {DataUpdator.sDesc = value;}
        }

        public int ParentID
        {
            get {return nParentID;}
            set {nParentID = value;}
        }
        #region Iepid Members

        /// <summary>
        /// Returns the shared default icon while no instance image is set; setting null brings that
        /// fallback back.
        /// </summary>
        public Image ImageIcon
        {
            get 
            {
                if (instImg!=null)
                    return instImg;
                else
                    return DefImg;
            }
            set
            {
                instImg = value;
            }
        }

        /// <summary>
        /// Returns an empty string when Name holds null. The setter writes Name directly, without
        /// OnPropertyChange, and marks the object changed at design time.
        /// </summary>
        public string InstanceName
        {
            get
            {
                object obj = propDescs[ID_Name].objProperty.getCoreValue();
                if (obj == null) return "";
                return obj.ToString();
            }
            set
            {
                propDescs[ID_Name].objProperty.setProperty(value);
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

        public void OnModeChange(bool bRun)
        {
        }


		/// <summary>
		/// Closes the command's connection when the component shuts down, whether or not Execute
		/// opened it.
		/// </summary>
		public void OnClosing()
		{
			CloseConnections();
		}


		public void OnSetMethodParameter(clsMethod Method)
		{
		}

        /// <summary>
        /// Always returns Cancel, so no extra parameter dialog is offered for actions.
        /// </summary>
        public System.Windows.Forms.DialogResult SetActionParameters(clsMethod Method,clsAction objAct)
        {
            return DialogResult.Cancel;
        }

		public void setRunData(string dataName, object data)
		{
		}
		public object getRunData(string dataName)
        {
            return null;
        }
        
        #endregion

        public void OnLanguageChange()
        {
        }                    

        public void OnRebindData()
        {
        }

        #endregion
	}
}
