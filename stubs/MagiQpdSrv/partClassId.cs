// Stand-in for the part class ids of the maker's product-database server MagiQpdSrv: the names that
// the callers use, numbered as the class ids of the dictionary shipped with 009 (MagiQPD.ddq).
namespace MagiQpdSrv
{
    public enum partClassId
    {
        dSupplyType = 4477761,
        dExtractType = 4474177,
        dExhaustType = 5784897,
        dOutdoorType = 4476737,
        dSilencerType = 5462081,
        dFlowDamperType = 4474433,
        dFireDamperType = 4610113,
        dClimateBeamType = 4342595,
        hShuntStationType = 5591880
    }
}
