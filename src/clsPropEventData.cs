using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Data;

namespace CyvoLix
{
	#region clsPropEventData
	[Serializable]
	public class clsPropEventData : clsProperty, ISerializable, ICloneable
	{
		#region private property
		/// <summary>
		/// Describes the event whose parameters this index refers to. While it is null, the value
		/// is shown only as a raw number.
		/// </summary>
		public EPSTDEventArgs er = null;

		#endregion

		#region construction/termination
		public clsPropEventData() : base()
		{
			oValue = (int) 0;
		}
		public clsPropEventData(object v) : base()
		{
			int iv = 0;
			try
			{
				// A value that is not a boxed int is ignored and the property keeps 0.
				iv = (int)v;
			}
			catch
			{
			}
			oValue = iv;
		}
		#endregion

		public override clsProperty Clone2()
		{
			clsPropEventData pd = base.Clone2() as clsPropEventData;
			if(er != null)
				pd.er = ((ICloneable)er).Clone() as EPSTDEventArgs;

			return pd;
		}

		#region ICloneable Members

		object ICloneable.Clone ()
		{
			return Clone2(); 
		}

		#endregion

		#region ISerializable Members

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			int iv = 0;
			try
			{
				iv = (int)(oValue);
			}
			catch
			{
			}
			// Written as an Int32 under "L", while the loading constructor reads it back with
			// GetByte. Only the int is saved; er is not.
			info.AddValue("L", iv);
		}

		protected clsPropEventData(SerializationInfo info, StreamingContext context)
		{
			int iv = info.GetByte("L");
			oValue = iv;
		}

		#endregion

		public override string ToDispString()
		{
			int v = 0;
			try
			{
				v = (int)(oValue);
			}
			catch
			{
			}
			if(er == null)
				return "event " + v.ToString();
			// An index outside the event's parameter range is shown as empty text.
			if(v >= 0 && v < er.getParameterCount())
				return er.GetParameterName(v);
			else
				return "";
		}
	}
	#endregion

	#region clsPropEventDataDesc
	/// <summary>
	/// This is similar to clsPropIOBitDesc. The owner should call the
	/// BuildSelection (which is called in the constructor, but you should
	/// call it again AFTER the property object is changed. The list will
	/// be writable, which is not what you normally want for Event data!
	/// </summary>
	public class clsPropEventDataDesc : clsPropertyDesc, ICloneable
	{
		/// <summary>
		/// When true, only by-reference parameters are offered. This flag must be set before
		/// BuildSelection runs.
		/// </summary>
		public bool bWritableEvent = false;
		private stPropertySelection[] selects = null;

		#region ICloneable Members

		object ICloneable.Clone ()
		{
			return Clone2(); 
		}

		#endregion

		protected override void clsInit()
		{
			objProperty = new clsPropEventData();
		}

		public clsPropEventDataDesc()
		{
		}

		public clsPropEventDataDesc(int idx, bool common, object sample): base(idx, common,sample)
		{
			//get all names
			BuildSelection();
		}

		public void BuildSelection()
		{
			// While er is null, selects is left as it was, which is null on a new descriptor.
			clsPropEventData pr = (clsPropEventData)objProperty;
			if(pr.er != null)
			{
				int n = 0;
				int nParams = pr.er.getParameterCount();
				// The first pass counts the entries so the array can be sized exactly. For
				// example, 5 parameters of which 2 are by-ref gives 2 entries.
				if(bWritableEvent)
				{
					for(int i = 0; i < nParams; ++i)
					{
						if(pr.er.ParamByRef(i))
							n++;
					}
				}
				else
				{
					n = nParams;
				}
				selects = new stPropertySelection[n];

				if(bWritableEvent)
				{
					int j = 0;
					for(int i = 0; i < nParams; ++i)
					{
						if(pr.er.ParamByRef(i))
						{
							selects[j] = new stPropertySelection();
							selects[j].sName = pr.er.GetParameterName(i);
							// Value keeps the real parameter index rather than the list position.
							// In the example above, list entry 0 may carry parameter 3.
							selects[j].Value = i;
							j++;
						}
					}
					return;
				}
				for(int i = 0; i < n; ++i)
				{
					selects[i] = new stPropertySelection();
					selects[i].sName = pr.er.GetParameterName(i);
					selects[i].Value = i;
				}
			}
		}

		public override int SelectIndex()
		{
			if(selects != null)
			{
				int v = clsProperty.ToInt(objProperty.getCoreValue());
				// The stored value is a parameter index, so the entry carrying it is looked up.
				// In writable mode, list positions and parameter indexes can differ.
				for(int i = 0; i < selects.Length; ++i)
				{
					if(clsProperty.ToInt(selects[i].Value) == v)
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
			int idx = SelectIndex();
			if(idx < 0)
				return "";
			return selects[idx].sName;
		}

	}
	#endregion
}
