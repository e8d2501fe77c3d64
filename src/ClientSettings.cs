/*
 * Keeps per-owner client settings in a registry area and exposes them as editable property values.
 * EPClientSettings builds an EPAppReg wrapper for the path
 * ClientSettings\<MainRegistryKey>\<application name>\<owner name>. It routes typed reads and
 * writes through that wrapper, while subclasses add their own values in SaveSettings and
 * LoadSettings. Every instance subscribes to two static events and reacts only when the broadcast
 * id equals its ID, reloading its values before OnAfterConfig. PropClientSettings and
 * PropClientDate hold a settings object as a property value. The descriptor classes create those
 * properties, bind the settings to a performer in Preserve and, for dates, edit the value in a
 * dialog.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;


namespace CyvoLix
{
	[Serializable]
	public abstract class EPClientSettings : System.Runtime.Serialization.ISerializable,ICloneable
	{
		#region Events
		/// <summary>
		/// Starts as "Name1", the name a deserialized owner is compared against. The registry path
		/// moves whenever this changes through SetOwner.
		/// </summary>
		protected string sOwnerName = "Name1";
        /// <summary>
        /// Registry wrapper for the current owner's path. Every GetRegValue and SetRegValue call
        /// goes through it, so it has to exist before any of them runs.
        /// </summary>
        private EPAppReg objReg = null;
        public int ID = 0;
		/// <summary>
		/// These events are static, so the handlers of every instance ever constructed share one
		/// invocation list. OnBeforeConfiguration and OnAfterConfiguration broadcast to all of
		/// them, and each instance filters on its own ID.
		/// </summary>
		private static event fnIntNotify BeforeConfiguration;
		private static event fnIntNotify AfterConfiguration;
		#endregion

		public EPClientSettings()
		{
			BeforeConfiguration += new fnIntNotify(EPClientSettings_BeforeConfiguration);
			AfterConfiguration += new fnIntNotify(EPClientSettings_AfterConfiguration);
            
			// Calls the abstract MainRegistryKey from the base constructor, before the subclass
			// constructor body runs, so MainRegistryKey must not rely on state set there. The
			// subclasses here return constants.
			this.setOwner();
		}
        public virtual void SaveSettings()
        {
            // Writes under the value name "ID". Subclasses call this first and then add their own
            // values to the same key.
            this.SetRegValue("ID", ID);
        }
        public virtual void LoadSettings()
        {
            ID = GetRegValueInt("ID");
        }

		public string OwnerName
		{
			get { return sOwnerName; }
		}
		private void setOwner()
		{
            // Builds the path from four parts. For example, MainRegistryKey "Settings" and owner
            // "3_7.2" give ClientSettings\Settings\<app name>\3_7.2. The wrapper is replaced
            // without touching the old key.
            objReg = new EPAppReg("ClientSettings\\" + MainRegistryKey + "\\" + clsAppGlobals.sAppName + "\\" + OwnerName);
	}
		public void SetOwner(string sOwner)
		{
			// Only a real change of name moves the settings: the old key is deleted, any exception
			// from the deletion is ignored, and a wrapper for the new path is created. Values
			// stored under the old name are not carried over; Preserve saves right after calling
			// this.
			if (sOwnerName != sOwner)
			{
				sOwnerName = sOwner;
				try
				{
					if (objReg != null)
					{
						objReg.DeleteKey();
					}
				}
				catch {}
				setOwner();
			}
		}
		/// <summary>
		/// The owner name has the form ParentID_ID.propID; for example, ParentID 3, ID 7 and propID
		/// 2 give "3_7.2". A null performer leaves the owner unchanged.
		/// </summary>
		public void SetOwner(IPerformer p, int propID)
		{
			if (p != null)
			{
				SetOwner(p.ParentID.ToString() + "_" + p.ID.ToString() + "." + propID.ToString());
			}
		}
		/// <summary>
		/// Gives the owner and registry key, for example "3_7.2 - Settings"; the property classes
		/// use it as display text.
		/// </summary>
		public override string ToString()
		{
			string s = OwnerName;
			s = s + " - "+MainRegistryKey;
			return s;
		}

		public abstract string MainRegistryKey
		{
			get;
		}

		public abstract void OnBeforeConfig();
		public abstract void OnAfterConfig();
		/// <summary>
		/// Raises the static events for a given settings id; with no subscribers nothing happens.
		/// </summary>
		public static void OnBeforeConfiguration(int id)
		{
			if (BeforeConfiguration != null)
			{
				BeforeConfiguration(id);
			}
		}
		public static void OnAfterConfiguration(int id)
		{
			if (AfterConfiguration != null)
			{
				AfterConfiguration(id);
			}
		}

        #region Serialization
        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // BaseConstructor reads the entry names "s" and "i" back, and ClientDate adds "ts"
            // after them, so subclasses must not reuse these names.
            info.AddValue("s", sOwnerName);
            info.AddValue("i", ID);
        }
        /// <summary>
        /// Deserialization does not run the public constructor, so this constructor subscribes the
        /// event handlers itself after restoring owner and ID.
        /// </summary>
        protected EPClientSettings(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            BaseConstructor(info, context);
            BeforeConfiguration += new fnIntNotify(EPClientSettings_BeforeConfiguration);
            AfterConfiguration += new fnIntNotify(EPClientSettings_AfterConfiguration);
        }
        protected void BaseConstructor(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Goes through SetOwner, so objReg is created for the stored owner; when the stored
            // name equals the default one SetOwner does nothing, so objReg is created here.
            SetOwner(info.GetString("s"));
            if (objReg == null)
            {
                setOwner();
            }
            ID = info.GetInt32("i");
        }
        #endregion


        #region ICloneable Members

        public virtual object Clone()
        {
            // Passing nonPublic as true allows a non-public parameterless constructor. That
            // constructor subscribes to the events and opens a wrapper under the default owner
            // name. SetOwner then deletes and replaces that wrapper when the names differ.
            object a = Activator.CreateInstance(this.GetType(), true);
            EPClientSettings b = a as EPClientSettings;
            b.SetOwner(this.OwnerName);
            b.ID = this.ID;
            return b;
        }

        #endregion


        /// <summary>
        /// The typed accessors pass straight to the wrapper, which each constructor path of this
        /// class creates.
        /// </summary>
        public object GetRegValue(string name)
        {
            return objReg.GetRegValue(name);
        }
        public string GetRegValueString(string name)
        {
            return objReg.GetRegValueString(name);
        }
        public int GetRegValueInt(string name)
        {
            return objReg.GetRegValueInt(name);
        }
        public Int16 GetRegValueShort(string name)
        {
            return objReg.GetRegValueShort(name);
        }
        public long GetRegValueLong(string name)
        {
            return objReg.GetRegValueLong(name);
        }
        public double GetRegValueDouble(string name)
        {
            return objReg.GetRegValueDouble(name);
        }
        public bool GetRegValueBool(string name)
        {
            return objReg.GetRegValueBool(name);
        }
        public DateTime GetRegValueDateTime(string name)
        {
            return objReg.GetRegValueDateTime(name);
        }
        public void SetRegValue(string name, object val)
        {
            objReg.SetRegValue(name, val);
        }

		#region Event Handlers
		/// <summary>
		/// Reacts only to broadcasts carrying this instance's ID. ID defaults to 0, so every
		/// instance still at 0 answers a broadcast for 0.
		/// </summary>
		private void EPClientSettings_BeforeConfiguration(int nInfo)
		{
			if (nInfo == ID)
			{
				OnBeforeConfig();
			}
		}
		private void EPClientSettings_AfterConfiguration(int nInfo)
		{
			if (nInfo == ID)
			{
                // Reloads from the registry before the hook so that OnAfterConfig sees the stored
                // values; for ClientDate this also reloads ID and the timestamp.
                LoadSettings();
				OnAfterConfig();
			}
		}
		#endregion
	}

    [Serializable]
    public class ClientDate: EPClientSettings ,System.Runtime.Serialization.ISerializable, ICloneable
    {
        /// <summary>
        /// Serves both as the key segment returned by MainRegistryKey and as the value name, giving
        /// ClientSettings\Timestamp\&lt;app&gt;\&lt;owner&gt; with a value named Timestamp.
        /// </summary>
        public const string ITEM_TS = "Timestamp";
        /// <summary>
        /// Set to the construction time; LoadSettings and deserialization overwrite it.
        /// </summary>
        public DateTime dt = DateTime.Now;
        public ClientDate()
        {
        }
        public override void SaveSettings()
        {
            base.SaveSettings();
            // Stored after the base's ID value, under the same owner key.
            SetRegValue(ITEM_TS, dt);
        }
        public override void LoadSettings()
        {
            base.LoadSettings();
            dt = GetRegValueDateTime(ITEM_TS);
        }
        public override string MainRegistryKey
        {
            get { return ITEM_TS; }
        }

        public override void OnBeforeConfig()
        {
        }

        public override void OnAfterConfig()
        {
        }
        #region Serialization
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ts", dt);
        }
        /// <summary>
        /// The base constructor restores owner and ID first; "ts" must match the name written by
        /// GetObjectData.
        /// </summary>
        protected ClientDate(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            dt = info.GetDateTime("ts");
        } 
        #endregion
        #region ICloneable Members

        public override object Clone()
        {
            // The base clone carries owner and ID, and LoadSettings then reads the registry for
            // that owner. The assignments that follow put back this instance's ID and timestamp,
            // so in-memory values win over stored ones.
            ClientDate b = (ClientDate)base.Clone();
            b.LoadSettings();
            b.ID = this.ID;
            b.dt = this.dt;
            return b;
        }

        #endregion

    }

	/// <summary>
	/// Property value holding an EPClientSettings; the constructors fall back to a new
	/// ClientSettings when given anything else.
	/// </summary>
	[Serializable]
	public class PropClientSettings : clsProperty , System.Runtime.Serialization.ISerializable,ICloneable 
	{
        #region ICloneable Members

        object ICloneable.Clone()
        {
            return Clone2();
        }

        #endregion
        #region Serialization
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // A null value is replaced before writing, so a settings object is always stored and
            // the property keeps it afterwards.
            if (oValue == null) oValue = new ClientSettings();
            info.AddValue("s", oValue, typeof(EPClientSettings));
        }
        protected PropClientSettings(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            oValue = info.GetValue("s", typeof(EPClientSettings));

        }
        #endregion

		public PropClientSettings()
		{
			this.oValue = new ClientSettings();
		}
		/// <summary>
		/// Keeps the given object itself when it is any EPClientSettings, ClientDate included; null
		/// and other values get a fresh ClientSettings.
		/// </summary>
		public PropClientSettings(object p)
		{
			if (p is EPClientSettings)
			{
				oValue = p;
				return;
			}
			this.oValue = new ClientSettings();
		}
		/// <summary>
		/// Casts without a type check, so the value must be an EPClientSettings; null shows as an
		/// empty string.
		/// </summary>
		public override string ToDispString()
		{
			if (oValue != null)
			{
				EPClientSettings e = (EPClientSettings) oValue;
				return e.ToString();
			}
			return "";
		}
	}

    [Serializable]
    public class PropClientDate : PropClientSettings, System.Runtime.Serialization.ISerializable, ICloneable
    {
        public PropClientDate()
        {
            this.oValue = new ClientDate();
        }
        /// <summary>
        /// Unlike the base, this accepts only a ClientDate; null or any other object becomes a new
        /// ClientDate. The implicit base constructor call first assigns a ClientSettings, which is
        /// replaced here.
        /// </summary>
        public PropClientDate(object p)
        {
            if (p == null)
            {
                oValue = new ClientDate();
                return;
            }
            if (p is ClientDate)
            {
                oValue = p;
                return;
            }
            this.oValue = new ClientDate();
        }

        /// <summary>
        /// Rejects anything that is not a ClientDate and leaves the current value in place.
        /// </summary>
        public override bool setProperty(object oVal)
        {
            if ((oVal!=null) && (oVal is ClientDate))
            {
                oValue = oVal;
                return true;
            }
            return false;
        }

        #region Serialization
        /// <summary>
        /// Writes under "v" instead of the base's "s" and skips the base method, so this class's
        /// stream carries only "v". A missing or non-ClientDate value is replaced before writing.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            ClientDate a =  oValue  as ClientDate;
            if (a == null)
            {
                a = new ClientDate();
                oValue = a;
            }
            info.AddValue("v", a, typeof(ClientDate));
        }
        /// <summary>
        /// Chains implicitly to the parameterless base constructor; the ClientSettings that
        /// constructor assigns is overwritten by the stored ClientDate.
        /// </summary>
        protected PropClientDate(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            oValue = info.GetValue("v", typeof(ClientDate));

        }
        #endregion

        public override string ToDispString()
        {
            ClientDate a = oValue  as ClientDate;
            if (a == null)
            {
                a = new ClientDate();
                oValue = a;
            }
            // The standard "u" pattern gives yyyy-MM-dd HH:mm:ssZ. The value is formatted as
            // stored, not converted to UTC.
            return a.dt.ToString("u");
        }
        #region ICloneable Members

        /// <summary>
        /// Public method that also answers ICloneable for this class, because the class lists the
        /// interface again.
        /// </summary>
        public object Clone()
        {
            return Clone2();
        }

        #endregion
    }

	[Serializable]
	public class PropClientSettingsDesc : clsPropertyDesc,ICloneable ,System.Runtime.Serialization.ISerializable
	{
		protected override void clsInit()
		{
			// PropClientDateDesc overrides this to create a PropClientDate instead.
			objProperty = new PropClientSettings();
		}
		/// <summary>
		/// Holds the page, performer and property index of the last Preserve call; it survives
		/// serialization under "i".
		/// </summary>
		public PropertyID objID = new PropertyID();

		public PropClientSettingsDesc()
		{
		}
		public PropClientSettingsDesc(int idx, bool common, object sample) :
			base(idx, common, sample)
		{
		}
		/// <summary>
		/// Preserve the Client Settings Value If Applicable
		/// </summary>
		public void Preserve(IPerformer pOwner,int index)
		{
			// Records the location first and then renames the settings to that performer and
			// property, so SaveSettings writes to the new registry path. SetOwner deletes the old
			// key, so saving before renaming would write to a key that is then removed.
			objID.PageID = pOwner.ParentID;
			objID.PerformerID = pOwner.ID;
			objID.PropID = index;
			EPClientSettings p = objProperty.getCoreValue() as EPClientSettings;
			if (p != null)
			{
				p.SetOwner(pOwner,index);
                p.SaveSettings();
			}
			// The global callback, if one is set, receives this descriptor after saving, even when
			// the core value is not a settings object.
			if (clsAppGlobals.OnSaveClientSettings != null)
			{
				clsAppGlobals.OnSaveClientSettings(this);
			}
		}
        /// <summary>
        /// Reads and writes the ID on the settings object itself; the cast requires the core value
        /// to be an EPClientSettings.
        /// </summary>
        public virtual int ID
        {
            get
            {
                EPClientSettings t = (EPClientSettings)objProperty.getCoreValue();
                return t.ID;
            }
            set
            {
                EPClientSettings t = (EPClientSettings)objProperty.getCoreValue();
                t.ID = value;
            }
        }

        public virtual void LoadSettings()
        {
            EPClientSettings t = (EPClientSettings)objProperty.getCoreValue();
            t.LoadSettings();
        }
        public virtual void SaveSettings()
        {
            EPClientSettings t = (EPClientSettings)objProperty.getCoreValue();
            t.SaveSettings();
        }

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return Clone2();
        }

        #endregion
        public override bool showSelectionDialog(Form frmOwner, ref object retValue)
		{
            return false;
		}
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override bool useSelectionDialog()
		{
			return true;
		}
        #region Serialization
        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("p", objProperty, typeof(PropClientSettings));
            info.AddValue("i", objID, typeof(PropertyID));
        }
        protected PropClientSettingsDesc(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            objProperty = (PropClientSettings)info.GetValue("p", typeof(PropClientSettings));
            // A stream without an "i" entry makes GetValue throw, and the catch falls back to an
            // empty PropertyID so such streams still load.
            try
            {
                objID = (PropertyID)info.GetValue("i", typeof(PropertyID));
            }
            catch
            {
                objID = new PropertyID();
            }
        }
        #endregion

        public override string ToString()
        {
            EPClientSettings e = (EPClientSettings)objProperty.getCoreValue();
            string s = e.ToString();
            // An empty display text is shown as "VOID".
            if (s.Length == 0)
            {
                s = "VOID";
            }
            return s;
        }
	}

    [Serializable]
    public class PropClientDateDesc : PropClientSettingsDesc, ICloneable, System.Runtime.Serialization.ISerializable
    {
        protected override void clsInit()
        {
            objProperty = new PropClientDate();
        }
        public PropClientDateDesc()
        {
        }
        public PropClientDateDesc(int idx, bool common, object sample) :
            base(idx, common, sample)
        {
        }
        #region ICloneable Members

        object ICloneable.Clone()
        {
            return Clone2();
        }

        #endregion
        /// <summary>
        /// Edits the timestamp in place on the existing ClientDate, then stores that same object
        /// back and returns it. On cancel nothing changes and the method returns false.
        /// </summary>
        public override bool showSelectionDialog(Form frmOwner, ref object retValue)
        {
            ClientDate a = (ClientDate)objProperty.getCoreValue();
            dlgSelectDateTime frm = new dlgSelectDateTime(); 
            frm.LoadData(a.dt);
            if (clsAppGlobals.ShowModule(frm, frmOwner) == DialogResult.OK)
            {
                a.dt = frm.dRet;
                objProperty.setProperty(a);
                retValue = a;
                return true;
            }
            return false;
        }
        public override bool allowInPlaceEditing()
        {
            return false;
        }
        public override bool useSelectionDialog()
        {
            return true;
        }
        #region Serialization
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        protected PropClientDateDesc(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info,context)
        {
        }
        #endregion
    }

	[Serializable]
	public class ClientSettings: EPClientSettings, System.Runtime.Serialization.ISerializable,ICloneable
	{
        public ClientSettings()
		{
		}
        /// <summary>
        /// Registry segment for plain settings, giving for example
        /// ClientSettings\Settings\&lt;app&gt;\3_7.2.
        /// </summary>
        public override string MainRegistryKey { get { return "Settings"; } }

        public override void OnBeforeConfig()
        {
        }

        public override void OnAfterConfig()
        {
        }
    }



}
