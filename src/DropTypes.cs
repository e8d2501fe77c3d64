using System;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// The kinds of dropped data a performer accepts, in the order they are tried.
	/// </summary>
	[Serializable]
	public class DropTypes : ISerializable
	{
		protected enumDroptype[] types = new enumDroptype[0];

		public DropTypes()
		{
		}
		public int Count
		{
			get
			{
				return types.Length;
			}
		}
		public enumDroptype this[int i]
		{
			get
			{
				return types[i];
			}
		}
		/// <summary>
		/// Appends a kind; one already in the list is not added again.
		/// </summary>
		public void Add(enumDroptype t)
		{
			if(Array.IndexOf(types, t) >= 0)
				return;
			enumDroptype[] a = new enumDroptype[types.Length + 1];
			types.CopyTo(a, 0);
			a[types.Length] = t;
			types = a;
		}
		public override string ToString()
		{
			string s = "";
			for(int i=0; i<types.Length; i++)
			{
				DropType d = new DropType();
				d.droptype = types[i];
				if(i > 0)
					s += "; ";
				s += d.ToString();
			}
			return s;
		}
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("n", types.Length);
			for(int i=0; i<types.Length; i++)
				info.AddValue("t" + i.ToString(), (int)types[i]);
		}
		protected DropTypes(SerializationInfo info, StreamingContext context)
		{
			int n = info.GetInt32("n");
			types = new enumDroptype[n];
			for(int i=0; i<n; i++)
				types[i] = (enumDroptype)info.GetInt32("t" + i.ToString());
		}
	}
}
