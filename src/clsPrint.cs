/*
 * Prints a text file line by line through a PrintDocument. PrintText opens the file into the
 * shared streamToPrint field and picks the font (Arial 10 when none is given) before calling
 * Print, because pd_PrintPage reads both fields for every page. The stream is closed afterwards
 * even if printing throws.
 */
using System.Drawing.Printing;
using System.IO;
using System.Drawing;

namespace CyvoLix
{
	/// <summary>
	/// Summary description for clsPrint.
	/// </summary>
	public class clsPrint
	{
		protected Font printFont;
		protected StreamReader streamToPrint;
		
		public clsPrint()
		{
		}

		public void PrintText( string textFile, Font f )
		{
			streamToPrint = new StreamReader(textFile);
			try
			{
				if( f == null )
					printFont = new Font("Arial", 10);
				else
					printFont = f;
				PrintDocument pd = new PrintDocument();
				pd.PrintPage += new PrintPageEventHandler(this.pd_PrintPage);
				pd.Print();
			}
			finally
			{
				streamToPrint.Close();
			}
		}

		private void pd_PrintPage(object sender, PrintPageEventArgs ev)
		{
			float linesPerPage = 0.0F;
			float yPos = 0.0F;
			int counter = 0;
			float leftMargin = ev.MarginBounds.Left;
			float topMargin = ev.MarginBounds.Top;
			string line =null;

			// Calculate the number of lines per page.
			linesPerPage = ev.MarginBounds.Height/printFont.GetHeight(ev.Graphics);
			// The count is tested before ReadLine, so a full page stops without using up the next
			// line. Example: margin height 1000 with font height 16 gives 62.5, so rows 0 through
			// 62 are drawn.
			while (	(counter < linesPerPage) && ((line=streamToPrint.ReadLine()) != null ) )
			{
				yPos = topMargin + (counter * printFont.GetHeight(ev.Graphics));
				ev.Graphics.DrawString(line, printFont, Brushes.Black, 
					leftMargin, yPos, new StringFormat());
				counter++;
			}

			// line is still non-null when the page filled up before ReadLine returned null, and
			// that asks for another page.
			if (line != null)
				ev.HasMorePages = true;
			else
				ev.HasMorePages = false;
		}
	}
}
