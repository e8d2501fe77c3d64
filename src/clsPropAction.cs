/*
 * Supplies value classes and editor descriptors for properties: action references, performer
 * action lists, anchor and border-style choices, booleans and cursors. Each clsProperty subclass
 * keeps its value in oValue and implements ISerializable with short keys, and its GetObjectData
 * writes what its serialization constructor reads back. Each descriptor creates its property in
 * clsInit and either offers a static selection table or opens a dialog in showSelectionDialog.
 * Anchor and border values are checked against those tables. Action names are looked up by
 * following an action's event to its owner performer's task, or through clsAppGlobals callbacks.
 */
using System;
using System.Runtime.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;

namespace CyvoLix
{
    #region clsActionID
    /// <summary>
    /// Points at one action: the event (evID) whose task holds it, the action's numeric ID, and
    /// whether it refers to the task itself (bIsTask).
    /// </summary>
    [Serializable()]
    public class clsActionID : ICloneable, ISerializable
    {
        private clsEventID evID = null;
        private int actID = 0;
        private bool bIsTask = false;

        public clsActionID()
        {
        }

        /// <summary>
        /// Flag "o" records whether an event is present, so the constructor reads "p" only when it
        /// was written.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (evID == null)
                info.AddValue("o", false);
            else
            {
                info.AddValue("o", true);
                info.AddValue("p", evID, typeof(clsEventID));
            }
            info.AddValue("a", actID);
            info.AddValue("b", bIsTask);
        }
        protected clsActionID(SerializationInfo info, StreamingContext context)
        {
            if( info.GetBoolean("o") )
                evID = (clsEventID)info.GetValue("p", typeof(clsEventID));
            actID = info.GetInt32("a");
            bIsTask = info.GetBoolean("b");
        }

        /// <summary>
        /// Goes through the ActionEvent setter, so the copy gets its own clone of the event ID and
        /// does not share it.
        /// </summary>
        object ICloneable.Clone()
        {
            clsActionID ap = new clsActionID();
            ap.ActionEvent = evID;
            ap.ActionID = actID;
            ap.IsTask = bIsTask;
            return ap;
        }
        
        public clsEventID ActionEvent
        {
            get { return evID; }
            // Stores a clone, so later changes to the caller's clsEventID do not reach this
            // action; null clears it.
            set { evID = value == null ? null : (value as ICloneable).Clone() as clsEventID; }
        }

        public int ActionID
        {
            get { return actID; }
            set { actID = value; }
        }

