using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Picks a key test: a range of keys, from and to inclusive, and the Ctrl, Shift and Alt keys
	/// that must be held with it.
	/// </summary>
	public class dlgIndexerKeyTest : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblFrom;
		private System.Windows.Forms.Label lblTo;
		private System.Windows.Forms.ComboBox cmbFrom;
		private System.Windows.Forms.ComboBox cmbTo;
		private System.Windows.Forms.CheckBox chkControl;
		private System.Windows.Forms.CheckBox chkShift;
		private System.Windows.Forms.CheckBox chkAlt;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Stays null unless OK is pressed. Then it is a new KeyTest.
		/// </summary>
		public object objRet = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgIndexerKeyTest()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Key codes only, each value once, in code order; names that share a value (Enter
			// and Return) show under one of them.
			ArrayList keys = new ArrayList();
			foreach (Keys k in Enum.GetValues(typeof(Keys)))
			{
				if (k != Keys.None && (k & Keys.Modifiers) == 0 && k != Keys.KeyCode && !keys.Contains(k))
				{
					keys.Add(k);
				}
			}
			keys.Sort();
			cmbFrom.Items.AddRange(keys.ToArray());
			cmbTo.Items.AddRange(keys.ToArray());
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
			this.lblFrom = new System.Windows.Forms.Label();
			this.lblTo = new System.Windows.Forms.Label();
			this.cmbFrom = new System.Windows.Forms.ComboBox();
			this.cmbTo = new System.Windows.Forms.ComboBox();
			this.chkControl = new System.Windows.Forms.CheckBox();
			this.chkShift = new System.Windows.Forms.CheckBox();
			this.chkAlt = new System.Windows.Forms.CheckBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblFrom
			// 
			this.lblFrom.Location = new System.Drawing.Point(16, 18);
			this.lblFrom.Name = "lblFrom";
			this.lblFrom.Size = new System.Drawing.Size(64, 16);
			this.lblFrom.TabIndex = 0;
			this.lblFrom.Text = "From key:";
			// 
			// cmbFrom
			// 
			this.cmbFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbFrom.Location = new System.Drawing.Point(84, 16);
			this.cmbFrom.MaxDropDownItems = 16;
			this.cmbFrom.Name = "cmbFrom";
			this.cmbFrom.Size = new System.Drawing.Size(140, 21);
			this.cmbFrom.TabIndex = 1;
			// 
			// lblTo
			// 
			this.lblTo.Location = new System.Drawing.Point(16, 50);
			this.lblTo.Name = "lblTo";
			this.lblTo.Size = new System.Drawing.Size(64, 16);
			this.lblTo.TabIndex = 2;
			this.lblTo.Text = "To key:";
			// 
			// cmbTo
			// 
			this.cmbTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbTo.Location = new System.Drawing.Point(84, 48);
			this.cmbTo.MaxDropDownItems = 16;
			this.cmbTo.Name = "cmbTo";
			this.cmbTo.Size = new System.Drawing.Size(140, 21);
			this.cmbTo.TabIndex = 3;
			// 
			// chkControl
			// 
			this.chkControl.Location = new System.Drawing.Point(16, 84);
			this.chkControl.Name = "chkControl";
			this.chkControl.Size = new System.Drawing.Size(64, 20);
			this.chkControl.TabIndex = 4;
			this.chkControl.Text = "Ctrl";
			// 
			// chkShift
			// 
			this.chkShift.Location = new System.Drawing.Point(88, 84);
			this.chkShift.Name = "chkShift";
			this.chkShift.Size = new System.Drawing.Size(64, 20);
			this.chkShift.TabIndex = 5;
			this.chkShift.Text = "Shift";
			// 
			// chkAlt
			// 
			this.chkAlt.Location = new System.Drawing.Point(160, 84);
			this.chkAlt.Name = "chkAlt";
			this.chkAlt.Size = new System.Drawing.Size(64, 20);
			this.chkAlt.TabIndex = 6;
			this.chkAlt.Text = "Alt";
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(68, 118);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 7;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(150, 118);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 8;
			this.btCancel.Text = "Cancel";
			// 
			// dlgIndexerKeyTest
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(242, 154);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.chkAlt);
			this.Controls.Add(this.chkShift);
			this.Controls.Add(this.chkControl);
			this.Controls.Add(this.cmbTo);
			this.Controls.Add(this.lblTo);
			this.Controls.Add(this.cmbFrom);
			this.Controls.Add(this.lblFrom);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgIndexerKeyTest";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Key Test";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// A null test shows the KeyTest defaults, A to Z with no modifiers.
		/// </summary>
		public void Loaddata(KeyTest kt)
		{
			if (kt == null)
			{
				kt = new KeyTest();
			}
			cmbFrom.SelectedItem = kt.keyStart;
			cmbTo.SelectedItem = kt.keyEnd;
			chkControl.Checked = kt.Control;
			chkShift.Checked = kt.Shift;
			chkAlt.Checked = kt.Alt;
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			if (cmbFrom.SelectedItem == null || cmbTo.SelectedItem == null)
			{
				clsAppGlobals.MsgBox(this, "Select the first and the last key of the range.");
				return;
			}
			KeyTest kt = new KeyTest();
			kt.keyStart = (Keys)cmbFrom.SelectedItem;
			kt.keyEnd = (Keys)cmbTo.SelectedItem;
			// The test compares key codes, so a range given backwards is turned around.
			if (kt.keyEnd < kt.keyStart)
			{
				Keys k = kt.keyStart;
				kt.keyStart = kt.keyEnd;
				kt.keyEnd = k;
			}
			kt.Control = chkControl.Checked;
			kt.Shift = chkShift.Checked;
			kt.Alt = chkAlt.Checked;
			objRet = kt;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
