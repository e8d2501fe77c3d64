/*
 * Descriptor for PropKeyTest, edited through a selection dialog rather than in place. KeyDesc
 * pairs a Keys value with a name and number for display in a list.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
	public class PropKeyTestDesc : clsPropertyDesc, ICloneable
	{
		protected override void clsInit() 
		{
			objProperty = new PropKeyTest();
		}
		public PropKeyTestDesc() : base() { }
		public PropKeyTestDesc(int idx, bool common, object sample):base(idx, common, sample){}
		
		object ICloneable.Clone()
		{
			return Clone2();
		}
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override bool useSelectionDialog()
		{
			return true;
		}
		public override bool showSelectionDialog(Form frmOwner, ref object retValue)
		{
			return true;
		}
	}
	public class KeyDesc
	{
		public Keys Key = Keys.A;
		public string KeyName = "A";
		public int Value = 65;
		public KeyDesc(Keys key, string name, int v)
		{
			Key = key;
			KeyName = name;
			Value = v;
		}
		public override string ToString()
		{
			// Right-aligns Value in eight characters, so 65 becomes "      65 - A". A value wider
			// than eight characters keeps only its last eight.
			string sName= "       ";
			sName+= Value.ToString();
			return sName.Substring(sName.Length -8) + " - " + KeyName ;
		}
	}
}
