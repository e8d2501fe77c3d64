using System;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// Property whose value is a clsPerformerProp, a reference to a property of a performer. As an
	/// action parameter getValue gives the reference and getCoreValue the referenced value. Owner
	/// is the performer the pickers restrict the choice to.
	/// </summary>
	[Serializable]
	public class clsPropPerformerProp : clsProperty, ISerializable, ICloneable
	{
		public clsPropPerformerProp()
		{
			oValue = new clsPerformerProp();
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		public IPerformer Owner
		{
			get
			{
				return owner;
			}
			set
			{
				owner = value;
			}
		}
		/// <summary>
		/// Sets the referenced property of the performer the reference points at; does nothing
		/// when the value is not a reference.
		/// </summary>
		public void SetOwnerProperty(object v)
		{
			clsPerformerProp pp = oValue as clsPerformerProp;
			if(pp != null)
				pp.setProperty(v);
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			clsPerformerProp pp = oValue as clsPerformerProp;
			if(pp == null)
				pp = new clsPerformerProp();
			info.AddValue("p", pp, typeof(clsPerformerProp));
		}
		protected clsPropPerformerProp(SerializationInfo info, StreamingContext context)
		{
			try
			{
				oValue = (clsPerformerProp)info.GetValue("p", typeof(clsPerformerProp));
			}
			catch
			{
			}
			if(oValue == null)
				oValue = new clsPerformerProp();
		}
	}
}
