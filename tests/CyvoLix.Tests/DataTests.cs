using System;
using System.Data;
using System.Data.OleDb;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CyvoLix.Tests
{
	/// <summary>
	/// The database performers (query, updator, stored procedure, pivot) and text files, each in
	/// a project saved, reopened and played through the start, against the PostgreSQL server
	/// tests/dbserver starts (see DataProject for its settings).
	/// </summary>
	public class DataTests
	{
		// EPPivotTable's ColumnQuery, DataQuery and LinkFields properties
		private const int ID_PivotColumnQuery = 10;
		private const int ID_PivotDataQuery = 11;
		private const int ID_PivotDefine = 14;
		// EPStoredProc's StoredProcedure, CompleteCode, Count and Table properties
		private const int ID_SpProcedure = 1;
		private const int ID_SpReturn = 4;
		private const int ID_SpCount = 5;
		private const int ID_SpTable = 6;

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
	
		/// <summary>
		/// A pivot of sales by region and month, its table named in upper case as the pivot's
		/// statements write it, and box 5, whose MouseUp saves the pivot and reads it again.
		/// </summary>
		private static EPPivotTable AddPivot(DataProject p)
		{
			DataProject.Exec("DROP TABLE IF EXISTS \"SALES\"", "DROP TABLE IF EXISTS months",
				"CREATE TABLE months(month int, title varchar(10))",
				"INSERT INTO months VALUES (1, 'Jan'), (2, 'Feb'), (3, 'Mar')",
				"CREATE TABLE \"SALES\"(region varchar(20), month int, amount int)",
				"INSERT INTO \"SALES\" VALUES ('North', 1, 10), ('North', 2, 20), ('South', 1, 5), ('South', 3, 7)");
			EPPivotTable pivot = p.Add(new EPPivotTable(), 30, "pvSales");
			IProperties props = pivot;
			props.setProperty(1, null, 180);
			props.setProperty(2, null, 10);
			props.setProperty(3, null, 400);
			props.setProperty(4, null, 200);
			props.setProperty(ID_PivotColumnQuery, null, DataProject.Query("SELECT month, title FROM months ORDER BY month"));
			EPQuery data = DataProject.Query("SELECT region, month, amount FROM \"SALES\"");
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
			return pivot;
		}

		[Fact]
		public void PivotShowsCrossTabAndWritesEditBack()
		{
			DataProject p = new DataProject();
			EPPivotTable pivot = AddPivot(p);
			p.OnEvent(p.AddBox(6, 10, 60, "Set"), DataProject.IDE_BoxMouseUp, p.Task("set", p.Action(pivot, 6, new clsProperty(0), new clsProperty(1))));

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
			// SetValue changes the first value column, January, of the selected row
			Press(6);
			Press(5);
			t = (DataTable)pivot.DataSource;
			Assert.Equal(new object[] { "North", 11, 20, DBNull.Value }, t.Rows[0].ItemArray);
			Assert.Equal(new object[] { "South", 1, 9, 7 }, t.Rows[1].ItemArray);
			// the user adds a row for a new region
			t.Rows.Add(new object[] { "East", 4, DBNull.Value, DBNull.Value });
			Press(5);
			t = (DataTable)pivot.DataSource;
			Assert.Equal(new object[] { "East", 4, DBNull.Value, DBNull.Value }, t.Select("region = 'East'")[0].ItemArray);
		}

		/// <summary>
		/// An edit still open in the grid is saved by a click on the box whose MouseUp saves the
		/// pivot, and by a click on the pivot's own Save button (box 6 reads the pivot again).
		/// </summary>
		[Fact]
		public void PivotSavesOpenEditOnClicks()
		{
			DataProject p = new DataProject();
			EPPivotTable pivot = AddPivot(p);
			p.OnEvent(p.AddBox(6, 10, 60, "Read"), DataProject.IDE_BoxMouseUp, p.Task("read", p.Action(pivot, 9)));

			Program.Open(p.Save("data-pivot-click"));
			Program.Run().Show();
			pivot = (EPPivotTable)Find(30);
			Type(pivot, 0, 1, "12");
			Click((Control)Find(5));
			Assert.Equal(12, ((DataTable)pivot.DataSource).Rows[0][1]);
			Type(pivot, 1, 2, "9");
			Click((Control)pivot.GetType().GetField("btSave", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pivot));
			Press(6);
			Assert.Equal(9, ((DataTable)pivot.DataSource).Rows[1][2]);
		}

		/// <summary>
		/// Starts the edit of a cell and types into it, as a user would, leaving the edit open.
		/// </summary>
		private static void Type(EPPivotTable pivot, int row, int column, string text)
		{
			pivot.CurrentCell = new DataGridCell(row, column);
			DataGridTextBox box = (DataGridTextBox)((DataGridTextBoxColumn)pivot.TableStyles[0].GridColumnStyles[column]).TextBox;
			box.IsInEditOrNavigateMode = false;
			box.Text = text;
		}

		/// <summary>
		/// A click of the left button in the middle of a control on the display, as the pivot
		/// clicks, through the InstallLib stand-in; the events it raises are then handled.
		/// </summary>
		private static void Click(Control c)
		{
			System.Drawing.Point pt = c.PointToScreen(new System.Drawing.Point(c.Width / 2, c.Height / 2));
			dibapi.DLLClickMouse(pt.X, pt.Y);
			for(int i = 0; i < 20; i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}
	
		[Fact]
		public void QueryRowsRoundTripThroughTextFiles()
		{
			DataProject.Exec("UPDATE items SET name = 'kiwi, gold' WHERE name = 'pear'", "UPDATE items SET name = '' WHERE name = 'banana'");
			DataProject p = new DataProject();
			DataQuery q = p.AddQuery(10, "qItems", DataProject.Query("SELECT name, qty FROM items ORDER BY id"));
			DTDestTextFile dest = new DTDestTextFile();
			dest.sFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "items.txt");
			System.IO.File.Delete(dest.sFile);
			dest.delimiter = enumSourceTextDelimiter.Comma;
			dest.HasHeader = true;
			dest.ReceiveData(q.GetTable(), false);
			// written again over the file, which keeps its header
			dest.ReceiveData(q.GetTable(), false);
			DTSSourceText src = new DTSSourceText();
			src.sFile = dest.sFile;
			src.delimiter = enumSourceTextDelimiter.Comma;
			src.HasHeader = true;
			DataTable t = src.DataSource;
			Assert.Equal(new string[] { "name", "qty" }, new string[] { t.Columns[0].ColumnName, t.Columns[1].ColumnName });
			Assert.Equal(4, t.Rows.Count);
			Assert.Equal(new object[] { "apple", "3" }, t.Rows[0].ItemArray);
			Assert.Equal(new object[] { "", "7" }, t.Rows[1].ItemArray);
			Assert.Equal(new object[] { "kiwi, gold", "5" }, t.Rows[3].ItemArray);
			// an empty line whose CR ends the reader's first block of 4096 characters
			System.IO.File.WriteAllText(dest.sFile, "name,qty\r\n" + new string('a', 4081) + ",3\r\n\r\nkiwi,5\r\n");
			src = new DTSSourceText();
			src.sFile = dest.sFile;
			src.delimiter = enumSourceTextDelimiter.Comma;
			src.HasHeader = true;
			t = src.DataSource;
			Assert.Equal(3, t.Rows.Count);
			Assert.Equal(new object[] { "kiwi", "5" }, t.Rows[2].ItemArray);
		}
	
		/// <summary>
		/// A PostgreSQL function run as a stored procedure over the project's ODBC connection: the
		/// designer's dialog lists it and its parameter, its result set is handed through EPTable
		/// to the DataQuery of its Table property, and one that is not there fails with -3.
		/// </summary>
		[Fact]
		public void StoredProcRunsOverOdbcIntoBoundTable()
		{
			DataProject.Exec("CREATE OR REPLACE FUNCTION items_over(minqty int) RETURNS TABLE(name varchar, qty int)"
				+ " AS $$ SELECT name, qty FROM items WHERE qty > minqty ORDER BY id $$ LANGUAGE sql");
			StoredProc proc = new StoredProc();
			proc.SetConnection(DataProject.Connection());
			proc.spName = "items_over";
			dlgPropStoredProc dlg = new dlgPropStoredProc();
			dlg.LoadData(proc);
			TreeNode node = ((TreeView)typeof(dlgPropStoredProc).GetField("treeView1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg)).SelectedNode;
			node.Expand();
			Assert.Equal("minqty - Integer, 10", node.Nodes[0].Text);
			DataProject p = new DataProject();
			DataQuery shown = p.AddQuery(11, "qShown", DataProject.Query("SELECT name, qty FROM items"));
			p.Bind(p.AddBox(5, 10, 10, ""), shown, "name");
			EPStoredProc sp = p.Add(new EPStoredProc(), 20, "spOver");
			((IProperties)sp).setProperty(ID_SpProcedure, null, node.Tag);
			((IProperties)sp).setProperty(ID_SpCount, null, 1);
			((IProperties)sp).setProperty(ID_SpTable, null, new clsPerformer(shown));
			StoredProc nosuch = (StoredProc)proc.Clone();
			nosuch.spName = "nosuch";
			EPStoredProc bad = p.Add(new EPStoredProc(), 21, "spBad");
			((IProperties)bad).setProperty(ID_SpProcedure, null, nosuch);
			p.OnEvent(p.AddBox(6, 10, 60, "Over 5"), DataProject.IDE_BoxMouseUp, p.Task("over",
				p.Action(sp, 2, DataProject.Field("minqty"), new clsProperty(5)), p.Action(sp, 3)));
			p.OnEvent(p.AddBox(7, 10, 110, "Bad"), DataProject.IDE_BoxMouseUp, p.Task("bad", p.Action(bad, 3)));

			Program.Open(p.Save("data-storedproc"));
			Program.Run().Show();
			Assert.Equal("apple", Prop(5, DataProject.ID_BoxText));
			Press(6);
			Assert.Equal(0, Prop(20, ID_SpReturn));
			Assert.Equal(2, Prop(11, DataQuery.ID_RowCount));
			Assert.Equal("banana", Prop(5, DataProject.ID_BoxText));
			Press(7);
			Assert.Equal(-3, Prop(21, ID_SpReturn));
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
