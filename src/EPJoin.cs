using System;
using System.Data;
using System.Runtime.Serialization;

namespace CyvoLix {
	/// <summary>
	/// This class represent table joins used in DataQuery object.
	/// </summary>
	[Serializable]
	public class EPJoin:ISerializable, ICloneable {
		/// <summary>
		/// The first field
		/// </summary>
		public EPField field1=null;
		/// <summary>
		/// The second field
		/// </summary>
		public EPField field2=null;
		public EPJoin(){}

		/// <summary>
		/// A null field is written as a false flag with no value; the constructor checks the flag
		/// first, so it never requests an absent entry.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			if(null==field1){
				info.AddValue("b1",false);
			}else{
				info.AddValue("b1",true);
				info.AddValue("f1",(object)field1,typeof(EPField));
			}
			if(null==field2){
				info.AddValue("b2",false);
			}else{
				info.AddValue("b2",true);
				info.AddValue("f2",(object)field2,typeof(EPField));
			}
		}

		protected EPJoin(SerializationInfo info, StreamingContext context){
			if(info.GetBoolean("b1")){
				field1=(EPField)info.GetValue("f1",typeof(EPField));
			}
			if(info.GetBoolean("b2")){
				field2=(EPField)info.GetValue("f2",typeof(EPField));
			}
		}

		/// <summary>
		/// Clone, returns the cloned object.
		/// </summary>
		/// <returns>The cloned object</returns>
		public object Clone()
		{
			// Each field is copied through EPField.Clone, and null fields stay null.
			EPJoin obj=new EPJoin();
			obj.field1=(null==field1)?null:(EPField)field1.Clone();
			obj.field2=(null==field2)?null:(EPField)field2.Clone();
			return obj;
		}
	}
}
