/*
 * Reads and writes translated user-interface text for Windows Forms controls, kept in a Jet
 * (Access) database through OleDb. Each control whose Tag holds a number gets its Text from
 * GetText, which puts the owning IUIText's category in the high 16 bits of a text ID and looks
 * that ID up for the current language, falling back to the built-in default text. Open must run
 * first: it opens the main connection, picks the language marked Status=2 and prepares the shared
 * lookup command whose first parameter is later changed by SetLanguageID and GetUILangID. Forms
 * registered through SetupMultiUI are re-texted through the OnUILanguageChange handlers. The rest
 * maintains the Languages, UICategory, Subset, DefaultText and UIText tables for a translation
 * editor, mostly through short-lived connections cloned from the main connection string, plus a
 * slot-indexed pool of open connections that the Load* readers use.
 */
using System;
using System.Text;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.CompilerServices;

namespace CyvoLix
{
    public class clsUIText
    {
        /// <summary>
        /// When true, every instance's GetText(IUIText, ushort) returns the built-in default text
        /// without touching the database.
        /// </summary>
        public static bool UseDefault = false;
        /// <summary>
        /// The accessors are Synchronized, which for instance members locks on this object, so
        /// concurrent subscribe and unsubscribe calls cannot lose a handler from ah.
        /// </summary>
        public event EventHandler OnUILanguageChange
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                ah += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                ah -= value;
            }
        }
        /// <summary>
        /// Set to true only as the last step of a successful Open; it gates translated lookups in
        /// GetText, the language check in GetUILangID and LoadAllLanguages.
        /// </summary>
        private bool bDBOK = false;
        /// <summary>
        /// Holds the bRunOnly flag passed to Open, which also chose Mode=Read or Mode=ReadWrite in
        /// the connection string; true until Open is called.
        /// </summary>
        private bool bReadOnly = true;
        /// <summary>
        /// Main connection created by Open; most other methods copy only its ConnectionString to
        /// open their own connection. Null before Open and after CloseMainDB.
        /// </summary>
        private OleDbConnection cnn = null;
        /// <summary>
        /// Slot array handed out by GetNewConnect; a null slot is free for reuse, and the Load*
        /// methods take a slot index into it.
        /// </summary>
        private OleDbConnection[] cnnPool = null;
        /// <summary>
        /// Shared lookup command prepared by Open: parameter 0 is the language ID, parameter 1 the
        /// text ID. Several methods treat null here as "Open did not get this far".
        /// </summary>
        private OleDbCommand cmd = null;
        /// <summary>
        /// Current language; 0 means no translation, so GetText returns the defaults.
        /// </summary>
        private int nLanguageID = 0;
        /// <summary>
        /// Language found at Open time; DefLang exposes it and no shown code changes it afterwards.
        /// </summary>
        private int nDefLanguageID = 0;

        /// <summary>
        /// Multicast delegate behind OnUILanguageChange; SetupMultiUI also adds to it directly, and
        /// fireLang, FireLanguageChange and SetLanguageID invoke it with null sender and arguments.
        /// </summary>
        private EventHandler ah = null;
        /// <summary>
        /// fireLang counts its calls in nTMcount and stops this timer from the second call on.
        /// </summary>
        private System.Threading.Timer tm = null;
        private int nTMcount = 0;
        /// <summary>
        /// When false, SetLanguageID changes the language without raising the change event.
        /// </summary>
        public bool bEnableEvent = true;
        /// <summary>
        /// Set by SetCancel and checked before each row in FillByCopy; FillByCopy clears it when it
        /// starts.
        /// </summary>
        private bool bCancel = false;
        public clsUIText()
        {
        }

        /// <summary>
        /// Language that was marked Status=2 when Open ran, or 0 if none was.
        /// </summary>
        public int DefLang
        {
            get
            {
                return nDefLanguageID;
            }
        }

        /// <summary>
        /// Walks the whole control tree under ctrl. A child whose Tag converts to a ushort gets
        /// GetText(ui, tag); tags that do not convert (non-numeric, negative, above 65535) make
        /// Convert throw, and the empty catch skips that control. The recursion runs whether or not
        /// the child had a tag, so containers without tags are still searched. Example: Tag "12" on
        /// a form whose CategoryID is 3 looks up text ID (3 &lt;&lt; 16) + ui.TextID(12).
        /// </summary>
        public void SetUIText(IUIText ui, Control ctrl)
        {
            ushort txtID;
            for (int i = 0; i < ctrl.Controls.Count; i++)
            {
                if (ctrl.Controls[i].Tag != null)
                {
                    try
                    {
                        txtID = Convert.ToUInt16(ctrl.Controls[i].Tag);
                        ctrl.Controls[i].Text = GetText(ui, txtID);
                    }
                    catch
                    {
                    }
                }
                if (ctrl.Controls[i].Controls.Count > 0)
                {
                    SetUIText(ui, ctrl.Controls[i]);
                }
            }
        }

        /// <summary>
        /// Entry point for a form that itself implements IUIText: frm is cast for every lookup, and
        /// a failed cast or conversion just skips that control. Unlike the overload above, descent
        /// into a control's children happens only inside the tag check, so children of an untagged
        /// container are not visited here. The form is refreshed at the end so the new texts are
        /// painted.
        /// </summary>
        public void SetUIText(Control frm)
        {
            for (int i = 0; i < frm.Controls.Count; i++)
            {
                try
                {
                    if (frm.Controls[i].Tag != null)
                    {
                        ushort txtID = Convert.ToUInt16(frm.Controls[i].Tag);
                        frm.Controls[i].Text = GetText((IUIText)frm, txtID);
                        if (frm.Controls[i].Controls.Count > 0)
                        {
                            SetUIText((IUIText)frm, frm.Controls[i]);
                        }
                    }
                }
                catch
                { }
            }
            frm.Refresh();
        }
        /// <summary>
        /// Copies each tagged control's current Text into txtUI at the index given by its Tag,
        /// recursing through all children. The array must be long enough for the largest tag
        /// (SetupMultiUI sizes it with GetElementCount); an out-of-range index throws and is
        /// swallowed, leaving that text unsaved.
        /// </summary>
        private void saveDefaultText(Control ctrl, string[] txtUI)
        {
            ushort txtID;
            for (int i = 0; i < ctrl.Controls.Count; i++)
            {
                try
                {
                    if (ctrl.Controls[i].Tag != null)
                    {
                        txtID = Convert.ToUInt16(ctrl.Controls[i].Tag);
                        txtUI[txtID] = ctrl.Controls[i].Text;
                    }
                }
                catch
                { }
                if (ctrl.Controls[i].Controls.Count > 0)
                {
                    saveDefaultText(ctrl.Controls[i], txtUI);
                }
            }
        }
        /// <summary>
        /// Captures the form's design-time texts, applies the current language and subscribes the
        /// form to later language changes. The array length is the highest tag plus one so that Tag
        /// N fits at txtUI[N]: tags 1 to 7 give nCount 7 and an array of 8. Slot 0 takes the form
        /// caption before saveDefaultText runs, so a control tagged 0 overwrites it. The handler is
        /// added to ah directly rather than through the synchronized event accessor.
        /// </summary>
        public void SetupMultiUI(Form frm, ref string[] txtUI)
        {
            ushort nCount = 0;
            GetElementCount(frm, ref nCount);
            nCount++;
            txtUI = new string[nCount];
            txtUI[0] = frm.Text;
            saveDefaultText(frm, txtUI);
            ((IUIText)frm).SetUIText(null, null);
            ah += new EventHandler(((IUIText)frm).SetUIText);
        }

        /// <summary>
        /// Raises nCount to the largest numeric Tag anywhere below ctrl; nCount is in and out, so
        /// callers start it at 0. Each child subtree is measured into a fresh local starting at 0
        /// and then merged, and tags that fail conversion are ignored.
        /// </summary>
        public static void GetElementCount(Control ctrl, ref ushort nCount)
        {
            ushort txtID;
            for (int i = 0; i < ctrl.Controls.Count; i++)
            {
                if (ctrl.Controls[i].Tag != null)
                {
                    try
                    {
                        txtID = Convert.ToUInt16(ctrl.Controls[i].Tag);
                        if (txtID > nCount)
                        {
                            nCount = txtID;
                        }
                    }
                    catch
                    { }
                }
                if (ctrl.Controls[i].Controls.Count > 0)
                {
                    txtID = 0;
                    GetElementCount(ctrl.Controls[i], ref txtID);
                    if (txtID > nCount)
                    {
                        nCount = txtID;
                    }
                }
            }
        }
        /// <summary>
        /// Reserve a new connection
        /// </summary>
        public int GetNewConnect()
        {
            // Returns the slot index of a newly opened clone of the main connection. The first
            // free (null) slot is reused; otherwise the array grows by one with the old entries
            // copied across. Example: [c0, null, c2] gives slot 1; [c0, c1] becomes length 3 and
            // gives slot 2. If the main connection is closed, cloneConnection returns null and the
            // slot stays free.
            if (cnnPool == null)
            {
                cnnPool = new OleDbConnection[1];
                cnnPool[0] = this.cloneConnection();
                return 0;
            }
            else
            {
                for (int i = 0; i < cnnPool.Length; i++)
                {
                    if (cnnPool[i] == null)
                    {
                        cnnPool[i] = cloneConnection();
                        return i;
                    }
                }
                int n = cnnPool.Length;
                OleDbConnection[] cs = new OleDbConnection[n + 1];
                for (int i = 0; i < n; i++)
                {
                    cs[i] = cnnPool[i];
                }
                cs[n] = cloneConnection();
                cnnPool = cs;
                return n;
            }
        }
        /// <summary>
        /// Release the connection
        /// </summary>
        public void CloseConnect(int n)
        {
            // An index outside the pool or an already-free slot is ignored. Nulling the entry
            // after Dispose marks it free for GetNewConnect.
            if (cnnPool != null)
            {
                if (n >= 0 && n < cnnPool.Length)
                {
                    if (cnnPool[n] != null)
                    {
                        cnnPool[n].Close();
                        cnnPool[n].Dispose();
                        cnnPool[n] = null;
                    }
                }
            }
        }
        /// <summary>
        /// Get language mode: readonly/editable
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return bReadOnly;
            }
        }
        /// <summary>
        /// Get/set language id
        /// </summary>
        public int CurrentLangID
        {
            get
            {
                return nLanguageID;
            }
            set
            {
                // Only a real change calls SetLanguageID, so assigning the current value raises no
                // event.
                if (nLanguageID != value)
                {
                    SetLanguageID(value);
                }
            }
        }
        /// <summary>
        /// Tells whether DB supporting language translation is open
        /// </summary>
        public bool DBOK
        {
            get
            {
                return bDBOK;
            }
        }
        /// <summary>
        /// Sets language ID to a specific ID. If such ID does not exist in the UIText DB the current ID is kept.
        /// </summary>
        public int GetUILangID(int RequestedID)
        {
            // Makes RequestedID current if it names a row in Languages, otherwise keeps the
            // current language, and returns whichever was chosen. ID 0 and the current ID skip the
            // check, so 0 is always accepted and turns translation off. If the database is not
            // open, or the check throws (the error is reported), the requested ID is used
            // unchecked. Only the field and the lookup parameter change; no change event is
            // raised, unlike SetLanguageID.
            if (cmd == null)
            {
                // cmd is null when Open failed before preparing it, and then there is no parameter
                // to update.
                return nLanguageID;
            }
            if (bDBOK)
            {
                if (RequestedID != 0)
                {
                    if (RequestedID != nLanguageID)
                    {
                        try
                        {
                            string strSQL;
                            strSQL = "SELECT 1 FROM Languages WHERE LanguageID=";
                            strSQL += RequestedID.ToString();
                            OleDbConnection cn2 = new OleDbConnection(cnn.ConnectionString);
                            cn2.Open();
                            OleDbCommand cmdTmp = cn2.CreateCommand();
                            cmdTmp.CommandText = strSQL;
                            cmdTmp.CommandType = System.Data.CommandType.Text;
                            object oR = cmdTmp.ExecuteScalar();
                            // ExecuteScalar gives null when the query returns no rows, i.e. the
                            // language does not exist.
                            if (oR == null)
                            {
                                RequestedID = nLanguageID;
                            }
                            cn2.Close();
                            cn2.Dispose();
                            cn2 = null;
                        }
                        catch (Exception err)
                        {
                            clsAppGlobals.NotifyException(this, err);
                        }
                    }
                }
            }
            nLanguageID = RequestedID;
            cmd.Parameters[0].Value = RequestedID;
            return RequestedID;
        }
        /// <summary>
        /// Returns computer UI language ID
        /// </summary>
        public int GetMachineUILangID()
        {
            // Reads the language marked Status=2 through its own connection and returns 0 when no
            // row is marked. If the main connection is not open, the current language is returned
            // instead. The (int) unboxing requires the LanguageID column to come back as a 32-bit
            // integer.
            if (cnn == null)
            {
                return nLanguageID;
            }
            string strSQL;
            strSQL = "SELECT TOP 1 LanguageID FROM Languages WHERE Status=2";
            OleDbConnection cn2 = new OleDbConnection(cnn.ConnectionString);
            cn2.Open();
            OleDbCommand cmdTmp = cn2.CreateCommand();
            cmdTmp.CommandText = strSQL;
            cmdTmp.CommandType = System.Data.CommandType.Text;
            object o = cmdTmp.ExecuteScalar();
            cn2.Close();
            cn2.Dispose();
            cn2 = null;
            if (o != null)
            {
                return (int)o;
            }
            return 0;
        }

        /// <summary>
        /// Returns the code of the current language, looking up ID 1 when the current language is
        /// 0. A missing row or a null code gives an empty string.
        /// </summary>
        public string GetLangCode()
        {
            OleDbConnection cn2 = new OleDbConnection(cnn.ConnectionString);
            cn2.Open();
            OleDbCommand cmdTmp = cn2.CreateCommand();
            cmdTmp.CommandType = System.Data.CommandType.Text;
            string strSQL = "SELECT LanguageCode FROM Languages WHERE LanguageID=";
            if (nLanguageID == 0)
            {
                strSQL += "1";
            }
            else
            {
                strSQL += nLanguageID.ToString();
            }
            cmdTmp.CommandText = strSQL;
            object o = cmdTmp.ExecuteScalar();
            cn2.Close();
            if (o == DBNull.Value || o == null)
                return "";
            return o.ToString();
        }
        /// <summary>
        /// Sets computer UI language
        /// </summary>
        public void SetMachineUILangID(int nID)
        {
            // Moves the Status=2 mark to nID in two updates: first every other marked row is reset
            // to 0, then nID is marked. If nID has no row, the first update still clears the old
            // mark, and GetMachineUILangID then returns 0.
            OleDbConnection cn2 = new OleDbConnection(cnn.ConnectionString);
            cn2.Open();
            OleDbCommand cmdTmp = cn2.CreateCommand();
            cmdTmp.CommandType = System.Data.CommandType.Text;
            string strSQL;
            strSQL = "UPDATE Languages SET Status=0 WHERE LanguageID<>";
            strSQL += nID.ToString();
            strSQL += " AND Status=2";
            cmdTmp.CommandText = strSQL;
            cmdTmp.ExecuteNonQuery();
            strSQL = "UPDATE Languages SET Status=2 WHERE LanguageID=";
            strSQL += nID.ToString();
            cmdTmp.CommandText = strSQL;
            cmdTmp.ExecuteNonQuery();
            cn2.Close();
            cn2.Dispose();
            cn2 = null;
        }

        /// <summary>
        /// Inserts or updates one translation: it checks whether the (language, text) pair already
        /// has a row and then runs UPDATE or INSERT. Single quotes are doubled because the text is
        /// placed inside a quoted SQL literal. This uses the main connection directly, and the
        /// nLanguageID parameter hides the field of the same name.
        /// </summary>
        public void SaveText(int nLanguageID, uint nTextID, string sText)
        {
            sText = sText.Replace("'", "''");
            string strSQL = "SELECT TextID from UIText WHERE LanguageID = ";
            strSQL += nLanguageID.ToString();
            strSQL += " AND TextID = ";
            strSQL += nTextID.ToString();
            OleDbCommand cmdTmp = cnn.CreateCommand();
            cmdTmp.CommandText = strSQL;
            cmdTmp.CommandType = System.Data.CommandType.Text;
            object oR = cmdTmp.ExecuteScalar();
            if (oR != null)
            {
                strSQL = "UPDATE UIText SET UIText='";
                strSQL += sText;
                strSQL += "' WHERE LanguageID = ";
                strSQL += nLanguageID.ToString();
                strSQL += " AND TextID = ";
                strSQL += nTextID.ToString();

            }
            else
            {
                strSQL = "INSERT INTO UIText (LanguageID,TextID,UIText) VALUES (";
                strSQL += nLanguageID.ToString();
                strSQL += ",";
                strSQL += nTextID.ToString();
                strSQL += ",'";
                strSQL += sText;
                strSQL += "')";
            }
            cmdTmp.CommandText = strSQL;
            cmdTmp.ExecuteNonQuery();//we assume there will not be anyone else in the same record 
        }

        /// <summary>
        /// Shortens s to at most len characters, e.g. "english" with len 5 gives "engli". A null s
        /// throws.
        /// </summary>
        public string CHKstr(string s, int len)
        {
            if (s.Length <= len)
                return s;
            else
                return s.Substring(0, len);
        }

        /// <summary>
        /// Returns 1 if another language not marked deleted (Status&lt;&gt;1) already has this
        /// code, 2 if one has this name, and 0 if neither; the code is checked first. With LangID
        /// 0, a new language, no row is excluded. A null code or name is appended as nothing, so
        /// the query compares against an empty string.
        /// </summary>
        public int checkEditLanguage(clsLanguage objLang)
        {
            string strSQL;
            strSQL = "SELECT Top 1 LanguageID FROM Languages WHERE Status<>1 AND LanguageCode='";
            strSQL += (objLang.LangCode == null ? null : objLang.LangCode.Replace("'", "''"));
            strSQL += "' ";
            if (objLang.LangID != 0)
            {
                strSQL += "AND LanguageID<>";
                strSQL += objLang.LangID;
            }
            OleDbConnection cn2 = new OleDbConnection(cnn.ConnectionString);
            cn2.Open();
            OleDbCommand cmdTmp = cn2.CreateCommand();
            cmdTmp.CommandText = strSQL;
            cmdTmp.CommandType = System.Data.CommandType.Text;
            object o = cmdTmp.ExecuteScalar();
            if (o != null)
            {
                return 1;
            }
            strSQL = "SELECT Top 1 LanguageID FROM Languages WHERE Status<>1 AND LanguageName='";
            strSQL += (objLang.LangName == null ? null : objLang.LangName.Replace("'", "''"));
            strSQL += "' ";
            if (objLang.LangID != 0)
            {
                strSQL += "AND LanguageID<>";
                strSQL += objLang.LangID;
            }
            cmdTmp.CommandText = strSQL;
            o = cmdTmp.ExecuteScalar();
            cn2.Close();
            cn2.Dispose();
            cn2 = null;
            if (o != null)
            {
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// Saves a language. The code is trimmed, cut to 5 characters and written back to objLan. A
        /// new entry (LangID 0) first adopts the ID of any row with the same code, including a
        /// deleted one, which the UPDATE branch then revives with Status 0 and InUse -1. Otherwise
        /// the new ID is Max(LanguageID)+1, e.g. IDs 1, 2 and 4 give 5. An empty table returns
        /// DBNull, which leaves the ID 0 and then 1.
        /// </summary>
        public void addLanguage(clsLanguage objLan)
        {
            string strSQL;
            object obj;
            OleDbConnection cn2 = new OleDbConnection(cnn.ConnectionString);
            cn2.Open();
            OleDbCommand cmdTmp = cn2.CreateCommand();
            cmdTmp.CommandType = System.Data.CommandType.Text;
            objLan.LangCode = CHKstr(objLan.LangCode.Trim(), 5);
            if (objLan.LangID == 0)
            {
                strSQL = "SELECT LanguageID FROM Languages WHERE LanguageCode='";
                strSQL += objLan.LangCode.Replace("'", "''");
                strSQL += "'";
                cmdTmp.CommandText = strSQL;
                obj = cmdTmp.ExecuteScalar();
                if (obj != null)
                {
                    objLan.LangID = (int)obj;
                }
            }
            if (objLan.LangID == 0)
            {
                strSQL = "SELECT Max(LanguageID)+1 FROM Languages";
                cmdTmp.CommandText = strSQL;
                obj = cmdTmp.ExecuteScalar();
                if (obj != null && obj != DBNull.Value)
                {
                    objLan.LangID = (int)obj;

                }
                if (objLan.LangID == 0)
                {
                    objLan.LangID = 1;
                }
                strSQL = "INSERT INTO Languages (LanguageID,LanguageCode,LanguageName,InUse,Status) VALUES (";
                strSQL += objLan.LangID.ToString();
                strSQL += ",'";
                strSQL += objLan.LangCode.Replace("'", "''");
                strSQL += "','";
                strSQL += CHKstr(objLan.LangName.Trim(), 80).Replace("'", "''");
                // InUse is set to -1, which LoadAllLanguages' InUse<>0 filter treats as listed.
                strSQL += "',-1,0)";
            }
            else
            {
                strSQL = "UPDATE Languages SET LanguageName='";
                strSQL += CHKstr(objLan.LangName.Trim(), 80).Replace("'", "''");
                strSQL += "',LanguageCode='";
                strSQL += objLan.LangCode.Replace("'", "''");
                strSQL += "',Status=0,InUse=-1";
                strSQL += " WHERE LanguageID=";
                strSQL += objLan.LangID;
            }
            cmdTmp.CommandText = strSQL;
            cmdTmp.ExecuteNonQuery();
            cn2.Close();
            cn2.Dispose();
            cn2 = null;
        }
        /// <summary>
        /// Deletes every other row that shares this language's code or name, then writes the new
        /// name and code onto LangID. Deleting first means the update cannot leave two rows with
        /// the same code or name. These rows are removed outright, unlike deleteLanguage's status
        /// change. Code and name are cut to 5 and 80 characters as in addLanguage.
        /// </summary>
        public void updateLanguage(clsLanguage objLan)
        {
            string strSQL;
            OleDbConnection cn2 = new OleDbConnection(cnn.ConnectionString);
            cn2.Open();
            OleDbCommand cmdTmp = cn2.CreateCommand();
            cmdTmp.CommandType = System.Data.CommandType.Text;
            strSQL = "DELETE FROM Languages WHERE (LanguageCode='";
            strSQL += CHKstr(objLan.LangCode.Trim(), 5).Replace("'", "''");
            strSQL += "' OR LanguageName='";
            strSQL += CHKstr(objLan.LangName.Trim(), 80).Replace("'", "''");
            strSQL += "') AND LanguageID <> ";
            strSQL += objLan.LangID;
            cmdTmp.CommandText = strSQL;
            cmdTmp.ExecuteNonQuery();
            strSQL = "UPDATE Languages SET LanguageName='";
            strSQL += CHKstr(objLan.LangName.Trim(), 80).Replace("'", "''");
            strSQL += "',LanguageCode='";
            strSQL += CHKstr(objLan.LangCode.Trim(), 5).Replace("'", "''");
            strSQL += "' WHERE LanguageID=";
            strSQL += objLan.LangID;
            cmdTmp.CommandText = strSQL;
            cmdTmp.ExecuteNonQuery();
            cn2.Close();
            cn2.Dispose();
            cn2 = null;
        }
        /// <summary>
        /// Soft delete: Status 1 keeps the row out of checkEditLanguage's duplicate checks and
        /// InUse 0 hides it from LoadAllLanguages, while its UIText rows stay in place.
        /// </summary>
        public void deleteLanguage(int LangID)
        {
            string strSQL;
            strSQL = "UPDATE Languages SET Status=1,InUSe=0 WHERE LanguageID=";
            strSQL += LangID;
            OleDbConnection cn2 = new OleDbConnection(cnn.ConnectionString);
            cn2.Open();
            OleDbCommand cmdTmp = cn2.CreateCommand();
            cmdTmp.CommandText = strSQL;
            cmdTmp.ExecuteNonQuery();
            cn2.Close();
            cn2.Dispose();
            cn2 = null;
        }
        /// <summary>
        /// Opens and returns a new connection with the main connection string; the caller owns it.
        /// Returns null when the main connection is not open.
        /// </summary>
        private OleDbConnection cloneConnection()
        {
            if (cnn != null)
            {
                OleDbConnection cBase = new OleDbConnection(cnn.ConnectionString);
                cBase.Open();
                return cBase;
            }
            return null;
        }
        /// <summary>
        /// Only the main connection is closed. Pooled connections, cmd and bDBOK stay as they are,
        /// so later GetText lookups fail inside their catch and return the default text. Because
        /// cnn becomes null, Open can run again.
        /// </summary>
        public void CloseMainDB()
        {
            if (cnn != null)
            {
                cnn.Close();
                cnn.Dispose();
                cnn = null;
            }
        }
        /// <summary>
        /// Does nothing if the main connection already exists. bRunOnly picks Mode=Read, otherwise
        /// Mode=ReadWrite. Any failure is swallowed and leaves bDBOK false, which callers read
        /// through DBOK.
        /// </summary>
        public void Open(string sSource, bool bRunOnly)
        {
            if (cnn != null)
                return;
            bReadOnly = bRunOnly;
            try
            {
                string sCn;
                sCn = "Provider=Microsoft.Jet.OLEDB.4.0;Password=\"\";User ID=Admin;Data Source=";
                sCn += sSource;
                if (bRunOnly)
                {
                    sCn += ";Mode=Read";
                }
                else
                {
                    sCn += ";Mode=ReadWrite";
                }
                sCn += ";Extended Properties=\"\";Jet OLEDB:System database=\"\";Jet OLEDB:Registry Path=\"\";Jet OLEDB:Database Password=";
                sCn += "<db-password>";
                sCn += ";Jet OLEDB:Engine Type=5;Jet OLEDB:Database Locking Mode=1;Jet OLEDB:Global Partial Bulk Ops=2;Jet OLEDB:Global Bulk Transactions=1;Jet OLEDB:New Database Password=\"\";Jet OLEDB:Create System Database=False;Jet OLEDB:Encrypt Database=False;Jet OLEDB:Don't Copy Locale on Compact=False;Jet OLEDB:Compact Without Replica Repair=False;Jet OLEDB:SFP=False";
                cnn = new OleDbConnection(sCn);
                cnn.Open();
                OleDbCommand cmdTmp = cnn.CreateCommand();
                // The language marked Status=2 becomes both the current and the default language;
                // with none marked, 0 selects the untranslated defaults.
                cmdTmp.CommandText = "SELECT LanguageID FROM Languages WHERE Status=2";
                cmdTmp.CommandType = System.Data.CommandType.Text;
                object oR = cmdTmp.ExecuteScalar();
                if (oR != null)
                {
                    nLanguageID = (int)oR;
                }
                else
                {
                    nLanguageID = 0;
                }
                nDefLanguageID = nLanguageID;
                cmd = cnn.CreateCommand();
                // OleDb binds parameters by position, not by name, so the order of the two Add
                // calls fixes index 0 as the language and index 1 as the text ID, as used
                // elsewhere in this class.
                cmd.CommandText = "SELECT UIText FROM UIText WHERE LanguageID=@LanguageID AND TextID=@TextID";
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.Parameters.Add("@LanguageID", OleDbType.Integer, 4, "LanguageID");
                cmd.Parameters[0].Value = nLanguageID;
                cmd.Parameters.Add("@TextID", OleDbType.Integer, 4, "TextID");
                // Set last, so it is true only when every earlier step succeeded.
                bDBOK = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills gaps in language nLang by reuse: for each DefaultText row with no UIText row in
        /// nLang, it looks for another default text with exactly the same wording that is
        /// translated in nLang and inserts that translation. Example: if texts A and B both default
        /// to "Cancel" and only B is translated, A gets B's translation. Two connections are needed
        /// because the outer reader keeps cn1 busy while cmd2 reads and inserts. lblInfo shows each
        /// copied text, and DoEvents keeps the window responsive so SetCancel can stop the loop
        /// before the next row.
        /// </summary>
        public void FillByCopy(int nLang,Control lblInfo)
        {
            bCancel = false;
            OleDbConnection cn1 = new OleDbConnection(cnn.ConnectionString);
            OleDbConnection cn2 = new OleDbConnection(cnn.ConnectionString);
            cn1.Open();
            cn2.Open();
            try
            {
                OleDbCommand cmd1 = cn1.CreateCommand();
                OleDbCommand cmd2 = cn2.CreateCommand();
                string strSQL = "SELECT DefaultText.TextID, DefaultText.DefaultText ";
                strSQL += "FROM DefaultText LEFT JOIN UIText ON (DefaultText.TextID = UIText.TextID AND UIText.LanguageID=" + nLang.ToString() + ") ";        
                // Jet returns -1 for true, so this keeps only rows where the left join found no
                // translation.
                strSQL += "WHERE (((IsNull([UIText]![UIText]))=-1))";
                cmd1.CommandText = strSQL;
                OleDbDataReader rdr = cmd1.ExecuteReader();
                while (rdr.Read())
                {
                    if (bCancel)
                    {
                        break;
                    }
                    int txtid = rdr.GetInt32(0);
                    string sDefault = rdr.GetString(1);
                    strSQL = "SELECT TOP 1 UIText.UIText ";
                    strSQL += "FROM DefaultText INNER JOIN UIText ON DefaultText.TextID = UIText.TextID ";
                    strSQL += "WHERE (((UIText.LanguageID)=" + nLang.ToString() + ") AND ((DefaultText.DefaultText)='" + sDefault.Replace("'", "''") + "'))";
                    cmd2.CommandText = strSQL;
                    // r2 must be closed before cmd2 is reused for the INSERT, since a connection
                    // allows only one open reader; both branches close it.
                    OleDbDataReader r2 = cmd2.ExecuteReader();
                    if (r2.Read())
                    {
                        sDefault = r2.GetString(0);
                        r2.Close();
                        lblInfo.Text = sDefault;
                        Application.DoEvents();

                        strSQL = "INSERT INTO UIText (LanguageID,TextID,UIText) Values (";
                        strSQL += nLang.ToString();
                        strSQL += ",";
                        strSQL += txtid.ToString();
                        strSQL += ",'";
                        strSQL += sDefault.Replace("'", "''");
                        strSQL += "')";

                        cmd2.CommandText = strSQL;
                        cmd2.ExecuteNonQuery();
                    }
                    else
                    {
                        r2.Close();
                    }
                }
                rdr.Close();
            }
            catch (Exception err)
            {
                clsAppGlobals.NotifyException(this, err);
            }
            finally
            {
                cn1.Close();
                cn2.Close();
            }
        }

        public void SetCancel()
        {
            bCancel = true;
        }

        /// <summary>
        /// Registers in the database every category, subset and default text that the given IUIText
        /// objects declare. Missing rows are inserted; existing ones are overwritten with the
        /// current values only when bUpdate is true. Names are cut to 50 characters and texts to
        /// 255. Any exception stops the rest of the work, is reported, and a message naming the
        /// first element's category and subset is shown. The finally block always closes the
        /// connection.
        /// </summary>
        public void CheckDefaultText(IUIText[] uis, bool bUpdate)
        {
            OleDbConnection cBase = null;
            try
            {
                cBase = new OleDbConnection(cnn.ConnectionString);
                cBase.Open();
                OleDbCommand cmd = cBase.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                string strSQL;
                object obj;
                for (int i = 0; i < uis.Length; i++)
                {
                    cmd.CommandText = "SELECT UICatID FROM UICategory WHERE UICatID = " + uis[i].CategoryID.ToString();
                    cmd.CommandType = System.Data.CommandType.Text;
                    obj = cmd.ExecuteScalar();
                    if (obj == null)
                    {
                        strSQL = "INSERT INTO UICategory (UICatID,UICatName) VALUES (";
                        strSQL += uis[i].CategoryID.ToString();
                        strSQL += ",'";
                        strSQL += CHKstr(uis[i].CategoryName, 50).Replace("'", "''");
                        strSQL += "')";
                        cmd.CommandText = strSQL;
                        cmd.ExecuteNonQuery();
                    }
                    else if (bUpdate)
                    {
                        strSQL = "UPDATE UICategory set UICatName='";
                        strSQL += CHKstr(uis[i].CategoryName, 50).Replace("'", "''");
                        strSQL += "' WHERE UICatID=";
                        strSQL += uis[i].CategoryID.ToString();
                        cmd.CommandText = strSQL;
                        cmd.ExecuteNonQuery();
                    }
                    cmd.CommandText = "SELECT 1 FROM Subset WHERE UICatID = " + uis[i].CategoryID.ToString() + " AND SubsetIndex=" + uis[i].SubsetID.ToString();
                    cmd.CommandType = System.Data.CommandType.Text;
                    obj = cmd.ExecuteScalar();
                    if (obj == null)
                    {
                        strSQL = "INSERT INTO Subset (UICatID,SubsetIndex,SubsetName) VALUES (";
                        strSQL += uis[i].CategoryID.ToString();
                        strSQL += ",";
                        strSQL += uis[i].SubsetID.ToString();
                        strSQL += ",'";
                        strSQL += CHKstr(uis[i].SubsetName, 50).Replace("'", "''");
                        strSQL += "')";
                        cmd.CommandText = strSQL;
                        cmd.ExecuteNonQuery();
                    }
                    else if (bUpdate)
                    {
                        strSQL = "UPDATE Subset SET SubsetName='";
                        strSQL += CHKstr(uis[i].SubsetName, 50).Replace("'", "''");
                        strSQL += "' WHERE UICatID=";
                        strSQL += uis[i].CategoryID.ToString();
                        strSQL += " AND SubsetIndex=";
                        strSQL += uis[i].SubsetID.ToString();
                        cmd.CommandText = strSQL;
                        cmd.ExecuteNonQuery();
                    }
                    // Each index j from 0 to Count-1 maps to a database text ID through GetTextID,
                    // the same formula GetText uses for lookups.
                    for (ushort j = 0; j < uis[i].Count; j++)
                    {
                        uint nTextID = GetTextID(uis[i], j);
                        cmd.CommandText = "SELECT TextID FROM DefaultText WHERE TextID=" + nTextID.ToString();
                        obj = cmd.ExecuteScalar();
                        if (obj == null)
                        {
                            strSQL = "INSERT INTO DefaultText (TextID,UICatID,SubsetIndex,DefaultText) VALUES (";
                            strSQL += nTextID.ToString();
                            strSQL += ",";
                            strSQL += uis[i].CategoryID.ToString();
                            strSQL += ",";
                            strSQL += uis[i].SubsetID.ToString();
                            strSQL += ",'";
                            strSQL += CHKstr(uis[i].DefaultText(j), 255).Replace("'", "''");
                            strSQL += "')";
                            cmd.CommandText = strSQL;
                            cmd.ExecuteNonQuery();
                        }
                        else if (bUpdate)
                        {
                            strSQL = "UPDATE DefaultText SET DefaultText='";
                            if (uis[i] == null)
                            {
                                MessageBox.Show("null");
                            }
                            else if (uis[i].DefaultText(j) == null)
                            {
                                MessageBox.Show("null2");
                            }
                            else
                            {
                                strSQL += CHKstr(uis[i].DefaultText(j), 255).Replace("'", "''");
                                strSQL += "' WHERE TextID=";
                                strSQL += nTextID.ToString();
                                cmd.CommandText = strSQL;
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                clsAppGlobals.NotifyException(this, err);
                // The diagnostic text describes only uis[0], whichever element actually failed.
                string s = "";
                if (uis == null)
                    s = "null";
                else if (uis.Length == 0)
                    s = "uis == 0 ";
                else if (uis[0] == null)
                    s = "NULL";
                else
                {
                    if (uis[0].CategoryName == null)
                        s = "CategoryName=NULL,";
                    else
                        s = uis[0].CategoryName;
                    s += ",";
                    if (uis[0].SubsetName == null)
                        s += "NULL";
                    else
                        s += uis[0].SubsetName;
                }
                clsAppGlobals.MsgBox(s);
            }
            finally
            {
                if (cBase != null)
                {
                    try
                    {
                        cBase.Close();
                        cBase.Dispose();
                        cBase = null;
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Click handler attached by CreateUIMenuItem. It registers the item's texts without
        /// overwriting existing rows (bUpdate false) before handing the item to the global
        /// OnTranslate callback, if one is set.
        /// </summary>
        public void OnTranslateUI(object sender, EventArgs e)
        {
            clsUIMenuitem item = sender as clsUIMenuitem;
            if (item != null)
            {
                CheckDefaultText(item.objUITexts, false);
                if (clsAppGlobals.OnTranslate != null)
                {
                    clsAppGlobals.OnTranslate(item);
                }
            }
        }
        /// <summary>
        /// Expects the column order ID, code, name, as selected by LoadAllLanguages.
        /// </summary>
        public static clsLanguage readLanguage(OleDbDataReader dr)
        {
            clsLanguage objLan = new clsLanguage();
            objLan.LangID = dr.GetInt32(0);
            objLan.LangCode = dr.GetString(1);
            objLan.LangName = dr.GetString(2);
            return objLan;
        }
        /// <summary>
        /// Returns the stored default wording for TextID, or an empty string if no row exists.
        /// </summary>
        public string GetDefaultText(int TextID)
        {
            OleDbConnection cBase = new OleDbConnection(cnn.ConnectionString);
            cBase.Open();
            OleDbCommand cmd = cBase.CreateCommand();
            cmd.CommandText = "SELECT DefaultText FROM DefaultText WHERE TextID=" + TextID.ToString();
            cmd.CommandType = System.Data.CommandType.Text;
            object obj = cmd.ExecuteScalar();
            cBase.Close();
            cBase = null;
            if (obj == null)
                return "";
            return obj.ToString();
        }
        /// <summary>
        /// Expects columns LanguageID, TextID, UIText in that order, as selected by LoadText; the
        /// text ID is returned through the out parameter.
        /// </summary>
        public static stTextItem ReadTextItem(OleDbDataReader dr, out int TextID)
        {
            stTextItem obj = new stTextItem();
            obj.LanguageID = dr.GetInt32(0);
            TextID = dr.GetInt32(1);
            obj.Text = dr.GetString(2);
            return obj;
        }
        /// <summary>
        /// UICatID is read as a 16-bit integer and reinterpreted as ushort; the columns follow
        /// LoadCat's order.
        /// </summary>
        public static clsUICategory ReadCat(OleDbDataReader dr)
        {
            clsUICategory obj = new clsUICategory((ushort)dr.GetInt16(0), dr.GetString(1));
            return obj;
        }
        /// <summary>
        /// Language list
        /// </summary>
        public OleDbDataReader LoadAllLanguages( int n)
        {
            // n is a slot from GetNewConnect. The returned reader keeps that pooled connection
            // busy until the caller closes it; null is returned when the database is not open.
            if (bDBOK)
            {
                OleDbCommand cmdTmp = cnnPool[n].CreateCommand();
                cmdTmp.CommandText = "SELECT LanguageID,LanguageCode,LanguageName FROM Languages WHERE InUse<>0";
                cmdTmp.CommandType = System.Data.CommandType.Text;
                OleDbDataReader r = cmdTmp.ExecuteReader();
                return r;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Unlike LoadAllLanguages this does not check bDBOK; n must be an occupied slot, or the
        /// call throws.
        /// </summary>
        public OleDbDataReader LoadCat(int n)
        {
                OleDbCommand cmdTmp = cnnPool[n].CreateCommand();
                cmdTmp.CommandText = "SELECT UICatID,UICatName FROM UICategory ORDER BY UICatName";
                cmdTmp.CommandType = System.Data.CommandType.Text;
                OleDbDataReader r = cmdTmp.ExecuteReader();
                return r;
        }
        /// <summary>
        /// Subsets of one category, sorted by name, read through the pooled connection in slot n;
        /// rows fit ReadSubset.
        /// </summary>
        public OleDbDataReader LoadSubset(ushort catID, int n)
        {
                OleDbCommand cmdTmp = cnnPool[n].CreateCommand();
                cmdTmp.CommandText = "SELECT SubsetIndex,SubsetName FROM Subset WHERE UICatID=" + catID.ToString() + " ORDER BY SubsetName";
                cmdTmp.CommandType = System.Data.CommandType.Text;
                OleDbDataReader r = cmdTmp.ExecuteReader();
                return r;
        }
        public static clsSubset ReadSubset(OleDbDataReader dr)
        {
            clsSubset obj = new clsSubset();
            obj.SubsetID = (ushort)dr.GetInt16(0);
            obj.SubsetName = dr.GetString(1);
            return obj;
        }
        /// <summary>
        /// Default texts of one category and subset, sorted by wording, through slot n.
        /// </summary>
        public OleDbDataReader LoadDefaultText(ushort catID, ushort subIndex, int n)
        {
                OleDbCommand cmdTmp = cnnPool[n].CreateCommand();
                cmdTmp.CommandText = "SELECT TextID,DefaultText FROM DefaultText WHERE UICatID=" + catID.ToString() + " AND DefaultText.SubsetIndex=" + subIndex.ToString() + " ORDER BY DefaultText";
                cmdTmp.CommandType = System.Data.CommandType.Text;
                OleDbDataReader r = cmdTmp.ExecuteReader();
                return r;
        }
        /// <summary>
        /// Every translation, in all languages, of the texts in one category and subset, ordered by
        /// text ID; rows fit ReadTextItem.
        /// </summary>
        public OleDbDataReader LoadText(ushort catID, ushort subIndex, int n)
        {
                OleDbCommand cmdTmp = cnnPool[n].CreateCommand();
                cmdTmp.CommandText = "SELECT LanguageID,UIText.TextID,UIText FROM UIText INNER JOIN DefaultText ON UIText.TextID=DefaultText.TextID WHERE DefaultText.UICatID=" + catID.ToString() + " AND DefaultText.SubsetIndex=" + subIndex.ToString() + " ORDER BY DefaultText.TextID";
                cmdTmp.CommandType = System.Data.CommandType.Text;
                OleDbDataReader r = cmdTmp.ExecuteReader();
                return r;
        }
        /// <summary>
        /// All translations of a single text ID, one row per language.
        /// </summary>
        public OleDbDataReader LoadMultiText(uint TextID, int n)
        {
                OleDbCommand cmdTmp = cnnPool[n].CreateCommand();
                cmdTmp.CommandText = "SELECT LanguageID,UIText FROM UIText WHERE TextID=" + TextID.ToString();
                cmdTmp.CommandType = System.Data.CommandType.Text;
                OleDbDataReader r = cmdTmp.ExecuteReader();
                return r;
        }
        /// <summary>
        /// A context menu holding only the translation item.
        /// </summary>
        public ContextMenu CreateUIMenu(IUIText[] objUIs, Form frmCaller)
        {
            ContextMenu cm = new ContextMenu();
            clsUIMenuitem mi = CreateUIMenuItem(objUIs, frmCaller);
            cm.MenuItems.Add(mi);

            return cm;
        }
        /// <summary>
        /// The &amp; makes T the item's keyboard mnemonic. The item carries the IUIText list and
        /// the calling form for OnTranslateUI and the OnTranslate callback.
        /// </summary>
        public  clsUIMenuitem CreateUIMenuItem(IUIText[] objUIs, Form frmCaller)
        {
            clsUIMenuitem mi = new clsUIMenuitem("&Translation");
            mi.Click += new EventHandler(OnTranslateUI);
            mi.objUITexts = objUIs;
            mi.frmCaller = frmCaller;
            return mi;
        }
        /// <summary>
        /// Has the object-state signature of a timer callback. It raises the language-change event,
        /// then from the second call on stops tm and drops the reference.
        /// </summary>
        void fireLang(object obj)
        {
            if (ah != null)
                ah(null, null);
            nTMcount++;
            if (nTMcount > 1)
            {
                tm.Change(Timeout.Infinite, Timeout.Infinite);
                tm = null;
            }
        }
        /// <summary>
        /// Raises the change event without checking bEnableEvent.
        /// </summary>
        public void FireLanguageChange()
        {
            if (ah != null)
            {
                ah(null, null);
            }
        }
        /// <summary>
        /// Stores nID without checking that the language exists. If Open did not prepare cmd, a
        /// start-up message is shown unless the application is in run mode, and nothing else
        /// happens. Otherwise the lookup parameter is updated and, if enabled, the change event
        /// re-texts subscribed forms.
        /// </summary>
        public void SetLanguageID(int nID)
        {
            nLanguageID = nID;
            if (cmd == null)
            {
                if (!clsAppGlobals.RunMode)
                {
                    clsAppGlobals.MsgBox(null, "Error opening UI database.\r\nPlease make sure that Microsoft Database Access Component 2.7 is installed. If not, you may go to Lorvaza web site to download it.\r\nAnother posibility is that epUI.mdb file is locked or missing from your Lorvaza folder.", "Start up", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                return;
            }
            cmd.Parameters[0].Value = nLanguageID;
            if (bEnableEvent && ah != null)
                ah(null, null);
        }

        /// <summary>
        /// Category in the high 16 bits, per-object text ID in the low bits: CategoryID 3 and
        /// TextID 12 give 196608 + 12 = 196620.
        /// </summary>
        public static uint GetTextID(IUIText ui, ushort index)
        {
            return ((uint)ui.CategoryID << 16) + ui.TextID(index);
        }
        /// <summary>
        /// With UseDefault set, the default text is returned directly. Otherwise the text ID is
        /// formed as in GetTextID and looked up. Any exception, for example from the IUIText
        /// object, is reported and an empty string is returned.
        /// </summary>
        public string GetText(IUIText ui, ushort index)
        {
            try
            {
                if (UseDefault)
                {
                    return ui.DefaultText(index);
                }
                else
                {
                    uint nTextID = ((uint)ui.CategoryID << 16) + ui.TextID(index);
                    return GetText(nTextID, ui.DefaultText(index));
                }
            }
            catch (Exception err)
            {
                clsAppGlobals.NotifyException(this, err);
            }
            return "";
        }
        /// <summary>
        /// Gets the corresponding UI according to defined UI
        /// </summary>
        private string GetText(uint nTextID, string sText)
        {
            if (bDBOK)
            {
                if (nLanguageID != 0)
                {
                    try
                    {
                        cmd.Parameters[1].Value = nTextID;
                        object obj = cmd.ExecuteScalar();
                        if (obj != null)
                        {
                            string sTmp = obj.ToString();
                            if (sTmp.Length > 0)
                            {
                                return sTmp;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            return sText;
        }

    }
}
