using System;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// An INSERT, UPDATE or DELETE statement and the database it runs on. Values go in as
	/// parameters written @name in the text, e.g. "UPDATE Items SET Price=@price WHERE ID=@id";
	/// ParseParams lists them, and their values are set on that list before GetSQLStatement.
	/// </summary>
	[Serializable]
	public class SQLNoneQuery : ISerializable
	{
		public EPConnectionString dbConnect = null;
		protected string sSQL = "";
		protected FieldList prms = null;

		public SQLNoneQuery()
		{
		}
		public string SQL
		{
			get { return sSQL; }
		}
		public override string ToString()
		{
			return sSQL;
		}

		/// <summary>
		/// Takes s as the statement when it is an INSERT, UPDATE or DELETE; otherwise false with
		/// the reason in sErr, and the statement stays as it was.
		/// </summary>
		public bool parseSQLNoneQuery(string s, out string sErr)
		{
			sErr = "";
			string sText = (s == null) ? "" : s.Trim().TrimEnd(';').Trim();
			System.Collections.ArrayList toks = SQLParser.Tokenize(sText);
			if(toks.Count == 0)
			{
				sErr = "The SQL statement is empty.";
				return false;
			}
			SQLParser.Token t = (SQLParser.Token)toks[0];
			if(!t.Is("INSERT") && !t.Is("UPDATE") && !t.Is("DELETE"))
			{
				sErr = "Only an INSERT, UPDATE or DELETE statement can be used here.";
				return false;
			}
			sSQL = sText;
			ParseParams();
			return true;
		}

		/// <summary>
		/// The parameters of the statement in the order they first appear. A parameter already
		/// known by that name is kept with its type and value; a new one is text with no value.
		/// The list returned is the one GetSQLStatement reads.
		/// </summary>
		public FieldList ParseParams()
		{
			FieldList lst = new FieldList();
			string[] names = SQLParser.ParameterNames(sSQL);
			for(int i = 0; i < names.Length; i++)
			{
				EPField f = (prms != null) ? prms[names[i]] : null;
				if(f == null)
					f = new EPField(i, names[i]);
				f.Index = i;
				lst.AddField(f);
			}
			prms = lst;
			return lst;
		}

		/// <summary>
		/// The text to execute, with the parameters to bind appended to prmList in binding order.
		/// OleDb and ODBC bind by position, so each @name becomes "?" and its parameter is added
		/// once per occurrence; SQL Server binds by name, so the text keeps its @names and each
		/// parameter is added once.
		/// </summary>
		public string GetSQLStatement(FieldList prmList)
		{
			if(prms == null)
				ParseParams();
			if(dbConnect != null && dbConnect.ServerType == 1)
			{
				for(int i = 0; i < prms.Count; i++)
					prmList.AddField(prms[i]);
				return sSQL;
			}
			return SQLParser.MapParameters(sSQL, prms, prmList);
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("c", dbConnect, typeof(EPConnectionString));
			info.AddValue("s", sSQL);
			info.AddValue("p", prms, typeof(FieldList));
		}
		protected SQLNoneQuery(SerializationInfo info, StreamingContext context)
		{
			dbConnect = (EPConnectionString)info.GetValue("c", typeof(EPConnectionString));
			sSQL = info.GetString("s");
			prms = (FieldList)info.GetValue("p", typeof(FieldList));
		}
	}
}
