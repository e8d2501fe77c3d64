/*
 * Holds the mail server, account, password and timeout for a POP connection. It uses the same
 * short serialization keys as the FTP and SMTP parameter classes, and Clone copies the fields one
 * by one.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// Summary description for clsPOPParams.
	/// </summary>
	[Serializable]
	public class	clsPOPParams:ISerializable, ICloneable
	{
		public	string		POP = "";
		public	string		Account = "";
		public	string		Pass = "";
		public	int			Timeout = 60;	// engine timeout

		public	clsPOPParams()
		{
		}
		public bool DataOK
		{
			// True only when server, account and password are all non-empty.
			get{return POP.Length > 0 && Account.Length > 0 && Pass.Length>0;}
		}
		public		void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("h", POP);
			info.AddValue("u", Account);
			info.AddValue("p", Pass);
			info.AddValue("t", Timeout);
		}
		protected	clsPOPParams(SerializationInfo info, StreamingContext context)
		{
			POP = info.GetString("h");
			Account = info.GetString("u");
			Pass = info.GetString("p");
			// A missing t entry leaves Timeout at 60 instead of failing the load.
			try
			{
				Timeout = info.GetInt32("t");
			}
			catch
			{
				Timeout = 60;
			}
		}
		public	object	Clone()
		{
			clsPOPParams	param = new clsPOPParams();
			param.Account = Account;
			param.Pass = Pass;
			param.POP = POP;
			param.Timeout = Timeout;
			return param;
		}
	}
}
