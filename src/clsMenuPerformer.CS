using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.Serialization;

namespace CyvoLix
{
	#region class clsMenuPerformer
	/// <summary>
	/// Summary description for clsMenuPerformer.
	/// </summary>

	[Serializable()]
	public class clsMenuPerformer : IPerformer, Iepid, IProperties, ISerializable, IUIResource, IMenu, IPerformerParent
	{
		#region Internal Members
		private	int nParentID=0;

		private const short VERSION=1;
		private const ushort CatID=15;

		private Image instImg=null;
		private string	sName="Menu1";
		private int	nID=0;
		private bool	bDirty=false;

		private const short ID_Name=0;
		private const short ID_Menu=1;
		private const short PropertyCount=2;

		private static string 			TYPENAME="Menu";
		private static string	sDesc="Menu performer may be used as a page's main menu, which is displayed on top of the page. It can also be used as a context menu of a performer. When it is used as a context menu, right-click on the hosting performer will bring up the menu. You link the menu performer to its host by assign the menu performer to its host's menu property.";
		private static Image 			DefImg;

		private static clsUIMessages objUIType;

		private static clsUIMessages objUIProperty;
		private static clsUIMessages objUIPropertyDesc;
		private static clsUIMessages objUIEvent;
		private static clsUIMessages objUIEventDesc;
		private static clsUIMessages objUIMethod;
		private static clsUIMessages objUIMethodDesc;
		clsPropertyDesc[] propDescs=new clsPropertyDesc[PropertyCount];

		private static string[] 		PROPNames=new string[PropertyCount];
		private static string[] 		PROPDescs=new string[PropertyCount];

		protected clsEPMenuItem[] epMenuItems=null;

		private	static short eventCount=0;
		private static string[] EventNames=new string[(int)eventCount];
		private static string[] EventDescs=new string[(int)eventCount];

		const int MethodCount=0;
		private static clsMethod[] objMethods=new clsMethod[MethodCount];

		private IEPUIDesigner	grpOwner=null;
		#endregion Internal Members

		public clsMenuPerformer()
		{
			Init();
		}
		static clsMenuPerformer()
		{
			System.Resources.ResourceManager  rm=new System.Resources.ResourceManager(typeof(FRMRES));

			DefImg=(System.Drawing.Bitmap)(rm.GetObject("picMenu.Image"));

			PROPNames[ID_Name]="Name";
			PROPDescs[ID_Name]="Menu name";

			PROPNames[ID_Menu]="Menu";
			PROPDescs[ID_Menu]="Menu contents";

			objUIType=new clsUIMessages(PropertyCount, CatID, TYPENAME, 0, TYPENAME);
			objUIType.SetDefault(0, TYPENAME);
			objUIType.SetDefault(1, sDesc);

			objUIProperty=new clsUIMessages(PropertyCount, CatID, TYPENAME, 80, "Properties");
			objUIPropertyDesc=new clsUIMessages(PropertyCount, CatID, TYPENAME, 160, "Property descriptions");
			for(ushort i=0;i<PropertyCount;i++){
				objUIProperty.SetDefault(i,PROPNames[i]);
				objUIPropertyDesc.SetDefault(i,PROPDescs[i]);
			}

			objUIEvent=new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 240, "Events");
			objUIEventDesc=new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 320, "Event descriptions");
			for(ushort i=0;i<eventCount;i++){
				objUIEvent.SetDefault(i,EventNames[i]);
				objUIEventDesc.SetDefault(i,EventDescs[i]);
			}

