/*
 * Supplies at most one element, the one with the stored id, passed through the inherited optional
 * filter.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
namespace Welvidor.RevitAPI.Element.Providers
{
    public class SingleElementProvider: FilteredElementProvider
    {
        public SingleElementProvider(Document document, ElementId elementId)
        {
            Document = document;
            ElementId = elementId;
        }

        public Document Document { get; private set; }
        public ElementId ElementId { get; private set; }

        public override IEnumerable<Autodesk.Revit.DB.Element> Elements
        {
            get
            {
                // The lookup runs when Elements is read. A missing element gives an empty sequence
                // rather than a null entry.
                var el = new List<Autodesk.Revit.DB.Element>();
                Autodesk.Revit.DB.Element e = Document.GetElement(ElementId);
                if(e != null)
                {
                    el.Add(e);
                }
                return FilterElements(el);
            }
        }
    }
}
