/*
 * Lets a user pick an image by index from a file list through dlgPropImageIndex. The dialog works
 * on a clone of imageList. Only on OK are the edited files written back to imageList, the chosen
 * index stored in the property and OnImgSelect raised.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CyvoLix
{
    public class clsPropImageIndexDesc : clsPropertyDesc, System.ICloneable
    {
        protected override void clsInit()
        {
            objProperty = new clsProperty(0);
        }
        public clsPropFileList imageList = null;
        public EventHandler OnImgSelect = null;

        public clsPropImageIndexDesc()
        {
        }

        public clsPropImageIndexDesc(int idx, bool common, object sample)
            : base(idx, common, sample)
        {
        }

        object System.ICloneable.Clone()
        {
            return this.Clone2();
        }

        public override bool showSelectionDialog(Form frmOwner, ref object retValue)
        {
            dlgPropImageIndex dlg = new dlgPropImageIndex();
            // imageList must be assigned before the dialog opens; otherwise an exception is
            // thrown.
            if (imageList == null)
            {
                throw new Exception("Image list not set");
            }
            // Cloning keeps the dialog's edits out of imageList until the user confirms.
            clsPropFileList clonedFileList = (clsPropFileList)imageList.Clone2();
            clsFileList  files = clsPropFileList.ToFileList(clonedFileList.getCoreValue());
            dlg.LoadData(files);
            int v = clsProperty.ToInt(objProperty.getCoreValue());
            dlg.SetSelection(v);

            if (clsAppGlobals.ShowModule(dlg, frmOwner) == DialogResult.OK)
            {
                imageList.setProperty(dlg.objFiles);
                
                objProperty.setProperty(dlg.nRet);

                if (OnImgSelect != null)
                {
                    // The sender passed is the property's owner, not this descriptor.
                    OnImgSelect((object)objProperty.owner, new System.EventArgs());
                }

                return true;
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

    }
}
