using System;
using System.Data;

namespace CyvoLix
{
	/// <summary>
	/// The rows a DataQuery has fetched: ds holds one table per query run.
	/// </summary>
	public class EPDataSet
	{
		public DataSet ds = null;

		public EPDataSet()
		{
		}
	}
}
