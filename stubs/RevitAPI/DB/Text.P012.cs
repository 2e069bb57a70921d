// Stand-in for the host's (Autodesk Revit) annotation elements used by 012's 2D symbols: text notes
// and labels with their types, filled regions, detail curve arrays, sheets and plan views, and the
// element move/copy/rotate utilities.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum HorizontalTextAlignment { Left, Center, Right }

    public enum TextAlignFlags
    {
        TEF_ALIGN_TOP = 0x100, TEF_ALIGN_MIDDLE = 0x200, TEF_ALIGN_BOTTOM = 0x400,
        TEF_ALIGN_LEFT = 0x2, TEF_ALIGN_CENTER = 0x4, TEF_ALIGN_RIGHT = 0x8
    }

    public partial class TextElementType : ElementType
    {
        internal TextElementType(Document document) : base(document) { }
    }

    public partial class TextNoteType : TextElementType
    {
        internal TextNoteType(Document document) : base(document) { }

        public override ElementType Duplicate(string name)
        {
            var copy = new TextNoteType(Document);
            CopyTo(copy, name);
            return copy;
        }
    }

    public partial class TextElement : Element
    {
        internal TextElement(Document document, string text, XYZ coord) : base(document)
        {
            Text = text;
            Coord = coord;
        }

        public string Text { get; set; }

        public XYZ Coord { get; set; }

        public TextElementType Symbol => Document.GetElement(TypeId) as TextElementType;

        public double Width { get; set; }
    }

    public partial class TextNoteOptions
    {
        public TextNoteOptions() { }

        public ElementId TypeId { get; set; } = ElementId.InvalidElementId;

        public HorizontalTextAlignment HorizontalAlignment { get; set; }

        public double Rotation { get; set; }
    }

    public partial class TextNote : TextElement
    {
        private TextNote(Document document, string text, XYZ position) : base(document, text, position) { }

        public HorizontalTextAlignment HorizontalAlignment { get; set; }

        /// <summary>
        /// The options' Rotation is ignored, so the note is always created unrotated, unlike in the
        /// host.
        /// </summary>
        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, TextNoteOptions options)
        {
            document.EnsureModifiable();
            return new TextNote(document, text, position)
            {
                TypeId = options.TypeId,
                HorizontalAlignment = options.HorizontalAlignment,
                OwnerViewId = viewId
            };
        }
    }

    public partial class FilledRegionType : ElementType
    {
        internal FilledRegionType(Document document) : base(document) { }
    }

    public partial class FilledRegion : Element
    {
        private readonly IList<CurveLoop> boundaries;

        private FilledRegion(Document document, IList<CurveLoop> boundaries) : base(document)
        {
            this.boundaries = boundaries.ToList();
        }

        public bool IsMasking { get; set; }

        public IList<CurveLoop> GetBoundaries() => boundaries.ToList();

        /// <summary>
        /// Unlike TextNote.Create here and element creation in the host, no open transaction is
        /// required.
        /// </summary>
        public static FilledRegion Create(Document document, ElementId typeId, ElementId viewId, IList<CurveLoop> boundaries)
        {
            if (boundaries == null || boundaries.Count == 0 || boundaries.Any(b => b.IsOpen()))
            {
                throw new Exceptions.ArgumentException("The boundaries must be closed loops.");
            }
            return new FilledRegion(document, boundaries) { TypeId = typeId, OwnerViewId = viewId };
        }
    }

    public partial class DetailCurveArray : IEnumerable
    {
        private readonly List<DetailCurve> items = new List<DetailCurve>();

        public int Size => items.Count;

        public void Append(DetailCurve item) => items.Add(item);

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public static partial class DetailElementOrderUtils
    {
        /// <summary>
        /// Empty body: the draw order is not changed, whereas the host sends the elements behind
        /// the others in the view.
        /// </summary>
        public static void SendToBack(Document document, View view, ICollection<ElementId> detailElementIds)
        {
        }
    }

    public partial class ViewPlan : View
    {
        internal ViewPlan(Document document) : base(document, ViewType.FloorPlan) { }
    }

    public partial class ViewSheet : View
    {
        internal ViewSheet(Document document) : base(document, ViewType.DrawingSheet) { }
    }

    /// <summary>Moves, rotates and copies elements that have a point or curve location, or a text position.</summary>
    public static partial class ElementTransformUtils
    {
        public static void MoveElement(Document document, ElementId elementId, XYZ translation)
        {
            Apply(document.GetElement(elementId), Transform.CreateTranslation(translation));
        }

        public static void RotateElement(Document document, ElementId elementId, Line axis, double angle)
        {
            Apply(document.GetElement(elementId), Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin));
        }

        public static void RotateElements(Document document, ICollection<ElementId> elementIds, Line axis, double angle)
        {
            foreach (var id in elementIds)
            {
                RotateElement(document, id, axis, angle);
            }
        }

        public static ICollection<ElementId> CopyElement(Document document, ElementId elementId, XYZ translation)
        {
            var copy = CopyOf(document.GetElement(elementId));
            Apply(copy, Transform.CreateTranslation(translation));
            return new List<ElementId> { copy.Id };
        }

        private static Element CopyOf(Element element)
        {
            var document = element.Document;
            Element copy;
            switch (element)
            {
                // A copied text note comes back as a plain TextElement without its alignment or
                // owner view, and kinds not listed here throw; the host copies such elements as
                // their own kind.
                case TextElement text:
                    copy = new TextElement(document, text.Text, text.Coord) { TypeId = text.TypeId };
                    break;
                case DetailCurve detail:
                    copy = new DetailCurve(document, detail.GeometryCurve);
                    break;
                case ModelCurve model:
                    copy = new ModelCurve(document, model.GeometryCurve);
                    break;
                case FamilyInstance instance:
                    copy = new FamilyInstance(document, instance.Symbol) { Location = instance.Location };
                    break;
                default:
                    throw new Exceptions.ArgumentException("The stand-in does not copy this kind of element.");
            }
            copy.Name = element.Name;
            copy.Category = element.Category;
            return copy;
        }

        private static void Apply(Element element, Transform transform)
        {
            element.Document.EnsureModifiable();
            switch (element)
            {
                // Only the position is transformed: a rotation does not turn the text's direction,
                // as it would in the host.
                case TextElement text:
                    text.Coord = transform.OfPoint(text.Coord);
                    break;
                case CurveElement curve:
                    curve.GeometryCurve = curve.GeometryCurve.CreateTransformed(transform);
                    break;
                case ConnectorElement connector:
                    connector.CoordinateSystem = transform.Multiply(connector.CoordinateSystem);
                    break;
                default:
                    if (element.Location is LocationPoint point)
                    {
                        point.Point = transform.OfPoint(point.Point);
                        (element as FamilyInstance)?.Transformed(transform);
                    }
                    else if (element.Location is LocationCurve locationCurve)
                    {
                        locationCurve.Curve = locationCurve.Curve.CreateTransformed(transform);
                    }
                    break;
            }
        }
    }
}
