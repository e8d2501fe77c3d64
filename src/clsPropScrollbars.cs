/*
 * Stores a System.Windows.Forms.ScrollBars value limited to the four members in the descriptor's
 * static selects table: None, Both, Horizontal and Vertical. The constructors, setProperty,
 * deserialization and ToScrollbars all check a value against that table through IsValidValue. An
 * invalid value is replaced with None or rejected. The descriptor offers the table as its
 * selection list and maps values to names for display.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace CyvoLix
{
	#region clsPropScrollbars
	[Serializable]
    public class clsPropScrollbars : clsProperty, System.Runtime.Serialization.ISerializable, ICloneable
	{
		/// <summary>
		/// Unboxing accepts a boxed ScrollBars, or a boxed int since the enum is int-based. Other
		/// types throw and become 0, which is None. For example, 3 gives Both, while 5 is not in
		/// the table and also gives None.
		/// </summary>
		public static System.Windows.Forms.ScrollBars ToScrollbars(Object p)
		{
			System.Windows.Forms.ScrollBars bret;
			try
			{
				bret = (System.Windows.Forms.ScrollBars)p;
			}
			catch
			{
				bret = 0;
			}
			if(clsPropScrollbarsDesc.IsValidValue(bret)) return bret;
			else return 0;
		}
		public clsPropScrollbars()
		{
			this.oValue = ScrollBars.None;
		}
		public clsPropScrollbars(Object p)
		{
			try
			{
				// An argument that cannot be unboxed, or a value outside the table, leaves the
				// property at None.
				System.Windows.Forms.ScrollBars bret = (System.Windows.Forms.ScrollBars)p;
				if(clsPropScrollbarsDesc.IsValidValue(bret))
					oValue = bret;
				else oValue = ScrollBars.None;
			}
			catch
			{
				this.oValue = ScrollBars.None;
			}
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
			if(oValue == null) oValue = ScrollBars.None;
			// oValue must hold a boxed ScrollBars, because it is unboxed to int here. The value is
			// stored as a plain int under "d".
			int n = (int)this.oValue;
			info.AddValue("d", n);
		}

		// The special constructor is used to deserialize values.
		protected clsPropScrollbars( SerializationInfo info, StreamingContext context ) 
		{
			int n = info.GetInt32("d");
			// ToScrollbars turns a stored int that is not in the table into None.
			this.oValue = ToScrollbars(n);
		}
		#endregion
		/// <summary>
		/// An invalid or wrongly typed value returns false and leaves the current value as it was.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			try
			{
				System.Windows.Forms.ScrollBars bret = (System.Windows.Forms.ScrollBars)oVal;
				if(clsPropScrollbarsDesc.IsValidValue(bret))
				{
					oValue = bret;
					return true;
				}
			}
			catch
			{}
			return false;
		}
		public override Object getCoreValue()
		{
			return this.oValue;
		}

		public override string ToString()
		{
			return ToDispString();
		}
		public override string ToDispString()
		{
			return clsPropScrollbarsDesc.ToString(oValue);
		}
	}
	#endregion
	#region clsPropScrollbarsDesc
	public class clsPropScrollbarsDesc : clsPropertyDesc, ICloneable
	{
		/// <summary>
		/// The order of this table fixes the indexes SelectIndex returns and the names ToString
		/// shows.
		/// </summary>
		private static stPropertySelection[] selects = new stPropertySelection[4];
		static clsPropScrollbarsDesc()
		{
			selects[0].sName = "None";
			selects[0].Value = ScrollBars.None;
			selects[1].sName = "Both";
			selects[1].Value = ScrollBars.Both;
			selects[2].sName = "Horizontal";
			selects[2].Value = ScrollBars.Horizontal;
			selects[3].sName = "Vertical";
			selects[3].Value = ScrollBars.Vertical;
		}

		#region ICloneable
		Object ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion

		/// <summary>
		/// Returns the table name for the value, "" when the value is not in the table, or the
		/// exception message when the cast fails. For example, null cannot be unboxed and gives
		/// that message.
		/// </summary>
		public static string ToString(object v)
		{
			string sRet = "";
			try
			{
				ScrollBars mode = (ScrollBars)v;
				for(int i=0;i<selects.Length;i++)
				{
					if(mode == (ScrollBars)selects[i].Value)
					{
						sRet = selects[i].sName;
						break;
					}
				}
			}
			catch(Exception err)
			{
				sRet = err.Message;
			}
			return sRet;
		}
		#region Methods: Constructors
		protected override void clsInit()
		{
			objProperty = new clsPropScrollbars();
		}
		public clsPropScrollbarsDesc()
		{
		}
		public clsPropScrollbarsDesc(int idx, bool common, object sample) : base(idx, common, sample)
		{
		}
		#endregion
		#region Methods: Overridables
		public static bool IsValidValue(Object x)
		{
			bool bRet = false;
			try
			{
				ScrollBars s = (ScrollBars)x;
				for(int i=0;i<selects.Length;i++)
				{
					if((ScrollBars)selects[i].Value == s)
					{
						bRet = true;
						break;
					}
				}
			}
			catch{}
			return bRet;
		}
		/// <summary>
		/// The current value goes through ToScrollbars first, so an unconvertible value is matched
		/// as None.
		/// </summary>
		public override int SelectIndex()
		{
			ScrollBars v = clsPropScrollbars.ToScrollbars(objProperty.getCoreValue());
			for(int i=0;i<selects.Length;i++)
			{
				if((ScrollBars)selects[i].Value == v) return i;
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
			return ToString(this.objProperty.getCoreValue());
		}
		#endregion
	}
	#endregion
}
