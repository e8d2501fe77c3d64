/*
 * Exposes a text template as a property that is edited only through a dialog. clsPropString keeps
 * a clsTextTemplate in oValue and serializes it whole under s. clsPropStringDesc hands the current
 * template to dlgPropString and, on OK, stores the dialog's result both in retValue and in the
 * property.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Runtime.Serialization;

namespace CyvoLix
{
	[Serializable]
		public class clsPropStringDesc : clsPropertyDesc, ICloneable
	{

		protected override void clsInit() 
		{
			objProperty = new clsPropString();
		}
		public clsPropStringDesc()
		{
		}

		public clsPropStringDesc(int idx, bool common, object sample) : base(idx,common,sample)
		{
		}

		object ICloneable.Clone()
		{
			return Clone2();
		}
		public override bool showSelectionDialog(Form frmOwner,ref object retValue)
		{
			dlgPropString dlg = new dlgPropString();
			clsTextTemplate tt = (clsTextTemplate)(objProperty.getValue() as clsTextTemplate);
			dlg.LoadData(tt);
			if(clsAppGlobals.ShowModule(dlg,frmOwner)==DialogResult.OK)
			{
				retValue = dlg.objRet;
				objProperty.setProperty(dlg.objRet);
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

	[Serializable]
	public class clsPropString : clsProperty, ISerializable, ICloneable
	{
		/// <summary>
		/// Never returns null: null or any non-template value becomes a new empty clsTextTemplate.
		/// </summary>
		public static clsTextTemplate ToTextTemplate(object v)
		{
			if(v==null)
			{
				return new clsTextTemplate();
			}
			if(v is clsTextTemplate)
			{
				return (clsTextTemplate)v;
			}
			return new clsTextTemplate();
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The substitute template is only written to the stream, not stored back into oValue.
			clsTextTemplate txt = oValue as clsTextTemplate;
			if(txt==null)
			{
				txt = new clsTextTemplate();
			}
			info.AddValue("s", txt, typeof(clsTextTemplate));			
		}
 
		protected clsPropString(SerializationInfo info, StreamingContext context)
		{
			clsTextTemplate txt = (clsTextTemplate)info.GetValue("s", typeof(clsTextTemplate));
			oValue = txt;
		}
		public clsPropString()
		{
			oValue = new clsTextTemplate();
		}
		public clsPropString(object p)
		{
			try
			{
				// A null argument casts without error and leaves oValue null, which ToDispString
				// then shows as an empty string; other non-template values throw and are replaced
				// by an empty template.
				oValue = (clsTextTemplate)p;
			}
			catch
			{
				oValue = new clsTextTemplate();
			}
		}

		public override string ToDispString()
		{
			clsTextTemplate txt = oValue as clsTextTemplate;
			if(txt==null)
			{
				return "";
			}
			return txt.template;
		}
	}
}
