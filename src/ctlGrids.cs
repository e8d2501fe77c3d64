/*
 * A user control that shows each table of a DataSet in its own DataGrid, stacked vertically with a
 * thin PictureBox bar under each grid. SetDataSet removes any earlier grids and bars, then splits
 * the client height evenly among the tables. Dragging a bar with the left button resizes the grid
 * above it and moves every grid and bar below it. On resize, the last grid stretches to the bottom
 * and every grid and bar takes the control's width. bLoading keeps Resize from laying out while
 * SetDataSet is running.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace CyvoLix
{
	/// <summary>
	/// 多筆資料展示控制項
	/// 可讓多筆資料作上下分群展示
	/// 分以下幾個控制項，程式自行產生
	///  - DataGrid[n] 第n群資料顯示畫面元件
	///  - PicSep[n] 第 n 群資料下方的分隔線，以 PictureBox 方式製作
	/// </summary>
	public class ctlGrids : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// These are parallel arrays: grid i and the bar under it share index i, and the bar's Tag
		/// holds i.
		/// </summary>
		private DataGrid[] dataGridMore = null;
		private PictureBox[] picSepMore = null;

		// Y方向滑鼠位置
		private int y0 = 0;
		// 是否正在調整高度中
		private bool bSizing=false;
		// 是否正在裝資料中
		private bool bLoading = false;

		// 預設建構子
		public ctlGrids()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScroll = true;
			this.AutoScrollMinSize = new System.Drawing.Size(30, 30);
			this.Name = "ctlGrids";
			this.Resize += new System.EventHandler(this.ctlGrids_Resize);

		}
		#endregion

		#region 自訂Overrides方法  -----------------------
		/// <summary>
		/// 在controls上面設定DataSet的動作
		/// 
		/// </summary>
		/// <param name="ds"></param>
		public void SetDataSet(DataSet ds)
		{
			// bLoading stays true until the new controls are added, so Resize events raised while
			// controls are removed or added skip the layout pass.
			bLoading = true;

			if(dataGridMore != null)
			{
				for(int i=0; i<dataGridMore.Length; i++)
				{
					this.Controls.Remove(dataGridMore[i]);
					dataGridMore[i].Dispose();
					dataGridMore[i] = null;
				}
				dataGridMore = null;
			}

			if(picSepMore != null)
			{
				for(int i=0; i<picSepMore.Length; i++)
				{
					this.Controls.Remove(picSepMore[i]);
					picSepMore[i].Dispose();
					picSepMore[i] = null;
				}
				picSepMore = null;
			}

 
			if(ds != null && ds.Tables.Count > 0)
			{
				int sep = 4; // 分隔線高度
				// For example, a 400-pixel height with 3 tables gives h=133 and grids at y 0, 137
				// and 274, each followed by a 4-pixel bar. The bars add height, so the stack can
				// run past the client area, and AutoScroll lets the user reach it.
				int h = this.ClientSize.Height / ds.Tables.Count;

				dataGridMore = new DataGrid[ds.Tables.Count];
				picSepMore  = new PictureBox[ds.Tables.Count];

				for(int i=0; i<ds.Tables.Count; i++)
				{
					dataGridMore[i] = new DataGrid();
					picSepMore[i] = new PictureBox();

					dataGridMore[i].Size = new Size(this.ClientSize.Width, h);
					dataGridMore[i].Location = new Point(0, i*( h + sep));
					dataGridMore[i].Visible = true;
					// Binding the whole DataSet and setting DataMember to the table name makes the
					// grid show that one table.
					dataGridMore[i].DataSource = ds;
					dataGridMore[i].DataMember = ds.Tables[i].TableName;

					picSepMore[i].Size = new Size(this.ClientSize.Width, sep);
					picSepMore[i].Location = new Point(0, dataGridMore[i].Top + dataGridMore[i].Height);
					picSepMore[i].Visible = true;
					picSepMore[i].Tag = i;
					
					// 附加事件
					picSepMore[i].MouseDown += new MouseEventHandler(picSepMore_MouseDown);
					picSepMore[i].MouseMove += new MouseEventHandler(picSepMore_MouseMove);
					picSepMore[i].MouseUp += new MouseEventHandler(picSepMore_MouseUp);

					// 設定指標樣式
					picSepMore[i].Cursor = Cursors.HSplit;					
				}
				this.Controls.AddRange(dataGridMore);
				this.Controls.AddRange(picSepMore);
			}
			bLoading = false;
		}
		private void picSepMore_MouseDown(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				// y0 is the press point within the bar, so the same point of the bar stays under
				// the pointer while dragging.
				y0 = e.Y;
			}
		}

		private void picSepMore_MouseMove(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				Control ctl = sender as Control;
				if(ctl!=null)
				{
					// y1 is the new bar top in control coordinates: the pointer's Y in bar
					// coordinates, minus the press offset, plus the bar's current top. For
					// example, a bar at 137 pressed at y0=2 and moved to e.Y=12 gives y1=147.
					int y1 = e.Y - y0 + ctl.Top;

					// 上下範圍的最小值及最大值小於資料表格大小時才啟動功能
					if(y1 > 3 && y1 < this.ClientSize.Height - 6 )
					{
						// Capture is taken on the first qualifying move so the bar keeps receiving
						// mouse events after the pointer leaves it.
						if(bSizing==false)
						{
							bSizing = true;
							ctl.Capture = true;
						}

						try
						{
							int i = Convert.ToInt32(ctl.Tag);
							// y1 must stay below the grid's top so that the grid's new height
							// stays positive. Later grids keep their heights and only shift.
							if(i>=0 && i<dataGridMore.Length && y1 > dataGridMore[i].Top)
							{
								// 把目前分隔線(PictureBox)擺到這個地方
								ctl.Top = y1;
								// 第 i 號的資料表格則高度設定到跟分隔線PictureBox一樣
								dataGridMore[i].Height = y1 - dataGridMore[i].Top;

								// 把其重新設定高度之後，下方的資料表格與分隔線也需要跟著一起動
								for(int j=i+1; j<dataGridMore.Length; j++)
								{
									// 資料表格擺在上一個分隔線的下方
									dataGridMore[j].Top = picSepMore[j-1].Top + picSepMore[j-1].Height;
									// 分隔線也要擺到適切的地方
									picSepMore[j].Top = dataGridMore[j].Top + dataGridMore[j].Height;
								}
							}
						}
						catch
						{
						}
					}
				}
			}
		}

		private void picSepMore_MouseUp(object sender, MouseEventArgs e)
		{
			Control ctl = sender as Control;
			if(ctl!=null)
			{
				// Capture is released and bSizing is cleared on any button release, which ends the
				// drag.
				ctl.Capture = false;
			}
			bSizing = false;
		}
		#endregion



		private void ctlGrids_Resize(object sender, System.EventArgs e)
		{
			// 裝資料過程中不需要計算
			if(bLoading == true)
				return;

			// 調整最後一個資料表(需要設定到最底部，而不能依照相對比例設定)
			if(dataGridMore != null && dataGridMore.Length > 0)
			{
				
				// The last grid is resized only while the client bottom lies below its top. For
				// example, a client height of 500 with the last grid at 274 gives a height of 226.
				// The last bar is then placed at the client height, just past the bottom edge.
				if(this.ClientSize.Height > dataGridMore[dataGridMore.Length-1].Top )
				{
					dataGridMore[dataGridMore.Length-1].Height = this.ClientSize.Height - dataGridMore[dataGridMore.Length-1].Top;
					if(picSepMore != null && picSepMore.Length == dataGridMore.Length)
					{
						picSepMore[picSepMore.Length-1].Top = this.ClientSize.Height;
					}
				
				}

				// 每一個表格的資料需要配合控制項寬度作調整
				for(int i=0; i<dataGridMore.Length; i++)
				{
					// Widths follow the control's client width for every grid and for the bar with
					// the same index.
					dataGridMore[i].Width = this.ClientSize.Width;
					picSepMore[i].Width = this.ClientSize.Width;
				}
			}

		}
	}
}
