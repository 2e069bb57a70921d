/*
 * XML mappings for extra device data attached to an air device variant.
 * AdditionalVentilationDevice holds a class name, air flow, dimensioning data, pressure-drop
 * curve, sound generation points and an attenuation point. ADlw and ADpCurve are the
 * per-adjustment attenuation bands and pressure-drop reference points that AirDeviceVariant lists
 * under a_attenuations and adp_curves.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Ventilation
{
    public class AdditionalVentilationDevice
    {
        [XmlElement("class")]
        public string Class { get; set; }

        [XmlElement("airflow_ls")]
        public float AirFlow { get; set; }

        [XmlElement("air_device_dim_data")]
        public AirDeviceDimData AirDeviceDimData { get; set; }

        [XmlElement("dp_curve")]
        public DpCurve DpCurve { get; set; }

        /// <summary>
        /// Each entry is written as a point element inside sound_generation.
        /// </summary>
        [XmlArray("sound_generation")]
        [XmlArrayItem(ElementName = "point")]
        public List<QvDpLwPoint> SoundGeneration { get; set; }

        [XmlElement("attenuation")]
        public QvDpLwPoint Dlw { get; set; }
    }
    public class ADlw
    {
        [XmlElement("a")]
        public float Adjustment { get; set; }

        /// <summary>
        /// Each band is a byte, so only whole values from 0 to 255 deserialize.
        /// </summary>
        [XmlElement("lw63")]
        public byte Lw63 { get; set; }

        [XmlElement("lw125")]
        public byte Lw125 { get; set; }

        [XmlElement("lw250")]
        public byte Lw250 { get; set; }

        [XmlElement("lw500")]
        public byte Lw500 { get; set; }

        [XmlElement("lw1000")]
        public byte Lw1000 { get; set; }

        [XmlElement("lw2000")]
        public byte Lw2000 { get; set; }

        [XmlElement("lw4000")]
        public byte Lw4000 { get; set; }

        [XmlElement("lw8000")]
        public byte Lw8000 { get; set; }
    }
    public class ADpCurve
    {
        [XmlElement("a")]
        public float Adjustment { get; set; }

        [XmlElement("flow_ref_ls")]
        public float FlowRef { get; set; }

        [XmlElement("dp_ref_pa")]
        public float DpRef { get; set; }
    }
}
