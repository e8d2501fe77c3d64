using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits the print page attributes: the paper size (a standard one or a custom width and
	/// height in millimetres), the unit of measure and whether the print size is kept.
	/// </summary>
	public class dlgPageAttrs : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblSize;
		private System.Windows.Forms.Label lblWidth;
		private System.Windows.Forms.Label lblHeight;
		private System.Windows.Forms.Label lblUnit;
		private System.Windows.Forms.ComboBox cmbSize;
		private System.Windows.Forms.NumericUpDown numWidth;
		private System.Windows.Forms.NumericUpDown numHeight;
		private System.Windows.Forms.ComboBox cmbUnit;
		private System.Windows.Forms.CheckBox chkKeepPrintSize;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Stays null unless OK is pressed. Then it is a new PageAttrs.
		/// </summary>
		public PageAttrs objRet = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgPageAttrs()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			foreach (enumPA_size s in Enum.GetValues(typeof(enumPA_size)))
			{
				cmbSize.Items.Add(s);
			}
			foreach (enumPA_unit u in Enum.GetValues(typeof(enumPA_unit)))
			{
				cmbUnit.Items.Add(u);
			}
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
			this.lblSize = new System.Windows.Forms.Label();
			this.lblWidth = new System.Windows.Forms.Label();
			this.lblHeight = new System.Windows.Forms.Label();
			this.lblUnit = new System.Windows.Forms.Label();
			this.cmbSize = new System.Windows.Forms.ComboBox();
			this.numWidth = new System.Windows.Forms.NumericUpDown();
			this.numHeight = new System.Windows.Forms.NumericUpDown();
			this.cmbUnit = new System.Windows.Forms.ComboBox();
			this.chkKeepPrintSize = new System.Windows.Forms.CheckBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numHeight)).BeginInit();
			this.SuspendLayout();
			// 
			// lblSize
			// 
			this.lblSize.Location = new System.Drawing.Point(16, 18);
			this.lblSize.Name = "lblSize";
			this.lblSize.Size = new System.Drawing.Size(96, 16);
			this.lblSize.TabIndex = 0;
			this.lblSize.Text = "Paper size:";
			// 
			// cmbSize
			// 
			this.cmbSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSize.Location = new System.Drawing.Point(120, 16);
			this.cmbSize.MaxDropDownItems = 16;
			this.cmbSize.Name = "cmbSize";
			this.cmbSize.Size = new System.Drawing.Size(112, 21);
			this.cmbSize.TabIndex = 1;
			this.cmbSize.SelectedIndexChanged += new System.EventHandler(this.cmbSize_SelectedIndexChanged);
			// 
			// lblWidth
			// 
			this.lblWidth.Location = new System.Drawing.Point(16, 50);
			this.lblWidth.Name = "lblWidth";
			this.lblWidth.Size = new System.Drawing.Size(96, 16);
			this.lblWidth.TabIndex = 2;
			this.lblWidth.Text = "Width (mm):";
			// 
			// numWidth
			// 
			this.numWidth.Location = new System.Drawing.Point(120, 48);
			this.numWidth.Maximum = new decimal(10000);
			this.numWidth.Minimum = new decimal(1);
			this.numWidth.Name = "numWidth";
			this.numWidth.Size = new System.Drawing.Size(112, 20);
			this.numWidth.TabIndex = 3;
			this.numWidth.Value = new decimal(210);
			// 
			// lblHeight
			// 
			this.lblHeight.Location = new System.Drawing.Point(16, 80);
			this.lblHeight.Name = "lblHeight";
			this.lblHeight.Size = new System.Drawing.Size(96, 16);
			this.lblHeight.TabIndex = 4;
			this.lblHeight.Text = "Height (mm):";
			// 
			// numHeight
			// 
			this.numHeight.Location = new System.Drawing.Point(120, 78);
			this.numHeight.Maximum = new decimal(10000);
			this.numHeight.Minimum = new decimal(1);
			this.numHeight.Name = "numHeight";
			this.numHeight.Size = new System.Drawing.Size(112, 20);
			this.numHeight.TabIndex = 5;
			this.numHeight.Value = new decimal(297);
			// 
			// lblUnit
			// 
			this.lblUnit.Location = new System.Drawing.Point(16, 112);
			this.lblUnit.Name = "lblUnit";
			this.lblUnit.Size = new System.Drawing.Size(96, 16);
			this.lblUnit.TabIndex = 6;
			this.lblUnit.Text = "Unit:";
			// 
			// cmbUnit
			// 
			this.cmbUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbUnit.Location = new System.Drawing.Point(120, 110);
			this.cmbUnit.Name = "cmbUnit";
			this.cmbUnit.Size = new System.Drawing.Size(112, 21);
			this.cmbUnit.TabIndex = 7;
			// 
			// chkKeepPrintSize
			// 
			this.chkKeepPrintSize.Location = new System.Drawing.Point(16, 142);
			this.chkKeepPrintSize.Name = "chkKeepPrintSize";
			this.chkKeepPrintSize.Size = new System.Drawing.Size(216, 20);
			this.chkKeepPrintSize.TabIndex = 8;
			this.chkKeepPrintSize.Text = "Keep print size";
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(76, 176);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 9;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(158, 176);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 10;
			this.btCancel.Text = "Cancel";
			// 
			// dlgPageAttrs
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(250, 212);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.chkKeepPrintSize);
			this.Controls.Add(this.cmbUnit);
			this.Controls.Add(this.lblUnit);
			this.Controls.Add(this.numHeight);
			this.Controls.Add(this.lblHeight);
			this.Controls.Add(this.numWidth);
			this.Controls.Add(this.lblWidth);
			this.Controls.Add(this.cmbSize);
			this.Controls.Add(this.lblSize);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgPageAttrs";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Page Size";
			((System.ComponentModel.ISupportInitialize)(this.numWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numHeight)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// For a custom size the stored width and height are shown; for a standard size its own.
		/// </summary>
		public void LoadData(PageAttrs pa)
		{
			cmbUnit.SelectedItem = pa.Unit;
			chkKeepPrintSize.Checked = pa.KeepPrintSize;
			cmbSize.SelectedItem = pa.PageSize;
			SetNum(numWidth, pa.PageWidth);
			SetNum(numHeight, pa.PageHeight);
		}

		private void SetNum(NumericUpDown num, double n)
		{
			num.Value = Math.Max(num.Minimum, Math.Min(num.Maximum, (decimal)n));
		}

		private void cmbSize_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			bool bCustom = cmbSize.SelectedItem != null && (enumPA_size)cmbSize.SelectedItem == enumPA_size.Custom;
			numWidth.Enabled = bCustom;
			numHeight.Enabled = bCustom;
			if (!bCustom && cmbSize.SelectedItem != null)
			{
				// A standard size shows its fixed measures.
				PageAttrs pa = new PageAttrs();
				pa.PageSize = (enumPA_size)cmbSize.SelectedItem;
				SetNum(numWidth, pa.PageWidth);
				SetNum(numHeight, pa.PageHeight);
			}
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			PageAttrs pa = new PageAttrs();
			pa.Unit = (enumPA_unit)cmbUnit.SelectedItem;
			pa.PageSize = (enumPA_size)cmbSize.SelectedItem;
			// The setters store only for a custom size; a standard size ignores them.
			pa.PageWidth = (double)numWidth.Value;
			pa.PageHeight = (double)numHeight.Value;
			pa.KeepPrintSize = chkKeepPrintSize.Checked;
			objRet = pa;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
