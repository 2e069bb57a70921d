/*
 * Holds one product info entry as three XML attributes, all plain strings, so Count is not parsed
 * as a number.
 */
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Shunt
{
    public class ProductInfoItem
    {
        [XmlAttribute("Item")]
        public string Item { get; set; }
        [XmlAttribute("Value")]
        public string Value { get; set; }
        [XmlAttribute("Count")]
        public string Count { get; set; }
    }
}
