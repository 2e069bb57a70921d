/*
 * Climate beam product serialized under climate_beam: an AirDevice that also carries cooling and
 * heating dimensioning data as cn_dim_data and hn_dim_data.
 */
using System.Xml.Serialization;
using BelviLix.Plugins.Models.Piping;

namespace BelviLix.Plugins.Models.Ventilation
{
    [XmlInclude(typeof(AirDevice))]
    [XmlInclude(typeof(ClimateBeam))]
    [XmlRoot("climate_beam")]
    public class ClimateBeam : AirDevice, IHeatingCoolingDevice
    {
        [XmlElement("cn_dim_data")]
        public HeatingCoolingDimData CoolingDeviceDimData { get; set; }

        [XmlElement("hn_dim_data")]
        public HeatingCoolingDimData HeatingDeviceDimData { get; set; }
    }
}
