/*
 * Holds static helpers. FieldValueMatch compares two field values according to the column's OLE DB
 * type, and StringToBytes turns a string into two bytes per character.
 */
using System;
using System.Data.OleDb;

namespace CyvoLix
{
	public class UtilAccess
	{
		public UtilAccess()
		{
		}
		public static bool FieldValueMatch(OleDbType tp, object v1, object v2)
		{
			try
			{
				// Handle nulls
				if(v1 == null && v2 == null)
					return true;
				if(v1 == DBNull.Value && v2 == DBNull.Value)
					return true;
				if(v1 == null || v2 == null)
					return false;
				if(v1 == DBNull.Value || v2 == DBNull.Value)
					return false;

				if(EPField.IsBoolean(tp))
				{
					if(Convert.ToBoolean(v1) == Convert.ToBoolean(v2))
						return true;
				}
				else if(EPField.IsInteger(tp))
				{
					// Integer types compare as decimal, so 5 and "5" match. Any conversion error
					// is caught and yields false.
					if(Convert.ToDecimal(v1) == Convert.ToDecimal(v2))
						return true;
				}
				else if(EPField.IsNumber(tp))
				{
					if(Convert.ToDouble(v1) == Convert.ToDouble(v2))
						return true;
				}
				else if(EPField.IsDatetime(tp))
				{
					if(Convert.ToDateTime(v1) == Convert.ToDateTime(v2))
						return true;
				}
				else if(v1.ToString() == v2.ToString())
					return true;
			}
			catch
			{
			}
			return false;
		}
		public	static	byte[]	StringToBytes(string s)
		{
			short	wc;
			byte[]	bData = new byte[2*s.Length];
			int		j = 0;
			
			// Low byte first: "AB" becomes 0x41, 0x00, 0x42, 0x00.
			for(int i=0; i<s.Length; i++)
			{
				wc = (short)s[i];
				bData[j] = (byte)wc;
				bData[j+1] = (byte)(wc>>8);
				j+=2;
			}
			return bData;
		}
	}
}
