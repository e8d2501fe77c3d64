namespace CyvoLix
{
	/// <summary>
	/// To be used internally to create a list of files to be distributed to all systems.
	/// </summary>
	public class dbDist
	{
		public EPConnectionString Connect=null;
		public FieldList FileFields=null;
		public dbDist() {
		}
		public void AddFields(FieldList flds) {
			if (flds != null) {
				int n=flds.Count;
				for (int i=0;i < n; i++) {
					AddField(flds[i]);
				}
			}
		}
		/// <summary>
		/// Only file fields are kept, at most one per name, and the first one added wins.
		/// FileFields stays null until a file field arrives.
		/// </summary>
		protected void AddField(EPField fld)
		{
			if (fld.IsFile)
			{
				if (this.FileFields == null)
				{
					FileFields=new FieldList();
				}
				if (FileFields[fld.Name] == null)
				{
					FileFields.AddField(fld);
				}
			}
		}

	}
}
