using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A circle around center, outlined with color and, when fill is set, filled with fillColor.
	/// </summary>
	[Serializable]
	public class clsDrawCircle : clsDrawOutline, ISerializable
	{
		public Point center;
		public int radius = 0;

		private const int ID_Center = 2;
		private const int ID_Radius = 3;
		private const int ID_Width = 4;

		public clsDrawCircle()
		{
			name = "Circle";
			sDesc = "This performer represents a circle.";
		}

		private Rectangle square
		{
			get{return new Rectangle(center.X - radius, center.Y - radius, radius * 2, radius * 2);}
		}

		public override void Draw(Graphics g)
		{
			if(fill)
			{
				SolidBrush br = new SolidBrush(fillColor);
				g.FillEllipse(br, square);
				br.Dispose();
			}
			Pen pen = new Pen(color, width);
			g.DrawEllipse(pen, square);
			pen.Dispose();
		}

		public override void AddToPath(GraphicsPath path)
		{
			path.AddEllipse(square);
		}

		public override void ConvertOrigin(Point pt)
		{
			center.Offset(-pt.X, -pt.Y);
		}

		public override void ConvertToScreen(Point pt)
		{
			center.Offset(pt.X, pt.Y);
		}

		public override string Help()
		{
			return "Click the center, then a point on the circle.";
		}

		private int distance(Point p)
		{
			double dx = p.X - center.X;
			double dy = p.Y - center.Y;
			return (int)Math.Round(Math.Sqrt(dx * dx + dy * dy));
		}

		public override DialogResult dlgDrawingsMouseDown(object sender, MouseEventArgs e, ref int nStep, dlgDrawings owner)
		{
			Point pt = new Point(e.X, e.Y);
			if(nStep == 0)
			{
				center = pt;
				radius = 0;
				nStep++;
				return DialogResult.None;
			}
			radius = distance(pt);
			nStep++;
			return DialogResult.OK;
		}

		public override bool dlgDrawingsMouseMove(object sender, MouseEventArgs e, ref int nStep, dlgDrawings owner)
		{
			if(nStep != 1)
				return false;
			radius = distance(new Point(e.X, e.Y));
			return true;
		}

		/// <summary>
		/// Mark 0 moves the circle, mark 1 (on the right of the circle) sets the radius.
		/// </summary>
		public override void SetMarks()
		{
			if(designer != null)
			{
				designer.SetMark(0, center);
				designer.SetMark(1, new Point(center.X + radius, center.Y));
			}
		}

		public override void OnMouseMove(DrawingMark sender, MouseEventArgs e)
		{
			if(sender.Index == 0)
			{
				center = designer.GetPoint(0);
				designer.SetMark(1, new Point(center.X + radius, center.Y));
			}
			else
			{
				radius = distance(designer.GetPoint(1));
			}
			sender.Parent.Invalidate();
		}

		#region properties
		protected override void initPropCount()
		{
			nPropCount = 8;
		}

		protected override void initProperties()
		{
			base.initProperties();
			propDescs[ID_Center] = new clsPropPointDesc(ID_Center, false, null);
			propDescs[ID_Radius] = new clsPropertyDesc(ID_Radius, false, 0);
			PROPNames[ID_Center] = "Center";
			PROPDescs[ID_Center] = "The center of the circle";
			PROPNames[ID_Radius] = "Radius";
			PROPDescs[ID_Radius] = "The radius of the circle";
			initOutline(ID_Width, true);
			finishInitProperties();
		}

		public override clsPropertyDesc this[int index]
		{
			get
			{
				switch(index)
				{
					case ID_Center:
						propDescs[ID_Center].objProperty.setTypeAndValue(center);
						break;
					case ID_Radius:
						propDescs[ID_Radius].objProperty.setTypeAndValue(radius);
						break;
				}
				return base[index];
			}
		}

		public override void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			switch(index)
			{
				case ID_Center:
					center = clsPropPoint.ToPoint(propDescs[ID_Center].objProperty.getCoreValue());
					break;
				case ID_Radius:
					radius = clsProperty.ToInt(propDescs[ID_Radius].objProperty.getCoreValue());
					break;
			}
			base.OnPropertyChange(index, rawData, ref bReload);
		}
		#endregion

		public override void Copy(clsDrawing obj)
		{
			base.Copy(obj);
			clsDrawCircle d = obj as clsDrawCircle;
			if(d != null)
			{
				center = d.center;
				radius = d.radius;
			}
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("x", center.X);
			info.AddValue("y", center.Y);
			info.AddValue("r", radius);
		}

		protected clsDrawCircle(SerializationInfo info, StreamingContext context)
			: base(info, context, true)
		{
			center = new Point(info.GetInt32("x"), info.GetInt32("y"));
			radius = info.GetInt32("r");
		}
	}
}
