/*
 * Wraps a GDI+ StringFormat so it can be serialized, cloned and edited as a property.
 * CStringFormat exposes the alignment, line alignment and trimming of the wrapped StringFormat.
 * PropStringFormat holds a CStringFormat as its value. PropStringFormatDesc edits a copy of it in
 * a generic property dialog and stores the copy only when the user accepts.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	#region ISerializable Members
	[Serializable()]
	#endregion
	public class CStringFormat : System.Runtime.Serialization.ISerializable ,ICloneable  {
		/// <summary>
		/// Every property below reads and writes this object directly, so replacing it through Data
		/// changes what they return.
		/// </summary>
		private StringFormat _stringFormat = new StringFormat();
		public CStringFormat() {

		}
		[Browsable(false)]
		public StringFormat Data {
			set {_stringFormat = value;}
			get {return _stringFormat; }
		}
		public StringAlignment Alignment {
			set {_stringFormat.Alignment = value;}
			get {return _stringFormat.Alignment; }
		}
		public StringAlignment LineAlignment {
			set {_stringFormat.LineAlignment = value;}
			get {return _stringFormat.LineAlignment; }
		}
		public StringTrimming Trimming {
			set {_stringFormat.Trimming = value;}
			get {return _stringFormat.Trimming; }
		}
		#region ISerializable Members
		/// <summary>
		/// Only alignment, line alignment and trimming are written, as integers under "a", "b" and
		/// "c". Any other StringFormat setting, such as FormatFlags, comes back at its default
		/// after deserialization.
		/// </summary>
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			info.AddValue("a",(int) _stringFormat.Alignment);
			info.AddValue("b",(int) _stringFormat.LineAlignment);
			info.AddValue("c",(int) _stringFormat.Trimming);
		}
		protected CStringFormat(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			_stringFormat.Alignment = (StringAlignment) info.GetInt32("a");
			_stringFormat.LineAlignment = (StringAlignment) info.GetInt32("b");
			_stringFormat.Trimming = (StringTrimming) info.GetInt32("c");
		}
		#endregion
		/// <summary>
		/// Copies the wrapped StringFormat, so the clone can be changed without touching this
		/// instance.
		/// </summary>
		public object Clone() {
			CStringFormat s = new CStringFormat();
			s.Data = (StringFormat) _stringFormat.Clone();
			return s;
		}
		/// <summary>
		/// Shows alignment, line alignment and format flags; trimming is not included.
		/// </summary>
		public override string ToString() {
			return _stringFormat.Alignment.ToString() + ", " + _stringFormat.LineAlignment.ToString() + ", " + _stringFormat.FormatFlags.ToString();
		}
	}

	[Serializable()]
	public class PropStringFormat : clsProperty, System.Runtime.Serialization.ISerializable ,ICloneable  {
		public static CStringFormat ToStringFormat(object p) {
			if (p==null) return new CStringFormat();
			if (p is CStringFormat) return (CStringFormat) p;
			return new CStringFormat();
		}
		public PropStringFormat() {
			oValue = new CStringFormat();
		}
		public PropStringFormat(object p) {
			oValue = ToStringFormat(p);
		}
		
		#region clsProperty Members
		
		/// <summary>
		/// The object is stored by reference, not copied.
		/// </summary>
		public override bool setProperty(object oVal) {
			if (PropStringFormatDesc.IsValidValue(oVal)) {
				oValue = oVal;
				return true;
			}
			return false;
		}
		#endregion
	
		#region ISerializable Members

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			base.GetObjectData(info, context);
			CStringFormat sc = PropStringFormat.ToStringFormat(oValue);
			info.AddValue("c",sc,typeof(CStringFormat));
		}
		
		protected PropStringFormat(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
			oValue = info.GetValue("c",typeof(CStringFormat));
		}
		#endregion
		public object Clone() {return Clone2();}

		public override string ToString() {
			CStringFormat sc = PropStringFormat.ToStringFormat(oValue);
			return sc.ToString();
		}
		public override string ToDispString() {
			return ToString();
		}

	}
	public class PropStringFormatDesc : clsPropertyDesc, ICloneable
	{
		protected override void clsInit() {
			objProperty = new PropStringFormat();
		}
		public PropStringFormatDesc() {
			;
		}
		public PropStringFormatDesc(int idx, bool common, object sample) : base(idx,common,sample) { ; }
		object ICloneable.Clone() {return Clone2();}

		public static bool IsValidValue(object v) {
			if (v!=null && v is CStringFormat) return true;
			return false;
		}

		/// <summary>
		/// The dialog edits a clone, so cancelling leaves the current value untouched. On OK the
		/// edited copy becomes the value and is returned through retValue.
		/// </summary>
		public override bool showSelectionDialog(System.Windows.Forms.Form frmOwner, ref object retValue) {
			CStringFormat sc = PropStringFormat.ToStringFormat(objProperty.getCoreValue());
			dlgProperty frm = new dlgProperty();
			frm.LoadData(sc.Clone());
			if (frm.ShowDialog(frmOwner)==System.Windows.Forms.DialogResult.OK) {
				sc = (CStringFormat) frm.objRet;
				retValue = sc;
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
