using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Ventilation
{
	/// <summary>
	/// Class combines <see cref="AirDevice"/> and/or <see cref="RoofInlet"/> in one product package.
	/// </summary>
	[XmlRoot("roof_cowl")]
	[XmlInclude(typeof(AirDevice))]
	[XmlInclude(typeof(RoofInlet))]
	public class AirDevicePackage
    {
		/// <summary>
		/// List of <see cref="AirDevice"/>.
		/// </summary>
	    [XmlArray("air_devices")]
		[XmlArrayItem(ElementName = "air_device")]
	    public List<AirDevice> Devices { get; set; }

		/// <summary>
		/// Roof Inlet. 
		/// </summary>
	    [XmlElement("roof_inlet")]
	    public RoofInlet Inlet { get; set; }

		/// <summary>
		/// Package user code.
		/// </summary>
		[XmlIgnore]
	    public string UserCode { get; set; } = string.Empty;

		/// <summary>
		/// Height level where package is to be inserted.
		/// </summary>
		[XmlIgnore]
		public int HeightLevel { get; set; }

		/// <summary>
		/// Exhaust airflow.
		/// </summary>
	    [XmlIgnore]
	    public double ExhaustAirflow { get; set; }

		/// <summary>
		/// Outdoor airflow.
		/// </summary>
	    [XmlIgnore]
	    public double OutdoorAirflow { get; set; }

		/// <summary>
		/// Roof inlet user code.
		/// </summary>
	    [XmlIgnore]
	    public string InletUserCode { get; set; } = string.Empty;

		/// <summary>
		/// Exhaust System ID.
		/// </summary>
		[XmlIgnore]
	    public string ExhaustSystemID { get; set; } = string.Empty;

		/// <summary>
		/// Outdoor system ID.
		/// </summary>
		[XmlIgnore]
	    public string OutdoorSystemID { get; set; } = string.Empty;

		/// <summary>
		/// Whether this package includes an exhaust device.
		/// </summary>
	    [XmlIgnore]
	    public bool IncludesExhaustDevice => Devices != null && Devices.Exists( device => device.Class == "dExhaustType" );

		/// <summary>
		/// Whether this package includes an outdoor device.
		/// </summary>
	    [XmlIgnore]
	    public bool IncludesOutdoorDevice => Devices != null && Devices.Exists(device => device.Class == "dOutdoorType");

		/// <summary>
		/// Whether this package includes a roof inlet.
		/// </summary>
		[XmlIgnore]
	    public bool IncludesRoofInlet => Inlet != null;
    }
}
