/*
 * Keeps one key-description table shared by the whole process, plus a per-instance map from each
 * Keys value to its own child event, on top of the base multi-event. The static constructor fills
 * the table through Add, and the order of those calls fixes each key's integer index. The indexer,
 * HasHandler and ClearHandler turn an index into a Keys value through GetKeyCode and then look
 * that value up in eventsWithHandlers. Child events are created on first request through the
 * indexer or GetKeyEvent, with ID BaseEventID plus the key value; GetKeyEventForFiring only reads.
 * Handler checks and cloning cover the base event, the inherited events array and the keyed map,
 * while clearing covers the base event and the keyed map.
 */
using System;
using System.Windows.Forms;
using System.Collections.Specialized;

namespace CyvoLix
{
	/// <summary>
	/// IEvent is declared again even though the base already implements it, so the explicit IEvent
	/// members below replace the base's for any call made through the interface.
	/// </summary>
	public class KeyEvents : clsMultiEvent, IEvent, ICloneable
	{
		/// <summary>
		/// Shared by every instance. A key's position here is the index used by the indexer,
		/// HasHandler, ClearHandler and GetKeyCode. Several entries can hold equal Keys values.
		/// </summary>
		public static KeyDesc[] KeyboardKeys = null;

		protected static void Add(KeyDesc key)
		{
			// Grows the table by exactly one slot per call and copies the old entries, so earlier
			// indexes never move. For example, with 3 entries a new 4-slot array is built and the
			// new key lands at index 3.
			int n;
			if(KeyboardKeys == null)
			{
				n = 0;
				KeyboardKeys = new KeyDesc[1] ;
			}
			else
			{
				n = KeyboardKeys.Length;
				KeyDesc[] KeboardKeys2 = new KeyDesc[n+1] ;
				for(int i = 0; i < n; i ++)
				{
					KeboardKeys2[i] = KeyboardKeys[i];
				}
				KeyboardKeys = KeboardKeys2;
			}
			KeyboardKeys[n] = key;
		}

		/// <summary>
		/// Never null once the type is initialized, because the static constructor always calls Add
		/// at least once.
		/// </summary>
		public static int KeyCount
		{
			get
			{
				return KeyboardKeys.Length;
			}
		}

		public static KeyDesc GetKeyDesc(int i)
		{
			// Returns null instead of throwing for any index outside 0..KeyCount-1, and GetKeyCode
			// turns that null into Keys.None.
			if(i >= 0 && i < KeyboardKeys.Length)
			{
				return KeyboardKeys[i];
			}
			return null;
		}

