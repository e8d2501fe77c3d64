/*
 * Models conditions and actions for a page and performer system. PropertyValue is a
 * clsPerformerProp whose value and text switch to AdditionalID when IsObject is set. LogicExp is a
 * BoolValue that compares its inherited first operand with a PropertyValue through the static
 * Compare. Compare tries numeric, boolean, date, floating, color and finally text comparisons, in
 * that order. GetString renders the expression and records character positions, and GetElement
 * later maps those positions back to an operand or the operator. clsAction names a page, performer
 * and method, holds its parameters and an optional enabling BoolValue, and packs the condition and
 * parameters into one BinaryFormatter byte array that ReadParameters unpacks in the same order.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace CyvoLix
{
    /// <summary>
    /// A property reference that can stand for an object: when IsObject is true, both its value and
    /// its text come from AdditionalID instead of the base property.
    /// </summary>
    [Serializable]
    public class PropertyValue : clsPerformerProp, ISerializable, System.ICloneable
    {
        /// <summary>
        /// Chooses between AdditionalID and the base value in ToString and GetValue; it is
        /// serialized and copied along with the base fields.
        /// </summary>
        public bool IsObject = false;

        public PropertyValue()
        {

        }

        /// <summary>
        /// With IsObject set, a null AdditionalID prints as empty text instead of being
        /// dereferenced.
        /// </summary>
        public override string ToString()
        {
            if (IsObject)
            {
                if (AdditionalID == null)
                    return "";
                else
                    return AdditionalID.ToString();
            }
            else
                return base.ToString();
        }
        /// <summary>
        /// Returns AdditionalID itself, which may be null, when IsObject is set; LogicExp.Value
        /// passes this result straight to Compare.
        /// </summary>
        public override object GetValue()
        {
            if (IsObject)
                return AdditionalID;
            else
                return base.GetValue();
        }

        #region ISerializable 成员

        /// <summary>
        /// Adds only the IsObject flag on top of what the base writes; the deserializing
        /// constructor below must read the same key.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("IsObject", this.IsObject );
        }

        /// <summary>
        /// Runtime deserialization constructor; the base restores its own fields before IsObject is
        /// read back under the key written in GetObjectData.
        /// </summary>
        protected PropertyValue(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.IsObject = info.GetBoolean("IsObject");
        }

        #endregion
        #region ICloneable 成员

        /// <summary>
        /// Builds a fresh instance and lets Copy fill it, so any field added to Copy is cloned too.
        /// </summary>
        public override object Clone()
        {
            PropertyValue v = new PropertyValue();
            this.Copy(v);
            return v;
        }
        /// <summary>
        /// Copies base fields to any clsPerformerProp, but sets IsObject only when the target is
        /// itself a PropertyValue; a plain target just gets the base part.
        /// </summary>
        public override void Copy(clsPerformerProp obj)
        {
            base.Copy(obj);
            PropertyValue v = obj as PropertyValue;
            if ( v != null )
                v.IsObject = this.IsObject;
        }

        #endregion
    }

    #region LogicExp类
    //逻辑表达式类,只比较两个值
    [Serializable]
    public class LogicExp : BoolValue, ISerializable ,System.ICloneable
    {
        /// <summary>
        /// Second operand of the comparison; the first is the inherited val. Null is allowed: Value
        /// then compares against null and the text forms show NULL.
        /// </summary>
        protected PropertyValue valSecond = null;
        /// <summary>
        /// Operator handed to Compare; it defaults to Equal and is serialized as its integer value.
        /// </summary>
        protected enumLogicType2 logic = enumLogicType2.Equal;

        /// <summary>
        /// Set by GetString to the position of the space just before the operator text, which
        /// GetElement treats as the start of the operator segment.
        /// </summary>
        protected int nLogicStart = 0;
        /// <summary>
        /// Set by GetString to the position of the space after the operator, the last position
        /// GetElement still reports as operator.
        /// </summary>
        protected int nSecondStart = 0;

        public LogicExp()
        {
        }
        public void SetLogic( enumLogicType2 l )
        {
            this.logic = l;
        }
        /// <summary>
        /// Reads and writes the same field as valSecond; setting null makes Value compare against a
        /// null second value.
        /// </summary>
        public PropertyValue CompareValue
        {
            get
            {
                return valSecond;
            }
            set
            {
                valSecond = value;
            }
        }
        /// <summary>
        /// Returns the symbol shown for an operator. NotEqual is spelled out as a word, and any
        /// operator without a case here, such as the text operators, is shown by its enum name.
        /// </summary>
        static public string GetCompareString(enumLogicType2 l)
        {
            switch (l)
            {
                case enumLogicType2.Equal:
                    return "=";
                case enumLogicType2.Larger:
                    return ">";
                case enumLogicType2.LargerEqual:
                    return ">=";
                case enumLogicType2.NotEqual:
                    return "NotEqual";
                case enumLogicType2.Smaller:
                    return "<";
                case enumLogicType2.SmallerEqual:
                    return "<=";
                default:
                    return l.ToString();
            }// end switch
        }

        /// <summary>
        /// Maps a position inside the text last produced by GetString to a segment: type 1 for the
        /// first operand, 2 for the operator with its surrounding spaces, 3 for the second operand,
        /// and false outside the expression. With GetString's example numbers (start 10,
        /// nLogicStart 11, nSecondStart 13, end 15), position 10 gives type 1 over 10 to 11,
        /// positions 11 to 13 give type 2, and 14 or 15 give type 3 over 14 to 15.
        /// </summary>
        public bool GetElement(int nPos, ref int nBegin, ref int nEnd, ref int nType)
        {
            if (nPos >= this.nStartPos && nPos < this.nLogicStart)
            {
                nBegin = this.nStartPos;
                nEnd = this.nLogicStart;
                nType = 1;
                return true;
            }
            else if (nPos >= this.nLogicStart && nPos <= this.nSecondStart)
            {
                nBegin = this.nLogicStart;
                nEnd = this.nSecondStart;
                nType = 2;
                return true;
            }
            else if (nPos > this.nSecondStart && nPos <= this.nEndPos)
            {
                // The second operand starts one past the space recorded in nSecondStart.
                nBegin = this.nSecondStart + 1;
                nEnd = this.nEndPos;
                nType = 3;
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Floating types only; integer codes go through IsInteger or IsUInteger instead.
        /// </summary>
        static public bool IsDecimal(TypeCode c)
        {
            if (c == TypeCode.Decimal)
                return true;
            if (c == TypeCode.Double)
                return true;
            if (c == TypeCode.Single)
                return true;
            return false;
        }
        /// <summary>
        /// Signed integer codes; Char is not counted in any of the three groups.
        /// </summary>
        static public bool IsInteger(TypeCode c)
        {
            if (c == TypeCode.Int16)
                return true;
            if (c == TypeCode.Int32)
                return true;
            if (c == TypeCode.Int64)
                return true;
            if (c == TypeCode.SByte)
                return true;
            return false;
        }
        /// <summary>
        /// Unsigned integer codes, byte included; Compare keeps them apart from signed ones so
        /// values above long.MaxValue are never converted to long.
        /// </summary>
        static public bool IsUInteger(TypeCode c)
        {
            if (c == TypeCode.Byte)
                return true;
            if (c == TypeCode.UInt16)
                return true;
            if (c == TypeCode.UInt32)
                return true;
            if (c == TypeCode.UInt64)
                return true;
            return false;
        }

        /// <summary>
        /// Evaluates v1 logic v2 on objects of any type. Nulls are settled first. For operators
        /// ordered before BeginWith, the type codes then pick a numeric, boolean, date, floating or
        /// color comparison. Anything left is compared as text, with a numeric parse tried first.
        /// Operators that have no meaning for the chosen kind, such as Larger on booleans, return
        /// false.
        /// </summary>
        static public bool Compare( object v1 ,enumLogicType2 logic ,  object v2)
        {
            // With a null or DBNull first value, Equal, LargerEqual and SmallerEqual hold only
            // when v2 is null, NotEqual holds only when it is not, and every other operator is
            // false.
            if (v1 == null || v1 == DBNull.Value)
            {
                switch (logic)
                {
                    case enumLogicType2.Equal:
                        return (v2 == null);
                    case enumLogicType2.LargerEqual:
                        return (v2 == null);
                    case enumLogicType2.NotEqual:
                        return (v2 != null);
                    case enumLogicType2.SmallerEqual:
                        return (v2 == null);
                    default:
                        return false;
                }
            }
            // Once v1 has a value, a null or DBNull v2 makes NotEqual, Larger and LargerEqual true
            // and every other operator false, so a missing second value ranks below any present
            // one.
            if (v2 == null || v2 == DBNull.Value)
            {
                switch (logic)
                {
                    case enumLogicType2.NotEqual:
                    case enumLogicType2.Larger:
                    case enumLogicType2.LargerEqual:
                        return true;
                    default:
                        return false;
                }
            }

            // Typed comparisons apply only to operators ordered before BeginWith in
            // enumLogicType2; the text operators skip straight to the string code below.
            if (logic < enumLogicType2.BeginWith)
            {
                Type t1 = v1.GetType();
                TypeCode c1 = System.Type.GetTypeCode(t1);
                Type t2 = v2.GetType();
                TypeCode c2 = System.Type.GetTypeCode(t2);

                // A signed integer v1 is settled entirely inside this branch and never reaches the
                // boolean, date or text code. Against a signed value both sides become long,
                // against an unsigned one both become decimal, and against anything else v2 is
                // converted to double.
                if (IsInteger(c1))
                {
                    if (IsInteger(c2))
                    {
                        long n1 = Convert.ToInt64(v1);
                        long n2 = Convert.ToInt64(v2);
                        switch (logic)
                        {
                            case enumLogicType2.Equal:
                                return (n1 == n2);
                            case enumLogicType2.Larger:
                                return (n1 > n2);
                            case enumLogicType2.LargerEqual:
                                return (n1 >= n2);
                            case enumLogicType2.NotEqual:
                                return (n1 != n2);
                            case enumLogicType2.Smaller:
                                return (n1 < n2);
                            case enumLogicType2.SmallerEqual:
                                return (n1 <= n2);
                            default:
                                return false;
                        }//end switch
                    }//end if
                    else if (IsUInteger(c2))
                    {
                        // Decimal holds both ranges exactly. Convert.ToInt64 would overflow on a
                        // ulong above long.MaxValue and Convert.ToUInt64 would overflow on a
                        // negative value, so -1 compared with UInt64.MaxValue is done as decimals.
                        decimal n1 = Convert.ToDecimal(v1);
                        decimal n2 = Convert.ToDecimal(v2);
                        switch (logic)
                        {
                            case enumLogicType2.Equal:
                                return (n1 == n2);
                            case enumLogicType2.Larger:
                                return (n1 > n2);
                            case enumLogicType2.LargerEqual:
                                return (n1 >= n2);
                            case enumLogicType2.NotEqual:
                                return (n1 != n2);
                            case enumLogicType2.Smaller:
                                return (n1 < n2);
                            case enumLogicType2.SmallerEqual:
                                return (n1 <= n2);
                            default:
                                return false;
                        }//end switch
                    }//end else if-else

                    // Any other v2 is read as a double with invariant culture, so the int 3
                    // against the string "3.5" with Smaller gives 3 < 3.5, which is true. If v2
                    // cannot be converted, as with the text "abc", the exception is swallowed and
                    // the result is false for every operator, NotEqual included.
                    long min1 = Convert.ToInt64(v1);
                    try
                    {
                        double min2 = Convert.ToDouble(v2, System.Globalization.CultureInfo.InvariantCulture);
                        switch (logic)
                        {
                            case enumLogicType2.Equal:
                                return (min1 == min2);
                            case enumLogicType2.Larger:
                                return (min1 > min2);
                            case enumLogicType2.LargerEqual:
                                return (min1 >= min2);
                            case enumLogicType2.NotEqual:
                                return (min1 != min2);
                            case enumLogicType2.Smaller:
                                return (min1 < min2);
                            case enumLogicType2.SmallerEqual:
                                return (min1 <= min2);
                            default:
                                return false;
                        }//end switch
                    }
                    catch { }
                    return false;
                }//end if
                else if (IsUInteger(c1))
                {
                    // An unsigned v1 mirrors the signed branch: decimal against a signed v2, ulong
                    // against an unsigned one, and, against anything else, a double conversion
                    // with the same swallow-and-return-false rule.
                    if (IsInteger(c2))
                    {
                        decimal n1 = Convert.ToDecimal(v1);
                        decimal n2 = Convert.ToDecimal(v2);
                        switch (logic)
                        {
                            case enumLogicType2.Equal:
                                return (n1 == n2);
                            case enumLogicType2.Larger:
                                return (n1 > n2);
                            case enumLogicType2.LargerEqual:
                                return (n1 >= n2);
                            case enumLogicType2.NotEqual:
                                return (n1 != n2);
                            case enumLogicType2.Smaller:
                                return (n1 < n2);
                            case enumLogicType2.SmallerEqual:
                                return (n1 <= n2);
                            default:
                                return false;
                        }//end switch
                    }//end if
                    else if (IsUInteger(c2))
                    {
                        ulong n1 = Convert.ToUInt64(v1);
                        ulong n2 = Convert.ToUInt64(v2);
                        switch (logic)
                        {
                            case enumLogicType2.Equal:
                                return (n1 == n2);
                            case enumLogicType2.Larger:
                                return (n1 > n2);
                            case enumLogicType2.LargerEqual:
                                return (n1 >= n2);
                            case enumLogicType2.NotEqual:
                                return (n1 != n2);
                            case enumLogicType2.Smaller:
                                return (n1 < n2);
                            case enumLogicType2.SmallerEqual:
                                return (n1 <= n2);
                            default:
                                return false;
                        }//end switch
                    }//end else if
                    ulong umin1 = Convert.ToUInt64(v1);
                    try
                    {
                        double umin2 = Convert.ToDouble(v2, System.Globalization.CultureInfo.InvariantCulture);
                    
                        switch (logic)
                        {
                            case enumLogicType2.Equal:
                                return (umin1 == umin2);
                            case enumLogicType2.Larger:
                                return (umin1 > umin2);
                            case enumLogicType2.LargerEqual:
                                return (umin1 >= umin2);
                            case enumLogicType2.NotEqual:
                                return (umin1 != umin2);
                            case enumLogicType2.Smaller:
                                return (umin1 < umin2);
                            case enumLogicType2.SmallerEqual:
                                return (umin1 <= umin2);
                            default:
                                return false;
                        }//end switch
                    }
                    catch { }

                    return false;
                }//end else if

                // Reached only when v1 is not an integer type. If either side is a boolean, both
                // go through clsProperty.ToBool, and only Equal and NotEqual can be true; Larger
                // and the other orderings return false.
                if (c1 == TypeCode.Boolean || c2 == TypeCode.Boolean)
                {
                    bool b1 = clsProperty.ToBool(v1);
                    bool b2 = clsProperty.ToBool(v2);
                    switch (logic)
                    {
                        case enumLogicType2.Equal:
                            return (b1 == b2);
                        case enumLogicType2.NotEqual:
                            return (b1 != b2);
                        default:
                            return false;
                    }//end switch
                }//end if

                // A date on either side converts both sides with clsProperty.ToDateTime, so a text
                // v1 can be compared against a DateTime v2.
                if (c1 == TypeCode.DateTime || c2 == TypeCode.DateTime)
                {
                    DateTime dt1 = clsProperty.ToDateTime(v1);
                    DateTime dt2 = clsProperty.ToDateTime(v2);
                    switch (logic)
                    {
                        case enumLogicType2.Equal:
                            return (dt1 == dt2);
                        case enumLogicType2.Larger:
                            return (dt1 > dt2);
                        case enumLogicType2.LargerEqual:
                            return (dt1 >= dt2);
                        case enumLogicType2.NotEqual:
                            return (dt1 != dt2);
                        case enumLogicType2.Smaller:
                            return (dt1 < dt2);
                        case enumLogicType2.SmallerEqual:
                            return (dt1 <= dt2);
                        default:
                            return false;
                    }//end switch
                }//end if

                // Floating point on either side compares both as doubles; an integer v2 against a
                // double v1 lands here, because the integer branches test only v1.
                if (IsDecimal(c1) || IsDecimal(c2))
                {
                    double double1 = clsProperty.ToDouble(v1);
                    double double2 = clsProperty.ToDouble(v2);
                    switch (logic)
                    {
                        case enumLogicType2.Equal:
                            return (double1 == double2);
                        case enumLogicType2.Larger:
                            return (double1 > double2);
                        case enumLogicType2.LargerEqual:
                            return (double1 >= double2);
                        case enumLogicType2.NotEqual:
                            return (double1 != double2);
                        case enumLogicType2.Smaller:
                            return (double1 < double2);
                        case enumLogicType2.SmallerEqual:
                            return (double1 <= double2);
                        default:
                            return false;
                    }
                }//end if

                // Color has no type code of its own, so it is matched by Type. Colors compare by
                // their ToArgb integers, so Equal means the same alpha and channel values.
                if (t1.Equals(typeof(Color)) || t2.Equals(typeof(Color)))
                {
                    int n1 = clsProperty.ToColor(v1).ToArgb();
                    int n2 = clsProperty.ToColor(v2).ToArgb();
                    switch (logic)
                    {
                        case enumLogicType2.Equal:
                            return (n1 == n2);
                        case enumLogicType2.Larger:
                            return (n1 > n2);
                        case enumLogicType2.LargerEqual:
                            return (n1 >= n2);
                        case enumLogicType2.NotEqual:
                            return (n1 != n2);
                        case enumLogicType2.Smaller:
                            return (n1 < n2);
                        case enumLogicType2.SmallerEqual:
                            return (n1 <= n2);
                        default:
                            return false;
                    }
                }//end if
                
            }//end if

            // Text fallback for everything the typed branches did not settle, including all text
            // operators and two strings under any operator.
            string text1 = v1.ToString();
            string text2 = v2.ToString();
            bool bNumeric = false;
            double n3 = 0;
            double n4 = 0;
            switch (logic)
            {
                case enumLogicType2.Equal:
                case enumLogicType2.Larger:
                case enumLogicType2.LargerEqual:
                case enumLogicType2.NotEqual:
                case enumLogicType2.Smaller:
                case enumLogicType2.SmallerEqual:
                    {
                        // For the six plain comparison operators, text that parses as a number on
                        // both sides is compared numerically, using invariant culture and
                        // NumberStyles.Number, which accepts thousands separators. So "1,000"
                        // Larger "999" becomes 1000 > 999, true, while a string comparison would
                        // put "1,000" first. If either side fails to parse, the text comparison
                        // below is used.
                        if (Double.TryParse(text1, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out n3) &&
                            Double.TryParse(text2, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out n4))
                        {
                            bNumeric = true;
                        }
                    }
                    break;
                default:
                    break;
            }
            if (bNumeric)
            {
                switch (logic)
                {
                    case enumLogicType2.Equal:
                        return (n3 == n4);
                    case enumLogicType2.Larger:
                        return (n3 > n4);
                    case enumLogicType2.LargerEqual:
                        return (n3 >= n4);
                    case enumLogicType2.NotEqual:
                        return (n3 != n4);
                    case enumLogicType2.Smaller:
                        return (n3 < n4);
                    case enumLogicType2.SmallerEqual:
                        return (n3 <= n4);
                    default:
                        break;
                }//end switch
            }//end if

            // Both texts are upper-cased for every operator ordered at or after Equal_NoCase and
            // for those ordered from Larger through SmallerEqual. The cases below then compare the
            // prepared texts, so each _NoCase case and its plain form run the same code.
            if (logic >= enumLogicType2.Equal_NoCase || (logic >= enumLogicType2.Larger && logic <= enumLogicType2.SmallerEqual))
            {
                text1 = text1.ToUpper();
                text2 = text2.ToUpper();
            }//end if

            // BeginWith, Contains and EndWith test whether v1's text starts with, holds or ends
            // with v2's. Included, BeginOf and EndOf swap the roles and test v2's text against
            // v1's. Larger and the other orderings use string.CompareTo.
            switch (logic)
            {
                case enumLogicType2.BeginWith:
                    return text1.IndexOf(text2) == 0;
                case enumLogicType2.BeginWith_NoCase:
                    return text1.IndexOf(text2) == 0;
                case enumLogicType2.Contains:
                    return text1.IndexOf(text2) >= 0;
                case enumLogicType2.Contains_NoCase:
                    return text1.IndexOf(text2) >= 0;
                case enumLogicType2.EndWith:
                    // Compares the tail of text1 that is as long as text2: "report.txt" EndWith
                    // ".txt" takes the last 4 characters, ".txt", and returns true. A text2 longer
                    // than text1 returns false before Substring is reached.
                    if (text1.Length >= text2.Length)
                    {
                        text1 = text1.Substring(text1.Length - text2.Length);
                        return (text1 == text2);
                    }//end if
                    return false;
                case enumLogicType2.EndWith_NoCase:
                    if (text1.Length >= text2.Length)
                    {
                        text1 = text1.Substring(text1.Length - text2.Length);
                        return (text1 == text2);
                    }//end if
                    return false;
                // Included is Contains with the operands swapped, so "ab" Included "xaby" is true.
                case enumLogicType2.Included:
                    return text2.IndexOf(text1) >= 0;
                case enumLogicType2.Included_NoCase:
                    return text2.IndexOf(text1) >= 0;
                case enumLogicType2.Equal:
                    return text1 == text2;
                case enumLogicType2.Equal_NoCase:
                    return text1 == text2;
                case enumLogicType2.Larger:
                    return text1.CompareTo(text2) > 0;
                case enumLogicType2.LargerEqual:
                    return text1.CompareTo(text2) >= 0;
                case enumLogicType2.NotEqual:
                    return text1 != text2;
                case enumLogicType2.NotEqual_NoCase:
                    return text1 != text2;
                case enumLogicType2.Smaller:
                    return text1.CompareTo(text2) < 0;
                case enumLogicType2.SmallerEqual:
                    return text1.CompareTo(text2) <= 0;
                // BeginOf and EndOf are the swapped forms of BeginWith and EndWith: they are true
                // when v2's text starts or ends with v1's.
                case enumLogicType2.BeginOf:
                    return text2.IndexOf(text1) == 0;
                case enumLogicType2.BeginOf_NoCase:
                    return text2.IndexOf(text1) == 0;
                case enumLogicType2.EndOf:
                    if (text2.Length >= text1.Length)
                    {
                        text2 = text2.Substring(text2.Length - text1.Length);
                        return (text1 == text2);
                    }//end if
                    return false;
                case enumLogicType2.EndOf_NoCase:
                    if (text2.Length >= text1.Length)
                    {
                        text2 = text2.Substring(text2.Length - text1.Length);
                        return (text1 == text2);
                    }//end if
                    return false;
                default:
                    return false;
            }//end switch
        }

        /// <summary>
        /// After the base update, a second operand tied to a non-zero page is moved to page 1,
        /// while page 0 is left as it is.
        /// </summary>
        public override void ChangePageIDTo1()
        {
            base.ChangePageIDTo1();
            if (valSecond != null)
            {
                if (valSecond.PageID != 0)
                    valSecond.PageID = 1;
            }//end if
        }
        /// <summary>
        /// Retargets the second operand from oldID to pageID, as the base does for its own
        /// references; a null second operand is skipped.
        /// </summary>
        public override void ChangePageID(int oldID, int pageID)
        {
            base.ChangePageID(oldID, pageID);
            if (valSecond != null)
            {
                if (valSecond.PageID == oldID)
                    valSecond.PageID = pageID;
            }//end if
        }
        /// <summary>
        /// Renumbers the second operand's performer from curID to newID only when it sits on the
        /// given page.
        /// </summary>
        public override void ChangeCtrlID(int pageID, int curID, int newID)
        {
            base.ChangeCtrlID(pageID, curID, newID);
            if (valSecond != null)
            {
                if (valSecond.PageID == pageID && valSecond.PerformerID == curID)
                {
                    valSecond.PerformerID = newID;
                }
            }//end if
        }
        /// <summary>
        /// Returns the base controllers with a clone of the second operand appended. With no base
        /// array the result holds just that clone, and with no second operand the base result is
        /// returned unchanged.
        /// </summary>
        public override clsPerformerProp[] Controllers
        {
            get
            {
                clsPerformerProp[] vs = base.Controllers;
                if (valSecond != null)
                {
                    int n;
                    if (vs == null)
                        n = 0;
                    else
                        n = vs.Length;
                    clsPerformerProp[] vs2 = new clsPerformerProp[n + 1];
                    for (int j = 0; j < n; j++)
                        vs2[j] = vs[j];
                    // A clone is handed out, so callers editing the returned entries do not alter
                    // this expression.
                    vs2[n] = (clsPerformerProp)valSecond.Clone();
                    vs = vs2;
                }//end if
                return vs;
            }//end get
        }
        /// <summary>
        /// Fetches both operand values, with null for a missing operand, and compares them; bDirect
        /// false negates the result. For example, 5 Larger 3 gives true, or false when negated, and
        /// with both operands missing, Equal gives true.
        /// </summary>
        public override bool Value
        {
            get
            {
                object v1 = null;
                object v2 = null;
                if (val != null)
                {
                    v1 = val.GetValue();
                }
                if (valSecond != null)
                {
                    v2 = valSecond.GetValue();
                }
                if (bDirect)
                    return Compare(v1, logic, v2);
                else
                    return !Compare(v1, logic, v2);
            }
        }
        /// <summary>
        /// Text form "NOT a op b": an absent operand prints as NULL, and the operator comes from
        /// GetCompareString.
        /// </summary>
        public override string ToString()
        {
            string text = "";
            if (!bDirect)
                text = "NOT ";
            if (val == null)
                text += "NULL ";
            else
                text += val.ToString();
            text += " ";
            text += GetCompareString(logic);
            text += " ";
            if (valSecond == null)
                text += "NULL";
            else
                text += valSecond.ToString();
            return text;
        }
        /// <summary>
        /// An expression without a first operand shows only bDirect, as True or False. Unlike
        /// ToString, the operator follows the first operand with no space in between.
        /// </summary>
        public override string DisplayString()
        {
            if (val == null)
            {
                return bDirect.ToString();
            }
            string text = "";
            if (!bDirect)
                text += "NOT ";
            if (val == null)
                text += "NULL ";
            else
                text += val.ToString();
            text += GetCompareString(logic);
            text += " ";
            if (valSecond == null)
                text += "NULL";
            else
                text += valSecond.ToString();
            return text;
        }
        /// <summary>
        /// Prefixes the display text with the evaluated Value and a colon, so building it reads
        /// both operand values.
        /// </summary>
        public override string DebugInfo()
        {
            if (val == null)
            {
                return bDirect.ToString();
            }
            bool bv = this.Value;
            string text = bv.ToString();

            text += ":";
            if (!bDirect)
                text += "NOT ";
            if (val == null)
                text += "NULL ";
            else
                text += val.ToString();
            text += GetCompareString(logic);
            text += " ";
            if (valSecond == null)
                text += "NULL";
            else
                text += valSecond.ToString();
            return text;
        }


        #region ICloneable 成员

        /// <summary>
        /// Creates a new LogicExp and lets Copy fill it, keeping Clone and Copy in step.
        /// </summary>
        public override object Clone()
        {
            LogicExp v = new LogicExp();
            this.Copy(v);
            return v;
        }
        /// <summary>
        /// Copies base fields, then the operator, the recorded positions and a clone of the second
        /// operand. When this expression has no second operand, the target keeps whatever it
        /// already held; a fresh clone has none.
        /// </summary>
        public override void Copy(BoolValue obj2)
        {
            base.Copy(obj2);
            LogicExp v = obj2 as LogicExp;
            if (v != null)
            {
                if (valSecond != null)
                    v.valSecond = valSecond.Clone() as PropertyValue;
                v.logic = this.logic;
                v.nLogicStart = this.nLogicStart;
                v.nSecondStart = this.nSecondStart;
            }// end if
        }

        #endregion
        #region ISerializable 成员

        /// <summary>
        /// The flag bS records whether a second operand follows, since one is only written when
        /// present; the operator is stored as an int.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            if (valSecond == null)
            {
                info.AddValue("bS", false);
            }
            else
            {
                info.AddValue("bS", true);
                info.AddValue("Se", this.valSecond, typeof(clsPerformerProp));
            }
            info.AddValue("logicType", (int)(logic));
            info.AddValue("nLogicStart", this.nLogicStart);
            info.AddValue("nSecondStart", this.nSecondStart);
        }

        /// <summary>
        /// Reads fields in the layout GetObjectData writes. The second operand is read as
        /// clsPerformerProp and cast back, so it must have been a PropertyValue when written.
        /// </summary>
        protected LogicExp(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            bool b = info.GetBoolean("bS");
            if (b)
                valSecond = (PropertyValue)info.GetValue("Se", typeof(clsPerformerProp));
            logic = (enumLogicType2)info.GetInt32("logicType");
            this.nLogicStart = info.GetInt32("nLogicStart");
            this.nSecondStart = info.GetInt32("nSecondStart");
        }

        #endregion

        /// <summary>
        /// Builds the rich-text form of the expression starting at text position nAppend, records
        /// where each segment lies for GetElement, and advances nAppend by the visible length. For
        /// example, with bDirect true, first operand "A", Larger, second operand "5" and nAppend
        /// 10: "A " puts nLogicStart at 11, the one-character operator puts nSecondStart at 13,
        /// nSize grows to 4 and then 5, and nAppend and nEndPos end at 15 for the visible "A &gt;
        /// 5".
        /// </summary>
        public override string GetString(ref int nAppend)
        {
            string text = "";
            nStartPos = nAppend;
            nSize = 0;
            if (!bDirect)
                text = "NOT ";
            // With no first operand, the whole text is just True or False from bDirect, replacing
            // any NOT prefix.
            if (val == null)
            {
                if (bDirect)
                    text = "True";
                else
                    text = "False";
                nSize += text.Length;
            }//end val == null
            else
            {
                text += val.ToString();

                text += " ";
                // Points at the trailing space just added, which is the last character of text,
                // counted from nStartPos.
                nLogicStart = nStartPos + text.Length - 1;

                string t2 = CyvoLix.LogicExp.GetCompareString(logic);
                // One past the operator text, where the visible space after it sits.
                nSecondStart = nLogicStart + t2.Length + 1;
                nSize += (text.Length + t2.Length + 1);

                // The operator is wrapped in the inherited TextBlue prefix and the \cf0\b0 control
                // words. These markup characters are not counted in nSize, so positions count only
                // visible text. Of the two spaces after \b0, one ends the control word and the
                // other is the visible space counted by the +1 above.
                text = text.ToString() + TextBlue + t2 + "\\cf0\\b0  ";
                // An object-valued second operand prints its AdditionalID, or NULL when that is
                // null.
                if (valSecond == null)
                    t2 = "NULL";
                else if (valSecond.IsObject)
                {
                    if (valSecond.AdditionalID == null)
                        t2 = "NULL";
                    else
                        t2 = valSecond.AdditionalID.ToString();
                }//end if
                else
                    t2 = valSecond.ToString();
                nSize += t2.Length;
                text += t2;

            }//end else
            // nEndPos is one past the last visible character, and nAppend is left there for the
            // next element.
            nAppend = nAppend + nSize;
            nEndPos = nAppend;

            return text;
        }

    }//end LogicExp 类
    #endregion

    #region clsAction 类
    /// <summary>
    /// One step that calls method nMethodID on performer nPerformerID of page nPageID with
    /// methodParams, optionally gated by a BoolValue condition.
    /// </summary>
    [Serializable]
    public class clsAction : ICloneable, ISerializable
    {
        public int PrjID = 0;
        public int nID = 0;
        public string sName = "";
        public int nPageID = 0;
        public int nPerformerID = 0;
        public int nMethodID = 0;
        /// <summary>
        /// Condition gating the action; null means always enabled and controlled by no property.
        /// </summary>
        protected BoolValue enableCondition = null;
        /// <summary>
        /// Arguments in call order; addParam grows this array one slot at a time.
        /// </summary>
        public clsProperty[] methodParams = null;
        public clsTask objTask = null;

        public bool Skip = false;

        public clsAction()
        {
        }
        /// <summary>
        /// Copies the target and parameters of obj, except nID and Skip. The parameter array, task
        /// and condition are shared references, not clones, so later edits made through either
        /// action affect both.
        /// </summary>
        public void SimpleCopy(clsAction obj)
        {
            this.PrjID = obj.PrjID;
            this.sName = obj.sName;
            this.nPageID = obj.nPageID;
            this.nPerformerID = obj.nPerformerID;
            this.nMethodID = obj.nMethodID;
            this.methodParams = obj.methodParams;
            this.objTask = obj.objTask;
            this.enableCondition = obj.GetController();
        }

        /// <summary>
        /// Looked up on every access through clsAppGlobals.RequestFindPerformer by page and
        /// performer id; Method treats a null result as having no method.
        /// </summary>
        public IPerformer Performer
        {
            get
            {
                return clsAppGlobals.RequestFindPerformer(this.nPageID, this.nPerformerID, true, false);
            }
        }
        /// <summary>
        /// Null when the performer is not found; otherwise whatever the performer returns for
        /// nMethodID.
        /// </summary>
        public clsMethod Method
        {
            get
            {
                IPerformer perf = Performer;
                if (perf != null)
                    return perf.getMethod(nMethodID);
                return null;
            }
        }
        /// <summary>
        /// Returns the core value of parameter i, or null when there are no parameters, i is out of
        /// range, or that slot is empty, so callers need not check bounds.
        /// </summary>
        public object GetParameterValue(int i)
        {
            if (methodParams != null)
            {
                if (i >= 0 && i < methodParams.Length)
                {
                    if (methodParams[i] != null)
                        return methodParams[i].getCoreValue();
                }
            }
            return null;
        }
        /// <summary>
        /// Enable passes through the condition's own Enable flag, while Enabled below evaluates its
        /// Value; both are true when there is no condition.
        /// </summary>
        public bool Enable
        {
            get
            {
                if (enableCondition == null)
                    return true;
                return enableCondition.Enable;
            }
        }
        public bool Enabled
        {
            get
            {
                if (enableCondition == null)
                    return true;
                return enableCondition.Value;
            }
        }
        public bool ControledByProperty
        {
            get
            {
                if (enableCondition == null)
                    return false;
                return enableCondition.ControledByProperty;
            }
        }
        /// <summary>
        /// Null, not an empty array, when there is no condition.
        /// </summary>
        public clsPerformerProp[] Controllers
        {
            get
            {
                if (enableCondition == null)
                    return null;
                return enableCondition.Controllers;
            }
        }
        public BoolValue GetController()
        {
            return enableCondition;
        }
        public void SetController(BoolValue v)
        {
            enableCondition = v;
        }
        /// <summary>
        /// Both overloads create a plain BoolValue on demand, so setting a value never hits a null
        /// condition. An existing condition, LogicExp included, is reused, and only its value is
        /// set.
        /// </summary>
        public void SetEnable(bool v)
        {
            if (enableCondition == null)
                enableCondition = new BoolValue();
            enableCondition.SetValue(v);
        }
        public void SetEnable(clsPerformerProp v)
        {
            if (enableCondition == null)
                enableCondition = new BoolValue();
            enableCondition.SetValue(v);
        }
        public string ControllerDisplayString
        {
            get
            {
                if (enableCondition == null)
                    return "";
                return enableCondition.DisplayString();
            }
        }
        /// <summary>
        /// Restores the condition and parameters from the layout WriteParameters produces. The
        /// first serialized object is the BoolValue condition, followed by clsProperty parameters
        /// in call order, each appended through addParam to whatever methodParams already holds.
        /// Arrays of 2 bytes or fewer are ignored, leaving the action unchanged.
        /// </summary>
        public void ReadParameters(byte[] bs)
        {
            if (bs != null && bs.Length > 2)
            {
                clsProperty prp = null;
                MemoryStream ms = new MemoryStream(bs);
                IFormatter formatter = new BinaryFormatter();
                // This first read has no try, so a damaged condition throws out of the method;
                // failures on later parameters are reported through clsAppGlobals.NotifyException.
                this.enableCondition = (BoolValue)formatter.Deserialize(ms);
                // Reads until at most one byte is left unread.
                while (ms.Position < ms.Length - 1)
                {
                    try
                    {
                        prp = (clsProperty)formatter.Deserialize(ms);
                    }
                    catch (System.Exception ex)
                    {
                        clsAppGlobals.NotifyException(this, ex);
                    }
                    if (prp == null)
                        break;
                    addParam(prp);
                }// end while
                ms.Close();
            }// end if

        }
        /// <summary>
        /// Serializes the condition and then each parameter, in order, into one byte array for
        /// ReadParameters.
        /// </summary>
        public byte[] WriteParameters()
        {
            IFormatter formatter = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            byte[] bs = null;
            // A missing condition is replaced with a default BoolValue and stored on this action,
            // so the stream always starts with a condition and the action keeps the new object
            // afterwards.
            if (enableCondition == null)
                this.enableCondition = new BoolValue();
            formatter.Serialize(ms, this.enableCondition);    // 把结构体变为二进制流
            if (methodParams != null && methodParams.Length > 0)
            {
                for (int i = 0; i < this.methodParams.Length; i++)
                {
                    // Remembering the position before each write lets a failed write be cut off
                    // cleanly.
                    long pos = ms.Position;
                    try
                    {
                        formatter.Serialize(ms, methodParams[i]);    // 把结构体变为二进制流
                    }
                    catch (System.Exception ex)
                    {
                        clsAppGlobals.NotifyException(this, ex);
                        // an empty parameter keeps the later ones in their places
                        ms.SetLength(pos);
                        formatter.Serialize(ms, new clsProperty());
                    }
                }
                // end for
            }// end if
            // MemoryStream.ToArray still returns the contents after Close.
            ms.Close();
            bs = ms.ToArray();
            return bs;
        }

        #region ICloneable 成员

        /// <summary>
        /// Explicit interface clone: copies the ids and name, clones the condition, clones each
        /// parameter through Clone2, and resolves the task as below; Skip is not copied.
        /// </summary>
        object ICloneable.Clone()
        {
            clsAction act = new clsAction();
            act.nID = this.nID;
            act.nMethodID = this.nMethodID;
            act.nPageID = this.nPageID;
            act.nPerformerID = this.nPerformerID;
            act.PrjID = this.PrjID;
            act.sName = (string)this.sName.Clone();
            if (enableCondition != null)
                act.enableCondition = (BoolValue)enableCondition.Clone();
            if (methodParams == null)
                act.methodParams = null;
            else
            {
                act.methodParams = new clsProperty[methodParams.Length];
                for (int i = 0; i < act.methodParams.Length; i++)
                {
                    // Each slot is cloned into an array of the same length as the source.
                    act.methodParams[i] = this.methodParams[i].Clone2();
                }//end for
            }//end else

            // Prefers the task that clsTask.GetCloned returns for the same nTaskID, and falls back
            // to a clone of this task when it returns null; a null task stays null.
            if (this.objTask != null)
            {
                clsTask t = clsTask.GetCloned(this.objTask.nTaskID);
                if (t != null)
                    act.objTask = t;
                else
                    act.objTask = (clsTask)this.objTask.Clone();
            }//end if
            return act;
        }

        #endregion

        /// <summary>
        /// Appends by allocating a new array one slot longer and copying the old entries, so the
        /// length always equals the parameter count; a null param is stored as it is.
        /// </summary>
        public void addParam(clsProperty param)
        {
            if (methodParams == null)
            {
                methodParams = new clsProperty[1];
                methodParams[0] = param;
            }
            else
            {
                int i;
                int n = methodParams.Length + 1;
                clsProperty[] params1 = new clsProperty[n];
                for (i = 0; i < methodParams.Length; i++)
                    params1[i] = methodParams[i];
                params1[methodParams.Length] = param;
                methodParams = params1;
            }//end else
        }

        public override string ToString()
        {
            return sName;
        }

        #region ISerializable 成员

        /// <summary>
        /// Only the project, id, name, page, performer and method ids are written. The condition,
        /// parameters and task are not part of this data; WriteParameters produces the condition
        /// and parameters as a separate byte array.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("prj", this.PrjID);
            info.AddValue("id", this.nID);
            info.AddValue("name", this.sName);
            info.AddValue("page", this.nPageID);
            info.AddValue("ctrl", this.nPerformerID);
            info.AddValue("method", this.nMethodID);
        }

        /// <summary>
        /// Reads the same six keys; the condition, parameters and task are left null here.
        /// </summary>
        protected clsAction(SerializationInfo info, StreamingContext context)
        {
            this.PrjID = info.GetInt32("prj");
            this.nID = info.GetInt32("id");
            this.sName = info.GetString("name");
            this.nPageID = info.GetInt32("page");
            this.nPerformerID = info.GetInt32("ctrl");
            this.nMethodID = info.GetInt32("method");
        }

        #endregion
    }
    #endregion
    /// <summary>
    /// Record naming an event on a page and control, with the action id and an IsTask flag;
    /// ToString shows EventName, or empty text when it is null.
    /// </summary>
    public class ActionEventHeader
    {
        public int ActionID = 0;
        public int PageID = 0;
        public int ControlID = 0;
        public int EventID = 0;

        public string EventName = "";
        public bool IsTask = false;

        public ActionEventHeader()
        {
        }

        public override string ToString()
        {
            if (this.EventName == null)
                return "";
            else
                return EventName;
        }
    }//end class
    /// <summary>
    /// Record of an action id, a task id and a name with an IsAction flag; ToString shows TaskName,
    /// or empty text when it is null.
    /// </summary>
    public class ActionTaskHeader
    {
        public int ActionID = 0;
        public bool IsAction = false;
        public int TaskID = 0;
        public string TaskName = "";

        public ActionTaskHeader()
        {
        }
        
        public override string ToString()
        {
            if (this.TaskName == null)
                return "";
            else
                return TaskName;
        }
    }//end class

}
