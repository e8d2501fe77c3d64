/*
 * Registers and lazily loads plug-in assemblies and collects the type managers of their loadable
 * classes. It also defines menu items that carry a payload, database field-size constants, and an
 * abstract drawing performer with two coordinate-transform drawings. The drawing base builds three
 * tables in its constructor, in this order: property descriptors, events and methods. Mouse input
 * reaches a drawing through ProcessMouseEvent, which uses the subclass hit test to fire the enter,
 * leave and mouse events. Actions run through DO, and Refresh repaints the drawing's bounds on its
 * design page. Rotate and Origin drawings paint nothing of their own; they change the Graphics
 * transform for whatever is drawn after them with the same Graphics.
 */
using System;
using System.Data;
using System.Reflection ;
using System.Reflection.Emit ;
using System.Drawing;
using System.Drawing.Imaging ;
using System.Resources;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Holds an ID, a file path and a version for one assembly, and loads the assembly only when it
	/// is first needed. bAssemblyUsed records whether a given type was found among the assembly's
	/// exported types.
	/// </summary>
	public class clsAssemblyReg
	{
		// clsAssemblyReg constructors

		protected int nAssemblyID = 0 ;
		/// <summary>
		/// LoadAssembly matches this against lower-cased code bases that use backslashes, so it
		/// must be lower case with backslashes to match an assembly that is already loaded;
		/// SetToAppFolder produces that form, the constructor does not.
		/// </summary>
		protected string fileName = "" ;
		protected int nVersion = 0 ;
		protected System.Reflection.Assembly assembly = null ;
		/// <summary>
		/// Only FlagUsage sets this to true, and only UnloadAssembly clears it.
		/// </summary>
		public bool bAssemblyUsed = false ;

		public clsAssemblyReg()
		{}

		public clsAssemblyReg (int assemblyID,
			string filename,
			int ver)
		{	
			nAssemblyID = assemblyID ;
			fileName = filename ;
			nVersion = ver ;
		}

		/// <summary>
		/// Rebuilds fileName as the application base directory plus the part of the current name
		/// that clsFileUtil.GetFilename returns. It lower-cases the result so the substring match
		/// in LoadAssembly can succeed.
		/// </summary>
		public void SetToAppFolder()
		{
			string strNewPath, strPath = clsFileUtil.GetFilename(fileName) ;
			strNewPath = AppDomain.CurrentDomain.BaseDirectory;
			// Adds a backslash only when the directory does not already end in either separator,
			// so the path never gets a doubled separator.
			if (strNewPath[strNewPath.Length -1] != '\\' && strNewPath[strNewPath.Length -1] != '/')
				strNewPath += "\\";
			fileName = strNewPath + strPath;
			fileName = fileName.ToLower();
		}

		/// <summary>
		/// Only checks when an assembly is already loaded and not yet flagged; it never triggers a
		/// load itself. Once set, the flag stays true until UnloadAssembly, so later calls return
		/// at once.
		/// </summary>
		public void FlagUsage(Type tp)
		{
			if(assembly != null)
				if(!bAssemblyUsed)
				{
					Type[] types = assembly.GetExportedTypes();
					if(types != null)
						for(int i=0; i<types.Length; i++)
							if(types[i].Equals(tp))
							{
								bAssemblyUsed = true;
								break;
							}	// end of if statement
				}	// end of if statement
		}

		// properties and methods

		public System.Reflection.Assembly LoadedAssembly
		{
			get
			{
				// Lazy load on first access. The result is still null when fileName is null or
				// empty.
				if(assembly == null)
					LoadAssembly();
				return assembly;
			}
		}

		/// <summary>
		/// Only drops this object's reference; the assembly stays loaded in the AppDomain. Because
		/// fileName is cleared, later LoadAssembly calls return without loading until a new file
		/// name is set.
		/// </summary>
		public  void UnloadAssembly()
		{
			assembly = null;
			fileName = "";
			bAssemblyUsed = false;
		}

		/// <summary>
		/// Does nothing if an assembly is already held or the file name is empty. It first reuses
		/// any assembly in the AppDomain whose normalized code base contains fileName, and loads
		/// from the code base only if none matches.
		/// </summary>
		public void LoadAssembly()
		{
			if (assembly != null)
				return;
			if (fileName == null)
				return;
			if (fileName.Length == 0)
				return;


			string strCheckName = fileName ;
			string strNewName = "" ;

			// in order to support Visual Studio, I need this code to load a file that is already loaded,
			//  otherwise a file not found exception is thrown.
			// this code checks if the desired assembly is already laded..
			//
			System.Reflection.Assembly [] As = 
				System.AppDomain.CurrentDomain.GetAssemblies();
			for (int i = 0; i < As.Length; i++) 
			{
				strNewName = As[i].CodeBase ;
				strNewName = strNewName.Replace
					("/", "\\") ;
				strNewName = strNewName.ToLower() ;
				if (strNewName.IndexOf(strCheckName) >= 0)
				{
					assembly = As[i] ;
					return ;
				} // end of if statement
			} // end of for loop
			// Loads from the file path given as the code base; a failure to load propagates to the
			// caller.
			AssemblyName AN = new AssemblyName();
			AN.CodeBase = fileName ;
			assembly = AppDomain.CurrentDomain.Load(AN); // now load it for real
		}

		public int AssemblyID
		{
			set{nAssemblyID	= value;}
			get{return nAssemblyID;}
		}

		public string Filename
		{
			get{return fileName;}
		}

		public int Version
		{
			get{return nVersion;}
		}

		// this method gets the name of any type in the assembly
		// that implements ILoadable
		//
		public clsTypes [] FindLoadableInterface()
		{
			// Stays null when nothing is found, so callers get null rather than an empty array.
			// The outer catch returns whatever was collected before an exception.
			clsTypes [] objTypes = null ;

			try
			{
				int i ;

				System.Reflection.Assembly controlsAssembly = 
					LoadedAssembly ;
				if (controlsAssembly != null)
				{

					Type[] types = controlsAssembly.GetExportedTypes();
					if (types != null)
						for (i = 0 ; i < types.Length; i++)
						{
							// Only concrete classes can be instantiated. The interface is found by
							// its name, "ILoadable".
							if (types[i].IsClass && (!(types[i].IsAbstract)))
							{
								Type xInterface = types[i].GetInterface("ILoadable") ;

								if (xInterface != null)
								{
									// Each type is created with CreateInstance, which needs a
									// public parameterless constructor. A failure for one type is
									// swallowed so the scan goes on to the next.
									try
									{
										// this object is Temp
										// I just want to create an instance of the object
										//  to get access to its type manager
										object objTemp = controlsAssembly.CreateInstance
											(types[i].FullName) ;
										ILoadable ITemp = objTemp as ILoadable ;
										if (ITemp != null)
										{
											int nCount ;
											// The array grows by exactly one per hit, copying the
											// old entries. Example: with two managers found, a
											// third hit allocates length 3, copies slots 0 to 1
											// and fills slot 2.
											if (objTypes == null)
											{
												nCount = 0 ;
												objTypes = new clsTypes[1];
											}
											else
											{
												nCount = objTypes.Length ;
												clsTypes [] objNewTypes =
													new clsTypes[nCount + 1] ;
												for (int j = 0; j < nCount; j++)
												{
													objNewTypes[j] = objTypes[j] ;
												}
												objTypes = objNewTypes ;
											}

											// Stores whatever the instance returns, null included.
											objTypes[nCount] = ITemp.GetLoadableTypeManager() ;
										}
									}
									catch
									{}
								}
							}
						}


				}	// end of if statement
			}
			catch
			{}

			return objTypes;
		}
	}

	/// <summary>
	/// This MenuItem class is used to show menus of events
	/// </summary>
	/// 
	public class clsEventMenuItem :System.Windows.Forms.MenuItem
	{
		/// <summary>
		/// Public payload slots filled by whoever builds the menu; nothing in this class reads
		/// them.
		/// </summary>
		public IPerformer p = null ;
		public IEvent e = null ;
		public clsEventMenuItem(string text) : base(text) {}
		public Form frmCaller = null ;
	}

	public class clsMethodMenuItem : System.Windows.Forms.MenuItem
	{
		public IPerformer p = null ;
		public clsMethod method = null ;
		public clsMethodMenuItem(string text) : base(text) {}
		public Form frmCaller = null ;
		public clsAction objAct = null ;
		public LibItemData objLib = null ;
	}

	public class MenuItemObject : System.Windows.Forms.MenuItem
	{
		/// <summary>
		/// Arbitrary payload a menu handler can read back from the clicked item.
		/// </summary>
		public object data = null;
		public MenuItemObject(string text) : base(text) {}
	}
	/// <summary>
	///	Defines the default sizes of many of the fields in the database.  Note that these are an ideal, and that
	/// the actual tables use these values as their sizes
	/// </summary>

	public class clsDBConst
	{
		/// <summary>
		/// These are compile-time constants, so their values are copied into every assembly that
		/// uses them; changing one needs those assemblies rebuilt.
		/// </summary>
		public const int SIZE_PRJNAME = 50;
		public const int SIZE_PAGENAME = 50;
		public const int SIZE_LOGINNAME = 50 ;
		public const int SIZE_PASSWORD = 18 ;
		public const int SIZE_LANGNAME = 80 ;
		public const int SIZE_LANGCODE = 5 ;
		public const int SIZE_CONTROLTYPE = 80 ;
	}

	/// <summary>
	/// This is the base class for DrawPoints ....
	/// </summary>
	/// 
	[Serializable]
	public abstract class clsDrawing :
		ISerializable,
		IPerformer,
		Iepid,
		IProperties,
		IChildPerformer
	{
		/// <summary>
		/// Subclasses return their screen rectangle. Refresh invalidates this rectangle, so it must
		/// cover everything the drawing paints.
		/// </summary>
		public abstract System.Drawing.Rectangle Bounds() ;
		public const int BOXSIZE = 8 ;
		public const int BOXSIZE2 = 4 ;
		/// <summary>
		/// Serialized under key "n" and exposed as ID.
		/// </summary>
		public int nActID = 0 ;
		/// <summary>
		/// Kept in step with property slot 0: the indexer pushes this into the property, and
		/// OnPropertyChange copies edits back.
		/// </summary>
		public string name = "Draw" ;
		public bool bVisible = true ;

		public DrawingDesign designer = null ;
		protected Form DesignPage = null ;
		public int PageNumber = 0 ;

		public const int ID_Name = 0 ;
		public const int ID_Cursor = 1 ;

		protected int nPropCount = 2 ;

		protected const short ver = 1;
		/// <summary>
		/// Remembers whether the last processed mouse position was inside, so MouseEnter and
		/// MouseLeave fire once per transition rather than on every move.
		/// </summary>
		private bool _mouseEntered = false;

		protected bool bDirty = false ;
		/// <summary>
		/// Indexed by the ID_ constants. Its length comes from initPropCount, which subclasses may
		/// enlarge.
		/// </summary>
		protected clsPropertyDesc[] propDescs = null ;
		protected string [] PROPNames ;
		protected string [] PROPDescs ;

		/// <summary>
		/// Always equals objMethods.Length, since AllocateDrawMethods sets both together.
		/// </summary>
		private int MethodCount = 0;
		private clsMethod[] objMethods ;

		/// <summary>
		/// EventNames, EventDescs and EPevents are parallel arrays of this length, resized together
		/// by AllocateDrawEvents.
		/// </summary>
		private short eventCount = 0;
		private string [] EventNames ;
		private string [] EventDescs ;
		private IEvent[] EPevents ;

		private IEPUIDesigner grpOwner = null;

		protected int nParentID = 0 ;

		// methods
		private const short IDE_MOUSEENTER = 20 ;
		/// <summary>
		/// Event IDs 20 and 21 are not indices; EventIDtoEventIndex maps them to slots 3 and 4.
		/// </summary>
		private const short IDE_MOUSELEAVE = 21 ;
		/// <summary>
		/// Method IDs double as indices into objMethods and as the nMethodID values dispatched in
		/// DO.
		/// </summary>
		private const short IDM_HIDE = 0 ;
		private const short IDM_SHOW = 1 ;
		private const short IDM_SetProp = 2 ;
		private const short IDM_AssignActs = 3 ;
		private const short VERSION = 1;
		protected string sDesc = "This performer is a type of drawing." ;
		protected System.Drawing.Image instImg = null ;
		private IPerformer pParent = null ;

		/// <summary>
		/// init calls virtual methods from the base constructor, so subclass overrides run before
		/// the subclass constructor body, though after subclass field initializers.
		/// </summary>
		public clsDrawing()
		{
			init();
		}

		private void init()
		{
			// Properties come first, then events, then methods; the cursor lookup in
			// ProcessMouseEvent and the deserializing constructor rely on propDescs existing once
			// init returns.
			initProperties() ;
			InitDrawEvents() ;
			InitMethods() ;
		}

		public virtual System.Drawing.Image DefIcon
		{
			get
			{
				// Builds a new ResourceManager on every access and reads the icon from
				// dlgNewDrawing's resources.
				ResourceManager resources = 
					new ResourceManager(typeof(dlgNewDrawing));
				return (System.Drawing.Image)(resources.GetObject
					("picDrawing.Image"));
			}
		}

		/// <summary>
		/// By default a drawing has no pages, and SetPage refuses every page number.
		/// </summary>
		public virtual int TotalPage {get{return 0;}}
		public virtual bool SetPage(int n)
		{
			return false ;
		}

		/// <summary>
		/// Tests whether (x,y) lies within width pixels of the segment p1-p2; widths below 2 are
		/// raised to 2. Vertical and horizontal segments compare the offset directly. Other
		/// segments must contain the point in their bounding box and then use the squared distance
		/// to the line, (Ax+B-y)²/(A²+1).
		/// </summary>
		public static bool HitTest(Point p1, Point p2, int width, int x, int y)
		{
			int boxSize = width;
			if(boxSize<2)
				boxSize = 2;
			int low_x = p1.X;
			int high_x = p2.X;
			int low_y = p1.Y;
			int high_y = p2.Y;
			if(low_x > high_x)
			{
				low_x = p2.X;
				high_x = p1.X;
			}
			if(low_y > high_y)
			{
				low_y = p2.Y;
				high_y = p1.Y;
			}
			// Handling vertical segments separately avoids a zero divisor in the slope below.
			if(low_x == high_x)
			{
				if(y>=low_y && y<=high_y)
				{
					x -= low_x;
					if(x > -boxSize && x < boxSize)
						return true;
				}
			}
			else if(low_y == high_y)
			{
				if(x>=low_x && x<=high_x)
				{
					y-= low_y;
					if(y > -boxSize && y < boxSize)
						return true;
				}
			}
			else
				if(x>=low_x && x<=high_x && y>=low_y && y<=high_y)
			{
				// Worked example: p1 (0,0), p2 (10,10), width 3 gives A=1 and B=0. Point (5,7):
				// d=-2, squared times 0.5 is 2, under 9, so a hit. Point (2,9): d=-7 gives 24.5,
				// so a miss.
				double A = ((double)p1.Y - (double)p2.Y)/((double)p1.X - (double)p2.X);
				double B = (double)p1.Y - A*(double)p1.X;
				double d2 = (1/(A*A+1));
				double d = A*(double)x + B - (double)y;
				d = d2*d*d;
				if(d < boxSize*boxSize)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Hook for subclasses, called after the matching mouse event has fired for a hit.
		/// </summary>
		protected virtual void OnProcessMouseEvent(System.Windows.Forms.Control c, MouseEventArgs e, EPSTDEventID eventFlag)
		{
		}

		/// <summary>
		/// Hidden drawings ignore input. On a hit it sets the cursor from the cursor property,
		/// fires MouseEnter on the first hit, then fires the event whose ID is eventFlag, then
		/// calls the hook. On a miss it restores the default cursor and fires MouseLeave if the
		/// mouse had entered.
		/// </summary>
		public virtual void ProcessMouseEvent(System.Windows.Forms.Control c, MouseEventArgs e, EPSTDEventID eventFlag)
		{
			if(this.bVisible)
			{
				// The instance HitTest returns false unless a subclass overrides it, so the base
				// class never sees a hit.
				if(HitTest(c, e.X, e.Y))
				{
					c.Cursor = clsPropCursor.ToEPCursor(propDescs[clsDrawing.ID_Cursor].objProperty.getCoreValue()).cur;
					if(this._mouseEntered == false)
					{
						this._mouseEntered = true;
						((clsEPEvent)DrawEvents[3]).epHandler(this, e);
					}
					((clsEPMouseEvent)getEventByID((int)eventFlag)).epMouseHandler(this, e);
					this.OnProcessMouseEvent(c, e, eventFlag);
				}
				else
				{
					c.Cursor = System.Windows.Forms.Cursors.Default ;
					if(this._mouseEntered)
					{
						this._mouseEntered = false ;
						((clsEPEvent)DrawEvents[4]).epHandler(this, e);
					}
				}
			}
		}

		/// <summary>
		/// Rotates (x,y) about (xc,yc) by angle degrees, using the elements of a GDI+ rotation
		/// matrix: xq = cos·xp − sin·yp and yq = sin·xp + cos·yp. Example: (1,0) about the origin
		/// at 90 degrees gives about (0,1), which is clockwise on a screen whose y axis points
		/// down.
		/// </summary>
		public static void Rotate(double x, double y, double xc, double yc, double angle,
			out double xo, out double yo)
		{
			double xp = x - xc;
			double yp = y - yc;
			System.Drawing.Drawing2D.Matrix M = new System.Drawing.Drawing2D.Matrix();
			M.Rotate((float)angle);
			float [] A = M.Elements;
			double xq = A[0]*xp + A[2]*yp;
			double yq = A[1]*xp + A[3]*yp;
			xo = xq + xc;
			yo = yq + yc;
		}
		// user input functions
		public virtual System.Windows.Forms.DialogResult Edit(dlgDrawings owner)
		{
			return DialogResult.None;
		}
		/// <summary>
		/// The base does nothing and leaves nStep alone. Because nStep is passed by ref, an
		/// override can advance the caller's step counter across several clicks.
		/// </summary>
		public virtual System.Windows.Forms.DialogResult dlgDrawingsMouseDown(object sender, MouseEventArgs e, ref int nStep, dlgDrawings owner)
		{
			return DialogResult.None;
		}
		public virtual bool dlgDrawingsMouseMove(object sender, MouseEventArgs e, ref int nStep, dlgDrawings owner)
		{
			return false;
		}

		/// <summary>
		/// clsDrawRotate returns false here.
		/// </summary>
		public virtual bool UseMouseMove()
		{
			return true;
		}

		public virtual void FinishDesign()
		{
			return ;
		}

		/// <summary>
		/// Copies only the ID and the name; the cursor property is not copied. Subclass overrides
		/// call this first and then copy their own fields.
		/// </summary>
		public virtual void Copy(clsDrawing obj)
		{
			this.nActID = obj.nActID;
			this.name = obj.name;
		}

		/// <summary>
		/// Activator.CreateInstance needs a public parameterless constructor on the runtime type.
		/// The new object runs init, so it gets its own property, event and method tables.
		/// </summary>
		public virtual clsDrawing Clone()  
		{  
			clsDrawing obj = (clsDrawing)Activator.CreateInstance(this.GetType());  
			obj.Copy(this);  
			return obj;  
		}  

		// ISerializable overriden methods
		public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo	info,
			System.Runtime.Serialization.StreamingContext			context)
		{
			// The keys "n", "s" and "Cursor" must match the deserializing constructor. The try
			// skips the cursor entry if the property value is not an EPCursor.
			info.AddValue("n", nActID);
			info.AddValue("s", name);
			try
			{
				EPCursor cur = (EPCursor)propDescs[ID_Cursor].objProperty.getCoreValue();
				info.AddValue("Cursor", cur, typeof(EPCursor));
			}
			catch
			{
			}
		}

		protected clsDrawing(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// init has to run before the restores, because they write into propDescs. If there is
			// no "Cursor" entry, GetValue throws, the catch swallows it, and the default EPCursor
			// from initProperties is kept.
			init();
			nActID = info.GetInt32("n");
			name = info.GetString("s");
			propDescs[ID_Name].objProperty.setProperty(name);
			try
			{
				propDescs[ID_Cursor].objProperty.setProperty(
					(EPCursor)info.GetValue("Cursor", typeof(EPCursor)));
			}
			catch
			{
			}
		}

		public override string ToString()
		{
			return name;
		}

		// draw functions
		public virtual void Draw(Graphics g)
		{
		}

		public virtual void AddToPath(System.Drawing.Drawing2D.GraphicsPath path)
		{
		}

		public virtual void ConvertOrigin(Point pt)
		{
		}

		public virtual void ConvertToScreen(Point pt)
		{
		}

		public virtual bool ForHotspots() {return true;}

		public virtual void StartDesign()
		{
		}

		public virtual string Help() {return "";}

		/// <summary>
		/// Returning false means ProcessMouseEvent treats every point as a miss until a subclass
		/// overrides this.
		/// </summary>
		public virtual bool HitTest(Control owner, int x, int y)
		{
			return false;
		}

		public void SetDesignerPage(Form owner)
		{
			DesignPage = owner ;
		}

		// design functions
		protected void PrepareDesign(Form owner)
		{
			// PrepareDesign removes every DrawingMark child control from owner and clears
			// designer.
			DesignPage = owner;
			// The scan restarts after each removal because RemoveAt shifts later indices; the loop
			// ends after a full pass finds no DrawingMark.
			bool b=true;
			while(b)
			{
				b = false;
				for(int i=0; i<owner.Controls.Count; i++)
					if(owner.Controls[i] is DrawingMark)
					{
						owner.Controls.RemoveAt(i);
						b = true;
						break;
					}
			}
			designer = null;
		}

		public virtual DrawingDesign CreateDesigner(Form owner)
		{
			// The base only clears old marks and returns no designer.
			PrepareDesign(owner) ;
			return null ;
		}

		public virtual void OnMouseMove(DrawingMark sender, MouseEventArgs e)
		{
		}

		public virtual void OnMouseUp(DrawingMark sender, MouseEventArgs e)
		{
			// Repaints the mark's container so the drawing shows its new state after a drag.
			if(sender.Parent != null)
				sender.Parent.Invalidate() ;
		}

		public virtual void SetMarks()
		{
		}


		// properties
		protected virtual void initPropCount()
		{
			// Overrides may raise the count but not lower it below 2, because initProperties
			// always writes slots 0 and 1.
			nPropCount = 2;
		}

		protected virtual void finishInitProperties()
		{
			// AssignOwner runs only when every slot is filled. With a larger count set by a
			// subclass, the call made inside the base initProperties finds slots 2 and up still
			// null and skips it.
			bool bExistsNull = false ;
			for(int i=0; i<nPropCount; i++) 
				if (propDescs[i] == null)
				{
					bExistsNull = true ;
					break ;
				}

			if(!bExistsNull)
				clsProperty.AssignOwner(this);
		}

		protected virtual void initProperties()
		{
			initPropCount() ;
			propDescs = new clsPropertyDesc[nPropCount] ;
			propDescs[ID_Name] = new clsPropertyDesc
				(ID_Name, false, "Draw")  ;  // there is no string object
			propDescs[ID_Name].bRuntimeReadOnly = true ;
			propDescs[ID_Name].nAttributes = 1 ;

            // Gets a fresh EPCursor object rather than null.
            propDescs[ID_Cursor] = new clsPropCursorDesc
                (ID_Cursor, true, new EPCursor()) ; // provide an object so cursor controls will have new properties

			finishInitProperties() ;

			PROPNames = new string[nPropCount] ;
			PROPDescs = new string[nPropCount] ;
			PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "Drawing name";

			PROPNames[ID_Cursor] = "Cursor";
			PROPDescs[ID_Cursor] = "The cursor that appears when the mouse passes over the drawing";
		}

		public virtual int Count{
			// PROPNames and PROPDescs are created with the same length as propDescs, so this bound
			// also guards the name and description lookups.
			get{return (propDescs == null) ? 0 : propDescs.Length;}
		}

		public virtual string GetPropertyName(int index){
			return (index >= 0 && index < Count) ? PROPNames[index] : null;
		}

		public virtual string GetPropertyDesc(int index){
			return (index >= 0 && index < Count) ? PROPDescs[index] : null;
		}

		public virtual clsPropertyDesc this[int index]
		{
			get
			{
				if(propDescs != null && index >= 0 && index < propDescs.Length) 
				{
					// name can change without going through the property (Copy, StaticTypeName,
					// deserialization), so slot 0 is refreshed from it on each read. GetDescObject
					// returns the slot without this refresh.
					if(index == ID_Name)
						propDescs[ID_Name].objProperty.setTypeAndValue(name) ;
					return propDescs[index];
				} // End of If
				else
					return null;
			} 	// End of get
		}

		public virtual clsPropertyDesc GetDescObject(int index)
		{
			if(propDescs != null && index >= 0 && index < propDescs.Length)
				return propDescs[index] ;
			else
				return null ;
		}

		public virtual void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			// Only slot 0 (the name) is mirrored into a field. bReload is left for overrides to
			// set.
			switch(index)
			{
				case 0:
					name = clsProperty.ToString(rawData) ;
					break ;
				default:
					break ;
			}
		}

		public virtual bool Changed
		{
			get {return bDirty;}
			// Outside run mode the setter stores the value; in run mode it is ignored, so the
			// dirty flag only changes at design time.
			set { if(!clsAppGlobals.RunMode) bDirty = value;}
		}
		
		public virtual void setProperty	(int index, object key, object	oValue)
		{
			// Only indices within propDescs are handled; other indices are ignored.
			if(index >= 0 && index < propDescs.Length)
			{
				bool bFlag ;
				// Multi-valued properties are set under key; single-valued ones ignore key.
				if(propDescs[index].objProperty.IsMultipleValued())
					bFlag = propDescs[index].objProperty.setProperty(key, oValue) ;
				else
					bFlag = propDescs[index].objProperty.setProperty(oValue) ;

				// OnPropertyChange runs only when the property reports that it accepted the value.
				// The bReload result is discarded here.
				if(bFlag)
				{
					bool bReload = false ;
					OnPropertyChange(index, oValue, ref bReload) ;
				}
			}
		}

		public virtual object getProperty(int index, object key)
		{
			// Reads through the indexer, so index 0 always returns the current name.
			clsPropertyDesc objPD = this[index] ;
			if(objPD != null)
				if(objPD.objProperty.IsMultipleValued())
					return objPD.objProperty.getCoreValue(key) ;
				else
					return objPD.objProperty.getCoreValue() ;
			else
				return null ;
		}


		public virtual short Version	// 11/25/2002 - added function
		{
			get{ return ver ; }
		}

		// methods
		public int ParentID
		{
			set{nParentID = value ;}
			get{return nParentID ;}
		}

		public virtual void OnLanguageChange() {}
		public virtual void setDefault()        
		// call this function when the control is added to the page
		{
		}
		public virtual void OnDeserialize() {}

		public virtual void	setRunData	
			(string dataName, object data){}
		public virtual object getRunData	
			(string dataName){return null;}
		public virtual void OnModeChange(bool bRun) {}


		public virtual void OnClosing() {}

		public virtual void OnRebindData() {}

		public IEPUIDesigner GroupOwner
		{
			get{return grpOwner;}
			set{grpOwner = value;}
		}

		public virtual int getMethodCount()
		{
			return this.MethodCount ;
		}
		/// <summary>
		/// Allocates four slots whose indices equal the IDM_ IDs. DrawMethods and objMethods refer
		/// to the same array, so both names fill it.
		/// </summary>
		protected virtual void InitMethods()
		{
			this.AllocateDrawMethods(4);
			DrawMethods[IDM_HIDE] = new clsMethod("Hide", "Hide the drawing", IDM_HIDE, 0) ;
			DrawMethods[IDM_SHOW] = new clsMethod("Show", "Show the drawing", IDM_SHOW, 0) ;


			// Parameter 0 is a performer-property picker limited to this drawing's own properties;
			// parameter 1 takes the new value.
			objMethods[IDM_SetProp] = new clsMethodSetProp("Set property", "Change the property of this drawing", IDM_SetProp, 2);
			objMethods[IDM_SetProp].setParamDesc(0, "Property", "The property to change");
			clsPropPerformerPropDesc t = new clsPropPerformerPropDesc();
			t.bRestrictToOwner = true ;
			t.nAttributes = 2;
			t.bAllowInPlaceEdit = false ;
			objMethods[IDM_SetProp].setParameterType(0, t);
			objMethods[IDM_SetProp].setParamDesc(1, "Value", "The value to set the property to");
			objMethods[IDM_SetProp].setParameterType(1, new clsPropertyDesc());

			objMethods[IDM_AssignActs] = new clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);
			objMethods[IDM_AssignActs].setParamDesc(0, "Event", "The event to assign the actions to.");
			// The event parameter defaults to MouseEnter on a placeholder performer whose control
			// and page IDs are 0.
			clsEventID tempEID = new clsEventID();
			clsPerformer tempPerf = new clsPerformer();
			tempPerf.ControlID = 0;
			tempPerf.PageID = 0;
			tempEID.EventID = IDE_MOUSEENTER;
			tempEID.EventOwner = tempPerf;
			clsPropEventDesc e = new clsPropEventDesc(0, false, tempEID);
			e.bWritableEvent = false;
			objMethods[IDM_AssignActs].setParameterType(0, e);
			objMethods[IDM_AssignActs].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
			objMethods[IDM_AssignActs].setParameterType(1, new clsPropActionsDesc(1, false, null));
		}
		/// <summary>
		/// Resizes the method table and keeps the first min(old,new) entries. Example: four methods
		/// resized to 6 keeps slots 0 to 3 and leaves 4 and 5 null; resized to 2 it keeps only
		/// slots 0 and 1.
		/// </summary>
		protected void AllocateDrawMethods(short count)
		{
			clsMethod[] temp = new clsMethod[count];
			if(this.MethodCount > count)
				this.MethodCount = count;
			for(int i=0; i<this.MethodCount;i++)
				temp[i] = objMethods[i];

			this.MethodCount = count;

			objMethods = temp;
		}
		protected clsMethod[] DrawMethods
		{
			get{return objMethods;}
		}
		public virtual clsMethod getMethod(int index)
		{
			// Bounds-checks against objMethods.Length and returns null when the index is out of
			// range.
			if(index>=0 && index<objMethods.Length)
				return objMethods[index];

			return null;
		}
		public virtual DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
		{
			return DialogResult.None;
		}
		public virtual void OnSetMethodParameter(clsMethod Method)
		{
		}

		public virtual void DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
			// Dispatches on the method ID stored in the action; unknown IDs do nothing.
			switch (objAction.nMethodID)
			{
				case IDM_HIDE :
					bVisible = false ;
					Refresh() ;
					break ;
				case IDM_SHOW :
					bVisible = true ;
					Refresh();
					break;
				// The drawing is hidden and refreshed before the change so the area under its old
				// Bounds is invalidated. A new property value may move or resize it, and Refresh
				// after the change covers only the new Bounds.
				case IDM_SetProp:
				{
					//is the control visible?
					bool bWasVisible = bVisible;
					//temporarily hide it...
					bVisible = false;
					//now, redraw to destroy any image...
					if(bWasVisible)
						Refresh();

					clsPropPerformerProp tempParamType = objAction.methodParams[0] as clsPropPerformerProp ;
					//PropertyID knows the data type of vals array; AdditionalID is the array key
					clsPerformerProp tempParam = objAction.methodParams[0].getValue() as clsPerformerProp ;
					if(tempParam != null && tempParamType != null)
					{
						//our interface methods allow retrieval of a keyed array of properties...
						//this is the function that we're going to use to set the properties in action parameters...
						//the indices and keys are stored in the clsPerformerProperty as specified by the action editor
						//the indices map directly to the keyed arrays in the object..
						this.setProperty(tempParam.PropertyID,tempParam.AdditionalID,objAction.methodParams[1].getCoreValue(tempParam.AdditionalID));
						//restore visibility and redraw...
						bVisible = bWasVisible;
						if(bWasVisible)
							Refresh();
					}//end of if statement
					else
					{
						//restore visibility and redraw...
						bVisible = bWasVisible;
					}//end of else portion
					break ;
				}
				// Attaches a task to one of this drawing's events. It does nothing if either
				// parameter has the wrong type, the event ID is unknown, or no global load handler
				// is set.
				case IDM_AssignActs:
				{
					//convert to the object type that we're expecting
					clsEventID tempEvtObj = objAction.methodParams[0].getCoreValue() as clsEventID;
					if(tempEvtObj != null)
					{
						clsPerformerActions tempAct = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
						if(tempAct != null)
						{
							//get the event that we're hooking into
							IEvent tempEvt = ((IPerformer)this).getEventByID(tempEvtObj.EventID);
							if(tempEvt != null)
							{
								//if the event handler has been hooked up (which is always the case as of 4.1)
								//then read in the actions from the embedded actions interface
								if(clsAppGlobals.OnLoadEventHandler != null)
								{
									//pass the on-load handler the ID of the actions to be loaded
									clsTask tempTask = clsAppGlobals.OnLoadEventHandler(!tempAct.bIsTask, tempAct.ActionID);
									tempEvt.getBaseEvent().setTask(tempTask);
								}//end of if(clsAppGlobals.OnLoadEventHandler != null)
							}//end of if(tempEvt != null)
						}//end of if((clsPerformerActions)tempAct != null)
					}//end of if((clsEventID)tempEvtObj !=null)
					break;
				}
			}//end of switch statement
		}//end of DO method

		public void Refresh()
		{
			// Does nothing until a design page has been set through SetDesignerPage or
			// PrepareDesign.
			if(DesignPage != null)
			{
				Rectangle rc = this.Bounds();
				// Grows the area by one pixel on the right and bottom so outlines drawn on those
				// edges are repainted. Example: Bounds (10,10,20,5) invalidates (10,10,21,6); true
				// also invalidates child controls.
				rc.Width++;
				rc.Height++;
				DesignPage.Invalidate(rc, true);
			}

		}//end of Refresh method

		public virtual int getEventCount()
		{
			return this.eventCount;
		}
		/// <summary>
		/// Resizes the three parallel event arrays together, keeping the first min(old,new)
		/// entries, in the same way as AllocateDrawMethods.
		/// </summary>
		protected void AllocateDrawEvents(short count)
		{
			string [] names = new string[count];
			string [] descs = new string[count];
			IEvent [] events = new IEvent[count];

			if(eventCount > count) eventCount = count;
			for(int i=0; i<eventCount;i++)
			{
				names[i] = EventNames[i];
				descs[i] = EventDescs[i];
				events[i] = EPevents[i];
			}
			eventCount = count;
			EventNames = names;
			EventDescs = descs;
			EPevents = events;
		}

		protected virtual void InitDrawEvents()
		{
			// Slots 0 to 2 hold mouse events with IDs 0 to 2, and slots 3 and 4 hold enter and
			// leave with IDs 20 and 21. EventIDtoEventIndex and ProcessMouseEvent hard-code this
			// layout, so a subclass that changes it must override the mapping too.
			this.AllocateDrawEvents(5);
			DrawEvents[0] = new clsEPMouseEvent(0);
			DrawEvents[1]= new clsEPMouseEvent(1);
			DrawEvents[2]= new clsEPMouseEvent(2);
			DrawEvents[3]= new clsEPEvent(IDE_MOUSEENTER);
			DrawEvents[4]= new clsEPEvent(IDE_MOUSELEAVE);
			DrawEventNames[0]= "MouseDown";
			DrawEventDescs[0]= "Mouse key pressed";
			DrawEventNames[1]= "MouseMove";
			DrawEventDescs[1]= "Mouse moving";
			DrawEventNames[2]= "MouseUp";
			DrawEventDescs[2]= "Mouse key released";
			DrawEventNames[3]= "MouseEnter";
			DrawEventDescs[3]= "Occurs when the mouse enters the drawing";
			DrawEventNames[4]= "MouseLeave";
			DrawEventDescs[4]= "Occurs when the mouse leaves the drawing";
		}
		protected int MaxEventID()
		{
			// Returns the larger of 100 and the highest event ID. With the base events (0, 1, 2,
			// 20, 21) the result is 100.
			int maxID = 100;
			for(int i=0; i<this.EPevents.Length; i++)
				if(this.EPevents[i].ID > maxID)
					maxID = EPevents[i].ID;
			return maxID;
		}
		protected IEvent[] DrawEvents
		{
			get{return this.EPevents;}
		}
		protected string[] DrawEventNames
		{
			get{return this.EventNames;}
		}
		protected string[] DrawEventDescs
		{
			get{return this.EventDescs;}
		}

		public virtual IEvent getEventByIndex(int Index)
		{
			if(Index>=0 && Index<this.EPevents.Length)
				return this.EPevents[Index];
			return null;
		}

		public virtual int EventIDtoEventIndex(int eventID)
		{
			// Unknown IDs give -1, which getEventByIndex and the name and description lookups turn
			// into null.
			if(eventID == 0) return 0;
			if(eventID == 1) return 1 ;
			if(eventID == 2) return 2;
			if(eventID == IDE_MOUSEENTER) return 3;
			if(eventID == IDE_MOUSELEAVE) return 4;
			return -1;
		}//end of EventIDtoEventIndex method
		public virtual IEvent getEventByID(int eventID)
		{
			int index = this.EventIDtoEventIndex(eventID);
			return this.getEventByIndex(index) ;
		}

		public virtual string getEventNameByID(int eventID)
		{
			int index = this.EventIDtoEventIndex(eventID);
			if(index>=0 && index<this.EventNames.Length)
				return this.EventNames[index];

			return null;
		}
		public virtual string getEventDescByID(int eventID)
		{
			int index = this.EventIDtoEventIndex(eventID);
			if(index>=0 && index<this.EventDescs.Length)
				return this.EventDescs[index];

			return null;
		}

		public virtual string DistributionFiles()
		{
			return "";
		}//end of DistributionFiles method

		public virtual string StaticTypeName
		{
			// Shares the name field with the instance name, so setting the type name also renames
			// the drawing.
			get{return this.name;}
			set{this.name = value;}
		}

		public string StaticCategory
		{
			get{return clsAppGlobals.objUIText.GetText((IUIText)ep.objCtrlTypes, (ushort)10) ;}
		}

		public virtual string StaticParentCategory
		{
			get{return "";}
		}

		public virtual string StaticDescription
		{
			get{return this.sDesc;}
			set{this.sDesc = value;}
		}

		public virtual Image ImageIcon
		{
			get
			{
				// A per-instance image wins; setting it to null falls back to DefIcon.
				if(this.instImg != null)
					return this.instImg;
				else
					return this.DefIcon;
			}
			set{this.instImg = value;}
		}

		public virtual string InstanceName
		{
			get
			{
				// Uses the value in property slot 0 rather than the name field. The setter updates
				// only that property and then marks the drawing changed, which has effect only
				// outside run mode.
				object o = propDescs[0].objProperty.getCoreValue();
				return (o == null) ? "" : o.ToString();
			}
			set
			{
				propDescs[0].objProperty.setProperty(value);
				((IProperties)this).Changed = true;
			}
		}
		public int ID
		{
			get{ return this.nActID ;}
			set{ this.nActID = value ;}
		}

		// Interface IChildPerformer
		public IPerformer ParentPerformer
		{
			get{ return pParent ;}
			set{ pParent = value ;}
		}
	}

	/// <summary>
	/// This class defines the Coordinates performer which has no visual representation
	/// but is rather used to represent the state of the graph in terms of rotation and origin
	/// which are dervied from subclasses of this type.
	/// </summary>
	/// 

	[Serializable]
	public class clsDrawCoordinates : clsDrawing, ISerializable, INoHelp
	{
		/// <summary>
		/// Bounds is a fixed 1x1 rectangle at the origin, since these drawings paint no shape of
		/// their own.
		/// </summary>
		public clsDrawCoordinates()
		{
			name = "Coordinates";
			sDesc = "This performer represents Coordinates." ;
		}

		public override System.Drawing.Rectangle Bounds()
		{
			return new Rectangle(0,0,1,1) ; 
		}

		/// <summary>
		/// This is a new overload, not an override of Edit(dlgDrawings). dlgDrawingsMouseDown
		/// routes to it, so the Rotate and Origin edit dialogs open on mouse down.
		/// </summary>
		public virtual System.Windows.Forms.DialogResult Edit(object sender, dlgDrawings owner)
		{
			return System.Windows.Forms.DialogResult.None;
		}
		public override System.Windows.Forms.DialogResult dlgDrawingsMouseDown(object sender, MouseEventArgs e, ref int nStep, dlgDrawings owner)
		{
			return Edit(sender, owner);
		}

		public override bool ForHotspots() {return false;}

		public override bool dlgDrawingsMouseMove(object sender, MouseEventArgs e, ref int nStep, dlgDrawings owner)
		{
			// When the sender is the drawings dialog, a mouse move is passed on to its mouse-down
			// handler with null arguments; the result is always false.
			dlgDrawings owner2 = sender as dlgDrawings;
			if(owner2 != null)
				owner2.dlgDrawings_MouseDown(sender, null);
			return false;
		}

		public override void Copy(clsDrawing obj)
		{
			base.Copy(obj);
		}
		// ISerializable overriden methods
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
		}

		protected clsDrawCoordinates(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		public  override clsDrawing Clone()
		{
			// Built with new instead of the base Activator path, and its Copy adds nothing to the
			// base copy.
			clsDrawCoordinates obj = new clsDrawCoordinates();
			obj.Copy(this);
			return (clsDrawing)obj;
		}

		public bool GenerateHelp {get{return false;}}
	}

	/// <summary>
	/// This class defines the rotation component of the coordinate performer
	/// </summary>
	/// 

	[Serializable]
	public class clsDrawRotate : clsDrawCoordinates, ISerializable
	{
		/// <summary>
		/// In degrees, as RotateTransform expects; saved under key "r".
		/// </summary>
		public float angle = 0f ;
		protected bool bInDesign ;
		public clsDrawRotate()
		{
			name = "Rotate";
			sDesc = "This performer represents a Rotate.";
		}

		public override System.Drawing.Image DefIcon
		{
			get
			{
				ResourceManager resources = 
					new ResourceManager(typeof(dlgNewDrawing));
				return (System.Drawing.Image)(resources.GetObject
					("picR.Image"));
			}
		}

		public override void StartDesign()
		{
			bInDesign = true;
		}

		public override bool ForHotspots() {return false;}

		public override System.Windows.Forms.DialogResult Edit(object sender, dlgDrawings owner)
		{
			dlgEditRotate dlg = new dlgEditRotate();
			dlg.LoadData(this, owner);
			return clsAppGlobals.ShowModule(dlg, owner) ;
		}

		public override void Draw(System.Drawing.Graphics g)
		{
			// Prepend applies this rotation before the existing transform, so it turns later
			// drawings about the current origin. Example: after an Origin translate of (100,50), a
			// 90-degree rotate maps (10,0) to (100,60).
			g.RotateTransform(angle, System.Drawing.Drawing2D.MatrixOrder.Prepend);
		}

		// ISerializable overriden methods
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("r",angle);
		}
		protected clsDrawRotate(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			angle = info.GetSingle("r");
		}
		public override void Copy(clsDrawing obj)
		{
			base.Copy(obj);
			clsDrawRotate DR = obj as clsDrawRotate;
			if(DR != null)
			{
				angle = DR.angle;
			}
		}

		public  override clsDrawing Clone()
		{
			clsDrawing obj = (clsDrawing) this;
			clsDrawRotate DR = new clsDrawRotate();
			DR.Copy(obj);
			return (clsDrawing)DR;
		}

		public override bool UseMouseMove()
		{
			// Returning false differs from the base default of true.
			return false;
		}
		public override string ToString()
		{
			return	name + ":rotate angle=" + angle;
		}
	}
	/// <summary>
	/// This class defines the origin component of the coordinate performer
	/// </summary>
	/// 
	[Serializable]
	public class clsDrawOrigin : clsDrawCoordinates, ISerializable
	{
		/// <summary>
		/// The origin in the coordinates of the Graphics passed to Draw; saved under keys "x" and
		/// "y".
		/// </summary>
		public float x = 0f;
		public float y = 0f;
		public clsDrawOrigin()
		{
			name = "Origin";
			sDesc = "This performer represents a Origin.";
		}

		public override System.Drawing.Image DefIcon
		{
			get
			{
				ResourceManager resources = 
					new ResourceManager(typeof(dlgNewDrawing));
				return (System.Drawing.Image)(resources.GetObject
					("picO.Image"));
			}
		}

		public override bool ForHotspots() {return false;}

		public override bool dlgDrawingsMouseMove(object sender, MouseEventArgs e, ref int nStep, dlgDrawings owner)
		{
			// The origin follows the mouse, and returning true differs from the false that
			// clsDrawCoordinates returns.
			x = e.X;
			y = e.Y;
			return true;
		}

		public override System.Windows.Forms.DialogResult Edit(object sender, dlgDrawings owner)
		{
			dlgEditOrigin dlg = new dlgEditOrigin();
			dlg.LoadData(this, owner);
			return clsAppGlobals.ShowModule(dlg, owner) ;
		}

		public override void Draw(System.Drawing.Graphics g)
		{
			// Outside run mode, guide lines are drawn through the origin, reaching from -600 to
			// the primary screen's width or height.
			if(!clsAppGlobals.RunMode)
			{
				g.DrawLine(System.Drawing.Pens.CadetBlue, -600, y,
					Screen.PrimaryScreen.Bounds.Width, y);
				g.DrawLine(System.Drawing.Pens.CadetBlue, x, -600,
					x, Screen.PrimaryScreen.Bounds.Height);
			}
			// Shifts later drawings on the same Graphics. Example: with x=100 and y=50, a point
			// drawn at (0,0) appears at (100,50).
			g.TranslateTransform(x, y);
		}

		// ISerializable overriden methods
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("x",x);
			info.AddValue("y",y);
		}
		protected clsDrawOrigin(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			x = info.GetSingle("x");
			y = info.GetSingle("y");
		}
		public override void Copy(clsDrawing obj)
		{
			base.Copy(obj);
			clsDrawOrigin DO = obj as clsDrawOrigin;
			if(DO != null)
			{
				x = DO.x;
				y = DO.y;
			}
		}

		public  override clsDrawing Clone()
		{
			clsDrawing obj = (clsDrawing) this;
			clsDrawOrigin DO = new clsDrawOrigin();
			DO.Copy(obj);
			return (clsDrawing)DO;
		}
		public override string ToString()
		{
			return	name + "(" + x.ToString() + "," + y.ToString() + ")";
		}
	}
}
