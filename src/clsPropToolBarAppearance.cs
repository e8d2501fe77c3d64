/*
 * Stores a toolbar appearance as a property limited to values that
 * clsPropToolBarAppearanceDesc.IsValidValue accepts. The value constructor, setter, serializer,
 * loader and display all go through ToToolBarAppearance, so null, uncastable or unlisted input
 * becomes Flat.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Runtime.Serialization;

namespace CyvoLix
{
	[Serializable]
	public class clsPropToolBarAppearance : clsProperty, ISerializable, ICloneable
	{
		public static ToolBarAppearance ToToolBarAppearance(object p)
		{
			if(p == null)
			{
				return ToolBarAppearance.Flat;
			}
			try
			{
				ToolBarAppearance x = (ToolBarAppearance)p;
				if(clsPropToolBarAppearanceDesc.IsValidValue(x))
				{
					return x;
				}
				return ToolBarAppearance.Flat;
			}
			catch
			{
				return ToolBarAppearance.Flat;
			}
		}
		public clsPropToolBarAppearance()
		{
			oValue = ToolBarAppearance.Flat;
		}
		public clsPropToolBarAppearance(object p)
		{
			oValue = ToToolBarAppearance(p);
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The value is normalised before it is written, so an unlisted or missing oValue is
			// saved as the integer for Flat.
			int p = (int)ToToolBarAppearance(oValue);
			info.AddValue("d", p);
		}
 
		protected clsPropToolBarAppearance(SerializationInfo info, StreamingContext context)
		{
			int p = info.GetInt32("d");
			oValue = ToToolBarAppearance(p);
		}

		/// <summary>
		/// Returns true for any input, because the input is coerced first and invalid input is
		/// stored as Flat.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			oValue = ToToolBarAppearance(oVal);
			return true;
		}
		public override object getCoreValue()
		{
			return oValue;
		}
		public override string ToString()
		{
			return ToDispString();
		}

		/// <summary>
		/// Only Flat and Normal have labels here; any other accepted value shows as an empty
		/// string.
		/// </summary>
		public override string ToDispString()
		{
			string s = "";
			ToolBarAppearance t = ToToolBarAppearance(oValue);
			switch(t)
			{
				case ToolBarAppearance.Flat:
					s="Flat";
					break;
				case ToolBarAppearance.Normal:
					s="Normal";
					break;
			}
			return s;
		}
	}
}
