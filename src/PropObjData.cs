/*
 * Holds a performer as a property value and exposes that performer's properties by index or by
 * name. ToObjData does every conversion and replaces any null or non-performer value with a new
 * ObjData, so reads never see null. Serialization records the concrete type, so the same performer
 * class is rebuilt on load. Assignment is checked by PropObjDataDesc.IsValidValue.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace CyvoLix
{
    [Serializable]
    public class PropObjData : clsProperty, ISerializable, ICloneable, IChildProperty
    {

        /// <summary>
        /// Returns the value itself when it is a performer; otherwise it creates a new ObjData on
        /// each call rather than sharing one.
        /// </summary>
        public static IPerformer ToObjData(object p)
        {
            if (p == null)
                return new ObjData();

            if (p is IPerformer)
                return (IPerformer)p;

            return new ObjData();
        }
        public PropObjData()
        {
            oValue = new ObjData();
        }

        public PropObjData(object p)
        {
            oValue = ToObjData(p);
        }

        public override bool setProperty(object oVal)
        {
            if (PropObjDataDesc.IsValidValue(oVal))
            {
                oValue = oVal;
                return true;
            }
            return false;
        }

        #region ISerializable Members


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            IPerformer a = ToObjData(oValue);
            Type tp = a.GetType();
            // The runtime type is written first, and the deserializing constructor reads it back
            // so it can request the value under c as that exact type.
            info.AddValue("tp", tp, typeof (Type));
            info.AddValue("c", a , tp);
        }
        protected PropObjData(SerializationInfo info, StreamingContext context): base(info, context)
        {
                Type tp=(Type) info.GetValue("tp",typeof (Type));
                oValue = info.GetValue("c", tp);

        }

        #endregion
        #region ICloneable Members

        public object Clone()
        {
            return Clone2();
        }

        #endregion

        public override string ToString()
        {
            IProperties p = ToObjData(oValue);

            // Shows the performer's full type name, for example CyvoLix.ObjData for the fallback.
            Type tp = p.GetType();
            string sp = tp.ToString();
            return sp;
        }

        public override string ToDispString()
        {
            return ToString();
        }

        public override bool IsMultipleValued()
        {
            return false;
        }

        /// <summary>
        /// A null key returns the performer itself. A key that unboxes to a non-negative int picks
        /// a property by position, and a position out of range gives null. Any other key is
        /// compared, in its text form, with each property name. Both lookups stop at Count, so for
        /// the ObjData fallback, whose Count is 0, every keyed lookup returns null.
        /// </summary>
        public override object getCoreValue(object key)
        {
            IPerformer p = ToObjData(oValue);

            if (key == null)
            {
                return p;
            }
            int cnt = p.Count;
            int index = -1;
            try
            {
                // Only a boxed int unboxes here; any other key type throws, falls back to -1 and
                // goes to the name search.
                index = (int)key;
            }
            catch
            {
                index = -1;
            }
            if (index >= 0)
            {
                if (index < cnt)
                {
                    return  p[index].objProperty.getCoreValue();
                }
            }
            else
            {
                String s = ToString(key);
                for (int i=0;i<cnt;i++)
                {
                    if (s == p.GetPropertyName(i))
                    {
                        return  p[i].objProperty.getCoreValue();
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Matches by property name only, even for integer keys, and returns false when no name
        /// matches; otherwise the result is that of the matched property's own setProperty.
        /// </summary>
        public override bool setProperty(object key, object oVal)
        {
 
            String s = ToString(key);
            IPerformer p=ToObjData(oValue);
            int cnt = p.Count;
            for (int i = 0; i < cnt; i++)
            {
                if (s == p.GetPropertyName(i))
                {
                    return  p[i].objProperty.setProperty(oVal);
                }
            }
            return false;

        }

        #region IChildProperty Members

        public IPerformer GetChildPerformer()
        {

            return ToObjData(oValue);
         
 
        }


        #endregion
    }

}
