/*
 * A Windows Forms menu item that carries an integer ID, zero unless set.
 */
using System.Windows.Forms;

namespace CyvoLix
{
    public class MenuWithID:MenuItem
    {
        public int ID = 0;

        public MenuWithID(string text)
            :
            base(text)
        {

        }
        public MenuWithID()
            : base()
        { 
        
        }
    }
}
