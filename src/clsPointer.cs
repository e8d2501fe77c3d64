using System.Drawing;

namespace CyvoLix
{
	/// <summary>
	/// The arrow entry of the designer's tool list: selecting it adds no performer, it returns
	/// the mouse to selecting. It stands where a performer type would.
	/// </summary>
	public class clsPointer : Iepid
	{
		private static string sTypeName = "Pointer";
		private static string sDesc = "Select performers on the page.";
		private Image img = null;
		private string sName = "Pointer";
		private int nID = -1;

		public clsPointer()
		{
		}
		public string StaticTypeName
		{
			get { return sTypeName; }
			set { sTypeName = value; }
		}
		public string StaticCategory
		{
			get { return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, (ushort)0); }
		}
		public string StaticParentCategory
		{
			get { return ""; }
		}
		public string StaticDescription
		{
			get { return sDesc; }
			set { sDesc = value; }
		}
		/// <summary>
		/// An arrow drawn on first use unless an image was set.
		/// </summary>
		public Image ImageIcon
		{
			get
			{
				if(img == null)
				{
					Bitmap b = new Bitmap(16, 16);
					using(Graphics g = Graphics.FromImage(b))
					{
						Point[] pts = { new Point(3, 1), new Point(3, 14), new Point(6, 11), new Point(9, 15),
											new Point(11, 14), new Point(8, 10), new Point(12, 10) };
						g.FillPolygon(Brushes.White, pts);
						g.DrawPolygon(Pens.Black, pts);
					}
					img = b;
				}
				return img;
			}
			set { img = value; }
		}
		public string InstanceName
		{
			get { return sName; }
			set { sName = value; }
		}
		public int ID
		{
			get { return nID; }
			set { nID = value; }
		}
	}
}
