/*
 * Shows image files as owner-drawn list rows, each row an ImageFile holding a path and, when
 * loaded, a bitmap. Rows come either from a file list, where each path is loaded with
 * Image.FromFile, or from an ImageList, whose images are used with an empty path. The caller
 * reorders or removes rows by index. OnDrawItem paints each row as a fixed-width thumbnail
 * followed by the row index and path.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CyvoLix
{
	//**********************************************************
	//Part of ImageListbox control
	//**********************************************************
	public class ImageFile
	{ 
		///<summary>fully qualified file name </summary>
		///
		public string file;
		///<summary>cached bitmap representation</summary>
		///
		public Image image = null;

		public ImageFile(string f) { file = f; }
		/// <summary>
		/// The list box shows this text, and OnDrawItem appends it after the row index; rows loaded
		/// from an ImageList have an empty path here.
		/// </summary>
		public override string ToString()
		{
			return file;
		}
	}

	//**********************************************************
	//Image Listbox control
	//**********************************************************
	public class clsImageListbox : ListBox
	{
		int nIconSize = 12;
	
		private Font m_font, m_font2;
		private Pen m_penLine, m_penBlack;
		private SolidBrush m_brushLine, m_brushBlack, m_brushWhite, m_brushBKSelected;

		/// <summary>
		/// Width in pixels of the thumbnail cell at the left of each row; the text area starts
		/// after it.
		/// </summary>
		private int m_cellWidth = 30;
		private int m_cellHeight = 10;

		static clsImageListbox()
		{

		}
		public clsImageListbox():base()
		{
			DrawMode = DrawMode.OwnerDrawVariable;
			IntegralHeight = false;
			
			m_font = new Font("Times New Roman", 8);
			m_font2 = new Font("Times New Roman", 8);
			// Row height is the font height plus 6 pixels of padding, and the thumbnail fills the
			// row less one pixel on each side, so both scale with the font.
			ItemHeight = (int)m_font.GetHeight() +  6;
			nIconSize = (int)m_font.GetHeight();

			m_brushLine = new SolidBrush(Color.LightGray);
			m_brushBlack = new SolidBrush(Color.Black);
			m_brushWhite = new SolidBrush(Color.White);
			m_brushBKSelected = new SolidBrush(Color.DarkBlue);
			m_penLine = new Pen(m_brushLine, (float)1);
			m_penBlack = new Pen(m_brushBlack, (float)1);
		}
		public void LoadData(clsFileList images)
		{
			string err;
			Items.Clear();
			for (int i = 0; i < images.Count; i++)
			{
				// A failed load is shown in a message box but does not stop the loop, and AddFile
				// has already added that row without an image.
				if(!AddFile((string)images[i].getCoreValue(), out err))
				{
					clsAppGlobals.MsgBox(FindForm(), err);
				}
			}
		}
		/// <summary>
		/// load from simple image list control
		/// </summary>
		/// <param name="images"></param>
		public void LoadData(ImageList images)
		{
			Items.Clear();
			for (int i = 0; i < images.Images.Count; i++)
			{
				ImageFile im = new ImageFile("");
				im.image = images.Images[i];
				Items.Add(im);
			}
			if(Items.Count > 0) SelectedIndex = 0;
		}
		public void SetSelection(int n)
		{
			if(n >= 0 && n < Items.Count) SelectedIndex = n;
		}
		public bool AddFile(string file, out string err)
		{
			bool bRet = false;
			ImageFile im = new ImageFile(file);
			try
			{
				// A missing file is not an error: the row is still added with a null image and the
				// method returns true.
				if(System.IO.File.Exists(file))
				{
					im.image = Image.FromFile(file);
				}
				bRet = true;
				err = "";
			}
			catch(Exception ex)
			{
				err = ex.Message;
			}
			// The row is added whether or not loading succeeded, so each call adds exactly one
			// entry.
			Items.Add(im);
			return bRet;
		}
		public void RemoveFile(int index)
		{
			if(index >= 0 && index < Items.Count)
			{
				Items.RemoveAt(index);
			}
		}
		public void SwitchFiles(int i1, int i2)
		{
			if(i1 >= 0 && i1 < Items.Count &&
				i2 >= 0 && i2 < Items.Count && i1 != i2)
			{
				ImageFile im1, im2;
				// The higher index is removed first so the lower index still points at the right
				// item, and the lower slot is refilled first. Example: A B C D with indexes 1 and
				// 3 becomes A B C, then A C, then A D C, then A D C B.
				if(i1 > i2)
				{
					im2 = (ImageFile)Items[i1];
					im1 = (ImageFile)Items[i2];
					Items.RemoveAt(i1);
					Items.RemoveAt(i2);
					Items.Insert(i2, im2);
					Items.Insert(i1, im1);
				}
				else
				{
					im2 = (ImageFile)Items[i2];
					im1 = (ImageFile)Items[i1];
					Items.RemoveAt(i2);
					Items.RemoveAt(i1);
					Items.Insert(i1, im2);
					Items.Insert(i2, im1);
				}
			}
		}
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			try
			{
				if (e == null)
					return;

				if(e.Index < 0) return;
				if(Items.Count == 0) return;
				ImageFile im = (ImageFile)Items[e.Index];
				m_cellHeight = e.Bounds.Height;

				// Define the bounding rectangle.
				Rectangle itemRect = new Rectangle(
					e.Bounds.X, e.Bounds.Y,
					this.Bounds.Width, e.Bounds.Height);

				// Define the bounding rectangle.
				Rectangle iconRect = new Rectangle(
					e.Bounds.X + 1, e.Bounds.Y + 1,
					m_cellWidth, e.Bounds.Height - 2);

				if(iconRect.Width > 0)
				{
					if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
					{
						e.Graphics.FillRectangle(m_brushBKSelected, itemRect);
					}
					else
					{
						e.Graphics.FillRectangle(m_brushWhite, itemRect);
					}
					e.Graphics.DrawRectangle(m_penLine, itemRect);
					if(im.image != null)
					{
						e.Graphics.DrawImage(im.image, iconRect, 0, 0, im.image.Width, im.image.Height, GraphicsUnit.Pixel);
					}
					// The text area starts after the thumbnail cell; iconRect is reused as the
					// text rectangle, inset by one pixel on each side.
					int nLeft = iconRect.Width;
					if(nLeft > 0)
					{
						itemRect.X += nLeft; itemRect.Width -= nLeft;
						iconRect.X = itemRect.X + 1; iconRect.Width = itemRect.Width - 2;
					}
					if(iconRect.Width > 0)
					{
						if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
						{
							// Text is the index, a dash, then the path, for example 2-a.png.
							// Selected rows get white text on the dark blue fill; other rows get
							// black text on white.
							e.Graphics.DrawString(e.Index.ToString() + "-" + im.ToString(), m_font, m_brushWhite, iconRect);
						}
						else
						{
							e.Graphics.DrawString(e.Index.ToString() + "-" + im.ToString(), m_font, m_brushBlack, iconRect);
						}
					}
				}
			}
			catch(Exception ex)
			{
				// Drawing errors go to the application's exception notifier instead of escaping
				// the paint handler.
				clsAppGlobals.NotifyException(this, ex);
			}
		}
	}
}//end of namespace
