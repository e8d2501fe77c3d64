using System;
using System.ComponentModel;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Lets the user type a value for each parameter of a list. On OK the values are written into
	/// the given list itself.
	/// </summary>
	public class dlgQryParamValues : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private FieldList fields = null;
		private TextBox[] txtValues = null;
		private System.ComponentModel.Container components = null;

		public dlgQryParamValues()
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
			this.panel1 = new System.Windows.Forms.Panel();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.AutoScroll = true;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Location = new System.Drawing.Point(12, 12);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(360, 220);
			this.panel1.TabIndex = 0;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(216, 242);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 1;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(297, 242);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 2;
			this.btCancel.Text = "Cancel";
			// 
			// dlgQryParamValues
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(384, 276);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgQryParamValues";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Parameter Values";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// One row per parameter: its name and type, and a box holding its current value.
		/// </summary>
		public void LoadData(FieldList f)
		{
			fields = f;
			panel1.Controls.Clear();
			txtValues = new TextBox[f.Count];
			for (int i=0;i<f.Count;i++)
			{
				Label lbl = new Label();
				lbl.Location = new Point(4, 6 + i * 26);
				lbl.Size = new Size(150, 20);
				lbl.Text = f[i].Name + " (" + f[i].OleDbType.ToString() + ")";
				TextBox txt = new TextBox();
				txt.Location = new Point(158, 4 + i * 26);
				txt.Size = new Size(170, 20);
				txt.Text = ValueText(f[i].Value);
				panel1.Controls.Add(lbl);
				panel1.Controls.Add(txt);
				txtValues[i] = txt;
			}
		}

		/// <summary>
		/// The text shown for a parameter value; null and DBNull show as empty.
		/// </summary>
		internal static string ValueText(object v)
		{
			if (v == null || v is DBNull)
				return "";
			return Convert.ToString(v);
		}

		/// <summary>
		/// Converts typed text to the .NET type of t. Empty text gives DBNull, except for text
		/// types, where it is an empty string. False comes back when the text does not convert.
		/// </summary>
		internal static bool ParseValue(OleDbType t, string s, out object v)
		{
			v = s;
			Type tp = EPField.ToSystemType(t);
			if (tp == typeof(string) || tp == typeof(object))
				return true;
			if (s.Length == 0)
			{
				v = DBNull.Value;
				return true;
			}
			try
			{
				v = TypeDescriptor.GetConverter(tp).ConvertFromString(s);
				return true;
			}
			catch
			{
				return false;
			}
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			object[] vals = new object[fields.Count];
			for (int i=0;i<fields.Count;i++)
			{
				if (!ParseValue(fields[i].OleDbType, txtValues[i].Text, out vals[i]))
				{
					clsAppGlobals.MsgBox(this, "'" + txtValues[i].Text + "' is not a valid " + fields[i].OleDbType.ToString() + " value for " + fields[i].Name + ".");
					txtValues[i].Focus();
					return;
				}
			}
			// Values are stored only when every one of them converts.
			for (int i=0;i<fields.Count;i++)
			{
				fields[i].Value = vals[i];
			}
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
