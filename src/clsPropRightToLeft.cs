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
	public class clsPropRightToLeft : clsPropSelection
	{
		public static RightToLeft ToRightToLeft(object p)
		{
			return (RightToLeft)ToSelection(p, clsPropRightToLeftDesc.selects, RightToLeft.Inherit);
		}
		public override object ToValue(object p)
		{
			return ToRightToLeft(p);
		}
		public clsPropRightToLeft()
		{
			oValue = RightToLeft.Inherit;
		}
		public clsPropRightToLeft(object p)
		{
			oValue = ToRightToLeft(p);
		}
		protected clsPropRightToLeft(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
		/// <summary>
		/// Takes a RightToLeft or its int code.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			return base.setProperty(oVal is int ? (RightToLeft)(int)oVal : oVal);
		}
	}
	#endregion
	#region clsPropRightToLeftDesc
	public class clsPropRightToLeftDesc : clsPropSelectionDesc
	{
		internal static stPropertySelection[] selects;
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
		public override stPropertySelection[] GetSelectionList()
		{
			return selects;
		}
	}
	#endregion
}
