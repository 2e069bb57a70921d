/*
 * Runs the space service's device work against a Host project: updating, deleting and replacing an
 * air terminal, and reading the terminals of a picked space. Each test builds its service through
 * Service, which wraps the service from AirDeviceTests and initializes it with command data and a
 * ventilation add-in. Terminals come from Terminal, which adds a supply connector and parameters
 * without values. Product data is stored as element metadata on the terminal's family under the
 * customer's key, and room settings are stored on the terminal itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media.Media3D;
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
using UnitTypeId = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitTypeId;
using UnitUtils = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitUtils;

namespace Security.Tests.P011
{
    public class SpaceDeviceTests
    {
        private class CustomerVentilation : VentilationRevitApplication
        {
            public CustomerVentilation() : base("Ventilation", null) { }
        }

        /// <summary>
        /// Initialize gets both this Host's command data and an add-in instance, and each call
        /// makes a new service.
        /// </summary>
        private static SpaceRevitService Service(Host h)
        {
            var service = new SpaceRevitService(AirDeviceTests.Service(h));
            service.Initialize(h.Command, new CustomerVentilation());
            return service;
        }

        // A supply terminal the space dialog shows, with its host parameters and an unconnected duct connector.
        private static FamilyInstance Terminal(Host h, out Connector connector, FamilySymbol symbol = null, XYZ at = null)
        {
            var terminal = h.Instance(symbol ?? h.Symbol(BuiltInCategory.OST_DuctTerminal), at ?? XYZ.Zero);
            connector = h.Add(terminal.MEPModel.ConnectorManager, terminal, Domain.DomainHvac, XYZ.Zero, null, DuctSystemType.SupplyAir);
            terminal.AddParameter(BuiltInParameter.RBS_DUCT_FLOW_PARAM, StorageType.Double);
            terminal.AddParameter(BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM, StorageType.Double);
            return terminal;
        }

        [P005Models.WpfFact]
        public void UpdatedDeviceTakesTheNewFlowSystemProductAndRoomSettings()
        {
            var h = new Host();
            // The key is the customer data's XRecordVariableName, the name under which product
            // data is stored on the family.
            string key = CustomerData.CreateCustomerData("Acme", "Ventilation", "Acme", "AcmeDevice", "").XRecordVariableName;
            var supply = h.Air(DuctSystemType.SupplyAir, "SA");
            var terminal = Terminal(h, out var connector);
            var device = new AirDevice { ID = "AD7", Class = "dSupplyType", Variants = new List<AirDeviceVariant> { new AirDeviceVariant { ID = "AD7-125" } } };
            // The old instance passed in holds only the terminal's UniqueId. The updated one
            // carries the variant, a flow of 55, the supply system's UniqueId and an empty
            // property list.
            var updated = new AirDeviceInstance { Id = terminal.UniqueId, VariantId = "AD7-125", AirFlow = 55, SystemId = supply.UniqueId, AdditionalProperties = new List<KeyValueItem>() };
            var space = new Space { RoomSettings = new RoomSettings { NumberOfPeople = 4 } };

            Service(h).UpdateDevice(new AirDeviceInstance { Id = terminal.UniqueId }, updated, device, null, space);

            // The test expects the flow read back to be 55, the connector to join the supply
            // system, the family to carry product AD7 under the key and the terminal to carry the
            // room's four people.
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

            // Only the Id is given to find the terminal. A true result, and a document that no
            // longer finds the element, show that it was deleted.
            Assert.True(Service(h).DeleteDevice(new Space(), new AirDeviceInstance { Id = terminal.UniqueId }));
            Assert.Null(h.Doc.GetElement(terminal.Id));
        }
    
        // The office space picked alone: the terminals standing in it come with it, as instances of their products.
        [P005Models.WpfFact]
        public void SingleSpacePickGivesTheProductsOfTheTerminalsInIt()
        {
            var h = new Host();
            string key = CustomerData.CreateCustomerData("Acme", "Ventilation", "Acme", "AcmeDevice", "").XRecordVariableName;
            var supply = h.Air(DuctSystemType.SupplyAir, "SA");
            var space = h.Change(() => new Autodesk.Revit.DB.Mechanical.Space(h.Doc)
            {
                Category = h.Cat(BuiltInCategory.OST_MEPSpaces), Name = "Office", LevelId = h.Level.Id, UnboundedHeight = 3000 / 304.8, LimitOffset = 3000 / 304.8
            });
            // The corners trace a 4000 by 3000 mm rectangle, and (i + 1) % 4 closes it by joining
            // the last corner back to the origin.
            XYZ[] corners = { XYZ.Zero, Host.Mm(4000), Host.Mm(4000, 3000), Host.Mm(0, 3000) };
            space.Boundary.Add(corners.Select((c, i) => new BoundarySegment(Line.CreateBound(c, corners[(i + 1) % 4]))).ToList());
            var symbol = h.Symbol(BuiltInCategory.OST_DuctTerminal);
            // The product id parameter on the symbol names variant AD7-160, which the picked
            // instance reports as its VariantId.
            h.Change(() => symbol.AddParameter(new InternalDefinition("magiProductId", BuiltInParameter.INVALID), StorageType.String, Guid.Empty).Set("AD7-160"));
            // The point (2000, 1500, 2700) mm lies inside the rectangle and below the 3000 mm
            // height, and only this terminal is joined to the supply system.
            var inside = Terminal(h, out var connector, symbol, Host.Mm(2000, 1500, 2700));
            connector.MEPSystem = supply;
            // 25 Pa is stored in internal units, and the instance is expected to report 25 again.
            h.Change(() => inside.AddParameter(new InternalDefinition("Ventilation Pressure Drop", BuiltInParameter.INVALID), StorageType.Double, Guid.Empty).Set(UnitUtils.ConvertToInternalUnits(25, UnitTypeId.Pascals)));
            // A second terminal of the same symbol stands at x = 6000 mm, outside the 4000 mm
            // room.
            Terminal(h, out _, symbol, Host.Mm(6000, 1500, 2700));
            var device = new AirDevice { ID = "AD7", Class = "dSupplyType", Variants = new List<AirDeviceVariant> { new AirDeviceVariant { ID = "AD7-160" } } };
            using (var t = new Transaction(h.Doc, "Store"))
            {
                t.Start();
                RevitUtils.SetElementMetaData(symbol.Family, key, device.SerializeObject());
                t.Commit();
            }
            // The queued pick selects the space when the service prompts.
            h.UiDoc.Selection.PickClicks.Enqueue(space.Id);

            SpaceProject project = Service(h).SpaceSelection("Pick a space", true);

            // Two terminals share the product, but one product and one instance come back, so only
            // the terminal inside the space counts.
            Assert.Equal("AD7", project.AirDevices.Single().ID);
            var instance = (AirDeviceInstance)project.SpaceList.Single().ProductInstances.Single();
            Assert.Equal(inside.UniqueId, instance.Id);
            Assert.Equal("AD7-160", instance.VariantId);
            Assert.Equal(supply.UniqueId, instance.SystemId);
            Assert.Equal(25, instance.PressureDrop, 6);
        }

        // The old terminal goes; the product is made from its data and placed at the instance's point in the space, with its connector and the room's settings.
        [P005Models.WpfFact]
        public void ReplacedDeviceIsThePlacedProductWithItsConnectorAndTheRoomSettings()
        {
            var h = new Host();
            CustomerData.CreateCustomerData("Acme", "Ventilation", "Acme", "AcmeDevice", "");
            // An air terminal template file is written in a FamilyTemplates folder beside the
            // assembly that holds ProductToRevit.
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(typeof(ProductToRevit).Assembly.Location), "FamilyTemplates")).FullName, "Metric Air Terminal.rft"), "template");
            P012.ParameterTests.InstallSharedParameterFile();
            // This space has no boundary, so the placement point comes from the device instance.
            var space = h.Change(() => new Autodesk.Revit.DB.Mechanical.Space(h.Doc) { Category = h.Cat(BuiltInCategory.OST_MEPSpaces), Name = "Office", LevelId = h.Level.Id });
            var old = Terminal(h, out _);
            // The single variant AD7-125 is marked selected and has the ALL product code "AD7
            // 125".
            var device = new AirDevice
            {
                ID = "AD7", Class = "dSupplyType", Manufacturer = "Maker", MarketAreas = "FIN", GeometryModelID = "qm_ts",
                ProductCodes = new List<ProductCode> { new ProductCode { Area = "ALL", Value = "AD7" } }, AirDeviceDimData = new AirDeviceDimData { Function = 100, D1 = 125, FlowMax = 60 },
                Variants = new List<AirDeviceVariant> { new AirDeviceVariant { ID = "AD7-125", Selected = "1", GeometryModelParams = "D=125;", ProductCodes = new List<ProductCode> { new ProductCode { Area = "ALL", Value = "AD7 125" } } } }
            };
            // Position is in millimetres, and Direction and Normal point along x and straight up.
            var placed = new AirDeviceInstance
            {
                VariantId = "AD7-125", Position = new Point3D(2000, 1500, 2700), Direction = new Point3D(1, 0, 0), Normal = new Point3D(0, 0, 1), AirFlow = 40,
                AdditionalProperties = new List<KeyValueItem>()
            };
            var pluginSpace = new Space { Id = space.UniqueId, Name = "Office", Level = h.Level, RoomSettings = new RoomSettings { NumberOfPeople = 3 } };

            // ReplaceDevice is expected to return the variant's product code, "AD7 125", not its
            // ID.
            Assert.Equal("AD7 125", Service(h).ReplaceDevice(pluginSpace, new AirDeviceInstance { Id = old.UniqueId }, placed, device, AirDeviceTests.Service(h)));

            Assert.Null(h.Doc.GetElement(old.Id));
            // Single shows that the old terminal is gone and exactly one new instance was placed.
            var terminal = new FilteredElementCollector(h.Doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Single();
            // The new symbol is named after the variant ID.
            Assert.Equal("AD7-125", terminal.Symbol.Name);
            // Mm converts the instance's 2000, 1500, 2700 mm into feet for the comparison.
            Assert.True(((LocationPoint)terminal.Location).Point.IsAlmostEqualTo(Host.Mm(2000, 1500, 2700)));
            Assert.Equal(40, terminal.GetAirFlow(out _), 6);
            Assert.Single(terminal.MEPModel.ConnectorManager.Connectors.Cast<Connector>());
            // Room settings with three people are stored on the new terminal under the room
            // settings key.
            Assert.Equal(3, XmlSerializeUtils.DeserializeObject<RoomSettings>(RevitUtils.GetElementMetaData(terminal, RevitUtils.GetElementDataKeyForRoomSettings())).NumberOfPeople);
        }
    }
}
