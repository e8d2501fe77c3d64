using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits the values of a fixed-length array: the length is set elsewhere, each value is
	/// typed as text and converted to the array's element type.
	/// </summary>
	public class dlgSimpleArray : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.ListBox lstItems;
		private System.Windows.Forms.Label lblValue;
		private System.Windows.Forms.TextBox txtValue;
		private System.Windows.Forms.Button btSet;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Stays null unless OK is pressed. Then it is a new array of the same type and length.
		/// </summary>
		public SimpleArray objRet = null;
		/// <summary>
		/// A copy of the array given to LoadData; the edits go into it.
		/// </summary>
		private SimpleArray objArray = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgSimpleArray()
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
			this.lblType = new System.Windows.Forms.Label();
			this.lstItems = new System.Windows.Forms.ListBox();
			this.lblValue = new System.Windows.Forms.Label();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.btSet = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblType
			// 
			this.lblType.Location = new System.Drawing.Point(12, 10);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(240, 16);
			this.lblType.TabIndex = 0;
			this.lblType.Text = "";
			// 
			// lstItems
			// 
			this.lstItems.Location = new System.Drawing.Point(12, 30);
			this.lstItems.Name = "lstItems";
			this.lstItems.Size = new System.Drawing.Size(240, 173);
			this.lstItems.TabIndex = 1;
			this.lstItems.SelectedIndexChanged += new System.EventHandler(this.lstItems_SelectedIndexChanged);
			// 
			// lblValue
			// 
			this.lblValue.Location = new System.Drawing.Point(12, 214);
			this.lblValue.Name = "lblValue";
			this.lblValue.Size = new System.Drawing.Size(40, 16);
			this.lblValue.TabIndex = 2;
			this.lblValue.Text = "Value:";
			// 
			// txtValue
			// 
			this.txtValue.Location = new System.Drawing.Point(56, 212);
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(196, 20);
			this.txtValue.TabIndex = 3;
			this.txtValue.Text = "";
			// 
			// btSet
			// 
			this.btSet.Location = new System.Drawing.Point(260, 210);
			this.btSet.Name = "btSet";
			this.btSet.TabIndex = 4;
			this.btSet.Text = "Set";
			this.btSet.Click += new System.EventHandler(this.btSet_Click);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(260, 30);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 5;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(260, 60);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 6;
			this.btCancel.Text = "Cancel";
			// 
			// dlgSimpleArray
			// 
			this.AcceptButton = this.btSet;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(346, 246);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btSet);
			this.Controls.Add(this.txtValue);
			this.Controls.Add(this.lblValue);
			this.Controls.Add(this.lstItems);
			this.Controls.Add(this.lblType);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgSimpleArray";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Array Values";
			this.ResumeLayout(false);

		}
		#endregion

		public void LoadData(SimpleArray a)
		{
			objArray = (SimpleArray)a.Clone();
			lblType.Text = "Values of type " + objArray.tp.Name + ":";
			for (int i = 0; i < objArray.ItemCount; i++)
			{
				lstItems.Items.Add(ItemText(i));
			}
			if (lstItems.Items.Count > 0)
			{
				lstItems.SelectedIndex = 0;
			}
		}

		private string ItemText(int i)
		{
			return i.ToString() + ": " + clsProperty.ToString(objArray[i]);
		}

		private void lstItems_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int i = lstItems.SelectedIndex;
			if (i >= 0)
			{
				txtValue.Text = clsProperty.ToString(objArray[i]);
			}
		}

		/// <summary>
		/// Text that does not convert gives the type's default value, as SimpleArray.Convert does.
		/// </summary>
		private void btSet_Click(object sender, System.EventArgs e)
		{
			int i = lstItems.SelectedIndex;
			if (i >= 0)
			{
				objArray.array[i] = objArray.Convert(txtValue.Text);
				lstItems.Items[i] = ItemText(i);
				txtValue.Text = clsProperty.ToString(objArray[i]);
			}
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			// A value typed but not yet set is taken too.
			int i = lstItems.SelectedIndex;
			if (i >= 0 && txtValue.Text != clsProperty.ToString(objArray[i]))
			{
				btSet_Click(sender, e);
			}
			objRet = objArray;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
