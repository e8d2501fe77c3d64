/*
 * Models a boolean condition as a tree. BoolValue is a leaf that is either a constant or a
 * reference to a performer property (clsPerformerProp), and it can be negated. BoolExp is a group
 * whose items are folded left to right with AND or OR. Value evaluates the tree. GetString renders
 * it as an RTF document and, as a side effect, records each node's start, end and length in the
 * visible text. GetCell, FindParent, ReplaceExp and Add all rely on those positions, so GetString
 * must run after any structural change and before any position-based edit. Both classes clone
 * deeply and serialize through ISerializable.
 */
using System;
using System.Text;
using System.Runtime.Serialization;

namespace CyvoLix
{
    [Serializable]
    public class BoolValue : ISerializable, ICloneable
    {
        /// <summary>
        /// RTF document prologue with a font table and a color table in which color 1 is pure red
        /// and color 2 is dark blue. Below, \cf1 and \cf2 select those colors, \cf0 restores the
        /// default, and \b and \b0 switch bold on and off.
        /// </summary>
        protected const string TextHeader = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1033{\fonttbl{\f0\fnil\fcharset0 Microsoft Sans Serif;}}{\colortbl ;\red255\green0\blue0;\red0\green0\blue128;}\viewkind4\uc1\pard\f0\fs17 ";
        /// <summary>
        /// Closes the paragraph and the RTF group opened by TextHeader.
        /// </summary>
        protected const string TextEnder = @"\par}";
        protected const string TextRed = @"\cf1\b ";
        /// <summary>
        /// Blue bold style for the AND and OR operators in GetString; TextNormal switches back to
        /// the default color and normal weight for the operands.
        /// </summary>
        protected const string TextBlue = @"\cf2\b ";
        protected const string TextNormal = @"\cf0\b0 ";
        /// <summary>
        /// Bound property reference; when null the node is a constant whose value is bDirect.
        /// </summary>
        protected clsPerformerProp val = null;
        /// <summary>
        /// Cached performer, resolved lazily by DebugInfo and DisplayString; every SetValue
        /// overload clears it so the next call looks it up again.
        /// </summary>
        protected IPerformer pOwner = null;
        /// <summary>
        /// Has two meanings: the constant value when val is null, otherwise the not-negated flag,
        /// where false inverts the property's value.
        /// </summary>
        protected bool bDirect = true;
        /// <summary>
        /// Says how this item joins the result of the items before it in its parent group; it is
        /// ignored for the first item.
        /// </summary>
        protected bool bLinkByOR = false;
        /// <summary>
        /// Offsets into the visible text from the last GetString call: start, end (start plus
        /// length) and length in characters. RTF control words are not counted.
        /// </summary>
        protected int nStartPos = 0;
        protected int nEndPos = 0;
        protected int nSize = 0;
        public BoolValue()
        {
        }
        /// <summary>
        /// Sets positions directly; Copy uses it so that a copy keeps the same text positions as
        /// its source.
        /// </summary>
        public void SetPos(int nBegin, int nEnd, int nLength)
        {
            nStartPos = nBegin;
            nEndPos = nEnd;
            nSize = nLength;
        }
        /// <summary>
        /// Descriptor of the bound property, or null for a constant.
        /// </summary>
        public clsPropertyDesc GetProperty()
        {
            if (val != null)
            {
                return val.GetPropertyDesc();
            }
            return null;
        }
        public bool NOT
        {
            get
            {
                return bDirect;
            }
            set
            {
                bDirect = value;
            }
        }
        /// <summary>
        /// A leaf has no items; BoolExp overrides this with its array length.
        /// </summary>
        public virtual int Count
        {
            get
            {
                return 0;
            }
        }
        public virtual BoolValue[] GetSubItems()
        {
            return null;
        }
        public int StartPos
        {
            get
            {
                return nStartPos;
            }
        }
        public int EndPos
        {
            get
            {
                return nEndPos;
            }
        }
        public int Size
        {
            get
            {
                return nSize;
            }
        }
        public bool LinkByOR
        {
            get
            {
                return bLinkByOR;
            }
            set
            {
                bLinkByOR = value;
            }
        }
        /// <summary>
        /// Creates a plain BoolValue and fills it through Copy, so the copy gets its own clone of
        /// the property reference plus the same flags and positions.
        /// </summary>
        public virtual object Clone()
        {
            BoolValue v = new BoolValue();
            this.Copy(v);
            return v;
        }
        /// <summary>
        /// Overwrites obj's reference only when this value is bound; an unbound source leaves obj's
        /// existing reference in place.
        /// </summary>
        public virtual void Copy(BoolValue obj)
        {
            if (val != null)
            {
                obj.SetValue(((ICloneable)val).Clone());
            }
            obj.SetValue(bDirect);
            obj.LinkByOR = this.LinkByOR;
            obj.SetPos(nStartPos, nEndPos, nSize);
        }

