/*
 * Provides a language-choice property whose value is an integer language code. Names and flag
 * images come from a list the application supplies through clsAppGlobals.OnGetLanuagesInUse. The
 * list is cached in a static array: the static constructor fills it when the callback is already
 * set, and later code fetches it lazily otherwise. Lookups map codes to names and list positions.
 * GetCurrentLang resolves clsAppGlobals.nLangCode and resets it to the first language when the
 * code is not in the list.
 */
using System;
using System.Drawing;

namespace CyvoLix
{
    public class clsPropLanguageDesc : clsPropertyDesc, System.ICloneable
    {
        /// <summary>
        /// Each entry's Value is cast to int, so entries must hold boxed int codes. The field stays
        /// null until the callback is available and returns a list.
        /// </summary>
        public static stPropertySelection[] languageSels;

        static clsPropLanguageDesc()
        {
            languageSels = null;

            if (clsAppGlobals.OnGetLanuagesInUse != null)
            {
                languageSels = clsAppGlobals.OnGetLanuagesInUse();
            }
       }

        public static int LanguageCount
        {
            get
            {
                if (languageSels == null && clsAppGlobals.OnGetLanuagesInUse != null)
                {
                    languageSels = clsAppGlobals.OnGetLanuagesInUse();
                }
                if (languageSels == null) return 0;
                return languageSels.Length;
            }
        }

        /// <summary>
        /// Searches the cached list first, then fetches the list again and repeats the search, so
        /// languages added since caching are found. If the code is still missing,
        /// clsAppGlobals.nLangCode is set to the first language's code. With no list or an empty
        /// list, a selection named Unknown is returned and nLangCode is left unchanged.
        /// </summary>
        public static stPropertySelection GetCurrentLang()
        {
            if(languageSels == null && clsAppGlobals.OnGetLanuagesInUse != null)
            {
                languageSels = clsAppGlobals.OnGetLanuagesInUse();
            }
            if (languageSels != null)
            {
                for (int i = 0; i < languageSels.Length; i++)
                {
                    if ((int)languageSels[i].Value == clsAppGlobals.nLangCode)
                    {
                        return languageSels[i];
                    }
                }
            }
            
            if(clsAppGlobals.OnGetLanuagesInUse != null)
            {
                languageSels = clsAppGlobals.OnGetLanuagesInUse();
            }

            if (languageSels != null)
            {
                for (int i = 0; i<languageSels.Length; i++)
                {
                    if ((int)languageSels[i].Value == clsAppGlobals.nLangCode)
                    {
                        return languageSels[i];
                    }
                }
                if (languageSels.Length>0)
                {
                    clsAppGlobals.nLangCode = (int)languageSels[0].Value;
                    return languageSels[0];
                }
            }
            stPropertySelection sel = new stPropertySelection();
            sel.sName = "Unknown";
            sel.Attributes = null;
            return sel;
        }

        protected override void clsInit()
        {
            // New language properties start with code 1, the same default clsPropLanguage uses for
            // unreadable values.
            objProperty = new clsPropLanguage(1);
        }
        public clsPropLanguageDesc()
        {
        }

        /// <summary>
        /// Index-based lookups only read the cache and never call the callback. Out-of-range
        /// indexes give an empty name, or code 1 in the ID lookup.
        /// </summary>
        public static string getLanguageNameByIndex(int index)
        {
            if (languageSels == null) return "";
            if (index >= 0 && index < languageSels.Length)
            {
                return languageSels[index].sName;
            }
            return "";
        }

        public static int getLanguageIDByIndex(int index)
        {
            if (languageSels == null) return 1;
            if (index >= 0 && index < languageSels.Length)
            {
                return (int)languageSels[index].Value;
            }
            return 1;
        }

        public static string getLanguageName(int n)
        {
            if (languageSels == null) return "";
            for (int i = 0; i < languageSels.Length; i++)
            {
                if (n == (int)languageSels[i].Value)
                {
                    return languageSels[i].sName;
                }
            }
            return "";
        }
    
        public clsPropLanguageDesc(int idx, bool commonProp, object sample):
            base(idx, commonProp, sample)
        {
        }

        /// <summary>
        /// Draws the flag stored in the selected language's Attributes, squared to the cell height
        /// when the cell is wider. Example: a 100 by 16 cell gets a 16 by 16 flag, and 16 is
        /// returned as the width used. Without an image nothing is drawn and 0 is returned.
        /// </summary>
        public override int drawCellIcon(System.Drawing.Graphics g, System.Drawing.Rectangle rc)
        {
            int ix = SelectIndex();
            if( ix >= 0 && languageSels[ix].Attributes != null)
            {
                Image bmpFlag = languageSels[ix].Attributes as Image;
                if (bmpFlag != null)
                {
                    if (rc.Width > rc.Height)
                    {
                        rc.Width = rc.Height;
                    }
                    g.DrawImage(bmpFlag, rc, 0, 0, bmpFlag.Width, bmpFlag.Height, GraphicsUnit.Pixel);
                    return rc.Width;
                }
            }
            return 0;
        }

        /// <summary>
        /// A value that is not an int, or is negative, matches no entry and yields -1.
        /// </summary>
        public override int SelectIndex()
        {
            int v = -1;
            try
            {
                v = (int)objProperty.getValue();
            }
            catch
            {
            }
            if (v >= 0 && languageSels != null)
            {
                for (int i = 0; i < languageSels.Length; i++)
                {
                    if ((int)languageSels[i].Value == v)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public override stPropertySelection[] GetSelectionList()
        {
            return languageSels;
        }

        public override bool allowInPlaceEditing()
        {
            return false;
        }

        object System.ICloneable.Clone()
        {
            return this.Clone2();
        }
    }

    [Serializable()]
    public class clsPropLanguage : clsProperty, System.Runtime.Serialization.ISerializable, System.ICloneable
    {
        public clsPropLanguage()
        {
            oValue = 1;
        }

        /// <summary>
        /// Any value that does not unbox to int leaves the default code 1.
        /// </summary>
        public clsPropLanguage(object v)
        {
            int n =1;
            try
            {
               n = (int)v;
            }
            catch
            {
            }
            this.oValue = n;
        }

        /// <summary>
        /// Writes the code under key "L", substituting 1 when the value is not an int, so GetInt32
        /// in the reading constructor always finds a number.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            int n = 1;
            try
            {
                n = (int)this.oValue;
            }
            catch
            {
            }

            info.AddValue("L", n);
        }
        protected clsPropLanguage(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            int n = info.GetInt32("L");
            oValue=n;
        }

        /// <summary>
        /// A code that is not in the list displays as an empty string, because getLanguageName
        /// finds no match.
        /// </summary>
        public override string ToDispString()
        {
            int n = 1;
            try
            {
                n = (int)oValue;
            }
            catch
            {
            }
            return clsPropLanguageDesc.getLanguageName(n);
        }

        object System.ICloneable.Clone()
        {
            return this.Clone2();
        }
    }

}
