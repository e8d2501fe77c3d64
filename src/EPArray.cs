/*
 * Implements a scriptable array object that holds a list of values, a selected position (the Index
 * property) and an optional shuffled view of the list. The items live in an ArrayList, and
 * orderList, when it is not null, maps each visible position to a storage slot. Items,
 * SelectedItem, ReplaceItem, Remove, Switch and the searches all go through that mapping. Actions
 * arrive through DO, which reads and writes the Index property and raises the PastFirst and
 * PastLast events. Property reads go through the indexer, which recomputes Count, SelectedItem,
 * Items and Shuffled on each read. A static constructor builds the shared method, event and
 * property tables and the localizable UI text.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.Serialization;

namespace CyvoLix
{
  [Serializable()]
  public class EPArray: IPerformer, Iepid, IProperties, ISerializable, IUIResource, IEPArray
  {
    /// <summary>
    /// Serialization version of this object; the deserializing constructor also reads the layout
    /// written by version 1.
    /// </summary>
    private const short VERSION = 2;
    /// <summary>
    /// Event IDs used by the action system; EventIDtoIndex maps 100 to slot 0 and 101 to slot 1 of
    /// the event arrays.
    /// </summary>
    private const int IDE_PastFirst = 100;
    private const int IDE_PastLast = 101;

    /// <summary>
    /// Method IDs are consecutive from 0, so each one is also the slot in objMethods and in the
    /// method UI text tables; adding a method means chaining it here before MethodCount.
    /// </summary>
    private const int IDM_SetProp = 0;
    private const int IDM_Append = IDM_SetProp + 1;
    private const int IDM_Insert = IDM_Append + 1;
    private const int IDM_ReplaceItem = IDM_Insert + 1;
    private const int IDM_Remove = IDM_ReplaceItem + 1;
    private const int IDM_RemoveAll = IDM_Remove + 1;
    private const int IDM_Switch = IDM_RemoveAll + 1;

    private const int IDM_Select = IDM_Switch + 1;
    private const int IDM_SelFirst = IDM_Select + 1;
    private const int IDM_SelNext = IDM_SelFirst + 1;
    private const int IDM_SelPrev = IDM_SelNext + 1;
    private const int IDM_SelLast = IDM_SelPrev + 1;
    private const int IDM_Execute = IDM_SelLast + 1;
    private const int IDM_SearchText = IDM_Execute + 1;
    private const int IDM_SearchNum = IDM_SearchText + 1;
    private const int IDM_AssignActs = IDM_SearchNum + 1;
    private const int IDM_RandSelect = IDM_AssignActs + 1;
    private const int IDM_Shuffle = IDM_RandSelect + 1;
    private const int IDM_Unshuffle = IDM_Shuffle + 1;

    /// <summary>
    /// One past the last method ID, so it equals the number of method slots (18).
    /// </summary>
    private const int MethodCount = IDM_Unshuffle + 1;

    /// <summary>
    /// Backing storage in insertion order; null means no items, and ItemCount reports 0 in that
    /// case.
    /// </summary>
    protected ArrayList array = null;
    /// <summary>
    /// Shuffle permutation: entry i is the storage slot shown at visible position i. Null means the
    /// natural order. Every call that adds items or replaces the list resets it to null.
    /// </summary>
    protected int[] orderList = null;

    /// <summary>
    /// Property slots; each ID indexes propDescs, PROPNames, PROPDescs and the property UI text
    /// tables.
    /// </summary>
    private const short ID_Name = 0;
    private const short ID_Count = 1;
    private const short ID_CurValue = 2;
    private const short ID_CurIndex = 3;
    private const short ID_Items = 4;
    private const short ID_Loop = 5;
    private const short ID_Shuffled = 6;
    private const short PropertyCount = 7;

    /// <summary>
    /// Category number passed to every clsUIMessages table built in InitUIRes.
    /// </summary>
    private const ushort CatID = 43;

    private static string TYPENAME = "Array";
    private static string sDesc = "An array is a collection of data, for example, a list of file names, or a list of numbers. It allows your applications to execute actions on every item in the array.";
    private static Image DefImg;

    /// <summary>
    /// Stays false until OnDeserialize finishes, so writes to SelectedItem during loading do not
    /// change the items.
    /// </summary>
    protected bool bLoaded = false;
	
    private int nParentID = 0;
    private Image instImg = null;
    private int nID = 0;

    /// <summary>
    /// Number of event slots; it sizes EPevents, EventNames and EventDescs and must match the IDs
    /// handled in EventIDtoIndex.
    /// </summary>
    private static short eventCount = 2;
    private IEvent[] EPevents = new IEvent[eventCount];
    private static string[] EventNames = new string[eventCount];
    private static string[] EventDescs = new string[eventCount];
    /// <summary>
    /// Per-instance event objects; DO raises PastFirst and PastLast by calling these fields
    /// directly rather than through EPevents.
    /// </summary>
    private clsEPEvent ePastFirst = new clsEPEvent(IDE_PastFirst);
    private clsEPEvent ePastLast = new clsEPEvent(IDE_PastLast);

    /// <summary>
    /// Static method table shared by all instances; getMethod rebinds its owner to the calling
    /// instance each time.
    /// </summary>
    private static clsMethod[] objMethods = new clsMethod[MethodCount];

    private IEPUIDesigner grpOwner = null;

    /// <summary>
    /// Dirty flag behind Changed; it is only written outside run mode.
    /// </summary>
    private bool bDirty = false;

    /// <summary>
    /// Per-instance property descriptors, filled by initPropertyTypes in slot order.
    /// </summary>
    private clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];

    private static string[] PROPNames = new string[PropertyCount];
    private static string[] PROPDescs = new string[PropertyCount];

    /// <summary>
    /// Localizable text tables built once in InitUIRes and looked up by slot number.
    /// </summary>
    private static clsUIMessages objUIType;
    private static clsUIMessages objUIProperty;
    private static clsUIMessages objUIPropertyDesc;
    private static clsUIMessages objUIEvent;
    private static clsUIMessages objUIEventDesc;
    private static clsUIMessages objUIMethod;
    private static clsUIMessages objUIMethodDesc;

    /// <summary>
    /// Builds a random permutation of visible positions into orderList. With 0 or 1 items orderList
    /// stays null, so Shuffled reads false. Example with 3 items: orderList starts as [0,1,2], then
    /// each position i is swapped with a random k in 0..2.
    /// </summary>
    protected void shuffle()
    {
      this.orderList = null;
      if(this.array != null)
      {
        int nItemCount = this.array.Count;
        if(nItemCount > 1)
        {
          int L = nItemCount - 1;
          this.orderList = new int[nItemCount];
          int i;
          for(i = 0; i < this.orderList.Length; ++i)
          {
            this.orderList[i] = i;
          }

          // A new Random each call, so consecutive calls produce different orders.
          Random r = new Random();
          int t;
          int k;
          for(i = 0; i < this.orderList.Length; ++i)
          {
            k = r.Next(L + 1);
            t = this.orderList[i];
            this.orderList[i] = this.orderList[k];
            this.orderList[k] = t;
          }
        }
      }
    }

    public int ItemCount
    {
      get
      {
        if(this.array == null)
          return 0;
        return this.array.Count;
      }
    }

    /// <summary>
    /// Returns the item at a visible position, going through orderList when shuffled, or null when
    /// the index is out of range or there are no items.
    /// </summary>
    public Object Items(int Index)
    {
      if(this.array == null)
        return null;
      if(Index >= 0 && Index < this.array.Count)
      {
        if(this.orderList != null)
          return this.array[ this.orderList[Index] ];
        return this.array[Index];
      }
      return null;
    }

    /// <summary>
    /// Replaces the whole list with the strings given. A null argument leaves an empty list and
    /// keeps the old orderList.
    /// </summary>
    public void MakeStringArray(string[] ss)
    {
      this.array = new ArrayList();
      if(ss != null)
      {
        for(int i = 0; i < ss.Length; ++i)
        {
          this.array.Add(ss[i]);
        }

        this.orderList = null;
      }
    }

    /// <summary>
    /// Adds one value, or each element of a string array or any other IList, to the end of storage.
    /// Passing a list appends its contents rather than nesting it.
    /// </summary>
    public void AppendItem(Object v)
    {
      if(this.array == null)
      {
        this.array = new ArrayList();
      }

      string[] ss = v as string[];
      if(ss != null)
      {
        for(int i = 0; i < ss.Length; ++i)
        {
          this.array.Add(ss[i]);
        }

      }
      else
      {
        IList ia = v as IList;
        if(ia != null)
        {
          int nLen = ia.Count;
          for(int i = 0; i < nLen; ++i)
          {
            this.array.Add(ia[i]);
          }

        }
        else
          this.array.Add(v);
      }

      // Appending clears the shuffle, so new items never sit outside the permutation.
      this.orderList = null;
    }

    /// <summary>
    /// Runs the task loaded for the given actions once per item. Before each run it sets the Index
    /// property to the visible position i, so the actions can read SelectedItem. Nothing happens if
    /// no loader is registered or it returns null.
    /// </summary>
    protected void actOnAll(clsPerformerActions acts, object sender, EPSTDEventArgs e)
    {
      if(clsAppGlobals.OnLoadEventHandler != null)
      {
        clsTask pTask = clsAppGlobals.OnLoadEventHandler(!acts.bIsTask, acts.ActionID);
        if(pTask != null)
        {
          // The item count is read once, so items added by the task during the loop are not
          // visited.
          int k = this.ItemCount;
          for(int i = 0; i < k; ++i)
          {
            this.propDescs[3].objProperty.setProperty(i);
            // Yields the rest of the thread's time slice between items.
            System.Threading.Thread.Sleep(0);
            clsTask.OnExecuteTask(pTask, sender, e, e.EventID, null);
          }
        }
      }
    }

    public EPArray()
    {
      Init();
    }

    /// <summary>
    /// Shared by both constructors: creates the property descriptors and fills the event slots
    /// before anything reads them.
    /// </summary>
    private void Init()
    {
      initPropertyTypes();
      initEvents();
    }

    /// <summary>
    /// Type initializer. The name and description tables must be filled before InitUIRes, which
    /// copies them as default texts.
    /// </summary>
    static EPArray()
    {
      // Loads the default icon from the FRMRES resources; ImageIcon falls back to it when no
      // instance image is set.
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
      DefImg = ((Bitmap)(resources.GetObject("picArray.Image")));

      initPropertyNames();
      initMethodEventNames();
      InitUIRes();
    }

    private static void initMethodEventNames()
    {
      EventNames[0] = "PastFisrt";
      EventDescs[0] = "Occurs when the first item is selected and the SelectPrevious method is called, or the Select method is called with an index less than 0.";
      EventNames[1] = "PastLast";
      EventDescs[1] = "Occurs when the last item is selected and the SelectNext method is called, or the Select method is called with an index larger than or equal to the number of the items";

      // Set property takes two parameters: the target property, restricted to this object, and the
      // new value.
      objMethods[0] = new clsMethodSetProp("Set property", "Change the property of this object", IDM_SetProp, 2);
      objMethods[0].setParamDesc(0, "Property", "The property to change");
      clsPropPerformerPropDesc r0 = new clsPropPerformerPropDesc();
      r0.bRestrictToOwner = true;
      r0.nAttributes = 2;
      r0.bAllowInPlaceEdit = false;
      objMethods[0].setParameterType(0, r0);
      objMethods[0].setParamDesc(1, "Value", "The value to set the property to");
      objMethods[0].setParameterType(1, new clsPropertyDesc());

      objMethods[IDM_Append] = new clsMethod("AppendItem", "Append an item to the end of the item list", IDM_Append, 1);
      objMethods[IDM_Append].setParamDesc(0, "Item", "The item to append.");
      objMethods[IDM_Append].setParameterType(0, new clsPropertyDesc(0, false, ""));

      objMethods[IDM_Insert] = new clsMethod("InsertItem", "Insert an item to a specified location", IDM_Insert, 2);
      objMethods[IDM_Insert].setParamDesc(0, "Item", "The item to insert.");
      objMethods[IDM_Insert].setParameterType(0, new clsPropertyDesc(0, false, ""));
      objMethods[IDM_Insert].setParamDesc(1, "Index", "The location to insert the item.");
      objMethods[IDM_Insert].setParameterType(1, new clsPropertyDesc(1, false, 0));

      objMethods[IDM_ReplaceItem] = new clsMethod("ReplaceItem", "Replace the selected item with a new item", IDM_ReplaceItem, 1);
      objMethods[IDM_ReplaceItem].setParamDesc(0, "Item", "The new item to replace the selected item.");
      objMethods[IDM_ReplaceItem].setParameterType(0, new clsPropertyDesc(0, false, ""));

      objMethods[IDM_Remove] = new clsMethod("RemoveItem", "Remove an item from the item list", IDM_Remove, 1);
      objMethods[IDM_Remove].setParamDesc(0, "Index", "The index of the item to be removed.");
      objMethods[IDM_Remove].setParameterType(0, new clsPropertyDesc(0, false, 0));


      objMethods[IDM_RemoveAll] = new clsMethod("Clear", "Remove all items.", IDM_RemoveAll, 0);
      
      objMethods[IDM_Switch] = new clsMethod("SwitchItems", "Switch items", IDM_Switch, 2);
      objMethods[IDM_Switch].setParamDesc(0, "Index1", "The first index for switching the item.");
      objMethods[IDM_Switch].setParameterType(0, new clsPropertyDesc(0, false, -1));
      objMethods[IDM_Switch].setParamDesc(1, "Index2", "The second index for switching the item.");
      objMethods[IDM_Switch].setParameterType(1, new clsPropertyDesc(0, false, -1));

      objMethods[IDM_Select] = new clsMethod("SelectItem", "Selects the specified item.", IDM_Select, 1);
      objMethods[IDM_Select].setParamDesc(0, "Index", "The index of the item to be selected. 0 indicates the first item, 1 indicates the second item, and so on.");
      objMethods[IDM_Select].setParameterType(0, new clsPropertyDesc(0, false, 0));

      objMethods[IDM_SelFirst] = new clsMethod("SelectFirst", "Select the first item in the list.", IDM_SelFirst, 0);

      objMethods[IDM_SelNext] = new clsMethod("SelectNext", "Select the next item in the list. If the selected item is the last item when this method is called, a PastLast event is fired and no item will be selected.", IDM_SelNext, 0);
      
      objMethods[IDM_SelPrev] = new clsMethod("SelectPrev", "Select the previous item in the list. If the selected item is the first item when this method is called, a PastFirst event is fired and no item will be selected.", IDM_SelPrev, 0);

      objMethods[IDM_SelLast] = new clsMethod("SelectLast", "Select the last item in the list", IDM_SelLast, 0);

      objMethods[IDM_Execute] = new clsMethod("BatchExecute", "Execute actions on all items. It goes from the first item to the last item, select each item and executes the actions.", IDM_Execute, 1);
      objMethods[IDM_Execute].setParamDesc(0, "Actions", "The actions to be executed for every item.");
      objMethods[IDM_Execute].setParameterType(0, new clsPropActionsDesc());

      objMethods[IDM_SearchText] = new clsMethod("SearchText", "Search the list by item text. If an item is found, that item is selected. If no item is found, no item is selected.", IDM_SearchText, 3);
      objMethods[IDM_SearchText].setParamDesc(0, "Text", "The text to be searched for");
      objMethods[IDM_SearchText].setParameterType(0, new clsPropertyDesc(0, false, ""));
      objMethods[IDM_SearchText].setParamDesc(1, "FromBeginning", "Set it to true to start the search from the first item. Set it to false to start the search from the next item of the currently selected item.");
      objMethods[IDM_SearchText].setParameterType(1, new clsPropBoolDesc(0, false, true));
      objMethods[IDM_SearchText].setParamDesc(2, "CaseSensitive", "Set it to true to do case-sensitive search. Set it to false to do case-insensitive search.");
      objMethods[IDM_SearchText].setParameterType(2, new clsPropBoolDesc(0, false, false));
      
      objMethods[IDM_SearchNum] = new clsMethod("SearchNumber", "Assuming the list only contains numbers, this method search the list by a number. If an item is found, that item is selected. If no item is found, or a non-numeric item is found, no item is selected.", IDM_SearchNum, 2);
      objMethods[IDM_SearchNum].setParamDesc(0, "Number", "The number to be searched for");
      objMethods[IDM_SearchNum].setParameterType(0, new clsPropertyDesc(0, false, 0));
      objMethods[IDM_SearchNum].setParamDesc(1, "FromBeginning", "Set it to true to start the search from the first item. Set it to false to start the search from the next item of the currently selected item.");
      objMethods[IDM_SearchNum].setParameterType(1, new clsPropBoolDesc(0, false, true));

      objMethods[IDM_AssignActs] = new clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);
      objMethods[IDM_AssignActs].setParamDesc(0, "Event", "The event to assign the actions to.");
      // The Event parameter's default points at the PastFirst event of a placeholder performer
      // with control and page 0; SetOwner in getMethod rebinds parameter types to the real
      // instance.
      clsEventID r1 = new clsEventID();
      clsPerformer p0 = new clsPerformer();
      p0.ControlID= 0;
      p0.PageID = 0;
      r1.EventID = IDE_PastFirst;
      r1.EventOwner = p0;
      clsPropEventDesc r3 = new clsPropEventDesc(0, false, r1);
      r3.bWritableEvent = false;
      objMethods[IDM_AssignActs].setParameterType(0, r3);
      objMethods[IDM_AssignActs].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
      objMethods[IDM_AssignActs].setParameterType(1, new clsPropActionsDesc(1, false, null));

      objMethods[IDM_RandSelect] = new clsMethod("RandomlySelect", "Set the Index property to a random position.", IDM_RandSelect, 0);

      objMethods[IDM_Shuffle] = new clsMethod("Shuffle", "Randomly change the order of the array items. Every time this method is called a new order is generated. The Shuffled property turns to True after calling this method.", IDM_Shuffle, 0);

      objMethods[IDM_Unshuffle] = new clsMethod("RestoreOrder", "Restore the array items to its original order and thus remove the shuffling. The Shuffled property will become False after calling this method.", IDM_Unshuffle, 0);
    }

    /// <summary>
    /// Maps an event ID to its slot in the event arrays; unknown IDs give -1, which the lookup
    /// methods treat as not found.
    /// </summary>
    public static int EventIDtoIndex(int ID)
    {
      int nIndex = -1;
      switch(ID)
      {
        case IDE_PastFirst:
          nIndex = 0;
          break;
        case IDE_PastLast:
          nIndex = 1;
          break;
        default:
          break;
      }
      return nIndex;
    }

    /// <summary>
    /// Places the instance's own event objects in the slots that getEventByIndex and getEventByID
    /// return.
    /// </summary>
    private void initEvents()
    {
      EPevents[0] = this.ePastFirst;
      EPevents[1] = this.ePastLast;
    }

    /// <summary>
    /// Replaces an event slot. DO keeps raising the original ePastFirst and ePastLast objects.
    /// </summary>
    public void SetEventObject(int index, IEvent ev)
    {
      this.EPevents[index] = ev;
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
      get
      {
        return this.nParentID;
      }
      set
      {
        this.nParentID = value;
      }
    }

    public void OnLanguageChange()
    {
    }

    /// <summary>
    /// Writes the value returned by InstanceName into the Name property slot.
    /// </summary>
    public void setDefault()
    {
      string strName = ((Iepid)this).InstanceName;
      this.propDescs[0].objProperty.setProperty( strName );

    }

    /// <summary>
    /// After loading, signals a change for every property except Name. Because bLoaded is still
    /// false, SelectedItem is skipped, while Items reloads array from its descriptor and clears the
    /// shuffle. Any exception leaves bLoaded false.
    /// </summary>
    public void OnDeserialize()
    {
      try
      {
        bool bReload = false;
        for(int i = 1; i < PropertyCount; ++i)
        {
          ((IProperties)this).OnPropertyChange(i, null, ref bReload);
        }
        this.bLoaded = true;
      }
      catch
      {
      }
    }

    public void setRunData(string dataName, Object data)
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
      get
      {
        return this.grpOwner;
      }
      set
      {
        this.grpOwner = value;
      }
    }

    public int getMethodCount()
    {
      return MethodCount;
    }
    /// <summary>
    /// Returns the shared method entry after binding it and its parameter types to this instance
    /// and setting its localized name and description; out-of-range indexes give null.
    /// </summary>
    public clsMethod getMethod(int index)
    {
      if(index >= 0 && index < MethodCount)
      {
        objMethods[index].owner = this;
        for(int i = 0; i < objMethods[index].ParamCount; ++i)
        {
          objMethods[index].getParameterType(i).SetOwner(this);
        }
        objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)index), clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)index));
        return objMethods[index];
      }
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
    /// Runs one action by method ID. Positions taken from parameters or from Index are visible
    /// positions, which are mapped through orderList where storage is touched. Any exception is
    /// passed to NotifyException instead of being thrown to the caller.
    /// </summary>
    public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
    {
      try
      {
        int dd;
        double dV;
        switch(objAction.nMethodID)
        {
          case IDM_SetProp:
            // Parameter 0 identifies which property to set; the value comes from parameter 1, read
            // under the property's additional key.
            clsPropPerformerProp propID = objAction.methodParams[0] as clsPropPerformerProp;
            clsPerformerProp v = objAction.methodParams[0].getValue() as clsPerformerProp;
            if(v != null && propID != null)
            {
              ((IProperties)this).setProperty(v.PropertyID, v.AdditionalID, objAction.methodParams[1].getCoreValue(v.AdditionalID) );
            }
            break;
          case IDM_Append:
            AppendItem(objAction.methodParams[0].getCoreValue());
          break;
          // Negative indexes are ignored. An index at or past the end appends. When there are no
          // items, the item is added as the only element whatever the index. Any insert clears the
          // shuffle.
          case IDM_Insert:
            dd = clsProperty.ToInt(objAction.methodParams[1].getCoreValue());
            if(dd >= 0)
            {
              if(this.array == null)
              {
                this.array = new System.Collections.ArrayList();
                this.array.Add(objAction.methodParams[0].getCoreValue());
              }
              else
              {
                if(dd < this.array.Count)
                {
                  this.array.Insert(dd, objAction.methodParams[0].getCoreValue());
                }
                else
                  this.array.Add(objAction.methodParams[0].getCoreValue());
              }

              this.orderList = null;
            }

            break;
          // IDM_ReplaceItem has the same value (3) as ID_CurIndex, so this reads the current Index
          // and replaces the selected item, mapped through orderList when shuffled.
          case IDM_ReplaceItem:
            if(this.array != null)
            {
              dd = clsProperty.ToInt(this.propDescs[IDM_ReplaceItem].objProperty.getCoreValue());
              if(dd >= 0 && dd < this.array.Count)
              {
                if(this.orderList != null)
                {
                  this.array[this.orderList[dd]] = objAction.methodParams[0].getCoreValue();
                }
                else
                  this.array[dd] = objAction.methodParams[0].getCoreValue();
              }
            }
            break;
          // Removes the item at visible position dd and rebuilds the permutation without it.
          // Storage slots above the removed one shift down by one.
          case IDM_Remove:
            if(this.array != null)
            {
              dd = clsProperty.ToInt(objAction.methodParams[0].getCoreValue());
              if(dd >= 0 && dd < this.array.Count)
              {
                if(this.orderList != null)
                {
                  int nRemoved = this.orderList[dd];
                  this.array.RemoveAt(nRemoved);
                  // With fewer than 2 items left, a permutation means nothing, so the shuffle is
                  // dropped.
                  if(this.array.Count < 2)
                  {
                    this.orderList = null;
                  }
                  else
                  {
                    // Example: orderList [2,0,1] and dd = 1 remove storage slot 0. Slot 2 becomes
                    // 1 and slot 1 becomes 0, giving [1,0].
                    int[] tempOrders = new int[this.orderList.Length - 1];
                    for(int i = 0; i < this.orderList.Length; ++i)
                    {
                      int nPos = this.orderList[i];
                      if(nPos > nRemoved)
                        --nPos;
                      if(i < dd)
                        tempOrders[i] = nPos;
                      else if(i > dd)
                        tempOrders[i-1] = nPos;
                    }

                    this.orderList = tempOrders;
                  }
                }
                else
                  this.array.RemoveAt(dd);
              }
            }
            break;
          // Drops the list entirely and clears the selection, so ItemCount becomes 0 and Shuffled
          // becomes false.
          case IDM_RemoveAll:
            this.array = null;
            this.propDescs[ID_CurIndex].objProperty.setProperty(-1);
            this.orderList = null;
            break;
          // Swaps the values in the storage slots behind the two visible positions and leaves
          // orderList unchanged, so the items trade visible places. Equal or out-of-range indexes
          // do nothing.
          case IDM_Switch:
            dd = clsProperty.ToInt(objAction.methodParams[0].getCoreValue());
            if(dd >= 0 && dd < this.ItemCount)
            {
              int index2 = clsProperty.ToInt(objAction.methodParams[1].getCoreValue());
              if(index2 != dd && index2 >= 0 && index2 < this.array.Count)
              {
                if(this.orderList != null)
                {
                  object v1 = this.array[this.orderList[dd]];
                  this.array[this.orderList[dd]] = this.array[this.orderList[index2]];
                  this.array[this.orderList[index2]] = v1;
                }
                else
                {
                  object v2 = this.array[dd];
                  this.array[dd] = this.array[index2];
                  this.array[index2] = v2;
                }
              }
            }
            break;
          // Out-of-range indexes clear the selection to -1 and raise an event: below 0 raises
          // PastFirst, and at or past the count raises PastLast. Example: with 3 items, Select(3)
          // sets Index to -1 and raises PastLast.
          case IDM_Select:
            dd = clsProperty.ToInt(objAction.methodParams[0].getCoreValue());
            if(dd < 0)
            {
              this.propDescs[ID_CurIndex].objProperty.setProperty(-1);
              this.ePastFirst.epHandler(this, new System.EventArgs());
            }
            else if(dd >= this.ItemCount)
            {
              this.propDescs[ID_CurIndex].objProperty.setProperty(-1);
              this.ePastLast.epHandler(this, new System.EventArgs());
            }
            else
              this.propDescs[ID_CurIndex].objProperty.setProperty(dd);

            break;
          // Selects position 0, or -1 when there are no items.
          case IDM_SelFirst:
            if(this.ItemCount > 0)
            {
              this.propDescs[ID_CurIndex].objProperty.setProperty(0);
            }
            else
              this.propDescs[ID_CurIndex].objProperty.setProperty(-1);
            break;
          // Moves the Index forward one step. From -1 it goes to 0. From the last item it wraps to
          // 0 when Loop is true, otherwise it stays on the last item, and PastLast is raised in
          // both cases after Index is set. An empty list leaves everything unchanged.
          case IDM_SelNext:
            if(this.array != null && this.array.Count > 0)
            {
              bool bBeyond = false;
              dd = clsProperty.ToInt(this.propDescs[ID_CurIndex].objProperty.getCoreValue());
              if(dd < 0)
              {
                dd = 0;
              }
              else if(dd < this.array.Count - 1)
              {
                ++dd;
              }
              else
              {
                if(clsProperty.ToBool(this.propDescs[ID_Loop].objProperty.getCoreValue()))
                  dd = 0;
                else
                  dd = this.array.Count - 1;

                bBeyond = true;
              }

              this.propDescs[ID_CurIndex].objProperty.setProperty(dd);

              if(bBeyond)
              {
                this.ePastLast.epHandler(this, new System.EventArgs());
              }
            }
            break;
          // Moves the Index back one step. From -1 or from past the end it goes to the last item.
          // At 0 it wraps to the last item when Loop is true, otherwise it stays at 0, and
          // PastFirst is raised in both cases after Index is set.
          case IDM_SelPrev:
            if(this.array != null && this.array.Count > 0)
            {
              bool bBeyond = false;
              dd = clsProperty.ToInt(this.propDescs[ID_CurIndex].objProperty.getCoreValue());
              if(dd < this.array.Count)
              {
                if(dd < 0)
                  dd = this.array.Count - 1;
                else if(dd == 0)
                {
                  if(clsProperty.ToBool(this.propDescs[ID_Loop].objProperty.getCoreValue()))
                    dd = this.array.Count - 1;
                  bBeyond = true;
                }
                else
                  --dd;
              }
              else
                dd = this.array.Count - 1;


              this.propDescs[ID_CurIndex].objProperty.setProperty(dd);

              if(bBeyond)
              {
                this.ePastFirst.epHandler(this, new System.EventArgs());
              }
            }
            break;
          // Selects count - 1, or -1 when there are no items.
          case IDM_SelLast:
            if(this.ItemCount > 0)
            {
              dd = this.array.Count - 1;
              this.propDescs[ID_CurIndex].objProperty.setProperty(dd);
            }
            else
              this.propDescs[ID_CurIndex].objProperty.setProperty(-1);


            break;
          // The single parameter holds the actions; actOnAll runs them once per item.
          case IDM_Execute:
            clsPerformerActions actionHolder = objAction.methodParams[0].getValue() as clsPerformerActions;
            if(actionHolder != null)
            {
              actOnAll(actionHolder, sender, e);
            }
            
            break;
          // Compares each item's ToString with the text; when case is ignored, both sides are
          // upper-cased. The position stored in Index is the visible position i, not the storage
          // slot.
          case IDM_SearchText:
            string strText2Search = clsProperty.ToString(objAction.methodParams[0].getCoreValue());
            bool bFromBeginning = clsProperty.ToBool(objAction.methodParams[1].getCoreValue());
            bool bCaseSensitive = clsProperty.ToBool(objAction.methodParams[2].getCoreValue());
            string strCmp;
            if(!bCaseSensitive)
            {
              strText2Search = strText2Search.ToUpper();
            }
            int nStartingIndex = 0;
            // When not searching from the beginning, the search starts just after the current
            // Index. With Index -1 it still starts at 0. Example: Index 2 starts at position 3.
            if(!bFromBeginning)
            {
              dd = clsProperty.ToInt(this.propDescs[ID_CurIndex].objProperty.getCoreValue());
              if(dd >= 0)
              {
                nStartingIndex = dd + 1;
              }
            }
            int n1;
            bool bFound = false;
            dd = ItemCount;
            for (int i = nStartingIndex; i < dd; i++)
            {
              if(this.orderList != null)
                n1 = this.orderList[i];
              else
                n1 = i;
              if(this.array[n1] != null)
              {
                strCmp = this.array[n1].ToString();
                if(!bCaseSensitive)
                {
                  strCmp = strCmp.ToUpper();
                }
                if(strCmp == strText2Search)
                {
                  this.propDescs[ID_CurIndex].objProperty.setProperty(i);
                  bFound = true;
                  break;
                }
              }
            }
            if(!bFound)
            {
              this.propDescs[ID_CurIndex].objProperty.setProperty(-1);
            }
            break;
          case IDM_SearchNum:
            double dd1 = clsProperty.ToDouble(objAction.methodParams[0].getCoreValue());
            bFromBeginning = clsProperty.ToBool(objAction.methodParams[1].getCoreValue());
            nStartingIndex = 0;
            if(!bFromBeginning)
            {
              dd = clsProperty.ToInt(this.propDescs[ID_CurIndex].objProperty.getCoreValue());
              if(dd >= 0)
              {
                nStartingIndex = dd + 1;
              }
            }
            bFound = false;
            dd = ItemCount;
            for (int i = nStartingIndex; i < dd; i++)
            {
              if(this.orderList != null)
                n1 = this.orderList[i];
              else
                n1 = i;
              if(this.array[n1] != null)
              {
                try{
                  dV = System.Convert.ToDouble(this.array[n1]);
                  if(dV == dd1)
                  {
                    this.propDescs[ID_CurIndex].objProperty.setProperty(i);
                    bFound = true;
                    break;
                  }
                }
                catch{ break; }
              }
            }
            if(!bFound)
            {
              this.propDescs[ID_CurIndex].objProperty.setProperty(-1);
            }

            break;
          // Loads the task for the given actions and attaches it to this object's event with the
          // chosen ID. Unknown event IDs or a missing loader leave the event unchanged.
          case IDM_AssignActs:
            clsEventID eID = objAction.methodParams[0].getCoreValue() as clsEventID;
            if(eID != null)
            {
              clsPerformerActions pActs = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
              if(pActs != null)
              {
                IEvent pEvent = ((IPerformer)this).getEventByID( eID.EventID );
                if(pEvent != null)
                {
                  if(clsAppGlobals.OnLoadEventHandler != null)
                  {
                    clsTask pTask = clsAppGlobals.OnLoadEventHandler(!pActs.bIsTask, pActs.ActionID);
                    pEvent.getBaseEvent().setTask(pTask);
                  }
                }
              }
            }
            break;
          // Random.Next(count) gives 0 to count-1, so the new Index is always a valid position; an
          // empty list leaves Index unchanged.
          case IDM_RandSelect:
            if(this.array != null && this.array.Count > 0)
            {
              Random rd = new Random();
              dd = rd.Next(array.Count);
              this.propDescs[ID_CurIndex].objProperty.setProperty(dd);
            }
            break;
          // Shuffle builds a new permutation on every call; RestoreOrder drops it, so visible
          // positions match storage again.
          case IDM_Shuffle:
            this.shuffle();
            break;
          case IDM_Unshuffle:
            this.orderList = null;
            break;
          default:
            break;
        }
      }
      catch(Exception ex)
      {
        clsAppGlobals.NotifyException(this, ex); 
      }

    }

    public int getEventCount()
    {
      return eventCount;
    }

    /// <summary>
    /// Bounds-checked access to the event slots; out-of-range indexes give null.
    /// </summary>
    public IEvent getEventByIndex(int Index)
    {
      if(Index >= 0 && Index < this.EPevents.Length)
      {
        return EPevents[Index];
      }
      return null;
    }

    public IEvent getEventByID(int eventID)
    {
      int index = EventIDtoIndex(eventID);
      if(index >= 0 && index < this.EPevents.Length)
      {
        return EPevents[index];
      }
      return null;
    }

    /// <summary>
    /// The name comes from the localized event table, with the hard-coded names only as defaults;
    /// unknown IDs give an empty string.
    /// </summary>
    public string getEventNameByID(int eventID)
    {
      int index = EventIDtoIndex(eventID);
      if(index >= 0 && index < EventNames.Length)
      {
        return clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)index);
      }
      return "";
    }

    public string getEventDescByID(int eventID)
    {
      int index = EventIDtoIndex(eventID);
      if(index >= 0 && index < EventDescs.Length)
      {
        return clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)index);
      }
      return "";
    }
    /// <summary>
    /// The getter returns localized type text from slot 0. The setter only replaces the static
    /// TYPENAME field, which InitUIRes already used when the type was initialized.
    /// </summary>
    public string StaticTypeName
    { 
      get
      {
        return clsAppGlobals.objUIText.GetText(objUIType, (ushort)0);
      }
      set
      {
        TYPENAME = value;
      }
    }

    public string StaticCategory
    {
      get
      {
        return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, (ushort)No.eData);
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
      get
      {
        return clsAppGlobals.objUIText.GetText(objUIType, (ushort)1);
      }
      set
      {
        sDesc = value;
      }
    }

    /// <summary>
    /// A per-instance image takes priority over the shared default icon.
    /// </summary>
    public Image ImageIcon
    { 
      get
      {
        if(instImg != null)
          return instImg;

        return DefImg;
      }
      set
      {
        this.instImg = value;
      }
    }

    /// <summary>
    /// The name is stored in the Name property. A null value reads back as an empty string, and
    /// setting it marks the object changed.
    /// </summary>
    public string InstanceName
    { 
      get
      {
        object v = this.propDescs[ID_Name].objProperty.getCoreValue();
        if(v == null)
          return "";
        return v.ToString();
      }
      set
      {
        this.propDescs[ID_Name].objProperty.setProperty(value);
        ((IProperties)this).Changed = true;
      }
    }

    public int ID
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

    /// <summary>
    /// Default English names and descriptions; InitUIRes copies them into the localizable tables by
    /// slot number.
    /// </summary>
    private static void initPropertyNames()
    {
      PROPNames[ID_Name] = "Name";
      PROPDescs[ID_Name] = "The name";
      PROPNames[ID_Count] = "Count";
      PROPDescs[ID_Count] = "Item count.";
      PROPNames[ID_CurValue] = "SelectedItem";
      PROPDescs[ID_CurValue] = "The item selected by the Index.";
      PROPNames[ID_CurIndex] = "Index";
      PROPDescs[ID_CurIndex] = "The Index pointing to the selected item. 0 indicates the first item, 1 indicates the second item, and so on.";
      PROPNames[ID_Items] = "Items";
      PROPDescs[ID_Items] = "Array items.";
      PROPNames[ID_Loop] = "Loop";
      PROPDescs[ID_Loop] = "Set it to True so that when SelectNext is called at the last item the first item will be selected, and when SelectPrev is called at the first item the last item will be selected.";
      PROPNames[ID_Shuffled] = "Shuffled";
      PROPDescs[ID_Shuffled] = "It indicates whether the orders of the array items have been shuffled. Calling Shuffle method will make this property to be True; calling RestoreOrder method will make this property to be False.";
    }
    /// <summary>
    /// Creates the seven descriptors in slot order. Name is read-only at run time, and Count and
    /// Shuffled are read-only because the indexer computes them.
    /// </summary>
    private void initPropertyTypes()
    {
      this.propDescs[0] = new clsPropertyDesc(0, false, "");
      this.propDescs[0].bRuntimeReadOnly = true;
      this.propDescs[0].nAttributes = 1;

      this.propDescs[1] = new clsPropertyDesc(1, false, 0);
      this.propDescs[1].bReadOnly = true;
      this.propDescs[1].bRuntimeReadOnly = true;

      this.propDescs[2] = new clsPropertyDesc(2, false, null);

      this.propDescs[3] = new clsPropertyDesc(3, false, -1);

      // At construction array is still null. It is then taken back from the descriptor's value, so
      // the Items property and array refer to the same list.
      this.propDescs[4] = new PropArrayListDesc(4, false, this.array);
      this.array = this.propDescs[4].objProperty.getCoreValue() as System.Collections.ArrayList;
      this.propDescs[5] = new clsPropBoolDesc(5, false, false);

      this.propDescs[6] = new clsPropBoolDesc(6, false, false);
      this.propDescs[6].bReadOnly = true;
      this.propDescs[6].bRuntimeReadOnly = true;

      clsProperty.AssignOwner(this);
    }
    public int Count
    {
      get
      {
        return PropertyCount;
      }
    }

    public string GetPropertyName(int index)
    {
      if(index >= 0 && index < PROPNames.Length)
      {
        return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
      }
      return "";
    }

    public string GetPropertyDesc(int index)
    {
      if(index >= 0 && index < PROPDescs.Length)
      {
        return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
      }
      return "";
    }

    /// <summary>
    /// Returns a property descriptor after refreshing computed slots from the current state. Count
    /// comes from the list, SelectedItem from the item at Index (through orderList), Items from the
    /// list itself, and Shuffled from whether orderList exists.
    /// </summary>
    public clsPropertyDesc this[int index]
    {
      get
      {
        clsPropertyDesc oReturn = null;
        if(index >= 0 && index < propDescs.Length)
        {
          oReturn = this.propDescs[index];
          int curIndex;
          Object v;
          EPValue  epv;
          switch(index)
          {
            case ID_Count:
              if(this.array == null)
                oReturn.objProperty.setProperty(0);
              else
                oReturn.objProperty.setProperty(this.array.Count);
              break;
            // SelectedItem is left unchanged when there are no items or Index is out of range. An
            // EPValue item is unwrapped to its inner value.
            case ID_CurValue:
              if(this.array == null)
                break;
              curIndex = clsProperty.ToInt(this.propDescs[ID_CurIndex].objProperty.getCoreValue());
              if(curIndex < 0 || curIndex >= this.array.Count)
                break;
              if(this.orderList != null)
              {
                v = this.array[ this.orderList[curIndex] ];
              }
              else
                v = this.array[curIndex];

              epv = v as EPValue;
              if(epv != null)
                oReturn.objProperty.setTypeAndValue(epv.oValue);
              else
                oReturn.objProperty.setTypeAndValue(v);
              break;
            case ID_Items:
              oReturn.objProperty.setTypeAndValue(this.array);
              break;
            case ID_Shuffled:
              oReturn.objProperty.setProperty(this.orderList != null);
              break;
            default:
              break;
          }
        }
        return oReturn;
      }
    }

    public clsPropertyDesc GetDescObject(int index)
    {
      if(this.propDescs != null && index >= 0 && index < this.propDescs.Length)
      {
        return this.propDescs[index];
      }
      return null;
    }

    /// <summary>
    /// Reacts to a property that was just written. Writing SelectedItem after loading stores
    /// rawData at the current Index. Writing Items replaces the list and drops the shuffle. Any
    /// other slot only marks the object changed, and exceptions are swallowed.
    /// </summary>
    public void OnPropertyChange(int index, Object rawData, ref bool bReload)
    {
      if(index >= 0  && index < PropertyCount)
      {
        try
        {
          int nIndex;
          switch(index)
          {
            case ID_CurValue:
              if(bLoaded)
              {
                nIndex = clsProperty.ToInt(this.propDescs[ID_CurIndex].objProperty.getCoreValue());
                // A negative Index ignores the write. Example: with 2 items and Index 5, the value
                // is appended at slot 2, Index becomes 2, and the shuffle is cleared. With no
                // list, a new one is created and Index becomes 0.
                if(nIndex >= 0)
                {
                  if(this.array == null)
                  {
                    this.array = new ArrayList();
                    nIndex = this.array.Add(rawData);
                    this.orderList = null;
                  }
                  else if(nIndex < this.array.Count)
                  {
                    if(this.orderList != null)
                    {
                      this.array[ this.orderList[nIndex] ] = rawData;
                    }
                    else
                      this.array[nIndex] = rawData;
                  }
                  else
                  {
                    nIndex = this.array.Add(rawData);
                    this.orderList = null;
                  }
                  this.propDescs[ID_CurIndex].objProperty.setProperty(nIndex);
                }
              }

              break;
            case ID_Items:
              this.array = this.propDescs[ID_Items].objProperty.getCoreValue() as System.Collections.ArrayList;
              this.orderList = null;
              break;
            default:
              break;
          }

          this.Changed = true;
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Only design-time edits are recorded; in run mode the setter does nothing and the flag keeps
    /// its value.
    /// </summary>
    public bool Changed
    {
      get
      {
        return this.bDirty;
      }
      set
      {
        if(!clsAppGlobals.RunMode)
          this.bDirty = value;
      }
    }

    /// <summary>
    /// Writes a property value, using the key for multi-valued properties. OnPropertyChange runs
    /// only when the descriptor reports that the value actually changed.
    /// </summary>
    public void setProperty(int index, Object key, Object oValue)
    {
      if(index >= 0  && index < propDescs.Length)
      {
        bool bChange;
        if(this.propDescs[index].objProperty.IsMultipleValued())
        {
          bChange = this.propDescs[index].objProperty.setProperty(key , oValue);
        }
        else
          bChange = this.propDescs[index].objProperty.setProperty(oValue);

        if(bChange)
        {
          bool bR = false;
          ((IProperties)this).OnPropertyChange(index, oValue, ref bR);
        }
      }
    }

    /// <summary>
    /// Reads through the indexer so computed properties such as Count and SelectedItem are current.
    /// </summary>
    public Object getProperty(int index, Object key)
    {
      clsPropertyDesc desc = ((IProperties)this)[index];
      if(desc != null)
      {
        if(desc.objProperty.IsMultipleValued())
        {
          return desc.objProperty.getCoreValue(key);
        }
        return desc.objProperty.getCoreValue();
      }
      return null;
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {      
      clsPerformerSerializer performerSerializer = new clsPerformerSerializer(this);
      performerSerializer.Save(info, context);
    }
    
    /// <summary>
    /// Deserializing constructor: descriptors and events exist before the serializer loads values
    /// into them. Data saved by version 1 kept the items under separate "hasItems" and "array"
    /// entries, which are copied into the Items property here.
    /// </summary>
    protected EPArray(SerializationInfo info, StreamingContext context)
    {
      Init();
      clsPerformerSerializer performerSerializer = new clsPerformerSerializer(this);
      performerSerializer.Load(info, context);

      if(performerSerializer.VERSION == 1 && info.GetBoolean("hasItems"))
      {
        this.array = (ArrayList)info.GetValue("array", typeof(ArrayList));
        this.propDescs[ID_Items].objProperty.setTypeAndValue(this.array);
      }
    }

    /// <summary>
    /// Builds the localizable text tables and fills each slot with the default text. It must run
    /// after the name tables and objMethods are filled, which the static constructor ensures.
    /// </summary>
    private static void InitUIRes()
    {
      ushort i;
      objUIType = new clsUIMessages(2, CatID, TYPENAME, (ushort)No.WidgetType, TYPENAME);
      objUIType.SetDefault(0, TYPENAME);
      objUIType.SetDefault(1, sDesc);

      objUIProperty = new clsUIMessages(PropertyCount, CatID, TYPENAME, (ushort)No.WidgetProperties, "Properties");

      objUIPropertyDesc = new clsUIMessages(PropertyCount, CatID, TYPENAME, (ushort)No.WidgetPropertyDesc, "Property descriptions");
      for(i = 0; i < PropertyCount; ++i)
      {
        objUIProperty.SetDefault(i, PROPNames[i]);
        objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
      }

      objUIEvent = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, (ushort)No.WidgetEvents, "Events");

      objUIEventDesc = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, (ushort)No.WidgetEventDesc, "Event descriptions");
      for(i = 0; i < eventCount; ++i)
      {
        objUIEvent.SetDefault(i, EventNames[i]);
        objUIEventDesc.SetDefault(i, EventDescs[i]);
      }

      objUIMethod = new clsUIMessages(MethodCount, CatID, TYPENAME, (ushort)No.WidgetMethods, "Method");
      objUIMethodDesc = new clsUIMessages(MethodCount, CatID, TYPENAME, (ushort)No.WidgetMethodDesc, "Method descriptions");
      for(i = 0; i < MethodCount; ++i)
      {
        objUIMethod.SetDefault(i, objMethods[i].MethodName);
        objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
      }
    }

    /// <summary>
    /// Returns every UI text table of this type, in a fixed order: type, properties, property
    /// descriptions, events, event descriptions, methods, method descriptions.
    /// </summary>
    public IUIText[] GetUITexts()
    {
      IUIText[] objR = new IUIText[] {
                      objUIType,
                      objUIProperty,
                      objUIPropertyDesc,
                      objUIEvent,
                      objUIEventDesc,
                      objUIMethod,
                      objUIMethodDesc
                    };

      return objR;
    }

    public string DistributionFiles()
    {
      return "";
    }
  }
}
