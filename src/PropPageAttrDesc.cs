/*
 * Describes the page attribute property, which is read-only in both design and run mode and has no
 * dialog or in-place editor. IsValidValue, which PropPageAttr.setProperty calls, accepts any value
 * that converts to Int32. GetPageName turns a page ID into its name through a global callback.
 */
using System;
using System.Windows.Forms;
namespace CyvoLix
{
    public class PropPageAttrDesc : clsPropertyDesc, ICloneable
    {
        protected override void clsInit()
        {
            objProperty = new PropPageAttr();
            bReadOnly = true;
            bRuntimeReadOnly = true;

        }

        public PropPageAttrDesc()
        {
        }


        public PropPageAttrDesc(int idx, bool common, object sample)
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
        /// Any conversion failure returns false; Convert.ToInt32 turns null into 0, so null passes.
        /// </summary>
        public static bool IsValidValue(object v)
        {
            try
            {
                Convert.ToInt32(v);
                return true;
            }
            catch
            {
            }
            return false;
        }


        //---------------------------------
        //UI
        //---------------------------------
        public override bool showSelectionDialog(Form frmOwner,
            ref object retValue)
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
        /// <summary>
        /// Returns an empty string when no lookup callback is registered.
        /// </summary>
        public String GetPageName(int PageID)
        {
            if (clsAppGlobals.GetPageNameByInstanceID != null)
                return clsAppGlobals.GetPageNameByInstanceID( PageID);
            else
                return "";
        }

    }
}
