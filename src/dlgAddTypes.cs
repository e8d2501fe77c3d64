/*
 * Provides a modal dialog where the user picks DLL files or CAB archives and sees which of them
 * contain types of the interface shown in lblTypeName. Start stores the clsTypes object and shows
 * the form. AddFile loads each DLL through CreateAssemblyRec and lists only those with at least
 * one type. On OK, CopyFile brings each selected file into the application base folder, or for a
 * CAB it XCopies the whole extracted folder and runs its exe and msi files. The copied assemblies
 * are then merged into objTypes and passed to OnSaveAssemblies, and failures are shown through
 * dlgCopyResults. Extracted temp folders are recorded in sTempFolders and scheduled for deletion
 * when the form closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace CyvoLix {
	//=========================================================
	// Form to add types to list 
	//=========================================================
	/// <summary>
	/// Dialog to add DLL files to the list of Engine Performer types
	/// </summary>
	public class dlgAddTypes : System.Windows.Forms.Form, IUIText
		{
		//=========================================================
		//=========================================================
		#region Private members
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ListBox lstFiles;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.Button btCopy;
		private System.Windows.Forms.TextBox txtInfo;
		private System.Windows.Forms.Label lbl1;
		private System.Windows.Forms.Label lblTypeName;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Base directory with a trailing backslash; here it is used only to build the system file
		/// path in the constructor.
		/// </summary>
		private string sAppFolder = "";
		/// <summary>
		/// Holds the latest exception from CreateAssemblyRec, so a later load failure replaces an
		/// earlier one; Start throws it only after the modal dialog has returned.
		/// </summary>
		private System.Exception excp = null;
		/// <summary>
		/// Full paths that AddFile refuses with SYS, compared case-insensitively by IsSysFile.
		/// </summary>
		private string[] sSysFiles = null;
		/// <summary>
		/// Returned by SubsetID and added into every value from TextID.
		/// </summary>
		private const ushort nSubsetID = 1390;
		/// <summary>
		/// Set by Start; AddFile and btOK_Click both dereference it, so the form must be opened
		/// through Start.
		/// </summary>
		protected clsTypes objTypes = null;
		/// <summary>
		/// Filled only when dlgCopyResults returns OK, in which case this form closes with
		/// DialogResult.Abort.
		/// </summary>
		public string sListFile = "";
		/// <summary>
		/// Grows by one entry per CAB extraction; findTempFolder reads it, and the Closing handler
		/// schedules each entry for deletion.
		/// </summary>
		public string[] sTempFolders = null;
		private string[] txtUI = null;
		/// <summary>
		/// Temp folders already XCopied to the app folder, so several DLLs from one CAB copy the
		/// folder and run its installers only once.
		/// </summary>
		private System.Collections.ArrayList copiedTempFolders = new System.Collections.ArrayList();
		#endregion
		//******************************************************
		#region Construction
		//=========================================================
		// Constructor
		//=========================================================
		/// <summary>
		/// Constructor
		/// </summary>
		public dlgAddTypes()
			{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			sAppFolder = System.AppDomain.CurrentDomain.BaseDirectory;
			// Adds the missing separator so that appending a file name gives a valid path, e.g.
			// "C:\App" becomes "C:\App\".
			if(sAppFolder[sAppFolder.Length - 1] != '\\') sAppFolder += "\\";
			sSysFiles = new string[1];
			sSysFiles[0] = sAppFolder + "CyvoLix.DLL";
			// Fills txtUI with this form's default texts; SubsetName, Count and DefaultText all
			// index into it, so they depend on this call.
			clsAppGlobals.objUIText.SetupMultiUI(this,ref txtUI);
			}

		//=========================================================
		// Clean up any resources being used
		//=========================================================
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
			{
			if(disposing && (components != null))
				{
				components.Dispose();
				}
			base.Dispose(disposing);
			}
		#endregion
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.lstFiles = new System.Windows.Forms.ListBox();
			this.btCopy = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.txtInfo = new System.Windows.Forms.TextBox();
			this.lbl1 = new System.Windows.Forms.Label();
			this.lblTypeName = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(88, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(145, 22);
			this.label1.TabIndex = 0;
			this.label1.Tag = "1";
			this.label1.Text = "Add new type files";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(32, 112);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(56, 16);
			this.label3.TabIndex = 4;
			this.label3.Tag = "3";
			this.label3.Text = "Type files:";
			// 
			// lstFiles
			// 
			this.lstFiles.Location = new System.Drawing.Point(16, 128);
			this.lstFiles.Name = "lstFiles";
			this.lstFiles.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lstFiles.Size = new System.Drawing.Size(288, 69);
			this.lstFiles.Sorted = true;
			this.lstFiles.TabIndex = 5;
			this.lstFiles.SelectedIndexChanged += new System.EventHandler(this.lstFiles_SelectedIndexChanged);
			// 
			// btCopy
			// 
			this.btCopy.Location = new System.Drawing.Point(168, 104);
			this.btCopy.Name = "btCopy";
			this.btCopy.Size = new System.Drawing.Size(136, 24);
			this.btCopy.TabIndex = 6;
			this.btCopy.Tag = "4";
			this.btCopy.Text = "File browse";
			this.btCopy.Click += new System.EventHandler(this.btCopy_Click);
			// 
			// btOK
			// 
			this.btOK.Enabled = false;
			this.btOK.Location = new System.Drawing.Point(56, 248);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(168, 24);
			this.btOK.TabIndex = 7;
			this.btOK.Tag = "5";
			this.btOK.Text = "Use selected type files";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(232, 248);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(72, 24);
			this.btCancel.TabIndex = 8;
			this.btCancel.Text = "Cancel";
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Filter = "DLL/CAB files|*.DLL;*.cab|CAB files|*.cab|DLL files|*.dll";
			this.openFileDialog1.Title = "Select DLL";
			// 
			// txtInfo
			// 
			this.txtInfo.Location = new System.Drawing.Point(16, 200);
			this.txtInfo.Multiline = true;
			this.txtInfo.Name = "txtInfo";
			this.txtInfo.ReadOnly = true;
			this.txtInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtInfo.Size = new System.Drawing.Size(288, 40);
			this.txtInfo.TabIndex = 9;
			this.txtInfo.Text = "";
			// 
			// lbl1
			// 
			this.lbl1.Location = new System.Drawing.Point(16, 72);
			this.lbl1.Name = "lbl1";
			this.lbl1.Size = new System.Drawing.Size(80, 16);
			this.lbl1.TabIndex = 10;
			this.lbl1.Tag = "2";
			this.lbl1.Text = "Type name:";
			// 
			// lblTypeName
			// 
			this.lblTypeName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblTypeName.Location = new System.Drawing.Point(112, 72);
			this.lblTypeName.Name = "lblTypeName";
			this.lblTypeName.Size = new System.Drawing.Size(192, 20);
			this.lblTypeName.TabIndex = 11;
			this.lblTypeName.Text = "IPerformer";
			// 
			// dlgAddTypes
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(322, 280);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblTypeName,
																		  this.lbl1,
																		  this.txtInfo,
																		  this.label3,
																		  this.label1,
																		  this.btCancel,
																		  this.btOK,
																		  this.btCopy,
																		  this.lstFiles});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgAddTypes";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Add Performer types";
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dlgAddTypes_MouseDown);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.dlgAddTypes_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		//=========================================================
		// Create a Temp Work Folder
		//=========================================================
		private string CreateTempFolder()
			{
			// Get folder name
			string sFolder = UtilFiles.CreateTempFolder();
			// Save to list
			if (this.sTempFolders == null)
				{
				// First extraction: start a one-element list.
				this.sTempFolders = new string[1];
				this.sTempFolders[0] = sFolder;
				}
			else 
				{
				int nCount = this.sTempFolders.Length;
				// Grows the array by one and copies the old entries, so with 2 folders the new one
				// lands at index 2.
				string[] sFolders = new string[nCount + 1];
				for (int i = 0; i < nCount; i++)
					{
					sFolders[i] = this.sTempFolders[i];
					}
				this.sTempFolders = sFolders;
				this.sTempFolders[nCount] = sFolder;
				}

			return sFolder;
			}

		//=========================================================
		// Test if system file
		//=========================================================
		private bool IsSysFile(string sFile)
			{
			bool bSysFile = false;
			if (this.sSysFiles != null)
				{
                // Compares whole paths in lower case, so a file with the same name in another
                // folder is not a system file.
                string filename = sFile.ToLower();
                foreach (string sf in sSysFiles)
                {
                    if (filename.CompareTo(sf.ToLower()) == 0)
                    {
                        bSysFile = true;
                        break;
                    }
                }
			    }
			return bSysFile;
			}

		//*******************************************************************
		// Cancel button on click
		//*******************************************************************
		private void btCancel_Click(object sender, System.EventArgs e)
			{
			this.Close();
			}
		//*******************************************************************
		// Add File to list
		//*******************************************************************
		private enumAddFileResult AddFile(string sFile, bool bShowError)
			{
			enumAddFileResult nResult = enumAddFileResult.OK;
			// The lower-case path is used both for the duplicate check and for the app-folder
			// comparison below.
			string sFileLwr = sFile.ToLower();
			string sFilename = clsFileUtil.GetFilename(sFileLwr);
            int i;
            clsTypeAssembly objTypesItem;

            // See if already in list
            string sListFileName;
            // A list entry with the same full path gives ADDED, meaning the file is already
            // listed; callers do not treat it as a new addition.
            for (i = 0; i < this.lstFiles.Items.Count; i++)
            {
                objTypesItem = this.lstFiles.Items[i] as clsTypeAssembly;
                sListFileName = objTypesItem.Filename.ToLower();
                if (sFileLwr.CompareTo(sListFileName) == 0)
                {
                    nResult = enumAddFileResult.ADDED;
                    break;
                }
            }

            if (nResult == enumAddFileResult.OK)
            {
                // See if system file
                if (this.IsSysFile(sFile))
                {
                    nResult = enumAddFileResult.SYS;
                }
                else
                {
                    // See if already in AppDir
                    sListFileName = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sFilename);
                    if (System.IO.File.Exists(sListFileName) && sFileLwr.CompareTo(sListFileName.ToLower()) != 0)
                    {
                        string sPrompt = clsAppGlobals.objUIText.GetText(ep.objMsg, 77);
                        sPrompt += "\r\n\r\n";
                        sPrompt += clsAppGlobals.objUIText.GetText(ep.objMsg, 78);
                        sPrompt += sFile;
                        sPrompt += ", ";
                        sPrompt += clsAppGlobals.objUIText.GetText(ep.objMsg, 79);
                        // The prompt puts both paths with their last write times next to each
                        // other so the user can tell which copy is newer.
                        sPrompt += System.IO.File.GetLastWriteTime(sFile).ToString();
                        sPrompt += "\r\n\r\n";
                        sPrompt += clsAppGlobals.objUIText.GetText(ep.objMsg, 80);
                        sPrompt += sListFileName;
                        sPrompt += ", ";
                        sPrompt += clsAppGlobals.objUIText.GetText(ep.objMsg, 79);
                        sPrompt += System.IO.File.GetLastWriteTime(sListFileName).ToString();
                        DialogResult dr = clsAppGlobals.MsgBox(this, sPrompt,
                                clsAppGlobals.objUIText.GetText(ep.objMsg, 76),
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (dr != DialogResult.Yes)
                        {
                            nResult = enumAddFileResult.CANCEL;
                        }
                    }
                }
            }
            if (nResult == enumAddFileResult.OK)
            {
                // Add file
                clsAssemblyReg objAssemblyReg = new clsAssemblyReg(0, sFile, 0);
                clsTypeAssembly objAssembly;
                try
                {
                    objAssembly = this.objTypes.CreateAssemblyRec(objAssemblyReg);
                }
                catch (Exception err)
                {
                    // A file that does not load is kept for Start to hand to its caller.
                    excp = err;
                    // Returns the same code as a file without types, so btCopy_Click does not
                    // count it as good.
                    return enumAddFileResult.NOTYPES;
                }

                // Check that classes of interest in the file
                if (objAssembly.Count > 0)
                {
                    // The list is sorted, so Add returns the sorted position; selecting it raises
                    // SelectedIndexChanged, which fills txtInfo and enables OK.
                    i = this.lstFiles.Items.Add(objAssembly);
                    this.lstFiles.SelectedIndex = i;
                }
                else
                {
                    nResult = enumAddFileResult.NOTYPES;
                }
            }

			return nResult;
			}
		//*******************************************************************
		// Start Module
		//*******************************************************************
		public DialogResult Start(clsTypes objTypes0, Form frm)
		{
			objTypes = objTypes0;

			// The label shows the interface name that objTypes reports, which is the kind of type
			// files must contain.
			this.lblTypeName.Text = objTypes.InterfaceName();
			// Blocks until the dialog closes; only after that is the stored load exception
			// checked.
			DialogResult dr = clsAppGlobals.ShowModule(this, frm);
			// A load failure during the session is thrown to the caller instead of the dialog
			// result; the Closing handler has already scheduled the temp folders by then.
			if (excp != null)
				throw excp;

			return dr;
		}

		//*******************************************************************
		// btCopy on click
		//*******************************************************************
		private void btCopy_Click(object sender, System.EventArgs e)
		{
			DialogResult dr = clsAppGlobals.ShowModule(this.openFileDialog1, this);

			if(dr == DialogResult.OK)
			{
				string filename = this.openFileDialog1.FileName;
				// The extension is lowered, so ".DLL" and ".Dll" both take the DLL branch.
				string ext = System.IO.Path.GetExtension(filename).ToLower();
				string[] dlls = null;
				if (ext == ".dll")
				{
					dlls = new string[] { this.openFileDialog1.FileName };
				} 
				else if (ext == ".cab")
				{
					string error;
					// Each CAB gets its own new temp folder, recorded in sTempFolders so that
					// CopyFile can later recognise DLLs from it.
					string tempFolder = this.CreateTempFolder();

					// A nonzero return is a failure; dlls then stays null, and the user also sees
					// message 83 further down.
					int ret = UtilFiles.ExtractCabFile(tempFolder, this.openFileDialog1.FileName, out error);
					if (ret != 0)
					{
						clsAppGlobals.MsgBox(this, "Error extracting cab File. " + error + " " + Convert.ToString(ret),
							"Install Performers", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					else
					{
						// Only the *.dll files at the top level of the extracted folder are
						// considered.
						dlls = Directory.GetFiles(tempFolder, "*.dll");
					}
				}
				else
				{
					clsAppGlobals.MsgBox(this, "File type not supported",
						"Install Performers", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
	
				if (dlls != null)
				{
					if (dlls.Length > 0) 
					{
						// Check each DLL
						int nGood = 0;
						for(int i=0; i<dlls.Length; i++)
						{
							enumAddFileResult nResult = AddFile(dlls[i], false);
							// An already listed file and a system file get the same warning, but
							// only ADDED counts as good; OK and CANCEL also count. For example, a
							// CAB with one listed DLL, one system DLL and one DLL without types
							// gives nGood = 1, so no 'nothing usable' message appears.
							if(nResult == enumAddFileResult.ADDED || nResult == enumAddFileResult.SYS)
							{
								clsAppGlobals.MsgBox(this, clsAppGlobals.objUIText.GetText(ep.objMsg,82),
									clsAppGlobals.objUIText.GetText(ep.objMsg,81));
								// Advance ready for OK
								if(nResult == enumAddFileResult.ADDED) nGood++;
							}
							else if (nResult != enumAddFileResult.NOTYPES)
							{
								// Advance ready for OK
								nGood++;
							}
						}
						// No usable DLLs: show message 83 and leave the list unchanged.
						if(nGood == 0)
						{
							clsAppGlobals.MsgBox(this, clsAppGlobals.objUIText.GetText(ep.objMsg,83),
								clsAppGlobals.objUIText.GetText(ep.objMsg,81));
							return;
						}

					}
					else
					{
						clsAppGlobals.MsgBox(this, clsAppGlobals.objUIText.GetText(ep.objMsg,83),
							clsAppGlobals.objUIText.GetText(ep.objMsg,81));
						return;
					}
				}
				else
				{
					// Reached after an extraction error or an unsupported extension, so message 83
					// follows that error message.
					clsAppGlobals.MsgBox(this, clsAppGlobals.objUIText.GetText(ep.objMsg,83),
						clsAppGlobals.objUIText.GetText(ep.objMsg,81));
				}
			}
		}

		//*******************************************************************
		// btOK on click
		//*******************************************************************
		private void btOK_Click(object sender, System.EventArgs e)
		{
			// With nothing selected, only message 84 is shown and the form stays open.
			if (this.lstFiles.SelectedItems.Count > 0)
			{
				int nAssemblies = 0;
				// Create Assembly Objects for value storage
				clsAssemblyCopyResult[] objResults = new clsAssemblyCopyResult[this.lstFiles.SelectedItems.Count];
				// Copy file
				for(int i=0; i<this.lstFiles.SelectedItems.Count; i++)
				{
					objResults[i] = new clsAssemblyCopyResult();
					objResults[i].objAssembly = this.lstFiles.SelectedItems[i] as clsTypeAssembly;
					// On a successful copy the registration is pointed at the app folder, its
					// AssemblyID is reset to 0 and the assembly is merged right away.
					if (this.CopyFile(objResults[i]))
					{
						objResults[i].objAssembly.AssemblyReg.SetToAppFolder();
						objResults[i].objAssembly.AssemblyReg.AssemblyID = 0;
						objTypes.MergeAssembly(objResults[i].objAssembly);
						nAssemblies++;
					}
				}
				// Collects the successful records in order; exactly nAssemblies of them have bOK
				// set, because CopyFile returns bOK.
				if(nAssemblies > 0)
				{
					// Merge new types
					clsTypeAssembly[] objAssemblies = new clsTypeAssembly[nAssemblies];
					int j=0;
					for(int i=0; i<objResults.Length; i++)
					{
						if (objResults[i].bOK)
						{
							objAssemblies[j] = objResults[i].objAssembly;
							j++;
						}
					}
					// Save assembly registrations
					if (clsAppGlobals.OnSaveAssemblies != null) clsAppGlobals.OnSaveAssemblies(objAssemblies);
					objTypes.MergeAssemblies(objAssemblies);
				}
				// If any copy failed, dlgCopyResults shows the results; its OK closes this form
				// with Abort and hands back its sListFile, any other answer closes with OK.
				if(nAssemblies < this.lstFiles.SelectedItems.Count)
				{
					// Show what did and didn't happen
					dlgCopyResults dlgCopy = new dlgCopyResults();
					if(dlgCopy.Start(objResults, this) == DialogResult.OK)
					{
						sListFile = dlgCopy.sListFile;
						this.DialogResult = DialogResult.Abort;
					}
					else this.DialogResult = DialogResult.OK;
				}
				else this.DialogResult = DialogResult.OK;
				// Closing also raises the Closing event, which schedules the temp folders for
				// deletion.
				this.Close();
			}
			else clsAppGlobals.MsgBox(this, clsAppGlobals.objUIText.GetText(ep.objMsg,84));
		}

		//*******************************************************************
		// Find temp folder
		//*******************************************************************
		// See if folder is in temp
		private string findTempFolder(string file)
		{
            if (this.sTempFolders != null)
            {
                // Matches the file's own directory, in upper case, against each temp folder
                // exactly, so a DLL in a subfolder of a temp folder gives "" and is treated as an
                // ordinary file.
                file = Path.GetDirectoryName(file);
                file = file.ToUpper();
                for(int i=0; i<sTempFolders.Length; i++)
                {
                    if (file == this.sTempFolders[i].ToUpper()) return this.sTempFolders[i];
                }
            }
			return "";
		}
		//*******************************************************************
		// Copy File
		//*******************************************************************
		private bool CopyFile(clsAssemblyCopyResult objResult)
		{
            objResult.bOK = false;
            objResult.sError = "";
            // Get target file name
            string sDestFolder = AppDomain.CurrentDomain.BaseDirectory;
            string sSourceDll = objResult.objAssembly.Filename;
			string sTemp = findTempFolder(sSourceDll);
			if (sTemp.Length == 0)
			{
				string sFilename = "";
				string sParentFolder = "";
				int nEnd, j;
				nEnd = sSourceDll.Length;
				// The separator is added only in this branch; the XCopy branch passes the base
				// directory unchanged.
				if(sDestFolder[sDestFolder.Length - 1] != '\\' && sDestFolder[sDestFolder.Length - 1] != '/') sDestFolder += "\\";
				// Scans back for the last slash or backslash, e.g. "C:\x\a.dll" gives "a.dll" and
				// "C:\x\"; a path with no separator after index 0 leaves sFilename empty and
				// throws out through btOK_Click.
				for(j=nEnd-1; j>0; j--)
				{
					if(sSourceDll[j] == '\\' || sSourceDll[j] == '/')
					{
						sFilename = sSourceDll.Substring(j+1);
						sParentFolder = sSourceDll.Substring(0, j+1);
						break;
					}
				}
				if(sFilename.Length == 0) throw new Exception("Invalid source DLL file path");
				// A source already in the app folder needs no copy and counts as success.
				if(sParentFolder.ToLower() != sDestFolder.ToLower())
				{
					sDestFolder += sFilename;
					try
					{
						// Overwrites any existing file of that name; a failure is kept in sError
						// for dlgCopyResults.
						File.Copy(sSourceDll, sDestFolder, true);
						objResult.bOK = true;
					}
					catch(Exception e)
					{
						objResult.sError = e.Message;
                        objResult.bOK = false;
					}
				}
				else
				{
					// Same Folder
					objResult.bOK = true;
				}
			}
			else if (this.copiedTempFolders.Contains(sTemp))
			{
				// Folder already copied and installed
				objResult.bOK = true;
			}
			else
			{
				// Copy files from temp folder to App folder
				string sError;
				// Copies the whole extracted folder into the base directory, so companion files
				// from the CAB come along with the DLL.
				objResult.bOK = UtilFiles.XCopy(sTemp, sDestFolder, out sError);
				objResult.sError = sError;

				// Install any .EXE files
				if (objResult.bOK)
				{
					// Recorded first, so further DLLs from this CAB skip the copy and the
					// installers.
					this.copiedTempFolders.Add(sTemp);
					string[] sExeFiles = Directory.GetFiles(sTemp, "*.exe");
					if (sExeFiles != null)
					{
						if (sExeFiles.Length > 0)
						{
							for(int i = 0; i<sExeFiles.Length; i++)
							{
								// Each exe runs without arguments and is waited for, so the dialog
								// stays blocked until every installer exits; msi files below are
								// started the same way.
								Process p = System.Diagnostics.Process.Start(sExeFiles[i], "");
								p.WaitForExit();
							}
						}
					}

					// Install any .msi files
					sExeFiles = Directory.GetFiles(sTemp, "*.msi");
					if (sExeFiles != null)
					{
						if (sExeFiles.Length > 0)
						{
							for(int i = 0; i<sExeFiles.Length; i++)
							{
								Process p = System.Diagnostics.Process.Start(sExeFiles[i], "");
								p.WaitForExit();
							}
						}
					}
				}
			}
			return objResult.bOK;
		}
		//*******************************************************************
		// List index changed
		//*******************************************************************
		private void lstFiles_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// With several items selected, only the item at SelectedIndex has its types listed.
			if(this.lstFiles.SelectedIndex >= 0)
			{
                clsTypeAssembly objAssemblyRec = this.lstFiles.Items[this.lstFiles.SelectedIndex] as clsTypeAssembly;
				this.txtInfo.Text = "Types in this file: ";
                for (int i = 0; i < objAssemblyRec.Count; i++)
                {
                    // Each type entry's ToString is appended with "; " after it, including after
                    // the last one.
                    this.txtInfo.Text += objAssemblyRec[i].ToString();
                    this.txtInfo.Text += "; ";
                }

            }
			// OK stays enabled exactly while at least one file is selected.
			this.btOK.Enabled = this.lstFiles.SelectedItems.Count > 0;
		}

		//******************************************************
		#region IUIText members

		//=========================================================
		// Form_MouseDown
		//=========================================================
		private void dlgAddTypes_MouseDown(object sender, 
			System.Windows.Forms.MouseEventArgs e)
			{
			// See if right button
			if(!clsAppGlobals.RunMode && e.Button == MouseButtons.Right && !clsAppGlobals.objUIText.ReadOnly)
				{
				// Create menu
				IUIText[] objUIForms = new IUIText[1];
				// Only this form is offered to the UI text menu, which opens only outside run mode
				// when texts are editable.
				objUIForms[0] = this;
				ContextMenu cm = clsAppGlobals.objUIText.CreateUIMenu(objUIForms, this);
				cm.Show(this, new Point(e.X, e.Y));
				}
			}

		//*******************************************************************
		// Get IUIText for this form
		//*******************************************************************
		public IUIText[] GetAllUI()
			{
			// This form has a single text subset, itself.
			IUIText[] arrText = new IUIText[1];
			arrText[0] = this as IUIText;
			return arrText;
			}

		//*******************************************************************
		// Set UI Text
		//*******************************************************************
		public void SetUIText(object sender, System.EventArgs e)
			{
			if(!this.IsDisposed)
				{
				// The title comes from this form's subset index 0 and Cancel from the shared forms
				// subset index 3; the other controls get text by their Tag numbers.
				this.Text = clsAppGlobals.objUIText.GetText(this,0);
				this.btCancel.Text = clsAppGlobals.objUIText.GetText(ep.objUIForms,3);
				// Set all tagged items
				clsAppGlobals.objUIText.SetUIText(this);
				}
			}
        //*******************************************************************
        // Subset name
        //*******************************************************************
        public string SubsetName
        {
            get
            {
                // The first default text doubles as the subset name.
                return this.txtUI[0];
            }
        }
        //*******************************************************************
        // Category name
        //*******************************************************************
        public string CategoryName
        {
            get
            {
                return "System";
            }
        }
        //*******************************************************************
        // Number of UI Text in Subset
        //*******************************************************************
        public ushort Count
        {
            get
            {
                // The number of default texts set up in the constructor.
                return (ushort)this.txtUI.Length;
            }
        }

        //*******************************************************************
        // Category ID
        //*******************************************************************
        public ushort CategoryID
        {
            get
            {
                return 0;
            }
        }
        //*******************************************************************
        // Subset ID
        //*******************************************************************
        public ushort SubsetID
        {
            get
            {
                return nSubsetID;
            }
        }


        //*******************************************************************
        // Default Text
        //*******************************************************************
        public string DefaultText(ushort index)
        {
            return this.txtUI[index];
        }
        //*******************************************************************
        // Encoded ID
        //*******************************************************************
        public ushort TextID(ushort index)
        {
            // Adds the IDs and the index, e.g. index 2 gives 0 + 2 + 1390 = 1392; the ushort cast
            // wraps any sum above 65535.
            return (ushort)(((IUIText)this).CategoryID + index + ((IUIText)this).SubsetID);
        }
        #endregion
        //******************************************************
        //=========================================================
        // Form is being closed, delete temporary copyl folders
        //=========================================================
        private void dlgAddTypes_Closing(object sender, System.ComponentModel.CancelEventArgs e)
			{
			if(this.sTempFolders != null)
				{
				for(int i=0; i<this.sTempFolders.Length; i++)
					{
					// Runs on every close path, including Cancel and btOK_Click's Close.
					UtilFiles.ScheduleDelDirs(this.sTempFolders[i]);
					}
				}
			}
		}
	//******************************************************
	#region Class clsAssemblyCopyResult
	// Class for assembly copy results
	public class clsAssemblyCopyResult 
		{
		//==========================================================
		#region Public members
		//==========================================================
		public clsTypeAssembly objAssembly = null;
		/// <summary>
		/// Starts as true, but CopyFile sets it to false before each copy.
		/// </summary>
		public bool bOK = true;
		public string sError = "";
		#endregion
		//==========================================================
		// Constructor
		//==========================================================
		public clsAssemblyCopyResult()
			{
			}
		//==========================================================
		// ToString
		//==========================================================
		public override string ToString() 
			{
			if(this.objAssembly == null) return "";
			// Joins the path and the error text, so a result without an error still ends in "| ".
			string sReturn = this.objAssembly.Filename + "| " + this.sError;
			return sReturn;
			}
		}
	#endregion
	}
