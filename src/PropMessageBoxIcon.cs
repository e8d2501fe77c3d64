/*
 * Property holding a MessageBoxIcon value, accepted only if PropMessageBoxIconDesc's table
 * contains it. Conversion falls back to 0, which is MessageBoxIcon.None, while setProperty keeps
 * the old value and returns false for invalid input. The value is serialized as an int under "d"
 * and restored through the same conversion.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace CyvoLix
{
	[Serializable()]
	public class PropMessageBoxIcon: clsProperty, ISerializable, ICloneable
	{
		public static System.Windows.Forms.MessageBoxIcon ToMessageBoxIcon(object p)
		{
			if(PropMessageBoxIconDesc.IsValidValue(p))	return (System.Windows.Forms.MessageBoxIcon)p;
			return (System.Windows.Forms.MessageBoxIcon)0;
		}
		public PropMessageBoxIcon():base()
		{ 
			oValue = (System.Windows.Forms.MessageBoxIcon)0;
		}
        public PropMessageBoxIcon(object p):base()
        {
			oValue = ToMessageBoxIcon(p);
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)	
		{
			int n = (int)ToMessageBoxIcon(oValue);
			info.AddValue("d", n);
		}
		protected PropMessageBoxIcon(SerializationInfo info, StreamingContext context)
		{
			int n = info.GetInt32("d");
			oValue = ToMessageBoxIcon(n);
		}
		public override bool setProperty(object oVal)
		{
			if(PropMessageBoxIconDesc.IsValidValue(oVal))
			{
				oValue = ToMessageBoxIcon(oVal);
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
			return PropMessageBoxIconDesc.ToString(oValue);
		}
		
	}
}
