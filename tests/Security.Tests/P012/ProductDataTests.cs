/*
 * Checks that ProductToRevit turns an air device, whose product data is written to a temporary
 * database, into a duct terminal family whose symbol is the selected variant. The data is kept as
 * a memory stream, and the temp file is deleted before use. The test inspects the family's stored
 * product data, its connector and its type parameters. It then inserts the product a second time
 * to see that the family is reused.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.Ventilation;
using BelviLix.Plugins.QPD;
using BelviLix.Plugins.Revit;
using Welvidor.RevitCommonUtils;
using Xunit;

namespace Security.Tests.P012
{
    [Collection("P012")]
    public class ProductDataTests
    {
        [Fact]
        public void AirDeviceDatabaseFrom009GivesTheFamilyOfItsVariantWithTheModelsConnector()
        {
            var variant = new AirDeviceVariant { ID = "AD7-125", Selected = "1", GeometryModelParams = "D=125;", ProductCodes = new List<ProductCode> { new ProductCode { Area = "ALL", Value = "AD7 125" } } };
            var device = new AirDevice
            {
                ID = "AD7", Class = "dSupplyType", Manufacturer = "Maker", MarketAreas = "FIN", GeometryModelID = "qm_ts",
                ProductCodes = new List<ProductCode> { new ProductCode { Area = "ALL", Value = "AD7" } },
                AirDeviceDimData = new AirDeviceDimData { Function = 100, D1 = 125, FlowMax = 60 },
                Variants = new List<AirDeviceVariant> { variant }
            };
            // device is passed by ref; the call fills QpdTempFileName and QpdMemoryStream, and
            // only the stream is used once the file is deleted.
            QPDManager.CreateTempDatabase(ref device);
            QPDManager.DeleteTempDatabase(device.QpdTempFileName);
            // The air terminal template goes into FamilyTemplates beside the ProductToRevit
            // assembly.
            var templates = Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(typeof(ProductToRevit).Assembly.Location), "FamilyTemplates")).FullName;
            File.WriteAllText(Path.Combine(templates, "Metric Air Terminal.rft"), "template");
            ParameterTests.InstallSharedParameterFile();
            var project = new Document(new Application(), "Project");
            // status stays "" when the symbol is made without a problem.
            string status = "";

            var symbol = new ProductToRevit("app", project.Application, new UIDocument(project), device.QpdMemoryStream, device).GetFamilySymbol(ref status);

            Assert.Equal("", status);
            // The symbol takes the variant's ID and the family takes the device's ID.
            Assert.Equal("AD7-125", symbol.Name);
            Assert.Equal("AD7", symbol.Family.Name);
            Assert.Equal((int)BuiltInCategory.OST_DuctTerminal, symbol.Family.FamilyCategory.Id.IntegerValue);
            var stored = new CMagiProductData(symbol.Family);
            Assert.Equal("AD7", stored.productFamilyId);
            // The family stores the model file named by GeometryModelID, "qm_ts.qmd", from the
            // Models folder beside the QPD assembly.
            Assert.Equal(File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(typeof(QPDManager).Assembly.Location), "Models", "qm_ts.qmd")), stored.qpdData.bytes);
            // The model's connection point: a round duct connector of the variant's D (125 mm) on top, facing up.
            var connector = (ConnectorElement)new FilteredElementCollector(project.EditFamily(symbol.Family)).OfClass(typeof(ConnectorElement)).Single();
            Assert.Equal(Domain.DomainHvac, connector.Domain);
            // The variant's "D=125;" gives a 125 mm diameter, so the radius is 62.5 mm, or 62.5 /
            // 304.8 in feet; the connector sits 300 mm up.
            Assert.Equal(62.5 / 304.8, connector.Radius, 9);
            Assert.True(connector.Origin.IsAlmostEqualTo(new XYZ(0, 0, 300 / 304.8)) && connector.CoordinateSystem.BasisZ.IsAlmostEqualTo(XYZ.BasisZ));
            // The type carries the variant's D, the product's part class and its class in the product data.
            Assert.Equal(125 / 304.8, symbol.LookupParameter("D").AsDouble(), 9);
            Assert.Equal("201", symbol.LookupParameter("ClassificationClassIdentifier").AsString());
            Assert.Equal(4477761, symbol.LookupParameter("magiQpdClassId").AsInteger());
            // Inserted again, the product takes its family.
            Assert.Same(symbol, new ProductToRevit("app", project.Application, new UIDocument(project), device.QpdMemoryStream, device).GetFamilySymbol(ref status));
            // The second call returns the symbol already in the project, so the project still
            // holds a single family.
            Assert.Single(new FilteredElementCollector(project).OfClass(typeof(Family)));
        }
    }
}
