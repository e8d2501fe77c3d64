/*
 * Describes a stored procedure call, runs it over OLE DB or ODBC into a DataSet, and exposes it as
 * an editable property. StoredProc keeps the procedure name, a parameter list and a connection.
 * FindParameters fills the list from the server, and Execute binds the list values in order and
 * fills ds. PropStoredProc holds a StoredProc as its value. PropStoredProcDesc makes sure a
 * connection string exists, prompting for one if needed, before showing the procedure dialog and
 * storing its result.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data.Odbc;


namespace CyvoLix
{
	/// <summary>
	/// A Class which call a stored procedure
	/// </summary>
	[Serializable]
	public class StoredProc : System.Runtime.Serialization.ISerializable,ICloneable {
		/// <summary>
		/// Procedure name, used as the command text and as the DataSet name.
		/// </summary>
		public string spName = "";
		public FieldList Parameters = new FieldList();
		public EPConnectionString connect = new EPConnectionString();
		/// <summary>
		/// Result of the last successful Execute; it is neither serialized nor cloned.
		/// </summary>
		public DataSet ds = null;
		
		public StoredProc() {
		}
		/// <summary>
		/// Returns 0 on success, -1 when the connection string is empty, and -3 after an exception,
		/// which is passed to NotifyException rather than thrown. An ODBC connection is handed to
		/// ExecuteODBC, but only after the empty-string check. The OLE DB path lets the adapter
		/// open the connection; the finally block closes it if it was left open.
		/// </summary>
		public int Execute() {
			int iRet = -2;
			string strConnection = ConnectionString;
			if (strConnection.Length>0) {
				if (connect.ServerType == (byte)ServerTypes.ODBC) return ExecuteODBC();
				OleDbConnection cn = new OleDbConnection(strConnection);
				try {
					OleDbCommand c = cn.CreateCommand();
					c.CommandText = spName;
					c.CommandType = CommandType.StoredProcedure;
					if (Parameters != null) {
						for (int i=0; i<Parameters.Count; i++) {
							// Each parameter is bound by name, type and size in list order, and
							// its Value is passed as is, so the list must hold the call's values
							// before Execute runs.
							OleDbParameter x = c.Parameters.Add(Parameters[i].Name,Parameters[i].OleDbType,Parameters[i].DataSize);
							x.Value = Parameters[i].Value;																
						}
					}
					OleDbDataAdapter  da = new OleDbDataAdapter(c);
					ds = new DataSet(spName);
					da.Fill(ds);
					iRet = 0;
				} catch (Exception ex) {
					CyvoLix.clsAppGlobals.NotifyException(this,ex);
					iRet = -3;
				} finally {
					if (cn!=null) {
						if (cn.State != System.Data.ConnectionState.Closed) cn.Close();					
						cn = null;
					}
				}
			} else {
				iRet = -1;
			}
			return iRet;
		}
		/// <summary>
		/// Execute over the connection's own OdbcConnection, which the adapter opens and closes: the
		/// procedure is called as {call name(?,...)}, its parameters in list order.
		/// </summary>
		private int ExecuteODBC() {
			try {
				OdbcCommand c = ((OdbcConnection)connect.GetConnectionObj()).CreateCommand();
				string sMarks = "";
				for (int i=0; Parameters != null && i<Parameters.Count; i++) {
					sMarks += (i==0) ? "?" : ",?";
					c.Parameters.Add(Parameters[i].Name,Parameters[i].GetOdbcDbType(),Parameters[i].DataSize).Value = Parameters[i].Value;
				}
				c.CommandText = "{call " + spName + "(" + sMarks + ")}";
				c.CommandType = CommandType.StoredProcedure;
				ds = new DataSet(spName);
				new OdbcDataAdapter(c).Fill(ds);
				return 0;
			} catch (Exception ex) {
				CyvoLix.clsAppGlobals.NotifyException(this,ex);
				return -3;
			}
		}
		public override string ToString() {
			if (spName == null) return "";
			return spName; 
		}
		/// <summary>
		/// Empty when no connection object is set, so callers can test Length without a null check.
		/// </summary>
		public string ConnectionString {
			get 
			{ 
				if (connect!=null) return connect.ConnectionString;
				return "";		
			}
		}
		public void SetConnection(CyvoLix.EPConnectionString cn) {
			connect = cn;
		}
		public CyvoLix.EPConnectionString GetConnection() {
			return connect;
		}
		/// <summary>
		/// Does nothing and returns false when no connection dialog has been registered globally. A
		/// null connection is replaced by a new one first, so the dialog always edits an object.
		/// The connection is replaced only when the dialog reports success.
		/// </summary>
		public bool SetConnectionUI(System.Windows.Forms.Form frmCaller) 
		{
			if (CyvoLix.clsAppGlobals.ShowDialogConnectionString != null) {
				if (connect==null) connect = new EPConnectionString();
				object obj = connect;
				if (CyvoLix.clsAppGlobals.ShowDialogConnectionString(frmCaller, ref obj)) {
					connect = (CyvoLix.EPConnectionString) obj;
					return true;
				}
				
			}
			return false;
		}
		/// <summary>
		/// Always discards the current parameter list first, so after any failure the list is
		/// empty. For ODBC the schema helper supplies the parameters. Otherwise the SQL Server
		/// procedure sp_help is run on spName, and its second result set, which lists the
		/// procedure's parameters, is read row by row into EPField entries. Errors are shown in a
		/// message box, not thrown.
		/// </summary>
		public void FindParameters() {
			Parameters = new FieldList();
			if (connect.ServerType == (byte)ServerTypes.ODBC) {
				ODBCSchema sch = new ODBCSchema();
				if (sch.Open(ConnectionString)) Parameters = sch.GetParameters(spName);
				sch.Close();
				return;
			}
			OleDbDataReader dr = null;
			OleDbConnection cn = new OleDbConnection(this.ConnectionString);
			try {
				OleDbCommand c = cn.CreateCommand();
				c.CommandText = "EXEC sp_help ?";
				c.CommandType = CommandType.Text;
				c.Parameters.Add("@objname", OleDbType.VarWChar).Value = this.spName;
				cn.Open();
				dr = c.ExecuteReader();
				// NextResult skips the first result set, which describes the object itself. When
				// there is no second set, no parameters are added.
				if (dr.NextResult()) {
					while (dr.Read()) {
						CyvoLix.EPField f = new CyvoLix.EPField();
						f.Index = Convert.ToInt32(dr["Param_Order"]);
						// Column 0 of that result set holds the parameter name.
						f.Name = dr.GetString(0);
						f.DataSize = Convert.ToInt32(dr["Length"]);
						f.OleDbType = StoredProc.GetParamType( dr["Type"].ToString() );
						Parameters.AddField(f);
					}
				}
			} catch (Exception ex) {
				CyvoLix.clsAppGlobals.MsgBox(null, ex.Message, "SQL Stored-procedure", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			} finally {
				if (dr!=null) {dr.Close(); dr = null;}
				if (cn!=null) {
					if (cn.State != System.Data.ConnectionState.Closed) cn.Close();					
					cn = null;
				}
			}
		}
		#region ISerializable Members
		/// <summary>
		/// A null name or list is replaced with an empty one before writing, so the reading
		/// constructor never gets null for "n" or "p".
		/// </summary>
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			if (spName == null) spName = "";
			if (Parameters == null) Parameters = new FieldList();
			info.AddValue("n",spName);
			info.AddValue("p",Parameters,typeof(FieldList));
			info.AddValue("c",connect,typeof(CyvoLix.EPConnectionString));
		}
		protected StoredProc(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			spName = info.GetString("n");
			Parameters = (FieldList) info.GetValue("p",typeof(FieldList));
			connect = (EPConnectionString) info.GetValue("c",typeof(CyvoLix.EPConnectionString));
		}
		#endregion
	
		#region ICloneable
		/// <summary>
		/// The connection and parameter list are cloned, so edits to the copy leave this object
		/// alone; ds is not copied.
		/// </summary>
		public object Clone() {
			StoredProc s = new StoredProc();
			if (connect != null) s.connect = (CyvoLix.EPConnectionString) connect.Clone();
			if (Parameters != null) s.Parameters = (FieldList) Parameters.Clone();
			s.spName = spName;
			return s;
		}
		#endregion
		/// <summary>
		/// Maps a SQL Server type name, ignoring case, to an OleDbType for FindParameters. Names
		/// not in the table fall back to VarChar: for example "XML" lowers to "xml", matches
		/// nothing and gives VarChar. A null argument throws on ToLower.
		/// </summary>
		public static OleDbType GetParamType(string sType) {
			sType = sType.ToLower();
			if (sType == "int") return OleDbType.Integer;
			if (sType == "bigint") return OleDbType.BigInt;
			if (sType == "binary") return OleDbType.Binary;
			if (sType == "bit") return OleDbType.Boolean;
			if (sType == "char") return OleDbType.Char;
			if (sType == "datetime") return OleDbType.DBTimeStamp;
			if (sType == "decimal") return OleDbType.Decimal;
			if (sType == "float") return OleDbType.Double;
			if (sType == "empid") return OleDbType.BigInt;
			if (sType == "id") return OleDbType.BigInt;
			if (sType == "image") return OleDbType.Binary;
			if (sType == "money") return OleDbType.Currency;
			if (sType == "nchar") return OleDbType.WChar;
			if (sType == "ntext") return OleDbType.LongVarWChar;
			if (sType == "numeric") return OleDbType.Numeric;
			if (sType == "nvarchar") return OleDbType.VarWChar;
			if (sType == "real") return OleDbType.Single;
			if (sType == "smalldatetime") return OleDbType.Date;
			if (sType == "smallint") return OleDbType.SmallInt;
			if (sType == "smallmoney") return OleDbType.Single;
			if (sType == "sql_variant") return OleDbType.Variant;
			if (sType == "sysname") return OleDbType.VarChar;
			if (sType == "text") return OleDbType.LongVarChar;
			if (sType == "tid") return OleDbType.Integer;
			if (sType == "timestamp") return OleDbType.DBTimeStamp;
			if (sType == "tinyint") return OleDbType.TinyInt;
			if (sType == "uniqueidentifier") return OleDbType.VarChar;
			if (sType == "varbinary") return OleDbType.VarBinary;
			if (sType == "varchar") return OleDbType.VarChar;
			return OleDbType.VarChar;
		}
	}
	
	#region ISerializable Members
	[Serializable()]
	#endregion
	public class PropStoredProc : clsProperty, System.Runtime.Serialization.ISerializable ,ICloneable  {
		public static StoredProc ToStoredProc(object p) {
			if (p==null) return new StoredProc();
			if (p is StoredProc) return (StoredProc) p;
			return new StoredProc();
		}
		public PropStoredProc() {
			oValue = new StoredProc();
		}
		public PropStoredProc(object p) {
			oValue = ToStoredProc(p);
		}
		
		#region clsProperty Members
		
		/// <summary>
		/// The StoredProc is stored by reference, not copied, so later changes to it show through
		/// this property.
		/// </summary>
		public override bool setProperty(object oVal) {
			if (PropStoredProcDesc.IsValidValue(oVal)) {
				oValue = oVal;
				return true;
			}
			return false;
		}
		/// <summary>
		/// Only an empty string has an effect, resetting the value to a fresh StoredProc; any other
		/// text leaves the value unchanged.
		/// </summary>
		public override void FromString(string s) {
			if (s.Length==0) oValue = new StoredProc();
		}
		#endregion
	
		#region ISerializable Members
	
		/// <summary>
		/// Base data is written first, and the matching constructor reads it through base(info,
		/// context) before reading key "c".
		/// </summary>
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			base.GetObjectData(info, context);
			StoredProc sp = PropStoredProc.ToStoredProc(oValue);
			info.AddValue("c",sp,typeof(StoredProc));
		}
		
		protected PropStoredProc(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
			oValue = info.GetValue("c",typeof(StoredProc));
		}
		#endregion
		public object Clone() {return Clone2();}
	}
	public class PropStoredProcDesc : clsPropertyDesc, ICloneable
	{
		protected override void clsInit() {
			objProperty = new PropStoredProc();
		}
		public PropStoredProcDesc() {
			;
		}
		public PropStoredProcDesc(int idx, bool common, object sample) : base(idx,common,sample) { ; }
		object ICloneable.Clone() {return Clone2();}

		public static bool IsValidValue(object v) {
			if (v!=null && v is StoredProc) return true;
			return false;
		}
		/// <summary>
		/// With no connection string, the user is asked for one first. If it is still empty, the
		/// message appears only outside run mode and the method returns false. On OK the dialog's
		/// result replaces the property value through setTypeAndValue.
		/// </summary>
		public override bool showSelectionDialog(System.Windows.Forms.Form frmOwner, ref object retValue) {
			StoredProc sp = objProperty.getCoreValue() as StoredProc;
			if (sp.ConnectionString.Length <= 0) sp.SetConnectionUI(frmOwner);
			if (sp.ConnectionString.Length>0) {
				dlgPropStoredProc frmSSP = new dlgPropStoredProc();
				frmSSP.LoadData(sp);					
				if (clsAppGlobals.ShowModule(frmSSP, frmOwner) == System.Windows.Forms.DialogResult.OK) {
					objProperty.setTypeAndValue(frmSSP.objRet);
					retValue = frmSSP.objRet;
					return true;
				}
			} else {
				if (!clsAppGlobals.RunMode)
					clsAppGlobals.MsgBox(null, "Database connection not defined properly. Please choose Project|Databases menu to open the database connection and check its settings.", "Query builder", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
			}
			return false;
		}
		public override bool allowInPlaceEditing() {
			return true;
		}

		public override bool useSelectionDialog() {
			return true;
		}
	}
}
