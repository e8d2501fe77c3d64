/*
 * Holds a System.Diagnostics.ProcessPriorityClass value that is always one of the six listed in
 * PropProcessPriorityClassDesc. ToProcessPriorityClass checks every value: a valid value is kept
 * and anything else becomes Normal. The value is serialized as its Int32 number under d and
 * converted back on load. Display text comes from the descriptor's name table.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;



namespace CyvoLix
{
    /**
        ProcessPriorityClass.RealTime	0x00000100
        ProcessPriorityClass.AboveNormal	0x00008000
        ProcessPriorityClass.Normal	0x00000020
        ProcessPriorityClass.BelowNormal	0x00004000
        ProcessPriorityClass.Idle	0x00000040
        ProcessPriorityClass.High	0x00000080
     * 
     **/
    [Serializable]
    public class PropProcessPriorityClass : clsProperty, ISerializable, ICloneable
    {
        public static System.Diagnostics.ProcessPriorityClass
            ToProcessPriorityClass(object p)
        {
            // Example: a boxed int 0x80 passes the check and unboxes to High, while the int 5, a
            // string or null falls back to Normal.
            if (PropProcessPriorityClassDesc.IsValidValue(p))
                return (System.Diagnostics.ProcessPriorityClass)p;
          
            return System.Diagnostics.ProcessPriorityClass.Normal;
        }
        public PropProcessPriorityClass()
        {
            oValue = System.Diagnostics.ProcessPriorityClass.Normal;
        }
        public PropProcessPriorityClass(object p)
        {

            oValue = ToProcessPriorityClass(p);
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

            Int32 v = (Int32)ToProcessPriorityClass(oValue);
            info.AddValue("d", v);
      
        }
        protected PropProcessPriorityClass(SerializationInfo info, StreamingContext context)
        {

            // The stored number goes through the same check, so an unknown number loads as Normal.
            Int32 v = info.GetInt32("d");
            oValue = ToProcessPriorityClass(v);
 

        }
        #endregion
        /// <summary>
        /// An invalid value is refused with false, and the current value stays unchanged.
        /// </summary>
        public override bool setProperty(object oVal)
        {
            if (PropProcessPriorityClassDesc.IsValidValue(oVal))
            {
                oValue = ToProcessPriorityClass(oVal);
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
            return PropProcessPriorityClassDesc.ToString(oValue);

        }
    }




}
