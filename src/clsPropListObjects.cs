/*
 * Exposes a ListBox's selected-object collection as a multi-valued property, stored as the live
 * collection, with keys that are positions in it. bUseValue decides the form of results. When it
 * is true, the item objects themselves are returned and can be iterated. When it is false, only
 * keyed reads work, and they return each item's text.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
    [Serializable()]
    public class clsPropListObjects : clsProperty, System.Runtime.Serialization.ISerializable, System.ICloneable
    {
        /// <summary>
        /// Serialized together with the property, so the chosen result form survives a save and
        /// load.
        /// </summary>
        public bool bUseValue = true;

        public clsPropListObjects()
        {
        }

        public clsPropListObjects(object p)
        {
            // An argument of any other type is ignored, and the value stays unset.
            if (p is ListBox.SelectedObjectCollection)
            {
                oValue = p;
            }
        }
        public override bool IsMultipleValued()
        {
            return true;
        }

        public override bool setProperty(object p)
        {
            if (p is ListBox.SelectedObjectCollection)
            {
                oValue = p;
                return true;
            }
            return false;
        }

        public override object getCoreValue(object key)
        {
            object vol = null;
            ListBox.SelectedObjectCollection lst = oValue as ListBox.SelectedObjectCollection;
            if (lst != null)
            {
                try
                {
                    int ix = clsProperty.ToInt(key);
                    if (ix >= 0 && ix < lst.Count)
                    {
                        vol = lst[ix];
                    }
                }
                catch
                {
                }
            }
            // In text mode a missing item becomes an empty string instead of null, so callers
            // always get a string.
            if (bUseValue)
            {
                return vol;
            }
            if (vol == null)
            {
                return "";
            }
            return vol.ToString();
        }

        public override bool GetFirstItem(ref object itemKey, ref object itemValue)
        {
            // Iteration is offered only when bUseValue is true. In text mode, GetFirstItem and
            // GetNextItem both return false at once.
            if (bUseValue)
            {
                ListBox.SelectedObjectCollection lst = oValue as ListBox.SelectedObjectCollection;
                if (lst != null)
                {
                    try
                    {
                        if (lst.Count > 0)
                        {
                            itemValue = lst[0];
                            itemKey = 0;
                            return true;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            return false;
        }

        public override bool GetNextItem(object currentKey, ref object nextKey, ref object nextValue)
        {
            if (bUseValue)
            {
                ListBox.SelectedObjectCollection lst = oValue as ListBox.SelectedObjectCollection;
                if (lst != null)
                {
                    try
                    {
                        // Steps like the index collection: the current key plus one, stopping with
                        // false at Count.
                        int ix = clsProperty.ToInt(currentKey) + 1;
                        if (ix >= 0 && ix < lst.Count)
                        {
                            nextKey = ix;
                            nextValue = lst[ix];
                            return true;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            return false;
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // The flag is written after the base data under its own name, and the reading
            // constructor expects that name, so both sides must keep the same key.
            base.GetObjectData(info, context);
            info.AddValue("bUseValue", this.bUseValue);
        }

        protected clsPropListObjects(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context):
            base(info, context)
        {
            bUseValue = info.GetBoolean("bUseValue"); 
        }


        public object Clone()
        {
            return this.Clone2();
        }
    }
}
