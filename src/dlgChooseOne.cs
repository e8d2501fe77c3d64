/*
 * Holds filter operators for a choice list. FilterOperatorList keeps them in an array that grows
 * on each add, and each FilterOperator stores an opening string, a closing string, type flags and
 * a label that ToString returns.
 */
using System;
using System.Windows.Forms;

#region dlgChooseOne
namespace CyvoLix
{
	internal class FilterOperatorList
	{
		private FilterOperator[] ops = null;
		public FilterOperatorList()
		{

		}
		
		public int Count
		{
			get
			{
				if (this.ops == null)
					return 0;

				return this.ops.Length;
			}
		}
		
		/// <summary>
		/// An empty list or an out-of-range index returns null rather than throwing.
		/// </summary>
		public FilterOperator this[int Index]
		{
			get
			{
				if ((this.ops != null)
					&& (Index >= 0)
					&& (Index < this.ops.Length))
				{
					return this.ops[Index];
				}
				return null;
			}
		}
		
		/// <summary>
		/// Each add allocates an array one longer and copies every entry, keeping the order in
		/// which operators were added.
		/// </summary>
		public void AddOp(FilterOperator op)
		{
            int size;

			if (this.ops == null)
			{
				size = 0;
				this.ops = new FilterOperator[1];
			}
			else
			{
				size = this.ops.Length;
				FilterOperator[] newOps = new FilterOperator[size + 1];
				for (int i = 0; i < size; i++)
				{
					newOps[i] = this.ops[i];
				}
				this.ops = newOps;
			}

			this.ops[size] = op;
		}
	}

	internal class FilterOperator
	{
		public bool bStringOnly = false;
		public bool bBoolOnly = false;
		public string sOpStart = "";
		public string sOpEnd = "";
		public string sText = "";
		public FilterOperator()
		{

		}

		public FilterOperator(
			bool forString,
			string opBegin,
			string opEnd,
			string text)
		{
			this.bStringOnly = forString;
			this.sOpStart = opBegin;
			this.sOpEnd = opEnd;
			this.sText = text;
		}

		public override string ToString()
		{
			return this.sText;
		}
	}

}
#endregion
