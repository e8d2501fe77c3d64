using System;
using System.Data;

namespace CyvoLix
{
	/// <summary>
	/// A performer that shows a table of rows. A stored procedure hands its result sets to such
	/// performers (EPStoredProc), and data bindings ask it where a blob field is (DataBind).
	/// </summary>
	public interface EPTable
	{
		/// <summary>
		/// Shows the rows of t in place of the performer's own.
		/// </summary>
		void LinkToTable(DataTable t);
		/// <summary>
		/// The column of fieldName when it holds binary data (isBinary) or text; -1 when there is
		/// no such column.
		/// </summary>
		int GetBlobFieldIndex(string fieldName, bool isBinary);
	}
}
