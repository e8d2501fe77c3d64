/*
 * Pairs a page ID, fixed at construction, with a form reference that can be replaced later through
 * Page.
 */
namespace CyvoLix
{
	/// <summary>
	/// Summary description for clsPageBuffer.
	/// </summary>
	public class clsPageBuffer
	{
		int nPageID=0;
		EPForm	page=null;
		public clsPageBuffer(int pID, EPForm p)
		{
			page=p; nPageID=pID;
		}
		public int PageID
		{
			get { return nPageID;}
		}
		public EPForm Page{
			set { page=value;}
			get { return page;}
		}
	}
}
