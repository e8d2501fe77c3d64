/*
 * Descriptor for PropMessageBoxButtons built around a static table of six MessageBoxButtons values
 * and their names. The table supplies the selection list, the display name for a value, membership
 * checks and the selected index, each by searching for the first entry whose value matches.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
	public class PropMessageBoxButtonsDesc : clsPropertyDesc, ICloneable
	{
		private static stPropertySelection [] selects = new stPropertySelection[6];
		static PropMessageBoxButtonsDesc()
		{
				selects[0].sName = "OK";
				selects[0].Value = System.Windows.Forms.MessageBoxButtons.OK;
				selects[1].sName = "AbortRetryIgnore";
				selects[1].Value = System.Windows.Forms.MessageBoxButtons.AbortRetryIgnore;
				selects[2].sName = "OKCancel";
				selects[2].Value = System.Windows.Forms.MessageBoxButtons.OKCancel;
				selects[3].sName = "RetryCancel";
				selects[3].Value = System.Windows.Forms.MessageBoxButtons.RetryCancel;
				selects[4].sName = "YesNo";
				selects[4].Value = System.Windows.Forms.MessageBoxButtons.YesNo;
				selects[5].sName = "YesNoCancel";
				selects[5].Value = System.Windows.Forms.MessageBoxButtons.YesNoCancel;
				
		}
		/// <summary>
		/// A failed cast, including from null, returns the exception message as text. A valid enum
		/// value missing from the table returns an empty string.
		/// </summary>
		public static string ToString(object v)
		{
			string rt = "";
			try
			{
				System.Windows.Forms.MessageBoxButtons val = (System.Windows.Forms.MessageBoxButtons)v;

				for(int i=0; i<selects.Length; i++)
				{
				    if((System.Windows.Forms.MessageBoxButtons)selects[i].Value == val)
					{
						rt = selects[i].sName;
						break;
					}
				}
			}
			catch(Exception ex)
			{
				rt = ex.Message;
			}
			return rt;
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		protected override void clsInit() 
		{
			objProperty = new PropMessageBoxButtons();
		}
		public PropMessageBoxButtonsDesc() : base() { }
		public PropMessageBoxButtonsDesc(int idx, bool common, object sample):base(idx, common, sample){}
		/// <summary>
		/// For example, a boxed MessageBoxButtons.YesNo is valid, while a string fails the cast and
		/// gives false.
		/// </summary>
		public static bool IsValidValue(object x)
		{
			if(x == null) return false;
			bool rt = false;
			try
			{
				System.Windows.Forms.MessageBoxButtons val = (System.Windows.Forms.MessageBoxButtons)x;
				for(int i=0; i<selects.Length; i++)
				{
					if((System.Windows.Forms.MessageBoxButtons)selects[i].Value == val)
					{
						rt = true;
						break;
					}
				}
			}
			catch{}
			return rt;
		}
		public override int SelectIndex()
		{
			// Invalid core values become OK, so they select index 0.
			System.Windows.Forms.MessageBoxButtons sel  = PropMessageBoxButtons.ToMessageBoxButtons(objProperty.getCoreValue());
			for(int i=0; i<selects.Length; i++)
			{
				if((System.Windows.Forms.MessageBoxButtons)selects[i].Value == sel)
				{
					return i;
				}
			}
			return -1;
		}
		public override stPropertySelection[] GetSelectionList()
		{
			// The same static array is shared by all instances.
			return selects;
		}
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override string ToDispString()
		{
			return ToString(objProperty.getCoreValue());
		}
	}
}
