/*
 * Maps one electrical connection's phases, voltage, power, current and CosPhi from XML elements,
 * with no calculation between them.
 */
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Ventilation
{
	/// <summary>
	///  Electric dimension data.
	/// </summary>
	public class ElectConnDimData
	{
		/// <summary>
		/// ConnId and Phases are shorts, so XML values outside -32768 to 32767 fail
		/// deserialization.
		/// </summary>
		[XmlElement("id")]
		public short ConnId { get; set; }

		[XmlElement("phases")]
		public short Phases { get; set; }

		[XmlElement("voltage")]
		public float Voltage { get; set; }

		[XmlElement("power")]
		public float Power { get; set; }

		[XmlElement("current")]
		public float Current { get; set; }

		[XmlElement("cos_phi")]
		public float CosPhi { get; set; }
	}
}
