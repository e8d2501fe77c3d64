using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A Bezier spline from ptStart to ptEnd, bent by two control points.
	/// </summary>
	[Serializable]
	public class clsDrawBezier : clsDrawOutline, ISerializable
	{
		public Point ptStart;
		public Point ptControl1;
		public Point ptControl2;
		public Point ptEnd;

		private const int ID_Start = 2;
		private const int ID_Control1 = 3;
		private const int ID_Control2 = 4;
		private const int ID_End = 5;
		private const int ID_Width = 6;
		private const int ID_Color = 7;

		public clsDrawBezier()
		{
			name = "Bezier";
			sDesc = "This performer represents a Bezier spline.";
		}

		public override void Draw(Graphics g)
		{
			Pen pen = new Pen(color, width);
			g.DrawBezier(pen, ptStart, ptControl1, ptControl2, ptEnd);
			pen.Dispose();
		}

		public override void AddToPath(GraphicsPath path)
		{
			GraphicsPath line = new GraphicsPath();
			line.AddBezier(ptStart, ptControl1, ptControl2, ptEnd);
			DrawingDesign.AddStroke(path, line, width);
			line.Dispose();
		}

		public override void ConvertOrigin(Point pt)
		{
			ConvertToScreen(new Point(-pt.X, -pt.Y));
		}

		public override void ConvertToScreen(Point pt)
		{
			ptStart.Offset(pt.X, pt.Y);
			ptControl1.Offset(pt.X, pt.Y);
			ptControl2.Offset(pt.X, pt.Y);
			ptEnd.Offset(pt.X, pt.Y);
		}

		public override string Help()
		{
			return "Click the start point, the end point, then the first and the second control point.";
		}

		public override DialogResult dlgDrawingsMouseDown(object sender, MouseEventArgs e, ref int nStep, dlgDrawings owner)
		{
			dlgDrawingsMouseMove(sender, e, ref nStep, owner);
			if(nStep == 0)
			{
				ptStart = ptControl1 = ptControl2 = ptEnd = new Point(e.X, e.Y);
			}
			nStep++;
			return (nStep < 4) ? DialogResult.None : DialogResult.OK;
		}

		/// <summary>
		/// Step 1 places the end (the curve is a straight line until the control points are set),
		/// step 2 the first control point, step 3 the second.
		/// </summary>
		public override bool dlgDrawingsMouseMove(object sender, MouseEventArgs e, ref int nStep, dlgDrawings owner)
		{
			Point pt = new Point(e.X, e.Y);
			switch(nStep)
			{
				case 1:
					ptEnd = pt;
					ptControl1 = ptStart;
					ptControl2 = pt;
					return true;
				case 2:
					ptControl1 = pt;
					return true;
				case 3:
					ptControl2 = pt;
					return true;
			}
			return false;
		}

		/// <summary>
		/// Marks in the order start, control 1, control 2, end.
		/// </summary>
		public override DrawingDesign CreateDesigner(Form owner)
		{
			PrepareDesign(owner);
			designer = new DrawingDesign(this, owner, 4);
			SetMarks();
			return designer;
		}

		public override void SetMarks()
		{
			if(designer != null)
			{
				designer.SetMark(0, ptStart);
				designer.SetMark(1, ptControl1);
				designer.SetMark(2, ptControl2);
				designer.SetMark(3, ptEnd);
			}
		}

		public override void OnMouseMove(DrawingMark sender, MouseEventArgs e)
		{
			Point pt = designer.GetPoint(sender.Index);
			switch(sender.Index)
			{
				case 0:
					ptStart = pt;
					break;
				case 1:
					ptControl1 = pt;
					break;
				case 2:
					ptControl2 = pt;
					break;
				default:
					ptEnd = pt;
					break;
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
			propDescs[ID_Start] = new clsPropPointDesc(ID_Start, false, null);
			propDescs[ID_Control1] = new clsPropPointDesc(ID_Control1, false, null);
			propDescs[ID_Control2] = new clsPropPointDesc(ID_Control2, false, null);
			propDescs[ID_End] = new clsPropPointDesc(ID_End, false, null);
			PROPNames[ID_Start] = "StartPoint";
			PROPDescs[ID_Start] = "The start point of the Bezier spline";
			PROPNames[ID_Control1] = "ControlPoint1";
			PROPDescs[ID_Control1] = "The first control point";
			PROPNames[ID_Control2] = "ControlPoint2";
			PROPDescs[ID_Control2] = "The second control point";
			PROPNames[ID_End] = "EndPoint";
			PROPDescs[ID_End] = "The end point of the Bezier spline";
			initOutline(ID_Width, false);
			PROPDescs[ID_Width] = "The line-width of the Bezier spline";
			PROPDescs[ID_Color] = "The color of the Bezier spline";
			finishInitProperties();
		}

		public override clsPropertyDesc this[int index]
		{
			get
			{
				switch(index)
				{
					case ID_Start:
						propDescs[ID_Start].objProperty.setTypeAndValue(ptStart);
						break;
					case ID_Control1:
						propDescs[ID_Control1].objProperty.setTypeAndValue(ptControl1);
						break;
					case ID_Control2:
						propDescs[ID_Control2].objProperty.setTypeAndValue(ptControl2);
						break;
					case ID_End:
						propDescs[ID_End].objProperty.setTypeAndValue(ptEnd);
						break;
				}
				return base[index];
			}
		}

		public override void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			switch(index)
			{
				case ID_Start:
					ptStart = clsPropPoint.ToPoint(propDescs[ID_Start].objProperty.getCoreValue());
					break;
				case ID_Control1:
					ptControl1 = clsPropPoint.ToPoint(propDescs[ID_Control1].objProperty.getCoreValue());
					break;
				case ID_Control2:
					ptControl2 = clsPropPoint.ToPoint(propDescs[ID_Control2].objProperty.getCoreValue());
					break;
				case ID_End:
					ptEnd = clsPropPoint.ToPoint(propDescs[ID_End].objProperty.getCoreValue());
					break;
			}
			base.OnPropertyChange(index, rawData, ref bReload);
		}
		#endregion

		public override void Copy(clsDrawing obj)
		{
			base.Copy(obj);
			clsDrawBezier d = obj as clsDrawBezier;
			if(d != null)
			{
				ptStart = d.ptStart;
				ptControl1 = d.ptControl1;
				ptControl2 = d.ptControl2;
				ptEnd = d.ptEnd;
			}
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("x1", ptStart.X);
			info.AddValue("y1", ptStart.Y);
			info.AddValue("x2", ptControl1.X);
			info.AddValue("y2", ptControl1.Y);
			info.AddValue("x3", ptControl2.X);
			info.AddValue("y3", ptControl2.Y);
			info.AddValue("x4", ptEnd.X);
			info.AddValue("y4", ptEnd.Y);
		}

		protected clsDrawBezier(SerializationInfo info, StreamingContext context)
			: base(info, context, false)
		{
			ptStart = new Point(info.GetInt32("x1"), info.GetInt32("y1"));
			ptControl1 = new Point(info.GetInt32("x2"), info.GetInt32("y2"));
			ptControl2 = new Point(info.GetInt32("x3"), info.GetInt32("y3"));
			ptEnd = new Point(info.GetInt32("x4"), info.GetInt32("y4"));
		}
	}
}
