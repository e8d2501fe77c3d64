using System;
using System.Text;
using System.Drawing;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	///  An EPQuery object encapsulates a single SELECT Statement such as 
	///  used by the EPGrid control for constructing and displaying
	///  interactive database tables.
	///	 To use the object, first set the connection string for the database by
	///   calling 'SetConnection'
	///  Then build the SELECT Statement by adding fields to the Fields list.
	///   Use the AddField method of the FieldList class to make it easier to add
	///   fields.
	///   Finally, use the From and Where properties to set the rest
	///   of the statement.
	///   To verify the statement you can call the SelectClause method.
	///   For example:  
    ///			SELECT fld1,fld2,fld3...fldn
    ///  </summary>
    [Serializable()]
    public class EPQuery:ISerializable, System.ICloneable
    {
#region Public Properties
		//////**************************// Public Properties //******************************////

		/// <summary>
		/// The user-created name of this query. This name is displayed as the sheet name in the EPGrid window.
		/// </summary>
        public string QueryName = "Query1";

		protected EPConnectionString connect=null;
		/// <summary>
		/// This value is displayed in the EPGrid window if the query has no FROM clause specified.
		///  </summary>
		public string SingleTableName="";
		/// <summary>
		///  This list contains the EPField objects to be included in the generated query.
		///   See FieldList class for manipulating fields.
		/// </summary>
		public FieldList Fields=null;
		
        /// <summary>
        /// Turns on the 'DISTINCT' keyword in the query
        /// </summary>
        public bool Distinct=false;
        /// <summary>
        /// number of 'top' rows to be returned based on the Percent property.
        /// </summary>
        public int Top=0;
        /// <summary>
        /// if true returns Top rows specified in the 'TOP n PERCENT' format
        /// </summary>
        public bool Percent=false;
        /// <summary>
        /// Adds the 'WITH TIES' keywords to the query
        /// </summary>
        public bool WithTies=false;
		/// <summary>
		/// List of parameters and their values to be used when constructing the query.
		/// </summary>
		public FieldList Parameters=null;
		/// <summary>
		/// This is the text that comes immediately after the FROM keyword in the query
		/// </summary>
        public string From="";
		/// <summary>
		/// This is the text that comes immediately after the WHERE keyword in the query
		/// </summary>
        public string Where="";
		/// <summary>
		/// This is the text that comes immediately after the GROUP BY keywords in the query
		/// </summary>
        public string GroupBy="";
        /// <summary>
		/// This is the text that comes immediately after the HAVING keyword in the query.
        /// </summary>
        public string Having="";
		/// <summary>
		/// This is the text that comes immediately after the ORDER BY keywords in the query.
		/// </summary>
		public string OrderBy="";
		/// <summary>
		/// Indicates query properties were successfully set
		/// </summary>
		public bool bQueryOK=false;
		/// <summary>
		/// Specified the name and aliases of tables within the query
		/// </summary>
		public TableAliasList T=null;
		/// <summary>
		/// The complete SQL SELECT Statement based on current properties
		/// </summary>
		public string SQL="";

		/// <summary>
		/// maps the fields in the Fields list into parameters used in the where clause, for the purpose of
		///  constructing a parameter-based adapater or data reader
		/// </summary>
		public FieldList paramMap=null;

#endregion
		public EPQuery()
        {
        }
		/// <summary>
		/// the name of the database connection string
		/// </summary>
        public string ConnectionName
        {
            get
            {
                if (connect != null)
                    return connect.Name;
                else
                    return "";
            }
        }
		/// <summary>
		/// the full connection string used for the database
		/// </summary>
        public string ConnectionString
        {
			get
			{
				if(connect!=null)
					return connect.ConnectionString;
				else
					return "";
			}
        }
		/// <summary>
		/// the connection ID for the databae. This is implementation-specific.
		/// </summary>
		public int ConnectionID
		{
			get
			{
				if(connect != null)
					return connect.ConnectionID;
				else
					return 0;
			}
		}
		/// <summary>
		/// the database platform type: see EPConnectionString.ServerType for defined values
		/// </summary>
		public byte ServerType
		{
			get
			{
				if(connect!=null)
					return connect.ServerType;
				else
					return 0;
			}
		}
		/// <summary>
		/// Set the password for accessing the database
		/// </summary>
		public void SetDBPassword(string psw)
		{
			// Without a connection the password is dropped silently.
			if(connect!=null)
				connect.SetDBPass(clsAppGlobals.nLangCode,psw);
		}
		/// <summary>
		/// Set the password of the user account.
		/// </summary>
		public void SetUserPassword(string psw)
		{
			if(connect!=null)
				connect.SetUserPass(clsAppGlobals.nLangCode,psw);
		}
		/// <summary>
		/// Set the user account name.
		/// </summary>
		public void SetUser(string user)
        {
            if (connect != null)
                connect.UserAccount = user;
        }
		/// <summary>
		/// the database dependent prefix for enclosing object names
		/// </summary>
        public string NameSep1
        {
            get
            {
				if(connect!=null)
					return connect.NameSep1;
				else
					return "";
            }
        }
		/// <summary>
		/// the database dependent suffix or qualifier for enclosing object names
		/// </summary>
        public string NameSep2
        {
            get
            {
				if(connect!=null)
					return connect.NameSep2;
				else
					return "";
            }
        }
		/// <summary>
		/// Set the connection to be used in this query by its connectionID.
		/// </summary>
		/// <param name="connectID">Internal ID of the database connection</param>
        public void SetConnection(int connectID)
        {
            // A new object is created rather than loading into the current one, which another
            // query may share.
            connect = new EPConnectionString();
			connect.LoadConnection(connectID);
        }
		/// <summary>
		/// Set the connection to be used in the query using a connection object.
		/// </summary>
		/// <param name="cn">connection object</param>
        public void SetConnection(EPConnectionString cn)
        {
            connect = cn;
        }
        /// <summary>
        /// Set the connection to be used in the query using a connection saver object.
        /// </summary>
        /// <param name="cn">connection saver object</param>
        public void SetConnection(EPConnectionStringSaver cn)
        {
            connect = cn.CloneSaver();
        }
        /// <summary>
        /// Get the current connection for the query.
        /// </summary>
        /// <returns></returns>
        public EPConnectionString GetConnection()
        {
            return connect;
        }
		/// <summary>
		/// Display the Choose Connection Dialog
		/// </summary>
		/// <param name="frmCaller">the owner form</param>
		/// <returns>true if the connection was changed</returns>
		public bool SetConnectionUI(System.Windows.Forms.Form frmCaller)
		{
			// With no dialog registered this returns false and changes nothing.
			if(clsAppGlobals.ShowDialogConnectionString!=null)
			{
                // The dialog needs an object to edit. This empty connection stays assigned even if
                // the dialog is cancelled.
                if (connect == null)
                    connect = new EPConnectionString();
				object obj = connect;
				if(clsAppGlobals.ShowDialogConnectionString(frmCaller,ref obj)==true)
				{
					// The dialog may hand back a different object than the one it was given.
					connect = (EPConnectionString)obj;
					return true;
				}
			}
			return false;
		}
		#region Serialization Methods
		//////**************************// Serialization Methods //******************************////
        public virtual void GetObjectData(
            SerializationInfo info, StreamingContext context)
        {
            // These keys must match the ones read by the serialization constructor. A null
            // connection, Fields, Parameters or T is replaced by an empty object on this query
            // before writing, so a reloaded query never has them null. SQL and paramMap are not
            // written.
            info.AddValue("n", QueryName);
            if (connect == null)
                connect = new EPConnectionString();
            info.AddValue("cn", connect, typeof(EPConnectionString));
            info.AddValue("st", SingleTableName);
            if (Fields == null)
                Fields = new FieldList();
            info.AddValue("f", Fields, typeof(FieldList));
            info.AddValue("d", Distinct);
            info.AddValue("top", Top);
            info.AddValue("perc", Percent);
            info.AddValue("wt", WithTies);
            if (Parameters == null)
                Parameters = new FieldList();
            info.AddValue("p", Parameters, typeof(FieldList)); 
            info.AddValue("fm", From);
            info.AddValue("w", Where);
			info.AddValue("g",GroupBy);
			info.AddValue("o",OrderBy);
			info.AddValue("ok",bQueryOK);
			if(T==null)
				T = new TableAliasList();
			info.AddValue("tt",T,typeof(TableAliasList));
			info.AddValue("hv",Having);
        }

        /// <summary>
        /// After loading, SQL is "" and paramMap is null until SelectQuery runs.
        /// </summary>
        protected EPQuery(SerializationInfo info, StreamingContext context)
        {
            QueryName = info.GetString("n");
            connect = (EPConnectionString)info.GetValue("cn",typeof(EPConnectionString));
            SingleTableName = info.GetString("st");
            Fields = (FieldList)info.GetValue("f", typeof(FieldList));
            Distinct = (bool)info.GetBoolean("d");
            Top = (int)info.GetInt32("top");
            Percent = (bool)info.GetBoolean("perc");
            WithTies = (bool)info.GetBoolean("wt");
            Parameters = (FieldList)info.GetValue("p",typeof(FieldList));
            From = info.GetString("fm");
			Where = info.GetString("w");
			GroupBy = info.GetString("g");
			OrderBy = info.GetString("o");
			bQueryOK = info.GetBoolean("ok");
			T = (TableAliasList)info.GetValue("tt",typeof(TableAliasList));
            // GetString throws when the stream has no "hv" entry. Such a query loads with an empty
            // Having.
            try
            {
                Having = info.GetString("hv");
            }
            catch
            {
                Having = "";
            }
        }
		#endregion
		/// <summary>
		/// Make a clone of the query
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			EPQuery xDest = new EPQuery();
			xDest.QueryName = this.QueryName;
			// A saver connection goes through CloneSaver. Any other connection is reloaded from
			// its ConnectionID into a new object.
			if(this.connect!=null)
			{
				if(this.connect is EPConnectionStringSaver)
					xDest.SetConnection((EPConnectionStringSaver)this.connect);
				else
					xDest.SetConnection(this.connect.ConnectionID);
			}
			xDest.SingleTableName = this.SingleTableName;
			if(this.Fields!=null)
				xDest.Fields = (FieldList)Fields.Clone();
            xDest.Distinct = this.Distinct;
			xDest.Top = this.Top;
			xDest.Percent = this.Percent;
			xDest.WithTies = this.WithTies;
			if(this.Parameters != null)
				xDest.Parameters = (FieldList)this.Parameters.Clone();
            xDest.From = this.From;
			xDest.Where = this.Where;
            xDest.GroupBy = this.GroupBy;
            xDest.OrderBy = this.OrderBy;
			xDest.bQueryOK = this.bQueryOK;
			xDest.SQL=this.SQL;
			// paramMap is shared by reference, not copied. The next SelectQuery on either query
			// gives that query a new map of its own.
			if(this.paramMap !=null)
				xDest.paramMap = this.paramMap;
			if(this.T!=null)
				xDest.T = (TableAliasList)this.T.Clone();
            xDest.Having = this.Having;
			return xDest;
        }
		/// <summary>
		/// Display the name of the query
		/// </summary>
		/// <returns></returns>
        public override string ToString()
        {
            return QueryName;
        }
		/// <summary>
		/// Reload the connection string of the current connection.
		/// </summary>
		public void ReloadConnectionSTring()
		{
			if(connect!=null)
				connect.ReloadConnectionSTring();
		}
		/// <summary>
		/// return true if a query object has a pre-defined RowId column
		/// </summary>
        public bool HasRowID()
        {
            if(Fields==null)
                return false;
            return Fields.HasRowID();
        }
		/// <summary>
		/// Construct the SQL statement for this query using the current property values
		/// </summary>
		/// <param name="pTable">pass the parent table’s properties for adding a WHERE
		///  clause linking it to the child query</param>
		/// <returns></returns>
        public string SelectQuery(EPParentTable pTable)
        {
            return SelectQuery(clsAppGlobals.nLangCode, pTable);
        }
		/// <summary>
		///  Construct the SQL statement for this query using the current property values
		/// </summary>
		/// <param name="langID">language ID used for lookup tables</param>
		/// <param name="pTable">pass the parent table’s properties for adding a WHERE
		///  clause linking it to the child query</param>
		/// <returns></returns>
        public string SelectQuery(int langID, EPParentTable pTable)
        {

			// A fresh map on every build, so parameters from an earlier call never carry over.
			// MakeOleDbCommand binds its parameters from this map right after calling here.
			paramMap = new FieldList();
            string sSQL = this.SelectClause(langID);
            // SQL keeps the readable text with the original WHERE and HAVING for display. sSQL
            // gets mapped parameters and is the text returned and executed.
            SQL = sSQL;
            // With no fields the select clause is "", and both the result and SQL stay without a
            // FROM.
            if(sSQL.Length!=0)
            {
				//--------------------//
				// Make the Query
				//--------------------//

				sSQL = makeParamMapSQL(sSQL);
				// The select list was mapped first, so its parameters come first in paramMap.
				sSQL += " FROM " + From;
				SQL += " FROM " + From;

				bool bTest = false;
				// The result holds the mapped WHERE text plus any parent join, so when Where is
				// set it replaces Where in the executed text. Example: a mapped WHERE text W and
				// one join field ParentID give " WHERE ((W) AND ([ParentID]=?))" when NameSep1 and
				// NameSep2 are "[" and "]".
				string sParamMap = makeParamMap(pTable);

                if (Where != null && Where.Length > 0)
                {
					if (sParamMap.Length > 0)
						sSQL += " WHERE (" + sParamMap + ")";
					else
						sSQL += " WHERE " + Where;

                    SQL += " WHERE " + Where;
					bTest = true;
                }
                // With no WHERE text, a parent join still needs its own WHERE.
                if (bTest == false)
                {
                    if (sParamMap.Length > 0)
                        sSQL += " WHERE " + sParamMap;
                }

                if (GroupBy != null && GroupBy.Length > 0)
                {
                    sSQL += " GROUP BY " + GroupBy;
                    SQL += " GROUP BY " + GroupBy;
                }

                if(Having != null && Having.Length > 0)
                {
                    // HAVING is mapped after the select list, WHERE and join, so its parameters
                    // follow theirs in paramMap, matching their place in the text. GROUP BY and
                    // ORDER BY are not mapped.
                    string sHavingMap = makeHavingParamMap();
                    sSQL += " HAVING " + sHavingMap;
                    SQL += " HAVING " + Having;
                }

                if (OrderBy != null && OrderBy.Length > 0)
                {
                    sSQL += " ORDER BY " + OrderBy;
                    SQL += " ORDER BY " + OrderBy;
                }
			}
            return sSQL;
        }
		/// <summary>
		/// Return the SELECT clause portion of the statement; Use this to test and debug
		///  queries before executing the statement
		/// </summary>
		/// <returns></returns>
        public string SelectClause()
        {
            return this.SelectClause(clsAppGlobals.nLangCode);
        }
		/// <summary>
		/// Return the SELECT clause portion of the statement; Use this to test and debug
		///  queries before executing the statement
		/// </summary>
		/// <param name="langID">pass the language ID used for looking up columns</param>
		/// <returns></returns>
        public string SelectClause(int langID)
        {
            string sSQL = "";
            if (Fields != null)
            {
                int num = Fields.Count;
                if (num > 0)
                {
                    sSQL = "SELECT ";
                    if (Distinct)
                        sSQL += "DISTINCT ";
					if(connect!=null)
					{
						// This clears Top on the query itself, not only in the text. It stays 0
						// even after switching to a connection that allows TOP.
						if(!connect.AllowTop)
							Top=0;  // The database doesn't understand 'TOP n'
					}
                    if (Top > 0)
                        sSQL += "TOP " + Top.ToString() + " ";
                    if (Top > 0 && Percent)
                        sSQL += "PERCENT ";
                    if (Top > 0 && WithTies)
                        sSQL += "WITH TIES ";

					// Without a connection, field names use the Microsoft delimiter style.
					EnumQulifierDelimiter delim = EnumQulifierDelimiter.Microsoft;
					if(connect!=null)
						delim = connect.Delimeter;

					// The first field is written alone so that commas fall only between fields, as
					// in "SELECT a,b,c".
					string sFieldName = Fields[0].GetFieldTextInSelect(langID,delim);

					sSQL += sFieldName;

                    for (int i = 1; i < num; i++)
                    {
						sFieldName = Fields[i].GetFieldTextInSelect(langID,delim);

						sSQL += ",";
						sSQL += sFieldName;
                    }
                }
            }
            return sSQL;
        }
		/// <summary>
		/// Determine the width of an input string based on a font for the purposes of properly sizing
		/// a windows form isnide this control.
		/// </summary>
		public static int GetControlWidth(
            System.Windows.Forms.UserControl control,
            String inputString,  // String to measure
            System.Drawing.Font inputFont   // Font to measure with
            )
        {
			Graphics g = control.CreateGraphics();
			// ToSize truncates the measured width, so 52.7 pixels becomes 52.
			int sX = g.MeasureString(inputString,inputFont).ToSize().Width;
			g.Dispose();
			return sX;
        }
		/// <summary>
		/// Indicates the query's properties were set by the user.
		/// </summary>
		/// <returns>true if the query's properties were set by the user</returns>
        public bool QueryMade()
        {
            if (Fields != null && Fields.Count > 0 && From.Length > 0)
                return true;
            return false;
        }
		/// <summary>
		/// Deletes a field from the Field List.
		/// </summary>
		/// <param name="i">Zero based index into the Field List</param>
		/// <returns>true if a field was deleted</returns>
		public bool DeleteField(int i)
		{
			if(this.Fields==null)
				return false;
			return Fields.DeleteField(i);
		}

        public void SwapFields(int i, int j)
        {
            if (this.Fields != null)
            {
                Fields.SwapFields(i, j);
            }
        }

		/// <summary>
		/// Map matching parameters in the SQL statement for use in parameterized queries
		/// </summary>
		private string makeParamMapSQL(string sSQL)
		{
			return SQLParser.MapParameters(sSQL, this.Parameters, this.paramMap);
		}

        private string makeHavingParamMap()
        {
            if (Having == null)
                Having = "";
            string sText = SQLParser.MapParameters(Having, Parameters, paramMap);
            return sText;
        }
		/// <summary>
		/// Map matching parameters in the WHERE clause for use in parameterized queries and
		/// append the parent table's join fields as '?' placeholders, or '@Pn' on SqlClient
		/// </summary>
		private string makeParamMap(EPParentTable pTable)
		{
			string sText = this.Where;
			if(sText.Length>0)
				sText = SQLParser.MapParameters(sText, this.Parameters, this.paramMap);
			string sJoin = "";
			if (pTable != null && pTable.JoinFields!=null && pTable.JoinFields.Length > 0)
			{
				// Each parent join field becomes a "?" placeholder (@Pn on SqlClient) and is added to paramMap in
				// that same order, after the WHERE parameters, because "?" placeholders bind by
				// position.
				sJoin = connect.NameSep1 + pTable.JoinFields[0].field2.Name + connect.NameSep2 + (connect.ServerType == 1 ? "=@P" + paramMap.Count.ToString() : "=?");
				paramMap.AddField(pTable.JoinFields[0].field2);
				for (int i = 1; i < pTable.JoinFields.Length; i++)
				{
					sJoin += " AND " + connect.NameSep1 + pTable.JoinFields[i].field2.Name + connect.NameSep2+(connect.ServerType == 1 ? "=@P" + paramMap.Count.ToString() : "=?");
					paramMap.AddField(pTable.JoinFields[i].field2);
				}
			}
			if(sJoin.Length > 0)
			{
				// Without WHERE text the join stands alone. Otherwise both sides are parenthesized
				// so an OR inside WHERE cannot capture the join.
				if(sText.Length == 0)
					sText = sJoin;
				else
					sText = "(" + sText + ") AND (" + sJoin + ")";
			}

			return sText;
		}
		/// <summary>
		/// if the connection has been established, return a database connection object; return null
		/// if the connection has not been established yet.
		/// </summary>
		public object GetConnectionObj()
		{
			if(connect!=null)
				return connect.GetConnectionObj();
			return null;
		}
		/// <summary>
		/// close the database connection
		/// </summary>
		public void CloseConnection()
		{
			if(connect!=null)
				connect.CloseConnection();
		}

		/// <summary>
		/// Form and return a command object based on this query
		/// </summary>
		/// <param name="langID">current language code or zero or null if a lookup list is not needed</param>
		/// <param name="pTable">indicates a parent table's properties</param>
		/// <returns>command object suitable for database object assigned to this query</returns>
		public object MakeOleDbCommand(int langID,EPParentTable pTable)
		{
			if(connect!=null)
			{
				// ServerType 0 is OLE DB, 1 is SqlClient and 2 is ODBC. Any other value, or no
				// connection, returns null. GetConnectionObj must return the matching connection
				// class, or the cast throws InvalidCastException.
				switch(connect.ServerType)
				{
					case 0:
						System.Data.OleDb.OleDbConnection cn = (System.Data.OleDb.OleDbConnection) connect.GetConnectionObj();
						System.Data.OleDb.OleDbCommand cmd = cn.CreateCommand();
						// SelectQuery rebuilds paramMap, so it has to run before the loop below
						// reads it.
						cmd.CommandText =this.SelectQuery(langID,pTable);

						if(paramMap!=null && paramMap.Count>0)
						{
							System.Data.OleDb.OleDbParameter mapParam;						
							for(int i=0; i<paramMap.Count; i++)
							{
								// A binary type is switched to VarChar on the paramMap entry
								// itself, not only on this parameter.
								if(EPField.IsBinary(paramMap[i].OleDbType))
									paramMap[i].OleDbType = System.Data.OleDb.OleDbType.VarChar;

								// Parameters are named @P0, @P1 and so on, in paramMap order.
								mapParam = cmd.Parameters.Add(new System.Data.OleDb.OleDbParameter("@P"+i.ToString(),
									paramMap[i].OleDbType,paramMap[i].DataSize));		
					
								// A null value gets the default for the field's OleDbType. The
								// other two providers below use the same OleDbType rule.
								if(paramMap[i].Value==null)
									mapParam.Value = EPField.DefaultFieldValue(paramMap[i].OleDbType);
								else
									mapParam.Value = paramMap[i].Value;
							}	
						}

						return cmd;
					case 1:
						System.Data.SqlClient.SqlConnection cn1 = (System.Data.SqlClient.SqlConnection) connect.GetConnectionObj();
						System.Data.SqlClient.SqlCommand cmd1 = cn1.CreateCommand();
						cmd1.CommandText =this.SelectQuery(langID,pTable);

						if(paramMap!=null && paramMap.Count>0)
						{
							System.Data.SqlClient.SqlParameter mapParam;						
							for(int i=0; i<paramMap.Count; i++)
							{
								// The SqlDbType comes from the field, but the null default still
								// comes from OleDbType.
								mapParam = cmd1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@P"+i.ToString(),
									paramMap[i].GetSqlDbType(),paramMap[i].DataSize));		
					
								if(paramMap[i].Value==null)
									mapParam.Value = EPField.DefaultFieldValue(paramMap[i].OleDbType);
								else
									mapParam.Value = paramMap[i].Value;
							}	
						}

						return cmd1;
					case 2:
						System.Data.Odbc.OdbcConnection cn2 = (System.Data.Odbc.OdbcConnection) connect.GetConnectionObj();
						System.Data.Odbc.OdbcCommand cmd2 = cn2.CreateCommand();
						cmd2.CommandText =this.SelectQuery(langID,pTable);

						if(paramMap!=null && paramMap.Count>0)
						{
							System.Data.Odbc.OdbcParameter mapParam;						
							for(int i=0; i<paramMap.Count; i++)
							{
								mapParam = cmd2.Parameters.Add(new System.Data.Odbc.OdbcParameter("@P"+i.ToString(),
									paramMap[i].GetOdbcDbType(),paramMap[i].DataSize));		
					
								if(paramMap[i].Value==null)
									mapParam.Value = EPField.DefaultFieldValue(paramMap[i].OleDbType);
								else
									mapParam.Value = paramMap[i].Value;
							}	
						}

						return cmd2;
				}
			}
			return null;
		}

		/// <summary>
		/// Clear all the fields in the query
		/// </summary>
		public void Clear()
		{
			// The connection, QueryName, Having and bQueryOK are kept.
			Fields=new FieldList();
			Top=0;
			Distinct=false;
			Percent=false;
			WithTies=false;
			Parameters = null;
			From="";
			Where="";
			GroupBy="";
			OrderBy="";
			SingleTableName="";
			paramMap=null;
			SQL="";
			T=null;
		}
		/// <summary>
		///  In the event that multiple fields have the same name, the query object will
		///  automatically rename them with a number at the end of the field name
		/// </summary>
		/// <param name="fld"></param>
		public void AddField(EPField fld)
		{
			// The first field in an empty list needs no name check.
			if(Fields==null)
			{
				Fields = new FieldList();
				Fields.AddField(fld);
			}
			else
			{
				// The loop counts up to the first free name. With "Amount" and "Amount1" present,
				// a new "Amount" becomes "Amount2". The passed field itself is renamed.
				int k=0;
				string sName = fld.Name;
				EPField f = Fields[sName];
				while(f!=null)
				{
					k++;
					sName = fld.Name + k.ToString();
					f = Fields[sName];
				}
				if(k>0)
					fld.Name += k.ToString();

				Fields.AddField(fld);
			}
		}
	}

	/// <summary>
	/// This class represents the list of table names and aliases in a query. In order to correctly build expressions
	/// with field names, it is necessary to know the table name and, possibly, an alias from which the fields are being drawn.
	/// </summary>
	[Serializable()]
    public class TableAliasList: ISerializable, System.ICloneable
    {
		/// <summary>
		/// names of tables and aliases
		/// </summary>
        protected TableAlias[] tables = null;
		/// <summary>
		/// create an empty list
		/// </summary>
        public TableAliasList()
        {
        }
		/// <summary>
		/// the number of table names in the list
		/// </summary>
        public int Count
        {
            get
            {
                if (tables == null)
                    return 0;
                else
                    return tables.Length;
            }
        }
		/// <summary>
		/// get the table name at the given 0-based index in the list
		/// </summary>
        public TableAlias this[int Index]
        {
            get
            {
                if (tables != null)
                {
                    // An index out of range returns null, and the setter ignores it.
                    if (Index >= 0 && Index < tables.Length)
                        return tables[Index];
                }
                return null;
            }
            set
            {
                if (tables != null)
                {
                    if (Index >= 0 && Index < tables.Length)
                        tables[Index] = value;
                }
            }
        }
		/// <summary>
		/// retrieves a table name from the list by its table name or alias
		/// </summary>
        public TableAlias this[string tableName]
        {
            get
            {
                // Matching ignores case. A table with an alias is found only by its alias, never
                // by its table name. tableName must not be null.
                string sName = tableName.ToUpper();
                if (tables != null)
                {
                    for (int i = 0; i < tables.Length; i++)
                    {
                        if (tables[i].Alias.Length > 0)
                        {
                            if (sName == tables[i].Alias.ToUpper())
                                return tables[i];
                        }
                        else if (tables[i].TableName.ToUpper() == sName)
                            return tables[i];
                    }
                }
                return null;
            }
        }

        public bool IsTableIncluded(string s)
        {
            string sName = s.ToUpper();
            int n = this.Count;
            for (int i = 0; i < n; i++)
            {
                if (tables[i].Alias.Length > 0)
                {
                    if (sName == tables[i].Alias.ToUpper())
                        return true;
                }
                else if (sName == tables[i].TableName.ToUpper())
                    return true;

            }
            return false;
        }
        public bool IsTableIncluded(TableAlias tbl)
        {
            // The name is upper-cased again inside the string overload, so ToUpper here changes
            // nothing.
            if (tbl.Alias.Length > 0)
                return IsTableIncluded(tbl.Alias);
            else
                return IsTableIncluded(tbl.TableName.ToUpper());
        }
        public void AddTable(TableAlias tbl)
        {
            // A table whose alias, or name when it has no alias, is already present is ignored, so
            // the list never holds two entries with the same key.
            if (this.IsTableIncluded(tbl))
                return;
            int k;
            if (tables == null)
            {
                k = 0;
                tables = new TableAlias[1];
            }
            else
            {
                k = tables.Length;
                // The array grows by one on each add and copies every entry, so adding n tables
                // costs on the order of n squared copies.
                TableAlias[] temp = new TableAlias[k + 1];
                for (int i = 0; i < k; i++)
                    temp[i] = tables[i];
                tables = temp;
            }            
            tables[k] = tbl;
        }

        protected TableAliasList(SerializationInfo info, StreamingContext context)
        {
            // An empty list is written with n = 0 and reloads with tables null, which Count
            // reports as 0.
            int n = info.GetInt32("n");
            if (n > 0)
            {
                tables = new TableAlias[n];
                for (int i = 0; i < n; i++)
                    tables[i] = (TableAlias)info.GetValue("t" + i.ToString(), typeof(TableAlias));
            }
        }
        public void GetObjectData(
            SerializationInfo info, StreamingContext context)
        {
            int n = this.Count;
            info.AddValue("n", n);
            for (int i = 0; i < n; i++)
                info.AddValue("t" + i.ToString(), tables[i], typeof(TableAlias));
        }
		public object Clone()
		{
			TableAliasList tList = new TableAliasList();
			for(int i=0,n=this.Count; i<n; i++)
			{
				// Each entry is cloned, and AddTable drops any entry that clashes with one already
				// copied.
				tList.AddTable((TableAlias)this.tables[i].Clone());
			}
			return tList;
		}
    }
}
