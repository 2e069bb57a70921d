/*
 * Drives the unit application's install, update and import paths, with overrides that record what
 * would reach the dialogs. The tests check which update action each returned unit gets, which
 * units pair across a supply/extract split, and what goes into pending statistics. They also check
 * that the install view model asks for a system on every connection.
 */
using System.Collections.Generic;
using BelviLix.Plugins;
using BelviLix.Plugins.Application.AHU;
using BelviLix.Plugins.Application.ViewModels;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.AHU;
using Security.Tests.P005Models;
using Xunit;

namespace Security.Tests.P007
{
    public class AhuPluginApplicationTests
    {
        /// <summary>A unit on a platform whose drawing takes every install.</summary>
        private class PlacedAhu : PluginAhu
        {
            /// <summary>
            /// Counts calls, so a test can see that installing reached the unit's own Install.
            /// </summary>
            public int Installs;
            public override bool Install() { Installs++; return true; }
            public override string GetPlatform() { return "Revit"; }
            public override string GetPlatformVersion() { return "2021"; }
        }

        private class App : AhuPluginApplication
        {
            public bool ComponentsLeft;
            public List<PluginAhu> Dialog;
            public App() : base("Test plugin", null) { }
            public override void CommandViewAhu(CustomerData customerData) { }
            /// <summary>
            /// Records the returned units instead of showing a dialog; a null Dialog afterwards
            /// means the dialog was never opened.
            /// </summary>
            public override bool OpenUpdateDialog(List<PluginAhu> originalAhus, AhuProject projectOut, CustomerData customerData) { Dialog = projectOut.Ahus; return true; }
            /// <summary>
            /// ComponentsLeft starts false, so component mapping reports nothing left over.
            /// </summary>
            protected override bool MapComponentsToAhu(PluginAhu selectedAhu, PluginAhu newAhu) { return ComponentsLeft; }
        }

        private static PlacedAhu Unit(string id, string name, params string[] ductCodes)
        {
            var ahu = new PlacedAhu { ID = id, Name = name, ProductCode = "P-" + name };
            foreach (string code in ductCodes)
                ahu.Connections.Add(new AhuConnection { SystemTypeID = code, ConnectionType = "duct", PositionInMainPartCS = new ConnectionVector(0, 0, 0) });
            return ahu;
        }

        private static App NewApp()
        {
            var app = new App { CustomerData = new CustomerData { Customer = "Vendor", ApplicationName = "App" } };
            return app;
        }

        [WpfFact]
        public void InstalledUnitsAndUpdatedUnitsAreCountedInTheStatistics()
        {
            var app = NewApp();
            var unit = Unit("A1", "U1", "221");
            Assert.True(app.InstallProduct(unit));
            Assert.Equal(1, unit.Installs);

            var placed = new AhuProject();
            placed.Ahus.Add(Unit("A1", "U1", "221"));
            var returned = new AhuProject();
            returned.Ahus.Add(Unit("A1", "U1", "221"));
            // The placed and returned units share ID, name and connection, so the update proceeds
            // without opening the dialog.
            Assert.True(app.CommandUpdateAhuPost(placed, returned, app.CustomerData));

            Assert.Null(app.Dialog);
            Assert.Equal(UpdateActions.UPDATE, returned.Ahus[0].UpdateAction);
            var stats = app.DBPluginStats.Pending;
            // The install queued an "insert" first, then the update queued an "update" with the
            // unit's product code, platform and version.
            Assert.Equal(new[] { "insert", "update" }, new[] { stats[0].Kind, stats[1].Kind });
            Assert.Equal(new[] { "P-U1", "Revit", "2021" }, new[] { stats[1].ProductCode, stats[1].Platform, stats[1].PlatformVersion });
        }

        [WpfFact]
        public void AnotherUnitIsInstalledAnewThroughTheUpdateDialogAndSplitUnitsPairBySide()
        {
            var app = NewApp();
            var placed = new AhuProject();
            placed.Ahus.Add(Unit("A1", "U1", "241", "231"));
            var returned = new AhuProject();
            returned.Ahus.Add(Unit("A1", "U2 supply", "211", "221"));
            returned.Ahus.Add(Unit("A1", "U2 extract", "241", "231"));

            // Pairing goes by connection codes: the placed unit has 241 and 231, so it pairs with
            // the second returned unit, not the first.
            Assert.Same(returned.Ahus[1], app.FindPairBySystemType(placed.Ahus[0], returned.Ahus));
            Assert.True(app.CommandUpdateAhuPost(placed, returned, app.CustomerData));
            // The names differ, so the returned units go to the dialog, and the paired unit is
            // marked for a fresh install and preselected.
            Assert.Same(returned.Ahus, app.Dialog);
            Assert.Equal(UpdateActions.INSTALL, returned.Ahus[1].UpdateAction);
            Assert.True(returned.Ahus[1].Selected);
        }

        [WpfFact]
        public void ImportedFileGivesUnitsOfThisCustomer()
        {
            var saved = new AhuProject();
            saved.Ahus.Add(new PluginAhu { ID = "A1", Name = "U1" });
            string file = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(file, XmlSerializeUtils.SerializeObject(saved));
            var app = NewApp();

            // The project is read from a plain XML file written by the serializer.
            var project = app.ReadAhuProject(file, app.CustomerData, AhuProject.GetKnownTypes());

            Assert.Equal("U1", project.Ahus[0].Name);
            Assert.Same(app.CustomerData, project.Ahus[0].CustomerData);
            // Each unit takes the customer as its Vendor, the file path as its ParentID, and the
            // same CustomerData instance.
            Assert.Equal(new[] { "Vendor", file }, new[] { project.Ahus[0].Vendor, project.Ahus[0].ParentID });
        }

        [WpfFact]
        public void InstallNeedsASystemOnEveryConnectionOfTheSelectedUnits()
        {
            var project = new AhuProject();
            project.Ahus.Add(Unit("A1", "U1", "221"));
            var supply = new BelviLixProjectSystem("s1", "Supply", MagiDefines.EWA_SystemType.SystemTypeSupply, "S1");
            var extract = new BelviLixProjectSystem("e1", "Extract", MagiDefines.EWA_SystemType.SystemTypeExtract, "E1");
            // The project's unit is expected to be selected once the view model is built.
            var vm = new InstallViewModel(PluginPlatform.Revit, new CustomerData(), new List<BelviLixProjectSystem> { supply, extract }, project, InstallViewMode.INSERT, true, true);

            Assert.True(project.Ahus[0].Selected);
            // Validation fails while any connection has no system chosen.
            Assert.False(vm.ValidateConnectionSystems());
            var row = Assert.Single(vm.SystemSelections);
            // There is one row for the unit's one connection, and it offers only the supply
            // system, matching code 221.
            Assert.Equal(new[] { supply }, row.Systems);
            row.SelectedSystem = supply;
            Assert.True(vm.ValidateConnectionSystems());
        }
    }
}
