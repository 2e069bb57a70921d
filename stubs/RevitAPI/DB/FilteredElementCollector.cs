// Stand-in for the host's (Autodesk Revit) FilteredElementCollector: filters the document's elements
// in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class FilteredElementCollector : IEnumerable<Element>, IDisposable
    {
        private readonly List<ElementFilter> filters = new List<ElementFilter>();
        private readonly Func<IEnumerable<Element>> source;

        public FilteredElementCollector(Document document)
        {
            source = () => document.AllElements;
        }

        /// <summary>Elements of the view: those owned by it and the model elements that belong to no view.</summary>
        public FilteredElementCollector(Document document, ElementId viewId)
        {
            source = () => document.AllElements.Where(e => !(e is ElementType)
                && (e.OwnerViewId == viewId || e.OwnerViewId == ElementId.InvalidElementId));
        }

        public FilteredElementCollector(Document document, ICollection<ElementId> elementIds)
        {
            var ids = elementIds.ToList();
            source = () => ids.Select(document.GetElement).Where(e => e != null);
        }

        public FilteredElementCollector WherePasses(ElementFilter filter)
        {
            filters.Add(filter);
            return this;
        }

        public FilteredElementCollector OfClass(Type type) => WherePasses(new ElementClassFilter(type));

        public FilteredElementCollector OfCategory(BuiltInCategory category) => WherePasses(new ElementCategoryFilter(category));

        public FilteredElementCollector WhereElementIsElementType() => WherePasses(new ElementIsElementTypeFilter());

        public FilteredElementCollector WhereElementIsNotElementType() => WherePasses(new ElementIsElementTypeFilter(true));

        public FilteredElementCollector WhereElementIsViewIndependent() => WherePasses(new ElementOwnerViewFilter(ElementId.InvalidElementId));

        /// <summary>
        /// Revit throws when a collector with no filter applied is iterated or counted; this stub
        /// then yields every element of its source, ordered by id.
        /// </summary>
        private IEnumerable<Element> Matches() => source().Where(e => filters.All(f => f.PassesFilter(e))).OrderBy(e => e.Id.IntegerValue);

        public IList<Element> ToElements() => Matches().ToList();

        public Element FirstElement() => Matches().FirstOrDefault();

        public ElementId FirstElementId() => FirstElement()?.Id ?? ElementId.InvalidElementId;

        public int GetElementCount() => Matches().Count();

        public IEnumerator<Element> GetEnumerator() => Matches().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose()
        {
        }
    }
}
