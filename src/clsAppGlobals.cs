using System; 
using System.Windows.Forms;
using System.ComponentModel;
using System.Text;

namespace CyvoLix
{
	/// <summary>
    /// clsAppGlobals class shared by CyvoLix and EPExtObjects assemblies. 
    /// 
    /// </summary>
    public class clsAppGlobals : ILoadable
	{
        /// <summary>
        /// IPerformer group string to identify types of objects used in search criteria.
        /// </summary>
        public const string IPERFORMER = "IPerformer";

        /// <summary>
        /// Indexes in ep.objCtrlTypes.
        /// </summary>
        public enum AppResIDs { RES_CTRLCAT_ONPAGE = 7 };

        /// <summary>
        /// NotifyFramework object used to close property and action windows.
        /// </summary>
        public static fnSimpleNotify       ClosePropertyWindow    = null;

        /// <summary>
        /// IDefaultsProvider object used to provide default colors and fonts to designer windows (via EPShow so far).
        /// </summary>
        public static IDefaultsProvider    DefaultsProvider    = null;
        
        /// <summary>
        /// Framework to set bounds after EPLoadablePage is completely loaded prior to entering the runtime.
        /// </summary>
        public static fnShowSelectionDialog OnSetFormBounds = null;

        /// <summary>
        /// Shared mouse event object.
        /// </summary>
        public static MouseEvent MouseEventObject = new MouseEvent();

        /// <summary>
        /// Performer type manager.
        /// </summary>
        private static clsIPerformerTypes objIPerformertypes = new clsIPerformerTypes();

        /// <summary>
        /// Buffer used while pages are loaded.
        /// </summary>
        public static clsPageLoadBuffer pageLoadBuffer = new clsPageLoadBuffer();

        /// <summary>
        /// Currently selected object.
        /// </summary>
        public static object CurrentObject = null;

        /// <summary>
        /// Modules container that keeps track of module dialog child forms. 
        /// </summary>
        private static ModuleFormManager dialogues = new ModuleFormManager();

        /// <summary>
        /// The instance exists only to serve ILoadable; all state is static and shared by the whole
        /// process.
        /// </summary>
        public clsAppGlobals()
        {
        }

        /// <summary>
        /// Retrieve the type manager of this loadable.
        /// </summary>
        clsTypes ILoadable.GetLoadableTypeManager()
        {
            // Returns the same shared manager that PerformerFactory exposes.
            return objIPerformertypes;
        }

        /// <summary>
        /// Show a message box with the caption, buttons and icon specified.
        /// </summary>
        public static DialogResult MsgBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return dialogues.MsgBox(text, caption, buttons, icon);
        }

        /// <summary>
        /// Show a module dialog box with the owner form specified.
        /// </summary>
        public static DialogResult ShowModule(Component frmDialog, IWin32Window ownerForm)
        {
            return dialogues.ShowModule(frmDialog, ownerForm);
        }

        /// <summary>
        /// Show a message box with the owner, caption, buttons and icon specified.
        /// </summary>
        public static DialogResult MsgBox(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return dialogues.MsgBox(owner, text, caption, buttons, icon);
        }

        /// <summary>
        /// Show a message box with the owner specified.
        /// </summary>
        public static DialogResult MsgBox(IWin32Window owner, string text)
        {
            return dialogues.MsgBox(owner, text);
        }

