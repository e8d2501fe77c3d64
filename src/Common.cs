/*
 * Stores per-field text colour rules and the property wrappers that edit and serialize them.
 * DrawTextAttrs holds a foreground colour, a background colour and an optional font;
 * ColorCondition pairs such attributes with a BoolValue condition; FieldColors keeps an ordered
 * array of conditions for one named field and picks the first that holds; FieldColorList groups
 * FieldColors by field name. PropFieldColorList and PropCondition carry a FieldColorList or
 * BoolValue as a clsProperty value, and their Desc classes run a dialog or a supplied callback and
 * write the accepted result back into the property. The four data classes serialize their own
 * members, using presence flags or counts for members that may be null.
 */
#undef MONOTOUCH
#undef MonoTouch
#undef IOS
using System;
using System.Runtime.Serialization;
using System.Drawing;
namespace CyvoLix
{
    [Serializable]
    public class DrawTextAttrs : ISerializable, ICloneable
    {
        public Color color = Color.Empty;
        public Color bkcolor = Color.Empty;
        public Font ft = null;
        public DrawTextAttrs()
        {
        }
        /// <summary>
        /// Both colours are structs, so they are always written; only the font can be null, so
        /// hasFT tells the deserializing constructor whether an FT entry exists.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("color", color, typeof(Color));
            info.AddValue("bkcolor", bkcolor, typeof(Color));
            if (ft == null)
                info.AddValue("hasFT", false);
            else
            {
                info.AddValue("hasFT", true);
                info.AddValue("FT", ft, typeof(Font));
            }
        }
        /// <summary>
        /// hasFT is checked before reading FT, because GetValue throws when asked for a name that
        /// was never written, as for an instance saved with no font.
        /// </summary>
        protected DrawTextAttrs(SerializationInfo info, StreamingContext context)
        {
            color = (Color)info.GetValue("color", typeof(Color));
            bkcolor = (Color)info.GetValue("bkcolor", typeof(Color));
            if (info.GetBoolean("hasFT"))
                ft = (Font)info.GetValue("FT", typeof(Font));
        }
        /// <summary>
        /// Colours are value types and copy on assignment; the font is cloned so the copy gets its
        /// own Font object rather than sharing the original's.
        /// </summary>
        public Object Clone()
        {
            DrawTextAttrs rs = new DrawTextAttrs();
            rs.color = this.color;
            rs.bkcolor = this.bkcolor;
            if (this.ft != null)
                rs.ft = (Font)this.ft.Clone();
            return rs;
        }
    }
    [Serializable]
    public class ColorCondition : ISerializable, ICloneable
    {
        /// <summary>
        /// Starts as a fresh empty DrawTextAttrs, while the condition stays null until something
        /// assigns one.
        /// </summary>
        public DrawTextAttrs attrs = new DrawTextAttrs();
        public BoolValue condition = null;
        public ColorCondition()
        {
        }
        /// <summary>
        /// Either member may be null, so each gets a flag telling the constructor whether its value
        /// entry was written.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (attrs == null)
                info.AddValue("hasATT", false);
            else
            {
                info.AddValue("hasATT", true);
                info.AddValue("ATT", attrs, typeof(DrawTextAttrs));
            }
            if (condition == null)
                info.AddValue("hasCondition", false);
            else
            {
                info.AddValue("hasCondition", true);
                info.AddValue("condition", condition, typeof(BoolValue));
            }
        }
        /// <summary>
        /// When a flag is false the field keeps its initializer, so a saved null attrs comes back
        /// as a new empty DrawTextAttrs, not null, and a missing condition comes back null.
        /// </summary>
        protected ColorCondition(SerializationInfo info, StreamingContext context)
        {
            if (info.GetBoolean("hasATT"))
                attrs = (DrawTextAttrs)info.GetValue("ATT", typeof(DrawTextAttrs));
            if (info.GetBoolean("hasCondition"))
                condition = (BoolValue)info.GetValue("condition", typeof(BoolValue));
        }
        /// <summary>
        /// The new instance already holds a fresh attrs, so a source with null attrs yields a copy
        /// with empty attrs rather than null.
        /// </summary>
        public Object Clone()
        {
            ColorCondition rs = new ColorCondition();
            if (attrs != null)
                rs.attrs = (DrawTextAttrs)attrs.Clone();
            if (condition != null)
                rs.condition = (BoolValue)condition.Clone();
            return rs;
        }
    }
    [Serializable]
    public class FieldColors : ISerializable, ICloneable
    {
        public string Field = "";
        public ColorCondition[] cc = null;
        public FieldColors()
        {
        }
        /// <summary>
        /// Returns null when the array is empty or no condition holds. For example, with three
        /// conditions where only the second and third hold, the loop stops at index 1 and returns
        /// that entry's attrs.
        /// </summary>
        public DrawTextAttrs GetColor()
        {
            DrawTextAttrs rs = null;
            int n = this.ColorCount;
            for (int i = 0; i < n; i++)
            {
                // Conditions are tried in array order and the first one whose value holds wins, so
                // the order of cc sets priority. A condition left null is skipped, as it cannot
                // hold.
                if (cc[i].condition != null && cc[i].condition.Value)
                {
                    rs = cc[i].attrs;
                    break;
                }
            }
            return rs;
        }
        public override string ToString()
        {
            return Field;
        }
        /// <summary>
        /// Grows the array by one on each call, copying the existing references across, then
        /// appends a new ColorCondition and returns it for the caller to fill. With two entries, a
        /// length-3 array is built and index 2 gets the new item.
        /// </summary>
        public ColorCondition Add()
        {
            int n = this.ColorCount;
            ColorCondition[] acc = new ColorCondition[n + 1];
            for (int i = 0; i < n; i++)
                acc[i] = this.cc[i];
            cc = acc;
            cc[n] = new ColorCondition();
            return cc[n];
        }
        /// <summary>
        /// A null array counts as zero, so loops over ColorCount need no separate null check.
        /// </summary>
        public int ColorCount
        {
            get
            {
                if (cc == null)
                    return 0;
                else
                    return cc.Length;
            }
        }
        /// <summary>
        /// Out-of-range or missing entries give null instead of throwing.
        /// </summary>
        public ColorCondition this[int i]
        {
            get
            {
                if (cc != null && i >= 0 && i < cc.Length)
                    return cc[i];
                else
                    return null;
            }
        }
        /// <summary>
        /// Entries are stored as c0 to c(n-1) together with the count n, so the constructor knows
        /// how many keys to read back.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("f", Field);
            int n = this.ColorCount;
            info.AddValue("n", n);
            for (int i = 0; i < n; i++)
                info.AddValue("c" + i.ToString(), cc[i], typeof(ColorCondition));
        }
        protected FieldColors(SerializationInfo info, StreamingContext context)
        {
            Field = info.GetString("f");
            int n = info.GetInt32("n");
            // A count of zero leaves cc null, so an empty array comes back as null; ColorCount
            // treats the two cases alike.
            if (n > 0)
            {
                cc = new ColorCondition[n];
                for (int i = 0; i < n; i++)
                    cc[i] = (ColorCondition)info.GetValue("c" + i.ToString(), typeof(ColorCondition));
            }
        }
        /// <summary>
        /// Each condition is cloned separately, so the copy and the original share no
        /// ColorCondition objects.
        /// </summary>
        public Object Clone()
        {
            FieldColors rs = new FieldColors();
            rs.Field = this.Field;
            if (this.cc != null)
            {
                rs.cc = new ColorCondition[this.cc.Length];
                for (int i = 0; i < this.cc.Length; i++)
                    rs.cc[i] = (ColorCondition)this.cc[i].Clone();
            }
            return rs;
        }
    }
    [Serializable]
    public class FieldColorList : ISerializable, ICloneable
    {
        public FieldColors[] colors = null;
        public FieldColorList()
        {
        }
        /// <summary>
        /// The comparison is case-insensitive through ToUpper; when two entries share a name, the
        /// first one found wins, and null is returned if no name matches.
        /// </summary>
        public FieldColors GetByName(string name)
        {
            string up = name.ToUpper();
            int n = this.Count;
            for (int i = 0; i < n; i++)
            {
                if (colors[i].Field.ToUpper() == up)
                    return colors[i];
            }
            return null;
        }
        /// <summary>
        /// Reshapes the list to match the strings in ss, in their order and count. Existing entries
        /// are reused by name, names with no entry get a new empty FieldColors, and entries whose
        /// names are absent from ss are dropped. With colors {A, B} and ss {b, C}, the result is
        /// [the existing B, a new C], and A is discarded.
        /// </summary>
        public void SetDim(IStrings ss)
        {
            int n = ss.StringCount;
            FieldColors[] fc = new FieldColors[n];
            for (int i = 0; i < n; i++)
            {
                string nname = ss.StringItem(i);
                FieldColors col = this.GetByName(nname);
                if (col != null)
                    fc[i] = col;
                else
                {
                    fc[i] = new FieldColors();
                    fc[i].Field = nname;
                }
            }
            // The array is replaced only after the loop, because GetByName must search the old
            // array while the new one is being filled.
            this.colors = fc;
        }
        public int Count
        {
            get
            {
                if (this.colors == null)
                    return 0;
                else
                    return this.colors.Length;
            }
        }
        public FieldColors this[int i]
        {
            get
            {
                if (this.colors != null && i >= 0 && i < this.colors.Length)
                    return this.colors[i];
                else
                    return null;
            }
        }
        public override string ToString()
        {
            return "Fields: " + Count.ToString();
        }
        /// <summary>
        /// Uses the same count-plus-indexed-keys layout as FieldColors, with each entry serialized
        /// by its own GetObjectData.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            int n = this.Count;
            info.AddValue("n", n);
            for (int i = 0; i < n; i++)
                info.AddValue("c" + i.ToString(), colors[i], typeof(FieldColors));
        }
        protected FieldColorList(SerializationInfo info, StreamingContext context)
        {
            int n = info.GetInt32("n");
            if (n > 0)
            {
                this.colors = new FieldColors[n];
                for (int i = 0; i < n; i++)
                    this.colors[i] = (FieldColors)info.GetValue("c" + i.ToString(), typeof(FieldColors));
            }
        }
        /// <summary>
        /// A list with no entries clones to one whose array is null, and each FieldColors in a
        /// longer list is cloned on its own.
        /// </summary>
        public Object Clone()
        {
            FieldColorList rs = new FieldColorList();
            int n = this.Count;
            if (n > 0)
            {
                rs.colors = new FieldColors[n];
                for (int i = 0; i < n; i++)
                    rs.colors[i] = (FieldColors)this.colors[i].Clone();
            }
            return rs;
        }
    }
    [Serializable]
    public class PropFieldColorList : clsProperty, ISerializable, ICloneable
    {
        /// <summary>
        /// Any value that is not a FieldColorList, null included, becomes a new empty list. A real
        /// FieldColorList is returned as the same object, not a copy, so changes made to the result
        /// change the stored value.
        /// </summary>
        public static FieldColorList ToFieldColorList(object p)
        {
            if (p == null)
                return new FieldColorList();
            else if (p is FieldColorList)
                return (FieldColorList)p;
            else
                return new FieldColorList();
        }
        public PropFieldColorList()
        {
            oValue = new FieldColorList();
        }
        public PropFieldColorList(object p)
        {
            oValue = ToFieldColorList(p);
        }
        /// <summary>
        /// Accepts only a FieldColorList; any other value leaves oValue unchanged and returns
        /// false.
        /// </summary>
        public override bool setProperty(object oVal)
        {
            if (PropFieldColorListDesc.IsValidValue(oVal))
            {
                oValue = oVal;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Goes through ToFieldColorList, so a stored value that is not a FieldColorList is saved
        /// as an empty list.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            FieldColorList c = ToFieldColorList(oValue);
            info.AddValue("c", c, typeof(FieldColorList));
        }
        protected PropFieldColorList(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            oValue = info.GetValue("c", typeof(FieldColorList));
        }
        public Object Clone()
        {
            return this.Clone2();
        }
        public override string ToString()
        {
            FieldColorList c = ToFieldColorList(oValue);
            return c.ToString();
        }
        public override string ToDispString()
        {
            return ToString();
        }
    }
    public class PropFieldColorListDesc : clsPropertyDesc, ICloneable
    {
        protected override void clsInit()
        {
            objProperty = new PropFieldColorList();
        }
        public PropFieldColorListDesc()
        {
        }
        public PropFieldColorListDesc(int idx, bool common, object sample)
            : base(idx, common, sample)
        {
        }
        object ICloneable.Clone()
        {
            return Clone2();
        }
        public static bool IsValidValue(object v)
        {
            if (v != null)
            {
                if (v is FieldColorList)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Does nothing and returns false unless the property's owner implements IStrings and has
        /// at least one string. Otherwise SetDim first aligns the current list with the owner's
        /// strings, the dialog is loaded with that list, and on OK the dialog's objRet is both
        /// returned through retValue and stored in the property. Cancelling returns false.
        /// </summary>
        public override bool showSelectionDialog(System.Windows.Forms.Form frmOwner, ref object retValue)
        {
            IStrings ss = this.objProperty.owner as IStrings;
            if (ss != null)
            {
                int n = ss.StringCount;
                if (n > 0)
                {
                    FieldColorList cl = PropFieldColorList.ToFieldColorList(objProperty.getCoreValue());
                    cl.SetDim(ss);
                    dlgFieldColorList dlg = new dlgFieldColorList();
                    ITextDrawAttrs tda = this.objProperty.owner as ITextDrawAttrs;
                    dlg.LoadData(cl);
                    if (tda != null)
                    {
                        // Default colours and font are passed to the dialog only when the owner
                        // also implements ITextDrawAttrs; otherwise the dialog keeps its own
                        // defaults.
                        dlg.defBKColor = tda.TextBackColor;
                        dlg.defColor = tda.TextColor;
                        dlg.defFont = tda.TextFont;
                    }
                    if (dlg.ShowDialog(frmOwner) == System.Windows.Forms.DialogResult.OK)
                    {
                        cl = dlg.objRet;
                        retValue = cl;
                        this.objProperty.setProperty(retValue);
                        return true;
                    }
                }
            }
            return false;
        }
        public override bool allowInPlaceEditing()
        {
            return false;
        }
        public override bool useSelectionDialog()
        {
            return true;
        }
    }
    [Serializable]
    public class PropCondition : clsProperty, ISerializable, ICloneable
    {
        /// <summary>
        /// A null value or one of another type becomes a new BoolValue; an existing BoolValue is
        /// returned as the same object.
        /// </summary>
        public static BoolValue ToBoolValue(object p)
        {
            if (p == null)
                return new BoolValue();
            else if (p is BoolValue)
                return (BoolValue)p;
            else
                return new BoolValue();
        }
        public PropCondition()
        {
            oValue = new BoolValue();
        }
        public PropCondition(object p)
        {
            oValue = ToBoolValue(p);
        }
        /// <summary>
        /// Only a BoolValue is stored; any other value is rejected with false and the old value is
        /// kept.
        /// </summary>
        public override bool setProperty(object oVal)
        {
            if (PropConditionDesc.IsValidValue(oVal))
            {
                oValue = oVal;
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// A stored value that is not a BoolValue is written as a new default BoolValue, under the
        /// key c that the deserializing constructor reads.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            BoolValue v = ToBoolValue(this.oValue);
            info.AddValue("c", v, typeof(BoolValue));
        }
        protected PropCondition(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            oValue = info.GetValue("c", typeof(BoolValue));
        }
        public Object Clone()
        {
            return this.Clone2();
        }
        public override string ToString()
        {
            BoolValue v = ToBoolValue(oValue);
            return v.ToString();
        }
        public override string ToDispString()
        {
            return ToString();
        }
    }
    public class PropConditionDesc : clsPropertyDesc, ICloneable
    {
        protected override void clsInit()
        {
            objProperty = new PropCondition();
        }
        /// <summary>
        /// Called to edit the condition; while it is null, showSelectionDialog always returns false
        /// and the value cannot be changed through the dialog path.
        /// </summary>
        public fnShowSelectionDialog OnShowSelectionDialog = null;
        public PropConditionDesc()
        {
        }
        public PropConditionDesc(int idx, bool common, object sample)
            : base(idx, common, sample)
        {
        }
        object ICloneable.Clone()
        {
            return Clone2();
        }
        public static bool IsValidValue(object v)
        {
            if (v != null)
            {
                if (v is BoolValue)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// The current condition is handed to the callback through retValue, which the callback may
        /// replace. Only when the callback returns true is the resulting value passed to
        /// setProperty and true returned.
        /// </summary>
        public override bool showSelectionDialog(System.Windows.Forms.Form frmOwner, ref object retValue)
        {
            BoolValue bv = PropCondition.ToBoolValue(objProperty.getCoreValue());
            if (this.OnShowSelectionDialog != null)
            {
                retValue = bv;
                if (this.OnShowSelectionDialog(frmOwner, ref retValue))
                {
                    objProperty.setProperty(retValue);
                    return true;
                }
            }
            return false;
        }
        public override bool allowInPlaceEditing()
        {
            return false;
        }
        public override bool useSelectionDialog()
        {
            return true;
        }
    }
}
