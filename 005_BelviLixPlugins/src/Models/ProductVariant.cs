/*
 * XML-mapped product records. DBCommon carries the identity, product codes, manufacturer, links,
 * descriptions and geometry model shared by products and variants. ProductVariant adds variant
 * parameters and a selection flag, and the small classes map attribute pairs such as
 * language/description, area/url and area/code. Properties marked XmlIgnore hold runtime data
 * only, and the ShouldSerialize methods keep empty values out of written XML.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using BelviLix.Plugins.Common;
using BelviLix.Plugins.Models;

namespace BelviLix.Plugins.Models
{
    public class ProductDescription
    {
        [XmlAttribute("lang")]
        public string Language { get; set; }
        [XmlAttribute("value")]
        public string Description { get; set; }
    }

    /// <summary>
    /// Lets XmlSerializer handle ProductVariant references that hold air device or climate beam
    /// variants.
    /// </summary>
    [XmlInclude(typeof(Ventilation.AirDeviceVariant))]
    [XmlInclude(typeof(Ventilation.ClimateBeamVariant))]
    public class ProductVariant : DBCommon
    {
        [XmlElement("geometry_model_params")]
        public string GeometryModelParams { get; set; }

        [XmlIgnore]
        public string UserCode { get; set; }

        /// <summary>
        /// Kept as a string attribute; AirDevice treats the value "1" as selected and clears it to
        /// null, which drops the attribute.
        /// </summary>
        [XmlAttribute("selected")]
        public string Selected { get; set; }

        [XmlArray("additional_params")]
        [XmlArrayItem(ElementName = "param")]
        public List<KeyValueItem> AdditionalProperties { get; set; }
    }

    public class DBCommon
    {
        [XmlIgnore]
        public bool? DatabaseExistent { get; set; }

        [XmlElement("id")]
        public string ID { get; set; }

        [XmlElement("class")]
        public string Class { get; set; }

        [XmlArray("product_codes")]
        [XmlArrayItem(ElementName = "product_code")]
        public List<ProductCode> ProductCodes { get; set; }

        [XmlElement("manufacturer")]
        public string Manufacturer { get; set; }

        [XmlElement("man_article_number")]
        public string ManufArticleNumber { get; set; }

        [XmlElement("market_areas")]
        public string MarketAreas { get; set; }

        [XmlArray("web_links")]
        [XmlArrayItem(ElementName = "web_link")]
        public List<MarketAreaWebLink> WebLinks { get; set; }

        [XmlElement("geometry_model_id")]
        public string GeometryModelID { get; set; }

        /// <summary>
        /// AirDevice.GetModelSource picks the Base64Model source whenever this is non-empty and
        /// QModel is empty.
        /// </summary>
        [XmlElement("geometry_model")]
        public string GeometryModel64bitEncoded { get; set; }

        /// <summary>
        /// Has no XML attribute, so XmlSerializer writes it as an element named AddAllVariants.
        /// </summary>
        public bool AddAllVariants { get; set; }
        [XmlArray("descriptions")]
        [XmlArrayItem(ElementName = "description")]
        public List<ProductDescription> Descriptions { get; set; }

        [XmlIgnore]
        public short SizingMode { get; set; }

        [XmlIgnore]
        public string QpdTempFileName { get; set; }

        [XmlIgnore]
        public MemoryStream QpdMemoryStream { get; set; }

        [XmlIgnore]
        public byte[] QModel { get; set; }

        [XmlIgnore]
        public string InstallationDefinition { get; set; }

        [XmlIgnore]
        public string DeviceType { get; set; }

        public int GetAirDeviceProductCodeAllIndex()
        {
            // Matches the area ALL case-insensitively under the current culture; returns -1 when
            // none matches.
            return ProductCodes.FindIndex(productCode => productCode.Area.Equals("ALL", System.StringComparison.CurrentCultureIgnoreCase));
        }
        public string GetAirDeviceProductCodeAll()
        {
            var index = GetAirDeviceProductCodeAllIndex();
            // Keeps a missing ALL code from throwing, so the method returns an empty string
            // instead.
            if (index < 0 || index >= ProductCodes.Count)
                return string.Empty;
            return ProductCodes[index].Value;
        }

        /// <summary>
        /// XmlSerializer calls this by naming convention; an empty string writes no market_areas
        /// element.
        /// </summary>
        public bool ShouldSerializeMarketAreas()
        {
            return MarketAreas != "";
        }

        public bool ShouldSerializeManufacturer()
        {
            return Manufacturer != "";
        }

        /// <summary>
        /// Skips the descriptions wrapper when the list is null or has no items.
        /// </summary>
        public bool ShouldSerializeDescriptions()
        {
            if (Descriptions == null || Descriptions.Count == 0)
                return false;
            return true;
        }
    }

    public class MarketAreaWebLink
    {
        [XmlAttribute("area")]
        public string MarketArea { get; set; }
        [XmlAttribute("url")]
        public string WebLink { get; set; }
    }

    public class ProductCode
    {
        [XmlAttribute("area")]
        public string Area { get; set; }

        [XmlAttribute("value")]
        public string Value { get; set; }
    }
}
