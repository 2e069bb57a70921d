using System;

namespace BelviLix.Plugins.MagiQpd
{
    // Class IDs of the MagiQPD record classes, read by name (reflection) from QPDManager. The
    // fields are uint because the readers unbox the value as uint.

    public class cid
    {
        public const uint dSupplyType = 4477761;
        public const uint dExtractType = 4474177;
        public const uint dOutdoorType = 4476737;
        public const uint dExhaustType = 5784897;
        public const uint dSilencerType = 5462081;
        public const uint dFlowDamperType = 4474433;
        public const uint dFireDamperType = 4610113;
        public const uint CoolingBeamType = 4342595;
        public const uint hShuntStationType = 5591880;
        public const uint hZoneValveType = 5920328;
        public const uint hStopValveType = 5461576;
    }
}
