using System.Xml.Serialization;

namespace BelviLix.Plugins.Common
{
    /// <summary>
    /// A named additional product parameter; only visible items become family parameters.
    /// </summary>
    public class KeyValueItem
    {
        [XmlElement("item")]
        public string Item { get; set; }

        [XmlElement("value")]
        public string Value { get; set; }

        [XmlElement("visible")]
        public bool Visible { get; set; }
    }
}
