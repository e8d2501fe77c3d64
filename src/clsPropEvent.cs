using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Data;


namespace CyvoLix
{
	/// <summary>
	/// clsEventID is a 2-element structure
	/// 1 - the event owner, which is refered by its ID
	/// 2 - the event ID. The control can rebuild the owner if it is a given control, and use this ID
	///     to retrieve the event
	/// clsPropEvent is a property object, which can be used in PropertyDesc as any other
	/// </summary>
	[Serializable]
	public class clsEventID: ICloneable, ISerializable
	{
		private clsPerformer owner = null;
		private int eventID = 0;

		public clsEventID()
		{
		}

		#region ISerializable Members

		/// <summary>
		/// Writes a flag "o" first so that a missing owner survives a round trip. Only the page and
		/// control IDs of the owner are stored, never the performer object itself.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if(owner == null)
			{
				info.AddValue("o", false);
			}
			else
			{
				info.AddValue("o", true);
				info.AddValue("p", owner.PageID);
				info.AddValue("c", owner.ControlID);
			}
			info.AddValue("e", eventID);
		}

		/// <summary>
		/// Rebuilds the owner from the stored IDs alone. The "o" flag decides whether "p" and "c"
		/// are read at all.
		/// </summary>
		protected clsEventID(SerializationInfo info, StreamingContext context)
		{
			if(info.GetBoolean("o"))
			{
				owner = new clsPerformer();
				owner.PageID = info.GetInt32("p");
				owner.ControlID = info.GetInt32("c");
			}
			eventID = info.GetInt32("e");
		}

		#endregion

		#region ICloneable Members

		object ICloneable.Clone()
		{
			clsEventID newEventID = new clsEventID();
			// Goes through the EventOwner setter, which clones the owner, so the copy never shares
			// the owner object. A null owner is left unset, because the setter would throw on it.
			if(owner != null)
				newEventID.EventOwner = owner;
			newEventID.EventID = eventID;
			return newEventID;
		}
		#endregion

		/// <summary>
		/// EventOwner, returns a clsPerformer
		/// </summary>
		public clsPerformer EventOwner
		{
			get{return owner;}
			// Stores a clone rather than the caller's object. Assigning null throws, because the
			// cast to ICloneable yields null.
			set{owner = ((ICloneable)value).Clone() as clsPerformer;}
		}

		public void SetOwner(IPerformer p)
		{
			owner = new clsPerformer();
			// A page owns its own events, so it is stored with ControlID 0. A control is stored
			// under its parent page ID.
			if( p is EPForm)
			{
				owner.PageID = p.ID;
				owner.ControlID = 0;
			}
			else
			{
				owner.PageID = p.ParentID;
				owner.ControlID = p.ID;
			}
		}
		
		/// <summary>
		/// The ID of the event
		/// </summary>
		public int EventID
		{
			get{return eventID;}
			set{eventID = value;}
		}
	}

	/// <summary>
	/// clsPropEvent
	/// Used for control events that a control can have
	/// The value should be a clsEventID object
	/// </summary>
	[Serializable]
	public class clsPropEvent : clsProperty, ISerializable, ICloneable
	{
		#region ICloneable Members

		object ICloneable.Clone ()
		{
			return Clone2() ;
		}
		#endregion

		#region ISerializable Members

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// A null value is replaced by an empty clsEventID before saving, so "v" is always
			// written.
			if(oValue == null)
			{
				oValue = new clsEventID();
			}
			clsEventID ev = (clsEventID)oValue;
			info.AddValue("v", ev, typeof(clsEventID));

		}

		protected clsPropEvent(SerializationInfo info, StreamingContext context)
		{
			// If the stored value is missing or of another type, the property falls back to an
			// empty clsEventID and loading still succeeds.
			try
			{
				oValue = info.GetValue("v", typeof(clsEventID));
			}
			catch
			{
				oValue = new clsEventID();
			}
		}

		#endregion

		public clsPropEvent()
		{
			oValue = new clsEventID();
		}
		public clsPropEvent(object p)
		{
			clsEventID ev = p as clsEventID;
			// The argument is cloned so that the property never shares its clsEventID with the
			// caller.
			if(ev != null)
				oValue = ((ICloneable)ev).Clone() as clsEventID;
			else
				oValue = new clsEventID();
		}

		/// <summary>
		/// Only an empty string has any effect: it resets the value. Any other text is ignored,
		/// because an event cannot be parsed from its name here.
		/// </summary>
		public override void FromString(string s)
		{
			if(s.Length == 0)
				oValue = new clsEventID();
		}
		public override string ToString()
		{
			return ToDispString();
		}
		public override string ToDispString()
		{
			if(oValue == null)
				return "";
			clsEventID ev = (clsEventID)oValue;
			// Without an owner there is no performer to look the name up in, so an empty string is
			// shown.
			if(ev == null || ev.EventOwner == null)
				return "";
			return ev.EventOwner.Owner.getEventNameByID(ev.EventID);
		}
	}

	/// <summary>
	/// clsPropEventDesc
	/// The descriptor for clsPropEvent
	/// The control owking the properties must initialize this object with 
	/// a clsPropEvent as a sample, and it must retrieve a clsEventID and call
	/// the SetOwner (parameter must be the control) on this retrieved value.
	/// Also when the user has selected a new value, you need to retrieve the
	/// clsEventID and set the EventID field with the new eventID
	/// </summary>
	public class clsPropEventDesc : clsPropertyDesc, ICloneable
	{
		/// <summary>
		/// Passed to the dialog as-is. Set it before the dialog opens.
		/// </summary>
		public bool bWritableEvent = false;

		public clsPropEventDesc()
		{
		}

		public clsPropEventDesc(int idx, bool common, object sample): base(idx, common,sample)
		{
		}

		#region ICloneable Members

		object ICloneable.Clone ()
		{
			return Clone2(); 
		}
		protected override void clsInit()
		{
			objProperty = new clsPropEvent();
		}
	
		#endregion

		/// <summary>
		/// Must be called by the control to set the control on the Event owner
		///  if there is one.
		/// </summary>
		/// <param name="p"></param>
		public override void SetOwner(IPerformer p)
		{
			// The base call has to run first. The event ID then gets its owner from the same
			// performer.
			base.SetOwner (p);
			clsEventID ev = objProperty.getValue() as clsEventID;
			if(ev != null)
				ev.SetOwner(p);
		}

		public override bool showSelectionDialog(System.Windows.Forms.Form frmOwner, ref object retValue)
		{
			clsEventID ev = objProperty.getCoreValue() as clsEventID;
			if(ev != null)
			{
				// EventOwner must have been set through SetOwner beforehand, otherwise this line
				// throws.
				IPerformer p = ev.EventOwner.Owner;
				IEvent e = p.getEventByID(ev.EventID);
				dlgPropEvent epg = new dlgPropEvent();
				epg.bWritableEvent = bWritableEvent;
				if(epg.Start(frmOwner, p, ref e) == DialogResult.OK)
				{
					// Only the event ID changes. The owner stays as it was.
					ev.EventID = e.ID;
					return true;
				}
			}//if it is null, we can't do this, probably design error, but we don't really mind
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

}
