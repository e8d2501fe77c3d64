/*
 * Keeps forms (EPForm) and other performers for transfer through the PerformerSaver base, either
 * as bytes or as live objects. PageData holds one form: its constructor and SetData store the
 * form's CopyToMem bytes in Data, GetPage builds a fresh form from Data, and GetPerformers
 * rebuilds a form from the performers bytes and caches it in performerObjects. PageCollection
 * holds any number of forms plus other performers, and its SetData serializes the whole collection
 * with BinaryFormatter into performers. Each form rebuilt from bytes is expected to have an entry
 * in clsAppGlobals.pageLoadBuffer, which is then removed; a missing entry is reported through
 * NotifyException and not thrown.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace CyvoLix
{
    #region PageData
    public class PageData : PerformerSaver
    {
        #region constructors and destructors
        /// <summary>
        /// Stores the form as its CopyToMem bytes; GetPage later builds a new form from these bytes
        /// instead of handing back this instance.
        /// </summary>
        public PageData(EPForm page)
            : base()
        {
            byte[] sa = page.CopyToMem();
            Data = sa;
        }

        public PageData()
        {

        }
        #endregion constructors and destructors

        /// <summary>
        /// Reports 1 only after the form has been rebuilt into performerObjects, while Count below
        /// also reports 1 when only the serialized performers bytes exist.
        /// </summary>
        public override int PageCount
        {
            get
            {
                if (performerObjects == null)
                    return 0;
                else
                    return 1;
            }
        }

        /// <summary>
        /// Starts the lazy rebuild in GetPerformers when only bytes are present, so callers get
        /// either the live one-form array or null.
        /// </summary>
        public override IPerformer[] PageObjs()
        {
            if (performerObjects == null && performers != null)
                GetPerformers();
            return performerObjects;
        }

        /// <summary>
        /// Each call deserializes a new form from Data. When the global name lookup is set,
        /// description 0 of the form receives the name found for PageID, and then the form's ID is
        /// removed from pageLoadBuffer.
        /// </summary>
        public EPForm GetPage()
        {
            EPForm page = EPForm.GetFromMem(Data, 0);
            if (clsAppGlobals.GetPageNameByInstanceID != null && page != null)
                (page as IProperties).GetDescObject(0).objProperty.setProperty(
                    clsAppGlobals.GetPageNameByInstanceID(PageID));
            if (page != null && !clsAppGlobals.pageLoadBuffer.RemovePage((page as Iepid).ID))
                clsAppGlobals.NotifyException(this, new Exception("page not found in the load buffer"));
            return page;
        }

        public override int Count
        {
            get
            {
                if( this.performers == null && this.performerObjects == null)
                    return 0;
                else
                    return 1;
            }
        }

        /// <summary>
        /// Both caches are cleared first, so null input, empty input or a first element that is not
        /// a form leaves no performers while Data keeps its earlier bytes. Only ap[0] is used and
        /// any further elements are ignored.
        /// </summary>
        public override void SetData(IPerformer[] ap)
        {
            performerObjects = null;
            performers = null;
            // input should be one and only one EPForm
            if (ap != null && ap.Length>0)
            {
                EPForm p = ap[0] as EPForm;
                if (p != null)
                {
                    byte[] sa = p.CopyToMem();
                    Data = sa;
                }
            }
        }

        /// <summary>
        /// Returns the cached array when there is one; otherwise rebuilds from the performers
        /// bytes. If GetFromMem throws, the exception goes to NotifyException and null is returned,
        /// so the next call tries again.
        /// </summary>
        public override IPerformer[] GetPerformers()
        {
            if (this.performerObjects != null)
                return this.performerObjects;
            if (this.performers != null)
            {
                MemoryStream ms = null;
                try
                {
                    EPForm p = EPForm.GetFromMem(performers, 0);
                    if (p != null)
                    {
                        // you should never have a page transferred as a performer collection
                        // IF pageLoadBuffer has ever been flushed
                        if( !clsAppGlobals.pageLoadBuffer.RemovePage((p as Iepid).ID) )
                            clsAppGlobals.NotifyException( this, new Exception("page not found in the load buffer") );
                        performerObjects = new IPerformer[1];
                        performerObjects[0] = p;
                    }
                }
                catch (Exception e)
                {
                    clsAppGlobals.NotifyException(this, e);
                }
                finally
                {
                    if (ms != null)
                        ms.Close();
                }
            }
            return this.performerObjects;
        }
    }
    #endregion PageData

    #region PageCollection
    /// <summary>
    /// Forms go in performerObjects and every other performer in appChildren. Example: 2 forms plus
    /// 1 child give PageCount 2, ChildrenCount 1 and Count 3.
    /// </summary>
    [Serializable]
    public class PageCollection : PerformerSaver, ISerializable
    {
        public IPerformer[] appChildren = null;

        public override int PageCount
        {
            get
            {
                if (performerObjects == null)
                    return 0;
                else
                    return performerObjects.Length;
            }
        }
        public int ChildrenCount
        {
            get
            {
                if (appChildren == null)
                    return 0;
                else
                    return appChildren.Length;
            }
        }

        public override int Count
        {
            get
            {
                int n = 0;
                if (performerObjects != null)
                    n += performerObjects.Length;
                if (appChildren != null)
                    n += appChildren.Length;
                return n;
            }
        }

        /// <summary>
        /// Grows the array by exactly one element and copies the old entries, so adding n forms
        /// reallocates n times; the order of addition is kept.
        /// </summary>
        public void AddPage(EPForm page)
        {
            int i;
            if (performerObjects == null)
            {
                i = 0;
                performerObjects = new IPerformer[1];
            }
            else
            {
                i = performerObjects.Length;
                IPerformer[] jjj = new IPerformer[i + 1];
                for (int j = 0; j < i; j++)
                    jjj[j] = performerObjects[j];
                performerObjects = jjj;
            }
            performerObjects[i] = page;
        }
        public void AddChild(IPerformer c)
        {
            int i;
            if (appChildren == null)
            {
                i = 0;
                appChildren = new IPerformer[1];
            }
            else
            {
                i = appChildren.Length;
                IPerformer[] jjj = new IPerformer[i + 1];
                for (int j = 0; j < i; j++)
                    jjj[j] = appChildren[j];
                appChildren = jjj;
            }
            appChildren[i] = c;
        }

        #region constructors and destructors
        public PageCollection() : base()
        {
        }

        #endregion constructors and destructors

        public override IPerformer[] PageObjs()
        {
            if (performerObjects == null && performers != null)
                GetPerformers();
            return performerObjects;
        }

        /// <summary>
        /// Returns null, not an empty array, when there are no forms; each entry is cast directly
        /// to EPForm.
        /// </summary>
        public EPForm[] GetPages()
        {
            EPForm[] pp = null;
            if (this.performerObjects != null)
            {
                int n = performerObjects.Length;
                if (n > 0)
                {
                    pp = new EPForm[n];
                    for (int i = 0; i < n; i++)
                        pp[i] = (EPForm)performerObjects[i];
                }
            }
            return pp;
        }

        /// <summary>
        /// Splits the input by type, keeping the order within each group, then serializes this
        /// collection into performers through GetObjectData. Example: [form A, child X, form B]
        /// gives performerObjects [A, B] and appChildren [X]. Serialization runs even for null
        /// input and then stores two zero counts.
        /// </summary>
        public override void SetData( IPerformer[] ap )
        {
            performerObjects = null;
            performers = null;
            appChildren = null;
            // input can be any combination of EPForms and performers
            if (ap != null && ap.Length > 0)
            {
                for (int i = 0; i < ap.Length; i++)
                {
                    EPForm p = ap[i] as EPForm;
                    if (p != null)
                        AddPage( p );
                    else
                        AddChild(ap[i]);
                }
            }

            // serialize from this collection (that has both performers and EPForms)
            IFormatter sf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            sf.Serialize(ms, this);
            ms.Close();
            performers = ms.ToArray();
        }
        
        /// <summary>
        /// Lists each form's description-0 core value followed by "; ", so forms named A and B give
        /// "A; B; ". There are no forms, the result is "".
        /// </summary>
        public override string ToString()
        {
            int i;
            int np = PageCount;
            string sms = "";
            for (i = 0; i < np; i++)
                sms += ((EPForm)performerObjects[i]).GetDescObject(0).objProperty.getCoreValue() + "; ";
            return sms;
        }
        
        /// <summary>
        /// Deserializes only while performerObjects is null; the deserialization constructor
        /// rebuilds the forms and clears their pageLoadBuffer entries. The result is a new array
        /// with the forms first and the children after them, e.g. 2 forms and 1 child give [form0,
        /// form1, child0]; it is null when both parts are empty.
        /// </summary>
        public override IPerformer[] GetPerformers()
        {
            if (this.performerObjects == null && this.performers != null)
            {
                MemoryStream ms = new MemoryStream(performers);
                IFormatter sf = new BinaryFormatter();
                PageCollection rp = (PageCollection)sf.Deserialize(ms);
                this.performerObjects = rp.PageObjs();
                this.appChildren = rp.appChildren;
            }

            int np = PageCount;
            int nc = ChildrenCount;
            int nt = np + nc;

            if (nt > 0)
            {
                int i;
                IPerformer[] ap = new IPerformer[nt];
                for (i = 0; i < np; i++)
                    ap[i] = performerObjects[i];
                for (i = 0; i < nc; i++)
                    ap[np + i] = appChildren[i];
                return ap;
            }
            return null;
        }
        #region ISerializable Members

        /// <summary>
        /// Writes count "n", then each form as CopyToMem bytes under "i0", "i1" and so on, then
        /// count "c" and each child as an object under "c0", "c1" and so on. The constructor below
        /// reads the same keys, so the two must change together.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            int i;
            int n = PageCount;
            info.AddValue("n", n);

            for (i = 0; i < n; i++)
            {
                EPForm p = (EPForm)performerObjects[i];
                byte[] mp = p.CopyToMem();
                info.AddValue("i" + i.ToString(), mp, typeof(byte[]));
            }

            n = ChildrenCount;
            info.AddValue("c", n);

            for (i = 0; i < n; i++)
                info.AddValue("c" + i.ToString(), appChildren[i], typeof(IPerformer));
        }

        /// <summary>
        /// A null result from GetFromMem is kept as a null entry. An array stays null when its
        /// count is 0.
        /// </summary>
        protected PageCollection(SerializationInfo info, StreamingContext context)
            : base()
        {
            int i;
            int n = info.GetInt32("n");
            if (n > 0)
            {
                performerObjects = new IPerformer[n];
                for (i = 0; i < n; i++)
                {
                    byte[] mp = (byte[])info.GetValue("i" + i.ToString(), typeof(byte[]));
                    EPForm p = EPForm.GetFromMem(mp, 0);
                    performerObjects[i] = p;
                    // you should never have a page transferred as a performer collection
                    // IF pageLoadBuffer has ever been flushed
                    if (p != null && !clsAppGlobals.pageLoadBuffer.RemovePage((p as Iepid).ID))
                        clsAppGlobals.NotifyException(this, new Exception("page not found in the load buffer"));
                }
            }

            n = info.GetInt32("c");
            if (n > 0)
            {
                appChildren = new IPerformer[n];
                for (i = 0; i < n; i++)
                    appChildren[i] = (IPerformer)info.GetValue("c" + i.ToString(), typeof(IPerformer));
             }
        }
        #endregion
    }
    #endregion PageCollection
 }
