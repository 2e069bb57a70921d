using System.Collections;
using System.Drawing;
using System.Linq;
using System.Resources;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using DalviTor.RevitApplication;
using Microsoft.Win32;
using Xunit;

namespace Security.Tests.P001_002_008
{
    // The add-in holds CustomerData (WPF colours): those creating it run where WPF is and are skipped under Mono.
    public class AddInTests
    {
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
                    var app = new CustomerAhuPluginApplication();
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

        [P005Models.WpfFact]
        public void InsertStartsANewUnitWithTheAirflowsOfThePickedDucts()
        {
            var h = new P011.Host();
            h.UiDoc.Selection.PickClicks.Enqueue(h.Duct(h.Air(DuctSystemType.SupplyAir, "SA"), 500, 315).Id);
            h.UiDoc.Selection.PickClicks.Enqueue(h.Duct(h.Air(DuctSystemType.ReturnAir, "EA"), 450, 315).Id);
            var app = new CustomerAhuPluginApplication();
            app.InitCommand(h.Command);
            var validateSystems = true;

            var unit = app.CommandInsertAhu(ref validateSystems, app.CustomerData).Ahus.Single();

            Assert.False(validateSystems);
            Assert.Equal(500, unit.Properties.GetPropertyValue<double>("AirFlowSupply_ls"), 6);
            Assert.Equal(450, unit.Properties.GetPropertyValue<double>("AirFlowExtract_ls"), 6);
        }
    }
}
