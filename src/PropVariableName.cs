/*
 * Stores a variable name as a string property, defaulting to "data1". Its descriptor allows typing
 * the name in place or picking it through an optional IPropertyIndexer supplied from outside.
 */
using System;
using System.Text;
using System.Runtime.Serialization;

namespace CyvoLix
{
    [Serializable]
    public class PropVariableName : clsProperty, ISerializable, ICloneable
    {
        public PropVariableName()
        {
            oValue = "data1";
        }
        public PropVariableName(Object p)
        {
            // Null gives an empty name, unlike the parameterless constructor's "data1".
            if (p == null)
            {
                oValue = "";
            }
            else
            {
                oValue = p.ToString();
            }
        }
         object ICloneable.Clone()
        {
            return this.Clone2();
        }

        //ISerializable member
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only the name string is written under "c". The deserialization constructor reads
            // just that key and does not chain to a base serialization constructor.
            string s = PropVariableName.ToString(oValue);
            info.AddValue("c", s);
        }
        protected PropVariableName(SerializationInfo info, StreamingContext context)
        {
            oValue = info.GetString("c");
        }
        /// <summary>
        /// Every input is accepted and turned into a string, so this always returns true.
        /// </summary>
        public override bool setProperty(object oVal)
        {
            oValue = PropVariableName.ToString(oVal);
            return true;
        }

        public override object getCoreValue()
        {
            return oValue;
        }
        //convert to string

        public override string ToString()
        {
            if (oValue != null)
            {
                return oValue.ToString();
            }
            else
                return "";
        }
        public override string ToDispString()
        {
            return PropVariableName.ToString(oValue);
        }
    }
 public class PropVariableNameDesc : clsPropertyDesc,ICloneable
    {
        protected override void clsInit()
        {
            objProperty = new PropVariableName();
        }
        public PropVariableNameDesc():base()
        {
        }
        public PropVariableNameDesc(int idx, 
            bool common,object sample):
            base(idx,common, sample)
        {
        }
        /// <summary>
        /// When no selector is set, the dialog path returns false. Clone2 copies the reference, so
        /// clones share one selector.
        /// </summary>
        public IPropertyIndexer selector = null;
        public override clsPropertyDesc Clone2()
        {
            PropVariableNameDesc ob = (PropVariableNameDesc)base.Clone2();
            ob.selector = selector;
            return ob;
        }
        object ICloneable.Clone()
        {
            return this.Clone2();
        }
        /// <summary>
        /// Any non-null value counts as valid, whatever its type.
        /// </summary>
        static public bool IsValidValue(object v)
        {
            if (v != null)
            {
                return true;
            }
            else
                return false;
        }
        override public bool showSelectionDialog(System.Windows.Forms.Form frmOwner, ref object retValue)
        {
            if (selector != null)
            {
                string Vname = PropVariableName.ToString(objProperty.getCoreValue());
              object newName = selector.SelectIndex(frmOwner, Vname);
              // A null result means nothing was chosen, and the current name is kept.
              if (newName != null)
              {
                  retValue = newName;
                  objProperty.setProperty(newName);
                  return true;
              }
            }
            return false;
        }
        public override bool allowInPlaceEditing()
        {
            return true;
        }
		public override bool useSelectionDialog()
        {
			return true;
        }
    }
}
