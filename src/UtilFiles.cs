/*
 * Static helpers for files and folders: logging, choosing a folder by extension, path normalising,
 * write tests, recursive copy, clearing read-only flags, deletion, temp folders, cabarc.exe
 * wrappers and a registry list of folders to delete later. ExtractCabFile ties several of them
 * together: it creates a temp folder with CreateTempFolder, runs cabarc into it, copies the result
 * with XCopy, and then records the temp folder through ScheduleDelDirs. CleanScheduleDelDirs later
 * walks that registry list, removes each folder with RemoveFolder and deletes its entry. The
 * registry list sits under HKEY_LOCAL_MACHINE, so both scheduling calls need write access there.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Diagnostics;
using Microsoft.Win32;

namespace CyvoLix
{
	public class UtilFiles
	{
		[DllImport("kernel32.dll")]
		public static extern uint GetWindowsDirectory(StringBuilder lpBuffer,uint uSize);

		public UtilFiles()
		{
		}
		/// <summary>
		/// Appends one line to a fixed log file, prefixed with the time in the "u" universal
		/// sortable format; every exception is swallowed, so logging never throws, and finally
		/// closes the writer if it was opened.
		/// </summary>
		public static void WriteLog(string info)
		{
			StreamWriter file = null;
			try
			{
				file = new StreamWriter("c:\\limnorDebug.txt", true);
				file.WriteLine(System.DateTime.Now.ToString("u") + " - " + info);
				file.Flush();
			}
			catch
			{
			}
			finally
			{
				if(file != null)
				{
					file.Close();
				}
			}
		}
		/// <summary>
		/// Maps the lower-cased extension to a folder name, e.g. "clip.AVI" gives ".avi" and then
		/// "Video"; any other extension, or none, gives "Doc". The database case returns a
		/// lower-case name, unlike the others.
		/// </summary>
		public static string GetFolderName(string sFile)
		{
			string sFolder = "Doc";	
			string sExt = Path.GetExtension(sFile);
			sExt = sExt.ToLower();
			if(sExt == ".avi" || sExt == ".swf")
			{
				//video
				sFolder = "Video";
			}
			else if(sExt == ".wav" || sExt == ".mid")
			{
				//audio
				sFolder = "Audio";
			}
			else if(sExt == ".bmp" || sExt == ".jpg" || sExt == ".gif" || sExt == ".ico")
			{
				//image
				sFolder = "Image";
			}
			else if(sExt == ".mdb")
			{
				//database
				sFolder = "database";
			}
			return sFolder;
		}
		/// <summary>
		/// Null or empty input returns "" rather than "\\", so a caller that appends a file name
		/// gets a relative name; "C:\\data" becomes "C:\\data\\" and "C:\\data\\" is returned
		/// unchanged.
		/// </summary>
		public static string MakePath(string path)
		{
			if(path == null)
				return "";
			if(path.Length == 0)
				return "";
			if(path[path.Length-1] == '\\')
				return path;
			return path + "\\";

		}
		/// <summary>
		/// Names a probe file after the tick count, bumping it until unused (if "1000" exists,
		/// "1001" is tried), then creates, writes and deletes it; any exception along the way gives
		/// false.
		/// </summary>
		public static bool IsFolderWriteable(string sFolder)
		{
			bool b=false;
			try
			{
				uint time1 = NativeWIN32.GetTickCount();
				string sf = MakePath(sFolder) + time1.ToString();
				while(File.Exists(sf))
				{
					time1++;
					sf = MakePath(sFolder) + time1.ToString();
				}
				StreamWriter wt = File.CreateText(sf);
				wt.WriteLine("Test.");
				wt.Close();
				File.Delete(sf);
				b = true;
			}
			catch(Exception err)
			{
				string msg = err.Message;
				b = false;
			}
			return b;
		}
		/// <summary>
		/// Exceptions from IO calls propagate to the caller. sTarget must be non-empty because its
		/// last character is read; a trailing backslash is stripped so the joins below add exactly
		/// one.
		/// </summary>
		public static void CopyFolder(string sDir, string sTarget, bool bSub, bool bOverwrite)
		{
			if(sTarget[sTarget.Length-1] == '\\')
			{
				sTarget = sTarget.Substring(0, sTarget.Length-1);
			}
			if(!Directory.Exists(sTarget))
			{
				Directory.CreateDirectory(sTarget);
			}
			string[] files = Directory.GetFiles(sDir, "*.*");
			int i;
			string sTargetFile;
			if(files != null)
			{
				for(i = 0; i < files.Length; i++)
				{
					sTargetFile = sTarget + "\\" + Path.GetFileName(files[i]);
					// A read-only target would make the overwrite fail, so its attributes are
					// reset to Normal first.
					if(bOverwrite && File.Exists(sTargetFile))
					{
						FileInfo fi = new FileInfo(sTargetFile);
						fi.Attributes = FileAttributes.Normal;
					}
					// With bOverwrite false, an existing target file makes File.Copy throw and
					// stops the whole copy.
					File.Copy(files[i], sTargetFile, bOverwrite);
				}
			}
			if(bSub)
			{
				files = Directory.GetDirectories(sDir, "*.*");
				if(files != null)
				{
					for(i = 0; i < files.Length; i++)
					{
						// Subfolders are always copied with bSub true, so recursion reaches every
						// depth.
						CopyFolder(files[i], sTarget + "\\" + Path.GetFileName(files[i]), true, bOverwrite);
					}
				}
			}
		}
		/// <summary>
		/// Only runs for paths longer than 2 characters, so null, "" or "C:" do nothing. Setting
		/// Normal clears every attribute, not only ReadOnly, and is applied only to files that had
		/// ReadOnly; folder attributes are left alone.
		/// </summary>
		public static void RemoveReadOnly(string sDir)
		{
			if(sDir != null && sDir.Length > 2)
			{
				if(sDir[sDir.Length-1] != '\\')
					sDir = sDir + "\\";
				int i;
				string[] files = System.IO.Directory.GetFiles(sDir);
				if(files != null)
				{
					for(i = 0; i < files.Length; i++)
					{
						FileInfo fi = new FileInfo(files[i]);
						if((int)(fi.Attributes & FileAttributes.ReadOnly) != 0)
						{
							fi.Attributes = FileAttributes.Normal;
						}
					}
				}
				files = System.IO.Directory.GetDirectories(sDir);
				if(files != null)
				{
					for(i = 0; i < files.Length; i++)
					{
						RemoveReadOnly(files[i]);
					}
				}
				files = null;
			}
		}
		public static string CreateTempFolder()
		{
			StringBuilder sb = new StringBuilder(200);
			GetWindowsDirectory(sb, 200);
			string s = sb.ToString();
			// Keeps the drive root of the Windows directory, e.g. "C:\\Windows" becomes "C:\\",
			// then tries "C:\\~epTemp0", "C:\\~epTemp1" and so on and creates the first name that
			// does not exist.
			s = s.Substring(0, 3);
			string s3;
			int n = 0;
			while(true)
			{
				s3 = s + "~epTemp" + n.ToString();
				if(!Directory.Exists(s3))
				{
					break;
				}
				n++;
			}
			Directory.CreateDirectory(s3);
			return s3;
		}
		/// <summary>
		/// Returns 0 on success, 1 when cabarc.exe is not beside the executable, and 2 when
		/// starting or waiting on it throws or it exits with a nonzero code. Blocks until cabarc exits.
		/// </summary>
		public static ushort MakeCabFile(string sDir, string sCabFile, out string sErr)
		{
			const ushort KErrorCabArcNotSetup = 0x0001;
			const ushort KErrorExecuteProcess = 0x0002;
			ushort usErrorID = 0;
			string csProductPath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);	
			csProductPath = MakePath(csProductPath) + "cabarc.exe";
			if(System.IO.File.Exists(csProductPath) == false)
			{
				usErrorID = KErrorCabArcNotSetup;
				sErr = "cabarc.exe not found.";
			}
			else
			{
				// Drops the first three characters (the drive root), e.g. "C:\\proj\\out" becomes
				// "proj\\out", to build the prefix passed to -P; sDir must be at least 3
				// characters long.
				string s3 = sDir.Substring(3);
				s3 = MakePath(s3);
				// In cabarc, N creates a new cabinet, -r recurses into subfolders, -p keeps
				// relative paths and -P strips the given prefix from stored names.
				string cmd = " -p -r -P \"" + s3 + (s3.Length > 0 ? "\\" : "") + "\" N \"";
				cmd += sCabFile;
				cmd += "\" ";
				s3 = MakePath(sDir) + "*.*";
				cmd += "\"" + s3 + "\"";
				try
				{
					Process pp = Process.Start(csProductPath, cmd);
					// Blocks the calling thread until cabarc exits; ExitCode is only valid after
					// that.
					pp.WaitForExit();
					sErr = "";
					if(pp.ExitCode != 0)
					{
						usErrorID = KErrorExecuteProcess;
						sErr = "cabarc.exe exited with code " + pp.ExitCode.ToString() + ".";
					}
				}
				catch(Exception err)
				{
					usErrorID = KErrorExecuteProcess;
					sErr = err.Message;
				}

			}
			return usErrorID;
		}
		/// <summary>
		/// Nonzero codes: 1 when cabarc.exe is missing, 3 when the temp path is empty, 2 when the
		/// process throws or exits with a nonzero code, and 4 when copying into sDir fails, with
		/// sErr set.
		/// </summary>
		public static ushort ExtractCabFile(string sDir, string sCabFile, out string sErr)
		{
			ushort usErrorID = 0;
			string csProductPath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);			
			sErr = "";
			csProductPath = MakePath(csProductPath) + "cabarc.exe";
			if(System.IO.File.Exists(csProductPath) == false)
			{
				usErrorID = 1;
				sErr = "cabarc.exe not found.";
			}
			else
			{
				// Extraction goes into a fresh temp folder first, and only its contents are then
				// copied into sDir.
				string sTemp = CreateTempFolder();
				if(sTemp.Length == 0)
				{
					usErrorID = 3;
				}
				else
				{
					// X extracts every file and -o overwrites existing ones without prompting; the
					// trailing backslash marks the temp path as the destination folder.
					string cmd = " -p -o X \"" + sCabFile + "\" " + sTemp + "\\";
					try
					{
						Process pp = Process.Start(csProductPath, cmd);
						pp.WaitForExit();
						if(pp.ExitCode != 0)
						{
							usErrorID = 2;
							sErr = "cabarc.exe exited with code " + pp.ExitCode.ToString() + ".";
						}
						else if(XCopy(sTemp, sDir, out sErr))
						{
							sErr = "";
						}
						else
						{
							usErrorID = 4;
						}
					}
					catch(Exception err)
					{
						usErrorID = 2;
						sErr = err.Message;
					}
					// Inside the else branch, the temp folder is queued for later deletion whether
					// cabarc succeeded, failed or threw, because the catch above handles any
					// failure first.
					ScheduleDelDirs(sTemp);
				}
			}
			return usErrorID;
		}
		/// <summary>
		/// Returns true when the folder exists or could be created. On failure sErr is "Unknown
		/// error.\r\n&lt;folder&gt;" when creation silently left no folder, or
		/// "&lt;folder&gt;\r\n&lt;exception message&gt;" when it threw.
		/// </summary>
		public static bool CheckMakeFolder(string sFolder, out string sErr)
		{
			bool ret = Directory.Exists(sFolder);
			sErr = "";
			if(!ret)
			{
				sErr = "Unknown error.";
				try
				{
					Directory.CreateDirectory(sFolder);
					ret = Directory.Exists(sFolder);
					if(ret)
						sErr = "";
					else
					{
						sErr += "\r\n";
						sErr += sFolder;
					}
				}
				catch(Exception err)
				{
					sErr = sFolder;
					sErr += "\r\n";
					sErr += err.Message;
				}
			}
			return ret;
		}
		/// <summary>
		/// Files are copied with overwrite, and then every subfolder is copied recursively. ret
		/// becomes true before the subfolder loop, so a source with no subfolders succeeds; the
		/// first failing subfolder stops the loop and its sErr is returned. A read-only destination
		/// file makes File.Copy throw, which is caught here and gives false.
		/// </summary>
		public static bool XCopy(string sSrcFolder, string sDestFolder, out string sErr)
		{
			bool ret = false;
			sErr = "";
			try
			{
				if(CheckMakeFolder(sDestFolder, out sErr))
				{
					int i;
					string[] fs = Directory.GetFiles(sSrcFolder);
					if(fs != null && fs.Length > 0)
					{
						for(i = 0; i < fs.Length; i++)
						{
							File.Copy(fs[i], sDestFolder + "\\" + Path.GetFileName(fs[i]), true);
						}
					}
					ret = true;
					fs = Directory.GetDirectories(sSrcFolder);
					if(fs != null && fs.Length > 0)
					{
						for(i = 0; i < fs.Length; i++)
						{
							//this prevents us from copying "..", but we do not care that
							if(fs[i][0] != '.')
							{
								ret = XCopy(fs[i], sDestFolder + "\\" + Path.GetFileName(fs[i]), out sErr);
								if(!ret)
								{
									break;
								}
							}
						}
					}
				}
			}
			catch(Exception err)
			{
				sErr = err.Message;
				ret = false;
			}
			return ret;
		}
		/// <summary>
		/// Read-only flags are cleared first because a recursive Directory.Delete throws on
		/// read-only files.
		/// </summary>
		public static void RemoveFolder(string sFolder)
		{
			RemoveReadOnly(sFolder);
			Directory.Delete(sFolder, true);
		}
		/// <summary>
		/// Deletes everything inside sFolder but keeps sFolder itself; exceptions propagate.
		/// </summary>
		public static void RemoveFolderContents(string sFolder)
		{
			RemoveReadOnly(sFolder);
			//remove all files
			string[] fs = Directory.GetFiles(sFolder);
			int i;
			if(fs != null)
			{
				for(i = 0; i < fs.Length; i++)
				{
					File.Delete(fs[i]);
				}
			}
			//remove all folders
			fs = Directory.GetDirectories(sFolder);
			if(fs != null)
			{
				for(i = 0; i < fs.Length; i++)
				{
					Directory.Delete(fs[i], true);
				}
			}
		}
		/// <summary>
		/// If the key is missing, OpenSubKey returns null and nothing happens. Each value names a
		/// folder, which is removed if it exists; the value is deleted in finally whether or not
		/// removal worked, so a folder that fails is reported once and not retried.
		/// </summary>
		public static void CleanScheduleDelDirs()
		{
			RegistryKey rk=null;
			try
			{
				rk = Registry.LocalMachine.OpenSubKey(@"Software\Ixnorel\Limnor\DeleteFolders", true);
			}
			catch(Exception err)
			{
				rk = null;
				clsAppGlobals.NotifyException(null, err);
			}
			if(rk != null)
			{
				string[] ns = rk.GetValueNames();
				if(ns != null)
				{
					foreach(string n in ns)
					{
						string val = clsProperty.ToString(rk.GetValue(n));
						try
						{
							if(val.Length > 0 && Directory.Exists(val))
							{
								RemoveFolder(val);
							}
						}
						catch(Exception err)
						{
							clsAppGlobals.NotifyException(null, new Exception("cannot delete <" + val + ">. " + err.Message));
						}
						finally
						{
							try
							{
								rk.DeleteValue(n, false);
							}
							catch(Exception err)
							{
								clsAppGlobals.NotifyException(null, err);
							}
						}
					}
				}
				rk.Close();
			}
		}
		/// <summary>
		/// Stores sFolder under the lowest free name "D&lt;n&gt;". Names are upper-cased, so "d0"
		/// counts as taken: with "d0" and "D1" present the new key is "D2", and with "D0" and "D2"
		/// it is "D1". With no values it stays "D0".
		/// </summary>
		public static void ScheduleDelDirs(string sFolder)
		{
			RegistryKey rk = Registry.LocalMachine.CreateSubKey(@"Software\Ixnorel\Limnor\DeleteFolders");
			if(rk != null)
			{
				string[] ns = rk.GetValueNames();
				string key = "D0";
				int n=0;
				int i;
				bool bFound = true;
				if(ns != null)
				{
					for(i=0;i<ns.Length; i++)
					{
						ns[i] = ns[i].ToUpper();
					}
					while(bFound)
					{
						bFound = false;
						key = "D" + n.ToString();
						for(i=0; i < ns.Length; i++)
						{
							if(ns[i] == key)
							{
								n++;
								bFound = true;
								break;
							}
						}
					}
				}
				rk.SetValue(key, sFolder);
				rk.Close();
			}
		}

	}
}
