/*
 * Lists the entries of a caller-supplied ListDictionary as checked items for the user to confirm.
 * When the dialog closes, the key of every unticked entry is removed from that same dictionary, so
 * the caller reads the outcome from its own object. The dialog has no control box, and OK is its
 * only button.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Specialized;

namespace CyvoLix {
	/// <summary>
	/// Summary description for dlgAskDistFiles.
	/// </summary>
	public class dlgAskDistFiles : System.Windows.Forms.Form {
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblOwner;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckedListBox checkedListBox1;
		private System.Windows.Forms.Button btFinish;
		private System.Windows.Forms.TextBox txtFile;
		/// <summary>
		/// Same dictionary object the caller passed to LoadData; Closing removes entries from it.
		/// </summary>
		private ListDictionary files;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgAskDistFiles() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			label2.Text = clsAppGlobals.objUIText.GetText(EPConfig.objMsg, 0);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.label1 = new System.Windows.Forms.Label();
			this.lblOwner = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
			this.btFinish = new System.Windows.Forms.Button();
			this.txtFile = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(74, 23);
			this.label1.TabIndex = 0;
			this.label1.Tag = "1";
			this.label1.Text = "Owner:";
			// 
			// lblOwner
			// 
			this.lblOwner.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblOwner.Location = new System.Drawing.Point(111, 21);
			this.lblOwner.Name = "lblOwner";
			this.lblOwner.Size = new System.Drawing.Size(495, 23);
			this.lblOwner.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.label2.Location = new System.Drawing.Point(26, 59);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(541, 23);
			this.label2.TabIndex = 2;
			this.label2.Tag = "2";
			this.label2.Text = "Do you want to distribute following files?";
			// 
			// checkedListBox1
			// 
			this.checkedListBox1.Location = new System.Drawing.Point(26, 102);
			this.checkedListBox1.Name = "checkedListBox1";
			this.checkedListBox1.Size = new System.Drawing.Size(586, 169);
			this.checkedListBox1.TabIndex = 3;
			this.checkedListBox1.SelectedIndexChanged += new System.EventHandler(this.checkedListBox1_SelectedIndexChanged);
			// 
			// btFinish
			// 
			this.btFinish.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btFinish.Location = new System.Drawing.Point(260, 341);
			this.btFinish.Name = "btFinish";
			this.btFinish.TabIndex = 4;
			this.btFinish.Text = "OK";
			// 
			// txtFile
			// 
			this.txtFile.Location = new System.Drawing.Point(25, 276);
			this.txtFile.Multiline = true;
			this.txtFile.Name = "txtFile";
			this.txtFile.ReadOnly = true;
			this.txtFile.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtFile.Size = new System.Drawing.Size(584, 46);
			this.txtFile.TabIndex = 5;
			this.txtFile.Text = "";
			// 
			// dlgAskDistFiles
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(639, 379);
			this.ControlBox = false;
			this.Controls.Add(this.txtFile);
			this.Controls.Add(this.btFinish);
			this.Controls.Add(this.checkedListBox1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lblOwner);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgAskDistFiles";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "File Distributions";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.dlgAskDistFiles_Closing);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Returns false when the dictionary has no entries, so the caller can skip showing an
		/// empty dialog. Every entry starts out ticked.
		/// </summary>
		public bool LoadData(ListDictionary dist , string fileOwner) {
			files = dist;
			DictionaryEntry e;
			IDictionaryEnumerator en = files.GetEnumerator();
			while (en.MoveNext()) {
				e = (DictionaryEntry) en.Current;
				checkedListBox1.Items.Add(new FileEntry(e) , CheckState.Checked);
			}
			lblOwner.Text = fileOwner ;
			return checkedListBox1.Items.Count>0;
		}

		private void dlgAskDistFiles_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			//Remove unchecked items.
			int i = checkedListBox1.Items.Count ;
			for (int j=0;j<i;j++) {
				if (checkedListBox1.GetItemChecked(j) == false) {
					FileEntry file = checkedListBox1.Items[j] as FileEntry ;
					// The loop walks list box indices rather than the dictionary, so removing keys
					// here does not disturb the enumeration.
					files.Remove(file.entry.Key) ;
				}
			}
		}

		private void checkedListBox1_SelectedIndexChanged(object sender, System.EventArgs e) {
			int i = checkedListBox1.SelectedIndex ;
			// Shows the selected entry's value text, which can be long, in the scrolling read-only
			// box.
			if (i>=0) txtFile.Text = checkedListBox1.Items[i].ToString() ;
		}
	}

	/// <summary>
	/// Wraps one dictionary entry so the list box displays its value while the key stays available
	/// for removal.
	/// </summary>
	public class FileEntry {
		public DictionaryEntry entry;
		public bool IsChecked=true;
		public FileEntry(DictionaryEntry f) {
			entry = f;
		}
		/// <summary>
		/// A null value shows as an empty string.
		/// </summary>
		public override string ToString() {
			if (entry.Value != null) {
				return entry.Value.ToString();
			}
			return "";
		}
	}
}
