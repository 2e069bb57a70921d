using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Ventilation
{
    /// <summary>
    /// Properties of product family(line).
    /// Comes from the database.
    /// Extends <see cref="DBCommon"/>.
    /// </summary>
    public class VentilationProduct : DBCommon
    {
        /// <summary>
        /// Dimension data of air device
        /// </summary>
        [XmlElement("air_device_dim_data")]
        public AirDeviceDimData AirDeviceDimData { get; set; }
    }
}
