using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Spaces
{
	/// <summary>
	/// AirDevice instance inside a space.
	/// Extends <see cref="ProductInstance"/>.
	/// </summary>
	public class AirDeviceInstance : ProductInstance
	{
		/// <summary>
		/// Airflow in l/s
		/// </summary>
		[XmlElement("airflow_ls")]
		public double AirFlow { get; set; }

		/// <summary>
		/// Pressure drop in Pa
		/// </summary>
		[XmlElement("dp_pa")]
		public double PressureDrop { get; set; }
	}
}
