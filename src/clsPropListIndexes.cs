/*
 * Exposes a ListBox's selected-index collection as a multi-valued property. The collection object
 * itself is stored, not a snapshot, so values follow the list box's current selection. Keys are
 * positions 0 to Count-1 in the collection, and values are the selected item indexes. They are
 * walked with GetFirstItem and then GetNextItem.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
    [Serializable()]
    public class clsPropListIndexes : clsProperty, System.Runtime.Serialization.ISerializable, System.ICloneable
    {
        public clsPropListIndexes()
        {
        }

        public override bool IsMultipleValued()
        {
            return true;
        }

        public clsPropListIndexes(object p)
        {
            // Any other argument leaves the value unset.
            if (p is ListBox.SelectedIndexCollection)
            {
                oValue = p;
            }
        }

        public override bool setProperty(object p)
        {
            if (p is ListBox.SelectedIndexCollection)
            {
                oValue = p;
                return true;
            }
            return false;
        }

        public override object getCoreValue(object key)
        {
            object vol = null;
            ListBox.SelectedIndexCollection lst = oValue as ListBox.SelectedIndexCollection;
            if (lst != null)
            {
                try
                {
                    // An out-of-range or unconvertible key gives null instead of throwing.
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
            return vol;
        }

        public override bool GetFirstItem(ref object itemKey, ref object itemValue)
        {
            ListBox.SelectedIndexCollection lst = oValue as ListBox.SelectedIndexCollection;
            if (lst != null && lst.Count >0)
            {
                itemKey = 0;
                itemValue = lst[0];
                return true;
            }
            return false;
        }

        public override bool GetNextItem(object currentKey, ref object nextKey, ref object nextValue)
        {
            ListBox.SelectedIndexCollection lst = oValue as ListBox.SelectedIndexCollection;
            if (lst != null && lst.Count > 0)
            {
                try
                {
                    // The next key is the current key plus one. Example: with items 2 and 5
                    // selected, the first call gives key 0 and value 2, GetNextItem(0) gives key 1
                    // and value 5, and GetNextItem(1) returns false.
                    int ix = clsProperty.ToInt(currentKey)+1;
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
            return false;
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        protected clsPropListIndexes(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context):
            base(info, context)
        {
            

        }


        public object Clone()
        {
            return this.Clone2();
        }
    }
}
