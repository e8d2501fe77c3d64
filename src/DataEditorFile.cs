/*
 * Edits a file path through a button. A click opens an OpenFileDialog, preselects the current
 * value when it names an existing file, and passes the chosen path to FirePickValue when the
 * dialog returns OK.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization; 


namespace CyvoLix
{
	[Serializable]
	public class DataEditorFile : DataEditorButton, ISerializable, ICloneable
	{
		public DataEditorFile() : base() {}
		public override Button MakeButton(Form owner)
		{
			Button cbb = base.MakeButton(owner);
			cbb.Click += new EventHandler(this.onButtonClick);
			return cbb;
		}
		private void onButtonClick(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			if(currentValue != null)
			{
			  // Any failure while converting or checking the current value is swallowed, so the
			  // dialog opens with no file preset.
			  try
			  {
				  string file = currentValue.ToString();
				  // A path that does not exist on disk, such as a deleted file, is not preset.
				  if(System.IO.File.Exists(file))
					  dlg.FileName = file;
			  }
			  catch
			  {
			  }
			}
			if(clsAppGlobals.ShowModule(dlg, form) == DialogResult.OK)
			{
			  FirePickValue(dlg.FileName);
			}
		}
		public override object Clone()
		{
			DataEditorFile ret = new DataEditorFile();
			ret.ValueField = this.ValueField;
			return ret;
		}
		// ISerializable implementation 
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData(info,context);
		}
		protected DataEditorFile( SerializationInfo info, StreamingContext context ) : base(info, context) {}

	}
}
