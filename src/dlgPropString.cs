/*
 * Edits a text template and the list of bracketed fields it uses. LoadData copies a
 * clsTextTemplate into the list and text box. Search Fields rebuilds the list from the text. OK
 * writes list and text back into objRet, creating one if none was given. Captions come from the UI
 * text tables in the constructor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Text template properties.
	/// </summary>
	public class dlgPropString: System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtTemplate;
		private System.Windows.Forms.GroupBox Fields;
		private System.Windows.Forms.ListBox lstFields;
		private System.Windows.Forms.Button btFields;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Button btDelete;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Holds the template given to LoadData, or the one created on OK when none was given.
		/// </summary>
		public clsTextTemplate objRet = null;

		public dlgPropString()
		{
			InitializeComponent();

			// Replaces the designer captions with texts 0 to 4 of the objUIdlgPropMath table; OK
			// and Cancel take theirs from a separate table.
			this.Text = clsAppGlobals.objUIText.GetText(clsTextMaker.objUIdlgPropMath,(ushort) 0);
			this.Fields.Text = clsAppGlobals.objUIText.GetText(clsTextMaker.objUIdlgPropMath,(ushort) 1);
			this.btFields.Text = clsAppGlobals.objUIText.GetText(clsTextMaker.objUIdlgPropMath,(ushort) 2);
			this.btDelete.Text = clsAppGlobals.objUIText.GetText(clsTextMaker.objUIdlgPropMath,(ushort) 3);
			this.label1.Text = clsAppGlobals.objUIText.GetText(clsTextMaker.objUIdlgPropMath,(ushort) 4);
			this.btOK.Text = clsAppGlobals.objUIText.GetText(ep.objUIForms,(ushort) 2);
			this.btCancel.Text = clsAppGlobals.objUIText.GetText(ep.objUIForms,(ushort) 3);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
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
		private void InitializeComponent()
		{
			this.txtTemplate = new System.Windows.Forms.TextBox();
			this.Fields = new System.Windows.Forms.GroupBox();
			this.lstFields = new System.Windows.Forms.ListBox();
			this.btFields = new System.Windows.Forms.Button();
			this.btDelete = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.Fields.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtTemplate
			// 
			this.txtTemplate.Location = new System.Drawing.Point(8, 104);
			this.txtTemplate.Multiline = true;
			this.txtTemplate.Name = "txtTemplate";
			this.txtTemplate.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtTemplate.Size = new System.Drawing.Size(400, 168);
			this.txtTemplate.TabIndex = 0;
			this.txtTemplate.Text = "";
			// 
			// Fields
			// 
			this.Fields.Controls.Add(this.lstFields);
			this.Fields.Location = new System.Drawing.Point(8, 8);
			this.Fields.Name = "Fields";
			this.Fields.Size = new System.Drawing.Size(200, 88);
			this.Fields.TabIndex = 1;
			this.Fields.TabStop = false;
			this.Fields.Text = "Fields";
			// 
			// lstFields
			// 
			this.lstFields.Location = new System.Drawing.Point(8, 16);
			this.lstFields.Name = "lstFields";
			this.lstFields.Size = new System.Drawing.Size(184, 69);
			this.lstFields.TabIndex = 0;
			// 
			// btFields
			// 
			this.btFields.Location = new System.Drawing.Point(216, 16);
			this.btFields.Name = "btFields";
			this.btFields.Size = new System.Drawing.Size(104, 23);
			this.btFields.TabIndex = 2;
			this.btFields.Text = "Search Fields";
			this.btFields.Click += new System.EventHandler(this.btFields_Click);
			// 
			// btDelete
			// 
			this.btDelete.Location = new System.Drawing.Point(216, 40);
			this.btDelete.Name = "btDelete";
			this.btDelete.Size = new System.Drawing.Size(104, 23);
			this.btDelete.TabIndex = 3;
			this.btDelete.Text = "Delete Field";
			this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
			// 
			// btOK
			// 
			this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOK.Location = new System.Drawing.Point(344, 16);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(64, 23);
			this.btOK.TabIndex = 4;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(344, 40);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(64, 23);
			this.btCancel.TabIndex = 5;
			this.btCancel.Text = "Cancel";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(216, 72);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(184, 24);
			this.label1.TabIndex = 6;
			this.label1.Text = "A string enclosed by [ and ] is taken as a field.";
			// 
			// dlgPropString
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(426, 280);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btDelete);
			this.Controls.Add(this.btFields);
			this.Controls.Add(this.Fields);
			this.Controls.Add(this.txtTemplate);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgPropString";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Text template builder";
			this.Resize += new System.EventHandler(this.dlgPropString_Resize);
			this.Fields.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public void LoadData(clsTextTemplate obj)
		{
			objRet = obj;
			// Clears first, so a null template or a second call leaves no stale entries.
			this.lstFields.Items.Clear();
			this.txtTemplate.Text = "";
			if (objRet != null)
			{
				if (objRet.fields != null)
				{
					for (int i=0;i<objRet.fields.Length;i++)
						this.lstFields.Items.Add(objRet.fields[i]);
				}
				if (objRet.template != null)
				{
					this.txtTemplate.Text = objRet.template;
				}


			}
		}
		private void btDelete_Click(object sender, System.EventArgs e)
		{
			// Removes only the selected entry; with no selection nothing happens.
			if (this.lstFields.SelectedIndex >= 0)
				this.lstFields.Items.RemoveAt(this.lstFields.SelectedIndex);
		}
		private void btFields_Click(object sender, System.EventArgs e)
		{
			// Rebuilds the list from scratch, so entries removed by hand come back if their
			// brackets remain in the text.
			this.lstFields.Items.Clear();

			char c;
			string s = "";
			string text = this.txtTemplate.Text;
			// State 0 scans for '['; state 1 collects characters up to ']'. A '[' inside brackets
			// is collected as text, and an unclosed bracket at the end adds nothing.
			int state = 0;

			for (int i=0;i<text.Length;i++)
			{
				if (state == 0)
				{
					if (text[i] == '[')
					{
						s = "";
						state = 1;
					}
				}
				else if (state == 1)
				{
					if (text[i] == ']')
					{
						if (s.Length > 0)
						{
							// The name is trimmed, rewrapped and added only if no equal entry
							// exists. Example: "[ name ], [name] and []" yields a single "[name]";
							// empty brackets are skipped.
							s = "[" + s.Trim() + "]";
							for (int j=0;j<this.lstFields.Items.Count;j++)
								if (s.CompareTo(this.lstFields.Items[j].ToString()) == 0)
								{
									s = "";
									break;
								}
							if (s.Length > 0)
								this.lstFields.Items.Add(s);
						}
						state = 0;
					}
					else
					{
						c = text[i];
						s += c;
					}
				}
			}
		}
		private void btOK_Click(object sender, System.EventArgs e)
		{
			if (this.objRet == null)
				this.objRet = new clsTextTemplate();
			// An empty list is stored as null rather than an empty array.
			if (this.lstFields.Items.Count <= 0)
				this.objRet.fields = null;
			else
			{
				this.objRet.fields = new string[this.lstFields.Items.Count];
				for (int i=0;i<this.lstFields.Items.Count;i++)
					this.objRet.fields[i] = this.lstFields.Items[i].ToString();
			}
			this.objRet.template = this.txtTemplate.Text;
			// btOK's DialogResult is OK, so a modal caller sees OK after this Close.
			Close();
		}
		private void dlgPropString_Resize(object sender, System.EventArgs e)
		{
			// Keeps equal margins on the left and right, equal to the box's Left, and 3 pixels
			// below; sizes that would not stay positive are skipped.
			if (this.ClientSize.Width - this.txtTemplate.Left*2 > 0)
				this.txtTemplate.Width = this.ClientSize.Width - this.txtTemplate.Left*2;
			if (this.ClientSize.Height - this.txtTemplate.Top - 3 > 0)
				this.txtTemplate.Height = this.ClientSize.Height - this.txtTemplate.Top - 3;
		}
	}
}
