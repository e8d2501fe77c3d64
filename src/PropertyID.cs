/*
 * Identifies a property by three numbers: page, performer and property. Two ids are equal when all
 * three match, the hash sums the three numbers, and serialization stores them under the keys "p",
 * "c" and "i".
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization; 

namespace CyvoLix
{
	[Serializable] 
	public class PropertyID : ISerializable
	{

		public int         PageID = 0;
		public int         PerformerID = 0;
		public int		   PropID = 0;
		/// <summary>
		/// Parameter positions of the AssignActions method: the event, then the actions.
		/// </summary>
		public const short Event = 0;
		public const short Action = 1;

		public PropertyID() { }

		/// <summary>
		/// Two ids are equal when all three numbers match; null equals only null.
		/// </summary>
		public static bool operator ==(PropertyID o, PropertyID b)
		{
			// The casts to object make these comparisons by reference, so they do not call this
			// operator again and recurse.
			if ((object)o == null || (object)b == null) return (object)o == (object)b;
	    	if( (o.PageID == b.PageID) &&
				(o.PerformerID == b.PerformerID) &&
				(o.PropID == b.PropID) )
			   return true;
			return false;
		}

		public static bool operator !=(PropertyID o, PropertyID b)
		{
			// This mirrors ==, so for any pair exactly one of the two operators returns true.
			if ((object)o == null || (object)b == null) return (object)o != (object)b;
	    	if( (o.PageID == b.PageID) &&
				(o.PerformerID == b.PerformerID) &&
  			    (o.PropID == b.PropID) )
			    return false;
			return true;
		}

		public override bool Equals(Object obj) 
		{
   	    	// Any object that is not a PropertyID, including null, is unequal.
   	    	return ((obj is PropertyID) && (this == (PropertyID)obj));
		}

		public override int GetHashCode() 
		{
  			// Summing gives equal ids equal hashes. Different ids with the same total also
  			// collide; for example, (1,2,3) and (3,2,1) both give 6.
  			return (PageID + PerformerID + PropID);
		}

		// ISerializable implementation
		public void GetObjectData( SerializationInfo info, StreamingContext context )
		{
		    info.AddValue( "p", PageID );
		    info.AddValue( "c", PerformerID );
    	    info.AddValue( "i", PropID);
		}

		protected PropertyID( SerializationInfo info, StreamingContext context )
		{
	                // The keys must match those written in GetObjectData; a missing key makes
	                // GetInt32 throw.
	                PageID = info.GetInt32("p");
	                PerformerID = info.GetInt32("c");
	                PropID = info.GetInt32("i");
		}
	}
}
