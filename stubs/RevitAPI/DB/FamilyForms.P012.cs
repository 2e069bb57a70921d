// Stand-in for the host's (Autodesk Revit) family modelling elements used by 012: reference planes,
// sketches and the solid forms made from them (extrusion, blend, sweep, revolution), combinations
// and arrays, model lines and texts, connector elements on faces, materials. The forms keep their
// sketches and sizes; an extrusion computes its solid (with face references), the others build none.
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

        public void Append(CurveArray item) => items.Add(item);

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
        internal ReferencePlane(Document document, XYZ bubbleEnd, XYZ freeEnd, XYZ cutVec) : base(document)
        {
            BubbleEnd = bubbleEnd;
            FreeEnd = freeEnd;
            // Direction and Normal are fixed when the plane is made; setting BubbleEnd or FreeEnd
            // later leaves them as they were here, while in Revit they follow the moved ends.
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
        internal Sketch(Document document, CurveArrArray profile, SketchPlane sketchPlane) : base(document)
        {
            Profile = profile;
            SketchPlane = sketchPlane;
        }

        public CurveArrArray Profile { get; }

        public SketchPlane SketchPlane { get; }
    }

    public abstract partial class SweepProfile
    {
    }

    public partial class CurveLoopsProfile : SweepProfile
    {
        internal CurveLoopsProfile(CurveArrArray profile) { Profile = profile; }

        public CurveArrArray Profile { get; set; }
    }

    public abstract partial class CombinableElement : Element
    {
        internal CombinableElement(Document document) : base(document) { }
    }

    public partial class CombinableElementArray : IEnumerable
    {
        private readonly List<CombinableElement> items = new List<CombinableElement>();

        public int Size => items.Count;

        public void Append(CombinableElement item) => items.Add(item);

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public partial class GeomCombination : CombinableElement
    {
        internal GeomCombination(Document document) : base(document)
        {
        }
    }

    public abstract partial class GenericForm : CombinableElement
    {
        internal GenericForm(Document document) : base(document) { }

        public bool IsSolid { get; set; } = true;

        public Category Subcategory { get; set; }
    }

    public partial class Extrusion : GenericForm
    {
        internal Extrusion(Document document, Sketch sketch, double end) : base(document)
        {
            Sketch = sketch;
            EndOffset = end;
        }

        public Sketch Sketch { get; }

        public double StartOffset { get; set; }

        public double EndOffset { get; set; }

        /// <summary>The solid of the sketch's loops between the offsets; its faces have references.</summary>
        internal override GeometryElement FormGeometry()
        {
            var normal = Sketch.SketchPlane.GetPlane().Normal;
            var loops = Sketch.Profile.Cast<CurveArray>().Select(a => CurveLoop.Create(a.Cast<Curve>().ToList())).ToList();
            var solid = SolidUtils.CreateTransformed(GeometryCreationUtilities.CreateExtrusionGeometry(loops, normal, EndOffset - StartOffset), Transform.CreateTranslation(normal * StartOffset));
            foreach (PlanarFace face in solid.Faces)
            {
                face.Reference = new Reference(this) { Face = face };
            }
            return new GeometryElement(new[] { solid });
        }
    }

    public partial class Blend : GenericForm
    {
        internal Blend(Document document, CurveArray bottom, CurveArray top, double topOffset) : base(document)
        {
            BottomProfile = new CurveArrArray();
            BottomProfile.Append(bottom);
            TopProfile = new CurveArrArray();
            TopProfile.Append(top);
            TopOffset = topOffset;
        }

        public CurveArrArray BottomProfile { get; }

        public CurveArrArray TopProfile { get; }

        public double TopOffset { get; set; }
    }

    public partial class Sweep : GenericForm
    {
        internal Sweep(Document document, Sketch pathSketch, Sketch profileSketch) : base(document)
        {
            PathSketch = pathSketch;
            ProfileSketch = profileSketch;
        }

        public Sketch PathSketch { get; }

        /// <summary>The sketch of a profile drawn from curves; null for a profile family's.</summary>
        public Sketch ProfileSketch { get; }
    }

    public partial class Revolution : GenericForm
    {
        internal Revolution(Document document, Sketch sketch, double startAngle, double endAngle) : base(document)
        {
            Sketch = sketch;
            StartAngle = startAngle;
            EndAngle = endAngle;
        }

        public Sketch Sketch { get; }

        public double StartAngle { get; set; }

        public double EndAngle { get; set; }
    }

    public enum ArrayAnchorMember { }

    public abstract partial class BaseArray : Element
    {
        private readonly List<ElementId> originals;
        private readonly List<ElementId> copies = new List<ElementId>();

        internal BaseArray(Document document, IEnumerable<ElementId> originals) : base(document)
        {
            this.originals = originals.ToList();
        }

        public ICollection<ElementId> GetOriginalMemberIds() => originals.ToList();

        /// <summary>
        /// Nothing ever fills this list in the stub, so the copied members are always empty, unlike
        /// Revit, which returns the ids of the array's copies.
        /// </summary>
        public ICollection<ElementId> GetCopiedMemberIds() => copies.ToList();
    }

    public partial class LinearArray : BaseArray
    {
        internal LinearArray(Document document, IEnumerable<ElementId> originals) : base(document, originals)
        {
        }
    }

    public partial class ModelLine : ModelCurve
    {
        internal ModelLine(Document document, Curve curve) : base(document, curve) { }
    }

    public partial class ModelArc : ModelCurve
    {
        internal ModelArc(Document document, Curve curve) : base(document, curve) { }

        /// <summary>
        /// This gives a reference to the arc element itself, not to its centre point as Revit does.
        /// </summary>
        public Reference CenterPointReference => new Reference(this);
    }

    public partial class ModelCurveArray : IEnumerable
    {
        private readonly List<ModelCurve> items = new List<ModelCurve>();

        public int Size => items.Count;

        public void Append(ModelCurve item) => items.Add(item);

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public partial class ModelTextType : ElementType
    {
        internal ModelTextType(Document document) : base(document) { }
    }

    public enum HorizontalAlign { Left, Center, Right }

    public partial class ModelText : GenericForm
    {
        internal ModelText(Document document, string text, ModelTextType type, double depth) : base(document)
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
        private Point() { }
    }

    public partial class Material : Element
    {
        internal Material(Document document, string name) : base(document)
        {
            Name = name;
        }

        public Color Color { get; set; } = new Color(127, 127, 127);

        public int Shininess { get; set; }

        public int Transparency { get; set; }

        public ElementId AppearanceAssetId { get; set; } = ElementId.InvalidElementId;

        /// <summary>
        /// The stub checks neither the name nor an open transaction; Revit throws for a material
        /// name already in use.
        /// </summary>
        public static ElementId Create(Document document, string name) => new Material(document, name).Id;
    }

    public partial class MEPCurveType : ElementType
    {
        internal MEPCurveType(Document document) : base(document) { }
    }

    /// <summary>A connector placed in a family document, on a planar face of its geometry; its size
    /// and flow direction are its parameters.</summary>
    public partial class ConnectorElement : Element
    {
        private ConnectorElement(Document document, Domain domain, ConnectorProfileType shape, Reference planarFace) : base(document)
        {
            var face = planarFace?.Face as PlanarFace ?? throw new Exceptions.ArgumentException("The reference is not a planar face.");
            if (!document.IsFamilyDocument || document.GetElement(planarFace.ElementId) == null)
            {
                throw new Exceptions.ArgumentException("The document is not a family document, or the face is not in it.");
            }
            Domain = domain;
            Shape = shape;
            // Placed at the centre of the face, facing out of it.
            var centre = face.Boundary.Aggregate(XYZ.Zero, (sum, p) => sum + p) / face.Boundary.Count;
            CoordinateSystem = new Transform(Transform.Identity) { Origin = centre, BasisX = face.XVector, BasisY = face.FaceNormal.CrossProduct(face.XVector), BasisZ = face.FaceNormal };
            var size = shape == ConnectorProfileType.Round ? new[] { BuiltInParameter.CONNECTOR_RADIUS } : new[] { BuiltInParameter.CONNECTOR_WIDTH, BuiltInParameter.CONNECTOR_HEIGHT };
            foreach (BuiltInParameter id in size)
            {
                AddParameter(id, StorageType.Double);
            }
            AddParameter(domain == Domain.DomainHvac ? BuiltInParameter.RBS_DUCT_FLOW_DIRECTION_PARAM : BuiltInParameter.RBS_PIPE_FLOW_DIRECTION_PARAM, StorageType.Integer);
        }

        public Domain Domain { get; }

        public Transform CoordinateSystem { get; internal set; }

        public XYZ Origin => CoordinateSystem.Origin;

        public ConnectorProfileType Shape { get; }

        public double Radius => get_Parameter(BuiltInParameter.CONNECTOR_RADIUS)?.AsDouble() ?? -1;

        public double Width => get_Parameter(BuiltInParameter.CONNECTOR_WIDTH)?.AsDouble() ?? -1;

        public double Height => get_Parameter(BuiltInParameter.CONNECTOR_HEIGHT)?.AsDouble() ?? -1;

        internal FlowDirectionType FlowDirection => (FlowDirectionType)(get_Parameter(BuiltInParameter.RBS_DUCT_FLOW_DIRECTION_PARAM) ?? get_Parameter(BuiltInParameter.RBS_PIPE_FLOW_DIRECTION_PARAM)).AsInteger();

        internal ConnectorElement LinkedConnector { get; private set; }

        public void SetLinkedConnectorElement(ConnectorElement otherConnector) => LinkedConnector = otherConnector;

        public static ConnectorElement CreateDuctConnector(Document document, Mechanical.DuctSystemType ductSystemType, ConnectorProfileType profileShape, Reference planarFace)
        {
            CheckModifiable(document);
            return new ConnectorElement(document, Domain.DomainHvac, profileShape, planarFace) { SystemClassification = (MEPSystemClassification)ductSystemType };
        }

        public static ConnectorElement CreatePipeConnector(Document document, Plumbing.PipeSystemType pipeSystemType, Reference planarFace)
        {
            CheckModifiable(document);
            return new ConnectorElement(document, Domain.DomainPiping, ConnectorProfileType.Round, planarFace) { SystemClassification = (MEPSystemClassification)pipeSystemType };
        }

        private static void CheckModifiable(Document document)
        {
            if (!document.IsModifiable)
            {
                throw new Exceptions.InvalidOperationException("The document has no open transaction.");
            }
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

        /// <summary>
        /// Disposing rolls nothing back here; in Revit a started sub-transaction that is not
        /// committed is rolled back when disposed.
        /// </summary>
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
        internal Pipe(Document document) : base(document) { }
    }
}
