using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace CyvoLix
{
	/// <summary>
	/// 停駐屬性
	/// </summary>
	[Serializable()]
	public class PropDockStyle:clsProperty,System.Runtime.Serialization.ISerializable,System.ICloneable 
	{
		/// <summary>
		/// 轉換函式
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		public static System.Windows.Forms.DockStyle ToDockStyle( object p)
		{
			// Null, non-DockStyle objects, and values outside the six entries all fall back to
			// None.
			if(PropDockStyleDesc.IsValidValue(p))
				return (System.Windows.Forms.DockStyle)p;
			return System.Windows.Forms.DockStyle.None;
		}
		/// <summary>
		/// 建構式
		/// </summary>
		public PropDockStyle()
		{
			oValue = System.Windows.Forms.DockStyle.None;
		}

		public PropDockStyle(object p)
		{
			oValue = ToDockStyle(p);
		}

		#region ICloneable Members

		object System.ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			int dVal = (int)ToDockStyle(oValue);
			info.AddValue("d",dVal);
		}
		protected PropDockStyle(SerializationInfo info, StreamingContext context)
		{
			int dVal = info.GetInt32("d");
			// An integer outside the table becomes None instead of an arbitrary DockStyle.
			oValue = ToDockStyle(dVal);

		}

		public override bool setProperty(Object oVal)
		{
			// Invalid input is refused with false, and the previous value is kept.
			if(PropDockStyleDesc.IsValidValue( oVal))
            {
                oValue = ToDockStyle(oVal);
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
			return PropDockStyleDesc.ToString(oValue);
		}

	}

	/// <summary>
	/// PropDockStyle 的屬性控制器
	/// </summary>
	public class PropDockStyleDesc:clsPropertyDesc,System.ICloneable 
	{
		private static stPropertySelection[] selects;
		static PropDockStyleDesc()
		{
			// Entries are in alphabetical order by name, and SelectIndex reports positions in this
			// order, so None is index 3.
			selects = new stPropertySelection[6];
			selects[0].sName = "Bottom";
			selects[0].Value = System.Windows.Forms.DockStyle.Bottom;
			selects[1].sName = "Fill";
			selects[1].Value = System.Windows.Forms.DockStyle.Fill;
			selects[2].sName = "Left";
			selects[2].Value = System.Windows.Forms.DockStyle.Left;
			selects[3].sName = "None";
			selects[3].Value = System.Windows.Forms.DockStyle.None;
			selects[4].sName = "Right";
			selects[4].Value = System.Windows.Forms.DockStyle.Right;
			selects[5].sName = "Top";
			selects[5].Value = System.Windows.Forms.DockStyle.Top;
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
				// A non-DockStyle value throws at the cast, and the exception message is returned
				// as the text.
				System.Windows.Forms.DockStyle o = (System.Windows.Forms.DockStyle)v;
				for(int i=0;i<selects.Length;i++)
				{
					if(o== (System.Windows.Forms.DockStyle)selects[i].Value)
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

		protected override void clsInit() 
		{
			objProperty = new PropDockStyle();
		}
		/// <summary>
		/// 建構式
		/// </summary>
		public PropDockStyleDesc()
		{
		}
		/// <summary>
		/// 建構式
		/// </summary>
		/// <param name="idx"></param>
		/// <param name="common"></param>
		/// <param name="sample"></param>
		public PropDockStyleDesc(int idx,bool common,object sample):base(idx,common,sample)
		{
    	}
	
		/// <summary>
		/// 判斷明確值
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static bool IsValidValue(object x)
		{
			if(x == null)
				return false;
			bool b=false;
			try
			{
				System.Windows.Forms.DockStyle o = (System.Windows.Forms.DockStyle)x;
				for(int i=0;i<selects.Length;i++)
				{
					if( (System.Windows.Forms.DockStyle)selects[i].Value == o)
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
		/// 取得屬性的選擇索引
		/// </summary>
		/// <returns></returns>
		public override int SelectIndex()
		{
			// An invalid core value is mapped to None, so the search finds index 3; -1 cannot
			// occur while None stays in the table.
			System.Windows.Forms.DockStyle dt = PropDockStyle.ToDockStyle( objProperty.getCoreValue());
			for(int i=0;i<selects.Length;i++)
			{
				if( (System.Windows.Forms.DockStyle)selects[i].Value == dt)
					return i;
			}
			return -1;
		}
		/// <summary>
		/// 取得屬性可選擇項目
		/// </summary>
		/// <returns></returns>
		public override stPropertySelection[] GetSelectionList()
		{
			return selects;
		}

		/// <summary>
		/// 取得是否可以就地編輯
		/// </summary>
		/// <returns></returns>
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		/// <summary>
		/// 轉為字串
		/// </summary>
		/// <returns></returns>
		public override string ToDispString()
		{
			return ToString(objProperty.getCoreValue());
		}

	}
}
