using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Piping
{
    /// <summary>
    /// Sizing data of a heating or cooling water connection (QPD cn/hn device dim data).
    /// </summary>
    public class HeatingCoolingDimData
    {
        [XmlElement("flow_min_ls")]
        public float FlowMin { get; set; }

        [XmlElement("flow_max_ls")]
        public float FlowMax { get; set; }

        [XmlElement("dp_min_pa")]
        public float DpMin { get; set; }

        [XmlElement("dp_max_pa")]
        public float DpMax { get; set; }

        [XmlElement("DN")]
        public short Dn { get; set; }

        [XmlElement("function")]
        public short Function { get; set; }
    }
}
