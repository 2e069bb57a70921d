using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using BelviLix.Plugins;
using BelviLix.Plugins.Dalvivia.ConnectionModule;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.AHU;
using BelviLix.Plugins.Revit;
using BelviLix.Plugins.Revit.AHU;
using BelviLix.Plugins.Revit.UI.ViewModels;
using DalviTor.RevitApplication;
using DalviviaConfigurator;
using Welvidor.RevitCommonUtils;
using Xunit;

namespace Security.Tests.P001_002_008
{
    // The add-in's commands on a unit that the configurator stand-in designed, placed in the project
    // (CustomerData holds WPF colours).
    public class CommandTests : IDisposable
    {
        private readonly P011.Host h = new P011.Host();
        private readonly CustomerAhuPluginApplication app = AddInTests.NewAddIn();
        private readonly ConfiguratorServer server = ConfiguratorSessionTests.Start();
        private readonly string templates;

        public CommandTests()
        {
            app.InitCommand(h.Command);
            P012.ParameterTests.InstallSharedParameterFile();
            templates = Directory.CreateDirectory(Path.Combine(InstallationInfo.GetInstance().GetInstallationDirectory(), "FamilyTemplates")).FullName;
            File.WriteAllText(Path.Combine(templates, "Metric Mechanical Equipment.rft"), "template");
        }

        public void Dispose() => server.Dispose();

        // The add-in's known types (its constructor's list).
        internal static List<Type> KnownTypes()
        {
            var types = AhuProject.GetKnownTypes();
            types.AddRange(BelviLixAhu.GetKnownTypes());
            return types;
        }

        // The configurator window's session (DalviviaWebConnectorModule without its window) on the
        // stand-in: the airflows sent to a new unit (or to the opened one), the unit calculated on its
        // page, the project downloaded and read with the add-in's known types.
        internal static AhuProject Configured(ConfiguratorServer server, CustomerData customerData, string supplyLs, string extractLs, PluginAhu opened = null)
        {
            var vm = new DalviviaWebApplicationViewModel(customerData.ApplicationName, true)
            {
                WebApplicationUrl = server.WebApplicationUrl, ApiUrl = server.ApiUrl, AirFlowSupply_ls = supplyLs, AirFlowExtract_ls = extractLs,
                PostAction = opened == null ? "new" : "open", ProjectID = opened?.ParentID, AhuID = opened?.ID
            };
            vm.StartToNavigate();
            vm.TerminateTasks();
            ConfiguratorSessionTests.Calculate(server, vm.ProjectID, vm.AhuID);
            vm.DownloadProject();
            var project = AhuProject.DeserializeAhusAndComponents(vm.DownloadingResults, KnownTypes());
            project.Ahus.ForEach(a => { a.CustomerData = customerData; a.Vendor = customerData.Customer; });
            return project;
        }

        private BelviLixAhu Unit(string supplyLs, string extractLs, PluginAhu opened = null)
        {
            return (BelviLixAhu)Configured(server, app.CustomerData, supplyLs, extractLs, opened).Ahus.Single();
        }

        // The unit as a split unit: two halves of it, one with the duct connections of its supply
        // side, the other with those of its extract side.
        private static BelviLixAhu[] Split(BelviLixAhu unit)
        {
            var xml = XmlSerializeUtils.SerializeObject(unit, BelviLixAhu.GetKnownTypes().ToArray());
            return new[] { unit.GetSupplyAndOutdoorConnections(), unit.GetExhaustAndExtractConnections() }.Select(side =>
            {
                var codes = side.Select(c => c.SystemTypeID).ToList();
                var half = XmlSerializeUtils.DeserializeObject<BelviLixAhu>(xml, BelviLixAhu.GetKnownTypes().ToArray());
                half.CustomerData = unit.CustomerData;
                half.Connections.RemoveAll(c => !codes.Contains(c.SystemTypeID));
                return half;
            }).ToArray();
        }

        // The unit placed as its install makes it: a family carrying its XML, an instance of it.
        private FamilyInstance Placed(BelviLixAhu ahu, double xMm = 0)
        {
            var xml = XmlSerializeUtils.SerializeObject(ahu, BelviLixAhu.GetKnownTypes().ToArray());
            return h.Instance(new CPluginAhuCreator(h.App, h.Doc, templates, xml).CreateFamilies()[0], P011.Host.Mm(xMm));
        }

