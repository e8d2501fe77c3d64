/*
 * Writes a DataTable to a delimited text file and holds the export settings that drive it. The
 * target path comes from Filename, which uses prop's value when that names an existing file and
 * otherwise falls back to sFile, storing the chosen path back into sFile. showSelectionDialog
 * fills the settings through two dialogs in turn. ReceiveData then opens the file, writes an
 * optional header line and one line per row, and closes it. Clone and the serialization pair copy
 * the same settings, and carry prop only when it is set.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Runtime.Serialization;

#region file DTS DEST Text
namespace CyvoLix
{
	/// <summary>
	/// Serialization goes through GetObjectData and the protected constructor, which must use the
	/// same keys; the fields list is saved by neither.
	/// </summary>
	[Serializable]
	public class DTDestTextFile :
		System.Runtime.Serialization.ISerializable,
        IEPDataDest,
	    ICloneable
	{
        public String sFile = "";
        public clsPerformerProp prop = null;
        public enumSourceTextDelimiter delimiter = enumSourceTextDelimiter.TAB;
        public bool HasHeader = false;
        public bool bAppend = false;
        /// <summary>
        /// The ASCII default matches the encoding clsTextReader always opens files with.
        /// </summary>
        public System.Text.Encoding EncodingType = System.Text.Encoding.ASCII;
        /// <summary>
        /// Passed as the StreamWriter buffer size; StreamWriter throws on zero or less, and that
        /// error is handled by ReceiveData's catch like any other.
        /// </summary>
        public int BufferSize = 10240;
        protected FieldList fields = null;
	    public DTDestTextFile()
	    {
            
	    }

        public string Filename
        {
            // A prop value that is empty or names no existing file is ignored, so for a target not
            // yet created the last sFile is used; each read may overwrite sFile.
            get
            {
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

        /// <summary>
        /// Only checks that a name is set, not that the file or its folder exists.
        /// </summary>
        public bool IsReady { get { return this.Filename.Length > 0; } }
		#region Destination interface implementation
		//default implementation

		public void ReceiveData(DataTable tblSrc, bool bSilent)
		{
			// Declared outside the try so finally can close it; closing flushes the buffer, so
			// rows written before a failure still reach the file.
			StreamWriter sw = null;
			// A null table or one with no columns returns before the file is opened, so an
			// existing target is neither truncated nor created.
			if (tblSrc == null) return;
			if (tblSrc.Columns.Count == 0) return;
            try
            {
                // With bAppend false the header is written whenever HasHeader is set, because the
                // file is replaced.
                bool bPrintHeaders = this.HasHeader;
                // Headers are skipped when appending to a target that already exists with content.
                if (bPrintHeaders && this.bAppend && File.Exists(this.Filename))
                {
                    FileInfo fi = new FileInfo(this.Filename);
                    if (fi.Length > 0)
                    {
                        bPrintHeaders = false;
                    }
                }

                // With bAppend false any existing file is replaced; with true lines go after its
                // end, or the file is created. Filename is read again here and resolves prop the
                // same way as the check above.
                sw = new StreamWriter(
			        this.Filename,
			        this.bAppend,
			        this.EncodingType,
			        this.BufferSize);
                // Lines end in CR LF, the only line end clsTextReader splits on, on every system.
                sw.NewLine = "\r\n";

                StringBuilder sb;
                // headers
                if (bPrintHeaders
                    && tblSrc != null)
                {
                    sb = new StringBuilder();
                    // The first value is written alone and each later one is preceded by the
                    // delimiter, so N columns give N-1 delimiters and none at the end, e.g. two
                    // columns give one.
                    sb.Append(DataTransferConvert.Encode(this.delimiter, 
                        tblSrc.Columns[0].ColumnName));
                    for (int cols = 1; cols < tblSrc.Columns.Count; cols++)
                    {
                        sb.Append(DataTransferConvert.Delimiter(this.delimiter));
                        sb.Append(DataTransferConvert.Encode(this.delimiter,
                            tblSrc.Columns[cols].ColumnName));
                    }
                    sw.WriteLine(sb.ToString());

                }

                // Go
                for (int row = 0;
					row < tblSrc.Rows.Count;
					row++)
                {
                    // Each cell goes through clsProperty.ToString and then Encode with the same
                    // delimiter the header uses; rows are written in table order.
                    sb = new StringBuilder();
                    sb.Append(DataTransferConvert.Encode(this.delimiter, 
                        clsProperty.ToString(
                        tblSrc.Rows[row][0])));
                    for (int cols = 1;
                        cols < tblSrc.Columns.Count;
                        cols++)
                    {
                        sb.Append(DataTransferConvert.Delimiter(this.delimiter));
                        sb.Append(DataTransferConvert.Encode(this.delimiter,
                            clsProperty.ToString(
                            tblSrc.Rows[row][cols])));
                    }
                    sw.WriteLine(sb.ToString());
                }
            }
            catch (System.Exception ex)
            {
                // bSilent decides whether a failure is only logged with its stack trace or
                // reported through NotifyException; either way the exception does not leave
                // ReceiveData.
                if (bSilent)
                {
                    clsAppGlobals.WriteLog(
                        ex.Message
                        + "\r\n" + ex.StackTrace);
                }
                else
                {
                    clsAppGlobals.NotifyException(this, ex);
                }
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }
		}

        /// <summary>
        /// Runs the text-file dialog for path, delimiter, header and prop, copying them in at once,
        /// then the export dialog for append, buffer size and encoding. Cancelling the second
        /// dialog keeps the first dialog's values; the method returns true whichever button is
        /// pressed.
        /// </summary>
        public bool showSelectionDialog(Form frmOwner,
			FieldList sourceFields)
		{
            dlgDTSTextSource frm = new dlgDTSTextSource();
			frm.LoadData(this);
			if (clsAppGlobals.ShowModule(frm, frmOwner) ==
				DialogResult.OK)
			{
                this.sFile = frm.objRet.sFile;
                this.delimiter = frm.objRet.delimiter;
                this.HasHeader = frm.objRet.HasHeader;
                this.prop = frm.objRet.prop;
                dlgExportToTextFile frm2 =
                    new dlgExportToTextFile();
                frm2.LoadData(this);
                if (clsAppGlobals.ShowModule(frm2, frmOwner) ==
                    DialogResult.OK)
                {
                    this.bAppend = frm2.objRet.bAppend;
                    this.BufferSize = frm2.objRet.BufferSize;
                    this.EncodingType = frm2.objRet.EncodingType;
                    return true;
                }
            }
					
			return true;
		}

		#endregion

		#region ICloneable Members

        /// <summary>
        /// prop goes through its own Clone while the other settings are assigned directly; fields
        /// is not copied.
        /// </summary>
        public object Clone()
        {
            DTDestTextFile clone = new DTDestTextFile();
            clone.sFile = this.sFile;
            clone.delimiter = this.delimiter;
            clone.HasHeader = this.HasHeader;
            if (this.prop != null)
                clone.prop = (clsPerformerProp)this.prop.Clone();
            clone.bAppend = this.bAppend;
            clone.EncodingType = this.EncodingType;
            clone.BufferSize = this.BufferSize;
            return clone;
        }

        #endregion
        #region ISerializable Members
        /// <summary>
        /// Keys must match the protected constructor below; pb records whether prop was written so
        /// the reader knows whether to ask for it. The delimiter is stored as its int value, so
        /// renumbering enumSourceTextDelimiter changes what saved data means.
        /// </summary>
        public void GetObjectData(SerializationInfo info,
            StreamingContext context)
        {
            info.AddValue("f", this.sFile);
            int i = (int)this.delimiter;
            info.AddValue("d", i);
            info.AddValue("h", this.HasHeader);
            info.AddValue("pb", (this.prop != null));
            if (this.prop != null)
                info.AddValue("prop", (object)this.prop, typeof(clsPerformerProp));
            info.AddValue("ap", this.bAppend);
            info.AddValue("enc", (object)this.EncodingType, typeof(Encoding));
            info.AddValue("buf", this.BufferSize);
        }

        /// <summary>
        /// Reads the keys GetObjectData writes; SerializationInfo throws on a missing key, so data
        /// lacking ap, enc or buf cannot be loaded here.
        /// </summary>
        protected DTDestTextFile(SerializationInfo info,
            StreamingContext context)
        {
            this.sFile = info.GetString("f");
            int i = info.GetInt32("d");
            this.delimiter = (enumSourceTextDelimiter)i;
            this.HasHeader = info.GetBoolean("h");
            if (info.GetBoolean("pb"))
                this.prop = (clsPerformerProp)info.GetValue("prop", typeof(clsPerformerProp));
            this.bAppend = info.GetBoolean("ap");
            this.EncodingType = (Encoding)info.GetValue("enc", typeof(Encoding));
            this.BufferSize = info.GetInt32("buf");
        }
        #endregion

        /// <summary>
        /// Returns the resolved Filename, so the text can change when prop's value changes.
        /// </summary>
        public override string ToString()
        {
            return this.Filename;
        }
    }
}
#endregion
