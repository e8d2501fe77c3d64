using System;
using System.Drawing;
using System.Windows.Forms;


namespace CyvoLix
{
	/// <summary>
	/// the class to display a listbox with icon images
	/// </summary>
	public class ListboxImage:ListBox
	{
		int nIconSize=12; // the size of icon image
	  int m_cellWidth=30; // the width of image column
		int m_cellHeight=10; //the height of image column
		
		Font m_font; // the font used to display text content
		Font m_font2;  // not used currently
		Pen m_penLine;  // draw line pen
		Pen m_penBlack; // draw black line
		SolidBrush m_brushLine; // line brush
		SolidBrush m_brushBlack; // black brush
		SolidBrush m_brushWhite; // white brush
		SolidBrush m_brushBKSelected; // the back ground brush to display selected item in the list

		/// <summary>
		/// default contructor
		/// </summary>
		public  ListboxImage()
		{
			this.DrawMode=DrawMode.OwnerDrawFixed; // need to draw by owner
			this.IntegralHeight=false;  // show clipped item  in view

			m_font=new System.Drawing.Font("Times New Roman",8);
			m_font2=new System.Drawing.Font("Times New Roman",8);
			// Rows are 6 pixels taller than the font, which leaves room for the 1-pixel inset on
			// each side.
			this.ItemHeight=(int)m_font.GetHeight()+6;
			nIconSize=(int)m_font.GetHeight();
			m_brushLine=new SolidBrush(Color.LightGray);
			m_brushBlack=new SolidBrush(Color.Black);
			m_brushWhite=new SolidBrush(Color.White);
			m_brushBKSelected=new SolidBrush(Color.DarkBlue);
			m_penLine=new Pen(m_brushLine,1);
			m_penBlack=new Pen(m_brushBlack,1);
		}

		/// <summary>
		/// function used to switch two items in list
		/// </summary>
		/// <param name="i1">position 1</param>
		/// <param name="i2">position 2</param>
		public void SwitchItems(int i1,int i2)
		{
			// Out-of-range or equal indices leave the list unchanged and throw nothing.
			if(i1>=0&&i1<this.Items.Count&&i2>=0&&i2<this.Items.Count&&i1!=i2)
			{
				if(i1>i2)
				{
					// Removing the higher index first keeps the lower index valid, and inserting
					// at the lower index first puts each item back at its old position. Example:
					// with [A,B,C,D], i1=3 and i2=1, this gives [A,B,C] then [A,C], then [A,D,C],
					// then [A,D,C,B].
					object o1=this.Items[i1];
					object o2=this.Items[i2];
					this.Items.RemoveAt(i1);
					this.Items.RemoveAt(i2);
					this.Items.Insert(i2,o1);
					this.Items.Insert(i1,o2);
				}
				else
				{
					object o1=this.Items[i2];
					object o2=this.Items[i1];
					this.Items.RemoveAt(i2);
					this.Items.RemoveAt(i1);
					this.Items.Insert(i1,o1);
					this.Items.Insert(i2,o2);
				}
			}
		}


		/// <summary>
		/// function overridden to draw items based on whether the item is selectd
		/// </summary>
		/// <param name="e"></param>
		protected override void OnDrawItem(DrawItemEventArgs e) 
		{
			try
			{
				if(null==e)
					return;
				if(e.Index<0)
					return;
				if(this.Items.Count==0)
					return;

				// Get the item from the list, the item is an object of EPListItemImage
				EPListItemImage eli=(EPListItemImage)this.Items[e.Index];

				// get current height of a certain item in the list
				m_cellHeight=e.Bounds.Height;

				// The rectangle to draw the line underneath an item
				Rectangle rt=new Rectangle(e.Bounds.X,e.Bounds.Y,2,e.Bounds.Height);

				// the rectangle to draw the item, leave one pixes allocate for the drawing of line underneath
				Rectangle rtText=new System.Drawing.Rectangle(e.Bounds.X+1,e.Bounds.Y+1,e.Bounds.Width-2,e.Bounds.Height-2); 
			
// draw item
				if(rtText.Width>0)  // hidden items
				{
					// if the item is selected in the view, use special back ground brush to complete drawing
					if((e.State & DrawItemState.Selected)!=0)
					{
						// draw background
						e.Graphics.FillRectangle(this.m_brushBKSelected,rtText);
					}
					else
					{
						// fill with white
						e.Graphics.FillRectangle(this.m_brushWhite,rtText);
					}
					// draw line
					rt.X=rtText.X-1;
					rt.Width=rtText.Width+2;
					e.Graphics.DrawRectangle(m_penLine,rt);

					// draw icon: 
					// we need to scale the image to ItemHeight
					if(eli.image!=null)
					{
						// The image is stretched to fill the m_cellWidth column at the row height,
						// whatever its aspect ratio.
						Rectangle rtSrc=new Rectangle(rtText.X, rtText.Y,m_cellWidth,rtText.Height);
						e.Graphics.DrawImage(eli.image,rtSrc,0,0,eli.image.Width,eli.image.Height,GraphicsUnit.Pixel);
					}

					// draw text
					if(this.m_cellWidth>0)
					{
						// Text always starts after the image column, even for items without an
						// image.
						rtText.X+=m_cellWidth;
						rtText.Width-=m_cellWidth;
						rt.X+=m_cellWidth;
						rt.Width-=m_cellWidth;
					}
					if(rtText.Width>0)
					{
						// if the item is selected in the view, use white to draw text
						if((e.State & DrawItemState.Selected)!=0)
						{
							// draw text
							e.Graphics.DrawString(eli.Text,m_font,m_brushWhite,rtText);
						}
						else
						{
							// draw text
							e.Graphics.DrawString(eli.Text,m_font,m_brushBlack,rtText);
						}
					}
				}
			}
			catch(Exception ex)
			{
				// Drawing errors are reported here instead of escaping the paint call.
				clsAppGlobals.NotifyException(this,ex);
			}
		}
	}
}
