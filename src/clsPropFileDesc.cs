/*
 * Edits a clsPropFile through a standard open or save file dialog, set up by the public title,
 * filter and flag fields.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace CyvoLix
{
	#region clsPropFileDesc
	public class clsPropFileDesc: clsPropertyDesc, ICloneable
	{
		#region construction
		protected override void clsInit()
		{
			objProperty = new clsPropFile();
		}
		public clsPropFileDesc() : base()
		{
		}
		public clsPropFileDesc(int idx, bool common, object sample) : base(idx, common, sample)
		{
		}

		/// <summary>
		/// The dialog settings are copied onto the base clone so that a cloned descriptor opens the
		/// same kind of dialog.
		/// </summary>
		public override clsPropertyDesc Clone2()
		{
			clsPropFileDesc pd = base.Clone2() as clsPropFileDesc;
			pd.bForSave = this.bForSave;
			pd.sTitle = sTitle;
			pd.sFilter = sFilter;
			pd.bCheckFileExist = bCheckFileExist;
			return pd;
		}
		#endregion

		#region ICloneable Members

		object ICloneable.Clone()
		{
			return Clone2();
		}

		#endregion
		
		#region clspropertyDesc extends

		public bool bForSave = false;
		public bool bCheckFileExist = true;
		public string sTitle = "Select file";
		public string sFilter = "All files|*.*";

		/// <summary>
		/// In save mode the dialog is prefilled with the resolved current path and never requires
		/// the file to exist. In open mode a name is prefilled only if that file exists, and errors
		/// are passed to NotifyException. On OK the chosen name goes both into retValue and into
		/// the property, and true is returned; a cancel returns false.
		/// </summary>
		public override bool showSelectionDialog(System.Windows.Forms.Form frmOwner, ref object retValue)
		{
			if(bForSave)
			{
				SaveFileDialog sfd = new SaveFileDialog();
				sfd.Title = sTitle;
				sfd.Filter = sFilter;
				sfd.CheckFileExists = false;
				sfd.FileName = clsProperty.ToString(objProperty.getCoreValue());
				if(clsAppGlobals.ShowModule(sfd, null) == DialogResult.OK)
				{
					retValue = sfd.FileName;
					objProperty.setProperty(sfd.FileName);
					return true;
				}
			}
			else
			{
				try
				{
					OpenFileDialog od = new OpenFileDialog();
					od.Title = sTitle;
					od.Filter = sFilter;
					od.CheckFileExists = bCheckFileExist;
					string sFile = clsProperty.ToString(objProperty.getCoreValue());
					// only set existing filename
					if(System.IO.File.Exists(sFile))
						od.FileName = sFile;
					if(clsAppGlobals.ShowModule(od, null) == DialogResult.OK)
					{
						retValue = od.FileName;
						objProperty.setProperty(od.FileName);
						return true;
					}
				}
				catch(Exception ex)
				{
					clsAppGlobals.NotifyException(this, ex);
				}
			}
			return false;

		}
	
		public override bool useSelectionDialog()
		{
			return true;
		}

		#endregion
	}
	#endregion

}
