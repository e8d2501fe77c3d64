using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits the colour conditions of each field: for every field a list of conditions, each with
	/// a logic expression and the text colour, back colour and font used when it holds. The first
	/// condition that holds wins, so the list order is the priority.
	/// </summary>
	public class dlgFieldColorList : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblFields;
		private System.Windows.Forms.ListBox lstFields;
		private System.Windows.Forms.Label lblConds;
		private System.Windows.Forms.ListBox lstConds;
		private System.Windows.Forms.Button btAdd;
		private System.Windows.Forms.Button btDelete;
		private System.Windows.Forms.Button btUp;
		private System.Windows.Forms.Button btDown;
		private CyvoLix.LogicExpCtrl logicExp;
		private System.Windows.Forms.Button btColor;
		private System.Windows.Forms.Button btBkColor;
		private System.Windows.Forms.Button btFont;
		private System.Windows.Forms.Button btDefault;
		private System.Windows.Forms.Label lblSample;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Looks used where a condition leaves its colour or font unset, and for the sample.
		/// </summary>
		public Color defColor = SystemColors.WindowText;
		public Color defBKColor = SystemColors.Window;
		public Font defFont = Control.DefaultFont;
		/// <summary>
		/// Stays null unless OK is pressed. Then it is the edited copy of the loaded list.
		/// </summary>
		public FieldColorList objRet = null;
		private FieldColorList objData = null;
		private ColorCondition curCond = null;
		private System.ComponentModel.Container components = null;

		public dlgFieldColorList()
		{
			InitializeComponent();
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
		private void InitializeComponent()
		{
			this.lblFields = new System.Windows.Forms.Label();
			this.lstFields = new System.Windows.Forms.ListBox();
			this.lblConds = new System.Windows.Forms.Label();
			this.lstConds = new System.Windows.Forms.ListBox();
			this.btAdd = new System.Windows.Forms.Button();
			this.btDelete = new System.Windows.Forms.Button();
			this.btUp = new System.Windows.Forms.Button();
			this.btDown = new System.Windows.Forms.Button();
			this.logicExp = new CyvoLix.LogicExpCtrl();
			this.btColor = new System.Windows.Forms.Button();
			this.btBkColor = new System.Windows.Forms.Button();
			this.btFont = new System.Windows.Forms.Button();
			this.btDefault = new System.Windows.Forms.Button();
			this.lblSample = new System.Windows.Forms.Label();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblFields
			// 
			this.lblFields.Location = new System.Drawing.Point(12, 8);
			this.lblFields.Name = "lblFields";
			this.lblFields.Size = new System.Drawing.Size(140, 16);
			this.lblFields.TabIndex = 0;
			this.lblFields.Text = "Fields:";
			// 
			// lstFields
			// 
			this.lstFields.Location = new System.Drawing.Point(12, 26);
			this.lstFields.Name = "lstFields";
			this.lstFields.Size = new System.Drawing.Size(140, 329);
			this.lstFields.TabIndex = 1;
			this.lstFields.SelectedIndexChanged += new System.EventHandler(this.lstFields_SelectedIndexChanged);
			// 
			// lblConds
			// 
			this.lblConds.Location = new System.Drawing.Point(164, 8);
			this.lblConds.Name = "lblConds";
			this.lblConds.Size = new System.Drawing.Size(200, 16);
			this.lblConds.TabIndex = 2;
			this.lblConds.Text = "Conditions (first that holds is used):";
			// 
			// lstConds
			// 
			this.lstConds.Location = new System.Drawing.Point(164, 26);
			this.lstConds.Name = "lstConds";
			this.lstConds.Size = new System.Drawing.Size(200, 108);
			this.lstConds.TabIndex = 3;
			this.lstConds.SelectedIndexChanged += new System.EventHandler(this.lstConds_SelectedIndexChanged);
			// 
			// btAdd
			// 
			this.btAdd.Location = new System.Drawing.Point(376, 26);
			this.btAdd.Name = "btAdd";
			this.btAdd.TabIndex = 4;
			this.btAdd.Text = "Add";
			this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
			// 
			// btDelete
			// 
			this.btDelete.Location = new System.Drawing.Point(376, 54);
			this.btDelete.Name = "btDelete";
			this.btDelete.TabIndex = 5;
			this.btDelete.Text = "Delete";
			this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
			// 
			// btUp
			// 
			this.btUp.Location = new System.Drawing.Point(376, 82);
			this.btUp.Name = "btUp";
			this.btUp.TabIndex = 6;
			this.btUp.Text = "Up";
			this.btUp.Click += new System.EventHandler(this.btUp_Click);
			// 
			// btDown
			// 
			this.btDown.Location = new System.Drawing.Point(376, 110);
			this.btDown.Name = "btDown";
			this.btDown.TabIndex = 7;
			this.btDown.Text = "Down";
			this.btDown.Click += new System.EventHandler(this.btDown_Click);
			// 
			// logicExp
			// 
			this.logicExp.Location = new System.Drawing.Point(164, 144);
			this.logicExp.Name = "logicExp";
			this.logicExp.Size = new System.Drawing.Size(287, 120);
			this.logicExp.TabIndex = 8;
			// 
			// btColor
			// 
			this.btColor.Location = new System.Drawing.Point(164, 274);
			this.btColor.Name = "btColor";
			this.btColor.Size = new System.Drawing.Size(80, 23);
			this.btColor.TabIndex = 9;
			this.btColor.Text = "Text Color...";
			this.btColor.Click += new System.EventHandler(this.btColor_Click);
			// 
			// btBkColor
			// 
			this.btBkColor.Location = new System.Drawing.Point(250, 274);
			this.btBkColor.Name = "btBkColor";
			this.btBkColor.Size = new System.Drawing.Size(80, 23);
			this.btBkColor.TabIndex = 10;
			this.btBkColor.Text = "Back Color...";
			this.btBkColor.Click += new System.EventHandler(this.btBkColor_Click);
			// 
			// btFont
			// 
			this.btFont.Location = new System.Drawing.Point(336, 274);
			this.btFont.Name = "btFont";
			this.btFont.Size = new System.Drawing.Size(55, 23);
			this.btFont.TabIndex = 11;
			this.btFont.Text = "Font...";
			this.btFont.Click += new System.EventHandler(this.btFont_Click);
			// 
			// btDefault
			// 
			this.btDefault.Location = new System.Drawing.Point(396, 274);
			this.btDefault.Name = "btDefault";
			this.btDefault.Size = new System.Drawing.Size(55, 23);
			this.btDefault.TabIndex = 12;
			this.btDefault.Text = "Default";
			this.btDefault.Click += new System.EventHandler(this.btDefault_Click);
			// 
			// lblSample
			// 
			this.lblSample.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblSample.Location = new System.Drawing.Point(164, 306);
			this.lblSample.Name = "lblSample";
			this.lblSample.Size = new System.Drawing.Size(287, 49);
			this.lblSample.TabIndex = 13;
			this.lblSample.Text = "Sample 123";
			this.lblSample.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(295, 366);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 14;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(376, 366);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 15;
			this.btCancel.Text = "Cancel";
			// 
			// dlgFieldColorList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(464, 400);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.lblSample);
			this.Controls.Add(this.btDefault);
			this.Controls.Add(this.btFont);
			this.Controls.Add(this.btBkColor);
			this.Controls.Add(this.btColor);
			this.Controls.Add(this.logicExp);
			this.Controls.Add(this.btDown);
			this.Controls.Add(this.btUp);
			this.Controls.Add(this.btDelete);
			this.Controls.Add(this.btAdd);
			this.Controls.Add(this.lstConds);
			this.Controls.Add(this.lblConds);
			this.Controls.Add(this.lstFields);
			this.Controls.Add(this.lblFields);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgFieldColorList";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Field Colors";
			this.Load += new System.EventHandler(this.dlgFieldColorList_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// A copy is edited; the given list is not changed.
		/// </summary>
		public void LoadData(FieldColorList cl)
		{
			objData = (FieldColorList)cl.Clone();
			lstFields.Items.Clear();
			for (int i=0;i<objData.Count;i++)
			{
				lstFields.Items.Add(objData[i]);
			}
		}

		private void dlgFieldColorList_Load(object sender, System.EventArgs e)
		{
			// The defaults are set after LoadData, so the first field is shown only now.
			if (lstFields.Items.Count > 0)
				lstFields.SelectedIndex = 0;
			else
				showCondition(null);
		}

		private FieldColors curField
		{
			get
			{
				return lstFields.SelectedItem as FieldColors;
			}
		}

		private void fillConditions(int nSel)
		{
			lstConds.Items.Clear();
			FieldColors fc = curField;
			if (fc != null)
			{
				for (int i=0;i<fc.ColorCount;i++)
				{
					lstConds.Items.Add("Condition " + (i+1).ToString());
				}
			}
			if (nSel >= 0 && nSel < lstConds.Items.Count)
				lstConds.SelectedIndex = nSel;
			else
				showCondition(null);
		}

		private void showCondition(ColorCondition c)
		{
			// The control may have replaced its root expression while editing, so the shown
			// condition takes it back before another is shown.
			if (curCond != null)
				curCond.condition = logicExp.LogicExp;
			curCond = c;
			bool b = (c != null);
			logicExp.Enabled = b;
			btColor.Enabled = b;
			btBkColor.Enabled = b;
			btFont.Enabled = b;
			btDefault.Enabled = b;
			btDelete.Enabled = b;
			btUp.Enabled = b;
			btDown.Enabled = b;
			btAdd.Enabled = (curField != null);
			if (b)
			{
				logicExp.LogicExp = c.condition;
				// The control always holds a BoolExp, so the condition is never left null.
				c.condition = logicExp.LogicExp;
				if (c.attrs == null)
					c.attrs = new DrawTextAttrs();
			}
			else
			{
				logicExp.LogicExp = null;
			}
			showSample();
		}

		private void showSample()
		{
			DrawTextAttrs a = (curCond == null) ? null : curCond.attrs;
			lblSample.ForeColor = (a == null || a.color.IsEmpty) ? defColor : a.color;
			lblSample.BackColor = (a == null || a.bkcolor.IsEmpty) ? defBKColor : a.bkcolor;
			lblSample.Font = (a == null || a.ft == null) ? defFont : a.ft;
		}

		private void lstFields_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			fillConditions(0);
		}

		private void lstConds_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			FieldColors fc = curField;
			if (fc != null && lstConds.SelectedIndex >= 0)
				showCondition(fc[lstConds.SelectedIndex]);
			else
				showCondition(null);
		}

		private void btAdd_Click(object sender, System.EventArgs e)
		{
			FieldColors fc = curField;
			if (fc != null)
			{
				ColorCondition c = fc.Add();
				c.condition = new BoolExp();
				fillConditions(fc.ColorCount - 1);
			}
		}

		private void btDelete_Click(object sender, System.EventArgs e)
		{
			FieldColors fc = curField;
			int k = lstConds.SelectedIndex;
			if (fc != null && k >= 0)
			{
				int n = fc.ColorCount;
				ColorCondition[] acc = null;
				if (n > 1)
				{
					acc = new ColorCondition[n - 1];
					for (int i=0, j=0;i<n;i++)
					{
						if (i != k)
							acc[j++] = fc.cc[i];
					}
				}
				fc.cc = acc;
				fillConditions(k < n - 1 ? k : k - 1);
			}
		}

		private void moveCondition(int nStep)
		{
			FieldColors fc = curField;
			int k = lstConds.SelectedIndex;
			int m = k + nStep;
			if (fc != null && k >= 0 && m >= 0 && m < fc.ColorCount)
			{
				ColorCondition c = fc.cc[k];
				fc.cc[k] = fc.cc[m];
				fc.cc[m] = c;
				fillConditions(m);
			}
		}

		private void btUp_Click(object sender, System.EventArgs e)
		{
			moveCondition(-1);
		}

		private void btDown_Click(object sender, System.EventArgs e)
		{
			moveCondition(1);
		}

		private void btColor_Click(object sender, System.EventArgs e)
		{
			ColorDialog dlg = new ColorDialog();
			dlg.Color = curCond.attrs.color.IsEmpty ? defColor : curCond.attrs.color;
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				curCond.attrs.color = dlg.Color;
				showSample();
			}
			dlg.Dispose();
		}

		private void btBkColor_Click(object sender, System.EventArgs e)
		{
			ColorDialog dlg = new ColorDialog();
			dlg.Color = curCond.attrs.bkcolor.IsEmpty ? defBKColor : curCond.attrs.bkcolor;
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				curCond.attrs.bkcolor = dlg.Color;
				showSample();
			}
			dlg.Dispose();
		}

		private void btFont_Click(object sender, System.EventArgs e)
		{
			FontDialog dlg = new FontDialog();
			dlg.Font = (curCond.attrs.ft == null) ? defFont : curCond.attrs.ft;
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				curCond.attrs.ft = dlg.Font;
				showSample();
			}
			dlg.Dispose();
		}

		private void btDefault_Click(object sender, System.EventArgs e)
		{
			// Empty colours and no font mean the owner's own text look.
			curCond.attrs = new DrawTextAttrs();
			showSample();
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			if (curCond != null)
				curCond.condition = logicExp.LogicExp;
			objRet = objData;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
