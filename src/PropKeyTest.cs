/*
 * KeyTest describes a range of key codes plus required modifier keys, and PropKeyTest evaluates
 * such a test against the key event held in eArgs. A KeyTest passed as the key to getCoreValue
 * yields true only when the event's KeyCode lies in the range and every required modifier is down.
 * SelectIndex opens a dialog to edit a KeyTest, and KeyTest serializes its keys as integers.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace CyvoLix
{
	[Serializable]
	public class KeyTest: ISerializable, ICloneable
	{
		/// <summary>
		/// Inclusive range of Keys values matched; the default A to Z covers the letter keys.
		/// </summary>
		public Keys keyStart = Keys.A, keyEnd = Keys.Z;
		public bool Alt = false, Shift = false, Control = false;
		
		public KeyTest()
		{
		}
		
		public void GetObjectData(SerializationInfo info, StreamingContext context)	
		{
			// Keys are stored as their int values under "Start" and "End", and the modifier flags
			// under "A", "S" and "C". The protected constructor reads the same names back.
			int n = (int)keyStart;
			info.AddValue("Start", n);
			n = (int)keyEnd;
			info.AddValue("End", n);
			info.AddValue("A", Alt);
			info.AddValue("S", Shift);
			info.AddValue("C", Control);
		}
		
		protected KeyTest(SerializationInfo info, StreamingContext context)
		{
			int n = info.GetInt32("Start");
			keyStart = (Keys)n;
			n = info.GetInt32("End");
			keyEnd = (Keys)n;
			Alt = info.GetBoolean("A");
			Shift = info.GetBoolean("S");
			Control = info.GetBoolean("C");
			
		}
		public object Clone()
		{
			KeyTest kt = new KeyTest();
			kt.keyStart = this.keyStart;
			kt.keyEnd = this.keyEnd;
			kt.Alt = this.Alt;
			kt.Shift = this.Shift;
			kt.Control = this.Control;
			return kt;
		}
		public override string ToString()
		{
			return keyStart.ToString() + " - " + keyEnd.ToString();
		}
	}
	[Serializable()]
	public class PropKeyTest: clsProperty, ISerializable, ICloneable, IPropertyIndexer
	{
		/// <summary>
		/// Key event the tests run against; while it is null every test returns false.
		/// </summary>
		public KeyEventArgs eArgs = null;
		public PropKeyTest():base()
		{
			oValue = 0;
		}
        public PropKeyTest(object p):base()
        {
		}
		public override bool IsMultipleValued()
		{
			return true;
		}
		public override bool setProperty(object key, object oVal)
		{
			return true;
		}
		public override bool setProperty(object oVal)
		{
			return true;
		}
		
		public override object getCoreValue(object key)
		{
			if(key != null && eArgs != null)
			{
				KeyTest test = key as KeyTest;
				if(test != null)
				{
					// Flags only require a modifier; extra pressed modifiers do not fail the test.
					// Example: with range A–Z and Shift not required, Shift+D gives true; with
					// Control required but not down, the result is false.
					if(test.Control && (eArgs.Modifiers & Keys.Control)== 0)
						return false;
					if(test.Shift && (eArgs.Modifiers & Keys.Shift)== 0)
						return false;
					if(test.Alt && (eArgs.Modifiers & Keys.Alt)== 0)
						return false;
					// Compares the underlying Keys values, so both ends of the range are included.
					return (eArgs.KeyCode >= test.keyStart && eArgs.KeyCode <= test.keyEnd);
				}
			}
			return false;
		}
		
		public override object getCoreValue()
		{
			return false;
		}
		public override string ToDispString()
		{
			return "Key Test";
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)	
		{}
		protected PropKeyTest(SerializationInfo info, StreamingContext context){}
		public object Clone()
		{
			return Clone2();
		}
		#region IPropertyIndexer
		
		public object SelectIndex(Form caller, object indexer)
		{
			dlgIndexerKeyTest dlg = new dlgIndexerKeyTest();
			// A non-KeyTest indexer arrives as null through the as cast. On OK the dialog's objRet
			// is returned as the edited test.
			KeyTest kt = indexer as KeyTest;
			dlg.Loaddata(kt);
			if(clsAppGlobals.ShowModule(dlg, caller) == DialogResult.OK)
			{
				return dlg.objRet;
			}
			return null;
		}
		public string IndexerName
		{
			get{return "Key Test";}
			
		}
		public bool TypeInEdit
		{
			get{return false;}
		}
		public Hashtable ValueCollection
		{
			get
			{
				return null;
			}
		}
		public bool AsProperty
		{
			get{return true;}
		}
		public void OnLoad() {}
		
		#endregion IPropertyIndexer
		
		#region IPropertyFacSupport
		public int IconType{get{return 10;}}
		public clsPropertyDesc CreateValueDescObject(object AdditionalID)
		{
			return new clsPropertyDesc();
		}
		#endregion IPropertyFacSupport
	}
}
