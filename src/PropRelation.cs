/*
 * Exposes a parent-table relation (EPParentTable) as a property that is edited through dialogs
 * rather than a fixed list. PropRelation holds and serializes the relation, and PropRelationDesc
 * ties it to its owning table. Editing takes two steps: first pick a parent table, then define
 * join fields on a copy. The copy replaces the stored value only when the edit is confirmed.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Data;

namespace CyvoLix
{
	#region ---- PropRelation ----
	[Serializable]
	public class PropRelation: clsProperty, System.Runtime.Serialization.ISerializable, ICloneable
	{
		public static EPParentTable ToEPParentTable(object p)
		{
			// Null or any other type maps to a fresh empty relation, so callers always get a
			// usable object.
			if(p==null){return new EPParentTable();}
			if(p is EPParentTable)
			{
				return  (EPParentTable)p;
			}
			else
			{
				return new EPParentTable();
			}
		}

		public PropRelation()
		{
			this.oValue = new EPParentTable();
		}

		public PropRelation(object p)
		{
			this.oValue = ToEPParentTable(p);
		}

		#region clsProperty members
		public object Clone()
		{
			return this.Clone2();
		}

		#region ---- Serializable ----
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{	
			EPParentTable net = ToEPParentTable(oValue);
			info.AddValue("c",net, typeof(EPParentTable));
		}

		protected PropRelation(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// The stored object is taken as read, without going through ToEPParentTable.
			oValue = info.GetValue("c",typeof(EPParentTable));
		}
		#endregion

		public override bool setProperty(object oVal)
		{
			if(PropRelationDesc.IsValidValue(oVal)) 
			{
				this.oValue = PropRelation.ToEPParentTable(oVal);
				return true;
			}
			else
			{
				return false;
			}
		}

		public override string ToString()
		{
			if(oValue!=null)
				return oValue.ToString();
			else
				return "";
		}
		public override string ToDispString()
		{
			EPParentTable pt = ToEPParentTable(this.oValue);
			return pt.ToString();
		}
		public override void FromString(string s)
		{
			// Only a null or empty string resets the value; any other text leaves it unchanged.
			if(s==null || s.Length==0)
				this.oValue = new EPParentTable();
		}
		#endregion
	}
	#endregion

	#region ---- PropRelationDesc ----
	public class PropRelationDesc: clsPropertyDesc, ICloneable
	{
		protected override void clsInit()
		{
			this.objProperty = new PropRelation();
		}

		public PropRelationDesc():base()
		{

		}

		public PropRelationDesc ( int idx, bool common, object sample ):base(idx, common, sample )
		{}

		public override void SetOwner(CyvoLix.IPerformer p)
		{
			base.SetOwner (p);
			// EPParentTable does not serialize Owner, so it is set here from the performer. A
			// performer that is not an EPTable leaves Owner null.
			EPParentTable pt = this.objProperty.getCoreValue() as EPParentTable;
			pt.Owner = p as EPTable;
		}

		object ICloneable.Clone()
		{
			return this.Clone2();
		}

		public static bool IsValidValue(object v)
		{
			if(v!=null && v is EPParentTable) return true;
			return false;
		}

		public override bool showSelectionDialog ( Form frmOwner, ref object retValue )
		{
			EPParentTable pt = this.objProperty.getCoreValue() as EPParentTable;
            // Without an owning table no dialog is shown and the method returns false.
            if (pt != null && pt.Owner != null)
			{
				clsPropPerformerDesc d = new clsPropPerformerDesc();
				d.objProperty.setTypeAndValue(pt.ParentTable);
                if (clsAppGlobals.RequestPerformer != null)
				{
					object ReturnPerformer = pt.ParentTable;
                    if (clsAppGlobals.RequestPerformer( frmOwner, d, typeof(EPTable), ref ReturnPerformer))
					{
						// The relation is cloned before editing, so cancelling either dialog
						// leaves the stored value untouched.
						EPParentTable npt = (EPParentTable)pt.Clone();
						npt.ParentTable = (clsPerformer)d.objProperty.getCoreValue();
						dlgPropParentTable dlg = new dlgPropParentTable();
                        dlg.LoadData(npt);
                        if (clsAppGlobals.ShowModule(dlg, frmOwner) == DialogResult.OK)
						{
							// The result goes through setProperty, which rejects anything that is
							// not an EPParentTable.
							this.objProperty.setProperty(dlg.objRet);
							return true;
						}
					}
				}
			}
			return false;
		}

		public override bool allowInPlaceEditing(){return true;}
		public override bool useSelectionDialog() { return true; }
	}
	#endregion
}
