using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Ventilation
{
	/// <summary>
	/// Fire damper.
	/// Extends <see cref="AirDevice"/>.
	/// </summary>
	[XmlRoot("fire_damper")]
	public class FireDamper : AirDevice
	{
	}
}
