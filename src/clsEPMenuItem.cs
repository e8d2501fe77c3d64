/*
 * Wraps a Windows Forms MenuItem as a designer performer: its settings live in an indexed table of
 * property descriptors, it owns a tree of child items in subMenus, and it exposes Click, Popup and
 * Select events and six runnable methods. The static constructor fills shared name and description
 * tables and builds the localizable UI text tables from them, and each instance's Init builds its
 * own property descriptors and event slots. CreateMenus turns the stored tree into live MenuItem
 * objects and replays properties 1 to 18 through OnPropertyChange, which pushes each stored value
 * onto the live item or into the cached drawing lists. Later property edits, DO actions and
 * OnDeserialize go through the same path. Binary serialization writes the item and its children
 * recursively under fixed keys.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization;


namespace CyvoLix
{
	/// <summary>
	/// GetObjectData and the protected (SerializationInfo, StreamingContext) constructor must agree
	/// on the keys "ID", "Name", "caps", "sn", "sbN" and "propN"; renaming one side breaks reading
	/// saved menus.
	/// </summary>
	[Serializable]
	public class clsEPMenuItem : ISerializable, ICloneable, IPerformer, Iepid, IProperties, IChildPerformer, IPerformerParent
	{
		/// <summary>
		/// Stays null until CreateMenus runs, so property changes and DO actions check it and
		/// otherwise only update the stored property.
		/// </summary>
		public MenuItem mnuItem = null;
		/// <summary>
		/// Set by the constructors, SetItemParent and the deserializing constructor, which
		/// re-points each child at its new parent.
		/// </summary>
		protected IPerformerParent menuParent = null;
		/// <summary>
		/// Set by mnuItem_Select and cleared by mnuItem_DrawItem and ClearSelect; together with
		/// bFirstTime it picks the colors and drawing list for the next owner draw.
		/// </summary>
		protected bool bSelected = false;
		/// <summary>
		/// Null means no children, but the deserializing constructor leaves a zero-length array
		/// when "sn" is 0; SubMenuItemCount and ItemCount treat both as 0.
		/// </summary>
		protected clsEPMenuItem[] subMenus = null;
		/// <summary>
		/// Within this class only Copy reads or writes index and level.
		/// </summary>
		public int index = 0;
		public int level = 0;
		/// <summary>
		/// True after CreateMenus or ClearSelect, so the next draw skips the selection check and
		/// uses the first background color and list.
		/// </summary>
		private bool bFirstTime = false;
		/// <summary>
		/// Category passed to every clsUIMessages table built in InitUIRes.
		/// </summary>
		private const ushort CatID = 91;
		private const short VERSION = 1;
		private static clsUIMessages objUIType; // type messages
		private static clsUIMessages objUIProperty;
		private static clsUIMessages objUIPropertyDesc;
		private static clsUIMessages objUIEvent;
		private static clsUIMessages objUIEventDesc;
		private static clsUIMessages objUIMethod;
		private static clsUIMessages objUIMethodDesc;

		/// <summary>
		/// Event IDs are consecutive from 100 so EventIDtoIndex can subtract IDE_Click; EPevents,
		/// EventNames and EventDescs use the same order.
		/// </summary>
		private const int IDE_Click = 100;
		private const int IDE_Popup = 101;
		private const int IDE_Select = 102;
		/// <summary>
		/// Cached from the Drawings and DrawingsSelect properties only inside OnPropertyChange, so
		/// they stay null until CreateMenus or OnDeserialize replays the properties.
		/// </summary>
		private clsDrawingList lstDrawings = null;
		private clsDrawingList lstDrawings2 = null;


		//methods index
		private const int IDM_SetProp = 0;
		private const int IDM_AssignActs = 1;
		private const int IDM_Show = 2;
		private const int IDM_Hide = 3;
		private const int IDM_Enable =4;
		private const int IDM_Disable=5;
		/// <summary>
		/// MethodCount sizes objMethods and both method UI tables, and getMethod bounds its index
		/// by it, so it must stay one more than the highest IDM_ value; the IDM_ values also serve
		/// as the nMethodID that DO switches on.
		/// </summary>
		private const int MethodCount = 6;

		// properties index
		private const short ID_Name = 0;
		private const short ID_Text = 1;
		private const short ID_Desc = 2;
		private const short ID_Visible = 3;
		private const short ID_Enabled = 4;
		private const short ID_BarBreak = 5;
		private const short ID_Break = 6;
		private const short ID_Checked = 7;
		private const short ID_DefaultItem = 8;
		private const short ID_RadioCheck = 9;
		private const short ID_Shortcut = 10;
		private const short ID_ShowShortcut = 11;
		private const short ID_Drawings = 12;
		private const short ID_Drawings2 = 13;
		private const short ID_EnableDrawings = 14;
		private const short ID_Width = 15;
		private const short ID_Height = 16;
		private const short ID_BKcolor = 17;
		private const short ID_BKcolor2 = 18;
		/// <summary>
		/// PropertyCount sizes propDescs, PROPNames, PROPDescs and both property UI tables, so the
		/// ID_ values 0 to 18 index all of them.
		/// </summary>
		private const short PropertyCount = 19;


		private static string TYPENAME = "MenuItem";
		private static string sDesc = "This performer represents an " +
										"individual item that is displayed within a MainMenu or ContextMenu.";
		private int nParentID = 0;
		private static Image DefImg;
		private Image instImg = null;
		private int nID = 0;
		private IEPUIDesigner grpOwner = null;
		/// <summary>
		/// Declared before EventNames and EventDescs so their static initializers see 3; the
		/// instance array EPevents uses it too.
		/// </summary>
		static short eventCount = 3;
		/// <summary>
		/// Filled by initEvents with eClick, ePopup and eSelect in ID order.
		/// </summary>
		IEvent[] EPevents = new IEvent[eventCount]; 
		clsEPEvent eClick = new clsEPEvent(IDE_Click);
		clsEPEvent ePopup = new clsEPEvent(IDE_Popup);
		clsEPEvent eSelect = new clsEPEvent(IDE_Select);
		private bool bDirty = false;
		static string[] EventNames = new string[eventCount]; 
		static string[] EventDescs = new string[eventCount]; 
		//methods
		static clsMethod[] objMethods = new clsMethod[MethodCount];

		
		// properties
		clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];
		/// <summary>
		/// Static and shared by every instance; filled once by initPropertyNames before InitUIRes
		/// copies them into the UI tables.
		/// </summary>
		static string[] PROPNames = new string[PropertyCount];
		static string[] PROPDescs = new string[PropertyCount];
		/// <summary>
		/// Exposed through ParentPerformer; separate from menuParent, which tracks the menu tree.
		/// </summary>
		protected IPerformer parent = null;

		/// <summary>
		/// Init runs first because nothing else may touch propDescs before the descriptors exist.
		/// </summary>
		public clsEPMenuItem(int id, int parentID, IPerformerParent p)
		{
			Init();
			nID = id;
			ParentID = parentID;
			menuParent = p;

		}
		/// <summary>
		/// Only the task is taken from ep, placed on this item's own Click event; the mn array is
		/// kept as given rather than copied, and caps becomes the typed value of the Text property.
		/// </summary>
		public clsEPMenuItem(int id, int parentID, IPerformerParent p, clsEPEvent ep, clsEPMenuItem[] mn, MultiLangString caps)
		{
			Init();
			nID = id;
			ParentID = parentID;
			menuParent = p;
			eClick.getBaseEvent().setTask( ep.getBaseEvent().getTask() );
			subMenus = mn;
			propDescs[ID_Text].objProperty.setTypeAndValue(caps);
		}
		/// <summary>
		/// Setting bFirstTime makes the next owner draw use the first background color and list,
		/// whatever the selection was before.
		/// </summary>
		public void ClearSelect()
		{
			bFirstTime = true;
			bSelected = false;
		}

		public void SetItemParent(IPerformerParent p)
		{
			menuParent = p;			
		}

		/// <summary>
		/// Walks the whole subtree so every descendant gets the same ParentID.
		/// </summary>
		public void SetItemParent(int parentID)
		{
			ParentID = parentID;
			if(subMenus != null)
			{
				for(int k=0; k<subMenus.Length; k++)
				{
					subMenus[k].SetItemParent(parentID);
				}
			}
		}

		/// <summary>
		/// Removes and returns the child at position k by building a shorter array; for example
		/// with four children and k = 1, sub gets items 0, 2, 3 in that order. Removing the only
		/// child sets subMenus to null rather than leaving an empty array.
		/// </summary>
		public clsEPMenuItem DeleteItem(int k)
		{
			clsEPMenuItem mn = subMenus[k];
			if(subMenus.Length == 1)
				subMenus = null;
			else
			{
				int l = subMenus.Length;
				clsEPMenuItem[] sub = new clsEPMenuItem[l-1];
				for(int i=0; i<l; i++)
				{
					if(i < k)
						sub[i] = subMenus[i];
					else if(i > k)
						sub[i-1] = subMenus[i];
				}
				subMenus = sub;
			}
			return mn;
		}

		/// <summary>
		/// Swaps two children in place; both indexes must lie inside subMenus.
		/// </summary>
		public void SwitchItems(int i0, int i1)
		{
			clsEPMenuItem mn = subMenus[i0];
			subMenus[i0] = subMenus[i1];
			subMenus[i1] = mn;
		}

		public void SetName(string s)
		{
			propDescs[ID_Name].objProperty.setProperty(s);
		}
		public int ID
		{
			get
			{
				return nID;
			}
		}

		/// <summary>
		/// Children are written one per key "sb0", "sb1" and so on, each serialized by this same
		/// method, so the whole subtree is saved.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("ID", nID);
			string sName = clsProperty.ToString(propDescs[ID_Name].objProperty.getCoreValue());
			info.AddValue("Name", sName);
			// When Text does not hold a MultiLangString, its plain string is wrapped in one so
			// "caps" always has that type for the reading constructor.
			MultiLangString mlStr = propDescs[ID_Text].objProperty.getValue() as MultiLangString;
			if(mlStr == null)
			{
				mlStr = new MultiLangString();
				string sName1 = clsProperty.ToString(propDescs[ID_Text].objProperty.getCoreValue());
				mlStr.SetString(sName1);
			}
			info.AddValue("caps", mlStr, typeof(MultiLangString));
			int i;
			int n = SubMenuItemCount;
			info.AddValue("sn",n);
			for(i=0; i<n; i++)
				info.AddValue("sb"+i.ToString(),subMenus[i],typeof(clsEPMenuItem));

			// Starts at ID_Desc because Name and Text were written above; read-only descriptors
			// are skipped on both sides, so the set of keys depends on bReadOnly.
			for(i=ID_Desc; i<PropertyCount; i++)
			{
				if(!propDescs[i].bReadOnly)
					info.AddValue("prop" + i.ToString(), propDescs[i].objProperty, 
								propDescs[i].objProperty.GetType());
			}
		}
		/// <summary>
		/// Rebuilds defaults through Init and then overwrites them, reading keys in the same order
		/// GetObjectData wrote them.
		/// </summary>
		protected clsEPMenuItem(SerializationInfo info, StreamingContext context)
		{
			Init();
			nID = info.GetInt32("ID");
			propDescs[ID_Name].objProperty.setProperty(info.GetString("Name"));
			propDescs[ID_Text].objProperty.setTypeAndValue((MultiLangString)info.GetValue("caps", typeof(MultiLangString)));

			int n = info.GetInt32("sn");
			// With "sn" equal to 0 this yields an empty array, not null.
			subMenus = new clsEPMenuItem[n];
			int i;
			for(i=0; i<n; i++)
			{
				subMenus[i]=(clsEPMenuItem)info.GetValue("sb"+i.ToString(),typeof(clsEPMenuItem));
				// Deserialized children are re-parented to this new instance.
				subMenus[i].SetItemParent(this);
			}	
			// A missing or mismatched "propN" entry ends the loop silently, so that property and
			// all later ones keep their Init defaults.
			try
			{
				for(i=ID_Desc; i<PropertyCount; i++)
				{
					if(!propDescs[i].bReadOnly)
						propDescs[i].objProperty = (clsProperty)info.GetValue("prop" + i.ToString(), 
								propDescs[i].objProperty.GetType());
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Reads and writes the Text property's core value; the live menu text changes only through
		/// OnPropertyChange or OnLanguageChange.
		/// </summary>
		public string Caption
		{
			set
			{
				propDescs[ID_Text].objProperty.setProperty(value);
			}
			get
			{
				return clsProperty.ToString(propDescs[ID_Text].objProperty.getCoreValue());
			}
		}
		public string Description
		{
			set
			{
				propDescs[ID_Desc].objProperty.setProperty(value);
			}
			get
			{
				return clsProperty.ToString(propDescs[ID_Desc].objProperty.getCoreValue());
			}
		}
		/// <summary>
		/// Returns 0 for both a null and an empty subMenus.
		/// </summary>
		public int SubMenuItemCount
		{
			get
			{
				if(subMenus == null)
					return 0;
				return subMenus.Length;
			}
		}

		/// <summary>
		/// The setter copies only the task into eClick, so the event object stays the one wired to
		/// mnuItem.Click.
		/// </summary>
		public clsEPEvent EventObject
		{
			set
			{
				eClick.getBaseEvent().setTask(value.getBaseEvent().getTask());
			}
			get
			{
				return eClick ;
			}
		}

		/// <summary>
		/// Returns null instead of throwing for a missing array or an index out of range.
		/// </summary>
		public clsEPMenuItem GetSubItem(int index)
		{
			if(subMenus != null && index >= 0 && index < subMenus.Length)
			{
				return subMenus[index];
			}
			return null;
		}
		/// <summary>
		/// Returns the live array itself, so callers can change children without going through
		/// AddSubItem or DeleteItem.
		/// </summary>
		public clsEPMenuItem[] SubItems
		{
			get
			{
				return subMenus;
			}
		}

		/// <summary>
		/// Matches children by ID and removes only the first match; with one child left subMenus
		/// becomes null.
		/// </summary>
		public void DeleteItem(clsEPMenuItem item)
		{
			if(subMenus != null)
			{
				for(int i=0; i<subMenus.Length; i++)
				{
					if(subMenus[i].ID == item.ID)
					{
						if(subMenus.Length <= 1)
						{
							subMenus = null;
							break;
						}
						// create a new array
						clsEPMenuItem[] m = new clsEPMenuItem[subMenus.Length-1];
						int k = 0;
						for(int j = 0; j < subMenus.Length; j++)
						{
							if(j != i)
							{
								m[k] = subMenus[j];					
								k++;
							}
						}
						subMenus = m;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Grows the array by one and appends; for example with three children a four-slot array is
		/// built and the item goes to index 3, and with none a one-slot array holds it at index 0.
		/// </summary>
		public void AddSubItem(clsEPMenuItem item)
		{
			int l = 0;
			if(subMenus == null)
				subMenus = new clsEPMenuItem[1];
			else
			{
				l = subMenus.Length;
				clsEPMenuItem[] sub = new clsEPMenuItem[l+1];
				for(int i=0; i<l; i++)
				{
					sub[i] = subMenus[i];
				}
				subMenus = sub;
			}
			subMenus[l] = item;
		}

		object ICloneable.Clone()
		{
			return this.Clone2();
		}
		/// <summary>
		/// The returned item is built with this item as its parent and filled by Copy, which
		/// rebuilds its own children from this item's subtree.
		/// </summary>
		public clsEPMenuItem Clone2()
		{
			int i;
			clsEPMenuItem[] ms = null;
			if(subMenus != null)
			{
				ms = new clsEPMenuItem[subMenus.Length];
				for(i=0; i<subMenus.Length; i++)
				{
					ms[i] = ((ICloneable)subMenus[i]).Clone() as clsEPMenuItem;
				}
			}

			clsEPMenuItem m1 = new clsEPMenuItem(nID, ParentID, this);
			m1.Copy(this);

			return m1;
		}

		/// <summary>
		/// Copies index, level, every property, the event tasks and, recursively, the children of v
		/// into this item.
		/// </summary>
		public void Copy(clsEPMenuItem v)
		{		
			index = v.index;
			level = v.level;
			int i;
			// Every property object is replaced by the Clone2 result of v's matching property.
			for(i=0; i<PropertyCount; i++)
				propDescs[i].objProperty = v[i].objProperty.Clone2();

			// Each event keeps its own object and receives the task of v's event at the same
			// index.
			for(i=0; i < eventCount; i++)
				EPevents[i].getBaseEvent().setTask( 
					v.getEventByIndex(i).getBaseEvent().getTask() );
		
			// When v has no children this item's existing subMenus is left as it is.
			int n = v.SubMenuItemCount;
			if(n > 0)
			{
				subMenus = new clsEPMenuItem[n];
				for(i=0; i<n; i++)
				{
					// New children take this item's ParentID and this item as parent, then copy
					// their source recursively.
					subMenus[i] = new clsEPMenuItem(v.GetSubItem(i).ID, ParentID,this);
					subMenus[i].Copy( v.GetSubItem(i) );
				}
			}
		}


		/// <summary>
		/// Each call creates a new MenuItem and attaches the five handlers, so the live item must
		/// be built this way before Show, Hide or property edits can reach the screen.
		/// </summary>
		public void CreateMenus(Menu.MenuItemCollection menus)
		{
			bFirstTime = true;
			mnuItem = new MenuItem(Caption);
			mnuItem.Click += new EventHandler(eClick.epHandler);
			mnuItem.Popup += new EventHandler(mnuItem_Popup);
			mnuItem.Select += new EventHandler(mnuItem_Select);
			mnuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(mnuItem_MeasureItem);
			mnuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(mnuItem_DrawItem);
			try
			{
				bool b = false;
				// Replays every property except Name so the new MenuItem gets the stored text,
				// flags, shortcut and OwnerDraw and the drawing lists are cached; a failure ends
				// the replay with no error.
				for(int i=1; i<PropertyCount; i++)
					((IProperties)this).OnPropertyChange(i, null, ref b);
			}
			catch
			{
			}
			// Added to the parent collection only after its properties are applied.
			menus.Add(mnuItem);
			if(subMenus != null)
			{
				for(int i=0; i<subMenus.Length; i++)
				{
					// Children are built into this item's own MenuItems collection, giving the
					// same tree in the live menu.
					subMenus[i].CreateMenus(mnuItem.MenuItems);
				}
			}
		}


		/// <summary>
		/// Only used when OwnerDraw is on (EnableDrawings); size comes from Height and Width, 30
		/// and 90 by default.
		/// </summary>
		private void mnuItem_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
		{
			if(mnuItem != null)
			{
				e.ItemHeight = clsProperty.ToInt(propDescs[ID_Height].objProperty.getCoreValue());
				e.ItemWidth = clsProperty.ToInt(propDescs[ID_Width].objProperty.getCoreValue());	
			}
		}

		/// <summary>
		/// Chooses colors and drawings from the selection state, paints the background over
		/// e.Bounds, then draws each visible drawing in the chosen list.
		/// </summary>
		private void mnuItem_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			bool b = false;
			// The first draw after CreateMenus or ClearSelect leaves b false and does not consume
			// a selection.
			if(bFirstTime)
			{
				bFirstTime = false;
			}
			else
			{
				// With bSelected true, b is false and BackColor with Drawings is used, and the
				// flag is cleared; with bSelected false, b is true and BackColorSelect with
				// DrawingsSelect is used.
				b = !bSelected;
				if(bSelected)
					bSelected = false;
			}		
			SolidBrush br;
			clsDrawingList list = null;
			if(b)
			{
				br = new SolidBrush(clsProperty.ToColor(propDescs[ID_BKcolor2].objProperty.getCoreValue()));
				list = lstDrawings2;
				// If the chosen list is null or empty, the other list is used, so a single list
				// serves both states.
				if(list == null)
					list = lstDrawings;
				else if(list.Count == 0)
					list = lstDrawings;
			}
			else
			{
				br = new SolidBrush(clsProperty.ToColor(propDescs[ID_BKcolor].objProperty.getCoreValue()));
				list = lstDrawings;
				if(list == null)
					list = lstDrawings2;
				else if(list.Count == 0)
					list = lstDrawings2;
			}
			e.Graphics.FillRectangle(br,e.Bounds);
			if(list != null)
			{
				// Moves the origin to the item's top-left corner so drawings use coordinates
				// relative to the item.
				e.Graphics.TranslateTransform(e.Bounds.Left,e.Bounds.Top);
				clsDrawing d = list.First as clsDrawing;
				while(d != null)
				{
					if(d.bVisible)
						d.Draw(e.Graphics);
					d = list.Next as clsDrawing;
				}
			}
		}



		/// <summary>
		/// Clears the selection state of each direct child before raising Popup, so their next
		/// draws start from the first color and list.
		/// </summary>
		private void mnuItem_Popup(object sender, EventArgs e)
		{
			// If the popup event is called, all other items under the same level are not
			// in select status
			if(subMenus != null)
			{
				for(int i=subMenus.Length, m=0; m<i; m++)
				{
					clsEPMenuItem mn = subMenus[m];
					if(mn != null)
						mn.ClearSelect();
				}
			}
			ePopup.epHandler(this, e);
		}

		/// <summary>
		/// Only marks the item and raises Select; the flag is read by the next DrawItem.
		/// </summary>
		private void mnuItem_Select(object sender, EventArgs e)
		{
			// As the menuItem_Popup event is always called before the mnuItem_Selete event,
			// this is here for all MenuItems.
			bSelected = true;
			eSelect.epHandler(this, e);
		}
		public clsEPMenuItem()
		{
			Init();
		}
		/// <summary>
		/// Order matters: InitUIRes reads PROPNames, EventNames, EventDescs and objMethods, which
		/// initPropertyNames and initMethodEventNames fill first.
		/// </summary>
		static clsEPMenuItem()
		{
			System.Resources.ResourceManager res = new System.Resources.ResourceManager(typeof(FRMRES));
			DefImg = (Bitmap)res.GetObject("picMenuItem.Image");

			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}
		/// <summary>
		/// Builds the per-instance property descriptors and event slots; every constructor calls it
		/// before setting other fields.
		/// </summary>
		private void Init()
		{
			initPropertyTypes();
			initEvents();
		}

		/// <summary>
		/// Builds the seven shared UI text tables and seeds each entry with the default English
		/// name or description at the matching index.
		/// </summary>
		private static void InitUIRes()
		{
			// these are values, not properties
			objUIType = new clsUIMessages((ushort)2, CatID, TYPENAME, 0,TYPENAME);
			objUIType.SetDefault(0, TYPENAME);
			objUIType.SetDefault(1, sDesc);

			objUIProperty = new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, IDE_Click, "Properties");
			objUIPropertyDesc = new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, 300, "Property descriptions");
			ushort i = 0;
			for(; i < PropertyCount; i++)
			{
				objUIProperty.SetDefault(i, PROPNames[i]);
				objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
			}

			objUIEvent = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 600, "Events");
			objUIEventDesc = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 800, "Event descriptions");
			
			for(i=0; i < eventCount; i++)
			{
				objUIEvent.SetDefault(i, EventNames[i]);
				objUIEventDesc.SetDefault(i, EventDescs[i]);
			}			

			objUIMethod = new clsUIMessages((ushort)MethodCount, CatID, TYPENAME, 1000, "Method");
			objUIMethodDesc = new clsUIMessages((ushort)MethodCount, CatID, TYPENAME, 1200, "Method descriptions");
			for(i=0; i < MethodCount; i++)
			{
				objUIMethod.SetDefault(i, objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
			}				
		}

		/// <summary>
		/// Returns the tables in a fixed order: type, properties, property descriptions, events,
		/// event descriptions, methods, method descriptions.
		/// </summary>
		public IUIText[] GetUITexts()
		{		
			IUIText[] objUITexts = new IUIText[7];
			objUITexts[0] = objUIType;
			objUITexts[1] = objUIProperty;
			objUITexts[2] = objUIPropertyDesc;
			objUITexts[3] = objUIEvent;
			objUITexts[4] = objUIEventDesc;
			objUITexts[5] = objUIMethod;
			objUITexts[6] = objUIMethodDesc;

			return objUITexts;
		}

		/// <summary>
		/// Event names and descriptions go to indexes 0 to 2 in IDE_ order; the methods are stored
		/// by IDM_ index with their parameter descriptors.
		/// </summary>
		private static void initMethodEventNames()
		{
			// events
			EventNames[0] = "Click";
			EventDescs[0] = "Occurs when the menu item is clicked or selected " +
							"using a shortcut key or access key defined for the menu item.";
			EventNames[1] = "Popup";
			EventDescs[1] = "Occurs before a menu item's list of menu items is displayed. This event only occurs when a menu item has submenu items to display. You can use this event handler to add, remove, enable, disable, check, or uncheck menu items based on the state of your application before they are displayed.";
			EventNames[2] = "Select";
			EventDescs[2] = "Occurs when the user places the cursor over a menu item. This event is typically raised when the user places the mouse cursor over the menu item. The event can also be raised when the user highlights a menu item using the keyboard by scrolling to the menu item with the arrow keys. You can use this event to display a detailed help string pertaining to this menu item in an application's status bar.";

			// methods
			objMethods[IDM_SetProp] = new clsMethodSetProp("Set property", "Change the property of this object", IDM_SetProp, 2);
			objMethods[IDM_SetProp].setParamDesc((short) 0, "Property", "The property to change");
			// The Set property method's first parameter is limited to this performer's own
			// properties.
			clsPropPerformerPropDesc desc1 = new clsPropPerformerPropDesc();
			desc1.bRestrictToOwner = true;
			desc1.nAttributes = 2;
			desc1.bAllowInPlaceEdit = false;
			objMethods[IDM_SetProp].setParameterType((short) 0, desc1);
			objMethods[IDM_SetProp].setParamDesc((short) 1, "Value", "The value to set the property to");
			objMethods[IDM_SetProp].setParameterType((short) 1, new clsPropertyDesc());


			objMethods[IDM_AssignActs] = new clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);
			objMethods[IDM_AssignActs].setParamDesc((short) 0, "Event", "The event to assign the actions to.");

			// The event parameter of AssignActions defaults to the Click event on a performer with
			// ControlID and PageID 0.
			clsEventID eid = new clsEventID();
			clsPerformer per = new clsPerformer();
			per.ControlID = 0;
			per.PageID = 0;

			eid.EventID = IDE_Click;
			eid.EventOwner = per;
			clsPropEventDesc ed = new clsPropEventDesc(0, false, eid);
			ed.bWritableEvent = false;
			objMethods[IDM_AssignActs].setParameterType((short) 0, ed);
			objMethods[IDM_AssignActs].setParamDesc((short) 1, "Actions", "The action(s) to be assigned to the event.");
			objMethods[IDM_AssignActs].setParameterType((short) 1, new clsPropActionsDesc(1, false, null)); 
            
            // Show, Hide, Enable and Disable take no parameters.
            objMethods[IDM_Show] = new clsMethod("Show", "Make this menu item visible.", IDM_Show, 0);
			objMethods[IDM_Hide] = new clsMethod("Hide", "Make this menu item invisible.", IDM_Hide, 0);

			objMethods[IDM_Enable] = new clsMethod("Enable", "Enable this menu item.", IDM_Enable, 0);
			objMethods[IDM_Disable] = new clsMethod("Disable", "Disable this menu item.", IDM_Disable, 0);
			
	
		}

		/// <summary>
		/// Maps an event ID to its EPevents index: 101 gives 1, while 99 or 103 fall outside 0 to 2
		/// and give -1.
		/// </summary>
		public static int EventIDtoIndex(int id)
		{
			int i = id - IDE_Click;
			if(i < 0 || i >= eventCount)
				i = -1;
			return i;
		}

		/// <summary>
		/// Order must match EventIDtoIndex: Click at 0, Popup at 1, Select at 2.
		/// </summary>
		private void initEvents()
		{
			EPevents[0] = eClick;
			EPevents[1] = ePopup;
			EPevents[2] = eSelect;			
		}
		/// <summary>
		/// Replaces only the slot; eClick, ePopup and eSelect still hold the objects whose handlers
		/// CreateMenus wires to the live item.
		/// </summary>
		public void SetEventObject(int index, IEvent ev)
		{
			EPevents[index] = ev;
		}

		public short Version
		{
			get
			{
				return VERSION;
			}
		}

		public int ParentID
		{
			set
			{
				nParentID = value;
			}
			get
			{
				return nParentID;
			}
		}

		/// <summary>
		/// Re-reads the Text property so a language switch updates the visible caption.
		/// </summary>
		public void OnLanguageChange()
		{
			if(mnuItem != null)
				mnuItem.Text = clsProperty.ToString(propDescs[ID_Text].objProperty.getCoreValue());
		}

		public void setDefault()
		{
			string s = ((Iepid)this).InstanceName;
			propDescs[0].objProperty.setProperty(s);
		}
		/// <summary>
		/// Same replay as in CreateMenus; after deserializing, the drawing lists stay null until
		/// this runs.
		/// </summary>
		public void OnDeserialize()
		{
			try
			{
				bool r = false;
				for(int i=1; i<PropertyCount; i++)
					((IProperties)this).OnPropertyChange(i, null, ref r);
			}
			catch
			{
			}
		}
		public void setRunData(string dataName, object data)
		{
		}
		public object getRunData(string dataName)
		{
			return null;
		}
		public void OnModeChange(bool bRun)
		{
		}

		public void OnClosing()
		{
		}
		public void OnRebindData()
		{
		}

		public IEPUIDesigner GroupOwner
		{
			set
			{
				grpOwner = value;
			}
			get
			{
				return grpOwner;
			}
		}
		public int getMethodCount()
		{
			return MethodCount;
		}
		/// <summary>
		/// objMethods is static and shared, so each call re-points the method and its parameter
		/// descriptors at this instance and reloads the localized name and description.
		/// </summary>
		public clsMethod getMethod(int index)
		{
			if(index >= 0 && index < MethodCount)
			{
				objMethods[index].owner = this;
				for(int i=0; i<objMethods[index].ParamCount; i++)
					objMethods[index].getParameterType(i).SetOwner(this);
				objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod,(ushort)index), 
					clsAppGlobals.objUIText.GetText(objUIMethodDesc,(ushort)index) );
				return objMethods[index];
			}
			else
				return null;
		}

		public DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
		{
			return DialogResult.Retry; 
		}
		public void OnSetMethodParameter(clsMethod Method)
		{			
		}

		/// <summary>
		/// Runs one action on this item by method ID; any exception is passed to NotifyException
		/// rather than thrown.
		/// </summary>
		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{	
			try
			{
				switch(objAction.nMethodID)
				{			
					case IDM_SetProp:
					{
						// Parameter 0 names a property of this performer; the value from parameter
						// 1 is read with that property's AdditionalID as key and applied through
						// setProperty, so the live item is updated too.
						clsPropPerformerProp pr = objAction.methodParams[0] as clsPropPerformerProp;
						clsPerformerProp prop = objAction.methodParams[0].getValue() as clsPerformerProp;
						if(prop != null && pr != null)
							((IProperties)this).setProperty(prop.PropertyID, 
							prop.AdditionalID, 
							objAction.methodParams[1].getCoreValue(prop.AdditionalID));
					}
						break;
					case IDM_AssignActs:
					{

						// Both parameters must resolve to an event ID and an action set, and the
						// global loader must be present; otherwise nothing changes.
						clsEventID eid = objAction.methodParams[0].getCoreValue() as clsEventID;
						if(eid != null)
						{
							clsPerformerActions pa = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
							if(pa != null)
							{
								IEvent ev = ((IPerformer)this).getEventByID(eid.EventID);
								if(ev != null)
								{
									if(clsAppGlobals.OnLoadEventHandler != null)
									{
										// The loader is called with the inverse of bIsTask and the
										// action ID, and the task it returns is placed on the
										// chosen event.
										clsTask t = clsAppGlobals.OnLoadEventHandler(!pa.bIsTask, pa.ActionID);
										ev.getBaseEvent().setTask(t);
									}	
								}						
							}

						}
					}
					break;
					// Show, Hide, Enable and Disable change both the live item and the stored
					// property, so a later CreateMenus keeps the state; they bypass
					// OnPropertyChange and do not set Changed.
					case IDM_Show:
					
						if(mnuItem != null)
							mnuItem.Visible = true;
						propDescs[ID_Visible].objProperty.setProperty(true);
						break;
					case IDM_Hide:						
						if(mnuItem != null)
							mnuItem.Visible = false;
						propDescs[ID_Visible].objProperty.setProperty(false);
						break;
					case IDM_Enable:						
						if(mnuItem != null)
							mnuItem.Enabled = true;
						propDescs[ID_Enabled].objProperty.setProperty(true);
						break;
					case IDM_Disable:						
						if(mnuItem != null)
							mnuItem.Enabled = false;
						propDescs[ID_Enabled].objProperty.setProperty(false);
						break;
				}
			}	
			catch(Exception eq)
			{
				clsAppGlobals.NotifyException(this, eq);
			}
		}
			
		public int getEventCount()
		{
			return eventCount;
		}
		/// <summary>
		/// Returns null for indexes outside the event array.
		/// </summary>
		public IEvent getEventByIndex(int Index)
		{
			if(Index>=0 && Index < EPevents.Length)
				return EPevents[Index];
			else
				return null;
		}
		public IEvent getEventByID(int eventID)
		{
			int k = EventIDtoIndex(eventID);
			if(k >= 0 && k < EPevents.Length)
				return EPevents[k];
			else
				return null;
		}
		/// <summary>
		/// An eventID equal to this item's own ID selects index 0; any other ID goes through
		/// EventIDtoIndex, and an unknown one returns an empty string.
		/// </summary>
		public string getEventNameByID(int eventID)
		{
			int k = 0;
			if(eventID != nID)
				k = EventIDtoIndex(eventID);
			if(k >= 0 && k < EventNames.Length)
				return clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)k);
			else
				return "";
		}
		public string getEventDescByID(int eventID)
		{
			int k = EventIDtoIndex(eventID);
			if(k >= 0 && k < EventDescs.Length)
				return clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)k);
			else
				return "";
		}

		public string DistributionFiles()
		{
			return "";
		}
			
		/// <summary>
		/// The setter changes the static TYPENAME shared by all instances; the getter reads the
		/// localized type table.
		/// </summary>
		public string StaticTypeName
		{
			set
			{
				TYPENAME = value;
			}
			get
			{
				return clsAppGlobals.objUIText.GetText(objUIType, 0);
			}
		}			
		public string StaticCategory
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes , 0);
			}
		}
		public string StaticParentCategory
		{
			get
			{
				return "";
			}
		}
		public string StaticDescription
		{
			set
			{
				sDesc = value;
			}
			get
			{
				return clsAppGlobals.objUIText.GetText(objUIType, 1);
			}
		}
		/// <summary>
		/// An image set on the instance takes precedence over the shared default loaded in the
		/// static constructor.
		/// </summary>
		public Image ImageIcon
		{		
			set
			{	
				instImg = (Image) value;
			}
			get
			{
				if(instImg != null)
					return instImg;
				return DefImg;
			}
		}
		/// <summary>
		/// Name is property 0; setting it marks the item changed, and a null value reads back as an
		/// empty string.
		/// </summary>
		public string InstanceName
		{
			set
			{
				propDescs[0].objProperty.setProperty(value);
				Changed = true;
			}
			get
			{
				object obj = propDescs[0].objProperty.getCoreValue();
				if(obj == null)
					return "";
				else
					return obj.ToString();
			}
		}

		/// <summary>
		/// The explicit Iepid implementation is the only way to change nID; the public ID is
		/// read-only.
		/// </summary>
		int Iepid.ID
		{
			get
			{
				return nID;
			}
			set
			{
				nID = value;
			}
		}


		private static void initPropertyNames()
		{
			// name
			PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "The performer name";
			PROPNames[ID_Text] = "Text";
			PROPDescs[ID_Text] = "The menu caption";
			PROPNames[ID_Desc] = "Description";
			PROPDescs[ID_Desc] = "The description for the menu item";
	        PROPNames[ID_Visible] = "Visible";
			PROPDescs[ID_Visible] = "Determines whether it is visible or hidden.";
			PROPNames[ID_Enabled] = "Enabled";
			PROPDescs[ID_Enabled] = "Indicates whether it is enabled.";
			PROPNames[ID_BarBreak] = "BarBreak";
			PROPDescs[ID_BarBreak] = "Gets or sets a True/False value indicating whether the MenuItem is placed on a new line (for a menu item added to a MainMenu object) or in a new column (for a submenu item or menu item displayed in a ContextMenu).";
			PROPNames[ID_Break] = "Break";
			PROPDescs[ID_Break] = "Gets or sets a True/False value indicating whether the item is placed on a new line (for a menu item added to a MainMenu object) or in a new column (for a menu item or submenu item displayed in a ContextMenu).";
			PROPNames[ID_Checked] = "Checked";
			PROPDescs[ID_Checked] = "Gets or sets a True/False value indicating whether a check mark appears next to the text of the menu item.";
			PROPNames[ID_DefaultItem] = "DefaultItem";
			PROPDescs[ID_DefaultItem] = "Gets or sets a True/False value indicating whether the menu item is the default menu item.";
			PROPNames[ID_RadioCheck] = "RadioCheck";
			PROPDescs[ID_RadioCheck] = "Gets or sets a True/False value indicating whether the MenuItem, if checked, displays a radio-button instead of a check mark.";
			PROPNames[ID_Shortcut] = "Shortcut";
			PROPDescs[ID_Shortcut] = "Gets or sets a value indicating the shortcut key associated with the menu item.";
			PROPNames[ID_ShowShortcut] = "ShowShortcut";
			PROPDescs[ID_ShowShortcut] = "Gets or sets a True/False value indicating whether the shortcut key that is associated with the menu item is displayed next to the menu item caption.";
			PROPNames[ID_Drawings] = "Drawings";
			PROPDescs[ID_Drawings] = "When EnableShowings property is True, this property is the drawings to be drawn when the menu item is not selected.";
			PROPNames[ID_Drawings2] = "DrawingsSelect";
			PROPDescs[ID_Drawings2] = "When EnableShowings property is True, this property is the drawings to be drawn when the menu item is selected";
			PROPNames[ID_EnableDrawings] = "EnableDrawings";
			PROPDescs[ID_EnableDrawings] = "Gets or sets a True/False value indicating whether the Drawings/DrawingsSelect properties are used to draw the menu. If it is False then this menu shows the text indicated by the Name property. Note that when you set “EnableDrawings” property to True, it is totally your responsibility to tell the program how to draw the menu item display by setting Drawings and/or DrawingsSelect properties. If you do not set these properties then the menu item will be empty.";
			PROPNames[ID_Width] = "Width";
			PROPDescs[ID_Width] = "When EnableDrawings property is True this property is the width of the menu item";
			PROPNames[ID_Height] = "Height";
			PROPDescs[ID_Height] = "When EnableDrawings property is True this property is the height of the menu item";
			PROPNames[ID_BKcolor] = "BackColor";
			PROPDescs[ID_BKcolor] = "Background color when EnableDrawings property is True and the menu item is not selected.";
			PROPNames[ID_BKcolor2] = "BackColorSelect";
			PROPDescs[ID_BKcolor2] = "Background color when EnableDrawings property is True and the menu item is selected.";
		}

		/// <summary>
		/// Each descriptor is stored at its ID index; for example Width defaults to 90, Height to
		/// 30, BackColor to white and BackColorSelect to yellow.
		/// </summary>
		private void initPropertyTypes()
		{
			propDescs[0] = new clsPropertyDesc(ID_Name, false, "");
			propDescs[0].bRuntimeReadOnly = true;
			propDescs[0].nAttributes = 1; // no expression on name
			propDescs[ID_Text] = new clsPropertyDesc(ID_Text, false, "Menu1");
			propDescs[ID_Desc] = new clsPropertyDesc(ID_Desc, false, "Menu item");
			propDescs[ID_Visible] = new clsPropBoolDesc(ID_Visible, false, true);
			propDescs[ID_Enabled] = new clsPropBoolDesc(ID_Enabled, false, true);
			propDescs[ID_BarBreak] = new clsPropBoolDesc(ID_BarBreak, false, false);
			propDescs[ID_Break] = new clsPropBoolDesc(ID_Break, false, false);
			propDescs[ID_Checked] = new clsPropBoolDesc(ID_Checked, false, false);
			propDescs[ID_DefaultItem] = new clsPropBoolDesc(ID_DefaultItem, false, false);
			propDescs[ID_RadioCheck] = new clsPropBoolDesc(ID_RadioCheck, false, false);
			propDescs[ID_Shortcut] = new PropShortcutDesc(ID_Shortcut, false, 0);
			propDescs[ID_ShowShortcut] = new clsPropBoolDesc(ID_ShowShortcut, false, false);
			propDescs[ID_Drawings] = new clsPropDrawingsDesc(ID_Drawings, false, 0);
			propDescs[ID_Drawings2] = new clsPropDrawingsDesc(ID_Drawings2, false, 0);
			propDescs[ID_EnableDrawings] = new clsPropBoolDesc(ID_EnableDrawings, false, false);
			propDescs[ID_Width] = new clsPropertyDesc(ID_Width, false, 90);
			propDescs[ID_Height] = new clsPropertyDesc(ID_Height, false, 30);
			propDescs[ID_BKcolor] = new clsEPcolorDesc(ID_BKcolor, false, Color.White);
			propDescs[ID_BKcolor2] = new clsEPcolorDesc(ID_BKcolor2, false, Color.Yellow);
			
			clsProperty.AssignOwner(this);
		}
		public int Count
		{
			get
			{
				return PropertyCount;
			}
		}

		/// <summary>
		/// Bounds are checked against the static name table, and the text comes from the localized
		/// property table.
		/// </summary>
		public string GetPropertyName(int index)
		{
			if(index >= 0 && index < PROPNames.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
			}
			else
				return "";
		}
		public string GetPropertyDesc(int index)
		{
			if(index >= 0 && index < PROPDescs.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);;
			}
			else
				return "";
		}

		clsPropertyDesc IProperties.this[int index]
		{
			get
			{
				clsPropertyDesc prop = null;
				if(index >= 0 && index < propDescs.Length)
					prop = propDescs[index];
				return prop;
			}
		}
		public clsPropertyDesc GetDescObject(int index)
		{
			if(propDescs != null && index >= 0 && index < propDescs.Length)
				return propDescs[index];
			return null;
		}
		/// <summary>
		/// Index 1 (Text) sets the menu text; Name is not shown, so CreateMenus and OnDeserialize
		/// start at 1.
		/// </summary>
		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			if(index >= 0 && index < PropertyCount)
			{
				try
				{
					// Text and the boolean and shortcut cases apply only when a live item exists;
					// the drawing cases refresh the cached lists either way; Name, Description,
					// Width, Height and the colors are read later when drawing or measuring.
					switch(index)
					{
						case ID_Text:
							// the caption is the text of menuItem
							if(mnuItem != null)
								mnuItem.Text = clsProperty.ToString(propDescs[ID_Text].objProperty.getCoreValue());
							break;
						case ID_Visible:
							if(mnuItem != null)
								mnuItem.Visible = clsProperty.ToBool(propDescs[ID_Visible].objProperty.getCoreValue());
							break;
						case ID_Enabled:
							if(mnuItem != null)
								mnuItem.Enabled = clsProperty.ToBool(propDescs[ID_Enabled].objProperty.getCoreValue());
							break;
						case ID_BarBreak:
							if(mnuItem != null)
								mnuItem.BarBreak = clsProperty.ToBool(propDescs[ID_BarBreak].objProperty.getCoreValue());
							break;
						case ID_Break:
							if(mnuItem != null)
								mnuItem.Break = clsProperty.ToBool(propDescs[ID_Break].objProperty.getCoreValue());
							break;
						case ID_Checked:
							if(mnuItem != null)
								mnuItem.Checked = clsProperty.ToBool(propDescs[ID_Checked].objProperty.getCoreValue());
							break;
						case ID_DefaultItem:
							if(mnuItem != null)
								mnuItem.DefaultItem = clsProperty.ToBool(propDescs[ID_DefaultItem].objProperty.getCoreValue());
							break;
						case ID_RadioCheck:
							if(mnuItem != null)
								mnuItem.RadioCheck = clsProperty.ToBool(propDescs[ID_RadioCheck].objProperty.getCoreValue());
							break;
						case ID_Shortcut:
							if(mnuItem != null)
								mnuItem.Shortcut = PropShortcut.ToShortcut(propDescs[ID_Shortcut].objProperty.getCoreValue());
							break;
						case ID_ShowShortcut:
							if(mnuItem != null)
								mnuItem.ShowShortcut = clsProperty.ToBool(propDescs[ID_ShowShortcut].objProperty.getCoreValue());
							break;
						case ID_Drawings:
							lstDrawings = propDescs[ID_Drawings].objProperty.getCoreValue() as clsDrawingList;
							break;
						case ID_Drawings2:
							lstDrawings2 = propDescs[ID_Drawings2].objProperty.getCoreValue() as clsDrawingList;
							break;
						case ID_EnableDrawings:
							if(mnuItem != null)
								mnuItem.OwnerDraw = clsProperty.ToBool(propDescs[ID_EnableDrawings].objProperty.getCoreValue());
							break;
				
						default:
							break;
					}	
					// Any accepted index marks the item changed, though Changed ignores this in
					// run mode; an exception skips this and is swallowed.
					Changed = true;
				}
				catch{}
			}
		}

		public clsPropertyDesc this[int index]
		{
			get
			{
				clsPropertyDesc prop = null;
				if(index >= 0 && index < propDescs.Length)
				{
					prop = propDescs[index];
				}
				return prop;
			}
		}

		/// <summary>
		/// Writes are ignored while the application is in run mode, so run-time changes never mark
		/// the item dirty.
		/// </summary>
		public bool Changed
		{
			get
			{
				return bDirty;
			}
			set
			{
				if(clsAppGlobals.RunMode)
					return;
				bDirty = value;
			}
		}
		/// <summary>
		/// Multi-valued properties are set under key; OnPropertyChange runs only when the property
		/// reports that the set succeeded.
		/// </summary>
		public void setProperty(int index, object key, object oValue)
		{
			if(index >= 0 && index < propDescs.Length)
			{
				bool b;
				if(propDescs[index].objProperty.IsMultipleValued())
					b = propDescs[index].objProperty.setProperty(key, oValue);
				else
					b = propDescs[index].objProperty.setProperty(oValue);
				if(b)
				{
					bool b1 = false;
					((IProperties)this).OnPropertyChange(index, oValue, ref b1);
				}
			}
		}

		/// <summary>
		/// Returns null for an out-of-range index; multi-valued properties are read by key.
		/// </summary>
		public object getProperty(int index, object key)
		{
			clsPropertyDesc d = ((IProperties)this)[index];
			if(d != null)
			{
				if(d.objProperty.IsMultipleValued())
					return d.objProperty.getCoreValue(key);
				else
					return d.objProperty.getCoreValue();
			}
			return null;
		}


		public IPerformer ParentPerformer
		{
			get
			{
				return parent;
			}
			set
			{
				parent = value;
			}
		}
		public int ItemCount
		{
			get
			{
				if(subMenus != null)
					return subMenus.Length;
				return 0;
			}
		}
		/// <summary>
		/// Returns the direct child at Index, or null when there are no children or Index is out of
		/// range.
		/// </summary>
		public IPerformer Items(int Index, enumChildCreation create)
		{
			if(Index >= 0 && Index < ItemCount)
			{
				return subMenus[Index];
			}
			return null;
		}
		public void SetChildren()
		{
		}

		/// <summary>
		/// Searches direct children only, in order, returning the first with a matching ID; deeper
		/// descendants are not searched.
		/// </summary>
		public IPerformer FindChildByID(int id)
		{
			for(int i=ItemCount, jj=0; jj<i; jj++)
			{
				IPerformer p = Items(jj, enumChildCreation.NotCreate);
				if(p != null)
				{
					if(p.ID == id)
						return p;
				}
			}
			return (IPerformer)null;
		}

	} // class

	
} // namespace
