// Stand-in for the host's (Autodesk Revit) electrical circuits.
namespace Autodesk.Revit.DB.Electrical
{
    public enum ElectricalSystemType
    {
        PowerCircuit = (int)MEPSystemClassification.PowerCircuit,
        Data = (int)MEPSystemClassification.DataCircuit,
        Communication = (int)MEPSystemClassification.Communication,
        Controls = (int)MEPSystemClassification.Controls,
        FireAlarm = (int)MEPSystemClassification.FireAlarm,
        NurseCall = (int)MEPSystemClassification.NurseCall,
        Security = (int)MEPSystemClassification.Security,
        Telephone = (int)MEPSystemClassification.Telephone
    }

    public partial class ElectricalSystem : MEPSystem
    {
        internal ElectricalSystem(Document document) : base(document)
        {
        }

        public string CircuitNumber { get; internal set; }

        public ElectricalSystemType SystemType { get; internal set; }
    }
}
