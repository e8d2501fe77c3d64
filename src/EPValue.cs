/*
 * Holds an arbitrary value together with a description string and serializes it by hand. The
 * writer records whether a value exists ("h"), its TypeCode ("T") and the value itself ("V").
 * Reference types and TypeCode.Object types also record their assembly-qualified name ("C"). The
 * protected constructor reads these keys back and picks a typed getter from the stored code. Clone
 * copies the value through its own Clone when it supports ICloneable.
 */
using System;
using System.Text;
using System.Runtime.Serialization;

namespace CyvoLix
{
    [Serializable]
    public class EPValue:ISerializable,ICloneable
    {
        /// <summary>
        /// The wrapped value; it may be null, and a DBNull stored here comes back as null after a
        /// serialization round trip.
        /// </summary>
        public Object oValue = null;
        /// <summary>
        /// PropEPValueDesc fills this with an assembly-qualified type name, or with an empty
        /// string.
        /// </summary>
        public string propDesc = null;
        public EPValue()
        {
        }
        //convert 2 string
        public override string ToString()
        {
            // A null value yields an empty string rather than throwing.
            if (oValue != null)
            {
                return oValue.ToString();
            }
            else
                return "";
        }
        //---ISerializable---
        public void GetObjectData(
            SerializationInfo info, StreamingContext context)
        {
            // Normalizing here changes the field itself, but it guarantees key "P" always holds a
            // string for the constructor's GetString.
            if (propDesc == null) propDesc = "";
            info.AddValue("P", propDesc); 
            // "h" tells the constructor whether "T" and "V" follow, so null and DBNull write
            // nothing beyond the description.
            if (oValue == null || oValue == DBNull.Value)
            {
                info.AddValue("h", false);
            } 
            else if (oValue is ISerializable || oValue.GetType().IsSerializable)
            {
                info.AddValue("h", true);
                Type T = oValue.GetType();
                TypeCode eTypeCode = Type.GetTypeCode(T);
                info.AddValue("T", (Int32)eTypeCode);
                // Value types with their own code, such as Int32 or DateTime, go in bare. String
                // is a reference type, so it takes the other branch and also writes "C", which the
                // constructor ignores for TypeCode.String.
                if (T.IsValueType && eTypeCode != TypeCode.Object)
                {
                    info.AddValue("V", oValue);
                }
                else
                {
                    info.AddValue("C", T.AssemblyQualifiedName);
                    info.AddValue("V", oValue);
                }
            }
            else
            {
                // The value is dropped from the stream and reported instead of letting
                // serialization fail.
                info.AddValue("h", false);
                clsAppGlobals.NotifyException(this, new Exception("value not serializable:" + oValue.ToString()));
            }
        }
        
        protected EPValue(SerializationInfo info, StreamingContext context)
        {
            // Any failure while reading, for example a "C" name that no longer resolves, is
            // reported and leaves the object partly filled, possibly with propDesc set and oValue
            // still null.
            try
            {
                 propDesc = info.GetString("P");
                if (info.GetBoolean("h"))
                {
                    Int32 IT = info.GetInt32("T");
                    // Codes not handled below fall to default and leave oValue null.
                    TypeCode eTypeCode = (TypeCode)IT;
                    switch (eTypeCode)
                    {
                        case TypeCode.Byte:
                                oValue = info.GetByte("V");
                                break;
                        case TypeCode.Boolean:
                                oValue = info.GetBoolean("V");
                                break;
                        case TypeCode.Char:
                                oValue = info.GetChar("V");
                                break;
                        case TypeCode.DateTime:
                                oValue = info.GetDateTime("V");
                                break;
                        case TypeCode.DBNull:
                                oValue = null;
                                break;
                        case TypeCode.Decimal:
                                oValue = info.GetDecimal("V");
                                break;
                        case TypeCode.Double:
                                oValue = info.GetDouble("V");
                                break;
                        case TypeCode.Empty:
                                oValue = null;
                                break;
                        case TypeCode.Int16:
                                oValue = info.GetInt16("V");
                                break;
                        case TypeCode.Int32:
                                oValue = info.GetInt32("V");
                                break;
                        case TypeCode.Int64:
                                oValue = info.GetInt64("V");
                                break;
                        // Any non-primitive type, including value types like enums or structs,
                        // reports TypeCode.Object, and that case reads key "C".
                        case TypeCode.Object:
                                String sClsInfo = info.GetString("C");
                                Type T = Type.GetType(sClsInfo);
                                oValue = info.GetValue("V", T);
                                break;
                        case TypeCode.SByte:
                                oValue = info.GetSByte("V");
                                break;
                        case TypeCode.Single:
                                oValue = info.GetSingle("V");
                                break;
                        case TypeCode.String:
                                oValue = info.GetString("V");
                                break;
                        case TypeCode.UInt16:
                                oValue = info.GetUInt16("V");
                                break;
                        case TypeCode.UInt32:
                                oValue = info.GetUInt32("V");
                                break;
                        case TypeCode.UInt64:
                                oValue = info.GetUInt64("V");
                                break;
                        default:
                            break;

                    }
                }
            }
            catch (Exception ex)
            {
                clsAppGlobals.NotifyException(this, ex);
            }
        }

        /// <summary>
        /// Values without ICloneable share the same reference with the copy; propDesc is shared as
        /// the same string.
        /// </summary>
        public object Clone()
        {
            EPValue nt = new EPValue();
            if (oValue is ICloneable)
            {
                nt.oValue = (oValue as ICloneable).Clone();
            }
            else
            {
                nt.oValue = oValue;
            }
            nt.propDesc = propDesc;
            return nt;
        }
     }
}
