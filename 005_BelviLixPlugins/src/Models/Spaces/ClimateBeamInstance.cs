using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Spaces
{
    /// <summary>
    /// Climate beam instance inside a space.
    /// Extends <see cref="AirDeviceInstance"/>.
    /// </summary>
    public class ClimateBeamInstance : AirDeviceInstance
    {
        /// <summary>
        /// Cooling power in watts
        /// </summary>
        [XmlElement("c_power_w")]
        public double CoolingPower { get; set; }

        /// <summary>
        /// Heating power in watts
        /// </summary>
        [XmlElement("h_power_w")]
        public double HeatingPower { get; set; }

        /// <summary>
        /// Cooling system
        /// </summary>
        [XmlIgnore]
        public BelviLixProjectSystem CoolingSystem { get; set; }

        /// <summary>
        /// Heating connection system instance.
        /// </summary>
        [XmlIgnore]
        public BelviLixProjectSystem HeatingSystem { get; set; }

        /// <summary>
        /// Cooling connection system instance.
        /// </summary>
        [XmlIgnore]
        public BelviLixProjectSystem CoolinRetSystem { get; set; }

        /// <summary>
        /// Heating connection system instance.
        /// </summary>
        [XmlIgnore]
        public BelviLixProjectSystem HeatingRetSystem { get; set; }

        /// <summary>
        /// Compares attributes of climate beam instance to the value of other climate beam.
        /// </summary>
        public override bool Compare(ProductInstance instance)
        {
            // The cast throws if the other instance is not a climate beam, so callers must compare
            // like with like.
            var climateBeam = (ClimateBeamInstance)instance;
            // Family, variant, geometry, system and user code are checked before the connection
            // systems.
            if (!base.Compare(instance))
            {
                return false;
            }
            // Null-conditional access makes two missing systems compare equal, while one missing
            // and one present differ.
            if (HeatingSystem?.ID != climateBeam.HeatingSystem?.ID)
            {
                return false;
            }
            if (CoolingSystem?.ID != climateBeam?.CoolingSystem?.ID)
            {
                return false;
            }
            if (HeatingRetSystem?.ID != climateBeam?.HeatingRetSystem?.ID)
            {
                return false;
            }
            if (CoolinRetSystem?.ID != climateBeam?.CoolinRetSystem?.ID)
            {
                return false;
            }
            return true;
        }
    }
}