		// Initial all special keys
		static KeyEvents()
		{
			// The table is reset so the first Add takes the empty branch. The Add calls below set
			// the indexes in order, so inserting or reordering a line shifts the index of every
			// entry after it.
			KeyboardKeys = null;
			Add(new KeyDesc(Keys.A,"The A key", 65));
			Add(new KeyDesc(Keys.Add,"The Add key", 107));
			Add(new KeyDesc(Keys.Alt,"The ALT modifier key", 262144));
			Add(new KeyDesc(Keys.Apps,"The application key (Microsoft Natural Keyboard).", 93));
			Add(new KeyDesc(Keys.Attn,"The ATTN key", 246));
			Add(new KeyDesc(Keys.B,"The B key", 66));
			Add(new KeyDesc(Keys.Back,"The BACKSPACE key", 8));
			Add(new KeyDesc(Keys.BrowserBack,"The browser back key (Windows 2000 or later).", 166));
			Add(new KeyDesc(Keys.BrowserFavorites,"The browser favorites key (Windows 2000 or later).", 171));
			Add(new KeyDesc(Keys.BrowserForward,"The browser forward key (Windows 2000 or later)", 167));
			Add(new KeyDesc(Keys.BrowserHome,"The browser home key (Windows 2000 or later)", 172));
			Add(new KeyDesc(Keys.BrowserRefresh,"The browser refresh key (Windows 2000 or later)", 168));
			Add(new KeyDesc(Keys.BrowserSearch,"The browser search key (Windows 2000 or later)", 170));
			Add(new KeyDesc(Keys.BrowserStop,"The browser stop key (Windows 2000 or later)", 169));
			Add(new KeyDesc(Keys.C,"The C key", 67));
			Add(new KeyDesc(Keys.Cancel,"The CANCEL key", 3));
			Add(new KeyDesc(Keys.CapsLock,"The CAPS LOCK key", 20));
			Add(new KeyDesc(Keys.Clear,"The CLEAR key", 12));
			Add(new KeyDesc(Keys.Control,"The CTRL modifier key", 131072));
			Add(new KeyDesc(Keys.ControlKey,"The CTRL key", 17));
			Add(new KeyDesc(Keys.Crsel,"The CRSEL key", 247));
			Add(new KeyDesc(Keys.D,"The D key", 68));
			Add(new KeyDesc(Keys.D0,"The 0 key", 48));
			Add(new KeyDesc(Keys.D1,"The 1 key", 49));
			Add(new KeyDesc(Keys.D2,"The 2 key", 50));
			Add(new KeyDesc(Keys.D3,"The 3 key", 51));
			Add(new KeyDesc(Keys.D4,"The 4 key", 52));
			Add(new KeyDesc(Keys.D5,"The 5 key", 53));
			Add(new KeyDesc(Keys.D6,"The 6 key", 54));
			Add(new KeyDesc(Keys.D7,"The 0 key", 55));
			Add(new KeyDesc(Keys.D8,"The 0 key", 56));
			Add(new KeyDesc(Keys.D9,"The 0 key", 57));
			Add(new KeyDesc(Keys.Decimal,"The decimal key", 110));
			Add(new KeyDesc(Keys.Delete,"The DEL key", 46));
			Add(new KeyDesc(Keys.Divide,"The divide key", 111));
			Add(new KeyDesc(Keys.Down,"The DOWN ARROW key", 40));
			Add(new KeyDesc(Keys.E,"The E key", 69));
			Add(new KeyDesc(Keys.End,"The END key", 35));
			Add(new KeyDesc(Keys.Enter,"The ENTER key", 13));
			Add(new KeyDesc(Keys.EraseEof,"The ERASE EOF key", 249));
			Add(new KeyDesc(Keys.Escape,"The ESC key", 27));
			Add(new KeyDesc(Keys.Execute,"The EXECUTE key", 43));
			Add(new KeyDesc(Keys.Exsel,"The EXSEL key", 248));
			Add(new KeyDesc(Keys.F,"The F key", 70));
			Add(new KeyDesc(Keys.F1,"The F1 key", 112));
			Add(new KeyDesc(Keys.F2,"The F2 key", 113));
			Add(new KeyDesc(Keys.F3,"The F3 key", 114));
			Add(new KeyDesc(Keys.F4,"The F4 key", 115));
			Add(new KeyDesc(Keys.F5,"The F5 key", 116));
			Add(new KeyDesc(Keys.F6,"The F6 key", 117));
			Add(new KeyDesc(Keys.F7,"The F7 key", 118));
			Add(new KeyDesc(Keys.F8,"The F8 key", 119));
			Add(new KeyDesc(Keys.F9,"The F9 key", 120));
			Add(new KeyDesc(Keys.F10,"The F10 key", 121));
			Add(new KeyDesc(Keys.F11,"The F11 key", 122));
			Add(new KeyDesc(Keys.F12,"The F12 key", 123));
			Add(new KeyDesc(Keys.F13,"The F13 key", 124));
			Add(new KeyDesc(Keys.F14,"The F14 key", 125));
			Add(new KeyDesc(Keys.F15,"The F15 key", 126));
			Add(new KeyDesc(Keys.F16,"The F16 key", 127));
			Add(new KeyDesc(Keys.F17,"The F17 key", 128));
			Add(new KeyDesc(Keys.F18,"The F18 key", 129));
			Add(new KeyDesc(Keys.F19,"The F19 key", 130));
			Add(new KeyDesc(Keys.F20,"The F20 key", 131));
			Add(new KeyDesc(Keys.F21,"The F21 key", 132));
			Add(new KeyDesc(Keys.F22,"The F22 key", 133));
			Add(new KeyDesc(Keys.F23,"The F23 key", 134));
			Add(new KeyDesc(Keys.F24,"The F24 key", 135));
			Add(new KeyDesc(Keys.FinalMode,"The IME final mode key", 24));
			Add(new KeyDesc(Keys.G,"The G key", 71));
			Add(new KeyDesc(Keys.H,"The H key", 72));
			Add(new KeyDesc(Keys.I,"The I key", 73));
			Add(new KeyDesc(Keys.J,"The J key", 74));
			Add(new KeyDesc(Keys.K,"The K key", 75));
			Add(new KeyDesc(Keys.L,"The L key", 76));
			Add(new KeyDesc(Keys.M,"The M key", 77));
			Add(new KeyDesc(Keys.N,"The N key", 78));
			Add(new KeyDesc(Keys.O,"The O key", 79));
			Add(new KeyDesc(Keys.P,"The P key", 80));
			Add(new KeyDesc(Keys.Q,"The Q key", 81));
			Add(new KeyDesc(Keys.R,"The R key", 82));
			Add(new KeyDesc(Keys.S,"The S key", 83));
			Add(new KeyDesc(Keys.T,"The T key", 84));
			Add(new KeyDesc(Keys.U,"The U key", 85));
			Add(new KeyDesc(Keys.V,"The V key", 86));
			Add(new KeyDesc(Keys.W,"The W key", 87));
			Add(new KeyDesc(Keys.X,"The X key", 88));
			Add(new KeyDesc(Keys.Y,"The Y key", 89));
			Add(new KeyDesc(Keys.Z,"The Z key", 90));
			// Keys.HanguelMode and Keys.KanaMode are the same enum value, as are HanjaMode and
			// KanjiMode. Their entries therefore share one keyed event, and a description lookup
			// by code finds whichever was added first.
			Add(new KeyDesc(Keys.HanguelMode,"The IME Hanguel mode key. (maintained for compatibility; use HangulMode)", 21));
			Add(new KeyDesc(Keys.HanjaMode,"The IME Hanja mode key", 25));
			Add(new KeyDesc(Keys.Help,"The HELP key", 47));
			Add(new KeyDesc(Keys.Home,"The HOME key", 36));
			Add(new KeyDesc(Keys.IMEAccept,"The IME accept key", 30));
			Add(new KeyDesc(Keys.IMEConvert,"The IME convert key", 28));
			Add(new KeyDesc(Keys.IMEModeChange,"The IME mode change key", 31));
			Add(new KeyDesc(Keys.IMENonconvert,"The IME nonconvert key", 29));
			Add(new KeyDesc(Keys.Insert,"The INS key", 45));
			Add(new KeyDesc(Keys.JunjaMode,"The IME Junja mode key", 23));
			Add(new KeyDesc(Keys.KanaMode,"The IME Kana mode key", 21));
			Add(new KeyDesc(Keys.KanjiMode,"The IME Kanji mode key", 25));
			Add(new KeyDesc(Keys.LaunchApplication1,"The start application one key (Windows 2000 or later)", 182));
			Add(new KeyDesc(Keys.LaunchApplication2,"The start application two key (Windows 2000 or later)", 183));
			Add(new KeyDesc(Keys.LaunchMail,"The launch mail key (Windows 2000 or later)", 180));
			Add(new KeyDesc(Keys.LButton,"The left mouse button", 1));
			Add(new KeyDesc(Keys.LControlKey,"The left CTRL key", 162));
			Add(new KeyDesc(Keys.Left,"The LEFT ARROW key", 37));
			Add(new KeyDesc(Keys.LineFeed,"The LINEFEED key", 10));
			Add(new KeyDesc(Keys.LMenu,"The left ALT key", 164));
			Add(new KeyDesc(Keys.LShiftKey,"The left SHIFT key", 160));
			Add(new KeyDesc(Keys.LWin,"The left Windows logo key (Microsoft Natural Keyboard).", 91));
			Add(new KeyDesc(Keys.MButton,"The middle mouse button (three-button mouse)", 4));
			Add(new KeyDesc(Keys.MediaNextTrack,"The media next track key (Windows 2000 or later)", 176));
			Add(new KeyDesc(Keys.MediaPlayPause,"The media play pause key (Windows 2000 or later)", 179));
			Add(new KeyDesc(Keys.MediaPreviousTrack,"The media previous track key (Windows 2000 or later)", 177));
			Add(new KeyDesc(Keys.MediaStop,"The media Stop key (Windows 2000 or later)", 178));
			Add(new KeyDesc(Keys.Menu,"The ALT key", 18));
			Add(new KeyDesc(Keys.Multiply,"The multiply key", 106));
			Add(new KeyDesc(Keys.Next,"The PAGE DOWN key", 34));
			// GetKeyCode returns Keys.None for this entry's index, so the indexer setter,
			// HasHandler and ClearHandler skip it just as they skip an invalid index.
			Add(new KeyDesc(Keys.None,"No key pressed", 0));
			Add(new KeyDesc(Keys.NumLock,"The NUM LOCK key", 144));
			Add(new KeyDesc(Keys.NumPad0,"The 0 key on the numeric keypad", 96));
			Add(new KeyDesc(Keys.NumPad1,"The 1 key on the numeric keypad", 97));
			Add(new KeyDesc(Keys.NumPad2,"The 2 key on the numeric keypad", 98));
			Add(new KeyDesc(Keys.NumPad3,"The 3 key on the numeric keypad", 99));
			Add(new KeyDesc(Keys.NumPad4,"The 4 key on the numeric keypad", 100));
			Add(new KeyDesc(Keys.NumPad5,"The 5 key on the numeric keypad", 101));
			Add(new KeyDesc(Keys.NumPad6,"The 6 key on the numeric keypad", 102));
			Add(new KeyDesc(Keys.NumPad7,"The 7 key on the numeric keypad", 103));
			Add(new KeyDesc(Keys.NumPad8,"The 8 key on the numeric keypad", 104));
			Add(new KeyDesc(Keys.NumPad9,"The 9 key on the numeric keypad", 105));
			Add(new KeyDesc(Keys.Oem8,"OEM specific", 223));
			Add(new KeyDesc(Keys.OemBackslash,"The OEM angle bracket or backslash key on the RT 102 key keyboard (Windows 2000 or later)", 226));
			Add(new KeyDesc(Keys.OemClear,"The OEM CLEAR key", 254));
			Add(new KeyDesc(Keys.OemCloseBrackets,"The OEM close bracket key on a US standard keyboard (Windows 2000 or later)", 221));
			Add(new KeyDesc(Keys.Oemcomma,"The OEM comma key on any country/region keyboard (Windows 2000 or later)", 188));
			Add(new KeyDesc(Keys.OemMinus,"The OEM minus key on any country/region keyboard (Windows 2000 or later)", 189));
			Add(new KeyDesc(Keys.OemOpenBrackets,"The OEM open bracket key on a US standard keyboard (Windows 2000 or later)", 219));
			Add(new KeyDesc(Keys.OemPeriod,"The OEM period key on any country/region keyboard (Windows 2000 or later)", 190));
			Add(new KeyDesc(Keys.OemPipe,"The OEM pipe key on a US standard keyboard (Windows 2000 or later)", 220));
			Add(new KeyDesc(Keys.Oemplus,"The OEM plus key on any country/region keyboard (Windows 2000 or later)", 187));
			Add(new KeyDesc(Keys.OemQuestion,"The OEM question mark key on a US standard keyboard (Windows 2000 or later)", 191));
			Add(new KeyDesc(Keys.OemQuotes,"The OEM singled/double quote key on a US standard keyboard (Windows 2000 or later)", 222));
			Add(new KeyDesc(Keys.OemSemicolon,"The OEM semicolon key on a US standard keyboard (Windows 2000 or later)", 186));
			Add(new KeyDesc(Keys.Oemtilde,"The OEM tilde key on a US standard keyboard (Windows 2000 or later)", 192));
			Add(new KeyDesc(Keys.Pa1,"The PA1 key", 253));
			Add(new KeyDesc(Keys.PageDown,"The PAGE DOWN key", 34));
			Add(new KeyDesc(Keys.PageUp,"The PAGE UP key", 33));
			Add(new KeyDesc(Keys.Pause,"The PAUSE key", 19));
			Add(new KeyDesc(Keys.Play,"The PLAY key", 250));
			Add(new KeyDesc(Keys.Print,"The PRINT key", 42));
			Add(new KeyDesc(Keys.PrintScreen,"The PRINT SCREEN key", 44));
			Add(new KeyDesc(Keys.ProcessKey,"The PROCESS KEY key", 229));
			Add(new KeyDesc(Keys.RButton,"The right mouse button", 2));
			Add(new KeyDesc(Keys.RControlKey,"The right CTRL key", 163));
			// Keys.Return equals Keys.Enter (13) and Enter is added earlier, so
			// GetKeyDescriptionByKeyCode(13) returns "The ENTER key" and never this entry's text.
			Add(new KeyDesc(Keys.Return,"The RETURN key", 13));
			Add(new KeyDesc(Keys.Right,"The RIGHT ARROW key", 39));
			Add(new KeyDesc(Keys.RMenu,"The right ALT key", 165));
			Add(new KeyDesc(Keys.RShiftKey,"The right SHIFT key", 161));
			Add(new KeyDesc(Keys.RWin,"The right Windows logo key (Microsoft Natural Keyboard)", 92));
			Add(new KeyDesc(Keys.Scroll,"The SCROLL LOCK key", 145));
			Add(new KeyDesc(Keys.Select,"The SELECT key", 41));
			Add(new KeyDesc(Keys.SelectMedia,"The select media key (Windows 2000 or later)", 181));
			Add(new KeyDesc(Keys.Separator,"The separator key", 108));
			Add(new KeyDesc(Keys.ShiftKey,"The SHIFT key", 16));
			Add(new KeyDesc(Keys.Space,"The SPACEBAR key", 32));
			Add(new KeyDesc(Keys.Subtract,"The subtract key", 109));
			Add(new KeyDesc(Keys.Tab,"The TAB key", 9));
			Add(new KeyDesc(Keys.Up,"The UP ARROW key", 38));
			Add(new KeyDesc(Keys.VolumeDown,"The volume down key (Windows 2000 or later)", 174));
			Add(new KeyDesc(Keys.VolumeMute,"The volume mute key (Windows 2000 or later)", 173));
			Add(new KeyDesc(Keys.VolumeUp,"VolumeUp", 175));
			Add(new KeyDesc(Keys.XButton1,"The first x mouse button (five-button mouse)", 5));
			Add(new KeyDesc(Keys.XButton2,"The second x mouse button (five-button mouse)", 6));
			Add(new KeyDesc(Keys.Zoom,"The ZOOM key", 251));
		}

