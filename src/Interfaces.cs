/*
 * Declares contracts, with no implementations, for the framework's controls, forms and resources.
 * They cover describing and changing properties, hooks around serialization, receiving raw window
 * messages, ordering child controls, text drawing attributes, window splitting and supplying UI
 * text. The framework asks implementers for these through interface calls.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
	public interface IPropertyIndexer
	{
		object SelectIndex(Form caller, object indexer);

		string IndexerName
		{
			get;
		}
		bool TypeInEdit
		{	get;}

		System.Collections.Hashtable ValueCollection
		{
			get;
		}
		bool AsProperty
		{	get;}
		void OnLoad();
		int IconType
		{
			get;
		}
		clsPropertyDesc CreateValueDescObject(object AdditionalID);
	}

  /// <summary>
  /// define the extended IProperties interface for the internal controls
  /// </summary>
	public interface IProperties
	{
		int Count
		{
			get;
		}
		string GetPropertyName(int index);
		string GetPropertyDesc(int index);
		clsPropertyDesc this[int index]
		{
			get;
		}

		clsPropertyDesc GetDescObject(int index);
		/// <summary>
		/// bReload is passed by ref, so the implementation can change the caller's flag as well as
		/// reading it.
		/// </summary>
		void OnPropertyChange(int index, object rawData, ref bool bReload);
		bool Changed
		{
			get;
			set;
		}
		void setProperty(int index, object key, object oValue);
		object getProperty(int index, object key);
	}

	public interface ISerializeHandle
	{
		void OnBeforeSerialize();
		void OnAfterSerialize();
	}

  /// <summary>
  /// all user forms that need to get raw message should be hook by this interface
  /// </summary>
	public interface IWMReceiver
	{
		/// <summary>
		/// Message is a struct passed by value, so changes Notify makes to m do not reach the
		/// caller.
		/// </summary>
		void Notify(Message m);
	}

	public interface ISortedChildParent
	{
		/// <summary>
		/// Takes an array, so the parent receives all its children in a single call.
		/// </summary>
		void AddChildControls(Control[] a);
	}
	public interface ISortedChildItem
	{
		/// <summary>
		/// ChildItemIndex can be set while ChildItemID is read-only, so an item's position can
		/// change but its ID stays fixed.
		/// </summary>
		int ChildItemIndex
		{
			get;
			set;
		}
		int ChildItemID
		{
			get;
		}
	}

	public interface Iepid
	{
		string StaticTypeName
		{
			set;
			get;
		}
		string StaticCategory
		{
			get;
		}
		string StaticParentCategory
		{
			get;
		}
		string StaticDescription
		{
			set;
			get;
		}
		System.Drawing.Image ImageIcon
		{
			set;
			get;
		}
		string InstanceName
		{
			set;
			get;
		}
		int ID
		{
			set;
			get;
		}
	}

	public interface ITopMostCover
	{
		void OnDeactivate();
	}
	/// <summary>
	/// Usually, we use this interface to get text visual properties
	/// </summary>
	public interface ITextDrawAttrs
	{
		System.Drawing.Color TextColor
		{
			get;
		}
		System.Drawing.Color TextBackColor
		{
			get;
		}
		System.Drawing.Font TextFont
		{
			get;
		}
	}
	public interface IWndSplit
	{
		void SplitMouseMove(object sender, MouseEventArgs e);
		void SplitFinish();
	}

	public interface IUIText
	{
		ushort CategoryID
		{
			get;
		}
		string CategoryName
		{
			get;
		}
		/// <summary>
		/// Count is a ushort, so one set can report at most 65535 texts.
		/// </summary>
		ushort Count
		{
			get;
		}
		string SubsetName
		{
			get;
		}
		ushort SubsetID
		{
			get;
		}
		ushort TextID(ushort index);
		string DefaultText(ushort index);
		void SetUIText(object sender, EventArgs e);
		IUIText[] GetAllUI();
	}

	public interface IUIResource
	{
		IUIText[] GetUITexts();
	}

	public interface IStrings
	{
		int StringCount
		{
			get;
		}
		string StringItem(int i);
	}
}
