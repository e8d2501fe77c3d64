using System;

namespace CyvoLix
{
	/// <summary>
	/// Arguments for a rename of a page or control
	/// </summary>
	public class NameEventArgs : System.EventArgs
	{
		/// <summary>
		/// Tells which kind of object is being renamed, so the receiver knows whether page or ctrl
		/// is the one to use.
		/// </summary>
		public enumPerformerType type;
		public EPForm page = null;
		public IPerformer ctrl = null;
		public IPerformer other = null;
		public string sNewName = "";
		/// <summary>
		/// A handler sets this to true to refuse the new name.
		/// </summary>
		public bool bCancel = false;

		public NameEventArgs()
		{
		}
	}
}
