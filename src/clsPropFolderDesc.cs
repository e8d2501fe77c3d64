/*
 * Describes an editable folder-path property. The described value is a string that starts empty
 * and can be edited in place or through dlgPropFolder. The dialog receives this descriptor itself,
 * so it can read sRoot and bRestrictToRoot.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
    public class clsPropFolderDesc : clsPropertyDesc, System.ICloneable
    {
        protected override void clsInit()
        {
            objProperty = new clsProperty("");
        }

        public string sRoot = "";
        public bool bRestrictToRoot = false;
        public clsPropFolderDesc()
        {         
        }

        public clsPropFolderDesc(int idx, bool common, object sample)
            : base(idx, common, sample)
        {         
        }

        public override clsPropertyDesc Clone2()
        {
            // The base clone is cast back to this type, and then the root settings are copied, so
            // a cloned descriptor opens the dialog with the same restriction.
            clsPropFolderDesc destObject = base.Clone2() as clsPropFolderDesc;
            destObject.sRoot = sRoot;
            destObject.bRestrictToRoot = bRestrictToRoot;

            return destObject;
        }

        object System.ICloneable.Clone()
        {
            return this.Clone2();
        }

        public override bool showSelectionDialog(Form frmOwner, ref object retValue)
        {
            dlgPropFolder dlg = new dlgPropFolder();
            return dlg.Start(frmOwner, this);
        }

        public override bool allowInPlaceEditing()
        {
            return true;
        }

        public override bool useSelectionDialog()
        {
            return true;
        }
    }
}
