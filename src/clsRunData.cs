using System;

namespace CyvoLix
{
	/// <summary>
	/// One named run-time data item (a variable) of a performer. data is a plain value or a
	/// clsPropPerformerProp that refers to a property; PageID and PerformerID find the owner
	/// again after loading, since owner is not saved.
	/// </summary>
	[Serializable]
	public class clsRunData
	{
		public string sDataName = "Data1";
		public object data = null;
		public int PageID = 0;
		public int PerformerID = 0;
		[NonSerialized]
		public IPerformer owner = null;

		public clsRunData()
		{
		}
		/// <summary>
		/// A property reference gives the value it points at; anything else is returned as it is.
		/// </summary>
		public object getDataValue()
		{
			clsProperty p = data as clsProperty;
			if(p != null)
				return p.getCoreValue();
			clsPerformerProp pp = data as clsPerformerProp;
			if(pp != null)
				return pp.GetValue();
			return data;
		}
		public override string ToString()
		{
			if(data == null)
				return sDataName;
			return sDataName + "=" + data.ToString();
		}
	}
}
