/*
 * Provides a fixed-length array whose elements are all meant to share one element type, tp, plus a
 * property wrapper and descriptor to edit it. SimpleArray normalizes values through Convert, which
 * picks a clsProperty converter by tp, both when the array grows and whenever an item is read. It
 * serializes the type, the count and one entry per item. PropSimpleArray keeps a SimpleArray by
 * reference, and PropSimpleArrayDesc opens a dlgSimpleArray editor only for non-empty arrays.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;

namespace CyvoLix
{
    [Serializable]
    public class SimpleArray : System.Runtime.Serialization.ISerializable, ICloneable
    {
        /// <summary>
        /// Element type, int unless changed. Convert and HasData compare against it exactly, so set
        /// it before ReDim fills new slots.
        /// </summary>
        public System.Type tp = typeof(int);
        /// <summary>
        /// Null stands for an empty array, and ItemCount treats it as zero items.
        /// </summary>
        public object[] array = null;
        public SimpleArray()
        {
        }
        /// <summary>
        /// True only when i is in range, the slot is non-null and its runtime type equals tp
        /// exactly; for example, a long stored in an int array fails.
        /// </summary>
        public bool HasData(int i)
        {
            if ((array!=null) && (i>=0) && (i<array.Length) && (array[i]!=null) &&  (array[i].GetType().Equals(tp)))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Resizes to n, keeping the first min(ItemCount, n) items and filling added slots with
        /// Convert(null). For example, going from 3 items to 5 copies items 0 to 2 and fills slots
        /// 3 and 4, while going from 3 to 2 keeps items 0 and 1 and adds nothing. A negative n
        /// throws from the array allocation.
        /// </summary>
        public void ReDim(int n)
        {
            int cnt = ItemCount;
            object[] t = new object[n];
            if (array != null)
            {
                for (int i = 0; (i < cnt) && (i < n); i++)
                {
                    t[i] = array[i];
                }
            }
            for (int i = cnt; i < n; i++)
            {
                t[i] = Convert(null);
            }
            array = t;
        }
        /// <summary>
        /// Dispatches on tp through a chain of exact type checks. A tp outside this list returns v
        /// unchanged, so Convert(null) then yields null.
        /// </summary>
        public object Convert(object v)
        {
            if (tp.Equals(typeof(int)))
            {
                return clsProperty.ToInt(v);
            }
            else if (tp.Equals(typeof(Int16)))
            {
                return clsProperty.ToInt16(v);
            }
            else if (tp.Equals(typeof(bool)))
            {
                return clsProperty.ToBool(v);
            }
            else if (tp.Equals(typeof(byte)))
            {
                return clsProperty.ToByte(v);
            }
            else if (tp.Equals(typeof(char)))
            {
                return clsProperty.ToChar(v);
            }
            else if (tp.Equals(typeof(Color)))
            {
                return clsProperty.ToColor(v);
            }
            else if (tp.Equals(typeof(DateTime)))
            {
                return clsProperty.ToDateTime(v);
            }
            else if (tp.Equals(typeof(double)))
            {
                return clsProperty.ToDouble(v);
            }
            else if (tp.Equals(typeof(float)))
            {
                return clsProperty.ToFloat(v);
            }
            else if (tp.Equals(typeof(long)))
            {
                return clsProperty.ToLong(v);
            }
            else if (tp.Equals(typeof(sbyte)))
            {
                return clsProperty.ToSByte(v);
            }
            else if (tp.Equals(typeof(string)))
            {
                return clsProperty.ToString(v);
            }
            else if (tp.Equals(typeof(UInt16)))
            {
                return clsProperty.ToU16(v);
            }
            else if (tp.Equals(typeof(UInt32)))
            {
                return clsProperty.ToU32(v);
            }
            else if (tp.Equals(typeof(UInt64)))
            {
                return clsProperty.ToU64(v);
            }
            return v;
        }
        public int ItemCount
        {
            get
            {
                if (array == null)
                {
                    return 0;
                }
                return array.Length;
            }
        }
        /// <summary>
        /// Read-only. Each read converts the stored item to tp, and an out-of-range index returns
        /// null instead of throwing.
        /// </summary>
        public object this[int Index]
        {
            get
            {
                if ((Index >= 0) && (Index < ItemCount))
                {
                    return Convert(array[Index]);
                }
                return null;
            }
        }
        /// <summary>
        /// Joins the item texts with commas and no spaces; for example, items 1, 2, 3 give "1,2,3",
        /// and an empty array gives an empty string.
        /// </summary>
        public override string ToString()
        {
            string sRet = "";
            int cnt = ItemCount;
            if (cnt > 0)
            {
                sRet = array[0].ToString();
                for (int i = 1; i < cnt; i++)
                {
                    sRet = sRet + "," + array[i].ToString();
                }
            }
            return sRet;
        }

        #region Serialization
        /// <summary>
        /// Writes tp, the count and one entry per item named i0, i1, and so on, each with declared
        /// type tp; the constructor below reads the same names back.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            int cnt = ItemCount;
            info.AddValue("tp", tp, typeof(System.Type));
            info.AddValue("count", cnt);
            for (int i = 0; i < cnt; i++)
            {
                info.AddValue("i" + i.ToString(), array[i], tp);
            }
        }
        protected SimpleArray(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            this.tp = (System.Type)info.GetValue("tp", typeof(System.Type));
            int cnt = info.GetInt32("count");
            // A count of zero leaves array null, which is how an empty array is represented.
            if (cnt > 0)
            {
                array = new object[cnt];
                for (int i = 0; i < cnt; i++)
                {
                    array[i] = info.GetValue("i"+i.ToString(),tp);
                }
            }

        }
        #endregion

        /// <summary>
        /// Shallow copy: the new array holds the same element objects, and an empty source leaves
        /// the copy's array null.
        /// </summary>
        public object Clone()
        {
            SimpleArray a = new SimpleArray();
            a.tp = tp;
            int cnt = ItemCount;
            if (cnt > 0)
            {
                a.array = new object[cnt];
                for (int i = 0; i < cnt; i++)
                {
                    a.array[i] = array[i];
                }

            }
            return a;
        }


    }

    [Serializable]
    public class PropSimpleArray : clsProperty, System.Runtime.Serialization.ISerializable,ICloneable
    {
        /// <summary>
        /// Null or any other type becomes a new empty SimpleArray; an existing SimpleArray is
        /// returned by reference.
        /// </summary>
        public static SimpleArray ToSimpleArray(object p)
        {
            if (p == null)
            {
                return new SimpleArray();
            }
            else if (p is SimpleArray)
            {
                return (SimpleArray)p;
            }
            return new SimpleArray();
        }

        public PropSimpleArray()
        {
            oValue = new SimpleArray();
        }
        public PropSimpleArray(object p)
        {
            oValue = ToSimpleArray(p);
        }

        public override bool setProperty(object oVal)
        {
            // Only a SimpleArray is accepted, and it is kept by reference rather than copied.
            if (PropSimpleArrayDesc.IsValidValue(oVal))
            {
                oValue = oVal;
                return true;
            }
            return false;
        }

        #region Serialization
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Base data comes first, then the array under "c"; a null value serializes as an empty
            // SimpleArray.
            base.GetObjectData(info, context);
            SimpleArray a =ToSimpleArray(oValue);
            info.AddValue("c",a,typeof(SimpleArray));
        }
        protected PropSimpleArray(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            oValue = info.GetValue("c", typeof(SimpleArray));
        }
        #endregion
        public object  Clone()
        {
            return Clone2();
        }
        public override string ToString()
        {
            SimpleArray a = ToSimpleArray(oValue);
            return a.ToString();
        }
        public override string ToDispString()
        {
            return ToString();
        }
    }

    public class PropSimpleArrayDesc : clsPropertyDesc, ICloneable
    {
        protected override void clsInit()
        {
            objProperty = new PropSimpleArray();
        }
        public PropSimpleArrayDesc()
        {
        }
        public PropSimpleArrayDesc(int idx, bool common, object sample)
            : base(idx, common, sample)
        {
        }
        object ICloneable.Clone()
        {
            return Clone2();
        }
        public static bool IsValidValue(object v)
        {
            if ((v != null) && (v is SimpleArray))
            {
                return true;
            }
            return false;
        }

        public override bool showSelectionDialog(Form frmOwner, ref object retValue)
        {
            SimpleArray aV = PropSimpleArray.ToSimpleArray(objProperty.getCoreValue());
            // An array with no items returns false without showing a dialog, so it cannot be
            // edited here.
            if (aV.ItemCount > 0)
            {
                dlgSimpleArray f = new dlgSimpleArray();
                f.LoadData(aV);
                // Unlike the other descriptors, this calls ShowDialog directly rather than
                // clsAppGlobals.ShowModule; on OK the dialog's result is stored and returned.
                if (f.ShowDialog(frmOwner) == DialogResult.OK)
                {
                    aV = f.objRet;
                    retValue = aV;
                    objProperty.setProperty(retValue);
                    return true;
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
