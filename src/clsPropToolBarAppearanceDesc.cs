using System;
using System.Windows;
using System.Windows.Forms;
using System.Resources;
using System.Windows.Forms.Design;

namespace CyvoLix
{
	/// <summary>
	/// get/set property descriptor
	/// </summary>
	public class clsPropToolBarAppearanceDesc : clsPropertyDesc,ICloneable
	{
		/// <summary>
		/// Shared by every instance; the order here is the order of the designer's choice list, so
		/// SelectIndex values depend on it.
		/// </summary>
		static stPropertySelection[] selects;

		static clsPropToolBarAppearanceDesc()
		{
			selects = new stPropertySelection[2];
			selects[0].sName = "Flat";
			selects[0].Value = ToolBarAppearance.Flat;
			selects[1].sName = "Normal";
			selects[1].Value = ToolBarAppearance.Normal;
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
			objProperty = new clsPropToolBarAppearance();
		}
		
		public clsPropToolBarAppearanceDesc()
		{
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="idx">index of property</param>
		/// <param name="common">動作モード1</param>
		/// <param name="sample">サンプルとなるIPerformer派クラス</param>
		public clsPropToolBarAppearanceDesc(int idx, bool common, object sample) : base(idx,common,sample)
		{
		}

		/// <summary>
		/// check a valid set.
		/// </summary>
		/// <param name="x">a valid value</param>
		/// <returns>「有効なデータ」ならtrue</returns>
		public static bool IsValidValue(object x)
		{
			// Any value that is not a ToolBarAppearance, including null, makes the cast throw; the
			// empty catch turns that into false.
			bool bRet = false;
			try
			{
				ToolBarAppearance d = (ToolBarAppearance)x;
				for(int i=0; i<selects.Length; i++)
				{
					if ((ToolBarAppearance)selects[i].Value == d)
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
			// The core value is converted first, so a null or foreign value is compared as
			// whatever ToToolBarAppearance returns for it.
			ToolBarAppearance d = clsPropToolBarAppearance.ToToolBarAppearance(objProperty.getCoreValue());
			for( int i=0; i<selects.Length; i++ )
			{
				if((ToolBarAppearance)selects[i].Value == d)
				{
					return i;
				}
			}
			// -1 means the current value is not in the list, so no entry is shown as selected.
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
		/// PropertyGrid用の表示文字列
		/// </summary>
		/// <returns>表示文字列</returns>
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
