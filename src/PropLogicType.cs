/*
 * Property holding one enumLogicType value, validated against the table in PropLogicTypeDesc.
 * Invalid input becomes Contains in the constructors and in conversion, but setProperty rejects
 * it, keeping the old value and returning false. The value is serialized as an int under "d".
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace CyvoLix
{
	[Serializable()]
	public class PropLogicType: clsProperty, ISerializable, ICloneable
	{
		public static enumLogicType ToLogicType(object p)
		{
			if(PropLogicTypeDesc.IsValidValue(p))	return (enumLogicType)p;
			return enumLogicType.Contains;
		}
		public PropLogicType():base()
		{ 
			oValue = enumLogicType.Contains;
		}
        public PropLogicType(object p):base()
        {
			oValue = ToLogicType(p);
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)	
		{
			int n = (int)ToLogicType(oValue);
			info.AddValue("d", n);
		}
		protected PropLogicType(SerializationInfo info, StreamingContext context)
		{
			int n = info.GetInt32("d");
			// An int that is not in the table falls back to Contains.
			oValue = ToLogicType(n);
		}
		public override bool setProperty(object oVal)
		{
			if(PropLogicTypeDesc.IsValidValue(oVal))
			{
				oValue = ToLogicType(oVal);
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
			return PropLogicTypeDesc.ToString(oValue);
		}
		
	}
}
