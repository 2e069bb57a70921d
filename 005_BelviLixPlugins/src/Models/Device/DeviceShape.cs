namespace BelviLix.Plugins.Models.Device
{
	/// <summary>
	/// Shape of the duct or bend a device is connected to (device property Shape_ID).
	/// </summary>
	public enum DeviceShape
	{
		Round = 0,
		Rectangular = 1,
		RectangularBend = 2,
		RectangularUpright = 3
	}
}
