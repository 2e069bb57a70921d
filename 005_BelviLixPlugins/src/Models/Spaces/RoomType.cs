using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Spaces
{

	/// <summary>
	/// Room type 
	/// </summary>
	public class RoomType
	{
		/// <summary>
		/// ID.
		/// </summary>
	    [XmlAttribute("id")]
	    public string Id { get; set; }

		/// <summary>
		/// Name
		/// </summary>
	    [XmlAttribute("name")]
	    public string Name { get; set; }
	}
}
