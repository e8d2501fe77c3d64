/*
 * Wraps a HorizontalAlignment as an editable property limited to Left, Center and Right.
 * clsPropHorizontalAligDesc owns the static selection table that names these values. Each value
 * stored by clsPropHorizontalAlig is checked against that table through IsValidValue. A failed
 * cast or an unlisted value is either turned into Left or, in setProperty, rejected. Serialization
 * stores the enum as a plain int and validates it again when reading.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
    [Serializable()]
    public class clsPropHorizontalAlig : clsProperty, System.Runtime.Serialization.ISerializable, System.ICloneable
    {
        /// <summary>
        /// The cast works for a boxed HorizontalAlignment and, because the enum's underlying type
        /// is int, also for a boxed int; other types throw and give Left. Example: boxed 2 becomes
        /// Center, while boxed 7 casts but is not in the table, so it also becomes Left.
        /// </summary>
        public static HorizontalAlignment ToHorizontalAlignment(object p)
        {
            HorizontalAlignment vol;
            try
            {
                vol = (HorizontalAlignment)p;
            }
            catch
            {
                 vol = HorizontalAlignment.Left;
            }
            if (clsPropHorizontalAligDesc.IsValidValue(vol)) return vol;
            return HorizontalAlignment.Left;
        }

        public clsPropHorizontalAlig()
        {
            oValue = HorizontalAlignment.Left;
        }

        public clsPropHorizontalAlig(object p)
        {
            try
            {
                HorizontalAlignment vol = (HorizontalAlignment)p;
                if (clsPropHorizontalAligDesc.IsValidValue(vol))
                {
                    oValue = vol;
                }
                else
                {
                    oValue = HorizontalAlignment.Left;
                }
            }
            catch
            {
                oValue = HorizontalAlignment.Left;
            }
        }

        object System.ICloneable.Clone()
        {
            return this.Clone2();
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // A null value is replaced before the cast to int, because unboxing null would throw.
            if (oValue == null) oValue = HorizontalAlignment.Left;
            int kind = (int)oValue;
            info.AddValue("d", kind);
        }

        protected clsPropHorizontalAlig(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // The stored int goes through ToHorizontalAlignment, so an out-of-range number read
            // back becomes Left instead of an undefined enum value.
            int kind = info.GetInt32("d");
            oValue = ToHorizontalAlignment(kind);
        }

        /// <summary>
        /// Unlike the constructor, this keeps the previous value for a rejected input and returns
        /// false instead of falling back to Left.
        /// </summary>
        public override bool setProperty(object oVal)
        {
            try
            {
                HorizontalAlignment vol = (HorizontalAlignment)oVal;
                if (clsPropHorizontalAligDesc.IsValidValue(vol))
                {
                    oValue = vol;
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
            return ToDispString();
        }

        public override string ToDispString()
        {
            return clsPropHorizontalAligDesc.ToString(oValue);
        }
    }

    public class clsPropHorizontalAligDesc : clsPropertyDesc, System.ICloneable
    {
        /// <summary>
        /// The three allowed values in display order. Their positions are what SelectIndex returns
        /// and what GetSelectionList exposes, so reordering the table changes the indexes.
        /// </summary>
        static private stPropertySelection[] selects;

        /// <summary>
        /// Elements are assigned field by field right after the array is created, which the
        /// language allows only because stPropertySelection is a value type.
        /// </summary>
        static clsPropHorizontalAligDesc()
        {
            selects = new stPropertySelection[3];
            selects[0].sName = "Left";
            selects[0].Value = HorizontalAlignment.Left;
            selects[1].sName = "Center";
            selects[1].Value = HorizontalAlignment.Center;
            selects[2].sName = "Right";
            selects[2].Value = HorizontalAlignment.Right;
        }

        /// <summary>
        /// Returns the table name for a listed value and an empty string for an enum value that is
        /// not listed. When v cannot be cast, for example null, it returns the exception message.
        /// </summary>
        public static string ToString(object v)
        {
            string sRet = "";
            try
            {
                HorizontalAlignment algin = (HorizontalAlignment)v;
                for (int i = 0; i < selects.Length; i++)
                {
                    if (algin == (HorizontalAlignment)selects[i].Value)
                    {
                        sRet = selects[i].sName;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                sRet = ex.Message;
            }
            return sRet;
        }

        object System.ICloneable.Clone()
        {
            return this.Clone2();
        }


        protected override void clsInit()
        {
            objProperty = new clsPropHorizontalAlig();
        }

        public clsPropHorizontalAligDesc()
        {
        }
        public clsPropHorizontalAligDesc(int idx, bool common, object sample)
            : base(idx, common, sample)
        {
        }

        /// <summary>
        /// Returns false on any failed cast, including null, so callers can pass unchecked objects.
        /// </summary>
        static public bool IsValidValue(object x)
        {
            bool bRet = false;
            try
            {
                HorizontalAlignment align = (HorizontalAlignment)x;
                for (int i = 0; i < selects.Length; i++)
                {
                    if (((HorizontalAlignment)selects[i].Value) == align)
                    {
                        bRet = true;
                        break;
                    }
                }
            }
            catch
            {
            }
            return bRet;
        }

        /// <summary>
        /// The stored value is normalized first, so an invalid one maps to Left and yields index 0.
        /// </summary>
        public override int SelectIndex()
        {
            HorizontalAlignment algin = clsPropHorizontalAlig.ToHorizontalAlignment(objProperty.getCoreValue());
            for (int i = 0; i < selects.Length; i++)
            {

                if ((HorizontalAlignment)(selects[i].Value) == algin)
                {
                    return i;
                }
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
