using System;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// get/set property descriptor
	/// </summary>
	public class clsPropToolbarButtonsDesc : clsPropertyDesc,ICloneable
	{
		/// <summary>
		/// 継承されるクラスで、初期化。
		/// </summary>
		protected override void clsInit()
		{
			objProperty = new clsPropToolbarButtons();
		}
		
		public clsPropToolbarButtonsDesc()
		{
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="idx">index of property</param>
		/// <param name="common">動作モード1</param>
		/// <param name="sample">サンプルとなるIPerformer派クラス</param>
		public clsPropToolbarButtonsDesc(int idx, bool common, object sample) : base(idx,common,sample)
		{
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		/// <summary>
		/// 継承クラスで data editor modal dialog を準備。
		/// </summary>
		/// <param name="form">オーナーになるフォーム</param>
		/// <param name="retValue">戻り値</param>
		/// <returns>OKならtrue</returns>
		public override bool showSelectionDialog(Form frmOwner, ref object retValue)
		{
			// Kept before the dialog runs because the property objects are replaced on OK and must
			// be re-pointed at the same owner.
			IPerformer owner = objProperty.owner;

			// モーダルダイアログの作成、データセット
			dlgPropToolbarButtons dlg = new dlgPropToolbarButtons();
			dlg.LoadData(this);

			// modal で表示
			if (clsAppGlobals.ShowModule(dlg, frmOwner) == DialogResult.OK)
			{
				// On OK both the button list and the owner's slot 30 take the dialog's copies; on
				// cancel neither is touched.
				objProperty = dlg.objData.objProperty;
				objProperty.owner = owner;
				// Slot 30 of the owner is filled from the dialog's file data, so the owner must
				// expose at least 31 property slots.
				owner[30].objProperty = dlg.objFiles.objProperty;
				owner[30].objProperty.owner = owner;
				return true;
			}
			return false;
		}
		/// <summary>
		/// 継承クラスで、InPlaceEditing機能を利用しない場合は、
		/// falseを返すようにオーバーライドする。
		/// </summary>
		/// <returns></returns>
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		/// <summary>
		/// selection dialog を persent
		/// </summary>
		/// <returns>導えるならtrue</returns>
		public override bool useSelectionDialog()
		{
			return true;
		}
	}
	/// <summary>
	/// Value for clsToolbarButton props. 
	/// </summary>
	[Serializable()]
	public class ValToolbarButtons : ISerializable,ICloneable
	{
		// properties

		public clsToolbarButton[] buttons = null;

		public ValToolbarButtons()
		{
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return (buttons == null ? new clsToolbarButton[0] : buttons).GetEnumerator();
		}

		/// <summary>
		/// count of button.
		/// </summary>
		public int Count 
		{
			get
			{
				if (buttons == null)
				{
					return 0;
				}
				return buttons.Length;
			}
		}
		/// <summary>
		/// access a button
		/// </summary>
		public clsToolbarButton this[int index]
		{
			get
			{
				if ((this.buttons != null) && (index >= 0) && (index < this.buttons.Length))
				{	
					return this.buttons[index];
				}
				return null;
			}
		}

		/// <summary>
		/// create a new button and add.
		/// </summary>
		/// <returns>created button</returns>
		public clsToolbarButton Add()
		{
			// New IDs start at 300. If any existing ID is 300 or more, the new one is the last
			// such ID seen plus 5, so for IDs 300 and 310 the new ID is 315.
			int max_id = 300;
			clsToolbarButton btnRet = new clsToolbarButton();
			int n;
			// no buttons
			if (this.buttons == null)
			{
				// A null list stands for no buttons; Count and the indexer both treat it as empty.
				this.buttons = new clsToolbarButton[1];
				n = 0;
			}
				// has some buttons
			else
			{
				// n is the old length, which is also the index of the new slot and the number in
				// its default text, so the third button is "Button2".
				n = this.buttons.Length;
				clsToolbarButton[] btns = new clsToolbarButton[n+1];
				for (int i=0; i<n; i++)
				{
					btns[i] = this.buttons[i];
					if (((Iepid)btns[i]).ID >= max_id)
					{
						// Only buttons at or above the running maximum move it, and the scan goes
						// in array order, so a later lower ID does not lower it.
						max_id = ((Iepid)btns[i]).ID + 5;
					}
				}
				this.buttons = btns;
			}

			btnRet.Text = "Button"+n.ToString(); // 最後のボタンの下に新しいボタンを追加
			((Iepid)btnRet).ID = max_id;
			this.buttons[n] = btnRet;
			return btnRet;
		}

		/// <summary>
		/// remove one button.
		/// </summary>
		/// <param name="index">index of remove.</param>
		public void RemoveAt(int index)
		{
			// Out-of-range indexes and a null list are ignored without any error.
			if ((this.buttons != null) && (index >= 0) && (index < this.buttons.Length))
			{
				// check count
				int nCount = this.buttons.Length;
				// rest is zero
				if (nCount <= 1)
				{
					// Removing the last button leaves null, not an empty array.
					this.buttons = null;
					return;
				}
				// rest is some
				clsToolbarButton[] btns = new clsToolbarButton[nCount-1];
				// t is the write position for buttons after the removed one; each of them moves
				// down one place.
				int t=index;
				for (int i=0; i<nCount; i++)
				{
					if (i < index)
					{
						btns[i] = this.buttons[i];
					}
					else if (i > index)
					{
						btns[t] = this.buttons[i];
						t++;
					}
				}
				this.buttons = btns;
			}
		}

		/// <summary>
		/// swich buttons for move toolbar buttons.
		/// </summary>
		/// <param name="i1">index of button</param>
		/// <param name="i2">swich index of button</param>
		public void SwitchButtons(int i1, int i2)
		{
			// Both indexes must be valid or nothing happens; i1 equal to i2 leaves the list as it
			// was.
			if ((this.buttons != null) && 
				(i1 >= 0) && (i1 < this.buttons.Length) &&
				(i2 >= 0) && (i2 < this.buttons.Length))
			{
				clsToolbarButton btnTmp = this.buttons[i1];
				this.buttons[i1] = this.buttons[i2];
				this.buttons[i2] = btnTmp;
			}
		}
		//
		// ISerialize 関連
		//
		/// <summary>
		/// ISerializeされるクラスでは、保持するデータを
		/// SerializationInfo オブジェクトに追加しなければならない。
		/// </summary>
		/// <param name="info">データソース情報。</param>
		/// <param name="context">保存先の情報。</param>
		public virtual void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			// Count is 0 for a null list, so an empty list is stored as n=0 with no button
			// entries.
			int n = this.Count;
			info.AddValue("n", n);
			for(int i=0; i<n; i++)
			{
				// Entries are keyed "s0", "s1", ... in array order; the reading constructor
				// depends on these names and that order.
				info.AddValue("s"+i.ToString(), buttons[i], typeof(clsToolbarButton));
			}
		}

		/// <summary>
		/// デシリアライズして、新しいインスタンスを作るコンストラクター
		/// </summary>
		/// <param name="info">データソース情報。</param>
		/// <param name="context">保存先の情報。</param>
		protected ValToolbarButtons(SerializationInfo info,StreamingContext context)
		{
			int n = info.GetInt32("n");
			// A negative stored count is read as zero buttons, so the result is an empty array,
			// never null.
			if (n < 0)
			{
				n = 0;
			}
			this.buttons = new clsToolbarButton[n];
			for(int i=0; i<n; i++)
			{
				this.buttons[i] = (clsToolbarButton)(info.GetValue("s"+i.ToString(), typeof(clsToolbarButton)));
			}
		}

		/// <summary>
		/// 表示用の文字列を作成する。
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			if (this.buttons == null)
			{
				return "null";
			}
			return "Count="+buttons.Length.ToString();
		}
		/// <summary>
		/// 現在のデータのコピーを返す
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			ValToolbarButtons valRet = new ValToolbarButtons();
			if (this.buttons != null)
			{
				// Each button is rebuilt with its first 10 property slots cloned and its ID
				// copied; anything a button holds beyond those 10 slots is not carried into the
				// copy.
				valRet.buttons = new clsToolbarButton[this.buttons.Length];
				for (int i=0; i<this.buttons.Length; i++)
				{
					valRet.buttons[i] = new clsToolbarButton();
					for(int j=0; j<10; j++)
					{
						((IProperties)valRet.buttons[i])[j].objProperty = ((IProperties)this.buttons[i])[j].objProperty.Clone2();
					}
					((Iepid)valRet.buttons[i]).ID = ((Iepid)this.buttons[i]).ID;
				}
			}
			return valRet;
		}

	}

	/// <summary>
	/// clsProperty（値型）派生クラス、ValToolbarButtons型の値を
	/// 保持するクラス.
	/// </summary>
	[Serializable()]
	public class clsPropToolbarButtons : clsProperty,ISerializable,ICloneable
	{
		/// <summary>
		/// ValToolbarButtons 型に変換する、
		/// 値セットする時は、ValToolbarButtons型にしか、
		/// しないようにしてるから、ここの部分はいらないが、
		/// void で呼び出された時にどうなるか、わからないので、
		/// 残したままにしてる。
		/// </summary>
		/// <param name="p">ValToolbarButtons型データ</param>
		/// <returns>変換した ValToolbarButtons 型のオブジェクト。</returns>
		public static ValToolbarButtons ToValToolbarButtons(object p)
		{
			// Anything that is not a ValToolbarButtons, null included, becomes a new empty list
			// rather than an error.
			if (p != null)
			{
				if (p is ValToolbarButtons)
				{
					return (ValToolbarButtons)p;
				}
			}
			return new ValToolbarButtons();
		}


		/// <summary>
		/// 空のデータを持つ。
		/// </summary>
		public clsPropToolbarButtons()
		{
			this.oValue = new ValToolbarButtons();
		}

		/// <summary>
		/// create and set Value
		/// </summary>
		/// <param name="p">value</param>
		public clsPropToolbarButtons(object p)
		{
			this.oValue = ToValToolbarButtons(p);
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
			ValToolbarButtons val = ToValToolbarButtons(this.oValue);
			return val.ToString();
		}
		/// <summary>
		/// 現在の値を表す文字列を返す
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return this.ToDispString();
		}
		//
		// ISerialize 関連
		//
		/// <summary>
		/// ISerializeされるクラスでは、保持するデータを
		/// SerializationInfo オブジェクトに追加しなければならない。
		/// </summary>
		/// <param name="info">データソース情報。</param>
		/// <param name="context">保存先の情報。</param>
		public override void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			ValToolbarButtons val =  ToValToolbarButtons(this.oValue);
			// The list is added to the stream before the OnDeserialize calls below, so those calls
			// do not change what was just added.
			info.AddValue("v", val, typeof(ValToolbarButtons));
			int n = val.Count;
			for (int i=0; i<n; i++)
			{
				((IPerformer)val[i]).OnDeserialize();
			}
		}

		/// <summary>
		/// デシリアライズして、新しいインスタンスを作るコンストラクター
		/// </summary>
		/// <param name="info">データソース情報。</param>
		/// <param name="context">保存先の情報。</param>
		protected clsPropToolbarButtons(SerializationInfo info,StreamingContext context)
		{
			this.oValue = (ValToolbarButtons)(info.GetValue("v", typeof(ValToolbarButtons)));
		}
		/// <summary>
		/// add a new clsToolbarButton to this.
		/// </summary>
		/// <returns></returns>
		public clsToolbarButton AddButton()
		{
			ValToolbarButtons val = ToValToolbarButtons(this.oValue);
			clsToolbarButton b = val.Add();
			((IPerformer)b).setDefault();
			// The owner must be set before SetImageFiles, and this property's owner must be a
			// clsEPToolbar, or the cast on the next line throws.
			b.owner = this;		// これ以降の，描画のため
			clsEPToolbar tb = (clsEPToolbar)(this.owner);
			b.SetImageFiles(tb.GetImageFiles());
			// Written back because ToValToolbarButtons may have returned a new list instead of the
			// stored one.
			this.oValue = val;
			return b;
		}
		/// <summary>
		/// remove one button.
		/// </summary>
		/// <param name="index">index of remove.</param>
		public void RemoveAt(int index)
		{
			ValToolbarButtons val = ToValToolbarButtons(this.oValue);
			val.RemoveAt(index);
			this.oValue = val;
		}

		/// <summary>
		/// swich buttons for move toolbar buttons.
		/// </summary>
		/// <param name="i1">index of button</param>
		/// <param name="i2">swich index of button</param>
		public void SwitchButtons(int i1, int i2)
		{
			ValToolbarButtons val = ToValToolbarButtons(this.oValue);
			val.SwitchButtons(i1, i2);
			this.oValue = val;
		}

		// その後引き継がれるFormの設定からの引継ぎでも真っ白になるので、
		public void SetImages()
		{
			// Gives every button the toolbar's current image files; the owner must be a
			// clsEPToolbar.
			ValToolbarButtons val = ToValToolbarButtons(this.oValue);
			int n = val.Count;
			clsEPToolbar ftb = (clsEPToolbar)this.owner;
			for (int i=0; i<n; i++)
			{
				val[i].SetImageFiles(ftb.GetImageFiles());
			}
		}
	}
}
