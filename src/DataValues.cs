/*
 * Captures the values of a FieldList as rows of plain objects, one row per AddRow call, each
 * holding its values in field order; the indexer returns null outside the stored range.
 */
using System;

namespace CyvoLix
{
	public class DataValueRow
	{
        public object[] row = null;
		public DataValueRow()
		{
		}
        /// <summary>
        /// Copies each field's Value at call time; later assignments to a field's Value do not
        /// change the row.
        /// </summary>
        public DataValueRow(FieldList flds)
        {
            this.row = new object[flds.Count];
            for (int i=0;i<flds.Count;i++)
                this.row[i] = flds[i].Value;
        }
	}
    public class DataValues
    {
        private DataValueRow[] rows = null;
        public DataValues()
        {
        }
        public int Count
        {
            get
            {
                // Zero until the first AddRow.
                if (this.rows==null)
                    return 0;
                return this.rows.Length;
            }
        }
        public DataValueRow this[int Index]
        {
            get
            {
                if ((this.rows!=null) && (Index >= 0) && (Index<rows.Length))
                    return rows[Index];
                return null;
            }
        }

        /// <summary>
        /// Grows the array by exactly one slot and copies the existing rows, so adding three rows
        /// allocates arrays of length 1, 2 and 3.
        /// </summary>
        public void AddRow(FieldList flds)
        {
            int c;
            if (this.rows==null)
            {
                c = 0;
                this.rows = new DataValueRow[1];
            }
            else
            {
                c = this.rows.Length;
                DataValueRow[] a = new DataValueRow[c+1];
                for (int i=0;i<c;i++)
                    a[i] = this.rows[i];
                this.rows = a;
            }
            this.rows[c] = new DataValueRow(flds);
        }
    }
}
