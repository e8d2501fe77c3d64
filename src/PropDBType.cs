/*
 * Wraps a database-kind enum as an editable property, and supplies a descriptor that owns the
 * fixed list of allowed choices. Every write path runs through ToDBType: the constructors,
 * setProperty and deserialization. ToDBType checks the value against the descriptor's selection
 * table and falls back to OleDB, so the stored value stays inside that table. Serialization writes
 * the value as an int under key "d", and the deserializing constructor sends it back through the
 * same check. The descriptor maps the stored value to its display name and to its position in the
 * selection list.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace CyvoLix
{
	/// <summary>
	/// 數據庫類型屬性
	/// </summary>
	[Serializable()]
	public class PropDBType:clsProperty,System.Runtime.Serialization.ISerializable,System.ICloneable 
	{
		/// <summary>
		/// 轉換函式
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		public static enumDBType ToDBType( object p)
		{
			// IsValidValue accepts only values found in the selection table. Anything else falls
			// to OleDB instead of throwing, including null or an object of another type.
			if(PropDBTypeDesc.IsValidValue(p))
				return (enumDBType)p;
			return enumDBType.OleDB;
		}
		/// <summary>
		/// 建構式
		/// </summary>
		public PropDBType()
		{
			oValue = enumDBType.OleDB;
		}

		public PropDBType(object p)
		{
			oValue = ToDBType(p);
		}

		#region ISerializable Members

		object System.ICloneable.Clone()
		{
			return Clone2();
		}

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// Running the value through ToDBType again means a value outside the table is written
			// as OleDB's integer.
			int dVal = (int)ToDBType(oValue);
			info.AddValue("d",dVal);
		}
		protected PropDBType(SerializationInfo info, StreamingContext context)
		{
			int dVal = info.GetInt32("d");
			// The integer read back goes through the same validity check, so a number not in the
			// table becomes OleDB.
			oValue = ToDBType(dVal);

		}
		#endregion

		public override bool setProperty(Object oVal)
		{
			// Unlike the constructor, this refuses an invalid value instead of substituting OleDB.
			// The current value is kept and false is returned.
			if(PropDBTypeDesc.IsValidValue( oVal))
            {
                oValue = ToDBType(oVal);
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
			return ToDispString();
		}

		public override string ToDispString()
		{
			return PropDBTypeDesc.ToString(oValue);
		}

	}

	/// <summary>
	/// 數據庫類型屬性控制器
	/// </summary>
	public class PropDBTypeDesc:clsPropertyDesc,System.ICloneable 
	{
		/// <summary>
		/// Shared by every instance. The array order here is the order SelectIndex reports and
		/// GetSelectionList exposes.
		/// </summary>
		private static stPropertySelection[] selects;
		static PropDBTypeDesc()
		{
			selects = new stPropertySelection[2];
			selects[0].sName ="SQL Server";
			selects[0].Value = enumDBType.SQLServer;
			selects[1].sName ="OleDB";
			selects[1].Value = enumDBType.OleDB;
		}

		/// <summary>
		/// 轉換為字串
		/// </summary>
		/// <param name="v"></param>
		/// <returns></returns>
		public static string ToString(object v)
		{
			string rets="";
			try
			{
				// A value that is not an enumDBType makes the cast throw, and the exception
				// message becomes the returned text. A valid enum that is missing from the table
				// returns the empty string.
				enumDBType o = (enumDBType)v;
				for(int i=0;i<selects.Length;i++)
				{
					if(o== (enumDBType)selects[i].Value)
					{
						rets = selects[i].sName;
						break;
					}
				}
			}
			catch(Exception e)
			{
				rets = e.Message;
			}
			return rets;		
		}

		#region ICloneable Members

		object System.ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion

        /// <summary>
        /// 初始化器
        /// </summary>
		protected override void clsInit() 
		{
			objProperty = new PropDBType();
		}
		/// <summary>
		/// 建構式
		/// </summary>
		public PropDBTypeDesc()
		{
		}
		/// <summary>
		/// 建構式
		/// </summary>
		/// <param name="idx"></param>
		/// <param name="common"></param>
		/// <param name="sample"></param>
		public PropDBTypeDesc(int idx,bool common,object sample):base(idx,common,sample)
		{
    	}
	
        /// <summary>
        /// 檢查參數是否含有有效值
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
		public static bool IsValidValue(object x)
		{
			// Null is refused before the cast. Objects of other types throw at the cast, are
			// caught below, and also give false.
			if(x == null)
				return false;
			bool b=false;
			try
			{
				enumDBType o = (enumDBType)x;
				for(int i=0;i<selects.Length;i++)
				{
					if( (enumDBType)selects[i].Value == o)
					{
						b = true;
						break;
					}
				}
			}
			catch
			{
			}
			return b;

		}
		/// <summary>
		/// 取得屬性目前的選擇索引
		/// </summary>
		/// <returns></returns>
		public override int SelectIndex()
		{
			// ToDBType maps an invalid core value to OleDB, which sits at index 1. With the table
			// as built, the -1 below is therefore not reached.
			enumDBType dt = PropDBType.ToDBType( objProperty.getCoreValue());
			for(int i=0;i<selects.Length;i++)
			{
				if( (enumDBType)selects[i].Value == dt)
					return i;
			}
			return -1;
		}
		/// <summary>
		/// 取得屬性的選擇項列
		/// </summary>
		/// <returns></returns>
		public override stPropertySelection[] GetSelectionList()
		{
			return selects;
		}

        /// <summary>
        /// 是否允許在地編輯
        /// </summary>
        /// <returns></returns>
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		/// <summary>
		/// 轉換為要給使用者看的字串
		/// </summary>
		/// <returns></returns>
		public override string ToDispString()
		{
			return ToString(objProperty.getCoreValue());
		}

	}
}
