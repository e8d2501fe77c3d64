using System;

namespace CyvoLix
{
	/// <summary>
	/// A table of a database, as listed by EPConnectionString.ODBC_GetTables.
	/// </summary>
	public class DatabaseTable
	{
		public string TableName = "";

		public DatabaseTable()
		{
		}
	}
}
