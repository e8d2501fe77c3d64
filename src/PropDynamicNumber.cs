/*
 * Holds an integer property whose allowed values and their display names come from a list kept by
 * the descriptor. PropDynamicNumber stores the number in oValue and serializes only that integer,
 * under "d". PropDynamicNumberDesc builds stPropertySelection entries with AddItem. It uses them
 * to find the selected position, check candidate values and turn the current number into its name
 * for display.
 */
using System;
using System.Runtime;
using System.Windows.Forms;
using System.Data;

namespace CyvoLix
{
	[Serializable]
	public class PropDynamicNumber :clsProperty, System.Runtime.Serialization.ISerializable ,System.ICloneable
	{
		public PropDynamicNumber()
		{
			//default values
			oValue = 0;
		}

		public PropDynamicNumber(object p)
		{
			//input attribute values
			oValue = clsProperty.ToInt(p);
		}

		#region ICloneable Members

		object System.ICloneable.Clone()
		{
			return Clone2();
		}

		#endregion

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context)
		{
			int n = clsProperty.ToInt(oValue);
			// The integer is written under "d", the key the protected constructor below reads
			// back.
			info.AddValue("d",n);
		}

		protected PropDynamicNumber(System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context)
		{
			oValue = info.GetInt32("d");
		}

		public override bool setProperty( Object oVal )
		{
			try
			{
				// Convert.ToInt32 accepts strings and other numeric types: "42" gives 42, 5.5
				// rounds to 6 and 4.5 to 4 (to even), and null gives 0 and succeeds. Unparsable or
				// out-of-range input throws, is caught, and returns false with the old value kept.
				oValue = Convert.ToInt32(oVal);
				return true;
			}
			catch
			{
			}
			return false;
		}
		public override Object getCoreValue()
		{
			return oValue;
		}

		public override string ToString()
		{
			return ToDispString();
		}

		public override string ToDispString()
		{
			if ( oValue == null ) return "";
			return oValue.ToString();
		}
	}

	public class PropDynamicNumberDesc :clsPropertyDesc , System.ICloneable
	{
		public string ToString ( object v ) 
		{
			// Looks up the name whose id equals v. Returns an empty string when no entry matches
			// or the list is null. If an entry's Value is not a boxed int, the cast throws and the
			// exception message is returned instead.
			string s = "";
			try
			{
				if ( selects != null ) 
				{
					int n = clsProperty.ToInt(v);
					for ( int i = 0 ; i < selects.Length ; i++)
					{
						if ( n == (int)selects[i].Value ) 
						{
							s = selects[i].sName;
							break;
						}
					}
				}
			}
			catch(Exception ex)
			{
				s = ex.Message;
			}
			return s;
		}

		#region ICloneable Members

		object System.ICloneable.Clone()
		{
			return Clone2();
		}

		#endregion

		protected override void clsInit()
		{
			objProperty = new PropDynamicNumber();
		}
		private stPropertySelection[] selects = new stPropertySelection[0];

		public int GetCount() 
		{
			if ( selects == null ) return 0;
			return selects.Length;
		}
		public void Clear()
		{
			selects = new stPropertySelection[0];
		}

		public int GetID(int index)
		{
			if ( index >= 0 && index < GetCount()) 
			{
				return (int)selects[index].Value;
			}
			// Out-of-range indexes return 0, which cannot be told apart from a stored id of 0.
			return 0;
		}
		public void AddItem( int id, string name )
		{
			// An id already present is ignored, so the first name given for it is kept. Otherwise
			// the list is copied into an array one longer with the new entry at the end.
			bool br = false;
			if ( selects == null ) selects = new stPropertySelection[0];
			int n = selects.Length;
			for ( int i = 0 ; i < n ; i++)
			{
				if ( (int)selects[i].Value == id ) 
				{
					br = true;
					break;
				}
			}
			if ( !br ) 
			{
				stPropertySelection[] newp = new stPropertySelection[n+1];
				for ( int i = 0 ; i < n ; i++)
				{
					newp[i].sName = selects[i].sName;
					newp[i].Value = selects[i].Value;
				}
				newp[n].sName = name;
				newp[n].Value = id;
				selects = newp;
			}
		}

		public PropDynamicNumberDesc()
		{
		
		}

		public PropDynamicNumberDesc( int idx , bool common, object sample) : base(idx, common, sample)
		{
		
		}

		public bool IsValidValue( object x )
		{
			if ( x == null ) return false;
			bool br = false;
			try
			{
				// Unboxing needs x to be exactly an int. A long or a string throws, is caught, and
				// the value counts as invalid.
				int n = (int)x;
				for ( int i = 0 ; i < selects.Length ; i++)
				{
					if((int)selects[i].Value == n ) 
					{
						br = true;
						break;
					}
				}
			}
			catch
			{
			}
			return br;
		}

		public override int SelectIndex ()
		{
			// Returns the list position of the current value, or -1 when that value is not in the
			// list.
			int val = clsProperty.ToInt(objProperty.getCoreValue());
			for ( int i = 0 ; i < selects.Length ; i++)
			{
				if ( (int)selects[i].Value == val ) 
				{
					return i;
				}
			}
			return -1;
		}
		public override stPropertySelection[] GetSelectionList ()
		{
			return selects;
		}

		public override bool allowInPlaceEditing()
		{
			return false;
		}

		public override string ToDispString()
		{
			// Shows the name of the current value rather than the number, so a value not in the
			// list displays as empty.
			return this.ToString(objProperty.getCoreValue());
		}
	}
}
