using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	#region clsPropPrintOption
	/// <summary>
	/// How a printed page fits the paper (enumPrintOption); anything unlisted becomes BestFit.
	/// </summary>
	[Serializable]
	public class clsPropPrintOption : clsProperty, ISerializable, ICloneable
	{
		public static enumPrintOption ToPrintOption(object p)
		{
			enumPrintOption v = enumPrintOption.BestFit;
			try
			{
				v = (enumPrintOption)Convert.ToInt32(p);
			}
			catch
			{
			}
			if(clsPropPrintOptionDesc.IsValidValue(v))
				return v;
			return enumPrintOption.BestFit;
		}
		public clsPropPrintOption()
		{
			oValue = enumPrintOption.BestFit;
		}
		public clsPropPrintOption(object p)
		{
			oValue = ToPrintOption(p);
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("d", (int)ToPrintOption(oValue));
		}
		protected clsPropPrintOption(SerializationInfo info, StreamingContext context)
		{
			oValue = ToPrintOption(info.GetInt32("d"));
		}
		/// <summary>
		/// Rejects a value that is not one of the listed options and keeps the old one.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			if(oVal is enumPrintOption && clsPropPrintOptionDesc.IsValidValue(oVal))
			{
				oValue = oVal;
				return true;
			}
			return false;
		}
		public override object getCoreValue()
		{
			return oValue;
		}
		public override string ToDispString()
		{
			return ToPrintOption(oValue).ToString();
		}
	}
	#endregion
	#region clsPropPrintOptionDesc
	public class clsPropPrintOptionDesc : clsPropertyDesc, ICloneable
	{
		private static stPropertySelection[] selects;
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
		object ICloneable.Clone()
		{
			return Clone2();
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
			enumPrintOption v = clsPropPrintOption.ToPrintOption(objProperty.getCoreValue());
			for(int i=0; i<selects.Length; i++)
			{
				if((enumPrintOption)selects[i].Value == v)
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
