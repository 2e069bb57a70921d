/*
 * Stores one point with a flow, a pressure drop and eight byte values named lw63 through lw8000.
 */
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Ventilation
{
	public class QvDpLwPoint
	{
		[XmlElement("flow_ls")]
		public float Flow { get; set; }

		[XmlElement("dp_pa")]
		public float Dp { get; set; }

		/// <summary>
		/// Every lw value is a byte, so XML text must be a whole number from 0 to 255 or
		/// deserialization fails.
		/// </summary>
		[XmlElement("lw63")]
		public byte Lw63 { get; set; }

		[XmlElement("lw125")]
		public byte Lw125 { get; set; }

		[XmlElement("lw250")]
		public byte Lw250 { get; set; }

		[XmlElement("lw500")]
		public byte Lw500 { get; set; }

		[XmlElement("lw1000")]
		public byte Lw1000 { get; set; }

		[XmlElement("lw2000")]
		public byte Lw2000 { get; set; }

		[XmlElement("lw4000")]
		public byte Lw4000 { get; set; }

		[XmlElement("lw8000")]
		public byte Lw8000 { get; set; }
	}
}