        // UpdateAhu's steps around the configurator's window: the pick read back, the unit opened
        // and calculated again on the configurator, then the post.
        [P005Models.WpfFact]
        public void UpdateReadsBackBothHalvesOfASplitUnitAndReplacesEachByTheReturnedHalfOfItsSystems()
        {
            var halves = Split(Unit("400", "350"));
            var supply = Placed(halves[0]);
            var extract = Placed(halves[1], 5000);
            var link = new BelviLixAhu();
            link.AddRevitCommandData(h.UiDoc, h.App);
            link.SetRelatedAhuId(supply, extract);
            h.UiDoc.Selection.PickClicks.Enqueue(supply.Id);

            var project = app.CommandUpdateAhu(null, app.CustomerData);
            Assert.Equal(new[] { supply, extract }, project.Ahus.Select(a => ((BelviLixAhu)a).Instance));

            var returned = new AhuProject { Ahus = Split(Unit("400", "350", project.Ahus[0])).Reverse<PluginAhu>().ToList() };
            Assert.True(app.CommandUpdateAhuPost(project, returned, app.CustomerData));
            Assert.All(returned.Ahus, a => Assert.Equal(UpdateActions.UPDATE, a.UpdateAction));
            Assert.Equal(new[] { 5000.0, 0 }, returned.Ahus.Select(a => ((LocationPoint)((BelviLixAhu)a).Instance.Location).Point.X * 304.8));
        }

        // CommandViewAhu's steps before its dialog, a WPF window: the pick, the systems, the dialog's model.
        [P005Models.WpfFact]
        public void ViewShowsThePickedUnitWithTheSystemOfItsConnector()
        {
            var designed = Unit(null, "400");
            var instance = Placed(designed);
            var at = designed.Connections.Single(c => c.SystemTypeID == "241").PositionInMainPartCS;
            h.Add(instance.MEPModel.ConnectorManager, instance, Domain.DomainHvac, P011.Host.Mm(at.X, at.Y, at.Z), h.Air(DuctSystemType.ReturnAir, "EA"), DuctSystemType.ReturnAir);
            h.UiDoc.Selection.PickClicks.Enqueue(instance.Id);

            var unit = BelviLixMgr.SelectBelviLixAhuOrComponent(h.App, h.UiDoc, "View", false, app.CustomerData, true).Single();
            unit.CopyConnectionSystems(unit);
            var vm = new RevitInstallViewModel(app.CustomerData, BelviLixMgr.GetBelviLixSystems(h.UiDoc, null), new AhuProject { Ahus = { unit } }, InstallViewMode.VIEW, true);

            Assert.Same(unit, vm.PreviewViewModel.Ahu);
            Assert.Equal("EA", vm.SystemSelections.Single(s => s.Connection.SystemTypeID == "241").SelectedSystem?.Name);
        }

        // Below CommandImportAhu's file dialog: the file saved from the configurator's page read with
        // the add-in's known types (its constructor's list), then its part type checked against the add-in's own.
        [P005Models.WpfFact]
        public void ImportReadsTheAddInsUnitFromAFileAndFindsItOfTheAddInsPartType()
        {
            var saved = Unit("400", "350");
            var file = Path.GetTempFileName();
            using (var client = new WebClient())
                client.DownloadFile(server.WebApplicationUrl + "save?projectId=" + saved.ParentID + "&ahuId=" + saved.ID, file);

            var unit = Assert.IsType<BelviLixAhu>(app.ReadAhuProject(file, app.CustomerData, KnownTypes()).Ahus.Single());
            var own = new BelviLixAhu { CustomerData = app.CustomerData };
            own.InitializeProperties();
            Assert.Equal((saved.Name, own.MagiPartType), (unit.Name, unit.MagiPartType));
            Assert.True(unit.Compare(saved));
        }

        // CommandValidateAhu's steps before its message: the pick, the duct check, the warnings.
        [P005Models.WpfFact]
        public void ValidateWarnsOfTheAirflowOfAnUnconnectedUnit()
        {
            var instance = Placed(Unit(null, "400"));
            h.UiDoc.Selection.PickClicks.Enqueue(instance.Id);

            var unit = (BelviLixAhu)BelviLixMgr.SelectBelviLixAhuOrComponent(h.App, h.UiDoc, "Validate", true, app.CustomerData, false, true).Single();

            Assert.False(unit.IsConnectedToDucts());
            // Each connection of its extract side, extract and exhaust air.
            var warnings = unit.Validate(app.CustomerData);
            Assert.Equal(2, warnings.Count);
            Assert.All(warnings, warning => Assert.Contains("airflow in the ductwork is 0 l/s", warning));
        }
    }
}
