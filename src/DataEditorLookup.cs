/*
 * Provides lookup editors that build combo boxes. DataEditorLookup fills a combo from a fixed
 * array of name/value LookupConst pairs, and DataEditorLookupDB loads its items by running a query
 * over an OLE DB connection. Both pass nUpdatePos to the combo through SetUpdateFieldIndex. The
 * fixed list is serialized as a count "n" followed by entries "v0", "v1" and so on, and the
 * deserializing constructor reads them back in that order.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization; 

namespace CyvoLix
{
	[Serializable]
	public class LookupConst : ISerializable
	{
		public string	sName = "";
		public object	val = null;
		public LookupConst() {}
		public virtual void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			info.AddValue("n", sName);
			// The null is replaced on this object itself, so after serializing, val holds the
			// string rather than null.
			if(val == null) val = "void"; //serialization of null object fails
			clsProperty p = new clsProperty(val);
			info.AddValue("v", p, typeof(clsProperty));
		}
		protected LookupConst( SerializationInfo info, StreamingContext context ) 
		{
			sName = info.GetString("n"); 
			clsProperty p = (clsProperty)info.GetValue("v", typeof(clsProperty));
			val = p.getCoreValue(); 
		}
	}

	[Serializable]
	public class DataEditorLookup : DataEditorLookupYesNo, ISerializable, ICloneable
	{
		/// <summary>
		/// Null and an empty array both give no items, and ToString reports 0 for either.
		/// </summary>
		public LookupConst[] values = null;
		public DataEditorLookup() : base() {}
		public override ComboBox MakeComboBox()
		{
			ComboLookupConsts cbb = new ComboLookupConsts();
			cbb.SetUpdateFieldIndex(nUpdatePos);
			if(values != null)
			{
				for(int i=0;i<values.Length;i++)
					cbb.Items.Add(values[i]);
			}
			return cbb;
		}
		public override object Clone()
		{
			// Each LookupConst is rebuilt, so changing the clone's entries does not touch this
			// editor's entries; the val objects themselves are assigned, not copied.
			DataEditorLookup ret = new DataEditorLookup();
			if(values != null)
			{
				ret.values = new LookupConst[values.Length];
				for(int i=0;i<values.Length;i++)
				{
					ret.values[i] = new LookupConst();
					ret.values[i].sName = values[i].sName;
					ret.values[i].val = values[i].val;
				}
			}
			ret.ValueField = this.ValueField;
			return ret;
		}
		// ISerializable implementation 
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			int n = 0;
			base.GetObjectData(info,context);
			if(values != null) n = values.Length;
			// The count is written before the entries because the reading constructor needs it to
			// know how many "v" keys to fetch; for example, three options give n=3 and keys v0,
			// v1, v2.
			info.AddValue("n",n);
			for(int i=0;i<n;i++)
				info.AddValue("v"+i.ToString(),values[i],typeof(LookupConst));
		}
		protected DataEditorLookup( SerializationInfo info, StreamingContext context ) : base(info, context)
		{
			int n = info.GetInt32("n");
			// A count of zero leaves values null, so an empty array that was serialized comes back
			// as null.
			if(n > 0)
			{
				values = new LookupConst[n];
				for(int i=0;i<n;i++)
				{
					values[i] = (LookupConst)info.GetValue("v"+i.ToString(),typeof(LookupConst));
				}
			}
		}
		public override string ToString()
		{
			if(values == null) return "Options:0";
			return "Options:"+values.Length.ToString();
		}
	}

	[Serializable]
	public class DataEditorLookupDB : DataEditorLookupYesNo, ISerializable, ICloneable
	{
		public EPConnectionString connect = null;
		public EPQuery qry = null;
		public DataBind valuesMaps = null;

		public DataEditorLookupDB() : base() {}
		public override ComboBox MakeComboBox()
		{
			// Returns null instead of a combo when either setting is missing, when the connection
			// string or query is empty, or when LoadData reports failure.
			if(connect != null && qry != null)
			{
				string con = connect.ConnectionString;
				string query = qry.SelectQuery(null);
				if(con.Length > 0 && query.Length > 0)
				{
					ComboLookupData cbb = new ComboLookupData();
					cbb.SetUpdateFieldIndex(nUpdatePos);
					System.Data.OleDb.OleDbConnection cnn = new System.Data.OleDb.OleDbConnection(con);
					if(cbb.LoadData(query,cnn))
					{
						return cbb;
					}
				}
			}
			return null;
		}

		public override void UpdateComboBox( ComboBox cbb)
		{
			// Combos of any other type are left unchanged.
			ComboLookupData cdb = cbb as ComboLookupData;
			if(cdb != null)
			{
				if(connect != null && qry != null)
				{
					string con = connect.ConnectionString;
					string query = qry.SelectQuery(null);
					if(con.Length > 0 && query.Length > 0)
					{
						// The old text is kept so the same entry can be reselected by exact match
						// after the reload. If that entry is gone, FindStringExact gives -1, which
						// clears the selection.
						string sOldValue = cdb.Text;
						System.Data.OleDb.OleDbConnection cnn = new System.Data.OleDb.OleDbConnection(con);
						if(cdb.LoadData(query,cnn))
							cdb.SelectedIndex = cdb.FindStringExact(sOldValue);
					}
				}
			}
		}
		public override object Clone()
		{
			DataEditorLookupDB ret = new DataEditorLookupDB();
			if(connect != null)
				ret.connect = (EPConnectionString)(this.connect.Clone());
			if(qry != null)
				ret.qry = (EPQuery)(qry.Clone());
			if(valuesMaps != null)
				ret.valuesMaps = (DataBind)(valuesMaps.Clone());
			ret.ValueField = this.ValueField;
			return ret;
		}
		// ISerializable implementation 
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData(info,context);
			// Missing parts are replaced with new empty objects on this instance before writing,
			// so the stream always holds all three entries.
			if(connect == null) connect = new EPConnectionString();
			if(qry == null) qry = new EPQuery();
			info.AddValue("c", connect, typeof(EPConnectionString));
			info.AddValue("q", qry, typeof(EPQuery));
			if(valuesMaps == null) valuesMaps = new DataBind();
            info.AddValue("maps", valuesMaps, typeof(DataBind));
		}
		protected DataEditorLookupDB( SerializationInfo info, StreamingContext context ) : base(info, context) 
		{
			connect = (EPConnectionString)info.GetValue("c",typeof(EPConnectionString));
			qry = (EPQuery)info.GetValue("q",typeof(EPQuery));
			// GetValue throws when a key is absent, so data written without "maps" leaves
			// valuesMaps null instead of failing.
			try { valuesMaps = (DataBind)info.GetValue("maps",typeof(DataBind)); }
			catch {}
		}
		public override string ToString()
		{
			return "Query";
		}
	}
}
