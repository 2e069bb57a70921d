namespace BelviLix.Plugins
{
    public static partial class Utils
    {
        /// <summary>
        /// Pipe system kind of a project system; NONE for duct systems. The parts name the same
        /// kind in several spellings; such names share a value.
        /// </summary>
        public enum PipeSystemType
        {
            NONE = 0,
            NotValid = NONE,
            PipeSystemTypeUndefined = NONE,
            Hydronic = 1,
            HotWater = Hydronic,
            HeatingSystemSupply = Hydronic,
            ChilledWater = 2,
            CoolingWater = ChilledWater,
            CoolingSystemSupply = ChilledWater,
            Condensate = 3,
            kWater = 4,
        }
    }
}
