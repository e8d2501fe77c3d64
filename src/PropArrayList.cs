/*
 * Holds an ArrayList property value that can also be filled from any other IList. Unlike
 * PropActions, its serialization also passes through the base clsProperty serialization, and it
 * stores the list under "c". The descriptor edits the list in a dlgArrayList dialog and displays
 * the property's own item-count text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Data;

namespace CyvoLix
{
    [Serializable]
    public class PropArrayList : clsProperty, System.Runtime.Serialization.ISerializable, ICloneable
    {
        /// <summary>
        /// Null or anything other than an ArrayList becomes an empty list; an ArrayList is returned
        /// by reference.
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

        public PropArrayList()
        {
            oValue = new ArrayList();
        }
        public PropArrayList(object p)
        {
            oValue = ToArrayList(p);
        }

        public override bool setProperty(object oVal)
        {
            // An ArrayList is stored by reference, without copying.
            if (PropArrayListDesc.IsValidValue(oVal))
            {
                oValue = oVal;
                return true;
            }
            else if (oVal is IList)
            {
                int cnt = ((IList)oVal).Count;
                ArrayList n = new ArrayList();
                for (int i = 0; i < cnt; i++)
                {
                    n.Add(((IList)oVal)[i]);
                }
                oValue = n;
                return true;
            }
            return false;
        }
        #region Serialization
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Base data comes first, and the constructor below chains to the matching base
            // constructor, so the two sides stay paired.
            base.GetObjectData(info, context);
            ArrayList a = ToArrayList(oValue);
            info.AddValue("c", a, typeof(System.Collections.ArrayList));
        }
        protected PropArrayList(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            oValue = info.GetValue("c", typeof(System.Collections.ArrayList));
        }
        #endregion
        public object Clone()
        {
            return Clone2();
        }
        public override string ToString()
        {
            ArrayList aV = ToArrayList(oValue);
            // Counts the items, for example "Item count=2"; a null value counts as an empty list
            // and gives "Item count=0".
            return "Item count="+aV.Count.ToString();
        }
        public override string ToDispString()
        {
            return ToString();
        }
    }

    public class PropArrayListDesc : clsPropertyDesc, ICloneable
    {
        protected override void clsInit()
        {
            objProperty = new PropArrayList();
        }
        public PropArrayListDesc()
        {
        }
        public PropArrayListDesc(int idx, bool common, object sample)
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
            // Loads the current list, or an empty one if none is set, into the dialog.
            ArrayList aV = PropArrayList.ToArrayList(objProperty.getCoreValue());
            dlgArrayList dlg = new dlgArrayList();
            dlg.LoadData(aV);
            if (clsAppGlobals.ShowModule(dlg, frmOwner) == DialogResult.OK)
            {
                aV = dlg.objRet;
                retValue = aV;
                // The dialog's result passes through setProperty, which also accepts non-ArrayList
                // lists by copying them.
                objProperty.setProperty(retValue);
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
        public override String ToDispString()
        {
            return objProperty.ToDispString();
        }
    }
}
