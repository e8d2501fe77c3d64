/*
 * Describes one kind of control in one of two ways. The first is by assembly and type indices,
 * which a constructor turns into a live Iepid through the performer factory. The second is by a
 * System.Type with an icon. It also implements IDataObject, so an instance can be passed as its
 * own Windows Forms data under the single format name held in CONTROLTYPE; every SetData call is
 * ignored.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

namespace CyvoLix
{
	public class clsControlType:IDataObject
	{
		public static string CONTROLTYPE = "CyvoLixType";
		private int nAssembly;
		private int nType;

		public Iepid obj = null;
		protected System.Type objType = null;
		protected System.Drawing.Image icon = null;

		/// <summary>
		/// A negative assembly or type index yields a clsPointer instead of a factory object;
		/// objType and icon stay null in this form.
		/// </summary>
		public clsControlType(int assembly, int objType)
		{
			nAssembly = assembly;
			nType = objType;
			if(objType>=0 && assembly>=0)
				obj = (Iepid) clsAppGlobals.PerformerFactory.MakeObject(assembly, objType);
			else
				obj = new clsPointer();
		}

		/// <summary>
		/// This form leaves obj null and both indices at 0.
		/// </summary>
		public clsControlType(System.Type tp, System.Drawing.Image img)
		{
			objType = tp;
			icon = img;
		}


		public System.Type ObjectType
		{
			get
			{
				return objType;
			}
		}

		
		public System.Drawing.Image ObjectIcon
		{
			get
			{
				return icon;
			}
		}

		
		public int AssemblyIndex
		{
			get
			{
				return nAssembly;
			}
		}

		
		public int ControlType
		{
			get
			{
				return nType;
			}
		}


		#region IDataObject Members

		object System.Windows.Forms.IDataObject.GetData(string format)
		{
			if(format == CONTROLTYPE)
				return this;
			return null;
		}

		/// <summary>
		/// Matches only the exact runtime type through Equals, so asking for a base class or an
		/// interface returns null.
		/// </summary>
		object System.Windows.Forms.IDataObject.GetData(Type format)
		{
			Type tp = this.GetType();
			if(format.Equals(tp))
				return this;

			return null;
		}

		object System.Windows.Forms.IDataObject.GetData(string format, bool autoConvert)
		{
			if(format == CONTROLTYPE)
				return this;
			return null;
		}

		/// <summary>
		/// autoConvert is ignored; only the exact CONTROLTYPE string is reported as present.
		/// </summary>
		bool System.Windows.Forms.IDataObject.GetDataPresent(string format, bool autoConvert)
		{
			if(format == CONTROLTYPE)
				return true;
			return false;
		}

		bool System.Windows.Forms.IDataObject.GetDataPresent(string format)
		{
			if(format == CONTROLTYPE)
				return true;
			return false;
		}

		bool System.Windows.Forms.IDataObject.GetDataPresent(Type format)
		{
			Type tp = this.GetType();
			if(format.Equals(tp))
				return true;
			return false;
		}

		string[] System.Windows.Forms.IDataObject.GetFormats()
		{
			string []sFormats = new string[1];
			sFormats[0] = CONTROLTYPE;
			return sFormats;
		}

		string[] System.Windows.Forms.IDataObject.GetFormats(bool autoConvert)
		{
			string []sFormats = new string[1];
			sFormats[0] = CONTROLTYPE;
			return sFormats;
		}

		void System.Windows.Forms.IDataObject.SetData(object obj)
		{
		}

		void System.Windows.Forms.IDataObject.SetData(string format, object obj)
		{
		}

		void System.Windows.Forms.IDataObject.SetData(Type format, object obj)
		{
		}

		void System.Windows.Forms.IDataObject.SetData(string format, bool autoConvert, object obj)
		{
		}

		#endregion
	}
}
