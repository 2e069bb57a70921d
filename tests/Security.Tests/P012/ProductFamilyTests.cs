/*
 * Checks making a family from product data in a catalogue database. It does so from plug-in XML
 * through CPluginFamilyCreator, by reading a product's data through the unsafe QpdUtils calls, and
 * through CFamilyCreator when the data cannot be opened or lacks the product. Folder writes what
 * each test starts from: a temp folder with an equipment template and a catalogue built through
 * CQbaseFile against the definition file beside the QPD assembly.
 */
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Qbase;
using Welvidor.RevitCommonUtils;
using Xunit;

namespace Security.Tests.P012
{
    [Collection("P012")]
    public class ProductFamilyTests
    {
        /// <summary>
        /// This is the database definition file beside the QPD assembly; each database here is
        /// opened against it.
        /// </summary>
        private static readonly string Ddq = Path.Combine(Path.GetDirectoryName(typeof(BelviLix.Plugins.QPD.QPDManager).Assembly.Location), "MagiQPD.ddq");

        // A catalogue written through the database engine: a stop valve with its model record.
        private static string Folder()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "P012Product")).FullName;
            File.WriteAllText(Path.Combine(folder, "Metric Mechanical Equipment.rft"), "template");
            var db = new CQbaseFile();
            Assert.True(db.openDatabase(Ddq, Path.Combine(folder, "Catalogue.qpd"), true));
            // The product record "VALVE-15" gets "qm15" in a string field, which is the key of the
            // next record; that record's attachment holds the two bytes 0x1A, 0xFF. Each create,
            // set and save must succeed in turn.
            Assert.True(db.createRec(5461576, "VALVE-15") && db.setStr(1525, "qm15") && db.saveRec());
            Assert.True(db.createRec(4476241, "qm15") && db.setAttachment(new MemoryStream(new byte[] { 0x1A, 0xFF })) && db.saveRec());
            db.closeDatabase();
            ParameterTests.InstallSharedParameterFile();
            return folder;
        }

        // A product of the shipped catalogue, with the model parameters the XML asks for.
        [Fact]
        public void PluginXmlGivesAFamilyOfTheProductInTheProject()
        {
            var folder = Folder();
            File.WriteAllText(Path.Combine(folder, "Metric Air Terminal.rft"), "template");
            var project = new Document(new Application(), "Project");
            // The QPD file is the catalogue in the Databases folder beside the definition file,
            // not the temp one; the temp folder supplies only the templates.
            var xml = "<Product><QPD><Filename>" + Path.Combine(Path.GetDirectoryName(Ddq), "Databases", "Catalogue.qpd") + "</Filename></QPD><DDQ><Filename>"
                + Ddq + "</Filename></DDQ><TemplateFolder>" + folder
                + "</TemplateFolder><QPDClass><Name>dSupplyType</Name></QPDClass><ProductID>TS1-125</ProductID><RfaName>Supply device</RfaName><QModelParams>D=160;</QModelParams></Product>";

            var symbol = new CPluginFamilyCreator(project.Application, project, new MemoryStream(Encoding.UTF8.GetBytes(xml))).CreateFamily();

            Assert.Equal("Supply device", symbol.Family.Name);
            Assert.Equal((int)BuiltInCategory.OST_DuctTerminal, symbol.Family.FamilyCategory.Id.IntegerValue);
            Assert.True(symbol.IsActive);
            // "D=160;" gives a 160 mm diameter, so the family's single connector has a radius of
            // 80 mm, or 80 / 304.8 in feet.
            Assert.Equal(80 / 304.8, ((ConnectorElement)new FilteredElementCollector(project.EditFamily(symbol.Family)).OfClass(typeof(ConnectorElement)).Single()).Radius, 9);
        }

        [Fact]
        public unsafe void ProductDataIsReadFromTheOpenDatabaseOnly()
        {
            var folder = Folder();
            // qb is an unopened default struct, and reading through it fails until openQb has
            // opened the catalogue.
            var qb = default(CQbase);
            var data = new CQbDataConverter("00");
            Assert.False(QpdUtils.getProductQbData(&qb, "", new CQbProductKey("VALVE-15", 303), 1, ref data));
            Assert.True(QpdUtils.openQb(&qb, Ddq, Path.Combine(folder, "Catalogue.qpd"), true));
            Assert.True(QpdUtils.getProductQbData(&qb, "", new CQbProductKey("VALVE-15", 303), 1, ref data));
            // The product's attachment comes back as hex text: bytes 0x1A and 0xFF give "1AFF".
            Assert.Equal("1AFF", data.ToString());
            // A product that is not in the catalogue returns false.
            Assert.False(QpdUtils.getProductQbData(&qb, "", new CQbProductKey("FAN-250", 210), 1, ref data));
            qb.close();
        }

        [Fact]
        public void ProductMissingFromTheProductDataIsAnError()
        {
            var folder = Folder();
            var project = new Document(new Application(), "Project");
            var creator = new CFamilyCreator(project.Application, project, folder);
            // A single byte does not open as product data, so CreateFamily returns one result with
            // the open error.
            var settings = new CProductDataSettings { SourceQb = new MemoryStream(new byte[] { 1 }), ProductID = "VALVE-15", RfaName = "x" };
            FamilySymbol symbol = null;

            var result = creator.CreateFamily(settings, null, ref symbol);

            Assert.Equal("Product data could not be opened", Assert.Single(result).description);
            settings.SourceQb = new MemoryStream(File.ReadAllBytes(Path.Combine(folder, "Catalogue.qpd")));
            // The real catalogue opens but has no such product, which gives one "not found" result
            // and leaves symbol null.
            settings.ProductID = "NO-SUCH";
            result = creator.CreateFamily(settings, null, ref symbol);
            Assert.Equal("Product not found in the product data", Assert.Single(result).description);
            Assert.Null(symbol);
        }
    }
}
