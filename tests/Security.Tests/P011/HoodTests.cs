/*
 * Runs a whole hood insertion through the hood add-in. It writes the family files the service uses
 * next to the add-in assembly, starts the add-in with customer data and queues two placement
 * clicks. It then checks that each frame left one extract device at the module's position and the
 * hood's top offset, that the frame family is not left in the project, and that no assembly was
 * made.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using BelviLix.Plugins.Application.Hood;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.Hood;
using BelviLix.Plugins.Revit.Hood;
using Xunit;

namespace Security.Tests.P011
{
    public class HoodTests
    {
        private class CustomerHoods : HoodRevitApplication
        {
            public CustomerHoods() : base("Hoods", null) { }
        }

        // The add-in reads its customer's data (CustomerData, which holds WPF colours).
        [P005Models.WpfFact]
        public void HoodFramesArePlacedAndEachGetsTheModulesExtractDevice()
        {
            var h = new Host();
            var extract = h.Air(DuctSystemType.ReturnAir, "EA");
            // The frame family and the air terminal template beside the add-in.
            string templates = Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(typeof(HoodRevitService).Assembly.Location), "FamilyTemplates")).FullName;
            File.WriteAllText(Path.Combine(templates, "Metric Air Terminal.rft"), "template");
            P012.ParameterTests.InstallSharedParameterFile();
            // The frame is built as a family document, with an owner family and a family manager.
            // It gets the generic model category and Width, Depth and Height length parameters,
            // set in a transaction before it is saved.
            var frame = new Document(h.App, "HoodFrame", true);
            using (var t = new Transaction(frame, "Size"))
            {
                t.Start();
                frame.OwnerFamily.FamilyCategory = frame.Settings.Categories[BuiltInCategory.OST_GenericModel];
                foreach (var name in new[] { "Width", "Depth", "Height" })
                    frame.FamilyManager.AddParameter(name, BuiltInParameterGroup.PG_GEOMETRY, ParameterType.Length, false);
                t.Commit();
            }
            frame.SaveAs(Path.Combine(templates, "HoodFrame.rfa"), new SaveAsOptions { OverwriteExistingFile = true });
            var app = new CustomerHoods { CustomerData = CustomerData.CreateCustomerData("Acme", "Acme hoods") };
            // OnStartup sets the static HoodApplication.HoodService, which InsertHood is called on
            // below.
            app.OnStartup(new UIControlledApplication(new ControlledApplication(h.App)));
            app.InitCommand(h.Command);
            // The module's Position of 600 mm reappears below as the x offset of the placed
            // device.
            var module = new HoodModule
            {
                ProductId = "KH-1200", Width = 1200, Height = 300, Position = 600, DbIdExtract = "-E", DbIdExtension = "1", QModelParameters = "L=1200;", ExtractConnSize = 160, ExtractAirFlow = 250,
                HoodSeparators = new List<HoodSeparator> { new HoodSeparator { SeparatorType = "UV", Number = 2 } }
            };
            var hood = new Hood
            {
                ProductCode = "KH", WidthWithExtensions = 1400, Depth = 1000, Height = 500, BottomOffset = 2100, TopOffset = 2600, ExtractPartClassName = "dExtractType", ExtractSystemId = extract.Id.IntegerValue,
                HoodModules = new List<HoodModule> { module }
            };
            // Two clicks give two frame placements, one at the origin and one 10 feet along y.
            h.UiDoc.PlacementClicks.Enqueue(XYZ.Zero);
            h.UiDoc.PlacementClicks.Enqueue(new XYZ(0, 10, 0));

            // InsertHood is expected to return the hood's product code.
            Assert.Equal("KH", HoodApplication.HoodService.InsertHood(hood));

            var devices = new FilteredElementCollector(h.Doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().ToList();
            Assert.Equal(new[] { "KE-UV-E1", "KE-UV-E1" }, devices.Select(d => d.Symbol.Family.Name));
            // Mm(600, 3048) is 600 mm along x from the second click, because 3048 mm is the 10
            // feet of that click.
            Assert.True(devices[1].Location is LocationPoint p && p.Point.IsAlmostEqualTo(Host.Mm(600, 3048)));
            // 2600 / 304.8 ≈ 8.530 feet, the hood's TopOffset in internal units, checked to six
            // decimals.
            Assert.All(devices, d => Assert.Equal(2600 / 304.8, d.get_Parameter(BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM).AsDouble(), 6));
            Assert.DoesNotContain("HoodFrame", new FilteredElementCollector(h.Doc).OfClass(typeof(Family)).Select(f => f.Name));
            // One device a frame makes no assembly; no frame's device is grouped with the next frame's.
            Assert.Empty(new FilteredElementCollector(h.Doc).OfClass(typeof(AssemblyInstance)));
            // The module keeps a reference to the last placed device, the one from the second
            // frame.
            Assert.Equal(devices[1].Id, module.ExtractDevice.InstanceId);
        }
    }
}
