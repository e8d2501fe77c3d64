/*
 * Holds a percentage as a float fraction, so 0.5 means 50%. FromString divides parsed text by 100
 * and ToDispString multiplies by 100 before appending the sign, so text round-trips through the
 * two. bIntOnly decides whether the display is truncated to a whole number, and Clone2 carries it
 * over.
 */
using System;
using Microsoft.Win32;
using System.Runtime.Serialization;

namespace CyvoLix
{
	public class clsPropPercentDesc : clsPropertyDesc, ICloneable
	{
		protected override void clsInit()
		{
			objProperty = new clsPropPercent();
		}
		
		public clsPropPercentDesc() : base()
		{
		}
		public clsPropPercentDesc(int idx, bool common, Object sample) : base(idx, common, sample)
		{
			;
		}
		Object ICloneable.Clone() 
		{
			return this.Clone2() ;
		}
	}

	[Serializable]
	public class clsPropPercent : clsProperty, ISerializable, ICloneable
	{
		public bool bIntOnly = true;
		public clsPropPercent() : base()
		{
			float i = 0;
			oValue = i;
		}

		/// <summary>
		/// The argument is stored as given and is not divided by 100, so 0.5 displays as 50% and 50
		/// as 5000%; an inconvertible value becomes 0.
		/// </summary>
		public clsPropPercent(Object o)
		{
			float i = 0;
			try
			{
				i = Convert.ToSingle(o);
			}
			catch
			{
			}
			oValue = (float)i;
		}
		public override void FromString(string s)
		{
			float iVal = 0;
			if (s == null)
				s = "0" ;
			
			if (s.Length == 0)
				s = "0" ;

			// Only a trailing sign is stripped, so "12.5%" parses to 12.5 and is stored as 0.125.
			// If parsing fails, the previous value read from oValue is kept, or 0 when it was not
			// a float.
			if (s[s.Length-1] == '%')
			{
				s = s.Substring(0, s.Length-1) ;
			}
			
			try
			{
				iVal = (float)oValue;
			}
			catch
			{
			}

			try
			{
				float xxx = float.Parse(s) ;
				xxx /= 100;

				iVal = xxx;
			}
			catch( Exception e)
			{
				e.GetHashCode();
			}
			oValue = (float)iVal;
		}
		// Serialization support
  		public override void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			float i = 0;
			try
			{
				i = (float) oValue ;
			}
			catch
			{
			}
			info.AddValue("V", i);
		}
		protected clsPropPercent(SerializationInfo info, StreamingContext context)
		{
			float i = info.GetSingle("V");
			float i2 = (float)i;
			oValue = i2;
		}			

		public override string ToDispString() 
		{
			string est = "0%" ;
			if (oValue != null)
			{
				try
				{
					float i = (float)oValue;
					i *= 100;
					// With bIntOnly, 0.125 becomes 12.5 and is truncated to "12%"; otherwise it
					// shows "12.5%". A null or non-float value leaves "0%".
					if (bIntOnly)
						est = ((int)i).ToString() ;
					else
						est = i.ToString() ;
					est += "%" ;
				}
				catch
				{
				}
			}
			return est ;
		}
		// Example of a cloneable interface which calls the base implementation returning Another clsProperty
		Object ICloneable.Clone() 
		{
			return this.Clone2() ;
		}
		// clone this property making a deep copy of the object.
		// to be overridden by subclasses if needed
		public override clsProperty Clone2() 
		{
			clsPropPercent ret = base.Clone2() as clsPropPercent ;	// this will create the right type
			ret.bIntOnly = this.bIntOnly;
			return ret ;
		}
	}
}
