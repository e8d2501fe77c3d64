using System;
using System.Runtime.Serialization;

namespace CyvoLix
{
	#region clsPropPrintOption
	/// <summary>
	/// How a printed page fits the paper (enumPrintOption); anything unlisted becomes BestFit.
	/// </summary>
	[Serializable]
	public class clsPropPrintOption : clsPropSelection
	{
		public static enumPrintOption ToPrintOption(object p)
		{
			return (enumPrintOption)ToSelection(p, clsPropPrintOptionDesc.selects, enumPrintOption.BestFit);
		}
		public override object ToValue(object p)
		{
			return ToPrintOption(p);
		}
		public clsPropPrintOption()
		{
			oValue = enumPrintOption.BestFit;
		}
		public clsPropPrintOption(object p)
		{
			oValue = ToPrintOption(p);
		}
		protected clsPropPrintOption(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
	#endregion
	#region clsPropPrintOptionDesc
	public class clsPropPrintOptionDesc : clsPropSelectionDesc
	{
		internal static stPropertySelection[] selects;
		static clsPropPrintOptionDesc()
		{
			selects = new stPropertySelection[3];
			selects[0].sName = "BestFit";
			selects[0].Value = enumPrintOption.BestFit;
			selects[1].sName = "StretchToPage";
			selects[1].Value = enumPrintOption.StretchToPage;
			selects[2].sName = "Scale";
			selects[2].Value = enumPrintOption.Scale;
		}
		protected override void clsInit()
		{
			objProperty = new clsPropPrintOption();
		}
		public clsPropPrintOptionDesc()
		{
		}
		public clsPropPrintOptionDesc(int idx, bool common, object sample) : base(idx, common, sample)
		{
		}
		public override stPropertySelection[] GetSelectionList()
		{
			return selects;
		}
	}
	#endregion
}
