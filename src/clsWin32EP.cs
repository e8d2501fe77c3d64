using System;
using System.Runtime.InteropServices;

namespace CyvoLix
{
	/// <summary>
	///  Win32 API wrapper 類別
	/// </summary>
	public class clsWin32EP
	{
		// 系統排給本類別視窗訊息
		private const int WM_HOTKEY = 0x312, WM_NCDESTROY = 0x0082, WM_MOUSEMOVE = 0x200;

		// 視窗屬性索引
		private const int GWL_WNDPROC=(-4);
		
		// 虛擬鍵碼
		private const int VK_SHIFT = 0x10;
		
		/// <summary>
		/// A nonzero return means the hot key is registered and WM_HOTKEY goes to hwnd; release it
		/// with UnregisterHotKey using the same hwnd and id.
		/// </summary>
		[DllImport("User32.dll")]
		public static extern int 
			RegisterHotKey( 
			int hwnd, // handle to window 
			int id, // hot key identifier 
			int fsModifiers, // key-modifier options 
			System.Int32 vk // virtual-key code 
			); 
 
		[DllImport("User32.dll")]
		public static extern int 
			UnregisterHotKey( 
			int hwnd, // handle to window 
			int id // hot key identifier 
			);
		/// <summary>
		/// With GWL_WNDPROC this swaps the window procedure, and the return value is the previous
		/// procedure that CallWindowProc needs.
		/// </summary>
		[DllImport("User32.dll")]
		public static extern System.Int32 
			SetWindowLong( 
			int hwnd, 
			int nIndex, 
			int dwNewLong 
			);

		[DllImport("User32.dll")]
		public extern static int 
			CallWindowProc( 
			int lpPrevWndFunc, 
			int hwnd, 
			int Msg, 
			int wParam, 
			int lParam 
			);
		[DllImport("User32.dll")]
		public static extern int PostMessage(int hwnd,int wMsg,int wParam,int lParam);

		[DllImport("User32.dll")]
		public static extern int
			WindowFromPoint(
			System.Drawing.Point point               // point to be checked 
			);
		
		
		[DllImport("User32.dll")]
		public static extern short GetAsyncKeyState(int vKey);

		[DllImport("User32.dll")]
		public static extern short GetKeyState(int vKey);

		
		
		#region 自設方法 --------------------------------------
		/// <summary>
		/// Shift 鈕是否按下了？
		/// 
		/// </summary>
		/// <returns></returns>
		public static bool ShiftKeyDown() 
		{ 
			// GetKeyState gives the state as of the message this thread is handling, not the live
			// state that GetAsyncKeyState reads.
			short n = GetKeyState(VK_SHIFT);
			return (n & 0x0080) != 0;			 
		} 

		#endregion

	}

}
