/*
 * Escapes and restores text so that a value can sit inside one field of delimited text. Encode
 * swaps carriage returns, line feeds and the chosen delimiter for fixed marker strings, and Decode
 * swaps them back. Delimiter returns the separator character itself. All members are static and
 * the constructor is private.
 */
using System;
using System.Data.OleDb;

namespace CyvoLix
{
	/// <summary>
	/// Summary description for DataTransferConvert.
	/// </summary>
	public class DataTransferConvert
	{
		private const string	ENC_COMMA	= "&!2C";
		private const string	ENC_TAB		= "&!09";
		private const string	ENC_LF		= "&!0A";
		private const string	ENC_CR		= "&!0D";

		private DataTransferConvert()
		{
		}
		/// <summary>
		/// Returns an empty separator for any delimiter value other than Comma or TAB.
		/// </summary>
		public static	string	Delimiter(enumSourceTextDelimiter delim)
		{
			switch(delim)
			{
				case enumSourceTextDelimiter.Comma:
					return ",";
				case enumSourceTextDelimiter.TAB:
					return "\t";
			}
			return "";
		}
		public static	string	Encode(enumSourceTextDelimiter delim, string data)
		{
			if(data == null)
				return "";
			// Line breaks are replaced for every delimiter, and only the delimiter's own character
			// is replaced on top. With Comma, "a,b\n" becomes a, then ENC_COMMA, then b, then
			// ENC_LF.
			data = data.Replace("\r", ENC_CR);
			data = data.Replace("\n", ENC_LF);
			switch(delim)
			{
				case enumSourceTextDelimiter.Comma:
					data = data.Replace(",", ENC_COMMA);
					break;
				case enumSourceTextDelimiter.TAB:
					data = data.Replace("\t", ENC_TAB);
					break;
			}
			return data;
		}
		public static	string	Decode(enumSourceTextDelimiter delim, string data)
		{
			if(data == null)
				return "";
			// Restores the same markers that Encode wrote for the same delimiter, so both sides
			// must pass the same enum value.
			data = data.Replace(ENC_CR, "\r");
			data = data.Replace(ENC_LF, "\n");
			switch(delim)
			{
				case enumSourceTextDelimiter.Comma:
					data = data.Replace(ENC_COMMA, ",");
					break;
				case enumSourceTextDelimiter.TAB:
					data = data.Replace(ENC_TAB, "\t");
					break;
			}
			return data;
		}
	}
}
