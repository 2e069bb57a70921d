/*
 * Air device variant data for XML. On top of the ProductVariant fields it holds operating air flow
 * and pressure drop, dimensioning limits, pressure-drop curves and exponent, sound generation and
 * attenuation data, electrical data and optional additional device data.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Ventilation
{
    public class AirDeviceVariant : ProductVariant
    {
        [XmlElement("airflow_ls")]
        public float AirFlow { get; set; }

        [XmlElement("dp_pa")]
        public float PressureDrop { get; set; }

        /// <summary>
        /// Runtime value only, never written to XML.
        /// </summary>
        [XmlIgnore]
        public float Offset { get; set; }

        [XmlElement("air_device_dim_data")]
        public AirDeviceDimData AirDeviceDimData { get; set; }

        [XmlElement("dp_curve")]
        public DpCurve DpCurve { get; set; }

        [XmlElement("air_dp_exp")]
        public float AirDpExponent { get; set; }

        [XmlArray("adp_curves")]
        [XmlArrayItem(ElementName = "adp_curve")]
        public List<ADpCurve> ADpCurves { get; set; }

        [XmlArray("sound_generation")]
        [XmlArrayItem(ElementName = "point")]
        public List<QvDpLwPoint> SoundGeneration { get; set; }

        [XmlElement("attenuation")]
        public QvDpLwPoint Dlw { get; set; }

        [XmlArray("a_attenuations")]
        [XmlArrayItem(ElementName = "a_attenuation")]
        public List<ADlw> Adlw { get; set; }

        [XmlElement("elect_conn_data")]
        public ElectConnDimData ElectConnData { get; set; }

        [XmlElement("elect_comm_data")]
        public string DataConnectorDescription { get; set; }

        /// <summary>
        /// Has no XML attribute, so it is written as a SystemId element.
        /// </summary>
        public string SystemId { get; set; }

        [XmlElement(ElementName = "additional_device_data", IsNullable = true)]
        public AdditionalVentilationDevice AdditionalVentilationDevice { get; set; }

        /// <summary>
        /// Leaves the element out when null, so IsNullable never produces a nil element on write.
        /// </summary>
        public bool ShouldSerializeAdditionalVentilationDevice() => AdditionalVentilationDevice != null;

        /// <summary>
        /// A zero exponent is left out; reading it back still yields 0.
        /// </summary>
        public bool ShouldSerializeAirDpExponent() => !(AirDpExponent == 0);
    }
}
