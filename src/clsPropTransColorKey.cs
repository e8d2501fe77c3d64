using System;
using System.Windows;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// クラス定義
	/// </summary>
	public class clsTransColorKey : ICloneable
	{
		/// <summary>
		/// trans regoin is use or mask.
		/// </summary>
		public bool bUseKey = false;
		/// <summary>
		/// mask color
		/// </summary>
		public Color colorKey = Color.Black;
		/// <summary>
		/// クラス定義
		/// </summary>
		public clsTransColorKey()
		{
		}
		/// <summary>
		/// Clone
		/// </summary>
		/// <returns></returns>
		object ICloneable.Clone()
		{
			clsTransColorKey t = new clsTransColorKey();
			t.bUseKey = this.bUseKey;
			t.colorKey = this.colorKey;
			return t;
		}

		/// <summary>
		/// すべてのクラスで、表示用文字列を生成してください、というのが ToString
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			if (this.bUseKey)
			{
				// The colour text is shown only when the key is in use; otherwise the colour is
				// hidden and "Not used" is shown.
				return this.colorKey.ToString();
			}
			else
			{
				return "Not used";
			}
		}
	} // class clsTransColorKey クラス定義　ここまで
	/// <summary>
	/// 値型派生クラス、clsTransColorKey型の値を保持するクラス.
	/// </summary>
	[Serializable()]
	public class clsPropTransColorKey : clsProperty,ISerializable,ICloneable
	{
		/// <summary>
		/// 変換
		/// 値セットする時は、clsTransColorKey型にしか、
		/// しないようにしてるから、ここの部分はいらないが、
		/// void で呼び出された時にどうなるか、わからないので、
		/// 残したままにしてる。
		/// </summary>
		/// <param name="v"></param>
		/// <returns></returns>
		public static clsTransColorKey ToTrColorKey(object v)
		{
			// Null or another type gives a new key with the key turned off and colour black; a
			// matching value is returned as is, not copied.
			if (v == null) { return new clsTransColorKey(); }
			if (v is clsTransColorKey)
			{
				return (clsTransColorKey)v;
			}
			return new clsTransColorKey();
		}

		/// <summary>
		/// おなじく。
		/// </summary>
		public clsPropTransColorKey()
		{
			this.oValue = new clsTransColorKey();
		}
		/// <summary>
		/// おなじく。
		/// </summary>
		/// <param name="p"></param>
		public clsPropTransColorKey(object p)
		{
			this.oValue = ToTrColorKey(p);
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}

		/// <summary>
		/// 現在の値を表すPropertyGrid用の文字列を返す継承クラスでオーバーライドする関数。
		/// </summary>
		/// <returns></returns>
		public override string ToDispString()
		{
			clsTransColorKey k = this.oValue as clsTransColorKey;
			if (k == null)
			{
				return "Not used";
			}
			return k.ToString();
		}
		//
		// ISerialize 関連

		/// <summary>
		/// ISerializeされるクラスでは、保持するデータを
		/// SerializationInfo オブジェクトに追加しなければならない。
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public override void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			// A missing or wrong-typed value is replaced with a default key before saving, so what
			// is stored and what is held afterwards agree.
			clsTransColorKey t = this.oValue as clsTransColorKey;
			if (t == null)
			{
				t = new clsTransColorKey();
				this.oValue = t;
			}
			info.AddValue("u", t.bUseKey);
			// "u" and "c" must match the names read by the constructor below.
			info.AddValue("c", t.colorKey, typeof(Color));
		}
		/// <summary>
		/// デシリアライズして、新しいインスタンスを作るコンストラクター
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected clsPropTransColorKey(SerializationInfo info,StreamingContext context)
		{
			clsTransColorKey t = new clsTransColorKey();
			t.bUseKey = info.GetBoolean("u");
			t.colorKey = (Color)info.GetValue("c", typeof(Color));
			this.oValue = t;
		}
	}

	/// <summary>
	/// get/set property descriptor
	/// </summary>
	public class clsPropTransColorKeyDesc : clsPropertyDesc, ICloneable
	{
		/// <summary>
		/// Wide cells are cut down to 16 pixels; narrower cells keep their width.
		/// </summary>
		static int nIconSize=16;
		static SolidBrush m_brushBlack = new SolidBrush(Color.Black);
		static Pen m_penBlack = new Pen(m_brushBlack, 1);
		static Bitmap m_bmpColor;
		static clsPropTransColorKeyDesc()
		{
			System.Resources.ResourceManager res;
			res = new ResourceManager(typeof(FRMRES));
			// The bitmap is loaded once for the whole type, from the FRMRES resources under the
			// name "picColor.Image".
			m_bmpColor = (Bitmap)res.GetObject("picColor.Image");
		}
		/// <summary>
		/// 継承されるクラスで、初期化。
		/// </summary>
		protected override void clsInit()
		{
			objProperty = new clsPropTransColorKey();
		}
		public clsPropTransColorKeyDesc()
		{
		}
		public clsPropTransColorKeyDesc(int idx, bool common, object sample) : base(idx, common, sample)
		{
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}

		/// <summary>
		/// Property表示の左にアイコン表示で、色をだしたい時に
		/// 描画できる。
		/// </summary>
		/// <param name="e"></param>
		/// <param name="r"></param>
		/// <returns></returns>
		public override int drawCellIcon(Graphics g, Rectangle rc)
		{
			// The width returned tells how much room the icon took; 0 when the key is off, so
			// nothing is drawn.
			clsTransColorKey t = clsPropTransColorKey.ToTrColorKey(this.objProperty.getValue());
			if (t.bUseKey)
			{
				if (rc.Width > nIconSize)
				{
					rc.Width = nIconSize;
				}
				// The outline is drawn first and the fill goes over the same rectangle, so the
				// fill can cover the top and left edges of the outline.
				g.DrawRectangle(m_penBlack, rc);
				SolidBrush b = new SolidBrush(t.colorKey);
				g.FillRectangle(b, rc);
				return rc.Width;
			}
			return 0;
		}
		
		/// <summary>
		/// 継承クラスで data editor modal dialog を準備。
		/// modal dialogの中で、OK ボタンを押して、DialogResult.OK になったら、
		/// trueを返す、というふうなコードだけで、そのほかはデータをブレッタポイントの中へ渡すのは
		/// このクラスに一回渡すように作ってあげる。　
		/// </summary>
		/// <param name="form">オーナーになるフォーム</param>
		/// <returns></returns>
		public override bool showSelectionDialog(Form frmOwner, ref object retValue)
		{
			dlgPropTrKey dlg = new dlgPropTrKey();
			// The current object is given to the dialog itself, not a copy, so the dialog works on
			// the stored key directly.
			clsTransColorKey t = this.objProperty.getCoreValue() as clsTransColorKey;
			if (t == null)
			{
				t = new clsTransColorKey();
			}
			// 現在の値を渡して、modalを起動
			if (dlg.Start(t, frmOwner))
			{
				retValue = t;
				this.objProperty.setTypeAndValue(t);
				return true;
			}
			return false;
		}
		/// <summary>
		/// このクラスでは、inplace editing は行わないので、false を返す。
		/// </summary>
		/// <returns></returns>
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		/// <summary>
		/// このクラスでは、selection dialog を使うので、trueを返す。
		/// true to UITypeEditor to display DropdownControl.
		/// </summary>
		/// <returns>導えるならtrue</returns>
		public override bool useSelectionDialog()
		{
			return true;
		}
		/// <summary>
		/// PropertyGrid用の表示用文字列を作成する継承クラスでオーバーライドする関数。
		/// </summary>
		/// <returns></returns>
		public override string ToDispString()
		{
			return this.objProperty.ToDispString();
		}
	}
}
