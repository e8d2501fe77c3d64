using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The outline (width, color) of the line, Bezier, rectangle and circle and, in the shapes with
	/// an interior, the fill (fill, fillColor). A shape gives the id of its LineWidth to initOutline:
	/// Color follows it, then Fill and FillColor.
	/// </summary>
	[Serializable]
	public abstract class clsDrawOutline : clsDrawing, ISerializable
	{
		public float width = 1f;
		public Color color = Color.Black;
		public bool fill = false;
		public Color fillColor = Color.White;
		private int nWidthID;
		private bool bHasFill;

		protected clsDrawOutline()
		{
		}

		public override Rectangle Bounds()
		{
			return DrawingDesign.Bounds(this, width);
		}

		public override bool HitTest(Control owner, int x, int y)
		{
			return DrawingDesign.HitTest(this, x, y);
		}

		/// <summary>
		/// Two marks, as the line, the rectangle and the circle have.
		/// </summary>
		public override DrawingDesign CreateDesigner(Form owner)
		{
			PrepareDesign(owner);
			designer = new DrawingDesign(this, owner, 2);
			SetMarks();
			return designer;
		}

		#region properties
		protected void initOutline(int id, bool bFill)
		{
			nWidthID = id;
			bHasFill = bFill;
			propDescs[id] = new clsPropertyDesc(id, false, 1f);
			propDescs[id + 1] = new clsEPcolorDesc(id + 1, false, Color.Black);
			PROPNames[id] = "LineWidth";
			PROPDescs[id] = "The width of the outline";
			PROPNames[id + 1] = "Color";
			PROPDescs[id + 1] = "The color of the outline";
			if(bFill)
			{
				propDescs[id + 2] = new clsPropBoolDesc(id + 2, false, false);
				propDescs[id + 3] = new clsEPcolorDesc(id + 3, false, Color.White);
				PROPNames[id + 2] = "Fill";
				PROPDescs[id + 2] = "Indicates if the interior is filled or not";
				PROPNames[id + 3] = "FillColor";
				PROPDescs[id + 3] = "The color of the interior filling";
			}
		}

		/// <summary>
		/// The fields are the values: each read refreshes the property from its field.
		/// </summary>
		public override clsPropertyDesc this[int index]
		{
			get
			{
				object[] values = {width, color, fill, fillColor};
				int i = index - nWidthID;
				if(i >= 0 && i < (bHasFill ? 4 : 2))
					propDescs[index].objProperty.setTypeAndValue(values[i]);
				return base[index];
			}
		}

		/// <summary>
		/// The shapes take their own properties first; every change then moves the marks and
		/// repaints the page.
		/// </summary>
		public override void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			if(index == nWidthID)
				width = clsProperty.ToFloat(propDescs[index].objProperty.getCoreValue());
			else if(index == nWidthID + 1)
				color = clsProperty.ToColor(propDescs[index].objProperty.getCoreValue());
			else if(bHasFill && index == nWidthID + 2)
				fill = clsProperty.ToBool(propDescs[index].objProperty.getCoreValue());
			else if(bHasFill && index == nWidthID + 3)
				fillColor = clsProperty.ToColor(propDescs[index].objProperty.getCoreValue());
			else
				base.OnPropertyChange(index, rawData, ref bReload);
			SetMarks();
			if(DesignPage != null)
				DesignPage.Invalidate();
		}
		#endregion

		public override void Copy(clsDrawing obj)
		{
			base.Copy(obj);
			clsDrawOutline d = obj as clsDrawOutline;
			if(d != null)
			{
				width = d.width;
				color = d.color;
				fill = d.fill;
				fillColor = d.fillColor;
			}
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("w", width);
			info.AddValue("c", color.ToArgb());
			if(bHasFill)
			{
				info.AddValue("f", fill);
				info.AddValue("fc", fillColor.ToArgb());
			}
		}

		/// <summary>
		/// bFill tells whether the fill was saved.
		/// </summary>
		protected clsDrawOutline(SerializationInfo info, StreamingContext context, bool bFill)
			: base(info, context)
		{
			width = info.GetSingle("w");
			color = Color.FromArgb(info.GetInt32("c"));
			if(bFill)
			{
				fill = info.GetBoolean("f");
				fillColor = Color.FromArgb(info.GetInt32("fc"));
			}
		}
	}
}
