// Stand-in for the host's (Autodesk Revit) MEP members that the duct, pipe and system code of the
// plug-ins reads: assigned connector values, systems gaining and losing connectors, ducts and pipes,
// a loaded family's connector elements and type identity data, and the connectors a placed instance
// takes from them and keeps as it is moved or turned, and lets go when deleted. Tests make ducts with
// the Duct constructor, which the host lacks.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Connector
    {
        public double AssignedFlow { get; set; }

        public Mechanical.DuctFlowConfigurationType AssignedDuctFlowConfiguration { get; set; }

        /// <summary>The element is deleted: the connectors joined to its connectors let them go (again joined on undo).</summary>
        internal static void Release(Element element)
        {
            ConnectorManager manager = (element as FamilyInstance)?.MEPModel.ConnectorManager ?? (element as MEPCurve)?.ConnectorManager;
            foreach (Connector connector in manager?.Connectors.Cast<Connector>() ?? Enumerable.Empty<Connector>())
            {
                foreach (Connector other in connector.refs.ToList())
                {
                    other.refs.Remove(connector);
                    element.Document.RecordUndo(() => other.refs.Add(connector));
                }
            }
        }
    }

    public partial class Family
    {
        /// <summary>The connector elements of the family document it was loaded from.</summary>
        internal List<ConnectorElement> ConnectorElements { get; set; } = new List<ConnectorElement>();

        /// <summary>Loaded from the family document: it keeps its connector elements; its types get the identity data every type has.</summary>
        internal void LoadedFrom(Document familyDocument)
        {
            ConnectorElements = familyDocument.AllElements.OfType<ConnectorElement>().ToList();
            foreach (FamilySymbol symbol in Symbols.Where(s => s.get_Parameter(BuiltInParameter.ALL_MODEL_MODEL) == null))
            {
                foreach (BuiltInParameter id in new[] { BuiltInParameter.ALL_MODEL_MODEL, BuiltInParameter.ALL_MODEL_DESCRIPTION, BuiltInParameter.ALL_MODEL_MANUFACTURER, BuiltInParameter.ALL_MODEL_URL })
                {
                    symbol.AddParameter(id, StorageType.String);
                }
            }
        }
    }

    public partial class FamilyInstance
    {
        /// <summary>Moved or turned: its orientation and its connectors go with it.</summary>
        internal void Transformed(Transform transform)
        {
            HandOrientation = transform.OfVector(HandOrientation);
            FacingOrientation = transform.OfVector(FacingOrientation);
            foreach (Connector connector in MEPModel.ConnectorManager.Connectors)
            {
                connector.CoordinateSystem = transform.Multiply(connector.CoordinateSystem);
            }
        }

        /// <summary>An instance of a family with connector elements gets their connectors, placed by the instance.</summary>
        internal void PlaceConnectors()
        {
            List<ConnectorElement> elements = Symbol.Family?.ConnectorElements;
            if (elements == null || elements.Count == 0)
            {
                return;
            }
            MEPModel = new MEPModel();
            ConnectorSet connectors = MEPModel.ConnectorManager.Connectors;
            foreach (ConnectorElement e in elements)
            {
                connectors.Insert(new Connector(this, connectors.Size, e.Domain, ConnectorType.End, GetTransform().Multiply(e.CoordinateSystem))
                {
                    Shape = e.Shape, Radius = e.Radius, Width = e.Width, Height = e.Height, Direction = e.FlowDirection,
                    DuctSystemType = e.Domain == Domain.DomainHvac ? (Mechanical.DuctSystemType)e.SystemClassification : Mechanical.DuctSystemType.UndefinedSystemType,
                    PipeSystemType = e.Domain == Domain.DomainPiping ? (Plumbing.PipeSystemType)e.SystemClassification : Plumbing.PipeSystemType.UndefinedSystemType
                });
            }
        }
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
        Preset
    }

    public partial class Duct : MEPCurve
    {
        internal Duct(Document document) : base(document)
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
