using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using Xunit;

namespace CyvoLix.Tests
{
	/// <summary>
	/// The database jobs J12-J16, each in a project saved, reopened and played through the start,
	/// against the PostgreSQL server tests/dbserver starts (see DataProject for its settings).
	/// </summary>
	public class DataTests
	{
		// EPPivotTable's ColumnQuery, DataQuery and LinkFields properties
		private const int ID_PivotColumnQuery = 10;
		private const int ID_PivotDataQuery = 11;
		private const int ID_PivotDefine = 14;

		public DataTests()
		{
			Program.Init();
			DataProject.Exec("DROP TABLE IF EXISTS items CASCADE",
				"CREATE TABLE items(id serial PRIMARY KEY, name varchar(40), qty int)",
				"INSERT INTO items(name, qty) VALUES ('apple', 3), ('banana', 7), ('cherry', 12), ('pear', 5)");
		}

		private static IPerformer Find(int id)
		{
			return Program.objProject.findPerformer(((EPForm)Program.objProject.Performers[0]).ID, id, false, false);
		}
		private static object Prop(int id, int propertyID)
		{
			return ((IProperties)Find(id)).getProperty(propertyID, null);
		}
		private static void Press(int id)
		{
			DataProject.Press((Control)Find(id));
		}

		[Fact]
		public void QueryMovesNarrowsAndBoundBoxFollows()
		{
			DataProject p = new DataProject();
			EPQuery sql = DataProject.Query("SELECT id, name, qty FROM items WHERE qty >= @minqty ORDER BY id");
			// as the parameters dialog leaves them
			sql.Parameters["minqty"].OleDbType = OleDbType.Integer;
			sql.Parameters["minqty"].Value = 0;
			DataQuery q = p.AddQuery(10, "qItems", sql);
			EPQueryFilter f = p.Add(new EPQueryFilter(), 11, "qfItems");
			p.Bind(p.AddBox(5, 10, 10, ""), q, "name");
			p.OnEvent(p.AddBox(6, 10, 60, "Next"), DataProject.IDE_BoxMouseUp, p.Task("next", p.Action(q, 11)));
			p.OnEvent(p.AddBox(7, 10, 110, "Last"), DataProject.IDE_BoxMouseUp, p.Task("last", p.Action(q, 13)));
			p.OnEvent(p.AddBox(8, 10, 160, "Search"), DataProject.IDE_BoxMouseUp, p.Task("search",
				p.Action(q, 15, DataProject.Field("name"), new clsProperty("CHER"), new PropLogicType(enumLogicType.BeginWith), new clsProperty(false))));
			p.OnEvent(p.AddBox(9, 10, 210, "Qty >= 5"), DataProject.IDE_BoxMouseUp, p.Task("narrow",
				p.Action(q, 3, DataProject.Field("minqty"), new clsProperty(5)), p.Action(q, 2)));
			p.OnEvent(p.AddBox(12, 10, 260, "Not pear"), DataProject.IDE_BoxMouseUp, p.Task("filter",
				p.Action(f, 2, new clsProperty("name <> 'pear'")), p.Action(q, 9, p.Ref(f, 2, null)), p.Action(q, 2)));

			Program.Open(p.Save("data-query"));
			Program.Run().Show();
			Assert.Equal(4, Prop(10, DataQuery.ID_RowCount));
			Assert.Equal("apple", Prop(5, DataProject.ID_BoxText));
			Press(6);
			Assert.Equal("banana", Prop(5, DataProject.ID_BoxText));
			Press(7);
			Assert.Equal("pear", Prop(5, DataProject.ID_BoxText));
			Press(8);
			Assert.Equal("cherry", Prop(5, DataProject.ID_BoxText));
			Press(9);
			Assert.Equal(3, Prop(10, DataQuery.ID_RowCount));
			Assert.Equal("banana", Prop(5, DataProject.ID_BoxText));
			Press(12);
			Assert.Equal(2, Prop(10, DataQuery.ID_RowCount));
			Assert.Equal("cherry", ((DataQuery)Find(10)).GetTable().Rows[1]["name"]);
		}
	
