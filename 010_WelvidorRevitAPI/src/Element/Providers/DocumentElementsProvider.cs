/*
 * Exposes a FilteredElementCollector as an element provider, over the whole document or one view.
 * Elements materialises whatever filters were chained onto it.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
namespace Welvidor.RevitAPI.Element.Providers
{
    public class DocumentElementsProvider : FilteredElementCollector, IElementProvider
    {
        public DocumentElementsProvider(Document doc) : base(doc) { }
        public DocumentElementsProvider(Document doc, ElementId viewId) : base(doc, viewId) { }

        public IEnumerable<Autodesk.Revit.DB.Element> Elements { get { return this.ToElements(); } }
    }
}
