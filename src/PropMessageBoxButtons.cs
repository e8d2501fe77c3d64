/*
 * Property holding a MessageBoxButtons value, accepted only if it appears in
 * PropMessageBoxButtonsDesc's table. Conversion falls back to value 0, which is
 * MessageBoxButtons.OK, while setProperty leaves the old value in place and returns false for
 * invalid input. The value is serialized as an int under "d" and restored through the same
 * conversion.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace CyvoLix
{
	[Serializable()]
	public class PropMessageBoxButtons: clsProperty, ISerializable, ICloneable
	{
		public static System.Windows.Forms.MessageBoxButtons ToMessageBoxButtons(object p)
		{
			if(PropMessageBoxButtonsDesc.IsValidValue(p))	return (System.Windows.Forms.MessageBoxButtons)p;
			return (System.Windows.Forms.MessageBoxButtons)0;
		}
		public PropMessageBoxButtons():base()
		{ 
			oValue = (System.Windows.Forms.MessageBoxButtons)0;
		}
        public PropMessageBoxButtons(object p):base()
        {
			oValue = ToMessageBoxButtons(p);
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)	
		{
			int n = (int)ToMessageBoxButtons(oValue);
			info.AddValue("d", n);
		}
		protected PropMessageBoxButtons(SerializationInfo info, StreamingContext context)
		{
			int n = info.GetInt32("d");
			oValue = ToMessageBoxButtons(n);
		}
		public override bool setProperty(object oVal)
		{
			if(PropMessageBoxButtonsDesc.IsValidValue(oVal))
			{
				oValue = ToMessageBoxButtons(oVal);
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
			return PropMessageBoxButtonsDesc.ToString(oValue);
		}
		
	}
}
