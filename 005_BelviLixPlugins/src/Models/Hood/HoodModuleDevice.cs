namespace BelviLix.Plugins.Models.Hood
{
	/// <summary>
	/// An air device placed for a hood module: its product record id, airflow and the platform's
	/// element id of the placed instance.
	/// </summary>
	public class HoodModuleDevice
	{
		public HoodModuleDevice(string deviceId, double airFlow, object instanceId)
		{
			DeviceId = deviceId;
			AirFlow = airFlow;
			InstanceId = instanceId;
		}

		public string DeviceId { get; }

		public double AirFlow { get; }

		public object InstanceId { get; }
	}
}