		/// <summary>
		/// A caller cannot tell an invalid index from the index of the Keys.None entry, because
		/// both produce Keys.None.
		/// </summary>
		public static Keys GetKeyCode(int i)
		{
			KeyDesc key = GetKeyDesc(i);
			if(key != null)
			{
				return key.Key;
			}
			return Keys.None;
		}
		/// <summary>
		/// Created by the first lookup that needs it and keyed by Keys values. Table entries at
		/// different indexes with equal key values share one event.
		/// </summary>
		public ListDictionary eventsWithHandlers = null;

		/// <summary>
		/// For example, Keys.A (65) gets ID 1065 and Keys.Alt (262144) gets ID 263144.
		/// </summary>
		public int BaseEventID = 1000; // For each Keys key, the Event object's ID =' BaseEventID + int( the value of Key)

		/// <summary>
		/// Only the base event is created here. No per-key event exists until one is requested.
		/// </summary>
		public KeyEvents(int ID0) : base(ID0)
		{
		}

		/// <summary>
		/// Clone2 uses this constructor, which leaves BaseEventID at 1000, so Clone2 copies that
		/// field afterwards.
		/// </summary>
		public KeyEvents(clsEPBaseEvent e, IEvent[] es) : base(e, es)
		{
		}

		// For this class the events list is the special KeyboardKeys
		public override int Count
		{
			// Count is overridden to the key table's size, so loops driven by Count walk key
			// indexes, not the events array. For the same reason Clone2 is overridden below and
			// reads events.Length directly.
			get
			{
				return KeyCount;
			}
		}

