/*
 * Builds a selection on a new model's UI document from both symbols, one added by element and one
 * by id, and checks that adding A again does not count it twice. It then removes A by id and reads
 * B back as the only element. A point pick with no user reports no point and leaves the position
 * null.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Welvidor.RevitAPI.Common;
using Xunit;

namespace Security.Tests.P010
{
    public class SelectionTests
    {
        [Fact]
        public void AddsRemovesAndReadsTheSelection()
        {
            var m = new Model();
            var sel = new UIDocument(m.Doc).Selection;
            sel.SetSelection(m.A);
            sel.AddToSelection(m.B.Id);
            sel.AddToSelection(m.A);

            Assert.Equal(2, sel.Count());
            sel.RemoveFromSelection(new[] { m.A.Id });
            Assert.False(sel.SelectionContains(m.A));
            Assert.Equal(new[] { m.B }, sel.SelectionElements(m.Doc));
            // Without a user the pick is cancelled, which the helper reports as no point.
            Assert.False(sel.TryPickPoint(ObjectSnapTypes.Endpoints, out var pos));
            Assert.Null(pos);
        }
    }
}
