/*
 * Holds a DropData value as an editable property and pairs it with a descriptor that edits it
 * through a modal dialog. PropDropData stores the value in oValue and serializes it under the key
 * "c" after the base data. PropDropDataDesc owns a PropDropData through objProperty, which clsInit
 * creates, and dataTypes must be set before its dialog can open. Through IExtraPropertyAttr,
 * callers pass in their own DropData, which receives the stored data before it is queried.
 */
using System;
using System.Runtime;
using System.Windows.Forms;
using System.Data;

namespace CyvoLix
{
	[Serializable]
	public class PropDropData :clsProperty, System.Runtime.Serialization.ISerializable ,System.ICloneable
	{
		/// <summary>
		/// Turns any input into a DropData. Null, or a value of another type, becomes a new empty
		/// DropData, so callers never receive null.
		/// </summary>
		public static DropData ToDropData(object p)
		{
			if ( p == null )
				return new DropData();
			if ( p is DropData )
				return (DropData)p;
			return new DropData();
		}

		public PropDropData()
		{
			//default values
			oValue = new DropData();
		}

		public PropDropData(object p)
		{
			//input attribute values
			oValue = ToDropData(p);
		}

		/// <summary>
		/// Only a non-null DropData is stored. Anything else returns false and keeps the current
		/// value.
		/// </summary>
		public override bool setProperty( Object oVal )
		{
			if ( PropDropDataDesc.IsValidValue(oVal))
				{
					oValue = oVal;
					return true;
				}
			return false;
		}
		public override Object getCoreValue()
		{
			DropData dp = ToDropData(oValue);
			return dp.GetValue() as object;
		}
		public override Object getCoreValue(Object key)
		{
			DropData dp = ToDropData(oValue);
			return dp.GetValue() as object;
		}

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context)
		{
			// The base data is written first, then the value under "c". The protected constructor
			// below reads the same key, so the two must change together.
			base.GetObjectData(info,context);
			DropData dp = ToDropData(oValue);
			info.AddValue("c",(object)dp,typeof(DropData));
		}

		protected PropDropData(System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context):base(info,context)
		{
			oValue = info.GetValue("c",typeof(DropData));
		}
		#region ICloneable Members

		public object Clone()
		{
			return Clone2();
		}

		#endregion
	}


	public class PropDropDataDesc :clsPropertyDesc , System.ICloneable,IExtraPropertyAttr
	{
		protected override void  clsInit()
		{
			objProperty = new PropDropData() ;
		}
		public DropTypes dataTypes =null;

		public PropDropDataDesc()
		{
		
		}

		public PropDropDataDesc( int idx , bool common, object sample) : base(idx, common,sample)
		{
		
		}
		#region ICloneable Members

		object System.ICloneable.Clone()
		{
			return Clone2();
		}

		#endregion

		public static bool IsValidValue( object v )
		{
			if ( v != null && v is DropData )
				return true;
			return false;
		}

		public override bool  showSelectionDialog(Form frmOwner, ref object retValue)
		{
			// Returns false without opening the dialog while dataTypes is null. On OK the dialog's
			// result is both returned and stored in the property.
			if ( dataTypes != null ) 
			{
				DropData dp = PropDropData.ToDropData(objProperty.getValue());
				dlgSelDropData dlg = new dlgSelDropData();
				dlg.LoadData(dataTypes,dp);
				if ( clsAppGlobals.ShowModule(dlg,frmOwner) == DialogResult.OK ) 
				{
					retValue = dlg.objRet;
					objProperty.setProperty(retValue);
					return true;
				}
			}
			return false;
		}

		public override bool allowInPlaceEditing()
		{
			return false;
		}

		public override bool useSelectionDialog()
		{
			return (true);
		}

		public bool SelectIndex( Form caller )
		{
			DropData dp = PropDropData.ToDropData(objProperty.getValue());
			Object rp = dp as object;

			if ( showSelectionDialog(caller, ref rp) ) 
			{
				objProperty.setProperty(rp);
				return true;
			}
			return false;
		}
		#region IExtraPropertyAttr Members

		public object GetDataValue(object attr)
		{
			DropData dp = PropDropData.ToDropData(objProperty.getValue());
			DropData eattr = attr as DropData;
			// dp is never null because ToDropData substitutes an empty value, so null comes back
			// only when attr is not a DropData. The caller's attr is changed: its data is
			// overwritten with the stored data.
			if ( dp != null && eattr != null ) 
			{
				eattr.data = dp.data;
				return eattr.GetValue();
			}
			return null;
		}
		public bool DataReady(object attr)
		{
			DropData dp = PropDropData.ToDropData(objProperty.getValue());
			DropData eattr = attr as DropData;
			if ( dp != null && eattr != null ) 
			{
				eattr.data = dp.data;
				return eattr.DataReady();
			}

			return false;
		}
		#endregion
	}
}
