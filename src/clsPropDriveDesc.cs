/*
 * Builds the selection list from the machine's logical drives once, when the type is first used,
 * with each drive string serving as both name and value. ToDrive, IsValidValue and SelectIndex all
 * match strings exactly against that list.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using CyvoLix;
namespace CyvoLix
{
	public class clsPropDriveDesc:clsPropertyDesc,ICloneable
	{
		#region Selection
		private static stPropertySelection[] selects;
		#endregion
		static clsPropDriveDesc()
		{
			// selects stays null if GetLogicalDrives returns null; ToDrive then yields "",
			// IsValidValue returns false and SelectIndex returns -1.
			selects=null;
			string[] ss=System.IO.Directory.GetLogicalDrives();
			if(ss!=null)
			{
				selects=new stPropertySelection[ss.Length];
				for(int k=0;k<ss.Length;k++)
				{
					selects[k].sName=ss[k];selects[k].Value=ss[k];
				}
			}
		}
		/// <summary>
		/// Compares p.ToString() by ordinal string equality, so case and the trailing separator
		/// must agree. Null or an unmatched string returns the first drive: with drives "C:\" and
		/// "D:\", "D:\" is returned as is and "E:\" becomes "C:\".
		/// </summary>
		public static string ToDrive(object p)
		{
			if(selects==null) return "";
			if(p==null) return selects[0].sName;
			string s=p.ToString();
			for(int k=0;k<selects.Length;k++)
			{
				if(selects[k].sName==s) {return s;}
			}
			return selects[0].sName;
		}
		#region ICloneable メンバ
		object ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion
		protected override void clsInit()
		{
			objProperty=new clsPropDrive();
		}
		public clsPropDriveDesc()
		{
		}
		public clsPropDriveDesc(int idx,bool common,object sample):base(idx,common,sample)
		{
		}

		public static bool IsValidValue(object p)
		{
			if(selects==null) return false;
			if(p==null) return false;
			string s=p.ToString();
			for(int k=0;k<selects.Length;k++)
			{
				if(selects[k].sName==s) return true;
			}
			return false;
		}
		public override int SelectIndex()
		{
			if(selects!=null)
			{
				string s=ToDrive(objProperty.getCoreValue());
				for(int k=0;k<selects.Length;k++)
				{
					if(selects[k].sName==s) return k;
				}
			}
			return -1;
		}
		public override stPropertySelection[] GetSelectionList()
		{
			return selects;
		}
		// inplaceEDIT
		public override bool allowInPlaceEditing()
		{
			return true;
		}
		/// <summary>
		/// Shows the normalized drive, so an unlisted stored value displays as the first drive.
		/// </summary>
		public override string ToDispString()
		{
			return ToDrive(objProperty.getCoreValue());
		}
	}
}
