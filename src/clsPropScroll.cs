/*
 * Holds a scroll setting as a property value: an enabled flag plus margin and minimum sizes, kept
 * in clsScroll. The descriptor edits it only through the dlgScroll dialog. clsPropScroll
 * serializes the flag and four integer dimensions under one-letter keys, and rebuilds a clsScroll
 * from them on load.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	#region clsPropScrollDesc
	public class clsPropScrollDesc : clsPropertyDesc, ICloneable
	{
		#region Methods: Constructors
		protected override void clsInit()
		{
			objProperty = new clsPropScroll();
		}
		public clsPropScrollDesc()
		{
		}
		public clsPropScrollDesc(int idx, bool common, object sample) : base(idx, common, sample)
		{
		}
		#endregion
		#region Methods: Overridables
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		/// <summary>
		/// LoadData casts objProperty to clsPropScroll, so any other type throws. On OK, the
		/// dialog's obj replaces objProperty outright instead of being copied into it.
		/// </summary>
		public override bool showSelectionDialog(Form frmOwner, ref object retValue)
		{
			dlgScroll dlg = new dlgScroll();
			dlg.LoadData((clsPropScroll)objProperty);
			if(clsAppGlobals.ShowModule(dlg, frmOwner) == DialogResult.OK)
			{
				retValue = dlg.obj;
				objProperty = dlg.obj;
				return true;
			}
			return false;
		}
		public override bool useSelectionDialog()
		{
			return true;
		}
		#endregion
		#region ICloneable
		Object ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion
	}
	#endregion
	#region clsScroll
	public class clsScroll : ICloneable
	{
		public bool bEnabled;
		public Size Margin;
		public Size MinSize;
		#region ICloneable
		/// <summary>
		/// Size is a struct, so the copied Margin and MinSize are independent of the source.
		/// </summary>
		object ICloneable.Clone()
		{
			clsScroll scr = new clsScroll();
			scr.bEnabled = this.bEnabled;
			scr.Margin = this.Margin;
			scr.MinSize = this.MinSize;
			return scr;
		}
		#endregion
	}
	#endregion

	#region clsPropScroll
	[Serializable]
    public class clsPropScroll : clsProperty, System.Runtime.Serialization.ISerializable, ICloneable
	{
		public clsPropScroll()
		{
			oValue = new clsScroll();
		}
		/// <summary>
		/// Anything that is not a clsScroll, null included, gives a default clsScroll.
		/// </summary>
		public clsPropScroll(Object v)
		{
			try
			{
				clsScroll sb = v as clsScroll;
				if(sb == null) oValue = new clsScroll();
				else oValue = sb;
			}
			catch
			{
				oValue = new clsScroll();
			}
		}
		#region ISerializable
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			if(oValue == null) oValue = new clsScroll();
			clsScroll Arr = oValue as clsScroll;
			// Keys: "s" is the flag, "a"/"b" are margin height/width, and "c"/"d" are minimum
			// height/width. The deserializing constructor must read the same keys.
			info.AddValue("s", Arr.bEnabled);
			info.AddValue("a", Arr.Margin.Height);
			info.AddValue("b", Arr.Margin.Width);
			info.AddValue("c", Arr.MinSize.Height);
			info.AddValue("d", Arr.MinSize.Width);
		}

		// The special constructor is used to deserialize values.
		protected clsPropScroll( SerializationInfo info, StreamingContext context ) 
		{
			oValue = new clsScroll();
			clsScroll Arr = oValue as clsScroll;
			Arr.bEnabled = info.GetBoolean("s");
			// Margin and MinSize are fields, not properties, so their Height and Width can be
			// assigned in place.
			Arr.Margin.Height = info.GetInt32("a");
			Arr.Margin.Width = info.GetInt32("b");
			Arr.MinSize.Height = info.GetInt32("c");
			Arr.MinSize.Width = info.GetInt32("d");
		}
		#endregion

		public override string ToDispString()
		{
			clsScroll Arr = oValue as clsScroll;
			// Both a missing value and a disabled one are shown as "Not enabled".
			if(Arr == null) return "Not enabled";
			if(Arr.bEnabled) return "Enabled";
			return "Not enabled";
		}
		#region Clone
		object ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion
	}
	#endregion
}
