/*
 * Provides the elements of a fixed id list from one document, passed through the inherited
 * optional filter.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
namespace Welvidor.RevitAPI.Element.Providers
{
    public class MultiElementProvider : FilteredElementProvider
    {
        public MultiElementProvider(Document document, List<ElementId> elementIds)
        {
            Document = document;
            ElementIds = elementIds;
        }
        public Document Document { get; private set; }

        public List<ElementId> ElementIds { get; private set; }

        public override IEnumerable<Autodesk.Revit.DB.Element> Elements
        {
            get
            {
                // Ids that no longer resolve to an element are dropped. The lookup is lazy and
                // reruns on every enumeration, so elements deleted later disappear from the
                // result. A null id list throws when the result is enumerated.
                IEnumerable<Autodesk.Revit.DB.Element> baseElements = ElementIds.Select(eid => Document.GetElement(eid)).Where(e => e != null);
                return FilterElements(baseElements);
            }
        }
    }
}
