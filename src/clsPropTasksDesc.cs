/*
 * Manages a keyed list of task slots and exposes it as a multi-valued property. Each clsDynaTask
 * pairs a key such as Task1 with a task ID and loads its clsTask lazily through
 * clsAppGlobals.FillTaskByID. clsPropTasks keeps the slots as a clsDynaTask array in oValue,
 * resets a non-array value to an empty array before use, and finds, adds and iterates slots by
 * key. Serialization stores only each slot's key and ID, so tasks are fetched again by ID after
 * loading.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Runtime.Serialization;

namespace CyvoLix
{
	public class clsPropTasksDesc : clsPropertyDesc, ICloneable
	{
		protected override void clsInit() 
		{
			objProperty = new clsPropTasks();
		}
		public clsPropTasksDesc()
		{
		}
		public clsPropTasksDesc(int idx, bool commonProp, object sample):base(idx, commonProp, sample)
		{
		}
		public override bool showSelectionDialog(Form frmOwner,ref object retValue)
		{
			bool bRet = false;
			dlgPropTasks dlg = new dlgPropTasks();
			dlg.LoadData(objProperty as clsPropTasks);
			if(clsAppGlobals.ShowModule(dlg,frmOwner)==DialogResult.OK)
			{
				retValue = dlg.objRet;
				// The property object itself is swapped for the dialog's result rather than
				// updated through setProperty.
				objProperty = dlg.objRet;
				bRet = true;
			}
			return bRet;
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
		public override string ToDispString()
		{
			clsPropTasks dat = this.objProperty as clsPropTasks;
			if(dat!=null)
			{
				return dat.ToDispString();
			}
			return "task list not set";
		}
	}

	public class clsDynaTask : ICloneable
	{
		public string TaskKey = "Task1";
		private int taskID = 0;
		private clsTask objTask = null;

		public clsDynaTask()
		{
		}
		/// <summary>
		/// Caches the given task and takes its ID without reloading; the task must not be null
		/// because its nTaskID is read.
		/// </summary>
		public void ForceSetTask(clsTask task)
		{
			objTask = task;
			taskID = task.nTaskID;
		}

		object ICloneable.Clone()
		{
			clsDynaTask n = new clsDynaTask();
			n.TaskKey = TaskKey;
			n.TaskID = taskID;
			if(objTask!=null)
			{
				n.ForceSetTask(((ICloneable)objTask).Clone() as clsTask);
			}
			return n;            
		}

		/// <summary>
		/// Setting an ID discards the cached task, so the next Task read loads the task for the new
		/// ID.
		/// </summary>
		public int TaskID
		{
			get { return taskID; }
			set { 
					taskID = value;
					objTask = null;
				}
		}
		public clsTask Task
		{
			get
			{
				// Loads only for a positive ID while the global loader is set; a null result is
				// not cached, so the load is retried on the next read.
				if(objTask == null)
				{
					if(taskID > 0 && clsAppGlobals.FillTaskByID != null)
					{
						objTask = clsAppGlobals.FillTaskByID (taskID);
					}
				}				
				return objTask;
			}
		}
		public override string ToString()
		{
			clsTask t = Task;
			if (t == null)
			{
				return TaskKey + " - <not set>";
			}
			return TaskKey + " - " + t.sTaskName;
		}
	}

	[Serializable]
	public class clsPropTasks : clsProperty, ISerializable, ICloneable
	{
		public clsPropTasks()
		{
			oValue = new clsDynaTask[0];
		}

		public clsPropTasks(object oVal)
		{			
			clsDynaTask[] x = oVal as clsDynaTask[];
			if(x!=null)
			{
				oValue = x;
			}
			else
			{
				oValue = new clsDynaTask[0];
			}
		}

		public int Count
		{
			get 
			{
				clsDynaTask[] x = oValue as clsDynaTask[];
				if(x == null)
				{
					x = new clsDynaTask[0];
					oValue = x;
				}
				return x.Length;
			} 
		}

		public clsDynaTask this[int index]
		{
			get
			{
				
				clsDynaTask[] x = oValue as clsDynaTask[];
				if(x != null)
				{
					if(index >=0 && index < x.Length)
					{
						return x[index];
					}
				}
				return null;
			}
		}

		object ICloneable.Clone()
		{
			return Clone2();
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			clsDynaTask[] x = oValue as clsDynaTask[];
			if(x == null)
			{
				x = new clsDynaTask[0];
				oValue = x;
			}
			int i;
			info.AddValue("n", x.Length);
			// Writes n, then k0, t0, k1, t1 and so on; every slot must be non-null here, which
			// matters after Allocate, whose slots start null.
			for(i = 0; i<x.Length;i++)
			{
				info.AddValue("k" + i.ToString(), x[i].TaskKey);
				info.AddValue("t" + i.ToString(), x[i].TaskID);
			}
		}
 
		protected clsPropTasks(SerializationInfo info, StreamingContext context)
		{
			int n = info.GetInt32("n");			
			clsDynaTask[] x = new clsDynaTask[n];           

			int i;
			for(i = 0; i < n; i++)
			{
				x[i] = new clsDynaTask();
				x[i].TaskKey = info.GetString("k" + i.ToString());
				// Going through the TaskID setter leaves the task unloaded until first use.
				x[i].TaskID = info.GetInt32("t" + i.ToString());        
			}			
			oValue = x;
		}
		public override string ToDispString()
		{
			clsDynaTask[] x = oValue as clsDynaTask[];
			if(x == null)
			{
				x = new clsDynaTask[0];
				oValue = x;
			}
			return "Task list. Item count:" + x.Length.ToString();
		}
		public override bool IsMultipleValued()
		{
			return true;
		}
		/// <summary>
		/// Returns the first slot whose key compares equal, or -1 if none does; a null key throws
		/// here because CompareTo is called on it.
		/// </summary>
		public int GetIndexByKey(string key)
		{
			int idx = -1;
			clsDynaTask[] x = oValue as clsDynaTask[];
			if(x == null)
			{
				x = new clsDynaTask[0];
				oValue = x;
			}
			for(int i = 0 ; i < x.Length ; i++)
			{
				if(key.CompareTo(x[i].TaskKey) == 0)
				{
					idx = i;
					break;
				}
			}
			return idx;
		}
		public override object getCoreValue(object key)
		{
			clsDynaTask pRet = null;
			
			clsDynaTask[] x = oValue as clsDynaTask[];
			if(x == null)
			{
				x = new clsDynaTask[0];
				oValue = x;
			}
			try
			{
				string k = key.ToString();
				for(int i = 0 ; i < x.Length ; i++)
				{
					if(k.CompareTo(x[i].TaskKey) == 0)
					{
						pRet = x[i];
						break;
					}
				}
			}
			catch
			{
			}
			// An unknown or null key yields a new slot with the default key Task1 and ID 0 that is
			// not added to the list, so this method never returns null.
			if(pRet == null)
			{
				pRet = new clsDynaTask();
			}
			return pRet;
		}

		public override bool GetFirstItem(ref object itemKey, ref object itemValue)
		{
			clsDynaTask[] x = oValue as clsDynaTask[];
			if(x == null)
			{
				x = new clsDynaTask[0];
				oValue = x;
			}
			if(x.Length > 0)
			{
				itemKey = x[0].TaskKey;
				itemValue = x[0];
				return true;
			}
			return false;
		}

		public override bool GetNextItem(object currentKey, ref object nextKey, ref object nextValue)
		{			
			clsDynaTask[] x = oValue as clsDynaTask[];
			if(x == null)
			{
				x = new clsDynaTask[0];
				oValue = x;
			}
			try
			{
				string k = ToString(currentKey) ;
				// The loop stops before the last slot, so the last key or an unknown key returns
				// false; for keys A, B, C, current B gives C and current C gives false.
				for(int i = 0 ; i < (x.Length-1) ; i++)
				{
					if(x[i].TaskKey == k)
					{
						i += 1;
						nextKey = x[i].TaskKey;
						nextValue = x[i];
						return true;
					}
				}
			}
			catch
			{
			}
			return false;
		}

		public override bool setProperty(object key,object oVal)
		{
			int n = -1;
				
			clsDynaTask[] x = oValue as clsDynaTask[];
			if(x == null)
			{
				x = new clsDynaTask[0];
				oValue = x;
			}
			
			
			try
			{
				string k = key.ToString();
				n = GetIndexByKey(k);
				// An unknown key appends a slot: a list of two keys gains a third slot at index 2
				// that carries the new key and ID 0.
				if (n < 0)
				{
					n = x.Length;
					clsDynaTask[] xNew = new clsDynaTask[n+1];
					int i;
					for(i=0;i<n;i++)
					{
						xNew[i] = x[i];
					}
					xNew[n] = new clsDynaTask();
					xNew[n].TaskKey = k;
					x = xNew;
					oValue = x;
				}
				// The ID is taken from a clsDynaTask argument or from a positive int; any other
				// value leaves the slot's ID as it was.
				clsDynaTask t = oVal as clsDynaTask;
				if(t != null)
				{
					x[n].TaskID = t.TaskID;
				}
				else
				{
					try
					{
						int id =(int)oVal;
						if(id > 0)
						{						
							x[n].TaskID = id;
						}
					}
					catch
					{
					}
				}
			}
			catch
			{
			}
			return false;
		}
		public bool SetTask(string key, clsTask t)
		{
			clsDynaTask[] x = oValue as clsDynaTask[];
			if(x == null)
			{
				x = new clsDynaTask[0];
				oValue = x;
			}
			
			int n = -1;
			
			int i;
			
			for(i=0;i<x.Length;i++)
			{
				if(key.CompareTo(x[i].TaskKey)==0)
				{
					n = i;
					break;
				}
			}
			if(n < 0)
			{
				n = x.Length;
				clsDynaTask[] xNew = new clsDynaTask[n+1];
				for(i=0;i<n;i++)
				{
					xNew[i] = x[i];
				}
				x = xNew;
				oValue = x;
			}
			// The matched or appended slot is replaced by a new clsDynaTask, so the previous
			// object at that key is no longer in the list.
			x[n] = new clsDynaTask();
			x[n].TaskKey = key;
			x[n].ForceSetTask(t);
			return true;
		}
		/// <summary>
		/// Discards the current list and creates n null slots, which AssignItem must fill before
		/// keys are looked up.
		/// </summary>
		public void Allocate(int n)
		{
			clsDynaTask[] x = new clsDynaTask[n];
            oValue = x;
		}
		public void AssignItem(int i, clsDynaTask v)
		{
			clsDynaTask[] x = oValue as clsDynaTask[];
			x[i] = v;
		}
	}
}