			objUIMethod=new clsUIMessages(MethodCount, CatID, TYPENAME, 400, "Method");
			objUIMethodDesc=new clsUIMessages(MethodCount, CatID, TYPENAME, 480, "Method descriptions");
			for(ushort i=0;i<MethodCount;i++){
				objUIMethod.SetDefault(i,objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i,objMethods[i].MethodDesc);
			}

		}
		private void Init()
		{
			propDescs[ID_Name]=new clsPropertyDesc(ID_Name,false,"");
			propDescs[ID_Name].nAttributes=1;

			propDescs[ID_Menu]=new clsPropMenuDesc(ID_Menu,true,"");

			clsProperty.AssignOwner(this);
		}
		#region clsIPerformer Interface

		#region Properties
		short IPerformer.Version
		{
			get { return VERSION; }
		}
		IEPUIDesigner IPerformer.GroupOwner
		{
			get { return this.grpOwner; }
			set { this.grpOwner=value; }
		}
		int IPerformer.ParentID
		{
			get { return nParentID; }
			set { nParentID=value;
				setItemParent(nParentID);
			}
		}
		#endregion	Properties
		#region Methodss
		void IPerformer.OnClosing()
		{}
		void IPerformer.OnRebindData(){}
		void IPerformer.OnLanguageChange(){}
		#endregion Methodss
		#endregion clsIPerformer Interface

		#region ISerializable Members
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("VER",VERSION);

			info.AddValue("ID",nID);
			if(sName==null){ sName="";}
			info.AddValue("Name",sName);
			int i;
			int nChildItemCount=this.SubMenuItemCount;

			info.AddValue("count",nChildItemCount);

			for(i=0;i<nChildItemCount;i++){
				info.AddValue("mn"+i.ToString(),epMenuItems[i],typeof(clsEPMenuItem));
			}
		}

		protected clsMenuPerformer(SerializationInfo info, StreamingContext context)
		{
			Init();
			try
			{
				short ver=info.GetInt16("VER");
				if(ver==VERSION)
				{
					nID=info.GetInt32("ID");
					sName=info.GetString("Name");
					int itemCount=info.GetInt32("count");
					if(itemCount<0){itemCount=0;}
					if(itemCount>300){itemCount=300;}
					epMenuItems=new clsEPMenuItem[itemCount];
					for(int idx=0;idx<itemCount;idx++)
					{
						epMenuItems[idx]=(clsEPMenuItem)info.GetValue("mn"+idx.ToString(), typeof(clsEPMenuItem));
					}

					propDescs[ID_Menu].objProperty.setTypeAndValue(epMenuItems);
				}
			}
			catch(Exception ex){
				clsAppGlobals.NotifyException(this,ex);
			}

			clsProperty.AssignOwner(this);
		}
		#endregion	ISerializable Members

		#region Iepid Interface

		#region Properties
		string Iepid.StaticTypeName
		{
			set { TYPENAME=value; }
			get { return clsAppGlobals.objUIText.GetText(objUIType, 0);}
		}
		string Iepid.StaticParentCategory
		{
			get{return "";}
		}
		string Iepid.StaticCategory
		{
			get { return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, 0);}
		}

		string Iepid.InstanceName
		{
			set { sName=value; }
			get { return sName;}
		}

		Image Iepid.ImageIcon
		{
			set { instImg=value; }
			get { if(instImg!=null){return instImg;}
				return DefImg; }
		}
		string Iepid.StaticDescription
		{
			get{return clsAppGlobals.objUIText.GetText(objUIType, 1);}
			set{ sDesc=value; }
		}
		int Iepid.ID
		{
			get { return nID; }
			set { nID=value;}
		}
		#endregion

		#region Methods
		void IPerformer.setDefault()
		{
			sName=((Iepid)this).InstanceName;

			propDescs[ID_Name].objProperty.setProperty(sName);
		}

		void IPerformer.OnDeserialize(){}
		#endregion Methods

		#endregion Iepid Interface

		#region clsIPerformerInterface
		void IPerformer.OnModeChange(bool bRun){}

		void IPerformer.setRunData(string dataName, object oValue)
		{
		}
		object IPerformer.getRunData(string dataName)
		{
			return null;
		}

		public string DistributionFiles()
		{
			return "";
		}

		#endregion Interface

		#region IProperty Interface

		#region Properties
		int IProperties.Count
		{ get { return PropertyCount; } }

		string IProperties.GetPropertyName(int index)
		{
			if(index>=0 && index<PROPNames.Length){
				return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
			}
			return "";
		}
		string IProperties.GetPropertyDesc(int index)
		{
			if(index>=0 && index<PROPDescs.Length){
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
			}
			return "";
		}

		clsPropertyDesc IProperties.GetDescObject(int index)
		{
			if(propDescs!=null && index>=0 && index<propDescs.Length){
				return propDescs[index];
			}
			return null;
		}
		clsPropertyDesc IProperties.this[int index]
		{
			get { if(index>=0 && index<propDescs.Length){
					if(index==ID_Name){
						propDescs[index].objProperty.setProperty(sName);
					}
					else if(index==ID_Menu){
						clsPropMenu objProp=propDescs[index].objProperty as clsPropMenu;
						if(epMenuItems==null){ epMenuItems=new clsEPMenuItem[0];}
						objProp.setTypeAndValue(epMenuItems);
					}
					return propDescs[index];}
				return null;
			}
		}
		#endregion Properties
		#region Methods
		private void setItemParent(int parentID)
		{
			if(this.epMenuItems!=null)
			{
				for(int i=0;i<epMenuItems.Length;i++)
				{
					epMenuItems[i].SetItemParent(parentID);
				}
			}
		}

		void IProperties.OnPropertyChange(int index,object rawData, ref bool bReload)
		{
			try
			{
				switch(index)
				{
					case ID_Name:
						if(rawData.GetType().IsValueType){
							sName=rawData.ToString();
						}
						else{
							sName=propDescs[0].objProperty.getValue().ToString();
						}
						break;
					case ID_Menu:
					{
						clsPropMenu objProp=propDescs[index].objProperty as clsPropMenu;
						this.epMenuItems=objProp.getValue() as clsEPMenuItem[];
						setItemParent(nParentID);
						if(OnMenuChange!=null){
							OnMenuChange(this,null);
						}
						if(clsAppGlobals.OnRefreshEvents!=null){
							clsAppGlobals.OnRefreshEvents();
						}
						break;
					}
				}
				if(clsAppGlobals.RunMode==false){
					bDirty=true;
				}
			}
			catch{};

		}

		void IProperties.setProperty(int index, object key, object oValue)
		{
			if(oValue==null){return;}
			switch(index)
			{
				case ID_Name:
				{
					sName=(string)oValue;
					propDescs[ID_Name].objProperty.setProperty(sName);
					return;
				}
				case ID_Menu:
				{
					clsEPMenuItem[] objItems=(oValue as clsEPMenuItem[]);
					if(objItems!=null)
					{
						this.epMenuItems=objItems;
						clsPropMenu objProp=propDescs[index].objProperty as clsPropMenu;
						objProp.setTypeAndValue(objItems);
					}
					return;
				}
			}
		}
		object IProperties.getProperty(int index, object key)
		{
			clsPropertyDesc propDesc=(this as IProperties)[index];
			if(propDesc!=null && propDesc.objProperty!=null){
				return propDesc.objProperty.getValue();
			}
			return null;
		}
		bool IProperties.Changed
		{
			get { return bDirty;}
			set	{ if(!clsAppGlobals.RunMode){bDirty=value;}}
		}
		#endregion Methods

		#endregion IProperty

		#region IMethod Interface
		int IPerformer.getMethodCount()
		{
			return MethodCount;
		}

		void IPerformer.OnSetMethodParameter(clsMethod Method)
		{
		}
		DialogResult IPerformer.SetActionParameters(clsMethod Method, clsAction objAct)
		{
			return	DialogResult.Cancel;
		}

		void IPerformer.DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
		}

		clsMethod IPerformer.getMethod(int index)
		{
			if(index >=0 && index<MethodCount){
				objMethods[index].owner=this;
				for(int i=0;i<objMethods[index].ParamCount;i++){
					objMethods[index].getParameterType(i).SetOwner(this);
				}
				objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod,(ushort)index),
					clsAppGlobals.objUIText.GetText(objUIMethodDesc,(ushort)index));
				return objMethods[index];
			}
			return null;
		}

		#endregion

		#region IEvents Interface
		private clsEPMenuItem getMenuItemByID(int id, ref int level, ref int idx, clsEPMenuItem[] items)
		{
			level++;
			clsEPMenuItem obj=null;
			if(items!=null)
			{
				for(int i=0;i<items.Length;i++)
				{
					idx++;
					if(id==items[i].ID)
					{
						obj=items[i];
						obj.index=idx;
						obj.level=level;
						break;
					}
					if(items[i].SubMenuItemCount>0)
					{
						obj=getMenuItemByID(id,ref level, ref idx, items[i].SubItems);
						if(obj!=null)
						{
							break;
						}
					}
				}
			}
			level--;
			return obj;
		}

		private clsEPMenuItem getMenuItemByID(int id)
		{
			clsEPMenuItem obj=null;
			if(epMenuItems!=null){
			int level=-1, idx=-1;
			obj=getMenuItemByID(id, ref level, ref idx, epMenuItems);
			}
			return obj;
		}

		private clsEPMenuItem getMenuItemByIndex(int index, ref int level, ref int idx, clsEPMenuItem[] items)
		{
			level++;
			clsEPMenuItem obj=null;
			if(items!=null)
			{
				for(int i=0;i<items.Length;i++)
				{
					idx++;
					if(idx==index)
					{
						obj=items[i];
						obj.index=idx;
						obj.level=level;
						break;
					}
					if(items[i].SubMenuItemCount>0)
					{
						obj=getMenuItemByIndex(index,ref level, ref idx, items[i].SubItems);
						if(obj!=null)
						{
							break;
						}
					}
				}
			}
			level--;
			return obj;
		}

		private clsEPMenuItem getMenuItemByIndex(int index)
		{
			clsEPMenuItem obj=null;
			if(epMenuItems!=null){
			int level=-1, idx=-1;
			obj=getMenuItemByIndex(index, ref level, ref idx, epMenuItems);
			}
			return obj;
		}

		string IPerformer.getEventNameByID(int eventID)
		{
			string txt="";
			clsEPMenuItem item=getMenuItemByID(eventID);
			if(item!=null)
			{
				for(int i=0; i<item.level; i++){
					txt+="  ";
				}
				txt+=item.Caption;
			}
			return txt;
		}

		string IPerformer.getEventDescByID(int eventID)
		{
			string txt="";
			clsEPMenuItem item=getMenuItemByID(eventID);
			if(item!=null)
			{
				for(int i=0; i<item.level; i++){
					txt+="  ";
				}
				txt+=item.Description;
			}
			return txt;
		}

		private void countItems(ref int count, clsEPMenuItem[] items)
		{
			if(items!=null)
			{
				count+=items.Length;
				for(int i=0; i<items.Length; i++){
					countItems(ref count, items[i].SubItems);
				}
			}
		}

		int IPerformer.getEventCount()
		{
			int count=0;
			return count;
		}

		IEvent IPerformer.getEventByIndex(int index)
		{
			clsEPMenuItem item=getMenuItemByIndex(index);
			if(item!=null){
				return item.EventObject;
			}
			return null;
		}

		IEvent IPerformer.getEventByID(int eventID)
		{
			clsEPMenuItem item=getMenuItemByID(eventID);
			if(item!=null){
				return item.EventObject;
			}
			return null;
		}
		#endregion

		#region IMenu Interface
		public event EventHandler OnMenuChange;

		private Menu	menu=null;
		public Menu CreateMenus(MenuType type)
		{
			menu=null;
			if(this.SubMenuItemCount>0)
			{
				if(type==MenuType.ContextMenu){
					menu=new ContextMenu();
				}
				else{
					menu=new MainMenu();
				}

				for(int i=0;i<epMenuItems.Length;i++){
					epMenuItems[i].CreateMenus(menu.MenuItems);
				}
			}
			return menu;
		}

		protected IPerformer parent=null;
		public IPerformer ParentPerformer
		{
			set{parent=value;}
			get{return parent;}
		}

		public int SubMenuItemCount
		{
			get{
				if(epMenuItems==null){return 0;}
				return epMenuItems.Length;
			}
		}
		private void getMaxID(ref int maxID, clsEPMenuItem[] items)
		{
			if(items!=null)
			{
				for(int i=0;i<items.Length;i++)
				{
					if(items[i].ID>=maxID)
					{
						maxID=items[i].ID+1;
					}

					getMaxID(ref maxID,items[i].SubItems);
				}
			}
		}
		private int getNewID()
		{
			int maxID=1;
			getMaxID(ref maxID, epMenuItems);
			return maxID;
		}
		public void DeleteItem( clsEPMenuItem item )
		{
			if(this.epMenuItems!=null)
			{
				for(int i=0;i<epMenuItems.Length;i++)
				{
					if(epMenuItems[i].ID==item.ID)
					{
						if(epMenuItems.Length<=1)
						{
							epMenuItems=null;
							return;
						}
						clsEPMenuItem[] newItems=new clsEPMenuItem[epMenuItems.Length-1];
						int	idx=0;
						for(int j=0;j<epMenuItems.Length;j++)
						{
							if(j!=i)
							{
								newItems[idx]=epMenuItems[j];
								idx++;
							}
						}
						epMenuItems=newItems;
						return;
					}
				}
			}
		}
		public clsEPMenuItem AddNewItem(clsEPMenuItem parent, string name)
		{
			int newItemID=getNewID();
			clsEPMenuItem newItem=new clsEPMenuItem(newItemID, nParentID, this);
			newItem.Caption=name;
			newItem.SetName(name);
			if(parent==null)
			{
				int idx=0;
				if(epMenuItems==null)
				{
					epMenuItems=new clsEPMenuItem[1];
				}
				else
				{
					idx=epMenuItems.Length;
					clsEPMenuItem[] newItems=new clsEPMenuItem[idx+1];
					for(int i=0;i<idx;i++)
					{
						newItems[i]=epMenuItems[i];
					}
					this.epMenuItems=newItems;
				}
				epMenuItems[idx]=newItem;
			}
			else
			{
				parent.AddSubItem(newItem);
			}
			return newItem;
		}
		#endregion

		#region IResource Interface
		public IUIText[] GetUITexts()
		{
			IUIText[] texts=new IUIText[7];
			texts[0]=objUIType;
			texts[1]=objUIProperty;
			texts[2]=objUIPropertyDesc;
			texts[3]=objUIEvent;
			texts[4]=objUIEventDesc;
			texts[5]=objUIMethod;
			texts[6]=objUIMethodDesc;
			return texts;

		}
		#endregion
		#region IPerformerParent Interface
		public int ItemCount
		{
			get{
				if(epMenuItems!=null){
					return epMenuItems.Length;
				}
				return 0;
			}
		}
		public IPerformer Items(int Index, enumChildCreation create)
		{
			if(Index >=0 && Index<ItemCount)
			{
				return epMenuItems[Index];
			}
			return null;
		}
		public void SetChildren(){}
		public IPerformer FindChildByID(int id)
		{
			int count=ItemCount;
			for(int i=0; i<count; i++)
			{
				IPerformer obj=this.Items(i,enumChildCreation.NotCreate);
				if(obj!=null && obj.ID==id)
				{
					return obj;
				}
			}
			return null;
		}
		#endregion


	}
	#endregion

}
