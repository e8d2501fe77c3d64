using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace CyvoLix
{
	public class clsPropPointDesc : clsPropertyDesc, ICloneable
	{
		protected override void clsInit()
		{
			objProperty = new clsPropPoint();
		}
		public clsPropPointDesc()
		{
		}
		public clsPropPointDesc(int idx, bool common, object sample) : base(idx, common, sample)
		{
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
	}

	/// <summary>
	/// Holds a Point, edited as the text "x, y".
	/// </summary>
	[Serializable]
	public class clsPropPoint : clsProperty, ISerializable, ICloneable
	{
		/// <summary>
		/// Point, PointF, Size or the text "x, y"; anything else gives 0,0.
		/// </summary>
		public static Point ToPoint(object v)
		{
			if(v is Point) return (Point)v;
			if(v is PointF) return Point.Truncate((PointF)v);
			if(v is Size) return new Point((Size)v);
			if(v is string)
			{
				int[] a = ParseInts((string)v, 2);
				if(a != null) return new Point(a[0], a[1]);
			}
			return Point.Empty;
		}
		/// <summary>
		/// Reads count comma separated whole numbers, as in "10, 20"; null when the text does not
		/// hold exactly that many.
		/// </summary>
		public static int[] ParseInts(string s, int count)
		{
			string[] parts = s.Split(',');
			if(parts.Length != count) return null;
			int[] a = new int[count];
			for(int i=0;i<count;i++)
			{
				if(!int.TryParse(parts[i].Trim(), out a[i])) return null;
			}
			return a;
		}
		public clsPropPoint()
		{
			oValue = Point.Empty;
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
				if(ParseInts((string)oVal, 2) == null) return false;
			}
			else if(!(oVal is Point || oVal is PointF || oVal is Size))
			{
				return false;
			}
			oValue = ToPoint(oVal);
			return true;
		}
		public override void FromString(string s)
		{
			if(s != null) setProperty(s);
		}
		public override string ToDispString()
		{
			Point p = ToPoint(oValue);
			return p.X.ToString() + ", " + p.Y.ToString();
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			Point p = ToPoint(oValue);
			info.AddValue("x", p.X);
			info.AddValue("y", p.Y);
		}
		protected clsPropPoint(SerializationInfo info, StreamingContext context)
		{
			oValue = new Point(info.GetInt32("x"), info.GetInt32("y"));
		}
	}
}
