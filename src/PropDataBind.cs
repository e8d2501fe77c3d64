/*
 * Describes a link from a property to data. DataBind holds a performer (table), an optional field,
 * source-field names and an optional field-pair map. Almost every request is forwarded to the
 * performer's Owner when that owner implements IDataBinder; otherwise a default value comes back.
 * At most one query handler and one row-change handler stay registered on that owner, because the
 * previous one is removed before a new one is added. PropDataBind wraps a DataBind as a property
 * value, and two descriptors let the user pick a table through a global callback; PropDataBindDesc
 * then also picks a field or edits joins.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace CyvoLix
{
	/// <summary>
	/// 數據連結資料，指定表和欄位
	/// </summary>
	[Serializable()]
	public class DataBind : System.Runtime.Serialization.ISerializable,System.ICloneable 
	{
		/// <summary>
		/// 標註行號改變時要呼叫的處理函式
		/// </summary>
		protected fnOnRowIndexChange ehOnRowIndexChange = null;
		/// <summary>
		/// 設定查詢敘述時要呼叫的處理函式
		/// </summary>
		protected System.EventHandler ehOnSetQuery = null;

		/// <summary>
		/// 資料連結到的表格
		/// </summary>
		public clsPerformer table = null;
		/// <summary>
		/// 資料連結到的欄位
		/// </summary>
		public EPField field = null ;
		/// <summary>
		/// 是否可以連動
		/// </summary>
		protected bool CanBindData = true;

		/// <summary>
		/// 來源資料表用做過濾的欄位，一對多的情況會用到
		/// </summary>
		public string[] SourceFields = null ;
		/// <summary>
		/// 來源資料表用做過濾的欄位，一對多的情況會用到
		/// </summary>
		public string SourceField = "";

		/// <summary>
		/// Field-pair list created lazily by AddFieldMap. Null means no map; serialization then
		/// writes only a flag and Clone skips it.
		/// </summary>
		public StringMapList AdditionalJoins = null;

		/// <summary>
		/// 建構式。主要的工作是為所有的欄位作初始化
		/// </summary>
		public DataBind()
		{
		}

		/// <summary>
		/// Compares Field1 with the name case-insensitively by upper-casing both sides, and returns
		/// the Field2 of the first match. Returns an empty string when there is no list or no
		/// match. A null name throws at ToUpper.
		/// </summary>
		public string GetMappedField(string name)
		{
			string sRet="";
			string s = name.ToUpper();
			if(AdditionalJoins != null)
			{
				for(int i=0;i<AdditionalJoins.Count;i++)
				{
					if(AdditionalJoins[i].Field1.ToUpper() == s)
					{
						sRet = (string)(AdditionalJoins[i].Field2);
						break;
					}
				}
			}
			return sRet;
		}

		public void ClearFieldMaps()
		{
			// Setting the list to null, rather than emptying it, lets serialization write has2 =
			// false and lets Clone skip copying it.
			AdditionalJoins = null;
		}

		public void AddFieldMap(string s1,string s2)
		{
			if(AdditionalJoins == null)
				AdditionalJoins = new StringMapList();
			AdditionalJoins.AddFieldMap(s1,s2);
		}

		/// <summary>
		/// Reports zero for a null array, so callers need no null check.
		/// </summary>
		public int SourceFieldCount
		{
			get
			{
				if(SourceFields == null)
					return 0;

				return SourceFields.Length;
			}
		}

		/// <summary>
		/// True exactly when SourceFields holds at least one name. It tests SourceFields, not
		/// AdditionalJoins, and it decides whether the selection dialog edits joins or picks a
		/// single field.
		/// </summary>
		public bool UseAdditionalJoins
		{
			get
			{
				if(SourceFields != null)
				{
					if(SourceFields.Length>0)
						return true;
				}
				return false;
			}
		}


		/// <summary>
		/// 設定是否要將控制此資料連結
		/// </summary>
		/// <param name="bEnable"></param>
		public void EnableDataBind(bool bEnable)
		{
			// Only SetOnQuery and SetOnRowChange consult this flag. The remove methods and every
			// other forwarder ignore it.
			CanBindData = bEnable;
		}
		/// <summary>
		/// 是否繫結的是二位 Binary 欄位
		/// </summary>
		public bool IsBinary
		{
			get
			{
				if(field == null)
					return false;
				// Only LongVarBinary counts as binary. GetBlobFieldIndex passes this flag on to
				// the owning table.
				if(field.OleDbType == OleDbType.LongVarBinary)
					return true;
				return false;

			}
		}

        /// <summary>
        /// The forwarding members below share one pattern. Each casts table.Owner to IDataBinder
        /// and falls back to null, an empty string, false or -1 when the table or that interface is
        /// absent.
        /// </summary>
        public virtual object GetDataSource()
        {
            if(table != null)
            {
                IDataBinder o = table.Owner as IDataBinder;
                if(o != null)
                    return o.GetDataSource();
            }
            return null;
        }

        /// <summary>
        /// 資料的來源資料表
        /// </summary>
        public virtual DataTable DataSourceTable
        {
            get
            {
                if(table != null)
                {
                    IDataBinder o = table.Owner as IDataBinder;
                    if(o != null)
                    {
                        DataSet ds = o.SourceDataSet;
                        // When the owner names a DataMemberTable, the first table whose name is
                        // exactly equal (case-sensitive) is returned. An empty name, or no match,
                        // falls back to the first table.
                        if(ds != null && ds.Tables.Count>0)
                        {
                            string sTable = o.DataMemberTable;
                            if(sTable != null && sTable.Length>0)
                            {
                                for(int i=0;i<ds.Tables.Count;i++)
                                {
                                    if(ds.Tables[i].TableName == sTable)
                                        return ds.Tables[i];
                                }
                            }
                            return ds.Tables[0];
                        }
                    }
                }
                return null;
            }
        }

		public virtual DataSet DataSource
		{
			get
			{
				if(table != null)
				{
					IDataBinder o = table.Owner as IDataBinder;
					if(o != null)
						return o.SourceDataSet;
				}
                return null;
			}
		}
		/// <summary>
		/// 資料的來源欄位
		/// </summary>
        public virtual string DataMember1
        {
            get
            {
                if (table != null && field != null)
                {
                    IDataBinder o = table.Owner as IDataBinder;
                    if (o != null)
                        return o.DataMemberTable + "." + field.Name;
                }
                return "";
            }
        }

		/// <summary>
		/// 資料來源欄位名
		/// </summary>
		public virtual string BoundField
		{
			get
			{
				if(field != null)
					return field.Name;
				return "";
			}
		}

		/// <summary>
		/// 是否自動導正行號
		/// </summary>
		public virtual bool AutoNavigate
		{
			get
			{
				if(table != null)
				{
					IDataBinder o = table.Owner as IDataBinder;
					if(o != null)
						return o.AutoNavigate;
				}
				return false;
			}
		}

		/// <summary>
		/// 與資料來源繫結的行號
		/// </summary>
		public virtual int RowIndex
		{
			get
			{
				if(table != null)
				{
					IDataBinder o = table.Owner as IDataBinder;
					if(o != null)
						return o.RowIndex;
				}
				return -1;
			}
			set
			{
				if(table != null)
				{
					IDataBinder o = table.Owner as IDataBinder;
					if(o != null)
						o.RowIndex = value;
				}
			}
		}

		/// <summary>
		/// 觸發行號改變事件
		/// </summary>
        public virtual void FireOnRowIndexChange()
		{
			if(table != null)
			{
				IDataBinder o = table.Owner as IDataBinder;
				if(o != null)
					o.FireOnRowIndexChange();
			}
		}

		/// <summary>
		/// 設定查詢敘述的處理函式
		/// </summary>
		/// <param name="eh"></param>
		public void SetOnQuery(System.EventHandler eh)
		{
			// A disabled bind or a missing binder leaves both the owner's registration and the
			// stored handler untouched.
			if(CanBindData && table != null)
			{
				IDataBinder o = table.Owner as IDataBinder;
				if(o != null)
				{
					// The earlier handler is detached first, so the owner holds at most one query
					// handler from this DataBind.
					if(ehOnSetQuery != null)
						o.RemoveOnQuery(ehOnSetQuery);

					o.SetOnQuery(eh);
					this.ehOnSetQuery = eh;
				}
			}
		}


		/// <summary>
		/// 移除設定查詢敘述的處理函式
		/// </summary>
        public virtual System.EventHandler RemoveOnQuery()
		{
			// Returns the previously stored handler, or null. The stored handler is cleared even
			// when there is no owner to detach it from.
			System.EventHandler re = ehOnSetQuery;
			if(table != null && ehOnSetQuery != null)
			{
				IDataBinder o = table.Owner as IDataBinder;
				if(o != null)
					o.RemoveOnQuery(ehOnSetQuery);
			}
			ehOnSetQuery = null;

			return re;
		}
		/// <summary>
		/// 設定行號改變的處理函式
		/// </summary>
		/// <param name="eh"></param>
        public virtual void SetOnRowChange(fnOnRowIndexChange eh)
		{
			if(CanBindData && table != null)
			{
				IDataBinder o = table.Owner as IDataBinder;
				if(o != null)
				{
					// Same one-handler rule as SetOnQuery: the old row-change handler is detached
					// before the new one is attached and stored.
					if(ehOnRowIndexChange != null)
						o.RemoveOnRowIndexChange(ehOnRowIndexChange);
					o.SetOnRowChange(eh);
					ehOnRowIndexChange = eh;
				}
			}
		}

		/// <summary>
		/// 移除行號改變的處理函式
		/// </summary>
        public virtual fnOnRowIndexChange RemoveOnRowChange()
		{
			// Returns the previous row-change handler, or null. The field is cleared whether or
			// not an owner existed.
			fnOnRowIndexChange re = ehOnRowIndexChange;
			if(table != null && ehOnRowIndexChange != null)
			{
				IDataBinder o = table.Owner as IDataBinder;
				if(o != null)
					o.RemoveOnRowIndexChange(ehOnRowIndexChange);
			}
			ehOnRowIndexChange = null;
			return re;
		}

		/// <summary>
		/// 設定字串欄位為檔名
		/// </summary>
		/// <param name="fieldName"></param>
		public void SetFieldAsFile(string fieldName)
		{
			if(table != null)
			{
				IDataBinder o = table.Owner as IDataBinder;
				if(o != null)
					o.SetFieldAsFile(fieldName);
			}
		}

        /// <summary>
        /// 是否正在改變中
        /// </summary>
        public bool RowChanging
        {
            get
            {
                if(table != null)
                {
                    IDataBinder o = table.Owner as IDataBinder;
                    if(o != null)
                        return o.RowChanging;
                }
                return false;
            }
        }

		/// <summary>
		/// 這個 DataBind 所屬的表格。
		/// </summary>
		public EPTable Table
		{
			get
			{
				if(table != null)
				{
					// Null when the owner is not an EPTable, even if it is an IDataBinder.
					EPTable ept = table.Owner as EPTable;
					return ept;
				}
				return null;
			}
		}

		/// <summary>
		/// 應該是執行時期的功能，不應該提出來公開
		/// </summary>
		/// <returns></returns>
		public int GetBlobFieldIndex()
		{
			EPTable ept = this.Table;
			if(ept != null && field != null)
				return ept.GetBlobFieldIndex(field.Name,IsBinary);
			return -1;
		}

		/// <summary>
		/// 轉換為字串表示
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Gives the owner's InstanceName for a table-only bind, adds ".FieldName" once a field
			// is set, and is empty when no table or owner exists.
			if(table != null)
			{
				IPerformer o = table.Owner;
				if(o != null)
				{
					if(field == null)
						return o.InstanceName;
					else
						return o.InstanceName + "." + field.Name;
				}
			}
			return "";
		}

        /// <summary>
        /// 在指定的欄位中搜尋指定的值
        /// </summary>
        /// <param name="field"></param>
        /// <param name="v"></param>
        /// <param name="logic"></param>
        /// <param name="nStart"></param>
        /// <param name="bCaseSensitive"></param>
        /// <returns></returns>
        public int Search(string field,object v,enumLogicType logic,int nStart,bool bCaseSensitive)
        {
			// Returns the index of the first matching row in the first table of the bound DataSet.
			// The scan runs from nStart to the end and then wraps to rows before nStart. Returns
			// -1 when nothing matches or there is no data.
			int iRet = -1;
			DataSet ds = DataSource;
            if (ds != null && ds.Tables.Count > 0)
            {
                int len;
                bool b=false;
                // For a numeric column, the ordering and NotEqual operators compare doubles; the
                // text operators always compare strings. A field name absent from the table makes
                // the column lookup return null, and the DataType access then throws.
                bool bn = EPField.IsNumber(EPField.ToOleDBType(ds.Tables[0].Columns[field].DataType));
                string s2;
                // The search value is converted once into a number and into text; a null v throws
                // at ToString.
                double t = clsProperty.ToDouble(v);
                string tt = v.ToString();
                // For case-insensitive matching, both the search text and each cell's text are
                // upper-cased.
                if (!bCaseSensitive)
                    tt = tt.ToUpper();
                len = tt.Length;
                // Pass 0 covers nStart up to the end, and pass 1 covers 0 up to nStart-1. For
                // example, with 5 rows and nStart 3 the order is 3, 4, 0, 1, 2. The flag b stops
                // the outer loop once a row matches.
                for (int k = 0; !b && k < 2; k++)
                {
                    int k0,k1;
                    if(k==0)
                    {
                        k0 = nStart;
                        k1 = ds.Tables[0].Rows.Count;
                    }
                    else
                    {
                        k0 = 0;
                        k1 = nStart;
                    }
                    for (int i = k0; i < k1; i++)
                    {
                        // Null and DBNull cells are skipped for every operator, so even NotEqual
                        // never matches an empty cell.
                        if (ds.Tables[0].Rows[i][field] != null && ds.Tables[0].Rows[i][field] != DBNull.Value)
                        {
                            switch (logic)
                            {
                                case enumLogicType.BeginWith:
                                    s2 = clsProperty.ToString(ds.Tables[0].Rows[i][field]);
                                    if (!bCaseSensitive)
                                        s2 = s2.ToUpper();
                                    if (s2.IndexOf(tt) == 0)
                                    {
                                        iRet = i;
                                        b = true;
                                    }
                                    break;
                                case enumLogicType.Contains:
                                    s2 = clsProperty.ToString(ds.Tables[0].Rows[i][field]);
                                    if (!bCaseSensitive)
                                        s2 = s2.ToUpper();
                                    if (s2.IndexOf(tt) >= 0)
                                    {
                                        iRet = i;
                                        b = true;
                                    }
                                    break;
                                case enumLogicType.EndWith:
                                    s2 = clsProperty.ToString(ds.Tables[0].Rows[i][field]);
                                    if (!bCaseSensitive)
                                        s2 = s2.ToUpper();
                                    // The length check keeps a shorter cell from matching. The
                                    // last occurrence must start at Length-len: "ABCDE" ending in
                                    // "DE" gives LastIndexOf 3 == 5-2.
                                    if (s2.Length >= len && s2.LastIndexOf(tt) == s2.Length - len)
                                    {
                                        iRet = i;
                                        b = true;
                                    }
                                    break;
                                case enumLogicType.Equal:
                                    s2 = clsProperty.ToString(ds.Tables[0].Rows[i][field]);
                                    if (!bCaseSensitive)
                                        s2 = s2.ToUpper();
                                    if (s2 == tt)
                                    {
                                        iRet = i;
                                        b = true;
                                    }
                                    break;
                                case enumLogicType.Included:
                                    s2 = clsProperty.ToString(ds.Tables[0].Rows[i][field]);
                                    if (!bCaseSensitive)
                                        s2 = s2.ToUpper();
                                    // Containment runs in reverse here: the cell text must occur
                                    // inside the search text, so cell "AB" matches search "XABY".
                                    if (tt.IndexOf(s2) >= 0)
                                    {
                                        iRet = i;
                                        b = true;
                                    }
                                    break;
                                case enumLogicType.Larger:
                                    if (bn)
                                    {
                                        if (clsProperty.ToDouble(ds.Tables[0].Rows[i][field]) > t)
                                        {
                                            iRet = i;
                                            b = true;
                                        }
                                    }
                                    else
                                    {
                                        s2 = clsProperty.ToString(ds.Tables[0].Rows[i][field]);
                                        if (!bCaseSensitive)
                                            s2 = s2.ToUpper();
                                        // Non-numeric columns use string.CompareTo, which compares
                                        // by the current culture, not ordinally.
                                        if (s2.CompareTo(tt) > 0)
                                        {
                                            iRet = i;
                                            b = true;
                                        }
                                    }
                                    break;
                                case enumLogicType.LargerEqual:
                                    if (bn)
                                    {
                                        if (clsProperty.ToDouble(ds.Tables[0].Rows[i][field]) >= t)
                                        {
                                            iRet = i;
                                            b = true;
                                        }
                                    }
                                    else
                                    {
                                        s2 = clsProperty.ToString(ds.Tables[0].Rows[i][field]);
                                        if (!bCaseSensitive)
                                            s2 = s2.ToUpper();
                                        if (s2.CompareTo(tt) >= 0)
                                        {
                                            iRet = i;
                                            b = true;
                                        }
                                    }
                                    break;
                                case enumLogicType.NotEqual:
                                    if (bn)
                                    {
                                        if (clsProperty.ToDouble(ds.Tables[0].Rows[i][field]) != t)
                                        {
                                            iRet = i;
                                            b = true;
                                        }
                                    }
                                    else
                                    {
                                        s2 = clsProperty.ToString(ds.Tables[0].Rows[i][field]);
                                        if (!bCaseSensitive)
                                            s2 = s2.ToUpper();
                                        if (s2.CompareTo(tt) != 0)
                                        {
                                            iRet = i;
                                            b = true;
                                        }
                                    }
                                    break;
                                case enumLogicType.Smaller:
                                    if (bn)
                                    {
                                        if (clsProperty.ToDouble(ds.Tables[0].Rows[i][field]) < t)
                                        {
                                            iRet = i;
                                            b = true;
                                        }
                                    }
                                    else
                                    {
                                        s2 = clsProperty.ToString(ds.Tables[0].Rows[i][field]);
                                        if (!bCaseSensitive)
                                            s2 = s2.ToUpper();
                                        if (s2.CompareTo(tt) < 0)
                                        {
                                            iRet = i;
                                            b = true;
                                        }
                                    }
                                    break;
                                case enumLogicType.SmallerEqual:
                                    if (bn)
                                    {
                                        if (clsProperty.ToDouble(ds.Tables[0].Rows[i][field]) <= t)
                                        {
                                            iRet = i;
                                            b = true;
                                        }
                                    }
                                    else
                                    {
                                        s2 = clsProperty.ToString(ds.Tables[0].Rows[i][field]);
                                        if (!bCaseSensitive)
                                            s2 = s2.ToUpper();
                                        if (s2.CompareTo(tt) <= 0)
                                        {
                                            iRet = i;
                                            b = true;
                                        }
                                    }
                                    break;
                            }
                            // Leaves the row loop as soon as a row matches; the outer loop's
                            // condition on b then ends the second pass too.
                            if (b)
                                break;
                        }
                    }
                }
            }
			return iRet;
        }

		#region ISerializable Members

		public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// The flags "b" and "c" record whether table and field exist, so the constructor reads
			// "t" and "f" only when they were written.
			if(this.table==null)
				info.AddValue("b",false);
			else
			{
				info.AddValue("b",true);
				info.AddValue("t",this.table, typeof(clsPerformer));
			}
			if(this.field==null)
                info.AddValue("c", false);
            else
            {
                info.AddValue("c", true);
				info.AddValue("f",this.field, typeof(EPField));
			}
			if(SourceField == null)
                SourceField = "";
			// A null SourceField is made empty before writing, which also changes the live object.
			// SourceFields is neither written nor read, so it comes back null.
			info.AddValue("sf",SourceField);

			if(AdditionalJoins == null)
				info.AddValue("has2",false);
			else
			{
				info.AddValue("has2",true);
				info.AddValue("addJ",AdditionalJoins);
			}
		}
		protected DataBind(SerializationInfo info, StreamingContext context)
		{
			bool b = info.GetBoolean("b");
			if(b)
				this.table = (clsPerformer)info.GetValue("t",typeof(clsPerformer));
			b = info.GetBoolean("c");
			if(b)
				this.field = (EPField)info.GetValue("f",typeof(EPField));
			// If "sf" or "has2" is missing, the exception is swallowed. A missing "sf" also skips
			// the join read, leaving SourceField empty and AdditionalJoins null.
			try
			{
				this.SourceField = info.GetString("sf");
				if(info.GetBoolean("has2"))
					this.AdditionalJoins = (StringMapList)info.GetValue("addJ",typeof(StringMapList));
			}
			catch
			{
			}
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// Clones the table, field and join map. SourceField and SourceFields are not copied, and
		/// the handlers and CanBindData take their defaults.
		/// </summary>
		public virtual object Clone()
		{
			DataBind vt = new DataBind();
			if(table != null)
				vt.table = (clsPerformer)this.table.Clone();
			if(field != null)
				vt.field = (EPField)this.field.Clone();
			if(AdditionalJoins != null)
				vt.AdditionalJoins = (StringMapList)this.AdditionalJoins.Clone();
			return vt;
		}

		#endregion
	}

	/// <summary>
	/// 資料連結屬性
	/// </summary>
	[Serializable()]
	public class PropDataBind:clsProperty,System.Runtime.Serialization.ISerializable,System.ICloneable 
	{
		/// <summary>
		/// 轉換為資料連結器
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		public static DataBind ToDataBind( object p)
		{
			// Null or any non-DataBind input yields a new empty DataBind, so callers always get a
			// non-null result.
			if(p == null)
				return new DataBind();
			if(p is DataBind)
				return (DataBind)p;
			else
				return new DataBind();
		}
		/// <summary>
		/// 建構式
		/// </summary>
		public PropDataBind()
		{
			oValue = new DataBind();
		}

		public PropDataBind(object p)
		{
			oValue = ToDataBind(p);
		}


	
		#region ISerializable Members

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("d",oValue,typeof(DataBind));
		}
		protected PropDataBind(SerializationInfo info, StreamingContext context)
		{
			// The stored DataBind is read back as it is, without the ToDataBind check.
			oValue = info.GetValue("d",typeof(DataBind));
		}

		public object Clone()
		{
			return this.Clone2();
		}

		#endregion

		public override bool setProperty(Object oVal)
		{
			// Anything that is not a DataBind is refused, and the current value is kept.
			if(PropDataBindDesc.IsValidValue(oVal))
            {
                oValue = ToDataBind(oVal);
                return true;
            }
            return false;
		}

		/// <summary>
		/// 轉換為字串
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			if(oValue != null)
				return oValue.ToString();
			return "";
		}

		/// <summary>
		/// 轉換為要給使用者看的字串
		/// </summary>
		/// <returns></returns>
		public override string ToDispString()
		{
			DataBind db = ToDataBind( oValue);
			return db.ToString();
		}

		public override void FromString(string s)
		{
			// Only an empty string resets the value to a new DataBind. Any other text leaves it
			// unchanged, and a null string throws at Length.
			if(s.Length==0)
				oValue = new DataBind();
		}
	}

	/// <summary>
	/// PropDataBind 的屬性控制器
	/// </summary>
	public class PropDataBindDesc:clsPropertyDesc,System.ICloneable 
	{
		/// <summary>
		/// 初始化器
		/// </summary>
		protected override void clsInit() 
		{
			objProperty = new PropDataBind();
		}
		/// <summary>
		/// 建構式
		/// </summary>
		public PropDataBindDesc()
		{
		}

		/// <summary>
		/// 建構式
		/// </summary>
		/// <param name="idx"></param>
		/// <param name="common"></param>
		/// <param name="sample"></param>
		public PropDataBindDesc(int idx,bool common,object sample):base(idx,common,sample)
		{
		}

		#region ICloneable Members

		object System.ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion

		/// <summary>
		/// 檢查參數是否含有有效值
		/// </summary>
		/// <param name="v"></param>
		/// <returns></returns>
		public static bool IsValidValue(object v)
		{
			// A type test only, so a DataBind with no table or field still counts as valid.
			if(v != null)
			{
				if(v is DataBind)
					return true;
			}
			return false;
		}

		/// <summary>
		/// 顯示選擇對話盒
		/// </summary>
		/// <param name="frmOwner"></param>
		/// <param name="retValue"></param>
		/// <returns></returns>
		public override bool showSelectionDialog(System.Windows.Forms.Form frmOwner, ref object retValue)
		{
			// Works on the DataBind instance the property already holds, so the edits below change
			// it in place before setProperty stores it again.
			DataBind db = (DataBind)objProperty.getCoreValue();
			clsPropPerformerDesc ppd = new clsPropPerformerDesc();
			// A performer descriptor is seeded with the current table and this property's owner,
			// then handed to the global callback together with typeof(IDataBinder).
			ppd.objProperty.setTypeAndValue(db.table);
			ppd.SetOwner( objProperty.owner);
			// With no RequestPerformer callback registered, nothing is shown and false is
			// returned.
			if(clsAppGlobals.RequestPerformer != null)
			{
				object t = db.table;
				bool b = clsAppGlobals.RequestPerformer(frmOwner, ppd, typeof(IDataBinder), ref  t);
				if(b)
				{
					// The chosen table is read back from the descriptor's property, not from t.
					db.table =(clsPerformer) ppd.objProperty.getCoreValue();
					// When source fields exist, the join dialog is loaded with this DataBind; its
					// dialog result is not acted on here.
					if(db.UseAdditionalJoins)
					{
						dlgPropDataLink dlg = new dlgPropDataLink();
						dlg.LoadData(db);
						if(clsAppGlobals.ShowModule(dlg, frmOwner) == DialogResult.OK)
						{
						}
					}
					else
					{
						// Otherwise a field picker owned by the new table's owner offers a field.
						// Cancelling keeps the old field.
						PropFieldDesc pfd = new PropFieldDesc();
						pfd.objProperty.setProperty(db.field);
						pfd.SetOwner(db.table.Owner);
						object f = db.field;
						if(pfd.showSelectionDialog(frmOwner,ref f))
						{
							db.field = (EPField)f;
						}
					}
					this.objProperty.setProperty(db);
				}
				// Returns the callback's result; retValue is never assigned.
				return b;
			}
			return false;
		}


		/// <summary>
		/// 是否允許在地編輯
		/// </summary>
		/// <returns></returns>
		public override bool allowInPlaceEditing()
		{
			return true;
		}
        /// <summary>
        /// 是否使用選擇對話盒
        /// </summary>
        /// <returns></returns>
		public override bool useSelectionDialog()
		{
			return true;
		}
	}

	/// <summary>
	/// 資料表連結的屬性控制器
	/// </summary>
	public class PropTableBindDesc:clsPropertyDesc,System.ICloneable 
	{
		/// <summary>
		/// 初始化器
		/// </summary>
		protected override void clsInit() 
		{
			objProperty = new PropDataBind();
		}
		/// <summary>
		/// 建構式
		/// </summary>
		public PropTableBindDesc()
		{
		}

		/// <summary>
		/// 建構式
		/// </summary>
		/// <param name="idx"></param>
		/// <param name="common"></param>
		/// <param name="sample"></param>
		public PropTableBindDesc(int idx,bool common,object sample):base(idx,common,sample)
		{
		}

		#region ICloneable Members

		object System.ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion

		/// <summary>
		/// 檢查參數是否含有有效值
		/// </summary>
		/// <param name="v"></param>
		/// <returns></returns>
		public static bool IsValidValue(object v)
		{
			if(v != null)
			{
				if(v is DataBind)
					return true;
			}
			return false;
		}

		/// <summary>
		/// 顯示選擇對話盒
		/// </summary>
		/// <param name="frmOwner"></param>
		/// <param name="retValue"></param>
		/// <returns></returns>
		public override bool showSelectionDialog(System.Windows.Forms.Form frmOwner, ref object retValue)
		{
			// Same table-selection flow as PropDataBindDesc, but it stops after the table; field
			// and joins keep their current values.
			DataBind db = (DataBind)objProperty.getCoreValue();
			clsPropPerformerDesc ppd = new clsPropPerformerDesc();
			ppd.objProperty.setTypeAndValue(db.table);
			ppd.SetOwner( objProperty.owner);
			if(clsAppGlobals.RequestPerformer != null)
			{
				object t = db.table;
				bool b = clsAppGlobals.RequestPerformer(frmOwner, ppd, typeof(IDataBinder), ref  t);
				if(b)
				{
					db.table =(clsPerformer) ppd.objProperty.getCoreValue();
                    this.objProperty.setProperty(db);
				}
				return b;
			}
			return false;
		}

		/// <summary>
		/// 是否允許在地編輯
		/// </summary>
		/// <returns></returns>
		public override bool allowInPlaceEditing()
		{
			return true;
		}
        /// <summary>
        /// 是否使用選擇對話盒
        /// </summary>
        /// <returns></returns>
		public override bool useSelectionDialog()
		{
			return true;
		}
	}

}
