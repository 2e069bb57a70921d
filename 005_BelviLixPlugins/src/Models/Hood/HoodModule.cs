using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Hood
{
	/// <summary>
	/// One module of a kitchen hood: its catalogue product, size, position in the hood (mm),
	/// separators and its extract device and optional supply device.
	/// </summary>
	public class HoodModule
	{
		public string ProductId { get; set; }

		public int Width { get; set; }

		public int Height { get; set; }

		public int Position { get; set; }

		public string QModelParameters { get; set; }

		[XmlElement("HoodSeparator")]
		public List<HoodSeparator> HoodSeparators { get; set; } = new List<HoodSeparator>();

		/// <summary>
		/// Suffixes of the device record ids made for the module.
		/// </summary>
		public string DbIdExtract { get; set; }

		public string DbIdSupply { get; set; }

		public string DbIdExtension { get; set; }

		public bool HasSupplyDevice { get; set; }

		public string ExtractDeviceId { get; set; }

		public double ExtractAirFlow { get; set; }

		public int ExtractConnSize { get; set; }

		public short ExtractDeviceSizingMode { get; set; }

		public string SupplyDeviceId { get; set; }

		public double SupplyAirFlow { get; set; }

		public int SupplyConnSize { get; set; }

		public short SupplyDeviceSizingMode { get; set; }

		[XmlIgnore]
		public HoodModuleDevice ExtractDevice { get; set; }

		[XmlIgnore]
		public HoodModuleDevice SupplyDevice { get; set; }
	}
}
