/*
 * Identifies one property on a performer by page ID, performer ID and property ID. An optional
 * AdditionalID is passed along with the property ID, and an optional SubProperty resolves the
 * property through another owner. The performer is looked up lazily through
 * clsAppGlobals.RequestFindPerformer and cached in pOwner. Changing PageID or PerformerID drops
 * the cache, and CheckSetOwner also drops it when the cached owner's form differs from the one
 * last seen. Every public accessor calls CheckSetOwner first. GetValue keeps a static list of
 * reads in progress to detect a circular read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;

namespace CyvoLix
{
    [Serializable]
    public class clsPerformerProp : ISerializable, ICloneable
    {
        /// <summary>
        /// -1 marks an unset ID until one is assigned; the setters below clear the cached owner.
        /// </summary>
        protected int nPageID = -1;
        protected int nPerformerID = -1;
        public int PropertyID = -1;
        /// <summary>
        /// Extra selector passed with PropertyID when reading or writing, and shown in brackets by
        /// ToString; null means none.
        /// </summary>
        public object AdditionalID = null;
        public SubProperty subProp = null;
        protected IPerformer pOwner = null;
        public clsPerformerProp()
        {
        }
        public int PageID
        {
            get
            {
                return nPageID;
            }
            set
            {
                pOwner = null;
                nPageID = value;
            }
        }
        public int PerformerID
        {
            get
            {
                return nPerformerID;
            }
            set
            {
                pOwner = null;
                nPerformerID = value;
            }
        }
        public virtual object Clone()
        {
            clsPerformerProp v = new clsPerformerProp();
            this.Copy(v);
            return v;
        }
        /// <summary>
        /// Copies the IDs and AdditionalID by reference. subProp is cloned, but when this object
        /// has none, obj keeps its own. The cached owner is not copied, so the copy resolves it
        /// again.
        /// </summary>
        public virtual void Copy(clsPerformerProp obj)
        {
            obj.PageID = this.PageID;
            obj.AdditionalID = AdditionalID;
            obj.PerformerID = this.PerformerID;
            obj.PropertyID = PropertyID;
            if (subProp != null)
            {
                obj.subProp = (SubProperty)(subProp.Clone());
            }
        }

        /// <summary>
        /// Form seen on the last CheckSetOwner pass, used to notice that the cached owner now sits
        /// on a different form.
        /// </summary>
        System.Windows.Forms.Form pageUsing = null;
        /// <summary>
        /// Finds the form for the cached owner: the owner itself if it is a Form, else the form
        /// containing it, else whatever RequestFindPerformer returns for performer 0 on this page
        /// when that is a Form. Returns null when no owner is cached.
        /// </summary>
        protected System.Windows.Forms.Form getOwnerForm()
        {
            System.Windows.Forms.Form f = null;
            if (pOwner != null)
            {
                f = pOwner as System.Windows.Forms.Form;
                if (f == null)
                {
                    System.Windows.Forms.Control c = pOwner as System.Windows.Forms.Control;
                    if (c != null)
                    {
                        f = c.FindForm();
                    }
                }
                if (f == null)
                {
                    f = clsAppGlobals.RequestFindPerformer(this.PageID, 0, true, false) as System.Windows.Forms.Form;
                }
            }
            return f;
        }
        /// <summary>
        /// For pages other than 0, a cached owner is kept only if its form is the same instance as
        /// pageUsing. The first check, with pageUsing still null, records the form and also
        /// discards the owner, so the owner is looked up once more. A missing owner is then fetched
        /// from clsAppGlobals.
        /// </summary>
        protected void CheckSetOwner()
        {
            if (this.PageID != 0)
            {
                if (pOwner != null)
                {
                    System.Windows.Forms.Form f = getOwnerForm();
                    if (f != null)
                    {
                        bool bNewForm = true;
                        if (pageUsing != null)
                        {
                            if (object.ReferenceEquals(f, pageUsing))
                            {
                                bNewForm = false;
                            }
                            else
                            {
                                pageUsing = f;
                            }
                        }
                        else
                        {
                            pageUsing = f;
                        }
                        if (bNewForm)
                        {
                            pOwner = null;
                        }
                    }
                }
            }
            if (pOwner == null)
            {
                pOwner = clsAppGlobals.RequestFindPerformer(this.PageID, this.PerformerID, true, false);
                if (pOwner != null)
                {
                    System.Windows.Forms.Form f = pOwner as System.Windows.Forms.Form;
                    if (f == null)
                    {
                        System.Windows.Forms.Control c = pOwner as System.Windows.Forms.Control;
                        if (c != null)
                        {
                            f = c.FindForm();
                        }
                    }
                    if (f == null)
                    {
                        f = clsAppGlobals.RequestFindPerformer(this.PageID, 0, true, false) as System.Windows.Forms.Form;
                    }
                }
            }
        }
        /// <summary>
        /// Writes through the SubProperty when there is one, otherwise through the owner; does
        /// nothing when the performer cannot be found.
        /// </summary>
        public void setProperty(object oVal)
        {
            CheckSetOwner();
            if (pOwner != null)
            {
                if (subProp != null)
                {
                    clsProperty p = subProp.GetProperty(pOwner, this.PropertyID);
                    p.setProperty(this.AdditionalID, oVal);
                }
                else
                {
                    pOwner.setProperty(this.PropertyID, AdditionalID, oVal);
                }
            }
        }
        //============================ ISerializable
        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Layout: p, c and r hold the three IDs. s holds AdditionalID's assembly-qualified
            // type name, or an empty string for null, and a holds the value itself. sub flags
            // whether subv holds the SubProperty.
            info.AddValue("p", PageID);
            info.AddValue("c", PerformerID);
            info.AddValue("r", PropertyID);
            if (this.AdditionalID == null)
            {
                info.AddValue("s", "");
            }
            else
            {
                string s = this.AdditionalID.GetType().AssemblyQualifiedName;
                info.AddValue("s", s);
                info.AddValue("a", AdditionalID, this.AdditionalID.GetType());
            }
            info.AddValue("sub", subProp != null);
            if (subProp != null)
            {
                info.AddValue("subv", subProp, typeof(SubProperty));
            }
        }
        /// <summary>
        /// Rebuilds the object from that layout, using the type name in s to request a. A missing
        /// sub entry is tolerated and leaves subProp null, but other missing entries throw.
        /// </summary>
        protected clsPerformerProp(SerializationInfo info, StreamingContext context)
        {
            PageID = info.GetInt32("p");
            PerformerID = info.GetInt32("c");
            PropertyID = info.GetInt32("r");
            string s = info.GetString("s");
            if (s.Length > 0)
            {
                Type t = Type.GetType(s);
                AdditionalID = info.GetValue("a", t);
            }
            subProp = null;
            try
            {
                if (info.GetBoolean("sub"))
                {
                    subProp = (SubProperty)(info.GetValue("subv", typeof(SubProperty)));
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Produces instance.property, or instance..subowner.property with a SubProperty. Then
        /// comes [AdditionalID] and, when the descriptor is a PropPageAttrDesc, the page name for
        /// AdditionalID converted by clsProperty.ToInt, in parentheses. Returns an empty string
        /// when the performer is not found.
        /// </summary>
        public override string ToString()
        {
            CheckSetOwner();
            if (pOwner == null)
                return "";
            string sRet = pOwner.InstanceName;
            if (subProp != null)
            {
                IPerformer p = subProp.GetPropertyOwner(pOwner);
                sRet += "..";
                sRet += p.InstanceName;
                sRet += ".";
                sRet += p.GetPropertyName(this.PropertyID);
            }
            else
            {
                sRet += ".";
                sRet += pOwner.GetPropertyName(this.PropertyID);
            }
            if (AdditionalID != null)
            {
                sRet += "[";
                sRet += AdditionalID.ToString();
                sRet += "]";
                PropPageAttrDesc pa = pOwner.GetDescObject(PropertyID) as PropPageAttrDesc;
                if (pa != null)
                {
                    sRet += "(";
                    sRet += pa.GetPageName(clsProperty.ToInt(AdditionalID));
                    sRet += ")";
                }
            }
            return sRet;
        }

        /// <summary>
        /// Sets the cache directly; CheckSetOwner may still replace it on a page other than 0 when
        /// its form differs from pageUsing.
        /// </summary>
        public void ForceOwner(IPerformer p)
        {
            pOwner = p;
        }
        public IPerformer Owner
        {
            get
            {
                CheckSetOwner();
                return pOwner;
            }
        }
        /// <summary>
        /// Static, so one record list is shared by every instance across nested GetValue calls; it
        /// is null whenever no read is in progress.
        /// </summary>
        static LinkedList callRecords = null;
        public virtual object GetValue()
        {
            CheckSetOwner();
            if (pOwner != null)
            {
                object v = null;
                bool bCheck = true;
                LinkedListItem n = null;
                cycleCallRec rec = new cycleCallRec(PageID, PerformerID, PropertyID, AdditionalID);
                if (callRecords == null)
                {
                    callRecords = new LinkedList();
                    n = callRecords.Add(rec);
                }
                else
                {
                    // Compares the new record with the list's first record using cycleCallRec's ==
                    // operator. On a match the error is reported, the value read is skipped and an
                    // empty string is returned. The record is still added, so the cleanup below
                    // works the same way in both cases.
                    n = callRecords.First;
                    cycleCallRec r = n.Value as cycleCallRec;
                    if (r == rec)
                    {
                        clsAppGlobals.NotifyException(this, new Exception("Circular property reference detected. " + pOwner.InstanceName + "." + pOwner.GetPropertyName(PropertyID)));
                        v = "";
                        bCheck = false;
                        n = callRecords.Add(rec);
                    }
                    else
                    {
                        n = callRecords.Add(rec);
                    }
                }
                if (bCheck)
                {
                    if (subProp != null)
                    {
                        clsProperty prop = subProp.GetProperty(pOwner, PropertyID);
                        v = prop.getCoreValue(AdditionalID);
                    }
                    else
                    {
                        // Multi-valued descriptors are pointed at AdditionalID before the value is
                        // read.
                        IMultipleValue m = pOwner.GetDescObject(PropertyID) as IMultipleValue;
                        if (m != null)
                        {
                            m.CurrentName = AdditionalID;
                        }
                        clsPropertyDesc pt = pOwner[PropertyID];
                        if (pt != null)
                        {
                            object ox = null;
                            IExtraPropertyAttr pr = pt as IExtraPropertyAttr;
                            if (pr != null)
                            {
                                ox = pr.GetDataValue(AdditionalID);
                            }
                            else
                            {
                                ox = pt.objProperty.getCoreValue(AdditionalID);
                            }
                            // Run-time data containers are unwrapped to their current data value.
                            clsRunData rd = ox as clsRunData;
                            if (rd != null)
                            {
                                v = rd.getDataValue();
                            }
                            else
                            {
                                v = ox;
                            }
                        }
                    }
                }
                // Unlinks the record added for this call wherever it sits, and sets the list back
                // to null when it was the only record.
                if (n.Next == null)
                {
                    //this is the last one
                    if (n.Previous == null)
                    {
                        callRecords = null;
                    }
                    else
                    {
                        callRecords.RemoveLast();
                    }
                }
                else
                {
                    if (n.Previous == null)
                    {
                        callRecords.RemoveFirst();
                    }
                    else
                    {
                        n.Previous.Next = n.Next;
                        n.Next.Previous = n.Previous;
                    }
                }
                return v;
            }
            return null;
        }
        /// <summary>
        /// Returns false when no performer is found; otherwise true, unless an IExtraPropertyAttr
        /// descriptor reports that its data for AdditionalID is not ready.
        /// </summary>
        public bool DataReady()
        {
            CheckSetOwner();
            if (pOwner != null)
            {
                clsPropertyDesc pt = pOwner[PropertyID];
                if (pt != null)
                {
                    IExtraPropertyAttr pr = pt as IExtraPropertyAttr;
                    if (pr != null)
                    {
                        return pr.DataReady(AdditionalID);
                    }
                }
                return true;
            }
            return false;
        }
        public clsProperty GetProperty()
        {
            CheckSetOwner();
            if (pOwner != null)
            {
                if (subProp != null)
                {
                    return subProp.GetProperty(pOwner, PropertyID);
                }
                else
                {
                    return pOwner[PropertyID].objProperty;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the descriptor through the SubProperty when there is one, else the owner's
        /// descriptor at PropertyID; null without a performer.
        /// </summary>
        public clsPropertyDesc GetPropertyDesc()
        {
            CheckSetOwner();
            if (pOwner != null)
            {
                if (subProp != null)
                {
                    return subProp.GetPropertyDesc(pOwner, PropertyID);
                }
                return pOwner[PropertyID];
            }
            return null;
        }
        /// <summary>
        /// Event handler that drops the cached owner so the next access looks it up again.
        /// </summary>
        void page_Closed(object sender, EventArgs e)
        {
            pOwner = null;
        }
    }
}
