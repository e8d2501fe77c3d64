/*
 * Helpers that split file paths and empty a folder tree.
 */
using System;
using System.IO;

namespace CyvoLix
{
	public class clsFileUtil
	{
		public clsFileUtil()
		{
		}

		/// <summary>
		/// Returns the text after the last '\', '/' or ':', or the whole path when there is none;
		/// "C:\a\b.txt", "/a/b.txt" and "b.txt" all give "b.txt".
		/// </summary>
		public static string GetFilename(string filePath)
		{
			string fName = filePath;
			int nLen = filePath.Length;
			for (int i = nLen - 1; i >= 0; i--)
			{
				if (filePath[i] == '\\' || filePath[i] == '/' || filePath[i] == ':')
				{
					fName = filePath.Substring(i+1);
					break;
				}
			}
			return fName;
		}
		
		/// <summary>
		/// Returns the lower-cased text after the last '.', or "" when there is none. Because the
		/// loop stops before index 0, ".cfg" gives "", while "a.TXT" gives "txt".
		/// </summary>
		public static string GetFileExt(string filePath)
		{
			string fExt = "";
			int nLen = filePath.Length;
			for (int i = nLen - 1; i > 0; i--)
			{
				if (filePath[i] == '.')
				{
					fExt = filePath.Substring(i+1);
					break;
				}
			}
			return fExt.ToLower();
		}
		
		/// <summary>
		/// Deletes every file and subfolder under sFolder but keeps sFolder itself. Read-only flags
		/// are cleared first so File.Delete does not fail on those files.
		/// </summary>
		public static void DeleteSub(string sFolder)
		{
			FileInfo fInfo;
			string[] pathList = Directory.GetFiles(sFolder);
			if(pathList != null)
			{
				for(int i = 0;i < pathList.Length;i++)
				{
					fInfo = new FileInfo(pathList[i]);
					if((fInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
					{
						fInfo.Attributes = FileAttributes.Normal;
					}		
					fInfo = null;	
					File.Delete(pathList[i]);
				}
			}
			pathList = Directory.GetDirectories(sFolder);
			if(pathList != null)
			{
				for(int i = 0;i < pathList.Length;i++)
				{
					// Children are emptied first, which also clears their read-only files, before
					// the recursive Directory.Delete removes the now-empty folder.
					DeleteSub(pathList[i]);
					Directory.Delete(pathList[i], true);
				}
			}
		}
	}
}
