using System;
using System.Runtime.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;

namespace CyvoLix
{
	[Serializable()]
	public class clsPropDockStyle: clsProperty, ISerializable, ICloneable
	{
		#region cast
		/// <summary>
		/// Null, a value that cannot be cast to DockStyle, and a style absent from the list all
		/// give Top.
		/// </summary>
		public static DockStyle ToDockStyle(object p)
		{
			if(p==null) return DockStyle.Top;
			try
			{
				DockStyle v=(DockStyle)p;
				if(clsPropDockStyleDesc.IsValidValue(v)) return v;
				return DockStyle.Top;
			}
			catch {}
			return DockStyle.Top;
		}
		#endregion
	
		public clsPropDockStyle()
		{
			oValue=DockStyle.Top;
		}
		public clsPropDockStyle(object p)
		{
			this.oValue=ToDockStyle(p);
		}
		#region ICloneable メンバ
		object ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion
		#region Serializable
		public override void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			// Stored as a plain number; on load, a number that matches no listed style becomes
			// Top.
			int n=(int)ToDockStyle(oValue);
			info.AddValue("d",n);
		}
		protected clsPropDockStyle(SerializationInfo info, StreamingContext context)
		{
			int n=info.GetInt32("d");
			this.oValue=ToDockStyle(n);
		}
		#endregion
		
		/// <summary>
		/// Always reports success, because any input is coerced rather than rejected.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			oValue=ToDockStyle(oVal);
			return true;
		}
		public override object getCoreValue()
		{
			return oValue;
		}
		public override string ToString()
		{
			return this.ToDispString();
		}
		public override string ToDispString()
		{
			return clsPropDockStyleDesc.ToString(oValue);
		}

	}
}
