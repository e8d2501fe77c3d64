/*
 * Stores an enumSecurityTypes value limited to the three entries in the descriptor's selects
 * table. In the selection list they are named "NotProtected", "Designer" and "Viewer".
 * Construction, conversion, deserialization and setProperty all check a value through
 * IsValidValue, and either fall back to NotProtected or reject it. The value is serialized as one
 * byte under "s".
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace CyvoLix
{
	#region clsPropSecurityDesc
	public class clsPropSecurityDesc : clsPropertyDesc, ICloneable
	{
		/// <summary>
		/// Protected is listed as "Designer" and Restricted as "Viewer". ToDispString uses the same
		/// labels.
		/// </summary>
		private static stPropertySelection[] selects = new stPropertySelection[3];
		static clsPropSecurityDesc()
		{
			selects[0].sName = "NotProtected";
			selects[0].Value = enumSecurityTypes.NotProtected;
			selects[1].sName = "Designer";
			selects[1].Value = enumSecurityTypes.Protected;
			selects[2].sName = "Viewer";
			selects[2].Value = enumSecurityTypes.Restricted;
		}
		#region Methods: Constructors
		protected override void clsInit()
		{
			objProperty = new clsPropSecurity(enumSecurityTypes.NotProtected);
		}
		public clsPropSecurityDesc()
		{
		}
		public clsPropSecurityDesc(int idx, bool common, object sample) : base(idx, common, sample)
		{
		}
		#endregion
		#region Methods: Overridables
		/// <summary>
		/// A value that cannot be unboxed to enumSecurityTypes lands in the catch and counts as
		/// invalid.
		/// </summary>
		public static bool IsValidValue(Object x)
		{
			bool bRet = false;
			try
			{
				enumSecurityTypes s = (enumSecurityTypes)x;
				for(int i=0;i<selects.Length;i++)
				{
					if((enumSecurityTypes)selects[i].Value == s)
					{
						bRet = true;
						break;
					}
				}
			}
			catch{}
			return bRet;
		}
		public override int SelectIndex()
		{
			enumSecurityTypes v = clsPropSecurity.ToSecurityType(objProperty.getCoreValue());
			for(int i=0;i<selects.Length;i++)
			{
				if((enumSecurityTypes)selects[i].Value == v) return i;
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
		#endregion
		#region ICloneable
		Object ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion
	}
	#endregion
	#region clsPropSecurity
	[Serializable]
    public class clsPropSecurity : clsProperty, System.Runtime.Serialization.ISerializable, ICloneable
	{
		public clsPropSecurity()
		{
			this.oValue = enumSecurityTypes.NotProtected;
		}
		/// <summary>
		/// Anything that is not one of the three table values, null included, is mapped to
		/// NotProtected.
		/// </summary>
		public static enumSecurityTypes ToSecurityType(Object v)
		{
			if(clsPropSecurityDesc.IsValidValue(v)) return (enumSecurityTypes)v;
			return enumSecurityTypes.NotProtected;
		}
		public clsPropSecurity(Object v)
		{
			enumSecurityTypes sb = ToSecurityType(v);
			if(clsPropSecurityDesc.IsValidValue(sb))
				oValue = sb;
			else oValue = enumSecurityTypes.NotProtected;
		}
		#region Clone
		object ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion
	
		#region ISerializable
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// If oValue cannot be unboxed, NotProtected is saved. The enum value is narrowed to a
			// byte before it is stored.
			enumSecurityTypes sb = enumSecurityTypes.NotProtected;
			try
			{
				sb = (enumSecurityTypes)oValue;
			}
			catch{}
			byte n = (byte)sb;
			info.AddValue("s", n);
		}

		// The special constructor is used to deserialize values.
		protected clsPropSecurity( SerializationInfo info, StreamingContext context ) 
		{
			// A stored byte that is not one of the table values is loaded as NotProtected.
			enumSecurityTypes sret = enumSecurityTypes.NotProtected;
			byte n = info.GetByte("s");
			try
			{
				sret = (enumSecurityTypes)n;
			}
			catch{}
			if(clsPropSecurityDesc.IsValidValue(sret))
			{
				oValue = sret;
			}
			else oValue = enumSecurityTypes.NotProtected;
		}
		#endregion

		public override string ToDispString()
		{
			// A value that cannot be unboxed is shown as "Not protected". A convertible value
			// outside the three cases is shown as "".
			enumSecurityTypes ret = enumSecurityTypes.NotProtected;
			try
			{
				ret = (enumSecurityTypes)oValue;
			}
			catch{}
			switch(ret)
			{
				case enumSecurityTypes.NotProtected:
					return "Not protected";
				case enumSecurityTypes.Protected:
					return "Designer";
				case enumSecurityTypes.Restricted:
					return "Viewer";
			}
			return "";
		}
		/// <summary>
		/// Returns false, and keeps the current value, when oVal is not an enumSecurityTypes or is
		/// outside the table.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			try
			{
				enumSecurityTypes bret = (enumSecurityTypes)oVal;
				if(clsPropSecurityDesc.IsValidValue(bret))
				{
					oValue = bret;
					return true;
				}
			}
			catch
			{}
			return false;
		}
	}
	#endregion
}
