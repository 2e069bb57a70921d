/*
 * Climate beam variant written as a cbeam_variant item in AirDevice.Variants. It adds cooling and
 * heating dimensioning data, pressure-drop curves, exponents and powers to the air device variant,
 * plus four system links.
 */
using System.Xml.Serialization;
using BelviLix.Plugins.Models.Piping;

namespace BelviLix.Plugins.Models.Ventilation
{
    /// <summary>
    /// Adds the water-side heating and cooling data. The BelviLixProjectSystem links are
    /// runtime-only and are not serialized.
    /// </summary>
    public class ClimateBeamVariant : AirDeviceVariant, IHeatingCoolingDeviceVariant
    {
        [XmlElement("cn_dim_data")]
        public HeatingCoolingDimData CoolingDeviceDimData { get; set; }

        [XmlElement("hn_dim_data")]
        public HeatingCoolingDimData HeatingDeviceDimData { get; set; }

        [XmlElement("cn_dp_curve")]
        public DpCurve CoolingCurve { get; set; }

        [XmlElement("hn_dp_curve")]
        public DpCurve HeatingCurve { get; set; }

        /// <summary>
        /// Double rather than the float used for the air-side exponent; both water exponents are
        /// skipped in XML when zero.
        /// </summary>
        [XmlElement("hn_dp_exp")]
        public double HeatingExponent { get; set; }

        [XmlElement("cn_dp_exp")]
        public double CoolingExponent { get; set; }

        /// <summary>
        /// The powers have no ShouldSerialize method, so they are written even when zero.
        /// </summary>
        [XmlElement("c_power_w")]
        public double CoolingPower { get; set; }

        [XmlElement("h_power_w")]
        public double HeatingPower { get; set; }

        [XmlIgnore]
        public BelviLixProjectSystem CoolingSystem { get; set; }

        [XmlIgnore]
        public BelviLixProjectSystem HeatingSystem { get; set; }

        [XmlIgnore]
        public BelviLixProjectSystem CoolingRetSystem { get; set; }

        [XmlIgnore]
        public BelviLixProjectSystem HeatingRetSystem { get; set; }

        public bool ShouldSerializeCoolingExponent() => !(CoolingExponent == 0);

        public bool ShouldSerializeHeatingExponent() => !(HeatingExponent == 0);
    }
}
