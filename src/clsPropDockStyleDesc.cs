/*
 * Lists the six DockStyle values with their names as the selection list. It also supplies the
 * lookups that clsPropDockStyle relies on: IsValidValue checks membership, ToString turns a value
 * into its listed name, and SelectIndex finds the position of the current value.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using CyvoLix;
namespace CyvoLix
{
	public class clsPropDockStyleDesc:clsPropertyDesc,ICloneable
	{
		#region Selection
		/// <summary>
		/// Ordered alphabetically by name rather than by enum value, so a position here is not the
		/// style's numeric value.
		/// </summary>
		private static stPropertySelection[] selects;
		#endregion
		static clsPropDockStyleDesc()
		{
			selects=new stPropertySelection[6];
			selects[0].sName="Bottom";selects[0].Value=DockStyle.Bottom;
			selects[1].sName="Fill";selects[1].Value=DockStyle.Fill;
			selects[2].sName="Left";selects[2].Value=DockStyle.Left;
			selects[3].sName="None";selects[3].Value=DockStyle.None;
			selects[4].sName="Right";selects[4].Value=DockStyle.Right;
			selects[5].sName="Top";selects[5].Value=DockStyle.Top;
		}
		/// <summary>
		/// The value is normalized first, so null or an unlisted style displays as "Top".
		/// </summary>
		public static string ToString(object v)
		{
			DockStyle n=clsPropDockStyle.ToDockStyle(v);
			for(int k=0;k<selects.Length;k++)
			{
				if(((System.Windows.Forms.DockStyle)selects[k].Value)==n) return selects[k].sName;
			}
			return "";
		}
		#region ICloneable メンバ
		object ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion
		protected override void clsInit()
		{
			objProperty=new clsPropDockStyle();
		}
		public clsPropDockStyleDesc()
		{
		}
		public clsPropDockStyleDesc(int idx,bool common,object sample):base(idx,common,sample)
		{
		}
		/// <summary>
		/// A value that cannot be cast to DockStyle is caught and reported as invalid instead of
		/// throwing.
		/// </summary>
		public static bool IsValidValue(object x)
		{
			bool bValid=false;
			try
			{
				DockStyle n=(DockStyle)x;
				for(int k=0;k<selects.Length;k++)
				{
					if(((DockStyle)selects[k].Value)==n) {bValid=true;break;}
				}
			}
			catch{}
			return bValid;
		}
		public override int SelectIndex()
		{
			DockStyle n=clsPropDockStyle.ToDockStyle(objProperty.getCoreValue());
			for(int k=0;k<selects.Length;k++)
			{
				if(((DockStyle)selects[k].Value)==n) return k;
			}
			return -1;
		}
		public override stPropertySelection[] GetSelectionList()
		{
			return selects;
		}
			
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		/// <summary>
		/// Returns an empty string when no property object is attached.
		/// </summary>
		public override string ToDispString()
		{
			string s="";
			if(objProperty!=null) s=objProperty.ToDispString();
			return s;
		}
	}
}
