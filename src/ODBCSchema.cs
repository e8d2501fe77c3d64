using System;
using System.Data.OleDb;
using System.Runtime.InteropServices;
using System.Text;

namespace CyvoLix
{
	/// <summary>
	/// Reads the tables, views and columns, and the procedures and their parameters, of an ODBC
	/// data source through the driver's catalog functions (SQLTables, SQLColumns, SQLPrimaryKeys,
	/// SQLProcedures, SQLProcedureColumns). These are called on the ODBC driver manager itself
	/// because Mono's OdbcConnection.GetSchema cannot run (its metadata resource is missing);
	/// odbc32.dll is the Windows name, which Mono maps to unixODBC's libodbc.
	/// Open a connection first, Close it when done.
	/// </summary>
	public class ODBCSchema
	{
		private const short SQL_HANDLE_ENV = 1;
		private const short SQL_HANDLE_DBC = 2;
		private const short SQL_HANDLE_STMT = 3;
		private const short SQL_NTS = -3;
		private const short SQL_NO_DATA = 100;
		private const short SQL_C_WCHAR = -8;
		private const short SQL_C_SLONG = -16;

		[DllImport("odbc32.dll")]
		private static extern short SQLAllocHandle(short type, IntPtr input, out IntPtr output);
		[DllImport("odbc32.dll")]
		private static extern short SQLFreeHandle(short type, IntPtr handle);
		[DllImport("odbc32.dll")]
		private static extern short SQLSetEnvAttr(IntPtr env, int attr, IntPtr value, int len);
		[DllImport("odbc32.dll", CharSet = CharSet.Unicode)]
		private static extern short SQLDriverConnectW(IntPtr dbc, IntPtr hwnd, string connect, short len,
			StringBuilder outConnect, short outMax, out short outLen, ushort completion);
		[DllImport("odbc32.dll")]
		private static extern short SQLDisconnect(IntPtr dbc);
		[DllImport("odbc32.dll", CharSet = CharSet.Unicode)]
		private static extern short SQLGetDiagRecW(short type, IntPtr handle, short rec, StringBuilder state,
			out int native, StringBuilder msg, short msgMax, out short msgLen);
		[DllImport("odbc32.dll", CharSet = CharSet.Unicode)]
		private static extern short SQLTablesW(IntPtr stmt, string cat, short catLen, string schema, short schemaLen,
			string table, short tableLen, string type, short typeLen);
		[DllImport("odbc32.dll", CharSet = CharSet.Unicode)]
		private static extern short SQLColumnsW(IntPtr stmt, string cat, short catLen, string schema, short schemaLen,
			string table, short tableLen, string column, short columnLen);
		[DllImport("odbc32.dll", CharSet = CharSet.Unicode)]
		private static extern short SQLPrimaryKeysW(IntPtr stmt, string cat, short catLen, string schema, short schemaLen,
			string table, short tableLen);
		[DllImport("odbc32.dll", CharSet = CharSet.Unicode)]
		private static extern short SQLProceduresW(IntPtr stmt, string cat, short catLen, string schema, short schemaLen,
			string proc, short procLen);
		[DllImport("odbc32.dll", CharSet = CharSet.Unicode)]
		private static extern short SQLProcedureColumnsW(IntPtr stmt, string cat, short catLen, string schema, short schemaLen,
			string proc, short procLen, string column, short columnLen);
		[DllImport("odbc32.dll")]
		private static extern short SQLFetch(IntPtr stmt);
		[DllImport("odbc32.dll")]
		private static extern short SQLGetData(IntPtr stmt, ushort col, short targetType, byte[] buf, IntPtr bufLen,
			out IntPtr lenOrInd);

		protected IntPtr hEnv = IntPtr.Zero;
		protected IntPtr hDbc = IntPtr.Zero;

