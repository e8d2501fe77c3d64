using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Turns SQL text back into an EPQuery: SELECT [DISTINCT] [TOP n [PERCENT] [WITH TIES]]
	/// fields FROM tables [WHERE ..] [GROUP BY ..] [HAVING ..] [ORDER BY ..]. Each select item
	/// becomes a field, each table of the FROM clause a TableAlias, each @name a parameter. When
	/// the query has a connection, the statement is run schema-only to give the fields their
	/// types, sizes and tables, and to list the columns of a "*".
	/// </summary>
	public class QueryParser
	{
		/// <summary>
		/// The query made by the last successful ParseQuery or BuildQuery.
		/// </summary>
		public EPQuery query = null;
		/// <summary>
		/// The query being replaced: its connection, name and parameters carry over.
		/// </summary>
		protected EPQuery source = null;

		private static string[] clauses = {"FROM", "WHERE", "GROUP", "HAVING", "ORDER"};
		// words that end no expression, so a name after one of them is no alias
		private static string[] keywords = {"AND", "OR", "NOT", "IS", "NULL", "IN", "LIKE", "BETWEEN",
			"CASE", "WHEN", "THEN", "ELSE", "END", "AS", "DISTINCT", "COLLATE", "ESCAPE"};
		// words that may follow a table in FROM and are no alias
		private static string[] fromWords = {"JOIN", "INNER", "LEFT", "RIGHT", "FULL", "OUTER", "CROSS",
			"NATURAL", "ON", "USING", "WITH"};

		public QueryParser()
		{
		}
		public void LoadData(EPQuery q)
		{
			source = q;
		}

		/// <summary>
		/// Lets the user edit the SQL text of q; on OK the text parsed into a new query is in
		/// query and true comes back.
		/// </summary>
		public bool BuildQuery(EPQuery q, Form owner)
		{
			LoadData(q);
			if(q.SQL.Length == 0 && q.QueryMade())
				q.SelectQuery(null);
			dlgQuerySQL dlg = new dlgQuerySQL();
			dlg.LoadData(this, q.SQL);
			if(clsAppGlobals.ShowModule(dlg, owner) == DialogResult.OK)
			{
				query = dlg.objRet;
				return true;
			}
			return false;
		}

		/// <summary>
		/// The query written in sql, or null with the reason in err.
		/// </summary>
		public EPQuery ParseQuery(string sql, out string err)
		{
			err = "";
			string s = (sql == null) ? "" : sql.Trim().TrimEnd(';').Trim();
			ArrayList toks = SQLParser.Tokenize(s);
			if(toks.Count == 0 || !tok(toks, 0).Is("SELECT"))
			{
				err = "Only a SELECT statement can be used here.";
				return null;
			}
			EPQuery q = new EPQuery();
			int k = 1;
			if(k < toks.Count && tok(toks, k).Is("DISTINCT"))
			{
				q.Distinct = true;
				k++;
			}
			else if(k < toks.Count && tok(toks, k).Is("ALL"))
				k++;
			if(k < toks.Count && tok(toks, k).Is("TOP"))
			{
				k++;
				bool bParen = k < toks.Count && tok(toks, k).Text == "(";
				if(bParen)
					k++;
				int n;
				if(k >= toks.Count || !int.TryParse(tok(toks, k).Text, out n))
				{
					err = "TOP needs a number.";
					return null;
				}
				q.Top = n;
				k += bParen ? 2 : 1;
				if(k < toks.Count && tok(toks, k).Is("PERCENT"))
				{
					q.Percent = true;
					k++;
				}
				if(k + 1 < toks.Count && tok(toks, k).Is("WITH") && tok(toks, k + 1).Is("TIES"))
				{
					q.WithTies = true;
					k += 2;
				}
			}

			// split the rest at the clause keywords found outside parentheses, in their order
			string[] parts = new string[clauses.Length];
			int nClause = -1;
			int nStart = (k < toks.Count) ? tok(toks, k).Start : s.Length;
			string sSelect = null;
			for(; k < toks.Count; k++)
			{
				SQLParser.Token t = tok(toks, k);
				if(t.Depth > 0 || !t.Word)
					continue;
				// FROM comes first, then the others in their order
				int cEnd = (nClause < 0) ? 1 : clauses.Length;
				for(int c = nClause + 1; c < cEnd; c++)
				{
					if(t.Is(clauses[c]) && (c != 2 && c != 4 || (k + 1 < toks.Count && tok(toks, k + 1).Is("BY"))))
					{
						string sPart = s.Substring(nStart, t.Start - nStart).Trim();
						if(nClause < 0)
							sSelect = sPart;
						else
							parts[nClause] = sPart;
						nClause = c;
						if(c == 2 || c == 4)
							k++;
						nStart = tok(toks, k).End;
						break;
					}
				}
			}
			if(nClause < 0)
			{
				err = "The SELECT statement has no FROM clause.";
				return null;
			}
			parts[nClause] = s.Substring(nStart).Trim();
			if(sSelect.Length == 0 || parts[0].Length == 0)
			{
				err = "The SELECT statement needs fields and a FROM clause.";
				return null;
			}
			q.From = parts[0];
			q.Where = (parts[1] == null) ? "" : parts[1];
			q.GroupBy = (parts[2] == null) ? "" : parts[2];
			q.Having = (parts[3] == null) ? "" : parts[3];
			q.OrderBy = (parts[4] == null) ? "" : parts[4];
			q.T = parseTables(q.From);
			if(q.T.Count == 1)
				q.SingleTableName = q.T[0].TableName;

			q.Fields = new FieldList();
			foreach(string sItem in splitList(sSelect))
				q.AddField(parseField(sItem, q.T));

			q.Parameters = new FieldList();
			string[] names = SQLParser.ParameterNames(s);
			for(int i = 0; i < names.Length; i++)
			{
				EPField f = null;
				if(source != null && source.Parameters != null && source.Parameters[names[i]] != null)
					f = (EPField)source.Parameters[names[i]].Clone();
				else
					f = new EPField(i, names[i]);
				f.Index = i;
				q.Parameters.AddField(f);
			}

			if(source != null)
			{
				q.QueryName = source.QueryName;
				if(source.GetConnection() != null)
				{
					q.SetConnection(source.GetConnection());
					if(!readSchema(q, out err))
						return null;
				}
			}
			q.SQL = s;
			q.bQueryOK = true;
			query = q;
			return q;
		}

		private static SQLParser.Token tok(ArrayList toks, int i)
		{
			return (SQLParser.Token)toks[i];
		}
		private static bool isKeyword(SQLParser.Token t, string[] words)
		{
			for(int i = 0; i < words.Length; i++)
				if(t.Is(words[i]))
					return true;
			return false;
		}

		/// <summary>
		/// The parts of a comma list, commas inside parentheses or quotes not counted.
		/// </summary>
		private static ArrayList splitList(string s)
		{
			ArrayList lst = new ArrayList();
			int nStart = 0;
			foreach(SQLParser.Token t in SQLParser.Tokenize(s))
			{
				if(t.Depth == 0 && t.Text == ",")
				{
					lst.Add(s.Substring(nStart, t.Start - nStart).Trim());
					nStart = t.End;
				}
			}
			lst.Add(s.Substring(nStart).Trim());
			return lst;
		}

		/// <summary>
		/// One select item: "expr", "expr AS name" or "expr name". A field taken from a named
		/// table (t.col, or col when FROM has one table) gets that table as FromTableName.
		/// </summary>
		private static EPField parseField(string sItem, TableAliasList tables)
		{
			ArrayList toks = SQLParser.Tokenize(sItem);
			string sExpr = sItem;
			string sAlias = null;
			int n = toks.Count;
			if(n >= 3 && tok(toks, n - 2).Is("AS") && tok(toks, n - 2).Depth == 0)
			{
				sAlias = SQLParser.Unquote(tok(toks, n - 1).Text);
				sExpr = sItem.Substring(0, tok(toks, n - 2).Start).Trim();
			}
			else if(n >= 2)
			{
				SQLParser.Token tLast = tok(toks, n - 1);
				SQLParser.Token tPrev = tok(toks, n - 2);
				bool bPrevEnds = tPrev.Word || tPrev.IsName || tPrev.Text == ")" || tPrev.Text.StartsWith("'");
				if(tLast.Depth == 0 && tLast.IsName && !isKeyword(tLast, keywords)
					&& bPrevEnds && !isKeyword(tPrev, keywords) && tLast.Start > tPrev.End)
				{
					sAlias = SQLParser.Unquote(tLast.Text);
					sExpr = sItem.Substring(0, tPrev.End).Trim();
				}
			}
			EPField f = new EPField(0, (sAlias != null) ? sAlias : SQLParser.ColumnNameOf(sExpr));
			f.sExpression = sExpr;
			// the table: the name before the column name (t in t.col or t.*), or the only table
			if(sExpr.EndsWith("*") || SQLParser.IsNamePath(sExpr))
			{
				ArrayList parts = SQLParser.Tokenize(sExpr);
				if(parts.Count >= 3)
				{
					string sTable = SQLParser.Unquote(tok(parts, parts.Count - 3).Text);
					TableAlias ta = tables[sTable];
					f.FromTableName = (ta != null) ? ta.TableName : sTable;
				}
				else if(tables.Count == 1)
					f.FromTableName = tables[0].TableName;
			}
			return f;
		}

		/// <summary>
		/// The tables of a FROM clause with their aliases: "Orders o JOIN Items AS i ON ..." gives
		/// Orders (o) and Items (i). A parenthesized part, such as a sub-query, is skipped.
		/// </summary>
		private static TableAliasList parseTables(string sFrom)
		{
			TableAliasList lst = new TableAliasList();
			ArrayList toks = SQLParser.Tokenize(sFrom);
			bool bExpect = true;
			for(int k = 0; k < toks.Count; k++)
			{
				SQLParser.Token t = tok(toks, k);
				if(t.Depth > 0)
					continue;
				if(t.Text == "," || t.Is("JOIN"))
				{
					bExpect = true;
					continue;
				}
				if(!bExpect)
					continue;
				bExpect = false;
				if(!t.IsName || isKeyword(t, fromWords))
					continue;
				// schema.table: the last part is the table
				while(k + 2 < toks.Count && tok(toks, k + 1).Text == "." && tok(toks, k + 2).IsName)
					k += 2;
				string sTable = SQLParser.Unquote(tok(toks, k).Text);
				string sAlias = "";
				if(k + 1 < toks.Count && tok(toks, k + 1).Is("AS"))
					k++;
				if(k + 1 < toks.Count && tok(toks, k + 1).IsName && !isKeyword(tok(toks, k + 1), fromWords)
					&& !isKeyword(tok(toks, k + 1), clauses))
				{
					k++;
					sAlias = SQLParser.Unquote(tok(toks, k).Text);
				}
				lst.AddTable(new TableAlias(sTable, sAlias));
			}
			return lst;
		}

		/// <summary>
		/// Runs q schema-only and takes each field's type, size, key and table from the result
		/// columns. A single "*" item is replaced by the columns it stands for.
		/// </summary>
		private static bool readSchema(EPQuery q, out string err)
		{
			err = "";
			EPConnectionString cnt = q.GetConnection();
			DataTable tbl = null;
			bool bCnt = !cnt.Opened;
			dbWrapper dbw = new dbWrapper();
			try
			{
				if(bCnt)
					cnt.Open();
				dbw.CreateCommand(q);
				dbw.OpenReader(CommandBehavior.SchemaOnly | CommandBehavior.KeyInfo);
				tbl = dbw.GetSchemaTable();
			}
			catch(Exception ex)
			{
				err = ex.Message;
			}
			finally
			{
				dbw.CloseReader();
				if(bCnt)
					cnt.CloseConnection();
			}
			if(tbl == null)
				return err.Length == 0;

			FieldList old = q.Fields;
			int nStar = -1;
			for(int i = 0; i < old.Count; i++)
			{
				if(old[i].sExpression.EndsWith("*"))
				{
					if(nStar >= 0)
						return true;	// two "*": the columns of each cannot be told apart
					nStar = i;
				}
			}
			int nExtra = tbl.Rows.Count - old.Count;
			if(nExtra < 0 || (nStar < 0 && nExtra != 0))
				return true;
			q.Fields = new FieldList();
			int r = 0;
			for(int i = 0; i < old.Count; i++)
			{
				if(i != nStar)
				{
					q.AddField(typedField(old[i], EPField.MakeFieldFromColumnInfo(r, tbl.Rows[r])));
					r++;
					continue;
				}
				// the columns of the "*", each written with the qualifier the "*" had
				string sQualifier = old[i].sExpression.Substring(0, old[i].sExpression.Length - 1);
				EnumQulifierDelimiter delim = q.GetConnection().Delimeter;
				for(int c = 0; c <= nExtra; c++, r++)
				{
					EPField f = EPField.MakeFieldFromColumnInfo(r, tbl.Rows[r]);
					f.sExpression = sQualifier + DatabaseEditUtil.SepBegin(delim) + f.Name + DatabaseEditUtil.SepEnd(delim);
					if(f.FromTableName.Length == 0)
						f.FromTableName = old[i].FromTableName;
					q.AddField(f);
				}
			}
			return true;
		}
		/// <summary>
		/// f with the type, size, key and table of its result column col; an expression with no
		/// alias, such as count(*), also takes the column name the database gives it.
		/// </summary>
		private static EPField typedField(EPField f, EPField col)
		{
			if(f.Name == f.sExpression && col.Name.Length > 0)
				f.Name = col.Name;
			f.OleDbType = col.OleDbType;
			f.DataSize = col.DataSize;
			f.ReadOnly = col.ReadOnly;
			f.IsIdentity = col.IsIdentity;
			f.Indexed = col.Indexed;
			if(col.FromTableName.Length > 0)
				f.FromTableName = col.FromTableName;
			return f;
		}
	}

	/// <summary>
	/// Edits the SQL text of a query; OK parses it and stays open with a message while the text
	/// is not a usable SELECT.
	/// </summary>
	public class dlgQuerySQL : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblSQL;
		private System.Windows.Forms.TextBox txtSQL;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private QueryParser parser = null;
		/// <summary>
		/// The parsed query after OK; null otherwise.
		/// </summary>
		public EPQuery objRet = null;

		public dlgQuerySQL()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblSQL = new System.Windows.Forms.Label();
			this.txtSQL = new System.Windows.Forms.TextBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblSQL
			// 
			this.lblSQL.Location = new System.Drawing.Point(12, 9);
			this.lblSQL.Name = "lblSQL";
			this.lblSQL.Size = new System.Drawing.Size(456, 20);
			this.lblSQL.TabIndex = 0;
			this.lblSQL.Text = "SELECT statement (write a parameter as @name):";
			// 
			// txtSQL
			// 
			this.txtSQL.AcceptsReturn = true;
			this.txtSQL.Location = new System.Drawing.Point(12, 32);
			this.txtSQL.Multiline = true;
			this.txtSQL.Name = "txtSQL";
			this.txtSQL.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtSQL.Size = new System.Drawing.Size(456, 200);
			this.txtSQL.TabIndex = 1;
			this.txtSQL.Text = "";
			this.txtSQL.WordWrap = false;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(312, 242);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 2;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(393, 242);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 3;
			this.btCancel.Text = "Cancel";
			// 
			// dlgQuerySQL
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(480, 277);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.txtSQL);
			this.Controls.Add(this.lblSQL);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgQuerySQL";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Query";
			this.ResumeLayout(false);
		}
		#endregion

		public void LoadData(QueryParser p, string sql)
		{
			parser = p;
			txtSQL.Text = sql;
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			string sErr;
			EPQuery q = parser.ParseQuery(txtSQL.Text, out sErr);
			if(q == null)
			{
				clsAppGlobals.MsgBox(this, sErr, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			objRet = q;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
