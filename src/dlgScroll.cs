using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits scroll settings: on/off, the margin and the minimum scroll size.
	/// </summary>
	public class dlgScroll : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox chkEnabled;
		private System.Windows.Forms.Label lblMargin;
		private System.Windows.Forms.Label lblMinSize;
		private System.Windows.Forms.Label lblW;
		private System.Windows.Forms.Label lblH;
		private System.Windows.Forms.NumericUpDown numMarginW;
		private System.Windows.Forms.NumericUpDown numMarginH;
		private System.Windows.Forms.NumericUpDown numMinW;
		private System.Windows.Forms.NumericUpDown numMinH;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Stays null unless OK is pressed. Then it is a new property holding the edited settings.
		/// </summary>
		public clsPropScroll obj = null;
		private IPerformer objOwner = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgScroll()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
			this.chkEnabled = new System.Windows.Forms.CheckBox();
			this.lblMargin = new System.Windows.Forms.Label();
			this.lblMinSize = new System.Windows.Forms.Label();
			this.lblW = new System.Windows.Forms.Label();
			this.lblH = new System.Windows.Forms.Label();
			this.numMarginW = new System.Windows.Forms.NumericUpDown();
			this.numMarginH = new System.Windows.Forms.NumericUpDown();
			this.numMinW = new System.Windows.Forms.NumericUpDown();
			this.numMinH = new System.Windows.Forms.NumericUpDown();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numMarginW)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMarginH)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMinW)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMinH)).BeginInit();
			this.SuspendLayout();
			// 
			// chkEnabled
			// 
			this.chkEnabled.Location = new System.Drawing.Point(16, 12);
			this.chkEnabled.Name = "chkEnabled";
			this.chkEnabled.Size = new System.Drawing.Size(200, 20);
			this.chkEnabled.TabIndex = 0;
			this.chkEnabled.Text = "Scrolling enabled";
			// 
			// lblW
			// 
			this.lblW.Location = new System.Drawing.Point(104, 40);
			this.lblW.Name = "lblW";
			this.lblW.Size = new System.Drawing.Size(72, 16);
			this.lblW.TabIndex = 1;
			this.lblW.Text = "Width";
			// 
			// lblH
			// 
			this.lblH.Location = new System.Drawing.Point(184, 40);
			this.lblH.Name = "lblH";
			this.lblH.Size = new System.Drawing.Size(72, 16);
			this.lblH.TabIndex = 2;
			this.lblH.Text = "Height";
			// 
			// lblMargin
			// 
			this.lblMargin.Location = new System.Drawing.Point(16, 62);
			this.lblMargin.Name = "lblMargin";
			this.lblMargin.Size = new System.Drawing.Size(84, 16);
			this.lblMargin.TabIndex = 3;
			this.lblMargin.Text = "Margin:";
			// 
			// numMarginW
			// 
			this.numMarginW.Location = new System.Drawing.Point(104, 60);
			this.numMarginW.Maximum = new decimal(100000);
			this.numMarginW.Name = "numMarginW";
			this.numMarginW.Size = new System.Drawing.Size(72, 20);
			this.numMarginW.TabIndex = 4;
			// 
			// numMarginH
			// 
			this.numMarginH.Location = new System.Drawing.Point(184, 60);
			this.numMarginH.Maximum = new decimal(100000);
			this.numMarginH.Name = "numMarginH";
			this.numMarginH.Size = new System.Drawing.Size(72, 20);
			this.numMarginH.TabIndex = 5;
			// 
			// lblMinSize
			// 
			this.lblMinSize.Location = new System.Drawing.Point(16, 92);
			this.lblMinSize.Name = "lblMinSize";
			this.lblMinSize.Size = new System.Drawing.Size(84, 16);
			this.lblMinSize.TabIndex = 6;
			this.lblMinSize.Text = "Minimum size:";
			// 
			// numMinW
			// 
			this.numMinW.Location = new System.Drawing.Point(104, 90);
			this.numMinW.Maximum = new decimal(100000);
			this.numMinW.Name = "numMinW";
			this.numMinW.Size = new System.Drawing.Size(72, 20);
			this.numMinW.TabIndex = 7;
			// 
			// numMinH
			// 
			this.numMinH.Location = new System.Drawing.Point(184, 90);
			this.numMinH.Maximum = new decimal(100000);
			this.numMinH.Name = "numMinH";
			this.numMinH.Size = new System.Drawing.Size(72, 20);
			this.numMinH.TabIndex = 8;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(100, 128);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 9;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(184, 128);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 10;
			this.btCancel.Text = "Cancel";
			// 
			// dlgScroll
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(274, 164);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.numMinH);
			this.Controls.Add(this.numMinW);
			this.Controls.Add(this.lblMinSize);
			this.Controls.Add(this.numMarginH);
			this.Controls.Add(this.numMarginW);
			this.Controls.Add(this.lblMargin);
			this.Controls.Add(this.lblH);
			this.Controls.Add(this.lblW);
			this.Controls.Add(this.chkEnabled);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgScroll";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Scroll";
			((System.ComponentModel.ISupportInitialize)(this.numMarginW)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMarginH)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMinW)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMinH)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// A null property or one holding no clsScroll shows scrolling off with zero sizes.
		/// </summary>
		public void LoadData(clsPropScroll p)
		{
			clsScroll scr = null;
			if (p != null)
			{
				objOwner = p.owner;
				scr = p.getValue() as clsScroll;
			}
			if (scr != null)
			{
				chkEnabled.Checked = scr.bEnabled;
				SetNum(numMarginW, scr.Margin.Width);
				SetNum(numMarginH, scr.Margin.Height);
				SetNum(numMinW, scr.MinSize.Width);
				SetNum(numMinH, scr.MinSize.Height);
			}
		}

		private void SetNum(NumericUpDown num, int n)
		{
			num.Value = Math.Max(num.Minimum, Math.Min(num.Maximum, n));
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			clsScroll scr = new clsScroll();
			scr.bEnabled = chkEnabled.Checked;
			scr.Margin = new Size((int)numMarginW.Value, (int)numMarginH.Value);
			scr.MinSize = new Size((int)numMinW.Value, (int)numMinH.Value);
			obj = new clsPropScroll(scr);
			// The caller replaces its property with this one, so it keeps the old one's owner.
			obj.owner = objOwner;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
