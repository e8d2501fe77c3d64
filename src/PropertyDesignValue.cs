/*
 * Custom serialization for a property set plus one use-default flag per property.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
namespace CyvoLix
{
	/// <summary>
	/// Summary description for PropertyDesignValue.
	/// </summary>
	[Serializable]
	public class PropertyDesignValue: ISerializable
	{
		public bool[] UseDefaults=null;
		public IProperties Properties=null;
		public PropertyDesignValue() {
		}
		/// <summary>
		/// p must not be null. One flag is made per property in p.Count, and all start false.
		/// </summary>
		public PropertyDesignValue(IProperties p) {
			Properties=p;
			UseDefaults=new bool[p.Count];
			for (int i=0; i<p.Count; i++) {
				UseDefaults[i]=false;
			}
		}
		public void GetObjectData(SerializationInfo info,StreamingContext context) {
			if (UseDefaults == null) {
				info.AddValue("n",0);
			}
			else {
				// The flags are stored as count "n" followed by keys "b0" to "b{n-1}", and the
				// constructor below reads them back in that order.
				info.AddValue("n",UseDefaults.Length);
				for (int i=0;i < UseDefaults.Length; i++) {
						info.AddValue("b"+i.ToString(), UseDefaults[i]);
				}
			}
			if (Properties == null) {
				info.AddValue("v", false);
			}
			else {
				info.AddValue("v", true);
				Type t=Properties.GetType();
				// The runtime type is saved so deserialization can ask for "p" as that concrete
				// type.
				info.AddValue("t", t, typeof(Type));
				info.AddValue("p", Properties, t);
			}
		}
		protected PropertyDesignValue(SerializationInfo info,StreamingContext context) {
			int n=info.GetInt32("n");
			// A count of zero leaves UseDefaults null, so an empty array comes back as null.
			if (n > 0) {
				UseDefaults=new bool[n];
				for (int i=0;i < UseDefaults.Length; i++) {
					UseDefaults[i]=info.GetBoolean("b"+i.ToString());
				}
			}
			bool b=info.GetBoolean("v");
			if (b) {
				Type t=(Type)info.GetValue("t",typeof(Type));
				Properties=(IProperties)info.GetValue("p",t);
			}
		}
	}
}
