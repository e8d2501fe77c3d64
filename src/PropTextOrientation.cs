/*
 * Stores a text orientation as a property and lists its three choices for a selection control.
 * PropTextOrientation holds an enumTextOrientation value. PropTextOrientationDesc keeps the static
 * table of choices and display names used for both validation and display, so only values in that
 * table are accepted.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
	#region ISerializable Members
	[Serializable()]
	#endregion
	public class PropTextOrientation : clsProperty, System.Runtime.Serialization.ISerializable ,ICloneable  {
		/// <summary>
		/// Any value not in the table, including null, becomes Horizontal.
		/// </summary>
		public static enumTextOrientation ToTextOrientation(object p) {
			if (PropTextOrientationDesc.IsValidValue(p)) return (enumTextOrientation) p;
			return enumTextOrientation.Horizontal;
		}

		public PropTextOrientation() {
			oValue = enumTextOrientation.Horizontal;
		}
		public PropTextOrientation(object p) {
			oValue = PropTextOrientation.ToTextOrientation(p);
		}
		object ICloneable.Clone() {return Clone2();}
		
		#region ISerializable Members
		/// <summary>
		/// The orientation is saved as an integer under "d" and restored through ToTextOrientation,
		/// so an unknown stored number comes back as Horizontal.
		/// </summary>
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			int m = (int) PropTextOrientation.ToTextOrientation(oValue);
			info.AddValue("d",m);
		}
		protected PropTextOrientation(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			int m = info.GetInt32("d");
			oValue = PropTextOrientation.ToTextOrientation(m);
		}
		#endregion
		#region clsProperty Members
		
		public override bool setProperty(object oVal) {
			if (PropTextOrientationDesc.IsValidValue(oVal)) {
				oValue = PropTextOrientation.ToTextOrientation(oVal);
				return true;
			}
			return false;
		}
		public override object getCoreValue() {
			return oValue;
		}


		public override string ToString() {
			return this.ToDispString() ;
		}
		public override string ToDispString() {
			return PropTextOrientationDesc.ToString(oValue);
		}
		#endregion

	}
	public class PropTextOrientationDesc : clsPropertyDesc, ICloneable
	{
		/// <summary>
		/// Shared table of choices holding each display name and value; SelectIndex and
		/// GetSelectionList rely on its order.
		/// </summary>
		static stPropertySelection[] selects;
		static PropTextOrientationDesc() {
			selects = new stPropertySelection [3];
			selects[0].sName = "Horizontal";				selects[0].Value = enumTextOrientation.Horizontal;
			selects[1].sName = "Top Down";					selects[1].Value = enumTextOrientation.TopDown;
			selects[2].sName = "Bottom Up";					selects[2].Value = enumTextOrientation.BottomUp;
		}
		/// <summary>
		/// Returns the display name of a value in the table, an empty string if the value is not
		/// listed, or the exception message if the argument cannot be cast to the enum.
		/// </summary>
		static public string ToString (object v) {
			string s = "";
			try {
				enumTextOrientation mode = (enumTextOrientation) v;
				for (int i=0; i<selects.Length; i++) {
					if (mode == (enumTextOrientation) selects[i].Value) {
						s = selects[i].sName;break;
					}
				}
			} catch (Exception e) {
				s = e.Message;
			}
			return s;			
		}
		object ICloneable.Clone() {return Clone2();}
		protected override void clsInit() {
			objProperty = new PropTextOrientation();
		}
		public PropTextOrientationDesc() {
			;
		}
		public PropTextOrientationDesc(int idx, bool common, object sample) : base(idx,common,sample) { ; }

		/// <summary>
		/// True only for a value found in the table; a failed cast is swallowed and yields false.
		/// </summary>
		public static bool IsValidValue(object x) {
			if (x == null) return false;
			bool bOk = false;
			try {
				enumTextOrientation m = (enumTextOrientation) x;
				for (int i=0; i<selects.Length; i++) {
					if ((enumTextOrientation) selects[i].Value == m) {
						bOk = true;
						break;
					}
				}
			} catch {
			}
			return bOk;
		}
		/// <summary>
		/// Returns the table position of the current value, or -1 if no entry matches.
		/// </summary>
		public override int SelectIndex() {
			enumTextOrientation m = PropTextOrientation.ToTextOrientation(objProperty.getCoreValue());
			for (int i=0; i<selects.Length; i++) {
				if ((enumTextOrientation) selects[i].Value == m) {
					return i;
				}
			}
			return -1;
		}
		public override stPropertySelection[] GetSelectionList() {
			return selects;
		}
		public override bool allowInPlaceEditing() {
			return false;
		}
		public override string ToDispString() {
			return ToString (objProperty.getCoreValue());
		}
	}

}
