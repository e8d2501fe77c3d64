using System;
using System.Collections;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections.Specialized;
using CyvoLix;

namespace CyvoLix
{
	public class clsPropDrawingsDesc:clsPropertyDesc,ICloneable,IFileDistribute
	{
		protected override void clsInit()
		{
			objProperty=new clsPropDrawings();
		}
		public int nType=0;
		#region constructor
		public clsPropDrawingsDesc()
		{
		}
		public clsPropDrawingsDesc(int idx,bool common,object sample):base(idx,common,sample)
		{
		}
		#region ICloneable メンバ
		object ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion
		#endregion
		public override bool showSelectionDialog(Form frmOwner,ref object retValue)
		{
#if (!_GP_NOUI || !_EXPORTONLY)
			if(clsAppGlobals.ToolboxOnShow!=null) clsAppGlobals.ToolboxOnShow(2);
			dlgDrawingBoard dlg=new dlgDrawingBoard();
			clsDrawingList lst=null;
			Hotspots h=objProperty.owner as Hotspots;
			EPForm ep=null;
			if(h==null)
			{
				ep=objProperty.owner as EPForm;
				if(ep!=null)
				{
					dlg.Attrs=ep.Attrs;
					dlg.PageID=((Iepid)ep).ID;
					clsAppGlobals.onDlgFindPerformer=new fnFindPerformer(dlg.FindPerformer);
				}
				Control c=objProperty.owner as Control;
				if(c!=null) dlg.imgBK=c.BackgroundImage;
				lst=clsPropDrawings.ToDrawingList(objProperty.getCoreValue());
				dlg.LoadData(lst);

			}else
			{
				lst=h.GetDrawings().Clone();
				dlg.LoadData(h);
				h.clearBK();
			}
			bool bRet=false;
			int left=0;
			bool bShow=true;
			if(clsAppGlobals.ShowMainDesignWindow!=null) bShow=clsAppGlobals.ShowMainDesignWindow(false);
			if(frmOwner!=null) left=frmOwner.Left;
			if(frmOwner!=null) frmOwner.Left=-frmOwner.Width;
			try
			{
				if(clsAppGlobals.ShowModule(dlg,frmOwner)==DialogResult.OK)
				{
					clsAppGlobals.onDlgFindPerformer=null;
					if(h!=null)
					{
						retValue=dlg.lstShapes;
						objProperty.setProperty(dlg.lstShapes);
						h.InitBK();
					}else
					{
						retValue=dlg.lstDrawings;
						objProperty.setProperty(dlg.lstDrawings);
						if(ep!=null) ep.Attrs=dlg.Attrs;
					}
					bRet=true;
				}else
				{
					clsAppGlobals.onDlgFindPerformer=null;
					if(h!=null)
					{
						h.SetDrawings(lst);
						h.InitBK();
					}
				}
			}catch(Exception ex)
			{
				clsAppGlobals.NotifyException(this,ex);
			}
			if(frmOwner!=null) frmOwner.Left=left;
			if(clsAppGlobals.ShowMainDesignWindow!=null) clsAppGlobals.ShowMainDesignWindow(bShow);
			return bRet;
#else
		return false;
#endif
		}

		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override bool useSelectionDialog()
		{
			return true;
		}
		#region IFileDistribute
		public string FileOwner()
		{
			string s="";
			if(this.objProperty.owner!=null) {s+=objProperty.owner.InstanceName;s+=" - ";}
			s+="Drawings";
			return s;
		}
		public System.Collections.Specialized.ListDictionary GetFiles()
		{
			clsDrawingList lst=clsPropDrawings.ToDrawingList(objProperty.getCoreValue());
			ListDictionary dics=new ListDictionary();
			int iCount=lst.Count;
			object drw=lst.First;
			for(int k=0;k<iCount;k++)
			{
				if(drw is clsDrawImage)
				{
					clsDrawImage img = drw as clsDrawImage;
					dics.Add(img.nActID,img.filename);
				}
				drw=lst.Next;
			}
			return dics;
		}
		public void SetFile(System.Collections.DictionaryEntry entry,string distFolder)
		{
			clsDrawingList lst=objProperty.getCoreValue() as clsDrawingList;
			if(lst!=null)
			{
				clsDrawImage img=lst.FindDrawingByID((int)entry.Key) as clsDrawImage;
				if(img!=null)
				{
					img.filename=entry.Value.ToString();
				}
			}
		}
		#endregion
	}
}
