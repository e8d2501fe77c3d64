/*
 * Stores an unsigned flag word for page animation, converting every input through ToU32; it is
 * serialized as a single UInt32 under c, and every assignment is accepted.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace CyvoLix
{
    [Serializable]
    public class PropPageAnimation : clsProperty, ISerializable, ICloneable
    {
        public PropPageAnimation()
        {
            oValue = 0;
        }

        public PropPageAnimation(object p)
        {
            oValue =  clsProperty.ToU32(p) ;
        }

        #region ICloneable Members

        object System.ICloneable.Clone()
        {
            return Clone2();
        }

        #endregion
        #region ISerializable Members


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("c", clsProperty.ToU32(oValue));
        }
        protected PropPageAnimation(SerializationInfo info, StreamingContext context)
        {
            oValue =  info.GetUInt32("c") ;

        }

        #endregion

        /// <summary>
        /// Never rejects a value; what gets stored is whatever ToU32 produces from it.
        /// </summary>
        public override bool setProperty(object oVal)
        {

            oValue = clsProperty.ToU32(oVal);
            return true;
        }



    }
}
