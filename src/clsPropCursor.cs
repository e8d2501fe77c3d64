/*
 * Holds a cursor property value as an EPCursor, which pairs a Windows Forms cursor with a display
 * name. It converts between that form, raw Cursor objects and the integer positions used by
 * clsPropCursorDesc. Incoming values of any type pass through ToEPCursor, so a missing or foreign
 * value falls back to a fresh EPCursor. Serialization writes the EPCursor under key "s", and the
 * deserializing constructor reads it back, substituting a new EPCursor if reading fails.
 */
using System;
using System.Runtime.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;

namespace CyvoLix
{
	[Serializable()]
	public class clsPropCursor: clsProperty, ISerializable, ICloneable
	{
		#region CursorImp
		/// <summary>
		/// Returns the argument itself when it is already an EPCursor; null or any other type
		/// yields a new EPCursor.
		/// </summary>
		public static EPCursor ToEPCursor(object p)
		{
			if(p==null) return new EPCursor();
			try
			{
				if(p is EPCursor)
				{
					EPCursor v=(EPCursor)p;
					return v;
				}
			}
			catch{}
			return new EPCursor();
		}
		/// <summary>
		/// Unwraps an EPCursor to its cur field and passes a Cursor through unchanged; null or any
		/// other type maps to Cursors.Default.
		/// </summary>
		public static System.Windows.Forms.Cursor ToCursor(object p)
		{
			if(p==null) return Cursors.Default;
			if(p is EPCursor) return ((EPCursor)p).cur;
			if(p is System.Windows.Forms.Cursor) return (System.Windows.Forms.Cursor)p;
			return Cursors.Default;
		}
		#endregion
	
		public clsPropCursor()
		{
			oValue=new EPCursor();
		}
		public clsPropCursor(object v)
		{
			oValue=ToEPCursor(v);
		}
		#region ICloneable メンバ
		object ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion
		/// <summary>
		/// Gives the list position of the held cursor by matching its name through
		/// clsPropCursorDesc.ToInt, so an unknown name counts as 0.
		/// </summary>
		public int CursorToInt()
		{
			EPCursor v=ToEPCursor(this.oValue);
			return clsPropCursorDesc.ToInt(v);
		}
		#region Serializable
		public override void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			EPCursor v = ToEPCursor(this.oValue);
			info.AddValue("s",v,typeof(EPCursor));
		}
		protected clsPropCursor(SerializationInfo info, StreamingContext context)
		{
			try
			{
				this.oValue=(EPCursor)info.GetValue("s",typeof(EPCursor));
			}catch
			{
				this.oValue=new EPCursor();
			}
		}
		#endregion
		
		/// <summary>
		/// A raw Cursor replaces only the cur field of the held EPCursor, and the result is written
		/// back to oValue; every other type goes to the base implementation.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			if(oVal is Cursor)
			{
				EPCursor v=ToEPCursor(oValue);
				v.cur=(Cursor)oVal;
				oValue=v;
				return true;
			}
			return base.setProperty (oVal);
		}
		/// <summary>
		/// Maps 0 to 27 in the same order as clsPropCursorDesc's table, so 7 gives IBeam named
		/// "I-beam". Out-of-range input such as 99 becomes Default, and n is reset to 0 so that the
		/// name also reads "Default".
		/// </summary>
		public static EPCursor IntToCursor(int n)
		{
			Cursor cur;
			switch(n)
			{
				case 0:cur=Cursors.Default;break;
				case 1:cur=Cursors.AppStarting;break;
				case 2:cur=Cursors.Arrow;break;
				case 3:cur=Cursors.Cross;break;
				case 4:cur=Cursors.Hand;break;
				case 5:cur=Cursors.Help;break;
				case 6:cur=Cursors.HSplit;break;
				case 7:cur=Cursors.IBeam;break;
				case 8:cur=Cursors.No;break;
				case 9:cur=Cursors.NoMove2D;break;
				case 10:cur=Cursors.NoMoveHoriz;break;
				case 11:cur=Cursors.NoMoveVert;break;
				case 12:cur=Cursors.PanEast;break;
				case 13:cur=Cursors.PanNE;break;
				case 14:cur=Cursors.PanNorth;break;
				case 15:cur=Cursors.PanNW;break;
				case 16:cur=Cursors.PanSE;break;
				case 17:cur=Cursors.PanSouth;break;
				case 18:cur=Cursors.PanSW;break;
				case 19:cur=Cursors.PanWest;break;
				case 20:cur=Cursors.SizeAll;break;
				case 21:cur=Cursors.SizeNESW;break;
				case 22:cur=Cursors.SizeNS;break;
				case 23:cur=Cursors.SizeNWSE;break;
				case 24:cur=Cursors.SizeWE;break;
				case 25:cur=Cursors.UpArrow;break;
				case 26:cur=Cursors.VSplit;break;
				case 27:cur=Cursors.WaitCursor;break;
				default:cur=Cursors.Default;n=0;break;
			}
			EPCursor v=new EPCursor();
			v.cur=cur;
			// The name is the list's sName, which ToInt and SelectIndex match.
			v.Name=clsPropCursorDesc.IntToString(n);
			return v;
		}
		public override string ToDispString()
		{
			EPCursor v = ToEPCursor(this.oValue);
			return v.Name;
		}

	}
}
