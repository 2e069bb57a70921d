using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Shunt
{
	/// <summary>
	/// Valve of a shunt: its type number and Kv values.
	/// </summary>
	public class Valve
	{
		/// <summary>
		/// Valve configuration number, see <see cref="ValveType"/>.
		/// </summary>
		[XmlElement("type")]
		public int Type { get; set; }

		[XmlElement("kv")]
		public double KV { get; set; }

		[XmlElement("kvs")]
		public double KVS { get; set; }
	}
}
