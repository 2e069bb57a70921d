using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Ventilation
{
	/// <summary>
	/// Flow damper
	/// Extends <see cref="AirDevice"/>.
	/// </summary>
	[XmlRoot("flow_damper")]
	public class FlowDamper : AirDevice
	{
	}
}
