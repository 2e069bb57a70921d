using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using BelviLix.Plugins;
using BelviLix.Plugins.Models.AHU;
using BelviLix.Plugins.Revit;
using BelviLix.Plugins.Revit.AHU;
using BelviLix.Plugins.Revit.UI.ViewModels;
using DalviTor.RevitApplication;
using Welvidor.RevitCommonUtils;
using Xunit;
using EWA = BelviLix.Plugins.MagiDefines.EWA_SystemType;

namespace Security.Tests.P001_002_008
{
    // The add-in's commands on a unit placed in the project (CustomerData holds WPF colours).
    public class CommandTests
    {
        private readonly P011.Host h = new P011.Host();
        private readonly CustomerAhuPluginApplication app = new CustomerAhuPluginApplication();
        private readonly string templates;

        public CommandTests()
        {
            app.InitCommand(h.Command);
            templates = Directory.CreateDirectory(Path.Combine(InstallationInfo.GetInstance().GetInstallationDirectory(), "FamilyTemplates")).FullName;
            File.WriteAllText(Path.Combine(templates, "Metric Mechanical Equipment.rft"), "template");
        }

        private BelviLixAhu Unit(string name, params EWA[] systemTypes)
        {
            var ahu = new BelviLixAhu { ID = "A1", Name = name, Vendor = app.CustomerData.Customer, CustomerData = app.CustomerData, Width = 1000, Height = 800, Length = 3000 };
            foreach (var type in systemTypes)
            {
                string id = ConnectionDescription.GetSystemTypeId(type);
                ahu.Connections.Add(new AhuConnection(id) { SystemTypeID = id, ConnectionType = "duct", Qv_ls = 400, PositionInMainPartCS = new ConnectionVector(0, 0, 0) });
            }
            return ahu;
        }

        // The unit placed as its install makes it: a family carrying its XML, an instance of it.
        private FamilyInstance Placed(BelviLixAhu ahu, double xMm = 0)
        {
            var xml = XmlSerializeUtils.SerializeObject(ahu, BelviLixAhu.GetKnownTypes().ToArray());
            return h.Instance(new CPluginAhuCreator(h.App, h.Doc, templates, xml).CreateFamilies()[0], P011.Host.Mm(xMm));
        }

        // UpdateAhu's steps around the configurator's window: the pick read back, then the post.
        [P005Models.WpfFact]
        public void UpdateReadsBackBothHalvesOfASplitUnitAndReplacesEachByTheReturnedHalfOfItsSystems()
        {
            var supply = Placed(Unit("U1", EWA.ESTYPE_SUPPLYAIR, EWA.ESTYPE_OUTSIDEAIR));
            var extract = Placed(Unit("U1", EWA.ESTYPE_EXTRACTAIR, EWA.ESTYPE_EXHAUSTAIR), 5000);
            var link = new BelviLixAhu();
            link.AddRevitCommandData(h.UiDoc, h.App);
            link.SetRelatedAhuId(supply, extract);
            h.UiDoc.Selection.PickClicks.Enqueue(supply.Id);

            var project = app.CommandUpdateAhu(null, app.CustomerData);
            Assert.Equal(new[] { supply, extract }, project.Ahus.Select(a => ((BelviLixAhu)a).Instance));

            var returned = new AhuProject { Ahus = { Unit("U1", EWA.ESTYPE_EXTRACTAIR, EWA.ESTYPE_EXHAUSTAIR), Unit("U1", EWA.ESTYPE_SUPPLYAIR, EWA.ESTYPE_OUTSIDEAIR) } };
            Assert.True(app.CommandUpdateAhuPost(project, returned, app.CustomerData));
            Assert.All(returned.Ahus, a => Assert.Equal(UpdateActions.UPDATE, a.UpdateAction));
            Assert.Equal(new[] { 5000.0, 0 }, returned.Ahus.Select(a => ((LocationPoint)((BelviLixAhu)a).Instance.Location).Point.X * 304.8));
        }

        // CommandViewAhu's steps before its dialog, a WPF window: the pick, the systems, the dialog's model.
        [P005Models.WpfFact]
        public void ViewShowsThePickedUnitWithTheSystemOfItsConnector()
        {
            var instance = Placed(Unit("U1", EWA.ESTYPE_EXTRACTAIR));
            h.Add(instance.MEPModel.ConnectorManager, instance, Domain.DomainHvac, XYZ.Zero, h.Air(DuctSystemType.ReturnAir, "EA"), DuctSystemType.ReturnAir);
            h.UiDoc.Selection.PickClicks.Enqueue(instance.Id);

            var unit = BelviLixMgr.SelectBelviLixAhuOrComponent(h.App, h.UiDoc, "View", false, app.CustomerData, true).Single();
            unit.CopyConnectionSystems(unit);
            var vm = new RevitInstallViewModel(app.CustomerData, BelviLixMgr.GetBelviLixSystems(h.UiDoc, null), new AhuProject { Ahus = { unit } }, InstallViewMode.VIEW, true);

            Assert.Same(unit, vm.PreviewViewModel.Ahu);
            Assert.Equal("EA", vm.SystemSelections.Single().SelectedSystem?.Name);
        }

        // Below CommandImportAhu's file dialog: the saved file read with the add-in's known types
        // (its constructor's list), then its part type checked against the add-in's own.
        [P005Models.WpfFact]
        public void ImportReadsTheAddInsUnitFromAFileAndFindsItOfTheAddInsPartType()
        {
            var types = AhuProject.GetKnownTypes();
            types.AddRange(BelviLixAhu.GetKnownTypes());
            var saved = Unit("U1", EWA.ESTYPE_SUPPLYAIR);
            saved.InitializeProperties();
            var file = Path.GetTempFileName();
            File.WriteAllText(file, XmlSerializeUtils.SerializeObject(new AhuProject { Ahus = { saved } }, types.ToArray()));

            var unit = Assert.IsType<BelviLixAhu>(app.ReadAhuProject(file, app.CustomerData, types).Ahus.Single());
            var own = new BelviLixAhu { CustomerData = app.CustomerData };
            own.InitializeProperties();
            Assert.Equal(("U1", own.MagiPartType), (unit.Name, unit.MagiPartType));
        }

        // CommandValidateAhu's steps before its message: the pick, the duct check, the warnings.
        [P005Models.WpfFact]
        public void ValidateWarnsOfTheAirflowOfAnUnconnectedUnit()
        {
            var instance = Placed(Unit("U1", EWA.ESTYPE_EXTRACTAIR));
            h.Add(instance.MEPModel.ConnectorManager, instance, Domain.DomainHvac, XYZ.Zero, null, DuctSystemType.ReturnAir);
            h.UiDoc.Selection.PickClicks.Enqueue(instance.Id);

            var unit = (BelviLixAhu)BelviLixMgr.SelectBelviLixAhuOrComponent(h.App, h.UiDoc, "Validate", true, app.CustomerData, false, true).Single();

            Assert.False(unit.IsConnectedToDucts());
            Assert.Contains("airflow in the ductwork is 0 l/s", Assert.Single(unit.Validate(app.CustomerData)));
        }
    }
}
