using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
namespace CyvoLix
{
	/// <summary>
	/// solvaZo control object - Config
	/// </summary>
	[Serializable]
	public partial class EPConfig:IPerformer, Iepid, IProperties, ISerializable, IUIResource
	{
		/// <summary>
		/// Version number.
		/// </summary>
		const short VERSION=1;
		/// <summary>
		/// Method ID. Internal use only.
		/// </summary>
		const int IDE_OnSetting = 100;
		/// <summary>
		/// Method ID. Internal use only.
		/// </summary>
		const int IDM_SetProp=0;
		/// <summary>
		/// Method ID. Internal use only.
		/// </summary>
		const int IDM_AssignActs=1;
		/// <summary>
		/// Method ID. Internal use only.
		/// </summary>
		const int MethodCount=2;
		/// <summary>
		/// Property ID. Internal use only.
		/// </summary>
		const short ID_Name=0;
		/// <summary>
		/// Property ID. Internal use only.
		/// </summary>
		const short ID_Filename=1;
		/// <summary>
		/// Property ID. Internal use only.
		/// </summary>
		const short ID_Session=2;
		/// <summary>
		/// Property ID. Internal use only.
		/// </summary>
		const short ID_Item=3;
		/// <summary>
		/// Property ID. Internal use only.
		/// </summary>
		const short ID_Value=4;
		/// <summary>
		/// Property ID. Internal use only.
		/// </summary>
		const short ID_ValueSize=5;
		/// <summary>
		/// The number of built-in properties. Internal use only.
		/// </summary>
		const short PropertyCount=6;
		/// <summary>
		/// The performer catalog ID as defined in solvaZo .Net Framework.
		/// </summary>
		const ushort CatID=59;
		static string TYPENAME="Config";
		static string sDesc="This performer provides access to a configuration file. A configuration file contains many sections, each section contains many items, each item is a pair of Name and Value. These values can be changed at each computer your application is running on. Each section becomes a property of this performer. Your application uses item names as the keys to access values in a section.";
		private string iniFile=null;
		private string iniSession=null;
		private string iniItem=null;
		private int nParentID=0;
		/// <summary>
		/// Bitmap for the icon of the performer. Internal use only.
		/// </summary>
		static System.Drawing.Image DefImg;
		private System.Drawing.Image instImg=null;
		private int nID=0;
		/// <summary>
		/// The number of events this runtime class supports.
		/// </summary>
		static short eventCount=1;
		/// <summary>
		/// Static fields are set before any instance exists, so eventCount sizes this array at one
		/// slot.
		/// </summary>
		private IEvent[] EPevents=new IEvent[eventCount];
		/// <summary>
		/// Event names.
		/// </summary>
		static string[] EventNames=new string[eventCount];
		/// <summary>
		/// Event descriptions.
		/// </summary>
		static string[] EventDescs=new string[eventCount];
		private clsEPEvent eSetting=new clsEPEvent(IDE_OnSetting);
		private IEPUIDesigner grpOwner=null;
		static clsMethod[] objMethods=new clsMethod[MethodCount];
		private bool bDirty=false;
		/// <summary>
		/// Built-in properties.
		/// </summary>
		private clsPropertyDesc[] propDescs=new clsPropertyDesc[PropertyCount];
		static string[] PROPNames=new string[PropertyCount];
		static string[] PROPDescs=new string[PropertyCount];
		/// <summary>
		/// The structure of user-defined properties.
		/// </summary>
		private PropIniSectDesc[] propSectsDesc=null;
		static clsUIMessages objUIType,objUIProperty,objUIPropertyDesc,objUIEvent,objUIEventDesc,objUIMethod,objUIMethodDesc;
		/// <summary>
		/// UI messages specific to this runtime object.
		/// </summary>
		public static clsUIMessages objMsg;
		/// <summary>
		/// Reads an entry from an ini file
		/// </summary>
		/// <param name="lpAppName"></param>
		/// <param name="lpKeyName"></param>
		/// <param name="lpDefault"></param>
		/// <param name="lpReturnedString"></param>
		/// <param name="nSize"></param>
		/// <param name="lpFileName"></param>
		/// <returns></returns>
		[System.Runtime.InteropServices.DllImport("kernel32.dll")]
		public static extern uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, 
			System.Text.StringBuilder lpReturnedString, uint nSize, string lpFileName);
		/// <summary>
		/// Writes an entry to an ini file
		/// </summary>
		/// <param name="lpAppName"></param>
		/// <param name="lpKeyName"></param>
		/// <param name="lpString"></param>
		/// <param name="lpFileName"></param>
		/// <returns></returns>
		[System.Runtime.InteropServices.DllImport("kernel32.dll")]
		public static extern bool WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, 
			string lpFileName);
		/// <summary>
		/// Retrieves the path fo the window directory
		/// </summary>
		/// <param name="lpBuffer"></param>
		/// <param name="nSize"></param>
		/// <returns></returns>
		[System.Runtime.InteropServices.DllImport("kernel32.dll")]
		public static extern int GetWindowsDirectory(System.Text.StringBuilder lpBuffer,int nSize);
		/// <summary>
		/// Reads section names.
		/// </summary>
		/// <param name="lpAppName"></param>
		/// <param name="lpReturnedString"></param>
		/// <param name="nSize"></param>
		/// <param name="lpFileName"></param>
		/// <returns></returns>
		[System.Runtime.InteropServices.DllImport("kernel32.dll")]
		public static extern unsafe uint GetPrivateProfileSection(string lpAppName,sbyte* lpReturnedString, uint nSize, 
			string lpFileName);
		/// <summary>
		/// Gets all section names.
		/// </summary>
		/// <param name="lpszReturnBuffer"></param>
		/// <param name="nSize"></param>
		/// <param name="lpFileName"></param>
		/// <returns></returns>
		[System.Runtime.InteropServices.DllImport("kernel32.dll")]
		public static extern unsafe uint GetPrivateProfileSectionNames(sbyte* lpszReturnBuffer, uint nSize, 
			string lpFileName);
		/// <summary>
		/// Reads section names from an initialization file.
		/// </summary>
		/// <param name="ini"></param>
		/// <returns></returns>
		public static string[] getSessions(string ini)
		{
			return getSessions(ini,"");
		}
		/// <summary>
		/// Reads the entries ("key=value") of the section named session from an ini file; an empty session name reads the section names.
		/// </summary>
		/// <param name="ini"></param>
		/// <param name="session"></param>
		/// <returns></returns>
		public static string[] getSessions(string ini,string session)
		{
			// Tries buffers of 300, 600 and so on up to 2700 characters. It retries only while the
			// inner call returns null and leaves nMaxSize at zero; any other result ends the loop.
			// A missing file or an empty name yields null, and ini must not be null.
			uint nSize=300;
			uint nMaxSize=nSize;
			string[] subs=null;
			if (ini.Length > 0 && System.IO.File.Exists(ini)) {
				while (nMaxSize < 3000) {
					subs=getSessions(ini,session,ref nMaxSize);
					if (subs != null || nMaxSize != 0) {
						break;
					}
					nMaxSize=nSize+300;
					nSize=nMaxSize;
				}
			}
			return subs;
		}
		/// <summary>
		/// Reads the section names, or the entries of the section named session, into a buffer of
		/// nMaxSize characters. When they do not fit, nMaxSize is set to 0 and null is returned so
		/// the caller can try a larger buffer; an empty list also gives null.
		/// </summary>
		public static unsafe string[] getSessions(string ini,string session,ref uint nMaxSize)
		{
			sbyte[] buf=new sbyte[nMaxSize];
			uint n;
			fixed(sbyte* p=buf)
			{
				if(session.Length>0)
					n=GetPrivateProfileSection(session,p,nMaxSize,ini);
				else
					n=GetPrivateProfileSectionNames(p,nMaxSize,ini);
			}
			if(n==0) return null;
			if(n>=nMaxSize-2)
			{
				nMaxSize=0;
				return null;
			}
			byte[] bytes=new byte[n];
			Buffer.BlockCopy(buf,0,bytes,0,(int)n);
			System.Collections.ArrayList names=new System.Collections.ArrayList();
			foreach(string name in System.Text.Encoding.Default.GetString(bytes).Split('\0'))
			{
				if(name.Length>0)
					names.Add(name);
			}
			return (string[])names.ToArray(typeof(string));
		}
		/// <summary>
		/// Records the current file, section and item names. Returns true if any of them changed and all of them are available.
		/// </summary>
		/// <returns></returns>
		protected bool checkKeys() {
			// The cached names change only when this returns true. A null cache counts as a
			// change, so the first call succeeds once all names are set and the file exists. After
			// that, repeated calls with the same names return false, so callers that read on true
			// do not reread the file.
			EPIniFile ef=PropINIfile.ToIniFile(propDescs[ID_Filename].objProperty.getCoreValue());
			string sFile=ef.Filename;
			string sSection=clsProperty.ToString(propDescs[ID_Session].objProperty.getCoreValue());
			string sItem=clsProperty.ToString(propDescs[ID_Item].objProperty.getCoreValue());
			bool bChanged=(iniFile == null || iniSession == null || iniItem == null
				|| iniFile != sFile || iniSession != sSection || iniItem != sItem);
			// An empty name or a missing file leaves the previous cache in place and returns
			// false.
			if (bChanged && sFile.Length > 0 && sSection.Length > 0 && sItem.Length > 0 && System.IO.File.Exists(sFile)) {
				iniFile=sFile;
				iniSession=sSection;
				iniItem=sItem;
				return true;
			}
			return false;
		}
		/// <summary>
		/// Reads the value identified by the section and the item from the ini file.
		/// </summary>
		public void GetStringValue() {
			if (checkKeys()) {
				// GetPrivateProfileString returns nSize-1 when the value is truncated, so a result
				// that fills the buffer triggers a larger read. Sizes double from 500 to 64000 and
				// then once more to 128000, where the loop stops.
				uint nSize=500;
				System.Text.StringBuilder sb=new System.Text.StringBuilder((int)nSize);
				uint n=GetPrivateProfileString(iniSession,iniItem,"",sb,nSize,iniFile);
				while (n >= nSize-1 && nSize < 65536) {
					nSize*=2;
					sb=new System.Text.StringBuilder((int)nSize);
					n=GetPrivateProfileString(iniSession,iniItem,"",sb,nSize,iniFile);
				}
				string s=sb.ToString();
				// ValueSize is kept equal to the character count of Value.
				propDescs[ID_Value].objProperty.setProperty(s);
				propDescs[ID_ValueSize].objProperty.setProperty(s.Length);
			}
		}
		/// <summary>
		/// Writes the value to the ini file under the section and the item.
		/// </summary>
		public void writeIni() {
			// Value is read before the cache refresh. The write uses the current property values,
			// not the cached names, and the result of checkKeys is not used. Any exception from
			// the write is discarded.
			string sValue=clsProperty.ToString(propDescs[ID_Value].objProperty.getCoreValue());
			checkKeys();
			try {
				EPIniFile ef=PropINIfile.ToIniFile(propDescs[ID_Filename].objProperty.getCoreValue());
				string sSection=clsProperty.ToString(propDescs[ID_Session].objProperty.getCoreValue());
				string sItem=clsProperty.ToString(propDescs[ID_Item].objProperty.getCoreValue());
				ef.SetValue(sSection,sItem,sValue);
			}
			catch {
			}
		}
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public EPConfig()
		{
			Init();
		}
		/// <summary>
		/// The private constructor to initialize static fields.
		/// </summary>
		static EPConfig()
		{
			// initPropertyNames and initMethodEventNames must run before InitUIRes, which copies
			// PROPNames, EventNames and the method names into the UI message defaults.
			System.Resources.ResourceManager rm = 
				new System.Resources.ResourceManager(typeof(FRMRES));

			DefImg =(System.Drawing.Bitmap)rm.GetObject("picCfg.Image");
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}
		/// <summary>
		/// Initialize property types and events. Must be called after the constructor.
		/// </summary>
		private void Init() {
			// Both constructors call this so the property descriptors and the event slot exist
			// before any value is set or loaded.
			initPropertyTypes();
			initEvents();
		}
		private static void initMethodEventNames() {
			// Index 0 lines up with IDE_OnSetting through EventIDtoIndex.
			EventNames[0]="OnSetting";
			EventDescs[0]="Occurs when the the user finishes setting the configurations via runtime configuration interface.";

			// The first parameter may only name properties of this performer; the second takes a
			// value of any property type.
			objMethods[0]=new clsMethodSetProp("Set property","Change the property of this object",IDM_SetProp,2);
			objMethods[0].setParamDesc(0,"Property","The property to change");
			clsPropPerformerPropDesc propParamPP=new clsPropPerformerPropDesc();
			propParamPP.bRestrictToOwner=true;
			propParamPP.nAttributes=PropertyAttributes.IgnoreDefaultValue;
			propParamPP.bAllowInPlaceEdit=false;
			objMethods[0].setParameterType(0,propParamPP);
			objMethods[0].setParamDesc(1,"Value","The value to set the property to");
			objMethods[0].setParameterType(1,new clsPropertyDesc());

			objMethods[1]=new clsMethod("AssignActions","Assign actions to an event.",IDM_AssignActs,2);
			objMethods[1].setParamDesc(0,"Event","The event to assign the actions to.");
			clsEventID eid=new clsEventID();
			clsPerformer perf=new clsPerformer();
			perf.ControlID=0;
			perf.PageID=0;
			// The event parameter is fixed to OnSetting and marked not writable.
			eid.EventID=IDE_OnSetting;
			eid.EventOwner=perf;
			clsPropEventDesc eventDesc=new clsPropEventDesc(0,false,eid);
			eventDesc.bWritableEvent=false;
			objMethods[1].setParameterType(0,eventDesc);
			objMethods[1].setParamDesc(1,"Actions","The action(s) to be assigned to the event.");
			objMethods[1].setParameterType(1,new clsPropActionsDesc(1,false,null));
		}
		/// <summary>
		/// A helper method used by EPLinks to evaluate whether or not this object supports a particular event.
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public static int EventIDtoIndex(int ID) {
			// Maps event IDs onto EPevents slots; with one event, 100 gives 0 while 99 or 101
			// gives -1.
			int i=ID-IDE_OnSetting;
			if (i < 0 || i >= eventCount) {
				i=-1;
			}
			return i;
		}
		private void initEvents() {
			EPevents[0]=eSetting;
		}
		/// <summary>
		/// Tells this object the instance of a consumable version of an event.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="ev"></param>
		public void SetEventObject(int index,IEvent ev) {
			// An out-of-range index is ignored.
			if (index >= 0 && index < CyvoLix.EPConfig.eventCount) {
				EPevents[index]=ev;
			}
		}
		/// <summary>
		/// An internal use only function.
		/// </summary>
		public short Version
		{
			get {
				return VERSION;
			}
		}

		/// <summary>
		/// An internal use only function.
		/// </summary>
		public int ParentID
		{
			get
			{
				return nParentID;
			}
			set
			{
				nParentID=value;
			}
		}
		/// <summary>
		/// Called when application's language is changed.
		/// </summary>
		public void OnLanguageChange() {
		}
		/// <summary>
		/// An internal use only function.
		/// </summary>
		public void setDefault()
		{
			string s=this.InstanceName;
			propDescs[ID_Name].objProperty.setProperty(s);

			// Builds the default file name from the application folder and name, adding a
			// backslash only if missing; folder "C:\App" and name "Demo" give "C:\App\Demo.ini". A
			// null folder gives "Demo.ini".
			s=clsAppGlobals.sAppFolder;
			if (s != null) {
				if (s.Length > 0 && s[s.Length-1] != '\\') {
					s+="\\";
				}
			}
			else {
				s="";
			}
			s+=clsAppGlobals.sAppName;
			s+=".ini";
			propDescs[ID_Filename].objProperty.setProperty(s);
			// Sections are reloaded so their properties match the new file.
			loadSections();
		}
		/// <summary>
		/// Loads all section names. Internal use only.
		/// </summary>
		private void loadSections() {
			EPIniFile ef=PropINIfile.ToIniFile(propDescs[ID_Filename].objProperty.getCoreValue());
			string[] subs=getSessions(ef.Filename);
			// Cleared first, so a missing file or one with no sections leaves only the built-in
			// properties.
			propSectsDesc=null;
			if (subs != null && subs.Length > 0) {
				propSectsDesc=new PropIniSectDesc[subs.Length];
				for (int i=0;i<subs.Length;i++) {
					// Section properties are numbered after the built-in ones, so the first
					// section is index 6. Each section keeps a reference to the Filename
					// descriptor.
					propSectsDesc[i]=new PropIniSectDesc(PropertyCount+i,false,subs[i]);
					propSectsDesc[i].SetOwner(this);
					((PropIniSect)propSectsDesc[i].objProperty).iniDesc=(PropINIfileDesc)propDescs[ID_Filename];
				}
			}
		}
		/// <summary>
		/// An internal use only function. Called when the object is constructed or instantiated after serializing the object from storage.
		/// </summary>
		public void OnDeserialize() {
			try {
				// Links changes made through the file value to the OnSetting handler. If the value
				// is not an EPIniFile, the exception is ignored and no link is made.
				EPIniFile efv=(EPIniFile)propDescs[ID_Filename].objProperty.getCoreValue();
				efv.SetAfterChange(new EventHandler(eSetting.epHandler));
			}
			catch {
			}
		}
		/// <summary>
		/// An internal use only function.
		/// </summary>
		/// <param name="dataName"></param>
		/// <param name="data"></param>
		public void setRunData(string dataName,object data) {
		}
		/// <summary>
		/// An internal use only function.
		/// </summary>
		/// <param name="dataName"></param>
		/// <returns></returns>
		public object getRunData(string dataName) {
			return null;
		}
		/// <summary>
		/// An internal use only function.
		/// </summary>
		public void OnModeChange(bool bRun) {
			EPIniFile efv=PropINIfile.ToIniFile(propDescs[ID_Filename].objProperty.getCoreValue());
			// Each mode switch clears NameChecked on the file value.
			efv.NameChecked=false;
		}
		/// <summary>
		/// An internal use only function.
		/// </summary>
		public void OnClosing() {
		}
		/// <summary>
		/// Called when the grpOwner property is changed.
		/// </summary>
		public void OnRebindData() {
		}
		/// <summary>
		/// An internal use only property.
		/// </summary>
		public IEPUIDesigner GroupOwner {
			get {
				return grpOwner;
			}
			set {
				grpOwner=value;
			}
		}

		/// <summary>
		/// An internal use only function.
		/// </summary>
		/// <returns></returns>
		public int getMethodCount() {
			return EPConfig.MethodCount;
		}

		/// <summary>
		/// An internal use only function.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public clsMethod getMethod(int index) {
			// The method objects are static and shared by all instances. Each call rebinds the
			// owner and parameter owners to this instance and refreshes the localized texts, so a
			// returned object belongs to the last caller.
			if (index >= 0 && index < EPConfig.MethodCount) {
				objMethods[index].owner=this;
				for (int i=0;i < objMethods[index].ParamCount; i++) {
					objMethods[index].getParameterType(i).SetOwner(this);
				}
				objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod,(ushort)index),clsAppGlobals.objUIText.GetText(objUIMethodDesc,(ushort)index));
				return objMethods[index];
			}
			return null;
		}
		/// <summary>
		/// An internal use only function.
		/// </summary>
		/// <param name="Method"></param>
		/// <param name="objAct"></param>
		/// <returns></returns>
		public DialogResult SetActionParameters(clsMethod Method,clsAction objAct) {
			return DialogResult.Abort;
		}
		/// <summary>
		/// An internal use only function.
		/// </summary>
		/// <param name="Method"></param>
		public void OnSetMethodParameter(clsMethod Method) {
		}
		/// <summary>
		/// An internal use only function. This provides methods to invoke this object.
		/// </summary>
		/// <param name="objAction"></param>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void DO(clsAction objAction,object sender,EPSTDEventArgs e) {
			// Only the set-property method is carried out here; other method IDs do nothing.
			// Errors are reported through NotifyException instead of being thrown.
			try {
				int nMethod=objAction.nMethodID;
				if (nMethod == IDM_SetProp) {
					clsPropPerformerProp pp=(objAction.methodParams[0] as clsPropPerformerProp);
                    clsPerformerProp objPP=(objAction.methodParams[0].getValue() as clsPerformerProp);
                    if (objPP != null && pp != null)
                    {
						// The property parameter supplies both the target index and its key, and
						// the key also selects the value taken from the second parameter.
						this.setProperty(objPP.PropertyID,objPP.AdditionalID,objAction.methodParams[1].getCoreValue(objPP.AdditionalID));
					}
				}
			}
			catch(Exception InvokeEx)
			{
				clsAppGlobals.NotifyException(this,InvokeEx);
			}
		}
		/// <summary>
		/// An internal use only function.
		/// </summary>
		/// <returns></returns>
		public int getEventCount() {
			return eventCount;
		}
		/// <summary>
		/// An internal use only function.
		/// </summary>
		/// <param name="Index"></param>
		/// <returns></returns>
		public IEvent getEventByIndex(int Index) {
			if (Index >= 0 && Index < EPevents.Length) {
				return EPevents[Index];
			}
			return null;
		}
		/// <summary>
		/// An internal use only function.
		/// </summary>
		/// <param name="eventID"></param>
		/// <returns></returns>
		public IEvent getEventByID(int eventID) {
			int i=EventIDtoIndex(eventID);
			if (i >= 0 && i < EPevents.Length) {
				return EPevents[i];
			}
			return null;
		}
		/// <summary>
		/// An internal use only function.
		/// </summary>
		/// <param name="eventID"></param>
		/// <returns></returns>
		public string getEventNameByID(int eventID)
		{
			int i=EventIDtoIndex(eventID);
			if (i >= 0 && i < EventNames.Length) {
				return clsAppGlobals.objUIText.GetText(objUIEvent,(ushort)i);
			}
			return "";
		}
		/// <summary>
		/// An internal use only function.
		/// </summary>
		/// <param name="eventID"></param>
		/// <returns></returns>
		public string getEventDescByID(int eventID) {
			int i=EventIDtoIndex(eventID);
			if (i >= 0 && i < EventDescs.Length) {
				return clsAppGlobals.objUIText.GetText(objUIEventDesc,(ushort)i);
			}
			return "";
		}
		/// <summary>
		/// An internal use only function.
		/// </summary>
		public string StaticTypeName {
			get {
				return clsAppGlobals.objUIText.GetText(objUIType,(ushort)0);
			}
			set {
				TYPENAME=value;
			}
		}
		/// <summary>
		/// Return the performer category (string representation) to which this object belongs.
		/// </summary>
		public string StaticCategory {
			get {
				return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes,(ushort)8);
			}
		}
		/// <summary>
		/// Return the performer category to which its parent object belongs.
		/// </summary>
		public string StaticParentCategory {
			get {
				return "";
			}
		}
		/// <summary>
		/// Return the description of this object.
		/// </summary>
		public string StaticDescription {
			get {
				return clsAppGlobals.objUIText.GetText(objUIType,(ushort)1);
			}
			set {
				sDesc=value;
			}
		}

		/// <summary>
		/// An internal use only function.
		/// </summary>
		public System.Drawing.Image ImageIcon {
			get {
				if (instImg != null)
					return instImg;
				else
					return DefImg;
			}
			set {
				instImg=value;
			}
		}
		/// <summary>
		/// Return the instance name.
		/// </summary>
		public string InstanceName {
			get {
				object o=propDescs[ID_Name].objProperty.getCoreValue();
				if (o == null)
					return "";
				else 
					return o.ToString();
			}
			set {
				propDescs[ID_Name].objProperty.setProperty(value);
				Changed=true;
			}
		}
		/// <summary>
		/// Return or set the internal ID. Not used anymore. Internal use only.
		/// </summary>
		public int ID {
			get {
				return nID;
			}
			set {
				nID=value;
			}
		}
		/// <summary>
		/// Initialize property names displayed to users.
		/// </summary>
		private static void initPropertyNames()
		{
			PROPNames[ID_Name]="Name";
			PROPDescs[ID_Name]="The name";
			
			PROPNames[ID_Filename]="Filename";
			PROPDescs[ID_Filename]="The ini file name.";

			PROPNames[ID_Session]="Section";
			PROPDescs[ID_Session]="The section name for the value.";

			PROPNames[ID_Item]="Item";
			PROPDescs[ID_Item]="The item name for the value.";

			PROPNames[ID_Value]="Value";
			PROPDescs[ID_Value]="The value identified by the section and the item.";

			PROPNames[ID_ValueSize]="ValueSize";
			PROPDescs[ID_ValueSize]="The number of characters of the value.";
		}
		/// <summary>
		/// Initialize property types used by solvaZo .Net Framework.
		/// </summary>
		private void initPropertyTypes()
		{
			propDescs[ID_Name]=new clsPropertyDesc(ID_Name,false,"");
			propDescs[ID_Name].bRuntimeReadOnly=true;
			propDescs[ID_Name].nAttributes=PropertyAttributes.DesignTimeOnly;

			propDescs[ID_Filename]=new PropINIfileDesc(ID_Filename,false,"");
			
			propDescs[ID_Session]=new clsPropertyDesc(ID_Session,false,"");

			propDescs[ID_Item]=new clsPropertyDesc(ID_Item,false,"");
			
			propDescs[ID_Value]=new clsPropertyDesc(ID_Value,false,"");

			propDescs[ID_ValueSize]=new clsPropertyDesc(ID_ValueSize,false,0);
			propDescs[ID_ValueSize].bReadOnly=true;
			propDescs[ID_ValueSize].bRuntimeReadOnly=true;
			clsProperty.AssignOwner(this);
		}
		/// <summary>
		/// An internal use only function.
		/// </summary>
		public int Count {
			// Built-in properties come first, followed by one property per section.
			get {
				if (propSectsDesc == null) {
					return PropertyCount;
				}
				else {
					return propSectsDesc.Length+PropertyCount;
				}
			}
		}
		/// <summary>
		/// An internal use only function.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public string GetPropertyName(int index) {
			if (index >= 0) {
				if (index < PROPNames.Length) {
					return clsAppGlobals.objUIText.GetText(objUIProperty,(ushort)index);
				}
				else {
					if (propSectsDesc != null) {
						// Section names are the values of the section properties.
						index-=PROPNames.Length;
						if (index >= 0 && index < propSectsDesc.Length) {
							return clsProperty.ToString(propSectsDesc[index].objProperty.getCoreValue());
						}
					}
				}
			}
			return "";
		}
		/// <summary>
		/// An internal use only function.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public string GetPropertyDesc(int index) {
			if (index >= 0 && index < PROPDescs.Length) {
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc,(ushort)index);
			}
			else {
				if (propSectsDesc != null) {
					index-=PROPDescs.Length;
					if (index >= 0 && index < propSectsDesc.Length) {
						return "Section";
					}
				}
			}
			return "";
		}
		/// <summary>
		/// Called when a property is changed.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="rawData"></param>
		/// <param name="bReload"></param>
		public void OnPropertyChange(int index,object rawData,ref bool bReload) {
			// Only built-in indexes are handled, so changes to section properties do not mark the
			// object changed.
			if (index >= 0 && index < PropertyCount) {
				try {
					switch(index) {
						case ID_Filename:
						{
							// A new file name clears the cached file so the next read of Value
							// goes back to the file. It also rebuilds the section properties and
							// asks the caller to reload.
							EPIniFile efv=PropINIfile.ToIniFile(propDescs[ID_Filename].objProperty.getCoreValue());
							efv.NameChecked=false;
							iniFile=null;
							loadSections();
							bReload=true;
							break;
						}
						case ID_Value:
						{
							// The value is stored back as a string, ValueSize is updated, and the
							// new value is written to the file at once.
							object o=propDescs[index].objProperty.getCoreValue();
							string s="";
							if (o != null) {
								s=o.ToString();
							}
							propDescs[ID_Value].objProperty.setProperty(s);
							propDescs[ID_ValueSize].objProperty.setProperty(s.Length);
							writeIni();
							break;
						}
					}
					// If either branch throws, the exception is discarded and Changed is not set.
					Changed=true;
				}
				catch {
				}
			}
		}
		/// <summary>
		/// Some property values are changed that need to call OnPropertyChange in edit time.
		/// </summary>
		public bool Changed {
			get { return bDirty;}
			set {
				// The dirty flag only changes at design time; in run mode assignments are ignored.
				if (!clsAppGlobals.RunMode) {
					bDirty=value;
				}
			}
		}
		/// <summary>
		/// Set a value to the property.
		/// </summary>
		/// <param name="index">The index of the property within 0 to Count-1.</param>
		/// <param name="key">An object used as a key to the property if the property's type is both multi-valued and a structure. Set to null if not applicable.</param>
		/// <param name="oValue">The value to set the property to.</param>
		public void setProperty(int index,object key,object oValue) {
			// Indexes 0 to 5 address built-in properties; higher ones address the sections, offset
			// by the built-in count. OnPropertyChange runs only when the property reports that its
			// value changed.
			if (index >= 0) {
				if (index < propDescs.Length) {
					bool b;
					bool bReload=false;
					if (propDescs[index].objProperty.IsMultipleValued()) {
						b=propDescs[index].objProperty.setProperty(key,oValue);
					}
					else {
						b=propDescs[index].objProperty.setProperty(oValue);
					}
					if (b) {
						OnPropertyChange(index,oValue,ref bReload);
					}
				}
				else {
					if (propSectsDesc != null) {
						int n=index-propDescs.Length;
						if (n >= 0 && n < propSectsDesc.Length) {
							bool b;
							bool bReload=false;
							if (propSectsDesc[n].objProperty.IsMultipleValued()) {
								b=propSectsDesc[n].objProperty.setProperty(key,oValue);
							}
							else {
								b=propSectsDesc[n].objProperty.setProperty(oValue);
							}
							if (b) {
								// The unshifted index is passed on, so OnPropertyChange sees a
								// section index beyond the built-in range.
								OnPropertyChange(index,oValue,ref bReload);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Retrieve the value of a property.
		/// </summary>
		/// <param name="index">The index of the property within 0 to Count-1.</param>
		/// <param name="key">An object used as a key to retrieve multi-valued property (structural property).</param>
		/// <returns></returns>
		public object getProperty(int index,object key) {
			clsPropertyDesc objPD=this[index];
			if (objPD != null) {
				if (objPD.objProperty.IsMultipleValued()) {
					return objPD.objProperty.getCoreValue(key);
				}
				else {
					return objPD.objProperty.getCoreValue();
				}
			}
			return null;
		}
		/// <summary>
		/// Return a structure for a property. A structure would be applied for multi-valued property.
		/// </summary>
		public clsPropertyDesc this[int index] {
			get {
				clsPropertyDesc o=null;
				// Reading Value or ValueSize through this indexer may read the file first.
				// GetDescObject returns the same descriptors without that read.
				if (index >= 0 && index < PropertyCount) {
					o=propDescs[index];
					switch(index) {
						case ID_Value:
						case ID_ValueSize:
						{
							GetStringValue();
						}
						break;
					}
				}
				else {
					if (propSectsDesc != null) {
						index-=PropertyCount;
						if (index >= 0 && index < propSectsDesc.Length) {
							o=propSectsDesc[index];
						}
					}
				}
				return o;
			}
		}
		/// <summary>
		/// Return the structure for a property without reading the ini file. Internal use only.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public clsPropertyDesc GetDescObject(int index) {
			if (propDescs != null) {
				if (index >= 0 && index < propDescs.Length) {
					return propDescs[index];
				}
				else {
					if (propSectsDesc != null) {
						index-=propDescs.Length;
						if (index >= 0 && index < propSectsDesc.Length) {
							return propSectsDesc[index];
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// An internal use only function.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			// Section properties are detached while saving, so only built-in values are stored;
			// loading rebuilds them from the file. If Save throws, the sections are not put back.
			PropIniSectDesc[] o=propSectsDesc;
			propSectsDesc=null;
			clsPerformerSerializer objPSerializer=new clsPerformerSerializer(this);
			objPSerializer.Save(info,context);
			propSectsDesc=o;
		}

		/// <summary>
		/// Deserializer for EPConfig
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected EPConfig(SerializationInfo info,StreamingContext context) {
			// Init must come first so Load has property objects to fill. The sections depend on
			// the loaded file name, so they are built last.
			Init();
			clsPerformerSerializer objPSerializer=new clsPerformerSerializer(this);
			objPSerializer.Load(info,context);
			short version=(short)objPSerializer.VERSION;
			loadSections();
		}
		/// <summary>
		/// Initialize UI resources specific to this object.
		/// </summary>
		private static void InitUIRes(){
			objUIType=new clsUIMessages(2,CatID,TYPENAME,0,TYPENAME);
			objUIType.SetDefault(0,TYPENAME);
			objUIType.SetDefault(1,sDesc);
			// Each message table is created with its own starting ID and filled with defaults from
			// the static name arrays.
			objUIProperty=new clsUIMessages(PropertyCount,CatID,TYPENAME,IDE_OnSetting,"Properties");
			objUIPropertyDesc=new clsUIMessages(PropertyCount,CatID,TYPENAME,300,"Property descriptions");
			ushort i=0;
			for (;i<PropertyCount;i++) {
				objUIProperty.SetDefault(i,PROPNames[i]);
				objUIPropertyDesc.SetDefault(i,PROPDescs[i]);
			}
			objUIEvent=new clsUIMessages((ushort)eventCount,CatID,TYPENAME,600,"Events");
			objUIEventDesc=new clsUIMessages((ushort)eventCount,CatID,TYPENAME,800,"Event descriptions");
			for (i=0;i < eventCount; i++) {
				objUIEvent.SetDefault(i,EventNames[i]);
				objUIEventDesc.SetDefault(i,EventDescs[i]);
			}
			objUIMethod=new clsUIMessages(MethodCount,CatID,TYPENAME,1000,"Method");
			objUIMethodDesc=new clsUIMessages(MethodCount,CatID,TYPENAME,1200,"Method descriptions");
			for (i=0;i < MethodCount; i++) {
				objUIMethod.SetDefault(i,objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i,objMethods[i].MethodDesc);
			}
			objMsg=new clsUIMessages(1,CatID,TYPENAME,1400,"File Distribution");
			objMsg.SetDefault(0,"Do you want to distribute following files?");
		}
		/// <summary>
		/// Retrieve UI resources specific to this object.
		/// </summary>
		/// <returns></returns>
		public IUIText[] GetUITexts() {
			IUIText[] objList=new IUIText[8];
			objList[0]=objUIType;
			objList[1]=objUIProperty;
			objList[2]=objUIPropertyDesc;
			objList[3]=objUIEvent;
			objList[4]=objUIEventDesc;
			objList[5]=objUIMethod;
			objList[6]=objUIMethodDesc;
			objList[7]=objMsg;
			return objList;
		}
		/// <summary>
		/// Files needed for distribution.
		/// </summary>
		/// <returns></returns>
		public string DistributionFiles() {
			return "";
		}
	}
}
