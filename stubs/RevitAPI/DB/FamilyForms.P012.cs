// Stand-in for the host's (Autodesk Revit) family modelling elements used by 012: reference planes,
// sketches and the solid forms made from them (extrusion, blend, sweep, revolution), combinations
// and arrays, model lines and texts, connector elements, materials. The forms keep their sketches
// and sizes; the stand-in builds no solid geometry from them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class CurveArrArray : IEnumerable
    {
        private readonly List<CurveArray> items = new List<CurveArray>();

        public int Size => items.Count;

        public bool IsEmpty => items.Count == 0;

        public CurveArray get_Item(int index) => items[index];

        public void Append(CurveArray item) => items.Add(item);

        public void Clear() => items.Clear();

        public CurveArrArrayIterator ForwardIterator() => new CurveArrArrayIterator(items);

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public partial class CurveArrArrayIterator : IEnumerator
    {
        private readonly List<CurveArray> items;
        private int index = -1;

        internal CurveArrArrayIterator(List<CurveArray> items) { this.items = items; }

        public object Current => items[index];

        public bool MoveNext() => ++index < items.Count;

        public void Reset() => index = -1;
    }

    public partial class ReferencePlane : Element
    {
        public ReferencePlane(Document document, XYZ bubbleEnd, XYZ freeEnd, XYZ cutVec) : base(document)
        {
            BubbleEnd = bubbleEnd;
            FreeEnd = freeEnd;
            Direction = (freeEnd - bubbleEnd).Normalize();
            Normal = Direction.CrossProduct(cutVec).Normalize();
        }

        public XYZ BubbleEnd { get; set; }

        public XYZ FreeEnd { get; set; }

        public XYZ Direction { get; }

        public XYZ Normal { get; }

        public Plane GetPlane() => Plane.CreateByNormalAndOrigin(Normal, BubbleEnd);

        public Reference GetReference() => new Reference(this);
    }

    public partial class Sketch : Element
    {
        public Sketch(Document document, CurveArrArray profile, SketchPlane sketchPlane) : base(document)
        {
            Profile = profile;
            SketchPlane = sketchPlane;
        }

        public CurveArrArray Profile { get; }

        public SketchPlane SketchPlane { get; }
    }

    public partial class SweepProfile
    {
        public SweepProfile(CurveArrArray profile) { Curves = profile; }

        public CurveArrArray Curves { get; }
    }

    public abstract partial class CombinableElement : Element
    {
        protected CombinableElement(Document document) : base(document) { }
    }

    public partial class CombinableElementArray : IEnumerable
    {
        private readonly List<CombinableElement> items = new List<CombinableElement>();

        public int Size => items.Count;

        public bool IsEmpty => items.Count == 0;

        public void Append(CombinableElement item) => items.Add(item);

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public partial class GeomCombination : CombinableElement
    {
        internal GeomCombination(Document document, IEnumerable<ElementId> members) : base(document)
        {
            MemberIds = members.ToList();
        }

        public IList<ElementId> MemberIds { get; }
    }

    public abstract partial class GenericForm : CombinableElement
    {
        protected GenericForm(Document document) : base(document) { }

        public bool IsSolid { get; set; } = true;

        public Category Subcategory { get; set; }

        public bool Visible { get; set; } = true;
    }

    public partial class Extrusion : GenericForm
    {
        public Extrusion(Document document, Sketch sketch, double end) : base(document)
        {
            Sketch = sketch;
            EndOffset = end;
        }

        public Sketch Sketch { get; }

        public double StartOffset { get; set; }

        public double EndOffset { get; set; }
    }

    public partial class Blend : GenericForm
    {
        public Blend(Document document, CurveArray bottom, CurveArray top, SketchPlane plane, double topOffset) : base(document)
        {
            BottomProfile = new CurveArrArray();
            BottomProfile.Append(bottom);
            TopProfile = new CurveArrArray();
            TopProfile.Append(top);
            BottomSketch = plane;
            TopOffset = topOffset;
        }

        public CurveArrArray BottomProfile { get; }

        public CurveArrArray TopProfile { get; }

        public SketchPlane BottomSketch { get; }

        public double TopOffset { get; set; }

        public double BottomOffset { get; set; }
    }

    public partial class Sweep : GenericForm
    {
        public Sweep(Document document, Sketch pathSketch, SweepProfile profile) : base(document)
        {
            PathSketch = pathSketch;
            ProfileSketch = profile;
        }

        public Sketch PathSketch { get; }

        public SweepProfile ProfileSketch { get; }
    }

    public partial class Revolution : GenericForm
    {
        public Revolution(Document document, Sketch sketch, Line axis, double startAngle, double endAngle) : base(document)
        {
            Sketch = sketch;
            Axis = axis;
            StartAngle = startAngle;
            EndAngle = endAngle;
        }

        public Sketch Sketch { get; }

        public Line Axis { get; }

        public double StartAngle { get; set; }

        public double EndAngle { get; set; }
    }

    public enum ArrayAnchorMember { Second, Last }

    public abstract partial class BaseArray : Element
    {
        private readonly List<ElementId> originals;
        private readonly List<ElementId> copies = new List<ElementId>();

        protected BaseArray(Document document, IEnumerable<ElementId> originals) : base(document)
        {
            this.originals = originals.ToList();
        }

        public int NumMembers { get; set; }

        public ICollection<ElementId> GetOriginalMemberIds() => originals.ToList();

        public ICollection<ElementId> GetCopiedMemberIds() => copies.ToList();
    }

    public partial class LinearArray : BaseArray
    {
        public LinearArray(Document document, IEnumerable<ElementId> originals, int count) : base(document, originals)
        {
            NumMembers = count;
        }
    }

    public partial class ModelLine : ModelCurve
    {
        public ModelLine(Document document, Curve curve) : base(document, curve) { }
    }

    public partial class ModelArc : ModelCurve
    {
        public ModelArc(Document document, Curve curve) : base(document, curve) { }

        public Reference CenterPointReference => new Reference(this);
    }

    public partial class ModelCurveArray : IEnumerable
    {
        private readonly List<ModelCurve> items = new List<ModelCurve>();

        public int Size => items.Count;

        public bool IsEmpty => items.Count == 0;

        public void Append(ModelCurve item) => items.Add(item);

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public partial class ModelTextType : ElementType
    {
        public ModelTextType(Document document) : base(document) { }
    }

    public enum HorizontalAlign { Left, Center, Right }

    public partial class ModelText : GenericForm
    {
        public ModelText(Document document, string text, ModelTextType type, double depth) : base(document)
        {
            Text = text;
            Depth = depth;
            TypeId = type != null ? type.Id : ElementId.InvalidElementId;
        }

        public string Text { get; set; }

        public double Depth { get; set; }

        public HorizontalAlign HorizontalAlign { get; set; }
    }

    public partial class Point : GeometryObject
    {
        private Point(XYZ coord) { Coord = coord; }

        public XYZ Coord { get; }

        public static Point Create(XYZ coord) => new Point(coord);
    }

    public partial class Material : Element
    {
        public Material(Document document, string name) : base(document)
        {
            Name = name;
        }

        public Color Color { get; set; } = new Color(127, 127, 127);

        public int Shininess { get; set; }

        public int Transparency { get; set; }

        public ElementId AppearanceAssetId { get; set; } = ElementId.InvalidElementId;

        public static ElementId Create(Document document, string name) => new Material(document, name).Id;
    }

    public partial class MEPCurveType : ElementType
    {
        public MEPCurveType(Document document) : base(document) { }
    }

    public enum ConnectorProfileShape { Round, Rectangular, Oval }

    /// <summary>A connector placed in a family document.</summary>
    public partial class ConnectorElement : Element
    {
        public ConnectorElement(Document document, Domain domain, Transform coordinateSystem) : base(document)
        {
            Domain = domain;
            CoordinateSystem = coordinateSystem;
        }

        public Domain Domain { get; }

        public Transform CoordinateSystem { get; set; }

        public XYZ Origin => CoordinateSystem.Origin;

        public ConnectorProfileType Shape { get; set; }

        public double Radius { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public ConnectorElement LinkedConnector { get; private set; }

        public void SetLinkedConnectorElement(ConnectorElement otherConnector) => LinkedConnector = otherConnector;

        public static ConnectorElement CreateDuctConnector(Document document, Mechanical.DuctSystemType ductSystemType, ConnectorProfileType profileShape, Transform coordinateSystem)
        {
            return new ConnectorElement(document, Domain.DomainHvac, coordinateSystem) { Shape = profileShape, SystemClassification = (MEPSystemClassification)ductSystemType };
        }

        public static ConnectorElement CreatePipeConnector(Document document, Plumbing.PipeSystemType pipeSystemType, Transform coordinateSystem)
        {
            return new ConnectorElement(document, Domain.DomainPiping, coordinateSystem) { Shape = ConnectorProfileType.Round, SystemClassification = (MEPSystemClassification)pipeSystemType };
        }
    }

    public partial class SubTransaction : IDisposable
    {
        private readonly Document document;
        private TransactionStatus status = TransactionStatus.Uninitialized;

        public SubTransaction(Document document) { this.document = document; }

        public TransactionStatus Start()
        {
            if (!document.IsModifiable)
            {
                throw new Exceptions.InvalidOperationException("The document has no open transaction.");
            }
            return status = TransactionStatus.Started;
        }

        public TransactionStatus Commit() => status = TransactionStatus.Committed;

        public TransactionStatus RollBack() => status = TransactionStatus.RolledBack;

        public TransactionStatus GetStatus() => status;

        public void Dispose()
        {
        }
    }
}

namespace Autodesk.Revit.DB.Plumbing
{
    public partial class Pipe : MEPCurve
    {
        /// <summary>Stand-in: tests make pipes with it (the host makes them with Pipe.Create).</summary>
        public Pipe(Document document) : base(document) { }
    }
}
