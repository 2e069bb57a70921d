// Stand-in for the host's (Autodesk Revit) MEP connectors, connector managers, MEP models, curves and
// systems, with their classifications. Tests make connectors and MEP models with the constructors,
// set their instances' connectors up with the setters (Connector.CoordinateSystem, Description,
// Direction, DuctSystemType, PipeSystemType, Shape and MEPSystem), and systems with MEPCurve.MEPSystem
// and MEPSystemType.SystemClassification, all of which the host lacks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum Domain
    {
        DomainHvac,
        DomainElectrical,
        DomainPiping
    }

    public enum ConnectorProfileType
    {
        Invalid = -1,
        Round,
        Rectangular,
        Oval
    }

    [Flags]
    public enum ConnectorType
    {
        End = 1,
        Curve = 2,
        Physical = End | Curve,
        Logical = 4,
        AnyEnd = End | Logical
    }

    public enum FlowDirectionType
    {
        Bidirectional,
        In,
        Out
    }

    /// <summary>System classifications; the duct, pipe and electrical system types share their numbers.</summary>
    public enum MEPSystemClassification
    {
        UndefinedSystemClassification = 0,
        Undefined = UndefinedSystemClassification,
        SupplyAir,
        ReturnAir,
        ExhaustAir,
        OtherAir,
        SupplyHydronic,
        ReturnHydronic,
        DomesticHotWater,
        DomesticColdWater,
        Sanitary,
        Vent,
        FireProtectWet,
        FireProtectDry,
        OtherPipe,
        PowerCircuit,
        DataCircuit,
        Communication,
        Controls,
        FireAlarm,
        NurseCall,
        Security,
        Telephone
    }

    public partial class MEPConnectorInfo
    {
        internal MEPConnectorInfo() { }

        public bool IsPrimary { get; internal set; }
    }

    public partial class Connector
    {
        private readonly HashSet<Connector> refs = new HashSet<Connector>();

        /// <summary>Stand-in: a connector of the owner at the placement given by its coordinate system.</summary>
        internal Connector(Element owner, int id, Domain domain, ConnectorType connectorType, Transform coordinateSystem)
        {
            Owner = owner;
            Id = id;
            Domain = domain;
            ConnectorType = connectorType;
            CoordinateSystem = coordinateSystem;
        }

        public int Id { get; }

        public Element Owner { get; }

        public Domain Domain { get; }

        public ConnectorType ConnectorType { get; }

        public Transform CoordinateSystem { get; internal set; }

        public XYZ Origin
        {
            get => CoordinateSystem.Origin;
            set => CoordinateSystem = new Transform(CoordinateSystem) { Origin = value };
        }

        public ConnectorProfileType Shape { get; internal set; } = ConnectorProfileType.Round;

        public double Radius { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public FlowDirectionType Direction { get; internal set; }

        public double Flow { get; internal set; }

        public Mechanical.DuctSystemType DuctSystemType { get; internal set; }

        public Plumbing.PipeSystemType PipeSystemType { get; internal set; }

        public Electrical.ElectricalSystemType ElectricalSystemType { get; internal set; }

        public MEPSystem MEPSystem { get; internal set; }

        internal MEPConnectorInfo Info { get; set; } = new MEPConnectorInfo();

        public bool IsValidObject => Owner.IsValidObject;

        public bool IsConnected => refs.Count > 0;

        public ConnectorSet AllRefs => new ConnectorSet(refs);

        public MEPConnectorInfo GetMEPConnectorInfo() => Info;

        public void ConnectTo(Connector connector)
        {
            Owner.Document.EnsureModifiable();
            // Unlike the stub's changes that call RecordUndo, this link records no undo step; in
            // Revit a rolled-back transaction undoes the connection.
            refs.Add(connector);
            connector.refs.Add(this);
        }
    }

    public partial class ConnectorSet : IEnumerable
    {
        private readonly List<Connector> items;

        public ConnectorSet()
        {
            items = new List<Connector>();
        }

        internal ConnectorSet(IEnumerable<Connector> connectors)
        {
            items = connectors.ToList();
        }

        public int Size => items.Count;

        public void Insert(Connector item) => items.Add(item);

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public partial class ConnectorManager
    {
        /// <summary>Stand-in: the connectors of the owner.</summary>
        internal ConnectorManager()
        {
        }

        public ConnectorSet Connectors { get; } = new ConnectorSet();
    }

    public partial class MEPModel
    {
        /// <summary>Stand-in: the MEP part of a family instance.</summary>
        internal MEPModel()
        {
            ConnectorManager = new ConnectorManager();
        }

        public ConnectorManager ConnectorManager { get; }

        public ISet<Electrical.ElectricalSystem> ElectricalSystems { get; } = new HashSet<Electrical.ElectricalSystem>();

        public ISet<Electrical.ElectricalSystem> AssignedElectricalSystems { get; } = new HashSet<Electrical.ElectricalSystem>();
    }

    public partial class MEPCurve : HostObject
    {
        internal MEPCurve(Document document) : base(document)
        {
            ConnectorManager = new ConnectorManager();
        }

        public ConnectorManager ConnectorManager { get; }

        public MEPSystem MEPSystem { get; internal set; }
    }

    public abstract partial class MEPSystem : Element
    {
        internal MEPSystem(Document document) : base(document)
        {
        }

        public ElementSet Elements
        {
            get
            {
                var set = new ElementSet();
                foreach (var e in Document.AllElements.Where(e => ConnectorsOf(e).Any(c => c.MEPSystem == this)))
                {
                    set.Insert(e);
                }
                return set;
            }
        }

        public bool IsEmpty => Elements.IsEmpty;

        private static IEnumerable<Connector> ConnectorsOf(Element e)
        {
            var cm = (e as MEPCurve)?.ConnectorManager ?? (e as FamilyInstance)?.MEPModel?.ConnectorManager;
            return cm?.Connectors.Cast<Connector>() ?? Enumerable.Empty<Connector>();
        }
    }

    public partial class MEPSystemType : ElementType
    {
        internal MEPSystemType(Document document) : base(document)
        {
        }

        public MEPSystemClassification SystemClassification { get; internal set; }
    }

    public partial class ElementSet : IEnumerable
    {
        private readonly List<Element> items = new List<Element>();

        public bool IsEmpty => items.Count == 0;

        public bool Insert(Element element)
        {
            if (items.Contains(element)) return false;
            items.Add(element);
            return true;
        }

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
