// Stand-in for the host's (Autodesk Revit) MEP members that the duct, pipe and system code of the
// plug-ins reads: assigned connector values, systems gaining and losing connectors, ducts and pipes.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Connector
    {
        public double AssignedFlow { get; set; }

        public Mechanical.DuctFlowConfigurationType AssignedDuctFlowConfiguration { get; set; }
    }

    public abstract partial class MEPSystem
    {
        /// <summary>The connectors join the system; a connector already in another system moves.</summary>
        public void Add(ConnectorSet connectors)
        {
            foreach (Connector connector in connectors.Cast<Connector>().ToList())
            {
                MEPSystem old = connector.MEPSystem;
                connector.MEPSystem = this;
                Document.RecordUndo(() => connector.MEPSystem = old);
            }
        }

        public void Remove(ConnectorSet connectors)
        {
            foreach (Connector connector in connectors.Cast<Connector>().Where(c => c.MEPSystem == this).ToList())
            {
                connector.MEPSystem = null;
                Document.RecordUndo(() => connector.MEPSystem = this);
            }
        }
    }
}

namespace Autodesk.Revit.DB.Mechanical
{
    public enum DuctFlowConfigurationType
    {
        Calculated,
        Preset,
        System
    }

    public partial class Duct : MEPCurve
    {
        public Duct(Document document) : base(document)
        {
        }
    }
}

namespace Autodesk.Revit.DB.Plumbing
{
    public partial class PipingSystemType
    {
        /// <summary>The fluid temperature in internal units (kelvin).</summary>
        public double FluidTemperature { get; set; }
    }
}
