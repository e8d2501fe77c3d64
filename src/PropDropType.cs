/*
 * Describes which kinds of dropped content are accepted and which performer types can act on them;
 * every type here is serializable and cloneable. DropType holds one enumDroptype.
 * DropTypePerformer fixes that kind to PERFORMER and keeps a System.Type from which it creates an
 * IPerformer on demand. PerformerTypes is a list of types without duplicates, held in an array
 * that is reallocated on each add or remove. PropDropTypes and PropDropTypesDesc wrap a DropTypes
 * value as a property that can be edited only through a modal dialog. Types are serialized by
 * assembly-qualified name and resolved again with Type.GetType on load.
 */
using System;
using System.Text;
using System.Runtime;
using System.Windows.Forms;
using System.Data;

namespace CyvoLix
{
	[Serializable]
	public class DropType : System.Runtime.Serialization.ISerializable ,System.ICloneable
	{
		public enumDroptype droptype = enumDroptype.NONE;

		public DropType()
		{
		}

		public override string ToString()
		{
			// Three kinds get display labels. Any other value, NONE included, shows its enum
			// member name.
			if ( droptype == enumDroptype.STRING ) return "Text";
			if ( droptype == enumDroptype.FILES ) return "Files";
			if ( droptype == enumDroptype.FOLDERS ) return "Folders";
			return droptype.ToString();
		}
		public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context)
		{
			// The enum is stored as its integer under "n", the key the deserialization constructor
			// below reads back.
			int dt = (int)droptype;
			info.AddValue("n",dt);
		}

		protected DropType(System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context)
		{
			int i = info.GetInt32("n");
			try
			{
				droptype = (enumDroptype)i;
			}
			catch
			{
				droptype = enumDroptype.NONE;
			}
		}
		#region ICloneable Members

		public virtual object Clone()
		{
			DropType dt = new DropType();
			dt.droptype = droptype;
			return dt;
		}

