/*
 * Holds a task's record: an optional enable condition and two ordered action lists, one for the
 * main branch and one for the else branch. ActionList keeps its ActionRec array sorted by order.
 * It builds a new array on every insert or removal, and uses null rather than an empty array.
 * SortArray keeps name-keyed values sorted in the same way. TaskRec converts its condition to
 * bytes and back with BinaryFormatter, and reads action orders by index, with 6000 marking the end
 * of a list.
 */
using System;
using System.IO;
using System.Runtime;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace CyvoLix
{
	#region TraceInfo
	public class TaskRec
	{
		public int TaskID = 0;
		public string TaskName = "";
		/// <summary>
		/// Null when the task has no condition; WriteController then returns null, and
		/// ReadController replaces it only on a successful read.
		/// </summary>
		public BoolValue	enableCondition = null;
		public clsTask objTask = null;
		public ActionList actList = null;
		public ActionList actListElse = null;

		public TaskRec()
		{
		}

		/// <summary>
		/// Returns the order of the i-th action in the else list or the main list. A missing list,
		/// or an index outside 0 to Length-1, gives 6000, so a caller stepping past the last action
		/// gets the end marker instead of an exception.
		/// </summary>
		public int GetActionOrder(int i, bool isElse)
		{
			if(isElse)
			{
				if(actListElse!=null && actListElse.actList!=null)
				{
					if(i>=0 && i<actListElse.actList.Length)
						return actListElse.actList[i].order;
				}
			}
			else
			{
				if(actList!=null && actList.actList!=null)
				{
					if(i>=0 && i<actList.actList.Length)
						return actList.actList[i].order;
				}
			}

			return 6000;	// end of action list
		}

		/// <summary>
		/// Serializes the enable condition into a byte array with BinaryFormatter; returns null
		/// when there is no condition, so nothing is stored for it.
		/// </summary>
		public byte[] WriteController()
		{
			byte []bs = null;
			if(enableCondition!=null)
			{
				System.Runtime.Serialization.IFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				System.IO.MemoryStream ms = new MemoryStream();

				bf.Serialize(ms, enableCondition);
				ms.Close();
				// MemoryStream.ToArray still works after Close, so the stream can be closed before
				// its bytes are copied out.
				bs = ms.ToArray();
			}

			return bs;
		}

		public void ReadController(byte []bs)
		{
			// Null input and arrays of two bytes or fewer are skipped, leaving the current
			// condition as it is.
			if(bs!=null && bs.Length>2)
			{
				System.IO.MemoryStream ms = new MemoryStream(bs);
				System.Runtime.Serialization.IFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				try
				{
					enableCondition = (BoolValue) bf.Deserialize(ms);
				}
				catch(Exception ex)
				{
					// A failed read is reported here instead of propagating, and enableCondition
					// keeps its previous value.
					clsAppGlobals.NotifyException (this, ex);
				}
				finally
				{
					ms.Close();
				}
			}
		}
	}

	public class TaskActionRec
	{
		public int	TaskID = 0;
		public int	ActionID = 0;
		public int	Order = 0;
		public bool	IsElse = false;

		public TaskActionRec()
		{
		}
	}

	/// <summary>
	/// Pairs an action with its position; ActionList keeps these records sorted ascending by order.
	/// </summary>
	public class ActionRec
	{
		public clsAction objAct = null;
		public int	order = 0;

		public ActionRec()
		{
		}
	}
	#endregion

	public class SortArrayItem
	{
		public string SortName = "";
		public object Value = null;

		public SortArrayItem(string name, object val)
		{
			SortName = name;
			Value = val;
		}

	}

	public class SortArray
	{
		public SortArrayItem []items = null;

		public SortArray()
		{
		}

		public int Count
		{
			get
			{
				if(items==null)
					return 0;

				return items.Length;
			}
		}

		public SortArrayItem this[int index]
		{
			get
			{
				return items[index];
			}
		}

		/// <summary>
		/// Inserts before the first item whose SortName compares greater than or equal to name by
		/// string CompareTo. This keeps the array ascending and puts a duplicate name ahead of the
		/// existing one. Example: items b, d plus c gives n = 1, then tmp holds b, empty, d, and c
		/// fills slot 1.
		/// </summary>
		public void AddValue(string name, object val)
		{
			int n = 0;
			if(items==null)
			{
				items = new SortArrayItem[1];
				n = 0;
			}
			else
			{
				int nNum = items.Length;
				SortArrayItem []tmp = new SortArrayItem[nNum+1];
				n = nNum;
				for(int i=0; i<nNum; i++)
				{
					if( name.CompareTo(items[i].SortName)<=0)
					{
						n = i; 
						break;
					}
				}
				for(int i=0; i<nNum; i++)
				{
					if(i<n)
						tmp[i] = items[i];
					else if(i>=n)
						tmp[i+1] = items[i];
				}
				items = (SortArrayItem []) tmp.Clone();
			}
			items[n] = new SortArrayItem(name, val);
		}
		

	}

	

	
	public class ActionList
	{
		public ActionRec []actList = null;
		public ActionList()
		{}

		/// <summary>
		/// Removes every record that matches ActID. A negative ID matches only macro records
		/// (nMethodID -100) whose nID equals its absolute value; a zero or positive ID compares nID
		/// alone. i is not advanced after a removal, because the next record shifts into slot i.
		/// Removing the last record sets actList to null.
		/// </summary>
		public void DeleteAction(int ActID)
		{
			if(actList!=null)
			{
				int n = actList.Length;
				int i=0;
				while (i<n)
				{
					bool isMatch = false;
					if(ActID < 0) // check macro IDs
					{
						if(actList[i].objAct.nMethodID==-100)
							isMatch = (actList[i].objAct.nID == (-ActID));
					}
					else
						isMatch = (actList[i].objAct.nID == ActID);

					if(isMatch)
					{
						if(n==1)
						{
							this.actList = null;
							return;
						}

						ActionRec []tmp = new ActionRec[n-1];
						for(int j=0; j<n; j++)
						{
							if(j<i)
								tmp[j] = actList[j];
							else if(j>i)
								tmp[j-1] = actList[j];
						}
						actList = (ActionRec []) tmp.Clone();
						n = n-1;
					}
					else 
						i++;
				}				
			}
		}

		/// <summary>
		/// Removes only the first record at the given order whose action matches ActID, using the
		/// same negative-means-macro rule. Returns that record's former index, or -1 when nothing
		/// matched or the list is null.
		/// </summary>
		public int DeleteAction(int ActID, int order)
		{
			int nRet = -1;
			if(actList!=null)
			{
				bool isfound = false;
				bool isMacro = false;
				int n = actList.Length;
				if(ActID<0) // macro will be negative numbers
				{
					ActID = -ActID;
					isMacro = true;
				}
				for(int i=0; i<n; i++)
				{
					if(actList[i].order==order)
					{
						if(isMacro)
						{
							if(actList[i].objAct.nMethodID==-100 && actList[i].objAct.nID == ActID)
								isfound = true;
						}
						else
						{
							if(actList[i].objAct.nID == ActID)
								isfound = true;
						}
					}
					if(isfound)
					{
						nRet = i;
						if(n==1)
						{
							this.actList = null;
							break;
						}
						ActionRec []tmp = new ActionRec[n-1];
						for(int j=0; j<n; j++)
						{
							if(j<i)
								tmp[j] = actList[j];
							else if(j>i)
								tmp[j-1] = actList[j];
						}
						this.actList = (ActionRec []) tmp.Clone();
						break;
					}
				}
			}
			return nRet;
		}

		/// <summary>
		/// Uses the same matching as the two-argument DeleteAction but removes nothing; returns the
		/// index of the first match, or -1.
		/// </summary>
		public int FindAction(int ActID, int order)
		{
			int nRet = -1;
			if(actList!=null)
			{
				bool isMacro = false;
				int n = actList.Length;
				if(ActID<0) // macro will be negative numbers
				{
					ActID = -ActID;
					isMacro = true;
				}
				for(int i=0; i<n; i++)
				{
					if(actList[i].order==order)
					{
						if(isMacro)
						{
							if(actList[i].objAct.nMethodID==-100 && actList[i].objAct.nID == ActID)
							{
								nRet = i;
								break;
							}
						}
						else
						{
							if(actList[i].objAct.nID == ActID)
							{
								nRet = i;
								break;
							}
						}
					}
				}
			}
			return nRet;
		}

		/// <summary>
		/// Inserts obj before the first record with an equal or greater order, or appends it when
		/// there is none. The array stays ascending, and a new record goes ahead of existing ones
		/// with the same order. Example: orders 1, 3 plus 2 gives n = 1 and the result 1, 2, 3.
		/// </summary>
		public void AddAction(ActionRec obj)
		{
			if(actList==null)
			{
				actList = new ActionRec[1];
				actList[0] = obj;
			}
			else
			{
				int n = -1;
				for(int i=0; i<actList.Length; i++)
				{
					if(obj.order <= actList[i].order)
					{
						n = i;
						break;
					}
				}
				ActionRec []tmp = new ActionRec[actList.Length+1];
				if(n<0)
				{
					for(int i=0; i<actList.Length; i++)
						tmp[i] = actList[i];
					tmp[actList.Length] = obj;
				}
				else
				{
					for(int i=0; i<actList.Length; i++)
					{
						if(i<n)
							tmp[i] = actList[i];
						else
							tmp[i+1] = actList[i];
					}
					tmp[n] = obj;
				}
				actList = (ActionRec []) tmp.Clone();
			}
		}
	}
}
