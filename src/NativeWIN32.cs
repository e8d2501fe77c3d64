using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The few Win32 window calls the pages make, done in managed code so they also work under
	/// Mono where user32 and kernel32 are missing. Window longs are kept per handle in a table,
	/// so GetWindowLong returns what SetWindowLong stored; they change nothing on screen.
	/// </summary>
	public class NativeWIN32
	{
		public const int GWL_EXSTYLE = -20;
		public const uint WS_EX_NOACTIVATE = 0x08000000;
		const uint AW_HIDE = 0x00010000;
		const uint AW_ACTIVATE = 0x00020000;

		static Dictionary<KeyValuePair<IntPtr, int>, int> windowLongs = new Dictionary<KeyValuePair<IntPtr, int>, int>();

		/// <summary>
		/// Milliseconds since the system started, wrapping like the Win32 call.
		/// </summary>
		public static uint GetTickCount()
		{
			return (uint)Environment.TickCount;
		}
		public static int GetWindowLong(IntPtr h, int idx)
		{
			int v;
			lock(windowLongs)
			{
				windowLongs.TryGetValue(new KeyValuePair<IntPtr, int>(h, idx), out v);
			}
			return v;
		}
		/// <summary>
		/// Stores the value and returns the previous one.
		/// </summary>
		public static int SetWindowLong(IntPtr h, int idx, uint v)
		{
			KeyValuePair<IntPtr, int> key = new KeyValuePair<IntPtr, int>(h, idx);
			int old;
			lock(windowLongs)
			{
				windowLongs.TryGetValue(key, out old);
				windowLongs[key] = (int)v;
			}
			return old;
		}
		/// <summary>
		/// Focuses the control of the handle; returns the handle that had the focus before, or
		/// IntPtr.Zero when the handle is not a control of this program.
		/// </summary>
		public static IntPtr SetFocus(IntPtr h)
		{
			Control c = Control.FromHandle(h);
			if(c == null)
				return IntPtr.Zero;
			IntPtr prev = IntPtr.Zero;
			Form f = Form.ActiveForm;
			if(f != null)
				prev = f.ActiveControl != null ? f.ActiveControl.Handle : f.Handle;
			c.Focus();
			return prev;
		}
		/// <summary>
		/// There is no window animation here: the window is shown, or hidden with AW_HIDE, at
		/// once; AW_ACTIVATE also activates a shown form.
		/// </summary>
		public static bool AnimateWindow(IntPtr h, uint duration, uint flags)
		{
			Control c = Control.FromHandle(h);
			if(c == null)
				return false;
			if((flags & AW_HIDE) != 0)
			{
				c.Visible = false;
			}
			else
			{
				c.Visible = true;
				Form f = c as Form;
				if(f != null && (flags & AW_ACTIVATE) != 0)
					f.Activate();
			}
			return true;
		}
		/// <summary>
		/// True on Windows 9x and on NT before XP (5.1); false on later Windows and other systems.
		/// </summary>
		public static bool LowerThanWinXP()
		{
			OperatingSystem os = Environment.OSVersion;
			if(os.Platform == PlatformID.Win32Windows)
				return true;
			return os.Platform == PlatformID.Win32NT && os.Version < new Version(5, 1);
		}
	}
}
