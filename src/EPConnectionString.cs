/*
 * Holds the settings for one database connection and turns them into live OleDb, SQL Server or
 * ODBC connections. Connection text, user password and database password are each kept per
 * language code and resolved through a fallback order. The ConnectionString property merges them
 * with the user account and resolved file paths, and the connection objects are built from it
 * lazily and cached until CloseConnection drops them. Schema helpers open a closed connection
 * themselves and close it again afterwards. PropConnect and PropConnectDesc wrap the settings as
 * an editable property, and StringMap and StringMapList hold serializable string pairs.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.ComponentModel;
using System.IO;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.Odbc;
using System.Runtime.Serialization;

namespace CyvoLix
{
	#region EPConnectionString

	/// <summary>
	/// Settings for one connection plus cached live connection objects; only the ID survives this
	/// class's own serialization, and the rest is reloaded through
	/// clsAppGlobals.LoadConnectionString.
	/// </summary>
	[Serializable]
	public class EPConnectionString : ISerializable, System.ICloneable
	{
		// connection ID in profile, could be ignored
		protected int nID = 0;
		// container for connnection string, font, font color, file for excel/txt
		protected ListDictionary strings = new ListDictionary();
		/// <summary>
		/// User password per language code, read and written through GetValue and SetValue like
		/// strings.
		/// </summary>
		protected ListDictionary userPass = new ListDictionary();
		/// <summary>
		/// Database password per language code, inserted as the Jet database password only for Jet
		/// connection strings.
		/// </summary>
		protected ListDictionary dbPass = new ListDictionary();
		protected string sName = "";
		// byte	0 == OleDb, 1 == MS SQL, 2 == ODBC
		protected byte byType = 0;
		// general data
		protected bool bAllowTop = true;
		protected EnumQulifierDelimiter delim = EnumQulifierDelimiter.Microsoft;
		protected string sAccount = "";

		/// <summary>
		/// At most one of these is used at a time, chosen by byType; each is created on first
		/// demand and set back to null by CloseConnection.
		/// </summary>
		protected OleDbConnection	oleCnt = null;
		protected SqlConnection		sqlCnt = null;
		protected OdbcConnection	odbcCnt = null;

		/// <summary>
		/// Reused across the ODBC schema helpers, which open it with the full connection string and
		/// close it before returning.
		/// </summary>
		protected ODBCSchema odbcSchema = null;
		public EPConnectionString()
		{
		}
		// convert dictionary from system to CyvoLix session
		public EPConnectionStringSaver CloneSaver()
		{
			// The saver receives the same dictionary instances, not copies, so later edits through
			// either object show in both.
			EPConnectionStringSaver eps = new EPConnectionStringSaver(strings, userPass, dbPass);

			eps.ConnectionID = nID;
			eps.Name = sName;
			eps.ServerType = byType;
			eps.AllowTop = bAllowTop;
			eps.delim = this.delim;
			eps.UserAccount = this.sAccount;
			return eps;
		}
		/// <summary>
		/// Keeps the given dictionaries by reference; nothing is copied or checked for null.
		/// </summary>
		public EPConnectionString(ListDictionary ss, ListDictionary ups, ListDictionary dps)
		{
			strings = ss;
			userPass = ups;
			dbPass = dps;
		}
		/// <summary>
		/// Shares the other object's dictionaries by reference and leaves ID, name, type and
		/// account unchanged.
		/// </summary>
		public void CopyConnection(EPConnectionString cn)
		{
			strings = cn.Strings;
			userPass = cn.UserPasses;
			dbPass = cn.DBPasses;
		}
		/// <summary>
		/// Reads Data Source from the stored text for the current language, not from the merged
		/// ConnectionString, so the path is returned as stored and not made absolute; non-OleDb
		/// types give "".
		/// </summary>
		public string GetDBFile()
		{
			if (byType == 0)
			{
				string ss;
				ss = GetString();
				ss = GetItemInString(ss, "Data Source");
				return ss;
			}
			return "";
		}
		/// <summary>
		/// The new text is saved under language 1, which GetValue falls back to when the current
		/// language has no non-empty entry.
		/// </summary>
		public void SetDBFile(string sFile)
		{
			if (byType == 0)
			{
				string ss;
				ss = GetString();
				InsertValue(ref ss, "Data Source", sFile);
				SetString(1, ss);
			}
		}
		// make file name full path name
		// pay attention. this will change this connection string
		public void MakeFullPath()
		{
			if (byType == 0)
			{
				string sConnect = GetString();
				string sFile = GetItemInString(sConnect, "Data Source");
				if (sFile != null && sFile.Length > 0)
				{
					// Relative names are resolved by clsPropFile.GetFilePath, and the result is
					// written back to language 1 so later reads see the absolute path.
					sFile = clsPropFile.GetFilePath(sFile);
					InsertValue(ref sConnect, "Data Source", sFile);
					SetString(1, sConnect);
				}
			}
		}
		/// <summary>
		/// use ODBC connection interface to get file schema
		/// this function should be called prior to open connection
		/// </summary>
		/// <returns></returns>
		public DatabaseTable[] ODBC_GetTables()
		{
			string ss;
			ss = ConnectionString;
			DatabaseTable[] dbs = null;

			// Created once and kept; each call opens it afresh with the merged connection string,
			// so passwords and account are included.
			if (odbcSchema == null)
				odbcSchema = new ODBCSchema();
			// Returns null when the schema cannot be opened or reports no table names; only
			// TableName is filled in each entry.
			if (odbcSchema.Open(ss)) {
				string[] ts;
				ts = odbcSchema.TableNames();
				if (ts != null) {
					dbs = new DatabaseTable[ts.Length];
					for(int i=0; i<ts.Length; i++) {
						dbs[i] = new DatabaseTable();
						dbs[i].TableName = ts[i];
					}
				}
				odbcSchema.Close();
			}
			return  dbs;
		}
		public FieldList ODBC_GetFields(string sTable)
		{
			FieldList fls = null;
			if (odbcSchema == null)
				odbcSchema = new ODBCSchema();
			// Returns null when the schema connection cannot be opened.
			if (odbcSchema.Open(ConnectionString)) {
				fls = odbcSchema.GetFields(sTable);
				odbcSchema.Close();
			}
		return fls;
		}
		public DatabaseView[] ODBC_GetViews()
		{
			DatabaseView[] vws = null;

			if (odbcSchema == null)
				odbcSchema = new ODBCSchema();
			// Fields of each view are read while the schema is still open, because Close runs only
			// after the loop.
			if (odbcSchema.Open(ConnectionString)) {
				string[] ts = odbcSchema.ViewNames();
				if (ts != null) {
					vws = new DatabaseView[ts.Length];
					for(int i=0; i<ts.Length; i++) {
						vws[i] = new DatabaseView();
						vws[i].ViewName = ts[i];
						vws[i].fields = odbcSchema.GetFields(ts[i]);
					}
				}
				odbcSchema.Close();
			}
				return vws;
		}

		public bool AllowTop { get {return bAllowTop;} set {bAllowTop = value;}}
		public EnumQulifierDelimiter Delimeter { get {return delim;} set {delim = value;}}
		/// <summary>
		/// Quoting text around object names depends on the chosen delimiter style, so names built
		/// with these follow Delimeter.
		/// </summary>
		public string NameSep1 { get {return DatabaseEditUtil.SepBegin(delim);}}
		public string NameSep2 { get {return DatabaseEditUtil.SepEnd(delim);}}

		/// <summary>
		/// Also switches the type to OleDb, so later calls such as Opened and GetTables work on
		/// this object.
		/// </summary>
		public void SetOleDb(OleDbConnection db)
		{
			byType = 0;
			oleCnt = db;
		}
		public void SetOdbc(OdbcConnection db)
		{
			byType = 2;
			odbcCnt = db;
		}
		public void SetSqlDb(SqlConnection db)
		{
			byType = 1;
			sqlCnt = db;
		}
		/// <summary>
		/// Returns the cached object for the current type, creating it from ConnectionString if
		/// needed; null for an unknown type or when no connection text can be found.
		/// </summary>
		public object GetConnectionObj()
		{
			switch (byType) {
				case 0:
					return getOleDbConnection();
				case 1:
					return getSqlDbConnection();
				case 2:
					return getOdbcDbConnection();
				default:
					return null;
			}
		}
		/// <summary>
		/// Checks only the object matching byType; a missing object counts as not open.
		/// </summary>
		public bool Opened { get {
				switch (byType) {
					case 0:
						if (oleCnt != null) {
							return oleCnt.State != ConnectionState.Closed;
						}
						break;
					case 1:
						if (sqlCnt != null) {
							return sqlCnt.State != ConnectionState.Closed;
						}
						break;
					case 2:
						if (odbcCnt != null) {
							return odbcCnt.State != ConnectionState.Closed;
						}
						break;
				}
				return false;
		}}
		/// <summary>
		/// Failures while creating or opening are passed to clsAppGlobals.NotifyException and not
		/// rethrown, so callers must check Opened to learn whether it worked.
		/// </summary>
		public void Open()
		{
			try {
			GetConnectionObj();
			switch (byType) {
				case 0:
					if (oleCnt != null) {
						if (oleCnt.State == ConnectionState.Closed) {
							oleCnt.Open();
						}
					}
					break;
				case 1:
					if (sqlCnt != null) {
						if (sqlCnt.State == ConnectionState.Closed) {
							sqlCnt.Open();
						}
					}
					break;
				case 2:
					if (odbcCnt != null) {
						if (odbcCnt.State == ConnectionState.Closed) {
							odbcCnt.Open();
						}
					}
					break;
				}
			} catch(Exception e) {
				clsAppGlobals.NotifyException(this, e);
			}
		}

		/// <summary>
		/// Unlike getOleDbConnection, this neither reloads the profile on empty text nor resolves a
		/// Jet file path, and it ignores byType.
		/// </summary>
		public OleDbConnection _GetOleDbConnection()
		{
			if (oleCnt == null) {
				string ss = ConnectionString;
				if (ss.Length > 0) {
					oleCnt = new OleDbConnection(ss);
				}
			}
			return oleCnt;
		}

		/// <summary>
		/// On empty text the settings are reloaded by ConnectionID once before giving up; the
		/// returned value is null when they are still empty.
		/// </summary>
		protected OleDbConnection  getOleDbConnection()
		{
			if (oleCnt == null) {
				string ss = ConnectionString;
				if (ss.Length == 0) {
					LoadConnection(ConnectionID);
					ss = ConnectionString;
				}
				// absolute path
				if (ss.Length > 0) {
					if (IsJet(ss)) {
						string sFile = GetItemInString(ss, "Data Source");
						if (sFile.Length > 0) {
							sFile = clsPropFile.GetFilePath(sFile);
							if (File.Exists(sFile) == false)
							{
								// Only a warning: the connection is still created with the missing
								// path, so the failure shows when Open is called.
								clsAppGlobals.MsgBox("File does not exist:" + sFile + "\r\nYou may adjust database setting to point to the right file.");
							}
							InsertValue(ref ss, "Data Source", sFile);
						}
					}
					oleCnt = new OleDbConnection(ss);
				}
			}
			return oleCnt;
		}
		/// <summary>
		/// Same reload rule as the OleDb getter, without any file path handling.
		/// </summary>
		protected SqlConnection	getSqlDbConnection()
		{
			if (sqlCnt == null) {
				string ss = ConnectionString;
				if (ss.Length == 0) {
					LoadConnection(ConnectionID);
					ss = ConnectionString;
				}
				if (ss.Length > 0) {
					sqlCnt = new SqlConnection(ss);
				}
			}

			return sqlCnt;
		}
		protected OdbcConnection getOdbcDbConnection()
		{
			if (odbcCnt == null) {
				string ss = ConnectionString;
				if (ss.Length == 0) {
					LoadConnection(ConnectionID);
					ss = ConnectionString;
				}
				if (ss.Length > 0) {
					odbcCnt = new OdbcConnection(ss);
				}
			}

			return odbcCnt;
		}
		/// <summary>
		/// Closes and forgets all three connection types, so the next GetConnectionObj builds a
		/// fresh object from the current settings.
		/// </summary>
		public void CloseConnection()
		{
			if (oleCnt != null) {
				if (oleCnt.State != ConnectionState.Closed)
					oleCnt.Close();
				oleCnt = null;
			}
			if (sqlCnt != null) {
				if (sqlCnt.State != ConnectionState.Closed)
					sqlCnt.Close();
				sqlCnt = null;
			}
			if (odbcCnt != null) {
				if (odbcCnt.State != ConnectionState.Closed)
					odbcCnt.Close();
				odbcCnt = null;
			}
		}
		/// <summary>
		/// Compares in upper case: the text counts as Excel when it names the Jet provider, lacks
		/// SQLOLEDB and has an Excel value in Extended Properties.
		/// </summary>
		public bool IsExcel(string s)
		{
			s = s.ToUpper();
			if (s.IndexOf("SQLOLEDB") < 0)
			{
				if (s.IndexOf("MICROSOFT.JET.OLEDB") > 0)
				{
					if (s.IndexOf("EXTENDED PROPERTIES=\"EXCEL ") > 0)
					{
						return true;
					}
				}
			}
			return false;
		}
		public bool IsExcel()
		{
			if (byType == 0)
			{
				string s = ConnectionString;
				if (s.Length > 0) {
					return IsExcel(s);
				}
			}
			return false;
		}
		public bool IsJet(string s)
		{
			s = s.ToUpper();
			if (s.IndexOf("SQLOLEDB") < 0)
			{
				if (s.IndexOf("MICROSOFT.JET.OLEDB") > 0)
				{
					return true;
				}
			}
			return false;
		}
		public bool IsJet()
		{
			if (byType == 0)
			{
				string s = ConnectionString;
				if (s.Length > 0) {
					return IsJet(s);
				}
			}
			return false;
		}
		/// <summary>
		/// True for the SQL client type, or for an OleDb string whose provider text contains
		/// SQLOLEDB; ODBC always gives false.
		/// </summary>
		public bool IsMSSQL()
		{
			// byType == 1
			if (ServerType == 1)
			{
				return true;
			}
			if (ServerType == 0)
			{
				string s = ConnectionString;
				s = s.ToUpper();
				if (s.IndexOf("SQLOLEDB") > 0)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Beginning from 2005.12.19, returns datatable containing tables in database.
		/// Ready get relations with EPConnectionString.GetRelations().
		/// </summary>
		/// <returns></returns>
		public DataTable GetTables()
		{
			DataTable dt = null;
			// True here means the connection was closed on entry, so this method opens it and
			// closes it again at the end; an already open connection is left open.
			bool isOpen = !Opened;
			if (isOpen)
				Open();
			switch(byType) {
				case 0:
					if (oleCnt != null) {
						dt = oleCnt.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new Object[] {null, null, null, "TABLE"});
					}
					break;
				// The SQL client type has no branch body, so the result is null.
				case 1:
					if (sqlCnt != null) {
					}
					break ;
				case 2:
					if (odbcCnt != null) {
						// For ODBC the table is built by hand with two columns, Table_Name and
						// Table_type, and every row gets the type TABLE.
						dt = new DataTable();
						if (odbcSchema == null)
							odbcSchema = new ODBCSchema();
						if (odbcSchema.Open(ConnectionString)) {
							dt.Columns.Add("Table_Name");
							dt.Columns.Add("Table_type");
							string[] ts;
							ts = odbcSchema.TableNames();
							if (ts != null) {
								for(int i=0; i<ts.Length; i++) {
									object[] os = new object[2];
									os[0] = ts[i];
									os[1] = "TABLE";
									dt.Rows.Add(os);
								}
							}
							odbcSchema.Close();
						}
					}
					break;
			}
			if (isOpen)
				CloseConnection();
			return dt;
		}
		public DataTable GetRelations()
		{
			DataTable dt = null;
			bool isOpen = !Opened;
			if (isOpen)
				Open();
			switch(byType) {
				case 0:
					if (oleCnt != null) {
						// Foreign keys are not requested for Excel sources; on other Jet or OleDb
						// sources a provider error gives a null result instead of an exception.
						if (IsExcel() == false) {
							try {
									dt = oleCnt.GetOleDbSchemaTable(
											OleDbSchemaGuid.Foreign_Keys, null);
							} catch {
								dt = null;
							}
						}
					}
					break;
				case 1:
					if (sqlCnt != null) {
					}
					break ;
				case 2:
					if (odbcCnt != null) {
					}
					break;
			}
			if (isOpen)
				CloseConnection();
			return dt;
		}
		public DataTable GetIndexes(string sTable)
		{
			DataTable dt = null;
			bool isOpen = !Opened;
			if (isOpen)
				Open();
			switch(byType) {
				case 0:
					if (oleCnt != null) {
					// The OleDb branch returns the indexes of every table; sTable is used only on
					// the MySQL ODBC path.
					dt = oleCnt.GetOleDbSchemaTable(OleDbSchemaGuid.Indexes, null);
					}
					break;
				case 1:
					if (sqlCnt != null) {
					}
					break ;
				case 2:
					if (odbcCnt != null) {
						if (Delimeter == EnumQulifierDelimiter.MySQL) {
							OdbcCommand cmd = odbcCnt.CreateCommand();
							string sep2 = NameSep2;
							string tbl = sTable;
							// Each closing delimiter inside the name is doubled so the name stays
							// one quoted identifier in SHOW INDEX.
							if (tbl != null && !string.IsNullOrEmpty(sep2))
								tbl = tbl.Replace(sep2, sep2 + sep2);
							cmd.CommandText = "SHOW INDEX FROM " + NameSep1 + tbl + sep2;
							OdbcDataAdapter ad =
								new OdbcDataAdapter(cmd);
							DataSet ds = new DataSet();

							ad.Fill(ds);
							dt = ds.Tables[0];
						}
					}
					break;
			}
			if (isOpen)
				CloseConnection();
			return dt;
		}

		public string Name { get { return sName; } set { sName = value; } }
		public int ConnectionID { get {return nID; } set { nID = value;}}
		/// <summary>
		/// Number of language entries in the connection text dictionary, 0 when it is null.
		/// </summary>
		public int Count { get { 
				if (strings == null)
				{
					return 0;
				}
				return strings.Count;
		}}
		public ListDictionary Strings { get { 
				return strings;
		}}
		public ListDictionary UserPasses { get { 
				return userPass;
		}}
		public ListDictionary DBPasses { get { 
				return dbPass;
		}}
		/// <summary>
		/// Assigning 1 stores 0, so a value of 1 is reached only through SetSqlDb or
		/// deserialization in the saver class.
		/// </summary>
		public byte ServerType { get { return byType;} set {
									   byType = value;
									   if (byType == 1)
									   {
										   byType = 0;
									   }
		} }

		/// <summary>
		/// Null is stored as "", which lets ConnectionString test the length without a null check.
		/// </summary>
		public string UserAccount { get { return sAccount;} set {
			if (value == null)
			{
				sAccount = "";
			} else
			{
				sAccount = value;
			}}}

		public override string ToString()
		{
			return sName;
		}

		/// <summary>
		/// Make Jet connection string acording to params
		/// </summary>
		/// <param name="file"></param>
		/// <param name="bReadOnly"></param>
		/// <param name="bExclusive"></param>
		/// <param name="dbPass"></param>
		/// <param name="user"></param>
		/// <param name="userPass"></param>
		/// <returns></returns>
		public static string MakeAccessConnectionString(string file, bool bReadOnly, bool bExclusive, string dbPass, string user, string userPass)
		{
			string sConnect = "Provider=Microsoft.Jet.OLEDB.4.0;";
			if (userPass != null && userPass.Length > 0)
			{
				sConnect += "Password=;";
			}
			if (user != null && user.Length > 0)
			{
				sConnect += "User ID=" + user + ";";
			}
			sConnect += "Data Source=" + file;
			// Exclusive takes priority over read-only; with both false the mode is ReadWrite.
			if (bExclusive)
			{
				sConnect += ";Mode=Share Deny Read|Share Deny Write;";
			} else if (bReadOnly)
			{
				sConnect += ";Mode=Read;";
			}
			else    // normal open
			{
				sConnect += ";Mode=ReadWrite;";
			}
			if (dbPass != null && dbPass.Length > 0)
			{
				sConnect += "Jet OLEDB:Database Password=;";
			}
			return sConnect;
		}
		// put all connection componemts in an complete string
		public string ConnectionString { get {
			// Uses the current language's stored text, reloading the profile once by ConnectionID
			// when that is empty.
			string ss;
			ss = GetString();
			if (ss.Length == 0) {
				LoadConnection(ConnectionID);
				ss = GetString();
			}
			string sUser;
			sUser = GetUserPass();
			string sDB = GetDBPass();

			// Replaces an existing Password value with the stored user password; if the key is
			// absent and the password is empty, nothing is added.
			InsertValue(ref ss, "Password", sUser);

			// Only Jet strings get the database password, the absolute file path and the read-only
			// check.
			if (ss.ToUpper().IndexOf("JET.OLEDB") > 0)
			{
				InsertValue(ref ss, "Jet OLEDB:Database Password", sDB);
				string sDBFile = GetItemInString(ss, "Data Source");
				// get absolute path
				sDBFile = clsPropFile.GetFilePath(sDBFile);
					// examine file attribute 
				try {
					FileInfo fi = new FileInfo(sDBFile);
					// A read-only file forces the mode to Read|Share Exclusive; errors reading the
					// attributes are ignored and the mode is left as stored.
					if ((fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly) {
						InsertValue(ref ss, "Mode", "Read|Share Exclusive");
					}
				} catch
				{
				}
				InsertValue(ref ss, "Data Source", sDBFile);
			}
			// OleDb and SQL client put the account into User ID; ODBC expects the account as
			// key=value, for example "UID=admin" sets key UID to admin, and text without '=' after
			// its first character is ignored.
			if (sAccount.Length > 0) {
				if (byType == 0 || byType == 1) {
					InsertValue(ref ss, "User ID", sAccount);
				} else {
					int pos = sAccount.IndexOf('=');
					if (pos > 0) {
						string m1 = sAccount.Substring(0, pos);
						string m2 = sAccount.Substring(pos+1);
						InsertValue(ref ss, m1, m2);
					}
				}
			}
			return ss;
		}}

		// user = "data source";
		public static int GetNamePos(string s, string name)
		{
			// Returns the index of name followed by '=' where only spaces stand between it and a
			// preceding ';' or the start of the string, or -1 when not found; the search is
			// case-sensitive.
			name += "=";
			int nPos = s.IndexOf(name, 0);
			// A match at index 0 skips this loop and is returned as is. For "Jet OLEDB:Database
			// Password=x;Password=y" and name Password, the first hit is preceded by " e", so the
			// search moves on to the hit after ';' and returns that index.
			while (nPos > 0)
			{
				int i;
				for (i=nPos-1;i>=0;i--)
				{
					if (s[i] != ' ')
					{
						if (s[i] == ';')
						{
							
							return nPos;
						}
						// else
						{
							nPos = s.IndexOf(name, nPos+1);
						}
						break;
					}
				}
				if (i < 0)
				{
					return nPos;
				}
			}
			return nPos;
		}
		// name="value;"
		//      --
		public static string GetItemInString(string sConnect, string name)
		{
			// Returns "" when the key is absent; otherwise the text after '=' up to the next ';'
			// or the end, e.g. "Data Source=a.mdb;Mode=Read" gives a.mdb.
			string ss = "";
			int nDS = GetNamePos(sConnect, name);
			if (nDS >= 0) {
				nDS += name.Length+1;
				int nStart = sConnect.IndexOf(";", nDS);
				if (nStart > nDS)
				{
					ss = sConnect.Substring(nDS, nStart - nDS);
				}
				else
				{
					ss = sConnect.Substring(nDS);
				}
			}
			return ss;
		}
		/// <summary>
		/// Replaces the value of an existing key only when a ';' follows it, so a last key with no
		/// trailing ';' is left unchanged; an absent key is appended as name=v; when v is not
		/// empty.
		/// </summary>
		public static void InsertValue(ref string s, string name, string v)
		{
			int nDS = GetNamePos(s, name);
			if (nDS >= 0) {
				nDS += name.Length+1;
				int nEnd = s.IndexOf(";", nDS);
				if (nEnd >= nDS) {
					string s1, s2;

					s1 = s.Substring(0, nDS);
					s2 = s.Substring(nEnd);
					s = s1 + v + s2;
				}
			}
			else if (v.Length > 0)
			{
				s += name + "=" + v + ";";
			}
		}

		//		LangID  = 0 etc
		// return ordinary string
		public string GetString()
		{
			// Resolved for the global language code clsAppGlobals.nLangCode through GetValue's
			// fallback order.
			return GetValue(strings);
		}
		public void SetString(int nLangCode, string s)
		{
			SetValue(strings, nLangCode, s);
		}
		//		LangID  = 0 etc
		// return ordinary string
		public string GetUserPass()
		{
			return GetValue(userPass);
		}
		public string GetUserPass(int langID)
		{
			return GetValue(userPass, langID);
		}
		public void SetUserPass(int nLangCode, string s)
		{
			SetValue(userPass, nLangCode, s);
		}
		//		LangID  = 0 etc
		// return ordinary string
		public string GetDBPass()
		{
			return GetValue(dbPass);
		}
		public string GetDBPass(int langID)
		{
			return GetValue(dbPass, langID);
		}
		public void SetDBPass(int nLangCode, string s)
		{
			SetValue(dbPass, nLangCode, s);
		}
		/// <summary>
		/// Lookup order is the requested code if its value is non-empty, then code 1, then code 0.
		/// With only {0:"a", 1:"b"}, code 2 gives "b"; code 1 with an empty value at 1 gives "a".
		/// </summary>
		private string GetValue(ListDictionary vs, int langID)
		{
			string s = "";

			if (vs[langID] != null) {
				s = vs[langID].ToString();
				if (s.Length > 0)
					return s;
			}

			if (langID !=1 && vs[1] != null) {
				return vs[1].ToString();
			}
			if (vs[0] != null)
			{
				return vs[0].ToString();
			}
			return "";
		}
		private string GetValue(ListDictionary vs)
		{
			return GetValue(vs, clsAppGlobals.nLangCode);
		}
		/// <summary>
		/// Codes of zero or below are stored under 0, and language 1 is also filled when it is
		/// missing or empty. Setting code 2 to "x" on an empty dictionary leaves {2:"x", 1:"x"}.
		/// </summary>
		private void SetValue(ListDictionary vs, int nLangCode, string s)
		{
			if (nLangCode <= 0)
			{
				nLangCode = 0;
			}
			if (vs[nLangCode] == null)
			{
				vs.Add(nLangCode, s);
			}
			else
			{
				vs[nLangCode] = s;
			}
			// put it to language 1
			if (nLangCode != 1) {
				if (vs[1] == null)
				{
					vs.Add(1, s);
				}
				else
				{
					string ss;
					ss = vs[1].ToString();
					if (ss.Length == 0)
					{
						vs[1] = s;
					}
				}
			}
		}
		#region Serialization Functions
		/// <summary>
		/// Only the connection ID is written; the strings are expected to come back from the
		/// profile on load.
		/// </summary>
		public virtual void GetObjectData
			(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("n", nID);
		}
		/// <summary>
		/// Starts from empty connection text and asks the global loader to refill this object by
		/// the restored ID; user and database password dictionaries keep their field defaults.
		/// </summary>
		protected EPConnectionString(SerializationInfo info, StreamingContext context)
		{
			nID = info.GetInt32("n");
			strings = new ListDictionary();
			ReloadConnectionSTring();
		}
		// some event handler for uninitialized CustView
		public void ReloadConnectionSTring()
		{
			// Does nothing when no loader is registered, leaving the connection text empty.
			if (clsAppGlobals.LoadConnectionString != null)
			{
				clsAppGlobals.LoadConnectionString(this);
			}
		}
		// some event handler for uninitialized CustView
		public void LoadConnection(int ConnectID)
		{
			nID = ConnectID;
			// The text dictionary is replaced before loading, so with no loader registered the
			// connection text becomes empty.
			strings = new ListDictionary();
			if (clsAppGlobals.LoadConnectionString != null)
			{
				clsAppGlobals.LoadConnectionString(this);
			}
		}
		#endregion
		///////////////////////////////////////////////////////
		public IEnumerator GetStrings()
		{
			return strings.GetEnumerator();
		}
		public IEnumerator GetUserPasses()
		{
			return userPass.GetEnumerator();
		}
		public IEnumerator GetDBPasses()
		{
			return dbPass.GetEnumerator();
		}
		/// <summary>
		/// Copies the entries into a new dictionary; keys and values themselves are shared. A null
		/// source is replaced through ref with an empty dictionary and an empty copy is returned.
		/// </summary>
		private ListDictionary cloneDic(ref ListDictionary s)
		{
			ListDictionary clone = new ListDictionary();
			if (s == null)
			{
				s = new ListDictionary();
			} else
			{
				IEnumerator e = s.GetEnumerator();
				DictionaryEntry de;
				while (e.MoveNext())
				{
					de = (DictionaryEntry) (e.Current);
					clone.Add(de.Key, de.Value);
				}
			}
			return clone;
		}
		/// <summary>
		/// Unlike CloneSaver, the clone gets its own dictionaries, so editing it does not change
		/// this object; cached connections are not carried over.
		/// </summary>
		public object Clone()
		{
			ListDictionary s1 = cloneDic(ref strings);
			ListDictionary s2 = cloneDic(ref userPass);
			ListDictionary s3 = cloneDic(ref dbPass);

			EPConnectionString ecs = new EPConnectionString(s1, s2, s3);
			ecs.ConnectionID = nID;
			ecs.Name = sName;
			ecs.ServerType = byType;
			ecs.AllowTop = this.AllowTop;
			ecs.Delimeter = Delimeter;
			ecs.UserAccount = sAccount;
			return ecs;

		}
	}

	/// <summary>
	/// Serializes every setting, including all three dictionaries, instead of only the ID, so it
	/// can be stored without the global loader.
	/// </summary>
	[Serializable]
	public class EPConnectionStringSaver : EPConnectionString, ISerializable
	{
		public EPConnectionStringSaver () : base()
		{
		}
		public EPConnectionStringSaver(ListDictionary ss, ListDictionary ups, ListDictionary dps) : base(ss, ups, dps)
		{
		}
		#region Serialization Functions
		public override void GetObjectData
			(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("id", nID);
			info.AddValue("strs", strings, typeof(ListDictionary));
			info.AddValue("ups", userPass, typeof(ListDictionary));
			info.AddValue("dps", dbPass, typeof(ListDictionary));
			info.AddValue("name", sName);
			info.AddValue("type", byType);
			info.AddValue("top", bAllowTop);
			info.AddValue("sep", (int) delim);
			info.AddValue("acc", sAccount);
		}
		protected EPConnectionStringSaver(SerializationInfo info, StreamingContext context)
		{
			nID = info.GetInt32("id");
			strings = (ListDictionary)info.GetValue("strs", typeof(ListDictionary));
			userPass = (ListDictionary)info.GetValue("ups", typeof(ListDictionary));
			dbPass = (ListDictionary)info.GetValue("dps", typeof(ListDictionary));
			sName = info.GetString("name");
			byType = info.GetByte("type");
			bAllowTop = info.GetBoolean("top");
			// Data without the "sep" entry keeps the default delimiter instead of failing.
			try {
				delim = (EnumQulifierDelimiter) info.GetInt32("sep");
			} catch
			{
			}
			sAccount = info.GetString("acc");
		}
		#endregion
	}

	/// <summary>
	/// Property value wrapper whose stored value is always an EPConnectionString after construction
	/// or setProperty.
	/// </summary>
	[Serializable]
	public class PropConnect : clsProperty, ISerializable, System.ICloneable
	{
		/// <summary>
		/// Null or any other type yields a new empty settings object, so callers never receive
		/// null.
		/// </summary>
		public static EPConnectionString ToConnectionString(object p)
		{
			if (p == null)
			{
				return new EPConnectionString();
			}
			else if (p is EPConnectionString)
			{
				return (EPConnectionString) p;
			}
			else
			{
				return new EPConnectionString();
			}
		}
		public PropConnect()
		{
			oValue = new EPConnectionString();
		}
		public PropConnect(object p)
		{
			oValue = ToConnectionString(p);
		}
		#region ICloneable メンバ
		object ICloneable.Clone() {return Clone2(); }
		#endregion
		#region ISerializable メンバ
		/// <summary>
		/// Stores the value as the base type; its own GetObjectData decides how much is written.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			EPConnectionString eps = ToConnectionString(oValue);
			info.AddValue("c", eps, typeof(EPConnectionString));
		}
		protected PropConnect(SerializationInfo info, StreamingContext context)
		{
			oValue = info.GetValue("c", typeof(EPConnectionString));
		}
		#endregion

		/// <summary>
		/// Rejects anything that is not an EPConnectionString and then leaves the current value in
		/// place.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			if (PropConnectDesc.IsValidValue(oVal))
			{
				oValue = ToConnectionString(oVal);
				return true;
			}
			return false;
		}
		public override object getCoreValue()
		{
			return oValue;
		}
		public override String ToString()
		{
			if (oValue != null) {
				return oValue.ToString();
			}
			return "";
		}
		public override string ToDispString()
		{
			EPConnectionString eps = ToConnectionString(oValue);
			return eps.Name;
		}
	}

	public class PropConnectDesc : clsPropertyDesc, System.ICloneable
	{
		protected override void clsInit()
		{
			objProperty = new PropConnect();
		}
		public PropConnectDesc() : base()
		{
		}
		public PropConnectDesc(int idx, bool common, object sample) : base(idx, common, sample)
		{
		}
		#region ICloneable メンバ

		object ICloneable.Clone()
		{
			return Clone2();
		}

		#endregion
		/// <summary>
		/// Only EPConnectionString instances or subclasses count as valid; null gives false.
		/// </summary>
		public static bool IsValidValue(object v)
		{
			if (v != null && v is EPConnectionString)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Editing goes through the globally registered dialog; with none registered, or when the
		/// dialog returns false, nothing changes.
		/// </summary>
		public override bool showSelectionDialog(System.Windows.Forms.Form frmOwner, ref object retValue)
		{
			if (clsAppGlobals.ShowDialogConnectionString != null)
			{
				object val = objProperty.getCoreValue();
				if (clsAppGlobals.ShowDialogConnectionString(frmOwner, ref val) == true)
				{
					retValue = val;
					objProperty.setProperty(val);
					return true;
				}
			}
			return false;
		}

		public override bool allowInPlaceEditing()
		{
			return false;
		}

		public override bool useSelectionDialog()
		{
			return true;
		}
	}

	/// <summary>
	/// Pair of strings that serializes both fields under f1 and f2.
	/// </summary>
	[Serializable]
	public class StringMap : System.ICloneable, ISerializable
	{
		public string Field1 = "";
		public string Field2 = "";
		public StringMap()
		{
		}
		#region ICloneable メンバ

		public object Clone()
		{
			StringMap eps = new StringMap();
			eps.Field1 = this.Field1;
			eps.Field2 = this.Field2;
			return eps;
		}

		#endregion
		#region ISerializable メンバ

		/// <summary>
		/// Null fields are set to "" on the object itself before writing, so deserialization always
		/// reads strings.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (Field1 == null)
				Field1 = "";
			if (Field2 == null)
				Field2 = "";
			info.AddValue("f1", Field1);
			info.AddValue("f2", Field2);
		}
		protected StringMap(SerializationInfo info, StreamingContext context)
		{
			Field1 = info.GetString("f1");
			Field2 = info.GetString("f2");
		}
		#endregion
	}

	/// <summary>
	/// Ordered list of string pairs held in a plain array that is replaced by a larger one on each
	/// addition.
	/// </summary>
	[Serializable]
	public class StringMapList : System.ICloneable, ISerializable
	{
		public StringMap[] StringMaps = null;
		public StringMapList()
		{
		}
		// adding string to FieldMapList
		public void AddFieldMap(string s1, string s2)
		{
			// Each add copies the whole array into one that is one element longer, so adding n
			// pairs costs about n*n/2 copies.
			int nPos;
			if (StringMaps == null)
			{
				nPos = 0;
				StringMaps = new StringMap[1];
			} else
			{
				nPos = StringMaps.Length;
				StringMap[] newarr;
				newarr = new StringMap[nPos+1];
				for(int i=0; i<nPos;i++)
				{
					newarr[i] = StringMaps[i];
				}
				StringMaps = newarr;
			}
			StringMaps[nPos] = new StringMap();
			StringMaps[nPos].Field1 = s1;
			StringMaps[nPos].Field2 = s2;
		}
		// get end position in FieldMapList
		public int Count { get { 
				if (StringMaps == null)
				{
					return 0;
				}
				return StringMaps.Length;
			}}
		// get FieldMap object
		public StringMap this[int i] { get {
				 // Out-of-range indexes give null instead of throwing.
				 if (i >=0 && i < Count)
				 {
					 return StringMaps[i];
				 }
				 return null;
			 }}

		#region ICloneable メンバ
		/// <summary>
		/// Each pair is cloned, so the copy shares no StringMap with this list; an empty list
		/// clones with a null array.
		/// </summary>
		public object Clone()
		{
			StringMapList eps = new StringMapList();
			int n = Count;
			if (n > 0) {
				eps.StringMaps = new StringMap[n];
				for (int i = 0 ; i < n; ++i)
				{
					eps.StringMaps[i] = (StringMap) this.StringMaps[i].Clone();
				}
			}
			return eps;
		}
		#endregion

		#region ISerializable メンバ
		/// <summary>
		/// Writes the count as "n" and each pair as e0, e1 and so on, which the constructor below
		/// reads back in order.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			int n = Count;
			info.AddValue("n", n);
			for (int i = 0 ; i < n; ++i)
			{
				info.AddValue("e"+i.ToString(), StringMaps[i], typeof(StringMap));
			}
		}
		/// <summary>
		/// A stored count of 0 gives an empty array, not null, although Count treats both as empty.
		/// </summary>
		protected StringMapList(SerializationInfo info, StreamingContext context)
		{
			int n = info.GetInt32("n");
			StringMaps = new StringMap[n];
			for (int i = 0 ; i < n; ++i)
			{
				StringMaps[i] = (StringMap) info.GetValue("e"+i.ToString(), typeof(StringMap));
			}
		}
		#endregion
	}
	#endregion
}
