/*
 * Stores a password as a string that is never null after construction or deserialization, and
 * masks it as *** in both ToString and ToDispString. Only those text forms are masked: oValue
 * keeps the actual text, and that text is what gets serialized under p.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace CyvoLix
{
    [Serializable]
    public class PropPassword : clsProperty, ISerializable, ICloneable
    {
        public PropPassword()
        {
            oValue = "";
        }

        public PropPassword(object p)
        {
            if (p == null)
                oValue = "";
            else
                oValue = p.ToString();

        }


        #region ISerializable Members


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // A null value is written as an empty string, so GetString in the reader always gets
            // text.
            if (oValue == null)
                info.AddValue("p", "");
            else
                info.AddValue("p", oValue.ToString());

         }
        protected PropPassword(SerializationInfo info, StreamingContext context)
        {

            oValue = info.GetString("p");
        }

        #endregion

        /// <summary>
        /// Null is rejected and the current text is kept; any other value is stored in its ToString
        /// form, so the number 123 becomes the text 123.
        /// </summary>
        public override bool setProperty(object oVal)
        {
            if (oVal != null)
            {
                oValue = oVal.ToString();
                return true;
            }
            return false;

        }

        public override string ToString()
        {
            return "***";
        }

        public override string ToDispString()
        {
            return "***";
        }
        #region ICloneable Members

        public object Clone()
        {
            return Clone2();
        }

        #endregion
    }

}
