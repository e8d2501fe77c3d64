using System;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// Base of the editors a field can have in a data grid (button, date, file, lookups).
	/// ValueField names the field the editor writes to; nUpdatePos is that field's position in the
	/// field list, set by SetFieldsAttribute. A picked value is handed on through OnPickValue.
	/// </summary>
	[Serializable]
	public class DataEditor : ISerializable, ICloneable
	{
		public string ValueField = "";
		public int nUpdatePos = -1;
		[NonSerialized]
		public Form form = null;
		[NonSerialized]
		public object currentValue = null;
		public event fnOnPickValue OnPickValue = null;

		public DataEditor()
		{
		}
		protected void FirePickValue(object v)
		{
			currentValue = v;
			if(OnPickValue != null)
				OnPickValue(this, v);
		}
		/// <summary>
		/// Finds ValueField in the field list; -1 when it is not there.
		/// </summary>
		public virtual void SetFieldsAttribute(FieldList f)
		{
			nUpdatePos = -1;
			if(f != null && ValueField != null)
			{
				for(int i = 0; i < f.Count; i++)
				{
					if(string.Compare(f[i].Name, ValueField, true) == 0)
					{
						nUpdatePos = i;
						break;
					}
				}
			}
		}
		public virtual void UpdateComboBox(ComboBox cbb)
		{
		}
		public virtual object Clone()
		{
			DataEditor ret = new DataEditor();
			ret.ValueField = ValueField;
			return ret;
		}
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("vf", ValueField);
		}
		protected DataEditor(SerializationInfo info, StreamingContext context)
		{
			ValueField = info.GetString("vf");
		}
	}
}
