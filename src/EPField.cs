using System;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// One database column, query field or command parameter: its name, type and size, the table
	/// it comes from, its current value and how a grid shows and edits it. The type is kept as an
	/// OleDbType; GetSqlDbType and GetOdbcDbType translate it for the other two providers.
	/// </summary>
	[Serializable]
	public class EPField : ISerializable, ICloneable
	{
		public string Name = "";
		public object Value = null;
		public OleDbType OleDbType = OleDbType.VarWChar;
		/// <summary>
		/// 0 lets the provider take the size from the value.
		/// </summary>
		public int DataSize = 0;
		public string FromTableName = "";
		public bool ReadOnly = false;
		public bool Visible = true;
		public bool Indexed = false;
		public bool IsIdentity = false;
		/// <summary>
		/// The field holds a file name; such files are distributed with the data (dbDist).
		/// </summary>
		public bool IsFile = false;
		public DataEditor editor = null;
		public int Index = 0;
		public int ColumnWidth = 75;
		public string FieldCaption = "";
		/// <summary>
		/// The select-list text the field was parsed from, e.g. "o.Amount" or "SUM(Qty)"; empty
		/// for a field made from a schema, which is then written as table.name.
		/// </summary>
		internal string sExpression = "";

		public EPField()
		{
		}
		public EPField(int index, string name)
		{
			Index = index;
			Name = name;
		}

		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Takes v converted to the field's type when it converts; otherwise v as it is.
		/// </summary>
		public void SetValue(object v)
		{
			Type tp = ToSystemType(OleDbType);
			if(v == null || v == DBNull.Value || tp == typeof(object) || tp.IsInstanceOfType(v))
			{
				Value = v;
				return;
			}
			try
			{
				Value = Convert.ChangeType(v, tp);
			}
			catch
			{
				Value = v;
			}
		}

		/// <summary>
		/// A file field gets the file picker, a Boolean the Yes/No list, a date the date picker;
		/// other types get no editor.
		/// </summary>
		public void SetDefaultEditor()
		{
			if(IsFile)
				editor = new DataEditorFile();
			else if(IsBoolean(OleDbType))
				editor = new DataEditorLookupYesNo();
			else if(IsDatetime(OleDbType))
				editor = new DataEditorDatetime();
			else
				editor = null;
			if(editor != null)
				editor.ValueField = Name;
		}

		/// <summary>
		/// The text of this field in a SELECT list. A parsed field gives back its expression, with
		/// " AS name" when the name differs from the one the expression yields (e.g. after
		/// EPQuery.AddField renamed a duplicate); any other field is written as table.name, each
		/// part enclosed in the delimiters. langID is not used: no field is multilingual here.
		/// </summary>
		public string GetFieldTextInSelect(int langID, EnumQulifierDelimiter delim)
		{
			string s1 = DatabaseEditUtil.SepBegin(delim);
			string s2 = DatabaseEditUtil.SepEnd(delim);
			if(sExpression.Length > 0)
			{
				if(string.Compare(SQLParser.ColumnNameOf(sExpression), Name, true) == 0)
					return sExpression;
				return sExpression + " AS " + s1 + Name + s2;
			}
			if(FromTableName.Length > 0)
				return s1 + FromTableName + s2 + "." + s1 + Name + s2;
			return s1 + Name + s2;
		}

		/// <summary>
		/// Makes a field from row i of a data reader's schema table (GetSchemaTable), as the
		/// OleDb, SqlClient and ODBC readers give it.
		/// </summary>
		public static EPField MakeFieldFromColumnInfo(int i, DataRow r)
		{
			EPField f = new EPField(i, Convert.ToString(colValue(r, "ColumnName")));
			Type tp = colValue(r, "DataType") as Type;
			if(tp != null)
				f.OleDbType = ToOleDBType(tp);
			if(colBool(r, "IsLong"))
			{
				if(f.OleDbType == OleDbType.VarWChar)
					f.OleDbType = OleDbType.LongVarWChar;
				else if(f.OleDbType == OleDbType.VarBinary)
					f.OleDbType = OleDbType.LongVarBinary;
			}
			object o = colValue(r, "ColumnSize");
			if(o != null)
				f.DataSize = Convert.ToInt32(o);
			o = colValue(r, "BaseTableName");
			if(o != null)
				f.FromTableName = o.ToString();
			f.IsIdentity = colBool(r, "IsAutoIncrement");
			f.ReadOnly = f.IsIdentity || colBool(r, "IsReadOnly");
			f.Indexed = colBool(r, "IsKey");
			return f;
		}
		private static object colValue(DataRow r, string col)
		{
			if(r.Table.Columns.Contains(col) && r[col] != DBNull.Value)
				return r[col];
			return null;
		}
		private static bool colBool(DataRow r, string col)
		{
			object o = colValue(r, col);
			return o != null && Convert.ToBoolean(o);
		}

		//*****************************************************
		//	type helpers
		public static bool IsInteger(OleDbType t)
		{
			switch(t)
			{
				case OleDbType.TinyInt:
				case OleDbType.SmallInt:
				case OleDbType.Integer:
				case OleDbType.BigInt:
				case OleDbType.UnsignedTinyInt:
				case OleDbType.UnsignedSmallInt:
				case OleDbType.UnsignedInt:
				case OleDbType.UnsignedBigInt:
					return true;
			}
			return false;
		}
		public static bool IsNumber(OleDbType t)
		{
			switch(t)
			{
				case OleDbType.Single:
				case OleDbType.Double:
				case OleDbType.Currency:
				case OleDbType.Decimal:
				case OleDbType.Numeric:
				case OleDbType.VarNumeric:
					return true;
			}
			return IsInteger(t);
		}
		public static bool IsBoolean(OleDbType t)
		{
			return t == OleDbType.Boolean;
		}
		public static bool IsDatetime(OleDbType t)
		{
			switch(t)
			{
				case OleDbType.Date:
				case OleDbType.DBDate:
				case OleDbType.DBTime:
				case OleDbType.DBTimeStamp:
				case OleDbType.Filetime:
					return true;
			}
			return false;
		}
		public static bool IsBinary(OleDbType t)
		{
			return t == OleDbType.Binary || t == OleDbType.VarBinary || t == OleDbType.LongVarBinary;
		}

		/// <summary>
		/// The OleDbType for a .NET type, e.g. for a DataTable column; unknown types give Variant.
		/// </summary>
		public static OleDbType ToOleDBType(Type t)
		{
			switch(Type.GetTypeCode(t))
			{
				case TypeCode.Boolean:	return OleDbType.Boolean;
				case TypeCode.SByte:	return OleDbType.TinyInt;
				case TypeCode.Byte:		return OleDbType.UnsignedTinyInt;
				case TypeCode.Int16:	return OleDbType.SmallInt;
				case TypeCode.UInt16:	return OleDbType.UnsignedSmallInt;
				case TypeCode.Int32:	return OleDbType.Integer;
				case TypeCode.UInt32:	return OleDbType.UnsignedInt;
				case TypeCode.Int64:	return OleDbType.BigInt;
				case TypeCode.UInt64:	return OleDbType.UnsignedBigInt;
				case TypeCode.Single:	return OleDbType.Single;
				case TypeCode.Double:	return OleDbType.Double;
				case TypeCode.Decimal:	return OleDbType.Decimal;
				case TypeCode.DateTime:	return OleDbType.Date;
				case TypeCode.Char:		return OleDbType.WChar;
				case TypeCode.String:	return OleDbType.VarWChar;
			}
			if(t == typeof(byte[]))
				return OleDbType.VarBinary;
			if(t == typeof(Guid))
				return OleDbType.Guid;
			if(t == typeof(TimeSpan))
				return OleDbType.DBTime;
			return OleDbType.Variant;
		}

		public static Type ToSystemType(OleDbType t)
		{
			switch(t)
			{
				case OleDbType.Boolean:				return typeof(bool);
				case OleDbType.TinyInt:				return typeof(sbyte);
				case OleDbType.UnsignedTinyInt:		return typeof(byte);
				case OleDbType.SmallInt:			return typeof(short);
				case OleDbType.UnsignedSmallInt:	return typeof(ushort);
				case OleDbType.Integer:				return typeof(int);
				case OleDbType.UnsignedInt:			return typeof(uint);
				case OleDbType.BigInt:				return typeof(long);
				case OleDbType.UnsignedBigInt:		return typeof(ulong);
				case OleDbType.Single:				return typeof(float);
				case OleDbType.Double:				return typeof(double);
				case OleDbType.Currency:
				case OleDbType.Decimal:
				case OleDbType.Numeric:
				case OleDbType.VarNumeric:			return typeof(decimal);
				case OleDbType.Date:
				case OleDbType.DBDate:
				case OleDbType.DBTimeStamp:
				case OleDbType.Filetime:			return typeof(DateTime);
				case OleDbType.DBTime:				return typeof(TimeSpan);
				case OleDbType.Guid:				return typeof(Guid);
				case OleDbType.Binary:
				case OleDbType.VarBinary:
				case OleDbType.LongVarBinary:		return typeof(byte[]);
				case OleDbType.BSTR:
				case OleDbType.Char:
				case OleDbType.VarChar:
				case OleDbType.LongVarChar:
				case OleDbType.WChar:
				case OleDbType.VarWChar:
				case OleDbType.LongVarWChar:		return typeof(string);
			}
			return typeof(object);
		}

		/// <summary>
		/// The value a parameter of type t takes when none is given: 0, false, "", today, an empty
		/// byte array, an empty Guid; DBNull for the other types.
		/// </summary>
		public static object DefaultFieldValue(OleDbType t)
		{
			Type tp = ToSystemType(t);
			if(IsNumber(t))
				return Convert.ChangeType(0, tp);
			if(tp == typeof(bool))
				return false;
			if(tp == typeof(string))
				return "";
			if(tp == typeof(DateTime))
				return DateTime.Today;
			if(tp == typeof(TimeSpan))
				return TimeSpan.Zero;
			if(tp == typeof(byte[]))
				return new byte[0];
			if(tp == typeof(Guid))
				return Guid.Empty;
			return DBNull.Value;
		}

		public SqlDbType GetSqlDbType()
		{
			switch(OleDbType)
			{
				case OleDbType.Boolean:				return SqlDbType.Bit;
				case OleDbType.TinyInt:				return SqlDbType.SmallInt;
				case OleDbType.UnsignedTinyInt:		return SqlDbType.TinyInt;
				case OleDbType.SmallInt:			return SqlDbType.SmallInt;
				case OleDbType.UnsignedSmallInt:
				case OleDbType.Integer:				return SqlDbType.Int;
				case OleDbType.UnsignedInt:
				case OleDbType.BigInt:				return SqlDbType.BigInt;
				case OleDbType.Single:				return SqlDbType.Real;
				case OleDbType.Double:				return SqlDbType.Float;
				case OleDbType.Currency:			return SqlDbType.Money;
				case OleDbType.UnsignedBigInt:
				case OleDbType.Decimal:
				case OleDbType.Numeric:
				case OleDbType.VarNumeric:			return SqlDbType.Decimal;
				case OleDbType.Date:
				case OleDbType.DBTimeStamp:
				case OleDbType.Filetime:			return SqlDbType.DateTime;
				case OleDbType.DBDate:				return SqlDbType.Date;
				case OleDbType.DBTime:				return SqlDbType.Time;
				case OleDbType.Guid:				return SqlDbType.UniqueIdentifier;
				case OleDbType.Binary:				return SqlDbType.Binary;
				case OleDbType.VarBinary:			return SqlDbType.VarBinary;
				case OleDbType.LongVarBinary:		return SqlDbType.Image;
				case OleDbType.Char:				return SqlDbType.Char;
				case OleDbType.VarChar:				return SqlDbType.VarChar;
				case OleDbType.LongVarChar:			return SqlDbType.Text;
				case OleDbType.WChar:				return SqlDbType.NChar;
				case OleDbType.BSTR:
				case OleDbType.VarWChar:			return SqlDbType.NVarChar;
				case OleDbType.LongVarWChar:		return SqlDbType.NText;
			}
			return SqlDbType.Variant;
		}

		public OdbcType GetOdbcDbType()
		{
			switch(OleDbType)
			{
				case OleDbType.Boolean:				return OdbcType.Bit;
				case OleDbType.UnsignedTinyInt:		return OdbcType.TinyInt;
				case OleDbType.TinyInt:
				case OleDbType.SmallInt:			return OdbcType.SmallInt;
				case OleDbType.UnsignedSmallInt:
				case OleDbType.Integer:				return OdbcType.Int;
				case OleDbType.UnsignedInt:
				case OleDbType.BigInt:				return OdbcType.BigInt;
				case OleDbType.Single:				return OdbcType.Real;
				case OleDbType.Double:				return OdbcType.Double;
				case OleDbType.Currency:
				case OleDbType.Decimal:				return OdbcType.Decimal;
				case OleDbType.UnsignedBigInt:
				case OleDbType.Numeric:
				case OleDbType.VarNumeric:			return OdbcType.Numeric;
				case OleDbType.Date:
				case OleDbType.DBTimeStamp:
				case OleDbType.Filetime:			return OdbcType.DateTime;
				case OleDbType.DBDate:				return OdbcType.Date;
				case OleDbType.DBTime:				return OdbcType.Time;
				case OleDbType.Guid:				return OdbcType.UniqueIdentifier;
				case OleDbType.Binary:				return OdbcType.Binary;
				case OleDbType.VarBinary:			return OdbcType.VarBinary;
				case OleDbType.LongVarBinary:		return OdbcType.Image;
				case OleDbType.Char:				return OdbcType.Char;
				case OleDbType.VarChar:				return OdbcType.VarChar;
				case OleDbType.LongVarChar:			return OdbcType.Text;
				case OleDbType.WChar:				return OdbcType.NChar;
				case OleDbType.LongVarWChar:		return OdbcType.NText;
			}
			return OdbcType.NVarChar;
		}

		/// <summary>
		/// The editor is cloned; the value is shared.
		/// </summary>
		public object Clone()
		{
			EPField f = (EPField)MemberwiseClone();
			if(editor != null)
				f.editor = (DataEditor)editor.Clone();
			return f;
		}

		/// <summary>
		/// The value is written only when its type is serializable (DBNull, numbers, text, dates,
		/// byte arrays ...); any other value is saved as null.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("n", Name);
			object v = Value;
			if(v != null && !v.GetType().IsSerializable)
				v = null;
			info.AddValue("v", v, typeof(object));
			info.AddValue("t", (int)OleDbType);
			info.AddValue("s", DataSize);
			info.AddValue("tb", FromTableName);
			info.AddValue("ro", ReadOnly);
			info.AddValue("vi", Visible);
			info.AddValue("ix", Indexed);
			info.AddValue("id", IsIdentity);
			info.AddValue("f", IsFile);
			info.AddValue("e", editor, typeof(DataEditor));
			info.AddValue("i", Index);
			info.AddValue("w", ColumnWidth);
			info.AddValue("c", FieldCaption);
			info.AddValue("x", sExpression);
		}
		protected EPField(SerializationInfo info, StreamingContext context)
		{
			Name = info.GetString("n");
			Value = info.GetValue("v", typeof(object));
			OleDbType = (OleDbType)info.GetInt32("t");
			DataSize = info.GetInt32("s");
			FromTableName = info.GetString("tb");
			ReadOnly = info.GetBoolean("ro");
			Visible = info.GetBoolean("vi");
			Indexed = info.GetBoolean("ix");
			IsIdentity = info.GetBoolean("id");
			IsFile = info.GetBoolean("f");
			editor = (DataEditor)info.GetValue("e", typeof(DataEditor));
			Index = info.GetInt32("i");
			ColumnWidth = info.GetInt32("w");
			FieldCaption = info.GetString("c");
			sExpression = info.GetString("x");
		}
	}
}