		[Fact]
		public void UpdatorChangesTableFinishesAndBadStatementRaisesError()
		{
			DataProject.Exec("DROP TABLE IF EXISTS picked", "CREATE TABLE picked(name varchar(40))");
			DataProject p = new DataProject();
			DataQuery items = p.AddQuery(10, "qItems", DataProject.Query("SELECT name, qty FROM items ORDER BY id"));
			DataQuery check = p.AddQuery(11, "qCheck", DataProject.Query("SELECT name, qty FROM items WHERE name = 'apple'"));
			DataQuery picked = p.AddQuery(12, "qPicked", DataProject.Query("SELECT name FROM picked"));
			DataUpdator update = p.AddUpdator(20, "duQty", "UPDATE items SET qty = @qty WHERE name = @name", "qty", OleDbType.Integer);
			DataUpdator insert = p.AddUpdator(21, "duPick", "INSERT INTO picked(name) VALUES (@name)");
			DataUpdator bad = p.AddUpdator(22, "duBad", "UPDATE nosuch SET qty = @qty", "qty", OleDbType.Integer);
			p.Bind(p.AddBox(5, 10, 10, ""), check, "qty");
			clsGroupBox result = p.AddBox(6, 10, 60, "");
			p.OnEvent(p.AddBox(7, 10, 110, "Update"), DataProject.IDE_BoxMouseUp, p.Task("update",
				p.Action(update, 3, DataProject.Field("qty"), new clsProperty(42)),
				p.Action(update, 3, DataProject.Field("name"), new clsProperty("apple")), p.Action(update, 2)));
			p.OnEvent(update, DataUpdator.IDE_Finish, p.Task("updated", p.Action(check, 2), p.SetText(result, new clsProperty("done"))));
			int pick = p.Task("pick", p.Action(insert, 3, DataProject.Field("name"), p.Ref(items, DataQuery.ID_Fields, "name")), p.Action(insert, 2));
			p.OnEvent(p.AddBox(8, 10, 160, "Pick all"), DataProject.IDE_BoxMouseUp, p.Task("pickAll",
				p.Action(items, 6, DataProject.Actions(pick, true)), p.Action(picked, 2)));
			p.OnEvent(p.AddBox(9, 10, 210, "Bad"), DataProject.IDE_BoxMouseUp, p.Task("bad",
				p.Action(bad, 3, DataProject.Field("qty"), new clsProperty(1)), p.Action(bad, 2)));
			p.OnEvent(bad, DataUpdator.IDE_Error, p.Task("failed", p.SetText(result, p.Ref(bad, DataUpdator.ID_ErrorMsg, null))));

			Program.Open(p.Save("data-updator"));
			Program.Run().Show();
			Assert.Equal("3", Prop(5, DataProject.ID_BoxText));
			Press(7);
			Assert.Equal("42", Prop(5, DataProject.ID_BoxText));
			Assert.Equal("done", Prop(6, DataProject.ID_BoxText));
			Assert.Equal(1, Prop(20, DataUpdator.ID_Rows));
			Press(8);
			Assert.Equal(4, Prop(12, DataQuery.ID_RowCount));
			Press(9);
			Assert.Equal(true, Prop(22, DataUpdator.ID_Error));
			Assert.Contains("nosuch", (string)Prop(6, DataProject.ID_BoxText));
		}
	
		[Fact]
		public void PivotShowsCrossTabAndWritesEditBack()
		{
			DataProject.Exec("DROP TABLE IF EXISTS sales", "DROP TABLE IF EXISTS months",
				"CREATE TABLE months(month int, title varchar(10))",
				"INSERT INTO months VALUES (1, 'Jan'), (2, 'Feb'), (3, 'Mar')",
				"CREATE TABLE sales(region varchar(20), month int, amount int)",
				"INSERT INTO sales VALUES ('North', 1, 10), ('North', 2, 20), ('South', 1, 5), ('South', 3, 7)");
			DataProject p = new DataProject();
			EPPivotTable pivot = p.Add(new EPPivotTable(), 30, "pvSales");
			IProperties props = pivot;
			props.setProperty(1, null, 180);
			props.setProperty(2, null, 10);
			props.setProperty(3, null, 400);
			props.setProperty(4, null, 200);
			props.setProperty(ID_PivotColumnQuery, null, DataProject.Query("SELECT month, title FROM months ORDER BY month"));
			EPQuery data = DataProject.Query("SELECT region, month, amount FROM sales");
			props.setProperty(ID_PivotDataQuery, null, data);
			// as the pivot dialog leaves it
			PivotDefine def = new PivotDefine();
			def.valueField = (EPField)data.Fields["amount"].Clone();
			def.titleField = "title";
			def.linkFields = new FieldList();
			def.linkFields.AddField((EPField)data.Fields["month"].Clone());
			def.sortFields = new FieldList();
			def.sortFields.AddField((EPField)data.Fields["region"].Clone());
			props.setProperty(ID_PivotDefine, null, def);
			p.OnEvent(p.AddBox(5, 10, 10, "Save"), DataProject.IDE_BoxMouseUp, p.Task("save", p.Action(pivot, 10), p.Action(pivot, 9)));

			Program.Open(p.Save("data-pivot"));
			Program.Run().Show();
			pivot = (EPPivotTable)Find(30);
			DataTable t = (DataTable)pivot.DataSource;
			Assert.Equal(new object[] { "North", 10, 20, DBNull.Value }, t.Rows[0].ItemArray);
			Assert.Equal(new object[] { "South", 5, DBNull.Value, 7 }, t.Rows[1].ItemArray);
			Assert.Equal("Feb", pivot.TableStyles[0].GridColumnStyles[2].HeaderText);
			// the user edits two cells: North's January (a stored record) and South's February (none yet)
			pivot.CurrentCell = new DataGridCell(0, 1);
			t.Rows[0][1] = 11;
			pivot.CurrentCell = new DataGridCell(1, 2);
			t.Rows[1][2] = 9;
			Press(5);
			t = (DataTable)pivot.DataSource;
			Assert.Equal(new object[] { "North", 11, 20, DBNull.Value }, t.Rows[0].ItemArray);
			Assert.Equal(new object[] { "South", 5, 9, 7 }, t.Rows[1].ItemArray);
		}
	
