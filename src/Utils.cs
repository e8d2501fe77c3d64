/*
 * Static helpers for formatting exception chains into text, splitting delimited strings one token
 * at a time, and building unique temp file names.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;

namespace CyvoLix
{
	public class Utils
	{
        [DllImport("Kernel32", EntryPoint = "GetTempPath")]
        public static extern uint GetTempPath(
            uint nBufferLength,
            StringBuilder /*LPSTR*/ lpBuffer
        );

		public Utils()
		{
		}
        /// <summary>
        /// Appends message, ":" and stack trace, then "\r\n" and each inner exception in turn,
        /// outermost first; a null e returns s unchanged.
        /// </summary>
        public static string ExceptionString(string s, Exception e)
        {
            if (e != null)
            {
                s += e.Message;
                s += ":";
                s += e.StackTrace;
                if (e.InnerException != null)
                {
                    s += "\r\n";
                    s = Utils.ExceptionString(s, e.InnerException);
                }
            }
            return s;
        }
        public static string ExceptionString(Exception e)
        {
            return Utils.ExceptionString("", e);
        }
        /// <summary>
        /// Removes the first token and its comma from s and returns the token. "a,b,c" returns "a"
        /// and leaves "b,c"; ",b" returns "" and leaves "b"; "a," returns "a" and leaves ""; with
        /// no comma the whole string is returned and s becomes "". A null s stays null.
        /// </summary>
        public static string PopComma(ref string s)
        {
            if (s == null)
            {
                return "";
            }
            if (s.Length == 0)
            {
                return "";
            }
            int n = s.IndexOf(',');
            string val;
            if (n < 0)
            {
                val = s;
                s = "";
                return val;
            }
            if (n == 0)
            {
                s = s.Substring(1);
                return "";
            }
            val = s.Substring(0, n);
            if (n == s.Length - 1)
            {
                s = "";
            }
            else
            {
                s = s.Substring(n + 1);
            }
            return val;
        }
        /// <summary>
        /// Same splitting rules as PopComma, using '|' as the delimiter.
        /// </summary>
        public static string PopPipe(ref string s)
        {
            if (s == null)
            {
                return "";
            }
            if (s.Length == 0)
            {
                return "";
            }
            int n = s.IndexOf('|');
            string val;
            if (n < 0)
            {
                val = s;
                s = "";
                return val;
            }
            if (n == 0)
            {
                s = s.Substring(1);
                return "";
            }
            val = s.Substring(0, n);
            if (n == s.Length - 1)
            {
                s = "";
            }
            else
            {
                s = s.Substring(n + 1);
            }
            return val;
        }
        /// <summary>
        /// Same splitting rules as PopComma, using ';' as the delimiter.
        /// </summary>
        public static string PopSemi(ref string s)
        {
            if (s == null)
            {
                return "";
            }
            if (s.Length == 0)
            {
                return "";
            }
            int n = s.IndexOf(';');
            string val;
            if (n < 0)
            {
                val = s;
                s = "";
                return val;
            }
            if (n == 0)
            {
                s = s.Substring(1);
                return "";
            }
            val = s.Substring(0, n);
            if (n == s.Length - 1)
            {
                s = "";
            }
            else
            {
                s = s.Substring(n + 1);
            }
            return val;
        }
        /// <summary>
        /// Reads the system temp path, strips a trailing backslash and creates the folder if it is
        /// missing; any failure gives "". Otherwise it returns that folder plus a 32-hex-digit GUID
        /// ("N" format) with ext applied by Path.ChangeExtension, so "txt" and ".txt" both give
        /// ".txt". The file itself is not created.
        /// </summary>
        public static string GetTempFile(string ext)
        {
            string fp = "";
			string st = "";
			try
			{
				StringBuilder sb = new StringBuilder(200);
				GetTempPath(200,sb);
				st = sb.ToString();
				if(st.Length > 0)
				{
					if(st[st.Length-1]=='\\')
						st = st.Substring(0,st.Length-1);
					if(st.Length > 0 && !Directory.Exists(st))
					{
						Directory.CreateDirectory(st);
						if(!Directory.Exists(st))
							st = "";
					}
				}
			}
			catch
			{
				st = "";
			}
			if(st.Length > 0)
				fp = Path.ChangeExtension(Path.Combine(st, Guid.NewGuid().ToString("N")), ext);
            return fp;
        }
    }
}
