/*
 * Forwards IWndSplit mouse-move and split-finish calls to assignable delegate fields; a field left
 * null makes that call do nothing.
 */
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// class to interface.
	/// </summary>
	public class clsSpliter : IWndSplit
	{
		public MouseEventHandler OnMouseMove = null;
		public NotifyFramework OnSplitFinish = null;
		public clsSpliter()
		{
		}
		void IWndSplit.SplitMouseMove(object sender, MouseEventArgs e)
		{
			if (this.OnMouseMove != null)
			{
				OnMouseMove(sender, e);
			}
		}
		void IWndSplit.SplitFinish()
		{
			if (this.OnSplitFinish != null)
			{
				// The adapter itself, not the caller's sender, is passed as the argument.
				this.OnSplitFinish(this);
			}
		}
	}
} // namespace CyvoLix
