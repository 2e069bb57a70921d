// Stand-in for the part class ids of the maker's product-database server MagiQpdSrv: the names that
// the callers use; the numbers are this stand-in's own (0 means no class).
namespace MagiQpdSrv
{
    public enum partClassId
    {
        dSupplyType = 1,
        dExtractType,
        dExhaustType,
        dOutdoorType,
        dSilencerType,
        dFlowDamperType,
        dFireDamperType,
        dClimateBeamType,
        hShuntStationType
    }
}
