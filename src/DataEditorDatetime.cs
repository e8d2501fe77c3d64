/*
 * Edits a date-time value through a button. MakeButton reuses the base button and attaches a
 * handler; a click opens a date-time dialog preloaded with the current value, and the dialog's
 * result goes to FirePickValue.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization; 


namespace CyvoLix
{
	[Serializable]
	public class DataEditorDatetime : DataEditorButton, ISerializable, ICloneable
	{
		public DataEditorDatetime() : base() {}
		public override Button MakeButton(Form owner)
		{
			Button cbb = base.MakeButton(owner);
			// The handler is bound to this editor, so every button it makes reads and reports the
			// same currentValue.
			cbb.Click += new EventHandler(this.onButtonClick);
			return cbb;
		}
		private void onButtonClick(object sender, EventArgs e)
		{
			dlgSelectDateTime dlg = new dlgSelectDateTime();
			DateTime dt = clsProperty.ToDateTime(currentValue);
			dlg.LoadData(dt);
			// FirePickValue is called only on OK; any other result picks nothing.
			if(clsAppGlobals.ShowModule(dlg, form) == DialogResult.OK)
			{
			  FirePickValue(dlg.dRet);
			}
		}
		public override object Clone()
		{
			DataEditorDatetime ret = new DataEditorDatetime();
			ret.ValueField = this.ValueField;
			return ret;
		}
		// ISerializable implementation 
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData(info,context);
		}
		protected DataEditorDatetime( SerializationInfo info, StreamingContext context ) : base(info, context) {}

	}
}
