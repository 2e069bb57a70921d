using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.AHU;
using BelviLix.Plugins.Models.Device;
using BelviLix.Plugins.Revit;
using BelviLix.Plugins.Revit.AHU;
using BelviLix.Plugins.Revit.Device;

using Xunit;
using EWA = BelviLix.Plugins.MagiDefines.EWA_SystemType;

namespace Security.Tests.P011
{
    public class DuctDataTests
    {
        private class CustomerDeviceApplication : RevitDevicePluginApplication
        {
            public CustomerDeviceApplication() : base("Device", null)
            {
            }
        }

        [P005Models.WpfFact]
        public void DeviceInsertTakesSizeAndFlowFromThePickedDuct()
        {
            var h = new Host();
            var duct = h.Duct(h.Air(DuctSystemType.SupplyAir, "SA"), 400, 250);
            h.UiDoc.Selection.PickClicks.Enqueue(duct.Id);
            var app = new CustomerDeviceApplication();
            app.InitCommand(h.Command);
            bool validate = true;

            DeviceProject project = app.CommandInsertDevice(ref validate, new CustomerData { ApplicationName = "Devices" });

            ModelProperties properties = project.Devices.Single().Properties;
            Assert.False(validate);
            Assert.Equal((int)DeviceShape.Round, properties.GetPropertyValue<int>("Shape_ID"));
            Assert.Equal(250, properties.GetPropertyValue<double>("Diameter_mm"));
            Assert.Equal(400, properties.GetPropertyValue<double>("AirFlow_ls"));
        }

        [P005Models.WpfFact]
        public void BendGivesRectangularSizeAndIsToBeReplaced()
        {
            var h = new Host();
            var system = h.Air(DuctSystemType.SupplyAir, "SA");
            var bend = h.Instance(h.Symbol(BuiltInCategory.OST_DuctFitting, (int)PartType.Elbow), XYZ.Zero);
            foreach (var at in new[] { XYZ.BasisX, XYZ.BasisY })
            {
                var c = h.Add(bend.MEPModel.ConnectorManager, bend, Domain.DomainHvac, at, system);
                c.Shape = ConnectorProfileType.Rectangular;
                c.Width = 500 / 304.8;
                c.Height = 300 / 304.8;
            }
            h.UiDoc.Selection.PickClicks.Enqueue(bend.Id);
            var device = new PluginDevice();

            BelviLixMgr.GetDataFromDuctOrBend(h.UiDoc, "Pick", device, new CustomerData(), false);

            Assert.Equal((int)DeviceShape.RectangularBend, device.Properties.GetPropertyValue<int>("Shape_ID"));
            Assert.Equal(500, device.Properties.GetPropertyValue<double>("Width_mm"));
            Assert.Equal(300, device.Properties.GetPropertyValue<double>("Height_mm"));
            Assert.Same(bend, device.ReplacableElement);
        }

        [P005Models.WpfFact]
        public void AhuTakesAirflowsAndSystemsFromThePickedDucts()
        {
            var h = new Host();
            var supply = h.Air(DuctSystemType.SupplyAir, "SA");
            var extract = h.Air(DuctSystemType.ReturnAir, "EA");
            h.UiDoc.Selection.PickClicks.Enqueue(h.Duct(supply, 500, 315).Id);
            h.UiDoc.Selection.PickClicks.Enqueue(h.Duct(extract, 450, 315).Id);
            var ahu = new BelviLixAhu();

            BelviLixMgr.GetAirFlowsAndPressureDrops(h.UiDoc, "Pick the ducts", ahu, false);

            Assert.Equal(500, ahu.Properties.GetPropertyValue<double>("AirFlowSupply_ls"), 6);
            Assert.Equal(450, ahu.Properties.GetPropertyValue<double>("AirFlowExtract_ls"), 6);
            Assert.Equal(supply.UniqueId, ahu.Connections.Single(c => c.GetSystemTypeEWA() == EWA.ESTYPE_SUPPLYAIR).SystemID);
            Assert.Equal(extract.UniqueId, ahu.Connections.Single(c => c.GetSystemTypeEWA() == EWA.ESTYPE_EXTRACTAIR).SystemID);
        }
    }
}
