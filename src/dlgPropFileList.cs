using System;
using System.IO;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits a list of file names: files are added through an open-file dialog and removed from
	/// the list.
	/// </summary>
	public class dlgPropFileList : dlgPerformerArray
	{
		/// <summary>
		/// When set, files are browsed from this folder and only files inside it are taken.
		/// </summary>
		public string RestrictToFolder = "";
		private string sFilter = "";

		public dlgPropFileList()
		{
			listBox1.HorizontalScrollbar = true;
			btAdd.Enabled = true;
			this.Text = "Files";
		}

		/// <summary>
		/// After OK, the file names shown, in the order shown; null unless OK is pressed.
		/// </summary>
		public string[] asRet
		{
			get { return objRet == null ? null : (string[])objRet.ToArray(typeof(string)); }
		}

		/// <summary>
		/// Shows the file names of fl as stored; filter and title go to the open-file dialog, the
		/// title also to this one. Empty strings keep the defaults.
		/// </summary>
		public void LoadData(clsFileList fl, string filter, string title)
		{
			if(fl != null)
			{
				for(int i = 0; i < fl.Count; i++)
				{
					if(fl[i] != null)
						listBox1.Items.Add(fl[i].ToDispString());
				}
			}
			sFilter = filter;
			if(title != null && title.Length > 0)
				this.Text = title;
		}

		/// <summary>
		/// Several files can be picked at a time: they are added to the list here, and null is
		/// returned.
		/// </summary>
		protected override object PickItem()
		{
			OpenFileDialog od = new OpenFileDialog();
			od.Multiselect = true;
			od.Title = this.Text;
			if(sFilter != null && sFilter.Length > 0)
				od.Filter = sFilter;
			else
				od.Filter = "All files|*.*";
			string sRoot = "";
			if(RestrictToFolder != null && RestrictToFolder.Length > 0)
			{
				sRoot = Path.GetFullPath(RestrictToFolder);
				od.InitialDirectory = sRoot;
				if(!sRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
					sRoot += Path.DirectorySeparatorChar;
			}
			if(clsAppGlobals.ShowModule(od, this) == DialogResult.OK)
			{
				for(int i = 0; i < od.FileNames.Length; i++)
				{
					string s = od.FileNames[i];
					if(sRoot.Length > 0 && !Path.GetFullPath(s).StartsWith(sRoot, StringComparison.OrdinalIgnoreCase))
					{
						clsAppGlobals.MsgBox(this, s + "\n\nThe file must be in " + sRoot, this.Text);
						continue;
					}
					listBox1.Items.Add(s);
				}
			}
			return null;
		}
	}
}
