// Stand-in for the host's (Autodesk Revit) interactive placement and picking. There is no user: the
// stand-in takes the user's clicks from queues a caller fills (points to place an instance at,
// elements to pick); an empty queue answers as when the user presses Esc. Tests fill the queues
// (PlacementClicks, Selection.PickClicks), which the host lacks.
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public partial class UIDocument
    {
        /// <summary>The points the user clicks to place family instances, in order.</summary>
        internal Queue<XYZ> PlacementClicks { get; } = new Queue<XYZ>();

        /// <summary>Places one instance of the symbol per queued click, each in its own transaction, then ends as on Esc.</summary>
        public void PromptForFamilyInstancePlacement(FamilySymbol familySymbol)
        {
            while (PlacementClicks.Count > 0)
            {
                var point = PlacementClicks.Dequeue();
                using (var transaction = new Transaction(Document, "Place instance"))
                {
                    transaction.Start();
                    if (!familySymbol.IsActive)
                    {
                        familySymbol.Activate();
                    }
                    var instance = Document.Create.NewFamilyInstance(point, familySymbol, Document.ActiveView?.GenLevel, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                    transaction.Commit();
                }
            }
            throw new Exceptions.OperationCanceledException("The user ended the placement.");
        }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    public partial class Selection
    {
        /// <summary>The elements the user clicks when asked to pick one, in order.</summary>
        internal Queue<ElementId> PickClicks { get; } = new Queue<ElementId>();

        /// <summary>The first queued element the filter allows; the others clicked before it are refused.</summary>
        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            while (PickClicks.Count > 0)
            {
                var element = document.GetElement(PickClicks.Dequeue());
                if (element != null && (selectionFilter == null || selectionFilter.AllowElement(element)))
                {
                    return new Reference(element);
                }
            }
            throw new Exceptions.OperationCanceledException("The user cancelled the pick.");
        }
    }
}
