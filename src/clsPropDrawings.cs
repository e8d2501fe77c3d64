/*
 * Wraps a clsDrawingList as a property value, serializes it under "s" and reports its entry count
 * for display. ToDrawingList turns null or any value that is not a list into a new empty list.
 */
using System;
using System.Runtime.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;

namespace CyvoLix
{
	[Serializable()]
	public class clsPropDrawings: clsProperty, ISerializable, ICloneable
	{
		#region cast
		public static clsDrawingList ToDrawingList(object v)
		{
			if(v==null) return new clsDrawingList();
			if(v is clsDrawingList) return (clsDrawingList)v;
			return new clsDrawingList();
		}
		#endregion
		#region ICloneable メンバ
		object ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion
		#region Serializable
		public override void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			clsDrawingList v = ToDrawingList(this.oValue);
			info.AddValue("s",v,typeof(clsDrawingList));
		}
		protected clsPropDrawings(SerializationInfo info, StreamingContext context)
		{
			this.oValue=ToDrawingList(info.GetValue("s",typeof(clsDrawingList)));
		}
		#endregion
		public clsPropDrawings()
		{
			oValue=new clsDrawingList();
		}
		/// <summary>
		/// A value of another type makes the cast throw; the exception is caught and an empty list
		/// is stored instead.
		/// </summary>
		public clsPropDrawings(object p)
		{
			try
			{
				oValue=(clsDrawingList)p;
			}catch
			{
				oValue=new clsDrawingList();
			}
		}
		/// <summary>
		/// For example, a list of three drawings displays as "Drawings:3".
		/// </summary>
		public override string ToDispString()
		{
			clsDrawingList v = ToDrawingList(this.oValue);
			return "Drawings:"+v.Count.ToString();
		}
	}
}
