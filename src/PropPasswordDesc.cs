/*
 * Describes a password property whose value holder is a PropPassword; it adds no validation or
 * editing beyond what the base descriptor provides.
 */
using System;
namespace CyvoLix
{
    public class PropPasswordDesc : clsPropertyDesc,ICloneable
    {
        protected override void clsInit()
        {
            objProperty = new PropPassword();
        }

        public PropPasswordDesc()
        {
            
        }


        public PropPasswordDesc(int idx, bool common, object sample)
            : base(idx, common, sample)
        {
        }


         #region ICloneable Members

        object System.ICloneable.Clone()
        {
            return Clone2();
        }
 
        #endregion
     
    }
 
}
