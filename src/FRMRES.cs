/*
 * Builds a fixed form titled "Resources" that holds 35 picture boxes at hard-coded locations. Each
 * box loads its image from the resources embedded for FRMRES under a key of the form "<box
 * name>.Image". Every box except picPropertyArray auto-sizes to its image, while picPropertyArray
 * stretches its image into 40 by 32. The form has no event handlers and stays out of the taskbar.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Summary description for Resources.
	/// </summary>
	public class FRMRES : System.Windows.Forms.Form
	{
		/// <summary>
		/// InitializeComponent creates each of these boxes, sets its image and position, and adds
		/// it to Controls; none of them takes part in the tab order.
		/// </summary>
		private System.Windows.Forms.PictureBox picForm;
		private System.Windows.Forms.PictureBox picColor;
		private System.Windows.Forms.PictureBox picPointer;
		private System.Windows.Forms.PictureBox picDropDown;
		private System.Windows.Forms.PictureBox picAction;
		private System.Windows.Forms.PictureBox picDelete;
		private System.Windows.Forms.PictureBox picMenu;
		private System.Windows.Forms.PictureBox picTxt;
		private System.Windows.Forms.PictureBox picToolbar;
		private System.Windows.Forms.PictureBox picTable;
		private System.Windows.Forms.PictureBox picConnect;
		private System.Windows.Forms.PictureBox picSave;
		private System.Windows.Forms.PictureBox picDateTime;
		private System.Windows.Forms.PictureBox picQuery;
		private System.Windows.Forms.PictureBox picDBTR;
		private System.Windows.Forms.PictureBox picPivotTable;
		private System.Windows.Forms.PictureBox picNew;
		private System.Windows.Forms.PictureBox picSP;
		private System.Windows.Forms.PictureBox picFTP;
		private System.Windows.Forms.PictureBox picHotspots;
		private System.Windows.Forms.PictureBox picDBUpdator;
		private System.Windows.Forms.PictureBox picTray;
		private System.Windows.Forms.PictureBox picCfg;
		private System.Windows.Forms.PictureBox picFolder;
		private System.Windows.Forms.PictureBox picString;
		private System.Windows.Forms.PictureBox picQryFilter;
		private System.Windows.Forms.PictureBox picPropertyArray;
		private System.Windows.Forms.PictureBox picPerformerArray;
		private System.Windows.Forms.PictureBox picActArray;
		private System.Windows.Forms.PictureBox picArray;
		private System.Windows.Forms.PictureBox picGroupBox;
		private System.Windows.Forms.PictureBox picMenuItem;
		private System.Windows.Forms.PictureBox picLoopWhile;
		private System.Windows.Forms.PictureBox picLoopFor;
		private System.Windows.Forms.PictureBox picSwitch;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FRMRES()
		{
			// Layout is suspended while the boxes are configured and resumed only after all of
			// them have been added to the form.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Nothing here assigns components, so it stays null and this branch is skipped.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base call disposes the child picture boxes along with the form.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
			this.picForm = new System.Windows.Forms.PictureBox();
			this.picColor = new System.Windows.Forms.PictureBox();
			this.picPointer = new System.Windows.Forms.PictureBox();
			this.picDropDown = new System.Windows.Forms.PictureBox();
			this.picAction = new System.Windows.Forms.PictureBox();
			this.picDelete = new System.Windows.Forms.PictureBox();
			this.picMenu = new System.Windows.Forms.PictureBox();
			this.picTxt = new System.Windows.Forms.PictureBox();
			this.picToolbar = new System.Windows.Forms.PictureBox();
			this.picTable = new System.Windows.Forms.PictureBox();
			this.picConnect = new System.Windows.Forms.PictureBox();
			this.picSave = new System.Windows.Forms.PictureBox();
			this.picDateTime = new System.Windows.Forms.PictureBox();
			this.picQuery = new System.Windows.Forms.PictureBox();
			this.picDBTR = new System.Windows.Forms.PictureBox();
			this.picPivotTable = new System.Windows.Forms.PictureBox();
			this.picNew = new System.Windows.Forms.PictureBox();
			this.picSP = new System.Windows.Forms.PictureBox();
			this.picFTP = new System.Windows.Forms.PictureBox();
			this.picHotspots = new System.Windows.Forms.PictureBox();
			this.picDBUpdator = new System.Windows.Forms.PictureBox();
			this.picTray = new System.Windows.Forms.PictureBox();
			this.picCfg = new System.Windows.Forms.PictureBox();
			this.picFolder = new System.Windows.Forms.PictureBox();
			this.picString = new System.Windows.Forms.PictureBox();
			this.picQryFilter = new System.Windows.Forms.PictureBox();
			this.picPropertyArray = new System.Windows.Forms.PictureBox();
			this.picPerformerArray = new System.Windows.Forms.PictureBox();
			this.picActArray = new System.Windows.Forms.PictureBox();
			this.picArray = new System.Windows.Forms.PictureBox();
			this.picGroupBox = new System.Windows.Forms.PictureBox();
			this.picMenuItem = new System.Windows.Forms.PictureBox();
			this.picLoopWhile = new System.Windows.Forms.PictureBox();
			this.picLoopFor = new System.Windows.Forms.PictureBox();
			this.picSwitch = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// picForm
			// 
			this.picForm.Image = ((System.Drawing.Image)(resources.GetObject("picForm.Image")));
			this.picForm.Location = new System.Drawing.Point(8, 16);
			this.picForm.Name = "picForm";
			this.picForm.Size = new System.Drawing.Size(32, 32);
			this.picForm.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picForm.TabIndex = 0;
			this.picForm.TabStop = false;
			// 
			// picColor
			// 
			this.picColor.Image = ((System.Drawing.Image)(resources.GetObject("picColor.Image")));
			this.picColor.Location = new System.Drawing.Point(8, 48);
			this.picColor.Name = "picColor";
			this.picColor.Size = new System.Drawing.Size(11, 11);
			this.picColor.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picColor.TabIndex = 1;
			this.picColor.TabStop = false;
			// 
			// picPointer
			// 
			this.picPointer.Image = ((System.Drawing.Image)(resources.GetObject("picPointer.Image")));
			this.picPointer.Location = new System.Drawing.Point(24, 80);
			this.picPointer.Name = "picPointer";
			this.picPointer.Size = new System.Drawing.Size(17, 20);
			this.picPointer.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picPointer.TabIndex = 2;
			this.picPointer.TabStop = false;
			// 
			// picDropDown
			// 
			this.picDropDown.Image = ((System.Drawing.Image)(resources.GetObject("picDropDown.Image")));
			this.picDropDown.Location = new System.Drawing.Point(136, 72);
			this.picDropDown.Name = "picDropDown";
			this.picDropDown.Size = new System.Drawing.Size(11, 11);
			this.picDropDown.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picDropDown.TabIndex = 0;
			this.picDropDown.TabStop = false;
			// 
			// picAction
			// 
			this.picAction.Image = ((System.Drawing.Image)(resources.GetObject("picAction.Image")));
			this.picAction.Location = new System.Drawing.Point(192, 136);
			this.picAction.Name = "picAction";
			this.picAction.Size = new System.Drawing.Size(10, 10);
			this.picAction.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picAction.TabIndex = 4;
			this.picAction.TabStop = false;
			// 
			// picDelete
			// 
			this.picDelete.Image = ((System.Drawing.Image)(resources.GetObject("picDelete.Image")));
			this.picDelete.Location = new System.Drawing.Point(192, 176);
			this.picDelete.Name = "picDelete";
			this.picDelete.Size = new System.Drawing.Size(11, 11);
			this.picDelete.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picDelete.TabIndex = 5;
			this.picDelete.TabStop = false;
			// 
			// picMenu
			// 
			this.picMenu.Image = ((System.Drawing.Image)(resources.GetObject("picMenu.Image")));
			this.picMenu.Location = new System.Drawing.Point(24, 120);
			this.picMenu.Name = "picMenu";
			this.picMenu.Size = new System.Drawing.Size(19, 18);
			this.picMenu.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picMenu.TabIndex = 6;
			this.picMenu.TabStop = false;
			// 
			// picTxt
			// 
			this.picTxt.Image = ((System.Drawing.Image)(resources.GetObject("picTxt.Image")));
			this.picTxt.Location = new System.Drawing.Point(224, 112);
			this.picTxt.Name = "picTxt";
			this.picTxt.Size = new System.Drawing.Size(17, 18);
			this.picTxt.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picTxt.TabIndex = 8;
			this.picTxt.TabStop = false;
			// 
			// picToolbar
			// 
			this.picToolbar.Image = ((System.Drawing.Image)(resources.GetObject("picToolbar.Image")));
			this.picToolbar.Location = new System.Drawing.Point(48, 24);
			this.picToolbar.Name = "picToolbar";
			this.picToolbar.Size = new System.Drawing.Size(22, 17);
			this.picToolbar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picToolbar.TabIndex = 9;
			this.picToolbar.TabStop = false;
			// 
			// picTable
			// 
			this.picTable.Image = ((System.Drawing.Image)(resources.GetObject("picTable.Image")));
			this.picTable.Location = new System.Drawing.Point(208, 40);
			this.picTable.Name = "picTable";
			this.picTable.Size = new System.Drawing.Size(19, 17);
			this.picTable.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picTable.TabIndex = 10;
			this.picTable.TabStop = false;
			// 
			// picConnect
			// 
			this.picConnect.Image = ((System.Drawing.Image)(resources.GetObject("picConnect.Image")));
			this.picConnect.Location = new System.Drawing.Point(96, 16);
			this.picConnect.Name = "picConnect";
			this.picConnect.Size = new System.Drawing.Size(16, 16);
			this.picConnect.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picConnect.TabIndex = 11;
			this.picConnect.TabStop = false;
			// 
			// picSave
			// 
			this.picSave.Image = ((System.Drawing.Image)(resources.GetObject("picSave.Image")));
			this.picSave.Location = new System.Drawing.Point(56, 152);
			this.picSave.Name = "picSave";
			this.picSave.Size = new System.Drawing.Size(15, 11);
			this.picSave.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picSave.TabIndex = 12;
			this.picSave.TabStop = false;
			// 
			// picDateTime
			// 
			this.picDateTime.Image = ((System.Drawing.Image)(resources.GetObject("picDateTime.Image")));
			this.picDateTime.Location = new System.Drawing.Point(144, 152);
			this.picDateTime.Name = "picDateTime";
			this.picDateTime.Size = new System.Drawing.Size(16, 17);
			this.picDateTime.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picDateTime.TabIndex = 13;
			this.picDateTime.TabStop = false;
			// 
			// picQuery
			// 
			this.picQuery.Image = ((System.Drawing.Image)(resources.GetObject("picQuery.Image")));
			this.picQuery.Location = new System.Drawing.Point(88, 176);
			this.picQuery.Name = "picQuery";
			this.picQuery.Size = new System.Drawing.Size(16, 16);
			this.picQuery.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picQuery.TabIndex = 14;
			this.picQuery.TabStop = false;
			// 
			// picDBTR
			// 
			this.picDBTR.Image = ((System.Drawing.Image)(resources.GetObject("picDBTR.Image")));
			this.picDBTR.Location = new System.Drawing.Point(16, 192);
			this.picDBTR.Name = "picDBTR";
			this.picDBTR.Size = new System.Drawing.Size(16, 16);
			this.picDBTR.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picDBTR.TabIndex = 15;
			this.picDBTR.TabStop = false;
			// 
			// picPivotTable
			// 
			this.picPivotTable.Image = ((System.Drawing.Image)(resources.GetObject("picPivotTable.Image")));
			this.picPivotTable.Location = new System.Drawing.Point(136, 24);
			this.picPivotTable.Name = "picPivotTable";
			this.picPivotTable.Size = new System.Drawing.Size(19, 17);
			this.picPivotTable.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picPivotTable.TabIndex = 16;
			this.picPivotTable.TabStop = false;
			// 
			// picNew
			// 
			this.picNew.Image = ((System.Drawing.Image)(resources.GetObject("picNew.Image")));
			this.picNew.Location = new System.Drawing.Point(48, 56);
			this.picNew.Name = "picNew";
			this.picNew.Size = new System.Drawing.Size(16, 16);
			this.picNew.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picNew.TabIndex = 17;
			this.picNew.TabStop = false;
			// 
			// picSP
			// 
			this.picSP.Image = ((System.Drawing.Image)(resources.GetObject("picSP.Image")));
			this.picSP.Location = new System.Drawing.Point(72, 88);
			this.picSP.Name = "picSP";
			this.picSP.Size = new System.Drawing.Size(20, 18);
			this.picSP.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picSP.TabIndex = 18;
			this.picSP.TabStop = false;
			// 
			// picFTP
			// 
			this.picFTP.Image = ((System.Drawing.Image)(resources.GetObject("picFTP.Image")));
			this.picFTP.Location = new System.Drawing.Point(120, 192);
			this.picFTP.Name = "picFTP";
			this.picFTP.Size = new System.Drawing.Size(32, 32);
			this.picFTP.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picFTP.TabIndex = 20;
			this.picFTP.TabStop = false;
			// 
			// picHotspots
			// 
			this.picHotspots.Image = ((System.Drawing.Image)(resources.GetObject("picHotspots.Image")));
			this.picHotspots.Location = new System.Drawing.Point(56, 200);
			this.picHotspots.Name = "picHotspots";
			this.picHotspots.Size = new System.Drawing.Size(16, 16);
			this.picHotspots.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picHotspots.TabIndex = 21;
			this.picHotspots.TabStop = false;
			// 
			// picDBUpdator
			// 
			this.picDBUpdator.Image = ((System.Drawing.Image)(resources.GetObject("picDBUpdator.Image")));
			this.picDBUpdator.Location = new System.Drawing.Point(208, 200);
			this.picDBUpdator.Name = "picDBUpdator";
			this.picDBUpdator.Size = new System.Drawing.Size(16, 16);
			this.picDBUpdator.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picDBUpdator.TabIndex = 22;
			this.picDBUpdator.TabStop = false;
			// 
			// picTray
			// 
			this.picTray.Image = ((System.Drawing.Image)(resources.GetObject("picTray.Image")));
			this.picTray.Location = new System.Drawing.Point(208, 96);
			this.picTray.Name = "picTray";
			this.picTray.Size = new System.Drawing.Size(14, 13);
			this.picTray.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picTray.TabIndex = 23;
			this.picTray.TabStop = false;
			// 
			// picCfg
			// 
			this.picCfg.Image = ((System.Drawing.Image)(resources.GetObject("picCfg.Image")));
			this.picCfg.Location = new System.Drawing.Point(192, 16);
			this.picCfg.Name = "picCfg";
			this.picCfg.Size = new System.Drawing.Size(16, 16);
			this.picCfg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picCfg.TabIndex = 24;
			this.picCfg.TabStop = false;
			// 
			// picFolder
			// 
			this.picFolder.Image = ((System.Drawing.Image)(resources.GetObject("picFolder.Image")));
			this.picFolder.Location = new System.Drawing.Point(216, 152);
			this.picFolder.Name = "picFolder";
			this.picFolder.Size = new System.Drawing.Size(18, 15);
			this.picFolder.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picFolder.TabIndex = 25;
			this.picFolder.TabStop = false;
			// 
			// picString
			// 
			this.picString.Image = ((System.Drawing.Image)(resources.GetObject("picString.Image")));
			this.picString.Location = new System.Drawing.Point(120, 110);
			this.picString.Name = "picString";
			this.picString.Size = new System.Drawing.Size(28, 12);
			this.picString.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picString.TabIndex = 26;
			this.picString.TabStop = false;
			// 
			// picQryFilter
			// 
			this.picQryFilter.Image = ((System.Drawing.Image)(resources.GetObject("picQryFilter.Image")));
			this.picQryFilter.Location = new System.Drawing.Point(88, 128);
			this.picQryFilter.Name = "picQryFilter";
			this.picQryFilter.Size = new System.Drawing.Size(32, 32);
			this.picQryFilter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picQryFilter.TabIndex = 27;
			this.picQryFilter.TabStop = false;
			// 
			// picPropertyArray
			// 
			this.picPropertyArray.Image = ((System.Drawing.Image)(resources.GetObject("picPropertyArray.Image")));
			this.picPropertyArray.Location = new System.Drawing.Point(112, 240);
			this.picPropertyArray.Name = "picPropertyArray";
			this.picPropertyArray.Size = new System.Drawing.Size(40, 32);
			this.picPropertyArray.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picPropertyArray.TabIndex = 30;
			this.picPropertyArray.TabStop = false;
			// 
			// picPerformerArray
			// 
			this.picPerformerArray.Image = ((System.Drawing.Image)(resources.GetObject("picPerformerArray.Image")));
			this.picPerformerArray.Location = new System.Drawing.Point(152, 280);
			this.picPerformerArray.Name = "picPerformerArray";
			this.picPerformerArray.Size = new System.Drawing.Size(16, 16);
			this.picPerformerArray.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picPerformerArray.TabIndex = 31;
			this.picPerformerArray.TabStop = false;
			// 
			// picActArray
			// 
			this.picActArray.Image = ((System.Drawing.Image)(resources.GetObject("picActArray.Image")));
			this.picActArray.Location = new System.Drawing.Point(88, 272);
			this.picActArray.Name = "picActArray";
			this.picActArray.Size = new System.Drawing.Size(34, 37);
			this.picActArray.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picActArray.TabIndex = 32;
			this.picActArray.TabStop = false;
			// 
			// picArray
			// 
			this.picArray.Image = ((System.Drawing.Image)(resources.GetObject("picArray.Image")));
			this.picArray.Location = new System.Drawing.Point(56, 256);
			this.picArray.Name = "picArray";
			this.picArray.Size = new System.Drawing.Size(16, 16);
			this.picArray.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picArray.TabIndex = 33;
			this.picArray.TabStop = false;
			// 
			// picGroupBox
			// 
			this.picGroupBox.Image = ((System.Drawing.Image)(resources.GetObject("picGroupBox.Image")));
			this.picGroupBox.Location = new System.Drawing.Point(168, 48);
			this.picGroupBox.Name = "picGroupBox";
			this.picGroupBox.Size = new System.Drawing.Size(18, 17);
			this.picGroupBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picGroupBox.TabIndex = 34;
			this.picGroupBox.TabStop = false;
			// 
			// picMenuItem
			// 
			this.picMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("picMenuItem.Image")));
			this.picMenuItem.Location = new System.Drawing.Point(200, 256);
			this.picMenuItem.Name = "picMenuItem";
			this.picMenuItem.Size = new System.Drawing.Size(16, 16);
			this.picMenuItem.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picMenuItem.TabIndex = 35;
			this.picMenuItem.TabStop = false;
			// 
			// picLoopWhile
			// 
			this.picLoopWhile.Image = ((System.Drawing.Image)(resources.GetObject("picLoopWhile.Image")));
			this.picLoopWhile.Location = new System.Drawing.Point(256, 224);
			this.picLoopWhile.Name = "picLoopWhile";
			this.picLoopWhile.Size = new System.Drawing.Size(16, 16);
			this.picLoopWhile.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picLoopWhile.TabIndex = 36;
			this.picLoopWhile.TabStop = false;
			// 
			// picLoopFor
			// 
			this.picLoopFor.Image = ((System.Drawing.Image)(resources.GetObject("picLoopFor.Image")));
			this.picLoopFor.Location = new System.Drawing.Point(256, 248);
			this.picLoopFor.Name = "picLoopFor";
			this.picLoopFor.Size = new System.Drawing.Size(16, 16);
			this.picLoopFor.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picLoopFor.TabIndex = 37;
			this.picLoopFor.TabStop = false;
			// 
			// picSwitch
			// 
			this.picSwitch.Image = ((System.Drawing.Image)(resources.GetObject("picSwitch.Image")));
			this.picSwitch.Location = new System.Drawing.Point(248, 272);
			this.picSwitch.Name = "picSwitch";
			this.picSwitch.Size = new System.Drawing.Size(16, 16);
			this.picSwitch.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picSwitch.TabIndex = 38;
			this.picSwitch.TabStop = false;
			// 
			// FRMRES
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(288, 334);
			this.Controls.Add(this.picSwitch);
			this.Controls.Add(this.picLoopFor);
			this.Controls.Add(this.picLoopWhile);
			this.Controls.Add(this.picMenuItem);
			this.Controls.Add(this.picGroupBox);
			this.Controls.Add(this.picPerformerArray);
			this.Controls.Add(this.picActArray);
			this.Controls.Add(this.picArray);
			this.Controls.Add(this.picPropertyArray);
			this.Controls.Add(this.picQryFilter);
			this.Controls.Add(this.picString);
			this.Controls.Add(this.picFolder);
			this.Controls.Add(this.picCfg);
			this.Controls.Add(this.picTray);
			this.Controls.Add(this.picDBUpdator);
			this.Controls.Add(this.picHotspots);
			this.Controls.Add(this.picFTP);
			this.Controls.Add(this.picSP);
			this.Controls.Add(this.picNew);
			this.Controls.Add(this.picPivotTable);
			this.Controls.Add(this.picDBTR);
			this.Controls.Add(this.picQuery);
			this.Controls.Add(this.picDateTime);
			this.Controls.Add(this.picSave);
			this.Controls.Add(this.picConnect);
			this.Controls.Add(this.picTable);
			this.Controls.Add(this.picToolbar);
			this.Controls.Add(this.picTxt);
			this.Controls.Add(this.picMenu);
			this.Controls.Add(this.picDelete);
			this.Controls.Add(this.picAction);
			this.Controls.Add(this.picDropDown);
			this.Controls.Add(this.picPointer);
			this.Controls.Add(this.picColor);
			this.Controls.Add(this.picForm);
			this.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FRMRES";
			this.ShowInTaskbar = false;
			this.Text = "Resources";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
