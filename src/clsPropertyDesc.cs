using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Describes one property of a performer: the value (objProperty), where it sits in the
	/// performer's list (Index), its flag bits (nAttributes) and how the property window edits it.
	/// The base edits the value as plain text; derived descriptors give a selection list or a
	/// dialog. clsInit makes the value object, the constructor gives it the sample value.
	/// </summary>
	[Serializable]
	public class clsPropertyDesc : ICloneable
	{
		/// <summary>
		/// Bits of nAttributes: 1 marks the Name property, 2 lets a property picker offer
		/// properties that are read-only at run time.
		/// </summary>
		public enum Attributes { UNIQUE = 1, MULTIVALUED = 2 };

		public clsProperty objProperty = null;
		public int Index = 0;
		public int nAttributes = 0;
		public bool bReadOnly = false;
		public bool bRuntimeReadOnly = false;
		public bool bDynamicReadOnly = false;
		protected bool bCommon = false;

		public clsPropertyDesc()
		{
			clsInit();
		}
		public clsPropertyDesc(int idx, bool common, object sample)
		{
			Index = idx;
			bCommon = common;
			clsInit();
			if(sample != null)
				objProperty.setProperty(sample);
		}
		protected virtual void clsInit()
		{
			objProperty = new clsProperty();
		}
		/// <summary>
		/// A copy of the same type whose value is a copy of this one's value.
		/// </summary>
		public virtual clsPropertyDesc Clone2()
		{
			clsPropertyDesc p = (clsPropertyDesc)MemberwiseClone();
			if(objProperty != null)
				p.objProperty = objProperty.Clone2();
			return p;
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		public virtual void SetOwner(IPerformer p)
		{
			if(objProperty != null)
				objProperty.owner = p;
		}
		/// <summary>
		/// Read-only in the property window: always, for this page's mode, or at run time.
		/// </summary>
		public bool getReadOnly()
		{
			return bReadOnly || bDynamicReadOnly || (clsAppGlobals.RunMode && bRuntimeReadOnly);
		}
		/// <summary>
		/// True when an action may not set the property while the project runs.
		/// </summary>
		public bool RunTimeReadOnly()
		{
			return bReadOnly || bRuntimeReadOnly;
		}
		public virtual bool allowInPlaceEditing()
		{
			return true;
		}
		public virtual bool useSelectionDialog()
		{
			return false;
		}
		public virtual bool showSelectionDialog(Form frmOwner, ref object retValue)
		{
			return false;
		}
		public virtual stPropertySelection[] GetSelectionList()
		{
			return null;
		}
		public virtual int SelectIndex()
		{
			return -1;
		}
		public virtual string ToDispString()
		{
			if(objProperty == null)
				return "";
			return objProperty.ToDispString();
		}
		/// <summary>
		/// Draws an icon at the left of the value cell and gives the width it took.
		/// </summary>
		public virtual int drawCellIcon(Graphics g, Rectangle rc)
		{
			return 0;
		}
		public virtual Bitmap getCellButtonImage()
		{
			return null;
		}
	}
}
