/*
 * Describes the page size property for editing: it creates a PropPrintPageSize, turns off in-place
 * editing and edits the value through the dlgPageAttrs dialog.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
    public class PropPrintPageSizeDesc : clsPropertyDesc, ICloneable
    {
        protected override void clsInit()
        {
            this.objProperty = new PropPrintPageSize();
        }

        public PropPrintPageSizeDesc()
            : base()
        {
        }

        public PropPrintPageSizeDesc(int idx, bool common, object sample)
            : base(idx, common, sample)
        {
        }

        object ICloneable.Clone()
        {
            return base.Clone2();
        }

        /// <summary>
        /// Shared check that PropPrintPageSize.setProperty uses before accepting a value.
        /// </summary>
        public static bool IsValidValue(object v)
        {
            return (v != null && (v is PageAttrs));
        }

        /// <summary>
        /// Loads the current value into the dialog. On OK it returns the result in retValue and
        /// also stores it in the property. It returns false whether or not the dialog was
        /// confirmed.
        /// </summary>
        public override bool showSelectionDialog(Form frmOwner, ref object retValue)
        {
            dlgPageAttrs dlg = new dlgPageAttrs();
            PageAttrs pa = PropPrintPageSize.ToPageAttrs(this.objProperty.getCoreValue());
            dlg.LoadData(pa);

            if (clsAppGlobals.ShowModule(dlg, frmOwner) == DialogResult.OK)
            {
                pa = dlg.objRet;
                retValue = pa;
                objProperty.setProperty(pa);
            }
            return false;
        }

        public override bool allowInPlaceEditing()
        {
            return false;
        }

        public override bool useSelectionDialog()
        {
            return true;
        }

        public override string ToDispString()
        {
            return objProperty.ToDispString();
        }

    }
}
