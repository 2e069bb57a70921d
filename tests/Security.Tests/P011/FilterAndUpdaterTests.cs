/*
 * Checks the selection filters, a dynamic model updater and the polygon room picker against
 * elements built with Host. Each test builds its own Host, so no model is shared between tests.
 * Filters are judged one element at a time through AllowElement. The updater is judged by the
 * instances it gathers between Register and UnRegister, and the room picker by a callback that
 * fires only after its posted command and idle events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Space = Autodesk.Revit.DB.Mechanical.Space;
using BelviLix.Plugins.Models.Spaces;
using BelviLix.Plugins.Revit;
using BelviLix.Plugins.Revit.Filters;
using BelviLix.Plugins.Revit.Spaces;
using Xunit;

namespace Security.Tests.P011
{
    public class FilterAndUpdaterTests
    {
        [Fact]
        public void SelectionFiltersAcceptOnlyTheirElements()
        {
            var h = new Host();
            var duct = h.Duct(h.Air(DuctSystemType.SupplyAir, "SA"), 100, 100);
            // Both fittings are in the duct fitting category and differ only in the part type
            // stored on their family. For the filter to accept the elbow but reject the tee, it
            // has to tell them apart by that value.
            var elbow = h.Instance(h.Symbol(BuiltInCategory.OST_DuctFitting, (int)PartType.Elbow), XYZ.Zero);
            var tee = h.Instance(h.Symbol(BuiltInCategory.OST_DuctFitting, (int)PartType.Tee), XYZ.Zero);
            // The terminal is neither a duct nor a fitting and checks that another category is
            // rejected.
            var device = h.Instance(h.Symbol(BuiltInCategory.OST_DuctTerminal), XYZ.Zero);

            var ducts = new DuctFilter();
            Assert.True(ducts.AllowElement(duct));
            Assert.True(ducts.AllowElement(elbow));
            Assert.False(ducts.AllowElement(tee));
            Assert.False(ducts.AllowElement(device));

            // Builds a space whose single boundary loop is made of the given curves, created
            // inside Change so the new element is made in a transaction.
            Space Room(params Curve[] outline)
            {
                var space = h.Change(() => new Space(h.Doc) { Category = h.Cat(BuiltInCategory.OST_MEPSpaces) });
                space.Boundary.Add(outline.Select(c => new BoundarySegment(c)).ToList());
                return space;
            }
            // a, b and c form a right triangle with legs 4 and 3, so the first room's outline is
            // closed and made of straight lines only.
            XYZ a = XYZ.Zero, b = new XYZ(4, 0, 0), c = new XYZ(4, 3, 0);
            var spaces = new SpaceFilter();
            Assert.True(spaces.AllowElement(Room(Line.CreateBound(a, b), Line.CreateBound(b, c), Line.CreateBound(c, a))));
            // This loop closes the line from a to b with an arc from b back to a through (2, 2,
            // 0), and the test expects a curved edge to make the space unacceptable.
            Assert.False(spaces.AllowElement(Room(Line.CreateBound(a, b), Arc.Create(b, a, new XYZ(2, 2, 0)))));

            var pipes = new PipeFilter(PipeSystemType.SupplyHydronic);
            // Each pipe gets a fresh piping system named after its type at 50 degrees Celsius, so
            // the two pipes differ only in system type.
            Pipe Pipe(PipeSystemType type) => h.Change(() => new Pipe(h.Doc) { Category = h.Cat(BuiltInCategory.OST_PipeCurves), MEPSystem = h.Pipe(type, type.ToString(), 50) });
            Assert.True(pipes.AllowElement(Pipe(PipeSystemType.SupplyHydronic)));
            Assert.False(pipes.AllowElement(Pipe(PipeSystemType.ReturnHydronic)));
        }

        [Fact]
        public void AirDeviceFilterAcceptsDevicesCarryingTheCustomersData()
        {
            var h = new Host();
            var tagged = h.Symbol(BuiltInCategory.OST_DuctTerminal);
            var device = h.Instance(tagged, XYZ.Zero);
            // Writing element metadata changes the model, so it runs in its own transaction.
            using (var t = new Transaction(h.Doc, "Tag"))
            {
                t.Start();
                RevitUtils.SetElementMetaData(tagged.Family, "AcmeDevice", "<AirDevice />");
                t.Commit();
            }

            // The key matches the one written on the family above. With UseFamilySymbol, the
            // filter reaches that data through the instance's symbol and family.
            var devices = new AirDeviceFilter("AcmeDevice", AirDeviceFilter.UseFamilySymbol);
            Assert.True(devices.AllowElement(device));
            // The mechanical equipment instance carries no metadata and is rejected.
            Assert.False(devices.AllowElement(h.Instance(h.Symbol(BuiltInCategory.OST_MechanicalEquipment), XYZ.Zero)));
        }

        [Fact]
        public void ModelUpdaterCollectsPlacedInstancesOfItsCategory()
        {
            var h = new Host();
            var terminal = h.Symbol(BuiltInCategory.OST_DuctTerminal);
            var equipment = h.Symbol(BuiltInCategory.OST_MechanicalEquipment);
            var updater = new DynamicModelUpdater(new AddInId(Guid.NewGuid()));
            updater.Register(h.Doc, BuiltInCategory.OST_DuctTerminal);

            foreach (var symbol in new[] { terminal, equipment })
            {
                // One click is queued for each prompt, and the test expects each prompt to end
                // with OperationCanceledException once its click is used.
                h.UiDoc.PlacementClicks.Enqueue(XYZ.Zero);
                Assert.Throws<Autodesk.Revit.Exceptions.OperationCanceledException>(() => h.UiDoc.PromptForFamilyInstancePlacement(symbol));
            }
            updater.UnRegister();

            // Exactly one element is collected, and its symbol is the terminal's. So the equipment
            // placed while the updater was registered was left out by category.
            Assert.Equal(terminal.Id, ((FamilyInstance)Assert.Single(updater.GetCollectedElements())).Symbol.Id);
        }

        [Fact]
        public void PolygonRoomIsDrawnWithPostedLinesAndReportedOnTheSecondIdle()
        {
            var h = new Host();
            int calls = 0;
            // The starting values differ from the expected ones, so the later asserts show that
            // the callback overwrote each of them.
            RoomSelectionType type = RoomSelectionType.Sys;
            double height = 0;
            List<Element> lines = null;

            // PolygonDraw returns after posting one command. The callback later receives the
            // selection type, the drawn line elements and the height passed here, 2700.
            RoomSelection.PolygonDraw(h.Command, (t, elements, roomHeight) => { calls++; type = t; lines = elements; height = roomHeight; }, 2700);
            Assert.Single(h.UiApp.PostedCommands);
            // This first idle runs before any lines exist, so no report is made yet.
            h.UiApp.DoIdle();
            Assert.Equal(0, calls);
            // The posted command: the user draws the room's outline with detail lines.
            var corners = new[] { XYZ.Zero, new XYZ(10, 0, 0), new XYZ(10, 8, 0), new XYZ(0, 8, 0) };
            using (var t = new Transaction(h.Doc, "Detail lines"))
            {
                t.Start();
                for (int i = 0; i < 4; i++)
                {
                    // (i + 1) % 4 wraps the last edge back to the start: i = 3 joins (0, 8, 0) to
                    // (0, 0, 0) and closes the outline.
                    h.Doc.Create.NewDetailCurve(h.Doc.ActiveView, Line.CreateBound(corners[i], corners[(i + 1) % 4]));
                }
                t.Commit();
            }
            h.UiApp.DoIdle();
            h.UiApp.DoIdle();

            // Across all three idle events the callback fires exactly once, with the room type and
            // the height passed through unchanged.
            Assert.Equal(1, calls);
            Assert.Equal(RoomSelectionType.Room, type);
            Assert.Equal(2700, height);
            // The helper gives one start point per line. Four lines give four starts, and these
            // are compared in drawing order with the corners.
            Assert.Equal(4, RevitUtils.GetStartAndEndPointsFromLineElements(lines, out var starts, out _).Count);
            Assert.True(corners.Zip(starts, (a, b) => a.IsAlmostEqualTo(b)).All(same => same));
        }
    }
}
