using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.AHU
{
	/// <summary>
	/// Geometry (Gm) model of a unit as base64 text, with its node count.
	/// </summary>
	public class GmModel
	{
		[XmlText]
		public string Model { get; set; }

		[XmlAttribute("nNodes")]
		public int Nodes { get; set; }
	}
}
