/*
 * Holds an immutable pair of page ID and control ID; the constructor sets both and the getters
 * only read them.
 */
using System;

namespace CyvoLix
{
	public class clsPerformerID : ICloneable
	{
		protected int pID = 0;
		protected int cID = 0;	
		public clsPerformerID(int nPageID, int nControlID)
		{
			pID = nPageID;
			cID = nControlID;
		}

		# region ICloneable Members

		/// <summary>
		/// Reachable only through ICloneable; the copy is a new instance with the same two IDs.
		/// </summary>
		object ICloneable.Clone()
		{
			clsPerformerID o = new clsPerformerID(pID, cID);
			return o;
		}

		# endregion

		#region IClone
		/// <summary>
		/// Page ID.
		/// </summary>
		public int PageID
		{
			get
			{
				return pID;
			}
		}

		/// <summary>
		/// Control ID.
		/// </summary>
		public int ControlID
		{
			get
			{
				return cID;
			}
		}		
		#endregion

	}
}
