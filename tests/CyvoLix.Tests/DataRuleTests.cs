using System;
using System.Data.Odbc;
using System.Data.OleDb;
using Xunit;

namespace CyvoLix.Tests
{
	/// <summary>
	/// The SQL-building rules the database performers rest on: EPQuery's statement and its
	/// parameter map, the filters EPQueryFilter and DataQuery build, SQLNoneQuery's parameters.
	/// No server is needed: the connection is only described.
	/// </summary>
	public class DataRuleTests
	{
		public DataRuleTests()
		{
			Program.Init();
		}

		private static EPQuery Parse(string sql)
		{
			string err;
			EPQuery q = new QueryParser().ParseQuery(sql, out err);
			q.SetConnection(DataProject.Connection());
			return q;
		}
		private static void Do(IPerformer p, int methodID, params clsProperty[] ps)
		{
			clsAction act = new clsAction();
			act.nMethodID = methodID;
			foreach(clsProperty prop in ps)
				act.addParam(prop);
			p.DO(act, null, null);
		}

		[Fact]
		public void QueryMapsEachParameterUseToAPlaceholderInStatementOrder()
		{
			EPQuery q = Parse("SELECT TOP 5 name, qty * @factor AS total FROM items WHERE qty >= @min AND (name = @name OR note = '@name' OR qty < @min)"
				+ " GROUP BY name, qty HAVING count(*) > @min ORDER BY name");
			q.Parameters["min"].OleDbType = OleDbType.Integer;
			q.Parameters["factor"].Value = 2;
			Assert.Equal(new string[] { "factor", "min", "name" }, new string[] { q.Parameters[0].Name, q.Parameters[1].Name, q.Parameters[2].Name });
			string sql = q.SelectQuery(null);
			// no TOP on a connection that does not allow it; given SQL kept, values as placeholders
			Assert.Equal("SELECT name,qty * ? AS \"total\" FROM items WHERE (qty >= ? AND (name = ? OR note = '@name' OR qty < ?))"
				+ " GROUP BY name, qty HAVING count(*) > ? ORDER BY name", sql);
			Assert.Equal(new string[] { "factor", "min", "name", "min", "min" }, Array.ConvertAll(new int[] { 0, 1, 2, 3, 4 }, i => q.paramMap[i].Name));
			Assert.Equal(0, q.Top);
			Assert.Equal("SELECT name FROM items ORDER BY name", Parse("SELECT TOP 5 PERCENT WITH TIES name FROM items ORDER BY name").SelectQuery(null));
		}

		[Fact]
		public void OdbcCommandTakesParameterValuesAndDefaultsForMissingOnes()
		{
			EPQuery q = Parse("SELECT name FROM items WHERE qty >= @min AND name <> @name");
			q.Parameters["min"].OleDbType = OleDbType.Integer;
			q.Parameters["name"].Value = "pear";
			OdbcCommand cmd = (OdbcCommand)q.MakeOleDbCommand(0, null);
			Assert.Equal("SELECT name FROM items WHERE (qty >= ? AND name <> ?)", cmd.CommandText);
			Assert.Equal(OdbcType.Int, cmd.Parameters[0].OdbcType);
			Assert.Equal(0, cmd.Parameters[0].Value);
			Assert.Equal("pear", cmd.Parameters[1].Value);
		}

		[Fact]
		public void SchemaFieldsAreWrittenWithTheConnectionsDelimiters()
		{
			EPQuery q = new EPQuery();
			q.SetConnection(DataProject.Connection());
			EPField f = new EPField(0, "order date");
			f.FromTableName = "orders";
			q.AddField(f);
			q.AddField(new EPField(1, "order date"));
			q.From = "\"orders\"";
			Assert.Equal("SELECT \"orders\".\"order date\",\"order date1\" FROM \"orders\"", q.SelectQuery(null));
		}

		[Fact]
		public void QueryFilterJoinsItsFiltersWithAndOrOr()
		{
			EPQueryFilter f = new EPQueryFilter();
			IProperties props = f;
			Do(f, 2, new clsProperty("qty > 5"));
			Do(f, 2, new clsProperty("name <> 'pear'"));
			Do(f, 2, new clsProperty("QTY > 5"));
			Do(f, 2, new clsProperty(""));
			Assert.Equal(2, props.getProperty(3, null));
			Assert.Equal("(qty > 5) AND (name <> 'pear')", props.getProperty(2, null));
			props.setProperty(1, null, false);
			Assert.Equal("(qty > 5) OR (name <> 'pear')", props.getProperty(2, null));
			Do(f, 3, new clsProperty("Qty > 5"));
			Assert.Equal("(name <> 'pear')", props.getProperty(2, null));
			Do(f, 1);
			Assert.Equal("", props.getProperty(2, null));
		}

		[Fact]
		public void DataQueryAddsFiltersToItsWhereClause()
		{
			DataQuery dq = new DataQuery();
			((IProperties)dq).setProperty(DataQuery.ID_Query, null, Parse("SELECT name FROM items WHERE qty >= @min"));
			Do(dq, 9, new clsProperty("name <> 'pear'"));
			Do(dq, 10, new clsProperty("name = 'fig'"));
			Do(dq, 9, new clsProperty(""));
			EPQuery q = (EPQuery)((IProperties)dq).getProperty(DataQuery.ID_Query, null);
			Assert.Equal("qty >= @min AND  (name <> 'pear') OR  (name = 'fig')", q.Where);
			Assert.Equal("SELECT name FROM items WHERE (qty >= ? AND  (name <> 'pear') OR  (name = 'fig'))", q.SelectQuery(null));
			Do(dq, 8);
			Assert.Equal("", q.Where);
		}

		[Fact]
		public void NonQueryStatementBindsItsParametersByPosition()
		{
			SQLNoneQuery s = new SQLNoneQuery();
			s.dbConnect = DataProject.Connection();
			string err;
			Assert.True(s.parseSQLNoneQuery(" DELETE FROM items WHERE name = @name OR note = '@name' -- @qty\n OR (qty < @qty AND name <> @name); ", out err));
			FieldList prms = s.ParseParams();
			prms["qty"].OleDbType = OleDbType.Integer;
			FieldList bind = new FieldList();
			Assert.Equal("DELETE FROM items WHERE name = ? OR note = '@name' -- @qty\n OR (qty < ? AND name <> ?)", s.GetSQLStatement(bind));
			Assert.Equal(new string[] { "name", "qty", "name" }, new string[] { bind[0].Name, bind[1].Name, bind[2].Name });
			// a parameter keeps its type when the statement is parsed again
			Assert.True(s.parseSQLNoneQuery("UPDATE items SET qty = @qty", out err));
			Assert.Equal(OleDbType.Integer, s.ParseParams()["qty"].OleDbType);
		}

		[Fact]
		public void UpdatorRaisesErrorForAStatementThatChangesNoData()
		{
			DataUpdator du = new DataUpdator();
			IProperties props = du;
			props.setProperty(DataUpdator.ID_Connect, null, DataProject.Connection());
			props.setProperty(DataUpdator.ID_SQL, null, "SELECT name FROM items");
			Assert.Equal(true, props.getProperty(DataUpdator.ID_Error, null));
			Assert.Equal("Only an INSERT, UPDATE or DELETE statement can be used here.", props.getProperty(DataUpdator.ID_ErrorMsg, null));
			// one run without a database
			du = new DataUpdator();
			Do(du, 2);		// Execute
			Assert.Equal("Database connection not set", ((IProperties)du).getProperty(DataUpdator.ID_ErrorMsg, null));
		}
	}
}
