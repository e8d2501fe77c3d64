/*
 * Describes a tree-view selection event that has no parameters. Count is zero, so Params and both
 * arrays are empty, and the name and description lookups return "" for every index.
 */
using System;
namespace CyvoLix
{
	public class EPTreeViewSelectArgs : EPSTDEventArgs, ICloneable
	{
		private static int Count = 0;
		private static String [] paramNames = new String[Count];
		private static String [] paramDescs = new String[Count];

		public EPTreeViewSelectArgs()
		{
			Params = new clsProperty[Count];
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
