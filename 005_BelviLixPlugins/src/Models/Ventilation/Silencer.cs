using System;
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Ventilation
{
    /// <summary>
    /// Silencer
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "silencer", DataType = "string", IsNullable = true)]
    public class Silencer : AirDevice
    {
        /// <summary>
        /// Silencer user code.
        /// </summary>
        [XmlElement("user_code")]
        public string UserCode { get; set; }
    }
}
