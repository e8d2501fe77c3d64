/*
 * Describes a list-valued property, held in a PropActions and edited through the dlgPropertyArray
 * dialog. The current value is converted with PropActions.ToArrayList before the dialog loads it.
 * When the dialog returns OK, its result replaces the value.
 */
using System;
using System.Windows.Forms;
namespace CyvoLix
{
    public class PropPropertyArrayDesc : clsPropertyDesc,ICloneable
    {
        protected override void clsInit()
        {
            objProperty = new PropActions();
        }

        public PropPropertyArrayDesc()
        {
            
        }


        public PropPropertyArrayDesc(int idx, bool common, object sample)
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
      /// Accepts only a non-null ArrayList; the types of its elements are not checked.
      /// </summary>
      public static bool IsValidValue(object v)
        {
            if (v != null)
            {
                if (v is System.Collections.ArrayList)
                {
                    return true;
                }
            }
            return false;
        }
        public override bool showSelectionDialog(Form frmOwner,
            ref object retValue)
        {
            object oCoreValue = objProperty.getCoreValue();

            System.Collections.ArrayList ar = PropActions.ToArrayList(oCoreValue);

            dlgPropertyArray dlg = new dlgPropertyArray();
            dlg.LoadData(ar);
            // On OK the dialog result is returned through retValue and also stored; on any other
            // result nothing changes and the method returns false.
            if (clsAppGlobals.ShowModule(dlg, frmOwner) == DialogResult.OK)
            {


                retValue = dlg.objRet;
                objProperty.setProperty(dlg.objRet);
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
