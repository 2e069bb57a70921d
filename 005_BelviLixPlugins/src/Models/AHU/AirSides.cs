using System.Collections.Generic;
using System.Linq;

namespace BelviLix.Plugins.Models.AHU
{
    /// <summary>
    /// The air systems read from the ducts picked for a unit: supply and outside air on the supply
    /// side, extract and exhaust air on the extract side.
    /// </summary>
    public class AirSides
    {
        public AirSide SupplyAirSide { get; } = new AirSide();

        public AirSide ExtractAirSide { get; } = new AirSide();
    }

    /// <summary>
    /// One side of a unit, holding at most one system of each system type.
    /// </summary>
    public class AirSide
    {
        public List<AirSideSystem> Systems { get; } = new List<AirSideSystem>();

        public bool SystemFound(MagiDefines.EWA_SystemType systemType)
        {
            return Systems.Any(system => system.SystemType == systemType);
        }

        /// <summary>
        /// A later pick of the same system type replaces the earlier one.
        /// </summary>
        public void AddSystem(AirSideSystem system)
        {
            Systems.RemoveAll(s => s.SystemType == system.SystemType);
            Systems.Add(system);
        }

        public void ClearSystems()
        {
            Systems.Clear();
        }
    }

    /// <summary>
    /// A system's id, airflow (l/s) and pressure drop (Pa) as read from a duct.
    /// </summary>
    public class AirSideSystem
    {
        public MagiDefines.EWA_SystemType SystemType { get; set; }

        public string SystemID { get; set; }

        public double AirFlow_ls { get; set; }

        public double PressureDrop_Pa { get; set; }
    }
}
