/*
 * Plain holder for one system's identifier and type with its air flow and pressure drop.
 */
namespace BelviLix.Plugins.Models
{
    public class SystemData 
    {
        public MagiDefines.EWA_SystemType SystemType { get; set; }
        public double AirFlow_ls { get; set; }
        public double PressureDrop_pa { get; set; }
        public string SystemID { get; set; }
    }
}
