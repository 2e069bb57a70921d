using System.Windows.Media.Media3D;
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Ventilation
{
	/// <summary>
	/// Connection of a product.
	/// </summary>
	public class NConnection
	{
		/// <summary>
		/// System type of the connection.
		/// </summary>
		public MagiDefines.EWA_SystemType SystemType { get; set; }

		/// <summary>
		/// Direction of the connection.
		/// </summary>
		[XmlIgnore]
		public Vector3D Direction { get; set; }

		/// <summary>
		/// Normal of the connection.
		/// </summary>
		[XmlIgnore]
		public Vector3D Normal { get; set; }

		/// <summary>
		/// Position of the connection.
		/// </summary>
		[XmlIgnore]
		public Point3D Position { get; set; }

		/// <summary>
		/// Width.
		/// </summary>
		[XmlElement("Width")]
		public int Width { get; set; }

		/// <summary>
		/// Height.
		/// </summary>
		[XmlElement("Height")]
		public int Height { get; set; }

		/// <summary>
		/// Connection type.
		/// </summary>
		[XmlElement("type")]
		public int ConnectionType { get; set; }
	}
}
