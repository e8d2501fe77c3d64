/*
 * Reads text from a file line by line, splitting only where CR is directly followed by LF. The
 * file is opened as ASCII and read in 4096-character blocks into cBuffer. nStart and sizeRead mark
 * the unread part of the block, sBuffer carries a line begun in an earlier block, and
 * bHasTrailingCR remembers a CR at a block's end so a CRLF split across blocks still ends the
 * line. Open must be called before ReadLine, and Close releases the file.
 */
using System.IO;

#region new text reader
namespace CyvoLix
{
	public class clsTextReader
	{
		private StreamReader sr = null;
		/// <summary>
		/// Must stay equal to cBuffer's length, since Read fills up to sizeBuffer characters into
		/// cBuffer.
		/// </summary>
		private int sizeBuffer = 4096;
		private int sizeRead = 0;
		private int nStart = 0;
		private string sBuffer = null;
		private char[] cBuffer = new char[4096];
		private bool bHasTrailingCR = false;

		public clsTextReader()
		{
		}

		public void Open(string filepath)
		{
			sr = new StreamReader(filepath,
				System.Text.Encoding.ASCII);
		}

		public void Close()
		{
			if (sr != null)
			{
				sr.Close();
				sr = null;
			}
		}

        /// <summary>
        /// Returns null once the file is used up and no partial text remains; text after the last
        /// CRLF comes back as a final line. A lone CR or LF stays inside the line.
        /// </summary>
        public string ReadLine()
        {
            bool bFound = false;
            string sLine = null;
            int len;
            int newlen;
            int indx;
            char[] sNewline = null;

        readBlock:
            if (this.nStart < this.sizeRead)
            {
                // check last trailing CR, if any
                if (this.bHasTrailingCR)
                {
                    // if this is LF, we are done with CRLF
                    // read this and return what we have in the buffer
                    this.bHasTrailingCR = false;
                    if (this.cBuffer[this.nStart] == '\n')
                    {
                        this.nStart++;
                        sLine = (this.sBuffer != null) ? this.sBuffer : "";
                        this.sBuffer = null;
                        return sLine;
                    }
                }
                // Starts one past nStart because the LF needs its CR before it. With "ab\r\ncd"
                // and nStart 0, i stops at 3, len is 3-0-1 = 2, the line is "ab" and nStart moves
                // to 4.
                for (int i = this.nStart+1; i < this.sizeRead; i++)
                {
					if (this.cBuffer[i] == '\n'
                        && this.cBuffer[i-1] == '\r')
                    {
                       bFound = true;
                        // calculate length
                        len = i - this.nStart - 1;
                        if (len == 0)
                        {
                            sLine = "";
                        }
                        else
                        {
                            // array copy
                            sNewline = new char[len];
                            for (indx = 0; indx < len; indx++)
                            {
                                sNewline[indx] = this.cBuffer[this.nStart + indx];
                            }
                            sLine = new string(sNewline);
                        }
                        this.nStart = i + 1;
                        break;
                    }
                }
				// found \r\n, return what we got
				if (bFound)
				{
					if (this.sBuffer != null)
					{
						sLine = this.sBuffer + sLine;
						this.sBuffer = null;
					}
					return sLine;
				}
                // not found, copy what we read to temp buffer
				newlen = this.sizeRead - this.nStart;
				
				// if the last char is CR, don't copy, next loop may find LF
				if (this.cBuffer[this.sizeRead-1] == '\r')
				{
					// The CR is left out of sBuffer; if the next block starts with LF, the line
					// ends there.
					this.bHasTrailingCR = true;
					newlen--;
				}
				
				if (newlen > 0)
				{
					sNewline = new char[newlen];
					for (indx = 0; indx < newlen; indx++)
					{
						sNewline[indx] = this.cBuffer[indx + this.nStart];
					}
					if (this.sBuffer != null)
					{
						this.sBuffer = this.sBuffer + new string(sNewline);
					}
					else
					{
						this.sBuffer = new string(sNewline);
					}
				}
			}

            // The block is used up, so the positions reset and the next block is read; at end of
            // file whatever sBuffer holds, or null, is returned.
            this.sizeRead = 0;
            this.nStart = 0;
            this.sizeRead = this.sr.Read(this.cBuffer, 0, this.sizeBuffer);
            if (this.sizeRead == 0)
            {
                sLine = this.sBuffer;
                this.sBuffer = null;
                return sLine;
            }
            // Goes round once per 4096-character block until a line ends.
            goto readBlock;
        }
    }
}
#endregion
