/*
 * Exposes the selected state of each ListBox item as a multi-valued property. The ListBox itself
 * is held as the value. Keys are item indexes and values are the booleans from GetSelected, so
 * reads and writes act directly on the live control.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
    [Serializable()]
    public class clsPropListIsSelected : clsProperty, System.Runtime.Serialization.ISerializable, System.ICloneable
    {
        public clsPropListIsSelected()
        {
        }

        public clsPropListIsSelected(object p)
        {
            if (p is ListBox )
            {
                oValue = p;
            }
        }

        public override bool IsMultipleValued()
        {
            return true;
        }

        /// <summary>
        /// A single value cannot be assigned; selection changes go only through the keyed overload.
        /// </summary>
        public override bool setProperty(object p)
        {
            return false;
        }

        /// <summary>
        /// Selects or deselects the item at index key using ToBool(p). An index outside 0 to
        /// Items.Count-1 returns false without touching the control.
        /// </summary>
        public override bool setProperty(object key, object p)
        {
            if (oValue is ListBox)
            {
                ListBox lst = oValue as ListBox;
                if (lst != null)
                {
                    int ix = clsProperty.ToInt(key);
                    if (ix >= 0 && ix < lst.Items.Count)
                    {
                        lst.SetSelected(ix, ToBool(p));
                        return true;
                    }
                }
            }
            return false;

        }

        /// <summary>
        /// Returns a boxed bool for a valid index and null otherwise.
        /// </summary>
        public override object getCoreValue(object key)
        {
            object vol = null;
            ListBox lst = oValue as ListBox;
            if (lst != null)
            {
                try
                {
                    int ix = clsProperty.ToInt(key);
                    if (ix >= 0 && ix < lst.Items.Count)
                    {
                        return  lst.GetSelected(ix);
                    }
                }
                catch
                {
                }
            }
            return vol;
        }

        /// <summary>
        /// Walks every item, not only the selected ones. Example: three items with only item 1
        /// selected give (0, false), (1, true) and (2, false), and then GetNextItem(2) returns
        /// false.
        /// </summary>
        public override bool GetFirstItem(ref object itemKey, ref object itemValue)
        {
            ListBox lst = oValue as ListBox;
            if (lst != null)
            {
                try
                {
                    if (lst.Items.Count > 0)
                    {
                        itemKey = 0;
                        itemValue = lst.GetSelected(0);
                        return true;
                    }
                }
                catch
                {
                }
            }
            return false;
        }

        public override bool GetNextItem(object currentKey, ref object nextKey, ref object nextValue)
        {
            ListBox lst = oValue as ListBox;
            if (lst != null)
            {
                try
                {
                    int ix = clsProperty.ToInt(currentKey) + 1;
                    if (ix >= 0 && ix < lst.Items.Count)
                    {
                        nextKey = ix;
                        nextValue = lst.GetSelected(ix);
                        return true;
                    }
                }
                catch
                {
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the same constant text whatever the control's state.
        /// </summary>
        public override string ToString()
        {
            return "False";
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        protected clsPropListIsSelected(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context):
            base(info, context)
        {
            

        }


        public object Clone()
        {
            return this.Clone2();
        }
    }
}
