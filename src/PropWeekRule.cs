/*
 * Holds a CalendarWeekRule as a property, with a descriptor whose static three-entry table gives
 * names, validation, the selection list and the selected index. Invalid input converts to FirstDay
 * and is refused by setProperty. The rule is serialized as its int value under "d".
 */
using System;
using System.Runtime.Serialization;
using System.Globalization;

namespace CyvoLix
{
    [Serializable]
    public class PropWeekRule : clsProperty, ISerializable, ICloneable
    {

		/// <summary>
		/// A boxed int unboxes to the enum too, so 2 gives FirstFullWeek. Values outside the table,
		/// or values that cannot be cast, give FirstDay.
		/// </summary>
		static public CalendarWeekRule ToWeekRule(object p)
        {
            if (PropWeekRuleDesc.IsValidValue(p))
            {
                return (CalendarWeekRule)p;
            }
            else
                return CalendarWeekRule.FirstDay;
        }
        public PropWeekRule()
        {
            oValue = CalendarWeekRule.FirstDay;
        }
        public PropWeekRule(Object p)
        {
            oValue = ToWeekRule(p);
        }
        object ICloneable.Clone()
        {
            return this.Clone2();
        }
		 //ISerializable member
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // FirstFourDayWeek, for instance, is written as 1.
            int i=(int)ToWeekRule(oValue);
            info.AddValue("d",i);
        }
        protected PropWeekRule(SerializationInfo info, StreamingContext context)
        {
            int i = info.GetInt32("d");
            // Going through ToWeekRule means an unknown stored number loads as FirstDay.
            oValue = PropWeekRule.ToWeekRule(i);
        }
		public override bool setProperty(object oVal)
        {
            // Rejected values return false without changing the stored rule.
            if (PropWeekRuleDesc.IsValidValue(oVal))
            {
                oValue=ToWeekRule(oVal);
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
            return PropWeekRuleDesc.ToString(oValue);
        }
    }
    public class PropWeekRuleDesc:clsPropertyDesc,ICloneable
    {
		/// <summary>
		/// The table is filled once by the static constructor, and every descriptor returns this
		/// same array from GetSelectionList.
		/// </summary>
		static stPropertySelection[] selects;
        static PropWeekRuleDesc()
        {
            selects = new stPropertySelection[3];
            selects[0].sName = "FirstDay";
            selects[0].Value =  CalendarWeekRule.FirstDay;
            selects[1].sName = "FirstFourDayWeek";
            selects[1].Value = CalendarWeekRule.FirstFourDayWeek;
            selects[2].sName = "FirstFullWeek";
            selects[2].Value = CalendarWeekRule.FirstFullWeek;
        }
        /// <summary>
        /// A rule missing from the table gives an empty string. A value that cannot be cast returns
        /// the exception message as its text.
        /// </summary>
        public static string ToString(object v)
        {
            string ret = "";
            try 
            { 
                CalendarWeekRule x=(CalendarWeekRule)v;
                for(int i=0;i<selects.Length;i++)
                {
                    if (x==(CalendarWeekRule)selects[i].Value )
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
 		protected override void clsInit()
        {
			objProperty=new PropWeekRule();
		}
		public PropWeekRuleDesc():base()
        {
        }

        public PropWeekRuleDesc(int idx,bool common,object sample):
            base(idx,common, sample)
        {
	    }
        static public bool IsValidValue(object x)
        {
            if (x==null) return false;
            bool Ret =false;
            try
            {
                // Cast failures land in the empty catch and make the value invalid.
                CalendarWeekRule xx = (CalendarWeekRule)x;
                for (int i = 0; i < selects.Length; i++)
                {
                    if ((CalendarWeekRule)selects[i].Value == xx)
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
        /// The position matches GetSelectionList, so FirstFourDayWeek gives 1.
        /// </summary>
        public override int SelectIndex()
        {
            CalendarWeekRule x = PropWeekRule.ToWeekRule(objProperty.getCoreValue());
            for (int i = 0; i < selects.Length; i++)
            {
                if ((CalendarWeekRule)selects[i].Value == x)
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
		/// Rules are chosen only from the list, not typed in.
		/// </summary>
		public override bool allowInPlaceEditing()
        {
			return false;
        }
        public override string ToDispString()
        {
 	        return PropWeekRuleDesc.ToString(objProperty.getCoreValue());
        }
    }
}
