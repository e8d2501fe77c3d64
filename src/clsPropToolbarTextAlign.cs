using System;
using System.Windows;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.Serialization;
using System.Windows.Forms.Design;

namespace CyvoLix
{
	/// <summary>
	/// get/set property descriptor
	/// </summary>
	public class clsPropToolbarTextAlignDesc : clsPropertyDesc,ICloneable
	{
		/// <summary>
		/// Only Right and Underneath are offered; the conversion below keeps values to these two.
		/// </summary>
		static stPropertySelection[] selects;
		static clsPropToolbarTextAlignDesc()
		{
			selects = new stPropertySelection[2];
			selects[0].sName = "Right";
			selects[0].Value = ToolBarTextAlign.Right;
			selects[1].sName = "Underneath";
			selects[1].Value = ToolBarTextAlign.Underneath;
		}
		/// <summary>
		/// value を 表示文字列に変換する。
		/// </summary>
		/// <param name="v">値</param>
		/// <returns>表示用文字列</returns>
		public static string ToString(object v)
		{
			// Unknown values are mapped to Underneath first, so the name found is that of the
			// value actually used.
			ToolBarTextAlign align = clsPropToolbarTextAlign.ToToolBarTextAlign(v);
			for(int i=0; i<selects.Length; i++)
			{
				if ((ToolBarTextAlign)selects[i].Value == align)
				{
					return selects[i].sName;
				}
			}
			// Not reached for a converted value, since every value the conversion returns has an
			// entry above.
			return "";
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		/// <summary>
		/// 継承されるクラスで、初期化。
		/// </summary>
		protected override void clsInit()
		{
			objProperty = new clsPropToolbarTextAlign();
		}
		
		public clsPropToolbarTextAlignDesc()
		{
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="idx">index of property</param>
		/// <param name="common">動作モード1</param>
		/// <param name="sample">サンプルとなるIPerformer派クラス</param>
		public clsPropToolbarTextAlignDesc(int idx, bool common, object sample) : base(idx,common,sample)
		{
		}

		/// <summary>
		/// check a valid set.
		/// </summary>
		/// <param name="x">a valid value</param>
		/// <returns>「有効なデータ」ならtrue</returns>
		public static bool IsValidValue(object x)
		{
			bool bRet = false;
			try
			{
				// A boxed value of another type throws on the cast and is reported as invalid.
				ToolBarTextAlign align = (ToolBarTextAlign)x;
				for(int i=0; i<selects.Length; i++)
				{
					if ((ToolBarTextAlign)selects[i].Value == align)
					{
						bRet = true;
						break;
					}
				}
			}
			catch{}
			return bRet;
		}

		// 現在の値にあたるコンボボックスの index を返す
		/// <summary>
		/// 現在の値にあたるリストのindexを返す。
		/// </summary>
		/// <returns></returns>
		public override int SelectIndex()
		{
			ToolBarTextAlign align = clsPropToolbarTextAlign.ToToolBarTextAlign(objProperty.getCoreValue());
			for( int i=0; i<selects.Length; i++ )
			{
				if((ToolBarTextAlign)selects[i].Value == align)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// 継承クラスで定義する、表示用選択リスト。
		/// </summary>
		/// <returns>stPropertySelection 構造体の配列。</returns>
		public override stPropertySelection[] GetSelectionList()
		{
			return selects;
		}
		/// <summary>
		//  継承クラスで、InPlaceEditing機能を利用しない場合は、
		//  falseを返すようにオーバーライドする。
		/// </summary>
		/// <returns></returns>
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		/// <summary>
		/// PropertyGrid用の表示用文字列を作成する継承クラスでオーバーライドする関数。
		/// </summary>
		/// <returns></returns>
		public override string ToDispString()
		{
			string sRet="";
			if (objProperty != null)
			{
				sRet = objProperty.ToDispString();
			}
			return sRet;
		}
	}

	/// <summary>
	///  クラス定義
	/// </summary>
	/// <seealso cref="CyvoLix.clsProperty" />
	/// <seealso cref="CyvoLix.clsPropToolbarTextAlignDesc" />
	[Serializable()]
	public class clsPropToolbarTextAlign : clsProperty,ISerializable,ICloneable
	{
		/// <summary>
		/// 値から、適切な型に変換。
		/// </summary>
		/// <param name="p">変換元データ</param>
		/// <returns>変換後データ</returns>
		public static ToolBarTextAlign ToToolBarTextAlign(object p)
		{
			// Underneath is the fallback for null, for the wrong type and for values not in the
			// list; it is also the default in the parameterless constructor.
			if (p == null) { return ToolBarTextAlign.Underneath; }
			try
			{
				ToolBarTextAlign d = (ToolBarTextAlign)p;
				if (clsPropToolbarTextAlignDesc.IsValidValue(d)) { return d; }
				return ToolBarTextAlign.Underneath;
			}
			catch
			{
				return ToolBarTextAlign.Underneath;
			}
		}

		/// <summary>
		/// 空のデータを持つ。
		/// </summary>
		public clsPropToolbarTextAlign()
		{
			this.oValue = ToolBarTextAlign.Underneath;
		}
		public clsPropToolbarTextAlign(object p)
		{
			this.oValue = ToToolBarTextAlign(p);
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		public override void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			// Saved as the numeric enum value; loading passes it back through the same check.
			Int32 d = (Int32)ToToolBarTextAlign(this.oValue);
			info.AddValue("d", d);
		}
		/// <summary>
		/// デシリアライズして、新しいインスタンスを作るコンストラクター
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected clsPropToolbarTextAlign(SerializationInfo info,StreamingContext context)
		{
			Int32 d = info.GetInt32("d");
			this.oValue = ToToolBarTextAlign(d);
		}
		// ISerializeここまで
		/// <summary>
		/// 値をセットする
		/// </summary>
		/// <param name="oVal"></param>
		/// <returns></returns>
		public override bool setProperty(object oVal)
		{
			// Always returns true because the value is coerced, never rejected.
			this.oValue = ToToolBarTextAlign(oVal);
			return true;
		}
		public override object getCoreValue()
		{
			return this.oValue;
		}
		/// <summary>
		/// すべてのクラスで、表示用文字列を生成してください、というのが ToString
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return this.ToDispString();
		}
		/// <summary>
		/// 現在の値を表すPropertyGrid用の文字列を返す継承クラスでオーバーライドする関数。
		/// </summary>
		/// <returns></returns>
		public override string ToDispString()
		{
			return clsPropToolbarTextAlignDesc.ToString(this.oValue);
		}
	}
}
