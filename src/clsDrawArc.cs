using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A part of the ellipse inside rc, from startAngle and running clockwise over endAngle
	/// degrees: endAngle is the sweep (the page's DrawArc method passes its SweepAngle in it).
	/// </summary>
	[Serializable]
	public class clsDrawArc : clsDrawing, ISerializable
	{
		public Rectangle rc;
		public float width = 1f;
		public Color color = Color.Black;
		public float startAngle = 0f;
		public float endAngle = 90f;
		/// <summary>
		/// The corner fixed by the first click while the arc is being drawn.
		/// </summary>
		private Point ptAnchor;

		private const int ID_Rect = 2;
		private const int ID_Width = 3;
		private const int ID_Color = 4;
		private const int ID_Start = 5;
		private const int ID_Sweep = 6;

		public clsDrawArc()
		{
			name = "Arc";
			sDesc = "This performer represents an arc.";
		}

		public override Rectangle Bounds()
		{
			return DrawingDesign.Bounds(this, width);
		}

		public override void Draw(Graphics g)
		{
			// GDI+ refuses an arc in an empty rectangle.
			if(rc.Width > 0 && rc.Height > 0)
			{
				Pen pen = new Pen(color, width);
				g.DrawArc(pen, rc, startAngle, endAngle);
				pen.Dispose();
			}
		}

		public override void AddToPath(GraphicsPath path)
		{
			if(rc.Width > 0 && rc.Height > 0)
			{
				GraphicsPath line = new GraphicsPath();
				line.AddArc(rc, startAngle, endAngle);
				DrawingDesign.AddStroke(path, line, width);
				line.Dispose();
			}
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
			return "Click one corner of the rectangle around the arc, then the opposite corner. The angles are set in the properties.";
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
			propDescs[ID_Start] = new clsPropertyDesc(ID_Start, false, 0f);
			propDescs[ID_Sweep] = new clsPropertyDesc(ID_Sweep, false, 90f);
			PROPNames[ID_Rect] = "Rectangle";
			PROPDescs[ID_Rect] = "The rectangle around the arc: x, y, width, height";
			PROPNames[ID_Width] = "LineWidth";
			PROPDescs[ID_Width] = "The width of the arc";
			PROPNames[ID_Color] = "Color";
			PROPDescs[ID_Color] = "The color of the arc";
			PROPNames[ID_Start] = "StartAngle";
			PROPDescs[ID_Start] = "Starting angle in degree, clockwise from x-axis";
			PROPNames[ID_Sweep] = "SweepAngle";
			PROPDescs[ID_Sweep] = "Angle in degrees measured clockwise from the starting angle to the end of the arc";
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
					case ID_Start:
						propDescs[ID_Start].objProperty.setTypeAndValue(startAngle);
						break;
					case ID_Sweep:
						propDescs[ID_Sweep].objProperty.setTypeAndValue(endAngle);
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
				case ID_Start:
					startAngle = clsProperty.ToFloat(propDescs[ID_Start].objProperty.getCoreValue());
					break;
				case ID_Sweep:
					endAngle = clsProperty.ToFloat(propDescs[ID_Sweep].objProperty.getCoreValue());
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
			clsDrawArc d = obj as clsDrawArc;
			if(d != null)
			{
				rc = d.rc;
				width = d.width;
				color = d.color;
				startAngle = d.startAngle;
				endAngle = d.endAngle;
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
			info.AddValue("a1", startAngle);
			info.AddValue("a2", endAngle);
		}

		protected clsDrawArc(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			rc = new Rectangle(info.GetInt32("x"), info.GetInt32("y"), info.GetInt32("cx"), info.GetInt32("cy"));
			width = info.GetSingle("w");
			color = Color.FromArgb(info.GetInt32("c"));
			startAngle = info.GetSingle("a1");
			endAngle = info.GetSingle("a2");
		}
	}
}
