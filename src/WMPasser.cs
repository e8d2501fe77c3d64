/*
 * Keeps a map from integer message IDs to lists of IWMReceiver objects, adding each receiver at
 * most once per message.
 */
using System;
using System.Collections;

namespace CyvoLix
{
	public class WMPasser
	{
		protected Hashtable register = null;
		public WMPasser()
		{
		}
		public void RegisterMsg(int msg, IWMReceiver rcvr)
		{
			if(register == null)
			{
				register = new Hashtable();
			}
			ArrayList lst = register[msg] as ArrayList;
			if(lst == null)
			{
				lst = new ArrayList();
				register.Add(msg, lst);
			}
			if(!lst.Contains(rcvr))
			{
				lst.Add(rcvr);
			}
		}
		public ArrayList GetReceivers(int msg)
		{
			if(register != null)
			{
				// Returns the stored list itself, or null for an unregistered message, so changes
				// a caller makes to it alter the registration.
				return register[msg] as ArrayList;
			}
			return null;
		}
	}
}
