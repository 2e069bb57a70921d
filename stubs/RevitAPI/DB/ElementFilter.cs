// Stand-in for the host's (Autodesk Revit) element filters: each tests one element in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB
{
    public abstract partial class ElementFilter
    {
        internal ElementFilter(bool inverted)
        {
            Inverted = inverted;
        }

        public bool Inverted { get; }

        public bool PassesFilter(Element element) => Test(element) != Inverted;

        internal abstract bool Test(Element element);
    }

    internal class ElementPredicateFilter : ElementFilter
    {
        private readonly Func<Element, bool> predicate;

        public ElementPredicateFilter(Func<Element, bool> predicate) : base(false)
        {
            this.predicate = predicate;
        }

        internal override bool Test(Element element) => predicate(element);
    }

    public partial class ElementCategoryFilter : ElementFilter
    {
        private readonly ElementId categoryId;

        public ElementCategoryFilter(BuiltInCategory category) : this(new ElementId(category), false) { }

        public ElementCategoryFilter(ElementId categoryId) : this(categoryId, false) { }

        public ElementCategoryFilter(ElementId categoryId, bool inverted) : base(inverted)
        {
            this.categoryId = categoryId;
        }

        internal override bool Test(Element element) => element.Category != null && element.Category.Id == categoryId;
    }

    public partial class ElementMulticategoryFilter : ElementFilter
    {
        private readonly HashSet<int> categories;

        public ElementMulticategoryFilter(ICollection<BuiltInCategory> categories) : this(categories, false) { }

        public ElementMulticategoryFilter(ICollection<BuiltInCategory> categories, bool inverted) : base(inverted)
        {
            this.categories = new HashSet<int>(categories.Select(c => (int)c));
        }

        internal override bool Test(Element element) => element.Category != null && categories.Contains(element.Category.Id.IntegerValue);
    }

    public partial class ElementClassFilter : ElementFilter
    {
        private readonly Type type;

        public ElementClassFilter(Type type) : this(type, false) { }

        public ElementClassFilter(Type type, bool inverted) : base(inverted)
        {
            this.type = type;
        }

        internal override bool Test(Element element) => type.IsInstanceOfType(element);
    }

    public partial class ElementIsElementTypeFilter : ElementFilter
    {
        public ElementIsElementTypeFilter() : base(false) { }

        public ElementIsElementTypeFilter(bool inverted) : base(inverted) { }

        internal override bool Test(Element element) => element is ElementType;
    }

    public partial class ElementOwnerViewFilter : ElementFilter
    {
        private readonly ElementId viewId;

        public ElementOwnerViewFilter(ElementId viewId) : this(viewId, false) { }

        public ElementOwnerViewFilter(ElementId viewId, bool inverted) : base(inverted)
        {
            this.viewId = viewId;
        }

        internal override bool Test(Element element) => element.OwnerViewId == viewId;
    }

    public partial class LogicalAndFilter : ElementFilter
    {
        private readonly List<ElementFilter> filters;

        public LogicalAndFilter(ElementFilter filter1, ElementFilter filter2) : this(new List<ElementFilter> { filter1, filter2 }) { }

        public LogicalAndFilter(IList<ElementFilter> filters) : base(false)
        {
            this.filters = filters.ToList();
        }

        internal override bool Test(Element element) => filters.All(f => f.PassesFilter(element));
    }

    public partial class LogicalOrFilter : ElementFilter
    {
        private readonly List<ElementFilter> filters;

        public LogicalOrFilter(ElementFilter filter1, ElementFilter filter2) : this(new List<ElementFilter> { filter1, filter2 }) { }

        public LogicalOrFilter(IList<ElementFilter> filters) : base(false)
        {
            this.filters = filters.ToList();
        }

        internal override bool Test(Element element) => filters.Any(f => f.PassesFilter(element));
    }

    public partial class BoundingBoxIntersectsFilter : ElementFilter
    {
        private readonly Outline outline;

        public BoundingBoxIntersectsFilter(Outline outline) : this(outline, false) { }

        public BoundingBoxIntersectsFilter(Outline outline, bool inverted) : base(inverted)
        {
            this.outline = outline;
        }

        internal override bool Test(Element element)
        {
            var box = element.get_BoundingBox(null);
            return box != null && outline.Intersects(new Outline(box.Min, box.Max), 0);
        }
    }

    public partial class BoundingBoxContainsPointFilter : ElementFilter
    {
        private readonly XYZ point;

        public BoundingBoxContainsPointFilter(XYZ point) : this(point, false) { }

        public BoundingBoxContainsPointFilter(XYZ point, bool inverted) : base(inverted)
        {
            this.point = point;
        }

        internal override bool Test(Element element)
        {
            var box = element.get_BoundingBox(null);
            return box != null && new Outline(box.Min, box.Max).Contains(point, 0);
        }
    }

    /// <summary>The stand-in has no solid modeller: it tests the element's bounding box against the solid.</summary>
    public partial class ElementIntersectsSolidFilter : ElementFilter
    {
        private readonly Solid solid;

        public ElementIntersectsSolidFilter(Solid solid) : this(solid, false) { }

        public ElementIntersectsSolidFilter(Solid solid, bool inverted) : base(inverted)
        {
            this.solid = solid;
        }

        // The box meets the solid when a vertex of the solid lies in the box or an edge of the box
        // runs through the solid.
        internal override bool Test(Element element)
        {
            var box = element.get_BoundingBox(null);
            if (box == null)
            {
                return false;
            }
            var outline = new Outline(box.Min, box.Max);
            if (solid.Vertices.Any(v => outline.Contains(v, 1e-9)))
            {
                return true;
            }
            var corners = new List<XYZ>();
            for (int i = 0; i < 8; i++)
            {
                corners.Add(new XYZ((i & 1) == 0 ? box.Min.X : box.Max.X, (i & 2) == 0 ? box.Min.Y : box.Max.Y, (i & 4) == 0 ? box.Min.Z : box.Max.Z));
            }
            var options = new SolidCurveIntersectionOptions();
            for (int i = 0; i < 8; i++)
            {
                for (int bit = 1; bit < 8; bit <<= 1)
                {
                    int j = i | bit;
                    if (j != i && corners[i].DistanceTo(corners[j]) > 1e-6
                        && solid.IntersectWithCurve(Line.CreateBound(corners[i], corners[j]), options).SegmentCount > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    public partial class FamilySymbolFilter : ElementFilter
    {
        private readonly ElementId familyId;

        public FamilySymbolFilter(ElementId familyId) : base(false)
        {
            this.familyId = familyId;
        }

        internal override bool Test(Element element) => element is FamilySymbol s && s.Family?.Id == familyId;
    }

    public partial class FamilyInstanceFilter : ElementFilter
    {
        private readonly ElementId symbolId;

        public FamilyInstanceFilter(Document document, ElementId familySymbolId) : base(false)
        {
            symbolId = familySymbolId;
        }

        internal override bool Test(Element element) => element is FamilyInstance i && i.GetTypeId() == symbolId;
    }

    public partial class ElementParameterFilter : ElementFilter
    {
        private readonly List<FilterRule> rules;

        public ElementParameterFilter(FilterRule rule) : this(rule, false) { }

        public ElementParameterFilter(FilterRule rule, bool inverted) : this(new List<FilterRule> { rule }, inverted) { }

        public ElementParameterFilter(IList<FilterRule> rules, bool inverted) : base(inverted)
        {
            this.rules = rules.ToList();
        }

        internal override bool Test(Element element) => rules.All(r => r.ElementPasses(element));
    }

    public abstract partial class FilterRule
    {
        internal abstract bool ElementPasses(Element element);
    }

    public partial class FilterElementIdRule : FilterRule
    {
        private readonly ElementId parameterId;
        private readonly ElementId value;

        internal FilterElementIdRule(ElementId parameterId, ElementId value)
        {
            this.parameterId = parameterId;
            this.value = value;
        }

        internal override bool ElementPasses(Element element)
        {
            var p = element.get_Parameter((BuiltInParameter)parameterId.IntegerValue);
            return p != null && p.StorageType == StorageType.ElementId && p.AsElementId() == value;
        }
    }

    public static partial class ParameterFilterRuleFactory
    {
        public static FilterRule CreateEqualsRule(ElementId parameter, ElementId value) => new FilterElementIdRule(parameter, value);
    }
}
