using System;
using System.Runtime.Serialization;

namespace CyvoLix
{
	#region clsPropSelection
	/// <summary>
	/// One of the values its desc lists (an enum's), saved as its int code; ToValue turns anything
	/// unlisted into the default.
	/// </summary>
	[Serializable]
	public abstract class clsPropSelection : clsProperty, ISerializable
	{
		/// <summary>
		/// The listed value with the int code of p, or def.
		/// </summary>
		public static object ToSelection(object p, stPropertySelection[] selects, object def)
		{
			try
			{
				int n = Convert.ToInt32(p);
				for(int i=0; i<selects.Length; i++)
				{
					if(Convert.ToInt32(selects[i].Value) == n)
						return selects[i].Value;
				}
			}
			catch
			{
			}
			return def;
		}
		public abstract object ToValue(object p);
		protected clsPropSelection()
		{
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("d", Convert.ToInt32(ToValue(oValue)));
		}
		protected clsPropSelection(SerializationInfo info, StreamingContext context)
		{
			oValue = ToValue(info.GetInt32("d"));
		}
		/// <summary>
		/// Rejects a value that is not one of the listed ones and keeps the old one.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			if(oVal == null || !oVal.Equals(ToValue(oVal)))
				return false;
			oValue = oVal;
			return true;
		}
		public override object getCoreValue()
		{
			return oValue;
		}
		public override string ToDispString()
		{
			return ToValue(oValue).ToString();
		}
	}
	#endregion
	#region clsPropSelectionDesc
	public abstract class clsPropSelectionDesc : clsPropertyDesc
	{
		protected clsPropSelectionDesc()
		{
		}
		protected clsPropSelectionDesc(int idx, bool common, object sample) : base(idx, common, sample)
		{
		}
		public override int SelectIndex()
		{
			stPropertySelection[] selects = GetSelectionList();
			object v = ((clsPropSelection)objProperty).ToValue(objProperty.getCoreValue());
			for(int i=0; i<selects.Length; i++)
			{
				if(selects[i].Value.Equals(v))
					return i;
			}
			return -1;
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
