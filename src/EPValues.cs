/*
 * Plain holders pairing a display string with a value. Each ToString returns that display string.
 */
namespace CyvoLix
{
    public class ValueAttr
    {
        public string Text;
        public object Value;
        public int IconType;
        public bool CanWrite;
		public ValueAttr() {
		}
        public override string ToString()
        {
            return Text;
        }
    }
    /// <summary>
    /// A value type, so copies of a selection do not share changes to its fields.
    /// </summary>
    public struct stPropertySelection 
    {
        public string sName;
        public object Value;
        public object Attributes;
        public override string ToString()
        {
            return sName;
        }
    }
}
