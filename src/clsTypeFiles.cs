using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The host's side of the performer-type files: the files added through dlgAddTypes are kept
	/// in the program's settings (sListFile, one file a line), loaded into
	/// clsAppGlobals.PerformerFactory when the designer starts, found again when a project that
	/// uses their performers is read (AppDomain.AssemblyResolve), checked for use in the open
	/// project before one is unloaded, and forgotten when it is.
	/// </summary>
	public class clsTypeFiles
	{
		/// <summary>
		/// The list of registered type files.
		/// </summary>
		public static string sListFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CyvoLix.types");

		public static void Hook()
		{
			clsAppGlobals.OnSaveAssemblies = new fnOnSaveAssemblies(SaveAssemblies);
			clsAppGlobals.OnRemoveAssembly = new fnRemoveAssembly(RemoveAssembly);
			clsAppGlobals.OnCheckAssemblyUsage = new fnCheckAssemblyUsed(CheckAssemblyUsage);
			AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(Resolve);
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(Resolve);
		}

		private static ArrayList ReadList()
		{
			ArrayList files = new ArrayList();
			if(File.Exists(sListFile))
			{
				foreach(string s in File.ReadAllLines(sListFile))
				{
					if(s.Trim().Length > 0)
						files.Add(s.Trim());
				}
			}
			return files;
		}

		private static void WriteList(ArrayList files)
		{
			File.WriteAllLines(sListFile, (string[])files.ToArray(typeof(string)));
		}

		/// <summary>
		/// Registers every listed file with the performer factory. A file that fails to load is
		/// reported in the returned dialog and taken off the list, as the dialog tells the user.
		/// </summary>
		public static dlgLoadTypeFailed Load()
		{
			dlgLoadTypeFailed failed = new dlgLoadTypeFailed();
			ArrayList files = ReadList();
			ArrayList kept = new ArrayList();
			foreach(string file in files)
			{
				try
				{
					clsIPerformerTypes f = clsAppGlobals.PerformerFactory;
					f.MergeAssembly(f.CreateAssemblyRec(new clsAssemblyReg(f.GetNewID(), file, 0)));
					kept.Add(file);
				}
				catch(Exception ex)
				{
					failed.AddFile(file, Utils.ExceptionString(ex));
				}
			}
			if(kept.Count < files.Count)
				WriteList(kept);
			return failed;
		}

		/// <summary>
		/// The files dlgAddTypes copied into the program folder: each gets an ID of its own and
		/// joins the list.
		/// </summary>
		private static void SaveAssemblies(clsTypeAssembly[] objAssemblies)
		{
			ArrayList files = ReadList();
			for(int i = 0; i < objAssemblies.Length; i++)
			{
				if(objAssemblies[i].AssemblyID == 0)
					objAssemblies[i].AssemblyReg.AssemblyID = clsAppGlobals.PerformerFactory.GetNewID();
				string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.GetFileName(objAssemblies[i].theAssembly.Location));
				if(indexOf(files, file) < 0)
					files.Add(file);
			}
			WriteList(files);
		}

		private static int indexOf(ArrayList files, string file)
		{
			for(int i = 0; i < files.Count; i++)
			{
				if(string.Compare(Path.GetFileName((string)files[i]), Path.GetFileName(file), true) == 0)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Unloads the file (dlgDelType's Unload): off the list, out of the factory.
		/// </summary>
		private static void RemoveAssembly(int AssemblyID)
		{
			int n = clsAppGlobals.PerformerFactory.FindIndexByID(AssemblyID);
			if(n < 0)
				return;
			clsTypeAssembly a = clsAppGlobals.PerformerFactory[n];
			ArrayList files = ReadList();
			int i = indexOf(files, a.theAssembly.Location);
			if(i >= 0)
			{
				files.RemoveAt(i);
				WriteList(files);
			}
			a.AssemblyReg.UnloadAssembly();
			clsAppGlobals.PerformerFactory.RemoveAssembly(AssemblyID);
		}

		/// <summary>
		/// The classes of the file that the open project uses: its pages, the performers on them
		/// and the application's performers.
		/// </summary>
		private static string[] CheckAssemblyUsage(clsTypeAssembly objFile, dlgDelType dlg)
		{
			ArrayList used = new ArrayList();
			LibItemData lib = Program.objProject;
			int n = lib == null || lib.Performers == null ? 0 : lib.Performers.Length;
			for(int i = 0; i < n; i++)
			{
				EPForm page = lib.Performers[i] as EPForm;
				addUsed(used, page, objFile);
				for(int j = 0; page.Children != null && j < page.Children.Length; j++)
					addUsed(used, page.Children[j], objFile);
				if(dlg != null)
					dlg.SetCheckingProgress((i + 1.0) / n);
			}
			for(int i = 0; lib != null && lib.Enablers != null && i < lib.Enablers.Length; i++)
				addUsed(used, lib.Enablers[i], objFile);
			return (string[])used.ToArray(typeof(string));
		}

		private static void addUsed(ArrayList used, object p, clsTypeAssembly objFile)
		{
			if(p is IPerformer && p.GetType().Assembly == objFile.theAssembly && !used.Contains(p.GetType().FullName))
				used.Add(p.GetType().FullName);
			Control c = p as Control;
			for(int i = 0; c != null && i < c.Controls.Count; i++)
				addUsed(used, c.Controls[i], objFile);
		}

		/// <summary>
		/// A saved performer's assembly, when the runtime does not find it itself: one already
		/// loaded, or the listed file of that name.
		/// </summary>
		private static Assembly Resolve(object sender, ResolveEventArgs args)
		{
			foreach(Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if(a.FullName == args.Name)
					return a;
			}
			string name = new AssemblyName(args.Name).Name;
			foreach(string file in ReadList())
			{
				if(string.Compare(Path.GetFileNameWithoutExtension(file), name, true) == 0 && File.Exists(file))
					return Assembly.LoadFrom(file);
			}
			return null;
		}
	}
}
