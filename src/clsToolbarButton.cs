using System;
using System.Drawing;
using System.Resources;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// One button of the toolbar performer (clsEPToolbar): a child performer with its own
	/// properties, methods and a Click event. The toolbar fires Click in run mode and calls
	/// OnDesignSelect in design mode. Its event ID is 2000 + ID, the number the toolbar maps
	/// back to this button.
	/// </summary>
	[Serializable]
	public class clsToolbarButton : ToolBarButton, IPerformer, Iepid, IProperties, ISerializable
	{
		#region Definitions
		private const short VERSION = 1;
		private const ushort CatID = 22;
		private const int IDE_ClickBase = 2000;
		private const short ID_Name = 0;
		private const short ID_Text = 1;
		private const short ID_ToolTip = 2;
		private const short ID_ImageIndex = 3;
		private const short ID_Style = 4;
		private const short ID_Enabled = 5;
		private const short ID_Visible = 6;
		private const short ID_Pushed = 7;
		private const short ID_PartialPush = 8;
		private const short ID_DropDownMenu = 9;
		private const short PropertyCount = 10;
		private const int IDM_SetProp = 0;
		private const int IDM_Show = 1;
		private const int IDM_Hide = 2;
		private const int IDM_Enable = 3;
		private const int IDM_Disable = 4;
		private const int MethodCount = 5;
		private const short eventCount = 1;
		private static string TYPENAME = "ToolbarButton";
		private static string sDesc = "A button of a toolbar. Assign actions to its Click event.";
		private static Image DefImg;
		private static string[] PROPNames = new string[PropertyCount];
		private static string[] PROPDescs = new string[PropertyCount];
		private static clsMethod[] objMethods = new clsMethod[MethodCount];
		private static clsUIMessages objUIType;
		private static clsUIMessages objUIProperty;
		private static clsUIMessages objUIPropertyDesc;
		private static clsUIMessages objUIEvent;
		private static clsUIMessages objUIEventDesc;
		private static clsUIMessages objUIMethod;
		private static clsUIMessages objUIMethodDesc;

		static clsToolbarButton()
		{
			ResourceManager resmgr = new ResourceManager(typeof(FRMRES));
			DefImg = (Bitmap)resmgr.GetObject("picToolbar.Image");

			PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "Button name";
			PROPNames[ID_Text] = "Text";
			PROPDescs[ID_Text] = "The text shown on the button";
			PROPNames[ID_ToolTip] = "ToolTipText";
			PROPDescs[ID_ToolTip] = "The text shown as a ToolTip for the button";
			PROPNames[ID_ImageIndex] = "ImageIndex";
			PROPDescs[ID_ImageIndex] = "The index of the image of the toolbar's Images shown on the button";
			PROPNames[ID_Style] = "Style";
			PROPDescs[ID_Style] = "The style of the button";
			PROPNames[ID_Enabled] = "Enabled";
			PROPDescs[ID_Enabled] = "Indicates whether it is enabled.";
			PROPNames[ID_Visible] = "Visible";
			PROPDescs[ID_Visible] = "Determines whether it is visible or hidden";
			PROPNames[ID_Pushed] = "Pushed";
			PROPDescs[ID_Pushed] = "Indicates whether a toggle-style button is pushed in";
			PROPNames[ID_PartialPush] = "PartialPush";
			PROPDescs[ID_PartialPush] = "Indicates whether a toggle-style button is partially pushed";
			PROPNames[ID_DropDownMenu] = "DropDownMenu";
			PROPDescs[ID_DropDownMenu] = "The menu shown by a drop-down style button";

			objMethods[IDM_SetProp] = new clsMethodSetProp("Set property", "Change the property of this object", IDM_SetProp, 2);
			objMethods[IDM_SetProp].setParamDesc(0, "Property", "The property to change");
			clsPropPerformerPropDesc PDesc = new clsPropPerformerPropDesc();
			PDesc.bRestrictToOwner = true;
			PDesc.nAttributes = 2;
			PDesc.bAllowInPlaceEdit = false;
			objMethods[IDM_SetProp].setParameterType(0, PDesc);
			objMethods[IDM_SetProp].setParamDesc(1, "Value", "The value to set the property to");
			objMethods[IDM_SetProp].setParameterType(1, new clsPropertyDesc());
			objMethods[IDM_Show] = new clsMethod("Show", "Make the button visible.", IDM_Show, 0);
			objMethods[IDM_Hide] = new clsMethod("Hide", "Make the button invisible.", IDM_Hide, 0);
			objMethods[IDM_Enable] = new clsMethod("Enable", "Enable the button.", IDM_Enable, 0);
			objMethods[IDM_Disable] = new clsMethod("Disable", "Disable the button.", IDM_Disable, 0);

			// The toolbar's texts use subsets 0 to 480 of CatID; the button's follow from 560.
			objUIType = new clsUIMessages(2, CatID, TYPENAME, 560, TYPENAME);
			objUIType.SetDefault(0, TYPENAME);
			objUIType.SetDefault(1, sDesc);
			objUIProperty = new clsUIMessages(PropertyCount, CatID, TYPENAME, 600, "Properties");
			objUIPropertyDesc = new clsUIMessages(PropertyCount, CatID, TYPENAME, 640, "Property descriptions");
			for(ushort k=0; k<PropertyCount; k++)
			{
				objUIProperty.SetDefault(k, PROPNames[k]);
				objUIPropertyDesc.SetDefault(k, PROPDescs[k]);
			}
			objUIEvent = new clsUIMessages(eventCount, CatID, TYPENAME, 680, "Events");
			objUIEventDesc = new clsUIMessages(eventCount, CatID, TYPENAME, 720, "Event descriptions");
			objUIEvent.SetDefault(0, "Click");
			objUIEventDesc.SetDefault(0, "Occurs when the button is clicked.");
			objUIMethod = new clsUIMessages(MethodCount, CatID, TYPENAME, 760, "Method");
			objUIMethodDesc = new clsUIMessages(MethodCount, CatID, TYPENAME, 800, "Method descriptions");
			for(ushort k=0; k<MethodCount; k++)
			{
				objUIMethod.SetDefault(k, objMethods[k].MethodName);
				objUIMethodDesc.SetDefault(k, objMethods[k].MethodDesc);
			}
		}
		#endregion
		#region Internal Data
		private int nParentID = 0;
		private int nID = 0;
		private bool bDirty = false;
		private Image instImg = null;
		private IEPUIDesigner grpOwner = null;
		private clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];
		private clsEPEvent eClick = new clsEPEvent(IDE_ClickBase);
		/// <summary>
		/// Called with this button when it is clicked in design mode.
		/// </summary>
		public EventHandler OnDesignSelect = null;
		/// <summary>
		/// The clsPropToolbarButtons that holds this button; its owner is the toolbar.
		/// </summary>
		public object owner = null;
		#endregion

		public clsToolbarButton()
		{
			propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false, "");
			propDescs[ID_Name].bRuntimeReadOnly = true;
			propDescs[ID_Name].nAttributes = 1;
			propDescs[ID_Text] = new clsPropertyDesc(ID_Text, false, "");
			propDescs[ID_ToolTip] = new clsPropertyDesc(ID_ToolTip, false, "");
			clsPropImageIndexDesc img = new clsPropImageIndexDesc(ID_ImageIndex, false, -1);
			img.OnImgSelect = new EventHandler(onImgSelect);
			propDescs[ID_ImageIndex] = img;
			propDescs[ID_Style] = new clsPropToolBarButtonStyleDesc(ID_Style, false, ToolBarButtonStyle.PushButton);
			propDescs[ID_Enabled] = new clsPropBoolDesc(ID_Enabled, false, true);
			propDescs[ID_Visible] = new clsPropBoolDesc(ID_Visible, false, true);
			propDescs[ID_Pushed] = new clsPropBoolDesc(ID_Pushed, false, false);
			propDescs[ID_PartialPush] = new clsPropBoolDesc(ID_PartialPush, false, false);
			propDescs[ID_DropDownMenu] = new clsPropMenuPerformerDesc(ID_DropDownMenu, false, null);
			clsProperty.AssignOwner(this);
		}
		/// <summary>
		/// The ImageIndex editor picks from and edits the toolbar's Images list.
		/// </summary>
		public void SetImageFiles(clsPropFileList files)
		{
			((clsPropImageIndexDesc)propDescs[ID_ImageIndex]).imageList = files;
		}
		/// <summary>
		/// The toolbar: the ToolBar the button is on, else the owner of the holding property.
		/// </summary>
		private IPerformer getToolbar()
		{
			IPerformer tb = Parent as IPerformer;
			if(tb == null && owner is clsProperty)
				tb = ((clsProperty)owner).owner;
			return tb;
		}
		/// <summary>
		/// The image dialog may have changed the toolbar's Images, so its image list is rebuilt.
		/// </summary>
		private void onImgSelect(object sender, EventArgs e)
		{
			IPerformer tb = getToolbar();
			if(tb != null)
			{
				bool bReload = false;
				tb.OnPropertyChange(clsEPToolbar.ID_Images, null, ref bReload);
			}
		}
		#region ISerializable Members
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			clsPerformerSerializer serializer = new clsPerformerSerializer(this);
			serializer.Save(info, context);
		}
		protected clsToolbarButton(SerializationInfo info, StreamingContext context) : this()
		{
			clsPerformerSerializer serializer = new clsPerformerSerializer(this);
			serializer.Load(info, context);
		}
		#endregion
		#region IPerformer Members
		short IPerformer.Version
		{
			get { return VERSION; }
		}
		/// <summary>
		/// The page of the toolbar when the toolbar is known.
		/// </summary>
		int IPerformer.ParentID
		{
			get
			{
				IPerformer tb = getToolbar();
				return tb == null ? nParentID : tb.ParentID;
			}
			set { nParentID = value; }
		}
		void IPerformer.OnLanguageChange()
		{
			bool bReload = false;
			((IProperties)this).OnPropertyChange(ID_Text, null, ref bReload);
			((IProperties)this).OnPropertyChange(ID_ToolTip, null, ref bReload);
		}
		/// <summary>
		/// A new button takes the text its list gave it and a name from its ID.
		/// </summary>
		void IPerformer.setDefault()
		{
			propDescs[ID_Name].objProperty.setProperty(TYPENAME + nID.ToString());
			propDescs[ID_Text].objProperty.setProperty(Text);
			((IPerformer)this).OnDeserialize();
		}
		/// <summary>
		/// Applies every stored property except Name to the button.
		/// </summary>
		void IPerformer.OnDeserialize()
		{
			bool bReload = false;
			for(int i=1; i<PropertyCount; i++)
				((IProperties)this).OnPropertyChange(i, null, ref bReload);
		}
		void IPerformer.setRunData(string dataName, object data)
		{
		}
		object IPerformer.getRunData(string dataName)
		{
			return null;
		}
		void IPerformer.OnModeChange(bool bRun)
		{
		}
		void IPerformer.OnClosing()
		{
		}
		void IPerformer.OnRebindData()
		{
		}
		IEPUIDesigner IPerformer.GroupOwner
		{
			get { return grpOwner; }
			set { grpOwner = value; }
		}
		int IPerformer.getMethodCount()
		{
			return MethodCount;
		}
		/// <summary>
		/// The method objects are shared by all buttons, so owner and texts are set on each call.
		/// </summary>
		clsMethod IPerformer.getMethod(int index)
		{
			if(index >= 0 && index < MethodCount)
			{
				objMethods[index].owner = this;
				for(int i=0; i<objMethods[index].ParamCount; i++)
					objMethods[index].getParameterType(i).SetOwner(this);
				objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)index), clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)index));
				return objMethods[index];
			}
			return null;
		}
		DialogResult IPerformer.SetActionParameters(clsMethod Method, clsAction objAct)
		{
			return DialogResult.Ignore;
		}
		void IPerformer.OnSetMethodParameter(clsMethod Method)
		{
		}
		void IPerformer.DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
			try
			{
				IProperties p = this;
				switch(objAction.nMethodID)
				{
					case IDM_SetProp:
					{
						clsPropPerformerProp Prop = objAction.methodParams[0] as clsPropPerformerProp;
						clsPerformerProp pp = objAction.methodParams[0].getValue() as clsPerformerProp;
						if(pp != null && Prop != null)
							p.setProperty(pp.PropertyID, pp.AdditionalID, objAction.methodParams[1].getCoreValue(pp.AdditionalID));
					}
						break;
					case IDM_Show:
						p.setProperty(ID_Visible, null, true);
						break;
					case IDM_Hide:
						p.setProperty(ID_Visible, null, false);
						break;
					case IDM_Enable:
						p.setProperty(ID_Enabled, null, true);
						break;
					case IDM_Disable:
						p.setProperty(ID_Enabled, null, false);
						break;
				}
			}
			catch(Exception exc)
			{
				clsAppGlobals.NotifyException(this, exc);
			}
		}
		int IPerformer.getEventCount()
		{
			return eventCount;
		}
		IEvent IPerformer.getEventByIndex(int index)
		{
			if(index == 0)
				return eClick;
			return null;
		}
		IEvent IPerformer.getEventByID(int eventID)
		{
			if(eventID == IDE_ClickBase + nID)
				return eClick;
			return null;
		}
		string IPerformer.getEventNameByID(int eventID)
		{
			if(eventID == IDE_ClickBase + nID)
				return clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)0);
			return "";
		}
		string IPerformer.getEventDescByID(int eventID)
		{
			if(eventID == IDE_ClickBase + nID)
				return clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)0);
			return "";
		}
		string IPerformer.DistributionFiles()
		{
			return "";
		}
		#endregion
		#region Iepid Members
		string Iepid.StaticTypeName
		{
			get { return clsAppGlobals.objUIText.GetText(objUIType, (ushort)0); }
			set { TYPENAME = value; }
		}
		string Iepid.StaticCategory
		{
			get { return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, (ushort)0); }
		}
		string Iepid.StaticParentCategory
		{
			get { return ""; }
		}
		string Iepid.StaticDescription
		{
			get { return clsAppGlobals.objUIText.GetText(objUIType, (ushort)1); }
			set { sDesc = value; }
		}
		Image Iepid.ImageIcon
		{
			get { return (instImg == null) ? DefImg : instImg; }
			set { instImg = value; }
		}
		string Iepid.InstanceName
		{
			get { return clsProperty.ToString(propDescs[ID_Name].objProperty.getCoreValue()); }
			set
			{
				propDescs[ID_Name].objProperty.setProperty(value);
				((IProperties)this).Changed = true;
			}
		}
		/// <summary>
		/// Setting the ID moves the Click event to 2000 + ID.
		/// </summary>
		int Iepid.ID
		{
			get { return nID; }
			set
			{
				nID = value;
				eClick.getBaseEvent().ChangeID(IDE_ClickBase + nID);
			}
		}
		#endregion
		#region IProperties Members
		/// <summary>
		/// A change also marks the toolbar changed, since the page saves what its controls report.
		/// </summary>
		bool IProperties.Changed
		{
			get { return bDirty; }
			set
			{
				if(clsAppGlobals.RunMode)
					return;
				bDirty = value;
				IPerformer tb = getToolbar();
				if(value && tb != null)
					tb.Changed = true;
			}
		}
		int IProperties.Count
		{
			get { return PropertyCount; }
		}
		string IProperties.GetPropertyName(int index)
		{
			if(index >= 0 && index < PropertyCount)
				return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
			return "";
		}
		string IProperties.GetPropertyDesc(int index)
		{
			if(index >= 0 && index < PropertyCount)
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
			return "";
		}
		clsPropertyDesc IProperties.this[int index]
		{
			get
			{
				if(index >= 0 && index < PropertyCount)
					return propDescs[index];
				return null;
			}
		}
		clsPropertyDesc IProperties.GetDescObject(int index)
		{
			return ((IProperties)this)[index];
		}
		/// <summary>
		/// Applies the stored value of one property to the button; errors are reported, not thrown.
		/// </summary>
		void IProperties.OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			if(index < 0 || index >= PropertyCount)
				return;
			try
			{
				object val = propDescs[index].objProperty.getCoreValue();
				switch(index)
				{
					case ID_Text:
						Text = clsProperty.ToString(val);
						break;
					case ID_ToolTip:
						ToolTipText = clsProperty.ToString(val);
						break;
					case ID_ImageIndex:
						ImageIndex = clsProperty.ToInt(val);
						break;
					case ID_Style:
						Style = clsPropToolBarButtonStyle.ToToolBarButtonStyle(val);
						break;
					case ID_Enabled:
						Enabled = clsProperty.ToBool(val);
						break;
					case ID_Visible:
						Visible = clsProperty.ToBool(val);
						break;
					case ID_Pushed:
						Pushed = clsProperty.ToBool(val);
						break;
					case ID_PartialPush:
						PartialPush = clsProperty.ToBool(val);
						break;
					case ID_DropDownMenu:
					{
						clsPropPerformer objPerf = propDescs[ID_DropDownMenu].objProperty as clsPropPerformer;
						IMenu objIMenu = objPerf == null ? null : objPerf.Performer as IMenu;
						// Mono's ToolBarButton refuses null, so a button without a menu keeps none.
						Menu m = objIMenu == null ? null : objIMenu.CreateMenus(MenuType.ContextMenu);
						if(m != null)
							DropDownMenu = m;
					}
						break;
				}
				((IProperties)this).Changed = true;
			}
			catch(Exception exc)
			{
				clsAppGlobals.NotifyException(this, exc);
			}
		}
		/// <summary>
		/// OnPropertyChange runs only when the descriptor accepts the value.
		/// </summary>
		void IProperties.setProperty(int index, object key, object oValue)
		{
			if(index >= 0 && index < PropertyCount && propDescs[index].objProperty.setProperty(key, oValue))
			{
				bool bReload = false;
				((IProperties)this).OnPropertyChange(index, oValue, ref bReload);
			}
		}
		object IProperties.getProperty(int index, object key)
		{
			clsPropertyDesc desc = ((IProperties)this)[index];
			if(desc != null && desc.objProperty != null)
				return desc.objProperty.getCoreValue(key);
			return null;
		}
		#endregion
	}
}
