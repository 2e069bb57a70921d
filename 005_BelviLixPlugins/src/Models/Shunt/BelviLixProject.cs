using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Shunt
{
	/// <summary>
	/// The shunt units of a project.
	/// </summary>
	[XmlRoot("project")]
	public class BelviLixProject
	{
		[XmlElement("id")]
		public string ID { get; set; }

		[XmlElement("shunt")]
		public List<Shunt> Shunts { get; set; } = new List<Shunt>();
	}
}
