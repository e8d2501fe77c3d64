/*
 * Describes the cursor property for selection. A static table of 28 named EPCursor entries, built
 * once in the static constructor, serves as the selection list, and its positions match the
 * numbering in clsPropCursor.IntToCursor. Names are the key throughout: IntToString reads a name
 * by position, and ToInt and SelectIndex search the table by name to recover a position. clsInit
 * creates the wrapped property as a clsPropCursor holding Cursors.Default, and display text comes
 * from that property.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
namespace CyvoLix
{
	public class clsPropCursorDesc:clsPropertyDesc,ICloneable
	{
		#region Selection
		/// <summary>
		/// Shared by all instances, so the order matters: positions are exchanged as plain integers
		/// with clsPropCursor.
		/// </summary>
		private static stPropertySelection[] selects;
		#endregion
		static clsPropCursorDesc()
		{
			// Each sName is also given to its EPCursor, which is what lets a name comparison
			// against the table find the entry.
			selects=new stPropertySelection[28];
			selects[0].sName="Default"; selects[0].Value=new EPCursor(Cursors.Default,selects[0].sName);
			selects[1].sName="ApplicationStarting"; selects[1].Value=new EPCursor(Cursors.AppStarting,selects[1].sName);
			selects[2].sName="Arrow"; selects[2].Value=new EPCursor(Cursors.Arrow,selects[2].sName);
			selects[3].sName="Cross"; selects[3].Value=new EPCursor(Cursors.Cross,selects[3].sName);
			selects[4].sName="Hand"; selects[4].Value=new EPCursor(Cursors.Hand,selects[4].sName);
			selects[5].sName="Help"; selects[5].Value=new EPCursor(Cursors.Help,selects[5].sName);
			selects[6].sName="HorizontalSplit"; selects[6].Value=new EPCursor(Cursors.HSplit,selects[6].sName);
			selects[7].sName="I-beam"; selects[7].Value=new EPCursor(Cursors.IBeam,selects[7].sName);
			selects[8].sName="No"; selects[8].Value=new EPCursor(Cursors.No,selects[8].sName);
			selects[9].sName="NoMove2D"; selects[9].Value=new EPCursor(Cursors.NoMove2D,selects[9].sName);
			selects[10].sName="NoMoveHoriz"; selects[10].Value=new EPCursor(Cursors.NoMoveHoriz,selects[10].sName);
			selects[11].sName="NoMoveVert"; selects[11].Value=new EPCursor(Cursors.NoMoveVert,selects[11].sName);
			selects[12].sName="PanEast"; selects[12].Value=new EPCursor(Cursors.PanEast,selects[12].sName);
			selects[13].sName="PanNE"; selects[13].Value=new EPCursor(Cursors.PanNE,selects[13].sName);
			selects[14].sName="PanNorth"; selects[14].Value=new EPCursor(Cursors.PanNorth,selects[14].sName);
			selects[15].sName="PanNW"; selects[15].Value=new EPCursor(Cursors.PanNW,selects[15].sName);
			selects[16].sName="PanSE"; selects[16].Value=new EPCursor(Cursors.PanSE,selects[16].sName);
			selects[17].sName="PanSouth"; selects[17].Value=new EPCursor(Cursors.PanSouth,selects[17].sName);
			selects[18].sName="PanSW"; selects[18].Value=new EPCursor(Cursors.PanSW,selects[18].sName);
			selects[19].sName="PanWest"; selects[19].Value=new EPCursor(Cursors.PanWest,selects[19].sName);
			selects[20].sName="SizeAll"; selects[20].Value=new EPCursor(Cursors.SizeAll,selects[20].sName);
			selects[21].sName="SizeNESW"; selects[21].Value=new EPCursor(Cursors.SizeNESW,selects[21].sName);
			selects[22].sName="SizeNS"; selects[22].Value=new EPCursor(Cursors.SizeNS,selects[22].sName);
			selects[23].sName="SizeNWSE"; selects[23].Value=new EPCursor(Cursors.SizeNWSE,selects[23].sName);
			selects[24].sName="SizeWE"; selects[24].Value=new EPCursor(Cursors.SizeWE,selects[24].sName);
			selects[25].sName="UpArrow"; selects[25].Value=new EPCursor(Cursors.UpArrow,selects[25].sName);
			selects[26].sName="VerticalSplit"; selects[26].Value=new EPCursor(Cursors.VSplit,selects[26].sName);
			selects[27].sName="WaitCursor"; selects[27].Value=new EPCursor(Cursors.WaitCursor,selects[27].sName);
		}
		/// <summary>
		/// Returns the name at position n, or an empty string when n is outside 0 to 27.
		/// </summary>
		public static string IntToString(int n)
		{
			if(n>=0 && n<selects.Length) return selects[n].sName;
			return "";
		}
		/// <summary>
		/// Linear search by name in which the first match wins. No match gives 0, so an unknown
		/// name cannot be told apart from "Default"; for example, "HorizontalSplit" returns 6.
		/// </summary>
		public static int ToInt(EPCursor v)
		{
			int n=0;
			for(int k=0;k<selects.Length;k++)
			{
				if(selects[k].sName==v.Name) {n=k;break;}
			}
			return n;
		}
		#region ICloneable メンバ
		object ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion
		protected override void clsInit()
		{
			objProperty=new clsPropCursor((object)Cursors.Default);
		}
		public clsPropCursorDesc()
		{
		}
		public clsPropCursorDesc(int idx,bool common,object sample):base(idx,common,sample)
		{
		}
		/// <summary>
		/// Unlike ToInt, this reports -1 when the held cursor's name is not in the table, so a
		/// caller can tell that no entry is selected.
		/// </summary>
		public override int SelectIndex()
		{
			EPCursor v=clsPropCursor.ToEPCursor(objProperty.getCoreValue());
			for(int k=0;k<selects.Length;k++)
			{
				if(((EPCursor)selects[k].Value).Name==v.Name) return k;
			}
			return -1;
		}
		/// <summary>
		/// Hands out the same static array rather than a copy, so every instance and caller shares
		/// these entries.
		/// </summary>
		public override stPropertySelection[] GetSelectionList()
		{
			return selects;
		}
			
		/// <summary>
		/// The value is changed only through the selection list and cannot be typed in place.
		/// </summary>
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override string ToDispString()
		{
		return objProperty.ToDispString();
		}
	}
}
