/*
 * Lets the user build a bitmask of animation flags by ticking check boxes, and hands it back
 * through the public uFlag field. Call LoadData before showing the dialog: it seeds uFlag, forces
 * exactly one of the hide and activate bits from its ForHide argument, and ticks the matching
 * boxes. After that, each CheckedChanged handler sets or clears its own bit, so uFlag and the
 * boxes stay in step. OK sets DialogResult to OK, while Cancel leaves uFlag holding whatever bits
 * were toggled before cancelling.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Summary description for dlgAnimate.
	/// </summary>
	public class dlgAnimate : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox chkAW_HOR_POSITIVE;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.CheckBox chkAW_CENTER;
		private System.Windows.Forms.CheckBox chkAW_SLIDE;
		private System.Windows.Forms.CheckBox chkHide;
		private System.Windows.Forms.CheckBox chkAW_BLEND;
		private System.Windows.Forms.CheckBox chkAW_ACTIVATE;
		private System.Windows.Forms.CheckBox chkAW_HOR_NEGATIVE;
		private System.Windows.Forms.CheckBox chkAW_VER_POSITIVE;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.CheckBox chkAW_VER_NEGATIVE;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Result bitmask read by the caller after the dialog closes; it holds only the bits
		/// defined below plus any extra bits passed into LoadData.
		/// </summary>
		public uint uFlag = 0;
		/// <summary>
		/// Each constant is a single distinct bit, so flags combine with | and are removed with
		/// &amp; ~ without touching the others.
		/// </summary>
		private const uint AW_HOR_POSITIVE=0x00000001;
		private const uint AW_HOR_NEGATIVE=0x00000002;
		private const uint AW_VER_POSITIVE=0x00000004;
		private const uint AW_VER_NEGATIVE=0x00000008;
		private const uint AW_CENTER=0x00000010;
		private const uint AW_HIDE=0x00010000;
		private const uint AW_ACTIVATE=0x00020000;
		private const uint AW_SLIDE=0x00040000;
		private const uint AW_BLEND=0x00080000;

		public dlgAnimate()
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
			this.chkAW_HOR_POSITIVE = new System.Windows.Forms.CheckBox();
			this.btOK = new System.Windows.Forms.Button();
			this.chkAW_CENTER = new System.Windows.Forms.CheckBox();
			this.chkAW_SLIDE = new System.Windows.Forms.CheckBox();
			this.chkHide = new System.Windows.Forms.CheckBox();
			this.chkAW_BLEND = new System.Windows.Forms.CheckBox();
			this.chkAW_ACTIVATE = new System.Windows.Forms.CheckBox();
			this.chkAW_HOR_NEGATIVE = new System.Windows.Forms.CheckBox();
			this.chkAW_VER_POSITIVE = new System.Windows.Forms.CheckBox();
			this.btCancel = new System.Windows.Forms.Button();
			this.chkAW_VER_NEGATIVE = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// chkAW_HOR_POSITIVE
			// 
			this.chkAW_HOR_POSITIVE.Location = new System.Drawing.Point(24, 184);
			this.chkAW_HOR_POSITIVE.Name = "chkAW_HOR_POSITIVE";
			this.chkAW_HOR_POSITIVE.Size = new System.Drawing.Size(528, 32);
			this.chkAW_HOR_POSITIVE.TabIndex = 0;
			this.chkAW_HOR_POSITIVE.Text = "Animates the window from left to right. This flag can be used with roll or slide" +
				" animation. It is ignored when used with CENTER or BLEND.";
			this.chkAW_HOR_POSITIVE.CheckedChanged += new System.EventHandler(this.chkAW_HOR_POSITIVE_CheckedChanged);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(216, 368);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 1;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// chkAW_CENTER
			// 
			this.chkAW_CENTER.Location = new System.Drawing.Point(24, 96);
			this.chkAW_CENTER.Name = "chkAW_CENTER";
			this.chkAW_CENTER.Size = new System.Drawing.Size(520, 32);
			this.chkAW_CENTER.TabIndex = 2;
			this.chkAW_CENTER.Text = "CENTER. Makes the window appear to collapse inward if HIDE is used or expand outw" +
				"ard if the AW_HIDE is not used. The various direction flags have no effect. ";
			this.chkAW_CENTER.CheckedChanged += new System.EventHandler(this.chkAW_CENTER_CheckedChanged);
			// 
			// chkAW_SLIDE
			// 
			this.chkAW_SLIDE.Location = new System.Drawing.Point(24, 48);
			this.chkAW_SLIDE.Name = "chkAW_SLIDE";
			this.chkAW_SLIDE.Size = new System.Drawing.Size(528, 40);
			this.chkAW_SLIDE.TabIndex = 3;
			this.chkAW_SLIDE.Text = "SLIDE. Uses slide animation. By default, roll animation is used. This flag is ign" +
				"ored when used with CENTER. ";
			this.chkAW_SLIDE.CheckedChanged += new System.EventHandler(this.chkAW_SLIDE_CheckedChanged);
			// 
			// chkHide
			// 
			this.chkHide.Enabled = false;
			this.chkHide.Location = new System.Drawing.Point(24, 16);
			this.chkHide.Name = "chkHide";
			this.chkHide.TabIndex = 4;
			this.chkHide.Text = "Hide";
			this.chkHide.CheckedChanged += new System.EventHandler(this.chkHide_CheckedChanged);
			// 
			// chkAW_BLEND
			// 
			this.chkAW_BLEND.Location = new System.Drawing.Point(24, 136);
			this.chkAW_BLEND.Name = "chkAW_BLEND";
			this.chkAW_BLEND.Size = new System.Drawing.Size(528, 40);
			this.chkAW_BLEND.TabIndex = 5;
			this.chkAW_BLEND.Text = "BLEND. Uses a fade effect. This flag can be used only if the page is a top-level" +
				" window. ";
			this.chkAW_BLEND.CheckedChanged += new System.EventHandler(this.chkAW_BLEND_CheckedChanged);
			// 
			// chkAW_ACTIVATE
			// 
			this.chkAW_ACTIVATE.Enabled = false;
			this.chkAW_ACTIVATE.Location = new System.Drawing.Point(168, 16);
			this.chkAW_ACTIVATE.Name = "chkAW_ACTIVATE";
			this.chkAW_ACTIVATE.Size = new System.Drawing.Size(344, 24);
			this.chkAW_ACTIVATE.TabIndex = 6;
			this.chkAW_ACTIVATE.Text = "Activates the window. Do not use this value with HIDE. ";
			this.chkAW_ACTIVATE.CheckedChanged += new System.EventHandler(this.chkAW_ACTIVATE_CheckedChanged);
			// 
			// chkAW_HOR_NEGATIVE
			// 
			this.chkAW_HOR_NEGATIVE.Location = new System.Drawing.Point(24, 224);
			this.chkAW_HOR_NEGATIVE.Name = "chkAW_HOR_NEGATIVE";
			this.chkAW_HOR_NEGATIVE.Size = new System.Drawing.Size(528, 40);
			this.chkAW_HOR_NEGATIVE.TabIndex = 7;
			this.chkAW_HOR_NEGATIVE.Text = "Animates the window from right to left. This flag can be used with roll or slide" +
				" animation. It is ignored when used with CENTER or BLEND.";
			this.chkAW_HOR_NEGATIVE.CheckedChanged += new System.EventHandler(this.chkAW_HOR_NEGATIVE_CheckedChanged);
			// 
			// chkAW_VER_POSITIVE
			// 
			this.chkAW_VER_POSITIVE.Location = new System.Drawing.Point(24, 272);
			this.chkAW_VER_POSITIVE.Name = "chkAW_VER_POSITIVE";
			this.chkAW_VER_POSITIVE.Size = new System.Drawing.Size(528, 40);
			this.chkAW_VER_POSITIVE.TabIndex = 8;
			this.chkAW_VER_POSITIVE.Text = "Animates the window from top to bottom. This flag can be used with roll or slide" +
				" animation. It is ignored when used with CENTER or BLEND. ";
			this.chkAW_VER_POSITIVE.CheckedChanged += new System.EventHandler(this.chkAW_VER_POSITIVE_CheckedChanged);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(304, 368);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 9;
			this.btCancel.Text = "Cancel";
			// 
			// chkAW_VER_NEGATIVE
			// 
			this.chkAW_VER_NEGATIVE.Location = new System.Drawing.Point(24, 320);
			this.chkAW_VER_NEGATIVE.Name = "chkAW_VER_NEGATIVE";
			this.chkAW_VER_NEGATIVE.Size = new System.Drawing.Size(528, 40);
			this.chkAW_VER_NEGATIVE.TabIndex = 10;
			this.chkAW_VER_NEGATIVE.Text = "Animates the window from bottom to top. This flag can be used with roll or slide" +
				" animation. It is ignored when used with CENTER or BLEND. ";
			this.chkAW_VER_NEGATIVE.CheckedChanged += new System.EventHandler(this.chkAW_VER_NEGATIVE_CheckedChanged);
			// 
			// dlgAnimate
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(594, 400);
			this.Controls.Add(this.chkAW_VER_NEGATIVE);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.chkAW_VER_POSITIVE);
			this.Controls.Add(this.chkAW_HOR_NEGATIVE);
			this.Controls.Add(this.chkAW_ACTIVATE);
			this.Controls.Add(this.chkAW_BLEND);
			this.Controls.Add(this.chkHide);
			this.Controls.Add(this.chkAW_SLIDE);
			this.Controls.Add(this.chkAW_CENTER);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.chkAW_HOR_POSITIVE);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgAnimate";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Animation Choices";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Every check box handler follows this pattern: a tick ORs its bit into uFlag and an
		/// untick masks it out, leaving all other bits as they were.
		/// </summary>
		private void chkAW_HOR_POSITIVE_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chkAW_HOR_POSITIVE.Checked)
			{
				uFlag |= AW_HOR_POSITIVE ;
			}
			else
			{
				// For example, uFlag 0x00040001 & ~0x00000001 gives 0x00040000, so slide stays
				// set.
				uFlag &= (~AW_HOR_POSITIVE) ;
			}
		}

		/// <summary>
		/// DialogResult is set before Close so a ShowDialog caller sees OK; the Cancel button gets
		/// Cancel from its designer-set DialogResult.
		/// </summary>
		private void btOK_Click(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		private void chkAW_CENTER_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chkAW_CENTER.Checked)
			{
				uFlag |= AW_CENTER ;
			}
			else
			{
				uFlag &= (~AW_CENTER) ;
			}
		}

		private void chkAW_SLIDE_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chkAW_SLIDE.Checked)
			{
				uFlag |= AW_SLIDE ;
			}
			else
			{
				uFlag &= (~AW_SLIDE) ;
			}
		}

		/// <summary>
		/// The Hide and Activate boxes are disabled in the designer, so in practice only LoadData
		/// changes them and this handler just mirrors that into uFlag.
		/// </summary>
		private void chkHide_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chkHide.Checked)
			{
				uFlag |= AW_HIDE ;
			}
			else
			{
				uFlag &= (~AW_HIDE) ;
			}
		}

		private void chkAW_BLEND_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chkAW_BLEND.Checked)
			{
				uFlag |= AW_BLEND ;
			}
			else
			{
				uFlag &= (~AW_BLEND) ;
			}
		}

		private void chkAW_ACTIVATE_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chkAW_ACTIVATE.Checked)
			{
				uFlag |= AW_ACTIVATE ;
			}
			else
			{
				uFlag &= (~AW_ACTIVATE) ;
			}
		}

		private void chkAW_HOR_NEGATIVE_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chkAW_HOR_NEGATIVE.Checked)
			{
				uFlag |= AW_HOR_NEGATIVE ;
			}
			else
			{
				uFlag &= (~AW_HOR_NEGATIVE) ;
			}
		}

		private void chkAW_VER_NEGATIVE_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chkAW_VER_NEGATIVE.Checked)
			{
				uFlag |= AW_VER_NEGATIVE ;
			}
			else
			{
				uFlag &= (~AW_VER_NEGATIVE) ;
			}
		}

		private void chkAW_VER_POSITIVE_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chkAW_VER_POSITIVE.Checked)
			{
				uFlag |= AW_VER_POSITIVE ;
			}
			else
			{
				uFlag &= (~AW_VER_POSITIVE) ;
			}
		}
		/// <summary>
		/// Copies flag, then forces the direction: hiding sets the hide bit and clears activate,
		/// showing does the reverse. Example: flag 0x00040001 with ForHide true gives 0x00050001,
		/// which ticks left-to-right, slide and Hide.
		/// </summary>
		public void LoadData(uint flag,bool ForHide)
		{
			uFlag = flag ;
			if (ForHide)
			{
				uFlag |= AW_HIDE ;
				uFlag &= (~AW_ACTIVATE) ;
			}
			else
			{
				uFlag &= ~AW_HIDE;
				uFlag |= AW_ACTIVATE ;
			}

			// Setting Checked raises CheckedChanged only when the value changes, and the handlers
			// then write the same bit already in uFlag, so these lines do not alter it.
			chkAW_HOR_POSITIVE.Checked = ((uFlag & AW_HOR_POSITIVE) != 0);
			chkAW_HOR_NEGATIVE.Checked = ((uFlag & AW_HOR_NEGATIVE) != 0);
			chkAW_VER_POSITIVE.Checked = ((uFlag & AW_VER_POSITIVE) != 0);
			chkAW_VER_NEGATIVE.Checked = ((uFlag & AW_VER_NEGATIVE) != 0);
			chkAW_CENTER.Checked = ((uFlag & AW_CENTER) != 0);
			chkHide.Checked = ((uFlag & AW_HIDE) != 0);
			chkAW_ACTIVATE.Checked = ((uFlag & AW_ACTIVATE) != 0);
			chkAW_SLIDE.Checked = ((uFlag & AW_SLIDE) != 0);
			chkAW_BLEND.Checked = ((uFlag & AW_BLEND) != 0);
		}
	}
}