		public ODBCSchema()
		{
		}
		/// <summary>
		/// False, with the driver's message passed to NotifyException, when the data source cannot
		/// be opened with this connection string.
		/// </summary>
		public bool Open(string connect)
		{
			Close();
			try
			{
				SQLAllocHandle(SQL_HANDLE_ENV, IntPtr.Zero, out hEnv);
				SQLSetEnvAttr(hEnv, 200, (IntPtr)3, 0);	// SQL_ATTR_ODBC_VERSION: ODBC 3
				SQLAllocHandle(SQL_HANDLE_DBC, hEnv, out hDbc);
				short nLen;
				if(!ok(SQLDriverConnectW(hDbc, IntPtr.Zero, connect, SQL_NTS, null, 0, out nLen, 0)))
				{
					string sErr = diag(SQL_HANDLE_DBC, hDbc);
					Close();
					throw new Exception("ODBC: " + sErr);
				}
				return true;
			}
			catch(Exception ex)
			{
				// also a DllNotFoundException when no ODBC driver manager is installed
				Close();
				clsAppGlobals.NotifyException(this, ex);
				return false;
			}
		}
		public void Close()
		{
			if(hDbc != IntPtr.Zero)
			{
				SQLDisconnect(hDbc);
				SQLFreeHandle(SQL_HANDLE_DBC, hDbc);
				hDbc = IntPtr.Zero;
			}
			if(hEnv != IntPtr.Zero)
			{
				SQLFreeHandle(SQL_HANDLE_ENV, hEnv);
				hEnv = IntPtr.Zero;
			}
		}
		/// <summary>
		/// The user tables; null when there is none or the catalog cannot be read.
		/// </summary>
		public string[] TableNames()
		{
			return names("TABLE");
		}
		public string[] ViewNames()
		{
			return names("VIEW");
		}
		private string[] names(string sType)
		{
			IntPtr hStmt = newStatement();
			if(hStmt == IntPtr.Zero)
				return null;
			System.Collections.ArrayList lst = new System.Collections.ArrayList();
			if(ok(SQLTablesW(hStmt, null, 0, null, 0, null, 0, sType, SQL_NTS)))
			{
				while(ok(SQLFetch(hStmt)))
					lst.Add(getString(hStmt, 3));	// TABLE_NAME
			}
			SQLFreeHandle(SQL_HANDLE_STMT, hStmt);
			if(lst.Count == 0)
				return null;
			return (string[])lst.ToArray(typeof(string));
		}
		/// <summary>
		/// The columns of a table or view in their order, with type, size, key and autonumber;
		/// null when the catalog cannot be read.
		/// </summary>
		public FieldList GetFields(string table)
		{
			IntPtr hStmt = newStatement();
			if(hStmt == IntPtr.Zero)
				return null;
			FieldList fields = null;
			if(ok(SQLColumnsW(hStmt, null, 0, null, 0, table, SQL_NTS, null, 0)))
			{
				fields = new FieldList();
				while(ok(SQLFetch(hStmt)))
				{
					EPField f = new EPField(fields.Count, getString(hStmt, 4));	// COLUMN_NAME
					f.FromTableName = table;
					f.OleDbType = toOleDbType(getInt(hStmt, 5));	// DATA_TYPE
					f.DataSize = getInt(hStmt, 7);	// COLUMN_SIZE
					// an autonumber: SQL Server "int identity", PostgreSQL "serial" or a nextval
					// default, MySQL "auto_increment"
					string sType = getString(hStmt, 6).ToLower();	// TYPE_NAME
					string sDefault = getString(hStmt, 13).ToLower();	// COLUMN_DEF
					f.IsIdentity = sType.IndexOf("identity") >= 0 || sType.IndexOf("serial") >= 0
						|| sType.IndexOf("auto_increment") >= 0 || sDefault.StartsWith("nextval(");
					f.ReadOnly = f.IsIdentity;
					fields.AddFieldDup(f);
				}
			}
			SQLFreeHandle(SQL_HANDLE_STMT, hStmt);
			if(fields == null)
				return null;

			hStmt = newStatement();
			if(ok(SQLPrimaryKeysW(hStmt, null, 0, null, 0, table, SQL_NTS)))
			{
				while(ok(SQLFetch(hStmt)))
				{
					EPField f = fields[getString(hStmt, 4)];	// COLUMN_NAME
					if(f != null)
						f.Indexed = true;
				}
			}
			SQLFreeHandle(SQL_HANDLE_STMT, hStmt);
			return fields;
		}
		/// <summary>
		/// The stored procedures; null when there is none or the catalog cannot be read.
		/// </summary>
		public string[] ProcedureNames()
		{
			IntPtr hStmt = newStatement();
			if(hStmt == IntPtr.Zero)
				return null;
			System.Collections.ArrayList lst = new System.Collections.ArrayList();
			if(ok(SQLProceduresW(hStmt, null, 0, null, 0, null, 0)))
			{
				while(ok(SQLFetch(hStmt)))
				{
					// the server's own procedures (PostgreSQL's, SQL Server's) are left out
					string sSchema = getString(hStmt, 2);	// PROCEDURE_SCHEM
					if(sSchema != "pg_catalog" && sSchema != "information_schema" && sSchema != "sys")
						lst.Add(getString(hStmt, 3));	// PROCEDURE_NAME
				}
			}
			SQLFreeHandle(SQL_HANDLE_STMT, hStmt);
			if(lst.Count == 0)
				return null;
			return (string[])lst.ToArray(typeof(string));
		}
		/// <summary>
		/// The parameters a call of the procedure passes, in their order, with type and size; its
		/// output parameters, result columns and return value are left out.
		/// </summary>
		public FieldList GetParameters(string proc)
		{
			FieldList fields = new FieldList();
			IntPtr hStmt = newStatement();
			if(hStmt == IntPtr.Zero)
				return fields;
			if(ok(SQLProcedureColumnsW(hStmt, null, 0, null, 0, proc, SQL_NTS, null, 0)))
			{
				while(ok(SQLFetch(hStmt)))
				{
					int nKind = getInt(hStmt, 5);	// COLUMN_TYPE: 1 input, 2 input/output
					if(nKind != 1 && nKind != 2)
						continue;
					EPField f = new EPField(fields.Count, getString(hStmt, 4));	// COLUMN_NAME
					f.OleDbType = toOleDbType(getInt(hStmt, 6));	// DATA_TYPE
					f.DataSize = getInt(hStmt, 8);	// COLUMN_SIZE
					fields.AddField(f);
				}
			}
			SQLFreeHandle(SQL_HANDLE_STMT, hStmt);
			return fields;
		}

