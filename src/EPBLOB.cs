/*
 * Turns text values from a data reader or from plain objects into byte arrays and holds one array
 * per column of a row. BLOBRow.GetBytes does the encoding, and both LoadData overloads go through
 * it.
 */
using System;

namespace CyvoLix
{
	/// <summary>
	///		Summary description for EPBLOB.
	/// </summary>
	public class EPBLOB
	{
		public byte[] bs = null;
		public EPBLOB() {
		}
	}
	public class BLOBRow {
		public EPBLOB[] row = null;
		public BLOBRow() {
		}
		public BLOBRow(int n) {
			row = new EPBLOB[n];
		}
		/// <summary>
		/// The row must first be sized with BLOBRow(n), because the parameterless constructor
		/// leaves row null.
		/// </summary>
		public void LoadData(System.Data.OleDb.OleDbDataReader dr,int i) {
			row[i] = new EPBLOB();
			row[i].bs = BLOBRow.GetBytes(dr,i);
			return;
		}
		public void LoadData(object v,int i) {
			row[i] = new EPBLOB();
            // A value that is not a string leaves bs null, as a null string does.
            string s = v as string;
			if (s != null) {
                row[i].bs = BLOBRow.GetBytes(s);
			}
		}
		static public byte[] GetBytes(string s) {
			byte[] bs = null;
			if (s != null) {
				bs = new byte[s.Length * 2];
				short sh;
				int k = 0;
				// Each char is written as two bytes, low byte first. For example, "AB" becomes 41
				// 00 42 00.
				for(int i =0; i < s.Length;i++) {
					sh = (short)s[i];
					bs[k] = (byte)sh;
					bs[k + 1] = (byte)(sh >> 8);
					k += 2;
				}
			}
			return bs;
		}
		static public byte[] GetBytes(System.Data.OleDb.OleDbDataReader dr,int fld) {
			string s;
			// A DBNull field gives null. Any other value is cast straight to string, so a
			// non-string column throws.
			if (dr[fld] != System.DBNull.Value) {
				s = (string)dr[fld];
				return BLOBRow.GetBytes(s);
			}
			return null;
		}
	}
}
