/*
 * Keeps open EPForm pages in a doubly linked list and drops them from it when they are hidden or
 * closed. Push appends at Last while Pop takes from First, so pages come out in the order they
 * went in. Each item carries the page's ID from Iepid, and RemovePage uses that ID to unlink
 * matching items. The event handlers call RemovePage, so hiding or closing a page outside this
 * class still updates the list.
 */
using System;

namespace CyvoLix
{
    /// <summary>
    /// One list node; its ID is copied from the page when the page is pushed.
    /// </summary>
    public class PageStackItem
    {
        public PageStackItem Prev = null;
        public PageStackItem Next = null;
        public EPForm Page = null;
        public int ID = 0;

        public PageStackItem()
        {
        }
    }

    public class PageStack
    {
        public PageStack()
        {
        }

        public PageStackItem First = null;
        public PageStackItem Last = null;

        /// <summary>
        /// Casts the page to Iepid, so a page without that interface throws InvalidCastException.
        /// Only the page that starts an empty list also subscribes to Closed; later pages rely on
        /// VisibleChanged alone.
        /// </summary>
        public void Push(EPForm page)
        {
            if (Last == null)
            {
                // 先頭
                First = new PageStackItem();

                First.Page = page;
                First.ID = ((Iepid)page).ID;

                page.VisibleChanged += new EventHandler(page_VisibleChanged);
                page.Closed += new EventHandler(page_Closed);

                Last = First;
            }
            else
            {
                PageStackItem item = new PageStackItem();
                item.Page = page;
                item.ID = ((Iepid)page).ID;

                page.VisibleChanged += new EventHandler(page_VisibleChanged);

                item.Prev = Last;
                Last.Next = item;
                Last = item;
            }
        }

        public void Clear()
        {
            First = null;
            Last = null;
        }

        /// <summary>
        /// Empties the list front to back and closes each form that is not yet disposed. Closing
        /// may raise the handlers below, which search for an ID that has already been popped and
        /// find nothing unless another item shares it.
        /// </summary>
        public void UnloadAll()
        {
            while (true)
            {
                EPForm epf = this.Pop();
                if (epf != null)
                {
                    if (!epf.IsDisposed)
                    {
                        epf.Close();
                    }
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Returns null on an empty list. The event subscriptions made in Push stay in place after
        /// the page is taken out.
        /// </summary>
        public EPForm Pop()
        {
            EPForm retEpf = null;

            // まず取りだし
            if (First != null)
            {
                PageStackItem next = this.First.Next;
                retEpf = First.Page;

                // つぎのオブジェクトの切り離し
                if (next != null)
                {
                    // 先頭をつなぎかえ
                    next.Prev = null;
                    this.First = next;
                }
                else
                {
                    Clear();
                }
            }

            return retEpf;
        }

        /// <summary>
        /// Removes every item with the given ID, not just the first. After unlinking, the scan
        /// resumes at the new head, the new tail or the following item, so repeated IDs are all
        /// found.
        /// </summary>
        public void RemovePage(int id)
        {
            PageStackItem item = First;

            while (item != null)
            {
                if (item.ID == id)
                {
                    // 取り除き
                    PageStackItem prev = item.Prev;
                    PageStackItem next = item.Next;

                    if (prev == null)
                    {
                        // 先頭
                        if (next != null)
                        {
                            next.Prev = null;
                            First = next;
                            item = First;
                        }
                        else
                        {
                            Clear();
                            break;
                        }
                    }
                    else if (next == null)
                    {
                        // 末尾
                        prev.Next = null;
                        Last = prev;
                        item = Last;
                    }
                    else
                    {
                        // 中途
                        prev.Next = next;
                        next.Prev = prev;
                        item = next;
                    }
                }
                else
                {
                    if (item.Next != null)
                    {
                        item = item.Next;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Hiding a page drops it from the list; showing it again does not add it back.
        /// </summary>
        private void page_VisibleChanged(object sender, EventArgs e)
        {
            EPForm epf = sender as EPForm;
            if (epf != null)
            {
                if (!epf.Visible)
                {
                    RemovePage(((Iepid)epf).ID);
                }
            }
        }

        private void page_Closed(object sender, EventArgs e)
        {
            EPForm epf = sender as EPForm;
            if (epf != null)
            {
                RemovePage(((Iepid)epf).ID);
            }
        }

    }
}
