/*
 * Checks placing and picking family instances through the UI document. CInstanceCreator places one
 * instance per queued click, CDynModelUpdater collects only the additions that its trigger lets
 * through, and CSelection skips picks outside its category filter. project builds the common
 * setup: a floor plan as the active view, one symbol of a mechanical equipment family and one of a
 * duct accessory family. It returns a UIDocument over that document. Each test queues clicks or
 * picks before the call that consumes them.
 */
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Welvidor.RevitCommonUtils;
using Xunit;

namespace Security.Tests.P012
{
    [Collection("P012")]
    public class PlacementTests
    {
        private static UIDocument project(out FamilySymbol unit, out FamilySymbol damper)
        {
            var doc = new Document(new Application(), "Project");
            (unit, damper) = P010.Model.Change(doc, () =>
            {
                doc.ActiveView = new View(doc, ViewType.FloorPlan);
                var units = new Family(doc, "Unit") { FamilyCategory = doc.Settings.Categories[BuiltInCategory.OST_MechanicalEquipment] };
                var dampers = new Family(doc, "Damper") { FamilyCategory = doc.Settings.Categories[BuiltInCategory.OST_DuctAccessory] };
                return (new FamilySymbol(doc, units, "U1"), new FamilySymbol(doc, dampers, "D1"));
            });
            return new UIDocument(doc);
        }

        [Fact]
        public void EveryClickPlacesAnInstanceThatIsReturned()
        {
            var uiDoc = project(out var unit, out _);
            uiDoc.PlacementClicks.Enqueue(new XYZ(1, 2, 0));
            uiDoc.PlacementClicks.Enqueue(new XYZ(5, 2, 0));

            // Two queued clicks give two instances, returned in click order at X 1 and 5, both of
            // the unit symbol.
            var placed = new CInstanceCreator(uiDoc.Document.Application, uiDoc, unit).placeInstances(false);

            Assert.Equal(new[] { 1.0, 5.0 }, placed.Select(e => ((LocationPoint)e.Location).Point.X));
            Assert.All(placed, e => Assert.Same(unit, ((FamilyInstance)e).Symbol));
            // After placing, placeInstances leaves no updater registered under this id.
            Assert.False(UpdaterRegistry.IsUpdaterRegistered(new UpdaterId(uiDoc.Document.Application.ActiveAddInId, new System.Guid("FBFED6B2-4D09-45D4-97C1-D1B4EB623EAF"))));
        }

        [Fact]
        public void UpdaterCollectsOnlyAdditionsItsTriggerPasses()
        {
            var uiDoc = project(out var unit, out var damper);
            var updater = new CDynModelUpdater(new UpdaterId(new AddInId(System.Guid.NewGuid()), System.Guid.NewGuid()), false);
            UpdaterRegistry.RegisterUpdater(updater);
            // The trigger passes only added duct accessories, so the unit placed first is not
            // collected.
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), new ElementCategoryFilter(BuiltInCategory.OST_DuctAccessory), Element.GetChangeTypeElementAddition());
            try
            {
                uiDoc.PlacementClicks.Enqueue(XYZ.Zero);
                // With one click queued, the prompt places at that point and then throws
                // OperationCanceledException when the queue is empty, which the test expects.
                Assert.Throws<Autodesk.Revit.Exceptions.OperationCanceledException>(() => uiDoc.PromptForFamilyInstancePlacement(unit));
                uiDoc.PlacementClicks.Enqueue(XYZ.BasisX);
                Assert.Throws<Autodesk.Revit.Exceptions.OperationCanceledException>(() => uiDoc.PromptForFamilyInstancePlacement(damper));
            }
            finally
            {
                // UpdaterRegistry is static, so the updater is unregistered in finally even when
                // an assertion fails, keeping it out of other tests.
                UpdaterRegistry.UnregisterUpdater(updater.GetUpdaterId());
            }
            Assert.Same(damper, ((FamilyInstance)updater.elementList().Single()).Symbol);
        }

        [Fact]
        public void PickSkipsElementsOutsideTheFilterAndSelectsThePickedOne()
        {
            var uiDoc = project(out var unit, out var damper);
            var t = new Transaction(uiDoc.Document, "place");
            t.Start();
            unit.Activate();
            damper.Activate();
            var d = uiDoc.Document.Create.NewFamilyInstance(XYZ.Zero, damper, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
            var u = uiDoc.Document.Create.NewFamilyInstance(XYZ.BasisX, unit, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
            t.Commit();
            // The damper is picked first; it fails the mechanical equipment filter and is skipped,
            // so the unit, picked next, is returned and becomes the selection.
            uiDoc.Selection.PickClicks.Enqueue(d.Id);
            uiDoc.Selection.PickClicks.Enqueue(u.Id);

            var selection = new CSelection(uiDoc);
            selection.addFilter(BuiltInCategory.OST_MechanicalEquipment);

            Assert.Same(u, selection.selectElement("Pick a unit"));
            Assert.Equal(new[] { u.Id }, uiDoc.Selection.GetElementIds());
            // With no picks left, selectElement returns null.
            Assert.Null(selection.selectElement("Pick a unit"));
        }
    }
}
