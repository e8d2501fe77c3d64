/*
 * Wraps a PageAttrs value as an editable property and hands serialization, cloning and display
 * text over to that value.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoLix
{
    [Serializable]
    public class PropPrintPageSize : clsProperty, ISerializable, ICloneable
    {
        /// <summary>
        /// Returns the given object itself when it is a PageAttrs, not a copy. Null or any other
        /// type yields a new default A4, Pixel-unit PageAttrs, so callers always get a usable
        /// value.
        /// </summary>
        public static PageAttrs ToPageAttrs(object p)
        {
            if (p == null)
            {
                return new PageAttrs();
            }
            else if (p is PageAttrs)
            {
                return (PageAttrs)p;
            }
            return new PageAttrs();
        }

        public PropPrintPageSize()
        {
            oValue = new PageAttrs();
        }

        public PropPrintPageSize(object p)
        {
            oValue = ToPageAttrs(p);
        }

        /// <summary>
        /// Accepts only non-null PageAttrs values; for anything else it returns false and keeps the
        /// old value.
        /// </summary>
        public override bool setProperty(object oVal)
        {
            if (PropPrintPageSizeDesc.IsValidValue(oVal))
            {
                oValue = oVal;
                return true;
            }
            return false;
        }

        #region ISerializable メンバ

        /// <summary>
        /// Writes the base data first and then the page attributes under the key "c", which the
        /// protected constructor reads back.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            PageAttrs p = ToPageAttrs(oValue);
            info.AddValue("c", p, typeof(PageAttrs));
        }
        protected PropPrintPageSize(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            oValue = (PageAttrs)info.GetValue("c", typeof(PageAttrs));
        }
        #endregion

        #region ICloneable メンバ

        public object Clone()
        {
            return base.Clone2();
        }

        #endregion

        public override string ToString()
        {
            PageAttrs pa = ToPageAttrs(oValue);
            return pa.ToString();
        }

        public override string ToDispString()
        {
            return ToString();
        }
    }
}
