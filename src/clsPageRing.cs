/*
 * Keeps up to a fixed number of EPForm instances in a circular array whose live span runs from
 * nStart to nEnd, possibly wrapping past the last slot, with curIndex marking the current form.
 * AddPage appends at nEnd and, once the array is full, closes and overwrites the oldest slot,
 * while RemovePage shifts later entries left to keep the span contiguous. Traversals start at
 * getStartIndex and advance with getNextIndex, so they follow insertion order across the wrap.
 * Nearly every accessor nulls out slots whose form is disposed. adjustSequence links forms through
 * prevPage and nextPage so that removing the current form can fall back to the one shown before
 * it.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Maintains form instances quickly through direct indexing.
	/// </summary>
	public class clsPageRing
	{
		private const ushort MaxSize = 1000;

		/// <summary>
		/// Fixed-capacity slot array; its length is set once in the constructor and never changes.
		/// </summary>
		private EPForm[] pages = null;
		
		/// <summary>
		/// Slot of the current form, or -1 when there is none.
		/// </summary>
		private int curIndex = -1;
		/// <summary>
		/// nStart and nEnd are the slots of the oldest and newest forms; both are -1 when the ring
		/// is empty, and nStart greater than nEnd means the span wraps from nStart to the last slot
		/// and on from slot 0 to nEnd.
		/// </summary>
		private int nStart = -1;
		private int nEnd = -1;

        public clsPageRing(ushort nSize)
		{
			// Capacity is clamped to 2..1000; a request of 0 yields 2 slots and 5000 yields 1000.
			if (nSize > MaxSize)
			{
				nSize = MaxSize;
			}
			if (nSize < 2)
			{
				nSize = 2;
			}
			pages = new EPForm[nSize];
			for (int i = 0; i < pages.Length; i++)
			{
				pages[i] = null;
			}
			nStart = -1;
			nEnd = -1;
			curIndex = -1;
		}

		#region [utils]
		/// <summary>
		/// Retrieves form instance by index.
		/// </summary>
		/// <param name="i">Index to the form.</param>
		/// <returns>The form instance, or null.</returns>
		public EPForm getPageByIndex(int i)
		{
			// Reads any slot directly, whether or not it lies in the live span; a disposed form is
			// cleared from the slot and null is returned.
			if ((i >= 0) && (i < pages.Length))
			{
				if (pages[i] != null)
				{
					if ((pages[i]).IsDisposed)
					{
						pages[i] = null;
					}
					else
					{
						return pages[i];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Sets form instance by index.
		/// </summary>
        /// <param name="i">Index to the form.</param>
        /// <param name="frm">Form instance.</param>
        public void setPageByIndex(int i, EPForm frm)
		{
			// Out-of-range indexes and null forms are ignored; nStart, nEnd and curIndex are left
			// unchanged, so the caller must keep the slot inside the live span.
			if (i >= 0  && i < pages.Length && frm != null)
			{
				pages[i] = frm;
			}
		}

		public int getStartIndex()
		{
			// Returns nStart only if its slot holds a live form, so an empty ring or a disposed
			// oldest form yields -1 and ends any traversal before it starts.
			if ((nStart >= 0) && (nStart < pages.Length))
			{
				if (pages[nStart] != null)
				{
					if ((pages[nStart]).IsDisposed)
					{
						pages[nStart] = null;
					}
					else
					{
						return nStart;
					}
				}
			}
			return -1;
		}

        public int getNextIndex(int i)
        {
            bool bCond = false;
            // Gives the slot after i in ring order, or -1 at the end of the span, for a negative
            // i, or when the next slot is empty or disposed; traversals built on it therefore stop
            // at the first such gap.
            if ((i < 0) || (i >= MaxSize))
            {
                return -1;
            }
            // Unwrapped span: step forward up to nEnd, jumping to nStart if i lay before it.
            if (nStart < nEnd)
            {
                if (i < nEnd)
                {
                    i++;
                    if (i < nStart)
                    {
                        i = nStart;
                    }
                    bCond = true;
                }
            }
            else if (nStart > nEnd)
            {
                // Wrapped span, e.g. length 5, nStart 3, nEnd 1: i steps 3 to 4, then 4 wraps to
                // 0, then 0 to 1, and at 1 no branch matches so -1 ends the walk.
                if ((i >= nStart) && (i < (pages.Length - 1)))
                {
                    i++;
                    bCond = true;
                }
                else if ((i < nEnd) || (i == (pages.Length - 1)))
                {
                    i++;
                    if (i >= pages.Length)
                    {
                        i = 0;
                    }
                    bCond = true;
                }
            }
            else
            {
                // A ring with one form or none has no next slot; i is never negative here, so -1
                // results.
                if ((i < 0) && (nStart >= 0)) bCond = true;
                i = nStart;
            }
            if (bCond)
            {
                if ((i >= 0) && (i < pages.Length) && (pages[i] != null) && (!(pages[i]).IsDisposed))
                {
                    return i;                        
                }
            }
            return -1;
        }    

		/// <summary>
		/// Invokes function on each form instance.
		/// </summary>
		/// <param name="act">Page function delegate.</param>
		public void ActOnAllPages(fnPageWork act)
		{
			// Visits forms in ring order from oldest to newest.
			for (int i = getStartIndex(); i >= 0; i = getNextIndex(i))
			{
				if (pages[i] != null)
				{
					if ((pages[i]).IsDisposed)
					{
						pages[i] = null;
					}
					else
					{
						act(pages[i]);
					}
				}
			}
		}

		public void OnShowPage(int nID)
		{
			// Every form in the ring other than the one with ID nID gets OnDeactivated; the
			// matching form itself is not notified.
			for (int i = getStartIndex(); i >= 0; i = getNextIndex(i))
			{
				if (pages[i] != null)
				{	
					if ((pages[i]).IsDisposed)
					{
						pages[i] = null;
					}
					else
					{
						if ((pages[i]).ID != nID)
						{
							(pages[i]).OnDeactivated();
						}
					}
				}
			}
		}
		/// <summary>
		/// Returns the first form in ring order whose window handle equals hwnd, or null.
		/// </summary>
		public EPForm FindPageByHwnd(IntPtr hwnd)
		{
			for (int i = getStartIndex(); i >= 0; i = getNextIndex(i))
			{
				if (pages[i] != null)
				{	
					if ((pages[i]).IsDisposed)
					{
						pages[i] = null;
					}
					else
					{
						if ((pages[i]).Handle == hwnd)
						{
							return pages[i];
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Runs act on every form in ring order whose PageTemplateID matches, so several forms
		/// sharing a template are all visited.
		/// </summary>
		public void ActOnPageTemplate(int PageTemplateID, fnPageWork act)
		{
			for (int i = getStartIndex(); i >= 0; i = getNextIndex(i))
			{
				if (pages[i] != null)
				{
					if ((pages[i]).IsDisposed)
					{
						pages[i] = null;
					}
					else
					{
						if ((pages[i]).PageTemplateID == PageTemplateID)
						{
							act(pages[i]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the oldest form in ring order using the template, or null.
		/// </summary>
		public EPForm FindPageTemplate(int PageTemplaeID)
		{
			for (int i = getStartIndex(); i >= 0; i = getNextIndex(i))
			{
				if (pages[i] != null)
				{
					if ((pages[i]).IsDisposed)
					{
						pages[i] = null;
					}
					else
					{
						if ((pages[i]).PageTemplateID == PageTemplaeID)
						{
							return pages[i];
						}
					}
				}
			}
			return null;
		}

		public EPForm FindPageTemplateInDesign(int PageTemplaeID)
		{
			// Without an InDesignMode delegate no form can qualify, so null is returned; otherwise
			// the first form with the template for which the delegate returns true is chosen.
			if (clsAppGlobals.InDesignMode != null)
			{
				for (int i = getStartIndex(); i >= 0; i = getNextIndex(i))
				{
					if (pages[i] != null)
					{
						if ((pages[i]).IsDisposed)
						{
							pages[i] = null;
						}
						else
						{
							if ((pages[i]).PageTemplateID == PageTemplaeID)
							{
								if (clsAppGlobals.InDesignMode(pages[i]))
								{
									return pages[i];
								}
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Closes and clears all forms
		/// </summary>
		public void ClearPages()
		{
			// The previous flag value is saved and restored so a nested clear leaves the outer
			// setting intact; while the flag is set RemovePage refuses to alter the ring.
			bool bWasClearing = clsAppGlobals.bClearingPages;
			clsAppGlobals.bClearingPages = true;
			// Closes every slot from last to first regardless of the live span; a failing Close is
			// reported and the loop moves on.
			for (int i = pages.Length - 1; i >= 0; i--)
			{
				if (pages[i] != null)
				{
					if ((pages[i]).IsDisposed)
					{
						pages[i] = null;
					}
					else
					{
						try
						{
							pages[i].Close();
						}
						catch (Exception e)
						{
							clsAppGlobals.NotifyException(this, e);
						}
					}
				}
			}
			// All slots are then nulled and the indexes reset to the empty state, whatever the
			// Close calls left behind.
			for (int i = 0; i < pages.Length; i++)
			{
				pages[i] = null;
			}
			clsAppGlobals.bClearingPages = bWasClearing;
			//	default
			curIndex = -1;
			nStart = -1;
			nEnd = -1;
		}
		
		public void ClearPages(int HomePageID)
		{
			// Does nothing when the home form is not in the ring; otherwise every other form is
			// closed and the ring collapses to the home form at its existing slot, which becomes
			// current.
			int nHomeIndex = FindPageIndexByID(HomePageID);
			if (nHomeIndex >= 0)
			{
				EPForm page = null;
				bool bWasClearing = clsAppGlobals.bClearingPages;
				clsAppGlobals.bClearingPages = true;
				for (int i = 0; i < pages.Length; i++)
				{
					if (nHomeIndex != i)
					{
						if (pages[i] != null)
						{
							if ((pages[i]).IsDisposed)
							{
								pages[i] = null;
							}
							else
							{
								page = (pages[i]);
								page.Close();
								page = null;
							}
						}
					}
				}
				for (int i = 0; i < pages.Length; i++)
				{
					if (nHomeIndex != i)
					{
						pages[i] = null;
					}
				}
				curIndex = nHomeIndex;
				nStart = nHomeIndex;
				nEnd = nHomeIndex;
				clsAppGlobals.bClearingPages = bWasClearing;
			}
		}
		#endregion

		#region [ct for add/delete]
		/// <summary>
		/// Links page into the back-navigation chain behind the current live form f. Walking
		/// f.prevPage: if page's ID already appears, the chain is left alone; if f's own ID
		/// reappears, f.prevPage is cut to null; only when neither is found is page set after f.
		/// Nothing happens when there is no live current form or page has f's ID.
		/// </summary>
		private void adjustSequence(EPForm page)
        {
            if (curIndex >= 0)
            {
                EPForm f = pages[curIndex];
                if (f != null)
                {
                    if (!f.IsDisposed)
                    {
                        int pid = page.ID;
                        int oid = f.ID;
                        if (pid != oid)
                        {
                            bool bCond = false;
                            for (EPForm prev = f.prevPage; prev != null; prev = prev.prevPage)
                            {
                                if (prev.ID == pid)
                                {
                                    bCond = true;
                                    break;
                                }
                                else if (prev.ID == oid)
                                {
                                    f.prevPage = null;
                                    bCond = true;
                                    break;
                                }
                            }
                            if (!bCond)
                            {
                                page.prevPage = f;
                                f.nextPage = page;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds form instance to the end of stack.
        /// </summary>
        /// <param name="page">A form instance.</param>
        public void AddPage(EPForm page)
		{
            // The chain is linked before curIndex moves, so it uses the form that was current
            // before the add.
            adjustSequence(page);
			// A form whose ID is already in the ring replaces that slot and becomes current
			// without growing the span.
			int i = FindPageIndexByID(page.ID);
			if (i >= 0)
			{
				curIndex = i;
				pages[i] = page;
				return;
			}
			// Grows the span by one. Example with 3 slots: adds fill slots 0, 1, 2; the fourth
			// wraps nEnd to 0 and pushes nStart to 1; the fifth sets nEnd to 1, meets nStart and
			// pushes it to 2.
			if (nStart <= nEnd)
			{
				if (nEnd < (pages.Length - 1))
				{
					nEnd++;
					if (nStart < 0) nStart = 0;
				}
				else
				{
					if (nStart == 0) nStart = 1;
					nEnd = 0;
				}
			}
			else
			{
				nEnd++;
				if (nStart == nEnd) nStart++;
				if (nStart >= pages.Length) nStart = 0;
			}
			curIndex = nEnd;
			// In a full ring the new nEnd lands on the oldest form's slot; that form is closed
			// before being overwritten.
			if (pages[curIndex] != null)
			{
				pages[curIndex].Close();
			}
			pages[curIndex] = page;
		}

		public bool RemovePage(EPForm frm)
		{
            // Returns true only if frm was found by reference and removed. With more than one form
            // held, later entries shift one slot left so the span stays contiguous, and curIndex
            // is moved to follow the form it pointed to.
            if (clsAppGlobals.bClearingPages) return false;
            bool bCond = false;
			// Removing the only form empties the ring.
			if (nStart == nEnd)
			{
				if (nStart >= 0 && nStart < pages.Length)
				{
					if (pages[nStart] == frm)
					{
						pages[nStart] = null;
						nStart = -1;
						nEnd = -1;
						curIndex = -1;
						bCond = true;
					}
				}
			}
			else if (nStart < nEnd)
			{
				if (nStart >= 0)
				{
                    for (int i = nStart; i <= nEnd; i++)
					{
						if (pages[i] == frm)
						{
                            for (int h = i; h < nEnd; h++)
							{
								pages[h] = pages[h + 1];
							}
							pages[nEnd] = null;
							nEnd--;
							bCond = true;
							if (curIndex > i)
							{
								curIndex--;
							}
							else if (curIndex == i)
							{
								// When the current form is removed, the form it was opened from
								// becomes current without relinking the chain; with no such form
								// curIndex becomes -1.
								if (frm.prevPage != null)
                                {
                                    SetCurPage(frm.prevPage, false);
                                }
								else
								{
									curIndex = -1;
								}
							}
							break;
						}
					}
				}
			}
			else
			{
                // Wrapped span: first look in the front segment 0..nEnd, where shifting stays
                // within that segment; nEnd wraps to the last slot if it drops below 0.
                for (int i = 0; i <= nEnd; i++)
				{
					if (pages[i] == frm)
					{
                        for (int h = i; h < nEnd; h++)
						{
							pages[h] = pages[h + 1];
						}
						pages[nEnd] = null;
						nEnd--;
						if (nEnd < 0)
						{
							nEnd = pages.Length - 1;
						}
						bCond = true;
						if ((curIndex > i) && (curIndex < nStart))
						{
							curIndex--;
						}
						else if (curIndex == i)
						{
							if (frm.prevPage != null)
							{
                                SetCurPage(frm.prevPage, false);
							}
							else
							{
								curIndex = -1;
							}
						}
					}
				}
				if (!bCond)
				{
					// Found in the back segment: the tail shifts left, slot 0 moves to the last
					// slot and the front segment shifts left. Example, 5 slots holding C,D,_,A,B
					// with nStart 3, nEnd 1: removing A gives D,_,_,B,C with nEnd 0.
					for (int i = nStart; i < pages.Length; i++)
					{
						if (pages[i] == frm)
						{
                            for (int h = i; h < (pages.Length - 1); h++)
							{
								pages[h] = pages[h + 1];
							}
							pages[pages.Length - 1] = pages[0];
                            for (int h = 0; h < nEnd; h++)
							{
								pages[h] = pages[h + 1];
							}
							pages[nEnd] = null;
							nEnd--;
							if (nEnd < 0)
							{
								nEnd = pages.Length - 1;
							}
							bCond = true;
							if (curIndex > i)
							{
								curIndex--;
							}
							else if ((curIndex >= 0) && (curIndex < nStart))
							{
								// A current index in the front segment moves back with the shift,
								// wrapping from 0 to the last slot.
								curIndex = (curIndex > 0) ? (curIndex - 1) : (pages.Length - 1);
							}
							else if (curIndex == i)
							{
								if (frm.prevPage != null)
								{
                                    SetCurPage(frm.prevPage, false);
								}
								else
								{
									curIndex = -1;
								}
							}
							break;
						}
					}
				}
				
			}
			return bCond;
		}

		public EPForm GetCurPage()
		{
			// Returns the current form only if curIndex lies inside the live span and its form is
			// not disposed; a disposed form is cleared and null is returned.
			if (curIndex >= 0)
			{
				if (nStart < nEnd)
				{
					if ((curIndex >= nStart && curIndex <= nEnd) && (pages[curIndex] != null))
					{
						if ((pages[curIndex]).IsDisposed)
						{
							pages[curIndex] = null;
						}
						else
						{
							return pages[curIndex];
						}
					}
				}
				else
				{
					// For a wrapped or single-slot span, both the front segment 0..nEnd and the
					// back segment nStart..last are accepted.
					if ((curIndex >= 0 && curIndex <= nEnd) && (pages[curIndex] != null))
					{
						if ((pages[curIndex]).IsDisposed)
						{
							pages[curIndex] = null;
						}
						else
						{
							return pages[curIndex];
						}
					}
					if ((curIndex >= nStart && curIndex < pages.Length) && (pages[curIndex] != null))
					{
						if ((pages[curIndex]).IsDisposed)
						{
							pages[curIndex] = null;
						}
						else
						{
							return pages[curIndex];
						}
					}
				}
			}
			return null;
		}

		public EPForm FindPageByID(int nPageID)
		{
			int i = FindPageIndexByID(nPageID);
			if (i >= 0)
			{
				if ((pages[i]).IsDisposed)
				{
					pages[i] = null;
				}
				else
				{
					return pages[i];
				}
			}
			return null;
		}

		public int FindPageIndexByID(int nPageID)
		{
			// Scans in ring order, nulling disposed forms on the way, and returns the slot of the
			// first form with that ID, or -1, which an empty ring also yields.
			if (nStart <= nEnd)
			{
				if (nStart >= 0)
				{
					for (int i = nStart; i <= nEnd; i++)
					{
						if (pages[i] != null)
						{
							if ((pages[i]).IsDisposed)
							{
								pages[i] = null;
							}
							else
							{
								if (pages[i].ID == nPageID)
								{
									return i;
								}
							}
						}
					}
				}
			}
			else
			{
                // Wrapped: back segment first, then front, matching ring order.
                for (int i = nStart; i < pages.Length; i++)
				{
					if (pages[i] != null)
					{
						if ((pages[i]).IsDisposed)
						{
							pages[i] = null;
						}
						else
						{
							if (pages[i].ID == nPageID)
							{
								return i;
							}
						}
					}
				}
                for (int i = 0; i <= nEnd; i++)
				{
					if (pages[i] != null)
					{
						if ((pages[i]).IsDisposed)
						{
							pages[i] = null;
						}
						else
						{
							if (pages[i].ID == nPageID)
							{
								return i;
							}
						}
					}
				}
			}
			return -1;
		}

		public EPForm SetCurPage(int nPageID)
		{
			// Relinks the chain from the previously current form before making the found form
			// current; returns null and leaves the current form unchanged when the ID is absent.
			int i = FindPageIndexByID(nPageID);
			if (i >= 0)
			{
				EPForm page = pages[i];
                adjustSequence(page);
				curIndex = i;
				return pages[i];
			}
			return null;
		}

		public bool SetCurPage(EPForm frm, bool adjust)
		{
			// Matches by reference rather than ID; adjust chooses whether the navigation chain is
			// relinked, and RemovePage passes false. Returns false, leaving curIndex unchanged,
			// when frm is not in the span.
			bool bCond = false;
			if (nStart <= nEnd)
			{
				if (nStart >= 0)
				{
					for (int i = nStart; i <= nEnd; i++)
					{
						if (pages[i] == frm)
						{
							if (adjust)
                            {
                                adjustSequence(frm);
                            }
							curIndex = i;
							bCond = true;
							break;
						}
					}
				}
			}
			else
			{
				for (int i = nStart; i < pages.Length; i++)
				{
					if (pages[i] == frm)
					{
						if (adjust)
                        {
                            adjustSequence(frm);
                        }
						curIndex = i;
						bCond = true;
						break;
					}
				}
				if (!bCond)
				{
					for (int i = 0; i <= nEnd; i++)
					{
						if (pages[i] == frm)
						{
							if (adjust)
                            {
                                adjustSequence(frm);
                            }
							curIndex = i;
							bCond = true;
							break;
						}
					}
				}
			}
			return bCond;
		}

		public void MoveFirst()
		{
			// Neither move checks the slot, so GetCurPage may still return null afterwards; on an
			// empty ring curIndex becomes -1.
			curIndex = nStart;
		}

		public void MoveLast()
		{
			curIndex = nEnd;
		}

		public bool MoveNext()
		{
            // Steps forward only when the next slot holds a live form; otherwise curIndex is left
            // as is.
            int n = getNextIndex(curIndex);
            if (n >= 0)
            {
                curIndex = n;
				return true;
			}
			return false;
		}

		public bool MoveBack()
		{
			// Steps curIndex one slot back in ring order and reports whether it moved. In a
			// wrapped span with 5 slots, nStart 3, nEnd 1: 1 goes to 0, 0 goes to 4, 4 goes to 3,
			// and 3 returns false.
			bool bCond = false;
			if (nStart < nEnd)
			{
				// An index beyond nEnd is clamped to nEnd and one before nStart is pulled up to
				// nStart.
				if (curIndex > nStart)
				{
					curIndex--;
					if (curIndex > nEnd)
					{
						curIndex = nEnd;
					}
					bCond = true;
				}
				else if (curIndex < nStart)
				{
					curIndex = nStart;
					bCond = true;
				}
			}
			else if (nStart > nEnd)
			{
				if (curIndex > nStart && curIndex < pages.Length)
				{
					curIndex--;
					bCond = true;
				}
				else if ((curIndex >= 0) && (curIndex != nStart))
				{
					curIndex--;
					if (curIndex > nEnd)
					{
						curIndex = nEnd;
					}
					else if (curIndex < 0)
					{
						curIndex = pages.Length - 1;
					}
					bCond = true;
				}
			}
			else
			{
                // Single form or empty ring: curIndex is set to nStart; this counts as a move only
                // when there was no current form.
                if ((curIndex < 0) && (nStart >= 0)) bCond = true;
				curIndex = nStart;
			}
			return bCond;
		}

        public bool AllHidden()
        {
            // Reports false as soon as a form in ring order is visible with Opacity above 0.2;
            // fainter visible forms count as hidden.
            for (int i = getStartIndex(); i >= 0; i = getNextIndex(i))
            {
                if (pages[i] != null)
                {
                    if ((pages[i]).IsDisposed)
                    {
                        pages[i] = null;
                    }
                    else
                    {
                        if (((pages[i]).Visible) && ((pages[i]).Opacity > 0.2))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        public void HidePages()
		{
			// Hides every live form in the array, inside or outside the span; a failing Hide is
			// reported and the rest still run.
			for (int i = pages.Length - 1; i >= 0; i--)
			{
				if (pages[i] != null)
				{
					if ((pages[i]).IsDisposed)
					{
						pages[i] = null;
					}
					else
					{
						try
						{
							(pages[i]).Hide();
						}
						catch (Exception e)
						{
							clsAppGlobals.NotifyException(this, e);
						}
					}
				}
			}
		}

		public void RemovePagesByAttrs(int attrs)
		{
			for (int i = pages.Length - 1; i >= 0; i--)
			{
				if (pages[i] != null)
				{
					if ((pages[i]).IsDisposed)
					{
						pages[i] = null;
					}
					else
					{
						try
						{
							// Closes each form sharing any bit with attrs; a zero mask closes
							// none.
							if ((pages[i].nRuntimeAttrs & attrs) != 0)
							{
								pages[i].Close();
							}
						}
						catch (Exception e)
						{
							clsAppGlobals.NotifyException(this, e);
						}
					}
				}
			}
		}

		public void RestorePages()
		{
            // Shows every live form in the array; exceptions are reported per form.
            for (int i = 0; i < pages.Length; i++)
			{
				if (pages[i] != null)
				{
					if ((pages[i]).IsDisposed)
					{
						pages[i] = null;
					}
					else
					{
						try
						{
							(pages[i]).Show();
						}
						catch (Exception e)
						{
							clsAppGlobals.NotifyException(this, e);
						}
					}
				}
			}

		}

		public void SetVisiblePagesAttr()
		{
            for (int i = 0; i < pages.Length; i++)
			{
				if (pages[i] != null)
				{
					if ((pages[i]).IsDisposed)
					{
						pages[i] = null;
					}
					else
					{
						if ((pages[i]).Visible)
						{
							// Bit 2 marks forms hidden here so ResetVisiblePagesAttr can show
							// exactly those again; forms already hidden stay unmarked.
							pages[i].nRuntimeAttrs |= 2;
							(pages[i]).Hide();
						}
					}
				}
			}

		}

		public void ResetVisiblePagesAttr()
		{
			// Only forms carrying bit 2 are shown again, and the bit is cleared so a repeat call
			// does nothing.
			int mask = ~2;
            for (int i = 0; i < pages.Length; i++)
			{
				if (pages[i] != null)
				{
					if ((pages[i]).IsDisposed)
					{
						pages[i] = null;
					}
					else
					{
						if ((pages[i].nRuntimeAttrs & 2) != 0)
						{
							pages[i].nRuntimeAttrs &= mask;
							(pages[i]).Show();
						}
					}
				}
			}
		}
		#endregion
	}
}
