using System;
using System.IO;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The program's start: sets the globals the code reads, sends exceptions, log and trace lines
	/// to a log file and stderr instead of a blocking box, and shows a page.
	/// </summary>
	public class Program
	{
		public static string sLogFile = "";

		[STAThread]
		public static void Main(string[] args)
		{
			Init();
			Application.EnableVisualStyles();
			EPForm page = new EPForm();
			Application.Run(page);
		}

		/// <summary>
		/// The globals every part of the code expects to find set.
		/// </summary>
		public static void Init()
		{
			clsAppGlobals.sAppFolder = AppDomain.CurrentDomain.BaseDirectory;
			clsAppGlobals.sAppName = "CyvoLix";
			clsUIText.UseDefault = true;
			sLogFile = Path.Combine(Path.GetTempPath(), clsAppGlobals.sAppName + ".log");
			clsAppGlobals.OnException = new NotifyInfo(OnException);
			clsAppGlobals.WriteLog = new fnSingString(WriteLog);
			clsAppGlobals.WriteTrace = new fnSingString(WriteLog);
			clsAppGlobals.RunMode = true;
		}

		private static void OnException(object sender, string sTrace, string sMsg)
		{
			WriteLog(sMsg + sTrace);
		}

		public static void WriteLog(string s)
		{
			string line = DateTime.Now.ToString("s") + " " + s;
			Console.Error.WriteLine(line);
			try
			{
				File.AppendAllText(sLogFile, line + Environment.NewLine);
			}
			catch
			{
			}
		}
	}
}
