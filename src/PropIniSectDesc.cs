/*
 * Descriptor for a PropIniSect. Cloning keeps the link to the INI file descriptor, and the
 * selection dialog is that linked descriptor's INI file dialog, opened on the current section.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
	public class PropIniSectDesc : clsPropertyDesc, ICloneable
	{
		protected override void clsInit() 
		{
			objProperty = new PropIniSect();
		}
		public PropIniSectDesc() : base() { }
		public PropIniSectDesc(int idx, bool common, object sample):base(idx, common, sample){}
		public override clsPropertyDesc Clone2()
		{
			clsPropertyDesc clone = base.Clone2();
			((PropIniSect)clone.objProperty).iniDesc= ((PropIniSect)this.objProperty).iniDesc;
			return clone;
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		public override bool showSelectionDialog(Form frmOwner, ref object retValue)
		{
			PropIniSect sect = objProperty as PropIniSect;
			if(sect != null)
			{
				PropINIfileDesc iniDesc = sect.iniDesc;
				if(iniDesc != null)
				{
					string v = clsProperty.ToString(objProperty.getCoreValue());
					iniDesc.sect = v;
					// A null dummy makes PropINIfileDesc preselect sect. Any chosen file is stored
					// in iniDesc, not returned here.
					object dummy = null;
					return iniDesc.showSelectionDialog(frmOwner, ref dummy);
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
