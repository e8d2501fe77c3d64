/*
 * Serves as the base for the combo-box editors. MakeComboBox builds a plain ComboLook that carries
 * nUpdatePos, and the lookup subclasses override it to add items. Clone and serialization keep
 * only the base data and ValueField.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization; 

namespace CyvoLix
{
	[Serializable]
	public class DataEditorLookupYesNo : DataEditor, ISerializable, ICloneable
	{
		public DataEditorLookupYesNo() : base() {}
		public virtual ComboBox MakeComboBox()
		{
			ComboLook cbb = new ComboLook();
			cbb.SetUpdateFieldIndex(nUpdatePos);
			return cbb;
		}
		public override object Clone()
		{
			DataEditorLookupYesNo ret = new DataEditorLookupYesNo();
			ret.ValueField = this.ValueField;
			return ret;
		}
		// ISerializable implementation 
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData(info,context);
		}
		protected DataEditorLookupYesNo( SerializationInfo info, StreamingContext context ) : base(info, context) {}

	}

}
