/*
 * Provides a grid line style property. PropGridLineStyle holds a DataGridLineStyle, and
 * PropGridLineStyleDesc supplies the fixed two-entry list, Solid and None, used for validation,
 * display names and selection. Any value not in that list becomes Solid, and the value is
 * serialized as its int under "d".
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
namespace CyvoLix
{
	//*********************************************************************
	//	PropGridLineStyle
	[Serializable]
	public class PropGridLineStyle:clsProperty,ISerializable,ICloneable
	{
		/// <summary>
		/// Returns p as a style only when it is one of the listed values; anything else, null
		/// included, becomes Solid.
		/// </summary>
		public static DataGridLineStyle ToGridLineStyle(object p)
		{
			if(PropGridLineStyleDesc.IsValidValue(p))
				return (DataGridLineStyle)p;
			return DataGridLineStyle.Solid;
		}
		public PropGridLineStyle():
			base()
		{
			oValue = DataGridLineStyle.Solid;
		}
		public PropGridLineStyle(object p):
			base()
		{
			oValue = ToGridLineStyle(p);
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			int v = (int)ToGridLineStyle(oValue);			
			info.AddValue("d", v);
		}
		/// <summary>
		/// The stored int unboxes to the int-based enum inside ToGridLineStyle, so a number outside
		/// the list is read back as Solid.
		/// </summary>
		protected PropGridLineStyle(SerializationInfo info, StreamingContext context)
		{
			int v = info.GetInt32("d");
			oValue = ToGridLineStyle(v);
		}
		public override bool setProperty(object oVal)
		{
			if(PropGridLineStyleDesc.IsValidValue(oVal))
			{
				oValue = ToGridLineStyle(oVal);
				return true;
			}
			return false;
		}
		public override object getCoreValue()
		{
			return oValue;
		}
		public override string ToString()
		{
			return ToDispString();
		}
		public override string ToDispString()
		{
			return PropGridLineStyleDesc.ToString(oValue);
		}
	}
	public class PropGridLineStyleDesc:clsPropertyDesc,ICloneable
	{
		/// <summary>
		/// Static table built once; its order fixes the indexes SelectIndex returns.
		/// </summary>
		private static stPropertySelection[] selects;
		static PropGridLineStyleDesc()
		{
			selects = new stPropertySelection[2];
			selects[0].sName = "Solid";
			selects[0].Value = DataGridLineStyle.Solid;
			selects[1].sName = "None";
			selects[1].Value = DataGridLineStyle.None;
		}
		/// <summary>
		/// Returns the listed name for v, or "" for a style not in the list. When v can't be cast,
		/// e.g. null, it returns the exception message.
		/// </summary>
		public static string ToString(object v)
		{
			string s = "";
			try
			{
				DataGridLineStyle val = (DataGridLineStyle)v;
				for(int i = 0; i < selects.Length; i++)
				{
					if(val == (DataGridLineStyle)selects[i].Value)
					{
						s = selects[i].sName;
						break;
					}
				}
			}
			catch(Exception e)
			{
				s = e.Message;
			}
			return s;
		}

		object ICloneable.Clone()
		{
			return Clone2();
		}

		protected override void clsInit()
		{
			objProperty = new PropGridLineStyle();
		}
		public PropGridLineStyleDesc():
			base()
		{
		}
		public PropGridLineStyleDesc(int idx, bool common, object sample):
			base(idx,common,sample)
		{
		}
		/// <summary>
		/// Casts x to the enum and checks it against the list; a failed cast is caught and gives
		/// false.
		/// </summary>
		public static bool IsValidValue(object x)
		{
			if(x == null)
				return false;
			bool rs = false;
			try
			{
				DataGridLineStyle val = (DataGridLineStyle)x;
				for(int i = 0; i < selects.Length; i++)
				{
					if((DataGridLineStyle)selects[i].Value == val)
					{
						rs = true;
						break;
					}
				}
				
			}
			catch
			{
			}
			return rs;
		}
		/// <summary>
		/// The value from ToGridLineStyle is always a listed style, so a match is found and -1 is
		/// not reached.
		/// </summary>
		public override int SelectIndex()
		{
			DataGridLineStyle val = PropGridLineStyle.ToGridLineStyle(objProperty.getCoreValue());
			for(int i = 0; i < selects.Length; i++)
			{
				if((DataGridLineStyle)selects[i].Value == val)
					return i;
			}
			return -1;
		}
		public override stPropertySelection[] GetSelectionList()
		{
			return selects;
		}

		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override string ToDispString()
		{
			return ToString(objProperty.getCoreValue());
		}
	}
}
