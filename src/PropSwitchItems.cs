/*
 * Models a list of condition and action pairs and exposes it as an editable property. A SwitchItem
 * pairs an optional BoolValue condition with an optional clsAction, and it counts as selected when
 * it has no condition or its condition is true. SwitchItemList is an ArrayList of these items with
 * its own serialization. PropSwitchItems holds the list as its value, and PropSwitchItemsDesc
 * hands the list to a dialog and stores the list it returns.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace CyvoLix
{
	#region ISerializable Members
	[Serializable()]
	#endregion
	public class SwitchItem : System.Runtime.Serialization.ISerializable ,ICloneable  {
		public clsAction Action = null;
		public BoolValue Conditions = null;
		public SwitchItem() {
		}
		/// <summary>
		/// An item without a condition counts as always selected.
		/// </summary>
		public bool Selected {
			get {
				if (Conditions == null) return true;
				return Conditions.Value; 
			}
		}
		#region ISerializable Members
		/// <summary>
		/// Presence flags "ba" and "bc" are written before each member, so a null Action or
		/// Conditions survives a round trip. The constructor reads a member only when its flag is
		/// true.
		/// </summary>
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			if (Action != null) {
				info.AddValue("ba",true);
				info.AddValue("a", Action, typeof(clsAction));
			} else {
				info.AddValue("ba",false); 
			}
			if (Conditions != null) {
				info.AddValue("bc",true);
				info.AddValue("c", Conditions, typeof(CyvoLix.BoolValue));
			} else {
				info.AddValue("bc",false);
			}

		}
		protected SwitchItem(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			if (info.GetBoolean("ba")) Action = (clsAction) info.GetValue("a",typeof(clsAction));
			if (info.GetBoolean("bc")) Conditions = (BoolValue) info.GetValue("c",typeof(CyvoLix.BoolValue));
		}
		#endregion
		/// <summary>
		/// The action and condition are cloned, so the copy shares no objects with this item.
		/// </summary>
		public object Clone() {
			SwitchItem s = new SwitchItem();
			if (Action != null) s.Action = (clsAction) ((ICloneable) Action).Clone();
			if (Conditions != null) s.Conditions = (BoolValue) Conditions.Clone();
			return s;
		}
		/// <summary>
		/// Formats as condition, colon, then action. Without a condition the text starts with the
		/// colon, followed by the action name.
		/// </summary>
		public override string ToString() {
			string s = "";
			if (Conditions != null) {
				s += Conditions.ToString() + ":";
			} else {
				s += ":";
			}
			if (Action != null) s += Action.ToString();
			return s;
		}
		public string ActionName {
			get {
				if (Action != null) return Action.ToString();
				return "";
			}
		}
		public string ConditionString {
			get {
				if (Conditions != null) return Conditions.ToString();
				return "";
			}
		}
	}


	[Serializable()]
	public class SwitchItemList : System.Collections.ArrayList, System.Runtime.Serialization.ISerializable ,ICloneable  {
		public SwitchItemList() {
		}
		/// <summary>
		/// Returns null for an index outside the list instead of throwing.
		/// </summary>
		public CyvoLix.SwitchItem GetItem(int i) {
			if (i>=0 && i<this.Count) {
				return (CyvoLix.SwitchItem) this[i];
			}
			return null;
		}

		#region ISerializable Members
		/// <summary>
		/// Stores the count under "n" and each item under "i" plus its index. For example, two
		/// items give "n" = 2, "i0" and "i1", and the constructor reads them back in that order.
		/// </summary>
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			int c = this.Count;
			info.AddValue("n",c);
			for (int i=0; i<c; i++) {
				info.AddValue("i" + i.ToString(), this.GetItem(i), typeof(CyvoLix.SwitchItem));
			}
		}
		protected SwitchItemList(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			int n = info.GetInt32("n");
			for (int i=0; i<n; i++) {
				CyvoLix.SwitchItem s = (CyvoLix.SwitchItem) info.GetValue("i" + i.ToString(), typeof(CyvoLix.SwitchItem));
				this.Add(s);
			}
		}
		#endregion

		/// <summary>
		/// The new list holds the same SwitchItem objects as this one, not copies of them.
		/// </summary>
		public override object Clone() {
			SwitchItemList o = new SwitchItemList();
			int n = this.Count;
			for (int i=0; i<n; i++) o.Add(this[i]);
			return o;
		}
	}

	#region ISerializable Members
	[Serializable()]
	#endregion
	public class PropSwitchItems : clsProperty, System.Runtime.Serialization.ISerializable ,ICloneable  {
		public static SwitchItemList ToSwitchItemList(object p) {
			if (p==null) return new SwitchItemList();
			if (p is SwitchItemList) return (SwitchItemList) p;
			return new SwitchItemList();
		}
		public PropSwitchItems() {
			oValue = new SwitchItemList();
		}
		public PropSwitchItems(object p) {
			oValue = ToSwitchItemList(p);
		}
		
		#region clsProperty Members
		
		public override bool setProperty(object oVal) {
			if (PropSwitchItemsDesc.IsValidValue(oVal)) {
				oValue = oVal;
				return true;
			}
			return false;
		}

		#endregion
	
		#region ISerializable Members

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			base.GetObjectData(info, context);
			SwitchItemList si = PropSwitchItems.ToSwitchItemList(oValue);
			info.AddValue("c",si,typeof(SwitchItemList));
		}
		
		protected PropSwitchItems(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
			oValue = info.GetValue("c",typeof(SwitchItemList));
		}
		#endregion

		public object Clone() {return Clone2();}

		/// <summary>
		/// Shows only the item count, for example "Items:3".
		/// </summary>
		public override string ToString () {
			SwitchItemList si = PropSwitchItems.ToSwitchItemList(oValue);
			return "Items:" + si.Count.ToString() ;
		}
		public override string ToDispString() {
			return ToString();
		}

	}
	public class PropSwitchItemsDesc : clsPropertyDesc, ICloneable
	{
		protected override void clsInit() {
			objProperty = new PropSwitchItems();
		}
		public PropSwitchItemsDesc() {
			;
		}
		public PropSwitchItemsDesc(int idx, bool common, object sample) : base(idx,common,sample) { ; }
		object ICloneable.Clone() {return Clone2();}

		public static bool IsValidValue(object v) {
			if (v!=null && v is SwitchItemList) return true;
			return false;
		}

		/// <summary>
		/// The current list itself is passed to the dialog. On OK the dialog's objRet becomes the
		/// property value and is returned.
		/// </summary>
		public override bool showSelectionDialog(System.Windows.Forms.Form frmOwner, ref object retValue) 
		{
			SwitchItemList si = PropSwitchItems.ToSwitchItemList(objProperty.getCoreValue());
			dlgSwitchItemList p = new dlgSwitchItemList();
			p.LoadData(si);
			if (p.ShowDialog(frmOwner)==System.Windows.Forms.DialogResult.OK) {
				si = p.objRet;
				retValue = si;
				objProperty.setProperty(retValue);
				return true;
			}
			return false;
		}

		public override bool allowInPlaceEditing() {
			return false;
		}
		public override bool useSelectionDialog() {
			return true;
		}
	}
}
