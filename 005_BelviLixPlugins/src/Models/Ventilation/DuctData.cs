namespace BelviLix.Plugins.Models.Ventilation
{
    /// <summary>
    /// Related to start of the air devices.
    /// </summary>
    public class DuctData
    {
        /// <summary>
        /// Width if the duct in mm.
        /// </summary>
        public double Width_mm { get; set; }

        /// <summary>
        /// Height of the duct in mm.
        /// </summary>
        public double Height__mm { get; set; }

        /// <summary>
        /// Diameter of the duct in mm.
        /// </summary>
        public double Diameter_mm { get; set; }

        /// <summary>
        /// Air flow in l/s.
        /// </summary>
        public double AirFlow_ls { get; set; }

        /// <summary>
        /// List of duct sounds defined in dB.
        /// </summary>
        public string Sounds_dB { get; set; }

        /// <summary>
        /// Duct type. Check BelviLix.Plugins.Models.MagiDefines.RE_SystemDuctType.
        /// </summary>
        public int DuctType { get; set; }
    }
}
