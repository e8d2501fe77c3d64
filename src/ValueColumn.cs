/*
 * A plain holder pairing a FieldList with a caption string, defaulting to null and "".
 */
using System.Windows.Forms;

namespace CyvoLix {
public class ValueColumn{
	public FieldList linkFields=null;
	public string sCaption="";
	public ValueColumn(){}
}
}
