using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Resources;
namespace CyvoLix
{
	/// <summary>
	/// Base class for a drag and drop library item.
	/// </summary>
	public abstract class DataObjectLibItem: System.Windows.Forms.IDataObject
	{	/// <summary>
		/// Clipboard format identifier.
		/// </summary>
		public const string LIBITEM = "EPLibItem";
		/// <summary>
		/// This function is overwritten in derived classes to retrieve the
		/// content asociated with the drag'n'drop operation. Some items don't 
		/// require the contenet beeing deserialized, Block library items for
		/// instance. In these cases bDeserialize should be set to false, to speed
		/// up things.
		/// </summary>
		/// <returns></returns>
		public abstract LibItemData GetPerformer(bool bDeserialize);
		/// <summary>
		/// Constructor
		/// </summary>
		public DataObjectLibItem()
		{
		}
		/// <summary>
		/// Tells if the object is of the given type, or of a type derived from it.
		/// </summary>
		/// <param name="format"></param>
		/// <returns></returns>
		public bool GetDataPresent(Type format)
		{	Type tp = this.GetType();
			// Exact type match; a format that is an interface this object implements is not
			// matched by either check.
			if(format.Equals(tp)) return true;
			// IsSubclassOf returns false when the types are equal, which is why the equality test
			// comes before it.
			if(tp.IsSubclassOf(format)) return true;
			return false;
		}
		/// <summary>
		/// Tells if the specified type is supported, format = "EPLibItem" is encodable
		/// </summary>
		/// <param name="format">"EPLibItem"</param>
		/// <returns></returns>
		bool IDataObject.GetDataPresent(string format)
		{	if(format == LIBITEM) return true;
			return false;
		}
		/// <summary>
		/// Tells if the specified type is supported, format = "EPLibItem" is encodable
		/// </summary>
		/// <param name="format">"EPLibItem"</param>
		/// <param name="autoConvert"></param>
		/// <returns></returns>
		bool IDataObject.GetDataPresent(string format, bool autoConvert)
		{	if(format == LIBITEM) return true;
			return false;
		}
		/// <summary>
		/// Get a reference (we do not make a copy) to this object, if it is of the given
		/// type or of a type derived from it.
		/// </summary>
		/// <param name="format"></param>
		/// <returns></returns>
		public object GetData(Type format)
		{	Type tp = this.GetType();
			// Returns this instance itself, so changes made by the drop target affect the dragged
			// object.
			if(format.Equals(tp)) return this;
			if(tp.IsSubclassOf(format)) return this;
			return null;
		}
		/// <summary>
		/// Get a reference (we do not make a copy) to this object. Just returns this if 
		/// the format is EPLibItem
		/// </summary>
		/// <param name="format">EPLibItem</param>
		/// <returns></returns>
		object IDataObject.GetData(string format)
		{	if(format == LIBITEM) return this;
			// Any other format, including standard Windows Forms formats, yields null; callers
			// must handle a null result.
			return null;
		}
		/// <summary>
		/// Get a reference (we do not make a copy) to this object. Just returns this if 
		/// the format is EPLibItem
		/// </summary>
		/// <param name="format"></param>
		/// <param name="autoConvert">not used</param>
		/// <returns></returns>
		object IDataObject.GetData(string format, bool autoConvert)
		{	if(format == LIBITEM) return this;
			return null;
		}
		/// <summary>
		/// Currently only one clipboard format is provided.
		/// </summary>
		/// <returns></returns>
		public string[] GetFormats()
		{	string [] ret = new string[1];
			// A new array is made on each call, so callers may modify it without affecting this
			// object.
			ret[0] = LIBITEM;
			return ret;
		}
		/// <summary>
		/// Currently only one clipboard format is provided.
		/// </summary>
		/// <param name="autoConvert">not used</param>
		/// <returns></returns>
		string[] IDataObject.GetFormats(bool autoConvert)
		{	string [] ret = new string[1];
			ret[0] = LIBITEM;
			return ret;
		}
		/// <summary>
		/// Not supported.
		/// </summary>
		/// <param name="data">Not supported.</param>
		public void SetData(object data)
		{
		}
		/// <summary>
		/// not supported
		/// </summary>
		/// <param name="format"></param>
		/// <param name="data"></param>
		void IDataObject.SetData(Type format, object data)
		{
		}
		/// <summary>
		/// not supported
		/// </summary>
		/// <param name="format"></param>
		/// <param name="data"></param>
		void IDataObject.SetData(string format, object data)
		{
		}
		/// <summary>
		/// not supported
		/// </summary>
		/// <param name="format"></param>
		/// <param name="autoConvert"></param>
		/// <param name="data"></param>
		void IDataObject.SetData(string format, bool autoConvert, object data)
		{
		}
	}

