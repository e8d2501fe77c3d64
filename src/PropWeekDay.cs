/*
 * Holds a DayOfWeek as a property and maps it to and from display names through a static
 * seven-entry table in the descriptor. That table serves validation, display text, the selection
 * list and the selected index. Invalid input falls back to Sunday when converting and is refused
 * when set. Serialization stores the day as an int under "d".
 */
using System;
using System.Runtime.Serialization;

namespace CyvoLix
{
    [Serializable]
    public class PropWeekDay : clsProperty, ISerializable, ICloneable
    {

		/// <summary>
		/// The unboxing cast also accepts a boxed int, so 3 gives Wednesday. A value outside the
		/// table, such as 9, or an uncastable value such as a string, gives Sunday.
		/// </summary>
		static public DayOfWeek ToWeekDay(object p)
        {
            if (PropWeekDayDesc.IsValidValue(p))
            {
                return (DayOfWeek)p;
            }
            else
                return DayOfWeek.Sunday;
        }
        public PropWeekDay()
        {
            oValue = DayOfWeek.Sunday;
        }
        public PropWeekDay(Object p)
        {
            oValue = ToWeekDay(p);
        }
        object ICloneable.Clone()
        {
            return this.Clone2();
        }
		 //ISerializable member
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Stored as the enum's int value, for example Friday as 5.
            int i = (int)ToWeekDay(oValue);
            info.AddValue("d", i);
        }
        protected PropWeekDay(SerializationInfo info, StreamingContext context)
        {
            int i = info.GetInt32("d");
            // The int is converted back through ToWeekDay, so an out-of-range number loads as
            // Sunday.
            oValue = PropWeekDay.ToWeekDay(i);
        }
		public override bool setProperty(object oVal)
        {
            // Invalid values return false and leave the current day unchanged.
            if (PropWeekDayDesc.IsValidValue(oVal))
            {
                oValue=ToWeekDay(oVal);
                return true;
            }
            return false;
        }
        public override object getCoreValue()
        {
            return oValue;
        }
        //convert to string

        public override string ToString()
        {
            return this.ToDispString();
        }
        public override string ToDispString()
        {
            return PropWeekDayDesc.ToString(oValue);
        }
    }
	public class PropWeekDayDesc : clsPropertyDesc,ICloneable
    {
		/// <summary>
		/// The static constructor builds this table once, and GetSelectionList hands out this same
		/// array to every caller.
		/// </summary>
		static stPropertySelection[] selects;
         
        /// <summary>
        /// A day missing from the table yields an empty string. A value that cannot be cast, such
        /// as null or a string, yields the exception's message as the text.
        /// </summary>
        public static string ToString(object v)
        {
            string ret = "";
            try 
            { 
                DayOfWeek x=(DayOfWeek)v;
                for(int i=0;i<selects.Length;i++)
                {
                    
                    if (x==(DayOfWeek)selects[i].Value )
                    {
                        ret = selects[i].sName;
                        break;
                    }
                }
            }catch(Exception ex)
            {
                ret = ex.Message;
            }
            return ret;
        }
        object ICloneable.Clone()
        {
            return this.Clone2();
        }
        static PropWeekDayDesc()
        {
            selects=new stPropertySelection[7];
            selects[0].sName = "Sunday";
            selects[0].Value = DayOfWeek.Sunday;
            selects[1].sName = "Monday";
            selects[1].Value = DayOfWeek.Monday;
            selects[2].sName = "Tuesday";
            selects[2].Value =DayOfWeek.Tuesday;
            selects[3].sName = "Wednesday";
            selects[3].Value = DayOfWeek.Wednesday;
            selects[4].sName = "Thursday";
            selects[4].Value = DayOfWeek.Thursday;
            selects[5].sName = "Friday";
            selects[5].Value = DayOfWeek.Friday;
            selects[6].sName = "Saturday";
            selects[6].Value = DayOfWeek.Saturday;
        }
 		protected override void clsInit()
        {
			objProperty=new PropWeekDay();
		}
		public PropWeekDayDesc():base()
        {
 	    }

        public PropWeekDayDesc(int idx,bool common,object sample):
            base(idx,common, sample)
        {
	    }
        static public bool IsValidValue(object x)
        {
            if (x==null) return false;
            bool Ret =false;
            try
            {
                // A failed cast is swallowed by the empty catch, so bad input simply counts as
                // invalid.
                DayOfWeek xx = (DayOfWeek)x;
                for (int i = 0; i < selects.Length; i++)
                {
                    if ((DayOfWeek)selects[i].Value == xx)
                    {
                        Ret = true;
                        return Ret;
                    }
                }
            }
            catch
            { 
            }
            return Ret;
        }
        

        /// <summary>
        /// The index lines up with GetSelectionList; Tuesday gives 2.
        /// </summary>
        public override int SelectIndex()
        {
            DayOfWeek x = PropWeekDay.ToWeekDay(objProperty.getCoreValue());
            for (int i = 0; i < selects.Length; i++)
            {
                if ((DayOfWeek)selects[i].Value == x)
                {
                    return i;
                }
            }
            return -1;
        }
		public override stPropertySelection [] GetSelectionList()
        {
		return selects;
		}
		/// <summary>
		/// Days are picked only from the selection list.
		/// </summary>
		public override bool allowInPlaceEditing()
        {
			return false;
        }
        public override string ToDispString()
        {
 	        return PropWeekDayDesc.ToString(objProperty.getCoreValue());
        }
    }
}
