using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.AHU
{
	/// <summary>
	/// A document of a unit: its type ("pdf", "url", "dxf" ...), description and content (a link
	/// or a file path).
	/// </summary>
	public class DocumentProperty
	{
		[XmlAttribute("documenttype")]
		public string Type { get; set; }

		[XmlAttribute("d")]
		public string Description { get; set; }

		[XmlText]
		public string Content { get; set; }
	}
}
