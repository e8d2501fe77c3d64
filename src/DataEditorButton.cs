/*
 * Makes an editor whose MakeButton returns a plain "..." button and records the owning form;
 * subclasses attach click handlers that show dialogs over that form. Clone copies only ValueField,
 * and serialization adds nothing to the base data.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization; 
using System.Drawing;


namespace CyvoLix
{
	[Serializable]
	public class DataEditorButton : DataEditor, ISerializable, ICloneable
	{
		public DataEditorButton() : base() {}
		public virtual Button MakeButton(Form owner)
		{
			// Stored before the button is built, because subclass click handlers pass it to
			// ShowModule as the dialog owner.
			form = owner;
			Button cbb = new Button();
			cbb.BackColor = Color.FromArgb(255, 236, 233, 216);
			cbb.Text  = "...";
			return cbb;
		}
		public override object Clone()
		{
			DataEditorButton ret = new DataEditorButton();
			ret.ValueField = this.ValueField;
			return ret;
		}
		// ISerializable implementation 
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData(info,context);
		}
		protected DataEditorButton( SerializationInfo info, StreamingContext context ) : base(info, context) {}

	}
}
