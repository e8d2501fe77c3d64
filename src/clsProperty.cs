/*
 * clsProperty holds one value whose runtime type, once set, stays fixed: setProperty and
 * FromString convert incoming data to the stored value's TypeCode instead of replacing it, and
 * failures leave the value unchanged. Static To* helpers convert arbitrary objects to a target
 * type, returning a default instead of throwing. AssignOwner walks an owner's property descriptors
 * and hands each the owner. Values serialize as a type code plus the value, with a type name for
 * objects, and the protected constructor reads that layout back; clsEPcolor stores a Color as a
 * single ARGB integer instead.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	[Serializable]
	public class clsProperty : ISerializable , ICloneable
	{
		/// <summary>
		/// Dispatches on the target's TypeCode to the matching lenient helper below, so a failed
		/// conversion yields that helper's default instead of an exception; targets with no case,
		/// such as Object or DBNull, get v unchanged.
		/// </summary>
		public static object ToObject( object v, Type target )
		{
			TypeCode tc = Type.GetTypeCode( target );
			switch( tc )
			{
				case TypeCode.Boolean:
					return ToBool( v );
				case TypeCode.Byte:
					return ToByte( v );
				case TypeCode.Char:
					return ToChar( v );
				case TypeCode.DateTime:
					return ToDateTime( v );
				case TypeCode.Decimal:
					return ToDecimal( v );
				case TypeCode.Double:
					return ToDouble( v );
				case TypeCode.Int16:
					return ToInt16( v );
				case TypeCode.Int32:
					return ToInt( v );
				case TypeCode.Int64:
					return ToLong( v );
				case TypeCode.SByte:
					return ToSByte( v );
				case TypeCode.Single:
					return ToFloat( v );
				case TypeCode.String:
					return ToString( v );
				case TypeCode.UInt16:
					return ToU16( v );
				case TypeCode.UInt32:
					return ToU32( v );
				case TypeCode.UInt64:
					return ToU64( v );
				default:
					return v;
			}

		}

		/// <summary>
		/// A byte[] input is returned as is; anything else becomes one byte per character of its
		/// ToString text, so "AB" gives {65, 66}. Null input returns null.
		/// </summary>
		public static byte[] ToBytes( object v )
		{
			byte[] ret = null;
			if( v != null )
			{
				try
				{
					ret = (byte[])v;
				}
				catch
				{
				}
				if( ret == null )
				{
					try
					{
						String str = v.ToString();
						char[] chs = str.ToCharArray();
						ret = new byte[chs.Length];
						for( int i = 0; i < chs.Length; i ++ )
						{
							ret[i] = Convert.ToByte(chs[i]);
						}
					}
					catch{
					}
				}
			}
			return ret;
		}
		/// <summary>
		/// This and the following numeric helpers wrap Convert and return 0 on any exception,
		/// covering overflow (300 to ToByte gives 0), unparsable strings and unsupported types.
		/// </summary>
		public static byte ToByte( object v )
		{
			byte ret = 0;
			try
			{
				ret = Convert.ToByte( v );
			}
			catch{
			}
			return ret;
		}
		public static sbyte ToSByte( object v )
		{
			sbyte ret = 0;
			try{
				ret = Convert.ToSByte( v );
			}catch{
			}
			return ret;
		}
		public static ushort ToU16( object v )
		{
			ushort ret = 0;
			try{
				ret = Convert.ToUInt16( v );
			}catch{
			}
			return ret;
		}
		public static uint ToU32( object v )
		{
			uint ret = 0;
			try{
				ret = Convert.ToUInt32( v );
			}catch{
			}
			return ret;
		}
		public static ulong ToU64( object v )
		{
			ulong ret = 0;
			try{
				ret = Convert.ToUInt64( v );
			}catch{
			}
			return ret;
		}
		/// <summary>
		/// Null and anything Convert.ToDateTime rejects both return the same fixed fallback date
		/// built below.
		/// </summary>
		public static DateTime ToDateTime( object v )
		{
			if( v == null )
				return new DateTime( 1960, 1, 1, 0, 0, 0, 0 );
			try
			{
				DateTime lt = Convert.ToDateTime( v );
				return lt;
			}
			catch
			{
				return new DateTime( 1960, 1, 1, 0, 0, 0, 0 );
			}
		}
		/// <summary>
		/// A few source types are handled explicitly: booleans become 'Y' or 'N', strings give
		/// their first character or char 0 when empty, and Char, Byte and Int16 map by code point.
		/// </summary>
		public static char ToChar( object v )
		{
			if( v == null )
				return (char)0;

			TypeCode tc = Convert.GetTypeCode( v );
			if( tc == TypeCode.Char )
				return (char)v;
			if( tc == TypeCode.Byte )
				return (char)(byte)v;
			if( tc == TypeCode.Boolean )
			{
				bool bv = (bool)v;
				if( bv )
					return 'Y';
				else
					return 'N';
			}
			else if( tc == TypeCode.Int16 )
			{
				short hv = (short)v;
				return (char)hv;
			}
			else if( tc == TypeCode.String )
			{
				string s = v.ToString();
				if( s.Length == 0 )
					return (char)0;
				else
					return s[0];
			}
			else
			{
				try
				{
					// The unboxing cast succeeds only for a boxed Int32; other types such as long
					// or double throw here and end at char 0.
					int iv = (int)v;
					return (char)iv;
				}
				catch
				{
				}
			}
			return (char)0;
		}
		/// <summary>
		/// Strings are judged by trying, in order, an integer parse, a floating parse and a few
		/// words: "0" and "0.0" are false, "2" and "0.5" are true, "no", "false" and "off" in any
		/// case are false, and every other non-empty text, such as "yes" or "abc", is true.
		/// </summary>
		public static bool ToBool( object v )
		{
			if( v == null )
				return false;

			TypeCode tc = Convert.GetTypeCode( v );
			if( tc == TypeCode.Boolean )
				return (bool)v;

			if( tc == TypeCode.String )
			{
				string ss = (string)v;
				ss = ss.Trim();
				if( ss.Length == 0 )
					return false;

				try
				{
					Int64 iv = Convert.ToInt64(ss);
					if( iv == 0 )
						return false;
					else
						return true;
				}
				catch
				{
				}
				try
				{
					double iv = Convert.ToDouble(ss);
					if( iv == 0 )
						return false;
					else
						return true;
				}
				catch
				{
				}
				ss = ss.ToLower();
				if( ss == "no" )
					return false;
				if( ss == "false" )
					return false;
				if( ss == "off" )
					return false;
				return true;
			}

			{
				// Non-string values try Convert.ToBoolean first, then a nonzero Int32 check; a
				// value that fails both, or converts to integer 0, ends as false.
				try
				{
					bool iv = Convert.ToBoolean(v);
					return iv;
				}
				catch{
				}
				try
				{
					int iv = Convert.ToInt32(v);
					if( iv != 0 )
						return true;
				}
				catch{
				}
			}
			return false;
		}
		/// <summary>
		/// Accepts a Color, an integer or numeric string taken as ARGB, or text in the form
		/// Color.ToString produces; null and anything unrecognised yield Color.Black.
		/// </summary>
		public static Color ToColor( object v )
		{
			if( v == null )
				return Color.Black;

			Color ret = Color.Black;
			Type tp = v.GetType();
			if( tp.Equals( tpColor ) )
			{
				ret = (Color)v;
				return ret;
			}

			try
			{
				int iv =Convert.ToInt32(v);
				ret = Color.FromArgb( iv );
				return ret;
			}
			catch
			{
			}
			string h = ToString( v );
			h = h.Trim();
			h = h.ToUpper();
			// Strips a leading COLOR word and one pair of brackets: "Color [Red]" becomes "RED"
			// and "Color [A=255, R=10, G=20, B=30]" becomes "A=255, R=10, G=20, B=30".
			if( h.IndexOf( "COLOR" ) == 0 )
			{
				h = h.Substring(5);
				h = h.Trim();
				if( h.Length > 2 )
				{
					if( h[0] == '[' )
					{
						h = h.Substring(1, h.Length-2 );
					}
				}
			}
			// Each component is read up to the next comma after its prefix, with the text trimmed
			// between fields, so the example above gives FromArgb(255, 10, 20, 30). A missing
			// prefix or comma leaves ok false, and an unparsable or out-of-range number throws;
			// both end as black.
			if( h.IndexOf( "A=" ) == 0 )
			{
				bool ok = false;
				h = h.Substring(2);
				int idx = h.IndexOf(',');
				if( idx > 0 )
				{
					try
					{
						int a = Convert.ToInt32( h.Substring(0, idx ));
						h = h.Substring( idx+1);
						h = h.Trim();
						if( h.IndexOf( "R=") == 0 )
						{
							h = h.Substring(2);
							idx = h.IndexOf(',');
							if( idx > 0 )
							{
								int r = Convert.ToInt32( h.Substring( 0, idx ) );
								h = h.Substring( idx+1);
								h = h.Trim();
								if( h.IndexOf( "G=") == 0 )
								{
									h = h.Substring( 2 ) ;
									idx = h.IndexOf(',');
									if( idx > 0 )
									{
										int g = Convert.ToInt32( h.Substring( 0, idx ) );
										h = h.Substring( idx+1);
										h = h.Trim();
										if( h.IndexOf( "B=") == 0 )
										{
											h = h.Substring( 2 ) ;
											int b = Convert.ToInt32( h );
											ret = Color.FromArgb( a, r,g,b);
											ok = true;
										}
									}
								}
							}
						}
					}
					catch
					{
						ret = Color.Black;
					}				
				}

				if( !ok )
					ret = Color.Black;

			}
			else
			{
				try
				{
					// Other text is matched case-insensitively against KnownColor names, so "RED"
					// gives Color.Red; no match gives black.
					int x = (int)( Enum.Parse( typeof( KnownColor), h, true ) ) ;
					KnownColor kc = (KnownColor)x;
					ret = Color.FromKnownColor( kc );
				}
				catch
				{
					ret = Color.Black;
				}
			}
			return ret;
		}
		public static double ToDouble( object v )
		{
			double ret = 0;
			if( v != null )
			{
				try
				{
					ret = Convert.ToDouble( v );
				}
				catch
				{
				}
			}
			return ret;
		}
		public static decimal ToDecimal( object v )
		{
			decimal ret = 0;
			if( v != null )
			{
				try{
					ret = Convert.ToDecimal( v );
				}catch{
				}
			}
			return ret;
		}
		public static float ToFloat( object v )
		{
			float ret = 0;
			if( v != null )
			{
				try{
					ret = Convert.ToSingle( v );
				}catch{
				}
			}
			return ret;
		}
		/// <summary>
		/// A boxed Int32 is unboxed directly and an IntPtr goes through its own ToInt32, because
		/// Convert cannot take an IntPtr; other values use Convert.ToInt32, so 2.5 gives 2 by
		/// banker's rounding and "abc" gives 0. ToLong below follows the same pattern.
		/// </summary>
		public static int ToInt( object v )
		{
			int ret = 0;
			if( v != null )
			{
				TypeCode tc = Convert.GetTypeCode( v );
				if( tc == TypeCode.Int32 )
				{
					return (Int32)v;
				}
				else if( v is IntPtr )
				{
					IntPtr ip = (IntPtr)v;
					return ip.ToInt32();
				}


				try
				{
					ret = Convert.ToInt32( v );
				}
				catch
				{
				}
			}
			return ret;
		}
		public static Int16 ToInt16( object v )
		{
			Int16 ret = 0;
			if( v != null )
			{
				TypeCode tc = Convert.GetTypeCode( v );
				if( tc == TypeCode.Int16 )
				{
					return (Int16)v;
				}
				try
				{
					ret = Convert.ToInt16( v );
				}
				catch
				{
				}
			}
			return ret;
		}
		public static Int64 ToLong( object v )
		{
			Int64 ret = 0;
			if( v != null )
			{
				TypeCode tc = Convert.GetTypeCode( v );
				if( tc == TypeCode.Int64 )
				{
					return (Int64)v;
				}
				else if( v is IntPtr )
				{
					IntPtr ip = (IntPtr)v;
					return ip.ToInt64();
				}
				try
				{
					ret = Convert.ToInt64( v );
				}
				catch
				{
				}
			}
			return ret;
		}
		public static string ToString( object v )
		{
			if( v == null )
				return "";
			return v.ToString();
		}

		/// <summary>
		/// owner is used as its own IProperties list. For each index, a missing descriptor, or one
		/// whose objProperty is null, is reported through clsAppGlobals.NotifyException with the
		/// index and, when the lookup succeeds, the property name; it is then skipped so the
		/// remaining properties still get SetOwner. A null owner does nothing.
		/// </summary>
		public static void AssignOwner( IPerformer owner )
		{
			IProperties props = null;
			if( owner != null )
			{
				props = owner;
			}

			if( props != null )
			{
				int count = props.Count;
				for( int i = 0; i < count; i++ )
				{
					clsPropertyDesc pd = props.GetDescObject(i);
					if( pd == null )
					{
						string msg = "property desc " + i.ToString() +  " is null. ";
						try
						{
							msg += props.GetPropertyName(i);
						}
						catch
						{
						}
						msg = msg + " - " + owner.StaticTypeName; //add name of control
						 
						clsAppGlobals.NotifyException( props, new Exception( msg ) );
						continue;
					}

					if( pd.objProperty == null )
					{
						string msg = "property " + i.ToString() +  " is null. ";
						try
						{
							msg += props.GetPropertyName(i);
						}
						catch
						{
						}
						clsAppGlobals.NotifyException( props, new Exception( msg ) );
						continue;
					}

					pd.SetOwner( owner );
				}
			}
		}

        /// <summary>
        /// Cached runtime types for comparisons; setProperty uses tpColor to send Color-valued
        /// properties through ToColor.
        /// </summary>
        protected static Type tpColor = Color.Black.GetType();
		protected static Type tpCursor = Cursors.Default.GetType();

		/// <summary>
		/// Clone2 hands this same reference to the copy.
		/// </summary>
		public IPerformer owner = null;
		/// <summary>
		/// The held value. Its runtime type, fixed by the first non-null assignment, decides how
		/// setProperty and FromString convert later input.
		/// </summary>
		protected Object oValue = null;
		public clsProperty()
		{
		}
		public clsProperty( Object o )
		{
			oValue = o;
		}

		public virtual bool IsMultipleValued()
		{
			return false;
		}
		public virtual bool GetFirstItem( ref object itemKey, ref object itemValue )
		{
			return false;
		}
		public virtual bool GetNextItem( object currentKey, ref object nextKey, ref object nextValue )
		{
			return false;
		}

		/// <summary>
		/// A null value accepts any type. Otherwise tp is accepted when it equals or derives from
		/// the stored type, when both are value types (so an int property accepts double), or when
		/// tp is string.
		/// </summary>
		public virtual bool IsCompatible( Type tp )
		{
			if( oValue == null )
				return true;

			Type type = oValue.GetType();
			if( type.Equals( tp ) )
				return true;

			if( tp.IsSubclassOf( type ) )
				return true;

			if( type.IsValueType && tp.IsValueType )
			{
				return true;
			}

			if( tp.Equals( typeof(string) ) )
				return true;

			return false;

		}


		/// <summary>
		/// Builds a fresh instance of the runtime subclass, which therefore needs a parameterless
		/// constructor, and shares owner. Object-coded values that implement ICloneable are stored
		/// as their Clone result; strings, primitives, null and other objects go through
		/// setTypeAndValue directly, bypassing setProperty's conversion.
		/// </summary>
		public virtual clsProperty Clone2()
		{
			Type tp = GetType();
			clsProperty prop = (clsProperty)Activator.CreateInstance( tp );

			prop.owner = this.owner ;
			TypeCode tc = Convert.GetTypeCode( oValue );
			if( tc == TypeCode.String )
			{
				string s = (string)oValue	;
				if( s.Length == 0 )
					prop.setTypeAndValue( "");
				else
					prop.setTypeAndValue( s.Substring( 0, s.Length ) );
			}
			else if( tc == TypeCode.Object )
			{
				ICloneable c = oValue as ICloneable;
				if( c != null )
					prop.setTypeAndValue( c.Clone() );
				else
					prop.setTypeAndValue( oValue );
			}
			else
			{
				prop.setTypeAndValue(oValue);
			}
			return prop;
		}
		object ICloneable.Clone()
		{
			return this.Clone2();
		}
		public virtual object getValue()
		{
			return oValue;
		}
		public virtual object getCoreValue()
		{
			// When the held value is a clsPerformerProp, the result comes from its GetValue rather
			// than the wrapper itself; the keyed overload ignores key and does the same.
			clsPerformerProp pp = oValue as clsPerformerProp;
			if( pp != null )
			{
				return pp.GetValue();
			}
			return oValue;
		}
		public virtual object getCoreValue( object key )
		{
			return this.getCoreValue();
		}

		/// <summary>
		/// These instance conversions apply only to values with a non-Object TypeCode; an Object
		/// value yields a fixed default (0, false, '.' or DateTime.Now). Unlike the static helpers,
		/// most of them let Convert exceptions escape; only ToByte, ToInt32 and ToInt64 swallow
		/// them. setProperty calls them inside its try block.
		/// </summary>
		public virtual byte ToByte()
		{
			TypeCode tc = Convert.GetTypeCode( oValue );
			if( tc != TypeCode.Object )
			{
				try{
					return Convert.ToByte( oValue );
				}catch{
				}
			}
			return 0;
		}

		public virtual bool ToBoolean()
		{
			TypeCode tc = Convert.GetTypeCode( oValue );
			if( tc != TypeCode.Object )
			{
				return Convert.ToBoolean( oValue );
			}
			return false;
		}

		public virtual char ToChar()
		{
			TypeCode tc = Convert.GetTypeCode( oValue );
			if( tc != TypeCode.Object )
			{
				return Convert.ToChar( oValue );
			}
			return '.';
		}
		public virtual DateTime ToDateTime()
		{
			TypeCode tc = Convert.GetTypeCode( oValue );
			if( tc != TypeCode.Object )
			{
				return Convert.ToDateTime( oValue );
			}
			return DateTime.Now;
		}
		public virtual decimal ToDecimal()
		{
			TypeCode tc = Convert.GetTypeCode( oValue );
			if( tc != TypeCode.Object )
			{
				return Convert.ToDecimal( oValue );
			}
			return 0;
		}

		public virtual double ToDouble()
		{
			TypeCode tc = Convert.GetTypeCode( oValue );
			if( tc != TypeCode.Object )
			{
				return Convert.ToDouble( oValue );
			}
			return 0;
		}
		public virtual Int16 ToInt16()
		{
			TypeCode tc = Convert.GetTypeCode( oValue );
			if( tc != TypeCode.Object )
			{
				return Convert.ToInt16( oValue );
			}
			return 0;
		}

		public virtual int ToInt32()
		{
			return ToInt( oValue );
		}
		public virtual Int64 ToInt64()
		{
			return ToLong( oValue );
		}

		public virtual sbyte ToSByte()
		{
			TypeCode tc = Convert.GetTypeCode( oValue );
			if( tc != TypeCode.Object )
			{
				return Convert.ToSByte( oValue );
			}
			return 0;
		}
		public virtual float ToSingle()
		{
			TypeCode tc = Convert.GetTypeCode( oValue );
			if( tc != TypeCode.Object )
			{
				return Convert.ToSingle( oValue );
			}
			return (float)0;
		}

		public virtual ushort ToUInt16()
		{
			TypeCode tc = Convert.GetTypeCode( oValue );
			if( tc != TypeCode.Object )
			{
				return Convert.ToUInt16( oValue );
			}
			return 0;
		}

		public virtual uint ToUInt32()
		{
			TypeCode tc = Convert.GetTypeCode( oValue );
			if( tc != TypeCode.Object )
			{
				return Convert.ToUInt32( oValue );
			}
			return 0;
		}
		public virtual ulong ToUInt64()
		{
			TypeCode tc = Convert.GetTypeCode( oValue );
			if( tc != TypeCode.Object )
			{
				return Convert.ToUInt64( oValue );
			}
			return 0;
		}



		/// <summary>
		/// Replaces the value only when val has exactly the same runtime type, so a derived type is
		/// refused with false. Both oValue and val must be non-null, which setProperty ensures
		/// before calling.
		/// </summary>
		public virtual bool fromObject( Object val )
		{
			Type tp = oValue.GetType();
			Type v_tp = val.GetType();

			if( tp.Equals( v_tp ) )
			{
				oValue = val;
				return true;
			}
			else
			{
				return false;
			}
		}

		public virtual bool setProperty( object key, object oVal )
		{
			return this.setProperty( oVal );
		}
		/// <summary>
		/// The first non-null value fixes the stored type and null clears it; any other value is
		/// converted to the stored type's TypeCode, returning true on success. On any exception the
		/// method returns false and the old value stays, because oValue is written only after the
		/// switch completes.
		/// </summary>
		public virtual bool setProperty( object oVal )
		{
			bool ret = true;
			if( oValue == null )
			{
				oValue = oVal;
			}
			else if( oVal == null )
			{
				oValue = oVal;
			}
			else
			{
				ret = false;
				Type tp = oValue.GetType();
				TypeCode tc = Type.GetTypeCode( tp );

				Type tp2 = oVal.GetType();
				TypeCode tc2 = Type.GetTypeCode( tp2 );

				try
				{
					Object ret_val = oValue;
					switch( tc )
					{
						case TypeCode.Byte:
							if( tc2 != TypeCode.Object )
								ret_val = Convert.ToByte( oVal );
							else
							{
								// A source whose TypeCode is Object is cast to clsProperty and
								// read through its own conversion; any other object fails this
								// cast, so setProperty returns false and keeps its value.
								clsProperty tp1 = (clsProperty)oVal;
								if( tp1 != null )
									ret_val = tp1.ToByte();
							}
							break;
						case TypeCode.Boolean:
							if( tc2 != TypeCode.Object )
								ret_val = Convert.ToBoolean( oVal );
							else
							{
								clsProperty tp1 = (clsProperty)oVal;
								if( tp1 != null )
									ret_val = tp1.ToBoolean();
							}
							break;
						case TypeCode.Char:
							if( tc2 != TypeCode.Object )
								ret_val = Convert.ToChar( oVal );
							else
							{
								clsProperty tp1 = (clsProperty)oVal;
								if( tp1 != null )
									ret_val = tp1.ToChar();
							}
							break;
						case TypeCode.DateTime:
							if( tc2 != TypeCode.Object )
								ret_val = Convert.ToDateTime( oVal );
							else
							{
								clsProperty tp1 = (clsProperty)oVal;
								if( tp1 != null )
									ret_val = tp1.ToDateTime();
							}
							break;
						// A stored DBNull is replaced with null, whatever is assigned.
						case TypeCode.DBNull:
							ret_val = null;
							break;
						case TypeCode.Decimal:
							if( tc2 != TypeCode.Object )
								ret_val = Convert.ToDecimal( oVal );
							else
							{
								clsProperty tp1 = (clsProperty)oVal;
								if( tp1 != null )
									ret_val = tp1.ToDecimal();
							}
							break;
						case TypeCode.Double:
							if( tc2 != TypeCode.Object )
								ret_val = Convert.ToDouble( oVal );
							else
							{
								clsProperty tp1 = (clsProperty)oVal;
								if( tp1 != null )
									ret_val = tp1.ToDouble();
							}
							break;
						case TypeCode.Empty:
							ret_val = null;
							break;
						// The Int16, Int32 and Int64 cases try Convert first: a double 3.7 is
						// rounded to 4, while the string "3.7" fails Convert and the fallback
						// parses it as double and truncates to 3. An overflowing fallback such as
						// "1e10" into Int32 throws, so the value is kept and false returned.
						case TypeCode.Int16:
							if( tc2 != TypeCode.Object )
							{
								try
								{
									ret_val = Convert.ToInt16( oVal );
								}
								catch
								{
									double iv = Convert.ToDouble( oVal );
									ret_val = checked( (Int16)iv );
								}
							}
							else
							{
								clsProperty tp1 = (clsProperty)oVal;
								if( tp1 != null )
									ret_val = tp1.ToInt16();
							}
							break;

						case TypeCode.Int32:
							if( tc2 != TypeCode.Object )
							{
								try
								{

									ret_val = Convert.ToInt32( oVal );
								}catch{
									double iv = Convert.ToDouble( oVal );
									ret_val = checked( (Int32)iv );
								}
							}
							else
							{
								clsProperty tp1 = (clsProperty)oVal;
								if( tp1 != null )
									ret_val = tp1.ToInt32();
							}
							break;
						case TypeCode.Int64:
							if( tc2 != TypeCode.Object )
							{
								try
								{
									ret_val = Convert.ToInt64( oVal );
								}
								catch
								{
									double iv = Convert.ToDouble( oVal );
									ret_val = checked( (Int64)iv );
								}
							}
							else
							{
								clsProperty tp1 = (clsProperty)oVal;
								if( tp1 != null )
									ret_val = tp1.ToInt64();
							}
							break;
						// Color properties accept anything ToColor understands; other object
						// values go to fromObject and return its result directly, skipping the
						// assignment below.
						case TypeCode.Object:
							if( tp.Equals( tpColor ) )
							{
								ret_val = clsProperty.ToColor( oVal );
							}
							else
							{
								return fromObject( oVal );
							}
							break;

						case TypeCode.SByte:
							if( tc2 != TypeCode.Object )
								ret_val = Convert.ToSByte( oVal );
							else
							{
								clsProperty tp1 = (clsProperty)oVal;
								if( tp1 != null )
									ret_val = tp1.ToSByte();
							}
							break;
						case TypeCode.Single:
							if( tc2 != TypeCode.Object )
								ret_val = Convert.ToSingle( oVal );
							else
							{
								clsProperty tp1 = (clsProperty)oVal;
								if( tp1 != null )
									ret_val = tp1.ToSingle();
							}
							break;
						case TypeCode.String:
							if( tc2 != TypeCode.Object )
								ret_val = Convert.ToString( oVal );

							else
							{
								clsProperty tp1 = (clsProperty)oVal;
								if( tp1 != null )
									ret_val = tp1.ToString();
							}
							break;

						case TypeCode.UInt16:
							if( tc2 != TypeCode.Object )
								ret_val = Convert.ToUInt16( oVal );
							else
							{
								clsProperty tp1 = (clsProperty)oVal;
								if( tp1 != null )
									ret_val = tp1.ToUInt16();
							}
							break;
						case TypeCode.UInt32:
							if( tc2 != TypeCode.Object )
								ret_val = Convert.ToUInt32( oVal );
							else
							{
								clsProperty tp1 = (clsProperty)oVal;
								if( tp1 != null )
									ret_val = tp1.ToUInt32();
							}
							break;
						case TypeCode.UInt64:
							if( tc2 != TypeCode.Object )
								ret_val = Convert.ToUInt64( oVal );
							else
							{
								clsProperty tp1 = (clsProperty)oVal;
								if( tp1 != null )
									ret_val = tp1.ToUInt64();
							}
							break;
					}

					oValue = ret_val;
					ret = true;


				}
				catch{
				}
			}
			return ret;

		}
		public virtual void setTypeAndValue( object oVal )
		{
			oValue = oVal;
		}

		public virtual string ToDispString()
		{
			if( oValue == null )
				return "";
			return oValue.ToString();
		}
		public override string ToString()
		{
			return ToDispString();
		}
		/// <summary>
		/// Parses text into the stored value's type, or stores the text itself when the value is
		/// null or has an Object or String type code. Booleans are false when the first character
		/// is n, f or 0 in any case, so "No" and "0" give false and "yes" gives true. Parse
		/// failures, including empty text for a boolean, leave the value unchanged.
		/// </summary>
		public virtual void FromString( string s )
		{
			if( oValue == null )
			{
				oValue = s;
			}
			else
			{
				Type tp = oValue.GetType();
				TypeCode tc = Type.GetTypeCode( tp );

				try
				{
					object v = oValue;
					switch( tc )
					{
						case TypeCode.Byte:
							v = Convert.ToByte(s);break;
						case TypeCode.Boolean:
		
							s = s.ToLower();
							if( s[0] == 'n' || s[0] == 'f' || s[0] == '0' )
								v = false;
							else
								v = true;
							break;

						case TypeCode.Char:
							if( s.Length > 0 )
								v = s[0];		
							else
								v = (char)0;
							break;
						case TypeCode.DateTime:
							v = Convert.ToDateTime(s);break;
						case TypeCode.Decimal:
							v = Convert.ToDecimal(s);break;
						case TypeCode.Double:
							v = Convert.ToDouble(s);break;
						case TypeCode.Empty:
							v = s;break;
						case TypeCode.Int16:
							v = Convert.ToInt16(s);break;
						case TypeCode.Int32:
							v = Convert.ToInt32(s);break;
						case TypeCode.Int64:
							v = Convert.ToInt64(s);break;
						case TypeCode.Object:
							v = s;break;
						case TypeCode.SByte:
							v = Convert.ToSByte(s);break;
						case TypeCode.Single:
							v = Convert.ToSingle(s);break;
						case TypeCode.String:
							v = s;break;
						case TypeCode.UInt16:
							v = Convert.ToUInt16(s);break;
						case TypeCode.UInt32:
							v = Convert.ToUInt32(s);break;
						case TypeCode.UInt64:
							v = Convert.ToUInt64(s);break;
					}
					oValue = v;
				}catch{
				}
			}
		}

		/// <summary>
		/// Writes T as the TypeCode number, then V for primitive types; for Object values it also
		/// writes C with the assembly-qualified type name so the constructor below can resolve it.
		/// A null value is first replaced with an empty string, which changes the live object and
		/// makes it deserialize as a string.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if( oValue == null )
				oValue = "";

			Type tp = oValue.GetType();

			TypeCode tc = Type.GetTypeCode( tp );

			info.AddValue( "T", (int)tc );
			if( tc != TypeCode.DBNull && tc != TypeCode.Empty && tc != TypeCode.Object )
			{
				info.AddValue( "V", oValue );
			}
			else if( tc == TypeCode.Object )
			{
				info.AddValue( "C", tp.AssemblyQualifiedName );
				info.AddValue( "V", oValue );
			}

		}

		/// <summary>
		/// Reads the layout written by GetObjectData, using the typed getter for T's type code.
		/// DBNull and Empty restore null, and any failure, such as a C name that Type.GetType
		/// cannot resolve, is swallowed and leaves the value null.
		/// </summary>
		protected clsProperty( SerializationInfo info, StreamingContext context)
		{
			try{
				int v = info.GetInt32( "T" );
				TypeCode tc = (TypeCode)v;
				switch( tc )
				{
					case TypeCode.Byte:
						oValue = (byte)info.GetByte("V");
						break;
					case TypeCode.Boolean:
						oValue = (bool)info.GetBoolean("V");
						break;

					case TypeCode.Char:
						oValue = (char)info.GetChar("V");
						break;
					case TypeCode.DateTime:
						oValue = (DateTime)info.GetDateTime("V");
						break;
					case TypeCode.DBNull:
						oValue = null;
						break;
					case TypeCode.Decimal:
						oValue = (decimal)info.GetDecimal("V");
						break;
					case TypeCode.Double:
						oValue = (double)info.GetDouble("V");
						break;
					case TypeCode.Empty:
						oValue = null;
						break;
					case TypeCode.Int16:
						oValue = (Int16)info.GetInt16("V");
						break;
					case TypeCode.Int32:
						oValue = (int)info.GetInt32("V");
						break;
					case TypeCode.Int64:
						oValue = (Int64)info.GetInt64("V");
						break;
					case TypeCode.Object:
						string type_name = info.GetString( "C" );
						Type tp = Type.GetType( type_name );
						oValue = info.GetValue( "V", tp );
						break;
					case TypeCode.SByte:
						oValue = (sbyte)info.GetSByte("V");
						break;
					case TypeCode.Single:
						oValue = (Single)info.GetSingle("V");
						break;
					case TypeCode.String:
						oValue = info.GetString("V");
						break;
					case TypeCode.UInt16:
						oValue = (UInt16)info.GetUInt16("V");
						break;
					case TypeCode.UInt32:
						oValue = (UInt32)info.GetUInt32("V");
						break;
					case TypeCode.UInt64:
						oValue = (UInt64)info.GetUInt64("V");
						break;
				}
			}
			catch{
			}
		}
	}

	/// <summary>
	/// Holds a Color and serializes it as one ARGB integer under c instead of the base layout.
	/// Clone2 builds the copy through the Object constructor, so the copy holds the same color.
	/// </summary>
	[Serializable]
	public class clsEPcolor : clsProperty, ISerializable , ICloneable
	{
		object ICloneable.Clone()
		{
			return this.Clone2();
		}
		public override clsProperty Clone2()
		{
			clsEPcolor ret = new clsEPcolor( this.oValue );
			return ret;
		}
		/// <summary>
		/// A value that is not a Color writes 0, which reads back as Color.FromArgb(0), fully
		/// transparent black.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			int v = 0;
			try{
				v = ((Color)oValue).ToArgb();
			}catch{
			}
			info.AddValue("c",v);
		}
		protected clsEPcolor( SerializationInfo info, StreamingContext context)
		{
			int v = info.GetInt32("c");
			try
			{
				Color c = Color.FromArgb( v );
				oValue = c;
			}
			catch
			{
			}
		}
		public clsEPcolor()
		{
			oValue = Color.Black;
		}
		/// <summary>
		/// Null gives black and a non-Color object gives white; only a boxed Color is kept.
		/// </summary>
		public clsEPcolor( Object o )
		{
			if( o == null )
			{
				oValue = Color.Black;
				return ;
			}
			try{
				oValue = (Color)o;
			}catch
			{
				oValue = Color.White;
			}
		}
		/// <summary>
		/// Expects a decimal ARGB integer: "-16777216", which is 0xFF000000 as a signed int, gives
		/// opaque black. Text that int.Parse rejects, including names such as "Red", leaves the
		/// color unchanged.
		/// </summary>
		public override void FromString(string s)
		{
			try{
				int v = int.Parse( s );
				Color c = Color.FromArgb( v );
				oValue = c;
			}catch{
			}
		}

	}

}
