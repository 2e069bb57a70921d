// Stand-in for further host (Autodesk Revit) members used by 012: curve end references and bounds,
// dimension labels, reference lines, element type changes, iterators, MEP system membership and
// pipes, face periodicity and the loop plane.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum ProfilePlaneLocation { Start }

    public abstract partial class Curve
    {
        /// <summary>A reference to the curve's start (0) or end (1) point.</summary>
        public Reference GetEndPointReference(int index)
        {
            if (index != 0 && index != 1)
            {
                throw new Exceptions.ArgumentException("The index must be 0 or 1.");
            }
            // Both indices give the whole curve's reference in this stub, whereas Revit returns a
            // separate reference for each end point.
            return Reference;
        }

        /// <summary>Bounds the curve to the parameter range.</summary>
        public void MakeBound(double startParameter, double endParameter)
        {
            start = startParameter;
            end = endParameter;
            IsBound = true;
        }
    }

    public partial class Dimension
    {
        public FamilyParameter FamilyLabel { get; set; }

        public bool IsLocked { get; set; }

        public bool AreSegmentsEqual { get; set; }
    }

    public partial class CurveElement
    {
        /// <summary>
        /// The overrideJoins flag is ignored and no open transaction is needed here, while Revit
        /// uses the flag for the curve's joins and throws outside a transaction.
        /// </summary>
        public void SetGeometryCurve(Curve curve, bool overrideJoins) => GeometryCurve = curve;
    }

    public partial class ModelCurve
    {
        public GraphicsStyle Subcategory { get; set; }

        public bool IsReferenceLine { get; private set; }

        public void ChangeToReferenceLine() => IsReferenceLine = true;
    }

    public partial class Element
    {
        public ElementId ChangeTypeId(ElementId typeId)
        {
            var old = TypeId;
            TypeId = typeId;
            Document?.RecordUndo(() => TypeId = old);
            return typeId;
        }
    }

    public partial class Category
    {
        public Material Material { get; set; }
    }

    public partial class Transaction
    {
        public string GetName() => Name;
    }

    public abstract partial class Location
    {
        /// <summary>Moves a point or curve location by the vector.</summary>
        public bool Move(XYZ translation)
        {
            switch (this)
            {
                case LocationPoint point:
                    point.Point = point.Point.Add(translation);
                    return true;
                case LocationCurve curve:
                    curve.Curve = curve.Curve.CreateTransformed(Transform.CreateTranslation(translation));
                    return true;
                default:
                    return false;
            }
        }
    }

    public partial class Connector
    {
        public FlowDirectionType AssignedFlowDirection => Direction;
    }

    public abstract partial class Face
    {
        /// <summary>Whether the face is periodic in the U (0) or V (1) direction: planar faces are not.</summary>
        public bool get_IsCyclic(int direction) => false;
    }

    public partial class FaceArray
    {
        [System.Runtime.CompilerServices.IndexerName("FaceAt")]
        public Face this[int index] => get_Item(index);
    }

    public partial class ReferenceArray
    {
        public void Clear() => items.Clear();
    }

    public partial class IntersectionResultArray
    {
        public void Clear() => items.Clear();
    }

    public partial class CurveLoop
    {
        /// <summary>The plane of a planar loop.</summary>
        public Plane GetPlane()
        {
            var points = curves.SelectMany(c => c.Tessellate()).ToList();
            var origin = points[0];
            // The plane is taken from the first point and the first later pair not in line with
            // it, and the other points are not checked against it. A loop that is not planar still
            // gets a plane here, while Revit throws for it.
            for (int i = 1; i < points.Count; i++)
            {
                for (int j = i + 1; j < points.Count; j++)
                {
                    var normal = (points[i] - origin).CrossProduct(points[j] - origin);
                    if (!normal.IsZeroLength())
                    {
                        return Plane.CreateByNormalAndOrigin(normal.Normalize(), origin);
                    }
                }
            }
            throw new Exceptions.InvalidOperationException("The loop is not planar.");
        }
    }

    public partial class FamilyTypeSet
    {
        public FamilyTypeSetIterator ForwardIterator() => new FamilyTypeSetIterator(items);
    }

    public partial class FamilyTypeSetIterator : IEnumerator
    {
        private readonly List<FamilyType> items;
        private int index = -1;

        internal FamilyTypeSetIterator(List<FamilyType> items) { this.items = items.ToList(); }

        public object Current => items[index];

        public bool MoveNext() => ++index < items.Count;

        public void Reset() => index = -1;
    }

    public partial class FilteredElementCollector
    {
        public FilteredElementIterator GetElementIterator() => new FilteredElementIterator(this.ToList());
    }

    public partial class FilteredElementIterator : IEnumerator<Element>
    {
        private readonly List<Element> items;
        private int index = -1;

        internal FilteredElementIterator(List<Element> items) { this.items = items; }

        public Element Current => items[index];

        object IEnumerator.Current => Current;

        public bool MoveNext() => ++index < items.Count;

        public void Reset() => index = -1;

        public void Dispose()
        {
        }
    }

    public static partial class ElementTransformUtils
    {
        public static ICollection<ElementId> CopyElements(Document document, ICollection<ElementId> elementsToCopy, XYZ translation)
        {
            return elementsToCopy.SelectMany(id => CopyElement(document, id, translation)).ToList();
        }
    }

    public static partial class DetailElementOrderUtils
    {
        public static void SendToBack(Document document, View view, ElementId detailElementId)
        {
            SendToBack(document, view, new List<ElementId> { detailElementId });
        }
    }
}

