/*
 * Holds a System.Drawing.Size and turns other inputs into one: a "w,h" string, a SizeF, a Point or
 * a PointF, with fractional parts dropped. The descriptor allows in-place editing and also opens
 * dlgSize seeded with the current width and height, writing the result back through setProperty.
 * Serialization stores width and height as two integers under "w" and "h".
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	#region clsPropSizeDesc
	public class clsPropSizeDesc : clsPropertyDesc, ICloneable
	{
		#region Methods: Constructors
		protected override void clsInit()
		{
			objProperty = new clsPropSize();
		}
		public clsPropSizeDesc()
		{
		}
		public clsPropSizeDesc(int idx, bool common, object sample) : base(idx, common, sample)
		{
		}
		#endregion
		#region Methods: Overridables
		public override bool showSelectionDialog(Form frmOwner, ref object retValue)
		{
			dlgSize dlg = new dlgSize();
			try
			{
				// If the value is not a Size, the cast throws and the dialog opens without seeded
				// values.
				Size sz = (Size)this.objProperty.getValue();
				dlg.SetData(sz.Width, sz.Height, true);
			}
			catch{}
			if(clsAppGlobals.ShowModule(dlg, frmOwner) == DialogResult.OK)
			{
				retValue = new Size(dlg.w, dlg.h);
				this.objProperty.setProperty(retValue);
				return true;
			}
			return false;
		}
		public override bool allowInPlaceEditing()
		{
			return true;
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

	#region clsPropSize
	[Serializable]
    public class clsPropSize : clsProperty, System.Runtime.Serialization.ISerializable, ICloneable
	{
		/// <summary>
		/// A non-Size input gives 1,1, not the 0,0 default the constructors use.
		/// </summary>
		public static Size ToSize(Object p)
		{
			if(p != null && p is Size) return (Size)p;
			Size sz = new Size(1,1);
			return sz;
		}
		#region ICloneable
		Object ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion
		public override bool setProperty(object oVal)
		{
			if(oVal != null)
			{
				// A string goes through FromString, and true is returned even when parsing fails
				// and the size stays as it was.
				if(oVal is string)
				{
					this.FromString(oVal.ToString());
					return true;
				}
				else if(oVal is Size)
				{
					oValue = oVal;
					return true;
				}
				else if(oVal is SizeF)
				{
					// The casts truncate toward zero. For example, SizeF(2.7, 3.2) becomes 2 by 3,
					// and PointF(-1.5, 4.9) becomes -1 by 4.
					SizeF sz0 = (SizeF)oVal;
					Size sz = new Size((int)sz0.Width, (int)sz0.Height);
					oValue = sz;
					return true;
				}
				else if(oVal is Point)
				{
					Point pt = (Point)oVal;
					Size sz = new Size(pt.X, pt.Y);
					oValue = sz;
					return true;
				}
				else if(oVal is PointF)
				{
					PointF pt = (PointF)oVal;
					Size sz = new Size((int)pt.X, (int)pt.Y);
					oValue = sz;
					return true;
				}
			}
			return false;
		}
		#region ISerializable
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// A value that is missing or not a Size is reset to 0,0 before it is saved.
			if(oValue == null) oValue = new Size(0,0);
			Size sz;
			try
			{
				sz = (Size)oValue;
			}
			catch
			{
				sz = new Size(0,0);
				oValue = sz;
			}
			info.AddValue("w", sz.Width);
			info.AddValue("h", sz.Height);
		}

		// The special constructor is used to deserialize values.
		protected clsPropSize( SerializationInfo info, StreamingContext context ) 
		{
			oValue = new Size(0,0);
			Size sz = new Size(0,0);
			sz.Width = info.GetInt32("w");
			sz.Height = info.GetInt32("h");
			oValue = sz;
		}
		#endregion
		public clsPropSize()
		{
			this.oValue = new Size(0,0);
		}
		public clsPropSize(Object p)
		{
			// Only a boxed Size survives the cast. Anything else, null included, gives 0,0.
			try
			{
				Size sz = (Size)p;
				this.oValue = new Size(sz.Width, sz.Height);
			}
			catch
			{
				this.oValue = new Size(0,0);
			}
		}
		public override string ToDispString()
		{
			if(oValue == null) oValue = new Size(0,0);
			Size sz;
			try
			{
				sz = (Size)oValue;
			}
			catch
			{
				sz = new Size(0,0);
				oValue = sz;
			}
			// Writes the same "w,h" form that FromString parses, for example "640,480".
			string ret = sz.Width.ToString();
			ret = ret+",";
			ret = ret+sz.Height.ToString();
			return ret;
		}
		/// <summary>
		/// Splits at the first comma, which must come after position 0. For example, "640,480"
		/// gives 640 by 480. "640" and ",480" are ignored, and "1,2,3" fails to parse "2,3", so the
		/// value stays as it was. int.Parse allows surrounding spaces, so "640, 480" is accepted.
		/// </summary>
		public override void FromString(string s)
		{
			if(s != null)
			{
				int idx;
				idx = s.IndexOf(",");
				if(idx > 0)
				{
					try
					{
						int w, h;
						string sub = s.Substring(0, idx);
						w = int.Parse(sub);
						sub = s.Substring(idx+1);
						h = int.Parse(sub);
						if(oValue == null) oValue = new Size(w,h);
						else
						{
							Size sz = new Size(w,h);
							oValue = sz;
						}
					}
					catch{}
				}
			}
		}
	}
	#endregion
}
