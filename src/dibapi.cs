using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;

namespace CyvoLix
{
    /// <summary>
    /// Static P/Invoke declarations for InstallLib.dll. The library must be found on the DLL search
    /// path at first call, or a DllNotFoundException is thrown.
    /// </summary>
    public class dibapi
    {
        [DllImport("InstallLib.dll")]
        public static extern ushort DLLPrintWindow(System.IntPtr hWnd, ushort fPrintArea, ushort fPrintOpt, ushort wXScale, ushort wYScale, string szJobName, bool bDefaultPrinter);

        [DllImport("InstallLib.dll")]
        public static extern ushort DLLPrintScreen(ref Rectangle rRegion, ushort fPrintOpt, ushort wXScale, ushort wYScale, string szJobName, bool bDefaultPrinter);

        [DllImport("InstallLib.dll")]
        public static extern ushort DLLPrintBmpFile(string szFilename, ushort fPrintOpt, ushort wXScale, ushort wYScale, string szJobName, bool bDefaultPrinter);

        [DllImport("InstallLib.dll")]
        public static extern ushort DLLPrintJpgFile(string szFilename, ushort fPrintOpt, ushort wXScale, ushort wYScale, string szJobName, bool bDefaultPrinter);

        [DllImport("InstallLib.dll")]
        public static extern int DLLSaveWindowToBmp(System.IntPtr hWnd, bool bClientOnly, string filename);

        [DllImport("InstallLib.dll")]
        public static extern int DLLSaveScreenToBmp(int Width, int Height, string sign, string lpszFilename);

        [DllImport("InstallLib.dll")]
        public static extern int DLLSaveScreenToJpeg(int Width, int Height, string sign, string lpszFilename);

        [DllImport("InstallLib.dll")]
        public static extern int DLLSaveScreenToJpeg0(int Width, int Height, string sign, string lpszFilename);

        [DllImport("InstallLib.dll")]
        public static extern void DLLGetDibError(int ErrNo, StringBuilder szError, int nSize);

        [DllImport("InstallLib.dll")]
        public static extern void DLLClickMouse(int x, int y);

        [DllImport("InstallLib.dll")]
        public static extern void DLLMoveMouse(int x, int y);

        public dibapi()
        {
        }

        /// <summary>
        /// Uses 200 characters of space but passes 199 as the limit, keeping one character free for
        /// the terminator the native side may write.
        /// </summary>
        public static string GetDibErr(int err)
        {
            StringBuilder szError = new StringBuilder(200);
            DLLGetDibError(err, szError, 199);
            return szError.ToString();
        }
    }
}
