namespace CyvoLix
{
	/// <summary>
	/// The designer's list of performer types. While the type manager dialog is open it is set
	/// as dlgReport, and performer types that fail to be created are reported into it.
	/// </summary>
	public class clsToolList
	{
		public static dlgtypeMan dlgReport = null;
	}
}
