using System;

namespace CyvoLix
{
    // This class is used to test for loops where one property is dependent
    // on the value of another.
    class cycleCallRec
    {
        public string ThreadName = "";
        public int PageID = 0;
        public int PerformerID = 0;
        public int PropertyID = 0;
        public string PropertyKey = "";
        public cycleCallRec(int page, int ctrl, int prop, object key)
        {
            this.PageID = page;
            this.PerformerID = ctrl;
            this.PropertyID = prop;
            this.PropertyKey = clsProperty.ToString(key);
            // just in case they forgot to name their thread
            if (System.Threading.Thread.CurrentThread.Name == null ||
                System.Threading.Thread.CurrentThread.Name == "")
            {
                System.Threading.Thread.CurrentThread.Name = NativeWIN32.GetTickCount().ToString();
                System.Threading.Thread.Sleep(3); // just in case we're re-entering this function
            }
            this.ThreadName = System.Threading.Thread.CurrentThread.Name;
        }
        public override bool Equals(Object obj)
        {
            cycleCallRec op = obj as cycleCallRec;
            if ((object)op == null) return false;
            // This calls the overloaded == below, not reference equality.
            return (this == op);
        }
        public override  int GetHashCode()
        {
            // The hash stays per-instance while Equals compares by value, so hashed collections
            // will not match equal records.
            return base.GetHashCode();
        }

        public static bool operator ==(cycleCallRec op, cycleCallRec op2)
        {
            // Null operands are compared by reference before any field is read.
            if ((object)op == null || (object)op2 == null) return (object)op == (object)op2;
            return op2.PageID == op.PageID &&
                op2.PerformerID == op.PerformerID &&
                op2.PropertyID == op.PropertyID &&
                op2.PropertyKey == op.PropertyKey &&
                op2.ThreadName == op.ThreadName;
        }
        public static bool operator !=(cycleCallRec op, cycleCallRec op2)
        {
            if ((object)op == null || (object)op2 == null) return (object)op != (object)op2;
            return op2.PageID != op.PageID ||
                op2.PerformerID != op.PerformerID ||
                op2.PropertyID != op.PropertyID ||
                op2.PropertyKey != op.PropertyKey ||
                op2.ThreadName != op.ThreadName;

        }
    }
}
