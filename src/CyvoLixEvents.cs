/*
 * Event argument objects carry an array of clsProperty values and expose names, descriptions and
 * by-ref flags through virtual methods that subclasses override. The base reports no parameters,
 * while EPMouseEventArgs fills three slots with boxed int 0 and shares static names. Writes go
 * through clsProperty.setProperty, so incoming values are converted to each slot's current type.
 */
using System;
namespace CyvoLix
{
	public class EPSTDEventArgs : System.EventArgs, ICloneable
	{
		public clsProperty[] Params = null;
		public object e = null;
		public int EventID = -1;

		public EPSTDEventArgs()
		{
		}
		public virtual bool ParamByRef( int index )
		{
			return false;
		}
		/// <summary>
		/// Walks indices up to getParameterCount and asks ParamByRef; since the base returns false
		/// for every index, only a subclass override can make this true.
		/// </summary>
		public bool HasWritableParam()
		{
			int count = this.getParameterCount();
			for(int i = 0; i < count; i++ )
			{
				if( this.ParamByRef( i ))
					return true;
			}
			return false;
		}
		public virtual void SetRunParameter( int index, object val )
		{
		}

		/// <summary>
		/// Activator.CreateInstance needs a parameterless constructor on the runtime type; the
		/// Params that constructor builds are replaced by per-slot Clone2 copies, while e is
		/// assigned as the same reference.
		/// </summary>
		public virtual object Clone2()
		{
			Type tp = this.GetType();
			EPSTDEventArgs evn = (EPSTDEventArgs)Activator.CreateInstance( tp );
			if( this.Params != null )
			{
				evn.Params = new clsProperty[this.Params.Length];
				for( int i = 0; i < this.Params.Length; i++ )
				{
					evn.Params[i] = this.Params[i].Clone2();
				}
			}
			evn.e = this.e;
			return evn;

		}
		object ICloneable.Clone()
		{
			return Clone2();
		}

		public clsProperty this[int index]
		{
			get
			{
				if( this.Params != null && ( index >= 0 && index < this.Params.Length ))
				{
					return this.Params[index];
				}
				return null;
			}
		}
		public virtual int getParameterCount()
		{
			return 0;
		}
		public virtual string GetParameterName( int index )
		{
			return "";
		}
		public virtual string GetParameterDesc( int index )
		{
			return "";
		}
		public virtual clsProperty getParameterByIndex( int index )
		{
			if( index >= 0 && index < this.Params.Length )
				return this.Params[index];
			return null;
		}
		public virtual void setParameter( int index, clsProperty param )
		{
			if( index >= 0 && index < this.Params.Length )
				this.Params[index].setProperty((object)param);
		}
		/// <summary>
		/// The bool from setProperty is dropped, so a value that fails conversion to the slot's
		/// type is silently ignored and the slot keeps its old value.
		/// </summary>
		public virtual void setParameter( int index, object param )
		{
			if( index >= 0 && index < this.Params.Length )
				this.Params[index].setProperty(param);
		}
	}

	public class EPMouseEventArgs : EPSTDEventArgs, ICloneable
	{
		/// <summary>
		/// Count must stay declared above the two arrays: static field initializers run in textual
		/// order, so moving it below would size both arrays at zero.
		/// </summary>
		private static int Count = 3;
		private static string[] paramNames = new string[Count];
		private static string[] paramDescs = new string[Count];
		public EPMouseEventArgs()
		{
			this.Params = new clsProperty[3];
			for( int i = 0; i < this.Params.Length; i++ )
				Params[i] = new clsProperty(0);
		}

	
		#region ICloneable Members

		object ICloneable.Clone()
		{
			return this.Clone2();
		}

		#endregion

		static EPMouseEventArgs()
		{
			paramNames[0] = "Button";
			paramDescs[0] = "Indicate which mouse buttons pressed";

			paramNames[1] = "X";
			paramDescs[1] = "X coordinate";

			paramNames[2] = "Y";
			paramDescs[2] = "Y coordinate";
		}

		public override int getParameterCount()
		{
			return Count;
		}
		public override string GetParameterName(int index)
		{
			if( index >= 0 && index < paramNames.Length )
				return paramNames[index];
			return "";
		}
		public override string GetParameterDesc(int index)
		{
			if( index >= 0 && index < paramDescs.Length )
				return paramDescs[index];
			return "";
		}

	}
}
