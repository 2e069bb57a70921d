using System.IO;
using System.Text;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Welvidor.RevitCommonUtils;
using Xunit;

namespace Security.Tests.P012
{
    [Collection("P012")]
    public class ProductFamilyTests
    {
        private static string Folder()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "P012Product")).FullName;
            File.WriteAllText(Path.Combine(folder, "Metric Mechanical Equipment.rft"), "template");
            File.WriteAllText(Path.Combine(folder, "Catalogue.qpd"), "products");
            File.WriteAllText(Path.Combine(folder, "Catalogue.ddq"), "dictionary");
            CQbaseProducts.add("FAN-250", 210, default(CGmModel));
            CPartFamilyData.register((CQpd.partClassId)210, 220);
            return folder;
        }

        [Fact]
        public void PluginXmlGivesAFamilyOfTheProductInTheProject()
        {
            var folder = Folder();
            var project = new Document(new Application(), "Project");
            var xml = "<Product><QPD><Filename>" + Path.Combine(folder, "Catalogue.qpd") + "</Filename></QPD><DDQ><Filename>"
                + Path.Combine(folder, "Catalogue.ddq") + "</Filename></DDQ><TemplateFolder>" + folder
                + "</TemplateFolder><QPDClass><Id>210</Id></QPDClass><ProductID>FAN-250</ProductID><RfaName>Roof fan</RfaName></Product>";

            var symbol = new CPluginFamilyCreator(project.Application, project, new MemoryStream(Encoding.UTF8.GetBytes(xml))).CreateFamily();

            Assert.Equal("Roof fan", symbol.Family.Name);
            Assert.Equal((int)BuiltInCategory.OST_MechanicalEquipment, symbol.Family.FamilyCategory.Id.IntegerValue);
            Assert.True(symbol.IsActive);
        }

        [Fact]
        public unsafe void ProductDataIsReadFromTheOpenDatabaseOnly()
        {
            var folder = Folder();
            CQbaseProducts.add("VALVE-15", 303, default(CGmModel), new byte[] { 0x1A, 0xFF });
            var qb = default(CQbase);
            var data = new CQbDataConverter("00");
            Assert.False(QpdUtils.getProductQbData(&qb, "", new CQbProductKey("VALVE-15", 303), 1, ref data));
            Assert.True(QpdUtils.openQb(&qb, Path.Combine(folder, "Catalogue.ddq"), Path.Combine(folder, "Catalogue.qpd"), true));
            Assert.True(QpdUtils.getProductQbData(&qb, "", new CQbProductKey("VALVE-15", 303), 1, ref data));
            Assert.Equal("1AFF", data.ToString());
            Assert.False(QpdUtils.getProductQbData(&qb, "", new CQbProductKey("FAN-250", 210), 1, ref data));
            qb.close();
        }

        [Fact]
        public void ProductMissingFromTheProductDataIsAnError()
        {
            var folder = Folder();
            var project = new Document(new Application(), "Project");
            var creator = new CFamilyCreator(project.Application, project, folder);
            var settings = new CProductDataSettings { SourceQb = new MemoryStream(new byte[] { 1 }), ProductID = "NO-SUCH", RfaName = "x" };
            FamilySymbol symbol = null;

            var result = creator.CreateFamily(settings, null, ref symbol);

            Assert.Equal(COperationResult.ResultType.unhandledExecutionError, result.result);
            Assert.Null(symbol);
            settings.ProductID = "FAN-250";
            result = creator.CreateFamily(settings, null, ref symbol);
            Assert.Equal(COperationResult.ResultType.Success, result.result);
            Assert.Equal("x", symbol.Family.Name);
        }
    }
}
