using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace CyvoLix
{
    /// <summary>
    /// Wraps one command, reader and adapter for a single provider chosen by dbType: 0 is OLE DB, 1
    /// is SQL Server, 2 is ODBC. Only the objects for the current dbType are used; every other
    /// method switches on it, so CreateCommand must run first.
    /// </summary>
    public class dbWrapper
    {
        protected OleDbCommand cmdOle = null;
        protected SqlCommand cmdSql = null;
        protected OdbcCommand cmdOdbc = null;
        protected EPQuery query = null;

        /// <summary>
        /// Defaults to 0, so before CreateCommand the methods take the OLE DB branch and fail on a
        /// null command.
        /// </summary>
        protected byte dbType = 0;

        protected OleDbDataReader drOle = null;
        protected SqlDataReader drSql = null;
        protected OdbcDataReader drOdbc = null;

        protected OleDbDataAdapter daOle = null;
        protected SqlDataAdapter daSql = null;
        protected OdbcDataAdapter daOdbc = null;
        public dbWrapper()
        {
        }

        public byte ServerType
        {
            get { return dbType; }
        }

        public void CreateCommand(EPQuery qry)
        {
            query = qry;
            // The command is always built through MakeOleDbCommand and cast to the provider type,
            // so a mismatch between ServerType and the object returned raises an
            // InvalidCastException here.
            dbType = query.ServerType;
            switch (dbType)
            {
                case 0:
                    cmdOle = (OleDbCommand)qry.MakeOleDbCommand(clsAppGlobals.nLangCode, null);
                    break;
                case 1:
                    cmdSql = (SqlCommand)qry.MakeOleDbCommand(clsAppGlobals.nLangCode, null);
                    break;
                case 2:
                    cmdOdbc = (OdbcCommand)qry.MakeOleDbCommand(clsAppGlobals.nLangCode, null);
                    break;
            }
        }

        /// <summary>
        /// The command is created from the connection object, so its Connection is set and no text
        /// or parameters exist yet. The query field keeps any earlier value, which AssignParameters
        /// will still read.
        /// </summary>
        public void CreateCommand(EPConnectionString cnt)
        {
            dbType = cnt.ServerType;
            switch (dbType)
            {
                case 0:
                    var cnOle = (OleDbConnection)cnt.GetConnectionObj();
                    cmdOle = cnOle.CreateCommand();
                    break;
                case 1:
                    var cnSql = (SqlConnection)cnt.GetConnectionObj();
                    cmdSql = cnSql.CreateCommand();
                    break;
                case 2:
                    var cnOdbc = (OdbcConnection)cnt.GetConnectionObj();
                    cmdOdbc = cnOdbc.CreateCommand();
                    break;
            }
        }

        public void SetCommandText(string sSQL)
        {
            switch (dbType)
            {
                case 0:
                    cmdOle.CommandText = sSQL;
                    break;
                case 1:
                    cmdSql.CommandText = sSQL;
                    break;
                case 2:
                    cmdOdbc.CommandText = sSQL;
                    break;
            }
        }

        public void SetCommandType(CommandType tp)
        {
            switch (dbType)
            {
                case 0:
                    cmdOle.CommandType = tp;
                    break;
                case 1:
                    cmdSql.CommandType = tp;
                    break;
                case 2:
                    cmdOdbc.CommandType = tp;
                    break;
            }
        }

        /// <summary>
        /// Appends, so parameters must be added in the order the statement expects them;
        /// AssignParameters later matches them by position.
        /// </summary>
        public void AddCommandParameter(EPField p)
        {
            switch (dbType)
            {
                case 0:
                    {
                        var p1 = cmdOle.Parameters.Add(p.Name, p.OleDbType, p.DataSize);
                        p1.Value = p.Value;
                        break;
                    }
                case 1:
                    {
                        var p1 = cmdSql.Parameters.Add(p.Name, p.GetSqlDbType(), p.DataSize);
                        p1.Value = p.Value;
                        break;
                    }
                case 2:
                    {
                        var p1 = cmdOdbc.Parameters.Add(p.Name, p.GetOdbcDbType(), p.DataSize);
                        p1.Value = p.Value;
                        break;
                    }
            }
        }

        /// <summary>
        /// The adapter shares the command, so text and parameters set afterwards still apply when
        /// Fill runs.
        /// </summary>
        public void CreateAdapter()
        {
            switch (dbType)
            {
                case 0:
                    {
                        daOle = new OleDbDataAdapter(cmdOle);
                        break;
                    }
                case 1:
                    {
                        daSql = new SqlDataAdapter(cmdSql);
                        break;
                    }
                case 2:
                    {
                        daOdbc = new OdbcDataAdapter(cmdOdbc);
                        break;
                    }
            }
        }

        /// <summary>
        /// Throws if CreateAdapter was not called for the current dbType. The adapter opens and
        /// closes the connection itself when it finds it closed.
        /// </summary>
        public void Fill(DataSet ds, string tblName)
        {
            switch (dbType)
            {
                case 0:
                    {
                        daOle.Fill(ds, tblName);
                        break;
                    }
                case 1:
                    {
                        daSql.Fill(ds, tblName);
                        break;
                    }
                case 2:
                    {
                        daOdbc.Fill(ds, tblName);
                        break;
                    }
            }
        }

        /// <summary>
        /// Copies values by index from query.Parameters onto the command. Each command parameter
        /// must already exist at the same position, or the indexer throws when the command has
        /// fewer.
        /// </summary>
        public void AssignParameters()
        {
            if (query != null && query.Parameters != null)
            {
                int i;
                switch (dbType)
                {
                    case 0:
                        for (i = 0; i < query.Parameters.Count; i++)
                        {
                            cmdOle.Parameters[i].Value = query.Parameters[i].Value;
                        }
                        break;
                    case 1:
                        for (i = 0; i < query.Parameters.Count; i++)
                        {
                            cmdSql.Parameters[i].Value = query.Parameters[i].Value;
                        }
                        break;
                    case 2:
                        for (i = 0; i < query.Parameters.Count; i++)
                        {
                            cmdOdbc.Parameters[i].Value = query.Parameters[i].Value;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Opens only a closed connection. A broken connection is left alone, and the later Open or
        /// Execute call raises the error.
        /// </summary>
        public void OpenCommandConnection()
        {
            switch (dbType)
            {
                case 0:
                    {
                        if (cmdOle.Connection.State == ConnectionState.Closed)
                            cmdOle.Connection.Open();
                        break;
                    }
                case 1:
                    {
                        if (cmdSql.Connection.State == ConnectionState.Closed)
                            cmdSql.Connection.Open();
                        break;
                    }
                case 2:
                    {
                        if (cmdOdbc.Connection.State == ConnectionState.Closed)
                            cmdOdbc.Connection.Open();
                        break;
                    }
            }
        }

        public void OpenReader()
        {
            switch (dbType)
            {
                // When this call opens the connection, CloseConnection makes closing the reader
                // close it too. A connection that was already open stays open for the caller to
                // close.
                case 0:
                    if (cmdOle.Connection.State == ConnectionState.Closed)
                    {
                        cmdOle.Connection.Open();
                        drOle = cmdOle.ExecuteReader(CommandBehavior.CloseConnection);
                    }
                    else
                        drOle = cmdOle.ExecuteReader();
                    break;
                case 1:
                    if (cmdSql.Connection.State == ConnectionState.Closed)
                    {
                        cmdSql.Connection.Open();
                        drSql = cmdSql.ExecuteReader(CommandBehavior.CloseConnection);
                    }
                    else
                        drSql = cmdSql.ExecuteReader();
                    break;
                case 2:
                    if (cmdOdbc.Connection.State == ConnectionState.Closed)
                    {
                        cmdOdbc.Connection.Open();
                        drOdbc = cmdOdbc.ExecuteReader(CommandBehavior.CloseConnection);
                    }
                    else
                        drOdbc = cmdOdbc.ExecuteReader();
                    break;
            }
        }

        /// <summary>
        /// The given behavior is used as is, so a connection opened here stays open after the
        /// reader closes unless br includes CloseConnection.
        /// </summary>
        public void OpenReader(CommandBehavior br)
        {
            switch (dbType)
            {
                case 0:
                    if (cmdOle.Connection.State == ConnectionState.Closed)
                        cmdOle.Connection.Open();
                    drOle = cmdOle.ExecuteReader(br);
                    break;
                case 1:
                    if (cmdSql.Connection.State == ConnectionState.Closed)
                        cmdSql.Connection.Open();
                    drSql = cmdSql.ExecuteReader(br);
                    break;
                case 2:
                    if (cmdOdbc.Connection.State == ConnectionState.Closed)
                        cmdOdbc.Connection.Open();
                    drOdbc = cmdOdbc.ExecuteReader(br);
                    break;
            }
        }

        /// <summary>
        /// Returns null when no reader is open for the current provider, and also for an unknown
        /// dbType.
        /// </summary>
        public DataTable GetSchemaTable()
        {
            switch (dbType)
            {
                case 0:
                    if (drOle != null)
                        return drOle.GetSchemaTable();
                    break;
                case 1:
                    if (drSql != null)
                        return drSql.GetSchemaTable();
                    break;
                case 2:
                    if (drOdbc != null)
                        return drOdbc.GetSchemaTable();
                    break;
            }
            return null;
        }

        /// <summary>
        /// Throws when no reader is open. Returns false for an unknown dbType.
        /// </summary>
        public bool Read()
        {
            switch (dbType)
            {
                case 0:
                    return drOle.Read();
                case 1:
                    return drSql.Read();
                case 2:
                    return drOdbc.Read();
            }
            return false;
        }

        /// <summary>
        /// Looks the column up by name. A missing name throws IndexOutOfRangeException, and a
        /// database NULL comes back as DBNull.Value, not null.
        /// </summary>
        public object GetValue(string field)
        {
            switch (dbType)
            {
                case 0:
                    return drOle[field];
                case 1:
                    return drSql[field];
                case 2:
                    return drOdbc[field];
            }
            return null;
        }

        /// <summary>
        /// Size 8 is given for every provider; the date and time types ignore it.
        /// </summary>
        public void AddDateParam(string name, DateTime dt)
        {
            switch (dbType)
            {
                case 0:
                    {
                        var p = cmdOle.Parameters.Add(name, OleDbType.Date, 8);
                        p.Value = dt;
                        break;
                    }
                case 1:
                    {
                        var p = cmdSql.Parameters.Add(name, SqlDbType.DateTime, 8);
                        p.Value = dt;
                        break;
                    }
                case 2:
                    {
                        var p = cmdOdbc.Parameters.Add(name, OdbcType.DateTime, 8);
                        p.Value = dt;
                        break;
                    }
            }
        }

        /// <summary>
        /// Closes every reader regardless of dbType and nulls it so a second call does nothing.
        /// </summary>
        public void CloseReader()
        {
            if (drOle != null)
            {
                drOle.Close();
                drOle = null;
            }
            if (drSql != null)
            {
                drSql.Close();
                drSql = null;
            }
            if (drOdbc != null)
            {
                drOdbc.Close();
                drOdbc = null;
            }
        }

        /// <summary>
        /// The reader is closed first because a connection with CloseConnection is shut by its
        /// reader. Every non-null command's connection is then closed and the reference dropped, so
        /// CreateCommand is needed before reuse.
        /// </summary>
        public void Close()
        {
            CloseReader();
            if (cmdOle != null)
            {
                if (cmdOle.Connection.State != ConnectionState.Closed)
                    cmdOle.Connection.Close();
                cmdOle = null;
            }
            if (cmdSql != null)
            {
                if (cmdSql.Connection.State != ConnectionState.Closed)
                    cmdSql.Connection.Close();
                cmdSql = null;
            }
            if (cmdOdbc != null)
            {
                if (cmdOdbc.Connection.State != ConnectionState.Closed)
                    cmdOdbc.Connection.Close();
                cmdOdbc = null;
            }
        }
    }
}
