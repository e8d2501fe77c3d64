/*
 * Stores an ArrayList of items as an editable property value. ToArrayList maps null or non-list
 * values to an empty ArrayList and returns an existing ArrayList by reference; serialization and
 * display rely on it. Editing opens a dlgPropActions dialog loaded with the current list. On OK,
 * the dialog's result becomes the new value and is handed back to the caller.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Data;

namespace CyvoLix
{
    [Serializable]
    public class PropActions : clsProperty, System.Runtime.Serialization.ISerializable, ICloneable
    {
        /// <summary>
        /// Only a real ArrayList is kept; other collection types, arrays included, become an empty
        /// list here.
        /// </summary>
        public static ArrayList ToArrayList(object p)
        {
            if (p == null)
            {
                return new ArrayList();
            }
            else if (p is ArrayList)
            {
                return (ArrayList)p;
            }
            return new ArrayList();
        }

        public PropActions()
        {
            oValue = new ArrayList();
        }
        public PropActions(object p)
        {
            oValue = ToArrayList(p);
        }
        object ICloneable.Clone()
        {
            return Clone2();
        }
        #region Serialization
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Null or non-list values are written as an empty list, under the entry "c" that the
            // constructor below reads.
            ArrayList b = ToArrayList(oValue);
            info.AddValue("c", b, typeof(ArrayList));
        }
        protected PropActions(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            oValue = info.GetValue("c", typeof(ArrayList));
        }
        #endregion
        public override bool setProperty(object oVal)
        {
            // Accepts only ArrayList instances and keeps the same reference, so later changes to
            // the caller's list show through.
            if (PropActionsDesc.IsValidValue(oVal))
            {
                oValue = ToArrayList(oVal);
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
            if (oValue != null)
            {
                ArrayList xx = ToArrayList(oValue);
                // For example, three items give "Item count:3"; a null value gives an empty
                // string.
                return "Item count:"+xx.Count.ToString();
            }
            return "";
        }
        public override string ToDispString()
        {
            return ToString();
        }
    }
    public class PropActionsDesc : clsPropertyDesc, ICloneable
    {
        protected override void clsInit()
        {
            objProperty = new PropActions();
        }
        public PropActionsDesc()
        {
        }
        public PropActionsDesc(int idx, bool common, object sample)
            : base(idx, common, sample)
        {
        }
        object ICloneable.Clone()
        {
            return Clone2();
        }
        public static bool IsValidValue(object v)
        {
            if ((v != null) && (v is ArrayList))
            {
                return true;
            }
            return false;
        }
        public override bool showSelectionDialog(Form frmOwner, ref object retValue)
        {
            object oVal = objProperty.getCoreValue();
            ArrayList xx= PropActions.ToArrayList(oVal);
            dlgPropActions dlg = new dlgPropActions();
            dlg.LoadData(xx);
            if (clsAppGlobals.ShowModule(dlg,frmOwner) == DialogResult.OK)
            {
                // retValue receives the dialog's result as is, while setProperty keeps it only if
                // it is an ArrayList; on cancel the value is untouched.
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
