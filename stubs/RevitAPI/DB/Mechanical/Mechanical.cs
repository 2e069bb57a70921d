// Stand-in for the host's (Autodesk Revit) mechanical (duct) systems, their types and spaces. Tests
// make them with the constructors and the SystemType setter, which the host lacks.
namespace Autodesk.Revit.DB.Mechanical
{
    public enum DuctSystemType
    {
        UndefinedSystemType = (int)MEPSystemClassification.UndefinedSystemClassification,
        SupplyAir = (int)MEPSystemClassification.SupplyAir,
        ReturnAir = (int)MEPSystemClassification.ReturnAir,
        ExhaustAir = (int)MEPSystemClassification.ExhaustAir,
        OtherAir = (int)MEPSystemClassification.OtherAir
    }

    public partial class MechanicalSystem : MEPSystem
    {
        internal MechanicalSystem(Document document) : base(document)
        {
        }

        public DuctSystemType SystemType { get; internal set; }
    }

    public partial class MechanicalSystemType : MEPSystemType
    {
        internal MechanicalSystemType(Document document) : base(document)
        {
        }
    }

    public partial class Space : SpatialElement
    {
        internal Space(Document document) : base(document)
        {
        }
    }
}
