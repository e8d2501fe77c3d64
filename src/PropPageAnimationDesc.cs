/*
 * Describes the animation flag property, which can only be edited through the dlgAnimate dialog;
 * the dialog receives the current flags and the ForHide option.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
    public class PropPageAnimationDesc : clsPropertyDesc, ICloneable
    {
        protected override void clsInit()
        {
            objProperty = new PropPageAnimation();
        }
        /// <summary>
        /// Passed to the dialog together with the flags; Clone2 copies it, so clones keep the same
        /// dialog behaviour.
        /// </summary>
        public Boolean ForHide=false;
        public PropPageAnimationDesc()
        {

        }

        public override clsPropertyDesc Clone2()
        {
            PropPageAnimationDesc rs = (PropPageAnimationDesc)base.Clone2();
            rs.ForHide = ForHide;
            return rs;
        }


        public PropPageAnimationDesc(int idx, bool common, object sample)
            : base(idx, common, sample)
        {
        }


        #region ICloneable Members

        object System.ICloneable.Clone()
        {
            return Clone2();
        }

        #endregion

        public override bool showSelectionDialog(Form frmOwner,
            ref object retValue)
        {

            // The current value is converted to uint before loading, so the dialog always gets a
            // number.
            uint flag =clsProperty.ToU32(objProperty.getCoreValue());

            dlgAnimate dlg = new dlgAnimate();
          dlg.LoadData(flag,ForHide);
       
              // On OK the dialog's uFlag is both stored in the property and returned; on cancel
              // nothing changes.
              if (dlg.ShowDialog(frmOwner) ==  DialogResult.OK)
              {
                  objProperty.setProperty(dlg.uFlag);
                  retValue = dlg.uFlag;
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