		// Get the event for the key
		public IEvent GetKeyEvent(Keys key)
		{
			IEvent evt = null;
			if(eventsWithHandlers == null)
			{
				// The lookup creates the map, so any key request, even one that is never fired,
				// allocates it.
				eventsWithHandlers = new ListDictionary();
			}
			evt = eventsWithHandlers[key] as IEvent;
			if(evt == null)
			{
				evt = new clsEPEvent(BaseEventID + (int)key);
				// The new event is stored before it is returned, so later calls, the indexer and
				// GetKeyEventForFiring all see the same instance.
				eventsWithHandlers[key] = evt;
			}
			return evt;
		}

		// Return the event for a key if it exists
		// The returned event must be checked null.
		public IEvent GetKeyEventForFiring(Keys key)
		{
			// Creates neither the map nor any event. A key never requested through GetKeyEvent or
			// the indexer gives null.
			if(eventsWithHandlers != null)
			{
				return eventsWithHandlers[key] as IEvent;
			}
			return null;
		}

		public static string GetKeyNameByKeyCode(int keyCode)
		{
			try
			{
				// An enum cast does not check its range, so any int is accepted and formatted as a
				// Keys value.
				Keys key = (Keys)(keyCode);
				return key.ToString();
			}
			catch
			{
			}
			return "";
		}

