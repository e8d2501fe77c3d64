using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// Data dropped on a performer (data: the dropped file names as string[], or the performer)
	/// and the kind it was accepted as. As the AdditionalID of a property reference it names the
	/// kind to read: GetValue gives the data as that kind.
	/// </summary>
	[Serializable]
	public class DropData : ISerializable
	{
		public DropType dropType = new DropType();
		public object data = null;

		public DropData()
		{
		}
		/// <summary>
		/// FILE / FOLDER give the first existing file / folder, FILES / FOLDERS all of them as a
		/// string[], STRING the text, PERFORMER the performer; null when the data has none.
		/// </summary>
		public object GetValue()
		{
			enumDroptype t = dropType == null ? enumDroptype.NONE : dropType.droptype;
			switch(t)
			{
				case enumDroptype.FILE:
				case enumDroptype.FOLDER:
				case enumDroptype.FILES:
				case enumDroptype.FOLDERS:
				{
					bool bFile = (t == enumDroptype.FILE || t == enumDroptype.FILES);
					ArrayList a = new ArrayList();
					string[] names = data as string[];
					if(names != null)
					{
						for(int i=0; i<names.Length; i++)
						{
							if(bFile ? File.Exists(names[i]) : Directory.Exists(names[i]))
								a.Add(names[i]);
						}
					}
					if(a.Count == 0)
						return null;
					if(t == enumDroptype.FILE || t == enumDroptype.FOLDER)
						return a[0];
					return (string[])a.ToArray(typeof(string));
				}
				case enumDroptype.STRING:
				{
					string[] names = data as string[];
					if(names != null)
						return string.Join(Environment.NewLine, names);
					return data == null ? null : data.ToString();
				}
				case enumDroptype.PERFORMER:
					return data as IPerformer;
			}
			return data;
		}
		public bool DataReady()
		{
			return GetValue() != null;
		}
		public override string ToString()
		{
			return dropType == null ? "" : dropType.ToString();
		}
		/// <summary>
		/// Only the kind is saved; the dropped data lives while the page runs.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("t", dropType, dropType == null ? typeof(DropType) : dropType.GetType());
		}
		protected DropData(SerializationInfo info, StreamingContext context)
		{
			try
			{
				dropType = (DropType)info.GetValue("t", typeof(DropType));
			}
			catch
			{
			}
			if(dropType == null)
				dropType = new DropType();
		}
	}
}
