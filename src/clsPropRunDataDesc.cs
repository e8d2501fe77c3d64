using System;
using System.Collections;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Descriptor of the variables property (clsPropRunData); the list is edited in dlgArrayList
	/// on copies of the entries, so Cancel leaves them as they were.
	/// </summary>
	public class clsPropRunDataDesc : clsPropertyDesc, ICloneable
	{
		protected override void clsInit()
		{
			objProperty = new clsPropRunData();
		}
		public clsPropRunDataDesc()
		{
		}
		public clsPropRunDataDesc(int idx, bool common, object sample) : base(idx, common, sample)
		{
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override bool useSelectionDialog()
		{
			return true;
		}
		public override bool showSelectionDialog(Form frmOwner, ref object retValue)
		{
			ArrayList a = new ArrayList();
			clsRunData[] arr = objProperty.getValue() as clsRunData[];
			if(arr != null)
			{
				for(int i=0; i<arr.Length; i++)
				{
					clsRunData d = new clsRunData();
					d.sDataName = arr[i].sDataName;
					d.data = arr[i].data;
					d.PageID = arr[i].PageID;
					d.PerformerID = arr[i].PerformerID;
					d.owner = arr[i].owner;
					a.Add(d);
				}
			}
			dlgArrayList dlg = new dlgArrayList();
			dlg.LoadData(a);
			if(clsAppGlobals.ShowModule(dlg, frmOwner) == DialogResult.OK)
			{
				clsRunData[] ret = new clsRunData[dlg.objRet.Count];
				for(int i=0; i<ret.Length; i++)
				{
					ret[i] = dlg.objRet[i] as clsRunData;
					if(ret[i] == null)
					{
						ret[i] = new clsRunData();
						ret[i].data = dlg.objRet[i];
					}
				}
				for(int i=0; i<ret.Length; i++)
				{
					// dlgArrayList names a new entry by the count, which may repeat a name.
					if(IndexOfName(ret, ret[i].sDataName) < i)
					{
						int k = 1;
						while(IndexOfName(ret, "Data" + k.ToString()) >= 0)
							k++;
						ret[i].sDataName = "Data" + k.ToString();
					}
				}
				objProperty.setTypeAndValue(ret);
				retValue = ret;
				return true;
			}
			return false;
		}
		static int IndexOfName(clsRunData[] arr, string sName)
		{
			for(int i=0; i<arr.Length; i++)
			{
				if(string.Compare(arr[i].sDataName, sName, true) == 0)
					return i;
			}
			return -1;
		}
		public override string ToDispString()
		{
			return objProperty.ToDispString();
		}
	}
}