		public static string GetKeyDescriptionByKeyCode(int keyCode)
		{
			try
			{
				Keys key = (Keys)(keyCode);
				// A linear scan in table order; the first entry whose key equals the code wins,
				// and "" is returned when none matches.
				int n = KeyboardKeys.Length;
				for(int i = 0; i < n; i ++)
				{
					if(KeyboardKeys[i].Key == key)
					{
						return KeyboardKeys[i].KeyName;
					}
				}
			}
			catch
			{
			}
			return "";
		}

		public override IEvent this[int index]
		{
			get
			{
				IEvent evt = null;
				// An invalid index still yields a non-null event, cached under Keys.None with ID
				// BaseEventID + 0, which is 1000 by default.
				Keys key = GetKeyCode(index);
				// Key = Keys.None if index is invalid
				if(eventsWithHandlers == null)
				{
					eventsWithHandlers = new ListDictionary();
				}
				evt = eventsWithHandlers[key] as IEvent;
				if(evt == null)
				{
					evt = new clsEPEvent(BaseEventID + (int)key);
					eventsWithHandlers[key] = evt;
				}
				return evt;
			}
			set
			{
				Keys key= GetKeyCode(index);
				// A null value is stored as given. The getter then treats the entry as missing and
				// replaces it with a new event.
				if(key != Keys.None)
				{
					if(eventsWithHandlers == null)
					{
						eventsWithHandlers = new ListDictionary();
					}
					eventsWithHandlers[key] = value;
				}
			}
		}