        public bool IsTask
        {
            get { return bIsTask; }
            set { bIsTask = value; }
        }
    }
    #endregion clsActionID

	#region clsPropAction
	[Serializable]
	public class clsPropAction : clsProperty, ISerializable, ICloneable
	{
        object ICloneable.Clone()
        {
            return this.Clone2();
        }

		/// <summary>
		/// A null value is replaced by an empty clsActionID before writing, so "v" is always
		/// present; the constructor falls back to an empty action if reading fails.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (oValue == null)
				oValue = new clsActionID();
			clsActionID idp = (clsActionID)oValue;
			info.AddValue ("v", idp, typeof(clsActionID));
		}

		protected clsPropAction(SerializationInfo info, StreamingContext context)
		{
			try
			{
				oValue = (clsActionID)info.GetValue ("v", typeof(clsActionID));
			}
			catch
			{
				oValue = new clsActionID();
			}
		}

		public clsPropAction() : base()
		{
			oValue = new clsActionID();
		}

		/// <summary>
		/// A clsActionID argument is cloned; any other argument, null included, gives an empty
		/// action.
		/// </summary>
		public clsPropAction( object p ) : base()
		{
            clsActionID s = p as clsActionID;
            if (s != null)
                oValue = (s as ICloneable).Clone() as clsActionID;
            else
                oValue = new clsActionID();
		}

		/// <summary>
		/// Only an empty string has an effect: it resets to an empty action. Any other text leaves
		/// the value unchanged.
		/// </summary>
		public override void FromString(string s)
		{
            if (s.Length == 0)
				oValue = new clsActionID();
		}

		public override string ToString()
		{
			return this.ToDispString();
		}
		
		/// <summary>
		/// Follows action, event ID, owner performer, event and task in turn, returning "" as soon
		/// as one link is null. For a task reference it returns the task name. Otherwise it
		/// searches the first list (index flag false, Count1 entries) and then the second (flag
		/// true, Count2 entries), and returns the name of the first entry whose nID equals
		/// ActionID.
		/// </summary>
		public override string ToDispString()
		{
            if (oValue != null)
            {
                clsActionID actID = (clsActionID)oValue;
                if (actID != null)
                {
                    clsEventID eid = actID.ActionEvent;
                    if (eid != null)
                    {
                        IPerformer per = eid.EventOwner.Owner;
                        if (per != null)
                        {
                            IEvent evnt = per.getEventByID(eid.EventID);
                            if (evnt != null)
                            {
                                clsTask tsk = evnt.getBaseEvent().getTask();
                                if (tsk != null)
                                {
									if( actID.IsTask )
									{
										return tsk.sTaskName;
									}
									else
									{
										for( int i=0; i<tsk.Count1; i++)
										{
											if( tsk[i, false].nID == actID.ActionID )
												return tsk[i, false].sName;
										}
										for( int i=0; i<tsk.Count2; i++)
										{
											if( tsk[i, true].nID == actID.ActionID )
												return tsk[i, true].sName;
										}
									}
                                }
                            }
                        }
                    }
                }
            }
            return "";
		}
	}
	#endregion clsPropAction

	#region clsPropActionDesc
	public class clsPropActionDesc : clsPropertyDesc, ICloneable
	{
		protected override void clsInit()
		{
			objProperty = new clsPropAction();
		}
		public clsPropActionDesc() : base()
		{
		}
		public clsPropActionDesc( int idx, bool common, object sample )
			: base( idx, common, sample)
		{
		}

        object ICloneable.Clone()
        {
            return this.Clone2();
        }

		/// <summary>
		/// Walks the same chain as clsPropAction.ToDispString and changes the clsActionID in place;
		/// retValue is left untouched. When Count1 is 1 the task itself is chosen without a dialog;
		/// otherwise the dialog's nRet is stored as a non-task action. Returns false when a link is
		/// missing or the dialog is cancelled.
		/// </summary>
		public override bool showSelectionDialog( Form frmOwner, ref object retValue )
		{
			clsActionID actID = objProperty.getCoreValue() as clsActionID;
            if (actID != null)
            {
                clsEventID eid = actID.ActionEvent;
                if (eid != null)
                {
                    IPerformer per = eid.EventOwner.Owner;
                    if (per != null)
                    {
                        IEvent evnt = per.getEventByID(eid.EventID);
                        if (evnt != null)
                        {
                            clsTask tsk = evnt.getBaseEvent().getTask();
                            if (tsk != null)
                            {
								if( tsk.Count1 == 1 )	// only task is allowed
								{
									actID.ActionID = tsk.nTaskID;
									actID.IsTask = true;
									return true;
								}
								else
								{
									dlgPropActionIndex dlg = new dlgPropActionIndex();
									dlg.LoadData(tsk);
									if (clsAppGlobals.ShowModule(dlg, frmOwner) == DialogResult.OK)
									{
										actID.ActionID = dlg.nRet;
										actID.IsTask = false;
										return true;
									}
								}
                            }
                        }
                    }
                }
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
	}
	#endregion clsPropActionDesc

	#region clsPropActionsDesc
	public class clsPropActionsDesc : clsPropertyDesc, ICloneable
	{
		protected override void clsInit()
		{
			objProperty = new clsPropActions();
		}
		public clsPropActionsDesc() : base()
		{
		}
		public clsPropActionsDesc( int idx, bool common, object sample )
			: base( idx, common, sample)
		{
		}

        object ICloneable.Clone()
        {
            return this.Clone2();
        }

		/// <summary>
		/// Leaves the choice to the clsAppGlobals.RequestActions callback; returns false when the
		/// callback is unset or declines.
		/// </summary>
		public override bool showSelectionDialog( Form frmOwner, ref object retValue )
		{
            if (clsAppGlobals.RequestActions != null)
            {
                if (clsAppGlobals.RequestActions(frmOwner, this, ref retValue))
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
	}
	#endregion clsPropActionsDesc

	#region clsPerformerActions
	/// <summary>
	/// Names one task or action by ActionID and bIsTask, for the performer given by objPerformerID;
	/// name caches the display text.
	/// </summary>
	[Serializable()]
	public class clsPerformerActions : ISerializable, ICloneable
	{
		public string name = "";
		public clsPerformerID objPerformerID = null;
		public int ActionID = 0;
		public bool bIsTask = false;
 
		public clsPerformerActions()
		{
		}

		/// <summary>
		/// Passes !bIsTask as the handler's first argument, so a task reference is requested with
		/// false; returns null when no handler is set.
		/// </summary>
		public clsTask GetTask()
		{
            if (clsAppGlobals.OnLoadEventHandler != null)
                return clsAppGlobals.OnLoadEventHandler(!bIsTask, ActionID);
            return null;
		}

        /// <summary>
        /// Prefers the cached name, then the task's name, and otherwise returns "".
        /// </summary>
        public override string ToString()
        {
            if (name.Length > 0)
                return name;
            clsTask t = GetTask();
            if (t != null)
                return t.sTaskName;
            return "";
        }

		object ICloneable.Clone()
		{
			clsPerformerActions p = new clsPerformerActions();
			p.ActionID = ActionID;
			p.bIsTask = bIsTask;
			p.name = name;
			if (objPerformerID != null)
                p.objPerformerID = (objPerformerID as ICloneable).Clone() as clsPerformerID;
			return p;
		}

		/// <summary>
		/// The performer ID is written as two ints, "pID" and "cID", with "id" flagging whether it
		/// exists; the constructor rebuilds it with new clsPerformerID.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (objPerformerID == null)
				info.AddValue("id", false);
			else
			{
				info.AddValue("id", true);
				info.AddValue("pID", objPerformerID.PageID);
				info.AddValue("cID", objPerformerID.ControlID);
			}
			info.AddValue("aID", ActionID);
			info.AddValue("at", bIsTask);
			info.AddValue("n", name);
		}
        protected clsPerformerActions(SerializationInfo info, StreamingContext context)
		{
			if( info.GetBoolean("id") )
			{
				int pgid = info.GetInt32("pID");
				int ctrlid = info.GetInt32("cID");
				objPerformerID = new clsPerformerID( pgid, ctrlid );
			}
			ActionID = info.GetInt32("aID");
			bIsTask = info.GetBoolean("at");
			name = info.GetString("n");
		}
    }
	#endregion clsPerformerActions

	#region clsPropActions
	[Serializable]
	public class clsPropActions : clsProperty, ISerializable, ICloneable
	{
		/// <summary>
		/// Returns the same instance, not a copy, when v already is a clsPerformerActions; null or
		/// any other type gives a new empty one.
		/// </summary>
		public static clsPerformerActions ToPerformerActions( object v )
		{
			if (v == null)
				return new clsPerformerActions();
			if( v is clsPerformerActions )
				return (clsPerformerActions)v;
			return new clsPerformerActions();
		}

        object ICloneable.Clone()
        {
            return this.Clone2();
        }

        /// <summary>
        /// Copies objOwner and usage, which GetObjectData does not write, so a deserialized
        /// property has objOwner null and usage back at TASK_ACTION.
        /// </summary>
        public override clsProperty Clone2()
        {
            clsPropActions p = base.Clone2() as clsPropActions;
            p.objOwner = objOwner;
            p.usage = usage;
            return p;
        }
		
		/// <summary>
		/// Writes the value under "p" with its runtime type. When the value is missing or of
		/// another type, an empty one is created first and kept.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			clsPerformerActions pa = oValue as clsPerformerActions;
			if (pa == null)
			{
				pa = new clsPerformerActions();
				oValue = pa;
			}
			info.AddValue("p", pa, pa.GetType()); 
		}

		public IPerformer objOwner = null;
		public enumTaskSelect usage = enumTaskSelect.TASK_ACTION;

		
		protected clsPropActions(SerializationInfo info, StreamingContext context)
		{
			clsPerformerActions v = new clsPerformerActions();
			v = (clsPerformerActions)info.GetValue ("p", v.GetType());
			oValue = v;
		}

		public clsPropActions() : base()
		{
			oValue = new clsPerformerActions();
		}

		/// <summary>
		/// A null argument casts successfully and leaves oValue null until GetObjectData or
		/// ToDispString replaces it; any other type that does not match gives an empty value.
		/// </summary>
		public clsPropActions( object p ) : base()
		{
			try
			{
				oValue = (clsPerformerActions)p;
			}
			catch
			{
				oValue = new clsPerformerActions();
			}
		}
		
		/// <summary>
		/// Calls GetActionTaskID only when ActionID is non-zero and no name is cached, then stores
		/// the name in the shared value so later calls skip the lookup. With ActionID 0 it always
		/// shows the stored name, "" by default.
		/// </summary>
		public override string ToDispString()
		{
			clsPerformerActions v = oValue as clsPerformerActions;
			if( v == null )
			{
				v = new clsPerformerActions();
				oValue = v;
			}
            if (v.ActionID != 0 && v.name.Length == 0 && clsAppGlobals.GetActionTaskID != null )
                v.name = clsAppGlobals.GetActionTaskID(v.ActionID, v.bIsTask);
			return v.name;
		}
	}

	#endregion clsPropActions

	#region clsPropAnchor
	[Serializable]
	public class clsPropAnchor : clsProperty, ISerializable, ICloneable
	{
		/// <summary>
		/// Accepts only the single values in clsPropAnchorDesc's table; null, other types and
		/// combinations become 0 (None). Example: Top | Left is 5, which is not in the table, so it
		/// becomes None. The unboxing cast also accepts a boxed int, and the serialization
		/// constructor depends on that.
		/// </summary>
		public static AnchorStyles ToAnchorStyles( object p )
		{
			if ( p == null )
				return 0;
			try
			{
				AnchorStyles a = (AnchorStyles)p;
				if( clsPropAnchorDesc.IsValidValue(a) )
					return a;
				else
					return 0;
			}
			catch
			{
				return 0;
			}
		}

		public clsPropAnchor() : base()
		{
			oValue = (AnchorStyles)0;
		}

		public clsPropAnchor( object p ) : base()
		{
			oValue = clsPropAnchor.ToAnchorStyles(p);
		}

        object ICloneable.Clone()
        {
            return this.Clone2();
        }

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			int d = (int)clsPropAnchor.ToAnchorStyles(oValue);
			info.AddValue("d", d);
		}
		protected clsPropAnchor(SerializationInfo info, StreamingContext context)
		{
			int d = info.GetInt32("d");
			oValue=clsPropAnchor.ToAnchorStyles(d);
		}
		
		/// <summary>
		/// Always returns true, storing None in place of invalid input, unlike
		/// clsPropBorderStyle.setProperty.
		/// </summary>
		public override bool setProperty( object oVal )
		{
			oValue=clsPropAnchor.ToAnchorStyles(oVal);
			return true;
		}
		
		public override object getCoreValue()
		{
			return oValue;
		}
		
		public override string ToString()
		{
			return this.ToDispString();
		}
		
		/// <summary>
		/// The value is coerced first, so only the five table values reach the switch.
		/// </summary>
		public override string ToDispString()
		{
			string s = "";
			AnchorStyles v = clsPropAnchor.ToAnchorStyles(oValue);
			switch( v )
			{
				case 0:
					s = "None"; break;
				case AnchorStyles.Bottom:
					s = "Bottom"; break;
				case AnchorStyles.Left:
					s = "Left"; break;
				case AnchorStyles.Right:
					s = "Right"; break;
				case AnchorStyles.Top:
					s = "Top"; break;
			}
			return s;
		}
	}
	#endregion clsPropAnchor

	#region clsPropAnchorDesc
	public class clsPropAnchorDesc : clsPropertyDesc, ICloneable
	{
		/// <summary>
		/// The static table is shared by all instances. Its entries define which anchor values are
		/// valid and the order SelectIndex reports.
		/// </summary>
		private static stPropertySelection[] selects;
		static  clsPropAnchorDesc()
		{
			selects = new stPropertySelection[5];

			selects[0].sName = "None";
			selects[0].Value = (AnchorStyles)0;
			selects[1].sName = "Bottom";
			selects[1].Value = AnchorStyles.Bottom;
			selects[2].sName = "Left";
			selects[2].Value = AnchorStyles.Left;
			selects[3].sName = "Right";
			selects[3].Value = AnchorStyles.Right;
			selects[4].sName = "Top";
			selects[4].Value = AnchorStyles.Top;
		}

        object ICloneable.Clone()
        {
            return this.Clone2();
        }

		protected override void clsInit()
		{
			objProperty = new clsPropAnchor();
		}
		public clsPropAnchorDesc() : base()
		{
		}
		public clsPropAnchorDesc( int idx, bool common, object sample ) 
			: base( idx, common, sample)
		{
		}
		/// <summary>
		/// Only an exact match counts; a value that cannot be unboxed to AnchorStyles gives false.
		/// </summary>
		public static bool IsValidValue( object x )
		{
			bool b = false;
			try
			{
				AnchorStyles v = (AnchorStyles)x;
				for( int i=0; i<selects.Length; ++i)
				{
					if( (AnchorStyles)selects[i].Value == v )
					{
						b = true;
						break;
					}
				}
			}
			catch {}
			return b;
		}
		
		/// <summary>
		/// Invalid values are coerced to None first, so for them this finds index 0 and not -1.
		/// </summary>
		public override int SelectIndex()
		{
			AnchorStyles v = clsPropAnchor.ToAnchorStyles(objProperty.getCoreValue());
			for( int i=0; i<selects.Length; ++i)
			{
				if( (AnchorStyles)selects[i].Value == v )
				{
					return i;
				}
			}
			return -1;
		}
	
		public override stPropertySelection[] GetSelectionList()
		{
			return selects;
		}

		public override bool allowInPlaceEditing()
		{
			return false;
		}

		public override string ToDispString()
		{
			string s = "";
			if (objProperty != null)
				s = objProperty.ToDispString();
			return s;
		}
	}
	#endregion clsPropAnchorDesc

	#region clsPropBoolDesc
	public class clsPropBoolDesc : clsPropertyDesc, ICloneable
	{
		private static stPropertySelection[] selects;
		static  clsPropBoolDesc()
		{
			selects = new stPropertySelection[2];

			selects[0].sName = "True";
			selects[0].Value = true;
			selects[1].sName = "False";
			selects[1].Value = false;
		}

        object ICloneable.Clone()
        {
            return this.Clone2();
        }

		protected override void clsInit()
		{
			objProperty = new clsProperty(false);
		}
		public clsPropBoolDesc() : base()
		{
		}
		/// <summary>
		/// The sample is converted with clsProperty.ToBool before the base constructor sees it.
		/// </summary>
		public clsPropBoolDesc( int idx, bool common, object sample )
			: base( idx, common, clsProperty.ToBool(sample))
		{
		}
	
		/// <summary>
		/// Maps true to 0 and false to 1, following the table order.
		/// </summary>
		public override int SelectIndex()
		{
			bool v = clsProperty.ToBool(objProperty.getCoreValue());
			for( int i=0; i<selects.Length; ++i)
			{
				if( (bool)selects[i].Value == v )
				{
					return i;
				}
			}
			return -1;
		}
	
		public override stPropertySelection[] GetSelectionList()
		{
			return selects;
		}

		public override bool allowInPlaceEditing()
		{
			return false;
		}
	}
	#endregion clsPropBoolDesc

	#region clsPropBorderStyle
	[Serializable]
	public class clsPropBorderStyle : clsProperty, ISerializable, ICloneable
	{
		/// <summary>
		/// A value that cannot be unboxed, such as null, first becomes Fixed3D and passes the
		/// check, while an int outside the table becomes None. Example: null gives Fixed3D and a
		/// boxed 7 gives None.
		/// </summary>
		public static BorderStyle ToBorderStyle(object p)
		{
			BorderStyle v;
			try
			{
				v = (BorderStyle)p;
			}
			catch
			{
				v = BorderStyle.Fixed3D;
			}
			if( clsPropBorderStyleDesc.IsValidValue(v) )
				return v;
			else
				return BorderStyle.None;
		}
		public clsPropBorderStyle() : base()
		{
			oValue = BorderStyle.None;
		}
		/// <summary>
		/// Unlike ToBorderStyle, any failed cast here gives None.
		/// </summary>
		public clsPropBorderStyle(object p ) : base()
		{
			try
			{
				BorderStyle v = (BorderStyle)p;
				if( clsPropBorderStyleDesc.IsValidValue(v) )
					oValue = v;
				else
					oValue = BorderStyle.None;
			}
			catch
			{
				oValue = BorderStyle.None;
			}
		}

        object ICloneable.Clone()
        {
            return this.Clone2();
        }

		/// <summary>
		/// The null check runs before the unboxing to int; a boxed BorderStyle unboxes to its
		/// underlying int.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (oValue == null)
				oValue = BorderStyle.None;
			int v = (int)oValue;
			info.AddValue("d", v);
		}
		protected clsPropBorderStyle(SerializationInfo info, StreamingContext context)
		{
			int v = info.GetInt32("d");
			try
			{
				BorderStyle b= (BorderStyle)v;
				if( clsPropBorderStyleDesc.IsValidValue(b) )
					oValue = b;
				else
					oValue = BorderStyle.None;
			}
			catch
			{
				oValue = BorderStyle.None;
			}
		}
		
		/// <summary>
		/// Invalid input returns false and keeps the current value.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			try
			{
				BorderStyle v = (BorderStyle)oVal;
				if( clsPropBorderStyleDesc.IsValidValue(v) )
				{
					oValue = v;
					return true;
				}
			}
			catch
			{
			}
			return false;
		}
		
		public override object getCoreValue()
		{
			return oValue;
		}
		
		public override string ToString()
		{
			return this.ToDispString();
		}
		

		/// <summary>
		/// Values outside the three cases show "", and a value that is not a BorderStyle shows the
		/// exception message.
		/// </summary>
		public override string ToDispString()
		{
			string s ="";
			try
			{
				BorderStyle v = (BorderStyle)oValue;
				switch( v )
				{
					case BorderStyle.None:
						s = "None"; break;
					case BorderStyle.Fixed3D:
						s = "Fixed3D"; break;
					case BorderStyle.FixedSingle:
						s = "FixedSingle"; break;
				}
			}
			catch(Exception e)
			{
				s = e.Message;
			}
			return s;
		}
	}
	#endregion clsPropBorderStyle

	#region clsPropBorderStyleDesc
	public class clsPropBorderStyleDesc : clsPropertyDesc, ICloneable
	{
		private static stPropertySelection[] selects;
		static  clsPropBorderStyleDesc()
		{
			selects = new stPropertySelection[3];

			selects[0].sName = "None";
			selects[0].Value = BorderStyle.None;
			selects[1].sName = "Fixed3D";
			selects[1].Value = BorderStyle.Fixed3D;
			selects[2].sName = "FixedSingle";
			selects[2].Value = BorderStyle.FixedSingle;
		}

        object ICloneable.Clone()
        {
            return this.Clone2();
        }

		protected override void clsInit()
		{
			objProperty = new clsPropBorderStyle();
		}
		public clsPropBorderStyleDesc() : base()
		{
		}
		public clsPropBorderStyleDesc( int idx, bool common, object sample ) 
			: base( idx, common, sample)
		{
		}
		public static bool IsValidValue( object x )
		{
			bool b = false;
			try
			{
				BorderStyle v = (BorderStyle)x;
				for( int i=0; i<selects.Length; ++i)
				{
					if( (BorderStyle)selects[i].Value == v )
					{
						b = true;
						break;
					}
				}
			}
			catch {}
			return b;
		}
		
		public override int SelectIndex()
		{
			BorderStyle v = clsPropBorderStyle.ToBorderStyle(objProperty.getCoreValue());
			for( int i=0; i<selects.Length; ++i)
			{
				if( (BorderStyle)selects[i].Value == v )
				{
					return i;
				}
			}
			return -1;
		}
	
		public override stPropertySelection[] GetSelectionList()
		{
			return selects;
		}

		public override bool allowInPlaceEditing()
		{
			return false;
		}

		/// <summary>
		/// Looks the name up in the table instead of a switch: "" when nothing matches, the
		/// exception message for a bad type.
		/// </summary>
		public override string ToDispString()
		{
			string s = "";
			try
			{
				BorderStyle v = (BorderStyle)objProperty.getCoreValue();
				for( int i=0; i<selects.Length; ++i)
				{
					if( v == (BorderStyle)selects[i].Value )
					{
						s = selects[i].sName;
						break;
					}
				}
			}
			catch(Exception e)
			{
				s = e.Message;
			}
			return s;
		}
	}
	#endregion clsPropBorderStyleDesc

	#region EPCursor
	/// <summary>
	/// Pairs a Cursor with the name under which it appears in the cursor descriptor's list; only
	/// the name is serialized.
	/// </summary>
	[Serializable]
	public class EPCursor : ISerializable, ICloneable
	{
		public Cursor cur = Cursors.Default;
		public string Name = "Default";
		public EPCursor( Cursor c, string name )
		{
			cur = c;
			Name = name;
		}
		public EPCursor()
		{
		}
		
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Only the name is kept: a stock Cursor cannot be serialized under Mono, and the name
			// finds the same cursor in the cursor list on loading.
			info.AddValue ("s", Name);
		}
        protected EPCursor(SerializationInfo info, StreamingContext context)
		{
			try
			{
			    Name = info.GetString ("s");
			    // Name is set first because ToInt is given this object. Any failure, an index out
			    // of range included, falls back to Default.
			    cur = ((EPCursor)new clsPropCursorDesc().GetSelectionList()[clsPropCursorDesc.ToInt(this)].Value).cur;
			}
			catch
			{
				cur = Cursors.Default;
				Name = "Default";
			}
		}

		/// <summary>
		/// Copies the Cursor reference, so the clone and the original share one Cursor object.
		/// </summary>
		public object Clone()
		{
			EPCursor c = new EPCursor();
			c.cur = this.cur;
			c.Name = this.Name;
			return c;
		}
	}
	#endregion EPCursor
}
