using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A rectangle, outlined with color and, when fill is set, filled with fillColor.
	/// clsDrawEllips draws the ellipse inside the same rectangle, clsDrawArc a part of it.
	/// </summary>
	[Serializable]
	public class clsDrawRect : clsDrawing, ISerializable
	{
		public Rectangle rc;
		public float width = 1f;
		public Color color = Color.Black;
		public bool fill = false;
		public Color fillColor = Color.White;
		/// <summary>
		/// The corner fixed by the first click while the rectangle is being drawn.
		/// </summary>
		private Point ptAnchor;

		private const int ID_Rect = 2;
		private const int ID_Width = 3;
		private const int ID_Color = 4;
		private const int ID_Fill = 5;
		private const int ID_FillColor = 6;

		public clsDrawRect()
		{
			name = "Rectangle";
			sDesc = "This performer represents a rectangle.";
		}

		public override Rectangle Bounds()
		{
			return DrawingDesign.Bounds(this, width);
		}

		public override void Draw(Graphics g)
		{
			if(fill)
			{
				SolidBrush br = new SolidBrush(fillColor);
				g.FillRectangle(br, rc);
				br.Dispose();
			}
			Pen pen = new Pen(color, width);
			g.DrawRectangle(pen, rc);
			pen.Dispose();
		}

		public override void AddToPath(GraphicsPath path)
		{
			path.AddRectangle(rc);
		}

		public override bool HitTest(Control owner, int x, int y)
		{
			return DrawingDesign.HitTest(this, x, y);
		}

		public override void ConvertOrigin(Point pt)
		{
			rc.Offset(-pt.X, -pt.Y);
		}

		public override void ConvertToScreen(Point pt)
		{
			rc.Offset(pt.X, pt.Y);
		}

		public override string Help()
		{
			return "Click one corner, then the opposite corner.";
		}

		public override DialogResult dlgDrawingsMouseDown(object sender, MouseEventArgs e, ref int nStep, dlgDrawings owner)
		{
			Point pt = new Point(e.X, e.Y);
			if(nStep == 0)
			{
				ptAnchor = pt;
				rc = new Rectangle(pt, Size.Empty);
				nStep++;
				return DialogResult.None;
			}
			rc = DrawingDesign.ToRect(ptAnchor, pt);
			nStep++;
			return DialogResult.OK;
		}

		public override bool dlgDrawingsMouseMove(object sender, MouseEventArgs e, ref int nStep, dlgDrawings owner)
		{
			if(nStep != 1)
				return false;
			rc = DrawingDesign.ToRect(ptAnchor, new Point(e.X, e.Y));
			return true;
		}

		public override DrawingDesign CreateDesigner(Form owner)
		{
			PrepareDesign(owner);
			designer = new DrawingDesign(this, owner, 2);
			SetMarks();
			return designer;
		}

		public override void SetMarks()
		{
			if(designer != null)
			{
				designer.SetMark(0, rc.Location);
				designer.SetMark(1, new Point(rc.Right, rc.Bottom));
			}
		}

		public override void OnMouseMove(DrawingMark sender, MouseEventArgs e)
		{
			rc = DrawingDesign.ToRect(designer.GetPoint(0), designer.GetPoint(1));
			sender.Parent.Invalidate();
		}

		#region properties
		protected override void initPropCount()
		{
			nPropCount = 7;
		}

		protected override void initProperties()
		{
			base.initProperties();
			propDescs[ID_Rect] = new clsPropRectDesc(ID_Rect, false, null);
			propDescs[ID_Width] = new clsPropertyDesc(ID_Width, false, 1f);
			propDescs[ID_Color] = new clsEPcolorDesc(ID_Color, false, Color.Black);
			propDescs[ID_Fill] = new clsPropBoolDesc(ID_Fill, false, false);
			propDescs[ID_FillColor] = new clsEPcolorDesc(ID_FillColor, false, Color.White);
			PROPNames[ID_Rect] = "Rectangle";
			PROPDescs[ID_Rect] = "Location and size: x, y, width, height";
			PROPNames[ID_Width] = "LineWidth";
			PROPDescs[ID_Width] = "The width of the outline";
			PROPNames[ID_Color] = "Color";
			PROPDescs[ID_Color] = "The color of the outline";
			PROPNames[ID_Fill] = "Fill";
			PROPDescs[ID_Fill] = "Indicates if the interior is filled or not";
			PROPNames[ID_FillColor] = "FillColor";
			PROPDescs[ID_FillColor] = "The color of the interior filling";
			finishInitProperties();
		}

		/// <summary>
		/// The fields are the values: each read refreshes the property from its field.
		/// </summary>
		public override clsPropertyDesc this[int index]
		{
			get
			{
				switch(index)
				{
					case ID_Rect:
						propDescs[ID_Rect].objProperty.setTypeAndValue(rc);
						break;
					case ID_Width:
						propDescs[ID_Width].objProperty.setTypeAndValue(width);
						break;
					case ID_Color:
						propDescs[ID_Color].objProperty.setTypeAndValue(color);
						break;
					case ID_Fill:
						propDescs[ID_Fill].objProperty.setTypeAndValue(fill);
						break;
					case ID_FillColor:
						propDescs[ID_FillColor].objProperty.setTypeAndValue(fillColor);
						break;
				}
				return base[index];
			}
		}

		public override void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			switch(index)
			{
				case ID_Rect:
					rc = clsPropRect.ToRect(propDescs[ID_Rect].objProperty.getCoreValue());
					break;
				case ID_Width:
					width = clsProperty.ToFloat(propDescs[ID_Width].objProperty.getCoreValue());
					break;
				case ID_Color:
					color = clsProperty.ToColor(propDescs[ID_Color].objProperty.getCoreValue());
					break;
				case ID_Fill:
					fill = clsProperty.ToBool(propDescs[ID_Fill].objProperty.getCoreValue());
					break;
				case ID_FillColor:
					fillColor = clsProperty.ToColor(propDescs[ID_FillColor].objProperty.getCoreValue());
					break;
				default:
					base.OnPropertyChange(index, rawData, ref bReload);
					break;
			}
			SetMarks();
			if(DesignPage != null)
				DesignPage.Invalidate();
		}
		#endregion

		public override void Copy(clsDrawing obj)
		{
			base.Copy(obj);
			clsDrawRect d = obj as clsDrawRect;
			if(d != null)
			{
				rc = d.rc;
				width = d.width;
				color = d.color;
				fill = d.fill;
				fillColor = d.fillColor;
			}
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("x", rc.X);
			info.AddValue("y", rc.Y);
			info.AddValue("cx", rc.Width);
			info.AddValue("cy", rc.Height);
			info.AddValue("w", width);
			info.AddValue("c", color.ToArgb());
			info.AddValue("f", fill);
			info.AddValue("fc", fillColor.ToArgb());
		}

		protected clsDrawRect(SerializationInfo info, StreamingContext context)
			: this(info, context, true)
		{
		}

		/// <summary>
		/// bFill tells whether the fill was saved.
		/// </summary>
		protected clsDrawRect(SerializationInfo info, StreamingContext context, bool bFill)
			: base(info, context)
		{
			rc = new Rectangle(info.GetInt32("x"), info.GetInt32("y"), info.GetInt32("cx"), info.GetInt32("cy"));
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
