/*
 * Holds one licence record for a vendor and application, and moves it between memory, a
 * BinaryFormatter blob, a per-application .lic file handled through the native zwAPI3.dll calls,
 * and a LicData table in a password-protected OLE DB database. Every persisted form is written
 * through GetObjectData and read back through the protected serialization constructor. bsPrepared
 * caches the last blob that was produced or supplied. Registration runs PrepareReadData, which
 * fills the hardware and file identifiers, writes the file and reads it back. The instance
 * ReadObject validates a file against this record, CheckRecData rechecks it later, and
 * PrepareWriteData moves the file aside to unregister.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Data.OleDb;

namespace CyvoLix
{
	/// <summary>
	/// Being Serializable and ISerializable means BinaryFormatter writes through GetObjectData and
	/// reads through the protected constructor, so only the twelve keyed values listed there
	/// survive a round trip.
	/// </summary>
	[Serializable()]
	public class ObjectRec : ISerializable
	{
		/// <summary>
		/// Where callers check these zwAPI3.dll codes, 0 means success; the byte* overloads are
		/// called inside fixed blocks so the array cannot move during the call.
		/// </summary>
		[DllImport("zwAPI3.dll")]
		private static extern int GetPageItemCount(string pageName, ref ulong pul);

		[DllImport("zwAPI3.dll")]
		private static extern int GetPageActCount(string pageName, ref ulong pul);

		[DllImport("zwAPI3.dll")]
		private unsafe static extern int GetPagePerformerCount(string pageName, byte* performers, uint size, ulong ul);

		[DllImport("zwAPI3.dll")]
		private unsafe static extern int GetPagePerformersCount(string pageName, byte* performers, uint size);

		[DllImport("zwAPI3.dll")]
		private unsafe static extern int SetPagePerformerCount(string pageName, byte* performers, uint size, ulong ul);

		/// <summary>
		/// Only the volume serial number is used, through GetVolumeSerial; the name buffers are
		/// filled and ignored.
		/// </summary>
		[DllImport("kernel32.dll")]
		private static extern long GetVolumeInformation(
			string PathName,
			System.Text.StringBuilder VolumeNameBuffer,
			UInt32 VolumeNameSize,
			ref UInt32 VolumeSerialNumber,
			ref UInt32 MaximumComponentLength,
			ref UInt32 FileSystemFlags,
			System.Text.StringBuilder FileSystemNameBuffer,
			UInt32 FileSystemNameSize);

		// hardware N
		private UInt32 VolumeNumber = 0;
		// software N
		private UInt64 FileID = 0;
		// system data
		private int RequestID = 0;
		/// <summary>
		/// Set to REG, UNREG, LIC or NONE by the registration methods and SetData(int); CheckTime
		/// and StatusStr read it.
		/// </summary>
		private enumLicRegStatus Status = enumLicRegStatus.NONE;
		private bool bRoyaltyFree = true;
		private string ProductName = "";
		private string LicenseContact = "";
		/// <summary>
		/// A value of -1 or 0 makes CheckTime report false; -1 is also what a failed serialization
		/// or deserialization leaves.
		/// </summary>
		private int nDays = -1;
		/// <summary>
		/// DateTime.MaxValue, set by ResetLeft, marks that counting has not started yet.
		/// </summary>
		private DateTime lastRun = DateTime.Now;

		/// <summary>
		/// Cached serialized form of this record; the Data getter serializes only when it is null,
		/// so it returns whatever was last stored here.
		/// </summary>
		private byte[] bsPrepared = null;

		/// <summary>
		/// RegisterID, Reply and RegTime are not written by GetObjectData, so a deserialized copy
		/// has their initial values, with RegTime set to the time of deserialization.
		/// </summary>
		public int RegisterID = 0;
		private int VendorID = 8000;
		private int nAppID = 0; 
		private int SerialNumber = 0;

		public enumLicRegStatus Reply = enumLicRegStatus.NONE;
		public DateTime RegTime = System.DateTime.Now;

		/// <summary>
		/// Sets identity and display fields only; serial number, volume and file identifiers stay 0
		/// until PrepareReadData fills them.
		/// </summary>
		public ObjectRec(int nVendorID, int AppID, string sProd, string sContact)
		{
			VendorID = nVendorID;
			nAppID = AppID;
			ProductName = sProd;
		  LicenseContact = sContact;
		} 
		
		
		public ObjectRec()
		{
		}

		/// <summary>
		/// Returns true when the day count was started or changed, and false when licensed, when no
		/// days remain, or when less than a whole day has passed. Example: nDays 10 and lastRun 2.7
		/// days ago gives nd 2, because the cast truncates. nDays becomes 8 and lastRun becomes
		/// now, so the 0.7 day is not carried forward.
		/// </summary>
		public bool CheckTime()
		{
			if(Status == enumLicRegStatus.LIC)return false;
			if(nDays <= 0)return false;
			if(lastRun == DateTime.MaxValue)
			{
				lastRun = DateTime.Now;
				return true;
			}

			// True is still returned after zeroing, so the caller can act on the changed count.
			if(lastRun > DateTime.Now)
			{
				// Time has a problem, days should be 0
				nDays = 0;
			}
			else
			{
				TimeSpan d = new TimeSpan(DateTime.Now.Ticks - lastRun.Ticks);
				int nd = (int) d.TotalDays;
				if(nd == 0)return false;
				lastRun = DateTime.Now;
				nDays -= nd;
				// Clamped so Left never goes negative after a long gap, e.g. nDays 3 and nd 5
				// gives 0.
				if(nDays < 0)nDays = 0;
			}

			return true;
		}

		public int Left
		{
			get{return nDays;}
		}

		/// <summary>
		/// Stores a new count and marks the start as pending, so the next CheckTime only records
		/// the current time and consumes nothing.
		/// </summary>
		public void ResetLeft(int n)
		{
			nDays = n;
			lastRun = DateTime.MaxValue;
		}

		/// <summary>
		/// Serializes the current fields without touching bsPrepared and hands the bytes and their
		/// length to GetPagePerformersCount for sData; its code is returned unchanged.
		/// </summary>
		public unsafe int GetData(string sData)
		{
			int ret = 0;
			IFormatter formatter = new BinaryFormatter();
			Stream stream = new MemoryStream();
			formatter.Serialize(stream, this);
			stream.Close();
			byte[] bs = ((MemoryStream)stream).ToArray();
			uint size = (uint)bs.Length;
			fixed(byte* bp = &bs[0])
			{
				ret = GetPagePerformersCount(sData, bp, size);
			}

			return ret;
		}

		/// <summary>
		/// Any value other than 8341 sets NONE, even over a previous LIC.
		/// </summary>
		public void SetData(int data)
		{
			if(data == 8341)Status = enumLicRegStatus.LIC;
			else Status = enumLicRegStatus.NONE;
		}

		/// <summary>
		/// Replaces the cached blob without checking it; Data then returns these bytes as they are.
		/// </summary>
		public void SetData(byte[] bs)
		{
			bsPrepared = bs;
		}

		public UInt32 VID
		{
			get{return VolumeNumber;}
		}

		public UInt64 ComputerSig
		{
			get{return FileID;}
		}

		/// <summary>
		/// A value outside the enum, possible after deserializing an int, gives Unknown.
		/// </summary>
		public static string StatusString(enumLicRegStatus stt)
		{
			switch(stt)
			{
				case enumLicRegStatus.REG:
					return "Requesting Register";
				case enumLicRegStatus.UNREG:
					return "Requesting unregister";
				case enumLicRegStatus.LIC:
					return "Registered";
				case enumLicRegStatus.NONE:
					return "Not registered";
				default:
					return "Unknown";
			}
		}

		public string StatusStr
		{
			get{return StatusString(Status);}
		}

		public int AppID
		{
			get{return nAppID;}
		}

		public int RegID
		{
			get{return RequestID;}
		}

		public byte[] Data
		{
			get
			{
				if(bsPrepared == null)
				{
					IFormatter formatter = new BinaryFormatter();
					Stream stream = new MemoryStream();
					this.bsPrepared = null;
					formatter.Serialize(stream, this);
					stream.Close();
					bsPrepared = ((MemoryStream)stream).ToArray();
				}
				return this.bsPrepared;
			}
		}

		/// <summary>
		/// Adds a backslash only when the folder lacks one. Example: folder C:\Apps, VendorID 8000,
		/// AppID 5, SN 42 gives C:\Apps\8000_5_42.lic.
		/// </summary>
		public string AppRecData
		{
			get
			{
				string path;
            
				if(clsAppGlobals.sAppFolder[clsAppGlobals.sAppFolder.Length-1] == '\\')
				{
					path =  clsAppGlobals.sAppFolder + VendorID.ToString() + "_" + AppID.ToString() + "_" + SN.ToString() + ".lic";
				}
				else
				{
					path =  clsAppGlobals.sAppFolder + "\\" + VendorID.ToString() + "_" + AppID.ToString() + "_" + SN.ToString() + ".lic";
				}
        
				return path;
			}
		}

		/// <summary>
		/// PrepareWriteData moves the registration file to this path.
		/// </summary>
		public string AppRecData2
		{
			get
			{
				string path;
            
				if(clsAppGlobals.sAppFolder[clsAppGlobals.sAppFolder.Length-1] == '\\')
				{
					path =  clsAppGlobals.sAppFolder + VendorID.ToString() + "_" + AppID.ToString() + "_" + SN.ToString() + "_unreg.lic";
				}
				else
				{
					path =  clsAppGlobals.sAppFolder + "\\" + VendorID.ToString() + "_" + AppID.ToString() + "_" + SN.ToString() + "_unreg.lic";
				}
        
				return path;
			}
		}

		public string AppRecData3
		{
			get
			{
				return VendorID.ToString() + "_" + AppID.ToString() + "_" + SN.ToString() + "_rep.lic";
			}
		}

		/// <summary>
		/// Deletes the LicData row for this VendorID and AppID. Returns true once the command runs,
		/// even if no row matched. Returns false with sMsg set on an exception, or false with sMsg
		/// untouched when the file is missing.
		/// </summary>
		public bool GetData(string sData, ref string sMsg)
		{
			if(File.Exists(sData))
			{
				try
				{
					string sPass = "JET_DB_PASSWORD_PLACEHOLDER";
					string szConn = "Provider=Microsoft.Jet.OLEDB.4.0;Password=\"\";User ID=Admin;Data Source=";
					szConn += sData;
					szConn += ";Mode=ReadWrite";

					szConn += ";Jet OLEDB:Database Password=" + sPass;
					szConn += ";Jet OLEDB:Create System Database=False";
					szConn += ";Jet OLEDB:Don't Copy Locale on Compact=True";
					szConn += ";Jet OLEDB:Compact Without Replica Repair=False";
					szConn += ";Jet OLEDB:SFP=False";


					OleDbConnection conn = new OleDbConnection(szConn);
					conn.Open();

					string sql;
					sql = "DELETE FROM LicData WHERE VendorID=" + VendorID.ToString() + " AND AppID=" + AppID.ToString();
			
					OleDbCommand cmd = conn.CreateCommand();
					cmd.CommandText = sql;
					cmd.ExecuteNonQuery();

					conn.Close();
					return true;
				}
				catch(Exception e)
				{
					sMsg = e.Message;
				}
			}
			return false;
		}

		/// <summary>
		/// Loads the record stored for this VendorID and AppID, upgrading the schema first when
		/// needed. Returns null with sMsg set when no row exists, the stored record names another
		/// vendor or application, or an exception occurs. A row whose DataValue is null gives null
		/// with no message.
		/// </summary>
		public ObjectRec GetRec(string sData, ref string sMsg)
		{
			ObjectRec objRec = null;
			if(File.Exists(sData))
			{
				try
				{
					ObjectRec obj = null;
					string sPass = "JET_DB_PASSWORD_PLACEHOLDER";
					string szConn = "Provider=Microsoft.Jet.OLEDB.4.0;Password=\"\";User ID=Admin;Data Source=";
					szConn += sData;
					szConn += ";Mode=Read";

					szConn += ";Jet OLEDB:Database Password=" + sPass;
					szConn += ";Jet OLEDB:Create System Database=False";
					szConn += ";Jet OLEDB:Don't Copy Locale on Compact=True";
					szConn += ";Jet OLEDB:Compact Without Replica Repair=False";
					szConn += ";Jet OLEDB:SFP=False";

					OleDbConnection conn = new OleDbConnection(szConn);
					conn.Open();

					string sql;
					OleDbCommand cmd = conn.CreateCommand();

					sql = "SELECT DataValue FROM Config WHERE DataName='DBVersion'";
					cmd.CommandText = sql;
					double ver = Convert.ToDouble(cmd.ExecuteScalar());
					// Below version 2 there is no LicData table. The read connection is closed and
					// the read-only flag cleared so a read-write connection can open. The table
					// and its unique (VendorID, AppID) primary index are created and the version
					// set to 2.1. The flag is then restored and the read connection reopened.
					if(ver < 2)
					{
						conn.Close();
						FileInfo fi = new FileInfo(sData);
						bool bRO = (fi.Attributes & FileAttributes.ReadOnly) != 0;
						if(bRO)
						{
							fi.Attributes = fi.Attributes & ~FileAttributes.ReadOnly;
						}
						szConn = "Provider=Microsoft.Jet.OLEDB.4.0;Password=\"\";User ID=Admin;Data Source=";
						szConn += sData;
						szConn += ";Mode=ReadWrite";
						szConn += ";Jet OLEDB:Database Password=" + sPass;
						szConn += ";Jet OLEDB:Create System Database=False";
						szConn += ";Jet OLEDB:Don't Copy Locale on Compact=True";
						szConn += ";Jet OLEDB:Compact Without Replica Repair=False";
						szConn += ";Jet OLEDB:SFP=False";
						OleDbConnection conn1 = new OleDbConnection(szConn);
						conn1.Open();
						sql = "CREATE TABLE LicData (VendorID int Not Null,AppID int Not Null,[DataValue]  Memo   NULL,ObjCount int NULL)";
						OleDbCommand cmd1 = conn1.CreateCommand();
						cmd1.CommandText = sql;
						cmd1.ExecuteNonQuery();
						sql = "CREATE Unique Index Idx_LicData ON LicData (VendorID,AppID )  WITH PRIMARY";
						cmd1.CommandText = sql;
						cmd1.ExecuteNonQuery();

						sql = "UPDATE [Config] SET DataValue=2.1 WHERE DataName='DBVersion'";
						cmd1.CommandText = sql;
						cmd1.ExecuteNonQuery();
						conn1.Close();

						if(bRO)
						{
							fi.Attributes = fi.Attributes | FileAttributes.ReadOnly;
						}

						// cmd is bound to conn, so conn must be open again for the select below.
						conn.Open();
					}

					sql = "SELECT [DataValue] FROM [LicData] WHERE VendorID=" + VendorID.ToString() + " AND AppID=" + AppID.ToString();
					cmd.CommandText = sql;

					OleDbDataReader rd = cmd.ExecuteReader();
					if(rd.Read())
					{
						// The Memo column comes back as text and goes through
						// UtilAccess.StringToBytes before BinaryFormatter reads it.
						if(rd[0] != System.DBNull.Value)
						{
							string s = (string)rd[0];
							byte[] bs = UtilAccess.StringToBytes(s);
							MemoryStream stream = new MemoryStream(bs);
							IFormatter formatter = new BinaryFormatter();
							obj = (ObjectRec)formatter.Deserialize(stream);
							if(obj != null)
							{
								// Rejects a blob whose vendor or application differs from the
								// row's key columns.
								if(obj.VendorID != this.VendorID || obj.AppID != this.AppID)
								{
									obj = null;
									sMsg = "Invalid Application ID";
								}
							}
						}
					}
					else
					{
						sMsg = "License not set";
					}

					rd.Close();
					objRec = obj;
				}
				catch(Exception e)
				{
					sMsg = e.Message;
				}
			}
			return objRec;
		}

		/// <summary>
		/// Serializes this record into bsPrepared and stores it in LicData, creating the table
		/// first if DBVersion is below 2. Unlike GetRec, this runs on the same read-write
		/// connection and the read-only flag is not touched.
		/// </summary>
		public bool SetData(string sData, ref string sMsg)
		{
			if(File.Exists(sData))
			{
				try
				{
					IFormatter formatter = new BinaryFormatter();
					Stream stream = new MemoryStream();
					bsPrepared = null;
					formatter.Serialize(stream, this);
					stream.Close();
					bsPrepared = ((MemoryStream)stream).ToArray();

					string sPass = "JET_DB_PASSWORD_PLACEHOLDER";
					string szConn = "Provider=Microsoft.Jet.OLEDB.4.0;Password=\"\";User ID=Admin;Data Source=";
					szConn += sData;
					szConn += ";Mode=ReadWrite";

					szConn += ";Jet OLEDB:Database Password=" + sPass;
					szConn += ";Jet OLEDB:Create System Database=False";
					szConn += ";Jet OLEDB:Don't Copy Locale on Compact=True";
					szConn += ";Jet OLEDB:Compact Without Replica Repair=False";
					szConn += ";Jet OLEDB:SFP=False";

					OleDbConnection conn = new OleDbConnection(szConn);
					conn.Open();

					string sql;
					OleDbCommand cmd = conn.CreateCommand();

					sql = "SELECT DataValue FROM Config WHERE DataName='DBVersion'";
					cmd.CommandText = sql;
					double ver = Convert.ToDouble(cmd.ExecuteScalar());
					if(ver < 2)
					{
						sql = "CREATE TABLE LicData (VendorID int Not Null,AppID int Not Null,[DataValue]  Memo   NULL,ObjCount int NULL)";
						cmd.CommandText = sql;
						cmd.ExecuteNonQuery();
						sql = "CREATE Unique Index Idx_LicData ON LicData (VendorID,AppID )  WITH PRIMARY";
						cmd.CommandText = sql;
						cmd.ExecuteNonQuery();

						sql = "UPDATE [Config] SET DataValue=2.1 WHERE DataName='DBVersion'";
						cmd.CommandText = sql;
						cmd.ExecuteNonQuery();
					}

					sql = "SELECT AppID FROM LicData WHERE VendorID=" + VendorID.ToString() + " AND AppID=" + AppID.ToString();
					cmd.CommandText = sql;
					OleDbDataReader rd = cmd.ExecuteReader();
					// bNew is true when a row already exists, which selects UPDATE; otherwise a
					// row is inserted with ObjCount 0.
					bool bNew = false;
					if(rd.Read())
					{
						bNew = true;
					}
					rd.Close();

					if(bNew)
					{
						sql = "Update [LicData] SET [DataValue]=? Where VendorID=" + VendorID.ToString() + " AND AppID=" + AppID.ToString();
					}
					else
					{
						sql = "INSERT INTO [LicData] ([DataValue], VendorID,AppID, ObjCount) VALUES (?," + VendorID.ToString() + "," + AppID.ToString() + ",0)";
					}

					cmd.CommandText = sql;

					// OLE DB binds ? placeholders by position, so this one parameter fills
					// DataValue in either statement, as Binary with the blob's exact length.
					OleDbParameter param = cmd.CreateParameter();
					param.ParameterName = "DataValue";
					param.OleDbType = OleDbType.Binary;
					param.Value = bsPrepared;
					param.Size = bsPrepared.Length;
					cmd.Parameters.Add(param);
					cmd.ExecuteNonQuery();
					conn.Close();
					return true;
				}
				catch(Exception e)
				{
					sMsg = e.Message;
				}
			}
			return false;
		}

		/// <summary>
		/// Deserializes the 2048-byte buffer only when SetPagePerformerCount returns 0; otherwise
		/// that code comes back in nRet with a null object.
		/// </summary>
		public static unsafe ObjectRec ReadObject(string sData, out int nRet)
		{
			nRet = 0;
			ObjectRec obj = null;
			byte[] bs = new byte[2048];
			fixed(byte* ptr = &bs[0])
			{
				nRet = SetPagePerformerCount(sData, ptr, (uint)2048, 0);
			}
			if(nRet == 0)
			{
				// The whole 2048-byte buffer, unused tail included, becomes the new object's
				// bsPrepared.
				obj = ReadObject(bs, out nRet);
			}
			return obj;
		}

		/// <summary>
		/// On a deserialization failure the exception is reported, nRet becomes 8689 and null is
		/// returned; on success bs is kept as the cached blob.
		/// </summary>
		public static ObjectRec ReadObject(byte[] bs, out int nRet)
		{
			nRet = 0;
			ObjectRec obj = null;
			MemoryStream stream = new MemoryStream(bs);
			IFormatter formatter = new BinaryFormatter();
			try
			{
				obj = (ObjectRec)formatter.Deserialize(stream);
			}
			catch(Exception e)
			{
				clsAppGlobals.NotifyException(null, e);
				nRet = 8689;
			}
			finally
			{
				stream.Close();
			}
			if(nRet == 0)
			{
				obj.SetData(bs);
			}
			return obj;
		}

		/// <summary>
		/// Reads the record back and accepts it only if it matches this instance. The first
		/// mismatch decides the code: vendor 8665, SN 8666, request id 8667, AppID 8668, file id
		/// 8669. A missing registration file gives 8670, and a GetPageItemCount value different
		/// from FileID gives 8671.
		/// </summary>
		public unsafe int ReadObject(string sData)
		{
			int ret = 0;
			byte[] bs = new byte[2048];
			fixed(byte* ptr = &bs[0])
			{
				ret = SetPagePerformerCount(sData, ptr, (uint)2048, 0);
			}
			if(ret == 0)
			{
				
				MemoryStream stream = new MemoryStream(bs);
				IFormatter formatter = new BinaryFormatter();
				try
				{
					ObjectRec obj = (ObjectRec)formatter.Deserialize(stream);

					if(obj.OwnerID != OwnerID)
					{
						ret = 8665;
					}
					else if(obj.SN != SN)
					{
						ret = 8666;
					}
					else if(obj.RegID != RegID)
					{
						ret = 8667;
					}
					else if(obj.AppID != nAppID)
					{
						ret = 8668;
					}
					else if(obj.FileID != FileID)
					{
						ret = 8669;
					}
					else
					{
						string sData2 = this.AppRecData;
						if(false == File.Exists(sData2))
						{
							ret = 8670;
						}
						else
						{
							ulong ul;
							ul = 0;
							// A non-zero code from GetPageItemCount is returned as is.
							ret = GetPageItemCount(sData2, ref ul);
							if(ret == 0)
							{
								if(ul != this.FileID)
								{
									ret = 8671;
								}
							}
						}
					}
				}
				catch(Exception e)
				{
					// A read failure, or a blob that is not an ObjectRec, gives 8664.
					clsAppGlobals.NotifyException(this, e);
					ret = 8664;
				}
				finally
				{
					stream.Close();
				}
			}
			// Only a full match marks this instance licensed and refreshes bsPrepared with the LIC
			// status.
			if(ret == 0)
			{
				Status = enumLicRegStatus.LIC;
				IFormatter formatter = new BinaryFormatter();
				Stream stream = new MemoryStream();
				formatter.Serialize(stream, this);
				stream.Close();
				bsPrepared = ((MemoryStream)stream).ToArray();
			}
			return ret;
		}

		/// <summary>
		/// Starts registration with status REG, a random RequestID, the given serial number, the
		/// drive's volume serial and a file identifier from GetPageActCount. The blob is written
		/// with GetPagePerformerCount and the file made read-only. It is then read back through the
		/// static ReadObject, whose object is discarded so only its code is returned.
		/// </summary>
		public unsafe int PrepareReadData(int nSN)
		{
			int ret = 0;
			Status = enumLicRegStatus.REG;
			Random rnd = new Random();
			RequestID = rnd.Next();
			SerialNumber = nSN;
			string sData = AppRecData;

			// The path's first character is the drive letter, e.g. C from C:\Apps\8000_5_42.lic; a
			// serial of 0 gives 8654.
			VolumeNumber = GetVolumeSerial(sData.Substring(0, 1));
			if(VolumeNumber == 0)
			{
				ret = 8654;
			}
			else
			{
				ulong ul = 0;
				ret = GetPageActCount(sData, ref ul);
				if(ret == 0)
				{
					IFormatter formatter = new BinaryFormatter();
					Stream stream = new MemoryStream();
					bsPrepared = null;
					// FileID must be set before serializing so the written blob carries it for the
					// later checks in ReadObject and CheckRecData.
					FileID = ul;
					formatter.Serialize(stream, this);
					stream.Close();
					bsPrepared = ((MemoryStream)stream).ToArray();
					uint size = (uint)bsPrepared.Length;
					fixed(byte* bp = &bsPrepared[0])
					{
						ret = GetPagePerformerCount(sData, bp, size, FileID);
					}

					if(ret == 0)
					{
						FileInfo fi = new FileInfo(sData);
						fi.Attributes |= FileAttributes.ReadOnly;

						ReadObject(sData, out ret);
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Writes a record with status UNREG under the current FileID and moves the registration
		/// file to the AppRecData2 path. If GetPageActCount on the original path then returns
		/// non-zero, a further record with status NONE is written using the identifier it returned.
		/// </summary>
		public unsafe int PrepareWriteData()
		{
			int ret = 0;
			Status = enumLicRegStatus.UNREG;
			string sData = AppRecData;
			// Must write to original field
			IFormatter formatter = new BinaryFormatter();
			Stream stream = new MemoryStream();
			this.bsPrepared = null;
			formatter.Serialize(stream, this);
			stream.Close();
			bsPrepared = ((MemoryStream)stream).ToArray();
			uint size = (uint)bsPrepared.Length;
			fixed(byte* bp  = &bsPrepared[0])
			{
				// We needn't read again
				ret = GetPagePerformerCount(sData, bp, size, FileID);
				if(ret == 8661)
				{
					// if it is not registered
					ret = 0;
				}
			}
			if(ret == 0)
			{
				// A failed delete sets 8671, but the move is still attempted, and a move failure
				// replaces the code with 8672.
				string sData2 = AppRecData2;
				if(File.Exists(sData2))
				{
					// if it exists we should delete it first
					try
					{
						File.Delete(sData2);
					}
					catch
					{
						ret = 8671;
					}
				}
				try
				{
					FileInfo fi = new FileInfo(sData);
					fi.MoveTo(sData2);
				}
				catch
				{
					ret = 8672;
				}
			}

			if(ret == 0)
			{
				ulong ul;
				ul = 0;
				ret = GetPageActCount(sData, ref ul);
				if(ret != 0)
				{
					Status = enumLicRegStatus.NONE;
					formatter = new BinaryFormatter();
					stream = new MemoryStream();
					this.bsPrepared = null;
					formatter.Serialize(stream, this);
					stream.Close();
					bsPrepared = ((MemoryStream)stream).ToArray();
					size = (uint)bsPrepared.Length;
					fixed(byte* bp  = &bsPrepared[0])
					{
						ret = GetPagePerformerCount(sData, bp, size, ul);
						if(ret == 8661)
						{
							// if it is not registered
							ret = 0;
						}
					}
				}
			}
			return ret;
		}

		public int SN
		{
			get
			{
				return SerialNumber;
			}
		}

		public override string ToString()
		{
			return ProductName;
		}

		public string Contact
		{
			get
			{
				return LicenseContact;
			}
		}

		public enumLicRegStatus RegStatus
		{
			get
			{
				return Status;
			}
		}

		public bool RoyaltyFree
		{
			get
			{
				return bRoyaltyFree;
			}
		}

		/// <summary>
		/// Appends :\ to form a root such as C:\ and returns the volume serial; the API's own
		/// return value is ignored, and serNum starts at 0, which callers treat as failure.
		/// </summary>
		private static UInt32 GetVolumeSerial(string strDriveLetter)
		{
			UInt32  serNum = 0;
			UInt32  maxCompLen = 0;
			System.Text.StringBuilder volName = new  System.Text.StringBuilder(256);
			UInt32  sysFlags = 0;
			System.Text.StringBuilder sysName = new System.Text.StringBuilder(256);
			strDriveLetter += ":\\";

			//  Use the GetVolumeInformation function to get the volume information.
			GetVolumeInformation(strDriveLetter,
				volName,
				(UInt32)volName.Capacity,
				ref serNum,
				ref maxCompLen,
				ref sysFlags,
				sysName,
				(UInt32)sysName.Capacity);
			return serNum;
		}

		// ISerializable
		public void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			// The one-letter keys must match those read in the protected constructor; Status is
			// stored as an int.
			try
			{
				info.AddValue("V", VendorID);
				info.AddValue("S", SerialNumber);
				info.AddValue("N", VolumeNumber);
				info.AddValue("F", FileID);
				info.AddValue("R", RequestID);
				info.AddValue("T", (int)Status);
				info.AddValue("Y", this.bRoyaltyFree);
				info.AddValue("A", this.nAppID);
				info.AddValue("P", this.ProductName);
				info.AddValue("L", this.LicenseContact);
				info.AddValue("D", this.nDays);
				info.AddValue("U", this.lastRun);
			}
			catch
			{
				// A failure while adding values sets nDays to -1 on this live instance.
				nDays = -1;
			}
		}

		/// <summary>
		/// If a key is missing or has the wrong type, values read before it are kept, the rest keep
		/// their initial values, and nDays becomes -1, so CheckTime reports false.
		/// </summary>
		protected ObjectRec(SerializationInfo info, StreamingContext context)
		{
			try
			{
				this.VendorID = info.GetInt32("V");
				this.SerialNumber = info.GetInt32("S");
				this.VolumeNumber = info.GetUInt32("N");
				this.FileID = info.GetUInt64("F");
				this.RequestID = info.GetInt32("R");
				this.Status = (enumLicRegStatus)info.GetInt32("T");
				bRoyaltyFree = info.GetBoolean("Y");
				this.nAppID = info.GetInt32("A");
				this.ProductName = info.GetString("P");
				this.LicenseContact = info.GetString("L");
				this.nDays = info.GetInt32("D");
				this.lastRun = info.GetDateTime("U");
			}
			catch
			{
				nDays = -1;
			}
		}

		public int OwnerID
		{
			get{return VendorID;}
		}

		/// <summary>
		/// Rechecks an existing registration file. A missing file gives 8651, a non-zero
		/// GetPageItemCount code is returned as is, a file identifier different from FileID gives
		/// 8652, and a drive serial different from VolumeNumber gives 8653. Returns true only when
		/// both match, and keeps the code for CheckResult.
		/// </summary>
		public bool CheckRecData(out int nRet)
		{
			bool retV = false;
			nRet = 0;
			string sData = AppRecData;
			if(File.Exists(sData))
			{
				ulong ul;
				ul = 0;
				nRet = GetPageItemCount(sData, ref ul);
				if(nRet == 0)
				{
					if(this.FileID == ul)
					{
						UInt32 u = GetVolumeSerial(sData.Substring(0, 1));
						if(u == this.VolumeNumber)retV = true;
						else
						{
							nRet = 8653;
						}
					}
					else
					{
						nRet = 8652;
					}
				}
			}
			else
			{
				nRet = 8651;
			}
			nResult = nRet;
			return retV;
		}

		/// <summary>
		/// Last code from CheckRecData; 0 before any check.
		/// </summary>
		public int CheckResult
		{
			get{return nResult;}
		}

		private int nResult = 0;
	}
}
