using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// An ellipse inside the rectangle rc; everything but the shape comes from clsDrawRect.
	/// </summary>
	[Serializable]
	public class clsDrawEllips : clsDrawRect, ISerializable
	{
		public clsDrawEllips()
		{
			name = "Ellipse";
			sDesc = "This performer represents an ellipse.";
		}

		public override void Draw(Graphics g)
		{
			if(fill)
			{
				SolidBrush br = new SolidBrush(fillColor);
				g.FillEllipse(br, rc);
				br.Dispose();
			}
			Pen pen = new Pen(color, width);
			g.DrawEllipse(pen, rc);
			pen.Dispose();
		}

		public override void AddToPath(GraphicsPath path)
		{
			path.AddEllipse(rc);
		}

		public override string Help()
		{
			return "Click one corner of the rectangle around the ellipse, then the opposite corner.";
		}

		protected clsDrawEllips(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
