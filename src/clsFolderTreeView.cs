/*
 * Folder-picking helpers. The SelectFolder overloads set up a clsPropFolderDesc, run
 * dlgPropFolder, and copy the chosen path back into sFolder only when the dialog returns true. The
 * tree helpers grow a TreeView one level at a time: a new node gets Tag 0 and a "." placeholder
 * child, and loadNextLevel replaces that placeholder with the real subfolders from the supplied
 * fnGetSubFolders. getFullPath rebuilds a backslash path from node texts, and locateFolder uses it
 * to open nodes along a path.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
	public class clsFolderTreeView
	{
		public clsFolderTreeView()
		{
		}

		/// <summary>
		/// No root and no restriction. A null sFolder leaves the property unset, and sFolder is
		/// unchanged when the dialog is not accepted.
		/// </summary>
		public static bool SelectFolder (Form caller, ref string sFolder)
		{
			dlgPropFolder dlg = new dlgPropFolder();
			clsPropFolderDesc prop = new clsPropFolderDesc();
			prop.bRestrictToRoot = false;
			if (sFolder != null)
				prop.objProperty.setProperty(sFolder);
			prop.sRoot = "";

			if (dlg.Start(caller, prop))
			{
				sFolder = (String) prop.objProperty.getCoreValue();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Restricts the choice to the sParent root.
		/// </summary>
		public static bool SelectFolder (Form caller, string sParent, ref string sFolder)
		{
			dlgPropFolder dlg = new dlgPropFolder();
			clsPropFolderDesc prop = new clsPropFolderDesc();
			prop.bRestrictToRoot = true;
			if (sFolder != null)
				prop.objProperty.setProperty(sFolder);
			prop.sRoot = sParent;

			if (dlg.Start(caller, prop))
			{
				sFolder = (String) prop.objProperty.getCoreValue();
				return true;
			}
			return false;
		}

		public static bool SelectFolder (Form caller, string sParent, bool bRestrictToRoot, ref string sFolder)
		{
			dlgPropFolder dlg = new dlgPropFolder();
			clsPropFolderDesc prop = new clsPropFolderDesc();
			prop.bRestrictToRoot = bRestrictToRoot;
			if (sFolder != null)
				prop.objProperty.setProperty(sFolder);
			prop.sRoot = sParent;

			if (dlg.Start(caller, prop))
			{
				sFolder = (String) prop.objProperty.getCoreValue();
				return true;
			}
			return false;
		}

		public static void loadSubFolders (TreeNodeCollection nodeParent, string sFolder, fnGetSubFolders fn)
		{
			string[] subfol = fn(sFolder);
			for (int i = 0; i < subfol.Length; i++)
			{
				addSubFolder (nodeParent, subfol[i]);
			}
		}

		public static void loadNextLevel (TreeNode nd, fnGetSubFolders fn)
		{
			// A Tag of 0 marks a node whose children have not been loaded. It is set to 1 before
			// loading, so each node loads at most once.
			if (nd.Nodes.Count > 0 && (int) nd.Tag == (int) 0)
			{
				//
				// remove current sub
				//
				nd.Tag = 1;
				bool bRemoveList = false;
				for (int i = 0; i < nd.Nodes.Count; i++)
				{
					if (nd.Nodes[i].Text == ".")
					{
						nd.Nodes.RemoveAt(i);
						bRemoveList=true;
						break;
					}
				}
				if (bRemoveList)
				{
					// Subfolders load only if the "." placeholder was found and removed, so nodes
					// built without one are not filled twice.
					string sFolder = getFullPath(nd);
					loadSubFolders (nd.Nodes, sFolder, fn);
				}
			}
		}

		/// <summary>
		/// Walks down from nodeParent to the deepest node whose lower-cased full path is a prefix
		/// of sFolder, loading each level on the way. sFolder itself is not lower-cased, so it must
		/// already be lower case to match.
		/// </summary>
		public static TreeNode locateFolder (TreeNodeCollection nodeParent, string sFolder, fnGetSubFolders fn)
		{
			TreeNode found = null;
			for (int i = 0; i < nodeParent.Count; i++)
			{
				string sFol = getFullPath (nodeParent[i]);
				sFol = sFol.ToLower();
				int nLen = sFol.Length;
				// A prefix match only counts at a path boundary. For "c:\ab", a node "c:\a" fails
				// because the next character is 'b', while a node "c:\" matches because its own
				// text ends in '\'.
				if (nLen <= sFolder.Length && sFol.CompareTo (sFolder.Substring(0, nLen)) == 0
					&& (nLen == 0 || nLen == sFolder.Length || sFolder[nLen] == '\\' || sFol[nLen - 1] == '\\'))
				{
					loadNextLevel (nodeParent[i], fn);
					found = nodeParent[i];
					TreeNode sub = locateFolder (nodeParent[i].Nodes, sFolder, fn);
					if (sub != null)
					{
						found = sub;
					}
					break;
				}
			}
			return found;
		}

		public static void addSubFolder (TreeNodeCollection nodeParent, string sFolder)
		{
			// Keeps only the last path component as the node text. Because the loop stops before
			// index 0, a leading '\' is kept.
			for (int i = sFolder.Length - 1; i > 0; i--)
			{
				if (sFolder[i] == '\\')
				{
					sFolder = sFolder.Substring(i+1);
					break;
				}
			}
			TreeNode nd = new TreeNode(sFolder);
			nd.Tag = 0;
			nodeParent.Add (nd);
			// The placeholder makes the node expandable before its real subfolders are read.
			nd.Nodes.Add (new TreeNode ("."));
		}

		/// <summary>
		/// Joins node texts from the root down. Parents with empty text are skipped, and no extra
		/// '\' is added after a parent ending in one, so "C:\" plus "Temp" gives "C:\Temp".
		/// </summary>
		public static string getFullPath (TreeNode nd)
		{
			string p = nd.Text;
			for (TreeNode pNd = nd.Parent; pNd != null; pNd = pNd.Parent)
			{
				if (pNd.Text.Length > 0)
				{
					if (pNd.Text[pNd.Text.Length - 1] == '\\')
					{
						p = pNd.Text + p;
					}
					else
					{
						p = pNd.Text + "\\" + p;
					}
				}
			}
			return p;
		}
	}
}
