/*
 * Stores a Windows Forms FlatStyle value limited to the four styles listed in the descriptor's
 * static table. The constructor, setProperty and deserialization all check the value against that
 * table through IsValidValue. The descriptor uses the same table for display names and the
 * selection list, and the value is serialized as an int.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Data;

namespace CyvoLix
{
	[Serializable]
	public class clsPropFlatStyle: clsProperty, ISerializable, ICloneable
	{
		/// <summary>
		/// A value that cannot be cast falls back to Flat. A cast that succeeds but is not in the
		/// table, such as 7, falls back to Standard.
		/// </summary>
		public static System.Windows.Forms.FlatStyle ToFlatStyle(object p)
		{
			System.Windows.Forms.FlatStyle iv;
			try
			{
				iv = (System.Windows.Forms.FlatStyle)p;
			}
			catch
			{
				//default
				iv = System.Windows.Forms.FlatStyle.Flat;
			}

			if(clsPropFlatStyleDesc.IsValidValue(iv))
				return iv;
			//default
			return System.Windows.Forms.FlatStyle.Standard;
		}

		#region construction & termination
		public clsPropFlatStyle() : base()
		{
			oValue = System.Windows.Forms.FlatStyle.Standard;
		}

		/// <summary>
		/// Unlike ToFlatStyle, this constructor stores Standard on any failure, including a value
		/// that cannot be cast.
		/// </summary>
		public clsPropFlatStyle(object p)
		{
			try
			{
				System.Windows.Forms.FlatStyle iv = (System.Windows.Forms.FlatStyle)p;
				if(clsPropFlatStyleDesc.IsValidValue((object)iv))
				{
					oValue = iv;
				}
				else
				{
					//default
					oValue = System.Windows.Forms.FlatStyle.Standard;
				}
			}
			catch
			{
				//default
				oValue = System.Windows.Forms.FlatStyle.Standard;
			}
		}
		#endregion

		#region ICloneable Members

		object ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion

		#region ISerializable Members

		/// <summary>
		/// A null value is replaced by Standard before the cast to int, so the "d" entry is written
		/// every time.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if(oValue == null)
			{
				//default
				oValue = System.Windows.Forms.FlatStyle.Standard;
			}
			int iv = (int)(oValue);
			info.AddValue("d", iv);
		}

		protected clsPropFlatStyle(SerializationInfo info, StreamingContext context)
		{
			int iv = info.GetInt32("d");
			oValue = ToFlatStyle((object)iv);
		}

		#endregion

		#region clsProperty abstracts
		/// <summary>
		/// Set the value from this generic object
		/// </summary>
		/// <param name="oVal"></param>
		public override bool setProperty(object oVal)
		{
			// Input that is invalid or cannot be cast returns false and keeps the current value.
			try
			{
				System.Windows.Forms.FlatStyle iv = (System.Windows.Forms.FlatStyle)oVal;

				if(clsPropFlatStyleDesc.IsValidValue(iv))
				{
					this.oValue = iv;
					return true;
				}
			}
			catch
			{
			}
			return false;
		}

		public override object getCoreValue()
		{
			return oValue;
		}

		public override string ToString()
		{
			return this.ToDispString();
		}

		public override string ToDispString()
		{
			return clsPropFlatStyleDesc.ToString(oValue);
		}
		#endregion
	}

	public class clsPropFlatStyleDesc : clsPropertyDesc, System.ICloneable
	{
		/// <summary>
		/// Shared by every descriptor and returned as is by GetSelectionList, so all callers see
		/// the same array.
		/// </summary>
		private static stPropertySelection[] selects;
		static clsPropFlatStyleDesc()
		{
			selects = new stPropertySelection[4];
			selects[0] = new stPropertySelection();
			selects[0].sName = "Flat";
			selects[0].Value = System.Windows.Forms.FlatStyle.Flat;
			selects[1] = new stPropertySelection();
			selects[1].sName = "Popup";
			selects[1].Value = System.Windows.Forms.FlatStyle.Popup;
			selects[2] = new stPropertySelection();
			selects[2].sName = "Standard";
			selects[2].Value = System.Windows.Forms.FlatStyle.Standard;
			selects[3] = new stPropertySelection();
			selects[3].sName = "System";
			selects[3].Value = System.Windows.Forms.FlatStyle.System;
		}
		#region ICloneable Members

		object ICloneable.Clone ()
		{
			return Clone2(); 
		}
		
		/// <summary>
		/// Returns the table name for a matching style, an empty string for an unlisted one, and
		/// the exception message if the value cannot be cast.
		/// </summary>
		public static string ToString(object v)
		{
			string retv = "";
			try
			{
				System.Windows.Forms.FlatStyle iv = (System.Windows.Forms.FlatStyle)v;
				for(int i = 0; i < selects.Length; ++i)
				{
					if(iv == (System.Windows.Forms.FlatStyle)(selects[i].Value))
					{
						retv = selects[i].sName;
						break;
					}
				}
			}
			catch(Exception ex)
			{
				retv = ex.Message;
			}
			return retv;
		}

		protected override void clsInit()
		{
			objProperty = new clsPropFlatStyle();
		}
		#endregion

		public clsPropFlatStyleDesc()
		{
		}

		public clsPropFlatStyleDesc(int idx, bool common, object sample): base(idx, common,sample)
		{
		}

		/// <summary>
		/// A value is valid only when it can be cast to FlatStyle and matches one of the four table
		/// entries; a failed cast gives false.
		/// </summary>
		public static bool IsValidValue(object x)
		{
			bool retv = false;
			try
			{
				System.Windows.Forms.FlatStyle iv = (System.Windows.Forms.FlatStyle)x;
				for(int i = 0; i < selects.Length; ++i)
				{
					if((System.Windows.Forms.FlatStyle)(selects[i].Value) == iv)
					{
						retv = true;
						break;
					}
				}
			}
			catch
			{
			}
			return retv;
		}

		/// <summary>
		/// The core value first goes through ToFlatStyle, which only returns table values, so one
		/// of the four positions is always found.
		/// </summary>
		public override int SelectIndex()
		{
			System.Windows.Forms.FlatStyle iv = (System.Windows.Forms.FlatStyle)clsPropFlatStyle.ToFlatStyle(objProperty.getCoreValue());
			for(int i = 0; i < selects.Length; ++i)
			{
				if((System.Windows.Forms.FlatStyle)(selects[i].Value) == iv)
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
			return ToString(objProperty.getCoreValue());
		}

	}
}