        /// <summary>
        /// Show an information message box with the owner and caption specified.
        /// </summary>
        public static DialogResult MsgBox(IWin32Window owner, string text, string caption)
        {
            return dialogues.MsgBox(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Show an information message box with the owner, caption and buttons specified.
        /// </summary>
        public static DialogResult MsgBox(IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
        {
            return dialogues.MsgBox(owner, text, caption, buttons, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Show a message box.
        /// </summary>
        public static DialogResult MsgBox(string text)
        {
            return dialogues.MsgBox(text);
        }

        /// <summary>
        /// Delegate called to all dialog boxes to close.
        /// </summary>
        public static void CloseAllDialog(){ dialogues.CloseAll(); }

        /// <summary>
        /// Check to see if there are any module dialog boxes visible.
        /// </summary>
        public static bool HasDialog(){ return dialogues.HasDialog(); }

        /// <summary>
        /// Check to see if a particular module dialog boxe is visible.
        /// </summary>
        public static bool HasDialog(int nPageID){ return dialogues.HasDialog(nPageID); }

        /// <summary>
        /// Framework to show form as a regular modeless dialog box.
        /// </summary>
        public static bool ShowNonModule(System.Windows.Forms.Form f)
        {
            bool bRet = dialogues.ShowNonModule(f);
            // The page is reported only for forms that implement IPerformer and only when
            // OnShowPage is set; the result of ShowNonModule is returned either way.
            if (OnShowPage != null)
            {
                int ID=0;
                IPerformer p = f as IPerformer;
                if(p!=null)
                {
                    ID = p.ID;
                    OnShowPage(ID);
                }
            }
            return bRet;
        }

        /// <summary>
        /// Framework to determine whether the current mode is changed from the designing mode to the runtime mode
        /// or vice versus.
        /// </summary>
        public static event EventHandler OnDesignRunChange;

        /// <summary>
        /// Event to notify objects that the application is initialized during starting time.
        /// </summary>
        public static event EventHandler OnAppStarting;

        /// <summary>
        /// Event to notify objects that the application is about to close
        /// </summary>
        public static event EventHandler OnAppClosing;
		
        /// <summary>
        /// Retrieve the Loadable type manager - clsLoadableType. 
        /// </summary>
        public static clsIPerformerTypes PerformerFactory
        {
            get { return objIPerformertypes; }
        }

        /// <summary>
        /// Notifies objects that the runtime mode has been toggled.
        /// </summary>
        public static void NotifyModeChange()
        {
            // Handlers receive null for both the sender and the args.
            if(OnDesignRunChange!=null)
                OnDesignRunChange(null,null);
        }

        /// <summary>
        /// Notifies objects that the application is initialized.
        /// </summary>
        public static void NotifyAppStarting()
        {
            if(OnAppStarting!=null)
                OnAppStarting(null, null);
        }

        /// <summary>
        /// Notifies objects that the application is about to close.
        /// </summary>
        public static void NotifyAppClosing()
        {
            if(OnAppClosing!=null)
                OnAppClosing(null, null);
        }

        /// <summary>
        /// Check to see if the application is running in the Screen Saver mode.
        /// </summary>
        public static bool InScreenSaver
        {
            get { return bScreenSaverMode; }
        }

        /// <summary>
        /// Check to see if the application is running in the run-time mode.
        /// </summary>
        public static bool RunMode
        {
            get { return bRunMode; }
            set { bRunMode = value; }
        }
				
        /// <summary>
        /// Framework to create menu item for the on/off event handlers. 
        /// </summary>
        /// <param name="mnuItemColl">menu collection</param>
        /// <param name="p">owner object</param>
        /// <param name="i">event index</param>
        public static void AddEventMenu(Menu.MenuItemCollection mnuItemColl, IPerformer p, int i, System.Windows.Forms.Form frmCaller)
        {
            IEvent ev = p.getEventByIndex(i);

			if(ev!=null)
			{
				// The label is resolved through the event's ID, not the index i, so the menu text
				// follows the event object returned.
				clsEventMenuItem mnuItem = new clsEventMenuItem( p.getEventNameByID( ev.ID ) );

				mnuItem.p = p;
				mnuItem.e = ev;
				mnuItem.frmCaller = frmCaller;
				// OnAssignActions is read when the menu is built; handlers assigned later are not
				// attached to items already created. The handler gets the clsEventMenuItem as
				// sender, carrying the performer, event and caller form.
				mnuItem.Click += OnAssignActions;
				mnuItemColl.Add(mnuItem);

				// Multi events nest their sub events under this item, recursively, through the
				// other overload.
				if(ev is clsMultiEvent)
				{
					AddEventMenu(mnuItem, p, (clsMultiEvent) ev, frmCaller);
				}
			}
			else
			{
				// A missing event is reported and skipped, so the menu is built without it rather
				// than aborting.
				NotifyException( null, new Exception( "Event object not created for " + p.InstanceName + " event index:" + i));
			}
        }
		
        /// <summary>
        /// Framework to create the on/off event handlers for the designer window.  
        /// </summary>
        /// <param name="p">owner object</param>
        public static System.Windows.Forms.MenuItem CreateEventMenus(IPerformer p, System.Windows.Forms.Form frmCaller)
        {
			System.Windows.Forms.MenuItem menuMain=null;
            int i;
            int nEventCount = p.getEventCount();

			// Returns null when the performer has no events; callers must check before adding. A
			// null p throws here, unlike CreateActionMenus.
			if(nEventCount>0 )
			{
				// boolean on/off should always come before action as each action can be associated with each event choice
				// so need to define boolean values prior to actions
				menuMain = new System.Windows.Forms.MenuItem(objUIText.GetText(ep.objMenus,(ushort) (UIMenu.Boolean_On_Off)) );
				for(i=0;i<nEventCount;i++)
				{
                    AddEventMenu(menuMain.MenuItems, p, i, frmCaller);
                    // Only the first 31 events (indexes 0 to 30) are listed when there are more
                    // than 36; the rest are replaced by an Edit Properties item. With 31 to 36
                    // events, all are listed.
                    if (i == 30 && nEventCount > 36)
                    {
                        // give user a chance to open property window
                        MenuItem mnu = new MenuItem(objUIText.GetText(ep.objMenus, (ushort)UIMenu.Edit_Properties));
                        // If hfnOpenPropertyWindow is null the item is still added, but it does
                        // nothing on click.
                        mnu.Click += hfnOpenPropertyWindow;
                        menuMain.MenuItems.Add(mnu);
                        break;
                    }

				}
			}
			return menuMain;
        }

        /// <summary>
        /// Framework to create the actions in the designer window. 
        /// </summary>
        /// <param name="i">exported method index</param> 
        public static void AddActionMenu(Menu.MenuItemCollection mnuItemColl, IPerformer p, int i, System.Windows.Forms.Form frmCaller)
        {
			clsMethodMenuItem mnuItem;
            // The index must lie within getMethodCount; this method does no bounds or null check
            // on the clsMethod returned.
            clsMethod m = p.getMethod(i);

            mnuItem = new clsMethodMenuItem( m.MethodName );
            mnuItem.p = p;
            mnuItem.method = m;
            mnuItem.frmCaller = frmCaller;
            // As with events, OnCreateAction is captured when the item is built.
            mnuItem.Click+=OnCreateAction;
            mnuItemColl.Add( mnuItem );
        }

        /// <summary>
        /// Framework to create the mutually exclusive actions from the list submitted. 
        /// </summary>
        /// <param name="p">owner object</param>
        public static System.Windows.Forms.MenuItem CreateActionMenus(IPerformer p, System.Windows.Forms.Form frmCaller)
        {
            System.Windows.Forms.MenuItem actionMenu=null;

			int j, nCount;

			// A null performer or one with no methods yields null, not an empty menu.
			if(p!=null )
			{
				nCount = p.getMethodCount();
				if(nCount>0)
				{
				    actionMenu = new System.Windows.Forms.MenuItem(objUIText.GetText(ep.objMenus,(ushort) (UIMenu.New_Action)) );

                    for(j=0;j<nCount;j++)
                    {
                        AddActionMenu(actionMenu.MenuItems, p, j, frmCaller);
                    }
				}
			}

			return actionMenu;
        }

        /// <summary>
        /// Framework to create the context menu for the designer window. 
        /// </summary>
        /// <param name="onDelete">delete control handler</param>
        /// <param name="uiTexts">UI text object for menu</param>
        /// <param name="p">owner object</param>
        /// <param name="nExcludes">numeric for various menus</param>
        public static ContextMenu CreateComponentMenu( EventHandler onDelete, IUIText[] uiTexts, IPerformer p, System.Windows.Forms.Form frmCaller, int nExcludes )
        {
            // Any exception while building is reported and the menu built so far is still
            // returned, so callers always get a non-null, possibly partial menu.
            ContextMenu mnu = new ContextMenu();
			try
			{
				MenuItem mItem;

				if(onDelete!=null)
				{
					mItem = new MenuItem(objUIText.GetText(ep.objButtons,(ushort) (UIButton.Delete)));
					mItem.Click += onDelete;
					mnu.MenuItems.Add( mItem );
				}
				
                if (hfnOpenPropertyWindow != null)
                {
                    // The performer is stored on the item so the property-window handler can know
                    // which object to show.
                    MenuItemObject mnuitem = new MenuItemObject(objUIText.GetText(ep.objUIForms,(ushort) (UIForms.Edit_properties )));
                    mnuitem.Click += hfnOpenPropertyWindow;

                    mnuitem.data = p;
                    mnu.MenuItems.Add(mnuitem);
                }

               if (CreatePerformerMenu != null)
                    CreatePerformerMenu(mnu, p, frmCaller);


                // The UI text editing item is offered only when texts are editable and texts were
                // supplied.
                if (!objUIText.ReadOnly && uiTexts != null )
                {
                    mItem = objUIText.CreateUIMenuItem(uiTexts, frmCaller);
					mnu.MenuItems.Add( mItem );
				}

				if(p != null)
				{
                    // Actions are added before events; the event (Boolean On/Off) menu is built
                    // separately with its own heading.
                    mItem = CreateActionMenus( p, frmCaller );
                    if(mItem!=null)
						mnu.MenuItems.Add( mItem );

                    mItem = CreateEventMenus( p, frmCaller );
                    if(mItem!=null)
						mnu.MenuItems.Add( mItem );

                    // Bit 0 of nExcludes suppresses the Show Connections item; other bits are not
                    // read here.
                    if( (nExcludes & 0x01) == 0 )
                    {
                        if (OnShowPageMap != null)
                        {
                            int nPageID = 0;
                            // local ID is no longer referred to the page ID
                            // to get the page ID we need to have the id of the performer's container - the page object
                            if (p.ParentID == 0 || p.ParentID == -1)
                                nPageID = p.ID;                                // a container
                            else
                                nPageID = p.ParentID;

                            MenuItemObject mnuitem = new MenuItemObject(objUIText.GetText(ep.objMenus, (ushort)UIMenu.ShowConnections));
                            mnuitem.data = nPageID;
                            mnuitem.Click += OnShowPageMap;
					
					        mnu.MenuItems.Add( mnuitem );
                        }
                    }
				}

				if(CreateMainMenu!=null)
				{
					// A separator keeps the application menu items apart from the component items
					// above.
					mnu.MenuItems.Add(new MenuItem("-"));
					CreateMainMenu(mnu);
				}
			}
			catch(Exception e)
            {
                NotifyException(null, e);
			}
			return mnu;
        }

        /// <summary>
        /// Framework to create the on/off event handlers for the designer window.  
        /// </summary>
        /// <param name="p">owner object</param>
        public static void AddEventMenu(clsEventMenuItem mnuItem, IPerformer p, clsMultiEvent em, System.Windows.Forms.Form frmCaller)
        {
            IEvent ev;
            clsEventMenuItem mnu;
            int cnt = em.Count;
            // Recursion follows the nesting of multi events, with no depth limit.
            int ii;

            for(ii=0;ii<cnt;ii++)
            {
                ev = em[ii];
                mnu = new clsEventMenuItem( p.getEventNameByID( ev.ID ) );
                mnu.p = p;
                mnu.e = ev;
                mnu.frmCaller = frmCaller;
                mnu.Click+=OnAssignActions;
                mnuItem.MenuItems.Add( mnu );

                if(ev is clsMultiEvent)
                {
                    AddEventMenu(mnu, p, (clsMultiEvent) ev, frmCaller);
                }

                // In sub-menus the cut is at 31 entries (indexes 0 to 30) whenever there are more
                // than 31, unlike the top level, which allows up to 36.
                if( ii == 30 && cnt > 31)
                {
                    // give user a chance to open property window
                    MenuItem mnu2= new MenuItem(objUIText.GetText(ep.objMenus, (ushort)UIMenu.Edit_Properties));
                    mnu2.Click += hfnOpenPropertyWindow;
                    mnuItem.MenuItems.Add(mnu2);
                    break;
                }
            }
        }

        /// <summary>
        /// Framework to turn an exception into a message including inner exceptions and stack trace. 
        /// </summary>
        /// <param name="e">raw exception object</param>
        public static string FormExceptionMessage(Exception e) 
        {
            StringBuilder sExceptionMessage = new StringBuilder("");
            // Walks the whole InnerException chain, outermost first, so each level gets its own
            // message and stack trace.
            while(e!=null)
            {
                sExceptionMessage.Append(e.Message);
                sExceptionMessage.Append("\r\nStackTrace:");
                if(e.StackTrace!=null)
                    sExceptionMessage.Append(e.StackTrace);
                else
                    sExceptionMessage.Append("Not available");

                e = e.InnerException;
                    
                if(e!=null)
                    sExceptionMessage.Append("\r\nInner exception:");
            }

            return  sExceptionMessage.ToString();
        }

        /// <summary>
        /// Framework to notify exceptions from the backend objects to the ui.
        /// </summary>
        /// <param name="sender">exception thrower</param>
        /// <param name="e">exception object</param>
        public static void NotifyException(object sender, Exception e) 
        {
            string sTrace = "\r\n***********************************";
            // sErr ends up with the full formatted chain followed by each message again, so
            // messages appear twice in the text shown.
            string sErr = "Exception occured.\r\n" + FormExceptionMessage(e);

            // sTrace collects only messages and stack traces between star rule lines, and goes to
            // the handler as the trace text.
            while(e!=null)
            {
                sErr += ("\r\n" + e.Message);
                sTrace += ("\r\n" + e.Message);

                if(e.StackTrace!=null)
                {
                    sTrace += ("\r\n" + e.StackTrace);
                }

                e = e.InnerException; 
            }

            sTrace += "\r\n***********************************\r\n";

			// Without an OnException handler the error falls back to a message box, which blocks
			// the caller until it is dismissed.
			if(OnException != null)
			{
                OnException(sender, sTrace, sErr);
			}
			else
			{
                MsgBox(sErr);
			}
        }

        /// <summary>
        /// Framework to write trace information from the backend objects to the ui.
        /// </summary>
        /// <param name="sender">trace the thrower</param>
        /// <param name="sMsg">trace message</param>
        public static void WriteTraceInfo(object sender, string sMsg)
        { 
            // A null sender throws here when WriteTrace is set.
            if(WriteTrace != null)
                WriteTrace(sender.ToString() + ":" + sMsg);
        }

        /// <summary>
        /// Find the first EP form that owns the specific control or its ancestors. 
        /// </summary>
        /// <param name="ctrl">source control</param>
        public static EPForm Findform(Control ctrl)
        {
            // FindForm returns the top-level Form, which may not be an EPForm when an EPForm is
            // hosted as a child control; the loop then walks up the parents to find the nearest
            // EPForm.
            EPForm f = ctrl.FindForm() as EPForm;

            if(f==null)
            {
                Control p = ctrl.Parent; 
                while(f==null && p!=null)
                {
                    if(p is EPForm)
                        f = p as EPForm;
                    else
                    {
                        f = p.FindForm() as EPForm;
                        if(f==null)
                        p = p.Parent; //cascade search up to its parents.
                    }
                }
            }

            return f; // no available
        }

        public static void RegisterDeviceMonitor(IHealthMonitor device)
        {
            // The device monitors are shared across the process.
            healthMonitor.Add(device);
        }

        public static void UnregisterDeviceMonitor(IHealthMonitor device)
        {
            healthMonitor.Remove(device);
        }

        public static  int DeviceMonitorCount
        {
            get
            {
                return healthMonitor.Count;
            }
        }

        public static IHealthMonitor GetDeviceMonitor(int Index)
        {
            // The index must be within 0 to DeviceMonitorCount - 1.
            return healthMonitor[Index];
        }

        /// <summary>
        /// Set the key sequence that requests the runtime to quit.
        /// </summary>
        /// <param name="code">key sequence, null to disable</param>
        public static void SetExitCode(string code)
        {
            if(code == null || code.Length == 0)
            {
                exitCode = null;
                exitCodeIndexNext = 0;
                return;
            }

            // The sequence is upper-cased and each char is narrowed to a byte, so it is meant to
            // be compared with upper-case key codes. Characters above 255 lose their high bits. An
            // empty string disables the sequence, as null does.
            code = code.ToUpper();
            exitCode = new int[code.Length];
            // exitCodeIndexNext is reset, so a new sequence is entered from its first key.
            exitCodeIndexNext = 0;
            for(int i=0;i<exitCode.Length;i++)
            {
                exitCode[i] = (byte)code[i];
            }
        }

        /// <summary>
        /// Push a key into the exit sequence; returns true when the whole sequence has been entered.
        /// </summary>
        public static bool PushExitCode2(int code)
        {
            // Same matching as PushExitCode but only reports completion; it never raises
            // OnRequestQuite. Both methods share exitCodeIndexNext, so mixing them interleaves one
            // sequence.
            bool bRet = false;
            if(exitCode != null)
            {
                // Matching is strict: any wrong key restarts from the first key. The wrong key
                // itself is not re-tested as a possible first key, so with sequence "AAB", typing
                // "AAAB" fails.
                if(exitCode[exitCodeIndexNext] == code)
                {
                    exitCodeIndexNext++;
                    // Example: with sequence "QT", pushing 'Q' moves the index to 1, then pushing
                    // 'T' reaches the length 2; the index resets to 0 and completion is reported.
                    if(exitCodeIndexNext == exitCode.Length)
                    {
                        exitCodeIndexNext = 0;
                        bRet = true;
                    }
                }
                else
                    exitCodeIndexNext = 0;
            }
            return bRet;
        }

        /// <summary>
        /// Push a key into the exit sequence; requests to quit when the whole sequence has been entered.
        /// </summary>
        public static void PushExitCode(int code)
        {
            if(exitCode != null)
            {
                if(exitCode[exitCodeIndexNext] == code)
                {
                    exitCodeIndexNext++;
                    if(exitCodeIndexNext == exitCode.Length)
                    {
                        exitCodeIndexNext = 0;
                        // OnRequestQuite is raised with a null argument. The index has already
                        // been reset, so a handler that pushes keys starts clean.
                        if(OnRequestQuite != null)
                            OnRequestQuite(null);
                    }
                }
                else
                    exitCodeIndexNext = 0;
            }
        }

        /// <summary>
        /// Copy the tasks of a multi event and its sub events to another multi event.
        /// </summary>
        public static void CloneEventHandlers(clsMultiEvent emSrc, clsMultiEvent emTgt)
        {
            clsMultiEvent emSubSrc, emSubTgt;
            for(int i=0;i<emSrc.Count;i++)
            {
                // The target must have at least as many sub events as the source, in the same
                // shape; a mismatch throws. Tasks are assigned by reference, so source and target
                // share the same clsTask.
                emTgt[i].getBaseEvent().setTask(emSrc[i].getBaseEvent().getTask());
                emSubSrc = emSrc[i] as clsMultiEvent;
                if(emSubSrc != null)
                {
                    emSubTgt = emTgt[i] as clsMultiEvent;
                    CloneEventHandlers(emSubSrc, emSubTgt);
                }
            }
        }

        /// <summary>
        /// Copy IDs, name, properties and event handlers from one performer to another.
        /// </summary>
        public static void ClonePerformer(IPerformer fromObj, IPerformer toObj)
        {
            // IDs and the name are copied as they are, so the copy carries the same identity as
            // the source.
            try
            {
                toObj.ID = fromObj.ID;
                toObj.ParentID = fromObj.ParentID;
                toObj.InstanceName = fromObj.InstanceName;

                int i;
                // Each property is copied with Clone2, so properties are not shared, unlike the
                // event tasks below.
                for(i=0;i<toObj.Count;i++)
                {
                    toObj.GetDescObject(i).objProperty = fromObj.GetDescObject(i).objProperty.Clone2();
                }

                // The count is taken from the target, and the source is assumed to have the same
                // event layout.
                int nEventCount = toObj.getEventCount();
                for(i=0;i<nEventCount;i++)
                {
                    IEvent evFrom = fromObj.getEventByIndex(i);
                    IEvent evTo = toObj.getEventByIndex(i);
                    evTo.getBaseEvent().setTask(evFrom.getBaseEvent().getTask());

                    clsMultiEvent emFrom = evFrom as clsMultiEvent;
                    if(emFrom != null)
                    {
                        clsMultiEvent emTo = evTo as clsMultiEvent;
                        CloneEventHandlers(emFrom, emTo);
                    }
                }
            }
            catch(Exception e)
            {
                NotifyException(fromObj, e);
            }
        }

        /// <summary>
        /// Create a copy of a performer.
        /// </summary>
        public static IPerformer ClonePerformer(IPerformer p)
        {
            try
            {
                // A performer that implements ICloneable handles its own copying; otherwise a
                // parameterless constructor is needed for Activator.
                if(p is ICloneable)
                    return (IPerformer)((ICloneable)p).Clone();

                Type t = p.GetType();
                object obj = Activator.CreateInstance(t);
                IPerformer pNew = obj as IPerformer;
                ClonePerformer(p, pNew);
                return pNew;
            }
            catch(Exception e)
            {
                NotifyException(p, e);
            }
            // Returns null on any failure after reporting it.
            return null;
        }

        /// <summary>
        /// Rename an action or task in all event handlers of a performer and its children.
        /// </summary>
        public static void UpdateActionName(IPerformer p, int TaskID, string name, bool bIsAction)
        {
            int i, j;
            IEvent ev;

            // getEventCount is evaluated on every pass of the loop.
            for(i=0;i<p.getEventCount();i++)
            {
                ev = p.getEventByIndex(i);
                UpdateActionName(ev, TaskID, name, bIsAction);
            }

            EPForm f = p as EPForm;
            if(f != null)
            {
                // Form controls go through OnUpdateControlsActionName so that nested container
                // controls are reached. RemoveActionFromHandlers reaches them the same way.
                for(j=0;j<f.Controls.Count;j++)
                {
                    OnUpdateControlsActionName(f.Controls[j], TaskID, name, bIsAction);
                }

                if(f.Children != null)
                {
                    for(j=0;j<f.Children.Length;j++)
                    {
                        UpdateActionName(f.Children[j], TaskID, name, bIsAction);
                    }
                }
            }
            else
            {
                IEPUIDesigner designer = p as IEPUIDesigner;
                if(designer != null && designer.SubItems != null)
                {
                    for(j=0;j<designer.SubItems.Length;j++)
                    {
                        IPerformer sub = designer.SubItems[j] as IPerformer;
                        if(sub != null)
                            UpdateActionName(sub, TaskID, name, bIsAction);
                    }
                }
            }
        }

        /// <summary>
        /// Rename an action or task in an event handler and its sub events.
        /// </summary>
        public static void UpdateActionName(IEvent ev, int TaskID, string name, bool bIsAction)
        {
            clsTask task = ev.getBaseEvent().getTask();
            if(task != null)
            {
                if(bIsAction)
                {
                    // For an action, only a task with nTaskID 0 whose first action has the given
                    // ID is renamed; other actions in the same task are not checked.
                    if(task.nTaskID == 0 && task.objActions != null && task.objActions.Length > 0 && task.objActions[0].nID == TaskID)
                        task.sTaskName = name;
                }
                else if(task.nTaskID == TaskID)
                    task.sTaskName = name;
            }

            clsMultiEvent em = ev as clsMultiEvent;
            if(em != null)
            {
                for(int i=0;i<em.Count;i++)
                {
                    UpdateActionName(em[i], TaskID, name, bIsAction);
                }
            }
        }

        /// <summary>
        /// Rename an action or task in a control and, for containers, its child controls.
        /// </summary>
        public static void OnUpdateControlsActionName(Control ctrl, int TaskID, string name, bool bIsAction)
        {
            IPerformer p = ctrl as IPerformer;
            if(p != null)
                UpdateActionName(p, TaskID, name, bIsAction);

            IEPUIDesigner designer = ctrl as IEPUIDesigner;
            // Child controls are visited only when the designer reports itself as a container.
            if(designer != null && designer.IsContainer)
            {
                for(int i=0;i<ctrl.Controls.Count;i++)
                {
                    OnUpdateControlsActionName(ctrl.Controls[i], TaskID, name, bIsAction);
                }
            }
        }

        /// <summary>
        /// Remove an action or task from an event handler and its sub events.
        /// </summary>
        public static void RemoveActionFromHandlers(IEvent ev, int TaskID, bool bIsAction)
        {
            clsTask task = ev.getBaseEvent().getTask();
            if(task != null)
            {
                if(bIsAction)
                {
                    // The whole task is cleared from the event, not just the matching action.
                    if(task.nTaskID == 0 && task.objActions != null && task.objActions.Length > 0 && task.objActions[0].nID == TaskID)
                        ev.getBaseEvent().setTask(null);
                }
                else if(task.nTaskID == TaskID)
                    ev.getBaseEvent().setTask(null);
            }

            clsMultiEvent em = ev as clsMultiEvent;
            if(em != null)
            {
                for(int i=0;i<em.Count;i++)
                {
                    RemoveActionFromHandlers(em[i], TaskID, bIsAction);
                }
            }
        }

        /// <summary>
        /// Remove an action or task from all event handlers of a performer and its children.
        /// </summary>
        public static void RemoveActionFromHandlers(IPerformer p, int TaskID, bool bIsAction)
        {
            int i, j;
            IEvent ev;

            for(i=0;i<p.getEventCount();i++)
            {
                ev = p.getEventByIndex(i);
                RemoveActionFromHandlers(ev, TaskID, bIsAction);
            }

            EPForm f = p as EPForm;
            if(f != null)
            {
                for(j=0;j<f.Controls.Count;j++)
                {
                    RemoveActionFromControls(f.Controls[j], TaskID, bIsAction);
                }

                if(f.Children != null)
                {
                    for(j=0;j<f.Children.Length;j++)
                    {
                        RemoveActionFromHandlers(f.Children[j], TaskID, bIsAction);
                    }
                }
            }
            else
            {
                IEPUIDesigner designer = p as IEPUIDesigner;
                if(designer != null && designer.SubItems != null)
                {
                    for(j=0;j<designer.SubItems.Length;j++)
                    {
                        IPerformer sub = designer.SubItems[j] as IPerformer;
                        if(sub != null)
                            RemoveActionFromHandlers(sub, TaskID, bIsAction);
                    }
                }
            }
        }

        /// <summary>
        /// Remove an action or task from a control and, for containers, its child controls.
        /// </summary>
        private static void RemoveActionFromControls(Control ctrl, int TaskID, bool bIsAction)
        {
            IPerformer p = ctrl as IPerformer;
            if(p != null)
                RemoveActionFromHandlers(p, TaskID, bIsAction);

            IEPUIDesigner designer = ctrl as IEPUIDesigner;
            if(designer != null && designer.IsContainer)
            {
                for(int i=0;i<ctrl.Controls.Count;i++)
                {
                    RemoveActionFromControls(ctrl.Controls[i], TaskID, bIsAction);
                }
            }
        }

		/// <summary>
		/// frequently accessed resource
		/// </summary>
		public static clsUIText objUIText = new clsUIText();

        /// <summary>
        /// major (registered) messages to inform the main form
        /// </summary>
        public static clsUIMessages objMainMsg = null;

		/// <summary>
		/// language code for messages
		/// </summary>
		public static int nLangCode = 0;

		/// <summary>
		/// Flag to indicate whether clsLoadablePage in a stage of clearing all pages. 
		/// </summary>
		public static bool bClearingPages = false;

		/// <summary>
		/// Flag to indicate whether properties are accessible in any run-time mode. 
		/// </summary>
		public static bool bRuntimeReadOnlyProperty = false;

        /// <summary>
        /// Flag to indicate whether the runtime is in the screen saver mode. 
        /// </summary>
        public static bool bScreenSaverMode = false;

        /// <summary>
        /// Flag to indicate whether application has been initialized and no exception has been notified. 
        /// </summary>
        public static bool bOnStartedFired=true;

        /// <summary>
        /// Framework to search for a specific performer object by its performer ID (not a common ID).
        /// </summary>
        public static fnFindPerformer onDlgFindPerformer = null;

        /// <summary>
        /// Framework to notify each object that the run-time mode has been changed. 
        /// </summary>
        public static NotifyFramework InDesignMode = null;

        /// <summary>
        /// Framework to notify each object in a current page that the current design page is about to be closed. 
        /// </summary>
        public static NotifyFramework OnDesignPageClosing = null;

        /// <summary>
        /// Framework to notify each object in a current page that a page state has been changed. 
        /// </summary>
        public static CallFramework OnDesignPageStateChange = null;
        /// <summary>
        /// Framework to add a simple event handler
        /// </summary>
        public static fnHookSimpleEvent OnAddAppMinimizeHandler = null;

        /// <summary>
        /// Framework to retrieve a new ID counter from the engine.
        /// </summary>
        public static fnGetIntInfo GetNewPerformerID = null;

        /// <summary>
        /// Framework to clear a selection marker in the UI (ControlsContainer). 
        /// </summary>
        public static fnGetIntInfo ClearControlSelection = null;

        /// <summary>
        /// Framework to kill keydowns in AppMain's KeyDown event.
        /// </summary>
        public static fnNotifyFramework DisableKeyDown = null;

        /// <summary>
        /// Framework to show selected performer's properties in the UI. 
        /// </summary>
        public static NotifyFramework showPerformerInPropWindow = null;

        /// <summary>
        /// Framework to remove control from a selected container.
        /// </summary>
        public static fnNotifyFramework Design_DeleteControl = null;

        /// <summary>
        /// Framework to notify the UI to add the current page to the page ring. 
        /// </summary>
        public static fnNotifyFramework AddPageToPageRing = null;

        /// <summary>
        /// Initial working folder.
        /// </summary>
        public static String sAppFolder = "";

        /// <summary>
        /// The DLL name of the module/interface type.
        /// </summary>
        public static String sAppName = "";

        /// <summary>
        /// Set only through the RunMode property; InScreenSaver, by contrast, reads the public
        /// bScreenSaverMode field.
        /// </summary>
        private static bool bRunMode = false;

        /// <summary>
        /// Framework to notify exceptions from the backend objects.
        /// </summary>
        public static NotifyInfo OnException = null;

        /// <summary>
        /// Call Back to notify that an action has been created. 
        /// </summary>
        public static EventHandler OnCreateAction = null;

        /// <summary>
        /// Call Back to notify that actions are assigned to events. 
        /// </summary>
        public static EventHandler OnAssignActions = null;

        /// <summary>
        /// Call Back to notify that additional menus need to be added to a page menu. 
        /// </summary>
        public static fnAddPageMenus OnAddPageMenus = null;

        /// <summary>
        /// Framework to notify UI to show the main design window. 
        /// </summary>
        public static NotifyFramework ShowMainDesignWindow = null;

        /// <summary>
        /// Framework to notify UI to retrieve a special form by its ID from the runtime. 
        /// </summary>
        public static fnGetSpecialFormByID OnRequestMainForm = null;

        /// <summary>
        /// Call Back to notify all page objects will be excluded in a FlowLayout Panel adjustment.   
        /// </summary>
        public static EventHandler OnPageLoadCompleted = null;

        // Runtime flags
        /// <summary>
        /// Flag to run the application in the kiosk mode by copying a few system files in. 
        /// This flag is set in clsAppMinimize object. Read only.
        /// </summary>
        public static bool bKiosk = false;

        /// <summary>
        /// Flag to run an EP application with elevated mode to support UI debugging features. 
        /// This flag is set in clsAppMinimize object. Read only.
        /// </summary>
        public static bool bDebugMode = false;

        /// <summary>
        /// Flag to determine whether runtime is run in a designing or in a regular run mode.
        /// </summary>
        public static bool bRunOnly = false; 

        /// <summary>
        /// To support a drive symbol for copying performers..
        /// </summary>
        public static char  cDriveLetter = '\0';

        public static System.Windows.Forms.Form frmActive = null; 

        /// <summary>
        /// Exit code decodings
        /// </summary>
        public static int[]   exitCode = null;
        
        public static int   exitCodeIndex = -1;
        /// <summary>
        /// This is the position within exitCode of the next key expected, from 0 to exitCode.Length
        /// - 1.
        /// </summary>
        public static int   exitCodeIndexNext = 0;

		/// <summary>
		/// Framework to resize EPForm forms during runtime and designing mode.  
		/// </summary>
		public static fnOnEPFormResize    OnEPFormResize = null;
        
        /// <summary>
        /// Framework to notify UI that a page has been loaded and is about to show up. 
        /// </summary>
        public static fnIntNotify OnShowPage = null;

        /// <summary>
        /// Framework to request the UI to save a page to a local folder. 
        /// </summary>
        public static fnNotifyFrameworkByPage RequestSavePage = null;

        /// <summary>
        /// Framework to request the UI to show a performer's property window. 
        /// </summary>
        public static fnRequestProperty RequestProperty = null;

		/// <summary>
		/// Framework to request the UI to show a performer's property window, with the form title augmented with separator and text.  
		/// </summary>
        public static fnSelectProperty RequestProperty2 = null;
   
        /// <summary>
        /// Framework to request the UI to show the component explorer. 
        /// </summary>
        public static fnFindPerformer RequestFindPerformer = null;

        /// <summary>
        /// Delegate to request UI to parse a human readable performer ID into an integer ID
        /// </summary>
        public static fnFindPerformerID ParsePerformerID = null;
        
        /// <summary>
        /// Framework to request the UI to show the page explorer. 
        /// </summary>
        public static fnRequestPage RequestPage = null;

        /// <summary>
        /// Framework to request the UI to show performer explorer. 
        /// </summary>
        public static fnRequestPerformer RequestPerformer = null;

        /// <summary>
        /// Framework to request the UI to show actions explorer.  
        /// </summary>
        public static fnRequestActions RequestActions = null;

        /// <summary>
        /// reference a function to translate a task id int into a string description 
        /// </summary>
        public static fnDBgetActionTaskname GetActionTaskID = null;

        /// <summary>
        /// Framework to retrieve a runtime object (clsPage) from the UI by its page ID.
        /// </summary>
        public static fnGetPageByID GetPageByID = null;

        /// <summary>
        /// Delegate to create the main menu for the application
        /// </summary>
        public static fnCreateMenu CreateMainMenu = null;

        /// <summary>
        /// Delegate to create the menu for the performer's properties window  
        /// </summary>
        public static fnCreatePerformerMenu CreatePerformerMenu = null;

        /// <summary>
        /// Framework to notify that an assembly has been used from the application side. 
        /// </summary>
        public static fnOnAssemblyUsed OnLoadableLoad = null;

        /// <summary>
        /// Framework to notify that an assembly has been removed from the application side.
        /// </summary> 
        public static fnRemoveAssembly OnRemoveAssembly = null;

        /// <summary>
        /// Framework to notify that a list of assemblies objects will be saved. 
        /// </summary>
        public static fnOnSaveAssemblies OnSaveAssemblies = null;

        /// <summary>
        /// Framework to check if an assembly is currently used by an application. 
        /// </summary>
        public static fnCheckAssemblyUsed OnCheckAssemblyUsage = null;

        /// <summary>
        /// Delegate to register assemblies from an EP Pkg file. 
        /// </summary> 
        public static fnRegistertypes OnRegisterTypes = null;

        /// <summary>
        /// Delegate to copy system files (CyvoLix.dll and others) to the same folder for external DLLs with a form object defined. 
        /// </summary>
        public static fnSingString OnCopySysFiles = null;

        /// <summary>
        /// Delegate to write trace information.
        /// </summary>
        public static fnSingString WriteTrace = null;

        /// <summary>
        /// Delegate to retrieve a task ID for the task object.
        /// </summary>
        public static fnFillTask FillTaskByID = null;

        /// <summary>
        /// Delegate to retrieve the language list that is configured by developer.
        /// </summary>
        public static fnGetLanuagesInUse OnGetLanuagesInUse = null;

        /// <summary>
        /// Framework to uncover the top most form under the design window. 
        /// </summary>
        public static NotifyFramework OnUncoverForm = null;

        /// <summary>
        /// Framework to hide all visible non-UIform windows.  
        /// </summary>
        public static NotifyFramework OnHideAllNonUIWindow = null;

        /// <summary>
        /// Framework to call back for scheduler designer's property page to set the current schedule expression.
        /// </summary> 
        public static CallFramework OnSetDeltaSchedule = null;

        /// <summary>
        /// Framework to notify that an object is going to be deleted from a container.
        /// </summary>
        public static fnNotifyFramework BeforeDeleteChild = null;

        /// <summary>
        /// Framework to check page permission to make sure that a page can be opened in UI only with proper permission. 
        /// </summary>
        public static NotifyFramework CheckPagePermission = null;

        /// <summary>
        /// Delegate to call back the UI to refresh events in UI.
        /// </summary>
        public static fnSimpleNotify OnRefreshEvents = null;

        /// <summary>
        /// Framework to call back for UI to show the toolbox window. 
        /// </summary>
        public static NotifyFramework ToolboxOnShow = null;

        /// <summary>
        /// Call Back to notify UI to show the window for properties of a specific performer. 
        /// </summary>
        public static EventHandler hfnOpenPropertyWindow = null;

        /// <summary>
        /// Function to perform language translation.  
        /// </summary>
        public static fnTranslate OnTranslate = null;

        /// <summary>
        /// Function to initiate a load event for EPLoadablePage objects with the various restore options.  
        /// </summary>
        public static fnLoadEventHandler OnLoadEventHandler = null;

        /// <summary>
        /// Framework to notify each page object that a page has been taken out from a page ring.  
        /// </summary>
        public static NotifyFramework OnHidePage = null;

        /// <summary>
        /// Framework to save application settings (screen saver). 
        /// </summary>
        public static fnSaveClientSetting OnSaveClientSettings = null;

        /// <summary>
        /// Framework to notify each page object that a page has been taken out. 
        /// </summary>
        public static NotifyFramework OnPageActivate = null;

        /// <summary>
        /// Delegate to call back to notify user about a update to app engine. 
        /// </summary>
        public static fnSingString WriteLog = null;

        /// <summary>
        /// Delegate to set the kiosk mode during the cross page. 
        /// </summary>
        public static CallFramework SetKioskMode = null;

        /// <summary>
        /// Framework to notify each page object that a page will be shown. 
        /// </summary>
        public static NotifyFramework OnPageShow = null;

        /// <summary>
        /// Delegate to find a page in the UI by its page handle. 
        /// </summary>
        public static fnFindPageByHandle FindPageByHandle = null;

        /// <summary>
        /// Delegate to call back the UI to initialize a Windows timer for the Screen Saver Mode. 
        /// </summary>
        public static fnBoolNotify SetupScreenSaver = null;

        /// <summary>
        /// Delegate to call back the UI to exit the Screen Saver Mode. 
        /// </summary>
        public static fnSimpleNotify ExitScreenSaver = null;

        /// <summary>
        /// Delegate to get a specific page name by its instance ID. 
        /// </summary>
        public static fnGetnameByID GetPageNameByInstanceID = null;

        /// <summary>
        /// Framework to notify UI that a uiobject has been selected for toggling the action/event association.
        /// </summary>
        public static SelectHandler OnSetHandler = null;

		/// <summary>
		/// Event is called when Performer Name changes in either explorer or property window
		/// </summary>
		public static NotifyFramework onPerformerNameChange = null;

        /// <summary>
        /// Delegate to request performer copy. 
        /// </summary>
        public static EventHandler DoCopy = null;
        
        /// <summary>
        /// Call Back to notify that paste is requested. 
        /// </summary>
        public static EventHandler DoPaste = null;

        /// <summary>
        /// Framework to remove a component from its container.
        /// </summary>
        public static fnNotifyFramework OnDeleteComponent = null;
        
        /// <summary>
        /// Delegate to request the design window to show the page connection map. 
        /// </summary>
        public static EventHandler OnShowPageMap = null;

        /// <summary>
        /// Framework to notify a map of all page instance ID. 
        /// </summary>
        public static fnGetWindowsStates OnGetWindowsStates = null;
       
        /// <summary>
        /// Framework to notify a map of all pages. 
        /// </summary>
        public static fnGetWindowsStates OnRestoreWindowsStates = null;

        /// <summary>
        /// Framework to retrieve an action by its task ID.  
        /// </summary>
        public static fnGetAction OnGetAction = null;
        
        /// <summary>
        /// Framework to retrieve a collection of actions.  
        /// </summary>
        public static fnGetActions OnGetActions = null;
        
        /// <summary>
        /// Framework to retrieve a collection of performers on the current page. 
        /// </summary>
        public static fnGetPerformers OnGetPerformers = null;
        
        /// <summary>
        /// Framework to retrieve the UI designer by its control name. 
        /// </summary>
        public static fnGetUIdesigner OnGetUIdesigner = null;

        /// <summary>
        /// Framework to notify that a control is selected on the UI designer. 
        /// </summary>
        public static SelectHandler OnSelectHandler = null;

        /// <summary>
        /// Framework to notify a control to be deleted on the designer form.
        /// </summary>
        public static SelectHandler OnDeleteHandler = null;

        /// <summary>
        /// Framework to notify that an UI container will be changed to another container. 
        /// </summary>
        public static NotifyFrameworkControlChange OnControlChange = null;

        /// <summary>
        /// Framework to notify that a designer window will be changed. 
        /// </summary>
        public static NotifyFramework BeforePageChange = null;

        /// <summary>
        /// Framework to notify that the runtime process will be exited.
        /// </summary>
        public static NotifyFramework OnRequestQuite = null;

        /// <summary>
        /// Framework to notify a performer instance whether property should be shown during the startup. 
        /// </summary>
        public static fnGetBool OnGetPropertyOnShow = null;
   
        /// <summary>
        /// Framework to establish a relation between a performer and a standard UI control component. 
        /// </summary>
        public static fnMakeControlRelation SetControlDesigner = null;
        
        /// <summary>
        /// Framework to signal a key event. 
        /// </summary>
        public static fnSendDesignKey SendDesignKey = null;
        
        /// <summary>
        /// Framework to retrieve a collection of methods from a peformer instance. 
        /// </summary>
        public static fnGetMethodActions GetActions = null;

        /// <summary>
        /// Registered device health monitors.
        /// </summary>
        private static HealthMonitor healthMonitor = new HealthMonitor();

        public static fnLoadConnectionString    LoadConnectionString = null;

        public static fnShowDialogConnectionString ShowDialogConnectionString=null;
    }

    /// <summary>
    /// Class clsAssembly registers external assemblies. development. 
    /// </summary>
    public class clsAssemblies
    {
        protected clsAssemblyReg[]  assemblies = null;
        
		public clsAssemblies()
		{
		}

        /// <summary>
        /// Registers each file in turn and returns only those newly added; an ID already present is
        /// not returned. Returns null, not an empty array, when nothing new was added. A null
        /// newFiles throws.
        /// </summary>
        public clsAssemblyReg[] LoadAssemblies(clsAssemblyReg[] newFiles)
        {
            clsAssemblyReg[] objRetValue = null;
            int i, j, k, p2;
            
            int nOldCount = 0;

            for(i=0;i<newFiles.Length;i++)
            {
                nOldCount = this.Count;
                j = AppendAssembly(newFiles[i]);
                // AppendAssembly returns an index below the old count when the ID already exists,
                // so only a fresh append (index equal to the old count) counts as new. Example:
                // with 3 entries, a new ID lands at index 3, which is at least 3.
                if(j >= nOldCount)
                {
                    if(objRetValue == null)
                    {
                        objRetValue = new clsAssemblyReg[1];
                        p2 = 0;
                    }
                    else
                    {
                        // The result array grows by one for each new entry, so n new files cost n
                        // copies of a growing array; this is fine for the small lists handled
                        // here.
                        p2 = objRetValue.Length;
                        clsAssemblyReg[]  objachive = new clsAssemblyReg[p2 + 1];
                        // copy it over
                        for(k=0;k<p2;k++)
                        {
                            objachive[k] = objRetValue[k];
                        }
                        objRetValue = objachive;
                    }

                    objRetValue[p2] = assemblies[j];
                }
            }
            return objRetValue;
        }

        /// <summary>
        /// Appending an clsAssemblyReg object to the list. Duplicated file will be ignored.
        /// </summary>
        /// <param name="newFile">clsAssemblyReg object for appending.</param> 
        /// <returns>int new array size.</returns>
        public int AppendAssembly(clsAssemblyReg newFile)
        {
            // Duplicates are detected by AssemblyID only, not by filename, so two entries with
            // different IDs and the same file can coexist.
            int nRetValue = FindAssemblyByID(newFile.AssemblyID);

            // search if an application with the identical filename
            if(nRetValue < 0)
            {
                // A null array means an empty list; Count and the indexer both treat it as zero
                // entries.
                if(assemblies == null)
                {
                    assemblies = new clsAssemblyReg[1];
                    nRetValue = 0;
                }
                else
                {
                    // create it
                    clsAssemblyReg[] objAssemblies = new clsAssemblyReg[assemblies.Length + 1];
                    // copy it over
                    for(nRetValue = 0; nRetValue < assemblies.Length; nRetValue++)
                    {
                        objAssemblies[nRetValue] = assemblies[nRetValue];
                    }
                    // The copy loop leaves nRetValue at assemblies.Length already; it is set again
                    // here so the new slot index is explicit before the array is swapped.
                    nRetValue = assemblies.Length;
                    assemblies = objAssemblies;
                }
                // The return value is the slot index of the entry, whether it was new or found,
                // not the array size.
                assemblies[nRetValue] = newFile;
            }
		
            return nRetValue;
        }

        public void MergeAssemblies(clsTypeAssembly[] objAssemblies)
        {
            if(objAssemblies != null)
            {
                for(int i=0;i<objAssemblies.Length;i++)
                {
                    // Entries whose AssemblyReg ID is already present are skipped by
                    // AppendAssembly.
                    this.AppendAssembly(objAssemblies[i].AssemblyReg);
                }
            }
        }

        /// <summary>
        /// Find an clsAssemblyReg object by its ID.
        /// </summary>
        /// <param name="ID">The assembly ID.</param>
        /// <returns>int array index.</returns>
        public int FindAssemblyByID(int ID)
        {
            int nRetValue = -1;
            if(assemblies != null)
            {
                for(int i=0;i<assemblies.Length;i++)
                {
                    if(assemblies[i].AssemblyID == ID)
                    {
                        nRetValue = i;
                        break;
                    }
                }
            }

            return nRetValue;
        }

        /// <summary>
        /// Find an clsAssemblyReg object by its filename.
        /// </summary>
        /// <param name="sFilename">The filename.</param>
        /// <returns>int array index.</returns>
        public int FindAssemblyByName(String sFilename)
        {
            int nRetValue = -1;
            if(assemblies != null)
            {
                // Matching ignores case through lower-casing with the current culture. A null
                // sFilename throws only when the list is non-empty, and a null Filename in any
                // entry throws.
                sFilename = sFilename.ToLower();
                String cursor;
                for(int i=0;i<assemblies.Length;i++)
                {
                    cursor = assemblies[i].Filename; 
                    cursor = cursor.ToLower();

                    if(cursor.CompareTo(sFilename) == 0)
                    {
                        nRetValue = i;
                        break;
                    }
                }
            }

            return nRetValue;
        }

        /// <summary>
        /// Get a count on the list.
        /// </summary>
        /// <returns>int count.</returns>
        public int Count
        {
            get
            {
                if(assemblies != null)
                    return assemblies.Length;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Retrive the clsAssemblyReg object.
        /// </summary>
        /// <param name="index">array index.</param>
        /// <returns>clsAssemblyReg object.</returns>
        public clsAssemblyReg this[int index]
        {
            get
            {
                // An index that is out of range, or any index on an empty list, returns null
                // instead of throwing.
                if(assemblies != null && index >=0 && index < assemblies.Length)
                    return assemblies[index];
                else
                    return null;
            }
        }

        /// <summary>
        /// Remove an clsAssemblyReg object by its ID.
        /// </summary>
        /// <param name="nID">assembly ID.</param>
        /// <returns>removed clsAssemblyReg object.</returns>
        public clsAssemblyReg removeAssembly(int nID)
        {
            clsAssemblyReg retValue = null;
            // An unknown ID leaves the list unchanged and returns null.
            int i = FindAssemblyByID(nID);
            if(i >= 0)
            {
                int j;
                retValue = assemblies[i];
                // Removing the last entry resets the array to null, keeping the rule that an empty
                // list is null rather than a zero-length array.
                if(assemblies.Length == 1)
                    assemblies = null;
                else
                {
                    clsAssemblyReg[] newAssemblies = new clsAssemblyReg[assemblies.Length - 1];
                    j = 0;
                    // Order is kept: j trails k by one after the removed slot. Example: removing
                    // index 1 from [a,b,c] gives [a,c].
                    for(int k=0;k<assemblies.Length;k++)
                    { 
                        if(k != i)
                        {
                            newAssemblies[j] = assemblies[k];
                            j++;
                        }
                    }
                    assemblies = newAssemblies;
                }
            }
            return retValue;
        }
    }
}
