/*
 * A singly linked list node that pairs one CellChangeIndicator with the next node; both start as
 * null.
 */
using System.Windows.Forms;

namespace CyvoLix {
public class CellChangeIndicatorList{
	public CellChangeIndicator current=null;
	public CellChangeIndicatorList next=null;
	public CellChangeIndicatorList(){}
}
}