		/// <summary>
		/// SQL_SUCCESS or SQL_SUCCESS_WITH_INFO.
		/// </summary>
		private static bool ok(short ret)
		{
			return ret == 0 || ret == 1;
		}
		private IntPtr newStatement()
		{
			IntPtr hStmt = IntPtr.Zero;
			if(hDbc == IntPtr.Zero || !ok(SQLAllocHandle(SQL_HANDLE_STMT, hDbc, out hStmt)))
				return IntPtr.Zero;
			return hStmt;
		}
		/// <summary>
		/// Column col of the current row as text; "" for NULL.
		/// </summary>
		private static string getString(IntPtr hStmt, ushort col)
		{
			byte[] buf = new byte[2048];
			IntPtr nInd;
			if(!ok(SQLGetData(hStmt, col, SQL_C_WCHAR, buf, (IntPtr)buf.Length, out nInd)) || (long)nInd < 0)
				return "";
			int n = (int)Math.Min((long)nInd, buf.Length - 2);
			return Encoding.Unicode.GetString(buf, 0, n);
		}
		/// <summary>
		/// Column col of the current row as a number; 0 for NULL.
		/// </summary>
		private static int getInt(IntPtr hStmt, ushort col)
		{
			byte[] buf = new byte[4];
			IntPtr nInd;
			if(!ok(SQLGetData(hStmt, col, SQL_C_SLONG, buf, (IntPtr)4, out nInd)) || (long)nInd < 0)
				return 0;
			return BitConverter.ToInt32(buf, 0);
		}
		private static string diag(short type, IntPtr handle)
		{
			StringBuilder state = new StringBuilder(6);
			StringBuilder msg = new StringBuilder(1024);
			int nNative;
			short nLen;
			if(ok(SQLGetDiagRecW(type, handle, 1, state, out nNative, msg, (short)msg.Capacity, out nLen)))
				return msg.ToString();
			return "the data source cannot be opened";
		}

		/// <summary>
		/// The OleDbType of an ODBC SQL data type code (SQL_INTEGER = 4, SQL_WVARCHAR = -9, ...).
		/// </summary>
		private static OleDbType toOleDbType(int sqlType)
		{
			switch(sqlType)
			{
				case -11:	return OleDbType.Guid;
				case -10:	return OleDbType.LongVarWChar;
				case -9:	return OleDbType.VarWChar;
				case -8:	return OleDbType.WChar;
				case -7:	return OleDbType.Boolean;
				case -6:	return OleDbType.TinyInt;
				case -5:	return OleDbType.BigInt;
				case -4:	return OleDbType.LongVarBinary;
				case -3:	return OleDbType.VarBinary;
				case -2:	return OleDbType.Binary;
				case -1:	return OleDbType.LongVarChar;
				case 1:		return OleDbType.Char;
				case 2:		return OleDbType.Numeric;
				case 3:		return OleDbType.Decimal;
				case 4:		return OleDbType.Integer;
				case 5:		return OleDbType.SmallInt;
				case 6:
				case 8:		return OleDbType.Double;
				case 7:		return OleDbType.Single;
				case 9:
				case 91:	return OleDbType.DBDate;
				case 10:
				case 92:	return OleDbType.DBTime;
				case 11:
				case 93:	return OleDbType.Date;
				case 12:	return OleDbType.VarChar;
			}
			return OleDbType.VarWChar;
		}
	}
}
