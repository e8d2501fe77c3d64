using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace CyvoLix
{
	public class clsPropRectDesc : clsPropertyDesc, ICloneable
	{
		protected override void clsInit()
		{
			objProperty = new clsPropRect();
		}
		public clsPropRectDesc()
		{
		}
		public clsPropRectDesc(int idx, bool common, object sample) : base(idx, common, sample)
		{
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
	}

	/// <summary>
	/// Holds a Rectangle, edited as the text "x, y, width, height".
	/// </summary>
	[Serializable]
	public class clsPropRect : clsProperty, ISerializable, ICloneable
	{
		/// <summary>
		/// Rectangle, RectangleF or the text "x, y, w, h"; anything else gives an empty rectangle.
		/// </summary>
		public static Rectangle ToRect(object v)
		{
			if(v is Rectangle) return (Rectangle)v;
			if(v is RectangleF) return Rectangle.Truncate((RectangleF)v);
			if(v is string)
			{
				int[] a = clsPropPoint.ParseInts((string)v, 4);
				if(a != null) return new Rectangle(a[0], a[1], a[2], a[3]);
			}
			return Rectangle.Empty;
		}
		public clsPropRect()
		{
			oValue = Rectangle.Empty;
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		/// <summary>
		/// Text that does not parse is refused and the value stays as it was.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			if(oVal is string)
			{
				if(clsPropPoint.ParseInts((string)oVal, 4) == null) return false;
			}
			else if(!(oVal is Rectangle || oVal is RectangleF))
			{
				return false;
			}
			oValue = ToRect(oVal);
			return true;
		}
		public override void FromString(string s)
		{
			if(s != null) setProperty(s);
		}
		public override string ToDispString()
		{
			Rectangle rc = ToRect(oValue);
			return rc.X.ToString() + ", " + rc.Y.ToString() + ", " + rc.Width.ToString() + ", " + rc.Height.ToString();
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			Rectangle rc = ToRect(oValue);
			info.AddValue("x", rc.X);
			info.AddValue("y", rc.Y);
			info.AddValue("w", rc.Width);
			info.AddValue("h", rc.Height);
		}
		protected clsPropRect(SerializationInfo info, StreamingContext context)
		{
			oValue = new Rectangle(info.GetInt32("x"), info.GetInt32("y"), info.GetInt32("w"), info.GetInt32("h"));
		}
	}
}
