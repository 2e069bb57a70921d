using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Hood
{
	/// <summary>
	/// A kitchen hood: frame size and offsets (mm), its modules, the product classes and systems
	/// of its extract and supply devices, and the temporary product database made for it.
	/// </summary>
	public class Hood
	{
		public string ProductCode { get; set; }

		public double BottomOffset { get; set; }

		public float TopOffset { get; set; }

		public int WidthWithExtensions { get; set; }

		public int Depth { get; set; }

		public int Height { get; set; }

		[XmlElement("HoodModule")]
		public List<HoodModule> HoodModules { get; set; } = new List<HoodModule>();

		public string ExtractPartClassName { get; set; }

		public string SupplyPartClassName { get; set; }

		public int ExtractSystemId { get; set; }

		public int SupplySystemId { get; set; }

		[XmlIgnore]
		public string QpdFileName { get; set; }

		[XmlIgnore]
		public MemoryStream QpdMemoryStream { get; set; }

		/// <summary>
		/// True once the temporary product database has been made.
		/// </summary>
		[XmlIgnore]
		public bool DatabaseExistent
		{
			get { return !string.IsNullOrEmpty(QpdFileName) && File.Exists(QpdFileName); }
		}
	}
}
