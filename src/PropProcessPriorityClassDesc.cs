/*
 * Supplies a fixed list of six process priority classes, used both to check values and as the
 * selection list shown to the user. The static table is filled once, in order from Idle to
 * RealTime. SelectIndex, GetSelectionList, ToString and IsValidValue all read it. Values are
 * chosen from the list rather than edited in place.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
    public class PropProcessPriorityClassDesc : clsPropertyDesc, ICloneable
    {
        /// <summary>
        /// Shared by all instances; GetSelectionList hands out this same array.
        /// </summary>
        static stPropertySelection[] selects;

        static PropProcessPriorityClassDesc()
        {

            selects = new stPropertySelection[6];
            selects[0].sName = "Idle";
            selects[0].Value = System.Diagnostics.ProcessPriorityClass.Idle;

            selects[1].sName = "BelowNormal";
            selects[1].Value =   System.Diagnostics.ProcessPriorityClass.BelowNormal;

 
            selects[2].sName = "Normal";
            selects[2].Value = System.Diagnostics.ProcessPriorityClass.Normal;

            selects[3].sName = "AboveNormal";
             selects[3].Value =  System.Diagnostics.ProcessPriorityClass.AboveNormal;


            selects[4].sName = "High";
             selects[4].Value =  System.Diagnostics.ProcessPriorityClass.High;

            selects[5].sName = "RealTime";
             selects[5].Value =  System.Diagnostics.ProcessPriorityClass.RealTime;

        }

        /// <summary>
        /// Maps a value to its name in the table. A valid enum value that is not in the table gives
        /// an empty string. A value that cannot be cast, such as a string or null, gives the
        /// exception's message instead of a name.
        /// </summary>
        public static String ToString(Object v)
        {
            String rs = "";
            try
            {
                System.Diagnostics.ProcessPriorityClass p = (System.Diagnostics.ProcessPriorityClass)v;
                for (int i = 0; i < selects.Length; i++)
                {
                    if (p == (System.Diagnostics.ProcessPriorityClass)selects[i].Value)
                    {
                        rs = selects[i].sName;
                        break;
                    }
                }
            }
            catch (System.Exception r)
            {
                rs = r.Message;
            }
            return rs;
        }



        #region ICloneable Members

        object System.ICloneable.Clone()
        {
            return Clone2();
        }

        #endregion
        protected override void clsInit()
        {
            objProperty = new PropProcessPriorityClass();
        }

        public PropProcessPriorityClassDesc()
        {

        }


        public PropProcessPriorityClassDesc(int idx, bool common, object sample)
            : base(idx, common, sample)
        {
        }

        /// <summary>
        /// True only for a non-null value that unboxes to the enum and equals one of the six
        /// entries. Example: ProcessPriorityClass.High passes, while a boxed long, or an int that
        /// is not in the table, is rejected.
        /// </summary>
        public static bool IsValidValue(object x)
        {

            if (x == null)
                return false;

            Boolean bRs = false;
            try
            {
                System.Diagnostics.ProcessPriorityClass p = (System.Diagnostics.ProcessPriorityClass)x;
                for (int i = 0; i < selects.Length; i++)
                {
                    if ((System.Diagnostics.ProcessPriorityClass)selects[i].Value == p)
                    {
                        bRs = true;
                        break;
                    }

                }
            }
            catch
            {

            }
            return bRs;
        }


        /// <summary>
        /// Returns the table position of the current value, for example 2 for Normal; the value is
        /// checked first, so an invalid stored value maps to Normal's position.
        /// </summary>
        public override int SelectIndex()
        {

            System.Diagnostics.ProcessPriorityClass  v = PropProcessPriorityClass.ToProcessPriorityClass(objProperty.getCoreValue());
            for (int i = 0; i < selects.Length; i++)
            {
                if ((System.Diagnostics.ProcessPriorityClass)selects[i].Value == v)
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



        /// <summary>
        /// The display text is the name looked up for the stored value.
        /// </summary>
        public override String ToDispString()
        {

            return PropProcessPriorityClassDesc.ToString(objProperty.getCoreValue());
        }

    }


}
