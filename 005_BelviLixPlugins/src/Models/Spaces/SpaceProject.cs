using System.Collections.Generic;
using System.Xml.Serialization;
using BelviLix.Plugins.Models.Ventilation;

namespace BelviLix.Plugins.Models.Spaces
{
	/// <summary>
	/// Space projct class
	/// </summary>
	[XmlRoot("Project")]
	public class SpaceProject
	{
		/// <summary>
		/// Collection of spaces.
		/// </summary>
		[XmlArray("spaces")]
		[XmlArrayItem(typeof(Space), ElementName = "space")]
		public Spaces SpaceList { get; set; } = new Spaces();

		/// <summary>
		/// List of air devices.
		/// </summary>
		[XmlArray("products")]
		[XmlArrayItem(typeof(AirDevice), ElementName = "air_device")]
		[XmlArrayItem(typeof(ClimateBeam), ElementName = "climate_beam")]
		[XmlArrayItem(typeof(FlowDamper), ElementName = "flow_damper")]
		[XmlArrayItem(typeof(FireDamper), ElementName = "fire_damper")]
		public List<AirDevice> AirDevices { get; set; } = new List<AirDevice>();

	}
}
