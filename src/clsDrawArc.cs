using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// A part of the ellipse inside rc, from startAngle and running clockwise over endAngle
	/// degrees: endAngle is the sweep (the page's DrawArc method passes its SweepAngle in it).
	/// The rectangle and the outline come from clsDrawRect; an arc has no fill.
	/// </summary>
	[Serializable]
	public class clsDrawArc : clsDrawRect, ISerializable
	{
		public float startAngle = 0f;
		public float endAngle = 90f;

		private const int ID_Start = 5;
		private const int ID_Sweep = 6;

		public clsDrawArc()
		{
			name = "Arc";
			sDesc = "This performer represents an arc.";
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

		public override string Help()
		{
			return "Click one corner of the rectangle around the arc, then the opposite corner. The angles are set in the properties.";
		}

		#region properties
		/// <summary>
		/// The angles take the places of the rectangle's Fill and FillColor.
		/// </summary>
		protected override void initProperties()
		{
			base.initProperties();
			propDescs[ID_Start] = new clsPropertyDesc(ID_Start, false, 0f);
			propDescs[ID_Sweep] = new clsPropertyDesc(ID_Sweep, false, 90f);
			PROPNames[ID_Start] = "StartAngle";
			PROPDescs[ID_Start] = "Starting angle in degree, clockwise from x-axis";
			PROPNames[ID_Sweep] = "SweepAngle";
			PROPDescs[ID_Sweep] = "Angle in degrees measured clockwise from the starting angle to the end of the arc";
			finishInitProperties();
		}

		public override clsPropertyDesc this[int index]
		{
			get
			{
				switch(index)
				{
					case ID_Start:
						propDescs[ID_Start].objProperty.setTypeAndValue(startAngle);
						return propDescs[ID_Start];
					case ID_Sweep:
						propDescs[ID_Sweep].objProperty.setTypeAndValue(endAngle);
						return propDescs[ID_Sweep];
				}
				return base[index];
			}
		}

		public override void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			switch(index)
			{
				case ID_Start:
					startAngle = clsProperty.ToFloat(propDescs[ID_Start].objProperty.getCoreValue());
					break;
				case ID_Sweep:
					endAngle = clsProperty.ToFloat(propDescs[ID_Sweep].objProperty.getCoreValue());
					break;
				default:
					base.OnPropertyChange(index, rawData, ref bReload);
					return;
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
				startAngle = d.startAngle;
				endAngle = d.endAngle;
			}
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("a1", startAngle);
			info.AddValue("a2", endAngle);
		}

		/// <summary>
		/// Arcs saved before an arc was a rectangle have no fill values.
		/// </summary>
		protected clsDrawArc(SerializationInfo info, StreamingContext context)
			: base(info, context, false)
		{
			startAngle = info.GetSingle("a1");
			endAngle = info.GetSingle("a2");
		}
	}
}
