/*
 * Supplies the elements currently selected in the given UI document, passed through the inherited
 * optional filter.
 */
using System.Collections.Generic;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Common;
namespace Welvidor.RevitAPI.Element.Providers
{
    public class SelectionProvider : FilteredElementProvider
    {
        public SelectionProvider(UIDocument uiDocument)
        {
            UiDocument = uiDocument;
        }

        public UIDocument UiDocument { get; private set; }

        public override IEnumerable<Autodesk.Revit.DB.Element> Elements
        {
            get
            {
                // The selection is read each time Elements is accessed, not when the provider is
                // built, so one provider follows later selection changes.
                List<Autodesk.Revit.DB.Element> selElements = UiDocument.Selection.SelectionElements(UiDocument.Document);
                return FilterElements(selElements);
            }
        }
    }
}
