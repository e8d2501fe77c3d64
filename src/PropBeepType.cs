/*
 * Lets a property hold one of six MessageBeepType values chosen from a fixed list.
 * PropBeepTypeDesc owns a static name/value table that drives validation, display names and the
 * selection list. PropBeepType calls into it, so a value is kept only if it is in the table and
 * otherwise becomes Ok. The value is serialized in its integer form and mapped through the same
 * table when read back.
 */
using System;
using System.Media;
using System.Windows.Forms;

namespace CyvoLix
{
    [Serializable]
    public class PropBeepType : clsProperty, System.Runtime.Serialization.ISerializable, ICloneable
    {
        /// <summary>
        /// Values not found in the table, null included, become Ok.
        /// </summary>
        public static MessageBeepType ToBeepType(object p)
        {
            if (PropBeepTypeDesc.IsValidValue(p))
            {
                return (MessageBeepType) p;
            }
            return MessageBeepType.Ok;
        }
        public PropBeepType()
        {
            oValue = MessageBeepType.Ok;
        }
        public PropBeepType(object p)
        {
            oValue = ToBeepType(p);
        }

        object ICloneable.Clone()
        {
            return Clone2();
        }
        #region Serialization
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Stored as an int under "d".
            int a = (int)ToBeepType(oValue);
            info.AddValue("d", a);
        }
        protected PropBeepType(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            int a = info.GetInt32("d");
            // ToBeepType validates the stored number again, so a number that matches no table
            // entry comes back as Ok.
            oValue = ToBeepType(a);
        }
        #endregion
        public override bool setProperty(object oVal)
        {
            if (PropBeepTypeDesc.IsValidValue(oVal))
            {
                oValue = ToBeepType(oVal);
                return true;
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
             return PropBeepTypeDesc.ToString( oValue);
        }
    }

    public class PropBeepTypeDesc : clsPropertyDesc, ICloneable
    {
        /// <summary>
        /// Shared table of the six choices; the static constructor fills the elements in place, and
        /// GetSelectionList hands out this same array.
        /// </summary>
        private static stPropertySelection[] selects = new stPropertySelection[6];
        static PropBeepTypeDesc()
        {
            selects[0].sName = "Default";
            selects[0].Value = MessageBeepType.Default;
            selects[1].sName = "Ok";
            selects[1].Value = MessageBeepType.Ok;
            selects[2].sName = "Error";
            selects[2].Value = MessageBeepType.Error;
            selects[3].sName = "Question";
            selects[3].Value = MessageBeepType.Question;
            selects[4].sName = "Warning";
            selects[4].Value = MessageBeepType.Warning;
            selects[5].sName = "Information";
            selects[5].Value = MessageBeepType.Information;
        }
        /// <summary>
        /// Looks up the display name linearly. A value missing from the table gives an empty
        /// string, and a value that cannot be unboxed to MessageBeepType gives the exception's
        /// message as text.
        /// </summary>
        public static string ToString(object v)
        {
            string Value = "";
            try
            {
                MessageBeepType b = (MessageBeepType)(v);
                for (int i = 0; i < selects.Length; i++)
                {
                    if (b == (MessageBeepType)selects[i].Value)
                    {
                        Value = selects[i].sName;
                        break;
                    }
                }
            }
            catch (Exception ee)
            {
                Value = ee.Message;
            }
            return Value;
        }

        object ICloneable.Clone()
        {
            return Clone2();
        }
		protected override void clsInit()
		{
			objProperty = new PropBeepType();
		}
		public PropBeepTypeDesc()
		{
		}

        public PropBeepTypeDesc(int idx, bool common, object sample)
			: base(idx,common,sample)
        {
        }

        /// <summary>
        /// True only for a non-null value that unboxes to MessageBeepType and matches a table
        /// entry; a failed unboxing is swallowed and yields false.
        /// </summary>
        public static bool IsValidValue(object x)
        {
            if (x == null)
            {
                return false;
            }
            bool bRet = false;
            try
            {
                MessageBeepType b = (MessageBeepType)(x);
                for (int i = 0; i < selects.Length; i++)
                {
                    if ((MessageBeepType)selects[i].Value == b)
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

        public override int SelectIndex()
        {
            // The core value goes through ToBeepType first, so an unknown value maps to Ok and
            // gives index 1.
            MessageBeepType v = PropBeepType.ToBeepType(objProperty.getCoreValue());
            for (int k = 0; k < selects.Length; k++)
            {
                if ((MessageBeepType)selects[k].Value == v)
                {
                    return k;
                }
            }
            return -1;
        }
        public override  stPropertySelection[] GetSelectionList()
        {
            // Returns the shared static array, not a copy, so a caller's changes affect every
            // descriptor.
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
