using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits either the public properties of one object (in a property grid) or the values of an
	/// array, one at a time as text.
	/// </summary>
	public class dlgProperty : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PropertyGrid propertyGrid1;
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.TextBox txtValue;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// After OK, the object given to LoadData(object), edited in place; null until then.
		/// </summary>
		public object objRet = null;
		/// <summary>
		/// After OK, a new array with the values given to LoadData(object[], string) as edited.
		/// </summary>
		public object[] aRet = null;
		private object[] aValues = null;
		private string sDataName = "";
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgProperty()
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
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.Location = new System.Drawing.Point(12, 12);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.Size = new System.Drawing.Size(280, 260);
			this.propertyGrid1.TabIndex = 0;
			this.propertyGrid1.ToolbarVisible = false;
			this.propertyGrid1.Visible = false;
			// 
			// listBox1
			// 
			this.listBox1.Location = new System.Drawing.Point(12, 12);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(280, 225);
			this.listBox1.TabIndex = 1;
			this.listBox1.Visible = false;
			this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
			// 
			// txtValue
			// 
			this.txtValue.Location = new System.Drawing.Point(12, 248);
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(280, 20);
			this.txtValue.TabIndex = 2;
			this.txtValue.Text = "";
			this.txtValue.Visible = false;
			this.txtValue.Leave += new System.EventHandler(this.txtValue_Leave);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(304, 12);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 4;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(304, 44);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 5;
			this.btCancel.Text = "Cancel";
			// 
			// dlgProperty
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(392, 284);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.txtValue);
			this.Controls.Add(this.listBox1);
			this.Controls.Add(this.propertyGrid1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgProperty";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Properties";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Edits the properties of o itself; pass a copy when a cancel must leave the value as it
		/// was.
		/// </summary>
		public void LoadData(object o)
		{
			propertyGrid1.SelectedObject = o;
			propertyGrid1.Visible = true;
		}

		/// <summary>
		/// Edits a copy of the values of a, listed as dataName[0], dataName[1], ...
		/// </summary>
		public void LoadData(object[] a, string dataName)
		{
			sDataName = dataName;
			aValues = new object[a == null ? 0 : a.Length];
			for(int i = 0; i < aValues.Length; i++)
			{
				aValues[i] = a[i];
				listBox1.Items.Add(itemText(i));
			}
			listBox1.Visible = true;
			txtValue.Visible = true;
			if(aValues.Length > 0)
				listBox1.SelectedIndex = 0;
		}

		private string itemText(int i)
		{
			return sDataName + "[" + i.ToString() + "] = " + clsProperty.ToString(aValues[i]);
		}

		private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int i = listBox1.SelectedIndex;
			if(i >= 0)
				txtValue.Text = clsProperty.ToString(aValues[i]);
		}

		/// <summary>
		/// Puts the text into the selected slot, converted to the type of the value it replaces;
		/// text that does not convert is reported and false returned.
		/// </summary>
		private bool applyValue()
		{
			int i = listBox1.SelectedIndex;
			if(i < 0)
				return true;
			object v = txtValue.Text;
			if(aValues[i] != null && !(aValues[i] is string))
			{
				try
				{
					v = Convert.ChangeType(txtValue.Text, aValues[i].GetType());
				}
				catch(Exception ex)
				{
					clsAppGlobals.MsgBox(this, ex.Message, this.Text);
					return false;
				}
			}
			aValues[i] = v;
			listBox1.Items[i] = itemText(i);
			return true;
		}

		private void txtValue_Leave(object sender, System.EventArgs e)
		{
			applyValue();
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			if(aValues != null)
			{
				if(!applyValue())
					return;
				aRet = (object[])aValues.Clone();
			}
			else
				objRet = propertyGrid1.SelectedObject;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
