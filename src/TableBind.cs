/*
 * Binds to one field of the first table of a DataSet and reports it as a table-qualified member
 * name. It carries the DataSet and field name through serialization under the keys ds and n, and
 * through Clone.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing.Imaging;
using System.Runtime.Serialization;


namespace CyvoLix
{
	/// <summary>
	/// Binds a table field.
	/// </summary>
	[Serializable]
	public class TableBind : DataBind, ISerializable, ICloneable
	{
		public	DataSet ds = null;
		public string	fieldName = "";

		#region Base methods
		public TableBind()
		{
		}
		public override DataSet DataSource{get{return ds;}}
		public override string	DataMember1
		{
			get
			{
				// With a first table named Orders and a field Qty, this gives Orders.Qty. No
				// DataSet, no tables, or a null or empty field name give an empty string.
				if(ds!=null && fieldName!=null && ds.Tables.Count>0 && fieldName.Length>0)
				{
					return ds.Tables[0].TableName + "." + fieldName;
				}
				return "";
			}
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("ds", ds, typeof(DataSet));
			info.AddValue("n", fieldName);
		}
		protected TableBind(SerializationInfo info, StreamingContext context)
		{
			ds = (DataSet)info.GetValue("ds", typeof(DataSet));
			fieldName = info.GetString("n");
		}
		public override object Clone()
		{
			// The clone receives the same DataSet reference rather than a copy.
			TableBind	binder = new TableBind();

			binder.ds = ds;
			binder.fieldName = fieldName;
			return binder;
		}
		#endregion // Base methods
	}
}
