using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A straight line from P1 to P2.
	/// </summary>
	[Serializable]
	public class clsDrawLine : clsDrawOutline, ISerializable
	{
		public Point P1;
		public Point P2;

		private const int ID_P1 = 2;
		private const int ID_P2 = 3;
		private const int ID_Width = 4;
		private const int ID_Color = 5;

		public clsDrawLine()
		{
			name = "Line";
			sDesc = "This performer represents a line.";
		}

		public override void Draw(Graphics g)
		{
			Pen pen = new Pen(color, width);
			g.DrawLine(pen, P1, P2);
			pen.Dispose();
		}

		public override void AddToPath(GraphicsPath path)
		{
			GraphicsPath line = new GraphicsPath();
			line.AddLine(P1, P2);
			DrawingDesign.AddStroke(path, line, width);
			line.Dispose();
		}

		public override void ConvertOrigin(Point pt)
		{
			P1.Offset(-pt.X, -pt.Y);
			P2.Offset(-pt.X, -pt.Y);
		}

		public override void ConvertToScreen(Point pt)
		{
			P1.Offset(pt.X, pt.Y);
			P2.Offset(pt.X, pt.Y);
		}

		public override string Help()
		{
			return "Click the start point, then the end point of the line.";
		}

		public override DialogResult dlgDrawingsMouseDown(object sender, MouseEventArgs e, ref int nStep, dlgDrawings owner)
		{
			Point pt = new Point(e.X, e.Y);
			if(nStep == 0)
			{
				P1 = pt;
				P2 = pt;
				nStep++;
				return DialogResult.None;
			}
			P2 = pt;
			nStep++;
			return DialogResult.OK;
		}

		public override bool dlgDrawingsMouseMove(object sender, MouseEventArgs e, ref int nStep, dlgDrawings owner)
		{
			if(nStep != 1)
				return false;
			P2 = new Point(e.X, e.Y);
			return true;
		}

		public override void SetMarks()
		{
			if(designer != null)
			{
				designer.SetMark(0, P1);
				designer.SetMark(1, P2);
			}
		}

		public override void OnMouseMove(DrawingMark sender, MouseEventArgs e)
		{
			if(sender.Index == 0)
				P1 = designer.GetPoint(0);
			else
				P2 = designer.GetPoint(1);
			sender.Parent.Invalidate();
		}

		#region properties
		protected override void initPropCount()
		{
			nPropCount = 6;
		}

		protected override void initProperties()
		{
			base.initProperties();
			propDescs[ID_P1] = new clsPropPointDesc(ID_P1, false, null);
			propDescs[ID_P2] = new clsPropPointDesc(ID_P2, false, null);
			PROPNames[ID_P1] = "StartPoint";
			PROPDescs[ID_P1] = "The starting point of the line";
			PROPNames[ID_P2] = "EndPoint";
			PROPDescs[ID_P2] = "The ending point of the line";
			initOutline(ID_Width, false);
			PROPDescs[ID_Width] = "The width of the line";
			PROPDescs[ID_Color] = "The color of the line";
			finishInitProperties();
		}

		public override clsPropertyDesc this[int index]
		{
			get
			{
				switch(index)
				{
					case ID_P1:
						propDescs[ID_P1].objProperty.setTypeAndValue(P1);
						break;
					case ID_P2:
						propDescs[ID_P2].objProperty.setTypeAndValue(P2);
						break;
				}
				return base[index];
			}
		}

		public override void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			switch(index)
			{
				case ID_P1:
					P1 = clsPropPoint.ToPoint(propDescs[ID_P1].objProperty.getCoreValue());
					break;
				case ID_P2:
					P2 = clsPropPoint.ToPoint(propDescs[ID_P2].objProperty.getCoreValue());
					break;
			}
			base.OnPropertyChange(index, rawData, ref bReload);
		}
		#endregion

		public override void Copy(clsDrawing obj)
		{
			base.Copy(obj);
			clsDrawLine d = obj as clsDrawLine;
			if(d != null)
			{
				P1 = d.P1;
				P2 = d.P2;
			}
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("x1", P1.X);
			info.AddValue("y1", P1.Y);
			info.AddValue("x2", P2.X);
			info.AddValue("y2", P2.Y);
		}

		protected clsDrawLine(SerializationInfo info, StreamingContext context)
			: base(info, context, false)
		{
			P1 = new Point(info.GetInt32("x1"), info.GetInt32("y1"));
			P2 = new Point(info.GetInt32("x2"), info.GetInt32("y2"));
		}
	}
}
