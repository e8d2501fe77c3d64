using System;
using Microsoft.Win32;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Collections;

namespace CyvoLix
{
	/// <summary>
	/// A dictionary of strings, keyed by Language codes.
	/// Use ToString to get the string for the current language.
	/// </summary>
	/// 
	[Serializable]
	public class MultiLangString : ISerializable, ICloneable
	{
		protected System.Collections.Specialized.ListDictionary strings;

		public MultiLangString()
		{
			strings = new System.Collections.Specialized.ListDictionary();
		}
		public MultiLangString( System.Collections.Specialized.ListDictionary ss)
		{
			strings = ss ;
		}
		public int Count
		{
			get
			{
				if (strings == null)
					return 0 ;
				return strings.Count ;
			}
		}
		public System.Collections.Specialized.ListDictionary Strings
		{
			get {return strings;}
		}
		public override string ToString() 
		{
			// The current language comes from clsAppGlobals.nLangCode.
			return this.GetString( clsAppGlobals.nLangCode ) ;
		}
/// <summary>
/// Convenience method for retrieving a string for a specific language
/// </summary>
        public string GetString(int nLangCode )
		{
			string sRet = "";
			// Lookup order is the requested language, then language 1, then "". Asking for 1
			// directly skips the fallback step.
			if (strings[nLangCode] != null)
			{
				sRet = strings[nLangCode].ToString() ;
				return sRet ;
			}
			if (nLangCode != 1 && strings[1] != null)
			{
				return strings[1].ToString() ;
			}
			return "" ;
		}
/// <summary>
/// Convenience method for setting a string for a specific language
/// </summary>
        public void SetString(string s, int nLangCode )
		{
            // The check on the stored value treats a key holding null the same as a missing key,
            // so the indexer is used when the key already exists.
            if (strings[nLangCode] == null)
				strings.Add(nLangCode, s);
			else
				strings[nLangCode] = s ;
			// set the default English to this string
			// if the string doesn't already exists
			if (nLangCode != 1)
			{
				if (strings[1] == null)
					strings.Add(1, s);
				else
				{
					string t = strings[1].ToString() ;
					if (t.Length == 0 || nLangCode == 0)
						strings[1] = s ;
				}
			}
		}
		public void SetString(string s)
		{
			this.SetString(s, clsAppGlobals.nLangCode) ;	
		}
		// Serialization support
  		public virtual void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			if (strings == null)
				strings = new System.Collections.Specialized.ListDictionary();
			// A null dictionary is saved as an empty one so loading always gets a dictionary back.
			info.AddValue("L", strings, strings.GetType());
		}

		protected MultiLangString(SerializationInfo info, StreamingContext context)
		{
			strings = (System.Collections.Specialized.ListDictionary)info.GetValue("L", typeof(System.Collections.Specialized.ListDictionary));
		}
		public Object Clone() 
		{
			System.Collections.Specialized.ListDictionary t = new System.Collections.Specialized.ListDictionary();
			// The copy is one level deep. Keys and values are shared, which is harmless for
			// strings.
			if (strings == null)
				strings = new System.Collections.Specialized.ListDictionary();
			else
			{
				foreach(DictionaryEntry de in strings)
				{
					t.Add(de.Key, de.Value) ;
				}
			}
			MultiLangString ds = new MultiLangString(t) ;
			return ds ;
		}
	}
	[Serializable]
	public class clsPropMultiLangString : clsProperty, ISerializable, ICloneable
	{

		/// <summary>
		/// Helper method for other classes to get a MultiLangString.  Will convert the current type 
		/// to the MultiLangString or, if no conversion possible, return a new instance.
        /// </summary>
		/// <param name="p">the value to be converted</param>
		/// <returns>A MultiLangString</returns>
		public static MultiLangString ToMultiLangString( object p )
		{
			// Null gives a new empty instance, and any non-MultiLangString is stored as its
			// ToString text under the current language.
			if (p == null)
				return new MultiLangString() ;
			if (p is MultiLangString)
				return (MultiLangString) p ;
			MultiLangString mls = new MultiLangString();
			mls.SetString( p.ToString()) ;
			return mls;
		}


		public clsPropMultiLangString() : base()
		{
			oValue = new MultiLangString() ;
		}
		public clsPropMultiLangString(object p)
		{
			oValue = ToMultiLangString(p);
		}
		Object ICloneable.Clone() 
		{
			return this.Clone2() ;
		}

		// clone this property making a deep copy of the object.
		// to be overridden by subclasses if needed
		public override clsProperty Clone2() 
		{
			// Clone2 copies the dictionary, so later edits to the copy do not change this
			// property.
			MultiLangString m = clsPropMultiLangString.ToMultiLangString(oValue) ;
			MultiLangString ml = (MultiLangString)(m.Clone()) ;

			return new clsPropMultiLangString(ml) ;
		}

	    // Serialization support
  		public override void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			MultiLangString m = clsPropMultiLangString.ToMultiLangString(oValue) ;
			info.AddValue("m", m, m.GetType());
		}

		protected clsPropMultiLangString(SerializationInfo info, StreamingContext context)
		{
			oValue = info.GetValue("m", typeof(MultiLangString));
		}

		public override string ToDispString() 
		{
			MultiLangString m = clsPropMultiLangString.ToMultiLangString(oValue) ;
			return m.ToString() ;
		}

		/// <summary>
		/// Convert the property's value to a string.  This is virtual so you may inherit 
		/// from this class and perform special string formatting if desired.
		/// </summary>
		public override string ToString() 
		{
			return this.ToDispString() ;
		}
		/// <summary>
		/// Convert a string into a property.  It is up to the type of class to determine
		/// what strings can be converted and whether or not the conversion really makes sense.
		/// </summary>
		/// <param name="s"></param>
        public override void FromString(string s)
		{
			// This edits the stored MultiLangString in place only when oValue already is one.
			// Otherwise the edit goes to a temporary and is lost.
			MultiLangString m = clsPropMultiLangString.ToMultiLangString(oValue) ;
			m.SetString(s);
		}
        public override Object getCoreValue()
		{
			MultiLangString m = clsPropMultiLangString.ToMultiLangString(oValue) ;
			// This returns the text for the current language, not the MultiLangString object.
			return m.ToString() ;
		}
		/// <summary>
		/// Assigns the passed parameter's value to the property.
		/// </summary>
		/// <param name="oVal">The property's new value</param>
        /// True if set correctly
        public override bool setProperty(Object oVal)
		{
			// Always returns true. Null becomes an empty string for the current language.
			MultiLangString m = clsPropMultiLangString.ToMultiLangString(oValue) ;
			if (oVal == null)
			{
				m.SetString("");
			}
			else
			{
				string s = oVal.ToString() ;
				m.SetString(s) ;
			}
			return true ;
		}
	}
	
	public class clsPropMultiLangStringDesc : clsPropertyDesc, ICloneable
	{
		protected override void clsInit()
		{
			objProperty = new clsPropMultiLangString();
		}

		public clsPropMultiLangStringDesc() : base()
		{
		}
		public clsPropMultiLangStringDesc(int idx, bool common, Object sample) : base(idx, common, sample)
		{
			;
		}
		Object ICloneable.Clone() 
		{
			return this.Clone2() ;
		}
	}
}
