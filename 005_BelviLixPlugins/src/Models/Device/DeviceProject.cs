using System;
using System.Collections.Generic;

namespace BelviLix.Plugins.Models.Device
{
	/// <summary>
	/// A dimensioning project of devices: its file (ID) and the devices in it.
	/// </summary>
	public class DeviceProject
	{
		public DeviceProject()
		{
			Devices = new List<PluginDevice>();
		}

		public string ID { get; set; }

		public List<PluginDevice> Devices { get; set; }

		/// <summary>
		/// Returns null for an empty document.
		/// </summary>
		public static DeviceProject DeserializeDevices(string xml, List<Type> knownTypes)
		{
			if (string.IsNullOrEmpty(xml))
			{
				return null;
			}
			return XmlSerializeUtils.DeserializeObject<DeviceProject>(xml, knownTypes != null ? knownTypes.ToArray() : null);
		}
	}
}
