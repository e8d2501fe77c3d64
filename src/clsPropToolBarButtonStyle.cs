using System;
using System.Windows;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.Serialization;
using System.Windows.Forms.Design;

namespace CyvoLix
{
	/// <summary>
	/// クラス定義
	/// </summary>
	/// <seealso cref="CyvoLix.clsProperty" />
	/// <seealso cref="CyvoLix.clsPropToolBarButtonStyleDesc" />
	[Serializable()]
	public class clsPropToolBarButtonStyle : clsProperty,ISerializable,ICloneable
	{
		/// <summary>
		/// 値から、適切な型に変換。
		/// </summary>
		/// <param name="p">変換元データ</param>
		/// <returns>変換後データ.</returns>
		public static ToolBarButtonStyle ToToolBarButtonStyle(object p)
		{
			// Null, a value of another type, and a style not in the descriptor list all become
			// PushButton, so the stored value always has one of the four styles.
			if (p == null) { return ToolBarButtonStyle.PushButton; }
			try
			{
				ToolBarButtonStyle d = (ToolBarButtonStyle)p;
				if (clsPropToolBarButtonStyleDesc.IsValidValue(d)) { return d; }
				return ToolBarButtonStyle.PushButton;
			}
			catch
			{
				return ToolBarButtonStyle.PushButton;
			}
		}

		/// <summary>
		/// 空のデータを持つ。
		/// </summary>
		public clsPropToolBarButtonStyle()
		{
			this.oValue = ToolBarButtonStyle.PushButton;
		}
		/// <summary>
		/// create and set Value
		/// </summary>
		/// <param name="p"></param>
		public clsPropToolBarButtonStyle(object p)
		{
			this.oValue = ToToolBarButtonStyle(p);
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}

		/// <summary>
		/// ISerializeされるクラスでは、保持するデータを
		/// SerializationInfo オブジェクトに追加しなければならない。
		/// </summary>
		/// <param name="info">データソース情報。</param>
		/// <param name="context">保存先の情報。</param>
		public override void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			// Stored as an Int32 under "d"; on load the number goes through the same check, so a
			// number not in the list is read back as PushButton.
			Int32 d = (Int32)ToToolBarButtonStyle(this.oValue);
			info.AddValue("d", d);
		}
		/// <summary>
		/// デシリアライズして、新しいインスタンスを作るコンストラクター
		/// </summary>
		/// <param name="info">データソース情報。</param>
		/// <param name="context">保存先の情報。</param>
		protected clsPropToolBarButtonStyle(SerializationInfo info,StreamingContext context)
		{
			Int32 d = info.GetInt32("d");
			this.oValue = ToToolBarButtonStyle(d);
		}
		// ISerializeここまで
		/// <summary>
		/// 値をセットする
		/// </summary>
		/// <param name="oVal">セットする値</param>
		/// <returns>true:セットOK/false：セットされなかった</returns>
		public override bool setProperty(object oVal)
		{
			// Any input is accepted and reduced to a valid style, so this always returns true.
			this.oValue = ToToolBarButtonStyle(oVal);
			return true;
		}
		/// <summary>
		/// 現在の値を返す継承クラスでオーバーライドする関数
		/// </summary>
		/// <returns>現在の値</returns>
		public override object getCoreValue()
		{
			return this.oValue;
		}
		/// <summary>
		/// すべてのクラスで、表示用文字列を生成してください、というのが ToString
		/// </summary>
		/// <returns>文字列</returns>
		public override string ToString()
		{
			return this.ToDispString();
		}

		/// <summary>
		/// 現在の値を表すPropertyGrid用の文字列を返す継承クラスでオーバーライドする関数。
		/// </summary>
		/// <returns>現在の値を表すPropertyGrid用の文字列</returns>
		public override string ToDispString()
		{
			// Only the four listed styles have names; the conversion above keeps the value to
			// those four, so an empty string is not expected here.
			string sRet="";
			ToolBarButtonStyle d = ToToolBarButtonStyle(this.oValue);
			switch(d)
			{
				case ToolBarButtonStyle.DropDownButton:
					sRet = "DropDownButton"; break;
				case ToolBarButtonStyle.PushButton:
					sRet = "PushButton"; break;
				case ToolBarButtonStyle.Separator:
					sRet = "Separator"; break;
				case ToolBarButtonStyle.ToggleButton:
					sRet = "ToggleButton"; break;
			}
			return sRet;
		}
	}

	/// <summary>
	/// get/set property descriptor
	/// </summary>
	/// <seealso cref="CyvoLix.clsPropertyDesc" />
	/// <seealso cref="CyvoLix.clsPropToolBarButtonStyle" />
	public class clsPropToolBarButtonStyleDesc : clsPropertyDesc, ICloneable
	{
		/// <summary>
		/// List order fixes the indexes SelectIndex returns; IsValidValue also uses this list to
		/// decide which styles are valid.
		/// </summary>
		static stPropertySelection[] selects;
		/// <summary>
		/// static constructor
		/// </summary>
		static clsPropToolBarButtonStyleDesc()
		{
			selects = new stPropertySelection[4];
			selects[0].sName = "DropDownButton";
			selects[0].Value = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			selects[1].sName = "PushButton";
			selects[1].Value = System.Windows.Forms.ToolBarButtonStyle.PushButton;
			selects[2].sName = "Separator";
			selects[2].Value = System.Windows.Forms.ToolBarButtonStyle.Separator;
			selects[3].sName = "ToggleButton";
			selects[3].Value = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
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
			objProperty = new clsPropToolBarButtonStyle();
		}
		
		/// <summary>
		/// constractor
		/// </summary>
		public clsPropToolBarButtonStyleDesc()
		{
		}

		/// <summary>
		/// constractor
		/// </summary>
		/// <param name="idx"></param>
		/// <param name="common"></param>
		/// <param name="sample"></param>
		public clsPropToolBarButtonStyleDesc(int idx, bool common, object sample) : base(idx,common,sample)
		{
		}

		/// <summary>
		/// 有効な値かどうかを返す。
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static bool IsValidValue(object x)
		{
			bool bRet = false;
			try
			{
				// A value of the wrong type makes the cast throw and the result is false; an int
				// of another enum type also fails here, because unboxing needs the exact type.
				ToolBarButtonStyle d = (ToolBarButtonStyle)x;
				for(int i=0; i<selects.Length; i++)
				{
					if ((ToolBarButtonStyle)selects[i].Value == d)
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
			// Invalid current values are first mapped to PushButton, so for any stored value this
			// finds an entry and does not reach -1.
			ToolBarButtonStyle d = clsPropToolBarButtonStyle.ToToolBarButtonStyle(
				objProperty.getCoreValue());
			for( int i=0; i<selects.Length; i++ )
			{
				if((ToolBarButtonStyle)selects[i].Value == d)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// 継承クラスで定義する、表示用選択リスト
		/// </summary>
		/// <returns>stPropertySelection 構造体の配列</returns>
		public override stPropertySelection[] GetSelectionList()
		{
			return selects;
		}

		/// <summary>
		/// 継承クラスで、InPlaceEditing機能を利用しない場合は、
		/// falseを返すようにオーバーライドする。
		/// </summary>
		/// <returns>InPlaceEditing機能を使うなら、true、使わないならfalse</returns>
		public override bool allowInPlaceEditing()
		{
			return false;
		}

		/// <summary>
		/// PropertyGrid用の表示用文字列を作成する継承クラスでオーバーライドする関数。
		/// </summary>
		/// <returns>文字列</returns>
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

}
