/*
 * Descriptor for a property that holds a SimpleArray, backed by PropSimpleArray. Its selection
 * dialog receives the array's items along with DataName. When confirmed, it writes the new array
 * into the same SimpleArray object and stores that object back.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
	public class PropObjArrayDesc: clsPropertyDesc, ICloneable
	{
		public string DataName = "Data";
		public PropObjArrayDesc():base() { }
		public PropObjArrayDesc(int idx, bool common, object sample):base(idx, common, sample){}

		object ICloneable.Clone()
		{
			return Clone2();
		}
		public static bool IsValidValue(object v)
		{
			if(v != null && v is SimpleArray)
			{
				return true;
			}
			return false;
		}
		protected override void clsInit() 
		{
			objProperty = new PropSimpleArray();
		}
		public override bool showSelectionDialog(Form frmOwner, ref object retValue)
		{
			SimpleArray obj = PropSimpleArray.ToSimpleArray(objProperty.getCoreValue());
			// An empty array opens no dialog and returns false.
			if(obj.ItemCount>0)
			{
				dlgProperty dlg=new dlgProperty();
				dlg.LoadData(obj.array, DataName);

				if(dlg.ShowDialog(frmOwner) == DialogResult.OK)
				{
					obj.array = dlg.aRet;
					retValue = obj;
					objProperty.setProperty(retValue);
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
