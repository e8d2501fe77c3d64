/*
 * Defines a pivot through its link fields, value field, title field name and sort fields, and
 * wraps that definition as a serializable property value. PivotDefine.DataOK checks that every
 * part is present. Updateable decides whether the pivot can be written back and marks fields
 * read-only along the way. PropPivotDef stores one PivotDefine, turns any other value into a new
 * empty definition on conversion, and accepts only PivotDefine values on assignment.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace CyvoLix
{
    [Serializable]
    public class PivotDefine : ISerializable,ICloneable
    {
        public FieldList linkFields = null;
        public EPField valueField = null;
        public String titleField = "";
        public FieldList sortFields = null;
        public PivotDefine()
        {

        }

        /// <summary>
        /// Returns true only when the definition is complete and every sort field comes from the
        /// same table as the first one, compared case-insensitively. In that case it also sets
        /// ReadOnly on the value field and on each link field whose table differs. Example: sort
        /// fields from Orders and ORDERS with a value field from Customers give true and make the
        /// value field read-only. Reading this property therefore changes field state.
        /// </summary>
        public bool Updateable
        {
            get
            {
                // bOK ends up true when the sort fields span more than one table, and the result
                // is its negation; an incomplete definition leaves it true and so gives false.
                bool bOK = true;
                if (DataOK)
                {
                    String sName = this.sortFields[0].FromTableName.ToUpper();
                    bOK = false;
                    for (int i = 1; i < sortFields.Count; i++)
                    {
                        if (this.sortFields[i].FromTableName.ToUpper() != sName)
                        {
                            bOK = true;
                            break;
                        }
                    }
                    if (bOK == false)
                    {
                        // A value field with no table name keeps its current ReadOnly setting.
                        if (this.valueField.FromTableName.Length > 0)
                        {
                            this.valueField.ReadOnly = (this.valueField.FromTableName.ToUpper() != sName);
                        }
                        for (int i = 0; i < linkFields.Count; i++)
                        {
                            if (this.linkFields[i].FromTableName.ToUpper() != sName)
                            {
                                this.linkFields[i].ReadOnly = true;
                            }
                        }
                    }
                }
                return !bOK;
            }
        }
        /// <summary>
        /// Requires a value field, a non-empty title, and non-empty link and sort lists; titleField
        /// must not be null, or reading its Length throws.
        /// </summary>
        public Boolean DataOK
        {
            get
            {
                 if (this.valueField!=null && 
                     this.titleField.Length  > 0  && 
                     this.linkFields != null && 
                     this.sortFields != null && 
                     this.sortFields.Count > 0 &&
                     this.linkFields.Count > 0)
                    return true;
                return false;
            }

        }

    

        #region ISerializable Members

        /// <summary>
        /// Missing lists and a missing value field are replaced on this object with empty instances
        /// before writing, so the stream always holds objects for L, V and S.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (this.linkFields == null)
                this.linkFields = new FieldList();
            info.AddValue("L", this.linkFields, typeof(FieldList));

            if (this.valueField == null)
                this.valueField = new  EPField();
            info.AddValue("V", this.valueField, typeof(EPField));

            info.AddValue("T", this.titleField);

            if (this.sortFields== null)
                this.sortFields = new FieldList();
            info.AddValue("S", this.sortFields, typeof(FieldList));
         }
        protected PivotDefine(SerializationInfo info, StreamingContext context)
        {

            this.linkFields=(FieldList) info.GetValue("L",typeof(FieldList));
           this.valueField = (EPField)info.GetValue("V", typeof(EPField));
           this.titleField=info.GetString("T");
            this.sortFields = (FieldList)info.GetValue("S", typeof(FieldList));
       }

        #endregion
        #region ICloneable Members

        /// <summary>
        /// Copies each list and the value field through their own Clone when they are present; the
        /// title string is shared.
        /// </summary>
        public object Clone()
        {
            PivotDefine rs = new PivotDefine();
            if (this.linkFields != null)
                rs.linkFields = (FieldList) this.linkFields.Clone() ;
            if (valueField != null)
                rs.valueField = (EPField)this.valueField.Clone();
            rs.titleField = this.titleField;
            if (this.sortFields != null)
                rs.sortFields = (FieldList) this.sortFields.Clone();
             return rs;
        }

 

        #endregion
        /// <summary>
        /// Shows the value field's name, or an empty string when no value field is set.
        /// </summary>
        public override string ToString()
        {
            if(this.valueField==null)
                return "";
            return valueField.Name;
        }
    }

    [Serializable]
    public class PropPivotDef : clsProperty, ISerializable, ICloneable
    {


        /// <summary>
        /// Returns the value itself when it is a PivotDefine, otherwise a new empty definition.
        /// </summary>
        public static PivotDefine ToPivotDefine(object p)
        {
            if (p == null)
                return new PivotDefine();

            if (p is PivotDefine)
                return (PivotDefine)p;


            return new PivotDefine();
        }
        public PropPivotDef()
        {
            oValue = new PivotDefine();
        }

        public PropPivotDef(object p)
        {

            oValue = ToPivotDefine(p);
        }

        public override bool setProperty(object oVal)
        {
            if (PropPivotDefDesc.IsValidValue(oVal))
            {
                oValue = oVal;
                return true;
            }
            return false;
        }

        #region ISerializable Members

        /// <summary>
        /// Writes the base data, then the definition under c; a value that is not a PivotDefine is
        /// written as an empty definition.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            PivotDefine p = ToPivotDefine(oValue);
            info.AddValue("c", p, typeof(PivotDefine));
        }
        protected PropPivotDef(SerializationInfo info, StreamingContext context)
        :base(info,context)
        {
            oValue = info.GetValue("c", typeof(PivotDefine));
        }
        #endregion
        #region ICloneable Members

        public object Clone()
        {
            return Clone2();
        }

        #endregion
    }
}
