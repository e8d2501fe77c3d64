/*
 * Holds the index and table-relation metadata used when editing a database schema. TableRelations
 * keeps an array of TableReference entries, and each entry lists the field pairs that join one
 * main table to one sub table. TableRelations.AddJoinFields finds the reference for the ordered
 * table pair, or appends a new one, and then adds the field pair to that reference. The arrays
 * start as null and grow by copying into an array one slot longer. Count, the indexer and the
 * lookups treat a null array as empty.
 */
using System;
using System.Data.OleDb;

namespace CyvoLix
{
	#region 資料庫索引用 ----------------
	/// <summary>
	/// 資料庫索引用 Class
	/// </summary>
	public class TableIndex 
	{
		public string IndexName = "";
		public bool IsPrimaryKey = false;
		public bool IsUnique = false;
		public FieldList fields = new FieldList();

		public TableIndex()
		{

		}
		/// <summary>
		/// Returning IndexName makes an index show by its name wherever it is converted to text.
		/// </summary>
		public override string ToString()
		{
			return IndexName;
		}
	}
	#endregion
	#region 資料庫多個表關聯結構類別（所有關係） ----------------
	/// <summary>
	/// 資料庫多個表關聯結構類別（所有關係）
	/// </summary>
	public class TableRelations
	{
		public TableReference [] References=null;
		public TableRelations()
		{
		}
		//是否兩個表相關
		public bool RelationExists(string tbl1, string tbl2)
		{
			if(References != null)
			{
				for(int i=0; i<References.Length;i++)
				{
					if(References[i].RelationExists(tbl1,tbl2))
						return true;
				}
			}
			return false;
		}
		//尋找指定關係的參考資料
		public TableReference FindRelation(string mnTable, string subTable)
		{
			if(References!=null)
			{
				for(int i=0; i<References.Length;i++)
				{
					if(References[i].MainTable==mnTable && References[i].SubTable==subTable)
						return References[i];
				}
			}
			return null;
		}
		//加入指定表的關聯
		public void AddJoinFields(string refName, string mainTable, string subTable, EPField mainField, EPField subField)
		{
			int j=-1;
			if(References==null)
			{
				References=new TableReference[1];
				References[0] = new TableReference();
				References[0].RefName=refName;
				References[0].MainTable=mainTable;
				References[0].SubTable=subTable;
				j=0;
			}
			else
			{
				for(int i=0; i<References.Length;i++)
				{
					if(References[i].MainTable==mainTable && References[i].SubTable==subTable)
					{
						j=i;
						break;
					}
				}
				if(j<0)
				{
					// Growing by one copies every existing entry into the new array, so each new
					// pair costs a full copy.
					j=References.Length;
					TableReference [] tblref=new TableReference [j+1];
					for(int k=0; k<j; k++)
						tblref[k]=References[k];
					References=tblref;
					References[j]=new TableReference();
					References[j].RefName=refName;
					References[j].MainTable=mainTable;
					References[j].SubTable=subTable;
				}
			}
			// Here j points at the reference for (mainTable, subTable), whether it was found or
			// just created.
			References[j].AddJoinFields(mainField,subField);
		}

		public int Count
		{
			get
			{
				if(References==null)
					return 0;
				return References.Length;
			}
		}

		
		/// <summary>
		/// 取得索引值上的相關兩個表的TableReference單一關聯。<see cref="TableReference"/>
		/// </summary>
		public TableReference this[int Index]
		{
			// A negative or out-of-range index returns null instead of throwing.
			get
			{
				if(References != null)
				{
					if(Index>=0 && Index < References.Length)
						return References[Index];
				}
				return null;
			}
		}
	}
	#endregion
	#region 資料庫多個表關聯結構類別（單一關係）
	/// <summary>
	/// 資料庫多個表關聯結構類別（單一關係）
	/// </summary>
	public class TableReference
	{
		public string RefName;
		public string MainTable;
		public string SubTable;

		public EPJoin[] JoinFields = null;


		public TableReference()
		{
		}

		//尋查兩個表格名稱是否存在相關的Reference
		public bool RelationExists(string tbl1, string tbl2)
		{
			if(MainTable==tbl1 && SubTable==tbl2)
				return true;
			if(MainTable==tbl2 && SubTable==tbl1)
				return true;
			return false;
		}
		//加入JoinFields
		public void AddJoinFields(EPField mnField, EPField sbField)
		{
			// Each pair is appended after the earlier ones, so join order is kept; duplicate pairs
			// are not checked.
			int j;
			if(JoinFields==null)
			{
				JoinFields=new EPJoin[1];
				j=0;
			}
			else
			{
				j=JoinFields.Length;
				EPJoin [] jnf=new EPJoin[j+1];
				for(int i=0; i<j;i++) jnf[i]=JoinFields[i];
				JoinFields=jnf;
			}
			JoinFields[j]=new EPJoin();
			JoinFields[j].field1=mnField;
			JoinFields[j].field2=sbField;
		}
	}
	#endregion

}
