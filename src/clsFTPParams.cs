/*
 * Holds the host, user, password and timeout for an FTP connection. It serializes them under the
 * short keys h, u, p and t, and Clone copies them field by field.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// Summary description for clsFTPParams.
	/// </summary>
	[Serializable]
	public class	clsFTPParams:ISerializable, ICloneable
	{
		public	string		Host = "";
		public	string		User = "";
		public	string		Pass = "";
		public	int			Timeout = 60;	// engine timeout

		public	clsFTPParams()
		{
		}
		public bool DataOK
		{
			// True only when host, user and password are all non-empty; Timeout is not checked.
			get{return Host.Length > 0 && User.Length > 0 && Pass.Length>0;}
		}
		public		void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("h", Host);
			info.AddValue("u", User);
			info.AddValue("p", Pass);
			info.AddValue("t", Timeout);
		}
		protected	clsFTPParams(SerializationInfo info, StreamingContext context)
		{
			Host = info.GetString("h");
			User = info.GetString("u");
			Pass = info.GetString("p");
			// Data saved without the t key still loads, with Timeout falling back to 60.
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
			clsFTPParams	param = new clsFTPParams();
			param.Host = Host;
			param.Pass = Pass;
			param.User = User;
			param.Timeout = Timeout;
			return param;
		}
	}
}