        //============================ ISerializable
        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Layout: b tells whether a reference is present. When it is not, n holds the
            // constant; when it is, n holds the reference and d the negation flag. L is always
            // written. Positions and the cached owner are not serialized.
            if (val == null)
            {
                info.AddValue("b", false);
                info.AddValue("n", bDirect);
            }
            else
            {
                info.AddValue("b", true);
                info.AddValue("n", val, typeof(clsPerformerProp));
                info.AddValue("d", bDirect);
            }
            info.AddValue("L", bLinkByOR);
        }
        /// <summary>
        /// Reads the layout written by GetObjectData. Any exception is swallowed, so fields read
        /// before the failure keep their values and the rest keep their defaults.
        /// </summary>
        protected BoolValue(SerializationInfo info, StreamingContext context)
        {
            try
            {
                bool b = info.GetBoolean("b");
                if (b)
                {
                    val = (clsPerformerProp)info.GetValue("n", typeof(clsPerformerProp));
                    bDirect = info.GetBoolean("d");
                }
                else
                {
                    val = null;
                    pOwner = null;
                    bDirect = info.GetBoolean("n");
                }
                bLinkByOR = info.GetBoolean("L");
            }
            catch { }
        }
        public virtual bool Enable
        {
            get
            {
                return bDirect;
            }
        }
        /// <summary>
        /// Sets the constant or the negation flag without touching the bound reference.
        /// </summary>
        public virtual void SetValue(bool v)
        {
            pOwner = null;
            bDirect = v;
        }
        /// <summary>
        /// Accepts three kinds of input. A clsPerformerProp is bound. A value type is converted
        /// into the flag by clsProperty.ToBool, and the reference is kept. Null or any other
        /// reference type unbinds.
        /// </summary>
        public virtual void SetValue(object v)
        {
            if (v == null)
            {
                val = null;
            }
            else
            {
                if (v is clsPerformerProp)
                {
                    val = (clsPerformerProp)v;
                }
                else
                {
                    if (v.GetType().IsValueType)
                    {
                        bDirect = clsProperty.ToBool(v);
                    }
                    else
                    {
                        val = null;
                    }
                }
            }
            pOwner = null;
        }
        public virtual bool ControledByProperty
        {
            get
            {
                return (val != null);
            }
        }
        /// <summary>
        /// Moves a reference on any page other than page 0 to page 1; a reference on page 0 is left
        /// alone.
        /// </summary>
        public virtual void ChangePageIDTo1()
        {
            if (val != null)
            {
                if (val.PageID != 0)
                {
                    val.PageID = 1;
                }
            }
        }
        /// <summary>
        /// Retargets the reference only when it is on oldID.
        /// </summary>
        public virtual void ChangePageID(int oldID, int pageID)
        {
            if (val != null)
            {
                if (val.PageID == oldID)
                {
                    val.PageID = pageID;
                }
            }
        }
        /// <summary>
        /// Renumbers the performer only within the given page; references to the same performer ID
        /// on other pages keep it.
        /// </summary>
        public virtual void ChangeCtrlID(int pageID, int curID, int newID)
        {
            if (val != null)
            {
                if (val.PageID == pageID)
                {
                    if (val.PerformerID == curID)
                    {
                        val.PerformerID = newID;
                    }
                }
            }
        }
        public virtual clsPerformerProp[] Controllers
        {
            get
            {
                if (val != null)
                {
                    // Returns a clone of the reference in a one-element array, so changes to the
                    // result do not reach this node. A constant returns null instead.
                    clsPerformerProp[] ret = new clsPerformerProp[1];
                    ret[0] = (clsPerformerProp)(((ICloneable)val).Clone());
                    return ret;
                }
                return null;
            }
        }
        public virtual bool Value
        {
            get
            {
                if (val == null)
                    return bDirect;
                // Reads the live property value, converts it with clsProperty.ToBool, then inverts
                // it when bDirect is false. For example, a value that converts to true with
                // bDirect false yields false.
                object ob = val.GetValue();
                bool b = clsProperty.ToBool(ob);
                if (bDirect)
                {
                    return b;
                }
                else
                {
                    return !b;
                }
            }
        }
        /// <summary>
        /// Unlike DisplayString, this shows no NOT prefix.
        /// </summary>
        public override string ToString()
        {
            if (val == null)
            {
                return bDirect.ToString();
            }
            return val.ToString();
        }
        /// <summary>
        /// Formats the text as value:[NOT ]instance.property[(additional)]=current value. If the
        /// performer cannot be found, only the evaluated value and the colon are returned.
        /// </summary>
        public virtual string DebugInfo()
        {
            if (val == null)
            {
                return bDirect.ToString();
            }
            else
            {
                bool b = this.Value;
                string sRet = b.ToString();
                sRet += ":";
                if (pOwner == null)
                {
                    // The lookup result is cached in pOwner and reused until a SetValue call
                    // clears it.
                    pOwner = clsAppGlobals.RequestFindPerformer(val.PageID, val.PerformerID, true, false);
                }
                if (pOwner != null)
                {
                    if (!bDirect)
                    {
                        sRet += "NOT ";
                    }
                    sRet += pOwner.InstanceName;
                    sRet += ".";
                    sRet += pOwner.GetPropertyName(val.PropertyID);
                    if (val.AdditionalID != null)
                    {
                        sRet += "(";
                        sRet += val.AdditionalID.ToString();
                        sRet += ")";
                    }
                    sRet += "=";
                    sRet += clsProperty.ToString(pOwner.getProperty(val.PropertyID, val.AdditionalID));
                }
                return sRet;
            }
        }
        /// <summary>
        /// Gives the same text as DebugInfo without the leading value and the trailing =value, and
        /// returns an empty string when the performer cannot be found.
        /// </summary>
        public virtual string DisplayString()
        {
            if (val == null)
            {
                return bDirect.ToString();
            }
            else
            {
                string sRet = "";
                if (pOwner == null)
                {
                    pOwner = clsAppGlobals.RequestFindPerformer(val.PageID, val.PerformerID, true, false);
                }
                if (pOwner != null)
                {
                    if (!bDirect)
                    {
                        sRet += "NOT ";
                    }
                    sRet += pOwner.InstanceName;
                    sRet += ".";
                    sRet += pOwner.GetPropertyName(val.PropertyID);
                    if (val.AdditionalID != null)
                    {
                        sRet += "(";
                        sRet += val.AdditionalID.ToString();
                        sRet += ")";
                    }
                }
                return sRet;
            }
        }
        /// <summary>
        /// Renders a complete RTF document starting at offset 0, which also assigns positions to
        /// every node.
        /// </summary>
        public virtual string GetString()
        {
            int i = 0;
            return TextHeader + this.GetString(ref i) + TextEnder;
        }
        /// <summary>
        /// Records this leaf's range starting at nAppend and advances nAppend past it. Example:
        /// unbound, bDirect true and nAppend 5 give "True", nSize 4, StartPos 5 and EndPos 9, and
        /// nAppend comes back as 9.
        /// </summary>
        public virtual string GetString(ref int nAppend)
        {
            string sRet = "";
            nStartPos = nAppend;
            if (val == null)
            {
                if (bDirect)
                {
                    sRet = "True";
                }
                else
                {
                    sRet = "False";
                }
            }
            else
            {
                if (!bDirect)
                {
                    sRet += "NOT ";
                }
                sRet += val.ToString();
            }
            nSize = sRet.Length;
            nAppend += nSize;
            nEndPos = nAppend;
            return sRet;
        }
        /// <summary>
        /// Length recorded by the last GetString; BoolExp reads it to add a child's width to its
        /// own size.
        /// </summary>
        public virtual int DataSize
        {
            get
            {
                return nSize;
            }
        }
        /// <summary>
        /// The range test is inclusive at both ends, so the offset just after the last character
        /// still matches.
        /// </summary>
        public virtual bool IsMe(int n)
        {
            if (n >= nStartPos && n <= nEndPos)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// A leaf returns itself for any offset in its range; BoolExp narrows the search to the
        /// deepest matching item.
        /// </summary>
        public virtual BoolValue GetCell(int n)
        {
            if (n >= nStartPos && n <= nEndPos)
            {
                return this;
            }
            return null;
        }
        /// <summary>
        /// Unbinds the reference but keeps the flags, so the leaf becomes a constant and IsEmpty
        /// turns true.
        /// </summary>
        public virtual void Delete()
        {
            val = null;
        }
        public virtual void Compact()
        {
        }
        /// <summary>
        /// A leaf counts as empty whenever it has no bound reference, including a True or False
        /// constant; BoolExp.Compact removes such items.
        /// </summary>
        public virtual bool IsEmpty
        {
            get
            {
                return (val == null);
            }
        }
        /// <summary>
        /// Leaves have no items, so this and the two methods below return null, do nothing or
        /// return false; BoolExp overrides them.
        /// </summary>
        public virtual BoolValue FindParent(int nStart)
        {
            return null;
        }
        public virtual void Add(BoolValue owner, BoolValue cNew)
        {
        }
        public virtual bool ReplaceExp(BoolValue oldVal, BoolValue newVal)
        {
            return false;
        }
    }
    /// <summary>
    /// Group node whose items are combined left to right. It inherits the negation flag, LinkByOR
    /// and positions from BoolValue; its inherited reference is cloned and serialized, but Value
    /// and the string methods do not use it.
    /// </summary>
    [Serializable]
    public class BoolExp : BoolValue, ICloneable, ISerializable
    {
        /// <summary>
        /// Items in text order; null means no items, and the shown code never leaves a zero-length
        /// array.
        /// </summary>
        public BoolValue[] dataArray = null;
        public BoolExp()
        {
        }
        public override int Count
        {
            get
            {
                if (dataArray == null)
                {
                    return 0;
                }
                return dataArray.Length;
            }
        }
        /// <summary>
        /// Forwards the change to each item; this and the two overrides below do not touch the
        /// group's own reference.
        /// </summary>
        public override void ChangePageID(int oldID, int pageID)
        {
            if (dataArray != null)
            {
                for (int i = 0; i < dataArray.Length; i++)
                {
                    dataArray[i].ChangePageID(oldID, pageID);
                }
            }
        }
        public override void ChangeCtrlID(int pageID, int curID, int newID)
        {
            if (dataArray != null)
            {
                for (int i = 0; i < dataArray.Length; i++)
                {
                    dataArray[i].ChangeCtrlID(pageID, curID, newID);
                }
            }
        }
        public override void ChangePageIDTo1()
        {
            if (dataArray != null)
            {
                for (int i = 0; i < dataArray.Length; i++)
                {
                    dataArray[i].ChangePageIDTo1();
                }
            }
        }
        /// <summary>
        /// Merges the references of all items. An item from a later child is skipped if an earlier
        /// child already refers to the same page and performer. The result is sized to the items
        /// kept, so it holds no null entries.
        /// </summary>
        public override clsPerformerProp[] Controllers
        {
            get
            {
                if (dataArray != null)
                {
                    clsPerformerProp[] retVal = null;
                    for (int i = 0; i < dataArray.Length; i++)
                    {
                        clsPerformerProp[] dv = dataArray[i].Controllers;
                        if (dv != null)
                        {
                            if (retVal == null)
                            {
                                retVal = dv;
                            }
                            else
                            {
                                // Example: an accumulated list [page 1/performer 2] and dv [1/2,
                                // 1/3] give r1 of size 3, one item kept (k = 1) and the result
                                // [1/2, 1/3]. Duplicates are checked only against the accumulated
                                // list, not among dv's own items, and the first non-null child
                                // array is taken as is.
                                clsPerformerProp[] r1 = new clsPerformerProp[retVal.Length + dv.Length];
                                int k;
                                for (k = 0; k < retVal.Length; k++)
                                {
                                    r1[k] = retVal[k];
                                }
                                k = 0;
                                for (int j = 0; j < dv.Length; j++)
                                {
                                    bool bAdd = true;
                                    for (int m = 0; m < retVal.Length; m++)
                                    {
                                        if (r1[m].PageID == dv[j].PageID)
                                        {
                                            if (r1[m].PerformerID == dv[j].PerformerID)
                                            {
                                                bAdd = false;
                                                break;
                                            }
                                        }
                                    }
                                    if (bAdd)
                                    {
                                        r1[k + retVal.Length] = dv[j];
                                        k++;
                                    }
                                }
                                retVal = new clsPerformerProp[retVal.Length + k];
                                Array.Copy(r1, retVal, retVal.Length);
                            }
                        }
                    }
                    return retVal;
                }
                return null;
            }
        }
        public override BoolValue[] GetSubItems()
        {
            return dataArray;
        }
        /// <summary>
        /// Appends by copying into a new array one element longer, so each call costs time
        /// proportional to the current count; the item itself is not cloned.
        /// </summary>
        public void Add(BoolValue c)
        {
            int n;
            if (dataArray == null)
            {
                n = 0;
                dataArray = new BoolValue[1];
            }
            else
            {
                n = dataArray.Length;
                BoolValue[] tmp = new BoolValue[n + 1];
                for (int i = 0; i < n; i++)
                {
                    tmp[i] = dataArray[i];
                }
                dataArray = tmp;
            }
            dataArray[n] = c;
        }
        /// <summary>
        /// Folds items left to right without precedence; each item after the first is joined to the
        /// running result by its own LinkByOR. Example: a=false, then b AND true, then c OR true
        /// gives false, false, then true, i.e. (a AND b) OR c. An empty group yields true before
        /// negation.
        /// </summary>
        public override bool Value
        {
            get
            {
                bool ret = true;
                int n = this.Count;
                for (int i = 0; i < n; i++)
                {
                    bool b = dataArray[i].Value;
                    if (i == 0)
                    {
                        ret = b;
                    }
                    else
                    {
                        if (dataArray[i].LinkByOR)
                        {
                            ret = ret || b;
                        }
                        else
                        {
                            ret = ret && b;
                        }
                    }
                }
                if (!bDirect)
                {
                    ret = !ret;
                }
                return ret;
            }
        }
        public override string GetString()
        {
            int i = 0;
            return TextHeader + this.GetString(ref i) + TextEnder;
        }
        /// <summary>
        /// Counts only visible characters in nAppend and nSize; the RTF color codes around
        /// parentheses and operators add nothing. Example at nAppend 0 with items True and an
        /// OR-linked False: "(" ends at 1, the first item spans 1..5, " OR " moves to 9, the second
        /// item spans 9..14 and ")" ends at 15. EndPos is therefore 15, the length of "(True OR
        /// False)".
        /// </summary>
        public override string GetString(ref int nAppend)
        {
            string s = "";
            string sOp;
            int n = this.Count;
            nSize = 0;
            nStartPos = nAppend;
            if (n > 0)
            {
                if (!bDirect)
                {
                    s += "NOT ";
                }
                // Only the NOT prefix is counted here, because s holds nothing else yet.
                nAppend += s.Length;
                nSize += s.Length;
                s += @"\cf1\b (\cf0\b0 ";
                nAppend += 1;
                nSize += 1;
                for (int i = 0; i < n; i++)
                {
                    if (i > 0)
                    {
                        if (dataArray[i].LinkByOR)
                        {
                            sOp = " OR ";
                        }
                        else
                        {
                            sOp = " AND ";
                        }
                        nAppend += sOp.Length;
                        nSize += sOp.Length;
                        s += TextBlue + sOp + TextNormal;
                    }
                    // The child advances nAppend itself; its DataSize is then added to this
                    // group's size.
                    s += dataArray[i].GetString(ref nAppend);
                    nSize += dataArray[i].DataSize;
                }
                s += @"\cf1\b )\cf0\b0 ";
                nAppend += 1;
                nSize += 1;
                nEndPos = nStartPos + nSize;
            }
            else
            {
                // An empty group shows its constant in parentheses: 6 visible characters for
                // (True), 7 for (False).
                s += @"\cf1\b (\cf0\b0 ";
                if (bDirect)
                {
                    s += "True";
                    nSize = 6;
                }
                else
                {
                    s += "False";
                    nSize = 7;
                }
                s += @"\cf1\b )\cf0\b0 ";
                nAppend += nSize;
                nEndPos = nStartPos + nSize;
            }
            return s;
        }
        /// <summary>
        /// Plain text form, such as NOT (a.x AND b.y), built from each item's DisplayString; unlike
        /// GetString it records no positions.
        /// </summary>
        public override string DisplayString()
        {
            string s = "";
            string sOp;
            int n = this.Count;
            if (!bDirect)
            {
                s += "NOT ";
            }
            s += "(";
            for (int i = 0; i < n; i++)
            {
                if (i > 0)
                {
                    if (dataArray[i].LinkByOR)
                    {
                        sOp = " OR ";
                    }
                    else
                    {
                        sOp = " AND ";
                    }
                    s += sOp;
                }
                s += dataArray[i].DisplayString();
            }
            s += ")";
            return s;
        }
        /// <summary>
        /// Same layout as DisplayString but built from each item's DebugInfo, so each operand also
        /// shows its evaluated value.
        /// </summary>
        public override string DebugInfo()
        {
            string s = "";
            string sOp;
            int n = this.Count;
            if (!bDirect)
            {
                s += "NOT ";
            }
            s += "(";
            for (int i = 0; i < n; i++)
            {
                if (i > 0)
                {
                    if (dataArray[i].LinkByOR)
                    {
                        sOp = " OR ";
                    }
                    else
                    {
                        sOp = " AND ";
                    }
                    s += sOp;
                }
                s += dataArray[i].DebugInfo();
            }
            s += ")";
            return s;
        }
        public override string ToString()
        {
            return this.DebugInfo();
        }
        /// <summary>
        /// Searches items in order and returns the first, deepest match; at a shared boundary
        /// offset the earlier item wins because ranges are inclusive. An offset inside the group
        /// that falls on an operator or a parenthesis returns the group itself.
        /// </summary>
        public override BoolValue GetCell(int n)
        {
            if (n >= nStartPos && n <= nEndPos)
            {
                int k = this.Count;
                for (int i = 0; i < k; i++)
                {
                    BoolValue b = dataArray[i].GetCell(n);
                    if (b != null)
                    {
                        return b;
                    }
                }
                return this;
            }
            return null;
        }
        /// <summary>
        /// Drops all items, so the group then evaluates as its bare constant.
        /// </summary>
        public override void Delete()
        {
            dataArray = null;
        }
        /// <summary>
        /// Reading this compacts the tree as a side effect; it is true only when no items survive.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                this.Compact();
                if (dataArray == null)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// The first pass compacts each item and removes those left empty, keeping order; n only
        /// advances when nothing was removed, because removal shifts the next item into slot n. In
        /// the second pass, while exactly one item remains and it has items of its own, its array
        /// replaces this one (shared, not copied). Example: [x unbound, y] becomes [y], and if y is
        /// a group [a, b] the result is [a, b].
        /// </summary>
        public override void Compact()
        {
            int n = 0;
            int m, k;
            BoolValue[] tmp;
            while (n < Count)
            {
                dataArray[n].Compact();
                if (dataArray[n].IsEmpty)
                {
                    // Removing the last remaining item leaves null rather than a zero-length
                    // array.
                    if (Count == 1)
                    {
                        dataArray = null;
                        break;
                    }
                    m = Count;
                    tmp = new BoolValue[m - 1];
                    for (k = 0; k < m; k++)
                    {
                        if (k < n)
                        {
                            tmp[k] = dataArray[k];
                        }
                        else if (k > n)
                        {
                            tmp[k - 1] = dataArray[k];
                        }
                    }
                    dataArray = tmp;
                }
                else
                {
                    n++;
                }
            }
            while (Count == 1)
            {
                BoolValue[] t = dataArray[0].GetSubItems();
                if (t == null)
                {
                    break;
                }
                dataArray = t;
            }
        }
        /// <summary>
        /// Returns the group whose direct item starts exactly at nStart, searching depth first. It
        /// relies on items being in ascending StartPos order, as GetString assigns them, so it is
        /// only meaningful after GetString.
        /// </summary>
        public override BoolValue FindParent(int nStart)
        {
            int n = this.Count;
            for (int i = 0; i < n; i++)
            {
                if (dataArray[i].StartPos == nStart)
                {
                    return this;
                }
                else if (dataArray[i].StartPos > nStart)
                {
                    //not found in this array,
                    //the start pos of later items are even larger
                    return null;
                }
                else
                {
                    BoolValue v = dataArray[i].FindParent(nStart);
                    if (v != null)
                    {
                        return v;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Matches by StartPos rather than by reference, so positions must be current. It replaces
        /// only the first match found depth first and returns whether one was found.
        /// </summary>
        public override bool ReplaceExp(BoolValue oldVal, BoolValue newVal)
        {
            if (dataArray != null)
            {
                for (int i = 0; i < dataArray.Length; i++)
                {
                    if (dataArray[i].StartPos == oldVal.StartPos)
                    {
                        dataArray[i] = newVal;
                        return true;
                    }
                    if (dataArray[i].ReplaceExp(oldVal, newVal))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Inserts cNew next to owner. A leaf owner is wrapped: a new group that takes owner's
        /// LinkByOR holds a clone of owner followed by cNew, and it replaces owner at owner's
        /// StartPos. A group owner simply gets cNew appended. The clone keeps its LinkByOR, which
        /// has no effect as the group's first item.
        /// </summary>
        public override void Add(BoolValue owner, BoolValue cNew)
        {
            BoolExp v = this;
            //this handles expressions like: ((a or b) and c).
            BoolValue bv = this.FindParent(owner.StartPos);
            if (bv != null)
            {
                // FindParent only ever returns a BoolExp, so this cast holds; when no parent is
                // found, the search for owner starts from this group.
                v = (BoolExp)bv;
            }
            BoolExp e = owner as BoolExp;
            if (e == null)
            {
                e = new BoolExp();
                e.LinkByOR = owner.LinkByOR;
                e.Add((BoolValue)owner.Clone());
                e.Add(cNew);
                v.ReplaceExp(owner, e);
            }
            else
            {
                e.Add(cNew);
            }
        }
        /// <summary>
        /// Deep copy: the reference, the flags and every item are cloned. Positions are not copied
        /// and stay 0 until the next GetString.
        /// </summary>
        public override object Clone()
        {
            BoolExp v = new BoolExp();
            if (val != null)
            {
                v.SetValue(((ICloneable)val).Clone());
            }
            v.SetValue(bDirect);
            v.LinkByOR = this.LinkByOR;
            int k = this.Count;
            if (k > 0)
            {
                v.dataArray = new BoolValue[k];
                for (int i = 0; i < k; i++)
                {
                    v.dataArray[i] = (BoolValue)(dataArray[i].Clone());
                }
            }
            return v;
        }
        //============================ ISerializable
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // After the base fields, writes count and then one entry per item, named i0, i1 and so
            // on, each typed as BoolValue.
            base.GetObjectData(info, context);
            int n = Count;
            info.AddValue("count", n);
            for (int i = 0; i < n; i++)
            {
                info.AddValue("i" + i.ToString(), dataArray[i], typeof(BoolValue));
            }
        }
        /// <summary>
        /// A count of zero leaves dataArray null; any exception is swallowed, as in the base
        /// constructor.
        /// </summary>
        protected BoolExp(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            try
            {
                int n = info.GetInt32("count");
                if (n > 0)
                {
                    dataArray = new BoolValue[n];
                    for (int i = 0; i < n; i++)
                    {
                        dataArray[i] = (BoolValue)(info.GetValue("i" + i.ToString(), typeof(BoolValue)));
                    }
                }
            }
            catch { }
        }

    }
}
