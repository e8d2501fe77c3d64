/*
 * Records design window states (Property and ToolBox) and a list of forms kept as top-most, which
 * AddTopMost fills while hiding every form it is given.
 */
using System.Windows.Forms;

namespace CyvoLix
{
    public class DesignWindowsStates
    {
        public enumWinState Property = enumWinState.None;
        public enumWinState ToolBox = enumWinState.None;
        public Form[] TopMosts = null;

        
        public DesignWindowsStates()
        {
        }
        
        /// <summary>
        /// Reuses the first slot that is null or holds a disposed form, or stops if f is already
        /// listed; otherwise grows the array by one and puts f last. Example: two live forms other
        /// than f give a new array of three with f at index 2.
        /// </summary>
        public void AddTopMost(Form f)
        {
            int nCount;
            if (TopMosts == null)
            {
                TopMosts = new Form[1];
                nCount = 0;
            }
            else
            {
                nCount = TopMosts.Length;
                Form[] newForms = new Form[nCount + 1];
                for (int i = 0; i < nCount; i++)
                {
                    if (TopMosts[i] == null)
                    {
                        TopMosts[i] = f;
                        f.Hide();
                        return;

                    }
                    if (TopMosts[i].IsDisposed)
                    {
                        TopMosts[i] = f;
                        f.Hide();
                        return;
                    }
                    if (TopMosts[i] == f)
                    {
                        f.Hide();
                        return;
                    }
                    newForms[i] = TopMosts[i];
                }
                TopMosts = newForms;
            }
            TopMosts[nCount] = f;
            f.Hide();


        }
    }


}
