// Stand-in for the host's (Autodesk Revit) dimensions and dimension types. The stand-in keeps a
// dimension's references; it draws nothing. Tests make dimension types with the constructor
// and StyleType setter, which the host lacks.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// The host's enum has more members than this stub, such as ArcLength and SpotElevation.
    /// </summary>
    public enum DimensionStyleType
    {
        Linear,
        Angular,
        Radial,
        Diameter,
        LinearFixed
    }

    public partial class DimensionType : ElementType
    {
        internal DimensionType(Document document) : base(document)
        {
        }

        public DimensionStyleType StyleType { get; internal set; }

        public override ElementType Duplicate(string name)
        {
            var copy = new DimensionType(Document) { StyleType = StyleType };
            CopyTo(copy, name);
            return copy;
        }
    }

    public partial class Dimension : Element
    {
        /// <summary>Stand-in: a dimension in the view between the references.</summary>
        internal Dimension(Document document, View view, IEnumerable<Reference> references, DimensionType dimensionType) : base(document)
        {
            OwnerViewId = view?.Id ?? ElementId.InvalidElementId;
            DimensionType = dimensionType;
            TypeId = dimensionType?.Id ?? ElementId.InvalidElementId;
            foreach (var r in references)
            {
                References.Append(r);
            }
        }

        public DimensionType DimensionType { get; }

        public ReferenceArray References { get; } = new ReferenceArray();

        public bool AreReferencesAvailable => References.Cast<Reference>().All(r => Document.GetElement(r.ElementId) != null);

        internal override bool DependsOn(ElementId id) => base.DependsOn(id) || References.Cast<Reference>().Any(r => r.ElementId == id);
    }

    public partial class AngularDimension : Dimension
    {
        private AngularDimension(Document document, View view, IList<Reference> references, DimensionType type)
            : base(document, view, references, type)
        {
        }

        /// <summary>
        /// The arc is ignored here, though the host places the dimension line along it.
        /// </summary>
        public static AngularDimension Create(Document document, View dbView, Arc arc, IList<Reference> references, DimensionType dimensionStyle)
        {
            if (references.Count < 2)
            {
                throw new Exceptions.ArgumentException("An angular dimension needs two references.");
            }
            return new AngularDimension(document, dbView, references, dimensionStyle);
        }
    }
}
