/*
 * Tests QPDManager, which writes product data into a temporary database and reads products back
 * from it. Each writing test follows the same order: open a temporary database for the product,
 * create or copy records, then close it. A second manager then opens the file by its path together
 * with the definition file and checks records by key. Finally DeleteDB removes the temporary file.
 * Other tests cover catalogue copying by product code, hood modules whose devices are renamed,
 * shunt pipe connections, refusal of incomplete input, and the static mapping of class and
 * attribute names to numeric identifiers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.MagiQpd;
using BelviLix.Plugins.Models.Hood;
using BelviLix.Plugins.Models.Piping;
using BelviLix.Plugins.Models.Shunt;
using BelviLix.Plugins.Models.Ventilation;
using BelviLix.Plugins.QPD;
using Qbase;
using Xunit;

namespace Security.Tests.P009
{
    public class QPDManagerTests
    {
        /// <summary>
        /// The definition file, the catalogue and the geometry models are expected beside the
        /// QPDManager assembly.
        /// </summary>
        private static readonly string Dir = Path.GetDirectoryName(typeof(QPDManager).Assembly.Location);
        private static readonly string Ddq = Path.Combine(Dir, "MagiQPD.ddq");
        private static readonly string Catalogue = Path.Combine(Dir, "Databases", "Catalogue.qpd");

        /// <summary>
        /// One product code valid in every market area ("ALL").
        /// </summary>
        private static List<ProductCode> Codes(string all) => new List<ProductCode> { new ProductCode { Area = "ALL", Value = all } };

        /// <summary>
        /// Fills a variant with the fields the record writer reads: ID, selection flag, a product
        /// code equal to the ID, geometry parameters and a pressure-drop curve of 30 at flow 20.
        /// </summary>
        private static T Variant<T>(T variant, string id) where T : AirDeviceVariant
        {
            variant.ID = id;
            variant.Selected = "1";
            variant.ProductCodes = Codes(id);
            variant.GeometryModelParams = "D=100;";
            variant.DpCurve = new DpCurve { FlowRef = 20, DpRef = 30 };
            return variant;
        }

        /// <summary>
        /// Fills the device fields that the record writer copies. The device-level dimension data
        /// (D1 125) is the value that later turns up on the variant.
        /// </summary>
        private static T Device<T>(T device, string cls, params AirDeviceVariant[] variants) where T : AirDevice
        {
            device.ID = "AD1";
            device.Class = cls;
            device.ProductCodes = Codes("AD");
            device.Manufacturer = "Maker";
            device.MarketAreas = "FIN, SWE";
            device.GeometryModelID = "qm_ts";
            device.AirDeviceDimData = new AirDeviceDimData { Function = 100, D1 = 125, FlowMax = 60 };
            device.Variants = new List<AirDeviceVariant>(variants);
            return device;
        }

        // Builds the temporary database of the device, then reads the product back from it.
        private static AirDevice BuildAndRead(AirDevice device, Action<QPDManager> create)
        {
            var qpd = new QPDManager();
            qpd.OpenTempDb(ref device);
            try
            {
                create(qpd);
                qpd.CloseDB();
                // Closing must come before this check: the memory stream of the device is only
                // expected to be filled once the database is closed.
                Assert.True(device.QpdMemoryStream.Length > 0);
                // Reads through a separate manager opened on the temporary file, so the result
                // reflects what was actually written.
                var reader = new QPDManager(Ddq, device.QpdTempFileName);
                Assert.True(reader.OpenDatabase());
                var read = (AirDevice)reader.ReadProduct(device.ID, device.Class);
                reader.CloseDatabase();
                return read;
            }
            finally
            {
                // In finally, so the temporary file is deleted even when an assertion fails.
                qpd.DeleteDB(device.QpdTempFileName);
            }
        }

        [Fact]
        public void AirDeviceRecordsAreWrittenFromItsModel()
        {
            var variant = Variant(new AirDeviceVariant(), "AD1-1");
            variant.AirDpExponent = 1.5f;
            variant.SoundGeneration = new List<QvDpLwPoint> { new QvDpLwPoint { Flow = 20, Dp = 30, Lw125 = 44 } };
            variant.Adlw = new List<ADlw> { new ADlw { Adjustment = 3, Lw63 = 7 } };
            variant.ElectConnData = new ElectConnDimData { Phases = 3, Voltage = 400 };
            var device = Device(new AirDevice(), "dSupplyType", variant);

            var read = BuildAndRead(device, qpd => qpd.CreateAirDeviceRecords(device));

            // Market areas are stored with the spaces after commas removed: "FIN, SWE" becomes
            // "FIN,SWE".
            Assert.Equal("FIN,SWE", read.MarketAreas);
            // The dimension data moves from the device to each variant on writing. The device
            // reads back with D1 0 and the variant with 125.
            Assert.Equal(0, read.AirDeviceDimData.D1);
            var readVariant = read.Variants[0];
            Assert.Equal("AD1-1", readVariant.ID);
            Assert.Equal(125, readVariant.AirDeviceDimData.D1);
            Assert.Equal(30, readVariant.DpCurve.DpRef);
            Assert.Equal(1.5f, readVariant.AirDpExponent);
            Assert.Equal(44, readVariant.SoundGeneration[0].Lw125);
            Assert.Equal(3, readVariant.Adlw[0].Adjustment);
            // When the device carries no encoded geometry, the writer embeds the file
            // Models/qm_ts.qmd named by GeometryModelID. It reads back byte for byte as Base64.
            Assert.Equal(File.ReadAllBytes(Path.Combine(Dir, "Models", "qm_ts.qmd")), Convert.FromBase64String(read.GeometryModel64bitEncoded));
        }

        [Fact]
        public void ClimateBeamRecordsCarryWaterData()
        {
            var variant = Variant(new ClimateBeamVariant(), "CB1-1");
            variant.HeatingCurve = new DpCurve { FlowRef = 0.1f, DpRef = 9 };
            var beam = Device(new ClimateBeam(), "CoolingBeamType", variant);
            // Only cooling dimension data is set. The reader then leaves the heating dimension
            // data null instead of filling it with defaults.
            beam.CoolingDeviceDimData = new HeatingCoolingDimData { Dn = 15, Function = 2, FlowMax = 0.2f };
            // A geometry model already present on the beam is stored as given and read back
            // unchanged, instead of being loaded from the model folder.
            beam.GeometryModel64bitEncoded = Convert.ToBase64String(Encoding.ASCII.GetBytes("beam"));

            var read = (ClimateBeam)BuildAndRead(beam, qpd => qpd.CreateClimateBeamRecords(beam));

            Assert.Equal(15, read.CoolingDeviceDimData.Dn);
            Assert.Equal(0.2f, read.CoolingDeviceDimData.FlowMax);
            Assert.Null(read.HeatingDeviceDimData);
            Assert.Equal(9, ((ClimateBeamVariant)read.Variants[0]).HeatingCurve.DpRef);
            Assert.Equal(beam.GeometryModel64bitEncoded, read.GeometryModel64bitEncoded);
        }

        [Fact]
        public void AirDeviceWithoutCommonProductCodeIsRefused()
        {
            var device = Device(new AirDevice(), "dSupplyType", Variant(new AirDeviceVariant(), "AD1-1"));
            // With the only product code restricted to one area, the device has no code for all
            // areas, and writing fails with a generic message.
            device.ProductCodes[0].Area = "FIN";
            var qpd = new QPDManager();
            qpd.OpenTempDb(ref device);
            Assert.Equal("Database handling error.", Assert.Throws<Exception>(() => qpd.CreateAirDeviceRecords(device)).Message);
            qpd.CloseDB();
            qpd.DeleteDB(device.QpdTempFileName);
        }

        /// <summary>
        /// A device that holds only a family code and a variant code. Everything else comes from
        /// the catalogue copy.
        /// </summary>
        private static AirDevice CatalogueDevice(string familyCode, string variantCode)
        {
            return new AirDevice { Class = "dSupplyType", ProductCodes = Codes(familyCode), Variants = { new AirDeviceVariant { Selected = "1", ProductCodes = Codes(variantCode) } } };
        }

        [Fact]
        public void CatalogueProductIsCopiedByProductCode()
        {
            var device = CatalogueDevice("TS", "TS-125");
            var qpd = new QPDManager();
            qpd.OpenTempDb(ref device);
            // Without a folder argument the copy reads from the default catalogue. It fills in the
            // device's ID, variant, size index, geometry parameters, type, installation and sizing
            // mode.
            qpd.CopyAirDeviceRecords(ref device);
            qpd.CloseDB();

            Assert.Equal("TS1", device.ID);
            Assert.Equal("TS1-125", device.GetSelectedVariantId());
            // The selected variant TS1-125 sits at size index 1 of the copied family.
            Assert.Equal(1u, device.VariantSizeIndex);
            Assert.Equal("D=125;", device.Variants[0].GeometryModelParams);
            Assert.Equal("Supply", device.DeviceType);
            Assert.Equal("CH", device.InstallationDefinition);
            Assert.Equal(2, device.SizingMode);
            var copy = new QPDManager(Ddq, device.QpdTempFileName);
            Assert.True(copy.OpenDatabase());
            // The copy brings the whole family, including the TS1-100 size that was not selected,
            // and the geometry model qm_ts. It leaves out unrelated catalogue records such as KS.
            Assert.True(copy.FetchEqualRec(4477761u, "TS1-100"));
            Assert.True(copy.FetchEqualRec(4476241u, "qm_ts"));
            Assert.False(copy.FetchEqualRec(4477761u, "KS"));
            copy.CloseDatabase();
            qpd.DeleteDB(device.QpdTempFileName);
        }

        [Theory]
        [InlineData("XX", "TS-125", "")]
        [InlineData("TS", "TS-999", "")]
        [InlineData("TS", "TS-125", "empty")]
        public void CatalogueCopyFailsWithoutProductOrCatalogue(string familyCode, string variantCode, string source)
        {
            var device = CatalogueDevice(familyCode, variantCode);
            // An empty source means the default catalogue. Otherwise a fresh, empty temporary
            // folder is created and passed as the source.
            string folder = source == "" ? "" : Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            var qpd = new QPDManager();
            qpd.OpenTempDb(ref device);
            var error = Assert.Throws<Exception>(() => qpd.CopyAirDeviceRecords(ref device, folder));
            Assert.EndsWith(source == "" ? "Product not found." : "Error in source database handling.", error.Message);
            qpd.CloseDB();
            qpd.DeleteDB(device.QpdTempFileName);
        }

        [Fact]
        public void HoodModulesAreCopiedAndRenamed()
        {
            // A hood module with both an extract and a supply device and two separators.
            // DbIdExtract, DbIdSupply and DbIdExtension make up the suffixes of the renamed device
            // IDs.
            var module = new HoodModule
            {
                ProductId = "KH-1200", HasSupplyDevice = true, Height = 300, Width = 1200, DbIdExtract = "-E", DbIdSupply = "-S", DbIdExtension = "1",
                QModelParameters = "L=1200;", ExtractConnSize = 160, SupplyConnSize = 200,
                HoodSeparators = new List<HoodSeparator> { new HoodSeparator { SeparatorType = "FS" }, new HoodSeparator { SeparatorType = "UV", Number = 2 } }
            };
            var hood = new Hood { HoodModules = new List<HoodModule> { module } };
            var qpd = new QPDManager();
            qpd.OpenTempDb(ref hood);
            qpd.CopyHoodRecords(ref hood);
            qpd.CloseDB();

            // Renaming appends the module suffixes to the catalogue IDs. Extract KE-UV becomes
            // KE-UV-E1 and supply KS-300 becomes KS-300-S1.
            Assert.Equal("KE-UV-E1", module.ExtractDeviceId);
            Assert.Equal("KS-300-S1", module.SupplyDeviceId);
            Assert.Equal(new short[] { 1, 2 }, new[] { module.ExtractDeviceSizingMode, module.SupplyDeviceSizingMode });
            Assert.True(hood.QpdMemoryStream.Length > 0);
            var copy = new QPDManager(Ddq, hood.QpdFileName);
            Assert.True(copy.OpenDatabase());
            // Only the renamed records are in the result. Neither the catalogue IDs nor the family
            // KS are present under their own names.
            Assert.False(copy.FetchEqualRec(4474177u, "KE-UV") || copy.FetchEqualRec(4477761u, "KS") || copy.FetchEqualRec(4477761u, "KS-300"));
            Assert.True(copy.FetchEqualRec(4474177u, "KE-UV-E1"));
            // The module's model parameters and its extract connection size of 160 are written
            // into the renamed extract record.
            Assert.Equal("L=1200;", copy.GetStringAttribute(1507));
            int shape = -1; double d1 = 0, d2 = 0;
            copy.GetConnectionInfoFromAirDeviceDimData(ref shape, ref d1, ref d2);
            Assert.Equal(160, d1);
            // The first curve and the one of separator number 2 stay, with their sound points.
            Assert.Equal(new float[] { 20, 40, 22, 42 }, copy.GetSoundGenerationAttribute().Select(point => point.Flow));
            Assert.True(copy.FetchEqualRec(4477761u, "KS-300-S1"));
            Assert.Equal("Maker", copy.GetStringAttribute(1503));
            // The supply record keeps its own sound points, 10, 30, 11, 31, separate from the
            // extract record's.
            Assert.Equal(new float[] { 10, 30, 11, 31 }, copy.GetSoundGenerationAttribute().Select(point => point.Flow));
            Assert.True(copy.FetchEqualRec(4476241u, "qm_ks"));
            copy.CloseDatabase();
            qpd.DeleteDB(hood.QpdFileName);
        }

        /// <summary>
        /// A shunt whose model parameters carry the pipe sizes. The writer turns these into pipe
        /// connections.
        /// </summary>
        private static Shunt NewShunt(string modelParams) => new Shunt
        {
            ProductID = "SH1", ProductCode = "SH-20", Manufacturer = "Maker", DescriptionGBR = "Shunt", DescriptionSWE = "Shunt", MarketArea = "ALL",
            ProductURL = "", SizingMode = 1, GeometryModelID = "qm_ts", QModelParams = modelParams, CValve = new ControlValve { Position = 1 }
        };

        [Fact]
        public void ShuntRecordsHoldItsPipeConnections()
        {
            // Four sizes D1 to D4 become four pipe connections.
            var shunt = NewShunt("D1=20;D2=20;D3=25;D4=32;");
            var qpd = new QPDManager();
            qpd.OpenTempDb(ref shunt);
            qpd.CreateShuntRecords(shunt);
            // Copies the database into the shunt's stream and model bytes before the close.
            qpd.GetDatabaseStream(ref shunt);
            qpd.CloseDB();

            Assert.True(shunt.QpdMemoryStream.Length > 0);
            Assert.Equal(File.ReadAllBytes(Path.Combine(Dir, "Models", "qm_ts.qmd")), shunt.QModel);
            var db = new CQbaseFile();
            // Opens the file directly with the Qbase library to check the raw connection array
            // without any help from QPDManager.
            Assert.True(db.openDatabase(Ddq, shunt.QpdFileName, false) && db.fetchEqualRec(5591880u, "SH1"));
            var connections = (CqpdPipeConnectionInfo[])db.getStructArray(1695, typeof(CqpdPipeConnectionInfo));
            // Each connection shows its ID, DN from the D parameter, a function ID and a sub-item
            // ID. D1 and D2 both come out with DN 20, and D3 and D4 with 25 and 32.
            Assert.Equal(new[] { "301 20 10 101", "302 20 11 101", "303 25 20 201", "304 32 21 201" },
                connections.Select(c => $"{c.connId} {c.dn} {c.functionId} {c.subItemId}"));
            Assert.True(db.fetchEqualRec(4476241u, "qm_ts"));
            db.closeDatabase();
            qpd.DeleteDB(shunt.QpdFileName);
        }

        [Fact]
        public void ShuntWithoutPipeSizesIsRefused()
        {
            // With only D1 given, the writer stops with a numbered error rather than writing
            // partial connections.
            var shunt = NewShunt("D1=20;");
            var qpd = new QPDManager();
            qpd.OpenTempDb(ref shunt);
            Assert.Equal("Database handling error (7).", Assert.Throws<Exception>(() => qpd.CreateShuntRecords(shunt)).Message);
            qpd.CloseDB();
            qpd.DeleteDB(shunt.QpdFileName);
        }

        [Fact]
        public void ProductIsReadFromDatabase()
        {
            var qpd = new QPDManager(Ddq, Catalogue);
            Assert.True(qpd.OpenDatabase());
            // Reading the catalogue product TS1 returns all its variants. Only the first one is
            // marked selected, and the second has a selection flag of null.
            var device = (AirDevice)qpd.ReadProduct("TS1", "dSupplyType");
            Assert.Equal("Round supply diffuser", device.Descriptions[0].Description);
            Assert.Equal(new[] { "1", null }, new[] { device.Variants[0].Selected, device.Variants[1].Selected });
            Assert.Equal(35, device.Variants[1].DpCurve.DpRef);
            Assert.Equal(File.ReadAllBytes(Path.Combine(Dir, "Models", "qm_ts.qmd")), Convert.FromBase64String(device.GeometryModel64bitEncoded));
            // A product-code lookup returns the record ID, or an empty string when nothing matches
            // or the class name is unknown.
            Assert.Equal("TS1-125", qpd.FindRecordIDWithProductCode("TS-125", "dSupplyType"));
            Assert.Equal("", qpd.FindRecordIDWithProductCode("XX-999", "dSupplyType"));
            Assert.Equal("", qpd.FindRecord(new Dictionary<short, string> { { 1562, "TS-125" } }, "noClass"));
            // An unknown product ID throws instead of returning null.
            Assert.Throws<Exception>(() => qpd.ReadProduct("TS9", "dSupplyType"));
            Assert.True(qpd.CloseDatabase());
        }

        [Fact]
        public void ClassAndAttributeIdsAreMapped()
        {
            // The name lookups return 0 or an empty string for unknown names. The server class ID
            // and server class name lookups reverse each other.
            Assert.Equal(4342595u, QPDManager.MagiQpdClassId("CoolingBeamType"));
            Assert.Equal(0u, QPDManager.MagiQpdClassId("Unknown"));
            Assert.Equal("dClimateBeamType", QPDManager.MagiQpdSrvClassName("CoolingBeamType"));
            Assert.Equal("", QPDManager.MagiQpdSrvClassName("hZoneValveType"));
            int beam = QPDManager.MagiQpdSrvClassId("CoolingBeamType");
            Assert.Equal("CoolingBeamType", QPDManager.MagiQpdSrvClassName(beam));
            Assert.Equal(0, QPDManager.MagiQpdSrvClassId("Unknown"));
            // Area and language codes match without regard to case.
            Assert.Equal(9501, QPDManager.MagiQpdProductCodeId("swe"));
            Assert.Equal(9552, QPDManager.MagiQpdLanguageDescriptionId("GBR"));
            Assert.Equal(8529, QPDManager.MagiQpdWebLinkId("all"));
            Assert.Equal(0, QPDManager.MagiQpdWebLinkId("XYZ"));
        }
    }
}
