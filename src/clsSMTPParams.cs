/*
 * Holds the mail server, sender, recipient and timeout for sending over SMTP. It uses custom
 * serialization under short keys, and Clone copies the fields one by one.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// Summary description for clsSMTPParams.
	/// </summary>
	[Serializable]
	public class	clsSMTPParams:ISerializable, ICloneable
	{
		public	string		SMTP = "";
		public	string		From = "";
		public	string		To = "";
		public	int			Timeout = 60;	// engine timeout

		public	clsSMTPParams()
		{
		}
		public bool DataOK
		{
			// True only when server, sender and recipient are all non-empty.
			get{return SMTP.Length > 0 && From.Length > 0 && To.Length>0;}
		}
		public		void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The keys are shared with the other parameter classes, so From is stored under u and
			// To under p.
			info.AddValue("h", SMTP);
			info.AddValue("u", From);
			info.AddValue("p", To);
			info.AddValue("t", Timeout);
		}
		protected	clsSMTPParams(SerializationInfo info, StreamingContext context)
		{
			SMTP = info.GetString("h");
			From = info.GetString("u");
			To = info.GetString("p");
			// A missing t entry leaves Timeout at 60.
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
			clsSMTPParams	param = new clsSMTPParams();
			param.From = From;
			param.SMTP = SMTP;
			param.To = To;
			param.Timeout = Timeout;
			return param;
		}
	}
}
