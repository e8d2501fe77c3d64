using System;
using System.Windows.Forms;
namespace CyvoLix
{
    /// <summary>
    /// The value accepted here is any IProperties object that is also an IPerformer. It is shown as text only; there is no
    /// dialog and no in-place editing.
    /// </summary>
    public class PropObjDataDesc : clsPropertyDesc,ICloneable
    {
        protected override void clsInit()
        {
            objProperty = new PropObjData();
        }

        public PropObjDataDesc()
        {
            
        }


        public PropObjDataDesc(int idx, bool common, object sample)
            : base(idx, common, sample)
        {
        }

         #region ICloneable Members

        object System.ICloneable.Clone()
        {
            return Clone2();
        }
 
        #endregion

        /// <summary>
        /// Null is rejected. An IProperties is accepted only when it is also an IPerformer, since reads
        /// convert non-IPerformer values to ObjData.
        /// </summary>
        public static bool IsValidValue(object v)
        {
            if (v != null)
            {
                if (v is IProperties && v is IPerformer)
                {
                    return true;
                }
            }
            return false;
        }

        public override bool showSelectionDialog(Form frmOwner, ref object retValue)
        {
        return false;
        }

        public override bool allowInPlaceEditing()
        {
            return false;
        }

        public override bool useSelectionDialog()
        {
            return false;
        }
     
    }
 
}
