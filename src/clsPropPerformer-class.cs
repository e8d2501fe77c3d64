/*
 * Keeps a reference to another performer by page and control IDs and resolves the live IPerformer
 * only when asked. clsPerformer caches the resolved instance and drops the cache whenever either
 * ID changes. The next Owner or OwnerCurrent read then looks it up again through the
 * clsAppGlobals.RequestFindPerformer callback. clsPropPerformer wraps one clsPerformer as a
 * property value and serializes only its IDs and type name. clsPropPerformerPropDesc describes a
 * clsPropPerformerProp value; through global callbacks it can tie that value to an owning
 * performer and open a selection dialog.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// Used in dialog line #3 to assign a collaboration interface to the Environment object.
	/// Also used as a generic mechanism for property classes to point to other performers in
	/// the same environment.  If the performer is removed the property also is put into
	/// an "unset" state.
	/// </summary>
	[Serializable]
	public class clsPerformer : ICloneable, ISerializable
	{
		private int pageID = -1 ;
		private int controlID = -1 ;
		public string TypeName = "" ;
		
		private IPerformer objInstance = null;

		public clsPerformer() : base()
		{
		}
		public clsPerformer(IPerformer p) : base()
		{
			objInstance = p ;
			// The instance is cached at once, and the IDs are derived from it only when
			// ParsePerformerID is set. Without that callback both IDs stay at -1 and Owner keeps
			// returning the cached instance.
			if (objInstance != null && clsAppGlobals.ParsePerformerID != null)
			{
				clsAppGlobals.ParsePerformerID(p, out pageID, out controlID);
			}
		}

		// ICloneable Interface
		public object Clone()
		{
			// The cached instance is not copied, so the clone resolves its performer by lookup on
			// first use.
			clsPerformer ret = new clsPerformer() ;
			ret.PageID = pageID ;
			ret.ControlID = controlID ;
			ret.TypeName = TypeName ;
			return ret ;
		}
		public int PageID
		{
			get
			{
				return pageID ;
			}
			set
			{
				// Only a real change clears the cache, so assigning the same ID again keeps the
				// resolved instance.
				if (pageID != value)
				{
					pageID = value ;
					objInstance = null ;
				}
			}
		}
		public int ControlID
		{
			get
			{
				return controlID ;
			}
			set
			{
				if (controlID != value)
				{
					controlID = value ;
					objInstance = null;
				}
			}
		}


		public override string ToString() 
		{
			IPerformer ip = Owner;
			if (ip != null)
				return ip.InstanceName ;
			return "" ;
		}

		public IPerformer Owner
		{
			get 
			{
				// The lookup runs only while the cache is empty and a finder is registered. If the
				// finder returns null, the cache stays empty and the next read tries again.
				if (objInstance == null && clsAppGlobals.RequestFindPerformer != null)
					objInstance = clsAppGlobals.RequestFindPerformer(PageID, ControlID, true, false) ;
				return objInstance ; 
			}
		}

		public IPerformer OwnerCurrent
		{
			get 
			{
				// This is the same lazy lookup as Owner but passes false as the third argument.
				// Whichever property resolves first fills the shared cache for both.
				if (objInstance == null && clsAppGlobals.RequestFindPerformer != null)
					objInstance = clsAppGlobals.RequestFindPerformer(PageID, ControlID, false, false) ;
				return objInstance ; 
			}
		}
		// Serialization support
        public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("p", pageID);
			info.AddValue("c", controlID);
			if (TypeName == null)
				TypeName = "" ;
			info.AddValue("t", this.TypeName);
		}

		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		protected clsPerformer(SerializationInfo info, StreamingContext context)
		{
			pageID = info.GetInt32("p");
			controlID = info.GetInt32("c");
			TypeName = info.GetString("t");
			if (TypeName == null)
				TypeName = "" ;
		}
	}


	/// <summary>
	/// Summary description for clsPropPerformer.
	/// </summary>
	[Serializable]
	public class clsPropPerformer : clsProperty, ISerializable, ICloneable
	{
		/// <summary>
		/// Returns the same clsPerformer instance rather than a copy; any other value yields a new
		/// empty reference.
		/// </summary>
		public static clsPerformer ToPerformer( Object v)
		{
			if (v is clsPerformer)
				return (clsPerformer) v;
			return new clsPerformer() ;
		}
		public IPerformer Performer
		{
			get
			{
				// Resolves through getCoreValue and then clsPerformer.Owner, so reading this can
				// trigger a lookup.
				clsPerformer p = this.getCoreValue() as clsPerformer;
				if (p != null)
					return p.Owner;
				return null;
			}
		}

		// Example of a cloneable interface which calls the base implementation returning Another clsProperty
		Object ICloneable.Clone() 
		{
			return this.Clone2() ;
		}

	    // Serialization support
  		public override void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			if (oValue == null)
				oValue = new clsPerformer();
			clsPerformer obj  = (clsPerformer) oValue ;
			// These keys differ from those clsPerformer writes for itself ("s" holds the type name
			// here), so the two serialized forms are not interchangeable.
			info.AddValue("c", obj.ControlID);
			info.AddValue("p", obj.PageID);
			info.AddValue("s", obj.TypeName, obj.TypeName.GetType());
		}

		protected clsPropPerformer(SerializationInfo info, StreamingContext context)
		{
			// If any field is missing or mistyped in the stream, the whole value falls back to an
			// empty reference with IDs of -1.
			try
			{
				oValue = new clsPerformer() ;
				clsPerformer obj = (clsPerformer) oValue;
				obj.ControlID = info.GetInt32("c");
				obj.PageID = info.GetInt32("p");
				obj.TypeName = info.GetString("s");
			}
			catch( Exception e)
			{
				e.GetHashCode();
				oValue = new clsPerformer();
			}
		}

		// Constructors

		public clsPropPerformer() : base()
		{
			oValue = new clsPerformer() ;
		}
		
		public clsPropPerformer(Object p)
		{
			// Copies the IDs and type name into a new clsPerformer instead of sharing the
			// argument, so later changes to either do not affect the other.
			clsPerformer obj = p as clsPerformer;
			if (obj != null)
			{
				clsPerformer obj2 = new clsPerformer();
				obj2.ControlID = obj.ControlID ;
				obj2.PageID = obj.PageID ;
				obj2.TypeName = obj.TypeName ;
				oValue = obj2 ;
			}
			else
				oValue = new clsPerformer();
		}
		// There isn't any state to restore from a string. Since this is a reference to
		// another object, an empty string resets it to a new clsPerformer object.
		public override void FromString(string s)
		{
			// A non-empty string is ignored and leaves the current reference unchanged.
			if (s.Length == 0)
				oValue = new clsPerformer() ;
		}
		public override string ToDispString()
		{
			if (oValue == null)
				return "" ;
			IPerformer ip = this.Performer;
			if (ip == null)
				return "" ;
			// For a static type name of Button and an instance named btnOk, this gives
			// "Button-btnOk".
			return ip.StaticTypeName + "-" + ip.InstanceName ;
		}

	}

	public class clsPropPerformerPropDesc : clsPropertyDesc, ICloneable
	{
		public bool bRestrictToOwner = false ;
		public bool bAllowInPlaceEdit = true;

		protected override void clsInit()
		{
			objProperty = new clsPropPerformerProp();
		}
		public clsPropPerformerPropDesc() : base()
		{
		}

		public clsPropPerformerPropDesc(int idx, bool common, Object sample) : base(idx, common, sample)
		{
			;
		}

        public override void SetOwner(IPerformer p)
        {
            base.SetOwner(p);
			// With bRestrictToOwner set, a clsPerformerProp value is created if missing and the
			// owner is set to p. The value's page and performer IDs are then overwritten with
			// those that ParsePerformerID reports for p.
			if (this.bRestrictToOwner)
			{
                clsPropPerformerProp pp = objProperty as clsPropPerformerProp;
				if (pp == null)
				{
                    pp = new clsPropPerformerProp ();
				}
				clsPerformerProp td = pp.getValue() as clsPerformerProp;
				if (td == null)
				{
					td = new clsPerformerProp();
					pp.setTypeAndValue(td);
				}
				pp.Owner = p ;
				if (clsAppGlobals.ParsePerformerID != null)
				{
					int nPage = td.PageID;
                    int nControl = td.PerformerID;
					clsAppGlobals.ParsePerformerID(p, out nPage, out nControl);
					td.PageID = nPage;
                    td.PerformerID = nControl;
				}
			}
        }

		public override int drawCellIcon(System.Drawing.Graphics g, System.Drawing.Rectangle rc)
		{
			return 0 ;
		}
		public override bool useSelectionDialog() 
		{
			return true ;
		}
		public override System.Drawing.Bitmap getCellButtonImage() 
		{
			return null;
		}
		public override bool showSelectionDialog(System.Windows.Forms.Form frmOwner, ref object retValue) 
		{

			if (clsAppGlobals.RequestProperty != null)
			{
				// The global read-only flag mirrors the bit of value 2 in nAttributes only while
				// the callback runs. Attributes of 3 give 3 & 2 = 2 and set it, while 1 gives
				// false; the flag is reset afterwards.
				clsAppGlobals.bRuntimeReadOnlyProperty = (nAttributes & 2) != 0;

				bool b ;
                clsPropPerformerProp pp = objProperty as clsPropPerformerProp;
				if (bRestrictToOwner)
				{
                    // When restricted, the callback receives the wrapped property's owner;
                    // otherwise it receives null.
                    b = clsAppGlobals.RequestProperty(frmOwner, pp.owner, ref pp, ref retValue) ;
				}
				else
				{
					b = clsAppGlobals.RequestProperty(frmOwner, null, ref pp, ref retValue) ;
				}	
				clsAppGlobals.bRuntimeReadOnlyProperty = false;
				return b ;
			}
			return false ;
		}

		public override bool allowInPlaceEditing()
		{
			return this.bAllowInPlaceEdit ;
		}


		// Example of a cloneable interface which calls the base implementation returning Another clsProperty
		Object ICloneable.Clone() 
		{
			return this.Clone2() ;
		}

		// clone this property making a deep copy of the object.
		// to be overridden by subclasses if needed
		public override clsPropertyDesc Clone2() 
		{
			// Both flags are copied on top of what the base clone carries.
			clsPropPerformerPropDesc ret = base.Clone2() as clsPropPerformerPropDesc ;	
			ret.bRestrictToOwner = this.bRestrictToOwner ;
			ret.bAllowInPlaceEdit = this.bAllowInPlaceEdit ;
			return ret ;
		}
	};

}
