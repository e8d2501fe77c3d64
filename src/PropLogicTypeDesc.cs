/*
 * Descriptor for PropLogicType that owns the static table of ten name/value pairs shared by every
 * instance. The table drives display names, validity checks and the index shown in the selection
 * list, each by a linear search for the first matching value.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
	public class PropLogicTypeDesc : clsPropertyDesc, ICloneable
	{
		/// <summary>
		/// Filled once by the static constructor, which assigns the stPropertySelection elements in
		/// place.
		/// </summary>
		private static stPropertySelection [] selects = new stPropertySelection[10];
		static PropLogicTypeDesc()
		{
				selects[0].sName = "Contains";
				selects[0].Value = enumLogicType.Contains;
				selects[1].sName = "BeginWith";
				selects[1].Value = enumLogicType.BeginWith;
				selects[2].sName = "EndWith";
				selects[2].Value = enumLogicType.EndWith;
				selects[3].sName = "Equal";
				selects[3].Value = enumLogicType.Equal;
				selects[4].sName = "Included";
				selects[4].Value = enumLogicType.Included;
				selects[5].sName = "Larger";
				selects[5].Value = enumLogicType.Larger;
				selects[6].sName = "LargerEqual";
				selects[6].Value = enumLogicType.LargerEqual;
				selects[7].sName = "NotEqual";
				selects[7].Value = enumLogicType.NotEqual;
				selects[8].sName = "Smaller";
				selects[8].Value = enumLogicType.Smaller;
				selects[9].sName = "SmallerEqual";
				selects[9].Value = enumLogicType.SmallerEqual;
				
		}
		public static string ToString(object v)
		{
			string rt = "";
			// A value that cannot be cast to enumLogicType, such as null, throws, and the
			// exception message becomes the returned text. A castable value absent from the table
			// returns an empty string.
			try
			{
				enumLogicType val = (enumLogicType)v;

				for(int i=0; i<selects.Length; i++)
				{
				    if((enumLogicType)selects[i].Value == val)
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
			objProperty = new PropLogicType();
		}
		public PropLogicTypeDesc() : base() { }
		public PropLogicTypeDesc(int idx, bool common, object sample):base(idx, common, sample){}
		/// <summary>
		/// True only for a non-null value found in the table; a failed cast is caught and gives
		/// false.
		/// </summary>
		public static bool IsValidValue(object x)
		{
			if(x == null) return false;
			bool rt = false;
			try
			{
				enumLogicType val = (enumLogicType)x;
				for(int i=0; i<selects.Length; i++)
				{
					if((enumLogicType)selects[i].Value == val)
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
			// An invalid core value becomes Contains, which is index 0.
			enumLogicType sel  = PropLogicType.ToLogicType(objProperty.getCoreValue());
			for(int i=0; i<selects.Length; i++)
			{
				if((enumLogicType)selects[i].Value == sel)
				{
					return i;
				}
			}
			return -1;
		}
		public override stPropertySelection[] GetSelectionList()
		{
			// Returns the shared static array itself, so changes to its elements reach every
			// instance.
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
