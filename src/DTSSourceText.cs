/*
 * Reads a delimited text file into a DataTable of string columns and exposes its field list for
 * mapping. The path is taken from prop when its value names an existing file, and from sFile
 * otherwise. The first line, read through clsTextReader, fixes the columns. With HasHeader it
 * gives their names; without it they are named Column0, Column1 and so on, and the line becomes
 * the first data row. fields and tblSrc are filled lazily by SourceFields and DataSource and kept
 * until ClearData; parseFields reuses the same fields objects for each later line.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Runtime.Serialization;

#region file DTS Text
namespace CyvoLix
{
	/// <summary>
	/// Only file, delimiter, header flag and prop are serialized; fields and tblSrc are caches, so
	/// a deserialized or cloned source reads the file again on first use.
	/// </summary>
	[Serializable]
    public class DTSSourceText :
		System.Runtime.Serialization.ISerializable,
		System.ICloneable,
        IEPDataSource
	{
        public String sFile = ""; 
        public clsPerformerProp prop = null;
        public enumSourceTextDelimiter delimiter = enumSourceTextDelimiter.TAB;
        public bool HasHeader = false;
        /// <summary>
        /// Shared by SourceFields and DataSource: SourceFields fills it only when null, while
        /// DataSource rebuilds it from the first line whenever it loads the table.
        /// </summary>
        protected FieldList fields = null;
        /// <summary>
        /// Stays null while the file is missing, so DataSource tries again on each read until one
        /// load succeeds.
        /// </summary>
        protected DataTable tblSrc = null;
        public DTSSourceText()
	    {
	        
	    }

        public string Filename
        {
            get
            {
                // Reading Filename stores the chosen path in sFile, which SourceFields relies on
                // when it opens sFile after checking Filename.
                if (this.prop != null)
                {
                    string sFileT = clsProperty.ToString(this.prop.GetValue());
                    if (sFileT.Length > 0
                        && System.IO.File.Exists(sFileT))
                    {
                        this.sFile = sFileT;
                    }
                }
                return this.sFile;
            }
        }
		#region ISerializable Members
		/// <summary>
		/// Uses the same five keys, with the same meaning, as the first five DTDestTextFile writes;
		/// pb tells the constructor whether prop follows.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("f", this.sFile);
			int i = (int)this.delimiter;
			info.AddValue("d", i);
			info.AddValue("h", this.HasHeader);
			info.AddValue("pb", (this.prop != null));
			if (this.prop != null)
				info.AddValue("prop", (object)this.prop, typeof(clsPerformerProp));
		}

		/// <summary>
		/// prop is requested only when pb is true, because asking SerializationInfo for an absent
		/// key throws.
		/// </summary>
		protected DTSSourceText(SerializationInfo info, StreamingContext context)
		{
			this.sFile = info.GetString("f");
			int i = info.GetInt32("d");
			this.delimiter = (enumSourceTextDelimiter)i;
			this.HasHeader = info.GetBoolean("h");
			if (info.GetBoolean("pb"))
				this.prop = (clsPerformerProp)info.GetValue("prop", typeof(clsPerformerProp));
		}
		#endregion

		/// <summary>
		/// Assigns prop by reference, unlike Clone, and leaves fields and tblSrc as they are, so
		/// data loaded before the copy is still returned until ClearData.
		/// </summary>
		public void Copy(DTSSourceText obj)
		{
			this.sFile = obj.sFile;
			this.delimiter = obj.delimiter;
			this.HasHeader = obj.HasHeader;
			this.prop = obj.prop;
		}

		#region ICloneable Members

		/// <summary>
		/// The clone starts with empty caches and reads the file itself on first use.
		/// </summary>
		public object Clone()
		{
			DTSSourceText clone = new DTSSourceText();
			clone.sFile = this.sFile;
			clone.delimiter = this.delimiter;
			clone.HasHeader = this.HasHeader;
			if (this.prop != null)
				clone.prop = (clsPerformerProp)this.prop.Clone();

			return clone;
		}
		#endregion
		
		#region csv utilities
        /// <summary>
        /// Cuts the first field off sIn, returns it decoded and leaves sIn starting after the
        /// delimiter. Only TAB and Comma are handled; other delimiters throw. With Comma, "a,b"
        /// gives "a" and leaves "b"; "b" holds no comma, so it is returned whole and sIn becomes
        /// empty. Null or empty input returns an empty string and leaves sIn unchanged.
        /// </summary>
        protected string popField(ref string sIn)
        {
            if (sIn == null)
            {
                return "";
            }
            if (sIn.Length == 0)
            {
                return "";
            }
            int nPos = 0;
            switch (this.delimiter)
            {
                case enumSourceTextDelimiter.TAB:
                    nPos = sIn.IndexOf('\t');
                    break;
                case enumSourceTextDelimiter.Comma:
                    nPos = sIn.IndexOf(',');
                    break;
                default:
                    throw new Exception("Unsupported delimiter");
            }
			// A leading delimiter means an empty field: one character is dropped and an empty
			// string returned without Decode, so ",x" yields "" and then "x".
			if (nPos == 0)
			{
				sIn = sIn.Substring(1);
				return "";
			}
			string sToken;
            if (nPos > 0)
            {
                sToken = sIn.Substring(0, nPos);
                // A delimiter in the last position empties sIn, so no empty field follows it:
                // "a,b," pops "a", then "b", and then sIn is empty.
                if (nPos == sIn.Length - 1)
                {
                    sIn = "";
                }
                else
                {
                    sIn = sIn.Substring(nPos + 1);
                }
            }
            else
            {
                sToken = sIn.Substring(0);
                sIn = "";
            }
            return DataTransferConvert.Decode(this.delimiter, sToken);
		}

        /// <summary>
        /// Fills every field from the line; empty or missing fields become empty strings,
        /// e.g. "x,,z" leaves the second field empty.
        /// </summary>
        protected void parseFields(string sLine)
        {
            // Text past the last column is dropped because the loop stops at the field count, e.g.
            // "1,2,3" into two columns fills "1" and "2".
            string sField;
            for (int nField = 0;
                nField < this.fields.Count;
                nField++)
            {
                sField = popField(ref sLine);
                this.fields[nField].Value = sField;
            }
        }

        /// <summary>
        /// Column count comes from the first line, counting empty fields, so "a,,c"
        /// gives three columns.
        /// </summary>
        protected void parseFieldHeaders(string sFirstLine)
        {
            // A trailing delimiter adds no column, because popField empties the line along with
            // it: "a,b," gives two. A null or empty line gives an empty list.
            string sField;
            EPField f;
            int i = 0;
            this.fields = new FieldList();
            while (sFirstLine != null && sFirstLine.Length > 0)
            {
                sField = this.popField(ref sFirstLine);
                if (this.HasHeader)
                {
                    f = new EPField(i, sField);
                    this.fields.AddField(f);
                }
                else
                {
                    // The first line's text is kept in Value so DataSource can add it as the first
                    // data row.
                    f = new EPField(i, "Column" + i.ToString());
                    f.Value = sField;
                    this.fields.AddField(f);
                }
                i++;
            }
        }
		#endregion
        public DataTable DataSource
        {
            get
            {
                // Loads only while tblSrc is null, so after one load, later changes to the file or
                // to prop are not seen until ClearData.
                if (this.tblSrc == null)
                {
                    // if this.prop is not null, we should use it
                    if (this.prop != null)
                    {
                        string sFileT = clsProperty.ToString(this.prop.GetValue());
                        if (sFileT.Length > 0
                            && System.IO.File.Exists(sFileT))
                        {
                            this.sFile = sFileT;
                        }
                    }
                    // Checks sFile directly after the same prop resolution Filename does; a
                    // missing file leaves tblSrc null, and null is returned.
                    if (System.IO.File.Exists(this.sFile))
                    {
                        clsTextReader rdr = new clsTextReader();
                        try
                        {
                            rdr.Open(this.sFile);
                            this.tblSrc = new DataTable("TextSource");
                            string sLine;
                            // An empty file gives a table with no columns and no rows, and that
                            // table is cached.
                            sLine = rdr.ReadLine();
                            // first line is header
                            if (sLine != null)
                            {
                                this.parseFieldHeaders(sLine);
                                // create columns
                                for (int c = 0; c < this.fields.Count; c++)
                                {
                                    // Every column is typed string whatever the text holds; names
                                    // come from the header, so two matching header names make
                                    // Columns.Add throw.
                                    this.tblSrc.Columns.Add(
                                        this.fields[c].Name, typeof(string));
                                }
                                // if doesn't have header, add as a data row
                                if (!this.HasHeader)
                                {
                                    DataRow row = this.tblSrc.NewRow();
                                    row.BeginEdit();
                                    for (int c = 0; c < this.fields.Count; c++)
                                    {
                                        row[c] = this.fields[c].Value;
                                    }
                                    row.EndEdit();
                                    this.tblSrc.Rows.Add(row);
                                }

                                // read the rest
                                while (true)
                                {
                                    // Each further line is split into the same fields objects,
                                    // overwriting their Values, and then copied into a new row; an
                                    // empty line gives a row of empty strings.
                                    sLine = rdr.ReadLine();
                                    if (sLine == null)
                                    {
                                        break;
                                    }
                                    // a short line leaves its trailing columns empty.
                                    this.parseFields(sLine);
                                    DataRow row = this.tblSrc.NewRow();
                                    row.BeginEdit();
                                    for (int c = 0; c < this.fields.Count; c++)
                                    {
                                        row[c] = this.fields[c].Value;
                                    }
                                    row.EndEdit();
                                    this.tblSrc.Rows.Add(row);
                                }
                            }
                        }
                        finally
                        {
                            // Closing in finally releases the file even when a line fails to
                            // parse; the exception still reaches the caller.
                            rdr.Close();
                        }
                    }
                }
                return this.tblSrc;
            }
        }
		#region Source interface implementation
        //default implementation
        public FieldList Parameters
        {
            // A new empty list on each call.
            get
            {
                // this source have no parameters
                return new FieldList();
            }
        }

        /// <summary>
        /// Like DataSource, this uses prop for the file name when it is set.
        /// </summary>
        public FieldList SourceFields
        {
            get
            {
                // Fills fields only when it is null, so after DataSource has run it returns
                // DataSource's list, whose Values hold the last line read.
                if (this.fields == null)
                {
                    this.fields = new FieldList();
                    // Filename sets sFile as it checks, so the Open below uses the same resolved
                    // path.
                    if (System.IO.File.Exists(this.Filename))
                    {
                        clsTextReader rdr = new clsTextReader();
                        try
                        {
                            rdr.Open(this.sFile);
                            string sLine;
                            sLine = rdr.ReadLine();
                            // first line is header
                            if (sLine != null)
                            {
                                this.parseFieldHeaders(sLine);
                            }
                        }
                        finally
                        {
                            rdr.Close();
                        }
                    }
                }
                return this.fields;
            }
        }

        /// <summary>
        /// Drops both caches and disposes the table, so the next SourceFields or DataSource read
        /// parses the file again.
        /// </summary>
        public void ClearData()
        {
            this.fields = null;
            if (this.tblSrc != null)
            {
                this.tblSrc.Dispose();
                this.tblSrc = null;
            }

        }
        #endregion
        #region Time stamp
        public System.DateTime Timestamp
        {
            get
            {
                // Always the default DateTime; the setter discards what it is given.
                return default(System.DateTime);
            }
            set
            {
            }
        }
        #endregion


        /// <summary>
        /// On OK the dialog's result is copied in through Copy; on cancel the settings stay
        /// unchanged and false is returned.
        /// </summary>
        public bool showSelectionDialog(Form frmOwner)
        {
            dlgDTSTextSource frm = new dlgDTSTextSource();
            frm.LoadData(this);
            if (clsAppGlobals.ShowModule(frm, frmOwner) ==
                DialogResult.OK)
            {
                this.Copy(frm.objRet);
                return true;
            }

            return false;
        }
        /// <summary>
        /// Shows prop's text when prop is set, otherwise sFile, without checking that the file
        /// exists.
        /// </summary>
        public override string ToString()
        {
            if (this.prop != null)
            {
                return this.prop.ToString();
            }
            return this.sFile;
        }

	}
}
#endregion
