/*
 * Wraps a Windows Forms Shortcut value as a property chosen from a fixed list. PropShortcut stores
 * the value and serializes it as an integer. PropShortcutDesc builds a 150-entry table in its
 * static constructor, pairing each allowed Shortcut with the text shown to the user. Validation,
 * display and selection-index queries are all answered from that one table. The constructors and
 * setProperty convert through ToShortcut, which keeps the value to listed keys, with ALT+0 as the
 * fallback for anything else.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
	[Serializable]
	public class PropShortcut: clsProperty, System.Runtime.Serialization.ISerializable, ICloneable
	{
		/// <summary>
		/// Values pass only if they unbox to a Shortcut present in the table. Null, other types and
		/// unlisted numbers all fall back to Alt0, not to None.
		/// </summary>
		public static Shortcut ToShortcut(object p)
		{
			if(PropShortcutDesc.IsValidValue(p))return (Shortcut)p;
			return Shortcut.Alt0;
		}

		public PropShortcut():base()
		{
			// The default is ALT+0, the same value ToShortcut falls back to, so a new property and
			// a coerced input look the same.
			this.oValue = Shortcut.Alt0;
		}
		/// <summary>
		/// Any argument is coerced through ToShortcut, so an unlisted value silently becomes ALT+0
		/// here.
		/// </summary>
		public PropShortcut(object p)
		{
			oValue = ToShortcut(p);
		}
		#region clsProperty members

		object ICloneable.Clone()
		{
			return this.Clone2();
		}

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{	
			// The enum is written as its integer under "d". Passing it through ToShortcut first
			// means an unlisted value is saved as ALT+0.
			int v = (int)ToShortcut(this.oValue);
			info.AddValue("d",v);
		}

		protected PropShortcut(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			int a = info.GetInt32("d");
			// The integer read back is checked against the table, so a number with no listed
			// Shortcut loads as ALT+0.
			oValue = ToShortcut((object)a);
		}

		public override bool setProperty(object oVal)
		{
			// Invalid input is rejected with false and the current value is kept, unlike the
			// constructor, which coerces it to ALT+0.
			if(PropShortcutDesc.IsValidValue(oVal))
			{
				this.oValue = PropShortcut.ToShortcut(oVal);
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Returns the boxed Shortcut itself, which the descriptor's SelectIndex and ToDispString
		/// read back.
		/// </summary>
		public override object getCoreValue()
		{
			return this.oValue;
		}

		/// <summary>
		/// ToString and ToDispString both give the table's label, so CtrlS shows as "CTRL+S".
		/// </summary>
		public override string ToString()
		{
			return this.ToDispString();
		}
		public override string ToDispString()
		{
			return PropShortcutDesc.ToString(this.oValue);
		}
		
		#endregion

	}

	public class PropShortcutDesc: clsPropertyDesc, ICloneable
	{
		/// <summary>
		/// Shared by all instances and filled once in the static constructor. Entries are matched
		/// by Value, and their array positions are what SelectIndex reports.
		/// </summary>
		private static stPropertySelection[] selects;

		/// <summary>
		/// Searches the 150 entries in order. A listed value returns its label, an unlisted one an
		/// empty string, and a failed cast returns the exception's message instead of throwing.
		/// </summary>
		public static string ToString(object v)
		{
			string s = "";
			try
			{
				Shortcut e = (Shortcut)v;
				// The loop stops at the first match; each Shortcut appears once, so the order only
				// affects speed.
				for(int i=0;i<selects.Length;i++)
				{
					if(e==(Shortcut)selects[i].Value)
					{
						s = selects[i].sName;
						break;
					}
				}
			}
			catch(Exception err)
			{
				s = err.Message;
			}
			return s;
		}

		static PropShortcutDesc()
		{
			// Every index from 0 to 149 is assigned below, and the lookups loop over the whole
			// array. Adding a key therefore means growing this size and filling the new slot.
			selects = new stPropertySelection[150];
			// Entries 0 to 22 cover ALT with a digit, Backspace, or F1 to F12.
			selects[ 0].sName = "ALT+0";
			selects[ 0].Value = Shortcut.Alt0;
			selects[ 1].sName = "ALT+1";
			selects[ 1].Value = Shortcut.Alt1;
			selects[ 2].sName = "ALT+2";
			selects[ 2].Value = Shortcut.Alt2;
			selects[ 3].sName = "ALT+3";
			selects[ 3].Value = Shortcut.Alt3;
			selects[ 4].sName = "ALT+4";
			selects[ 4].Value = Shortcut.Alt4;
			selects[ 5].sName = "ALT+5";
			selects[ 5].Value = Shortcut.Alt5;
			selects[ 6].sName = "ALT+6";
			selects[ 6].Value = Shortcut.Alt6;
			selects[ 7].sName = "ALT+7";
			selects[ 7].Value = Shortcut.Alt7;
			selects[ 8].sName = "ALT+8";
			selects[ 8].Value = Shortcut.Alt8;
			selects[ 9].sName = "ALT+9";
			selects[ 9].Value = Shortcut.Alt9;
			selects[10].sName = "ALT+BACKSPACE";
			selects[10].Value = Shortcut.AltBksp;
			selects[11].sName = "ALT+F1";
			selects[11].Value = Shortcut.AltF1;
			selects[12].sName = "ALT+F2";
			selects[12].Value = Shortcut.AltF2;
			selects[13].sName = "ALT+F3";
			selects[13].Value = Shortcut.AltF3;
			selects[14].sName = "ALT+F4";
			selects[14].Value = Shortcut.AltF4;
			selects[15].sName = "ALT+F5";
			selects[15].Value = Shortcut.AltF5;
			selects[16].sName = "ALT+F6";
			selects[16].Value = Shortcut.AltF6;
			selects[17].sName = "ALT+F7";
			selects[17].Value = Shortcut.AltF7;
			selects[18].sName = "ALT+F8";
			selects[18].Value = Shortcut.AltF8;
			selects[19].sName = "ALT+F9";
			selects[19].Value = Shortcut.AltF9;
			selects[20].sName = "ALT+F10";
			selects[20].Value = Shortcut.AltF10;
			selects[21].sName = "ALT+F11";
			selects[21].Value = Shortcut.AltF11;
			selects[22].sName = "ALT+F12";
			selects[22].Value = Shortcut.AltF12;
			// Entries 23 to 37 cover CTRL with a digit, A to D, and Delete.
			selects[23].sName = "CTRL+0";
			selects[23].Value = Shortcut.Ctrl0;
			selects[24].sName = "CTRL+1";
			selects[24].Value = Shortcut.Ctrl1;
			selects[25].sName = "CTRL+2";
			selects[25].Value = Shortcut.Ctrl2;
			selects[26].sName = "CTRL+3";
			selects[26].Value = Shortcut.Ctrl3;
			selects[27].sName = "CTRL+4";
			selects[27].Value = Shortcut.Ctrl4;
			selects[28].sName = "CTRL+5";
			selects[28].Value = Shortcut.Ctrl5;
			selects[29].sName = "CTRL+6";
			selects[29].Value = Shortcut.Ctrl6;
			selects[30].sName = "CTRL+7";
			selects[30].Value = Shortcut.Ctrl7;
			selects[31].sName = "CTRL+8";
			selects[31].Value = Shortcut.Ctrl8;
			selects[32].sName = "CTRL+9";
			selects[32].Value = Shortcut.Ctrl9;
			selects[33].sName = "CTRL+A";
			selects[33].Value = Shortcut.CtrlA;
			selects[34].sName = "CTRL+B";
			selects[34].Value = Shortcut.CtrlB;
			selects[35].sName = "CTRL+C";
			selects[35].Value = Shortcut.CtrlC;
			selects[36].sName = "CTRL+D";
			selects[36].Value = Shortcut.CtrlD;
			selects[37].sName = "CTRL+DELETE";
			selects[37].Value = Shortcut.CtrlDel;
			// CTRL+E and CTRL+F take the last two slots, 148 and 149. In the selection list they
			// therefore come after SHIFT+INSERT rather than between CTRL+DELETE and CTRL+F1.
			selects[148].sName = "CTRL+E";
			selects[148].Value = Shortcut.CtrlE;
			selects[149].sName = "CTRL+F";
			selects[149].Value = Shortcut.CtrlF;
			// Function keys are ordered by text, so F10 to F12 come before F2.
			selects[38].sName = "CTRL+F1";
			selects[38].Value = Shortcut.CtrlF1;
			selects[39].sName = "CTRL+F10";
			selects[39].Value = Shortcut.CtrlF10;
			selects[40].sName = "CTRL+F11";
			selects[40].Value = Shortcut.CtrlF11;
			selects[41].sName = "CTRL+F12";
			selects[41].Value = Shortcut.CtrlF12;
			selects[42].sName = "CTRL+F2";
			selects[42].Value = Shortcut.CtrlF2;
			selects[43].sName = "CTRL+F3";
			selects[43].Value = Shortcut.CtrlF3;
			selects[44].sName = "CTRL+F4";
			selects[44].Value = Shortcut.CtrlF4;
			selects[45].sName = "CTRL+F5";
			selects[45].Value = Shortcut.CtrlF5;
			selects[46].sName = "CTRL+F6";
			selects[46].Value = Shortcut.CtrlF6;
			selects[47].sName = "CTRL+F7";
			selects[47].Value = Shortcut.CtrlF7;
			selects[48].sName = "CTRL+F8";
			selects[48].Value = Shortcut.CtrlF8;
			selects[49].sName = "CTRL+F9";
			selects[49].Value = Shortcut.CtrlF9;
			// Entries 50 to 63 continue CTRL with G to S, including Ins as entry 53.
			selects[50].sName = "CTRL+G";
			selects[50].Value = Shortcut.CtrlG;
			selects[51].sName = "CTRL+H";
			selects[51].Value = Shortcut.CtrlH;
			selects[52].sName = "CTRL+I";
			selects[52].Value = Shortcut.CtrlI;
			selects[53].sName = "CTRL+Ins";
			selects[53].Value = Shortcut.CtrlIns;
			selects[54].sName = "CTRL+J";
			selects[54].Value = Shortcut.CtrlJ;
			selects[55].sName = "CTRL+K";
			selects[55].Value = Shortcut.CtrlK;
			selects[56].sName = "CTRL+L";
			selects[56].Value = Shortcut.CtrlL;
			selects[57].sName = "CTRL+M";
			selects[57].Value = Shortcut.CtrlM;
			selects[58].sName = "CTRL+N";
			selects[58].Value = Shortcut.CtrlN;
			selects[59].sName = "CTRL+O";
			selects[59].Value = Shortcut.CtrlO;
			selects[60].sName = "CTRL+P";
			selects[60].Value = Shortcut.CtrlP;
			selects[61].sName = "CTRL+Q";
			selects[61].Value = Shortcut.CtrlQ;
			selects[62].sName = "CTRL+R";
			selects[62].Value = Shortcut.CtrlR;
			selects[63].sName = "CTRL+S";
			selects[63].Value = Shortcut.CtrlS;
			// Entries 64 to 111 cover CTRL+SHIFT with a digit, a letter, or a function key;
			// SelectIndex for CtrlShiftA returns 74.
			selects[64].sName = "CTRL+SHIFT+0";
			selects[64].Value = Shortcut.CtrlShift0;
			selects[65].sName = "CTRL+SHIFT+1";
			selects[65].Value = Shortcut.CtrlShift1;
			selects[66].sName = "CTRL+SHIFT+2";
			selects[66].Value = Shortcut.CtrlShift2;
			selects[67].sName = "CTRL+SHIFT+3";
			selects[67].Value = Shortcut.CtrlShift3;
			selects[68].sName = "CTRL+SHIFT+4";
			selects[68].Value = Shortcut.CtrlShift4;
			selects[69].sName = "CTRL+SHIFT+5";
			selects[69].Value = Shortcut.CtrlShift5;
			selects[70].sName = "CTRL+SHIFT+6";
			selects[70].Value = Shortcut.CtrlShift6;
			selects[71].sName = "CTRL+SHIFT+7";
			selects[71].Value = Shortcut.CtrlShift7;
			selects[72].sName = "CTRL+SHIFT+8";
			selects[72].Value = Shortcut.CtrlShift8;
			selects[73].sName = "CTRL+SHIFT+9";
			selects[73].Value = Shortcut.CtrlShift9;
			selects[74].sName = "CTRL+SHIFT+A";
			selects[74].Value = Shortcut.CtrlShiftA;
			selects[75].sName = "CTRL+SHIFT+B";
			selects[75].Value = Shortcut.CtrlShiftB;
			selects[76].sName = "CTRL+SHIFT+C";
			selects[76].Value = Shortcut.CtrlShiftC;
			selects[77].sName = "CTRL+SHIFT+D";
			selects[77].Value = Shortcut.CtrlShiftD;
			selects[78].sName = "CTRL+SHIFT+E";
			selects[78].Value = Shortcut.CtrlShiftE;
			selects[79].sName = "CTRL+SHIFT+F";
			selects[79].Value = Shortcut.CtrlShiftF;
			selects[80].sName = "CTRL+SHIFT+F1";
			selects[80].Value = Shortcut.CtrlShiftF1;
			selects[81].sName = "CTRL+SHIFT+F10";
			selects[81].Value = Shortcut.CtrlShiftF10;
			selects[82].sName = "CTRL+SHIFT+F11";
			selects[82].Value = Shortcut.CtrlShiftF11;
			selects[83].sName = "CTRL+SHIFT+F12";
			selects[83].Value = Shortcut.CtrlShiftF12;
			selects[84].sName = "CTRL+SHIFT+F2";
			selects[84].Value = Shortcut.CtrlShiftF2;
			selects[85].sName = "CTRL+SHIFT+F3";
			selects[85].Value = Shortcut.CtrlShiftF3;
			selects[86].sName = "CTRL+SHIFT+F4";
			selects[86].Value = Shortcut.CtrlShiftF4;
			selects[87].sName = "CTRL+SHIFT+F5";
			selects[87].Value = Shortcut.CtrlShiftF5;
			selects[88].sName = "CTRL+SHIFT+F6";
			selects[88].Value = Shortcut.CtrlShiftF6;
			selects[89].sName = "CTRL+SHIFT+F7";
			selects[89].Value = Shortcut.CtrlShiftF7;
			selects[90].sName = "CTRL+SHIFT+F8";
			selects[90].Value = Shortcut.CtrlShiftF8;
			selects[91].sName = "CTRL+SHIFT+F9";
			selects[91].Value = Shortcut.CtrlShiftF9;
			selects[92].sName = "CTRL+SHIFT+G";
			selects[92].Value = Shortcut.CtrlShiftG;
			selects[93].sName = "CTRL+SHIFT+H";
			selects[93].Value = Shortcut.CtrlShiftH;
			selects[94].sName = "CTRL+SHIFT+I";
			selects[94].Value = Shortcut.CtrlShiftI;
			selects[95].sName = "CTRL+SHIFT+J";
			selects[95].Value = Shortcut.CtrlShiftJ;
			selects[96].sName = "CTRL+SHIFT+K";
			selects[96].Value = Shortcut.CtrlShiftK;
			selects[97].sName = "CTRL+SHIFT+L";
			selects[97].Value = Shortcut.CtrlShiftL;
			selects[98].sName = "CTRL+SHIFT+M";
			selects[98].Value = Shortcut.CtrlShiftM;
			selects[99].sName = "CTRL+SHIFT+N";
			selects[99].Value = Shortcut.CtrlShiftN;
			selects[100].sName = "CTRL+SHIFT+O";
			selects[100].Value = Shortcut.CtrlShiftO;
			selects[101].sName = "CTRL+SHIFT+P";
			selects[101].Value = Shortcut.CtrlShiftP;
			selects[102].sName = "CTRL+SHIFT+Q";
			selects[102].Value = Shortcut.CtrlShiftQ;
			selects[103].sName = "CTRL+SHIFT+R";
			selects[103].Value = Shortcut.CtrlShiftR;
			selects[104].sName = "CTRL+SHIFT+S";
			selects[104].Value = Shortcut.CtrlShiftS;
			selects[105].sName = "CTRL+SHIFT+T";
			selects[105].Value = Shortcut.CtrlShiftT;
			selects[106].sName = "CTRL+SHIFT+U";
			selects[106].Value = Shortcut.CtrlShiftU;
			selects[107].sName = "CTRL+SHIFT+V";
			selects[107].Value = Shortcut.CtrlShiftV;
			selects[108].sName = "CTRL+SHIFT+W";
			selects[108].Value = Shortcut.CtrlShiftW;
			selects[109].sName = "CTRL+SHIFT+X";
			selects[109].Value = Shortcut.CtrlShiftX;
			selects[110].sName = "CTRL+SHIFT+Y";
			selects[110].Value = Shortcut.CtrlShiftY;
			selects[111].sName = "CTRL+SHIFT+Z";
			selects[111].Value = Shortcut.CtrlShiftZ;
			// Entries 112 to 118 finish the CTRL letters from T to Z.
			selects[112].sName = "CTRL+T";
			selects[112].Value = Shortcut.CtrlT;
			selects[113].sName = "CTRL+U";
			selects[113].Value = Shortcut.CtrlU;
			selects[114].sName = "CTRL+V";
			selects[114].Value = Shortcut.CtrlV;
			selects[115].sName = "CTRL+W";
			selects[115].Value = Shortcut.CtrlW;
			selects[116].sName = "CTRL+X";
			selects[116].Value = Shortcut.CtrlX;
			selects[117].sName = "CTRL+Y";
			selects[117].Value = Shortcut.CtrlY;
			selects[118].sName = "CTRL+Z";
			selects[118].Value = Shortcut.CtrlZ;
			// Entries 119 to 132 are unmodified keys: Del, F1 to F12, and Ins.
			selects[119].sName = "Del";
			selects[119].Value = Shortcut.Del;
			selects[120].sName = "F1";
			selects[120].Value = Shortcut.F1;
			selects[121].sName = "F10";
			selects[121].Value = Shortcut.F10;
			selects[122].sName = "F11";
			selects[122].Value = Shortcut.F11;
			selects[123].sName = "F12";
			selects[123].Value = Shortcut.F12;
			selects[124].sName = "F2";
			selects[124].Value = Shortcut.F2;
			selects[125].sName = "F3";
			selects[125].Value = Shortcut.F3;
			selects[126].sName = "F4";
			selects[126].Value = Shortcut.F4;
			selects[127].sName = "F5";
			selects[127].Value = Shortcut.F5;
			selects[128].sName = "F6";
			selects[128].Value = Shortcut.F6;
			selects[129].sName = "F7";
			selects[129].Value = Shortcut.F7;
			selects[130].sName = "F8";
			selects[130].Value = Shortcut.F8;
			selects[131].sName = "F9";
			selects[131].Value = Shortcut.F9;
			selects[132].sName = "Ins";
			selects[132].Value = Shortcut.Ins;
			// None is listed like any other key, so "no shortcut" passes IsValidValue and can be
			// chosen; it is entry 133.
			selects[133].sName = "No shortcut key is used";
			selects[133].Value = Shortcut.None;
			// Entries 134 to 147 are SHIFT combined with Delete, F1 to F12 and Insert.
			selects[134].sName = "SHIFT+DELETE";
			selects[134].Value = Shortcut.ShiftDel;
			selects[135].sName = "SHIFT+F1";
			selects[135].Value = Shortcut.ShiftF1;
			selects[136].sName = "SHIFT+F10";
			selects[136].Value = Shortcut.ShiftF10;
			selects[137].sName = "SHIFT+F11";
			selects[137].Value = Shortcut.ShiftF11;
			selects[138].sName = "SHIFT+F12";
			selects[138].Value = Shortcut.ShiftF12;
			selects[139].sName = "SHIFT+F2";
			selects[139].Value = Shortcut.ShiftF2;
			selects[140].sName = "SHIFT+F3";
			selects[140].Value = Shortcut.ShiftF3;
			selects[141].sName = "SHIFT+F4";
			selects[141].Value = Shortcut.ShiftF4;
			selects[142].sName = "SHIFT+F5";
			selects[142].Value = Shortcut.ShiftF5;
			selects[143].sName = "SHIFT+F6";
			selects[143].Value = Shortcut.ShiftF6;
			selects[144].sName = "SHIFT+F7";
			selects[144].Value = Shortcut.ShiftF7;
			selects[145].sName = "SHIFT+F8";
			selects[145].Value = Shortcut.ShiftF8;
			selects[146].sName = "SHIFT+F9";
			selects[146].Value = Shortcut.ShiftF9;
			selects[147].sName = "SHIFT+INSERT";
			selects[147].Value = Shortcut.ShiftIns;
		}
		object ICloneable.Clone()
		{
			return this.Clone2();
		}

		protected override void clsInit()
		{
			// Supplies a fresh PropShortcut, starting at ALT+0, as the value this descriptor
			// edits.
			this.objProperty = new PropShortcut();
		}

		public PropShortcutDesc():base()
		{

		}

		public PropShortcutDesc ( int idx, bool common, object sample ):base(idx, common, sample )
		{}

		public static bool IsValidValue(object x)
		{
			// Null is rejected before the cast, since unboxing null to an enum would throw.
			if(x==null)return false;
			bool v = false;
			// Any cast failure, such as a string or a boxed long, lands in the empty catch and
			// yields false.
			try
			{
				Shortcut s = (Shortcut)x;
				// A number with no entry in the table leaves v false.
				for(int i=0;i<selects.Length;i++)
				{
					if(((Shortcut)selects[i].Value)==s)
					{ v = true; break;}
				}
			}
			catch
			{

			}
			return v;
		}

		/// <summary>
		/// ToShortcut maps every input to a listed value, so this finds an index even for a value
		/// set some other way. An invalid value selects entry 0 (ALT+0).
		/// </summary>
		public override int SelectIndex()
		{
			Shortcut e = PropShortcut.ToShortcut(this.objProperty.getCoreValue());
			for(int i=0;i<selects.Length;i++)
			{
				if((Shortcut)selects[i].Value==e)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// The shared static array itself is returned, so a caller that changes an entry changes it
		/// for every descriptor.
		/// </summary>
		public override stPropertySelection[] GetSelectionList()
		{
			return selects;
		}

		public override bool allowInPlaceEditing () 
		{
			return false;
		}

		public override string ToDispString()
		{
			// Shows the label of the descriptor's current value, the same text
			// PropShortcut.ToDispString gives.
			return ToString(this.objProperty.getCoreValue());
		}
	}
}
