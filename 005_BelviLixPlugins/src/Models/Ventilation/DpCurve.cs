/*
 * Holds one reference flow and pressure drop pair read from XML.
 */
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Ventilation
{
	public class DpCurve
	{
		[XmlElement("flow_ref_ls")]
		public float FlowRef { get; set; }

		[XmlElement("dp_ref_pa")]
		public float DpRef { get; set; }
	}
}
