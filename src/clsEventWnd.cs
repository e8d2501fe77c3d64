/*
 * An owner-drawn ListBox that shows a performer's events in two columns, the event name on the
 * left and the handler name on the right, with a divider the user can drag. setPerformer or
 * LoadItems fills Items from either a clsMultiEvent (skipping null slots) or the performer's own
 * event list, and OnDrawItem reloads the list whenever its item count no longer matches. The
 * selected, focused row gets an edit button, plus a delete button when it has a handler; clicks on
 * these run the global select or delete callbacks and then OnSetHandler. A divider drag is routed
 * through a transparent top-level cover window, whose mouse moves reset the name column width.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	public class clsEventWnd : ListBox
	{
		public IPerformer objPerformer = null;
		public clsMultiEvent objMultiEvent = null;
		/// <summary>
		/// Cover window shown over the list during a divider drag; objEvtListSplit receives its
		/// mouse moves and the end of the drag.
		/// </summary>
		private FRMTCover columnMover = null;
		private int m_cellHeight = 20;
		private int nIconSize = 12;
		/// <summary>
		/// Name column width in pixels. A value of zero or less means unset, and it becomes half
		/// the list width on the next mouse move or paint.
		/// </summary>
		private int m_nNameWidth = 50;
		private Pen m_penLine = null;
		private Pen m_penBlack = null;
		private SolidBrush m_brushLine;
		private SolidBrush m_brushBlack;
		private SolidBrush m_brushWhite;
		private SolidBrush m_brushBKSelected;
		private Font m_font = null;

		private clsSpliter objEvtListSplit = new clsSpliter();
		private Button btEdit = new Button();
		private Button btDelete = new Button();
		/// <summary>
		/// Button images are loaded once for all instances from the FRMRES resources in the static
		/// constructor.
		/// </summary>
		private static Bitmap m_bmpTask = null;
		private static Bitmap m_bmpDelete = null;
		/// <summary>
		/// The TopIndex seen at the last paint. A change means the list scrolled, so the buttons,
		/// which are child controls at fixed positions, no longer sit on their row.
		/// </summary>
		private int nTopIndex = 0;
	
		static clsEventWnd ()
		{
			m_bmpTask = null;
			m_bmpDelete = null;

			System.Resources.ResourceManager rm
				= new System.Resources.ResourceManager(typeof (FRMRES));
			m_bmpTask   = (Bitmap)rm.GetObject("picAction.Image");
			m_bmpDelete = (Bitmap)rm.GetObject("picDelete.Image");
		}

		public clsEventWnd()
		{
			IntegralHeight = false;
			DrawMode = DrawMode.OwnerDrawFixed;

			m_brushLine = new SolidBrush(Color.LightGray);
			m_brushBlack = new SolidBrush(Color.Black);
			m_brushWhite = new SolidBrush(Color.White);
			m_brushBKSelected = new SolidBrush(Color.DarkBlue);
			m_penLine = new Pen(m_brushLine, 1.0f);
			m_penBlack = new Pen(m_brushBlack, 1.0f);
			m_font = new Font("Times New Roman", (float)8.0f);
			// Buttons are made at least as wide as the font height. ItemHeight then adds 6 pixels,
			// giving the buttons a little room.
			nIconSize = (int)m_font.GetHeight();
			Font = m_font;
			ItemHeight = (int)m_font.GetHeight() + 6;

			objEvtListSplit.OnMouseMove = new MouseEventHandler(this.OnEvtSplitMouseMove);
			objEvtListSplit.OnSplitFinish = new NotifyFramework(OnEvtSplitFinish);
			columnMover = new FRMTCover(objEvtListSplit);
			columnMover.TopLevel = true;
			// The cover window is created up front without showing it (a Show at once followed by
			// a Hide leaves it on screen under Mono), so a drag only needs to make it visible.
			columnMover.CreateControl();

			btEdit.BackColor = Color.LightGray;
			btEdit.Click +=new EventHandler(CellButtonClick);
			btEdit.Image = m_bmpTask;
			btEdit.Show();
			btEdit.Parent = this;
			btEdit.Hide();

			btDelete.BackColor = Color.LightGray;
			btDelete.Click +=new EventHandler(CellDelButtonClick);
			btDelete.Image = m_bmpDelete;
			btDelete.Show();
			btDelete.Parent = this;
			btDelete.Hide();
			// Resetting to -1 here delays the column split until the list has its real width. For
			// example, a list 240 wide starts with a 120-pixel name column.
			m_nNameWidth = -1;
		}

		public void RemovePerformer()
		{
			Items.Clear();
			objPerformer = null;
			objMultiEvent = null;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Pressing the left button while the cursor is already VSplit starts a drag. The cover
			// is placed over the list in screen coordinates, shown topmost, and given capture so
			// further moves reach OnEvtSplitMouseMove.
			if (e.Button == MouseButtons.Left)
			{
				if (Cursor == Cursors.VSplit)
				{
					Point pt = new Point(Left, Top);
					Point pt2 = FindForm().PointToScreen(pt);
					columnMover.Left = pt2.X;
					columnMover.Top = pt2.Y;
					columnMover.Width = Width;
					columnMover.Height = Height;
					columnMover.BackColor = Color.White;
					// With a white background and white as the transparency key, the cover lets
					// the list show through while still catching the mouse.
					columnMover.TransparencyKey = Color.White;
					columnMover.Show();
					columnMover.TopMost = true;
					columnMover.Capture = true;
				}
			}
			else
			{
				if (m_nNameWidth <= 0)
				{
					m_nNameWidth = Width/2;
				}
				// The divider hit zone is 3 pixels wide. With a name width of 120, x from 119 to
				// 121 shows the split cursor.
				if (e.X >= m_nNameWidth - 1 && e.X <= m_nNameWidth + 1)
				{
					Cursor = Cursors.VSplit;
				}
				else
				{
					Cursor = Cursors.Arrow;
				}
			}
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if (e.Index < 0) return;
			if (objPerformer == null) return;
			int nEventCount;
			// Only non-null slots count for a clsMultiEvent, matching how setPerformer fills
			// Items.
			if (objMultiEvent != null)
			{
				nEventCount = 0;
				for (int i = 0; i < objMultiEvent.Count; i++)
				{
					if (objMultiEvent[i] != null) nEventCount++;
				}
			}
			else
			{
				nEventCount = objPerformer.getEventCount();
			}
			// If the event count has changed, the list is rebuilt and this draw is skipped;
			// setPerformer invalidates, so a full repaint follows.
			if (Items.Count != nEventCount)
			{
				setPerformer(objPerformer, objMultiEvent);
				return;
			}
			
			IEvent evt = Items[e.Index] as IEvent;
			if (TopIndex != nTopIndex)
			{
				btEdit.Hide();
				btDelete.Hide();
				nTopIndex = TopIndex;
			}

			m_cellHeight = e.Bounds.Height;

			if (m_nNameWidth <= 0)
			{
				m_nNameWidth = Width/2;
			}
			// rcName is the outlined cell, and rc is the cell inset by 1 pixel for fill and text.
			// For example, bounds (0,20,240,18) with a name width of 120 give rc (1,21,118,16).
			Rectangle rcName = new Rectangle(e.Bounds.X, e.Bounds.Y, m_nNameWidth, e.Bounds.Height);
			Rectangle rc = new Rectangle(e.Bounds.X + 1, e.Bounds.Y + 1, m_nNameWidth - 2, e.Bounds.Height - 2);

			if ((e.State & DrawItemState.Selected) != 0)
			{
				e.Graphics.FillRectangle(m_brushBKSelected, rc);
				e.Graphics.DrawString(objPerformer.getEventNameByID(evt.ID), m_font, m_brushWhite, rc);
			}
			else
			{
				e.Graphics.FillRectangle(m_brushWhite, rc);
				e.Graphics.DrawString(objPerformer.getEventNameByID(evt.ID), m_font, m_brushBlack, rc);
			}
			e.Graphics.DrawRectangle(m_penLine, rcName);
			// The handler column starts just past the divider. With the example above, rc becomes
			// x 121 and width 240-120-2 = 118; it is skipped when the list is narrower than the
			// name column.
			rc.X = m_nNameWidth + 1;
			rc.Width = e.Bounds.Width - m_nNameWidth - 2;
			if (rc.Width > 0)
			{
				rcName.X = rc.X - 1;
				rcName.Width = rc.Width + 2;
				e.Graphics.DrawRectangle(m_penLine, rcName);
			}
			if (rc.Width > 0)
			{
				if ((e.State & DrawItemState.Selected) != 0)
				{
					// Buttons appear only on the row that is both selected and focused. Each
					// button takes the right end of the remaining rc. For example, with an icon 16
					// wide, the edit button goes to 121+118-16 = 223, and the text width shrinks
					// to 118-18 = 100.
					if ((e.State & DrawItemState.Focus) != 0)
					{
						int nIconWidth = m_bmpTask.Width;
						if (nIconWidth < nIconSize) nIconWidth = nIconSize;
						if (rc.Width > nIconWidth)
						{
							btEdit.Left = rc.Left + rc.Width - nIconWidth;
							rc.Width -= nIconWidth + 2;
						}
						else
						{
							btEdit.Left = rc.Left;
							rc.Width = 0;
						}
						if (rc.Width < 0) rc.Width = 0;
						btEdit.Top = rc.Top;
						btEdit.Width = nIconWidth;
						btEdit.Height = rc.Height;
						btEdit.Show();

						// The delete button sits to the left of edit and only when a handler is
						// assigned; otherwise a delete button left over from another row is
						// hidden.
						if (evt.hasHandler())
						{
							nIconWidth = m_bmpDelete.Width;
							if (nIconWidth < nIconSize) nIconWidth = nIconSize;
							if (rc.Width > nIconWidth)
							{
								btDelete.Left = rc.Left + rc.Width - nIconWidth;
								rc.Width -= nIconWidth + 2;
							}
							else
							{
								btDelete.Left = rc.Left;
								rc.Width = 0;
							}
							if (rc.Width < 0) rc.Width = 0;
							btDelete.Top = rc.Top;
							btDelete.Width = nIconWidth;
							btDelete.Height = rc.Height;
							btDelete.Show();
						}
						else
						{
							btDelete.Hide();
						}

						// The handler name is drawn in whatever width is left after the buttons.
						// That width may be 0 when the column is too narrow.
						e.Graphics.DrawString(evt.handlerName(), m_font, m_brushBlack, rc);
					}
					else
					{
						e.Graphics.DrawString(evt.handlerName(), m_font, m_brushBlack, rc);
					}
				}
				else
				{
					e.Graphics.DrawString(evt.handlerName(), m_font, m_brushBlack, rc);
				}
				e.Graphics.DrawRectangle(m_penLine, rcName);
			}
		}

		/// <summary>
		/// The event is fetched again by ID from the performer, so the dialogs act on the
		/// performer's current event rather than the list's copy. A clsMultiEvent opens dlgEvents,
		/// and any other event goes to the select callback.
		/// </summary>
		public void CellButtonClick(Object sender, EventArgs e)
		{
			int nIndex = this.SelectedIndex;
			if (clsAppGlobals.OnSelectHandler != null && nIndex >= 0)
			{
				this.Cursor = Cursors.WaitCursor;

				IEvent evt = Items[nIndex] as IEvent;
				evt = objPerformer.getEventByID(evt.ID);
			
				clsMultiEvent em = evt as clsMultiEvent;
				if (em != null)
				{
					dlgEvents dlg = new dlgEvents();
					dlg.Start (objPerformer, em, FindForm());
				}
				else
				{
					// use select property dialog
					clsAppGlobals.OnSelectHandler(objPerformer, evt);
				}

				// The list item is replaced with the event that was fetched again, and
				// OnSetHandler is told of the possible change before the repaint.
				Items[nIndex] = evt;
				clsAppGlobals.OnSetHandler(objPerformer, evt);
				this.Focus();
				this.Invalidate();
				this.Cursor = Cursors.Default;
			}
		}
	
		/// <summary>
		/// Works like CellButtonClick, but calls the delete callback. It also hides the delete
		/// button, since the row may now have no handler.
		/// </summary>
		public void CellDelButtonClick(Object sender, EventArgs e)
		{
			int nIndex = this.SelectedIndex;
			if (clsAppGlobals.OnDeleteHandler != null && nIndex >= 0)
			{
				IEvent evt = Items[nIndex] as IEvent;
				evt = objPerformer.getEventByID(evt.ID);

				clsMultiEvent em = evt as clsMultiEvent;
				if (em != null)
				{
					dlgEvents dlg = new dlgEvents();
					dlg.Start (objPerformer, em, FindForm());
				}
				else
				{
					clsAppGlobals.OnDeleteHandler(objPerformer, evt);
				}

				Items[nIndex] = evt;
				btDelete.Hide();
				
				clsAppGlobals.OnSetHandler(objPerformer, evt);
				this.Invalidate();
			}
		}

		private void OnEvtSplitMouseMove(Object sender, MouseEventArgs e)
		{
			// The drag point is relative to the cover window. It is turned into screen
			// coordinates, then into form client coordinates, and the list's Left is subtracted to
			// get the new name width.
			Point pt = new Point(e.X, e.Y);
			Point pt2 = columnMover.PointToScreen (pt);
			pt = FindForm().PointToClient(pt2);
			m_nNameWidth = pt.X - Left;
			Invalidate();
		}

		private bool OnEvtSplitFinish(Object sender)
		{
			Invalidate();
			return true;
		}

		/// <summary>
		/// Passing a clsMultiEvent lists its non-null entries; passing null lists all of the
		/// performer's events by index. The buttons are hidden because rows may have moved.
		/// </summary>
		public void setPerformer (IPerformer p, clsMultiEvent em)
		{
			objPerformer = p;
			objMultiEvent = em;
			// The list is filled between BeginUpdate and EndUpdate: under Mono each added item
			// repaints at once, and a paint with a partial list would reload it again.
			BeginUpdate();
			Items.Clear();
			if (em != null)
			{
				int nCount = em.Count;
				for (int i = 0; i < nCount; i++)
				{
					IEvent evt = em[i];
					if (evt != null)
					{
						Items.Add (evt);
					}
				}
			}
			else
			{
				int nCount = p.getEventCount();
				for (int i = 0; i < nCount; i++)
				{
					Items.Add (p.getEventByIndex(i));
				}
			}
			EndUpdate();
			btEdit.Hide();
			btDelete.Hide();
			Invalidate();
		}

		public void setPerformer (IPerformer p)
		{
			objPerformer = p;
			LoadItems();
		}

		/// <summary>
		/// Clears objMultiEvent, so from then on OnDrawItem checks the item count against the
		/// performer's own getEventCount.
		/// </summary>
		public void LoadItems()
		{
			objMultiEvent = null;
			BeginUpdate();
			Items.Clear();
			int nCount = objPerformer.getEventCount();
			for (int i = 0; i < nCount; i++)
			{
				Items.Add (objPerformer.getEventByIndex(i));
			}
			EndUpdate();
			btEdit.Hide();
			btDelete.Hide();
			Invalidate();
		}
	}
}