		public override void Clear()
		{
			// Drops only the keyed map, and the next lookup builds fresh events. Unlike the base
			// Clear, the events array and the base event are left as they are.
			eventsWithHandlers = null;
		}

		// 'true' if the ith event has a handler
		public override bool HasHandler(int i)
		{
			if(eventsWithHandlers == null)
			{
				return false;
			}
			// Only the keyed map is consulted. A key whose event was never requested reports no
			// handler.
			Keys key= GetKeyCode(i);
			if(key != Keys.None)
			{
				IEvent evt = eventsWithHandlers[key] as IEvent;
				if(evt != null)
				{
					// Assume 'events' are clsEPevents
					return evt.hasHandler();
				}
			}
			return false;
		}
		
		// Clear the ith event handler

		public override void ClearHandler(int i)
		{
			// Each entry stays in the map and only its task is set to null, so the same event
			// object is reused later.
			if(eventsWithHandlers != null && i >= 0 && i < KeyCount)
			{
				Keys key = GetKeyCode(i);
				if(key != Keys.None)
				{
					// If for some reason, the event cannot be removed, 
					// it happens usually when we copy a key from un UI to an EP project file, the 'Key' may
					// be 'None'
					IEvent evt = eventsWithHandlers[key] as IEvent;
					if(evt != null)
					{
						// Assume 'events' are clsEPevents
						evt.getBaseEvent().setTask(null);
					}
				}
			}
		}

