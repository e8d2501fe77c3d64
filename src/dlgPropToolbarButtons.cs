using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits the buttons of a toolbar: add, delete and move buttons, set each button's
	/// properties in a property list, and edit the toolbar's image files the buttons take their
	/// images from. It works on copies, objData (the buttons) and objFiles (the images, the
	/// toolbar's property 30), which the caller takes over on OK.
	/// </summary>
	public class dlgPropToolbarButtons : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblButtons;
		private System.Windows.Forms.ListBox lstButtons;
		private System.Windows.Forms.Label lblProps;
		private clsPropertyWnd propWnd;
		private System.Windows.Forms.Button btAdd;
		private System.Windows.Forms.Button btDelete;
		private System.Windows.Forms.Button btUp;
		private System.Windows.Forms.Button btDown;
		private System.Windows.Forms.Button btImages;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// A copy of the buttons descriptor given to LoadData, edited here.
		/// </summary>
		public clsPropToolbarButtonsDesc objData = null;
		/// <summary>
		/// A copy of the toolbar's image files descriptor, edited here.
		/// </summary>
		public clsPropertyDesc objFiles = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgPropToolbarButtons()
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
			this.lblButtons = new System.Windows.Forms.Label();
			this.lstButtons = new System.Windows.Forms.ListBox();
			this.lblProps = new System.Windows.Forms.Label();
			this.propWnd = new clsPropertyWnd();
			this.btAdd = new System.Windows.Forms.Button();
			this.btDelete = new System.Windows.Forms.Button();
			this.btUp = new System.Windows.Forms.Button();
			this.btDown = new System.Windows.Forms.Button();
			this.btImages = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblButtons
			// 
			this.lblButtons.Location = new System.Drawing.Point(12, 10);
			this.lblButtons.Name = "lblButtons";
			this.lblButtons.Size = new System.Drawing.Size(160, 16);
			this.lblButtons.TabIndex = 0;
			this.lblButtons.Text = "Buttons:";
			// 
			// lstButtons
			// 
			this.lstButtons.Location = new System.Drawing.Point(12, 28);
			this.lstButtons.Name = "lstButtons";
			this.lstButtons.Size = new System.Drawing.Size(160, 264);
			this.lstButtons.TabIndex = 1;
			this.lstButtons.SelectedIndexChanged += new System.EventHandler(this.lstButtons_SelectedIndexChanged);
			// 
			// lblProps
			// 
			this.lblProps.Location = new System.Drawing.Point(264, 10);
			this.lblProps.Name = "lblProps";
			this.lblProps.Size = new System.Drawing.Size(250, 16);
			this.lblProps.TabIndex = 2;
			this.lblProps.Text = "Button properties:";
			// 
			// propWnd
			// 
			this.propWnd.Location = new System.Drawing.Point(264, 28);
			this.propWnd.Name = "propWnd";
			this.propWnd.Size = new System.Drawing.Size(250, 264);
			this.propWnd.TabIndex = 3;
			this.propWnd.OnPropertyChanged += new NotifyFrameworkControlChange(this.propWnd_OnPropertyChanged);
			// 
			// btAdd
			// 
			this.btAdd.Location = new System.Drawing.Point(180, 28);
			this.btAdd.Name = "btAdd";
			this.btAdd.TabIndex = 4;
			this.btAdd.Text = "Add";
			this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
			// 
			// btDelete
			// 
			this.btDelete.Location = new System.Drawing.Point(180, 56);
			this.btDelete.Name = "btDelete";
			this.btDelete.TabIndex = 5;
			this.btDelete.Text = "Delete";
			this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
			// 
			// btUp
			// 
			this.btUp.Location = new System.Drawing.Point(180, 92);
			this.btUp.Name = "btUp";
			this.btUp.TabIndex = 6;
			this.btUp.Text = "Up";
			this.btUp.Click += new System.EventHandler(this.btUp_Click);
			// 
			// btDown
			// 
			this.btDown.Location = new System.Drawing.Point(180, 120);
			this.btDown.Name = "btDown";
			this.btDown.TabIndex = 7;
			this.btDown.Text = "Down";
			this.btDown.Click += new System.EventHandler(this.btDown_Click);
			// 
			// btImages
			// 
			this.btImages.Location = new System.Drawing.Point(180, 156);
			this.btImages.Name = "btImages";
			this.btImages.TabIndex = 8;
			this.btImages.Text = "Images...";
			this.btImages.Click += new System.EventHandler(this.btImages_Click);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(358, 302);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 9;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(439, 302);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 10;
			this.btCancel.Text = "Cancel";
			// 
			// dlgPropToolbarButtons
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(526, 336);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btImages);
			this.Controls.Add(this.btDown);
			this.Controls.Add(this.btUp);
			this.Controls.Add(this.btDelete);
			this.Controls.Add(this.btAdd);
			this.Controls.Add(this.propWnd);
			this.Controls.Add(this.lblProps);
			this.Controls.Add(this.lstButtons);
			this.Controls.Add(this.lblButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgPropToolbarButtons";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Toolbar Buttons";
			this.ResumeLayout(false);

		}
		#endregion

		private clsPropToolbarButtons Buttons
		{
			get { return (clsPropToolbarButtons)objData.objProperty; }
		}

		/// <summary>
		/// d's property must be owned by a clsEPToolbar, whose property 30 holds the image files.
		/// </summary>
		public void LoadData(clsPropToolbarButtonsDesc d)
		{
			objData = (clsPropToolbarButtonsDesc)d.Clone2();
			IPerformer owner = d.objProperty.owner;
			objFiles = owner[30].Clone2();
			ValToolbarButtons val = clsPropToolbarButtons.ToValToolbarButtons(Buttons.getValue());
			for (int i = 0; i < val.Count; i++)
			{
				val[i].owner = Buttons;
				// The copies hold the property values only; this applies them to the buttons.
				((IPerformer)val[i]).OnDeserialize();
			}
			SetImageFiles();
			FillList(0);
		}

		/// <summary>
		/// Points every button at the edited image files.
		/// </summary>
		private void SetImageFiles()
		{
			ValToolbarButtons val = clsPropToolbarButtons.ToValToolbarButtons(Buttons.getValue());
			for (int i = 0; i < val.Count; i++)
			{
				val[i].SetImageFiles((clsPropFileList)objFiles.objProperty);
			}
		}

		private string ItemText(clsToolbarButton b)
		{
			return ((Iepid)b).InstanceName + ": " + b.Text;
		}

		private void FillList(int nSelect)
		{
			ValToolbarButtons val = clsPropToolbarButtons.ToValToolbarButtons(Buttons.getValue());
			lstButtons.Items.Clear();
			for (int i = 0; i < val.Count; i++)
			{
				lstButtons.Items.Add(ItemText(val[i]));
			}
			if (nSelect >= lstButtons.Items.Count)
			{
				nSelect = lstButtons.Items.Count - 1;
			}
			lstButtons.SelectedIndex = nSelect;
			if (nSelect < 0)
			{
				propWnd.removePerformer();
			}
		}

		private void lstButtons_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int i = lstButtons.SelectedIndex;
			ValToolbarButtons val = clsPropToolbarButtons.ToValToolbarButtons(Buttons.getValue());
			if (i >= 0 && i < val.Count)
			{
				propWnd.setPerformer((IProperties)val[i]);
			}
		}

		/// <summary>
		/// Shows a changed button name or text in the list.
		/// </summary>
		private void propWnd_OnPropertyChanged(IPerformer sender, int nIndex, int nTypeIndex, bool bAdding)
		{
			int i = lstButtons.SelectedIndex;
			ValToolbarButtons val = clsPropToolbarButtons.ToValToolbarButtons(Buttons.getValue());
			if (i >= 0 && i < val.Count && (string)lstButtons.Items[i] != ItemText(val[i]))
			{
				lstButtons.Items[i] = ItemText(val[i]);
			}
		}

		private void btAdd_Click(object sender, System.EventArgs e)
		{
			clsToolbarButton b = Buttons.AddButton();
			b.SetImageFiles((clsPropFileList)objFiles.objProperty);
			FillList(lstButtons.Items.Count);
		}

		private void btDelete_Click(object sender, System.EventArgs e)
		{
			int i = lstButtons.SelectedIndex;
			if (i >= 0)
			{
				Buttons.RemoveAt(i);
				FillList(i);
			}
		}

		private void btUp_Click(object sender, System.EventArgs e)
		{
			int i = lstButtons.SelectedIndex;
			if (i > 0)
			{
				Buttons.SwitchButtons(i, i - 1);
				FillList(i - 1);
			}
		}

		private void btDown_Click(object sender, System.EventArgs e)
		{
			int i = lstButtons.SelectedIndex;
			if (i >= 0 && i < lstButtons.Items.Count - 1)
			{
				Buttons.SwitchButtons(i, i + 1);
				FillList(i + 1);
			}
		}

		/// <summary>
		/// Edits the image files the way the toolbar's own Images property does.
		/// </summary>
		private void btImages_Click(object sender, System.EventArgs e)
		{
			dlgPropImageIndex dlg = new dlgPropImageIndex();
			dlg.LoadData(clsPropFileList.ToFileList(objFiles.objProperty.getCoreValue()));
			dlg.EnableOK();
			if (clsAppGlobals.ShowModule(dlg, this) == DialogResult.OK)
			{
				objFiles.objProperty.setProperty(dlg.objFiles);
				SetImageFiles();
				propWnd.ForceRefresh();
			}
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			// Leaving the property list commits a value still being typed there.
			btOK.Focus();
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