		#endregion
	}
	[Serializable]
	public class DropTypePerformer :DropType, System.Runtime.Serialization.ISerializable ,System.ICloneable
	{
		protected System.Type performerType = null;
		protected IPerformer obj = null;
		public DropTypePerformer() 
		{
			droptype = enumDroptype.PERFORMER;
		}

		public System.Type PerformerType
		{
			get {return performerType;}
			// Setting a new type drops the cached instance, so the next Performer read creates one
			// of the new type.
			set {performerType = value; obj = null;}
		}
		public IPerformer Performer
		{
			get {
				// Created lazily with Activator.CreateInstance, whose second argument allows a
				// non-public parameterless constructor. If creation throws, the error is swallowed
				// and null is returned. Creation is tried again on the next read.
				if ( obj == null && performerType != null ) 
				{
					try
					{
						obj = (IPerformer)(Activator.CreateInstance(performerType,true));
					}
					catch
					{
					}
				}
				return obj;
			}
		}
		public override string ToString()
		{
			if ( Performer != null ) return Performer.StaticTypeName;
			return "Performer";
		}
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info,context);
			// A null type is written as an empty string, which the deserialization constructor
			// treats as no type.
			if ( performerType == null ) 
			{
				info.AddValue("t","");
			}
			else
			{
				info.AddValue("t",performerType.AssemblyQualifiedName);
			}
		}

		protected DropTypePerformer(System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context):base(info,context)
		{
			// The base constructor has already read "n", but the kind is forced to PERFORMER
			// whatever was stored.
			droptype = enumDroptype.PERFORMER;
			string s = info.GetString("t");
			if ( s.Length > 0 ) 
			{
				// Type.GetType returns null for a name it cannot resolve, which leaves
				// performerType null.
				performerType = Type.GetType(s);
			}
		}

		#region ICloneable Members
		public override object Clone()
		{
			// Copies the type but not the cached instance, so the clone creates its own performer
			// the first time it is asked for one.
			DropTypePerformer dt = new DropTypePerformer();
			dt.droptype = droptype;
			dt.performerType = performerType;
			return dt;
		}
		#endregion
	}

	[Serializable]
	public class PerformerTypes : System.Runtime.Serialization.ISerializable,System.ICloneable
	{
		protected System.Type[] pTypes = null;

		public PerformerTypes() {}

		public int Count 
		{
			get 
			{
				if ( pTypes == null ) return 0;
				return pTypes.Length;
			}
		}


		public System.Type this[int Index]
		{
			get 
			{
				if ( Index >= 0 && Index < Count ) 
				{
					return pTypes[Index];
				}
				return null;
			}
		}

		/// <summary>
		/// Returns false and leaves the list unchanged when an equal type is already present.
		/// Otherwise copies into an array one longer and appends.
		/// </summary>
		public bool AddType( Type ty )
		{
			if ( pTypes == null ) 
			{
				pTypes = new System.Type[1];
				pTypes[0] = ty;
				return true;
			}
			for ( int i = 0 ; i < pTypes.Length ; i++)
			{
				if ( pTypes[i].Equals(ty)) return false;
			}
			System.Type[] newT = new System.Type[pTypes.Length+1];
			for ( int i = 0 ; i < pTypes.Length ; i++)
			{
				newT[i] = pTypes[i];
			}
			newT[pTypes.Length] = ty;
			pTypes = newT;
			return true;
		}

		public void RemoveType( Type ty )
		{
			if ( pTypes != null ) 
			{
				for ( int i = 0 ; i < pTypes.Length ; i++)
				{
					// Removes the first match by copying the other entries into a shorter array.
					// For [A, B, C], removing B at i = 1: j = 0 keeps A at 0, j = 1 is skipped,
					// and j = 2 moves C to 1, giving [A, C]. Removing the only type sets the array
					// to null, which Count reports as 0.
					if ( pTypes[i].Equals(ty) ) 
					{
						if ( pTypes.Length == 1 ) {pTypes = null; return;}
						System.Type[] newT = new System.Type[pTypes.Length-1];
						for ( int j = 0 ; j < pTypes.Length ; j++)
						{
							if ( j < i ) newT[j] = pTypes[j];
							else if ( j > i ) newT[j-1] = pTypes[j];
						}
						pTypes = newT;
						return;
					}
				}
			}
		}

		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context)
		{
			int n = Count;
			info.AddValue("n",n);
			// After the count under "n", each type is written under "i" plus its index, such as i0
			// and i1.
			for ( int i = 0 ; i < n ; i++)
			{
				info.AddValue("i" + i.ToString(),pTypes[i].AssemblyQualifiedName);
			}
		}

		protected PerformerTypes(System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context)
		{
			int n = info.GetInt32("n");
			if ( n > 0 )  
			{
				for (int i = 0 ; i < n ; i++)
				{
					string s = info.GetString("i" + i.ToString());
					// A name that cannot be resolved is skipped.
					Type t = Type.GetType(s);
					// Loading through AddType also discards a type equal to one already loaded.
					if ( t != null ) AddType(t);
				}
			}
		}
		#region ICloneable Members

		public object Clone()
		{
			// Builds a new array through AddType that holds the same Type references.
			PerformerTypes pts = new PerformerTypes();
			if ( pTypes != null ) 
			{
				for ( int i = 0 ; i < pTypes.Length ; i++)
				{
					pts.AddType(pTypes[i]);
				}
			}
			return pts;
		}

		#endregion

		public override string ToString()
		{
			string s = "";
			if ( pTypes != null ) 
			{
				for ( int i = 0 ; i < pTypes.Length ; i++)
				{
					// Each type name is followed by a semicolon, the last included, as in "A;B;".
					// An empty list gives an empty string.
					s += (pTypes[i].ToString() + ";");
				}
			}
			return s;
		}
	}


	[Serializable]
	public class PropDropTypes :clsProperty, System.Runtime.Serialization.ISerializable ,System.ICloneable
	{
		public static DropTypes ToDropTypes(object p)
		{
			// Null, or a value that is not a DropTypes, becomes a new empty DropTypes, so callers
			// never receive null.
			if ( p == null )
				return new DropTypes();
			if ( p is DropTypes )
				return (DropTypes)p;
			return new DropTypes();
		}

		public PropDropTypes()
		{
			//default values
			oValue = new DropTypes();
		}

		public PropDropTypes(object p)
		{
			//input attribute values
			oValue = ToDropTypes(p);
		}

		public override bool setProperty( Object oVal )
		{
			// Only a non-null DropTypes is stored. Other values return false and keep the current
			// one.
			if ( PropDropTypesDesc.IsValidValue(oVal))
				{
					oValue = oVal;
					return true;
				}
			return false;
		}
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info,context);
			DropTypes dtypes = ToDropTypes(oValue);
			info.AddValue("c",(object)dtypes,typeof(DropTypes));
		}

		protected PropDropTypes(System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context):base(info,context)
		{
			oValue = info.GetValue("c",typeof(DropTypes));
		}
		#region ICloneable Members

		public object Clone()
		{
			return Clone2();
		}

		#endregion
	}


	public class PropDropTypesDesc :clsPropertyDesc , System.ICloneable
	{
		protected override void  clsInit()
		{
			objProperty = new PropDropTypes() ;
		}
		public PropDropTypesDesc()
		{
		
		}

		public PropDropTypesDesc( int idx , bool common, object sample) : base(idx, common,sample)
		{
		
		}
		#region ICloneable Members

		object System.ICloneable.Clone()
		{
			return Clone2();
		}

		#endregion

		public static bool IsValidValue( object v )
		{
			if ( v != null && v is DropTypes )
				return true;
			return false;
		}

		public override bool  showSelectionDialog(Form frmOwner, ref object retValue)
		{
			// Opens the dialog every time, seeded with an empty DropTypes when no DropTypes is
			// stored. On OK the dialog's dropTypes is stored first, then returned.
			DropTypes dropTypes = PropDropTypes.ToDropTypes(objProperty.getCoreValue());
			dlgDropTypes dlg = new dlgDropTypes();
			dlg.LoadData(dropTypes);
			if ( clsAppGlobals.ShowModule(dlg,frmOwner) == DialogResult.OK ) 
			{
				objProperty.setProperty(dlg.dropTypes as object);
				retValue = dlg.dropTypes as object;
				return true;
			}
			return false;
		}

		public override bool allowInPlaceEditing()
		{
			return false;
		}

		public override bool useSelectionDialog()
		{
			return (true);
		}
	}
}
