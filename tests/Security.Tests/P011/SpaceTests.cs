/*
 * Checks that picking a Revit MEP space through the ventilation add-in's space service gives one
 * plug-in space with the space's unique id, name, height in millimetres, level and outline curves.
 * The test builds a rectangular space and sets it as the application's last area selection. It
 * then asks the service for an area selection.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BelviLix.Plugins.Models.Spaces;
using BelviLix.Plugins.Revit.Spaces;
using BelviLix.Plugins.Revit.Ventilation;
using Xunit;
using RevitSpace = Autodesk.Revit.DB.Mechanical.Space;

namespace Security.Tests.P011
{
    public class SpaceTests
    {
        // The ventilation add-in as a customer derives it; its last area selection is a space.
        private class CustomerVentilation : VentilationRevitApplication
        {
            public CustomerVentilation() : base("Ventilation", null) { }
        }

        // The plug-in's spaces keep their outline as WPF points.
        [P005Models.WpfFact]
        public void AreaSelectionGivesThePluginSpaceOfTheSelectedSpace()
        {
            var h = new Host();
            // Height is given in feet, Revit's internal unit: 3000 / 304.8 is 3000 mm, which the
            // plug-in space reports back as 3000.
            var space = h.Change(() => new RevitSpace(h.Doc)
            {
                Category = h.Cat(BuiltInCategory.OST_MEPSpaces), Name = "Office", LevelId = h.Level.Id, UnboundedHeight = 3000 / 304.8
            });
            XYZ[] corners = { XYZ.Zero, Host.Mm(4000), Host.Mm(4000, 3000), Host.Mm(0, 3000) };
            // Each segment runs from corner i to corner (i + 1) % 4, so the fourth goes from (0,
            // 3000) back to the origin and closes the 4000 x 3000 mm rectangle; the plug-in space
            // keeps these four curves.
            space.Boundary.Add(corners.Select((c, i) => new BoundarySegment(Line.CreateBound(c, corners[(i + 1) % 4]))).ToList());
            var service = new SpaceRevitService(new VentilationRevitService(new UIControlledApplication(new ControlledApplication(h.App)), null));
            // RoomSelectionElements carries the space that the area selection below is expected to
            // turn into a plug-in space.
            service.Initialize(h.Command, new CustomerVentilation { RoomSelectionElements = new List<Element> { space } });

            SpaceProject project = service.SpaceSelection("Pick a space", false, RoomSelectionType.Area);

            var pluginSpace = project.SpaceList.Single();
            Assert.Equal(space.UniqueId, pluginSpace.Id);
            Assert.Equal("Office", pluginSpace.Name);
            Assert.Equal(3000, pluginSpace.Height, 6);
            Assert.Same(h.Level, pluginSpace.Level);
            Assert.Equal(4, pluginSpace.Curves.Count);
        }
    }
}
