/*
 * Describes an integer image-index property: the index is picked from an ImageList in a selection
 * dialog, and the matching image is drawn as the cell icon.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
namespace CyvoLix
{
	//****************************************************
	//	PropImageIndexDesc

	public class PropImageIndexDesc:clsPropertyDesc,ICloneable
	{
		protected override void clsInit()
		{
			objProperty = new clsProperty(0);
		}
		//------DELEGATE---------------------------------
		public ImageList imageList = null;
		//------end-------------------------------------
		public PropImageIndexDesc():
			base()
		{
		}
		public PropImageIndexDesc(int idx, bool common, object sample):
			base(idx,common,sample)
		{
		}
		/// <summary>
		/// The copy shares the same ImageList reference.
		/// </summary>
		public override clsPropertyDesc Clone2()
		{
			clsPropertyDesc p = base.Clone2();
			((PropImageIndexDesc)p).imageList = imageList;
			return p;
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		/// <summary>
		/// Without an ImageList no dialog opens and false is returned. On OK the chosen index is
		/// stored and also handed back through retValue.
		/// </summary>
		public override bool showSelectionDialog(System.Windows.Forms.Form frmOwner, ref object retValue)
		{
			dlgPropImageIndex2 dlg = new dlgPropImageIndex2();
			if(imageList != null)
			{
				dlg.LoadData(imageList);
				int i = clsProperty.ToInt(objProperty.getCoreValue());
				dlg.SetSelection(i);
				if(clsAppGlobals.ShowModule(dlg, frmOwner) == DialogResult.OK)
				{
					objProperty.setProperty(dlg.nRet);
					retValue = dlg.nRet;
					dlg.Dispose();
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Squares the rectangle to its height, e.g. 40×16 becomes 16×16, and draws only when the
		/// index is inside the list. Returns the width used.
		/// </summary>
		public override int drawCellIcon(System.Drawing.Graphics g,System.Drawing.Rectangle rc)
		{
			if(rc.Width > rc.Height)
				rc.Width = rc.Height;
			if(imageList != null)
			{
				int nv = clsProperty.ToInt(objProperty.getCoreValue());
				if(nv >= 0 && nv < imageList.Images.Count)
					g.DrawImage(imageList.Images[nv],rc);
			}
			return rc.Width;
		}
		public override bool allowInPlaceEditing()
		{
			return true;
		}
		public override bool useSelectionDialog()
		{
			return true;
		}
	}
}
