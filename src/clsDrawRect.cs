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
	public class clsDrawRect : clsDrawOutline, ISerializable
	{
		public Rectangle rc;
		/// <summary>
		/// The corner fixed by the first click while the rectangle is being drawn.
		/// </summary>
		private Point ptAnchor;

		private const int ID_Rect = 2;
		private const int ID_Width = 3;

		public clsDrawRect()
		{
			name = "Rectangle";
			sDesc = "This performer represents a rectangle.";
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
			PROPNames[ID_Rect] = "Rectangle";
			PROPDescs[ID_Rect] = "Location and size: x, y, width, height";
			initOutline(ID_Width, true);
			finishInitProperties();
		}

		public override clsPropertyDesc this[int index]
		{
			get
			{
				if(index == ID_Rect)
					propDescs[ID_Rect].objProperty.setTypeAndValue(rc);
				return base[index];
			}
		}

		public override void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			if(index == ID_Rect)
				rc = clsPropRect.ToRect(propDescs[ID_Rect].objProperty.getCoreValue());
			base.OnPropertyChange(index, rawData, ref bReload);
		}
		#endregion

		public override void Copy(clsDrawing obj)
		{
			base.Copy(obj);
			clsDrawRect d = obj as clsDrawRect;
			if(d != null)
				rc = d.rc;
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("x", rc.X);
			info.AddValue("y", rc.Y);
			info.AddValue("cx", rc.Width);
			info.AddValue("cy", rc.Height);
		}

		protected clsDrawRect(SerializationInfo info, StreamingContext context)
			: this(info, context, true)
		{
		}

		protected clsDrawRect(SerializationInfo info, StreamingContext context, bool bFill)
			: base(info, context, bFill)
		{
			rc = new Rectangle(info.GetInt32("x"), info.GetInt32("y"), info.GetInt32("cx"), info.GetInt32("cy"));
		}
	}
}
