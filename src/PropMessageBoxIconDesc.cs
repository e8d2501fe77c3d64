/*
 * Descriptor for PropMessageBoxIcon with a static table of nine named entries that map onto only
 * five distinct MessageBoxIcon values. The enum gives Asterisk and Information, Hand, Stop and
 * Error, and Exclamation and Warning the same values. Lookups take the first matching entry, so
 * the later alias entries can be picked from the list but never come back as the display name or
 * selected index.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
	public class PropMessageBoxIconDesc : clsPropertyDesc, ICloneable
	{
		private static stPropertySelection [] selects = new stPropertySelection[9];
		static PropMessageBoxIconDesc()
		{
				selects[0].sName = "None";
				selects[0].Value = System.Windows.Forms.MessageBoxIcon.None;
				selects[1].sName = "Asterisk/Information";
				selects[1].Value = System.Windows.Forms.MessageBoxIcon.Information;
				// Error is listed first here, at index 2, so Hand at 4 and Stop at 7 resolve back
				// to this entry.
				selects[2].sName = "Error/Stop/Hand";
				selects[2].Value = System.Windows.Forms.MessageBoxIcon.Error;
				selects[3].sName = "Exclamation/Warning";
				selects[3].Value = System.Windows.Forms.MessageBoxIcon.Warning;
				selects[4].sName = "Hand";
				selects[4].Value = System.Windows.Forms.MessageBoxIcon.Error;
				selects[5].sName = "Information";
				selects[5].Value = System.Windows.Forms.MessageBoxIcon.Information;
				selects[6].sName = "Question";
				selects[6].Value = System.Windows.Forms.MessageBoxIcon.Question;
				selects[7].sName = "Stop";
				selects[7].Value = System.Windows.Forms.MessageBoxIcon.Error;
				selects[8].sName = "Warning";
				selects[8].Value = System.Windows.Forms.MessageBoxIcon.Warning;
				
		}
		/// <summary>
		/// Example: MessageBoxIcon.Stop equals Error, so it displays as "Error/Stop/Hand". A failed
		/// cast returns the exception message.
		/// </summary>
		public static string ToString(object v)
		{
			string rt = "";
			try
			{
				System.Windows.Forms.MessageBoxIcon val = (System.Windows.Forms.MessageBoxIcon)v;

				for(int i=0; i<selects.Length; i++)
				{
				    if((System.Windows.Forms.MessageBoxIcon)selects[i].Value == val)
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
			objProperty = new PropMessageBoxIcon();
		}
		public PropMessageBoxIconDesc() : base() { }
		public PropMessageBoxIconDesc(int idx, bool common, object sample):base(idx, common, sample){}
		/// <summary>
		/// True only for a non-null value that casts to MessageBoxIcon and matches an entry; a
		/// failed cast is caught and gives false.
		/// </summary>
		public static bool IsValidValue(object x)
		{
			if(x == null) return false;
			bool rt = false;
			try
			{
				System.Windows.Forms.MessageBoxIcon val = (System.Windows.Forms.MessageBoxIcon)x;
				for(int i=0; i<selects.Length; i++)
				{
					if((System.Windows.Forms.MessageBoxIcon)selects[i].Value == val)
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
			// Picking "Warning" at index 8 comes back as index 3. Invalid values become None at
			// index 0.
			System.Windows.Forms.MessageBoxIcon sel  = PropMessageBoxIcon.ToMessageBoxIcon(objProperty.getCoreValue());
			for(int i=0; i<selects.Length; i++)
			{
				if((System.Windows.Forms.MessageBoxIcon)selects[i].Value == sel)
				{
					return i;
				}
			}
			return -1;
		}
		public override stPropertySelection[] GetSelectionList()
		{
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
