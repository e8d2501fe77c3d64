/*
 * Writes and reads a performer's version, ID, writable properties and event task bindings through
 * a SerializationInfo. Save stores properties under the key "p" plus their index and event
 * bindings under "ei" and "eb" plus theirs, and Load reads the same keys back in the same order,
 * raising OnLoad as it goes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace CyvoLix
{
    /// <summary>
    /// Provides serialization of a performer's state.
    /// Typically used internally
    /// </summary>
	public class clsPerformerSerializer
	{
		/// <summary>
		/// An event that is raised while loading; the sender is the index of the loaded item.
		/// </summary>
		public event EventHandler OnLoad
		{
			// The accessors are synchronized on this instance, so concurrent subscribe and
			// unsubscribe calls do not interleave.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ac += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ac -= value;
			}
		}

		private IPerformer owner = null;
		private EventHandler ac = null;
		/// <summary>
		/// Holds 1 until Load replaces it with the stored version.
		/// </summary>
		private short ver = 1;
						
		public clsPerformerSerializer(IPerformer p)
		{
			owner = p;
		}
		#region [save/load]
		/// <summary>
		/// Defines version number of the <seealso cref="IPerformer"/> class, which was deserialized from the file.
		/// </summary>
		public virtual int VERSION
		{
			get
			{
				return ver;
			}
		}

        public virtual void Load(SerializationInfo info, StreamingContext context)
		{
			try
			{
				var p = owner as IProperties;
				// OnLoad fires with sender -1 after the version is read, -2 after the ID, then
				// with each property index that loaded.
				ver = info.GetInt16("VER");
				if (ac != null)
				{
					ac(-1, null);
				}
				owner.ID = info.GetInt32("ID");
				if (ac != null)
				{
					ac(-2, null);
				}
                for (int i = 0; i < p.Count; i++)
				{
                    var d = p.GetDescObject(i);
					if (d != null && !d.bReadOnly)
					{
						// A property that fails to load is skipped silently, keeping its current
						// value and raising no OnLoad for its index.
						try
						{
							d.objProperty = (clsProperty)info.GetValue("p" + i.ToString(), typeof(clsProperty));
							if (d is PropClientSettingsDesc)
							{
								EPClientSettings v = (EPClientSettings)d.objProperty.getCoreValue();
								v.LoadSettings();
							}
							if (ac != null)
							{
								ac(i, null);
							}
						}
						catch
						{
						}
					}
				}
				// Event bindings are read only when a task resolver is registered; a stored task
				// ID of 0 leaves the event without a task.
				if (clsAppGlobals.OnLoadEventHandler != null)
				{
                    for (int i = 0; i < owner.getEventCount(); i++)
					{
						IEvent ei = owner.getEventByIndex(i);
						var iee = ei as IEvent2;
						if (iee != null)
						{
							iee.ActionTaskID = info.GetInt32("ei" + i.ToString());
							iee.IsAction = info.GetBoolean("eb" + i.ToString());
							if (iee.ActionTaskID != 0)
							{
								clsTask etask = clsAppGlobals.OnLoadEventHandler(iee.IsAction, iee.ActionTaskID);
								ei.getBaseEvent().setTask(etask);
							}
						}
					}
				}
			}
			catch
			{
				// Any other failure marks the owner as changed; AssignOwner runs either way.
				owner.Changed = true;
			}
			finally
			{
				clsProperty.AssignOwner(owner);
			}
		}

        public virtual void Save(SerializationInfo info, StreamingContext context)
		{
			try
			{
				IProperties p = owner as IProperties;
				// Writes the owner's current Version, not the value last loaded.
				info.AddValue("VER", owner.Version);
				info.AddValue("ID", owner.ID);
				for (int i = 0; i < p.Count; i++)
				{
					clsPropertyDesc d = owner.GetDescObject(i);
					if (d != null && !d.bReadOnly)
					{
						if (d is PropClientSettingsDesc)
						{
							PropClientSettingsDesc pd = (d as PropClientSettingsDesc);
							// Client settings are preserved before the property is written; Load
							// calls LoadSettings after reading it back.
							pd.Preserve(owner, i);
						}
						try
						{
							info.AddValue("p" + i.ToString(), d.objProperty, typeof(clsProperty));
						}
						catch (Exception e)
						{
							// A property that cannot be written is reported with performer and
							// property names, and the rest still save.
							Exception e1 = new Exception(string.Format(
								"Error saving performer {0}, property {1}", owner.InstanceName, owner.GetPropertyName(i)), e);
							clsAppGlobals.NotifyException(owner, e1);
						}
					}
				}
				for (int i = 0; i < owner.getEventCount(); i++)
				{
					IEvent ei = owner.getEventByIndex(i);
					var iee = ei as IEvent2;
					if (iee != null)
					{
						info.AddValue("ei" + i.ToString(), iee.ActionTaskID);
						info.AddValue("eb" + i.ToString(), iee.IsAction);
					}
				}
				// Changed is cleared only when the whole save got this far.
				owner.Changed = false;
			}
			catch (Exception e)
			{
				clsAppGlobals.NotifyException(owner, e);
			}
		}
		#endregion
	}
}
