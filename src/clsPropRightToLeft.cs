using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	#region clsPropRightToLeft
	/// <summary>
	/// Holds a RightToLeft value; performers also set it from its int code (0 No, 1 Yes,
	/// 2 Inherit). Anything unlisted becomes Inherit.
	/// </summary>
	[Serializable]
	public class clsPropRightToLeft : clsProperty, ISerializable, ICloneable
	{
		public static RightToLeft ToRightToLeft(object p)
		{
			RightToLeft v = RightToLeft.Inherit;
			try
			{
				v = (RightToLeft)Convert.ToInt32(p);
			}
			catch
			{
			}
			if(clsPropRightToLeftDesc.IsValidValue(v))
				return v;
			return RightToLeft.Inherit;
		}
		public clsPropRightToLeft()
		{
			oValue = RightToLeft.Inherit;
		}
		public clsPropRightToLeft(object p)
		{
			oValue = ToRightToLeft(p);
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("d", (int)ToRightToLeft(oValue));
		}
		protected clsPropRightToLeft(SerializationInfo info, StreamingContext context)
		{
			oValue = ToRightToLeft(info.GetInt32("d"));
		}
		/// <summary>
		/// Takes a RightToLeft or its int code; a value outside the list is rejected and the old
		/// value kept.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			if(oVal is RightToLeft || oVal is int)
			{
				RightToLeft v = (RightToLeft)Convert.ToInt32(oVal);
				if(clsPropRightToLeftDesc.IsValidValue(v))
				{
					oValue = v;
					return true;
				}
			}
			return false;
		}
		public override object getCoreValue()
		{
			return oValue;
		}
		public override string ToDispString()
		{
			return ToRightToLeft(oValue).ToString();
		}
	}
	#endregion
	#region clsPropRightToLeftDesc
	public class clsPropRightToLeftDesc : clsPropertyDesc, ICloneable
	{
		private static stPropertySelection[] selects;
		static clsPropRightToLeftDesc()
		{
			selects = new stPropertySelection[3];
			selects[0].sName = "No";
			selects[0].Value = RightToLeft.No;
			selects[1].sName = "Yes";
			selects[1].Value = RightToLeft.Yes;
			selects[2].sName = "Inherit";
			selects[2].Value = RightToLeft.Inherit;
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		protected override void clsInit()
		{
			objProperty = new clsPropRightToLeft();
		}
		public clsPropRightToLeftDesc()
		{
		}
		public clsPropRightToLeftDesc(int idx, bool common, object sample) : base(idx, common, sample)
		{
		}
		public static bool IsValidValue(object x)
		{
			for(int i=0; i<selects.Length; i++)
			{
				if(selects[i].Value.Equals(x))
					return true;
			}
			return false;
		}
		public override int SelectIndex()
		{
			RightToLeft v = clsPropRightToLeft.ToRightToLeft(objProperty.getCoreValue());
			for(int i=0; i<selects.Length; i++)
			{
				if((RightToLeft)selects[i].Value == v)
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
			return objProperty.ToDispString();
		}
	}
	#endregion
}
