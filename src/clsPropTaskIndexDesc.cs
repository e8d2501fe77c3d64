/*
 * Holds a task key string chosen from the objOwner task list through dlgPropTaskIndex, and
 * displays that key resolved to its task entry.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;

namespace CyvoLix
{
	public class clsPropTaskIndexDesc : clsPropertyDesc, ICloneable
	{
		protected override void clsInit() 
		{
			objProperty = new clsProperty("");
		}

		public clsPropTasks objOwner = null;
		
		public clsPropTaskIndexDesc()
		{
		}

		public clsPropTaskIndexDesc(int idx, bool commonProp, object sample ) : base(idx,commonProp,sample)
		{
		}

		public override bool showSelectionDialog(Form frmOwner,ref object retValue)
		{			
			bool bUpdated = false; 
			if(objOwner!=null)
			{								
				dlgPropTaskIndex dlg = new dlgPropTaskIndex();
				dlg.LoadData(objOwner);
				if(clsAppGlobals.ShowModule(dlg,frmOwner)==DialogResult.OK)
				{					
					// selectedItem is read without a check, so this relies on the dialog supplying
					// an item whenever it returns OK.
					clsDynaTask sItem = dlg.selectedItem;
					retValue = sItem.TaskKey;
					objProperty.setProperty(sItem.TaskKey);
					bUpdated = true;
				}
			}			
			return bUpdated;
		}
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override bool useSelectionDialog()
		{
			return true;
		}

		object ICloneable.Clone()
		{
			return Clone2();
		}

		public override clsPropertyDesc Clone2() 
		{
			clsPropTaskIndexDesc d = base.Clone2() as clsPropTaskIndexDesc;
			// Leaves objOwner null when it is null.
			d.objOwner = objOwner == null ? null : (clsPropTasks)objOwner.Clone2();
			return d;
		}		

		public override string ToDispString()
		{
			return ToString();
		}
		/// <summary>
		/// Looks the stored key up in objOwner and returns that entry's text, such as Task2
		/// followed by its task name. Without an owner the result is empty, and if the lookup
		/// throws or returns no clsDynaTask, the raw key is returned.
		/// </summary>
		public override string ToString()
		{
			string s = "";
			try
			{
				if(objOwner!=null)
				{
					s = (string)objProperty.getCoreValue();
					clsDynaTask sT = objOwner.getCoreValue(s) as clsDynaTask;
					if(sT!=null)
					{
						return sT.ToString();
					}
				}
			}
			catch
			{				
			}
			return s;
		}
	}
}
