using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A picture from the file filename at rc; an rc without size shows the picture at its own
	/// size, and bCenter centers it on the page.
	/// </summary>
	[Serializable]
	public class clsDrawImage : clsDrawing, ISerializable
	{
		public string filename = "";
		public Rectangle rc;
		public bool bCenter = false;
		/// <summary>
		/// The picture is not saved: it is read from filename when first needed.
		/// </summary>
		private Image img = null;
		private string sImgFile = null;
		/// <summary>
		/// The page area seen on the first paint without a page (a drawing made by an action), so
		/// later partial repaints center on the same place.
		/// </summary>
		private Rectangle rcSeen = Rectangle.Empty;

		private const int ID_File = 2;
		private const int ID_Rect = 3;
		private const int ID_Center = 4;

		public clsDrawImage()
		{
			name = "Image";
			sDesc = "This performer represents an image.";
		}

		private Image getImage()
		{
			if(sImgFile != filename)
			{
				if(img != null)
					img.Dispose();
				sImgFile = filename;
				img = (filename == null || filename.Length == 0) ? null : clsPropFile.ToImage(filename);
			}
			return img;
		}

		/// <summary>
		/// Where the picture shows; a missing picture takes 32 by 32 pixels.
		/// </summary>
		private Rectangle shownRect(Rectangle rcPage)
		{
			Rectangle r = rc;
			if(r.Width <= 0 || r.Height <= 0)
			{
				Image im = getImage();
				r.Size = (im != null) ? im.Size : new Size(32, 32);
			}
			if(bCenter)
			{
				r.X = rcPage.X + (rcPage.Width - r.Width) / 2;
				r.Y = rcPage.Y + (rcPage.Height - r.Height) / 2;
			}
			return r;
		}

		private Rectangle pageRect()
		{
			return (DesignPage != null) ? DesignPage.ClientRectangle : rcSeen;
		}

		public override Rectangle Bounds()
		{
			Rectangle r = shownRect(pageRect());
			r.Inflate(1, 1);
			return r;
		}

		/// <summary>
		/// A picture that cannot be read shows as a grey frame at design time and not at all when
		/// the project runs.
		/// </summary>
		public override void Draw(Graphics g)
		{
			if(DesignPage == null && rcSeen.IsEmpty)
				rcSeen = Rectangle.Round(g.VisibleClipBounds);
			Rectangle r = shownRect(pageRect());
			Image im = getImage();
			if(im != null)
				g.DrawImage(im, r);
			else if(!clsAppGlobals.RunMode)
				g.DrawRectangle(Pens.Gray, r);
		}

		public override void AddToPath(GraphicsPath path)
		{
			path.AddRectangle(shownRect(pageRect()));
		}

		public override bool HitTest(Control owner, int x, int y)
		{
			return shownRect(pageRect()).Contains(x, y);
		}

		public override bool ForHotspots()
		{
			return false;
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
			return "Click where the top-left corner of the image goes, then pick the image file.";
		}

		public override void OnDeserialize()
		{
			sImgFile = null;
			getImage();
		}

		public override DialogResult dlgDrawingsMouseDown(object sender, MouseEventArgs e, ref int nStep, dlgDrawings owner)
		{
			rc.Location = new Point(e.X, e.Y);
			nStep++;
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Title = "Select image file";
			dlg.Filter = clsPropFile.FILTER_IMG;
			if(clsAppGlobals.ShowModule(dlg, owner) != DialogResult.OK)
				return DialogResult.Cancel;
			filename = dlg.FileName;
			return DialogResult.OK;
		}

		public override bool dlgDrawingsMouseMove(object sender, MouseEventArgs e, ref int nStep, dlgDrawings owner)
		{
			if(nStep != 0)
				return false;
			rc.Location = new Point(e.X, e.Y);
			return true;
		}

		/// <summary>
		/// Marks at the top-left and the bottom-right corner; moving them gives the picture a size.
		/// </summary>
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
				Rectangle r = shownRect(pageRect());
				designer.SetMark(0, r.Location);
				designer.SetMark(1, new Point(r.Right, r.Bottom));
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
			nPropCount = 5;
		}

		protected override void initProperties()
		{
			base.initProperties();
			clsPropFileDesc fd = new clsPropFileDesc(ID_File, false, null);
			fd.sTitle = "Select image file";
			fd.sFilter = clsPropFile.FILTER_IMG;
			propDescs[ID_File] = fd;
			propDescs[ID_Rect] = new clsPropRectDesc(ID_Rect, false, null);
			propDescs[ID_Center] = new clsPropBoolDesc(ID_Center, false, false);
			PROPNames[ID_File] = "Image";
			PROPDescs[ID_File] = "Image file to draw";
			PROPNames[ID_Rect] = "Rectangle";
			PROPDescs[ID_Rect] = "Location and size: x, y, width, height; a width or height of 0 draws the image at its own size";
			PROPNames[ID_Center] = "Center";
			PROPDescs[ID_Center] = "If it is true, the location is ignored and the image is centered on the page";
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
					case ID_File:
						propDescs[ID_File].objProperty.setProperty(filename);
						break;
					case ID_Rect:
						propDescs[ID_Rect].objProperty.setTypeAndValue(rc);
						break;
					case ID_Center:
						propDescs[ID_Center].objProperty.setTypeAndValue(bCenter);
						break;
				}
				return base[index];
			}
		}

		public override void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			switch(index)
			{
				case ID_File:
					filename = clsProperty.ToString(propDescs[ID_File].objProperty.getCoreValue());
					break;
				case ID_Rect:
					rc = clsPropRect.ToRect(propDescs[ID_Rect].objProperty.getCoreValue());
					break;
				case ID_Center:
					bCenter = clsProperty.ToBool(propDescs[ID_Center].objProperty.getCoreValue());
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
			clsDrawImage d = obj as clsDrawImage;
			if(d != null)
			{
				filename = d.filename;
				rc = d.rc;
				bCenter = d.bCenter;
			}
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("f", filename);
			info.AddValue("x", rc.X);
			info.AddValue("y", rc.Y);
			info.AddValue("cx", rc.Width);
			info.AddValue("cy", rc.Height);
			info.AddValue("b", bCenter);
		}

		protected clsDrawImage(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			filename = info.GetString("f");
			rc = new Rectangle(info.GetInt32("x"), info.GetInt32("y"), info.GetInt32("cx"), info.GetInt32("cy"));
			bCenter = info.GetBoolean("b");
		}
	}
}
