/*
 * Describes one language for list display: an ID, a code, a name and an optional flag image, shown
 * as "Name - Code". The image can be turned into PNG bytes and rebuilt from them, so it can be
 * stored as a byte array.
 */
using System;
using System.IO; 
using System.Windows.Forms;
using System.Drawing;

namespace CyvoLix
{
	//******************************************
	//Language 
	//******************************************
	public class clsLanguage:EPListItemImage
	{
		public int LangID = 1;
		public string LangCode = "ENG";
		public string LangName = "English";
		public Image LangImg = null;
		public clsLanguage() : base() { }

		#region overrides
		public override string ToString()
		{
			return LangName + " - " + LangCode;
		}
		#endregion

		#region image serialization
		public byte[] ImageBytes
		{
			get
			{
				byte[] bytes = null;
				bool bOK = false;
				// Returns null when there is no image or when saving fails; save errors go to the
				// exception notifier.
				if(LangImg != null)
				{
					MemoryStream bformCombine = new MemoryStream();
					try
					{
						LangImg.Save(bformCombine, System.Drawing.Imaging.ImageFormat.Png);
						bOK = true;
					}
					catch(Exception ex)
					{
						clsAppGlobals.NotifyException(this, ex);
					}
					finally
					{
						bformCombine.Close();
					}
					if(bOK)
					{
						bytes = bformCombine.ToArray();
					}
				}
				return bytes;
			}
		}

		public static Image ParseImage(byte[] bs)
		{
			Image img = null;
			if(bs != null)
			{
				MemoryStream bformCombine = new MemoryStream(bs);
				try
				{
					using(Image loaded = Image.FromStream(bformCombine))
					{
						// Copying into a new Bitmap frees the result from the memory stream, which
						// Image.FromStream needs kept open for the image's lifetime, so the copy
						// stays usable after the stream is closed below.
						img = new Bitmap(loaded);
					}
				}
				catch(Exception ex)
				{
					clsAppGlobals.NotifyException(null, ex);
				}
				finally
				{
					bformCombine.Close();
				}
			}
			return img;
		}
		public void LoadImage(byte[] bs)
		{
			LangImg = ParseImage(bs);
		}
		#endregion

		#region interface EPListItemImage
		///<summary>ListItem interface</summary>
		///
		public string Text
		{ get { return ToString(); } }
		public Image image { get { return LangImg; } }
		#endregion	
		

	}//end of class language
}//end of namespace CyvoLix
