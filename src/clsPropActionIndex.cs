/*
 * Represents a reference to one action inside a named task and exposes it as an editable,
 * serializable property. clsActionIndex holds the task key, the action position and an else flag.
 * clsPropActionIndex keeps one in oValue and writes its three fields under short keys.
 * clsPropActionIndexDesc opens a picker over its objOwner task list and turns the reference back
 * into a readable name.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Runtime.Serialization;

namespace CyvoLix
{
	public class clsActionIndex : ICloneable
	{
		/// <summary>
		/// Key of the task entry in the owner's clsPropTasks list; ActionIndex -1 means no action
		/// is chosen, and IsElse picks which of the task's two action lists the index counts into.
		/// </summary>
		public string sTaskName = "";
		public int ActionIndex = -1;
		public bool IsElse = false;
		public clsActionIndex()
		{
		}
		/// <summary>
		/// Copies all three fields into a new instance, so editing the clone leaves this one
		/// unchanged.
		/// </summary>
		object ICloneable.Clone()
		{
			clsActionIndex n = new clsActionIndex();
			n.ActionIndex = ActionIndex;
			n.sTaskName = sTaskName;
			n.IsElse = IsElse;
			return n;            
		}
	}

	[Serializable]
	public class clsPropActionIndex : clsProperty, ISerializable, ICloneable
	{        
		public clsPropActionIndex()
		{
			oValue = new clsActionIndex();
		}
		public clsPropActionIndex(object oVal)
		{			
			clsActionIndex x = oVal as clsActionIndex;
			if(x==null)
			{
				oValue = new clsActionIndex();
			}
			else
			{
				oValue = x;
			}			
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// A missing or foreign oValue is replaced by an empty clsActionIndex and kept, so the
			// keys a, t and b always describe a clsActionIndex.
			clsActionIndex x = oValue as clsActionIndex;
			if(x == null)
			{
				x = new clsActionIndex();
				oValue = x;
			}
			info.AddValue("a", x.ActionIndex);
			info.AddValue("t", x.sTaskName);
			info.AddValue("b", x.IsElse);			
		}
 
		protected clsPropActionIndex(SerializationInfo info, StreamingContext context)
		{
			clsActionIndex x = new clsActionIndex();
			x.ActionIndex = info.GetInt32("a");
			x.sTaskName = info.GetString("t");
			// GetBoolean throws when the stream has no b entry; the exception is swallowed, so
			// such data loads with IsElse left false.
			try
			{
				x.IsElse = info.GetBoolean("b");
			}
			catch
			{
			}
			oValue = x;
		}

		public override string ToDispString()
		{
			clsActionIndex x = oValue as clsActionIndex;
			if(x == null)
			{
				x = new clsActionIndex();
				oValue = x;
			}
			return x.sTaskName + " - " + x.ActionIndex.ToString() + " " + x.IsElse.ToString();
		}

	}

	public class clsPropActionIndexDesc : clsPropertyDesc, ICloneable
	{
		public clsPropTasks objOwner = null;

		public clsPropActionIndexDesc()
		{
			objProperty = new clsPropActionIndex();
		}
		public clsPropActionIndexDesc(int idx, bool commonProp, object sample) : base(idx,commonProp,sample)
		{
			objProperty = new clsPropActionIndex(sample);					
		}
		public override bool showSelectionDialog(Form frmOwner,ref object retValue)
		{			
			bool bUpdated = false; 
			if(objOwner!=null)
			{								
				dlgPropTaskIndex dlg = new dlgPropTaskIndex();
				dlg.LoadData(objOwner,true);
				if(clsAppGlobals.ShowModule(dlg,frmOwner)==DialogResult.OK)
				{					
					retValue = dlg.selectedAction;
					objProperty.setProperty(dlg.selectedAction);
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
			clsPropActionIndexDesc d = base.Clone2() as clsPropActionIndexDesc;
			if(objOwner!=null)
			{
				d.objOwner = (clsPropTasks)objOwner.Clone2();
			}
			return d;
		}		

		public override string ToDispString()
		{			
			// Without an owner list the reference cannot be resolved, so the text falls through to
			// Not set.
			if(objOwner!=null)
			{
				clsPropActionIndex x = objProperty as clsPropActionIndex;
				if(x!=null)
				{
					clsActionIndex aidx = x.getValue() as clsActionIndex;
					if(aidx!=null)
					{
						// With clsPropTasks as owner, an unknown name still yields a fresh entry
						// keyed Task1 with ID 0 and a null Task, so it shows as Task1 (task not
						// set).
						clsDynaTask sT = objOwner.getCoreValue(aidx.sTaskName) as clsDynaTask;
						if(sT!=null)
						{
							clsTask pTask = sT.Task;
							if(pTask!=null)
							{
								// The index is range-checked against Count2 for the else list and
								// Count1 otherwise; for example index 2 with IsElse false and
								// Count1 of 5 shows key.actionName False, while index 5 falls back
								// to <action not set>.
								if(aidx.IsElse)
								{
									if(aidx.ActionIndex>=0 && aidx.ActionIndex<pTask.Count2)
									{
										return sT.TaskKey + "." + pTask[aidx.ActionIndex,aidx.IsElse].sName + " " + aidx.IsElse.ToString();
									}
								}
								else
								{
									if(aidx.ActionIndex>=0 && aidx.ActionIndex<pTask.Count1)
									{
										return sT.TaskKey + "." + pTask[aidx.ActionIndex,aidx.IsElse].sName + " " + aidx.IsElse.ToString();
									}
								}
								return sT.TaskKey + " - <action not set>";
							}
							return sT.TaskKey + " (task not set)";
						}
						return aidx.sTaskName + " (no task assigned)";
					}
				}
			}
			return "Not set";
		}
	}
}
