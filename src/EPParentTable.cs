/*
 * Describes a link from a table to a parent performer through pairs of join fields, with custom
 * serialization, deep cloning and a display string. Owner is not written by GetObjectData, so a
 * deserialized instance has no Owner until one is assigned.
 */
using System;
using System.Windows.Forms;
using System.Data;

namespace CyvoLix
{
	[Serializable]
	public class EPParentTable: System.Runtime.Serialization.ISerializable, ICloneable
	{
		public EPTable Owner = null;
		public clsPerformer ParentTable = null;
		public EPJoin[] JoinFields = null;

		public EPParentTable()
		{

		}

		#region ---- Serializable ----
		public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// ParentTable
			if(ParentTable==null)
			{
				// A presence flag comes first because the constructor reads "p" only when "pb" is
				// true.
				info.AddValue("pb",false);
			}
			else
			{
				info.AddValue("pb",true);
				info.AddValue("p",ParentTable, typeof(clsPerformer));
			}
			// JoinField
			int jcount;
			if(JoinFields==null)
			{
				jcount = 0;
			}
			else
			{
				jcount = JoinFields.Length;
			}
			// The count is written before the entries so the reader knows how many "r" keys to
			// read.
			info.AddValue("n",jcount);

			for(int i=0;i<jcount;i++)
			{
				info.AddValue("r"+i.ToString(), JoinFields[i], typeof(EPJoin));
			}
		}

		protected EPParentTable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// ParentTable
			bool bValue = info.GetBoolean("pb");
			if(bValue)
			{
				ParentTable = (clsPerformer)info.GetValue("p",typeof(clsPerformer)); 
			}
			// JoinFields
			int jcount = info.GetInt32("n");
			// A count of zero leaves JoinFields null, so an empty array comes back as null after a
			// round trip.
			if(jcount>0)
			{
				JoinFields = new EPJoin[jcount];
				for(int i=0;i<jcount;i++)
				{
					JoinFields[i] = (EPJoin)info.GetValue("r"+i.ToString(),typeof(EPJoin)); 
				}
			}
		}
		#endregion

		public object Clone()
		{
			EPParentTable p = new EPParentTable();
			// Owner is shared while ParentTable and each join are cloned, so edits to the copy's
			// joins don't reach the original.
			p.Owner = this.Owner;
			if(ParentTable!=null)
				p.ParentTable = (clsPerformer)this.ParentTable.Clone();
			if(JoinFields != null)
			{
				p.JoinFields = new EPJoin[JoinFields.Length];
				for(int i=0;i<JoinFields.Length;i++)
				{
					p.JoinFields[i] = (EPJoin)(this.JoinFields[i].Clone());
				}
			}
			return p;
		}

		public override string ToString()
		{
			if(ParentTable==null) return "";

			IPerformer p = ParentTable.Owner;
			if(p==null)
				return "";
			string s = p.InstanceName;
			// Pairs are appended with no separator: parent "Orders" with joins A=B and C=D gives
			// "Orders(A=BC=D)".
			if(JoinFields != null)
			{
				s += "(";
				for(int i=0;i<JoinFields.Length;i++)
				{
					if(JoinFields[i]!=null)
					{
						if(JoinFields[i].field1!=null)
							s += this.JoinFields[i].field1.Name;
						s += "=";
						if(this.JoinFields[i].field2!=null)
							s += this.JoinFields[i].field2.Name;
					}
				}
				s += ")";
			}
			return s;
		}
	}
}
