/*
 * Holds a list of IHealthMonitor devices in an array that is rebuilt on every Add or Remove, with
 * null meaning empty. Devices count as the same when their DeviceID() results compare equal with
 * ==.
 */
using System;

namespace CyvoLix
{
	public class HealthMonitor
	{
		protected IHealthMonitor[] devices = null;
		public HealthMonitor()
		{
		}

		public int Count
		{
			get
			{
				if(devices == null) return 0;
				return devices.Length;
			}
		}

		public IHealthMonitor this[int Index]
		{
			get
			{
				// An out-of-range index, including any index while the list is empty, returns null
				// instead of throwing.
				if(Index >= 0 && Index < Count)
					return devices[Index];
				return null;
			}
		}

		public void Remove(IHealthMonitor device)
		{
			int count = this.Count;
			for(int i = 0; i < count; i++)
			{
				if(devices[i].DeviceID() == device.DeviceID())
				{
					// Removing the only device sets the array back to null; otherwise later
					// devices shift down one place, so removing index 1 of three copies 0 to 0 and
					// 2 to 1.
					if(count == 1)
					{	
						devices = null;
						break;
					}
					IHealthMonitor[] newDevices = new IHealthMonitor[count-1];
					for(int j = 0; j < count; j++)
					{
						if(j< i) newDevices[j] = devices[j];
						else if(j > i) newDevices[j-1] = devices[j];
					}
					devices = newDevices;
					break;
				}
			}
		}

		public void Add(IHealthMonitor device)
		{
			int count;
			if(devices == null)
			{
				count = 0;
				devices = new IHealthMonitor[1];
			}
			else
			{
				count = devices.Length;
				IHealthMonitor[] newDevices = new IHealthMonitor[count+1];
				for(int i = 0; i < count; i++)
				{
					// On a matching ID the method returns before the new array is kept, so the
					// list stays unchanged.
					if(devices[i].DeviceID() == device.DeviceID())
						return;
					newDevices[i] = devices[i];
				}
				devices = newDevices;
			}
			devices[count] = device;
		}
	}
}
