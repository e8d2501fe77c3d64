/*
 * Wraps an EPValue as an editable property and pairs it with a descriptor that edits it only
 * through a modal dialog. ToEPValue turns any stored object into an EPValue, so display and
 * serialization never see a foreign type.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoLix
{
    [Serializable]
    public class PropEPValue : clsProperty,ISerializable, ICloneable
    {
        /// <summary>
        /// An EPValue comes back as the same instance, not a copy; null or any other type yields a
        /// fresh empty EPValue.
        /// </summary>
        static public EPValue ToEPValue(object p)
        {
            if (p == null)
            {
                return new EPValue();
            }
            else if (p is EPValue)
            {
                return (EPValue)p;
            }
            else
                return new EPValue();
        }
        public PropEPValue()
        {
        oValue = new EPValue();
        }
        public PropEPValue(Object p)
        {
            oValue = ToEPValue(p);
        }
		/// <summary>
		/// Anything but an EPValue is refused with false and the current value is kept.
		/// </summary>
		public override bool setProperty(object oVal)
        {
            if (oVal is EPValue)
            {
                oValue = oVal;
                return true;
            }
            return false;
		}
		//---ISerializable---
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first and the constructor calls the base constructor before
            // reading "c", keeping both sides in step.
            base.GetObjectData(info, context);
            // Writing through ToEPValue means "c" always holds an EPValue, even if oValue was
            // replaced with another type.
            EPValue v = ToEPValue(oValue);
           	info.AddValue("c", v,typeof(EPValue));
		}
		protected PropEPValue(SerializationInfo info, StreamingContext context):base(info,context)
        {
            oValue = (EPValue)info.GetValue("c", typeof(EPValue));
		}
		public object Clone()
        {
            return this.Clone2();
        }
		//convert to string
		public override string ToString()
        {
            EPValue v = ToEPValue(oValue);
         	return v.ToString();
		}
        public override string ToDispString()
        {
 	        return ToString();
        }
    }
    public class PropEPValueDesc : clsPropertyDesc,ICloneable
    {
        protected override void clsInit()
        {
            objProperty = new PropEPValue();
        }
        public PropEPValueDesc():base()
        {
 	    }
         public PropEPValueDesc(int idx, 
            bool common,object sample):
            base(idx,common, sample)
        {
        }
        object ICloneable.Clone()
        {
            return this.Clone2();
        }
        static public bool IsValidValue(object v)
        {
            if (v !=null && v is EPValue)
            {
                return true;
            }
            else
                return false;
        }
        
        override public bool showSelectionDialog(System.Windows.Forms.Form frmOwner, ref object retValue)
        {
            // When the core value is an EPValue, ToEPValue returns that same instance, so the
            // assignments below modify it directly.
            EPValue OV = PropEPValue.ToEPValue(objProperty.getCoreValue());
            dlgSelTypedValue dlg = new dlgSelTypedValue();
            dlg.LoadData(OV.oValue);
            dlg.SetPType(OV.propDesc);
            // Cancelling leaves the value untouched and returns false.
            if (clsAppGlobals.ShowModule(dlg, frmOwner)==System.Windows.Forms.DialogResult.OK)
            {
                OV.oValue = dlg.objRet;
                if (dlg.propDesc == null)
                {
                    OV.propDesc = "";
                }
                else
                {
                    // Only the type name of the dialog's description object is kept, so a plain
                    // string is what gets serialized under "P".
                    OV.propDesc = dlg.propDesc.GetType().AssemblyQualifiedName;
                }
                retValue = OV;
                objProperty.setProperty(retValue);
               
                return true;
            }
			return false;
        }
        /// <summary>
        /// Editing happens only through the selection dialog.
        /// </summary>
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
