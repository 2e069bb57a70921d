/*
 * XmlSerializer mappings for a settings document whose root is <settings>. It holds language,
 * airflow_unit and liquidflow_unit elements that keep their data in value attributes, with a name
 * attribute added on the flow units. DxfConverterSettings is a separate set of drawing flags with
 * no XML mapping.
 */
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models
{
    [XmlRoot("settings")]
    public class PlatformSettings
    {
        [XmlElement("language")]
        public Language Language { get; set; }
        [XmlElement("airflow_unit")]
        public FlowUnit AirFlowUnit { get; set; }
        [XmlElement("liquidflow_unit")]
        public FlowUnit LiquidFlowUnit { get; set; }
    }

    public class Language
    {
        [XmlAttribute("value")]
        public string Value { get; set; }
    }

    public class FlowUnit
    {
        [XmlAttribute("value")]
        public string Value { get; set; }
        [XmlAttribute("name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// CustomerData's constructors create one of these, so every flag starts false until set.
    /// </summary>
    public class DxfConverterSettings
    {
        public bool DrawInserts { get; set; }
        public bool Draw3DFaces { get; set; }
        public bool DrawSplines { get; set; }
        public bool DrawLines { get; set; }
        public bool DrawCircles { get; set; }
    }
}