		[Fact]
		public void QueryRowsRoundTripThroughTextFiles()
		{
			DataProject.Exec("UPDATE items SET name = 'kiwi, gold' WHERE name = 'pear'");
			DataProject p = new DataProject();
			DataQuery q = p.AddQuery(10, "qItems", DataProject.Query("SELECT name, qty FROM items ORDER BY id"));
			DTDestTextFile dest = new DTDestTextFile();
			dest.sFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "items.txt");
			System.IO.File.Delete(dest.sFile);
			dest.delimiter = enumSourceTextDelimiter.Comma;
			dest.HasHeader = true;
			dest.ReceiveData(q.GetTable(), false);
			DTSSourceText src = new DTSSourceText();
			src.sFile = dest.sFile;
			src.delimiter = enumSourceTextDelimiter.Comma;
			src.HasHeader = true;
			DataTable t = src.DataSource;
			Assert.Equal(new string[] { "name", "qty" }, new string[] { t.Columns[0].ColumnName, t.Columns[1].ColumnName });
			Assert.Equal(4, t.Rows.Count);
			Assert.Equal(new object[] { "apple", "3" }, t.Rows[0].ItemArray);
			Assert.Equal(new object[] { "kiwi, gold", "5" }, t.Rows[3].ItemArray);
		}
	
		/// <summary>
		/// StoredProc runs procedures through OleDb only, which Mono lacks; the ODBC path runs a
		/// PostgreSQL function as a query, and its result set is handed on as EPStoredProc hands
		/// one to the performer of its Table property, through EPTable.
		/// </summary>
		[Fact]
		public void FunctionResultSetIsHandedToBoundTable()
		{
			DataProject.Exec("CREATE OR REPLACE FUNCTION items_in_stock() RETURNS TABLE(name varchar, qty int)"
				+ " AS $$ SELECT name, qty FROM items WHERE qty > 0 ORDER BY id $$ LANGUAGE sql");
			DataProject p = new DataProject();
			EPQuery sql = DataProject.Query("SELECT name, qty FROM items_in_stock() WHERE name LIKE @prefix");
			sql.Parameters["prefix"].Value = "b%";
			p.AddQuery(10, "qFunction", sql);
			p.Bind(p.AddBox(5, 10, 10, ""), p.AddQuery(11, "qShown", DataProject.Query("SELECT name, qty FROM items")), "name");

			Program.Open(p.Save("data-function"));
			Program.Run().Show();
			EPTable shown = (EPTable)Find(11);
			shown.LinkToTable(((DataQuery)Find(10)).GetTable());
			Assert.Equal(1, Prop(11, DataQuery.ID_RowCount));
			Assert.Equal("banana", Prop(5, DataProject.ID_BoxText));
		}

		[Fact]
		public void ConnectionListsTablesViewsAndFieldsOverOdbc()
		{
			DataProject.Exec("CREATE OR REPLACE VIEW v_items AS SELECT name, qty FROM items");
			EPConnectionString cn = DataProject.Connection();
			Assert.Contains("items", Array.ConvertAll(cn.ODBC_GetTables(), t => t.TableName));
			Assert.Contains("items", Array.ConvertAll(cn.GetTables().Select(), r => (string)r["Table_Name"]));
			DatabaseView view = Array.Find(cn.ODBC_GetViews(), v => v.ViewName == "v_items");
			Assert.Equal("qty", view.fields[1].Name);
			FieldList f = cn.ODBC_GetFields("items");
			Assert.Equal(new string[] { "id", "name", "qty" }, new string[] { f[0].Name, f[1].Name, f[2].Name });
			Assert.True(f[0].IsIdentity && f[0].Indexed);
			Assert.Equal(OleDbType.VarWChar, f[1].OleDbType);
			Assert.Equal(40, f[1].DataSize);
			Assert.Equal(OleDbType.Integer, f[2].OleDbType);
		}
	}
}
