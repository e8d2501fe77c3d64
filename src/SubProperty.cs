using System;
using System.Runtime.Serialization;

namespace CyvoLix
{
	// A class that contains the index of the 'property' and maybe a sub-property which lets the user of the UI and interpreter
	// drill down the linked children UI

	// The conversion from a string to a SubProperty should happen only when constructing UIPerformerLinks.xml
	// The conversion from SubProperty to a string occurs only in SaveToFiles().

	// Well, there is one exception, when copying attributes from one child to another child
	[Serializable]
	public class SubProperty : ISerializable, ICloneable
	{
		// index int the properties list of an IPerformer
		public int nPropIndex = 0;

		// This property can refer to a child of the child if the happens to implement the IChildProperty
		public SubProperty subProp = null;

		public SubProperty()
		{}

		// Given an IChildProperty object, we take the nPropIndex element from its properties list and check whether that is
		// an IChildProperty, if so, we take the child IPerformer object from it and we recursely invoke this function on that
		public clsProperty GetProperty(IPerformer p, int propIndex)
		{
			// propIndex applies to the last owner in the chain. Example: nPropIndex 2 and
			// subProp.nPropIndex 0 step into p[2]'s child, then that child's [0] child, then read
			// [propIndex] there.
			IPerformer p0 = GetPropertyOwner(p);
			if(p0 != null)
			{
				return p0[propIndex].objProperty;
			}
			return null;
		}
		public clsPropertyDesc GetPropertyDesc(IPerformer p, int propIndex)
		{
			IPerformer p0 = GetPropertyOwner(p);
			if(p0 != null)
			{
				return p0[propIndex];
			}
			return null;
		}
		// This function returns the parent IPerformer, not the IPerformer for the property because we are deriving the property value
		// from the property
		public IPerformer GetCurrentPropertyOwner(IPerformer p)
		{
			// Goes one level only and ignores subProp. A property that is not an IChildProperty
			// returns p unchanged instead of throwing.
			clsProperty objProp = p[nPropIndex].objProperty;
			IChildProperty cp = objProp as IChildProperty;
			if(cp != null)
			{
				p = cp.GetChildPerformer();
			}
			return p;
		}
		public IPerformer GetPropertyOwner(IPerformer p)
		{
			clsProperty objProp = p[nPropIndex].objProperty;
			IChildProperty cp = objProp as IChildProperty;
			if(cp != null)
			{
				// WE can because this UI and its children are for derivation only
				p = cp.GetChildPerformer();
                //parameter p can not be null
				if(subProp != null) // drill down the child recursively
				{
					p = subProp.GetPropertyOwner(p);
				}
			}
			else
			{
				// Every link must name an IChildProperty, otherwise the whole lookup fails.
				throw new Exception("Invalid SubProperty for " + p.InstanceName);
			}
			return p;
		}

		// ISerializable Members
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("i", this.nPropIndex);
			// The "b" flag tells the deserializing constructor whether "p" was written. The keys
			// "i", "b" and "p" must match it.
			info.AddValue("b", this.subProp != null);
			if(this.subProp != null)
			{
				info.AddValue("p", this.subProp, typeof(SubProperty));
			}
		}

		// The constructor is protected for ISerializable
		// Whit this, we are handling SubProperty deserialization ourselves.
		protected SubProperty(SerializationInfo info, StreamingContext context)
		{
			this.nPropIndex = info.GetInt32("i");
			if(info.GetBoolean("b"))
			{
				this.subProp = (SubProperty) info.GetValue("p", typeof(SubProperty));
			}
		}

		// ICloneable Members
		public object Clone()
		{
			SubProperty sp = new SubProperty();
			sp.nPropIndex = this.nPropIndex;
			if(this.subProp != null)
			{
				// Copies the whole chain so the clone shares no links with this one.
				sp.subProp = (SubProperty)this.subProp.Clone();
			}
			return sp;
		}
	}
}
