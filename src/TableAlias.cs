using System;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// A table named in a query's FROM clause and the alias it has there ("" for none).
	/// </summary>
	[Serializable]
	public class TableAlias : ISerializable, ICloneable
	{
		public string TableName = "";
		public string Alias = "";

		public TableAlias()
		{
		}
		public TableAlias(string table, string alias)
		{
			TableName = table;
			Alias = alias;
		}
		public object Clone()
		{
			return new TableAlias(TableName, Alias);
		}
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("t", TableName);
			info.AddValue("a", Alias);
		}
		protected TableAlias(SerializationInfo info, StreamingContext context)
		{
			TableName = info.GetString("t");
			Alias = info.GetString("a");
		}
	}
}