	/// <summary>
	/// Type representation class. Used for establishing a type 
	/// from external types.
	/// </summary>
	public class clsType
	{	/// <summary>
		/// Type information
		/// </summary>
		protected Type	  tp = null;
		/// <summary>
		/// Constructor, initializes the type to null.
		/// </summary>
		public clsType()
		{
		}
		/// <summary>
		/// Constructor, initializes the type to  t.
		/// </summary>
		/// <param name="t">initial type</param>
		public clsType(Type t)
		{	tp = t;
		}
		/// <summary>
		/// Property, gets the type of this object.
		/// </summary>
		public System.Type MyType
		{	get {return tp;}
		}
		/// <summary>
		/// Converts the type to a string, fully qualified type name. Where
		/// MyType = null is converted to "void".
		/// </summary>
		/// <returns>Fully qualified Type name in string form</returns>
		public override string ToString()
		{	if(tp == null) return (string)"void";
			// FullName can be null for some types, such as generic parameters, so ToString may
			// return null even when tp is set.
			return tp.FullName;
		}
	}
	/// <summary>
	/// Thrown if an external type is not found.
	/// </summary>
	public class ExceptionExtTypeNotFound : Exception
	{	/// <summary>
		/// Constructor
		/// </summary>
		public ExceptionExtTypeNotFound()
		{	
		}	
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="message"></param>
		public ExceptionExtTypeNotFound(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// A MenuItem that carries the text objects it takes its texts from and
	/// the form that uses it.
	/// </summary>
	public class clsUIMenuitem: MenuItem
	{	
		/// <summary>
		/// The text objects associated with this menu item. 
		/// </summary>
		public IUIText[] objUITexts = null;
		/// <summary>
		/// The form that uses this menu item.
		/// </summary>
		public Form	frmCaller = null;
		/// <summary>
		/// inherited ctor.
		/// </summary>
		/// <param name="text"></param>
		public clsUIMenuitem(string text) : base(text)
		{
		}
		/// <summary>
		/// Constructor. All we do is calling the ctor of the base class. 
		/// </summary>
		public clsUIMenuitem() : base()
		{	
		}
	}

	
	/// <summary>
	/// This is a helper class to store string tables. Each table has a category
	/// and a subset; the id of a text is the sum of the category id, the subset id
	/// and the index of the text.
	/// </summary>
	public class clsUIMessages: IUIText
	{	/// <summary>
		/// CategoryID, a number indicating the text category.
		/// </summary>
		protected ushort	nCatID;
		/// <summary>
		/// category name.
		/// </summary>
		protected string		sCatName;
		/// <summary>
		/// Subset identifier. Text ids are
		/// id = nCatID+nIndex+nSubsetID.
		/// </summary>
		protected ushort		nSubsetID;
		/// <summary>
		/// Subset name.
		/// </summary>
		protected string		sSubName;
		/// <summary>
		/// Holds the default texts, set by SetDefault(),
		/// to get the item at a certain index, use list[index].
		/// </summary>
		protected string[]		txtUI = null;	
		/// <summary>
		/// Constructor. Shows a message if the category id is not set (65535).
		/// </summary>
		/// <param name="nCount"></param>
		/// <param name="catID"></param>
		/// <param name="catName"></param>
		/// <param name="subsetID"></param>
		/// <param name="subName"></param>
		public clsUIMessages(int nCount, ushort catID, string catName, ushort subsetID, string subName)
		{			
			// The size is fixed at nCount; SetDefault and DefaultText throw
			// IndexOutOfRangeException for an index at or above nCount. With nCount 0, every index
			// throws.
			txtUI = new string[nCount];
			// The value 65535 is only reported, never rejected; the object is still built with
			// that category ID, and text IDs derived from it will wrap.
			if(catID==65535)
			{	MessageBox.Show(string.Format("Cat ID not set for {0}.{1}",catName, subName));
			}
			nCatID		= catID;
			sCatName	= catName;
			nSubsetID	= subsetID;
			sSubName	= subName;
		}
		/// <summary>
		/// Set a default text.
		/// </summary>
		/// <param name="index">the index for the message, normally a control id</param>
		/// <param name="text">the default text</param>
		public void SetDefault(int index, string text)
		{	txtUI[index] = text;		
		}
		/// <summary>
		/// The category id.
		/// </summary>
		ushort IUIText.CategoryID 
		{	get {return nCatID;}
		}
		/// <summary>
		/// The category name.
		/// </summary>
		string IUIText.CategoryName
		{	get {return sCatName;}
		}
		/// <summary>
		/// The subset id.
		/// </summary>
		ushort IUIText.SubsetID	
		{	get {return nSubsetID;}
		}
		/// <summary>
		/// The subset name.
		/// </summary>
		string IUIText.SubsetName
		{	get {	return sSubName;	}
		}
		/// <summary>
		/// The number of texts.
		/// </summary>
		ushort IUIText.Count
		{	get {return (ushort)txtUI.Length;	}
		}
		/// <summary>
		/// The text id for the given index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		ushort IUIText.TextID(ushort index)
		{	return (ushort)(nCatID+index+nSubsetID);
		}
		/// <summary>
		/// gets the default text at the given index
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		string IUIText.DefaultText(ushort index)
		{	return txtUI[index];
		}
		/// <summary>
		/// Event handler form, calls SetUIText().
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void IUIText.SetUIText(object sender, EventArgs e)
		{	SetUIText();
		}
		/// <summary>
		/// Returns an array holding only this object.
		/// </summary>
		/// <returns></returns>
		IUIText[] IUIText.GetAllUI()
		{	IUIText[]	result = new IUIText[1];
			// A single table is exposed as a one-element collection, so callers can treat single
			// tables and groups through the same GetAllUI call.
			result[0] = this;
			return result;
		}
		/// <summary>
		/// Will be overwritten be derived implementations.
		/// </summary>
		public virtual void SetUIText()
		{
		}
	}
	
	/// <summary>
	/// Derived instance for Method parameters. The array MethodIndex holds the method indices in GUI displayed order.
	/// </summary>
	public class clsUIMethodParam: clsUIMessages, IUIText
	{
		public int[]	MethodIndex = null;

		/// <summary>
		/// MethodIndex has the same length as the text table, so each text index has exactly one
		/// slot for its display position.
		/// </summary>
		public clsUIMethodParam(ushort nCount, ushort catID, string catName, ushort subsetID, string subName) : base(nCount, catID, catName, subsetID, subName)
		{	MethodIndex = new int[nCount];
		}

		/// <summary>
		/// These public members repeat the explicit IUIText members of the base class, so the same
		/// values are reachable without a cast to IUIText.
		/// </summary>
		public ushort CategoryID 
		{	get {return nCatID;}
		}

		public string CategoryName
		{	get {return sCatName;}
		}

		public ushort SubsetID	
		{	get {return nSubsetID;}
		}

		public string SubsetName
		{	get {	return sSubName;	}
		}

		public ushort Count
		{	get {return (ushort)txtUI.Length;	}
		}

		/// <summary>
		/// The sum is truncated to 16 bits: for example, catID 65000 + index 600 + subsetID 0 =
		/// 65600, which wraps to 64.
		/// </summary>
		public ushort TextID(ushort index)
		{	return (ushort)(nCatID+index+nSubsetID);
		}

		public string DefaultText(ushort index)
		{	return txtUI[index];
		}

		/// <summary>
		/// This is shaped as an EventHandler, so it can be attached directly to an event such as a
		/// form's Load event.
		/// </summary>
		public void SetUIText(object sender, EventArgs e)
		{	SetUIText();
		}

		/// <summary>
		/// Returns a new one-element array on each call; the element is this instance itself, not a
		/// copy.
		/// </summary>
		public IUIText[] GetAllUI()
		{	IUIText[]	result = new IUIText[1];
			result[0] = this;
			return result;
		}
	}
	/// <summary>
	/// This implements a category: categories group
	/// text string subsets.
	/// </summary>
	public class clsUICategory
	{	private string sCategoryName;
		/// <summary>
		/// Zero here matches clsSubset's convention that 0 means no meaningful ID.
		/// </summary>
		private ushort nCategoryID = 0;

		public clsUICategory(ushort id, string name)
		{	nCategoryID = id;
			sCategoryName = name;
		}

		public ushort CategoryID
		{	get {return nCategoryID;}
		}

		public string CategoryName
		{	get {return sCategoryName;}
		}

	}
	/// <summary>
	/// A subset of text fields within a category.
	/// </summary>
	public class clsSubset
	{	/// <summary>
		/// Can be unqualified, even if category is.
		/// </summary>
		public string		SubsetName;
		/// <summary>
		/// must be qualified if it is meaningful, else 0.
		/// </summary>
		public ushort 	SubsetID;
		/// <summary>
		/// is null if not qualified
		/// </summary>
		public clsUICategory objCat = null;
		/// <summary>
		/// Ctor
		/// </summary>
		public clsSubset()
		{		
		}
	}
 

	/// <summary>
	/// Base class for objects that provide texts. Derived classes override the
	/// members below.
	/// </summary>
	public class clsUIContent
	{	/// <summary>
		/// constructor
		/// </summary>
		public clsUIContent()
		{
		}
		/// <summary>
		/// the category id for the texts this object provides. 
		/// </summary>
		/// <returns></returns>
		public virtual int CategoryID()
		{	return 0;
		}
		/// <summary>
		/// the category name for the texts this object provides.
		/// </summary>
		/// <returns></returns>
		public virtual string CategoryName()
		{	return "";
		}
		/// <summary>
		/// the number of text items this object provides
		/// </summary>
		public virtual int Count
		{	get {return 0;}
		}
		/// <summary>
		/// the unique text id for the given index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public virtual int TextID(int index)
		{	return 0;
		}
		/// <summary>
		///  default text for the given index
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public virtual string DefaultText(int index)
		{	return "";
		}
		/// <summary>
		/// Called to apply the texts.
		/// </summary>
		public virtual void SetUIText()
		{
		}

	}
	
	/// <summary>
	/// A simple data struct holding a language id and a corresponding text.
	/// </summary>
	public class stTextItem
	{	/// <summary>
		/// the language identifier
		/// </summary>
		public int			LanguageID;
		/// <summary>
		/// the text associated with the language
		/// </summary>
		public string		Text;
		/// <summary>
		/// ctor
		/// </summary>
		public stTextItem()
		{	
		}
	}	
	
	
	/// <summary>
	/// A text item has a default text, a text-id, an optional subset and a list
	/// of texts, one per language.
	/// </summary>
	public class clsTextItem
	{	
		/// <summary>
		/// if this is set to something different than null, you also need to set id,
		/// since texts are not looked up by text value, but rather by a text ID, which is unique.
		/// </summary>
		public clsSubset	subcat = null;
		/// <summary>
		/// the text id, as described above
		/// </summary>
		public uint TextID = 0;
		/// <summary>
		/// the default text.
		/// </summary>
		public string DefaultText = "";
		/// <summary>
		/// the texts, one entry per language, in the order they were added.
		/// </summary>
		private stTextItem[] items = null;
		/// <summary>
		/// ctor
		/// </summary>
		public clsTextItem()
		{		
		}
		/// <summary>
		/// returns the default text
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{	return DefaultText;
		}
		/// <summary>
		/// the number of language entries.
		/// </summary>
		/// <returns></returns>
		public int Count
		{	get {
					// The storage array is created lazily by GetItem, so a new item reports 0.
					if(items == null) return 0;
					return items.Length;
				}
		}
		/// <summary>
		/// Indexer: Returns null, but does not raise exceptions if the item does 
		/// not exist or the index out of bounds.
		/// </summary>
		/// <param name="index">The position of the entry.</param>
		/// <returns></returns>
		public stTextItem this [int index] 
		{	get {
				// The getter returns null for an empty list or an out-of-range index instead of
				// throwing, so callers must check for null.
				if(items== null) return null;
				if((index < 0)||(index >= items.Length)) return null;
				return items[index];
				} 
			set {
				// An out-of-range set is silently ignored; the setter can only replace existing
				// entries and never adds one. Use GetItem to add.
				if(items== null) return ;
				if((index < 0)||(index >= items.Length)) return ;
				items[index]=value;
				}
		}
		/// <summary>
		/// returns the stTextItem instance corresponding to the language id, adding
		/// a new one if none exists.
		/// </summary>
		/// <param name="LanguageID"></param>
		/// <returns></returns>
		public stTextItem GetItem(int LanguageID )
		{	if(items == null)
			{	items = new stTextItem[1];
				// The first call creates the array with a single entry, so Count goes from 0 to 1
				// here.
				items[0] = new stTextItem();
				items[0].LanguageID = LanguageID;
				return items[0];
			}
			int count;
			// A linear search means at most one entry per language ID; a duplicate ID returns the
			// existing entry instead of appending.
			for(count=0; count < items.Length; count++)
			{	if(items[count].LanguageID == LanguageID)
					return items[count];
			}
			// grow the array by one and append the new entry
			int curIdx = items.Length;
			// The array grows by exactly one slot per new language, so adding n languages copies
			// O(n²) references in total; existing entries keep their positions and their order of
			// addition.
			stTextItem[]	copy = new stTextItem[items.Length+1];
			for(count=0; count < items.Length; count++)
			{	copy[count] = items[count];
			}
			// Swap in the copy before filling the new slot, so curIdx is valid in the new array.
			items = copy;
			items[curIdx]				= new stTextItem();
			items[curIdx].LanguageID	= LanguageID;
			return items[curIdx];
		}
		/// <summary>
		/// returns the text for the given language
		/// </summary>
		/// <param name="LanguageID"></param>
		/// <returns></returns>
		public string GetText(int LanguageID)
		{	return GetItem(LanguageID).Text;
		}
		/// <summary>
		/// sets the text for a given language
		/// </summary>
		/// <param name="LanguageID"></param>
		/// <param name="txt"></param>
		public void SetText(int LanguageID, string txt)
		{	stTextItem ti = GetItem(LanguageID);
			ti.Text = txt;
		}
	}


}
