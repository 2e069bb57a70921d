using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Spaces
{
	/// <summary>
	/// Space class.
	/// </summary>
	[XmlRoot("space")]
	[XmlType("space")]
	public class Space
	{
		/// <summary>
		/// Space ID
		/// </summary>
		[XmlAttribute( "id" )]
		public string Id { get; set; }

		/// <summary>
		/// Space name.
		/// </summary>
		[XmlElement( "name" )]
		public string Name { get; set; }

		/// <summary>
		/// Array of curves defining contour of the space.
		/// </summary>
		[XmlArray("curves")]
		[XmlArrayItem(ElementName = "curve")]
		public List<SpaceCurve> Curves { get; set; } = new List<SpaceCurve>();

		/// <summary>
		/// Supply airflow.
		/// </summary>
		[XmlElement( "supply_flow_ls" )]
		public double SupplyAirFlow { get; set; }

		/// <summary>
		/// Extract airflow.
		/// </summary>
		[XmlElement( "extract_flow_s" )]
		public double ExtractAirflow { get; set; }

		/// <summary>
		/// Cooling demands.
		/// </summary>
		[XmlElement( "c_demand_w" )]
		public double CoolingDemand { get; set; }

		/// <summary>
		/// Heating demands.
		/// </summary>
		[XmlElement( "h_demand_w" )]
		public double HeatingDemand { get; set; }

		/// <summary>
		/// Height.
		/// </summary>
		[XmlElement( "height" )]
		public double Height { get; set; }

		/// <summary>
		/// Level. Contains data like string, floor height and floor elevation.
		/// </summary>
		[XmlIgnore]
		public object Level { get; set; }

		/// <summary>
		/// HVAC room settings
		/// </summary>
		public RoomSettings RoomSettings { get; set; }

		/// <summary>
		/// Collection of products.
		/// </summary>
		[XmlArray("product_instances")]
		[XmlArrayItem(typeof(ProductInstance), ElementName = "instance")]
		[XmlArrayItem(typeof(AirDeviceInstance), ElementName = "airdev_instance")]
		[XmlArrayItem(typeof(ClimateBeamInstance), ElementName = "cbeam_instance")]		
		public List<ProductInstance> ProductInstances { get; set; } = new List<ProductInstance>();
	}

	/// <summary>
	/// Spaces formatted as list.
	/// Used in XML form.
	/// </summary>
	[XmlRoot("spaces")]
	public class Spaces : List<Space>
	{
	}
}
