/*
 * Exposes folder operations to a performer-based scripting host. Static tables describe ten
 * methods, four events and 31 properties, and each instance holds its own property descriptors and
 * event objects. The host calls DO with an action whose method ID selects a branch; most branches
 * read the Folder property and act on the file system, and an exception becomes the Error and
 * ErrorMessage properties plus the Error event. The two batch methods walk the folder tree,
 * setting ActionFolder, ParentActionFolder or ActionFile before each run of a task loaded through
 * clsAppGlobals.OnLoadEventHandler. The indexer recomputes file system facts and shell
 * special-folder paths on every read, and the static constructor must fill the name tables before
 * the localized text tables copy them.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;

namespace CyvoLix
{
	/// <summary>
	/// Summary description for EPFolder.  
	/// </summary>
	/// 
	[Serializable()]
	public class EPFolder : IPerformer, Iepid, IProperties, ISerializable, IUIResource
	{
        /// <summary>
        /// Shell call that writes the path of the folder selected by nFolder into pszPath and
        /// returns an HRESULT; GetSpecialFolder calls it and ignores that result.
        /// </summary>
        [DllImport("shell32.dll")]
        public static extern int SHGetFolderPath(IntPtr hwndOwner, int nFolder, IntPtr hToken, uint dwFlags, StringBuilder pszPath);

        /// <summary>
        /// Bit that can be OR-ed into a CSIDL value; the callers of GetSpecialFolder pass the plain
        /// CSIDL values below without adding it.
        /// </summary>
        const int CSIDL_FLAG_CREATE = 0x8000;        // make sure an entry exists in the registry

        /// <summary>
        /// CSIDL identifiers understood by SHGetFolderPath; the indexer passes fifteen of them, one
        /// for each read-only property from WindowsFolder through AdminToolsFolder.
        /// </summary>
        const int CSIDL_ADMINTOOLS = 0x0030;    // %USERPROFILE%\Start Menu\Programs\Administrative Tools
        const int CSIDL_ALTSTARTUP = 0x001d;    // non localized startup
	    const int CSIDL_APPDATA = 0x001a;  // %USERPROFILE%\Application Data (roaming)
	    const int CSIDL_BITBUCKET = 0x000a;
	    const int CSIDL_CDBURN_AREA = 0x003b;    // USERPROFILE\Local Settings\Application Data\Microsoft\CD Burning
	    const int CSIDL_COMMON_ADMINTOOLS = 0x002f;    // All Users\Start Menu\Programs\Administrative Tools
	    const int CSIDL_COMMON_ALTSTARTUP = 0x001e;    // non localized common startup
	    const int CSIDL_COMMON_APPDATA = 0x0023;  // All Users\Application Data
	    const int CSIDL_COMMON_DESKTOPDIRECTORY = 0x0019; // All Users\Desktop
	    const int CSIDL_COMMON_DOCUMENTS = 0x002e; // All Users\Documents
	    const int CSIDL_COMMON_FAVORITES = 0x001f;
	    const int CSIDL_COMMON_MUSIC = 0x0035; // All Users\My Music
	    const int CSIDL_COMMON_PICTURES = 0x0036; // All Users\My Pictures
	    const int CSIDL_COMMON_PROGRAMS = 0x0017;    // All Users\Start Menu\Programs
	    const int CSIDL_COMMON_STARTMENU = 0x0016;    // All Users\Start Menu
	    const int CSIDL_COMMON_STARTUP = 0x0018;    // All Users\Startup
	    const int CSIDL_COMMON_TEMPLATES = 0x002d;    // All Users\Templates
	    const int CSIDL_COMMON_VIDEO = 0x0037;    // All Users\My Video
	    const int CSIDL_CONTROLS = 0x0003;    // My Computer\Control Panel
	    const int CSIDL_COOKIES = 0x0021;
	    const int CSIDL_DESKTOP = 0x0000;    // <desktop>
	    const int CSIDL_DESKTOPDIRECTORY = 0x0010; // %USERPROFILE%\Desktop
	    const int CSIDL_DRIVES = 0x0011;    // My Computer
	    const int CSIDL_FAVORITES = 0x0006;    // %USERPROFILE%\Favorites
	    const int CSIDL_FONTS = 0x0014; // windows\fonts
	    const int CSIDL_HISTORY = 0x0022;
	    const int CSIDL_INTERNET = 0x0001;    // Internet Explorer (icon on desktop)
	    const int CSIDL_INTERNET_CACHE = 0x0020;
	    const int CSIDL_LOCAL_APPDATA = 0x001c; // %USERPROFILE%\Local Settings\Applicaiton Data (non roaming)
	    const int CSIDL_MYDOCUMENTS = 0x000c; // logical "My Documents" desktop icon
	    const int CSIDL_MYMUSIC = 0x000d; // "My Music" folder
	    const int CSIDL_MYPICTURES = 0x0027; // My Pictures, maybe parent for X
	    const int CSIDL_MYVIDEO = 0x000e;    // "My Videos" folder
	    const int CSIDL_NETHOOD = 0x0013; // %USERPROFILE%\nethood
	    const int CSIDL_NETWORK = 0x0012;    // Network Neighborhood (My Network Places)
	    const int CSIDL_PERSONAL = 0x0005;    // My Documents
	    const int CSIDL_PRINTERS = 0x0004;    // My Computer\Printers
	    const int CSIDL_PRINTHOOD = 0x001b; // %USERPROFILE%\PrintHood
        const int CSIDL_PROFILE = 0x0028; // %USERPROFILE%
        const int CSIDL_PROFILES = 0x003E;
        const int CSIDL_PROGRAM_FILES = 0x0026;    // C:\Program Files
        const int CSIDL_PROGRAM_FILES_COMMON = 0x002b;    // C:\Program Files\Common
        const int CSIDL_PROGRAMS = 0x0002;    // Start Menu\Programs
	    const int CSIDL_RECENT = 0x0008; // %USERPROFILE%\Recent
	    const int CSIDL_SENDTO = 0x0009; // %USERPROFILE%\SendTo
	    const int CSIDL_STARTMENU = 0x000b;    // logical "Start Menu" desktop icon
	    const int CSIDL_STARTUP = 0x0007;    // Start Menu\Programs\Startup
	    const int CSIDL_SYSTEM = 0x0025; // GetSystemDirectory()
	    const int CSIDL_TEMPLATES = 0x0015;
        const int CSIDL_WINDOWS = 0x0024;    // windows directory or SYSROOT

        /// <summary>
        /// Values for the dwFlags argument; GetSpecialFolder writes the literal 0, which equals
        /// SHGFP_TYPE_CURRENT.
        /// </summary>
        const int SHGFP_TYPE_CURRENT = 0;   // current value for user, verify it exists
        const int SHGFP_TYPE_DEFAULT = 1;   // default value, may not exist

		#region General setting
		/// <summary>
		/// Format version of this performer, exposed read-only through Version.
		/// </summary>
		private const short VERSION = 1;
		public short Version{get{return(VERSION);}}

		/// <summary>
		/// Static, so all instances share it; InitUIRes uses it as the default type name and passes
		/// it to every clsUIMessages table it creates.
		/// </summary>
		private static string		TYPENAME = "Folder";
		/// <summary>
		/// Default English description, copied into entry 1 of the type text table by InitUIRes.
		/// </summary>
		private static  string      sDesc = "This performer can be used to do operations involving folders.";
        /// <summary>
        /// Per-instance icon; when it is null, ImageIcon falls back to the shared DefImg.
        /// </summary>
        private Image instImg = null;
        /// <summary>
        /// Loaded once in the static constructor from the FRMRES resources and shared by all
        /// instances.
        /// </summary>
        private static Image DefImg;

        /// <summary>
        /// Resolves a CSIDL value to its path for the current user; the indexer calls it on every
        /// read of a special-folder property, so nothing is cached and a relocated folder shows up
        /// on the next read.
        /// </summary>
        private string GetSpecialFolder(int folder)
        {
            StringBuilder path = new StringBuilder(260);
            // Flag 0 asks for the current path for the user. The return code is ignored, so a
            // failure or an unknown folder gives an empty string. The buffer holds MAX_PATH (260)
            // characters, the size the call may write.
            SHGetFolderPath(IntPtr.Zero, folder, IntPtr.Zero, 0/*SHGFP_TYPE_CURRENT*/, path);
            return path.ToString();
        }

		/// <summary>
		/// Design-time creation path; Init builds this instance's descriptors and event table,
		/// while the shared name and text tables already exist because the static constructor has
		/// run first.
		/// </summary>
		public EPFolder()
		{
			Init();
		}

		/// <summary>
		/// Runs once for the type before first use. Order matters: initPropertyNames and
		/// initMethodEventNames fill PROPNames, PROPDescs, EventNames, EventDescs and objMethods,
		/// and InitUIRes copies those entries as defaults, so running InitUIRes earlier would store
		/// null defaults and throw on the still-null objMethods entries.
		/// </summary>
		static EPFolder()
		{
			System.Resources.ResourceManager resManager = new System.Resources.ResourceManager (typeof(FRMRES));
			DefImg = (System.Drawing.Bitmap)resManager.GetObject ("picFolder.Image");

			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}

		/// <summary>
		/// Shared by the public and the deserialization constructors, so both kinds of instance get
		/// fresh property descriptors and an EPevents array filled with their own four event
		/// objects.
		/// </summary>
		private void Init()
		{
			initPropertyTypes();
			initEvents();
		}
		
		private int nParentID = 0;
        public int ParentID {get{return(nParentID);} set{nParentID = value;}}

        /// <summary>
        /// Backs the ID property.
        /// </summary>
        private int nID = 0;

		#endregion

		#region Language dependent NaneSpace
		#region Method and event names
		/// <summary>
		/// Four events; their IDs run from IDE_Finish1 (100) to IDE_Folder (103), and
		/// EventIDtoIndex maps them to indices 0 to 3 in EventNames, EventDescs and each instance's
		/// EPevents.
		/// </summary>
		private static short eventCount = (short) 4;
		private static string[] EventNames = new string[eventCount];
		private static string[] EventDescs = new string[eventCount];
		/// <summary>
		/// Event IDs must stay consecutive from IDE_Finish1, because EventIDtoIndex finds a slot by
		/// subtracting 100; for example IDE_Error 102 gives index 2, the slot initEvents fills with
		/// eError.
		/// </summary>
		private const int  IDE_Finish1 = 100;
		private const int  IDE_Finish = 101;
		private const int  IDE_Error = 102;
		private const int  IDE_Folder = 103;

		/// <summary>
		/// Static, so one set of clsMethod objects serves every instance; getMethod rewrites their
		/// owner fields on each call, so those fields name whichever instance asked last.
		/// </summary>
		private static clsMethod[] objMethods = new clsMethod[10];
		/// <summary>
		/// Method IDs equal their slot in objMethods and are the values DO switches on through
		/// clsAction.nMethodID; the method text tables use the same index.
		/// </summary>
		private const int IDM_SetProp = 0;
		private const int IDM_AssignActs = 1;
		private const int IDM_Create = 2;
		private const int IDM_Delete = 3;
		private const int IDM_DelFile = 4;
		private const int IDM_DelSub = 5;
		private const int IDM_BatchDir = 6;
		private const int IDM_BatchFile = 7;
		private const int IDM_MoveTo = 8;
		private const int IDM_SetCurDir = 9;
		private const int MethodCount = 10;

		// can be either property or variable
		private const short ID_Name = 0;
		/// <summary>
		/// Property IDs index propDescs, PROPNames, PROPDescs and the property text tables; the
		/// values cover 0 to 30 once each.
		/// </summary>
		private const short ID_Folder = 1;
		private const short ID_IncludeSub = 2;
		private const short ID_AbortError = 3;
		private const short ID_Exist = 4;
        private const short ID_ReadOnly = 5;
        private const short ID_Parent = 6;
        private const short ID_SubDirCnt = 7;
        private const short ID_FileCnt = 8;
        /// <summary>
        /// Numbered 14, after ID_ErrMsg, although declared here; only the value matters for the
        /// arrays, not its place in the source.
        /// </summary>
        private const short ID_Empty = 14;
        private const short ID_ActDir = 9;
		private const short ID_ActParent = 10;
		private const short ID_ActFile = 11;
		private const short ID_Error = 12;
		private const short ID_ErrMsg = 13;
        private const short ID_Windows = 15;
        private const short ID_System32 = 16;
        private const short ID_Program = 17;
        private const short ID_ProgCommon = 18;
        private const short ID_Personal = 19;
        private const short ID_MyPictures = 20;
        private const short ID_LocalAppDat = 21;
        private const short ID_IntnetCach = 22;
        private const short ID_History = 23;
        private const short ID_Cookies = 24;
        private const short ID_CommAppDat = 25;
        private const short ID_CommDoc = 26;
        private const short ID_AppData = 27;
        private const short ID_CommAdmin = 28;
        private const short ID_AdminTools = 29;
        private const short ID_CurDir = 30;
		/// <summary>
		/// Equals the number of property IDs, 0 to 30; it sizes the name, description and
		/// descriptor arrays and the two property text tables.
		/// </summary>
		private const short PropertyCount = 31;

		/// <summary>
		/// Category number passed to every clsUIMessages table this class creates.
		/// </summary>
		private const ushort CatID = 65;

        /// <summary>
        /// Default English names and descriptions shared by all instances; what the host shows
        /// comes from objUIProperty and objUIPropertyDesc through clsAppGlobals.objUIText, which
        /// are seeded from these arrays.
        /// </summary>
        private static string[] PROPNames = new string[PropertyCount];
		private static string[] PROPDescs = new string[PropertyCount];

		/// <summary>
		/// Seven localized text tables built in InitUIRes and handed to the host by GetUITexts; the
		/// name and description getters read through them, not through the plain arrays.
		/// </summary>
		private static clsUIMessages objUIType;
		private static clsUIMessages objUIProperty;
		private static clsUIMessages objUIPropertyDesc;
		private static clsUIMessages objUIEvent;
		private static clsUIMessages objUIEventDesc;
		private static clsUIMessages objUIMethod;
		private static clsUIMessages objUIMethodDesc;

		/// <summary>
		/// Fills the default event text and builds the ten clsMethod objects with their parameter
		/// descriptors; it runs once from the static constructor, so the resulting objects are
		/// shared by all instances.
		/// </summary>
		private static void initMethodEventNames()
		{
			// method and event names cannot be changed at run-time. When language changes, call OnLanguageChange

			////////////////////////////////////////
			// event names
			EventNames[0] = "FinishOne";
			// Each EventDescs entry sits at the same index as its name, which is the event ID
			// minus 100.
			EventDescs[0] = "Occurs when execution is finished on one folder/file when executing ActOnFolders/ActOnFiles methods.";
			EventNames[1] = "Finish";
			EventDescs[1] = "Occurs when all folders/files are processed when executing ActOnFolders/ActOnFiles methods.";
			EventNames[2] = "Error";
			EventDescs[2] = "Occurs when an error happened.";
			EventNames[3] = "SubFolder";
			EventDescs[3] = "Occurs when a sub-folder is to be processed during execution of ActOnFolders and ActOnFiles methods. ActionFolder property is the sub-folder of the folder to be processed. ParentActionFolder property is the parent folder of the folder to be processed.";

			/////////////////////////////////////////
			// method names
			objMethods[0] = new clsMethodSetProp("Set property", "Change the property of this object", IDM_SetProp, 2);
			// SetProperty takes two parameters, a property picker with nAttributes 2 and in-place
			// editing off, and a free value; DO reads the picked property's ID and AdditionalID
			// from parameter 0 and the value from parameter 1.
			objMethods[0].setParamDesc(0, "Property", "The property to change");
			clsPropPerformerPropDesc paraDesc = new clsPropPerformerPropDesc();
			paraDesc.bRestrictToOwner = true;
			paraDesc.nAttributes = 2;
			paraDesc.bAllowInPlaceEdit = false;
			objMethods[0].setParameterType(0, paraDesc);
			objMethods[0].setParamDesc(1, "Value", "The value to set the property to");
			objMethods[0].setParameterType(1, new clsPropertyDesc());

			// AssignActions takes an event and an action list; the event parameter starts out
			// pointing at IDE_Finish1 on a clsPerformer with ControlID and PageID 0.
			objMethods[1] = new clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);
			objMethods[1].setParamDesc(0, "Event", "The event to assign the actions to.");
			clsEventID curEv = new clsEventID();
			clsPerformer objP = new clsPerformer();
			objP.ControlID = 0;
			objP.PageID = 0;
			curEv.EventID = IDE_Finish1;
			curEv.EventOwner = objP;
			clsPropEventDesc paraEventDesc =  new clsPropEventDesc(0, false, curEv);
			paraEventDesc.bWritableEvent = false;
			objMethods[1].setParameterType(0, paraEventDesc);
			objMethods[1].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
			objMethods[1].setParameterType(1, new clsPropActionsDesc(1, false, null));

			// Create, Delete, DeleteFiles and DeleteContents take no parameters; DO reads the
			// target path from the Folder property and does nothing when that path is empty.
			objMethods[2] = new clsMethod("Create", "Create the folder indicated by Folder property.", IDM_Create, 0);
			objMethods[3] = new clsMethod("Delete", "Delete the folder and all files and sub folders.", IDM_Delete, 0);
            objMethods[4] = new clsMethod("DeleteFiles", "Delete all files in the folder indicated by Folder property. If IncludeSub property is True, it delete all files in all levels of sub-folders. It will not remove sub-folders.", IDM_DelFile, 0);
            objMethods[5] = new clsMethod("DeleteContents", "Delete all files and sub-folders under the folder indicated by Folder property.", IDM_DelSub, 0);
			// ActOnFolders and ActOnFiles each take one action list, which DO loads as a clsTask
			// and hands to actOnAllFolders or actOnAllFiles.
			objMethods[6] = new clsMethod("ActOnFolders", "Execute actions on all sub-folders. It goes from the first sub-folder to the last sub-folder, select each sub-folder (set ActionFolder property to the sub-folder) and executes the actions. If IncludeSub property is True, it also go through all levels of sub-folders.", IDM_BatchDir, 1);
			objMethods[6].setParamDesc(0, "Actions", "The actions to be executed for every sub-folder.");
			objMethods[6].setParameterType(0, new clsPropActionsDesc());
			objMethods[7] = new clsMethod("ActOnFiles", "Execute actions on all files. It goes from the first file to the last file, select each file (set ActionFile property to the file) and executes the actions. If IncludeSub property is True, it also go through all levels of sub-folders.", IDM_BatchFile, 1);
			objMethods[7].setParamDesc(0, "Actions", "The actions to be executed for every file.");
            objMethods[7].setParameterType(0, new clsPropActionsDesc());
			// The destination path is read in DO with getCoreValue and passed to
			// DirectoryInfo.MoveTo.
			objMethods[8] = new clsMethod("MoveTo", "Move the folder to the destination folder.", IDM_MoveTo, 1);
			objMethods[8].setParamDesc(0, "DestinationFolder", "The folder to move to.");
			objMethods[8].setParameterType(0, new clsPropertyDesc(0, false, ""));
			objMethods[9] = new clsMethod("SetCurrentFolder", "Set the current folder to the one specified by Folder parameter.", IDM_SetCurDir, 1);
			objMethods[9].setParamDesc(0, "Folder", "The folder to become the current folder.");
			objMethods[9].setParameterType(0, new clsPropertyDesc(0, false, ""));
		}

		/// <summary>
		/// Converts an event ID to a slot index; for example 103 gives 3, while 99 or 104 fall
		/// outside 0 to 3 and give -1, which each lookup method here treats as not found.
		/// </summary>
		public static int EventIDtoIndex(int ID)
		{
			int index = ID - (int)IDE_Finish1;

			if(index < 0 ||index >= eventCount)
				index = -1;

			return(index);
		}
		#endregion

		#region Events
		/// <summary>
		/// Per-instance event slots indexed by event ID minus 100; initEvents fills them with the
		/// four clsEPEvent fields below, and SetEventObject may later replace a slot.
		/// </summary>
		private IEvent[] EPevents = new IEvent[eventCount];
		/// <summary>
		/// DO, actOnAllFolders and actOnAllFiles raise these fields directly through epHandler, so
		/// an object placed in EPevents by SetEventObject is what the lookup methods return but not
		/// what those methods raise.
		/// </summary>
		private clsEPEvent eFinish1 = new clsEPEvent(IDE_Finish1);
		private clsEPEvent eFinish = new clsEPEvent(IDE_Finish);
		private clsEPEvent eError = new clsEPEvent(IDE_Error);
		private clsEPEvent eFolder = new clsEPEvent(IDE_Folder);


		// SetEventObject() is a special function for clsEPEvent objects created dynamically.
		// Created events are not initialized in initEvents(). This function has the object reference directly assigned.
		public void SetEventObject(int index, IEvent ev)
		{
			// There is no range check: the index must be 0 to 3, or the array access throws.
			EPevents[index] = ev;
		}

		/// <summary>
		/// Slot order must match the ID order 100 to 103, so that getEventByID(IDE_Error) reaches
		/// eError at index 2.
		/// </summary>
		private void initEvents()
		{
			EPevents[0] = eFinish1;
			EPevents[1] = eFinish;
			EPevents[2] = eError;
			EPevents[3] = eFolder;
		}
		#endregion

		#region IPerformer general members
		private IEPUIDesigner grpOwner = null;

		// called at initializing of global objects
		public void OnLanguageChange()
		{
		}

		/// <summary>
		/// Reads InstanceName, which turns a null name into an empty string, and writes that back
		/// into the Name property, so a null name becomes an empty string.
		/// </summary>
		public void setDefault()
		{
			string name = InstanceName;
			propDescs[ID_Name].objProperty.setProperty(name);
		}
		/// <summary>
		/// Replays a change notification for the properties after loading; OnPropertyChange only
		/// sets Changed, which the setter ignores in run mode, and any exception is swallowed so
		/// loading continues.
		/// </summary>
		public void OnDeserialize()
		{
			// set the values of variable properties
			try
			{
				bool bDummy = false;
				// Starts at ID_Folder, so the Name property (index 0) gets no notification.
				for(int i = ID_Folder; i < PropertyCount; i++)
					OnPropertyChange(i, null, ref bDummy);
			}
			catch
			{
			}
		}

        /// <summary>
        /// Both run-data hooks are empty: data passed in is discarded, and getRunData returns null
        /// for every name.
        /// </summary>
        public void setRunData(string dataName, object data)
        {
        }

        public object getRunData(string dataName)
        {
            return(null);
        }

		/// <summary>
		/// Mode changes, closing and rebinding need no work here; file system values are recomputed
		/// on read by the indexer.
		/// </summary>
		public void OnModeChange(bool bRun)
		{
		}

		// before close in design mode or window closes in runtime mode
		public void OnClosing()
		{
		}

        public void OnRebindData()
        {
        }

		/// <summary>
		/// Designer that owns this instance, stored as given.
		/// </summary>
		public IEPUIDesigner GroupOwner{get{return(grpOwner);} set{grpOwner = value;}}
		#endregion
		#region Methods for IPerformer
		/// <summary>
		/// Always 10, the number of entries objMethods is built with.
		/// </summary>
		public int getMethodCount()
		{
			return(MethodCount);
		}

		/// <summary>
		/// Returns the shared clsMethod for a method ID after pointing it and each of its parameter
		/// descriptors at this instance and refreshing its name and description from the localized
		/// tables; an index outside 0 to 9 gives null.
		/// </summary>
		public clsMethod getMethod(int index)
		{
			if(index >= 0 && index < MethodCount)
			{
				objMethods[index].owner = this;
				for(int i = 0; i < objMethods[index].ParamCount; i++)
					objMethods[index].getParameterType(i).SetOwner(this);
				// must copy here, otherwise language change needs to loop all methods
				objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)index),
					clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)index));
				return(objMethods[index]);
			}
			else
				return(null);
		}

        /// <summary>
        /// Shows no parameter dialog of its own and returns DialogResult.Retry.
        /// </summary>
        public DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
		{
            return(DialogResult.Retry);
		}
		public void OnSetMethodParameter(clsMethod Method)
		{
		}


		/// <summary>
		/// Runs one action on this performer, switching on objAction.nMethodID; an ID outside the
		/// ten known ones does nothing. An exception from any branch, file system errors included,
		/// is caught below and reported through the Error and ErrorMessage properties and the Error
		/// event instead of propagating.
		/// </summary>
		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
        {
            try
            {
                // Holds the Folder property as a string; each file system branch checks that it is
                // non-empty and, except Create, that the folder exists, and does nothing
                // otherwise.
                string sDir;
                switch (objAction.nMethodID)
                {
                    // Parameter 0 must carry a clsPerformerProp naming the target property ID and
                    // AdditionalID; the value is fetched from parameter 1 with that AdditionalID
                    // as key, and setProperty then ignores targets flagged bRuntimeReadOnly.
                    case IDM_SetProp:
                        clsPropPerformerProp para1 = objAction.methodParams[0] as clsPropPerformerProp;
                        clsPerformerProp para2 = objAction.methodParams[0].getValue() as clsPerformerProp;
                        if (para2 != null && para1 != null)
                            setProperty(para2.PropertyID, para2.AdditionalID, objAction.methodParams[1].getCoreValue(para2.AdditionalID));
                        break;
                    // Binds an action list to one of this performer's events: the list is loaded
                    // into a clsTask through OnLoadEventHandler, with the negation of bIsTask and
                    // the ActionID, and set on the event's base event. A missing handler, an
                    // unknown event ID or a parameter of the wrong type leaves the event
                    // unchanged.
                    case IDM_AssignActs:
                        clsEventID para3 = objAction.methodParams[0].getCoreValue() as clsEventID;
                        if (para3 != null)
                        {
                            clsPerformerActions para4 = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
                            if (para4 != null)
                            {
                                IEvent ev = getEventByID(para3.EventID);
                                if (ev != null)
                                {
                                    if (clsAppGlobals.OnLoadEventHandler != null)
                                    {
                                        clsTask objTask = clsAppGlobals.OnLoadEventHandler(!para4.bIsTask, para4.ActionID);

                                        ev.getBaseEvent().setTask(objTask);
                                    }
                                }
                            }
                        }
                        break;
                    // Directory.CreateDirectory also creates any missing parent folders; an
                    // existing folder is left as it is.
                    case IDM_Create:
                        sDir = clsProperty.ToString(propDescs[ID_Folder].objProperty.getCoreValue());
                        if (sDir.Length > 0 && !Directory.Exists(sDir))
                            Directory.CreateDirectory(sDir);
                        break;
                    // The recursive flag removes the folder together with all its files and
                    // sub-folders in one call.
                    case IDM_Delete:
                        sDir = clsProperty.ToString(propDescs[ID_Folder].objProperty.getCoreValue());
                        if (sDir.Length > 0 && Directory.Exists(sDir))
                            Directory.Delete(sDir, true);
                        break;
                    // IncludeSub decides whether deleteFiles descends into sub-folders; the
                    // folders themselves are kept either way.
                    case IDM_DelFile:
                        sDir = clsProperty.ToString(propDescs[ID_Folder].objProperty.getCoreValue());
                        if (sDir.Length > 0 && Directory.Exists(sDir))
                            deleteFiles(sDir, clsProperty.ToBool(propDescs[ID_IncludeSub].objProperty.getCoreValue()));
                        break;
                    // Empties the folder but keeps it, through deleteSub.
                    case IDM_DelSub:
                        sDir = clsProperty.ToString(propDescs[ID_Folder].objProperty.getCoreValue());
                        if (sDir.Length > 0 && Directory.Exists(sDir))
                            deleteSub(sDir);
                        break;
                    // Sets the action properties for the root before the walk: for Folder
                    // C:\Data\Logs, ParentActionFolder becomes C:\Data and ActionFolder
                    // C:\Data\Logs, and actOnAllFolders then overwrites both for each sub-folder.
                    // Nothing runs when the handler is missing or returns no task.
                    case IDM_BatchDir:
                        sDir = clsProperty.ToString(propDescs[ID_Folder].objProperty.getCoreValue());
                        if (sDir.Length > 0 && Directory.Exists(sDir))
                        {
                            clsPerformerActions para5 = objAction.methodParams[0].getValue() as clsPerformerActions;
                            if (para5 != null)
                            {
                                if (clsAppGlobals.OnLoadEventHandler != null)
                                {
                                    clsTask objTask = clsAppGlobals.OnLoadEventHandler(!para5.bIsTask, para5.ActionID);
                                    if (objTask != null)
                                    {
                                        propDescs[ID_ActParent].objProperty.setProperty(Path.GetDirectoryName(sDir));
                                        propDescs[ID_ActDir].objProperty.setProperty(sDir);
                                        actOnAllFolders(sDir, clsProperty.ToBool(propDescs[ID_IncludeSub].objProperty.getCoreValue()), objTask, sender, e);
                                    }
                                }
                            }
                        }
                        break;
                    // Loads the task the same way as ActOnFolders, but only ParentActionFolder is
                    // set here, because actOnAllFiles sets ActionFolder itself to each folder it
                    // enters.
                    case IDM_BatchFile:
                        sDir = clsProperty.ToString(propDescs[ID_Folder].objProperty.getCoreValue());
                        if (sDir.Length > 0 && Directory.Exists(sDir))
                        {
                            clsPerformerActions para6 = objAction.methodParams[0].getValue() as clsPerformerActions;
                            if (para6 != null)
                            {
                                if (clsAppGlobals.OnLoadEventHandler != null)
                                {
                                    clsTask objTask = clsAppGlobals.OnLoadEventHandler(!para6.bIsTask, para6.ActionID);
                                    if (objTask != null)
                                    {
                                        propDescs[ID_ActParent].objProperty.setProperty(Path.GetDirectoryName(sDir));
                                        actOnAllFiles(sDir, clsProperty.ToBool(propDescs[ID_IncludeSub].objProperty.getCoreValue()), objTask, sender, e);
                                    }
                                }
                            }
                        }
                        break;
                    // DirectoryInfo.MoveTo throws when the destination already exists or lies on
                    // another volume; that lands in the catch below and raises the Error event.
                    case IDM_MoveTo:
                        sDir = clsProperty.ToString(propDescs[ID_Folder].objProperty.getCoreValue());
                        if (sDir.Length > 0 && Directory.Exists(sDir))
                        {
                            DirectoryInfo info = new DirectoryInfo(sDir);
                            info.MoveTo(clsProperty.ToString(objAction.methodParams[0].getCoreValue()));
                        }
                        break;
                    // Changes the current directory of the whole process, which the CurrentFolder
                    // property reports.
                    case IDM_SetCurDir:
                        sDir = clsProperty.ToString(propDescs[ID_Folder].objProperty.getCoreValue());
                        if (sDir.Length > 0 && Directory.Exists(sDir))
                            Directory.SetCurrentDirectory(sDir);
                        break;
                }
            }
            catch (Exception e2)
            {
                // Error stays true after this; only the start of actOnAllFolders or actOnAllFiles
                // sets it back to false.
                propDescs[ID_Error].objProperty.setProperty(true);
                propDescs[ID_ErrMsg].objProperty.setProperty(e2.Message);
                eError.epHandler(this, new EventArgs());
            }
        }

		#endregion
		#region Methods for IEP
		/// <summary>
		/// Always 4, one slot for each event ID from 100 to 103.
		/// </summary>
		public int getEventCount()
		{
			return(eventCount);
		}

		/// <summary>
		/// Looks up by slot index 0 to 3, not by event ID.
		/// </summary>
		public IEvent getEventByIndex(int Index)
		{
			if(Index >= 0 && Index < EPevents.Length)
				return(EPevents[Index]);
			else
				return(null);
		}

		/// <summary>
		/// Converts the ID first, so getEventByID(102) and getEventByIndex(2) return the same
		/// event.
		/// </summary>
		public IEvent getEventByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);
			if(index >= 0 && index < EPevents.Length)
				return(EPevents[index]);
			else
				return(null);
		}

		/// <summary>
		/// Localized event name looked up by slot index in objUIEvent; an unknown ID gives an empty
		/// string, as does the description lookup below.
		/// </summary>
		public string getEventNameByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);
			if (index >= 0 && index < EventNames.Length)
				return (clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)index));
			else
				return ("");
		}

		public string getEventDescByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);
			if(index >= 0 && index < EventDescs.Length)
				return(clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)index));
			else
				return("");
		}

        /// <summary>
        /// Type name and description come from entries 0 and 1 of objUIType, which InitUIRes seeds
        /// from TYPENAME and sDesc.
        /// </summary>
        public string StaticTypeName { get { return (clsAppGlobals.objUIText.GetText(objUIType, (ushort)0)); } set { TYPENAME = value; } }
        public string StaticCategory { get { return (clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, (ushort)8)); } }
        public string StaticParentCategory { get { return ""; } }
        public string StaticDescription { get { return (clsAppGlobals.objUIText.GetText(objUIType, (ushort)1)); } set { sDesc = value; } }

        // properties
        public Image ImageIcon { get { if (instImg != null) return (instImg); return (DefImg); } set { instImg = value; } }
		/// <summary>
		/// Reads and writes the Name property directly, bypassing the bRuntimeReadOnly check in
		/// setProperty; a write also marks the instance changed when in design mode.
		/// </summary>
		public string InstanceName{get{object n = propDescs[ID_Name].objProperty.getCoreValue(); if(n == null) return(""); return(n.ToString());} 
			set{propDescs[ID_Name].objProperty.setProperty(value); Changed = true;}}
        public int ID { get { return (nID); } set { nID = value; } }
		#endregion

		#region IProperties Members

		/// <summary>
		/// 31, one for each property ID, the computed read-only ones included.
		/// </summary>
		public int Count
        {
            get
            {
                return (PropertyCount);
            }
        }

        /// <summary>
        /// Names come from the localized table; PROPNames serves only for the bounds check.
        /// </summary>
        public string GetPropertyName(int index)
        {
            if (index >= 0 && index < PROPNames.Length)
                return (clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index));
            else
                return ("");
        }

        public string GetPropertyDesc(int index)
        {
            if (index >= 0 && index < PROPDescs.Length)
                return (clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index));
            else
                return ("");
        }

        // properties
        private static void initPropertyNames()
		{
			// Default text for all 31 IDs; InitUIRes copies every index, so an ID added without an
			// entry here would get a null default.
			PROPNames[ID_Name] = "Name";		
			PROPDescs[ID_Name] = "The name"; 
			PROPNames[ID_Folder] = "Folder";		
			PROPDescs[ID_Folder] = "The folder to be processed."; 
            PROPNames[ID_Exist] = "Exist";
            PROPDescs[ID_Exist] = "Indicates whether the folder exists.";
            PROPNames[ID_ReadOnly] = "ReadOnly";
            PROPDescs[ID_ReadOnly] = "Indicates whether the folder is read-only.";
            PROPNames[ID_Parent] = "ParentFolder";
            PROPDescs[ID_Parent] = "Parent folder.";
			PROPNames[ID_IncludeSub] = "IncludeSub";		
			PROPDescs[ID_IncludeSub] = "If this property is set to True, the methods will involve all level of sub-folders. If this property is set to False, the methods will not involve the sub-folders."; 
            PROPNames[ID_SubDirCnt] = "FolderCount";
            PROPDescs[ID_SubDirCnt] = "The number of sub folders, not including the next levels of sub-folders.";
            PROPNames[ID_FileCnt] = "FileCount";
            PROPDescs[ID_FileCnt] = "The number of files, not including the next levels of sub-folders.";
            PROPNames[ID_Empty] = "Empty";
            PROPDescs[ID_Empty] = "Indicates whether the folder is empty.";
            PROPNames[ID_ActDir] = "ActionFolder";		
			PROPDescs[ID_ActDir] = "When executing ActOnFolders/ActOnFiles methods, this property indicates the folder currently to be acted on."; 
			PROPNames[ID_ActParent] = "ParentActionFolder";
			PROPDescs[ID_ActParent] = "When executing ActOnFolders/ActOnFiles methods, this property indicates the parent folder of the folder currently to be acted on."; 
			PROPNames[ID_ActFile] = "ActionFile";		
			PROPDescs[ID_ActFile] = "When executing ActOnFolders/ActOnFiles methods, this property indicates file currently to be acted on."; 
			PROPNames[ID_AbortError] = "AbortOnError";		
			PROPDescs[ID_AbortError] = "When executing ActOnFolders and ActOnFiles methods, if this property is set to True, an execution error on one folder/file will cause the whole operation aborted."; 
			PROPNames[ID_Error] = "Error";		
			PROPDescs[ID_Error] = "If the last method failed, this property is True."; 
			PROPNames[ID_ErrMsg] = "ErrorMessage";		
			PROPDescs[ID_ErrMsg] = "When Error property is True, this property provides the error message." ;
            PROPNames[ID_Windows] = "WindowsFolder";
            PROPDescs[ID_Windows] = "The Windows directory or SYSROOT. This corresponds to the %windir% or %SYSTEMROOT% environment variables. A typical path is C:\\Windows.";
            PROPNames[ID_System32] = "SystemFolder";
            PROPDescs[ID_System32] = "The Windows System folder. A typical path is C:\\Windows\\System32.";
            PROPNames[ID_Program] = "ProgramFolder";
            PROPDescs[ID_Program] = "The Program Files folder. A typical path is C:\\Program Files.";
            PROPNames[ID_ProgCommon] = "CommonProgramFolder";
            PROPDescs[ID_ProgCommon] = "A folder for components that are shared across applications. A typical path is C:\\Program Files\\Common. Valid only for Windows NT, Windows 2000, and Windows XP systems. Not valid for Windows Millennium Edition (Windows Me).";
            PROPNames[ID_Personal] = "PersonalFolder";
            PROPDescs[ID_Personal] = "The file system directory used to physically store a user's common repository of documents. A typical path is C:\\Documents and Settings\\username\\My Documents. This should be distinguished from the virtual My Documents folder in the namespace.";
            PROPNames[ID_MyPictures] = "MyPictureFolder";
            PROPDescs[ID_MyPictures] = "The file system directory that serves as a common repository for image files. A typical path is C:\\Documents and Settings\\username\\My Documents\\My Pictures.";
            PROPNames[ID_LocalAppDat] = "LocalApplicationDataFolder";
            PROPDescs[ID_LocalAppDat] = "The file system directory that serves as a data repository for local (nonroaming) applications. A typical path is C:\\Documents and Settings\\username\\Local Settings\\Application Data.";
            PROPNames[ID_IntnetCach] = "InternetCacheFolder";
            PROPDescs[ID_IntnetCach] = "The file system directory that serves as a common repository for temporary Internet files. A typical path is C:\\Documents and Settings\\username\\Local Settings\\Temporary Internet Files.";
            PROPNames[ID_History] = "HistoryFolder";
            PROPDescs[ID_History] = "The file system directory that serves as a common repository for Internet history items.";
            PROPNames[ID_Cookies] = "CookiesFolder";
            PROPDescs[ID_Cookies] = "The file system directory that serves as a common repository for Internet cookies. A typical path is C:\\Documents and Settings\\username\\Cookies.";
            PROPNames[ID_CommAppDat] = "CommonApplicationDataFolder";
            PROPDescs[ID_CommAppDat] = "The file system directory containing application data for all users. A typical path is C:\\Documents and Settings\\All Users\\Application Data.";
            PROPNames[ID_CommDoc] = "CommonDocumentFolder";
            PROPDescs[ID_CommDoc] = "The file system directory that contains documents that are common to all users. A typical paths is C:\\Documents and Settings\\All Users\\Documents. Valid for Windows NT systems and Microsoft Windows® 95 and Windows 98 systems with Shfolder.dll installed.";
            PROPNames[ID_AppData] = "ApplicationDataFolder";
            PROPDescs[ID_AppData] = "The file system directory that serves as a common repository for application-specific data. A typical path is C:\\Documents and Settings\\username\\Application Data. This CSIDL is supported by the redistributable Shfolder.dll for systems that do not have the Microsoft® Internet Explorer 4.0 integrated Shell installed.";
            PROPNames[ID_CommAdmin] = "CommonAdminFolder";
            PROPDescs[ID_CommAdmin] = "The file system directory containing administrative tools for all users of the computer.";
            PROPNames[ID_AdminTools] = "AdminToolsFolder";
            PROPDescs[ID_AdminTools] = "The file system directory that is used to store administrative tools for an individual user. The Microsoft Management Console (MMC) will save customized consoles to this directory, and it will roam with the user.";
            PROPNames[ID_CurDir] = "CurrentFolder";
            PROPDescs[ID_CurDir] = "The current working folder.";
        }

		/// <summary>
		/// Per-instance descriptors; each holds the objProperty value that DO, the indexer and the
		/// batch walks read and write.
		/// </summary>
		private clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];
		/// <summary>
		/// Creates each descriptor with its ID and default value: an empty string, 0, false, or
		/// true for Empty. Computed and status properties get both bReadOnly and bRuntimeReadOnly,
		/// so setProperty(int, ...) refuses them, while this class still writes them through
		/// objProperty.setProperty directly; Folder, IncludeSub and AbortOnError are the ones left
		/// writable.
		/// </summary>
		private void initPropertyTypes()
		{
			propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false, "");
			// Name cannot be set through setProperty(int, ...); the InstanceName setter writes it
			// directly.
			propDescs[ID_Name].bRuntimeReadOnly = true;
            propDescs[ID_Name].nAttributes = 1;
            // Folder uses clsPropRunData1Desc, unlike the other string properties here.
            propDescs[ID_Folder] = new clsPropRunData1Desc(ID_Folder, false, "");
            propDescs[ID_Parent] = new clsPropertyDesc(ID_Folder, false, "");
            propDescs[ID_Parent].bReadOnly = true;
            propDescs[ID_Parent].bRuntimeReadOnly = true;
            propDescs[ID_Exist] = new clsPropBoolDesc(ID_Exist, false, false);
            propDescs[ID_Exist].bReadOnly = true; // cannot change this
            propDescs[ID_Exist].bRuntimeReadOnly = true;
            propDescs[ID_ReadOnly] = new clsPropBoolDesc(ID_ReadOnly, false, false);
            propDescs[ID_ReadOnly].bReadOnly = true;
            propDescs[ID_ReadOnly].bRuntimeReadOnly = true;
            propDescs[ID_IncludeSub] = new clsPropBoolDesc(ID_IncludeSub, false, false);
            propDescs[ID_SubDirCnt] = new clsPropertyDesc(ID_SubDirCnt, false, 0);
            propDescs[ID_SubDirCnt].bReadOnly = true;
            propDescs[ID_SubDirCnt].bRuntimeReadOnly = true;
            propDescs[ID_FileCnt] = new clsPropertyDesc(ID_FileCnt, false, 0);
            propDescs[ID_FileCnt].bReadOnly = true;
            propDescs[ID_FileCnt].bRuntimeReadOnly = true;
            // Empty defaults to true, which matches an unset Folder; the indexer recomputes it on
            // every read.
            propDescs[ID_Empty] = new clsPropBoolDesc(ID_Empty, false, true);
            propDescs[ID_Empty].bReadOnly = true;
            propDescs[ID_Empty].bRuntimeReadOnly = true;

			propDescs[ID_ActDir] = new clsPropertyDesc(ID_ActDir, false, "");
			propDescs[ID_ActDir].bReadOnly = true;
			propDescs[ID_ActDir].bRuntimeReadOnly = true;
			propDescs[ID_ActParent] = new clsPropertyDesc(ID_ActParent, false, "");
			propDescs[ID_ActParent].bReadOnly = true;
			propDescs[ID_ActParent].bRuntimeReadOnly = true;
			propDescs[ID_ActFile] = new clsPropertyDesc(ID_ActFile, false, "");
			propDescs[ID_ActFile].bReadOnly = true;
			propDescs[ID_ActFile].bRuntimeReadOnly = true;
			propDescs[ID_AbortError] = new clsPropBoolDesc(ID_AbortError, false, false);
			propDescs[ID_Error] = new clsPropBoolDesc(ID_Error, false, false);
			propDescs[ID_Error].bReadOnly = true;
			propDescs[ID_Error].bRuntimeReadOnly = true;
			propDescs[ID_ErrMsg] = new clsPropertyDesc(ID_ErrMsg, false, "");
			propDescs[ID_ErrMsg].bReadOnly = true;
			propDescs[ID_ErrMsg].bRuntimeReadOnly = true;
            propDescs[ID_Windows] = new clsPropertyDesc(ID_Windows, false, "");
            propDescs[ID_Windows].bReadOnly = true;
            propDescs[ID_Windows].bRuntimeReadOnly = true;
            propDescs[ID_System32] = new clsPropertyDesc(ID_System32, false, "");
            propDescs[ID_System32].bReadOnly = true;
            propDescs[ID_System32].bRuntimeReadOnly = true;
            propDescs[ID_Program] = new clsPropertyDesc(ID_Program, false, "");
            propDescs[ID_Program].bReadOnly = true;
            propDescs[ID_Program].bRuntimeReadOnly = true;
            propDescs[ID_ProgCommon] = new clsPropertyDesc(ID_ProgCommon, false, "");
            propDescs[ID_ProgCommon].bReadOnly = true;
            propDescs[ID_ProgCommon].bRuntimeReadOnly = true;
            propDescs[ID_Personal] = new clsPropertyDesc(ID_Personal, false, "");
            propDescs[ID_Personal].bReadOnly = true;
            propDescs[ID_Personal].bRuntimeReadOnly = true;
            propDescs[ID_MyPictures] = new clsPropertyDesc(ID_MyPictures, false, "");
            propDescs[ID_MyPictures].bReadOnly = true;
            propDescs[ID_MyPictures].bRuntimeReadOnly = true;
            propDescs[ID_LocalAppDat] = new clsPropertyDesc(ID_LocalAppDat, false, "");
            propDescs[ID_LocalAppDat].bReadOnly = true;
            propDescs[ID_LocalAppDat].bRuntimeReadOnly = true;
            propDescs[ID_IntnetCach] = new clsPropertyDesc(ID_IntnetCach, false, "");
            propDescs[ID_IntnetCach].bReadOnly = true;
            propDescs[ID_IntnetCach].bRuntimeReadOnly = true;
            propDescs[ID_History] = new clsPropertyDesc(ID_History, false, "");
            propDescs[ID_History].bReadOnly = true;
            propDescs[ID_History].bRuntimeReadOnly = true;
            propDescs[ID_Cookies] = new clsPropertyDesc(ID_Cookies, false, "");
            propDescs[ID_Cookies].bReadOnly = true;
            propDescs[ID_Cookies].bRuntimeReadOnly = true;
            propDescs[ID_CommAppDat] = new clsPropertyDesc(ID_CommAppDat, false, "");
            propDescs[ID_CommAppDat].bReadOnly = true;
            propDescs[ID_CommAppDat].bRuntimeReadOnly = true;
            propDescs[ID_CommDoc] = new clsPropertyDesc(ID_CommDoc, false, "");
            propDescs[ID_CommDoc].bReadOnly = true;
            propDescs[ID_CommDoc].bRuntimeReadOnly = true;
            propDescs[ID_AppData] = new clsPropertyDesc(ID_AppData, false, "");
            propDescs[ID_AppData].bReadOnly = true;
            propDescs[ID_AppData].bRuntimeReadOnly = true;
            propDescs[ID_CommAdmin] = new clsPropertyDesc(ID_CommAdmin, false, "");
            propDescs[ID_CommAdmin].bReadOnly = true;
            propDescs[ID_CommAdmin].bRuntimeReadOnly = true;
            propDescs[ID_AdminTools] = new clsPropertyDesc(ID_AdminTools, false, "");
            propDescs[ID_AdminTools].bReadOnly = true;
            propDescs[ID_AdminTools].bRuntimeReadOnly = true;
            propDescs[ID_CurDir] = new clsPropertyDesc(ID_CurDir, false, "");
            propDescs[ID_CurDir].bReadOnly = true;
            propDescs[ID_CurDir].bRuntimeReadOnly = true;
            ////////////////////////////////////////////////
            clsProperty.AssignOwner(this);
		}

        // indivisual property access
        public clsPropertyDesc this[int index]
		{
			// Refreshes computed properties before returning the descriptor, so every read through
			// this indexer or getProperty touches the file system or the shell; other indices
			// return the stored descriptor unchanged, and an out-of-range index gives null.
			get
			{
				clsPropertyDesc p = null;
                if (index >= 0 && index < propDescs.Length)
                {
                    p = propDescs[index];
                    switch (index)
                    {
                        // An empty or invalid Folder yields false rather than an exception.
                        case ID_Exist:// exist
                            {
                                string curDir = clsProperty.ToString(propDescs[ID_Folder].objProperty.getCoreValue());
                                try
                                {
                                    p.objProperty.setProperty(Directory.Exists(curDir));
                                }
                                catch
                                {
                                    p.objProperty.setProperty(false);
                                }
                            }
                            break;
                        // True when the folder's ReadOnly attribute bit is set; a missing folder
                        // or any error gives false.
                        case ID_ReadOnly:
                            {
                                string curDir = clsProperty.ToString(propDescs[ID_Folder].objProperty.getCoreValue());
                                try
                                {
                                    if (Directory.Exists(curDir))
                                    {
                                        DirectoryInfo info = new DirectoryInfo(curDir);
                                        p.objProperty.setProperty((info.Attributes & FileAttributes.ReadOnly) != 0);
                                    }
                                    else
                                        p.objProperty.setProperty(false);
                                }
                                catch
                                {
                                    p.objProperty.setProperty(false);
                                }
                            }
                            break;
                        // Parent of an existing Folder, for example C:\Data\Logs gives C:\Data;
                        // otherwise an empty string.
                        case ID_Parent:
                            {
                                string curDir = clsProperty.ToString(propDescs[ID_Folder].objProperty.getCoreValue());
                                try
                                {
                                    if (Directory.Exists(curDir))
                                        p.objProperty.setProperty(System.IO.Path.GetDirectoryName(curDir));
                                    else
                                        p.objProperty.setProperty("");
                                }
                                catch
                                {
                                    p.objProperty.setProperty("");
                                }
                            }
                            break;
                        // Counts only direct sub-folders, not deeper levels; errors such as denied
                        // access give 0.
                        case ID_SubDirCnt:
                            {
                                string curDir = clsProperty.ToString(propDescs[ID_Folder].objProperty.getCoreValue());
                                try
                                {
                                    if (Directory.Exists(curDir))
                                    {
                                        string[] list = Directory.GetDirectories(curDir);
                                        if (list == null)
                                            p.objProperty.setProperty(0);
                                        else
                                            p.objProperty.setProperty(list.Length);
                                    }
                                    else
                                        p.objProperty.setProperty(0);
                                }
                                catch
                                {
                                    p.objProperty.setProperty(0);
                                }
                            }
                            break;
                        // Counts only the files directly in the folder, with the same fallback to
                        // 0.
                        case ID_FileCnt:
                            {
                                string curDir = clsProperty.ToString(propDescs[ID_Folder].objProperty.getCoreValue());
                                try
                                {
                                    if (Directory.Exists(curDir))
                                    {
                                        string[] list = Directory.GetFiles(curDir);
                                        if (list == null)
                                            p.objProperty.setProperty(0);
                                        else
                                            p.objProperty.setProperty(list.Length);
                                    }
                                    else
                                        p.objProperty.setProperty(0);
                                }
                                catch
                                {
                                    p.objProperty.setProperty(0);
                                }
                            }
                            break;
                        // Reads through this indexer so both counts are recomputed first; 0
                        // folders and 2 files give false, 0 and 0 give true, and a missing folder
                        // also gives true because both counts fall back to 0.
                        case ID_Empty:
                            {
                                int cnt = clsProperty.ToInt(this[ID_SubDirCnt].objProperty.getCoreValue());
                                int cnt2 = clsProperty.ToInt(this[ID_FileCnt].objProperty.getCoreValue());
                                p.objProperty.setProperty(cnt == 0 && cnt2 == 0);
                            }
                            break;
                        // Special folders are resolved through the shell on every read; one that
                        // cannot be resolved gives an empty string.
                        case ID_Windows:
                            p.objProperty.setProperty(GetSpecialFolder(CSIDL_WINDOWS));
                            break;
                        case ID_System32:
                            p.objProperty.setProperty(GetSpecialFolder(CSIDL_SYSTEM));
                            break;
                        case ID_Program:
                            p.objProperty.setProperty(GetSpecialFolder(CSIDL_PROGRAM_FILES));
                            break;
                        case ID_ProgCommon:
                            p.objProperty.setProperty(GetSpecialFolder(CSIDL_PROGRAM_FILES_COMMON));
                            break;
                        case ID_Personal:
                            p.objProperty.setProperty(GetSpecialFolder(CSIDL_PERSONAL));
                            break;
                        case ID_MyPictures:
                            p.objProperty.setProperty(GetSpecialFolder(CSIDL_MYPICTURES));
                            break;
                        case ID_LocalAppDat:
                            p.objProperty.setProperty(GetSpecialFolder(CSIDL_LOCAL_APPDATA));
                            break;
                        case ID_IntnetCach:
                            p.objProperty.setProperty(GetSpecialFolder(CSIDL_INTERNET_CACHE));
                            break;
                        case ID_History :
                            p.objProperty.setProperty(GetSpecialFolder(CSIDL_HISTORY));
                            break;
                        case ID_Cookies :
                            p.objProperty.setProperty(GetSpecialFolder(CSIDL_COOKIES));
                            break;
                        case ID_CommAppDat :
                            p.objProperty.setProperty(GetSpecialFolder(CSIDL_COMMON_APPDATA));
                            break;
                        case ID_CommDoc:
                            p.objProperty.setProperty(GetSpecialFolder(CSIDL_COMMON_DOCUMENTS));
                            break;
                        case ID_AppData:
                            p.objProperty.setProperty(GetSpecialFolder(CSIDL_APPDATA));
                            break;
                        case ID_CommAdmin:
                            p.objProperty.setProperty(GetSpecialFolder(CSIDL_COMMON_ADMINTOOLS));
                            break;
                        case ID_AdminTools:
                            p.objProperty.setProperty(GetSpecialFolder(CSIDL_ADMINTOOLS));
                            break;
                        // The process-wide current directory, which SetCurrentFolder changes.
                        case ID_CurDir:
                            p.objProperty.setProperty(Directory.GetCurrentDirectory());
                            break;
                    }
                }
                return (p);
			}
		}

		// get the property descriptor objec of the specific index
		public clsPropertyDesc GetDescObject(int index)
		{
			// Returns the stored descriptor without the refresh the indexer performs, so a
			// computed value may be out of date.
			if(propDescs != null && index >= 0 && index < propDescs.Length)
				return(propDescs[index]);
			return(null);
		}

		// notification that property changed via Range dialog box. Need to perform reboundData or OnChange here.
		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			// Only marks the instance as changed; rawData and bReload are not used.
			if(index >= 0 && index < PropertyCount)
			{
				try
				{
					Changed = true;
				}
				catch
				{
				}
			}
		}

		// if true, it cannot be unchanged. It becomes unchanged when it is loaded
		private bool bDirty = false;
		/// <summary>
		/// Writes are ignored in run mode, so only design-time edits make the instance dirty.
		/// </summary>
		public bool Changed
		{
			get
			{
				return(bDirty);
			}
			set
			{
				if (!clsAppGlobals.RunMode)
					bDirty = value;
			}
		}

		/// determine the derived type of new property and call setProperty() of another overlap, 
		///	or recreate the property value in IDE mode if not multiple valued, or index is out of range
		/// When runtime this function uses the actual type's setProperty().
		public void setProperty(int index, object key, object oValue)
		{
            // Silently refuses out-of-range indices and runtime read-only properties. Multi-valued
            // properties are set under the given key and single-valued ones ignore it; the change
            // notification follows only when the property reports success.
            if (index >= 0 && index < propDescs.Length && !propDescs[index].bRuntimeReadOnly)
			{
				// call derived virtual setProperty()
				bool bRet;
				if (propDescs[index].objProperty.IsMultipleValued())
					bRet = propDescs[index].objProperty.setProperty(key, oValue);
				else
					bRet = propDescs[index].objProperty.setProperty(oValue);
				
				if(bRet)
				{
					// notify
					bool bDummy = false;
					OnPropertyChange(index, oValue, ref bDummy);
				}
			}
		}

		/// Returns the derived type of the specified property's core value.
		/// When runtime this function uses the actual type's getProperty().
		public object getProperty(int index, object key)
		{
			// Goes through the indexer, so computed properties such as FileCount are refreshed
			// before their value is returned; an out-of-range index gives null.
			clsPropertyDesc p = this[index];
			if (p != null)
			{
				// call derived getProperty()
				if (p.objProperty.IsMultipleValued())
					return(p.objProperty.getCoreValue(key));
				else
					return(p.objProperty.getCoreValue());
			}
			else
				return(null);
		}
        #endregion

		#region ISerializable Members
		/// <summary>
		/// Serialize the object
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Saving is delegated to clsPerformerSerializer, constructed with this instance.
			clsPerformerSerializer obj = new clsPerformerSerializer(this);
			obj.Save(info, context);
		}

		/// <summary>
		/// Deserialize the objcet
		/// </summary>
		protected EPFolder(SerializationInfo info, StreamingContext context) 
		{
			// Init runs before the serializer is given this instance, so the descriptors and
			// events exist when Load runs.
			Init();

			clsPerformerSerializer obj = new clsPerformerSerializer(this);
			obj.Load(info, context);
		}
		#endregion

		#region Implement IUIResource
		// object name
		private static void InitUIRes()
		{
			// create objects
			objUIType = new clsUIMessages(2, CatID, TYPENAME, 0, TYPENAME);
			// Entry 0 is the type name and entry 1 the description, read back by StaticTypeName
			// and StaticDescription.
			objUIType.SetDefault(0, TYPENAME);
			objUIType.SetDefault(1, sDesc);
			// Each table gets its size, CatID, TYPENAME, a number (100, 300, 600, 800, 1000 and
			// 1200 in turn) and a caption; the entry index in each table matches the property,
			// event or method index.
			objUIProperty = new clsUIMessages(PropertyCount, CatID, TYPENAME, IDE_Finish1, "Properties");
			objUIPropertyDesc = new clsUIMessages(PropertyCount, CatID, TYPENAME, 300, "Property descriptions");
			ushort i = 0;
			for(; i < PropertyCount; i++)
			{
				objUIProperty.SetDefault(i, PROPNames[i]);
				objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
			}
			objUIEvent = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 600, "Events");
			objUIEventDesc = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 800, "Event descriptions");
			for (i = 0; i < eventCount; i++)
			{
				objUIEvent.SetDefault (i, EventNames[i]);
				objUIEventDesc.SetDefault (i, EventDescs[i]);
			}
			objUIMethod = new clsUIMessages((ushort)MethodCount, CatID, TYPENAME, 1000, "Method");
			objUIMethodDesc = new clsUIMessages((ushort)MethodCount, CatID, TYPENAME, 1200, "Method descriptions");
			for(i = 0; i < MethodCount; i++)
			{
                // Method text defaults come from the clsMethod objects, so initMethodEventNames
                // must already have run.
                objUIMethod.SetDefault(i, objMethods[i].MethodName);
                objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
			}
		}

		/// <summary>
		/// Returns a new array on each call, holding the seven shared tables in a fixed order.
		/// </summary>
		public IUIText[] GetUITexts()
		{
			IUIText[] pAry = new IUIText[7];
			pAry[0] = objUIType;
			pAry[1] = objUIProperty;
			pAry[2] = objUIPropertyDesc;
			pAry[3] = objUIEvent;
			pAry[4] = objUIEventDesc;
			pAry[5] = objUIMethod;
			pAry[6] = objUIMethodDesc;
			return(pAry);
		}

		/// <summary>
		/// Lists no files; the result is always an empty string.
		/// </summary>
		public string DistributionFiles()
		{
			string sRet = "";
			return(sRet);
		}
		#endregion
		#endregion
		#region Code
		/// <summary>
		/// Deletes files, never folders. For A holding a.txt and a sub-folder B with b.txt,
		/// bIncludeSub false deletes only a.txt, while true deletes both and leaves A and B. A
		/// failure on one file throws out of the whole call and leaves the later files in place.
		/// </summary>
		protected void deleteFiles(string sFolder, bool bIncludeSub)
		{
			string[] list = Directory.GetFiles(sFolder);
			if(list != null)
			{
				for(int i = 0; i < list.Length; i++)
					File.Delete(list[i]);
			}
			if(bIncludeSub)
			{
				list = Directory.GetDirectories(sFolder);
				if(list != null)
				{
					for(int i = 0; i < list.Length; i++)
						deleteFiles(list[i], bIncludeSub);
				}
			}
		}

		/// <summary>
		/// Deletes every file and sub-folder of sFolder but keeps sFolder itself; files go first,
		/// then each sub-folder is removed recursively.
		/// </summary>
		protected void deleteSub(string sFolder)
		{
			string[] list = Directory.GetFiles(sFolder);
			if(list != null)
			{
				for(int i = 0; i < list.Length; i++)
					File.Delete(list[i]);
			}
			list = Directory.GetDirectories(sFolder);
			if(list != null)
			{
				for(int i = 0; i < list.Length; i++)
					Directory.Delete(list[i], true);
			}
		}

		/// <summary>
		/// Depth-first walk over sub-folders: for each one it sets ActionFolder and
		/// ParentActionFolder, runs the task, raises FinishOne and then, when bIncludeSub is true,
		/// recurses into it. Each call resets Error, raises SubFolder at its start and Finish at
		/// its end, so a tree of root, X and X\Y raises Finish three times.
		/// </summary>
		protected void actOnAllFolders(string sFolder, bool bIncludeSub, clsTask objTask, object sender, EPSTDEventArgs e)
		{
			EventArgs E = new EventArgs();
			propDescs[ID_Error].objProperty.setProperty(false);
			// SubFolder fires before this level sets any action properties, so handlers see the
			// values the caller left: DO's root values, or the child folder being entered with its
			// parent.
			eFolder.epHandler(this, E);

			string[] list = Directory.GetDirectories(sFolder);
			if(list != null)
			{
				for(int i = 0; i < list.Length; i++)
				{
					propDescs[ID_ActDir].objProperty.setProperty(list[i]);
					propDescs[ID_ActParent].objProperty.setProperty(sFolder);
					// Yields the rest of this thread's time slice to other ready threads between
					// items.
					Thread.Sleep(0);
					try
					{
						// The task runs with the sender and event arguments DO received, and
						// e.EventID is passed on as its event ID.
						clsTask.OnExecuteTask(objTask, sender, e, e.EventID, null);
						eFinish1.epHandler(this, E);
					}
					catch(Exception exc)
					{
						// With AbortOnError true, the break ends only this level's loop, so
						// callers higher in the recursion continue with their next sub-folder.
						propDescs[ID_Error].objProperty.setProperty(true);
						propDescs[ID_ErrMsg].objProperty.setProperty(exc.Message);
						eError.epHandler(this, E);
						if(clsProperty.ToBool(propDescs[ID_AbortError].objProperty.getCoreValue()))
							break;
					}
					// Runs even after a failed task on this folder, because the catch falls
					// through unless it breaks.
					if(bIncludeSub)
						actOnAllFolders(list[i], bIncludeSub, objTask, sender, e);
				}
			}
			eFinish.epHandler(this, E);
		}

		/// <summary>
		/// Handles the files of one folder, then its sub-folders: ActionFolder is set to sFolder,
		/// and each file becomes ActionFile before the task runs. When bIncludeSub is true, each
		/// sub-folder is walked by a recursive call after ParentActionFolder is set to sFolder.
		/// Each call resets Error and raises SubFolder at its start and Finish at its end.
		/// </summary>
		protected void actOnAllFiles(string sFolder, bool bIncludeSub, clsTask objTask, object sender, EPSTDEventArgs e)
		{
			EventArgs E = new EventArgs();
			propDescs[ID_Error].objProperty.setProperty(false);
			propDescs[ID_ActDir].objProperty.setProperty(sFolder);
			eFolder.epHandler(this, E);

			string[] list = Directory.GetFiles(sFolder);
			if(list != null)
			{
				for(int i = 0; i < list.Length; i++)
				{
					propDescs[ID_ActFile].objProperty.setProperty(list[i]);
					Thread.Sleep(0);
					try
					{
						clsTask.OnExecuteTask(objTask, sender, e, e.EventID, null);
						eFinish1.epHandler(this, E);
					}
					catch(Exception exc)
					{
						propDescs[ID_Error].objProperty.setProperty(true);
						propDescs[ID_ErrMsg].objProperty.setProperty(exc.Message);
						eError.epHandler(this, E);
						// With AbortOnError true, the break leaves only the file loop; the
						// sub-folders of this folder are still walked when bIncludeSub is true.
						if(clsProperty.ToBool(propDescs[ID_AbortError].objProperty.getCoreValue()))
							break;
					}
				}
			}
			if(bIncludeSub)
			{
				list = Directory.GetDirectories(sFolder);
				if(list != null)
				{
					for(int i = 0; i < list.Length; i++)
					{
						// Set again before each recursive call because the previous child's walk
						// may have overwritten it with its own folder.
						propDescs[ID_ActParent].objProperty.setProperty(sFolder);
						actOnAllFiles(list[i], bIncludeSub, objTask, sender, e);
					}
				}
			}
			eFinish.epHandler(this, E);
		}
		#endregion
	}
}
