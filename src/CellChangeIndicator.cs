/*
 * Holds a boolean flag array of the requested length, with every entry set to false on
 * construction.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix {
public class CellChangeIndicator{
	public bool[] Changed=null;
	public CellChangeIndicator(int count){
		Changed=new Boolean[count];
		for(int i=0;i<count;i++){
			Changed[i]=false;
		}
	}
}
}
