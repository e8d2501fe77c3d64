/*
 * Wraps a database SELECT query as a designer performer. The query, credentials, parameters and
 * field lists are kept in numbered property descriptors, and rows are filled into a DataSet
 * through an OLE DB, SQL Server or ODBC adapter picked from the query's server type. reconnect
 * builds the adapter and select command, doQuery fills the table, and Requery selects row 0 and
 * raises the query and row-change notifications. The property indexer copies the row named by the
 * RowIndex property into the Fields list and caches that row in nRowIndex. Script actions reach
 * DO, which dispatches on the static method table, and queries run only after setDefault or
 * OnDeserialize sets bLoaded.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Resources;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.Odbc;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Serialization goes through GetObjectData and the protected constructor, and both hand the
	/// work to clsPerformerSerializer.
	/// </summary>
	[Serializable()]
	public class DataQuery : IPerformer, Iepid, IProperties, ISerializable, IUIResource, IJet, IDataBinder, IDeserialize2, EPTable
	{
		private const short VERSION = 1;
		/// <summary>
		/// Name of the filled table inside the data set. reconnect sets it from the query's
		/// QueryName, doQuery fills under it, GetDataSource looks the table up by it, and
		/// LinkToTable renames its copy to it.
		/// </summary>
		protected string TableName = "";
		protected EPDataSet dataSet = null;
		protected OleDbDataAdapter daOle = null;
		protected SqlDataAdapter daSql = null;
		protected OdbcDataAdapter daOdbc = null;
		/// <summary>
		/// Index of the row last copied into the Fields list, or -1 when no row is copied. The
		/// indexer compares it with the RowIndex property to decide whether to copy again, so
		/// setting it to -1 forces the next read of Fields to refresh and raise the row-change
		/// notifications.
		/// </summary>
		private int nRowIndex = -1;
		protected bool bLoaded = false;
		/// <summary>
		/// True once the FieldIsNull flags have been rebuilt for the row in nRowIndex. It is
		/// cleared whenever a new row is copied, so the flags are recomputed once per row.
		/// </summary>
		protected bool bNullRenewed = false;
		/// <summary>
		/// True only while OnRowIndexChange handlers and the RowChange event are running.
		/// RowChanging exposes it so bound performers can tell that a change started here.
		/// </summary>
		protected bool bRowChanging = false;

		private int	nParentID = 0;
		private System.Drawing.Image instImg = null;
		private int nID = 0;

		//events list
		public const int IDE_Query = 101;
		/// <summary>
		/// Event IDs run in sequence from 101, so EventIDtoIndex turns them into slots 0 to 3 of
		/// EPevents, EventNames and EventDescs by subtracting IDE_Query.
		/// </summary>
		public const int IDE_RowChange = 102;
		private const int IDE_PassLast = 103;
		private const int IDE_PassFirst = 104;
		private static short eventCount = 4;
		/// <summary>
		/// Per-instance event slots that initEvents fills with the four clsEPEvent objects.
		/// SetEventObject can put another IEvent into a slot.
		/// </summary>
		private IEvent [] EPevents = new IEvent[eventCount];
		private clsEPEvent eQuery = new clsEPEvent(IDE_Query);
		private clsEPEvent eRowChange = new clsEPEvent(IDE_RowChange);
		private clsEPEvent ePassLast = new clsEPEvent(IDE_PassLast);
		private clsEPEvent ePassFirst = new clsEPEvent(IDE_PassFirst);
		private static string[] EventNames = new string[eventCount];
		private static string[] EventDescs = new string[eventCount];

		private IEPUIDesigner grpOwner = null;
		/// <summary>
		/// Set only at design time, by OnPropertyChange and the Changed setter.
		/// </summary>
		private bool bDirty = false;

		#region actions
		/// <summary>
		/// Method IDs double as indexes into objMethods and into the method UI text tables, so they
		/// must stay dense from 0 to MethodCount - 1.
		/// </summary>
		private const int IDM_SetProp = 0;
		private const int IDM_ReConnect = 1;
		private const int IDM_ReQuery = 2;
		private const int IDM_SetParm = 3;
		private const int IDM_AssignActs = 4;
		private const int IDM_ClearData = 5;
		private const int IDM_Execute = 6;
		private const int IDM_SetParmNull = 7;
		private const int IDM_DelFilter = 8;
		private const int IDM_ANDFilter = 9;
		private const int IDM_ORFilter = 10;
		private const int IDM_Next = 11;
		private const int IDM_Back = 12;
		private const int IDM_Last = 13;
		private const int IDM_First = 14;
		private const int IDM_Search = 15;
		private const int MethodCount = 16;
		/// <summary>
		/// Static, so every instance shares it. getMethod points each entry's owner at the instance
		/// that calls it.
		/// </summary>
		private static clsMethod[] objMethods = new clsMethod[MethodCount];
		#endregion

		#region properties
		/// <summary>
		/// Property IDs index propDescs, PROPNames and PROPDescs. ID_Loop is private, so outside
		/// code reaches it only through its index.
		/// </summary>
		public const short ID_Name = 0;
		public const short ID_DBPassword = 1;
		public const short ID_UserPass = 2;
		public const short ID_UserAccount = 3;
		public const short ID_Query = 4;
		public const short ID_Fields = 5;
		public const short ID_Parms = 6;
		public const short ID_RowCount = 7;
		public const short ID_CurRowIndex = 8;
		public const short ID_IsNull = 9;
		public const short ID_SearchFound = 10;
		private const short ID_Loop = 11;

		private const short PropertyCount = 12;
		/// <summary>
		/// Twelve entries, since IDM_Back equals 12: one for each property ID from 0 to 11.
		/// OnDeserialize, OnPropertyChange and InitUIRes also use IDM_Back as their upper bound for
		/// properties.
		/// </summary>
		private static string[] PROPNames = new string[IDM_Back];
		private static string[] PROPDescs = new string[IDM_Back];
		/// <summary>
		/// Per-instance descriptors that hold each property's value. The indexer recomputes
		/// RowCount, Fields, FieldIsNull and SearchFound each time they are read instead of storing
		/// them once.
		/// </summary>
		private clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];
		#endregion

		private static string TYPENAME = "DataQuery";
		private static string sDesc = "A DataQuery contains a database query for getting records from a database. Usually this performer is used as data source for other performers, i.e. a chart";
		private static System.Drawing.Image DefImg = null;
		/// <summary>
		/// Category number given to every clsUIMessages table that InitUIRes creates.
		/// </summary>
		private const ushort CatID = 36;

		/// <summary>
		/// Raised after each successful query and after LinkToTable. IDataBinder clients subscribe
		/// through SetOnQuery and RemoveOnQuery.
		/// </summary>
		public event System.EventHandler OnRequery;
		public event System.EventHandler OnObjectReady;
		public event fnOnRowIndexChange OnRowIndexChange;

		/// <summary>
		/// Builds the per-instance property descriptors and event slots. No database work happens
		/// until bLoaded is set and the query is reset.
		/// </summary>
		public DataQuery()
		{
			Init();
		}

		/// <summary>
		/// Loads the default icon, then fills the name tables and the method table before InitUIRes
		/// runs. InitUIRes reads PROPNames, EventNames and objMethods to seed its default texts,
		/// and reading MethodName from an empty objMethods slot would throw.
		/// </summary>
		static DataQuery()
		{
			System.Resources.ResourceManager res = new ResourceManager(typeof(FRMRES));
			DataQuery.DefImg = (Bitmap)res.GetObject("picQuery.Image");

			initPropertyNames();
			initMethodEventNames();
			DataQuery.InitUIRes();
		}

		private bool bSerialized = false;
		/// <summary>
		/// Shared by the public constructor and the deserialization constructor. The descriptors
		/// must exist before the serializer loads values into them.
		/// </summary>
		private void Init()
		{
			initPropertyTypes();
			initEvents();
		}

		/// <summary>
		/// Fills the static event text tables and builds each clsMethod with its parameter count
		/// and parameter descriptors. Descriptors created here have no owner; getMethod assigns the
		/// calling instance on each call.
		/// </summary>
		private static void initMethodEventNames()
		{
			EventNames[0] = "Query";
			EventDescs[0] = "Occurs on querying the database and get data back.";

			EventNames[1] = "RowChange";
			EventDescs[1] = "Occurs on another row of record becomes the current row (RowIndex property changes).";

			EventNames[2] = "PassLast";
			EventDescs[2] = "Occurs when the current record is at the last row and the MoveNext method is called. After this event occurs if the Loop property is True then the first row becomes the current record; if the Loop property is False then the last row is still the current record.";

			EventNames[3] = "PassFirst";
			EventDescs[3] = "Occurs when the current record is at the first row and the MoveBack method is called. After this event occurs if the Loop property is True then the last row becomes the current record; if the Loop property is False then the first row is still the current record.";

			//----------------------------
			//methods list
			objMethods[IDM_SetProp] = new clsMethodSetProp(
				"Set property", "Change the property of this object", IDM_SetProp, 2);
			objMethods[IDM_SetProp].setParamDesc(0, "Property", "The property to change");
			// The Property parameter offers only this performer's own properties
			// (bRestrictToOwner) and cannot be edited in place.
			clsPropPerformerPropDesc propObjProps = new clsPropPerformerPropDesc();
			propObjProps.bRestrictToOwner = true;
			propObjProps.nAttributes = 2;
			propObjProps.bAllowInPlaceEdit = false;
			objMethods[IDM_SetProp].setParameterType(0, propObjProps );
			objMethods[IDM_SetProp].setParamDesc(1, "Value", "The value to set the property to");
			objMethods[IDM_SetProp].setParameterType(1, new clsPropertyDesc());

			objMethods[IDM_ReQuery] = new clsMethod(
				"ReQuery", "Query the database to get the data. You may call this method after changing filter parameters to get new query result.", IDM_ReQuery, 0);

			objMethods[IDM_ReConnect] = new clsMethod(
				"ReConnect", "Re-connect to the database and query the database to get the data. You may call this method after setting user account and password for the database.", IDM_ReConnect, 0);

			objMethods[IDM_SetParm] = new clsMethod(
				"SetParameter", "Set value for the query parameter.", IDM_SetParm, 2);
			objMethods[IDM_SetParm].setParamDesc(0, "Parameter", "The parameter to set");
			PropFieldDesc propFld = new PropFieldDesc();
			objMethods[IDM_SetParm].setParameterType(0, propFld );
			objMethods[IDM_SetParm].setParamDesc(1, "Value", "The value to be set to the parameter");
			objMethods[IDM_SetParm].setParameterType(1, new clsPropertyDesc());

			objMethods[IDM_AssignActs] = new clsMethod(
				"AssignActions", "Assign actions to an event.", 4, 2);
			objMethods[IDM_AssignActs].setParamDesc(0, "Event", "The event to assign the actions to.");
			// The Event parameter's default value names the Query event of a performer whose
			// control and page IDs are 0.
			clsEventID e = new clsEventID();
			clsPerformer p = new clsPerformer();
			p.ControlID = 0;
			p.PageID = 0;
			e.EventID = DataQuery.IDE_Query;
			e.EventOwner = p;
			clsPropEventDesc ep = new clsPropEventDesc(0, false, e );
			ep.bWritableEvent = false;
			objMethods[IDM_AssignActs].setParameterType(0, ep );
			objMethods[IDM_AssignActs].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
			objMethods[IDM_AssignActs].setParameterType(1, new clsPropActionsDesc(1, false, null) );

			objMethods[IDM_ClearData] = new clsMethod(
				"ClearData", "Remove all data.", IDM_ClearData, 0);

			objMethods[IDM_Execute] = new clsMethod(
				"BatchExecute", "Execute actions on all rows. It goes from the first row to the last row, select each row and executes the actions.", IDM_Execute, 1);
			objMethods[IDM_Execute].setParamDesc(0, "Actions", "The actions to be executed for every row.");
			objMethods[IDM_Execute].setParameterType(0, new clsPropActionsDesc() );

			objMethods[IDM_SetParmNull] = new clsMethod(
				"SetParameterToNull", "Set the value of the SQL command parameter to null.", IDM_SetParmNull, 1);
			objMethods[IDM_SetParmNull].setParamDesc(0, "Parameter", "The parameter to set");
			propFld = new PropFieldDesc();
			objMethods[IDM_SetParmNull].setParameterType(0, propFld );

			objMethods[IDM_DelFilter] = new clsMethod(
				"RemoveFilters", "Remove all filters. All filters are defined in WHERE clause of a SQL SELECT statement.", IDM_DelFilter, 0);

			objMethods[IDM_ANDFilter] = new clsMethod(
				"AddFilterAsAND", "Add a filter to the WHERE clause of the SQL SELECT statement. The new filter is a logic AND with the existing filters.", IDM_ANDFilter, 1);
			objMethods[IDM_ANDFilter].setParamDesc(0, "Filter",
				"This is a string representing the filter. For example LastName='Mike'. For syntax of filter (WHERE clause of a SQL SELECT statement) refer to your database engine documents.");
			objMethods[IDM_ANDFilter].setParameterType(0, new clsPropertyDesc(0, false, ""));

			objMethods[IDM_ORFilter] = new clsMethod(
				"AddFilterAsOR", "Add a filter to the WHERE clause of the SQL SELECT statement. The new filter is a logic OR with the existing filters.", IDM_ORFilter, 1);
			objMethods[IDM_ORFilter].setParamDesc(0, "Filter",
				"This is a string representing the filter. For example LastName='Mike'. For syntax of filter (WHERE clause of a SQL SELECT statement) refer to your database engine documents.");
			objMethods[IDM_ORFilter].setParameterType(0, new clsPropertyDesc(0, false, ""));

			objMethods[IDM_Next] = new clsMethod(
				"MoveNext", "Go to the next record.", IDM_Next, 0);

			objMethods[IDM_Back] = new clsMethod(
				"MoveBack", "Go to the previous record.", IDM_Back, 0);

			objMethods[IDM_Last] = new clsMethod(
				"MoveLast", "Go to the last record.", IDM_Last, 0);

			objMethods[IDM_First] = new clsMethod(
				"MoveFirst", "Go to the first record.", IDM_First, 0);

			// Search takes four parameters. DO reads the fourth, CaseSensitive, only when the
			// action carries more than three parameters, and otherwise searches case-sensitively.
			objMethods[IDM_Search] = new clsMethod(
				"Search", "Locate record by a field value and set the located record to be the current record.", IDM_Search, 4);
			objMethods[IDM_Search].setParamDesc(0, "Field", "The field to search");
			objMethods[IDM_Search].setParameterType(0, new PropFieldDesc() );

			objMethods[IDM_Search].setParamDesc(1, "Value", "The value to search for");
			objMethods[IDM_Search].setParameterType(1, new clsPropertyDesc() );
			objMethods[IDM_Search].setParamDesc(2, "CompareLogic",
				"The comparing logic between Field and Value. Equal: Field=Value; "
				+ "BeginWith: Field begins with Value; Contains: Field contains Value; "
				+ "Included: Field is included inside Value; Larger: Field is larger than Value");
			objMethods[IDM_Search].setParameterType(2, new PropLogicTypeDesc() );

			objMethods[IDM_Search].DefineParameter(3, "CaseSensitive",
				"It determines whether the search is case-sensitive when doing text search. True for case-sensitive search; False for case-insensitive search.",
				new clsPropBoolDesc(3, false, true));
		}

		/// <summary>
		/// Example: 101 gives 0, 104 gives 3, and 100 or 105 give -1. Callers treat -1 as "no such
		/// event".
		/// </summary>
		public static int EventIDtoIndex(int ID)
		{
			int nIndex = ID - IDE_Query;
			if (nIndex >= 0 && nIndex < eventCount)
				return nIndex;
			else
				return -1;
		}

		/// <summary>
		/// The index is a slot from 0 to 3. An index outside that range throws
		/// IndexOutOfRangeException.
		/// </summary>
		public void SetEventObject(int index, IEvent ev)
		{
			EPevents[index] = ev;
		}

		/// <summary>
		/// Each event that implements IEvent2 gets this instance as its owner, so its handlers can
		/// reach the performer.
		/// </summary>
		private void initEvents()
		{
			EPevents[0] = eQuery;
			EPevents[1] = eRowChange;
			EPevents[2] = ePassLast;
			EPevents[3] = ePassFirst;

			for ( int i = 0; i < EPevents.Length; i++ )
			{
				IEvent2 ev2 = EPevents[i] as IEvent2;
				if ( ev2 != null )
					ev2.Owner = this;
			}
		}

		/// <summary>
		/// Writes a value into the live select command and into the Parameters property. Command
		/// parameters are matched by position against q.paramMap. For every index below both the
		/// command's parameter count and the map count where the map entry has fld's name, fld
		/// takes the value (null becomes DBNull) and that value is copied into the command
		/// parameter. A name used at several positions therefore updates each one. Example: with
		/// the map [City, Year, City] and fld City, positions 0 and 2 change. The next Fill uses
		/// the new values without rebuilding the command.
		/// </summary>
		private void setParameter(EPField fld, object v)
		{
			EPQuery q = propDescs[ID_Query].objProperty.getCoreValue() as EPQuery;
			int nCount = 0;
			byte iType = 0;
			// bFlag first means a query exists, then means an adapter with a select command exists
			// for the query's server type. If neither holds, only the Parameters property is
			// updated below.
			bool bFlag = ( q != null );
			if ( bFlag )
			{
				iType = q.ServerType;
				bFlag = false;
				switch ( iType )
				{
					case dbTypes.OLEDB:
						if ( daOle != null && daOle.SelectCommand != null )
						{
							nCount = daOle.SelectCommand.Parameters.Count;
							bFlag = true;
						}
						break;
					case dbTypes.MSSQL:
						if ( daSql != null && daSql.SelectCommand != null )
						{
							nCount = daSql.SelectCommand.Parameters.Count;
							bFlag = true;
						}
						break;
					case dbTypes.ODBC:
						if ( daOdbc != null && daOdbc.SelectCommand != null )
						{
							nCount = daOdbc.SelectCommand.Parameters.Count;
							bFlag = true;
						}
						break;
				}
			}
			if ( bFlag )
			{
				int nMapCount = 0;
				if ( q.paramMap != null )
					nMapCount = q.paramMap.Count;
				for ( int i=0; i<nCount; i++ )
				{
					if ( i >= nMapCount )
						break;
					if ( q.paramMap[i].Name == fld.Name )
					{
						if ( v == null || v == DBNull.Value )
							fld.Value = DBNull.Value;
						else
							fld.SetValue( v );
						switch ( iType )
						{
							case dbTypes.OLEDB:
								daOle.SelectCommand.Parameters[i].Value = fld.Value;
								break;
							case dbTypes.MSSQL:
								daSql.SelectCommand.Parameters[i].Value = fld.Value;
								break;
							case dbTypes.ODBC:
								daOdbc.SelectCommand.Parameters[i].Value = fld.Value;
								break;
						}
					}
				}
			}
			// The Parameters property keeps the value too. The entry is found by name, and the
			// list is written back so the property holds the new value; an unknown name leaves it
			// unchanged.
			FieldList prarms = propDescs[ID_Parms].objProperty.getCoreValue() as FieldList;
			if ( prarms != null && prarms.Count > 0 )
			{
				EPField f = prarms[ fld.Name ];
				if ( f != null )
				{
					if ( v == null || v == DBNull.Value )
						f.Value = DBNull.Value;
					else
						f.Value = v;
					propDescs[ID_Parms].objProperty.setProperty( prarms );
				}
			}
		}

		/// <summary>
		/// Empties the data set, sets every field value to null and resets the row cache, so the
		/// next read of Fields copies again. The RowIndex property itself is not changed here.
		/// </summary>
		private void cleardata()
		{
			nRowIndex = -1;
			if ( dataSet != null && dataSet.ds != null )
				dataSet.ds.Tables.Clear();
			FieldList flds = propDescs[ID_Fields].objProperty.getCoreValue() as FieldList;
			if ( flds != null )
			{
				for ( int i=0, c=flds.Count; i<c; i++ )
					flds[i].Value = null;
			}
		}

		/// <summary>
		/// Runs one task once per row. The task is loaded through the global OnLoadEventHandler,
		/// called with bIsTask negated as in AssignActions. Then, for rows 0 to n-1, the RowIndex
		/// property is set to the row before the task runs with the triggering event's sender and
		/// arguments. If there is no table, no handler or no task, nothing runs.
		/// </summary>
		protected void actOnAll(clsPerformerActions acts, object sender, EPSTDEventArgs e)
		{
			if ( dataSet != null && dataSet.ds != null && dataSet.ds.Tables.Count > 0
				&& clsAppGlobals.OnLoadEventHandler != null )
			{
				clsTask t = clsAppGlobals.OnLoadEventHandler( ! acts.bIsTask, acts.ActionID );
				if ( t != null )
				{
					nRowIndex = -1;
					for ( int n = dataSet.ds.Tables[0].Rows.Count, i = 0; i < n; i++ )
					{
						propDescs[ID_CurRowIndex].objProperty.setProperty( i );
						// Sleep(0) gives up the rest of the thread's time slice between rows.
						System.Threading.Thread.Sleep( 0 );
						clsTask.OnExecuteTask( t, sender, e, e.EventID, null );
					}
				}
			}
		}

		/// <summary>
		/// Used as the picker callback for the parameter of SetParameter and SetParameterToNull. It
		/// returns true, with retValue set to the chosen parameter, only when the query has
		/// parameters and the dialog closes with OK.
		/// </summary>
		public bool showSelParamDialog(System.Windows.Forms.Form frmOwner, ref object retValue)
		{
			EPQuery q = propDescs[ID_Query].objProperty.getCoreValue() as EPQuery;
			if ( q != null && q.Parameters != null && q.Parameters.Count > 0 )
			{
				dlgSelParam dlg = new dlgSelParam();
				dlg.LoadData( q.Parameters );
				EPField fld = retValue as EPField;
				if ( fld != null )
					dlg.SetSelection( fld );
				if ( clsAppGlobals.ShowModule( dlg, frmOwner ) == DialogResult.OK )
				{
					retValue = dlg.objRet;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the inner System.Data.DataSet, or null when no EPDataSet exists, as is the case
		/// after OnClosing.
		/// </summary>
		public System.Data.DataSet GetDateSet()
		{
			if ( dataSet != null )
				return dataSet.ds;
			return null;
		}

		/// <summary>
		/// Returns the first table of the data set, or null when there is no data set or it has no
		/// tables.
		/// </summary>
		public System.Data.DataTable GetTable()
		{
			if ( dataSet != null && dataSet.ds != null && dataSet.ds.Tables.Count > 0 )
				return dataSet.ds.Tables[0];
			return null;
		}

		#region EPTable Members

		/// <summary>
		/// Takes a copy of t (a table belongs to one data set only) as the query's rows, makes its
		/// first row current and tells the bound performers, as a requery does.
		/// </summary>
		public void LinkToTable(DataTable t)
		{
			DataTable tbl = t.Copy();
			// Renamed to TableName so that GetDataSource, which looks the table up by name, finds
			// it.
			tbl.TableName = this.TableName;
			this.dataSet = new EPDataSet();
			this.dataSet.ds = new System.Data.DataSet( "DataSource");
			this.dataSet.ds.Tables.Add( tbl );
			this.nRowIndex = -1;
			// Row 0 becomes current when the copied table has rows, and -1 otherwise, the same
			// choice Requery makes.
			propDescs[ID_CurRowIndex].objProperty.setProperty( tbl.Rows.Count > 0 ? 0 : -1 );
			EventArgs oCause = new EventArgs();
			if ( OnRequery != null )
				OnRequery(this, oCause);
			eQuery.epHandler(this, oCause);
			// Refreshes Fields from the new row, or notifies binders with a null row when the
			// table is empty.
			FireOnRowIndexChange();
		}

		/// <summary>
		/// Returns the column ordinal only when the column exists and its type is byte[] (isBinary
		/// true) or string (isBinary false). Example: asking for a string column with isBinary true
		/// gives -1.
		/// </summary>
		public int GetBlobFieldIndex(string fieldName, bool isBinary)
		{
			DataTable tbl = GetTable();
			if ( tbl != null && tbl.Columns.Contains( fieldName ) )
			{
				DataColumn c = tbl.Columns[fieldName];
				if ( c.DataType == ( isBinary ? typeof(byte[]) : typeof(string) ) )
					return c.Ordinal;
			}
			return -1;
		}
		#endregion

		/// <summary>
		/// The query's own field list, or null when the Query property holds no EPQuery. parseQuery
		/// publishes this same list as the Fields property.
		/// </summary>
		public FieldList Fields
		{
			get
			{
				EPQuery q = propDescs[ID_Query].objProperty.getCoreValue() as EPQuery;
				if ( q != null )
					return q.Fields;
				return null;
			}
		}

		/// <summary>
		/// Design-time editor for Fields and FieldIsNull. On OK the chosen list replaces both the
		/// query's Fields and the Fields property value; retValue is not used.
		/// </summary>
		public bool showFieldsDialog(System.Windows.Forms.Form frmOwner, ref object retValue)
		{
			EPQuery q = propDescs[ID_Query].objProperty.getCoreValue() as EPQuery;
			if ( q != null && q.Fields != null && q.Fields.Count > 0 )
			{
				dlgPropFields dlg = new dlgPropFields();
				dlg.LoadData( q );
				if ( clsAppGlobals.ShowModule( dlg, frmOwner ) == DialogResult.OK )
				{
					q.Fields = dlg.fields;
					propDescs[ID_Fields].objProperty.setProperty( dlg.fields );
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// On OK the edited list replaces the query's Parameters and is stored as the Parameters
		/// property's type and value. It returns false when the query has no parameters to edit.
		/// </summary>
		public bool showParamsFieldsDialog(System.Windows.Forms.Form frmOwner, ref object retValue)
		{
			EPQuery q = propDescs[ID_Query].objProperty.getCoreValue() as EPQuery;
			if ( q != null )
			{
				FieldList prarms = q.Parameters;
				if ( prarms != null && prarms.Count > 0 )
				{
					dlgPropParams dlg = new dlgPropParams();
					dlg.LoadData( prarms );
					if ( clsAppGlobals.ShowModule( dlg, frmOwner ) == DialogResult.OK )
					{
						q.Parameters = dlg.fields;
						propDescs[ID_Parms].objProperty.setTypeAndValue( dlg.fields );
						return true;
					}
				}
			}
			return false;
		}

		#region IPerformer Members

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

		public IEvent getEventByIndex(int Index)
		{
			if (Index >= 0 && Index < EPevents.Length)
			{
				return EPevents[ Index ];
			}
			return null;
		}

		/// <summary>
		/// objMethods is static and shared by all instances. Each call therefore points the chosen
		/// method and each of its parameter descriptors at this instance and reloads its localized
		/// name and description. The returned object stays tied to whichever instance called last.
		/// For the two set-parameter methods, parameter 0 gets a new PropFieldDesc whose picker is
		/// this instance's showSelParamDialog, so it lists this query's parameters.
		/// </summary>
		public clsMethod getMethod(int index)
		{
			if ( index >= 0 && index < objMethods.Length )
			{
				if ( index == IDM_SetParm || index == IDM_SetParmNull ) //set parameter
				{
					PropFieldDesc propFld = new PropFieldDesc();
					propFld.SetOwner( this );
					propFld.ShowFieldsDialog = new fnShowSelectionDialog(showSelParamDialog);
					objMethods[index].setParameterType(0, propFld );
				}
				objMethods[index].owner = this;
				for ( int i=0; i<objMethods[index].ParamCount; i++ )
					objMethods[index].getParameterType(i).SetOwner(this);
				objMethods[index].SetDescription(
					clsAppGlobals.objUIText.GetText( objUIMethod, (ushort)index),
					clsAppGlobals.objUIText.GetText( objUIMethodDesc, (ushort)index));
				return (clsMethod)objMethods[index];
			}
				return null;
		}

		public void OnModeChange(bool bRun)
		{
		}

		public void setRunData(string dataName, object data)
		{
		}

		public int ParentID
		{
			get{ return nParentID; }
			set{ nParentID = value;}
		}

		/// <summary>
		/// Replays OnPropertyChange for property IDs 1 through 11 so that stored credentials and
		/// lists are pushed into the query. While bLoaded is still false during the replay, the
		/// Query, Fields and Parameters cases skip resetQuery. bLoaded is set afterwards, and a
		/// single resetQuery then connects and runs the query.
		/// </summary>
		public void OnDeserialize()
		{
			IPerformer ipt = this;
			bool bReload = false;
			for ( int i=ID_DBPassword; i<IDM_Back; i++ )
				ipt.OnPropertyChange(i, null, ref bReload);
			bLoaded = true;
			resetQuery();
		}

		/// <summary>
		/// Maps the ID to a slot and returns the localized text from the event name table. Unknown
		/// IDs give null.
		/// </summary>
		public string getEventNameByID(int eventID)
		{
			int nIndex = EventIDtoIndex(eventID);
			if (nIndex >= 0 && nIndex < EventNames.Length)
				return clsAppGlobals.objUIText.GetText( objUIEvent, (ushort)nIndex );
			else
				return null;
		}

		//===================================================

		public void OnClosing()
		{
			// CloseConnections reaches the connections through the adapters, so it runs before
			// they are dropped. Dropping dataSet makes GetDateSet and GetTable return null until
			// the next reconnect.
			CloseConnections();
			daOle = null;
			daSql = null;
			daOdbc = null;
			dataSet = null;
		}

		public void OnLanguageChange()
		{
		}

		//======================================================

		public string getEventDescByID(int eventID)
		{
			int nIndex = EventIDtoIndex(eventID);
			if (nIndex >= 0 && nIndex < EventDescs.Length)
				return clsAppGlobals.objUIText.GetText( objUIEventDesc, (ushort)nIndex);
			else
				return null;
		}

		public void OnSetMethodParameter(clsMethod Method)
		{
		}

		public object getRunData(string dataName)
		{
				return null;
		}

		/// <summary>
		/// Marks the performer as loaded, so that later changes to Query, Fields or Parameters
		/// reset the query.
		/// </summary>
		public void setDefault()
		{
			string name = ((Iepid)this).InstanceName;
			propDescs[ ID_Name ].objProperty.setProperty(name);
			bLoaded = true;
		}

		//===============================================

		public DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
		{
			return DialogResult.Retry;
		}

		//=============================================

		public void OnRebindData()
		{
		}

		//=============================================
		public short Version { get{ return VERSION; } }

		public int getEventCount()
		{
			return eventCount;
		}

		//=========================================
		public IEvent getEventByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);
			if (index >= 0 && index < EPevents.Length)
			{
				return EPevents[ index ];
			}
			return null;
		}

		public int getMethodCount()
		{
			return MethodCount;
		}

		#region "DO" - the action performer
		/// <summary>
		/// Runs one script action by its method ID. Any exception from a case is reported through
		/// NotifyException instead of being passed up, so a failing action keeps whatever state it
		/// had already changed.
		/// </summary>
		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
			try
			{
				switch(objAction.nMethodID)
				{

					case IDM_SetProp: //set property
					{
						// The first parameter names the property and its additional ID. The second
						// supplies the value, read with that additional ID so a multi-valued
						// property gets the right entry. The call goes through
						// IProperties.setProperty, so OnPropertyChange runs when the value
						// changes.
						clsPropPerformerProp objProp = objAction.methodParams[0] as clsPropPerformerProp;
						clsPerformerProp propVal = objAction.methodParams[0].getValue() as clsPerformerProp;
						if ( propVal != null && objProp != null )
						{
							( (IProperties) this ).setProperty( propVal.PropertyID, propVal.AdditionalID, objAction.methodParams[1].getCoreValue(propVal.AdditionalID));
						}
					}
						break;
					case IDM_ReQuery://requery
						this.Requery();
						break;
					case IDM_ReConnect://reconnect
						// Closes everything, rebuilds the adapter and command, and queries again.
						this.resetQuery();
						break;
					case IDM_SetParm://set parm
					{
						EPField oFld = objAction.methodParams[0].getValue() as EPField;
						if ( oFld != null )
						{
							object o = objAction.methodParams[1].getCoreValue();
							// Only the parameter is changed and the command is not rebuilt, so a
							// later ReQuery fills using the new value.
							this.setParameter(oFld, o);
						}
					}
						break;
					case IDM_AssignActs:
					{
						clsEventID eid = objAction.methodParams[0].getCoreValue() as clsEventID;
						if ( eid != null )
						{
							clsPerformerActions acts = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
							if ( acts != null )
							{
								// Replaces the task bound to the chosen event with one loaded from
								// the given actions. Nothing changes when the global loader is not
								// set or the event ID is unknown.
								IEvent evts = ( (IPerformer) this ).getEventByID( eid.EventID );
								if ( evts != null && clsAppGlobals.OnLoadEventHandler != null)
								{
									clsTask t = clsAppGlobals.OnLoadEventHandler( ! acts.bIsTask, acts.ActionID);
									evts.getBaseEvent().setTask( t );
								}
							}
						}
					}
						break;
					case IDM_ClearData://clear data
						//reset rowindex
						cleardata();
						break;
					case IDM_Execute://action repeater
					{
						clsPerformerActions o = objAction.methodParams[0].getValue() as clsPerformerActions;
						if ( o != null )
							actOnAll(o, sender, e);
					}
						break;
					case IDM_SetParmNull://set parameter to null
					{
						EPField oFld = objAction.methodParams[0].getValue() as EPField;
						if ( oFld != null )
						{
							this.setParameter(oFld, DBNull.Value);
						}
					}
						break;
					case IDM_DelFilter://remove filters
					{
						// Clears the WHERE text only when it is non-empty. Like the add-filter
						// cases, it closes and drops the adapters. The next Requery then finds no
						// adapter in doQuery, falls back to reconnect, and builds a select command
						// from the updated query. Nothing is queried again here.
						PropQueryDesc oQP = this.propDescs[ID_Query] as PropQueryDesc;
						oQP.objProperty.getValue();
						EPQuery oQuery = PropQuery.ToEPQuery( oQP.objProperty.getCoreValue() );
						if ( oQuery.Where.Length > 0 )
						{
							oQuery.Where = "";
							oQP.objProperty.setTypeAndValue( oQuery );
							this.CloseConnections();
						}
					}
						break;
					case IDM_ANDFilter://add filter as AND
					{
						// Each filter is wrapped in parentheses and joined with AND to the
						// existing WHERE text. Example: an empty Where plus "A=1" gives " (A=1)";
						// adding "B=2" as AND then gives " (A=1) AND  (B=2)". An empty filter
						// string is ignored.
						string s = clsProperty.ToString(objAction.methodParams[0].getCoreValue());
						if ( s.Length > 0 )
						{
							PropQueryDesc oQP = this.propDescs[ID_Query] as PropQueryDesc;
							oQP.objProperty.getValue();
							EPQuery oQuery = PropQuery.ToEPQuery( oQP.objProperty.getCoreValue() );
							if ( oQuery.Where.Length > 0 )
							{
								oQuery.Where += " AND ";
							}
							oQuery.Where += " (";
							oQuery.Where += s;
							oQuery.Where += ")";
							oQP.objProperty.setTypeAndValue( oQuery );
							this.CloseConnections();
						}
					}
						break;
					case IDM_ORFilter://add filter as OR
					{
						// Same as AddFilterAsAND but joined with OR. Existing terms are not
						// regrouped, so mixing the two follows SQL's rule that AND binds before
						// OR. Example: " (A=1) AND  (B=2) OR  (C=3)".
						string s = clsProperty.ToString(objAction.methodParams[0].getCoreValue());
						if ( s.Length > 0 )
						{
							PropQueryDesc oQP = this.propDescs[ID_Query] as PropQueryDesc;
							oQP.objProperty.getValue();
							EPQuery oQuery = PropQuery.ToEPQuery( oQP.objProperty.getCoreValue() );
							if ( oQuery.Where.Length > 0 )
							{
								oQuery.Where += " OR ";
							}
							oQuery.Where += " (";
							oQuery.Where += s;
							oQuery.Where += ")";
							oQP.objProperty.setTypeAndValue( oQuery );
							this.CloseConnections();
						}
					}
						break;
					case IDM_Next://DoMoveNext
					{
						// Example with 3 rows: RowIndex -1 becomes 0, and 1 becomes 2. At 2,
						// PassLast is raised, and the index then becomes 0 only when Loop is true;
						// otherwise it stays at 2. An empty table moves nothing. Reading
						// this[ID_Fields] afterwards copies the new row into Fields.
						if ( this.dataSet.ds.Tables[0].Rows.Count > 0 )
						{
							int nRow = clsProperty.ToInt(propDescs[ID_CurRowIndex].objProperty.getCoreValue());
							if (nRow < 0)
							{
								nRow = 0;
							}
							else if (nRow < this.dataSet.ds.Tables[0].Rows.Count-1)
							{
								nRow++;
							}
							else
							{
								nRow = -1; //pass last
							}

							//check loop
							if (nRow >= 0)
							{
								propDescs[ID_CurRowIndex].objProperty.setProperty( nRow );
							}
							else 
							{
								//pass last
								this.ePassLast.epHandler(this, null);
								if ( clsProperty.ToBool( propDescs[ID_Loop].objProperty.getCoreValue()) )
								{
									nRow = 0;
									propDescs[ID_CurRowIndex].objProperty.setProperty( nRow );
								}							
							}
						}
						object o = this[ID_Fields];
					}
						break;
					case IDM_Back://DoMoveBack
					{
						// Example with 3 rows: an index of 3 or more is clamped to 2, and 2
						// becomes 1. At 0, or at any negative index, PassFirst is raised, and the
						// index then becomes 2 only when Loop is true.
						if ( this.dataSet.ds.Tables[0].Rows.Count > 0 )
						{
							int nRow = clsProperty.ToInt(propDescs[ID_CurRowIndex].objProperty.getCoreValue());
							if (nRow >= this.dataSet.ds.Tables[0].Rows.Count)
							{
								nRow = this.dataSet.ds.Tables[0].Rows.Count-1;
							}
							else if (nRow > 0)
							{
								nRow--;
							}
							else 
							{
								nRow = -1; //pass first
							}

							//check loop
							if (nRow >= 0)
							{
								propDescs[ID_CurRowIndex].objProperty.setProperty( nRow );
							}
							else 
							{
								//pass first
									this.ePassFirst.epHandler(this, null);
									if ( clsProperty.ToBool( propDescs[ID_Loop].objProperty.getCoreValue()) )
									{
										nRow = this.dataSet.ds.Tables[0].Rows.Count-1;
										propDescs[ID_CurRowIndex].objProperty.setProperty( nRow );
									}
							}
						}
						object o = this[ID_Fields];
					}
						break;
					case IDM_Last://DoMoveLast
					{
						if ( this.dataSet.ds.Tables[0].Rows.Count > 0 )
						{
							// Setting the index and then reading Fields copies the last row and
							// raises the row-change notifications. MoveFirst does the same for row
							// 0.
							propDescs[ID_CurRowIndex].objProperty.setProperty( this.dataSet.ds.Tables[0].Rows.Count-1 );
							object o = this[ID_Fields];
						}
					}
						break;
					case IDM_First://DoMoveFirst
					{
						if ( this.dataSet.ds.Tables[0].Rows.Count > 0 )
						{
							propDescs[ID_CurRowIndex].objProperty.setProperty( 0 );
							object o = this[ID_Fields];
						}
					}
						break;
					case IDM_Search://search
					{
						// Search starts by setting RowIndex to -1. When no row matches, the index
						// stays at -1 and SearchFound, which is derived from RowIndex >= 0, reads
						// false. Rows are scanned from 0, and the loop stops at the first match,
						// leaving that row current. Null and DBNull cells are skipped.
						propDescs[ID_CurRowIndex].objProperty.setProperty( -1 );
						EPField oFld = objAction.methodParams[0].getValue() as EPField;
						if ( oFld != null )
						{
							object valToSearch = objAction.methodParams[1].getCoreValue();
							if ( valToSearch != null )
							{
								System.Data.DataSet ds = this.GetDateSet();
								if ( ds != null)
								{
									enumLogicType at = PropLogicType.ToLogicType(objAction.methodParams[2].getCoreValue() );
									bool bCaresCase = true;
									bool bFound = false;
									// In numeric columns, the ordering and NotEqual cases compare
									// doubles. Text comparisons use the ToString of the cell and
									// of the search value, both upper-cased when the search is
									// case-insensitive.
									bool bNumber = EPField.IsNumber( EPField.ToOleDBType( ds.Tables[0].Columns[oFld.Name].DataType ) );
									string curFld;
									double numVal2Search = clsProperty.ToDouble( valToSearch );
									if ( objAction.methodParams.Length > 3)
										bCaresCase = clsProperty.ToBool( objAction.methodParams[3].getCoreValue() );
									string strVal2Search = valToSearch.ToString();
									if ( ! bCaresCase )
										strVal2Search = strVal2Search.ToUpper();
									int s2sLength = strVal2Search.Length;
									for ( int i=0; i < ds.Tables[0].Rows.Count; i++)
									{
										if ( ds.Tables[0].Rows[i][oFld.Name] != null
											&& ds.Tables[0].Rows[i][oFld.Name] != DBNull.Value )
										{
											switch ( at )
											{
												case enumLogicType.BeginWith:
													curFld = clsProperty.ToString( ds.Tables[0].Rows[i][oFld.Name]);
													if ( ! bCaresCase )
														curFld = curFld.ToUpper();
													// Matches when the value occurs at position 0.
													// Example: a case-insensitive "ab" against "Abc"
													// becomes "AB" and "ABC", and IndexOf gives 0.
													if ( curFld.IndexOf(strVal2Search) == 0 )
													{
														propDescs[ID_CurRowIndex].objProperty.setProperty( i );
														bFound = true;
													}
													break;
												case enumLogicType.Contains:
													curFld = clsProperty.ToString( ds.Tables[0].Rows[i][oFld.Name]);
													if ( ! bCaresCase )
														curFld = curFld.ToUpper();
													if ( curFld.IndexOf(strVal2Search) >= 0 )
													{
														propDescs[ID_CurRowIndex].objProperty.setProperty( i );
														bFound = true;
													}
													break;
												case enumLogicType.EndWith:
													curFld = clsProperty.ToString( ds.Tables[0].Rows[i][oFld.Name]);
													if ( ! bCaresCase )
														curFld = curFld.ToUpper();
													// Matches when the last occurrence of the value
													// starts at curFld.Length - s2sLength. Example:
													// "XYZAB" and "AB" give 3 = 5 - 2. The length check
													// matters: without it, "A" against "AB" gives
													// LastIndexOf -1, which equals 1 - 2 and would
													// match.
													if ( curFld.Length >= s2sLength
														&& curFld.LastIndexOf(strVal2Search) == curFld.Length - s2sLength )
													{
														propDescs[ID_CurRowIndex].objProperty.setProperty( i );
														bFound = true;
													}
													break;
												case enumLogicType.Equal:
													curFld = clsProperty.ToString( ds.Tables[0].Rows[i][oFld.Name]);
													if ( ! bCaresCase )
														curFld = curFld.ToUpper();
													if ( curFld == strVal2Search  )
													{
														propDescs[ID_CurRowIndex].objProperty.setProperty( i );
														bFound = true;
													}
													break;
												case enumLogicType.Included:
													curFld = clsProperty.ToString( ds.Tables[0].Rows[i][oFld.Name]);
													if ( ! bCaresCase )
														curFld = curFld.ToUpper();
													// The test is reversed here: the cell's text must
													// occur within the search value. An empty cell text
													// matches any search value, because IndexOf("")
													// returns 0.
													if ( strVal2Search.IndexOf(curFld) >= 0 )
													{
														propDescs[ID_CurRowIndex].objProperty.setProperty( i );
														bFound = true;
													}
													break;
												case enumLogicType.Larger:
													if ( bNumber )
													{
														if ( clsProperty.ToDouble( ds.Tables[0].Rows[i][oFld.Name]) > numVal2Search )
														{
															propDescs[ID_CurRowIndex].objProperty.setProperty( i );
															bFound = true;
														}
													}
													else
													{
														curFld = clsProperty.ToString( ds.Tables[0].Rows[i][oFld.Name]);
														if ( ! bCaresCase )
															curFld = curFld.ToUpper();
														// Text ordering uses string.CompareTo, which is
														// culture-sensitive, so the result follows the
														// current culture and not character codes.
														if ( curFld.CompareTo(strVal2Search) > 0)
														{
															propDescs[ID_CurRowIndex].objProperty.setProperty( i );
															bFound = true;
														}
													}
													break;
												case enumLogicType.LargerEqual:
													if ( bNumber )
													{
														if ( clsProperty.ToDouble( ds.Tables[0].Rows[i][oFld.Name]) >= numVal2Search )
														{
															propDescs[ID_CurRowIndex].objProperty.setProperty( i );
															bFound = true;
														}
													}
													else
													{
														curFld = clsProperty.ToString( ds.Tables[0].Rows[i][oFld.Name]);
														if ( ! bCaresCase )
															curFld = curFld.ToUpper();
														if ( curFld.CompareTo(strVal2Search) >= 0)
														{
															propDescs[ID_CurRowIndex].objProperty.setProperty( i );
															bFound = true;
														}
													}
													break;
												case enumLogicType.NotEqual:
													if ( bNumber )
													{
														if ( clsProperty.ToDouble( ds.Tables[0].Rows[i][oFld.Name]) != numVal2Search )
														{
															propDescs[ID_CurRowIndex].objProperty.setProperty( i );
															bFound = true;
														}
													}
													else
													{
														curFld = clsProperty.ToString( ds.Tables[0].Rows[i][oFld.Name]);
														if ( ! bCaresCase )
															curFld = curFld.ToUpper();
														if ( curFld.CompareTo(strVal2Search) != 0)
														{
															propDescs[ID_CurRowIndex].objProperty.setProperty( i );
															bFound = true;
														}
													}
													break;
												case enumLogicType.Smaller:
													if ( bNumber )
													{
														if ( clsProperty.ToDouble( ds.Tables[0].Rows[i][oFld.Name]) < numVal2Search )
														{
															propDescs[ID_CurRowIndex].objProperty.setProperty( i );
															bFound = true;
														}
													}
													else
													{
														curFld = clsProperty.ToString( ds.Tables[0].Rows[i][oFld.Name]);
														if ( ! bCaresCase )
															curFld = curFld.ToUpper();
														if ( curFld.CompareTo(strVal2Search) < 0)
														{
															propDescs[ID_CurRowIndex].objProperty.setProperty( i );
															bFound = true;
														}
													}
													break;
												case enumLogicType.SmallerEqual:
													if ( bNumber )
													{
														if ( clsProperty.ToDouble( ds.Tables[0].Rows[i][oFld.Name]) <= numVal2Search )
														{
															propDescs[ID_CurRowIndex].objProperty.setProperty( i );
															bFound = true;
														}
													}
													else
													{
														curFld = clsProperty.ToString( ds.Tables[0].Rows[i][oFld.Name]);
														if ( ! bCaresCase )
															curFld = curFld.ToUpper();
														if ( curFld.CompareTo(strVal2Search) <= 0)
														{
															propDescs[ID_CurRowIndex].objProperty.setProperty( i );
															bFound = true;
														}
													}
													break;
											}//switch

											if ( bFound )
												break;
										}
									}//for
								}//if ds
							}//if val
						}
						// Reading Fields copies the found row. With no match RowIndex is -1, which
						// the indexer does not copy, so Fields keep the values of the row copied
						// before.
						object o = this[ID_Fields];
					}
						break;
				}
			}
			catch ( Exception ex)
			{
				clsAppGlobals.NotifyException(this,ex);
			}
		}
		#endregion
		
		#endregion

		#region IUIType Members

		public string StaticTypeName
		{
			get
			{
				return clsAppGlobals.objUIText.GetText( objUIType, 0 );
			}
			set
			{
				TYPENAME = value;
			}
		}

		public string StaticCategory
		{
			get
			{
				return clsAppGlobals.objUIText.GetText( ep.objCtrlTypes, 5 );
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
				return clsAppGlobals.objUIText.GetText( objUIType, 1 );

			}
			set
			{
				sDesc = value;
			}

		}

		/// <summary>
		/// A per-instance image overrides the shared default loaded in the static constructor;
		/// setting it to null brings back the default.
		/// </summary>
		public System.Drawing.Image ImageIcon
		{
			get
			{
				if ( instImg != null )
					return instImg;
				else
					return DataQuery.DefImg;
			}
			set
			{
				instImg = value;
			}
		}
		#endregion

		#region Iepid Members

		/// <summary>
		/// The name is the value of the Name property. Setting it also marks the performer as
		/// changed, which takes effect only at design time.
		/// </summary>
		public string InstanceName
		{
			get
			{
				object o = this.propDescs[ ID_Name ].objProperty.getCoreValue();
				if ( o != null )
					return o.ToString();
				else
					return "";
			}
			set
			{
				this.propDescs[ ID_Name ].objProperty.setProperty( value );
				( (IProperties) this ).Changed = true;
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
		
		#region IProperties Members

		/// <summary>
		/// Default English texts. InitUIRes seeds the localizable tables with them, and
		/// GetPropertyName and GetPropertyDesc read those tables rather than these arrays.
		/// </summary>
		private static void initPropertyNames()
		{
			PROPNames[ ID_Name ] = "Name";
			PROPDescs[ ID_Name ] = "The name of the performer.";
			PROPNames[ ID_DBPassword ] = "DatabasePassword";
			PROPDescs[ ID_DBPassword ] = "Database password (Access database allows you to set a database password). This is mostly for runtime security checking.";
			PROPNames[ ID_UserPass ] = "UserPassword";
			PROPDescs[ ID_UserPass ] = "User password. It should match the user account. This is mostly for runtime security checking.";
			PROPNames[ ID_UserAccount ] = "UserAccount";
			PROPDescs[ ID_UserAccount] = "Database user account. This is mostly for runtime security checking.";
			PROPNames[ ID_Query ] = "Query";
			PROPDescs[ ID_Query ] = "The SQL query to get the data.";
			PROPNames[ ID_Fields ] = "Fields";
			PROPDescs[ ID_Fields ] = "Fields in this query. It represents the current row at runtime.";
			PROPNames[ ID_Parms ] = "Parameters";
			PROPDescs[ ID_Parms ] = "Parameters for filtering the data.";
			PROPNames[ ID_RowCount ] = "RowCount";
			PROPDescs[ ID_RowCount ] = "Total number of records this query returns.";
			PROPNames[ ID_CurRowIndex ] = "RowIndex";
			PROPDescs[ ID_CurRowIndex ] = "Row index for retrieving values via Fields property. 0 is the first row, 1 is the second row, and so on.";
			PROPNames[ ID_IsNull ] = "FieldIsNull";
			PROPDescs[ ID_IsNull ] = "This property indicates whether the value of each field in the current row is null.";
			PROPNames[ ID_SearchFound ] = "SearchFound";
			PROPDescs[ ID_SearchFound ] = "This property indicates whether the Search method is successful.";
			PROPNames[ ID_Loop ] = "Loop";
			PROPDescs[ ID_Loop ] = "When the current record is at the last row and the MoveNext method is called the PassLast event occurs. After the PassLast event if the Loop property is True then the first row becomes the current record; if the Loop property is False then the last row is still the current record. When the current record is at the first row and the MoveBack method is called the PassFirst event occurs. After the PassFirst event if the Loop property is True then the last row becomes the current record; if the Loop property is False then the first row is still the current record.";
		}

		/// <summary>
		/// RowCount and SearchFound are read-only because the indexer derives them. Fields and
		/// FieldIsNull share showFieldsDialog as their editor, and FieldIsNull is read-only because
		/// its flags are computed from the current row.
		/// </summary>
		private void initPropertyTypes()
		{
			propDescs[ ID_Name ] = new clsPropertyDesc( ID_Name, false, "");
			propDescs[ ID_Name ].bRuntimeReadOnly = true;
			propDescs[ ID_Name ].nAttributes = 1;
			propDescs[ ID_DBPassword ] = new PropPasswordDesc( ID_DBPassword, false, "");
			propDescs[ ID_UserPass ] = new PropPasswordDesc( ID_UserPass, false, "");
			propDescs[ ID_UserAccount ] = new clsPropertyDesc( ID_UserAccount, false, "");
			propDescs[ ID_Query ] = new PropQueryDesc( ID_Query, false, "");
			PropFieldsDesc propFlds = new PropFieldsDesc(ID_Fields, false, null);
			propFlds.bRuntimeReadOnly = true;
			propFlds.ShowFieldsDialog = new fnShowSelectionDialog(showFieldsDialog);
			propDescs[ ID_Fields ] = propFlds;
			propFlds = new PropFieldsDesc( ID_Parms, false, null );
			propFlds.ShowFieldsDialog = new fnShowSelectionDialog(showParamsFieldsDialog);
			propDescs[ ID_Parms ] = propFlds;
			propDescs[ ID_RowCount ] = new clsPropertyDesc( ID_RowCount, false, 0);
			propDescs[ ID_RowCount ].bReadOnly = true;
			propDescs[ ID_RowCount ].bRuntimeReadOnly = true;
			propDescs[ ID_CurRowIndex ] = new clsPropertyDesc( ID_CurRowIndex, false, 0);
			propFlds = new PropFieldsDesc( ID_IsNull, false, null );
			propFlds.bRuntimeReadOnly = true;
			propFlds.bReadOnly = true;
			propFlds.ShowFieldsDialog = new fnShowSelectionDialog(showFieldsDialog);
			propDescs[ ID_IsNull ] = propFlds;
			propDescs[ ID_SearchFound ] = new clsPropBoolDesc( ID_SearchFound, false, false);
			propDescs[ ID_SearchFound ].bReadOnly = true;
			propDescs[ ID_SearchFound ].bRuntimeReadOnly = true;
			propDescs[ ID_Loop ] = new clsPropBoolDesc( ID_Loop, false, false);
			clsProperty.AssignOwner(this);
		}

		public int Count
		{
			get
			{
				return PropertyCount;
			}
		}

		/// <summary>
		/// The index must be between 0 and 11; the text comes from the localized property name
		/// table, and any other index gives an empty string.
		/// </summary>
		public string GetPropertyName(int index)
		{
			if (index >= 0 && index < PROPNames.Length)
				return clsAppGlobals.objUIText.GetText( objUIProperty, (ushort)index);
			else
				return "";
		}

        public string GetPropertyDesc(int index)
		{
			if ( index >= 0 && index < PROPDescs.Length )
				return clsAppGlobals.objUIText.GetText( objUIPropertyDesc, (ushort)index);
            else
                return "";
		}

		/// <summary>
		/// Returns the descriptor for a property, after first refreshing properties whose value
		/// comes from the data: RowCount from the table, Fields and FieldIsNull from the current
		/// row, and SearchFound from the row index. An index out of range returns null. getProperty
		/// and the navigation code read through here, so reading a property can raise row-change
		/// events.
		/// </summary>
		public clsPropertyDesc this[int index]
		{
			get
			{
				clsPropertyDesc oRet = null;
				if ( index >= 0 && index < this.propDescs.Length )
				{
					oRet = this.propDescs[index];
					switch ( index )
					{
						case ID_RowCount: //row count
						{
							int nRowCount = 0;
							if ( dataSet != null && dataSet.ds != null
								&& dataSet.ds.Tables.Count > 0 )
								nRowCount = dataSet.ds.Tables[0].Rows.Count;
							oRet.objProperty.setProperty( nRowCount );
						}
							break;
						// The row is copied only when RowIndex is inside the table and differs
						// from nRowIndex. Example: RowIndex 2 and nRowIndex 1 copy row 2 into the
						// fields, then OnRowIndexChange and the RowChange event fire. RowChange is
						// raised only when OnRowIndexChange has subscribers, and exceptions from
						// either are swallowed. When the table has no rows or nothing is loaded,
						// bErrorH stays false and every field value is set to null.
						case ID_Fields: //fields of the current row
						{
							bool bErrorH = false;//error handled
							FieldList oFlds = propDescs[ID_Fields].objProperty.getCoreValue() as FieldList;
							if ( dataSet != null && dataSet.ds != null
								&& dataSet.ds.Tables.Count > 0 )
							{
								bErrorH = dataSet.ds.Tables[0].Rows.Count>0;
								int n = clsProperty.ToInt(this.propDescs[ID_CurRowIndex].objProperty.getCoreValue());
								//work out changing fields
								if ( n >= 0 && n < dataSet.ds.Tables[0].Rows.Count
									&& n != nRowIndex )
								{
									this.nRowIndex = n;
									//calc null flags
									bNullRenewed = false;

									//update curret row
									if ( oFlds != null )
									{
										int cnt = oFlds.Count;
										// Fields map to columns by position, not by name. Example:
										// 5 fields over a 3-column table fill fields 0 to 2, and
										// fields 3 and 4 keep their old values.
										if ( cnt > dataSet.ds.Tables[0].Columns.Count)
											cnt = dataSet.ds.Tables[0].Columns.Count;
										for ( int j=0;j<cnt;j++)
											oFlds[j].Value = dataSet.ds.Tables[0].Rows[n][j];
									}

									if ( OnRowIndexChange != null )
									{
										bRowChanging = true;
										try
										{
											OnRowIndexChange(this, dataSet.ds.Tables[0].Rows[n], null);
											eRowChange.epHandler(this, null);
										}
										catch
										{
										}
										bRowChanging = false;
									}
								}
							}
							if ( ! bErrorH && oFlds != null )
							{
								for ( int i=0;i<oFlds.Count;i++)
									oFlds[i].Value = null;
							}
						}
							break;
						// Makes sure the current row is copied, then builds a clone of Fields once
						// per row, guarded by bNullRenewed. Each value in the clone is a boolean,
						// true where the field value is null or DBNull. Example: row values (5,
						// DBNull) give the flags (false, true). A missing Fields list publishes an
						// empty list. Unlike the Fields case, this path raises no row-change
						// notifications.
						case ID_IsNull: //is null
						{
							if ( dataSet != null && dataSet.ds != null
								&& dataSet.ds.Tables.Count > 0 )
							{
							int n = clsProperty.ToInt(this.propDescs[ID_CurRowIndex].objProperty.getCoreValue());
								if ( n >= 0 && n < dataSet.ds.Tables[0].Rows.Count )
								{
									//work out changing fields
									if ( n != nRowIndex )
									{
										this.nRowIndex = n;
										//calc null flags
										bNullRenewed = false;

										FieldList oFlds = propDescs[ID_Fields].objProperty.getCoreValue() as FieldList;
										//update curret row
										if ( oFlds != null )
										{
											int cnt = oFlds.Count;
											if ( cnt > dataSet.ds.Tables[0].Columns.Count)
												cnt = dataSet.ds.Tables[0].Columns.Count;
											for ( int j=0;j<cnt;j++)
												oFlds[j].Value = dataSet.ds.Tables[0].Rows[n][j];
										}
									}
									if ( ! bNullRenewed )
									{
										bNullRenewed = true;
										FieldList oFlds = propDescs[ID_Fields].objProperty.getCoreValue() as FieldList;
										//update curret state
										FieldList state = null;
										if ( oFlds != null )
										{
											state = oFlds.Clone() as FieldList;
											int cnt = state.Count;
											for (int j=0;j<cnt;j++)
											{
												object oVal = oFlds[j].Value;
												state[j].Value = (oVal == DBNull.Value || oVal == null);
											}
										}
										else
											state = new FieldList();
										propDescs[ID_IsNull].objProperty.setTypeAndValue( state );
									}
								}
							}
						}
							break;
						case ID_SearchFound: //search found
						{
							// True whenever RowIndex is 0 or more. After Search this means a match
							// was found, but it also reads true after any navigation that sets a
							// valid row.
							oRet.objProperty.setProperty( clsProperty.ToInt( propDescs[ID_CurRowIndex].objProperty.getCoreValue()) >= 0 );
						}
							break;
					}//end switch
				}
				return oRet;
			}
		}

		public clsPropertyDesc GetDescObject(int index)
		{
			if ( propDescs != null && index >= 0 && index < this.propDescs.Length )
				return propDescs[index];
			else
				return null;
		}

		/// <summary>
		/// Pushes a changed value into the query, or reloads. Non-empty credentials go into the
		/// EPQuery. A new Query reconnects from scratch, a new Fields or Parameters list is handed
		/// to the query and resets it, and a new RowIndex copies its row into Fields. Resets happen
		/// only once bLoaded is set. A null value does nothing, and any exception is swallowed. At
		/// design time every non-null change marks the performer dirty.
		/// </summary>
		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			if ( index >= 0 && index < IDM_Back )
			{
				try
				{
					object val = this.propDescs[index].objProperty.getCoreValue();
					if ( val != null)
					{
						switch ( index )
						{
							case ID_DBPassword://DB password
							{
								if ( val != null )
								{
									string s = val.ToString();
									if ( s.Length > 0 )
									{
										EPQuery q = this.propDescs[ID_Query].objProperty.getCoreValue() as EPQuery ;
										if ( q != null )
											q.SetDBPassword( s );
									}
								}
							}
								break;
							case ID_UserPass://User password
							{
								if ( val != null )
								{
									string s = val.ToString();
									if ( s.Length > 0 )
									{
										EPQuery q = this.propDescs[ID_Query].objProperty.getCoreValue() as EPQuery ;
										if ( q != null )
											q.SetUserPassword( s);
									}
								}
							}
								break;
							case ID_UserAccount://User account
							{
								if ( val != null )
								{
									string s = val.ToString();
									if ( s.Length > 0 )
									{
										EPQuery q = this.propDescs[ID_Query].objProperty.getCoreValue() as EPQuery ;
										if ( q != null )
											q.SetUser( s);
									}
								}
							}
								break;
							case ID_Query: //query
							{
								if ( this.bLoaded )
								{
									this.OnClosing();
									this.resetQuery();
								}
							}
								break;
							case ID_Fields:
							{
								EPQuery q = this.propDescs[ID_Query].objProperty.getCoreValue() as EPQuery;
								if ( q != null )
								{
									FieldList fldz = this.propDescs[ID_Fields].objProperty.getCoreValue() as FieldList;
									q.Fields = fldz;
								}
								if ( this.bLoaded )
									this.resetQuery();
							}
								break;
							case ID_Parms:
							{
								EPQuery q = this.propDescs[ID_Query].objProperty.getCoreValue() as EPQuery;
								if ( q != null )
									q.Parameters = this.propDescs[ID_Parms].objProperty.getCoreValue() as FieldList;
								if ( this.bLoaded )
									this.resetQuery();
							}
								break;
							case ID_CurRowIndex: //row index
							{
								Object o = this[ID_Fields];
							}
								break;
								
						}//end switch
						if ( ! clsAppGlobals.RunMode )
							this.bDirty = true;
					}
				}
				catch 
				{
				}
			}
		}

		/// <summary>
		/// Writes are ignored in run mode, so only design-time edits mark the performer dirty.
		/// </summary>
		public bool Changed
		{
			get
			{
				return bDirty;
			}
			set
			{
				if ( ! clsAppGlobals.RunMode)
					bDirty = value;
			}
		}

		/// <summary>
		/// A multi-valued property is set by key. OnPropertyChange runs only when the descriptor
		/// reports that the value actually changed, so setting the same value again causes no
		/// reload.
		/// </summary>
		public void setProperty(int index, object key, object oValue)
		{
			if (index >=0 && index < this.propDescs.Length)
			{
				bool b;
				if ( this.propDescs[index].objProperty.IsMultipleValued() )
					b = this.propDescs[index].objProperty.setProperty(key, oValue);
				else
					b = this.propDescs[index].objProperty.setProperty(oValue);
				if ( b ) //value changed
				{
					bool v = false;
					( (IProperties) this ).OnPropertyChange(index, oValue, ref v);
				}
			}
		}

		/// <summary>
		/// Reads through the indexer, so derived properties are refreshed before their value is
		/// returned.
		/// </summary>
		public object getProperty(int index, object key)
		{
			clsPropertyDesc prop = ((IProperties) this )[index];
			if ( prop != null )
			{
				if ( prop.objProperty.IsMultipleValued() )
					return prop.objProperty.getCoreValue(key);
				else
					return prop.objProperty.getCoreValue();
			}
			return null;
		}
		#endregion

		#region ISerializable Members

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			clsPerformerSerializer sz = new clsPerformerSerializer(this);
			sz.Save(info, context);
		}

        /// <summary>
        /// Init runs before loading, so the serializer has descriptors to fill.
        /// </summary>
        protected DataQuery(SerializationInfo info, StreamingContext context)
		{
			Init();
			clsPerformerSerializer sz = new clsPerformerSerializer(this);
			sz.Load(info, context);
		}
		#endregion

		#region IUIResource Members
		private static clsUIMessages objUIType = null, objUIProperty, objUIPropertyDesc, objUIEvent, objUIEventDesc,
			objUIMethod, objUIMethodDesc;

		/// <summary>
		/// Creates seven localizable text tables: the type's name and description, property names
		/// and descriptions, event names and descriptions, and method names and descriptions. Each
		/// table gets its own base number and is seeded with the defaults built earlier in the
		/// static constructor. GetUITexts hands these tables out in the same fixed order.
		/// </summary>
		private static void InitUIRes()
		{
			//type
			objUIType = new clsUIMessages(2, DataQuery.CatID, DataQuery.TYPENAME, 0, DataQuery.TYPENAME);
			objUIType.SetDefault(0, DataQuery.TYPENAME);
			objUIType.SetDefault(1, DataQuery.sDesc);

			//property
			objUIProperty = new clsUIMessages( (ushort)IDM_Back, DataQuery.CatID, DataQuery.TYPENAME, 100, "Properties");
			objUIPropertyDesc = new clsUIMessages( (ushort)IDM_Back, DataQuery.CatID, DataQuery.TYPENAME, 300, "Property descriptions");
			for ( ushort i = 0;i<IDM_Back;i++)
			{
				objUIProperty.SetDefault( i,  DataQuery.PROPNames[ i ]);
				objUIPropertyDesc.SetDefault( i, DataQuery.PROPDescs[ i ]);
			}

			//event
			objUIEvent = new clsUIMessages( (ushort)eventCount, DataQuery.CatID, DataQuery.TYPENAME, 600, "Events");
			objUIEventDesc = new clsUIMessages( (ushort)eventCount, DataQuery.CatID, DataQuery.TYPENAME, 800, "Event descriptions");
			for ( ushort i = 0;i<eventCount;i++)
			{
				objUIEvent.SetDefault( i,  DataQuery.EventNames[ i ]);
				objUIEventDesc.SetDefault( i, DataQuery.EventDescs[ i ]);
			}

			//method
			objUIMethod = new clsUIMessages( (ushort)MethodCount, DataQuery.CatID, DataQuery.TYPENAME, 1000, "Method");
			objUIMethodDesc = new clsUIMessages( (ushort)MethodCount, DataQuery.CatID, DataQuery.TYPENAME, 1200, "Method descriptions");
			for ( ushort i = 0;i<MethodCount;i++)
			{
				objUIMethod.SetDefault( i, DataQuery.objMethods[ i ].MethodName );
				objUIMethodDesc.SetDefault( i, DataQuery.objMethods[ i ].MethodDesc );
			}
		}

		public IUIText[] GetUITexts()
		{
			IUIText[] vRet = new IUIText[7];
			vRet[0] = objUIType;
			vRet[1] = objUIProperty;
			vRet[2] = objUIPropertyDesc;
			vRet[3] = objUIEvent;
			vRet[4] = objUIEventDesc;
			vRet[5] = objUIMethod;
			vRet[6] = objUIMethodDesc;
			return vRet;
		}
		#endregion

		/// <summary>
		/// For each adapter present, closes the connection of every non-null command whose
		/// connection is not already closed, then drops the adapter. When several commands share
		/// one connection, the state check means it is closed only once. Afterwards doQuery finds
		/// no adapter, so Requery reconnects.
		/// </summary>
		public virtual void CloseConnections()
		{
			if ( daOle != null )
			{
				if ( daOle.DeleteCommand != null && daOle.DeleteCommand.Connection != null
					&& daOle.DeleteCommand.Connection.State != System.Data.ConnectionState.Closed )
					daOle.DeleteCommand.Connection.Close();
				if ( daOle.UpdateCommand != null && daOle.UpdateCommand.Connection != null
					&& daOle.UpdateCommand.Connection.State != System.Data.ConnectionState.Closed )
					daOle.UpdateCommand.Connection.Close();
				if ( daOle.InsertCommand != null && daOle.InsertCommand.Connection != null
					&& daOle.InsertCommand.Connection.State != System.Data.ConnectionState.Closed )
					daOle.InsertCommand.Connection.Close();
				if ( daOle.SelectCommand != null && daOle.SelectCommand.Connection != null
					&& daOle.SelectCommand.Connection.State != System.Data.ConnectionState.Closed )
					daOle.SelectCommand.Connection.Close();
				daOle = null;
			}
			if ( daSql != null )
			{
				if ( daSql.DeleteCommand != null && daSql.DeleteCommand.Connection != null
					&& daSql.DeleteCommand.Connection.State != System.Data.ConnectionState.Closed )
					daSql.DeleteCommand.Connection.Close();
				if ( daSql.UpdateCommand != null && daSql.UpdateCommand.Connection != null
					&& daSql.UpdateCommand.Connection.State != System.Data.ConnectionState.Closed )
					daSql.UpdateCommand.Connection.Close();
				if ( daSql.InsertCommand != null && daSql.InsertCommand.Connection != null
					&& daSql.InsertCommand.Connection.State != System.Data.ConnectionState.Closed )
					daSql.InsertCommand.Connection.Close();
				if ( daSql.SelectCommand != null && daSql.SelectCommand.Connection != null
					&& daSql.SelectCommand.Connection.State != System.Data.ConnectionState.Closed )
					daSql.SelectCommand.Connection.Close();
				daSql = null;
			}
			if ( daOdbc != null )
			{
				if ( daOdbc.DeleteCommand != null && daOdbc.DeleteCommand.Connection != null
					&& daOdbc.DeleteCommand.Connection.State != System.Data.ConnectionState.Closed )
					daOdbc.DeleteCommand.Connection.Close();
				if ( daOdbc.UpdateCommand != null && daOdbc.UpdateCommand.Connection != null
					&& daOdbc.UpdateCommand.Connection.State != System.Data.ConnectionState.Closed )
					daOdbc.UpdateCommand.Connection.Close();
				if ( daOdbc.InsertCommand != null && daOdbc.InsertCommand.Connection != null
					&& daOdbc.InsertCommand.Connection.State != System.Data.ConnectionState.Closed )
					daOdbc.InsertCommand.Connection.Close();
				if ( daOdbc.SelectCommand != null && daOdbc.SelectCommand.Connection != null
					&& daOdbc.SelectCommand.Connection.State != System.Data.ConnectionState.Closed )
					daOdbc.SelectCommand.Connection.Close();
				daOdbc = null;
			}
		}

		/// <summary>
		/// Lines up the property lists with the query before a command is built. Parameter type,
		/// value and size are copied by position from the Parameters property onto the query's
		/// parameters, stopping at the end of the shorter list. Example: a property list of 2 and a
		/// query list of 3 update positions 0 and 1 only. The query's lists are then published as
		/// the property values, and FieldIsNull gets a clone, so writing flags into it never
		/// touches the field values.
		/// </summary>
		private void parseQuery()
		{
			EPQuery q = propDescs[ID_Query].objProperty.getCoreValue() as EPQuery;
			if ( q == null )
			{
				q = new EPQuery();
				propDescs[ID_Query].objProperty.setTypeAndValue( q );
			}

			if ( q.Parameters == null )
				q.Parameters = new FieldList();
			FieldList prarms = propDescs[ID_Parms].objProperty.getCoreValue() as FieldList;
			if (prarms != null)
			{
				for ( int i=0; i<prarms.Count; i++ )
				{
					if ( i >= q.Parameters.Count )
						break;
					q.Parameters[i].OleDbType = prarms[i].OleDbType;
					q.Parameters[i].Value = prarms[i].Value;
					q.Parameters[i].DataSize = prarms[i].DataSize;
				}
			}
			propDescs[ID_Parms].objProperty.setTypeAndValue( q.Parameters );

			if ( q.Fields == null )
				q.Fields = new FieldList();
			propDescs[ID_Fields].objProperty.setTypeAndValue( q.Fields );
			propDescs[ID_IsNull].objProperty.setTypeAndValue( q.Fields.Clone() );
		}

		/// <summary>
		/// Requires bLoaded. Empties the old data set, closes connections, reloads the connection
		/// string and takes TableName from the query name. It then creates the one adapter that
		/// matches the server type and a new data set, brings the lists in line through parseQuery,
		/// and sets the adapter's select command from the query. Returns true only when a
		/// connection object was obtained. A server type other than the three leaves every adapter
		/// null and returns false, and exceptions are reported through NotifyException and also
		/// give false.
		/// </summary>
		public bool reconnect()
		{
			if ( ! bLoaded )
				return false;
			try
			{
				if ( this.dataSet != null && this.dataSet.ds != null
					&& this.dataSet.ds.Tables.Count > 0 )
				{
					try
					{
						// Rows and then the table collection are cleared in separate try blocks,
						// so a failure in one does not stop the other.
						this.dataSet.ds.Tables[0].Rows.Clear();
					} catch {}
					try
					{
						this.dataSet.ds.Tables.Clear();
					} catch {}
				}

				this.CloseConnections();

				EPQuery q = propDescs[ID_Query].objProperty.getCoreValue() as EPQuery;
				q.ReloadConnectionSTring();
				this.TableName = q.QueryName;

				byte iType = q.ServerType;
				switch ( iType )
				{
					case dbTypes.OLEDB:
						daOle = new System.Data.OleDb.OleDbDataAdapter();
						daSql = null;
						daOdbc = null;
						break;
					case dbTypes.MSSQL:
						daOle = null;
						daSql = new System.Data.SqlClient.SqlDataAdapter();
						daOdbc = null;
						break;
					case dbTypes.ODBC:
						daOle = null;
						daSql = null;
						daOdbc = new System.Data.Odbc.OdbcDataAdapter();
						break;
				}
				this.dataSet = new EPDataSet();
				this.dataSet.ds = new System.Data.DataSet( "DataSource");
				this.parseQuery();
				OleDbConnection cnnO = null;
				SqlConnection cnnS = null;
				OdbcConnection cnnODBC = null;
				bool bFlag = false;
				switch ( iType )
				{
					case dbTypes.OLEDB:
						cnnO = (OleDbConnection)q.GetConnectionObj();
						bFlag = cnnO != null;
						break;
					case dbTypes.MSSQL:
						cnnS = (SqlConnection)q.GetConnectionObj();
						bFlag = cnnS != null;
						break;
					case dbTypes.ODBC:
						cnnODBC = (OdbcConnection)q.GetConnectionObj();
						bFlag = cnnODBC != null;
						break;
				}
				if ( bFlag )
				{
					FieldList prarms = propDescs[ID_Parms].objProperty.getCoreValue() as FieldList;
					OleDbCommand cmndO = null;
					SqlCommand cmndS = null;
					OdbcCommand cmndODBC = null;
					switch ( iType )
					{
						case dbTypes.OLEDB:
							cmndO = (OleDbCommand)q.MakeOleDbCommand(clsAppGlobals.nLangCode, null);
							daOle.SelectCommand = cmndO;
							break;
						case dbTypes.MSSQL:
							cmndS = (SqlCommand)q.MakeOleDbCommand(clsAppGlobals.nLangCode, null);
							daSql.SelectCommand = cmndS;
							break;
						case dbTypes.ODBC:
							cmndODBC = (OdbcCommand)q.MakeOleDbCommand(clsAppGlobals.nLangCode, null);
							daOdbc.SelectCommand = cmndODBC;
							break;
					}
					return true;
				}
			}
			catch ( Exception ex)
			{
				clsAppGlobals.NotifyException(this,ex);
			}
			return false;
		}

		/// <summary>
		/// Full restart: drops the adapters and data, rebuilds them, and queries again. The result
		/// of reconnect is not checked here, because Requery retries reconnect itself when the
		/// first fill fails.
		/// </summary>
		public void resetQuery()
		{
			this.OnClosing();
			this.reconnect();
			this.Requery();
		}

		/// <summary>
		/// Fills the table named TableName using whichever adapter exists, checking OLE DB, then
		/// SQL Server, then ODBC. Existing rows are cleared first because Fill adds rows to an
		/// existing table instead of replacing them. Returns true only when an adapter with
		/// non-empty command text filled without an exception. With no adapter it returns false,
		/// which Requery takes as the signal to reconnect.
		/// </summary>
		protected bool doQuery()
		{
			if ( ! bLoaded )
				return false;
			bool bFlag = false;
			this.nRowIndex = -1;
			try
			{
				if ( this.dataSet == null )
				{
					this.dataSet = new EPDataSet();
					if ( this.dataSet.ds == null )
						this.dataSet.ds = new System.Data.DataSet( "DataSource");
				}
				if ( this.daOle != null )
				{
					if ( daOle.SelectCommand != null && daOle.SelectCommand.CommandText.Length > 0 )
					{
						if ( dataSet.ds.Tables[this.TableName] != null )
							dataSet.ds.Tables[this.TableName].Rows.Clear();
						// Closing first lets Fill open and close the connection itself, since Fill
						// leaves an already open connection open. This OLE DB branch closes the
						// connection again after Fill, while the SQL Server and ODBC branches
						// reopen a connection that was open before.
						bool b = daOle.SelectCommand.Connection.State != System.Data.ConnectionState.Closed;
						if ( b )
							daOle.SelectCommand.Connection.Close();
						daOle.Fill( dataSet.ds, this.TableName);
						b = daOle.SelectCommand.Connection.State != System.Data.ConnectionState.Closed;
						if ( b )
							daOle.SelectCommand.Connection.Close();
						bFlag = true;
					}
				}
				else if ( this.daSql != null )
				{
					if ( daSql.SelectCommand != null && daSql.SelectCommand.CommandText.Length > 0 )
					{
						if ( dataSet.ds.Tables[this.TableName] != null )
							dataSet.ds.Tables[this.TableName].Rows.Clear();
						bool b = daSql.SelectCommand.Connection.State != System.Data.ConnectionState.Closed;
						if ( b )
							daSql.SelectCommand.Connection.Close();
						daSql.Fill( dataSet.ds, this.TableName);
						if ( b )
							daSql.SelectCommand.Connection.Open();
						bFlag = true;
					}
				}
				else if ( this.daOdbc != null )
				{
					if ( daOdbc.SelectCommand != null && daOdbc.SelectCommand.CommandText.Length > 0 )
					{
						if ( dataSet.ds.Tables[this.TableName] != null )
							dataSet.ds.Tables[this.TableName].Rows.Clear();
						bool b = daOdbc.SelectCommand.Connection.State != System.Data.ConnectionState.Closed;
						if ( b )
							daOdbc.SelectCommand.Connection.Close();
						daOdbc.Fill( dataSet.ds, this.TableName);
						if ( b )
							daOdbc.SelectCommand.Connection.Open();
						bFlag = true;
					}
				}
			}
			catch ( Exception ex)
			{
				clsAppGlobals.NotifyException(this,ex);
			}
			return bFlag;
		}

		/// <summary>
		/// Tries the fill, and if it fails rebuilds with reconnect and tries once more. On success
		/// it selects row 0 when there are rows, and -1 otherwise. It then raises OnRequery, the
		/// Query event, OnObjectReady and finally FireOnRowIndexChange, so row-change handlers run
		/// after the query-level notifications. When both attempts fail it returns false and raises
		/// nothing.
		/// </summary>
		public virtual bool Requery()
		{
			bool bOK = doQuery();
			if ( ! bOK )
			{
				bOK = reconnect();
				if ( bOK )
					bOK = doQuery();
			}
			if ( bOK )
			{
				int nSelRow = -1;
				if ( dataSet != null && dataSet.ds != null
					&& dataSet.ds.Tables.Count > 0 && dataSet.ds.Tables[0].Rows.Count > 0 )
				{
					nSelRow = 0;
					rebindOnSamePage();
				}
				propDescs[ID_CurRowIndex].objProperty.setProperty( nSelRow );
				EventArgs oCause = new EventArgs();
				if ( OnRequery != null )
					OnRequery(this, oCause);
				eQuery.epHandler(this, oCause);

				if ( OnObjectReady != null )
					OnObjectReady(this, null);
				FireOnRowIndexChange();
				return true;
			}
			return false;
		}

		private void rebindOnSamePage()
		{
			if ( ! bLoaded )
			{
			}
		}

		/// <summary>
		/// Lets the host's LoadConnectionString hook update the stored connection before the query
		/// is written back into the Query property. When no query exists, an empty EPQuery is
		/// stored instead.
		/// </summary>
		private void updateQueryConnection()
		{
			EPQuery o = this.propDescs[ID_Query].objProperty.getCoreValue() as EPQuery;
			if ( o == null )
			{
				o = new EPQuery();
			}
			else
			{
				if ( clsAppGlobals.LoadConnectionString != null )
				{
					EPConnectionString c = o.GetConnection();
					clsAppGlobals.LoadConnectionString( c );
					o.SetConnection( c );
				}
			}
			this.propDescs[ID_Query].objProperty.setProperty( o);

		}
		/// <summary>
		/// PropQuery.ToEPQuery turns the Query property's value into an EPQuery before its
		/// connection is read.
		/// </summary>
		public EPConnectionString DatabaseConnection
		{
			get
			{
				EPQuery q = PropQuery.ToEPQuery( this.propDescs[ID_Query].objProperty.getCoreValue() );
				return q.GetConnection();
			}
		}


		//deserialize
		public void OnDeserializeFirst0()
		{
			updateQueryConnection();
		}

		/// <summary>
		/// Runs once, until ResetDeserialize clears bSerialized. When row-change subscribers exist,
		/// it copies the current row into Fields, then raises OnRowIndexChange and the RowChange
		/// event with the first table row, so bound performers show data as soon as a design loads.
		/// Exceptions from the handlers are swallowed.
		/// </summary>
		public void OnDeserialize2()
		{
			if ( ! bSerialized )
			{
				bSerialized = true;

				if ( OnRowIndexChange != null)
				{
					// make sure row index event is fire when design is loaded
					object o = this[ID_Fields] ;
					if ( this.dataSet != null
						&& this.dataSet.ds != null
						&& this.dataSet.ds.Tables.Count > 0 )
					{
						bRowChanging = true;
						try
						{
							OnRowIndexChange(this, dataSet.ds.Tables[0].Rows[0], null);
							eRowChange.epHandler(this, null);
						}
						catch
						{
						}
						bRowChanging = false;
					}
				}
			}
		}

		public void ResetDeserialize()
		{
			bSerialized = false;
		}

		public string DistributionFiles()
		{
			return "ODBCSchema.dll";
		}

		#region IDataBinder Members

		public void SetOnQuery(System.EventHandler eh)
		{
			this.OnRequery += eh;
		}

		public void RemoveOnQuery(System.EventHandler eh)
		{
			this.OnRequery -= eh;
		}

		/// <summary>
		/// Works only at design time. It flags the named query field as a file and marks the
		/// performer changed; unknown or empty names are ignored.
		/// </summary>
		public void SetFieldAsFile(string fieldName)
		{
			if ( ! clsAppGlobals.RunMode && fieldName != null && fieldName.Length > 0 )
			{
				EPQuery q = this.propDescs[ID_Query].objProperty.getCoreValue() as EPQuery ;
				FieldList fld = q.Fields;
				if ( fld != null)
				{
					EPField f = fld[ fieldName ];
					if ( f != null )
					{
						f.IsFile = true;
						( (IProperties) this ).Changed = true;
					}
				}
			}
		}

		public void SetOnRowChange(fnOnRowIndexChange eh)
		{
			OnRowIndexChange += eh;
		}

		public bool AutoNavigate
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// The getter returns the cached index of the row last copied into Fields, which can differ
		/// from the RowIndex property until Fields is read. The setter writes the property and
		/// reads Fields at once, so the two agree afterwards. Exceptions are swallowed.
		/// </summary>
		public int RowIndex
		{
			get
			{
				return nRowIndex;
			}
			set
			{
				try
				{
					this.propDescs[ID_CurRowIndex].objProperty.setProperty( value );
					object o = this[ID_Fields];
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// When rows are present, a RowIndex out of range is reset to 0 (example: 5 rows and index
		/// 7 give 0). The row cache is then cleared, and reading Fields copies the row again and
		/// raises the row-change notifications. With no data, it raises OnRowIndexChange with a
		/// null row plus the RowChange event, so binders can clear themselves.
		/// </summary>
		public void FireOnRowIndexChange()
		{
			bool bHandled = false;
			if ( dataSet != null && dataSet.ds != null
				&& dataSet.ds.Tables.Count > 0 && dataSet.ds.Tables[0].Rows.Count > 0 )
			{
				int n = clsProperty.ToInt(this.propDescs[ID_CurRowIndex].objProperty.getCoreValue());
				if ( n < 0 || n >= this.dataSet.ds.Tables[0].Rows.Count )
				{
					propDescs[ID_CurRowIndex].objProperty.setProperty( 0 );
				}
				nRowIndex = -1;
				object o = this[ID_Fields];
				bHandled = true;
			}
			if ( ! bHandled)
			{
				if ( OnRowIndexChange != null )
				{
					bRowChanging = true;
					try
					{
						OnRowIndexChange(this, null, null);
						eRowChange.epHandler(this, null);
					}
					catch
					{
					}
					bRowChanging = false;
				}
			}
		}

		public void RemoveOnRowIndexChange(fnOnRowIndexChange eh)
		{
			OnRowIndexChange -= eh;
		}
		#endregion

		#region IDataBinder Members

		public bool RowChanging
		{
			get
			{
				return this.bRowChanging;
			}
		}

		public System.Data.DataSet SourceDataSet
		{
			get
			{
				return GetDateSet();
			}
		}

		public string DataMemberTable
		{
			get
			{
				return this.TableName;
			}
		}

		/// <summary>
		/// Looks the table up by TableName, so it returns null when the data set holds no table
		/// with that name.
		/// </summary>
		public object GetDataSource()
		{
			DataSet  ds = GetDateSet();
			if ( ds != null )
				return ds.Tables[this.TableName];
			return null;
		}

		#endregion
		
		#region IJet Members

		/// <summary>
		/// A single entry that pairs the query's connection with the Fields property's list. It is
		/// null when there is no query or no connection.
		/// </summary>
		public dbDist[] dbs
		{
			get
			{
				EPQuery q = this.propDescs[ID_Query].objProperty.getCoreValue() as EPQuery;
				if ( q != null )
				{
					EPConnectionString s = q.GetConnection();
					if (s != null )
					{
						dbDist[] vRet = new dbDist[1];
						vRet[0] = new dbDist();
						vRet[0].Connect = s;
						FieldList fl = propDescs[ID_Fields].objProperty.getCoreValue() as FieldList;
						vRet[0].AddFields( fl );
						return vRet;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Same as CloseConnections; it closes the connections and drops every adapter.
		/// </summary>
		public void CloseConnection()
		{
			CloseConnections();
		}

		#endregion
	}
}
