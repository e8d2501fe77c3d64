/*
 * Exposes the form window state as an editable property with two cooperating classes. The
 * descriptor holds a static list of three FormWindowState choices (Normal, Maximized, Minimized)
 * that serves as both the display list and the validity check. The value class keeps the state in
 * oValue and checks against that list when constructed, set or deserialized, falling back to
 * Normal. It serializes the state as one byte under the key "s".
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// get/set property descriptor
	/// </summary>
	public class clsPropWinStateDesc : clsPropertyDesc,ICloneable
	{
		/// <summary>
		/// Shared by all instances; filled once by the static constructor before any member can
		/// read it.
		/// </summary>
		static stPropertySelection[] selects;
		static clsPropWinStateDesc()
		{
			selects = new stPropertySelection[3];
			selects[0].sName = "Normal";
			selects[0].Value = FormWindowState.Normal;
			selects[1].sName = "Maximized";
			selects[1].Value = FormWindowState.Maximized;
			selects[2].sName = "Minimized";
			selects[2].Value = FormWindowState.Minimized;
		}

		/// <summary>
		/// 継承されるクラスで、初期化。
		/// </summary>
		protected override void clsInit()
		{
			// The descriptor's value starts as Normal, which matches entry 0 of the selection
			// list.
			this.objProperty = new clsPropWinState(FormWindowState.Normal);
		}
		
		public clsPropWinStateDesc()
		{
		}
		public clsPropWinStateDesc(int idx, bool common, object sample) : base(idx, common, sample)
		{
		}
		// 現在の値にあたるコンボボックスの index を返す
		public override int SelectIndex()
		{
			// ToWindowState does not check membership, so an unlisted value falls through the loop
			// and yields -1.
			FormWindowState d = clsPropWinState.ToWindowState(objProperty.getCoreValue());
			for( int i=0; i<selects.Length; i++ )
			{
				if((FormWindowState)selects[i].Value == d)
				{
					return i;
				}
			}
			return -1;
		}
		/// <summary>
		/// valid じゃなきゃfalseが帰ってくるので、
		/// getter setter で利用する。
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static bool IsValidValue(object x)
		{
			bool bRet = false;
			try
			{
				// A null or incompatible boxed value makes this cast throw; the empty catch turns
				// that into false.
				FormWindowState d = (FormWindowState)x;
				for(int i=0; i<selects.Length; i++)
				{
					if ((FormWindowState)selects[i].Value == d)
					{
						bRet = true;
						break;
					}
				}
			}
			catch{}
			return bRet;
		}
		/// <summary>
		/// 継承クラスで定義する、表示用選択リスト
		/// </summary>
		/// <returns></returns>
		public override stPropertySelection[] GetSelectionList()
		{
			return selects;
		}
		/// <summary>
		/// 継承クラスで、InPlaceEditing機能を利用しない場合は、
		// falseを返すようにオーバーライドする。
		/// </summary>
		/// <returns></returns>
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
	} // class clsPropWinStateDesc クラス定義　ここまで
	// value class

	/// <summary>
	/// value class, FormWindowState
	/// クラス定義
	/// </summary>
	[Serializable()]
	public class clsPropWinState : clsProperty,ISerializable,ICloneable
	{
		/// <summary>
		/// おなじく。
		/// </summary>
		/// <param name="v"></param>
		/// <returns></returns>
		public static FormWindowState ToWindowState(object v)
		{
			try
			{
				// Unlike the constructor and setProperty, this only casts and does not check the
				// value against the selection list.
				return (FormWindowState)v;
			}
			catch{}
			return FormWindowState.Normal;
		}
		/// <summary>
		/// おなじく。
		/// </summary>
		public clsPropWinState()
		{
			this.oValue = FormWindowState.Normal;
		}
		/// <summary>
		/// おなじく。
		/// </summary>
		/// <param name="v"></param>
		public clsPropWinState(object v)
		{
			try
			{
				FormWindowState t = (FormWindowState)v;
				// IsValidValue limits oValue to the three listed states, whatever enum value was
				// passed.
				if (clsPropWinStateDesc.IsValidValue(t))
				{
					this.oValue = t;
				}
				else
				{
					this.oValue = FormWindowState.Normal;
				}
			}
			catch
			{
				this.oValue = FormWindowState.Normal;
			}
		}
		/// <summary>
		/// おなじく。
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public override void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			FormWindowState t = FormWindowState.Normal;
			try
			{
				t = (FormWindowState)this.oValue;
			}
			catch{}
			// The three listed states fit in a byte, so one byte is enough to store them.
			Byte s = (Byte)t;
			info.AddValue("s", s);
		}
		/// <summary>
		/// おなじく。
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected clsPropWinState(SerializationInfo info,StreamingContext context)
		{
			FormWindowState t = FormWindowState.Normal;
			Byte s = info.GetByte("s");
			try
			{
				t = (FormWindowState)s;
				// Re-checks the stored byte, so an unlisted value read back from the stream
				// becomes Normal.
				if (clsPropWinStateDesc.IsValidValue(t))
				{
					this.oValue = t;
				}
				else
				{
					this.oValue = FormWindowState.Normal;
				}
			}
			catch
			{
				this.oValue = FormWindowState.Normal;
			}
		}
		/// <summary>
		/// 現在の値を表すPropertyGrid用の文字列を返す。
		/// </summary>
		/// <returns></returns>
		public override string ToDispString()
		{
			FormWindowState t = FormWindowState.Normal;
			try
			{
				t = (FormWindowState)this.oValue;
			}
			catch{}
			// The enum name, for example "Maximized", is the same text as the matching sName in
			// the selection list.
			return t.ToString();
		}
		/// <summary>
		/// 値をセットする
		/// </summary>
		/// <param name="oVal"></param>
		/// <returns></returns>
		public override bool setProperty(object oVal)
		{
			try
			{
				FormWindowState t = (FormWindowState)oVal;
				if (clsPropWinStateDesc.IsValidValue(t))
				{
					this.oValue = t;
					return true;
				}
			}
			catch{}
			// An invalid value leaves oValue unchanged and reports failure to the caller.
			return false;
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
	}
}
