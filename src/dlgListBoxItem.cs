/*
 * A modal dialog that sets one list box item to either a constant text value or a performer
 * property. Start fills the controls from the given clsProperty. If it casts to
 * clsPropPerformerProp, the property option is chosen and its display string shown; otherwise its
 * core value goes into the text box. The two radio buttons switch which input is enabled through
 * setui. btProp_Click swaps the held property for an edited clone, and btOK_Click builds objRet
 * from whichever option is checked. Captions can be replaced with text looked up through
 * clsAppGlobals.objUIText.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Summary description for dlgListBoxItem.
	/// </summary>
	public class dlgListBoxItem : System.Windows.Forms.Form, IUIText
	{
	    /// <summary>
	    /// Filled by reference through SetupMultiUI in the constructor; SubsetName reads element 0,
	    /// and Count and DefaultText index into it, so these need the constructor to have run.
	    /// </summary>
	    private string [] txtUI=null;

		private const ushort nSubsetID=(ushort)EPConstants.UISubsets.ListBoxItem;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton rdoData;
		private System.Windows.Forms.TextBox txtData;
		private System.Windows.Forms.Label lblData;
		private System.Windows.Forms.Button btProp;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.RadioButton rdoProp;
		private System.Windows.Forms.Label lblOwner;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Result for the caller, assigned only in btOK_Click: a new constant property or the
		/// current objProp.
		/// </summary>
		public clsProperty objRet=null;
		/// <summary>
		/// Performer property being edited; it stays null in constant mode until btProp_Click
		/// creates one.
		/// </summary>
		private clsPropPerformerProp objProp=null;

		public dlgListBoxItem()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            clsAppGlobals.objUIText.SetupMultiUI(this, ref this.txtUI);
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
			this.lblOwner = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.rdoData = new System.Windows.Forms.RadioButton();
			this.txtData = new System.Windows.Forms.TextBox();
			this.rdoProp = new System.Windows.Forms.RadioButton();
			this.lblData = new System.Windows.Forms.Label();
			this.btProp = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblOwner
			// 
			this.lblOwner.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblOwner.Location = new System.Drawing.Point(136, 16);
			this.lblOwner.Name = "lblOwner";
			this.lblOwner.Size = new System.Drawing.Size(224, 23);
			this.lblOwner.TabIndex = 3;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 16);
			this.label1.Name = "label1";
			this.label1.TabIndex = 2;
			this.label1.Tag = "";
			this.label1.Text = "Owner name:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// rdoData
			// 
			this.rdoData.Checked = true;
			this.rdoData.Location = new System.Drawing.Point(24, 64);
			this.rdoData.Name = "rdoData";
			this.rdoData.TabIndex = 4;
			this.rdoData.TabStop = true;
			this.rdoData.Tag = "1";
			this.rdoData.Text = "Constant:";
			this.rdoData.CheckedChanged += new System.EventHandler(this.rdoData_CheckedChanged);
			// 
			// txtData
			// 
			this.txtData.Location = new System.Drawing.Point(136, 64);
			this.txtData.Name = "txtData";
			this.txtData.Size = new System.Drawing.Size(224, 20);
			this.txtData.TabIndex = 5;
			this.txtData.Text = "";
			// 
			// rdoProp
			// 
			this.rdoProp.Location = new System.Drawing.Point(24, 104);
			this.rdoProp.Name = "rdoProp";
			this.rdoProp.TabIndex = 6;
			this.rdoProp.Tag = "2";
			this.rdoProp.Text = "Property:";
			this.rdoProp.CheckedChanged += new System.EventHandler(this.rdoProp_CheckedChanged);
			// 
			// lblData
			// 
			this.lblData.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblData.Location = new System.Drawing.Point(136, 104);
			this.lblData.Name = "lblData";
			this.lblData.Size = new System.Drawing.Size(224, 23);
			this.lblData.TabIndex = 7;
			// 
			// btProp
			// 
			this.btProp.Location = new System.Drawing.Point(224, 136);
			this.btProp.Name = "btProp";
			this.btProp.Size = new System.Drawing.Size(136, 23);
			this.btProp.TabIndex = 8;
			this.btProp.Tag = "3";
			this.btProp.Text = "Select property";
			this.btProp.Click += new System.EventHandler(this.btProp_Click);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(136, 192);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 9;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(232, 192);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 10;
			this.btCancel.Text = "Cancel";
			// 
			// dlgListBoxItem
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(386, 240);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btProp);
			this.Controls.Add(this.lblData);
			this.Controls.Add(this.rdoProp);
			this.Controls.Add(this.txtData);
			this.Controls.Add(this.rdoData);
			this.Controls.Add(this.lblOwner);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgListBoxItem";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ListBox item";
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dlgListBoxItem_MouseDown);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Returns true only when ShowModule yields OK, after which the caller reads objRet; other
		/// results return false and this call does not assign objRet.
		/// </summary>
		public bool Start(clsProperty py,System.Windows.Forms.Form caller,string ownerName)
		{
			this.lblOwner.Text=ownerName;
			this.objProp=py as clsPropPerformerProp;
			if(this.objProp==null)
			{
				if(py!=null)
				{
					// A null py or a null core value leaves txtData unchanged.
					object val = py.getCoreValue();
					if( val != null)
					{
						this.txtData.Text=val.ToString();
					}
				}
				this.rdoData.Checked=true;
				this.rdoProp.Checked=false;
				this.btProp.Enabled=false;
			}
			else
			{
				this.rdoData.Checked=false;
				this.rdoProp.Checked=true;
				this.lblData.Text=this.objProp.ToDispString();
				this.btProp.Enabled=true;
				// Setting rdoProp.Checked also raises CheckedChanged, which runs setui with the
				// same enable states.
				this.txtData.Enabled=false;
			}
			if(clsAppGlobals.ShowModule(this,caller) == DialogResult.OK)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		private void dlgListBoxItem_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The text-editing menu appears only on a right click while not in run mode and when
			// UI text is writable.
			if(clsAppGlobals.RunMode ==false && e.Button == MouseButtons.Right && clsAppGlobals.objUIText.ReadOnly ==false)
			{
				IUIText[] txs=new IUIText[1]{this};
				ContextMenu menu = clsAppGlobals.objUIText.CreateUIMenu(txs,this);
				menu.Show(this,new Point(e.X, e.Y));
			}
		}

		#region IUIText Members

		public IUIText[] GetAllUI()
		{
			IUIText[] txs=new IUIText[1];
			txs[0]=(IUIText)this;
			return txs;
		}

		public void SetUIText(object sender,EventArgs e)
		{
			if(this.IsDisposed) return;
			this.Text = clsAppGlobals.objUIText.GetText((IUIText)this,(ushort)EPConstants.Form_ListBoxItem.Title);
			// OK, Cancel and the owner label take their text from the shared ep.objUIForms and
			// ep.objMenus subsets rather than this form's own.
			this.btOK.Text = clsAppGlobals.objUIText.GetText((IUIText)ep.objUIForms,(ushort)EPConstants.Obj_UIForms.Ok);
			this.btCancel.Text = clsAppGlobals.objUIText.GetText((IUIText)ep.objUIForms,(ushort)EPConstants.Obj_UIForms.Cancel);
			this.label1.Text = clsAppGlobals.objUIText.GetText((IUIText)ep.objMenus,(ushort)EPConstants.Obj_Menus.Name);
			clsAppGlobals.objUIText.SetUIText(this);
		}

		public string SubsetName
		{
			get 
			{
				return this.txtUI[0];
			}
		}

		public string CategoryName
		{
			get 
			{
				return "System";
			}
		}

		public ushort Count
		{
			get 
			{
				return (ushort)this.txtUI.Length;
			}
		}

		public ushort CategoryID
		{
			get 
			{
				return (ushort)EPConstants.UICategoryIDs.System;
			}
		}

		public ushort SubsetID
		{
			get 
			{
				return (ushort)EPConstants.UISubsets.ListBoxItem;
			}
		}

		public string DefaultText(ushort index)
		{
			return this.txtUI[index];
		}

		public ushort TextID(ushort index)
		{
			// Sums category, index and subset; with index 2 the ID is CategoryID + SubsetID + 2,
			// and the ushort cast wraps any sum above 65535.
			return (ushort)(this.CategoryID + index + this.SubsetID);
		}
		#endregion

		private void btProp_Click(object sender, System.EventArgs e)
		{
			object editVal=null;
			if(this.objProp==null)
			{
				this.objProp=new clsPropPerformerProp();
			}
			// A clone is edited so that a cancelled request leaves objProp unchanged; the result
			// is kept only when RequestProperty returns true.
			clsPropPerformerProp objP=this.objProp.Clone2() as clsPropPerformerProp;
			if(clsAppGlobals.RequestProperty(this,null,ref objP,ref editVal))
			{
				this.objProp=objP;
				this.lblData.Text=this.objProp.ToDispString();
			}
		}

		private void rdoData_CheckedChanged(object sender, System.EventArgs e)
		{
			this.setui();
		}

		private void setui()
		{
			if(this.rdoData.Checked)
			{
				this.btProp.Enabled=false;
				this.txtData.Enabled=true;
			}
			else
			{
				this.btProp.Enabled=true;
				this.txtData.Enabled=false;
			}
		}
		private void rdoProp_CheckedChanged(object sender, System.EventArgs e)
		{
			this.setui();
		}

		/// <summary>
		/// Constant mode wraps txtData's text in a new clsProperty. Property mode hands back
		/// objProp, which is null if the dialog opened in constant mode and no property was
		/// selected.
		/// </summary>
		private void btOK_Click(object sender, System.EventArgs e)
		{
			if(this.rdoData.Checked)
			{
				this.objRet=new clsProperty(this.txtData.Text);
			}
			else
			{
				this.objRet=this.objProp;
			}
			// Start returns true only for an OK result, so it is set before closing.
			this.DialogResult=DialogResult.OK;
			this.Close();
		}
	}
}
