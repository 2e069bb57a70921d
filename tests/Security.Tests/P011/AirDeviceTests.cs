/*
 * Tests the ventilation service that reads and inserts air terminal devices in a host model.
 * Reading goes from a picked terminal to the product serialized in its family's metadata, and the
 * instance's flow goes to the variant whose id matches the type's product id. Inserting follows
 * one of two paths, set by whether the external host add-in has access. With access, the product
 * goes to that add-in's dataset, the add-in places its own family, and that family gets the
 * product data. Without it, a family is built from the product data and placed at the user's
 * click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.IO;
using BelviLix.Plugins;
using BelviLix.Plugins.Common;
using BelviLix.Plugins.McRevClient;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.Ventilation;
using BelviLix.Plugins.Revit;
using BelviLix.Plugins.Revit.Ventilation;
using Welvidor.BelviLix.API.V1;
using Welvidor.BelviLix.API.V1.Client;
using Xunit;
using UnitTypeId = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitTypeId;
using UnitUtils = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitUtils;

namespace Security.Tests.P011
{
    public class AirDeviceTests
    {
        /// <summary>
        /// Gives a service bound to the host's application and UI document; each test builds one
        /// just before using it.
        /// </summary>
        internal static VentilationRevitService Service(Host h)
        {
            var service = new VentilationRevitService(new UIControlledApplication(new ControlledApplication(h.App)), null);
            service.Initialize(h.App, h.UiDoc);
            return service;
        }

        // The product is stored on its family as the customer's metadata, the variant by the type's product id.
        [P005Models.WpfFact]
        public void PickedDeviceIsReadBackWithItsVariantsFlow()
        {
            var h = new Host();
            // The metadata key comes from the customer data, so storing and reading the product
            // must use the same customer values.
            string key = CustomerData.CreateCustomerData("Acme", "Ventilation", "Acme", "AcmeDevice", "").XRecordVariableName;
            var symbol = h.Symbol(BuiltInCategory.OST_DuctTerminal);
            // magiProductId on the type names the variant AD7-160, the one that takes the
            // instance's flow.
            h.Change(() => symbol.AddParameter(new InternalDefinition("magiProductId", BuiltInParameter.INVALID), StorageType.String, Guid.Empty).Set("AD7-160"));
            var terminal = h.Instance(symbol, XYZ.Zero);
            // 45 L/s is stored in internal units on the instance's duct flow parameter and must
            // read back as 45.
            h.Change(() => terminal.AddParameter(BuiltInParameter.RBS_DUCT_FLOW_PARAM, StorageType.Double).Set(UnitUtils.ConvertToInternalUnits(45, UnitTypeId.LitersPerSecond)));
            var device = new AirDevice { ID = "AD7", Class = "dSupplyType", Variants = new List<AirDeviceVariant> { new AirDeviceVariant { ID = "AD7-125" }, new AirDeviceVariant { ID = "AD7-160" } } };
            // The family's metadata is written inside a transaction, as it changes the model.
            using (var t = new Transaction(h.Doc, "Store"))
            {
                t.Start();
                RevitUtils.SetElementMetaData(symbol.Family, key, device.SerializeObject());
                t.Commit();
            }
            // The queued id answers the service's pick prompt with the terminal.
            h.UiDoc.Selection.PickClicks.Enqueue(terminal.Id);

            AirDevice read = Service(h).GetAirDevice();

            Assert.Equal("AD7", read.ID);
            Assert.Equal(45, read.Variants.Single(v => v.ID == "AD7-160").AirFlow, 3);
            // The variant the type doesn't name keeps an airflow of 0.
            Assert.Equal(0, read.Variants.Single(v => v.ID == "AD7-125").AirFlow);
        }
    
        // The BelviLix host add-in: takes the product into its dataset, then lets the user place its own family.
        private class BelviLixHost : IApiAccess, IApi, IProductManagement
        {
            public Host H;
            public FamilySymbol Symbol;
            /// <summary>
            /// Records the dataset stream's length so the test can check that it was not empty.
            /// </summary>
            public long DatasetBytes;
            public IApi Api => this;
            public IProductManagement ProductManagement => this;

            /// <summary>
            /// Rewrites productId through the ref parameter to "MC-" plus the id, which is the name
            /// the placed type ends up with.
            /// </summary>
            public ApiStatusCode AddProductToDataset(Stream db, int classId, string deviceType, ref string productId)
            {
                DatasetBytes = db.Length;
                productId = "MC-" + productId;
                return ApiStatusCode.Api_OK;
            }

            public ApiStatusCode StartProductInstallation(int classId, string productId)
            {
                // Renames the type to the product id it receives, then answers the placement
                // prompt with one click at (3, 4, 0). An OperationCanceledException from the
                // prompt ends placement without failing the call.
                H.Change(() => Symbol.Name = productId);
                H.UiDoc.PlacementClicks.Enqueue(new XYZ(3, 4, 0));
                try { H.UiDoc.PromptForFamilyInstancePlacement(Symbol); } catch (Autodesk.Revit.Exceptions.OperationCanceledException) { }
                return ApiStatusCode.Api_OK;
            }
        }

        [P005Models.WpfFact]
        public void WithTheHostAddInTheProductGoesToItsDatasetAndItsPlacedFamilyGetsTheData()
        {
            var h = new Host();
            var customer = CustomerData.CreateCustomerData("Acme", "Ventilation", "Acme", "AcmeDevice", "");
            // With StoreProductMetaData set, the placed family gets the product serialized into
            // its metadata, which is read back below.
            customer.StoreProductMetaData = true;
            var host = new BelviLixHost { H = h, Symbol = h.Symbol(BuiltInCategory.OST_DuctTerminal) };
            var variant = new AirDeviceVariant
            {
                ID = "AD7-125", Selected = "1", GeometryModelParams = "D=125;", AirFlow = 40, PressureDrop = 25,
                ProductCodes = new List<ProductCode> { new ProductCode { Area = "ALL", Value = "AD7 125" } },
                AdditionalProperties = new List<KeyValueItem> { new KeyValueItem { Item = "Colour", Value = "White", Visible = true } }
            };
            var device = new AirDevice
            {
                ID = "AD7", Class = "dSupplyType", Manufacturer = "Maker", MarketAreas = "FIN", GeometryModelID = "qm_ts",
                ProductCodes = new List<ProductCode> { new ProductCode { Area = "ALL", Value = "AD7" } },
                AirDeviceDimData = new AirDeviceDimData { Function = 100, D1 = 125, FlowMax = 60 }, Variants = new List<AirDeviceVariant> { variant }
            };
            ((IApiAccessServer)new McAccessServer()).OnAccessGranted(host);
            try
            {
                // The insert returns the variant's product code for area ALL, "AD7 125", not the
                // device's "AD7".
                Assert.Equal("AD7 125", Service(h).InsertAirDevice(device, false));
            }
            finally
            {
                // The access flag is static, so it is reset even when the insert fails, keeping it
                // out of later tests.
                McRevApiClient.ApiAccessGranted = false;
            }

            Assert.True(host.DatasetBytes > 0);
            Family family = host.Symbol.Family;
            // Exactly one instance is placed, and its type carries the "MC-" name the add-in gave
            // it.
            Assert.Equal("MC-AD7-125", new FilteredElementCollector(h.Doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Single().Symbol.Name);
            Assert.Equal("AD7", Utils.DeserializeToProduct(RevitUtils.GetElementMetaData(family, customer.XRecordVariableName)).ID);
            // Opening the family shows the parameters added from the product: the visible
            // additional property Colour and the airflow parameter, with no flow warning parameter
            // for this 40 L/s variant.
            Document familyDocument = h.Doc.EditFamily(family);
            Assert.NotNull(familyDocument.FamilyManager.get_Parameter("Colour"));
            Assert.NotNull(familyDocument.FamilyManager.get_Parameter(ProductToRevit.AirflowParamName));
            Assert.Null(familyDocument.FamilyManager.get_Parameter(ProductToRevit.FlowWarningName));
        }

        // Without the host add-in the family is made from the product data; the placed terminal takes its model's connector, flow and offset.
        [P005Models.WpfFact]
        public void WithoutTheHostAddInTheDeviceIsPlacedWithItsModelsConnectorFlowAndOffset()
        {
            var h = new Host();
            CustomerData.CreateCustomerData("Acme", "Ventilation", "Acme", "AcmeDevice", "");
            // The family is built from an air terminal template looked up in a FamilyTemplates
            // folder next to the assembly holding ProductToRevit.
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(typeof(ProductToRevit).Assembly.Location), "FamilyTemplates")).FullName, "Metric Air Terminal.rft"), "template");
            P012.ParameterTests.InstallSharedParameterFile();
            var variant = new AirDeviceVariant { ID = "AD7-125", Selected = "1", GeometryModelParams = "D=125;", AirFlow = 40, Offset = 2700, ProductCodes = new List<ProductCode> { new ProductCode { Area = "ALL", Value = "AD7 125" } } };
            var device = new AirDevice
            {
                ID = "AD7", Class = "dSupplyType", Manufacturer = "Maker", MarketAreas = "FIN", GeometryModelID = "qm_ts",
                ProductCodes = new List<ProductCode> { new ProductCode { Area = "ALL", Value = "AD7" } },
                AirDeviceDimData = new AirDeviceDimData { Function = 100, D1 = 125, FlowMax = 60 }, Variants = new List<AirDeviceVariant> { variant }
            };
            // One placement click at (3, 4, 0) answers the prompt.
            h.UiDoc.PlacementClicks.Enqueue(new XYZ(3, 4, 0));
            // With access off, the insert builds and places the family itself.
            McRevApiClient.ApiAccessGranted = false;

            Assert.Equal("AD7 125", Service(h).InsertAirDevice(device, false));

            var terminal = new FilteredElementCollector(h.Doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Single();
            Assert.Equal("AD7-125", terminal.Symbol.Name);
            // The placed terminal has a single connector, and it is HVAC.
            Assert.Equal(Domain.DomainHvac, terminal.MEPModel.ConnectorManager.Connectors.Cast<Connector>().Single().Domain);
            Assert.Equal(40, terminal.GetAirFlow(out _), 6);
            // An offset of 2700 mm becomes 2700 / 304.8 ≈ 8.858 ft on the free host offset
            // parameter.
            Assert.Equal(2700 / 304.8, terminal.get_Parameter(BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM).AsDouble(), 6);
        }
    }
}