namespace Autodesk.Revit.DB.Mechanical
{
    public partial class MechanicalSystem
    {
        /// <summary>The equipment connector the system starts from.</summary>
        public Connector BaseEquipmentConnector { get; set; }

        /// <summary>Adds the connectors (and so their elements) to the system.</summary>
        public void Add(ConnectorSet connectors)
        {
            foreach (Connector connector in connectors)
            {
                connector.MEPSystem = this;
            }
        }
    }
}

namespace Autodesk.Revit.DB.Plumbing
{
    public partial class PipeType : MEPCurveType
    {
        internal PipeType(Document document) : base(document) { }
    }

    public partial class Pipe
    {
        public static Pipe Create(Document document, ElementId systemTypeId, ElementId pipeTypeId, ElementId levelId, XYZ startPoint, XYZ endPoint)
        {
            document.EnsureModifiable();
            // The system type argument is ignored here, whereas Revit assigns the new pipe to that
            // piping system type.
            return new Pipe(document)
            {
                TypeId = pipeTypeId,
                LevelId = levelId,
                Location = new LocationCurve(Line.CreateBound(startPoint, endPoint))
            };
        }
    }
}

namespace Autodesk.Revit.DB
{
    public partial class Connector
    {
        public string Description { get; internal set; }
    }

    public abstract partial class Face
    {
        /// <summary>Intersects the curve's tessellation with the face's plane (planar faces).</summary>
        public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
        {
            results = new IntersectionResultArray();
            var plane = this as PlanarFace;
            // Faces that are not planar are reported Disjoint here even where the curve crosses
            // them, unlike Revit, which intersects curves with faces of any kind.
            if (plane == null)
            {
                return SetComparisonResult.Disjoint;
            }
            var points = curve.Tessellate();
            for (int i = 0; i + 1 < points.Count; i++)
            {
                double a = plane.FaceNormal.DotProduct(points[i] - plane.Origin);
                double b = plane.FaceNormal.DotProduct(points[i + 1] - plane.Origin);
                if (a * b <= 0 && a != b)
                {
                    var hit = points[i] + (points[i + 1] - points[i]) * (a / (a - b));
                    var uv = Project(hit);
                    if (uv != null && uv.Distance < 1e-6)
                    {
                        results.Append(new IntersectionResult { XYZPoint = hit });
                    }
                }
            }
            return results.Size > 0 ? SetComparisonResult.Overlap : SetComparisonResult.Disjoint;
        }
    }

    public partial class AnnotationSymbolType : FamilySymbol
    {
        internal AnnotationSymbolType(Document document, Family family, string name) : base(document, family, name) { }
    }
}
