/*
 * Collects distinct filter strings at runtime and exposes them as one expression, each wrapped in
 * parentheses and joined by AND or OR according to the LogicAND property. Runtime actions arrive
 * through DO, which dispatches on the method ID to set-property, clear, add or remove. The static
 * constructor loads the icon, the property names, the method definitions and the UI text tables
 * once for the type. Each instance builds its own property descriptors in Init. The Filters and
 * Count values are recomputed from the filter array whenever they are read through the indexer.
 * Serialization is delegated to clsPerformerSerializer.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.Serialization;

namespace CyvoLix {
	/// <summary>
	/// This performer is used to build up filters, typically to be assigned to other data performers
	/// for doing data filtering.
	/// </summary>
	[SerializableAttribute()]
	public class EPQueryFilter:IPerformer,Iepid,IProperties,ISerializable,IUIResource{
		private const short VERSION=2;//for serialization/deserialization
		/// <summary>
		/// These IDs index objMethods and are matched against objAction.nMethodID in DO;
		/// MethodCount sizes the method array and the method UI tables.
		/// </summary>
		private const int IDM_SetProp=0;
		private const int IDM_Clear=1;
		private const int IDM_Add=2;
		private const int IDM_Del=3;
		private const int MethodCount=4;
		/// <summary>
		/// These IDs index propDescs, PROPNames and PROPDescs; OnDeserialize loops from 1 up to but
		/// not including ID_Count, so it touches only ID_AND and ID_Filters.
		/// </summary>
		private const short ID_Name=0;
		private const short ID_AND=1;
		private const short ID_Filters=2;
		private const short ID_Count=3;
		private const short PropertyCount=4;
		/// <summary>
		/// Passed as the category to every clsUIMessages table built in InitUIRes.
		/// </summary>
		private const ushort CatID=76;

		private static string TYPENAME="QueryFilter";
		private static string sDesc="This performer can be used to create filters for database queries. Filters form the WHERE clause of a "
		+"SQL SELECT statement. You may use methods Clear/AddFilter to form filters at runtime according to the user choices. "
		+"Filters property is the filters constructed. You may assign Filters property to DataTable or DataQuery via those performers' "
		+"AddFilterAsAND/AddFilterAsOR methods.";

		/// <summary>
		/// With zero events, all event arrays are empty, so every event lookup returns null or "".
		/// </summary>
		private static short eventCount=0;
		private static string[] EventNames=new string[eventCount];
		private static string[] EventDescs=new string[eventCount];

		/// <summary>
		/// Shared by all instances; getMethod re-binds an entry's owner to the calling instance
		/// each time it is fetched.
		/// </summary>
		private static clsMethod[] objMethods=new clsMethod[MethodCount];
		private static string[] PROPNames=new string[PropertyCount];
		private static string[] PROPDescs=new string[PropertyCount];
		private static System.Drawing.Image DefImg;
		private static clsUIMessages objUIType;
		private static clsUIMessages objUIProperty, objUIPropertyDesc;
		private static clsUIMessages objUIEvent, objUIEventDesc;
		private static clsUIMessages objUIMethod, objUIMethodDesc;

		/// <summary>
		/// A null filter array counts as zero filters.
		/// </summary>
		protected int FilterCount
		{ get{ return (null==filters)?0:filters.Length; } }
		protected string Filters
		{
			// Example: with filters {"a=1","b=2"} and LogicAND true, this returns "(a=1) AND
			// (b=2)"; with no filters it returns "".
			get{
				int n=FilterCount;
				if(n>0){
					string s="("+filters[0]+")";
					// LogicAND is read on every call, so changing it affects the next read without
					// rebuilding anything.
					bool AND=clsProperty.ToBool((propDescs[ID_AND].objProperty.getCoreValue()));
					string separator=AND?" AND ":" OR ";
					for(int i=1;i<n;i++){
						s+=separator;
						s+="("+filters[i]+")";
					}
					return s;
				}else{
					return "";
				}
			}
		}
		/// <summary>
		/// Null is the empty state, and FilterCount and Filters both treat it that way.
		/// </summary>
		protected void clear()
		{ filters=null; }
		/// <summary>
		/// Removes the first case-insensitive match and keeps the order of the others. Example:
		/// {"A","B","C"} with "b" matches at i=1 and becomes {"A","C"}. Removing the last remaining
		/// filter sets the array back to null. No match leaves the array unchanged.
		/// </summary>
		protected void delFilter(string sFilter)
		{
			int n=FilterCount;
			if(n>0){
				string sf=sFilter.ToUpper();
				for(int i=0;i<n;i++){
					if(sf==filters[i].ToUpper()){
						if(n==1)
						{
							filters=null;
							return;
						}else{
							// The new array is one shorter; entries after i shift down by one.
							string[] filter=new string[n-1];
							for(int k=0;k<n;k++){
								if(k<i)
								{ filter[k]=filters[k]; }
								else if(k>i)
								{ filter[k-1]=filters[k]; }
							}
							filters=filter;
							return;
						}
					}
				}
			}
		}
		/// <summary>
		/// An empty string is ignored, and a filter that equals an existing one without regard to
		/// case is not added. Otherwise the filter is appended at the end. Example: {"x=1"} plus
		/// "X=1" stays unchanged, while {"x=1"} plus "y=2" becomes {"x=1","y=2"}.
		/// </summary>
		protected void addFilter(string sFilter)
		{
			if(sFilter.Length>0){
				int n;
				if(null==filters){
					n=0;
					// On the first add, n stays 0, so the filter lands in slot 0.
					filters=new string[1];
				}else{
					string sf=sFilter.ToUpper();
					// n starts as the old length, which is the index of the free last slot in the
					// larger array.
					n=filters.Length;
					string[] filter=new string[n+1];
					for(int i=0;i<n;i++){
						if(sf==filters[i].ToUpper())
						{
							// -1 marks a duplicate for the two checks below.
							n=-1;
							break;
						}
						filter[i]=filters[i];
					}
					// On a duplicate, the partly copied array is discarded and the filters stay as
					// they were.
					if(n>=0){ filters=filter; }
				}
				if(n>=0)
				{ filters[n]=sFilter; }
			}
		}

		/// <summary>
		/// Null means no filters.
		/// </summary>
		private string[] filters=null;

		private int nParentID=0;
		private System.Drawing.Image instImg=null;
		private int nID=0;
		private IEvent[] EPevents=new IEvent[eventCount];
		private IEPUIDesigner grpOwner=null;
		private bool bDirty=false;
		/// <summary>
		/// Filled by initPropertyTypes in Init, which has to run before any property access.
		/// </summary>
		private clsPropertyDesc[] propDescs=new clsPropertyDesc[PropertyCount];

		/// <summary>
		/// Constructor
		/// </summary>
		public EPQueryFilter(){
			Init();
		}
		/// <summary>
		/// Runs once per type. initPropertyNames and initMethodEventNames must run before
		/// InitUIRes, because it reads PROPNames and objMethods to fill in default texts.
		/// </summary>
		static EPQueryFilter(){
			System.Resources.ResourceManager res=new System.Resources.ResourceManager(typeof(CyvoLix.FRMRES));
			DefImg=(System.Drawing.Image)(res.GetObject("picQryFilter.Image"));
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}
		/// <summary>
		/// Both the public and the deserializing constructors call this, so the descriptors exist
		/// before any load or access.
		/// </summary>
		private void Init(){
			initPropertyTypes();
			initEvents();
		}
		private static void initMethodEventNames(){
			// SetProp takes two parameters: a property picker limited to this owner's properties,
			// and the value to assign.
			objMethods[IDM_SetProp]=new clsMethodSetProp("Set property","Change the property of this object",IDM_SetProp,2);
				objMethods[IDM_SetProp].setParamDesc(0,"Property","The property to change");
					clsPropPerformerPropDesc ppd=new clsPropPerformerPropDesc();
					ppd.bRestrictToOwner=true;
					ppd.nAttributes=2;
					ppd.bAllowInPlaceEdit=false;
				objMethods[IDM_SetProp].setParameterType(0,ppd);
				objMethods[IDM_SetProp].setParamDesc(1,"Value","The value to set the property to");
				objMethods[IDM_SetProp].setParameterType(1,new clsPropertyDesc());
			objMethods[IDM_Clear]=new clsMethod("Clear","Remove all filters",IDM_Clear,0);
			objMethods[IDM_Add]=new clsMethod("AddFilter","Add a filter",IDM_Add,1);
				objMethods[IDM_Add].setParamDesc(0,"Filter","The new filter to be added.");
				// AddFilter and RemoveFilter each take one string parameter, which DO converts
				// with clsProperty.ToString.
				objMethods[IDM_Add].setParameterType(0,new clsPropertyDesc(0,false,""));
			objMethods[IDM_Del]=new clsMethod("RemoveFilter","Remove a filter",IDM_Del,1);
				objMethods[IDM_Del].setParamDesc(0,"Filter","The filter to be removed.");
				objMethods[IDM_Del].setParameterType(0,new clsPropertyDesc(0,false,""));
		}
		/// <summary>
		/// With no events defined, this always returns -1, so the ID-based event lookups return
		/// null or "".
		/// </summary>
		public static int EventIDtoIndex(int ID){
			int idx=-1;
			return idx;
		}
		private void initEvents(){
		}
		public void SetEventObject(int index,IEvent ev){
			// With eventCount at 0, the range check never passes and nothing is stored.
			if(index>=0&&index<eventCount){ EPevents[index]=ev; }
		}

/////////////IPerformer/////////////
		public short Version{ get{return VERSION;} }
		public int ParentID{
			get{return nParentID;}
			set{ nParentID=value; }
		}
		public void OnLanguageChange(){}
		public void setDefault()
		{
			string s=((Iepid)this).InstanceName;
			propDescs[ID_Name].objProperty.setProperty(s);
		}
		/// <summary>
		/// Calls OnPropertyChange for LogicAND and Filters, which only marks the object dirty; any
		/// exception is swallowed.
		/// </summary>
		public void OnDeserialize(){
			try{
				bool reload=false;
				for(short i=1;i<ID_Count;i++)
				{ ((IProperties)this).OnPropertyChange(i,null,ref reload); }
			}catch{}
		}
		public void setRunData(string dataName,object data){}
		public object getRunData(string dataName){ return null; }
		public void OnModeChange(bool bRun){}
		public void OnClosing(){}
		public void OnRebindData(){}
		public IEPUIDesigner GroupOwner
		{
			get{ return grpOwner; }
			set{ grpOwner=value; }
		}
		public int getMethodCount(){ return MethodCount; }
		/// <summary>
		/// Binds the shared method and its parameter types to this instance and refreshes the
		/// localized name and description before returning it; an out-of-range index gives null.
		/// </summary>
		public clsMethod getMethod(int index)
		{
			if(index>=0 && index<MethodCount)
			{
				objMethods[index].owner=this;
				for(int i=0;i<objMethods[index].ParamCount; i++)
				{ objMethods[index].getParameterType(i).SetOwner(this); }
				objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod,(ushort)index),
					clsAppGlobals.objUIText.GetText(objUIMethodDesc,(ushort)index));
				return objMethods[index];
			}
			else
				return null;
		}

		public DialogResult SetActionParameters(clsMethod Method,clsAction objAct)
		{ return DialogResult.Retry; }

		public void OnSetMethodParameter(clsMethod Method){}
		/// <summary>
		/// Any exception raised by an action goes to clsAppGlobals.NotifyException instead of
		/// propagating to the runtime engine.
		/// </summary>
		public void DO(clsAction objAction,object sender,EPSTDEventArgs e)
		{
			//called by runtime engine to perform actions
			try{
				switch(objAction.nMethodID)
				{
					case IDM_SetProp:
						{
							// Only acts when parameter 0 is a clsPropPerformerProp whose value is
							// a clsPerformerProp; otherwise the action does nothing.
							clsPropPerformerProp set=objAction.methodParams[0] as clsPropPerformerProp;
							clsPerformerProp obj=objAction.methodParams[0].getValue() as clsPerformerProp;
							if(obj!=null && set!=null)
							{
								((IProperties)this).setProperty(obj.PropertyID,obj.AdditionalID,
									objAction.methodParams[1].getCoreValue(obj.AdditionalID));
							}
						}
						break;
					case IDM_Clear:
						clear();
						break;
					case IDM_Add:
						{
							string sf=clsProperty.ToString(objAction.methodParams[0].getCoreValue());
							addFilter(sf);
						}
						break;
					case IDM_Del:
						{
							string sf=clsProperty.ToString(objAction.methodParams[0].getCoreValue());
							delFilter(sf);
						}
						break;
					default:
						break;
				}
			}catch(Exception ex){
				clsAppGlobals.NotifyException(this,ex);
			}
		}
		public int getEventCount(){ return eventCount; }
		public IEvent getEventByIndex(int Index)
		{
			if(Index>=0 && Index<EPevents.Length)
			{ return EPevents[Index]; }
			else
				return null;
		}
		public IEvent getEventByID(int eventID)
		{
			int idx=EventIDtoIndex(eventID);
			if(idx>=0 && idx<EPevents.Length)
			{ return EPevents[idx]; }
			else
				return null;
		}
		public string getEventNameByID(int eventID)
		{
			int idx=EventIDtoIndex(eventID);
			if(idx>=0 && idx<EventNames.Length)
			{ return clsAppGlobals.objUIText.GetText(objUIEvent,(ushort)idx); }
			else
				return "";
		}
		public string getEventDescByID(int eventID)
		{
			int idx=EventIDtoIndex(eventID);
			if(idx>=0 && idx<EventDescs.Length)
			{ return clsAppGlobals.objUIText.GetText(objUIEventDesc,(ushort)idx); }
			else
				return "";
		}
		public string StaticTypeName
		{
			// Returns localized text entry 0 of objUIType, whose default InitUIRes set from
			// TYPENAME.
			get{ return clsAppGlobals.objUIText.GetText(objUIType,(ushort)0); }
			set{ TYPENAME=value; }
		}
		public string StaticCategory
		{ get{ return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes,(ushort)clsCtrlTypes.UICats.PERFORMERS); } }
		public string StaticParentCategory
		{ get{ return ""; } }
		public string StaticDescription
		{
			get{ return clsAppGlobals.objUIText.GetText(objUIType,(ushort)1); }
			set{ sDesc=value; }
		}
		public System.Drawing.Image ImageIcon
		{
			get{
				// A per-instance image overrides the shared default icon.
				if(instImg!=null) return instImg;
				return DefImg;
			}
			set{ instImg=value; }
		}
		public string InstanceName
		{
			get{
				// A null Name value is reported as an empty string.
				object o=propDescs[ID_Name].objProperty.getCoreValue();
				if(o==null)
					return ""; 
				return o.ToString(); 
			}
			set{ 
				// Marks the object dirty, which the Changed setter ignores in run mode.
				propDescs[ID_Name].objProperty.setProperty(value);
				((IProperties)this).Changed=true;
			}
		}

/////////////Iepid//////////////
		public int ID{
			get{return nID;}
			set{nID=value; }
		}
/////////////IProperties////////
		private static void initPropertyNames()
		{
			PROPNames[ID_Name]="Name";
			PROPDescs[ID_Name]="The name";
			PROPNames[ID_AND]="LogicAND";
			PROPDescs[ID_AND]="If this property is True then all filters "
				+"form Filters property using logic AND relation. If this property is False "
				+"then logic OR relation will be used when forming Filters property.";
			PROPNames[ID_Filters]="Filters";
			PROPDescs[ID_Filters]="It is the filters formed. You may assign this "
				+"property to performers such as DataTable and DataQuery to do data filtering.";
			PROPNames[ID_Count]="Count";
			PROPDescs[ID_Count]="It indicates the number of filters added to this "
				+"performer.";
		}
		private void initPropertyTypes(){
			propDescs[ID_Name]=new clsPropertyDesc(0,false,"");
			propDescs[ID_Name].bRuntimeReadOnly=true;
			propDescs[ID_Name].nAttributes=1;
			propDescs[ID_AND]=new clsPropBoolDesc(1,false,true);
			// Filters and Count are read-only in both design and run mode; the indexer pushes
			// their current values before each read.
			propDescs[ID_Filters]=new clsPropertyDesc(2,false,"");
			propDescs[ID_Filters].bReadOnly=true;
			propDescs[ID_Filters].bRuntimeReadOnly=true;
			propDescs[ID_Count]=new clsPropertyDesc(ID_Count,false,0);
			propDescs[ID_Count].bRuntimeReadOnly=true;
			propDescs[ID_Count].bReadOnly=true;
			clsProperty.AssignOwner(this);
		}
		/// <summary>
		/// This is the number of properties (4), not the number of filters; FilterCount gives the
		/// filter count.
		/// </summary>
		public int Count
		{ get{ return PropertyCount; } }
		public string GetPropertyName(int index){
			if(index>=0 && index<PROPNames.Length)
			{ return clsAppGlobals.objUIText.GetText(objUIProperty,(ushort)index); }
			else
				return "";
		}
		public string GetPropertyDesc(int index){
			if(index>=0 && index<PROPDescs.Length)
			{ return clsAppGlobals.objUIText.GetText(objUIPropertyDesc,(ushort)index); }
			else
				return "";
		}

		/// <summary>
		/// Refreshes the Filters and Count values from the filter array before returning the
		/// descriptor; an out-of-range index gives null.
		/// </summary>
		public clsPropertyDesc this[int index]{
			get{
				clsPropertyDesc pd=null;
				if(index>=0 && index<propDescs.Length){
					pd=propDescs[index];
					switch(index){
						case ID_Filters:
							pd.objProperty.setProperty(this.Filters);
							break;
						case ID_Count:
							pd.objProperty.setProperty(this.FilterCount);
							break;
						default:
							break;
					}
				}
				return pd;
			}
		}
		/// <summary>
		/// Unlike the indexer, this does not refresh Filters or Count, so those values can be
		/// stale.
		/// </summary>
		public clsPropertyDesc GetDescObject(int index)
		{
			if(propDescs!=null && index>=0 && index<propDescs.Length)
			{ return propDescs[index]; }
			else
				return null;
		}
		/// <summary>
		/// Only marks the object dirty; rawData and bReload are not used.
		/// </summary>
		public void OnPropertyChange(int index,object rawData,ref bool bReload){
			if(index>=0 && index<PropertyCount)
			{
				try{
					Changed=true;
				}catch{}
			}
		}
		public bool Changed{
			get{ return bDirty; }
			// In run mode the write is dropped, so runtime changes never set the dirty flag.
			set{ if(!clsAppGlobals.RunMode)bDirty=value; }
		}
		/// <summary>
		/// Multi-valued properties are set by key. OnPropertyChange runs only when the property
		/// setter reports success, and an out-of-range index is ignored.
		/// </summary>
		public void setProperty(int index,object key,object oValue){
			if(index>=0 && index<propDescs.Length){
				bool ret;
				if(propDescs[index].objProperty.IsMultipleValued())
				{ ret=propDescs[index].objProperty.setProperty(key,oValue); }
				else
				{ ret=propDescs[index].objProperty.setProperty(oValue); }
				if(ret){
					bool bReload=false;
					((IProperties)this).OnPropertyChange(index,oValue,ref bReload);
				}
			}
		}
		public object getProperty(int index,object key){
			// Goes through the indexer, so Filters and Count come back up to date.
			clsPropertyDesc o=((IProperties)this)[index];
			if(o!=null)
			{
				if(o.objProperty.IsMultipleValued())
				{ return o.objProperty.getCoreValue(key); }
				else
				{ return o.objProperty.getCoreValue(); }
			}else
				return null;
		}
/////////////ISerializable/////////
		public void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			clsPerformerSerializer ser=new clsPerformerSerializer(this);
			ser.Save(info,context);
		}
		protected EPQueryFilter(SerializationInfo info, StreamingContext context){
			// Init must come before Load so the property descriptors exist to receive the loaded
			// values.
			Init();
			clsPerformerSerializer ser=new clsPerformerSerializer(this);
			ser.Load(info,context);
			short version=(short)ser.VERSION;
		}
		private static void InitUIRes()
		{
			objUIType=new clsUIMessages(2,CatID,TYPENAME,0, TYPENAME);
			objUIType.SetDefault(0,TYPENAME);
			objUIType.SetDefault(1,sDesc);
			objUIProperty=new clsUIMessages(PropertyCount,CatID,TYPENAME,100, "Properties");
			objUIPropertyDesc=new clsUIMessages(PropertyCount,CatID,TYPENAME,300, "Property descriptions");
			ushort i;
			for(i=0;i<PropertyCount;i++)
			{
				objUIProperty.SetDefault(i,PROPNames[i]);
				objUIPropertyDesc.SetDefault(i,PROPDescs[i]);
			}
			// eventCount is 0, so both event tables are empty and the loop below never runs.
			objUIEvent=new clsUIMessages((ushort)eventCount,CatID,TYPENAME,600, "Events");
			objUIEventDesc=new clsUIMessages((ushort)eventCount,CatID,TYPENAME,800, "Event descriptions");
			for(i=0;i<eventCount;i++)
			{
				objUIEvent.SetDefault(i,EventNames[i]);
				objUIEventDesc.SetDefault(i,EventDescs[i]);
			}
			objUIMethod=new clsUIMessages(MethodCount,CatID,TYPENAME,1000, "Method");
			objUIMethodDesc=new clsUIMessages(MethodCount,CatID,TYPENAME,1200, "Method descriptions");
			for(i=0;i<MethodCount;i++)
			{
				// Depends on objMethods having been filled by initMethodEventNames.
				objUIMethod.SetDefault(i,objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i,objMethods[i].MethodDesc);
			}
		}
		public IUIText[] GetUITexts()
		{
			// Returns the seven text tables in a fixed order: type, properties, property
			// descriptions, events, event descriptions, methods and method descriptions.
			IUIText[] ret=new IUIText[7];
			ret[0]=(IUIText)objUIType;
			ret[1]=(IUIText)objUIProperty;
			ret[2]=(IUIText)objUIPropertyDesc;
			ret[3]=(IUIText)objUIEvent;
			ret[4]=(IUIText)objUIEventDesc;
			ret[5]=(IUIText)objUIMethod;
			ret[6]=(IUIText)objUIMethodDesc;
			return ret;
		}
		public string DistributionFiles()
		{ return ""; }
	}
}
