/*
 * Supplies a property descriptor whose value object is a plain clsProperty that starts as an empty
 * string, with cloning delegated to Clone2.
 */
using System;
using Microsoft.Win32;

namespace CyvoLix
{
    public class clsPropPasswordDesc : clsPropertyDesc, ICloneable
    {
        protected override void clsInit()
        {
            objProperty = new clsProperty("");
        }

        public clsPropPasswordDesc() : base()
        {
        }
        public clsPropPasswordDesc( int idx, bool common, Object sample) : base(idx, common, sample)
        {
            ;
        }

        // Cloneable interface
        public Object Clone()
        {
            return this.Clone2();
        }
    }
}
