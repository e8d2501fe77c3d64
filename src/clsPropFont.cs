/*
 * Keeps a font and color for each language and exposes them as an editable property. EPFontItem
 * pairs one Font with one Color. clsEPFont maps language codes to EPFontItem entries in a
 * ListDictionary and resolves every read and write against clsAppGlobals.nLangCode, falling back
 * to the first stored entry and creating one when needed. clsPropFont holds a clsEPFont as its
 * value and converts to and from plain Font objects. clsPropFontDesc edits that value through a
 * standard FontDialog and writes the chosen font and color back for the current language.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Specialized;
using System.Windows.Forms;

namespace CyvoLix
{
    [Serializable()]
    public class EPFontItem : System.ICloneable, System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// This default is used when nothing else is set, and GetObjectData also uses it when it
        /// meets a null font.
        /// </summary>
        public Font font = new Font("Times New Roman", 8);
        public Color color = Color.Black;

        public EPFontItem()
        {
        }

        /// <summary>
        /// Copies references: the new item shares the same Font instance, while Color, a value
        /// type, is copied.
        /// </summary>
        object System.ICloneable.Clone()
        {
            EPFontItem newObject = new EPFontItem();
            newObject.font = this.font;
            newObject.color = this.color;
            return newObject;
        }

        /// <summary>
        /// Builds a semicolon-separated summary: name, size, then one token for each active style,
        /// each followed by a semicolon. Example: a bold 10 point Arial gives "Arial;10;Bold;". A
        /// null font gives an empty string.
        /// </summary>
        public override string ToString()
        {
            string result = "";
            if (font != null)
            {
                result += font.Name;
                result += ";";
                result += font.Size;
                result += ";";
                if (font.Bold) result += "Bold;";
                if (font.Italic) result += "Italic;";
                if (font.Strikeout) result += "Strikeout;";
                if (font.Underline) result += "Underline;"; 
            }
            return result;
        }

        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // A null font is replaced before writing, so the constructor below always finds a Font
            // under key "p". This also changes the live object.
            if (font == null) font = new Font("Times New Roman", 8);
            info.AddValue("p", this.font, typeof(Font));
            info.AddValue("c", this.color, typeof(Color));
        }

        /// <summary>
        /// Reads back the two keys that GetObjectData writes. A missing key makes GetValue throw,
        /// and nothing here catches it.
        /// </summary>
        protected EPFontItem(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            this.font = (Font)info.GetValue("p", typeof(Font));
            this.color = (Color)info.GetValue("c", typeof(Color));
        }
    }

    [Serializable()]
    public class clsEPFont : System.ICloneable, System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Maps a language code to an EPFontItem. It stays null until checkList runs or a list is
        /// passed in, so members reach it through checkList or the indexer.
        /// </summary>
        protected ListDictionary fonts = null;

        public clsEPFont()
        {
        }

        /// <summary>
        /// Takes the given list as it is, without copying it. The list may be empty, in which case
        /// the fallbacks below add an entry.
        /// </summary>
        public clsEPFont(ListDictionary fts)
        {
            this.fonts = fts;
        }

        /// <summary>
        /// Creates the list with one default entry under the current language code only when no
        /// list exists. An existing list, even an empty one, is left alone.
        /// </summary>
        protected void checkList()
        {
            if (fonts == null)
            {
                fonts = new ListDictionary();
                EPFontItem newFT = new EPFontItem();
                fonts.Add(clsAppGlobals.nLangCode, newFT);
            }
        }

        /// <summary>
        /// Resolves the item for clsAppGlobals.nLangCode in three steps: the entry under that code,
        /// else the first entry in enumeration order, else a new default item stored under that
        /// code. It therefore returns an item unless a stored value fails the cast.
        /// </summary>
        public EPFontItem this[int nLang]
        {
            get
            {
                this.checkList();
                EPFontItem ret = null;
                // An entry that holds something other than an EPFontItem counts as missing here.
                // Its key is still present, though, and that decides between replacing and Add
                // below.
                object currValue = fonts[clsAppGlobals.nLangCode];
                if (currValue != null && currValue is EPFontItem)
                {
                    ret = (EPFontItem)currValue;
                }
         
                if (ret == null)
                {
                    //using any lang available
                    System.Collections.IEnumerator ie = fonts.GetEnumerator();
                    DictionaryEntry internalValue;
                    if (ie.MoveNext())
                    {
                        internalValue = (DictionaryEntry)ie.Current;
                        ret = (EPFontItem)internalValue.Value;
                    }
                }

                //no lang at all
                if (ret == null)
                {
                    ret = new EPFontItem();
                    // Add would throw on an existing key, so a non-item value under the current
                    // code is overwritten through the indexer instead.
                    if (currValue != null)
                    {
                        fonts[clsAppGlobals.nLangCode] = ret;
                    }
                    else
                    {
                        fonts.Add(clsAppGlobals.nLangCode, ret);
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Reads through the indexer, so the item is resolved, and possibly created, by the same
        /// rules.
        /// </summary>
        public Font font
        {
            get
            {
                EPFontItem internalValue = this[clsAppGlobals.nLangCode];
                if (internalValue == null)
                {
                    //using any lang available
                    System.Collections.IEnumerator ie = fonts.GetEnumerator();
                    DictionaryEntry itemValue;
                    if (ie.MoveNext())
                    {
                        itemValue = (DictionaryEntry)ie.Current;
                        internalValue = (EPFontItem)itemValue.Value;
                    }
                    //none available, then add a new one
                    if (internalValue == null)
                    {
                        internalValue = new EPFontItem();
                        fonts.Add(clsAppGlobals.nLangCode, internalValue);
                    }

                }
                return internalValue.font;
            }
            // When the entry for the current code holds an EPFontItem, that entry is written. When
            // there is no entry at all, the first stored entry is changed instead of a new one
            // being added. Example: a list holding only code 2 while the current code is 3 gets
            // code 2's font replaced. A new entry under the current code is added only when the
            // list is empty.
            set
            {
                this.checkList();
                EPFontItem internalValue = null;
                object currValue = fonts[clsAppGlobals.nLangCode];
                if (currValue != null && currValue is EPFontItem)
                {
                    internalValue = (EPFontItem)currValue;
                }

                if (internalValue == null)
                {
                    if (currValue != null)
                    {
                        // A non-item value under the current code is replaced by a fresh item that
                        // carries only the new font, so its color is the default black.
                        internalValue = new EPFontItem();
                        internalValue.font = value;
                        fonts[clsAppGlobals.nLangCode] = internalValue;
                    }
                    else
                    {
                        //using any lang available
                        System.Collections.IEnumerator ie = fonts.GetEnumerator();
                        DictionaryEntry itemValue;
                        if (ie.MoveNext())
                        {
                            itemValue = (DictionaryEntry)ie.Current;
                            internalValue = (EPFontItem)itemValue.Value;
                            if (internalValue != null) internalValue.font = value;
                        }
                        if (internalValue == null)
                        {
                            internalValue = new EPFontItem();
                            internalValue.font = value;
                            fonts.Add(clsAppGlobals.nLangCode, internalValue);
                        }
                    }
                }
                else
                {
                    internalValue.font = value;
                }
            }
        }

        /// <summary>
        /// Applies the same lookup and fallback rules as the font property, this time to the color.
        /// </summary>
        public Color color
        {
            get
            {
                EPFontItem internalValue = this[clsAppGlobals.nLangCode];
                if (internalValue == null)
                {
                    //using any lang available
                    System.Collections.IEnumerator ie = fonts.GetEnumerator();
                    DictionaryEntry itemValue;
                    if (ie.MoveNext())
                    {
                        itemValue = (DictionaryEntry)ie.Current;
                        internalValue = (EPFontItem)itemValue.Value;
                    }
                    //none available, then add a new one
                    if (internalValue == null)
                    {
                        internalValue = new EPFontItem();
                        fonts.Add(clsAppGlobals.nLangCode, internalValue);
                    }

                }
                return internalValue.color;
            }
            set
            {
                this.checkList();
                EPFontItem internalValue = null;
                object currValue = fonts[clsAppGlobals.nLangCode];
                if (currValue != null && currValue is EPFontItem)
                {
                    internalValue = (EPFontItem)currValue;
                }

                if (internalValue == null)
                {
                    if (currValue != null)
                    {
                        internalValue = new EPFontItem();
                        internalValue.color = value;
                        fonts[clsAppGlobals.nLangCode] = internalValue;
                    }
                    else
                    {
                        //using any lang available
                        System.Collections.IEnumerator ie = fonts.GetEnumerator();
                        DictionaryEntry itemValue;
                        if (ie.MoveNext())
                        {
                            itemValue = (DictionaryEntry)ie.Current;
                            internalValue = (EPFontItem)itemValue.Value;
                            if (internalValue != null) internalValue.color = value;
                        }
                        if (internalValue == null)
                        {
                            internalValue = new EPFontItem();
                            internalValue.color = value;
                            fonts.Add(clsAppGlobals.nLangCode, internalValue);
                        }
                    }
                }
                else
                {
                    internalValue.color = value;
                }
            }
        }

        /// <summary>
        /// Copies keys and values into a new ListDictionary, but the values are the same EPFontItem
        /// objects. A change made through an existing entry of either instance therefore shows in
        /// both.
        /// </summary>
        object System.ICloneable.Clone()
        {
            this.checkList();
            ListDictionary copiedList = new ListDictionary();
            System.Collections.IEnumerator ie = fonts.GetEnumerator();
            DictionaryEntry itemValue;
            while (ie.MoveNext())
            {
                itemValue = (DictionaryEntry)ie.Current;
                copiedList.Add(itemValue.Key, itemValue.Value);
            }
            clsEPFont newFont = new clsEPFont(copiedList);
            return newFont;
        }

        /// <summary>
        /// Describes the item resolved for the current language, using EPFontItem.ToString.
        /// </summary>
        public override string ToString()
        {
            this.checkList();
            EPFontItem ftItem = this[clsAppGlobals.nLangCode];
            return ftItem.ToString();
        }


        /// <summary>
        /// Serializes the whole language list under key "L". checkList first supplies a one-entry
        /// list when none existed.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            this.checkList();
            info.AddValue("L", this.fonts, typeof(ListDictionary));
        }

        protected clsEPFont(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Any failure while reading "L" leaves fonts null, so checkList then installs a single
            // default entry for the current language.
            try
            {
                fonts = (ListDictionary)info.GetValue("L", typeof(ListDictionary));
            }
            catch
            {
                this.checkList();
            }
        }

    }

    /// <summary>
    /// Edits a clsPropFont value only through a dialog; in-place editing is refused.
    /// </summary>
    public class clsPropFontDesc : clsPropertyDesc, System.ICloneable
    {
        protected override void clsInit()
        {
            objProperty = new clsPropFont();
        }
        /// <summary>
        /// Passed to FontDialog.ShowColor. Turning it off hides the color choice, but the dialog's
        /// color is still written back on OK.
        /// </summary>
        public bool bShowColor = true;

        public clsPropFontDesc()
        {
        }

        public clsPropFontDesc(int idx, bool common, object sample)
            : base(idx, common, sample)
        {
        }

        object System.ICloneable.Clone()
        {
            return this.Clone2();
        }

        /// <summary>
        /// Fills the dialog with the current language's font and color. On OK, ToEPFont returns the
        /// stored clsEPFont itself when the value already is one, so the new font and color are
        /// written into that object before setProperty stores it again. retValue gets the same
        /// object. Cancel returns false and changes nothing.
        /// </summary>
        public override bool showSelectionDialog(Form frmOwner, ref object retValue)
        {
            FontDialog dlg = new FontDialog();
            dlg.ShowColor = bShowColor;
            dlg.ShowEffects = true;
            clsPropFont ft = objProperty as clsPropFont;
            clsEPFont fnt = ft.getValue() as clsEPFont;
            if (fnt != null)
            {
                dlg.Color = fnt.color;
                dlg.Font = fnt.font;
            }
            if(clsAppGlobals.ShowModule(dlg, frmOwner)==DialogResult.OK)
            {
                clsEPFont newFont = clsPropFont.ToEPFont(objProperty.getCoreValue());
                newFont.font = dlg.Font;
                newFont.color = dlg.Color;
                retValue = newFont;
                objProperty.setProperty(newFont);
                return true;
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

        public override string ToDispString()
        {
            return objProperty.ToDispString();
        }

    }

    [Serializable()]
    public class clsPropFont : clsProperty, System.Runtime.Serialization.ISerializable, System.ICloneable
    {
        /// <summary>
        /// Normalizes any value to a clsEPFont. An existing one is returned as the same instance,
        /// and a Font becomes a one-entry list under the current language code. Null or any other
        /// type gives a new instance whose list is created on first use.
        /// </summary>
        public static clsEPFont ToEPFont(object v)
        {
            if (v == null) return new clsEPFont();
            if (v is clsEPFont) return (clsEPFont)v;
            if (v is Font)
            {
                ListDictionary fts = new ListDictionary();
                EPFontItem newFt = new EPFontItem();
                newFt.font = (Font)v;
                fts.Add(clsAppGlobals.nLangCode, newFt);
                return new clsEPFont(fts);
            }
            return new clsEPFont();
        }

        /// <summary>
        /// Converts the other way: returns the current language's font of a clsEPFont, or the Font
        /// itself. Anything else yields a new 12 point Times New Roman, larger than the 8 point
        /// EPFontItem default.
        /// </summary>
        public static Font ToFont(object v)
        {
            if (v == null) return new Font("Times New Roman", 12);
            if (v is clsEPFont) return ((clsEPFont)v).font;
            if (v is Font) return (Font)v;
            return new Font("Times New Roman", 12);

        }

        object System.ICloneable.Clone()
        {
            return this.Clone2();
        }

        /// <summary>
        /// A missing or foreign value is replaced by a new clsEPFont before writing, so key "p"
        /// always holds a clsEPFont.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            clsEPFont ft = oValue as clsEPFont;
            if (ft == null)
            {
                ft = new clsEPFont();
                oValue = ft;
            }
            info.AddValue("p", ft, typeof(clsEPFont));
        }

        protected clsPropFont(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Reading the value never fails here: if "p" cannot be read, a fresh clsEPFont becomes
            // the value.
            try
            {
                clsEPFont ft = (clsEPFont)info.GetValue("p", typeof(clsEPFont));
                oValue = ft;
            }
            catch
            {
                clsEPFont ft = new clsEPFont();
                oValue = ft;
            }
        }

        public clsPropFont()
        {
            oValue = new clsEPFont();
        }

        public clsPropFont(object p)
        {
            oValue = ToEPFont(p);
        }

        /// <summary>
        /// Only a clsEPFont is stored with true returned. A Font is wrapped in a new clsEPFont
        /// under the current language and stored, with false returned. Null and other types leave
        /// the value unchanged and return false.
        /// </summary>
        public override bool setProperty(object oVal)
        {
            if (oVal != null)
            {
                if (oVal is clsEPFont)
                {
                    oValue = oVal;
                    return true;
                }
                else if (oVal is Font)
                {
                    clsEPFont ft = new clsEPFont();
                    ft.font = (Font)oVal;
                    oValue = ft;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns an empty string when the value is not a clsEPFont; otherwise returns the current
        /// language's summary, such as "Arial;10;Bold;".
        /// </summary>
        public override string ToDispString()
        {
            clsEPFont ft = oValue as clsEPFont;
            if (ft == null) return "";
            return ft.ToString();
        }
    }
}
