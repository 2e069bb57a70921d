using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using BelviLix.Plugins;
using BelviLix.Plugins.Common;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.Spaces;
using BelviLix.Plugins.Models.Ventilation;
using BelviLix.Plugins.Revit;
using BelviLix.Plugins.Revit.Spaces;
using BelviLix.Plugins.Revit.Ventilation;
using Xunit;
using Space = BelviLix.Plugins.Models.Spaces.Space;

namespace Security.Tests.P011
{
    public class SpaceDeviceTests
    {
        private class CustomerVentilation : VentilationRevitApplication
        {
            public CustomerVentilation() : base("Ventilation", null) { }
        }

        private static SpaceRevitService Service(Host h)
        {
            var service = new SpaceRevitService(AirDeviceTests.Service(h));
            service.Initialize(h.Command, new CustomerVentilation());
            return service;
        }

        // A supply terminal the space dialog shows, with its host parameters and an unconnected duct connector.
        private static FamilyInstance Terminal(Host h, out Connector connector)
        {
            var terminal = h.Instance(h.Symbol(BuiltInCategory.OST_DuctTerminal), XYZ.Zero);
            connector = h.Add(terminal.MEPModel.ConnectorManager, terminal, Domain.DomainHvac, XYZ.Zero, null, DuctSystemType.SupplyAir);
            terminal.AddParameter(BuiltInParameter.RBS_DUCT_FLOW_PARAM, StorageType.Double);
            terminal.AddParameter(BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM, StorageType.Double);
            return terminal;
        }

        [P005Models.WpfFact]
        public void UpdatedDeviceTakesTheNewFlowSystemProductAndRoomSettings()
        {
            var h = new Host();
            string key = CustomerData.CreateCustomerData("Acme", "Ventilation", "Acme", "AcmeDevice", "").XRecordVariableName;
            var supply = h.Air(DuctSystemType.SupplyAir, "SA");
            var terminal = Terminal(h, out var connector);
            var device = new AirDevice { ID = "AD7", Class = "dSupplyType", Variants = new List<AirDeviceVariant> { new AirDeviceVariant { ID = "AD7-125" } } };
            var updated = new AirDeviceInstance { Id = terminal.UniqueId, VariantId = "AD7-125", AirFlow = 55, SystemId = supply.UniqueId, AdditionalProperties = new List<KeyValueItem>() };
            var space = new Space { RoomSettings = new RoomSettings { NumberOfPeople = 4 } };

            Service(h).UpdateDevice(new AirDeviceInstance { Id = terminal.UniqueId }, updated, device, null, space);

            Assert.Equal(55, terminal.GetAirFlow(out _), 6);
            Assert.Same(supply, connector.MEPSystem);
            Assert.Equal("AD7", Utils.DeserializeToProduct(RevitUtils.GetElementMetaData(terminal.Symbol.Family, key)).ID);
            Assert.Equal(4, XmlSerializeUtils.DeserializeObject<RoomSettings>(RevitUtils.GetElementMetaData(terminal, RevitUtils.GetElementDataKeyForRoomSettings())).NumberOfPeople);
        }

        [P005Models.WpfFact]
        public void DeletedDeviceLeavesTheModel()
        {
            var h = new Host();
            var terminal = Terminal(h, out _);

            Assert.True(Service(h).DeleteDevice(new Space(), new AirDeviceInstance { Id = terminal.UniqueId }));
            Assert.Null(h.Doc.GetElement(terminal.Id));
        }
    }
}