		// Special for this class
		clsEPBaseEvent IEvent.getBaseEvent()
		{
			return objEvent;
		}

		int IEvent.ID
		{
			get
			{
				return objEvent.ID;
			}
		}

		EPSTDEventArgs IEvent.getArgs()
		{
			// Every clsMultiEvent-derived instance returns this one static args object.
			return clsMultiEvent.args;
		}

		/// <summary>
		/// Returns true on the first hit, searching the base event, then the events array, then the
		/// keyed map. Each entry in the events array is dereferenced, so none may be null.
		/// </summary>
		bool IEvent.hasHandler()
		{
			// We need to check our base event and all the events in out list 
			// to see whether they have the handlers.
			if(objEvent.hasHandler())
			{
				return true;
			}

			if(events != null)
			{
				for(int i = 0; i < events.Length; i ++)
				{
					if(events[i].hasHandler())
					{
						return true;
					}
				}
			}
			if(eventsWithHandlers != null)
			{
				foreach(object o in eventsWithHandlers.Values)
				{
					IEvent keyEvt = o as IEvent;
					if(keyEvt != null && keyEvt.hasHandler())
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Only the base event and the first child in the events array that has a handler go into
		/// the name; keyed events are not included. With base "X" and events[1] named "Y", the
		/// result is "X,Y...". With no base handler, it is ",Y...".
		/// </summary>
		string IEvent.handlerName()
		{
			// Combine all the handler names into a long string to save space
			string s = "";
			if(objEvent.hasHandler())
			{
				s += objEvent.EventHandlerName;
			}

			if(events != null)
			{
				for(int i = 0; i < events.Length; i ++)
				{
					if(events[i].hasHandler())
					{
						s += ",";
						s += events[i].handlerName();
						s += "...";
						break;
					}
				}
			}
			return s;
		}
		void IEvent.ClearHandler()
		{
			// The the handler from the base event and all the children events
			objEvent.setTask(null);
			// Count here is the key table size, so this loop clears every keyed event by index.
			// Children in the events array are not visited.
			int n = Count;
			for(int i = 0; i < n; i ++)
			{
				ClearHandler(i);
			}
		}

		object ICloneable.Clone()
		{
			// Produces a KeyEvents, with its keyed map, rather than a plain clsMultiEvent.
			return Clone2();
		}

		// This call does not clone the EPEvent, because every clsEPComponent has only one EPEvent
		public override clsMultiEvent Clone2()
		{
			clsEPBaseEvent eventClone = objEvent == null ? null : (objEvent as ICloneable).Clone() as clsEPBaseEvent;
			IEvent[] events2 = null;
			// events.Length is used here because Count would give the key table size instead.
			int n = events == null ? 0 : events.Length;
			if(n > 0)
			{
				events2 = new IEvent[n];
				for(int i = 0; i < n; i ++)
				{
					events2[i] = (events[i] as ICloneable).Clone() as IEvent;
				}
			}
			KeyEvents clone = new KeyEvents(eventClone, events2);
			// Keeps child IDs consistent with the source; without this the clone would number new
			// keyed events from 1000.
			clone.BaseEventID = BaseEventID;
			if(eventsWithHandlers != null)
			{
				clone.eventsWithHandlers = new ListDictionary();
				foreach(System.Collections.DictionaryEntry de in eventsWithHandlers)
				{
					ICloneable c = de.Value as ICloneable;
					// Keys are copied as they are. ICloneable values, such as clsEPEvent, are
					// cloned; other values are shared by reference, and null stays null.
					clone.eventsWithHandlers[de.Key] = c == null ? de.Value : c.Clone();
				}
			}
			return clone;
		}
	}
}
