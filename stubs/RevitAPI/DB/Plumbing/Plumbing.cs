// Stand-in for the host's (Autodesk Revit) piping systems and their types. Tests make them with the
// constructors and the SystemType setter, which the host lacks.
namespace Autodesk.Revit.DB.Plumbing
{
    public enum PipeSystemType
    {
        UndefinedSystemType = (int)MEPSystemClassification.UndefinedSystemClassification,
        SupplyHydronic = (int)MEPSystemClassification.SupplyHydronic,
        ReturnHydronic = (int)MEPSystemClassification.ReturnHydronic,
        Global = 100
    }

    public partial class PipingSystem : MEPSystem
    {
        internal PipingSystem(Document document) : base(document)
        {
        }

        public PipeSystemType SystemType { get; internal set; }
    }

    public partial class PipingSystemType : MEPSystemType
    {
        internal PipingSystemType(Document document) : base(document)
        {
        }
    }
}
