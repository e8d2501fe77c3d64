using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Text drawn with its top-left corner at pos. clsDrawTextRect lays the same text out in a
	/// rectangle.
	/// </summary>
	[Serializable]
	public class clsDrawText : clsDrawing, ISerializable
	{
		public string text = "Text";
		public Point pos;
		public Font font = new Font("Arial", 12f);
		public Color color = Color.Black;

		private const int ID_Text = 2;
		private const int ID_Pos = 3;
		private const int ID_Font = 4;

		public clsDrawText()
		{
			name = "Text";
			sDesc = "This performer represents a text.";
		}

		public string Text
		{
			get{return text;}
			set{text = value;}
		}

		public override Rectangle Bounds()
		{
			return DrawingDesign.Bounds(this, 0f);
		}

		public override void Draw(Graphics g)
		{
			if(text == null || text.Length == 0)
				return;
			SolidBrush br = new SolidBrush(color);
			g.DrawString(text, font, br, pos);
			br.Dispose();
		}

		/// <summary>
		/// The outlines of the letters; the font size is turned from points into pixels.
		/// </summary>
		public override void AddToPath(GraphicsPath path)
		{
			if(text == null || text.Length == 0)
				return;
			path.AddString(text, font.FontFamily, (int)font.Style, font.SizeInPoints * 96f / 72f, pos, StringFormat.GenericDefault);
		}

		/// <summary>
		/// Anywhere in the box around the text, not only on the letters.
		/// </summary>
		public override bool HitTest(Control owner, int x, int y)
		{
			return Bounds().Contains(x, y);
		}

		public override void ConvertOrigin(Point pt)
		{
			pos.Offset(-pt.X, -pt.Y);
		}

		public override void ConvertToScreen(Point pt)
		{
			pos.Offset(pt.X, pt.Y);
		}

		public override string Help()
		{
			return "Click where the text starts, then type the text.";
		}

		public override DialogResult Edit(dlgDrawings owner)
		{
			dlgEditText dlg = new dlgEditText();
			dlg.LoadData(this, owner);
			return clsAppGlobals.ShowModule(dlg, owner);
		}

		/// <summary>
		/// The text follows the mouse until the click, then the text dialog decides.
		/// </summary>
		public override DialogResult dlgDrawingsMouseDown(object sender, MouseEventArgs e, ref int nStep, dlgDrawings owner)
		{
			pos = new Point(e.X, e.Y);
			nStep++;
			owner.Invalidate();
			return Edit(owner);
		}

		public override bool dlgDrawingsMouseMove(object sender, MouseEventArgs e, ref int nStep, dlgDrawings owner)
		{
			if(nStep != 0)
				return false;
			pos = new Point(e.X, e.Y);
			return true;
		}

		public override DrawingDesign CreateDesigner(Form owner)
		{
			PrepareDesign(owner);
			designer = new DrawingDesign(this, owner, 1);
			SetMarks();
			return designer;
		}

		public override void SetMarks()
		{
			if(designer != null)
				designer.SetMark(0, pos);
		}

		public override void OnMouseMove(DrawingMark sender, MouseEventArgs e)
		{
			pos = designer.GetPoint(0);
			sender.Parent.Invalidate();
		}

		#region properties
		protected override void initPropCount()
		{
			nPropCount = 5;
		}

		protected override void initProperties()
		{
			base.initProperties();
			propDescs[ID_Text] = new clsPropertyDesc(ID_Text, false, "");
			propDescs[ID_Pos] = new clsPropPointDesc(ID_Pos, false, null);
			propDescs[ID_Font] = new clsPropFontDesc(ID_Font, false, null);
			PROPNames[ID_Text] = "Text";
			PROPDescs[ID_Text] = "Text to draw";
			PROPNames[ID_Pos] = "Location";
			PROPDescs[ID_Pos] = "Location to draw the text";
			PROPNames[ID_Font] = "Font";
			PROPDescs[ID_Font] = "Font and color of the text";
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
					case ID_Text:
						propDescs[ID_Text].objProperty.setTypeAndValue(text);
						break;
					case ID_Pos:
						propDescs[ID_Pos].objProperty.setTypeAndValue(pos);
						break;
					case ID_Font:
						clsEPFont f = new clsEPFont();
						f.font = font;
						f.color = color;
						propDescs[ID_Font].objProperty.setTypeAndValue(f);
						break;
				}
				return base[index];
			}
		}

		public override void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			switch(index)
			{
				case ID_Text:
					text = clsProperty.ToString(propDescs[ID_Text].objProperty.getCoreValue());
					break;
				case ID_Pos:
					pos = clsPropPoint.ToPoint(propDescs[ID_Pos].objProperty.getCoreValue());
					break;
				case ID_Font:
					clsEPFont f = clsPropFont.ToEPFont(propDescs[ID_Font].objProperty.getCoreValue());
					font = f.font;
					color = f.color;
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
			clsDrawText d = obj as clsDrawText;
			if(d != null)
			{
				text = d.text;
				pos = d.pos;
				font = d.font;
				color = d.color;
			}
		}

		/// <summary>
		/// The font is kept as name, size, style and unit.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("t", text);
			info.AddValue("x", pos.X);
			info.AddValue("y", pos.Y);
			info.AddValue("fn", font.Name);
			info.AddValue("fs", font.Size);
			info.AddValue("fst", (int)font.Style);
			info.AddValue("fu", (int)font.Unit);
			info.AddValue("c", color.ToArgb());
		}

		protected clsDrawText(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			text = info.GetString("t");
			pos = new Point(info.GetInt32("x"), info.GetInt32("y"));
			font = new Font(info.GetString("fn"), info.GetSingle("fs"), (FontStyle)info.GetInt32("fst"), (GraphicsUnit)info.GetInt32("fu"));
			color = Color.FromArgb(info.GetInt32("c"));
		}
	}
}
