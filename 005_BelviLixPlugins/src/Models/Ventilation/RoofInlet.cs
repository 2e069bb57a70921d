using System.Collections.Generic;
using System.Windows.Media.Media3D;
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Ventilation
{
    /// <summary>
    /// Properties of roof inlet. 
    /// Extends <see cref="DBCommon"/>.
    /// </summary>
    public class RoofInlet : DBCommon
    {
        /// <summary>
        /// Data that defines physical dimensions.
        /// Data is valid in given conditions.
        /// </summary>
        [XmlElement("variant")]
        public ProductVariant Variant { get; set; }


		/// <summary>
		/// Collected exhaust connections coming from the database.
		/// Particular data is target to point direction visualization.
		/// </summary>
		[XmlArray("exhaust_connections")]
		[XmlArrayItem(typeof(NConnection), ElementName = "connection")]
		public List<NConnection> ExhaustConnections
		{
			// No default list is set, so this stays null when the XML has no exhaust_connections
			// element.
			get;
			set;
		}

		/// <summary>
		/// Collected outdoor connections coming from the database.
		/// Particular data is target to point direction visualization.
		/// </summary>
		[XmlArray("outdoor_connections")]
		[XmlArrayItem(typeof(NConnection), ElementName = "connection")]
		public List<NConnection> OutdoorConnections
		{
			// Same as the exhaust connections: null unless the XML supplies outdoor_connections.
			get;
			set;
		}
    }
}
