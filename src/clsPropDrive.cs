/*
 * Holds a drive path string chosen from the logical drives that clsPropDriveDesc found, and
 * delegates validation and normalization to it. setProperty rejects an unknown drive and leaves
 * the value unchanged. FromString and the constructors instead replace an unknown drive with the
 * first listed one.
 */
using System;
using System.Runtime.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using CyvoLix;
namespace CyvoLix
{
	[Serializable()]
	public class clsPropDrive: clsProperty, ISerializable, ICloneable
	{
		#region cast
		public static string ToDrive(object p)
		{
			return clsPropDriveDesc.ToDrive(p);
		}
		#endregion
	
		public clsPropDrive()
		{
			oValue=clsPropDriveDesc.ToDrive(null);
		}
		public clsPropDrive(object p)
		{
			this.oValue=clsPropDriveDesc.ToDrive(p);
		}
		#region ICloneable メンバ
		object ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion
		#region Serializable
		public override void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			info.AddValue("d",clsPropDriveDesc.ToDrive(this.oValue));
		}
		/// <summary>
		/// The stored string is assigned exactly as read, without passing through ToDrive.
		/// </summary>
		protected clsPropDrive(SerializationInfo info, StreamingContext context)
		{
			this.oValue=info.GetString("d");
		}
		#endregion
		
		/// <summary>
		/// Returns false for a drive that is not in the list, so the caller learns that the
		/// assignment was refused.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			if(clsPropDriveDesc.IsValidValue(oVal))
			{
				oValue=ToDrive(oVal);
				return true;
			}
			return false;
		}
		public override object getCoreValue()
		{
			return oValue;
		}
		public override string ToString()
		{
			return this.ToDispString();
		}
		public override string ToDispString()
		{
			return this.oValue.ToString();
		}
		public override void FromString(string s)
		{
			this.oValue=ToDrive(s);
		}
	}
}
