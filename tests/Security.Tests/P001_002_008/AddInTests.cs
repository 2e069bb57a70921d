using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using BelviLix.Plugins;
using BelviLix.Plugins.Models.AHU;
using BelviLix.Plugins.Revit;
using BelviLix.Plugins.Revit.AHU;
using BelviLix.Plugins.Revit.UI.ViewModels;
using DalviTor.RevitApplication;
using Microsoft.Win32;
using Xunit;

namespace Security.Tests.P001_002_008
{
    // The add-in holds CustomerData (WPF colours): those creating it run where WPF is and are skipped under Mono.
    public class AddInTests
    {
        // The customer data is one per process, kept from the first plug-in that made it (the 011 tests make
        // "Acme"): the add-in starts as the first plug-in of the process does.
        internal static CustomerAhuPluginApplication NewAddIn()
        {
            typeof(BelviLix.Plugins.Models.CustomerData).GetProperty("CustomerSpecificData").SetValue(null, null);
            return new CustomerAhuPluginApplication();
        }

        // The host has no binding redirects: the add-in's images are read by the runtime's own reader.
        [Fact]
        public void AddInsImagesAreReadByTheRuntimesOwnResourceReader()
        {
            var assembly = typeof(BelviLix.Plugins.Revit.Dalvivia.InsertAhu).Assembly;
            using (var reader = new ResourceReader(assembly.GetManifestResourceStream("BelviLix.Plugins.Revit.Dalvivia.Properties.Resources.resources")))
                Assert.Equal(32, ((Bitmap)reader.Cast<DictionaryEntry>().Single(e => (string)e.Key == "Insert32x32").Value).Width);
        }

        [P005Models.WpfFact]
        public void AddInTakesItsConfiguratorFromItsSettingsAndBuildsItsRibbon()
        {
            using (var server = ConfiguratorSessionTests.Start())
            {
                DalviviaConfigurator.Program.Register(server);
                try
                {
                    var app = NewAddIn();
                    Assert.Equal((server.WebApplicationUrl, server.ApiUrl), (app.CustomerData.WebApplicationUrl, app.CustomerData.ApiUrl));

                    var ui = new UIControlledApplication(new ControlledApplication(new Application()));
                    Assert.Equal(Result.Succeeded, app.OnStartup(ui));
                    Assert.NotNull(app.AhuService);
                    var split = (SplitButton)ui.GetRibbonPanels(Tab.AddIns).Single(p => p.Name == "Dalvivia").GetItems().Single();
                    Assert.Equal(new[] { "InsertAhu", "ImportAhu", "ValidateAhu", "UpdateAhu", "ViewAhu", "Settings" },
                        split.GetItems().Select(b => b.ClassName.Replace("BelviLix.Plugins.Revit.Dalvivia.", string.Empty)));
                    Assert.Equal(Result.Succeeded, app.OnShutdown(ui));
                }
                finally
                {
                    using (var key = Registry.LocalMachine.OpenSubKey(DalviviaConfigurator.Program.PluginRegistryKey, true))
                    {
                        key.DeleteValue("ConfiguratorUrl");
                        key.DeleteValue("ApiUrl");
                    }
                }
            }
        }

        // CommandInsertAhu's steps around its windows: the ducts picked, the configurator's session
        // with their airflows (the stand-in designs the unit), the designed unit installed in the
        // systems chosen in the install dialog.
        [P005Models.WpfFact]
        public void InsertStartsANewUnitWithTheAirflowsOfThePickedDuctsAndPlacesTheConfiguratorsUnitInTheirSystems()
        {
            var h = new P011.Host();
            var systems = new[] { h.Air(DuctSystemType.SupplyAir, "SA"), h.Air(DuctSystemType.ReturnAir, "EA") };
            foreach (var system in systems)
                h.Change(() => system.TypeId = new MechanicalSystemType(h.Doc) { SystemClassification = system.SystemType == DuctSystemType.SupplyAir ? MEPSystemClassification.SupplyAir : MEPSystemClassification.ReturnAir }.Id);
            h.UiDoc.Selection.PickClicks.Enqueue(h.Duct(systems[0], 500, 315).Id);
            h.UiDoc.Selection.PickClicks.Enqueue(h.Duct(systems[1], 450, 315).Id);
            var app = NewAddIn();
            app.InitCommand(h.Command);
            P012.ParameterTests.InstallSharedParameterFile();
            var validateSystems = true;

            var sent = app.CommandInsertAhu(ref validateSystems, app.CustomerData).Ahus.Single();

            Assert.False(validateSystems);
            Assert.Equal(500, sent.Properties.GetPropertyValue<double>("AirFlowSupply_ls"), 6);
            Assert.Equal(450, sent.Properties.GetPropertyValue<double>("AirFlowExtract_ls"), 6);

            BelviLixAhu unit;
            using (var server = ConfiguratorSessionTests.Start())
                unit = (BelviLixAhu)CommandTests.Configured(server, app.CustomerData, sent.Properties.GetPropertyValue<string>("AirFlowSupply_ls"), sent.Properties.GetPropertyValue<string>("AirFlowExtract_ls")).Ahus.Single();
            // The install dialog's system choices: it offers the systems that serve terminals, after
            // "Can be defined later"; each connection takes the last one offered for its type.
            foreach (var system in systems)
            {
                var terminal = h.Instance(h.Symbol(BuiltInCategory.OST_DuctTerminal), XYZ.Zero);
                h.Add(terminal.MEPModel.ConnectorManager, terminal, Domain.DomainHvac, XYZ.Zero, system, system.SystemType);
            }
            var dialog = new RevitInstallViewModel(app.CustomerData, BelviLixMgr.GetBelviLixSystems(h.UiDoc, null), new AhuProject { Ahus = { unit } }, InstallViewMode.InstallAhu, false);
            foreach (var selection in dialog.SystemSelections)
                selection.SelectedSystem = selection.Systems.Last();
            unit.AddRevitCommandData(h.UiDoc, h.App);
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(InstallationInfo.GetInstance().GetInstallationDirectory(), "FamilyTemplates")).FullName, "Metric Mechanical Equipment.rft"), "template");
            // Placing a new unit needs the user's clicks (Windows messages); a unit put in place of another does not.
            new BelviLixAhu { Instance = h.Instance(h.Symbol(BuiltInCategory.OST_MechanicalEquipment), XYZ.Zero) }.Replace(unit);
            Assert.True(unit.Install());

            var connectors = unit.Instance.MEPModel.ConnectorManager.Connectors.Cast<Connector>().ToList();
            Assert.Equal(4, connectors.Count);
            Assert.Same(systems[0], connectors.Single(c => c.DuctSystemType == DuctSystemType.SupplyAir && c.Direction == FlowDirectionType.Out).MEPSystem);
            Assert.Same(systems[1], connectors.Single(c => c.DuctSystemType == DuctSystemType.ReturnAir).MEPSystem);
        }
    }
}
