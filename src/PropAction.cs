/*
 * Wraps a single clsAction as an editable property value. ToAction turns null or any other type
 * into a fresh clsAction, and setProperty, serialization and display all pass through it. Editing
 * is delegated to the application-wide OnGetAction callback, which receives the current action and
 * returns a replacement or null.
 */
using System;
using System.Windows.Forms;
using System.Data;

namespace CyvoLix
{
	[Serializable]
    public class PropAction : clsProperty, System.Runtime.Serialization.ISerializable, ICloneable
    {
        /// <summary>
        /// Returns the same object when it is a clsAction, so changes to the result change the
        /// property's value; otherwise returns a new clsAction.
        /// </summary>
        public static clsAction ToAction(object p)
        {
            if (p == null)
            {
                return new clsAction();
            }
            else if (p is clsAction)
            {
                return (clsAction)p;
            }
            return new clsAction();
        }
        public PropAction()
        {
            oValue = new clsAction();
        }
        public PropAction(object p)
        {
            oValue = ToAction(p);
        }
        object ICloneable.Clone()
        {
            return Clone2();
        }
        #region Serialization
        /// <summary>
        /// Writes the normalized value, so a null value serializes as a fresh clsAction under "c".
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            clsAction b = ToAction(oValue);
            info.AddValue("c", b, typeof(clsAction));
        }
        protected PropAction(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            oValue = info.GetValue("c", typeof(clsAction));
        }
        #endregion
        public override bool setProperty(object oVal)
        {
            // IsValidValue already rules out null and other types, so ToAction here only casts.
            if (PropActionDesc.IsValidValue(oVal))
            {
                oValue = ToAction(oVal);
                return true;
            }
            return false;
        }
        public override object getCoreValue()
        {
            return oValue;
        }
        public override string ToString()
        {
            // Null shows as an empty string; otherwise the action's own text is shown.
            if (oValue != null)
            {
                clsAction xx = ToAction(oValue);
                return xx.ToString();
            }
            return "";
        }
        public override string ToDispString()
        {
            return ToString();
        }
    }
	public class PropActionDesc : clsPropertyDesc, ICloneable
    {
        protected override void clsInit()
        {
            objProperty = new PropAction();
        }
        public PropActionDesc()
        {
        }
        public PropActionDesc(int idx, bool common, object sample)
            : base(idx, common, sample)
        {
        }
        object ICloneable.Clone()
        {
            return Clone2();
        }
        public static bool IsValidValue(object v)
        {
            if ((v != null) && (v is clsAction))
            {
                return true;
            }
            return false;
        }
        public override bool showSelectionDialog(Form frmOwner, ref object retValue)
        {
            // Does nothing when no callback is registered. A null result from the callback counts
            // as cancel and leaves the value unchanged.
            if (clsAppGlobals.OnGetAction != null)
            {
                object oVal = objProperty.getCoreValue();
                clsAction xx = PropAction.ToAction(oVal);
                xx = clsAppGlobals.OnGetAction(frmOwner,xx);
                if (xx != null)
                {
                    retValue = xx;
                    objProperty.setProperty(xx);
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
