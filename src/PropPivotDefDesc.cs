/*
 * Describes the pivot definition property and edits it with dlgPropPivotDefine. The dialog is
 * offered only when the owning object is an EPPivotTable with more than one data field and at
 * least one column field. In every other case showSelectionDialog returns false without showing
 * anything. IsValidValue accepts only non-null PivotDefine values.
 */
using System;
using System.Windows.Forms;
namespace CyvoLix
{

    public class PropPivotDefDesc : clsPropertyDesc, ICloneable
    {

        protected override void clsInit()
        {
            objProperty = new PropPivotDef();
        }

        public PropPivotDefDesc()
        {
            
        }


        public PropPivotDefDesc(int idx, bool common, object sample)
            : base(idx, common, sample)
        {
        }


         #region ICloneable Members

        object System.ICloneable.Clone()
        {
            return Clone2();
        }
 
        #endregion

        public static bool IsValidValue(object v)
        {
            if (v != null)
            {
                if (v is PivotDefine)
                {
                    return true;
                }
            }
            return false;
        }
        public override bool showSelectionDialog(Form frmOwner,
            ref object retValue)
        {

            // The current value is converted first, so the dialog always starts from a definition,
            // an empty one if none was set.
            PivotDefine def = PropPivotDef.ToPivotDefine(objProperty.getCoreValue());

          
            dlgPropPivotDefine dlg = new dlgPropPivotDefine();

           
            EPPivotTable pt = objProperty.owner as EPPivotTable;
            if (pt != null)
            {
                FieldList dataFields = pt.DataFields;
                if (dataFields != null)
                {
                    // Example: a table with only one data field, or with data fields but no column
                    // fields, never reaches the dialog.
                    if (dataFields.Count > 1)
                    {
                        FieldList columnFields = pt.ColumnFields;
                        if (columnFields != null)
                        {
                            if (columnFields.Count > 0)
                            {

                                dlg.LoadData(def, dataFields, columnFields);
                                // On OK the result is stored and returned; cancelling leaves the
                                // value unchanged.
                                if (clsAppGlobals.ShowModule(dlg,frmOwner) == DialogResult.OK)
                                {
                                    objProperty.setProperty(dlg.objRet);
                                    retValue = dlg.objRet;
                                    return true;
                                }
                            }
                        }
                    }
                }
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
