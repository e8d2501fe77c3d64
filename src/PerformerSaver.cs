/*
 * Keeps a set of performers both as live objects and as one BinaryFormatter byte array, converting
 * between them on demand. SetData writes the performer count, then each performer, followed for
 * container controls by a child count and a depth-first run of child controls, then PageID.
 * RecreatePerformers reads that same sequence back in the same order and stamps PageID as ParentID
 * on everything it restores. Assigning Data drops the live array so GetPerformers rebuilds it
 * lazily, while AddPerformer and DelPerformer edit only the live array and leave the bytes as they
 * were.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.IO;
using System.Windows.Forms;

namespace CyvoLix
{
    /// <summary>
    /// Helper class for performers serialization. Used internally by EP Designer.
    /// </summary>
    public class PerformerSaver
    {
        /// <summary>Serialized performer objects.</summary>
        protected Byte[] performers = null;
        /// <summary>
        /// Performer count as last set by SetData, AddPerformer, DelPerformer or
        /// RecreatePerformers; Count returns it.
        /// </summary>
        private Int32 nCount = 0;
        /// <summary>
        /// Live performers; when null, GetPerformers rebuilds them from the serialized bytes.
        /// </summary>
        protected IPerformer[] performerObjects = null;

        /// <summary>
        /// Template ID for serialized performers.
        /// </summary>
        public Int32 PageID = 0;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PerformerSaver()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ap">An array of performers.</param>
        /// <param name="pageID">A template ID.</param>
        public PerformerSaver(IPerformer[] ap, Int32 pageID)
        {
            // PageID is assigned before SetData because SetData writes it as the last record of
            // the stream.
            this.PageID = pageID;
            SetData(ap);
        }

        #region temporary performers' array
        /// <summary>
        /// Adds a new performer to the array.
        /// </summary>
        /// <param name="p">A performer to add.</param>
        public void AddPerformer(IPerformer p)
        {
            // The first add creates a one-slot array, and nCount is reset to 0 so the performer
            // lands at index 0.
            if (performerObjects == null)
            {
                nCount = 0;
                performerObjects = new IPerformer[1];
            }
            else
            {
                // A performer counts as a duplicate when both ParentID and ID match; on a match
                // the method returns, the partly filled copy is discarded and the array stays
                // unchanged.
                nCount = performerObjects.Length;
                IPerformer[] arr = new IPerformer[nCount + 1];
                for (Int32 i = 0; i < nCount; i++)
                {
                    if (performerObjects[i].ParentID == p.ParentID &&
                        performerObjects[i].ID == p.ID)
                    {
                        return;
                    }
                    arr[i] = performerObjects[i];
                }
                performerObjects = arr;
            }
            // Here nCount is the old length, so the new performer fills the last slot: with 2
            // entries the copy has 3 slots, p goes to index 2 and nCount becomes 3.
            performerObjects[nCount] = p;
            nCount++;
        }

        /// <summary>
        /// Removes a performer from the array.
        /// </summary>
        /// <param name="p">A performer to remove.</param>
        public void DelPerformer(IPerformer p)
        {
            // Only the first entry matching both ParentID and ID is removed; if nothing matches,
            // nothing changes.
            if (performerObjects != null)
            {
                nCount = performerObjects.Length;
                for (Int32 i = 0; i < nCount; i++)
                {
                    if (performerObjects[i].ParentID == p.ParentID &&
                        performerObjects[i].ID == p.ID)
                    {
                        // Removing the only entry sets the array to null, so a later GetPerformers
                        // call deserializes from the stored bytes again.
                        if (nCount == 1)
                        {
                            performerObjects = null;
                            nCount = 0;
                            return;
                        }
                        IPerformer[] arr = new IPerformer[nCount - 1];
                        // Entries before the match keep their index and later ones shift down by
                        // one: with 3 entries and a match at index 1, entry 0 stays, entry 1 is
                        // skipped and entry 2 moves to index 1.
                        for (Int32 c = 0; c < nCount; c++)
                        {
                            if (c < i)
                            {
                                arr[c] = performerObjects[c];
                            }
                            else if (c > i)
                            {
                                arr[c - 1] = performerObjects[c];
                            }
                        }
                        performerObjects = arr;
                        nCount--;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Defines count of pages in performers.
        /// </summary>
        public virtual Int32 PageCount
        {
            get
            {
                // The base class reports no pages; derived classes may override this.
                return 0;
            }
        }

        /// <summary>
        /// Contains all performers array.
        /// </summary>
        /// <returns>An array of performers.</returns>
        public virtual IPerformer[] PageObjs()
        {
            // The base class has no page objects to return.
            return null;
        }
        #endregion

        #region [serialization/deserialization]
        /// <summary>
        /// Contains serialized data of the performer.
        /// </summary>
        public Byte[] Data
        {
            get
            {
                return performers;
            }
            set
            {
                // Clearing the live array makes GetPerformers deserialize the new bytes; nCount is
                // not reset here, so Count keeps its old value until RecreatePerformers runs.
                performerObjects = null;
                performers = value;
            }
        }

        /// <summary>
        /// Serializes performers from array to serializable array.
        /// </summary>
        /// <param name="ap">An array of performers.</param>
        public virtual void SetData(IPerformer[] ap)
        {
            // The given array becomes the live array and the old bytes are cleared; for a null or
            // empty array nothing is written, so PageID is not stored either.
            performerObjects = ap;
            performers = null;
            nCount = 0;
            if (ap != null)
            {
                nCount = ap.Length;
                if (nCount > 0)
                {
                    IEPUIDesigner ed;
                    IFormatter f = new BinaryFormatter();
                    MemoryStream stream = new MemoryStream();
                    // The count goes first so the reader knows how many performer records follow.
                    f.Serialize(stream, nCount);
                    for (Int32 i = 0; i < nCount; i++)
                    {
                        f.Serialize(stream, ap[i]);
                        ed = ap[i] as IEPUIDesigner;
                        // Only container designers that are also Controls get a child block: the
                        // number of children passing NeedSerialize, then those children in order,
                        // which is what RecreatePerformers expects after a container.
                        if (ed != null && ed.IsContainer)
                        {
                            Boolean bCond = false;
                            Control ctrl = ed as Control;
                            if (ctrl != null) bCond = true;
                            if (bCond == true)
                            {
                                Int32 ccnt = 0;
                                for (Int32 c = 0; c < ctrl.Controls.Count; c++)
                                {
                                    if (NeedSerialize(ctrl.Controls[c])) ccnt++;
                                }
                                f.Serialize(stream, ccnt);
                                for (Int32 c = 0; c < ctrl.Controls.Count; c++)
                                {
                                    if (NeedSerialize(ctrl.Controls[c]))
                                    {
                                        OnSaveControls(ctrl.Controls[c], f, stream);
                                    }
                                }
                            }
                        }
                    }
                    // PageID is the last record; the reader treats a missing or unreadable one as
                    // 0.
                    f.Serialize(stream, PageID);
                    stream.Close();
                    // MemoryStream.ToArray still returns the written contents after Close.
                    performers = stream.ToArray();
                }
            }
            else
            {
                nCount = 0;
            }
        }

        /// <summary>
        /// Serializes internal performer controls. Used internally by EP Designer.
        /// </summary>
        /// <param name="ctrl">Control to serialize.</param>
        /// <param name="formatter">the <see cref="IFormatter"/> to use for serialization.</param>
        /// <param name="stream">the <see cref="MemoryStream"/> to use for serialization.</param>
        private void OnSaveControls(Control ctrl, IFormatter formatter, MemoryStream stream)
        {
            // The outer catch reports any other failure for this control and writes nothing more
            // for it.
            try
            {
                if (NeedSerialize(ctrl))
                {
                    // The position is remembered so that bytes left by a failed write can be cut
                    // off.
                    Int64 pos = stream.Position;
                    try
                    {
                        formatter.Serialize(stream, ctrl);
                    }
                    catch (Exception e)
                    {
                        clsAppGlobals.NotifyException(this, e);
                        // Its counted place holds an empty string, read back as no control
                        // with no children.
                        stream.SetLength(pos);
                        formatter.Serialize(stream, String.Empty);
                        return;
                    }
                    IEPUIDesigner c = ctrl as IEPUIDesigner;
                    // Nested containers repeat the same count-then-children layout, recursing to
                    // any depth.
                    if (c != null && c.IsContainer)
                    {
                        Int32 ccnt = 0;
                        for (Int32 i = 0; i < ctrl.Controls.Count; i++)
                        {
                            if (NeedSerialize(ctrl.Controls[i])) ccnt++;
                        }
                        formatter.Serialize(stream, ccnt);
                        for (Int32 i = 0; i < ctrl.Controls.Count; i++)
                        {
                            if (NeedSerialize(ctrl.Controls[i]))
                            {
                                OnSaveControls(ctrl.Controls[i], formatter, stream);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                clsAppGlobals.NotifyException(this, e);
            }
        }

        /// <summary>
        /// Only IPerformer controls are saved, and those that also implement IEPSerialize can opt
        /// out through its NeedSerialize flag. The counting loop and the writing loop both call
        /// this, so the count matches the records written.
        /// </summary>
        private Boolean NeedSerialize(Control ctrl)
        {
            Boolean bCond = ctrl is IPerformer;
            if (bCond && ctrl is IEPSerialize)
            {
                bCond = ((IEPSerialize)ctrl).NeedSerialize;
            }
            return bCond;
        }

        /// <summary>
        /// Contains count of performers contained in array
        /// </summary>
        public virtual Int32 Count
        {
            get
            {
                return nCount;
            }
        }

        /// <summary>
        /// Deserializes performers array from serializable array.
        /// </summary>
        public virtual void RecreatePerformers()
        {
            // arr stays null unless the stored count is greater than zero.
            IPerformer[] arr = null;
            if (performers != null)
            {
                MemoryStream stream = null;
                try
                {
                    stream = new MemoryStream(performers);
                    IFormatter f = new BinaryFormatter();
                    nCount = (Int32)f.Deserialize(stream);
                    if (nCount > 0)
                    {
                        arr = new IPerformer[nCount];
                        for (Int32 i = 0; i < nCount; i++)
                        {
                            arr[i] = (IPerformer)f.Deserialize(stream);
                            IEPUIDesigner ed = arr[i] as IEPUIDesigner;
                            // A child block is read only after container designers, matching the
                            // order SetData wrote.
                            if (ed != null && ed.IsContainer)
                            {
                                Int32 ccnt;
                                Control ctrl = ed as Control;
                                ccnt = (Int32)f.Deserialize(stream);
                                for (Int32 c = 0; c < ccnt; c++)
                                {
                                    OnDeserializeControls(stream, f, ctrl);
                                }
                            }
                        }
                    }
                    // PageID is read in its own try, so a stream without a trailing PageID still
                    // loads, with PageID set to 0.
                    try
                    {
                        PageID = (Int32)f.Deserialize(stream);
                    }
                    catch
                    {
                        PageID = 0;
                    }
                    // A nonzero PageID overwrites ParentID on each top-level performer and,
                    // through setControlParentID, on every nested performer control; with 0 the
                    // deserialized ParentID values are kept.
                    if (PageID != 0)
                    {
                        for (Int32 i = 0; i < nCount; i++)
                        {
                            arr[i].ParentID = PageID;
                            Control ctrl = arr[i] as Control;
                            if (ctrl != null)
                            {
                                setControlParentID(ctrl, PageID);
                            }
                        }
                    }
                    // The live array is replaced only after the whole read succeeds; on an
                    // exception it keeps its earlier value, although nCount may already hold the
                    // count that was read.
                    performerObjects = arr;
                }
                catch (Exception e)
                {
                    clsAppGlobals.NotifyException(this, e);
                }
                finally
                {
                    if (stream != null)
                    {
                        stream.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Returns an array of performers after deserialization.
        /// </summary>
        /// <returns>An array of <see cref="IPerformer"/>.</returns>
        public virtual IPerformer[] GetPerformers()
        {
            // A live array set by SetData, AddPerformer or a previous read is returned as is.
            if (performerObjects != null)
            {
                return performerObjects;
            }
            // This can still return null if there are no bytes or the read failed.
            this.RecreatePerformers();
            return performerObjects;
        }

        /// <summary>
        /// Sets parent ID after deserialization. Used internally by EP Designer.
        /// </summary>
        /// <param name="ctrl">Control whose children get the parent ID.</param>
        /// <param name="pID">Parent ID to assign.</param>
        private void setControlParentID(Control ctrl, Int32 pID)
        {
            // Walks all descendants depth-first and also recurses into children that are not
            // performers, so performers nested inside plain controls still get the ID.
            for (Int32 i = 0; i < ctrl.Controls.Count; i++)
            {
                IPerformer p = ctrl.Controls[i] as IPerformer;
                if (p != null)
                {
                    p.ParentID = pID;
                }
                setControlParentID(ctrl.Controls[i], pID);
            }
        }

        /// <summary>
        /// Deserializes internal performer controls. Used internally by EP Designer.
        /// </summary>
        /// <param name="stream">the <see cref="MemoryStream"/> to use for deserialization.</param>
        /// <param name="formatter">the <see cref="IFormatter"/> to use for deserialization.</param>
        /// <param name="ctrl">Parent control.</param>
        private static void OnDeserializeControls(MemoryStream stream, IFormatter formatter, Control ctrl)
        {
            // Reads one control, adds it to ctrl and, for a container, reads its child count and
            // recurses with the new control as parent, mirroring OnSaveControls. Errors are
            // reported with the parent control as the sender, and the caller's loop goes on
            // reading from the current stream position.
            try
            {
                Object ct = null;
                ct = formatter.Deserialize(stream);
                Control cc = ct as Control;
                ctrl.Controls.Add(cc);
                IEPUIDesigner vc = ct as IEPUIDesigner;
                if (vc != null && vc.IsContainer)
                {
                    Int32 ccnt = (Int32)formatter.Deserialize(stream);
                    for (Int32 i = 0; i < ccnt; i++)
                    {
                        OnDeserializeControls(stream, formatter, cc);
                    }
                }
            }
            catch (Exception e)
            {
                clsAppGlobals.NotifyException(ctrl, e);
            }
        }

        #endregion

    }
}
