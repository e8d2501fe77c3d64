/*
 * Holds a string-keyed ListDictionary as a multi-valued property. It offers per-key get and set,
 * walking entries in enumeration order, and an indexer interface that lets the user pick an
 * existing key in a dialog. getDictionary repairs the stored value on demand, so most readers see
 * an empty dictionary instead of null or an object of another type. The single-value setter
 * refuses every write; values enter only through the keyed setter. The descriptor turns off
 * in-place editing and the selection dialog.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// 字典屬性類別
	/// </summary>
	[Serializable()]
	public class PropDictionary:clsProperty,System.Runtime.Serialization.ISerializable,System.ICloneable,IPropertyIndexer
	{


		/// <summary>
		/// 建造函式
		/// </summary>
		public PropDictionary()
		{
			ListDictionary l = new ListDictionary();
			oValue = l;
		}

        /// <summary>
        /// 建構式
        /// </summary>
        /// <param name="p"></param>
        public PropDictionary(object p)
        {
            if (p == null)
                oValue = new ListDictionary();
            else
            {
                try
                {
                    // Any object that is not a ListDictionary gives a fresh empty one; the catch
                    // leads to the same result.
                    ListDictionary d = p as ListDictionary;
                    if(d==null)
                        oValue = new ListDictionary();
                    else
                        oValue = d;
                }
                catch
                {
                    oValue = new ListDictionary();
                }
            }
        }

        protected ListDictionary getDictionary()
        {
            // Replaces a missing or non-ListDictionary value with an empty one and stores it, so
            // later calls reuse that same instance.
            ListDictionary d = oValue as ListDictionary;
            if(d==null)
            {
                d = new ListDictionary();
                oValue = d;
            }
            return d;
        }

        /// <summary>
        /// 是否為多重值
        /// </summary>
        /// <returns></returns>
        public override bool IsMultipleValued()
        {
            return true;
        }

		/// <summary>
		/// 設定一個特定索引的值。
		/// </summary>
		/// <param name="key">字典的鍵值</param>
		/// <param name="oVal">索引對應的值。</param>
		/// <returns></returns>
		public override bool setProperty(object key,object oVal)
		{
			bool rr = false;
			// A null key or value is refused, and so is a null stored value, instead of being
			// repaired. Keys are stored by their ToString text, so 5 and "5" share one entry.
			if(key !=null && oVal != null && this.oValue != null)
			{
                ListDictionary d = getDictionary();
                d[key.ToString()] = oVal;
				rr = true;
			}
			return rr;
		}

        /// <summary>
        /// 不允許這種操作
        /// </summary>
        /// <param name="oVal"></param>
        /// <returns></returns>
        public override bool setProperty(Object oVal)
		{
            return false;
		}
		/// <summary>
		/// 取得一個指定索引的值
		/// </summary>
		/// <param name="key">字典的鍵值</param>
		/// <returns>指定的索引所對應的值</returns>
		public override object getCoreValue(object key)
		{
			if(key == null)
				return null;
			ListDictionary d = getDictionary();
			// Lookup also uses the key's ToString text; a key not present yields null.
			return d[key.ToString()];
		}

        /// <summary>
        /// 取得字典第一筆資料
        /// </summary>
        /// <param name="itemKey"></param>
        /// <param name="itemValue"></param>
        /// <returns></returns>
        public override bool GetFirstItem(ref object itemKey, ref object itemValue)
        {
            ListDictionary d = getDictionary();
            IDictionaryEnumerator enu = d.GetEnumerator();
            if(enu.MoveNext())
            {
                itemKey = enu.Key;
                itemValue = enu.Value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 取得字典後一筆資料
        /// </summary>
        /// <param name="currentKey"></param>
        /// <param name="nextKey"></param>
        /// <param name="nextValue"></param>
        /// <returns></returns>
        public override bool GetNextItem(object currentKey, ref object nextKey, ref object nextValue)
        {
            // Each call enumerates from the start to find currentKey by its text. A full walk with
            // GetFirstItem and GetNextItem therefore grows quadratically with the entry count. An
            // unknown key, or the last key, returns false.
            if (currentKey != null)
            {
                string si = currentKey.ToString();
                ListDictionary d = getDictionary();
                IDictionaryEnumerator enu = d.GetEnumerator();
                while (enu.MoveNext())
                {
                    if (si == enu.Key.ToString())
                    {
                        if (enu.MoveNext())
                        {
                            nextKey = enu.Key;
                            nextValue = enu.Value;
                            return true;
                        }
                        else
                            return false;
                    }
                }
            }
            return false;
        }

		/// <summary>
		/// 取得核心數值
		/// </summary>
		/// <returns></returns>
		public override object getCoreValue()
		{
			return getDictionary();
		}
		/// <summary>
		/// 取得要給使用者看的字串
		/// </summary>
		/// <returns></returns>
		public override string ToDispString()
		{
            ListDictionary d = getDictionary();
			// Shows only the entry count, for example "Count:3".
			return "Count:" + d.Count.ToString();
		}



		#region ISerializable Members

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// A null value is written as an empty ListDictionary, and the live field is replaced
			// as well.
			if(oValue == null)
				oValue = new ListDictionary();
			info.AddValue("v",oValue,typeof(ListDictionary));
		}
		protected PropDictionary(SerializationInfo info, StreamingContext context)
		{
			oValue = info.GetValue("v",typeof(ListDictionary));
		}
		#endregion
		#region ICloneable Members

		public object Clone()
		{
			return Clone2();
		}

		#endregion

		#region IPropertyIndexer Members

		public object SelectIndex(Form caller, object indexer)
		{
			// Reads oValue directly, without the repair step, so an empty or non-dictionary value
			// skips the dialog and returns null.
			ListDictionary d = oValue as ListDictionary;
			if(d != null)
			{
				int l = d.Count;
				if(l>0)
				{
					int sel = 0;
					string sn;
                    // The key matching indexer case-insensitively is preselected by its position
                    // in enumeration order; if none matches, nothing is preselected.
                    string s1 = clsProperty.ToString(indexer);
                    s1= s1.ToUpper();
					dlgSelectString dlg = new dlgSelectString();
					IDictionaryEnumerator enu = d.GetEnumerator();
					while(enu.MoveNext())
					{
						sn = enu.Key.ToString();
						dlg.LoadData(sn);
                        if (s1 == sn.ToUpper())
                            dlg.SetSel(sel);
						sel ++;
					}
					if(clsAppGlobals.ShowModule(dlg,caller) ==DialogResult.OK)
					{
						// Returns the dialog's chosen string only on OK; cancelling gives null.
						return dlg.sRet;
					}
				}
			}
			return null;
		}

	
		public string IndexerName
		{
			get
			{
				return "Data name";
			}
		}

		public bool TypeInEdit
		{
			get
			{
				return true;
			}
		}

		public Hashtable ValueCollection
		{
			get
			{
				// Builds a fresh Hashtable on every call; adding to or removing from it does not
				// change the dictionary.
				Hashtable ht = new Hashtable();
				ListDictionary d = oValue as ListDictionary;
				if(d != null)
				{
					int l = d.Count;
					if(l>0)
					{
						IDictionaryEnumerator enu = d.GetEnumerator();
						while(enu.MoveNext())
						{
							ht.Add(enu.Key,enu.Value);
						}
					}
				}
				return ht;
			}
		}

		#endregion

		#region IPropertyIndexer Members


		public bool AsProperty
		{
			get
			{
				return true;
			}
		}

		#endregion

		#region IPropertyIndexer Members

		public void OnLoad()
		{
		}

		#endregion

		#region IPropertyIndexer Members

		public int IconType
		{
			get
			{
				return 10;
			}
		}

		#endregion

		#region IPropertyIndexer Members

		public clsPropertyDesc CreateValueDescObject(Object AdditionalID)
		{
			return new clsPropertyDesc();
			
		}

		#endregion
	}

	/// <summary>
	/// PropDictionary 的屬性描述
	/// </summary>
	public class PropDictionaryDesc:clsPropertyDesc,System.ICloneable 
	{
		protected override void clsInit() 
		{
			objProperty = new PropDictionary();
		}
		/// <summary>
		/// 建造函式
		/// </summary>
		public PropDictionaryDesc()
		{
		}

		/// <summary>
		/// 建造函式
		/// </summary>
		/// <param name="idx">索引</param>
		/// <param name="common">要不要放在通用類別裡</param>
		/// <param name="sample">範例值</param>
		public PropDictionaryDesc(int idx,bool common,object sample):base(idx,common,sample)
		{
		}
		#region ICloneable Members

		public object Clone()
		{
			return Clone2();
		}

		#endregion

		/// <summary>
		/// 此屬性是否允許進入編輯狀態
		/// </summary>
		/// <returns>true:允許在地編輯</returns>
		public override bool allowInPlaceEditing()
		{
			return false;
		}

		/// <summary>
		/// 此屬性是否有選擇對話盒
		/// </summary>
		/// <returns></returns>
		public override bool useSelectionDialog()
		{
			return false;
		}

		/// <summary>
		/// 顯示選擇對話盒
		/// </summary>
		/// <param name="frmOwner">呼叫這個選擇對話盒的視窗</param>
		/// <param name="retValue">選擇以後，如果選擇對話盒有發生變化，則由這個變數傳回變化的結果</param>
		/// <returns>true：可以修改屬性</returns>
		public override bool showSelectionDialog(System.Windows.Forms.Form frmOwner, ref object retValue)
		{
			return false;
		}

	}
}
