/*
 * Describes a database view by name and loads its column list by running a schema-only SELECT
 * through dbWrapper. GetFields must run first: until then fields is null, so FieldCount is 0 and
 * GetField and FindField return null. Clone copies the loaded field list, the name and the InUse
 * flag.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data.SqlClient;


namespace CyvoLix
{
	/// <summary>
	/// 資料庫檢視表
	/// </summary>
	public class DatabaseView :ICloneable
	{
		public string ViewName="";
		public FieldList fields=null;
		public bool InUse = false;

		/// <summary>
		/// Default建構子
		/// </summary>
		public DatabaseView()
		{
		}

		public int FieldCount
		{
			get
			{
				if(fields == null )
					return 0;

				return fields.Count;
			}
		}
		//引用別的函式的方法
		public EPField GetField(int i)
		{
			if(fields == null )
				return null;
			return fields[i];
		}

		// 取得目前view的欄位
		public void GetFields(EPConnectionString cnt)
		{
			int i=0;
			DataTable tbl=null;
			fields=new FieldList();
			// For server type 2 the method returns with fields set to an empty list, so callers
			// see zero columns rather than null.
			if(cnt.ServerType==2) //Access資料庫尚不處理
				return;

			// The connection is opened only if it was closed on entry, and closed at the end only
			// in that case, so a caller's open connection stays open.
			bool bCnt = !cnt.Opened;
			if(bCnt == true)
			{
				cnt.Open();
			}

			dbWrapper dbw=new dbWrapper();
			dbw.CreateCommand(cnt);

			string sep1=cnt.NameSep1;
			string sep2=cnt.NameSep2;
			// 名稱中的結尾分隔字元需重複以免破壞語法
			string viewName = (ViewName != null && sep2 != null && sep2.Length > 0) ? ViewName.Replace(sep2, sep2 + sep2) : ViewName;
			dbw.SetCommandText("SELECT * FROM "+sep1+viewName+sep2);
			dbw.SetCommandType(CommandType.Text);

			try
			{
				// SchemaOnly reads column metadata without fetching rows. Any failure is swallowed
				// and leaves tbl null, which gives an empty field list.
				dbw.OpenReader(CommandBehavior.SchemaOnly);
				tbl=dbw.GetSchemaTable();
			}
			catch
			{
			}
			if(tbl != null)
			{
				EPField fld;
				for(i=0; i<tbl.Rows.Count; i++)
				{
					fld=EPField.MakeFieldFromColumnInfo(i,tbl.Rows[i]);
					// Each field records the unescaped view name as its source table.
					fld.FromTableName = ViewName;
					fields.AddField(fld);
				}
				dbw.CloseReader();
			}
			else
			{
				dbw.CloseReader();
			}
			
			if(bCnt == true)
			{
				dbw.Close();
			}
		}

		//取得FindField
		public EPField FindField(string sCol)
		{
			if(fields != null)
			{
				for(int i=0;i<fields.Count;i++)
				{
					// Uses an exact, case-sensitive name match, and the first match wins.
					if(fields[i].Name == sCol)
						return fields[i];
				}
			}
			return null;
		}

		/// <summary>
		/// 將Database View的名字傳回去
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			if(ViewName==null) 
				return "";
			return ViewName;
		}


		#region ICloneable メンバ

		/// <summary>
		/// 將Database view複製一份
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			//---將自己拷貝一份
			DatabaseView v=new DatabaseView();
			v.fields=(FieldList) fields.Clone();
			v.ViewName=ViewName;
			v.InUse = InUse;
			return v;
		}

		#endregion
	}
}
