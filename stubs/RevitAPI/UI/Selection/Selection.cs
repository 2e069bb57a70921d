// Stand-in for the host's (Autodesk Revit) selection: the selected element ids of the document.
// Picking needs a user; with none the stand-in answers as when the user cancels.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    [Flags]
    public enum ObjectSnapTypes
    {
        Endpoints = 1
    }

    public partial class Selection
    {
        private readonly Document document;
        private List<ElementId> ids = new List<ElementId>();

        internal Selection(Document document)
        {
            this.document = document;
        }

        public ICollection<ElementId> GetElementIds() => ids.Where(id => document.GetElement(id) != null).ToList();

        public void SetElementIds(ICollection<ElementId> elementIds) => ids = elementIds.Distinct().ToList();

        public XYZ PickPoint(ObjectSnapTypes snapSettings) => PickPoint(snapSettings, string.Empty);

        public XYZ PickPoint(ObjectSnapTypes snapSettings, string statusPrompt)
        {
            throw new Exceptions.OperationCanceledException("No user is there to pick a point.");
        }
    }
}
