/*
 * Wraps a SQLNoneQuery as an editable property value and supplies the descriptor that edits it
 * through dialogs. PropSQLNoneQuery holds the query in oValue and accepts either a SQLNoneQuery
 * or, once a connection is known, SQL text that it parses. PropSQLNoneQueryDesc opens the database
 * connection, lets the user pick another connection if opening fails, and then shows the query
 * dialog, writing its result back into the property.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;


namespace CyvoLix
{
	#region ISerializable Members
	[Serializable()]
	#endregion
	public class PropSQLNoneQuery : clsProperty, System.Runtime.Serialization.ISerializable ,ICloneable  {
		/// <summary>
		/// Turns any input into a usable query: null or a non-query object gives a fresh empty
		/// SQLNoneQuery, so callers never receive null.
		/// </summary>
		public static SQLNoneQuery ToSQLNoneQuery(object p) {
			if (p==null) return new SQLNoneQuery();
			if (p is SQLNoneQuery) return (SQLNoneQuery) p;
			return new SQLNoneQuery();
		}
		public PropSQLNoneQuery() {
			oValue = new SQLNoneQuery();
		}
		public PropSQLNoneQuery(object p) {
			oValue = ToSQLNoneQuery(p);
		}
		object ICloneable.Clone() 
		{
			return Clone2(); 
		}
	
		
		#region ISerializable Members

		/// <summary>
		/// Only the query itself is written, under key "c". No base-class data is added, which
		/// matches the serialization constructor reading only that key.
		/// </summary>
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			SQLNoneQuery sp = PropSQLNoneQuery.ToSQLNoneQuery(oValue);
			info.AddValue("c",sp,typeof(SQLNoneQuery));
		}
		protected PropSQLNoneQuery(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			oValue = info.GetValue("c",typeof(SQLNoneQuery));
		}
		#endregion
	
		#region clsProperty Members
		
		/// <summary>
		/// A SQLNoneQuery is stored as is. Any other non-null value is treated as SQL text, but
		/// only when the current query already has a connection with a nonzero ConnectionID. The
		/// text is parsed into a new query that shares that connection, and the old value is kept
		/// if parsing fails.
		/// </summary>
		public override bool setProperty(object oVal) {
			if (PropSQLNoneQueryDesc.IsValidValue(oVal)) {
				oValue = PropSQLNoneQuery.ToSQLNoneQuery(oVal);
				return true;
			}
			if (oVal!=null) {
				SQLNoneQuery sp = oValue as SQLNoneQuery;
				if (sp!=null && sp.dbConnect!=null && sp.dbConnect.ConnectionID!=0) {
					string sErr;
					string s = oVal.ToString();
					SQLNoneQuery newSP = new SQLNoneQuery();
					newSP.dbConnect = sp.dbConnect;
					if (newSP.parseSQLNoneQuery(s, out sErr)) {
						oValue = newSP;
						return true;
					} else {
						// A parse error is reported only when the owner is a DataUpdator; either
						// way the call returns false.
						CyvoLix.DataUpdator du = owner as CyvoLix.DataUpdator;
						if (du!=null) {
							du.SetError(sErr);
						}
					}
				}
			}
			return false;
		}
		public override object getCoreValue() {
			return oValue;
		}
		public override string ToString() {
			if (oValue != null) return oValue.ToString();
			return "";
		}
		public override string ToDispString() {
			SQLNoneQuery sp = PropSQLNoneQuery.ToSQLNoneQuery(oValue);
			return sp.SQL; 
		}
		#endregion
	}

	public class PropSQLNoneQueryDesc : clsPropertyDesc, ICloneable
	{
		protected override void clsInit() {
			objProperty = new PropSQLNoneQuery();
		}
		public PropSQLNoneQueryDesc() {
			;
		}
		public PropSQLNoneQueryDesc(int idx, bool common, object sample) : base(idx,common,sample) { ; }
		object ICloneable.Clone() {return Clone2();}

		public static bool IsValidValue(object v) {
			if (v!=null && v is SQLNoneQuery) return true;
			return false;
		}
		/// <summary>
		/// Returns true only when the user accepts the query dialog. In that case the connection is
		/// left open and the new query is already stored in the property.
		/// </summary>
		public override bool showSelectionDialog(System.Windows.Forms.Form frmOwner, ref object retValue) {
			object oOld = objProperty.getCoreValue();
			SQLNoneQuery sp = PropSQLNoneQuery.ToSQLNoneQuery(oOld);
			bool bConnected = false;
			// ensure that correct connection's been defined 
			bool bNeedClose = true;
			if ((sp.dbConnect!=null)) {
				// load latest connection
				sp.dbConnect.LoadConnection(sp.dbConnect.ConnectionID);
				// bNeedClose records whether this method opened the connection, so the cancel path
				// closes only a connection it opened itself.
				bNeedClose = (!sp.dbConnect.Opened);
				if (bNeedClose) sp.dbConnect.Open();
				bConnected = sp.dbConnect.Opened;
			}
			// If the stored connection is absent or will not open, the user is offered the
			// connection picker. Cancelling it leaves bConnected false, and no query dialog
			// appears.
			if ( !bConnected) {
				PropConnectDesc pdesc = new PropConnectDesc();
				pdesc.objProperty.setProperty(sp.dbConnect);
				object oC = pdesc.objProperty.getCoreValue();
				if (pdesc.showSelectionDialog(frmOwner, ref oC)) {
					sp.dbConnect = PropConnect.ToConnectionString(oC);
					bNeedClose = (!sp.dbConnect.Opened);
					if (bNeedClose) sp.dbConnect.Open();
					bConnected = sp.dbConnect.Opened;
				}
			}
			if (bConnected) {
				dlgPropSQLNonQuery frmSSP = new dlgPropSQLNonQuery();
				frmSSP.LoadData(sp);					
				if (clsAppGlobals.ShowModule(frmSSP, frmOwner) == System.Windows.Forms.DialogResult.OK) {
					// The dialog's result gets the connection used here, so a connection chosen in
					// the picker carries over into the stored query.
					frmSSP.objRet.dbConnect = sp.dbConnect;
					retValue = frmSSP.objRet;
					objProperty.setProperty(retValue);
					return true;
				}
				if (bNeedClose) sp.dbConnect.CloseConnection();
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
