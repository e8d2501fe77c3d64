/*
 * Static string helpers that split off the next comma-separated token and take the file name from
 * a path.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Utility方法
	/// </summary>
	public class clsUtil
	{
		public clsUtil()
		{
		}
		/// <summary>
		/// Removes and returns the text before the first comma and leaves the rest in s. For
		/// example, "a,b,c" returns "a" and leaves "b,c", while "abc" returns "abc" and leaves "".
		/// Null or empty input returns "".
		/// </summary>
		public static string PopComma(ref string s)
		{
			if(s == null )
				return "";

			if(s.Length == 0)
				return "";

			string sRet;
			int ip = s.IndexOf(",");
			if(ip < 0)
			{
				sRet = s;
				s = "";
				return sRet;
			}

			if(ip==0)
			{
				sRet = "";
				s = s.Substring(1);
				return sRet;
			}

			sRet = s.Substring(0, ip);
			s = s.Substring(ip+1);
			return sRet;

		}
		/// <summary>
		/// 抽離路徑中的檔名
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static string ExtractFilename(string path)
		{
			string ret="";
			if(path != null)
			{
				int i, len = path.Length;
				// A path with no '\\' or ':' is returned whole.
				ret = path;
				// Scanning from the end makes the last separator win: "C:\\dir\\f.txt" and
				// "C:f.txt" both give "f.txt".
				for(i=len-1; i>=0; i--)
				{
					if(path[i]=='\\' || path[i]==':')
					{
						ret = path.Substring(i+1);
						break;
					}
				}
			}
			return ret;
		}

	}
}
