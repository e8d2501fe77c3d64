/*
 * Describes the one by-reference parameter of a form-closing event, Cancel. It writes a value set
 * by a script back into the wrapped CancelEventArgs, so a handler can stop the window from
 * closing.
 */
using System;
namespace CyvoLix
{
	public class EPFormCloseArgs : EPSTDEventArgs, ICloneable
	{
		private static int Count = 1;
		private static String [] paramNames = new String[Count];
		private static String [] paramDescs = new String[Count];

		static EPFormCloseArgs ()
		{
			paramNames[0] = "Cancel";
			paramDescs[0] = "False: Window is allowed to close; True: Window is prevented from closing.";
		}

		public EPFormCloseArgs()
		{
			// Each parameter gets one clsProperty, built from false, so Params.Length always
			// equals Count (1).
			Params = new clsProperty[Count];
			for (int i = 0; i < Params.Length; ++i)
			{
				Params[i] = new clsProperty(false);
			}
		}

		public override bool ParamByRef (int index)
		{
			// Only Cancel (index 0) is by reference, which lets a value changed by the handler be
			// written back through SetRunParameter.
			if (index == 0) return true;
			return false;
		}

		public override void SetRunParameter(int index, Object val)
		{
			// Other indexes are ignored. For index 0, e must already hold the CancelEventArgs that
			// clsEventFormClose.epHandler stores in it.
			if (index == 0)
			{
				((System.ComponentModel.CancelEventArgs)e).Cancel = clsProperty.ToBool(val);
			}
		}

		Object ICloneable.Clone()
		{
			return Clone2();
		}

		public override int getParameterCount()
		{
			return Count;
		}

		public override String GetParameterName(int index)
		{
			if (index >= 0 && index < paramNames.Length)
				return paramNames[index];

			return "";
		}

		public override String GetParameterDesc(int index)
		{
			if (index >= 0 && index < paramDescs.Length)
				return paramDescs[index];

			return "";
		}
	}
}
