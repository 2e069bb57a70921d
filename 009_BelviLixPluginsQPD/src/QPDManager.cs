/*
 * Builds, copies and reads product records in MagiQPD database files through the Qbase file API,
 * for air devices, climate beams, hood modules and shunt stations. Each manager holds two open
 * databases: a temporary one created under the system temp folder, which the record-building and
 * copying paths write into, and a source one opened from a product folder or an explicit path,
 * which the read and copy paths query. Writing follows one pattern: create or copy a record so it
 * becomes current, set its attributes by numeric id, then save, and a finished product is handed
 * over as a memory stream of the temp file. Reading first positions the source cursor with a fetch
 * or filter call and then reads attributes from that current record, so the order of fetches
 * decides which record each value comes from. Static helpers turn class, product-code, description
 * and web-link names into numeric ids by reflecting over constant fields.
 */
using QpdSrv = MagiQpdSrv.QpdSrv;
using QbRecord = Qbase.CQbRecord;
using DDBase = Qbase.CQbaseFile;
using System.Collections.Generic;
using System;
using System.Linq;
using System.IO;
using System.Reflection;
using BelviLix.Plugins.Models;
using ADLW = BelviLix.Plugins.MagiQpd.CadLw;
using CDLW = BelviLix.Plugins.MagiQpd.CdLw;
using QVDPLW = BelviLix.Plugins.MagiQpd.CQvDpLwPoints;
using AIRDEVICEDIMDATA = BelviLix.Plugins.MagiQpd.CAirDeviceDimData;
using ADPOINTS = BelviLix.Plugins.MagiQpd.CaDpCurves;
using ELECTCONNDIMDATA = BelviLix.Plugins.MagiQpd.CqpdElectConnDimData;


using DpCurveAttri = BelviLix.Plugins.MagiQpd.CDpCurve;
using ModelSource = BelviLix.Plugins.Models.Ventilation.ModelSource;
using BelviLix.Plugins.Models.Ventilation;
using BelviLix.Plugins.Models.Shunt;
using Qbase;
using BelviLix.Plugins.Models.Piping;

namespace BelviLix.Plugins.QPD
{
    public partial class QPDManager
    {
        /// <summary>
        /// Shared by every instance: CopyHoodRecords and CopyAirDeviceRecords hold it around their
        /// read-locked pass over the source database, so two managers in one process never run
        /// those copy loops at the same time, even though each manager has its own file handles.
        /// </summary>
        private static readonly object ThreadLock = new object();

        private const string Wall = "W";
        private const string Ceiling = "C";
        private const string Floor = "F";
        private const string Sill = "S";
        private const string DuctBack = "B";
        private const string DuctHoriz = "H";
        private const string DuctDown = "D";
        private const string DuctUp = "U";
        private const string DuctLeft = "L";
        private const string DuctRight = "R";

        /// <summary>
        /// Database that record-building and copying code writes into. OpenTempDb replaces it with
        /// a new instance through CreateOpenDatabase, CloseDB closes it, and GetDatabaseStream
        /// serializes its file; every writer assumes OpenTempDb ran first.
        /// </summary>
        private DDBase qbaseTempFile;
        /// <summary>
        /// Database that reads and fetches run against, set by OpenDb, OpenDatabase or
        /// CreateOpenDatabase in open mode. Its current record is shared cursor state: each fetch
        /// moves it, and every attribute getter reads whatever record it points to at that moment.
        /// </summary>
        private DDBase qbaseSourceFile;

        #region Public methods and properties
        /// <summary>
        /// Initiates a new instance of QpdManager class.
        /// </summary>
        public QPDManager()
        {
            // Everything is resolved relative to the folder of the executing assembly. The
            // backslash is appended only when missing so that the concatenations below always
            // contain a separator, e.g. C:\App becomes C:\App\ and the model folder
            // C:\App\Models\.
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (!path.EndsWith("\\")) path += "\\";
            this.DdqFileName = path + "MagiQPD.ddq";
            this.QmdPath = path + "Models\\";
            // The service layer is initialised with the same folder. The two-argument constructor
            // skips this call and leaves QmdPath unset, so an instance made that way cannot load
            // models from .qmd files.
            QpdSrv.init(path, String.Empty, String.Empty);
        }

        /// <summary>
        /// Initiates a new instance of QPDManager class for database operations.
        /// </summary>
        /// <param name="ddqFileName">MagiQPD definition file.</param>
        /// <param name="qpdFileName">MagiQPD database file.</param>
        public QPDManager(string ddqFileName, string qpdFileName)
        {
            // No folder lookup here: both names are taken as given and are what OpenDatabase
            // opens.
            this.DdqFileName = ddqFileName;
            this.QpdFileName = qpdFileName;
        }

        /// <summary>
        /// Gets fully qualified name of target database MagiQPD definition file.
        /// </summary>
        public string DdqFileName { get; private set; }

        /// <summary>
        /// Gets or sets fully qualified name of MagiQPD database file.
        /// </summary>
        public string TempQpdFileName { get; set; }

        /// <summary>
        /// Gets or sets full path to custom product database.
        /// </summary>
        public string SourceQpdFileName { get; set; }

        /// <summary>
        /// Gets or sets fully qualified name of MagiQPD database file.
        /// </summary>
        public string QpdFileName { get; set; }

        /// <summary>
        /// Gets or sets path to Qmodels.
        /// </summary>
        public string QmdPath { get; set; }

        /// <summary>
        /// Chooses the create flag passed to openDatabase in CreateOpenDatabase: NewDB creates the
        /// file, OpenDB opens an existing one.
        /// </summary>
        public enum Mode
        {
            NewDB,
            OpenDB
        }
        /// <summary>
        /// Selects in InsertAirDeviceDimData whether the dimension block is written with D1 and D2
        /// zeroed (Family) or taken from the variant with the family block as fallback (Variant).
        /// </summary>
        public enum RecordType
        {
            Family,
            Variant
        }
        /// <summary>
        /// Written as the functionId of the four pipe connections in CreateShuntRecords; the values
        /// pair supply and return for the primary side (10, 11) and the secondary side (20, 21).
        /// </summary>
        public enum PipeConnFunctID
        {
            primSupply = 10,
            primReturn = 11,
            secSupply = 20,
            secReturn = 21
        }

        /// <summary>
        /// Holds the manager made by the most recent CreateTempDatabase call so that
        /// DeleteTempDatabase can reach it; DeleteTempDatabase therefore requires that
        /// CreateTempDatabase ran before it in the process.
        /// </summary>
        public static QPDManager qpdManager;

        /// <summary>
        /// Creats a new Temporary Database for given product type
        /// </summary>
        /// <param name="airDevice">Air device to create Temporary dataabse for</param>
        public static void CreateTempDatabase(ref AirDevice airDevice)
        {
            // A fresh manager opens a new temp file and writes its path onto the device before any
            // record is created; it is also kept in the static field for a later
            // DeleteTempDatabase.
            QPDManager manager = new QPDManager();
            qpdManager = manager;
            manager.OpenTempDb(ref airDevice);

            // Null counts as false: only a device flagged as already existing is copied from the
            // product database, every other device is built from its own in-memory data.
            if (airDevice.DatabaseExistent == null || airDevice.DatabaseExistent == false)
            {
                // The seven ids in the first group take the generic air device path, while the
                // single id below casts the device to ClimateBeam, so the caller must pass a
                // ClimateBeam instance for that class. A class whose id matches no case leaves the
                // temp database empty.
                switch (QPDManager.MagiQpdClassId(airDevice.Class))
                {
                    case 4474177u:
                    case 4474433u:
                    case 4476737u:
                    case 4477761u:
                    case 4610113u:
                    case 5462081u:
                    case 5784897u:
                        manager.CreateAirDeviceRecords(airDevice);
                        break;
                    case 4342595u:
                        manager.CreateClimateBeamRecords((ClimateBeam)airDevice);
                        break;
                }
            }
            else
                manager.CopyAirDeviceRecords(ref airDevice);

            // Only the temp database is closed here; in the copy branch the source database opened
            // by OpenDb stays open.
            manager.CloseDB();
        }

        /// <summary>
        /// Deletes the given temporary database file
        /// </summary>
        /// <param name="fileName">Temporary database file to delete</param>
        public static void DeleteTempDatabase(string fileName)
        {
            // Deletes through the manager stored by the last CreateTempDatabase, whatever file
            // name is passed.
            qpdManager.DeleteDB(fileName);
        }
        /// <summary>
        /// Opens a temporary database
        /// </summary>
        public void OpenTempDb<T>(ref T obj)
        {
            try
            {
                // Path.GetTempFileName creates a unique zero-byte .tmp file; only its name is
                // reused, with the extension switched to .qpd, and the .tmp file is deleted once
                // the database exists at the derived path.
                string tempFileName = Path.GetTempFileName();
                this.TempQpdFileName = Path.ChangeExtension(tempFileName, ".qpd");

                CreateOpenDatabase(Mode.NewDB, ref this.qbaseTempFile, this.TempQpdFileName);
                File.Delete(tempFileName);

                // The branches compare T exactly rather than by inheritance, so the file name is
                // stored only when T is Shunt, AirDevice or Hood itself. CreateTempDatabase passes
                // a ClimateBeam through a ref AirDevice, which matches the AirDevice branch.
                if (typeof(T) == typeof(Shunt))
                {
                    Shunt shunt = obj as Shunt;
                    if (shunt != null)
                        shunt.QpdFileName = this.TempQpdFileName;
                }
                else if (typeof(T) == typeof(AirDevice))
                {
                    AirDevice airDevice = obj as AirDevice;
                    if (airDevice != null)
                        airDevice.QpdTempFileName = this.TempQpdFileName;
                }
                else if (typeof(T) == typeof(Models.Hood.Hood))
                {
                    Models.Hood.Hood hood = obj as Models.Hood.Hood;
                    if (hood != null)
                        hood.QpdFileName = this.TempQpdFileName;
                }
            }
            catch
            {
                // Every failure, including one raised in CreateOpenDatabase, surfaces with this
                // single message, and the inner exception is not kept.
                throw new Exception("Database handling error (3).");
            }
        }

        /// <summary>
        /// Returns database as memory stream
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public MemoryStream GetDatabaseStream(string fileName)
        {
            // A separate Qbase instance opens the file read-only, so the manager's own temp and
            // source handles are not touched.
            MemoryStream dbStream = new MemoryStream();
            DDBase tempBase = new DDBase();

            // The non-short-circuiting & runs all three calls even when an earlier one fails, so
            // the close is always attempted; any false result discards the stream and throws a
            // bare Exception.
            if (!(tempBase.openDatabase(this.DdqFileName, fileName, false) & tempBase.writeStreamBuffer(ref dbStream) & tempBase.closeDatabase()))
                throw new Exception();

            return dbStream;
        }

        /// <summary>
        /// Opens a given database
        /// </summary>
        public void OpenDb(string databasePath)
        {
            try
            {
                // Only the top folder is searched and the first .qpd file returned is used. With
                // no match, result[0] throws an index exception, which the catch turns into the
                // generic source-database error.
                string[] result = Directory.GetFiles(databasePath, "*.qpd", SearchOption.TopDirectoryOnly);
                if (!String.IsNullOrEmpty(result[0]))
                {
                    SourceQpdFileName = result[0];
                    CreateOpenDatabase(Mode.OpenDB, ref this.qbaseSourceFile, this.SourceQpdFileName);
                }
                else
                    throw new Exception();
            }
            catch
            {
                throw new Exception("Error in source database handling.");
            }
        }

        /// <summary>
        /// Closes the temporary database
        /// </summary>
        public void CloseDB()
        {
            try
            {
                // A false return from the close is turned into an exception so callers learn about
                // it; both the false case and any thrown error end with message (4).
                if (this.qbaseTempFile.closeDatabase() == false)
                    throw new Exception(String.Empty);
            }
            catch (Exception)
            {
                throw new Exception("Database handling error (4).");
            }
        }

        /// <summary>
        /// Deletes the temporary Database
        /// </summary>
        public void DeleteDB(string qpdFileName)
        {
            try
            {
                // A null name is skipped; File.Delete does nothing for a file that does not exist,
                // so only I/O or permission errors reach the catch.
                if (qpdFileName != null)
                    File.Delete(qpdFileName);
            }
            catch
            {
                throw new Exception("Database handling error (5).");
            }
        }

        /// <summary>
        /// Opens the target database defined by the "DdqFileName" and "QpdFileName"
        /// properties.
        /// </summary>
        public bool OpenDatabase()
        {
            // Unlike OpenDb, failure is reported by the return value, not an exception; the file
            // is opened in existing-file mode with the names from the constructor or the
            // properties.
            this.qbaseSourceFile = new DDBase();

            return this.qbaseSourceFile.openDatabase(this.DdqFileName, this.QpdFileName, false);
        }

        /// <summary>
        /// Search and read data of air device.
        /// </summary>
        /// <param name="recordId">Search row id.</param>
        /// <param name="className">Search class.</param>
        /// <returns></returns>
        public DBCommon ReadProduct(string recordId, string className)
        {
            // The empty DBCommon is returned when the class name has no id, or when its id is not
            // one of the air device or climate beam ids handled in the switch.
            DBCommon device = new DBCommon();
            uint classId = MagiQpdClassId(className);

            if (classId != 0)
            {
                // The fetch leaves the cursor on the family record, which ReadAirDeviceProduct and
                // ReadClimateBeamProduct read first without fetching it again.
                if (this.qbaseSourceFile.fetchEqualRec(classId, recordId))
                {
                    switch (classId)
                    {
                        case 4474177u:
                        case 4474433u:
                        case 4476737u:
                        case 4477761u:
                        case 4610113u:
                        case 5462081u:
                        case 5784897u:
                            return ReadAirDeviceProduct(recordId, className);
                        case 4342595u:
                            return ReadClimateBeamProduct(recordId, className);
                    }
                }
                else
                    throw new Exception("Failed find the given database record. Please check record id and class name.");
            }

            return device;
        }

        ///<summary>
        /// Search Qpd for record id that matches the search criteria
        /// </summary>
        ///<param name="productCode">product code atttibute value to search</param>
        ///<param name="className">class to search for product code</param>
        ///<param name="qpdExcludeApplication">uses Qpd single field Exclude Application if not empty</param>
        ///<returns>returns the ID for the found item</returns>
        public string FindRecordIDWithProductCode(string productCode, string className, bool isVariant = false, string qpdExcludeApplication = "")
        {
            // The code is filtered on attribute 1562, the same attribute FetchDatabaseRecord tries
            // first; 1550 is added as a second equality filter only when a value is given, so the
            // default adds no restriction.
            Dictionary<short, string> searchProductCodes = new Dictionary<short, string>();
            searchProductCodes.Add(1562, productCode);
            if (qpdExcludeApplication != string.Empty) searchProductCodes.Add(1550, qpdExcludeApplication);

            return FindRecord(searchProductCodes, className);
        }

        /// <summary>
        /// Compare set of attributes to Family type attributes and return id that matches all criterias
        /// </summary>
        ///<param name="searchCriteria">dictionary of attribute id and attribute value pairs</param>
        ///<param name="className">Qpd class to search for the attribute search</param>
        ///<returns>returns record id of the found item</returns>
        public string FindRecord(Dictionary<short, string> searchCriteria, string className)
        {
            // Any failure, whether an unknown class, no matching record or a filter error, is
            // swallowed and becomes an empty string, so callers must test for empty instead of
            // catching.
            try
            {
                uint classId = MagiQpdClassId(className);
                if (classId != 0)
                {
                    // On success the source cursor stays on the found record, so later reads
                    // through GetStringAttribute see that record.
                    if (!FetchDatabaseRecord(ref this.qbaseSourceFile, searchCriteria, classId))
                        throw new Exception("Product not found.");
                    // - Return the found Id
                    string productId = string.Empty;
                    // The object id of the found record is the result.
                    if (!this.qbaseSourceFile.getObjId(ref productId))
                        throw new Exception("Product not found.");

                    return productId;
                }
            }
            catch (Exception)
            {
            }

            return string.Empty;

        }

        /// <summary>
        /// Serches the database to set the current position to same position as
        /// the Object id.
        /// </summary>
        public bool FetchEqualRec(uint partClassId, string id)
        {
            // Moves the shared source cursor; later attribute reads on this manager use the record
            // found here.
            return this.qbaseSourceFile.fetchEqualRec(partClassId, id);
        }

        /// <summary>
        /// Gets the class id of the current database record.
        /// </summary>
        public bool GetClassId(ref uint classId)
        {
            // Reports the class of whatever record the source cursor is currently on.
            return this.qbaseSourceFile.getClassId(ref classId);
        }

        /// <summary>
        /// Close the class database
        /// </summary>
        public bool CloseDatabase()
        {
            // Closes only the source database; the temp database is closed by CloseDB.
            return this.qbaseSourceFile.closeDatabase();
        }

        /// <summary>
        /// Gets the string attribute value from database.
        /// </summary>
        public string GetStringAttribute(short attributeId)
        {
            // Reads from the record the source cursor is on and gives an empty string when the
            // attribute is missing or unreadable.
            return GetDbStringAttributeSilent(this.qbaseSourceFile, attributeId);
        }
        #endregion

        #region Climate beam methods
        /// <summary>
        /// Creates the family, variant and model records of a climate beam.
        /// </summary>
        public void CreateClimateBeamRecords(ClimateBeam beam)
        {
            // Same sequence as CreateAirDeviceRecords without its null check and exception
            // wrapping. When the beam's Class is "CoolingBeamType", the family writer adds cooling
            // and heating dimension data and the variant writer adds the beam-specific blocks.
            CreateAirDeviceFamilyRecord(beam);
            CreateAirDeviceVariantRecords(beam);
            // The model record is created after the family and variant records are saved, since
            // CreateRecord starts a new current record; the returned bytes replace the beam's
            // in-memory model.
            beam.QModel = CreateQModelRecord(beam.GetModelSource(), beam.GeometryModelID, beam.GeometryModel64bitEncoded, beam.QModel);
            CreateFamilyStreamFromDatabase(beam);
        }

        /// <summary>
        /// Reads a climate beam product with its variants from database.
        /// </summary>
        public ClimateBeam ReadClimateBeamProduct(string id, string className)
        {
            ClimateBeam beam = new ClimateBeam();
            uint classId = MagiQpdClassId(className);

            // Common attributes and the cooling and heating blocks are read from the family record
            // on which ReadProduct left the cursor; the variant loop moves the cursor, so these
            // reads have to come first.
            beam = (ClimateBeam)ReadCommonAttributes(beam, id, className, false);
            beam.CoolingDeviceDimData = ReadCoolingDimData();
            beam.HeatingDeviceDimData = ReadHeatingDimData();

            // The size list is read from the family record before any variant fetch; it fixes both
            // which variants are read and their order.
            List<string> variantIds = GetSizeListVariantIDs();
            beam.Variants = new List<AirDeviceVariant>();
            foreach (string variantId in variantIds)
            {
                ClimateBeamVariant variant = ReadClimateBeamVariant(variantId, classId, className);
                beam.Variants.Add(variant);
            }

            // GetQmodelStreamForRecord fetches the family record again, so the geometry model id
            // read afterwards comes from the family and not from the last variant.
            beam = (ClimateBeam)ReadGeometryModelInfo(id, classId, beam);
            return beam;
        }

        /// <summary>
        /// Each writer returns false for a null block and the results are discarded, so a missing
        /// block simply leaves that attribute off the variant record.
        /// </summary>
        private void InsertClimateBeamVariantAttributes(ClimateBeamVariant variant)
        {
            WriteCoolingDimData(variant.CoolingDeviceDimData);
            WriteHeatingDimData(variant.HeatingDeviceDimData);
            WriteCoolingDpCurve(variant.CoolingCurve);
            WriteHeatingDpCurve(variant.HeatingCurve);
        }

        /// <summary>
        /// Stores one reference point, flow and pressure drop, in attribute 1632 of the current
        /// temp record; ReadCoolingCurve reads the same attribute back, and the heating pair uses
        /// 1631.
        /// </summary>
        private bool WriteCoolingDpCurve(DpCurve curve)
        {
            if (curve == null)
                return false;

            MagiQpd.CCnDpCurve qpdCurve = new MagiQpd.CCnDpCurve();
            qpdCurve.Dp = curve.DpRef;
            qpdCurve.Qv = curve.FlowRef;
            return this.qbaseTempFile.setStruct(1632, qpdCurve);
        }

        private bool WriteHeatingDpCurve(DpCurve curve)
        {
            if (curve == null)
                return false;

            MagiQpd.CHnDpCurve qpdCurve = new MagiQpd.CHnDpCurve();
            qpdCurve.Dp = curve.DpRef;
            qpdCurve.Qv = curve.FlowRef;
            return this.qbaseTempFile.setStruct(1631, qpdCurve);
        }

        /// <summary>
        /// Copies the six values field by field into attribute 1648, which ReadCoolingDimData reads
        /// back; the heating pair uses 1649.
        /// </summary>
        private bool WriteCoolingDimData(HeatingCoolingDimData data)
        {
            if (data == null)
                return false;

            MagiQpd.CCnDeviceDimData dimData = new MagiQpd.CCnDeviceDimData();
            dimData.DN = data.Dn;
            dimData.Func = data.Function;
            dimData.DpMax = data.DpMax;
            dimData.DpMin = data.DpMin;
            dimData.QvMax = data.FlowMax;
            dimData.QvMin = data.FlowMin;
            return this.qbaseTempFile.setStruct(1648, dimData);
        }

        private bool WriteHeatingDimData(HeatingCoolingDimData data)
        {
            if (data == null)
                return false;

            MagiQpd.CHnDeviceDimData dimData = new MagiQpd.CHnDeviceDimData();
            dimData.DN = data.Dn;
            dimData.Func = data.Function;
            dimData.DpMax = data.DpMax;
            dimData.DpMin = data.DpMin;
            dimData.QvMax = data.FlowMax;
            dimData.QvMin = data.FlowMin;
            return this.qbaseTempFile.setStruct(1649, dimData);
        }

        /// <summary>
        /// getStruct gives null when the current record lacks the attribute, and that null is
        /// passed on rather than an empty block.
        /// </summary>
        private HeatingCoolingDimData ReadCoolingDimData()
        {
            MagiQpd.CCnDeviceDimData dimData = (MagiQpd.CCnDeviceDimData)this.qbaseSourceFile.getStruct(1648, typeof(MagiQpd.CCnDeviceDimData));
            if (dimData == null)
                return null;

            return new HeatingCoolingDimData() { Function = dimData.Func, FlowMin = dimData.QvMin, FlowMax = dimData.QvMax, DpMin = dimData.DpMin, DpMax = dimData.DpMax, Dn = dimData.DN };
        }

        private HeatingCoolingDimData ReadHeatingDimData()
        {
            MagiQpd.CHnDeviceDimData dimData = (MagiQpd.CHnDeviceDimData)this.qbaseSourceFile.getStruct(1649, typeof(MagiQpd.CHnDeviceDimData));
            if (dimData == null)
                return null;

            return new HeatingCoolingDimData() { Function = dimData.Func, FlowMin = dimData.QvMin, FlowMax = dimData.QvMax, DpMin = dimData.DpMin, DpMax = dimData.DpMax, Dn = dimData.DN };
        }

        private DpCurve ReadCoolingCurve()
        {
            MagiQpd.CCnDpCurve qpdCurve = (MagiQpd.CCnDpCurve)this.qbaseSourceFile.getStruct(1632, typeof(MagiQpd.CCnDpCurve));
            if (qpdCurve == null)
                return null;

            return new DpCurve() { DpRef = qpdCurve.Dp, FlowRef = qpdCurve.Qv };
        }

        private DpCurve ReadHeatingCurve()
        {
            MagiQpd.CHnDpCurve qpdCurve = (MagiQpd.CHnDpCurve)this.qbaseSourceFile.getStruct(1631, typeof(MagiQpd.CHnDpCurve));
            if (qpdCurve == null)
                return null;

            return new DpCurve() { DpRef = qpdCurve.Dp, FlowRef = qpdCurve.Qv };
        }

        /// <summary>
        /// ReadAirDeviceVariant positions the cursor on the variant record, and the four climate
        /// beam blocks are then read from that same record.
        /// </summary>
        private ClimateBeamVariant ReadClimateBeamVariant(string variantId, uint classId, string className)
        {
            ClimateBeamVariant variant = new ClimateBeamVariant();
            variant = (ClimateBeamVariant)ReadAirDeviceVariant(variant, variantId, classId, className);
            variant.CoolingDeviceDimData = ReadCoolingDimData();
            variant.HeatingDeviceDimData = ReadHeatingDimData();
            variant.CoolingCurve = ReadCoolingCurve();
            variant.HeatingCurve = ReadHeatingCurve();
            return variant;
        }
        #endregion

        #region Hood methods
        /// <summary>
        /// Copies the extract and supply device records of the hood modules into the temporary database.
        /// </summary>
        public void CopyHoodRecords(ref Models.Hood.Hood hood)
        {
            // The source is always the first .qpd file in the Databases folder beside the
            // assembly; the temp database must already be open, since every copied and modified
            // record goes into it.
            try
            {
                OpenDb(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Databases\\");
                DDBase source = this.qbaseSourceFile;

                lock (ThreadLock)
                {
                    // The read lock is taken inside the static lock so the whole module loop runs
                    // against one source, and it is released before the temp file is serialized.
                    LockDatabaseForRead(ref source);

                    foreach (Models.Hood.HoodModule module in hood.HoodModules)
                    {
                        // Each module's record is found by its product id in one fixed class.
                        // Attribute 1531 is the string parsed below into device ids and 1525 is
                        // the extract model id; both are read strictly, so a missing one throws.
                        FetchDatabaseRecord(ref source, new List<string> { module.ProductId, string.Empty }, 5264463u);
                        string hoodDevices = GetDbStringAttribute(source, 1531);
                        string extractModelId = GetDbStringAttribute(source, 1525);

                        // First throws when every separator has type FS, so each module needs at
                        // least one other separator. Its type fills the extract id placeholder and
                        // its Number selects the curve kept in ModifyExtractDeviceRecord.
                        Models.Hood.HoodSeparator separator = module.HoodSeparators.First(item => item.SeparatorType != "FS");
                        string extractDeviceId = ParseExtractDeviceId(separator.SeparatorType, hoodDevices);
                        // The stored id is the parsed source id plus the module's suffixes, e.g.
                        // EX-AB with suffixes _1 and _X gives EX-AB_1_X; the unsuffixed id is
                        // still needed to find the source record.
                        module.ExtractDeviceId = extractDeviceId + module.DbIdExtract + module.DbIdExtension;

                        string supplyDeviceId = string.Empty;
                        string supplyModelId = string.Empty;
                        string supplyFamilyId = string.Empty;
                        if (module.HasSupplyDevice)
                        {
                            supplyModelId = GetDbStringAttribute(source, 1533);
                            // Module height is the value put into the supply pattern; the out
                            // family id is the same pattern with the height part removed.
                            supplyDeviceId = ParseSupplyDeviceId(module.Height.ToString(), hoodDevices, out supplyFamilyId);
                            module.SupplyDeviceId = supplyDeviceId + module.DbIdSupply + module.DbIdExtension;
                        }

                        short extractSizingMode;
                        // Copying happens before any modification because
                        // ModifyExtractDeviceRecord and ModifySupplyDeviceRecord look the records
                        // up by their new ids in the temp database.
                        CopyExtractDeviceRecord(extractDeviceId, out extractSizingMode, module.ExtractDeviceId);
                        module.ExtractDeviceSizingMode = extractSizingMode;
                        CreateModelRecord(extractModelId);

                        if (module.HasSupplyDevice)
                        {
                            short supplySizingMode;
                            CopySupplyDeviceRecords(supplyDeviceId, supplyFamilyId, out supplySizingMode, module.SupplyDeviceId);
                            module.SupplyDeviceSizingMode = supplySizingMode;
                            CreateModelRecord(supplyModelId);
                        }

                        // Separator number and module width are matched against curve adjustment
                        // values, leaving only the matching curve data on each device record.
                        ModifyExtractDeviceRecord(module.ExtractDeviceId, separator.Number, extractModelId, module.QModelParameters, module.ExtractConnSize);
                        if (module.HasSupplyDevice)
                            ModifySupplyDeviceRecord(supplyFamilyId, module.SupplyDeviceId, module.Width, supplyModelId, module.QModelParameters, module.SupplyConnSize);
                    }

                    UnlockDatabase(ref source);
                    // The stream is built from the temp file while this instance still holds the
                    // temp database open.
                    hood.QpdMemoryStream = GetDatabaseStream(this.TempQpdFileName);
                }
            }
            catch (Exception ex)
            {
                // Wraps every failure in one exception that keeps only the inner message.
                throw new Exception("Database handling error. " + ex.Message);
            }
        }

        private void ModifyExtractDeviceRecord(string extractDeviceId, int separatorNumber, string qmodelId, string qmodelParams, int ductSize)
        {
            // Works in the temp database under an update lock. The lookup by the new id can fall
            // through FetchDatabaseRecord to its last step, a direct object-id match, which is how
            // a record renamed by ChangeRecordId is found.
            DDBase target = this.qbaseTempFile;
            LockDatabaseForUpdate(ref target);

            FetchDatabaseRecord(ref target, new List<string> { extractDeviceId, string.Empty }, 4474177u);
            // Curves are trimmed first because their returned index is needed to pick the matching
            // sound points.
            int curveIndex = ModifyRecordAdpCurvesData(target, separatorNumber);
            ModifyRecordQvDpLwPointsData(target, curveIndex);
            ModifyAirDeviceDimData(target, ductSize);

            // The product code is overwritten with the new id so the record also matches by code;
            // sizing mode is forced to 0 and the size list 1604 is removed from this record.
            SetDbStringAttribute(target, 1562, extractDeviceId);
            SetDbStringAttribute(target, 1525, qmodelId);
            SetDbStringAttribute(target, 1507, qmodelParams);
            SetDbShortAttribute(target, 1150, 0);
            target.removeAttribute(1604);

            SaveRecord(ref target);
            UnlockDatabase(ref target);
        }

        private void ModifyAirDeviceDimData(DDBase file, int ductSize)
        {
            // Only d1 of the first element changes; every other field and element is written back
            // as read. A record without attribute 1650 makes the indexing throw.
            AIRDEVICEDIMDATA[] dimData = (AIRDEVICEDIMDATA[])file.getStructArray(1650, typeof(AIRDEVICEDIMDATA));
            dimData[0].d1 = (short)ductSize;
            file.setStructArray(1650, dimData);
        }

        private void ModifySupplyDeviceRecord(string supplyFamilyId, string supplyDeviceId, int width, string qmodelId, string qmodelParams, int ductSize)
        {
            DDBase target = this.qbaseTempFile;
            LockDatabaseForUpdate(ref target);

            // The copied family record in the temp file is read for its descriptive fields and
            // then deleted, so afterwards only the renamed variant remains, carrying those fields
            // itself.
            FetchDatabaseRecord(ref target, new List<string> { supplyFamilyId, string.Empty }, 4477761u);
            // Silent reads give empty strings for missing attributes, and SetDbStringAttribute
            // then writes those empty values onto the variant.
            string manufacturer = GetDbStringAttributeSilent(target, 1503);
            string attribute1555 = GetDbStringAttributeSilent(target, 1555);
            string marketArea = GetDbStringAttributeSilent(target, 1512);
            string productCode = supplyDeviceId;
            string excludeApplication = GetDbStringAttributeSilent(target, 1550);
            string attribute1200 = GetDbStringAttributeSilent(target, 1200);
            string attribute1504 = GetDbStringAttributeSilent(target, 1504);
            target.deleteRec(4477761u, supplyFamilyId);

            FetchDatabaseRecord(ref target, new List<string> { supplyDeviceId, string.Empty }, 4477761u);
            // Module width selects the kept curve, in the same way the separator number does for
            // the extract device.
            int curveIndex = ModifyRecordAdpCurvesData(target, width);
            ModifyRecordQvDpLwPointsData(target, curveIndex);
            ModifyAirDeviceDimData(target, ductSize);

            SetDbStringAttribute(target, 1503, manufacturer);
            SetDbStringAttribute(target, 1555, attribute1555);
            SetDbStringAttribute(target, 1512, marketArea);
            SetDbStringAttribute(target, 1562, productCode);
            SetDbStringAttribute(target, 1550, excludeApplication);
            SetDbStringAttribute(target, 1200, attribute1200);
            SetDbShortAttribute(target, 1150, 0);
            SetDbStringAttribute(target, 1504, attribute1504);
            SetDbStringAttribute(target, 1525, qmodelId);
            SetDbStringAttribute(target, 1507, qmodelParams);

            SaveRecord(ref target);
            UnlockDatabase(ref target);
        }

        private int ModifyRecordAdpCurvesData(DDBase file, int value)
        {
            // TakeWhile counts the curves before the first whose truncated adjustment equals
            // value, so the count is that curve's index; e.g. adjustments 0, 10, 20, 30 with value
            // 20 give 2, and a value matching none gives the array length, which throws.
            ADPOINTS[] curves = (ADPOINTS[])file.getStructArray(1652, typeof(ADPOINTS));
            int index = curves.TakeWhile(curve => (int)curve.a != value).Count();
            if (index >= curves.Length)
                throw new Exception("Product not found");

            // The result is curve 0 followed by the matched curve; a value matching curve 0 yields
            // curve 0 twice.
            ADPOINTS[] selectedCurves = new ADPOINTS[2];
            selectedCurves[0] = curves[0];
            selectedCurves[1] = curves[index];

            // The old array is removed before the two-element one is written, so no entries from
            // the longer array remain.
            file.removeAttribute(1652);
            if (!file.setStructArray(1652, selectedCurves))
                throw new Exception(String.Empty);

            return index;
        }

        private void ModifyRecordQvDpLwPointsData(DDBase file, int index)
        {
            // Points are addressed as two per curve in curve order: index 2 keeps points 0, 1, 4
            // and 5. An array shorter than 2 × index + 2 makes the indexing throw.
            QVDPLW[] points = (QVDPLW[])file.getStructArray(1653, typeof(QVDPLW));
            QVDPLW[] selectedPoints = new QVDPLW[4];
            selectedPoints[0] = points[0];
            selectedPoints[1] = points[1];
            selectedPoints[2] = points[index * 2];
            selectedPoints[3] = points[index * 2 + 1];

            file.removeAttribute(1653);
            if (!file.setStructArray(1653, selectedPoints))
                throw new Exception(String.Empty);
        }

        private void CopyExtractDeviceRecord(string extractDeviceId, out short sizingMode, string extractDeviceIdNew)
        {
            // Sizing mode is read from the source before copying and must exist, since
            // GetDbShortAttribute throws otherwise.
            FetchDatabaseRecord(ref this.qbaseSourceFile, new List<string> { extractDeviceId, string.Empty }, 4474177u);
            sizingMode = GetDbShortAttribute(this.qbaseSourceFile, 1150);
            CopyRecord(ref this.qbaseSourceFile, ref this.qbaseTempFile);

            // The copy is found in the temp file by the original id, renamed and saved, and then
            // the record still stored under the original id is deleted; the delete has to succeed
            // or this throws, so only the new id survives.
            FetchDatabaseRecord(ref this.qbaseTempFile, new List<string> { extractDeviceId, string.Empty }, 4474177u);
            ChangeRecordId(ref this.qbaseTempFile, extractDeviceIdNew);
            DeleteRecord(ref this.qbaseTempFile, 4474177u, extractDeviceId);
        }

        private void CopySupplyDeviceRecords(string supplyDeviceId, string supplyFamilyId, out short sizingMode, string supplyDeviceIdNew)
        {
            // Both the family and the variant record are copied, but only the variant is renamed;
            // ModifySupplyDeviceRecord later reads the family copy and deletes it.
            FetchDatabaseRecord(ref this.qbaseSourceFile, new List<string> { supplyFamilyId, string.Empty }, 4477761u);
            sizingMode = GetDbShortAttribute(this.qbaseSourceFile, 1150);
            CopyRecord(ref this.qbaseSourceFile, ref this.qbaseTempFile);

            FetchDatabaseRecord(ref this.qbaseSourceFile, new List<string> { supplyDeviceId, string.Empty }, 4477761u);
            CopyRecord(ref this.qbaseSourceFile, ref this.qbaseTempFile);

            FetchDatabaseRecord(ref this.qbaseTempFile, new List<string> { supplyDeviceId, string.Empty }, 4477761u);
            ChangeRecordId(ref this.qbaseTempFile, supplyDeviceIdNew);
            DeleteRecord(ref this.qbaseTempFile, 4477761u, supplyDeviceId);
        }

        private void CreateModelRecord(string qmodelId)
        {
            // Throws when no model record has this id; the attachment copy saves the target record
            // a second time.
            FetchQmodelRecord(ref this.qbaseSourceFile, qmodelId);
            CopyRecord(ref this.qbaseSourceFile, ref this.qbaseTempFile);
            CopyAttachment(ref this.qbaseSourceFile, ref this.qbaseTempFile);
        }

        /// <summary>
        /// The supply part is the text after the first semicolon. With a &lt;height&gt;
        /// placeholder, "EX;SUP-&lt;height&gt;" and height 300 give device SUP-300 and family SUP;
        /// without it both ids are equal, and a string with no semicolon, or one at position 0,
        /// gives empty ids.
        /// </summary>
        private string ParseSupplyDeviceId(string height, string hoodDevices, out string supplyFamilyId)
        {
            string supplyDeviceId;
            if (hoodDevices.Contains("<height>"))
            {
                // In this branch a missing semicolon gives -1, so Substring(0) returns the whole
                // pattern.
                int separatorIndex = hoodDevices.IndexOf(';');
                supplyDeviceId = hoodDevices.Substring(separatorIndex + 1);
                supplyFamilyId = supplyDeviceId;
                supplyDeviceId = supplyDeviceId.Replace("<height>", height);
                supplyFamilyId = supplyFamilyId.Replace("-<height>", string.Empty);
            }
            else
            {
                int separatorIndex = hoodDevices.IndexOf(';');
                supplyDeviceId = separatorIndex > 0 ? hoodDevices.Substring(separatorIndex + 1) : string.Empty;
                supplyFamilyId = supplyDeviceId;
            }
            return supplyDeviceId;
        }

        private string ParseExtractDeviceId(string separatorType, string hoodDevices)
        {
            // The extract part is the text before the first semicolon, or the whole string without
            // one; the <erotin type> placeholder is then replaced by the separator type, e.g.
            // "EX-<erotin type>;SUP" with type AB gives EX-AB.
            string extractDeviceId = hoodDevices.Contains(";") ? hoodDevices.Substring(0, hoodDevices.IndexOf(';')) : hoodDevices;
            if (hoodDevices.Contains("<erotin type>"))
                extractDeviceId = extractDeviceId.Replace("<erotin type>", separatorType);

            return extractDeviceId;
        }
        #endregion

        #region Air device methods
        /// <summary>
        /// Creates the family, variant and model records of an air device.
        /// </summary>
        public void CreateAirDeviceRecords(AirDevice airDevice)
        {
            // Any failure in the steps below, including the null check, becomes one generic
            // message; records saved before the failure stay in the temp file.
            try
            {
                if (airDevice == null)
                    throw new Exception(String.Empty);

                CreateAirDeviceFamilyRecord(airDevice);
                CreateAirDeviceVariantRecords(airDevice);
                airDevice.QModel = CreateQModelRecord(airDevice.GetModelSource(), airDevice.GeometryModelID, airDevice.GeometryModel64bitEncoded, airDevice.QModel);
                CreateFamilyStreamFromDatabase(airDevice);
            }
            catch
            {
                throw new Exception("Database handling error.");
            }
        }

        /// <summary>
        /// Copies the air device records and models from the source database into the temporary database.
        /// </summary>
        public void CopyAirDeviceRecords(ref AirDevice airDevice, string sourceDbPath = "")
        {
            try
            {
                // An empty path selects the Databases folder beside the assembly; any other value
                // is searched by OpenDb for its first .qpd file.
                string databasePath = string.Empty;
                if (sourceDbPath == string.Empty)
                    databasePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Databases\\";
                else
                    databasePath = sourceDbPath;

                OpenDb(databasePath);

                lock (ThreadLock)
                {
                    LockDatabaseForRead(ref this.qbaseSourceFile);

                    string qmodelId = string.Empty;
                    string qmodelId13 = string.Empty;
                    string[] familySizeList = null;

                    // A class name without an id is rejected before any fetch.
                    uint classId = MagiQpdClassId(airDevice.Class);
                    if (classId == 0)
                        throw new Exception(String.Empty);

                    // Order matters: the family lookup fills ID, the model ids and the size list;
                    // the family copy must run while the cursor is still on it; the variant copy
                    // walks the size list; the selected-variant lookup runs last because it moves
                    // the cursor again.
                    GetAtdFamilyRecordInfoWithProductCode(ref this.qbaseSourceFile, classId, ref airDevice, ref qmodelId, ref qmodelId13, ref familySizeList);
                    CopyRecord(ref this.qbaseSourceFile, ref this.qbaseTempFile);
                    CopyVariantRecords(ref this.qbaseSourceFile, ref this.qbaseTempFile, classId, familySizeList);
                    GetVariantRecordInfoWithProductCode(ref this.qbaseSourceFile, ref airDevice, classId, familySizeList);

                    // Either model id may be empty, but GetAtdFamilyRecordInfoWithProductCode has
                    // ensured at least one is set; each one present is copied with its attachment.
                    if (!string.IsNullOrEmpty(qmodelId))
                    {
                        FetchQmodelRecord(ref this.qbaseSourceFile, qmodelId);
                        CopyRecord(ref this.qbaseSourceFile, ref this.qbaseTempFile);
                        CopyAttachment(ref this.qbaseSourceFile, ref this.qbaseTempFile);
                    }

                    if (!string.IsNullOrEmpty(qmodelId13))
                    {
                        FetchQmodelRecord(ref this.qbaseSourceFile, qmodelId13);
                        CopyRecord(ref this.qbaseSourceFile, ref this.qbaseTempFile);
                        CopyAttachment(ref this.qbaseSourceFile, ref this.qbaseTempFile);
                    }

                    UnlockDatabase(ref this.qbaseSourceFile);
                }

                // The family stream is built outside the lock, after every copied record has been
                // saved.
                CreateFamilyStreamFromDatabase(airDevice);
            }
            catch (Exception ex)
            {
                throw new Exception("Database handling error. " + ex.Message);
            }
        }

        /// <summary>
        /// Gets the database stream of air device
        /// </summary>
        /// <param name="airDevice"></param>
        public void GetDatabaseStream(ref AirDevice airDevice)
        {
            // An existing stream is kept, so the temp file is serialized at most once per device
            // unless the stream is cleared.
            if (airDevice.QpdMemoryStream == null)
                airDevice.QpdMemoryStream = GetDatabaseStream(this.TempQpdFileName);
        }

        private void CreateAirDeviceFamilyRecord(AirDevice airDevice)
        {
            // CreateRecord makes the new record current in the temp file; each Insert call sets
            // attributes on it, and nothing is stored until SaveRecord at the end.
            CreateRecord(ref this.qbaseTempFile, airDevice.Class, airDevice.ID);
            InsertAirDeviceModelId(airDevice.GeometryModelID);
            InsertAirDeviceProductCodes(airDevice.ProductCodes);
            // Passing null as variant data makes InsertAirDeviceDimData write the family block
            // with D1 and D2 zeroed.
            InsertAirDeviceDimData(RecordType.Family, airDevice.AirDeviceDimData, null);
            InsertAirDeviceWebLinks(airDevice.WebLinks);
            InsertAirDeviceDescriptions(airDevice.Descriptions);
            // Requires at least one variant; the array order becomes the size-list order that
            // later yields VariantSizeIndex.
            InsertVariantIDsToSizeList(airDevice.Variants);
            InsertAirDeviceFamilySingleFields(airDevice);

            // Cooling and heating blocks are written only for this exact class name, and their
            // results are not checked.
            if (airDevice.Class == "CoolingBeamType")
            {
                WriteCoolingDimData(((ClimateBeam)airDevice).CoolingDeviceDimData);
                WriteHeatingDimData(((ClimateBeam)airDevice).HeatingDeviceDimData);
            }

            SaveRecord(ref this.qbaseTempFile);
        }

        private void CreateAirDeviceVariantRecords(AirDevice airDevice)
        {
            // Each variant becomes its own record in the device class and is linked back through
            // attribute 1509, which receives the family id.
            foreach (AirDeviceVariant variant in airDevice.Variants)
            {
                CreateRecord(ref this.qbaseTempFile, airDevice.Class, variant.ID);
                InsertAirDeviceQpdFamilyId(airDevice.ID);
                InsertAirDeviceDescriptions(variant.Descriptions);
                InsertAirDeviceProductCodes(variant.ProductCodes);
                // The family block is passed as fallback, so a variant without its own dimension
                // data repeats the family values, including D1 and D2.
                InsertAirDeviceDimData(RecordType.Variant, airDevice.AirDeviceDimData, variant.AirDeviceDimData);
                InsertAirDeviceDpCurve(variant.DpCurve);
                InsertAirDeviceADpCurves(variant.ADpCurves);
                // The block used for the exponent check is the one written for this variant: its
                // own, or the family's when it has none.
                InsertAirDpExponent(variant.AirDpExponent, variant.AirDeviceDimData == null ? airDevice.AirDeviceDimData : variant.AirDeviceDimData);
                InsertAirDeviceQvDpLwPoints(variant.SoundGeneration);
                InsertSoundAttenuation(variant.Dlw);
                InsertAdjustableSoundAttenuation(variant.Adlw);
                InsertElectConnDimData(variant.ElectConnData);
                InsertAirDeviceVariantSingleFields(variant);

                if (airDevice.Class == "CoolingBeamType")
                    InsertClimateBeamVariantAttributes((ClimateBeamVariant)variant);

                SaveRecord(ref this.qbaseTempFile);
            }
        }

        /// <summary>
        /// A value of 0 or below means none is stored. A positive value is accepted only when the
        /// dimension Function is 100 or more; e.g. Function 50 with exponent 1.5 throws.
        /// </summary>
        private void InsertAirDpExponent(float airDpExponent, AirDeviceDimData dimData)
        {
            if (airDpExponent <= 0f)
                return;

            if (dimData.Function < 100)
                throw new Exception("air dp exponent can't be given when dp curved modeled with static pressure drop.'");

            if (!this.qbaseTempFile.setFloat(1365, airDpExponent))
                throw new Exception(String.Empty);
        }

        private void InsertVariantIDsToSizeList(List<AirDeviceVariant> airDeviceVariantsList)
        {
            // A null or empty list throws, so a family always gets at least one size entry.
            if (airDeviceVariantsList == null || airDeviceVariantsList.Count == 0)
                throw new Exception(String.Empty);

            string[] variantIds = new string[airDeviceVariantsList.Count];
            int index = 0;
            foreach (AirDeviceVariant variant in airDeviceVariantsList)
            {
                variantIds[index] = variant.ID;
                index++;
            }

            if (!this.qbaseTempFile.setStrArray(1604, variantIds))
                throw new Exception(String.Empty);
        }

        private void InsertAirDeviceDpCurve(DpCurve pressureCurveIn)
        {
            if (pressureCurveIn == null)
                return;

            // Stored as a one-element array in 1651; ReadDpCurve and GetDpCurveAttribute read the
            // same attribute as a single struct.
            DpCurveAttri[] curves = new DpCurveAttri[1];
            curves[0] = new DpCurveAttri() { Qv = pressureCurveIn.FlowRef, Dp = pressureCurveIn.DpRef };

            if (!this.qbaseTempFile.setStructArray(1651, curves))
                throw new Exception(String.Empty);
        }

        private void InsertAirDeviceADpCurves(List<ADpCurve> aDpCurves)
        {
            if (aDpCurves == null || aDpCurves.Count == 0)
                return;

            // One struct per input curve in input order; the adjustment a is the key that
            // ModifyRecordAdpCurvesData later matches.
            ADPOINTS[] curves = new ADPOINTS[aDpCurves.Count];
            for (int i = 0; i < aDpCurves.Count; i++)
                curves[i] = new ADPOINTS() { a = aDpCurves[i].Adjustment, Dp = aDpCurves[i].DpRef, Qv = aDpCurves[i].FlowRef };

            if (!this.qbaseTempFile.setStructArray(1652, curves))
                throw new Exception(String.Empty);
        }

        private void InsertAirDeviceQvDpLwPoints(List<QvDpLwPoint> soundGenPointsList)
        {
            if (soundGenPointsList == null || soundGenPointsList.Count == 0)
                return;

            // Points are stored in list order; ModifyRecordQvDpLwPointsData later addresses them
            // two per curve.
            QVDPLW[] points = new QVDPLW[soundGenPointsList.Count];
            int index = 0;
            foreach (QvDpLwPoint point in soundGenPointsList)
            {
                points[index] = new QVDPLW() { Qv = point.Flow, Dp = point.Dp, Lw63 = point.Lw63, Lw125 = point.Lw125, Lw250 = point.Lw250, Lw500 = point.Lw500, Lw1000 = point.Lw1000, Lw2000 = point.Lw2000, Lw4000 = point.Lw4000, Lw8000 = point.Lw8000 };
                index++;
            }

            if (!this.qbaseTempFile.setStructArray(1653, points))
                throw new Exception(String.Empty);
        }

        /// <summary>
        /// A null value stores nothing; only the eight band values are copied, while the flow and
        /// pressure fields of the point are ignored.
        /// </summary>
        private void InsertSoundAttenuation(QvDpLwPoint dlw)
        {
            if (dlw == null)
                return;

            CDLW attenuation = new CDLW();
            attenuation.dLw63 = dlw.Lw63;
            attenuation.dLw125 = dlw.Lw125;
            attenuation.dLw250 = dlw.Lw250;
            attenuation.dLw500 = dlw.Lw500;
            attenuation.dLw1000 = dlw.Lw1000;
            attenuation.dLw2000 = dlw.Lw2000;
            attenuation.dLw4000 = dlw.Lw4000;
            attenuation.dLw8000 = dlw.Lw8000;

            if (!this.qbaseTempFile.setStruct(1654, attenuation))
                throw new Exception(String.Empty);
        }

        private void InsertAdjustableSoundAttenuation(List<ADlw> soundAttenuationList)
        {
            if (soundAttenuationList == null || soundAttenuationList.Count == 0)
                return;

            // Each entry keeps its adjustment value together with its eight band corrections.
            ADLW[] attenuations = new ADLW[soundAttenuationList.Count];
            int index = 0;
            foreach (ADlw attenuation in soundAttenuationList)
            {
                attenuations[index] = new ADLW() { a = attenuation.Adjustment, dLw63 = attenuation.Lw63, dLw125 = attenuation.Lw125, dLw250 = attenuation.Lw250, dLw500 = attenuation.Lw500, dLw1000 = attenuation.Lw1000, dLw2000 = attenuation.Lw2000, dLw4000 = attenuation.Lw4000, dLw8000 = attenuation.Lw8000 };
                index++;
            }

            if (!this.qbaseTempFile.setStructArray(1655, attenuations))
                throw new Exception(String.Empty);
        }

        private void InsertAirDeviceFamilySingleFields(AirDevice airDevice)
        {
            // The || chain stops at the first failed setter, and any failure throws. Spaces are
            // stripped from the market areas, e.g. "FIN, SWE" becomes "FIN,SWE"; sizing mode 1150
            // is set to 2 on every family built here.
            if (!this.qbaseTempFile.setStr(1513, airDevice.InstallationDefinition)
                || !this.qbaseTempFile.setStr(1503, airDevice.Manufacturer)
                || !this.qbaseTempFile.setStr(1512, airDevice.MarketAreas.Replace(" ", string.Empty))
                || !this.qbaseTempFile.setShort(1150, 2))
                throw new Exception(String.Empty);
        }

        private void InsertAirDeviceVariantSingleFields(AirDeviceVariant airDeviceVariant)
        {
            // The geometry model parameters are the only required single field on a variant
            // record.
            if (!this.qbaseTempFile.setStr(1507, airDeviceVariant.GeometryModelParams))
                throw new Exception(String.Empty);
        }

        private void InsertAirDeviceDimData(RecordType recordType, AirDeviceDimData familyDimData, AirDeviceDimData variantDimData)
        {
            // With both blocks null nothing is written; for a family only familyDimData can be
            // set, since CreateAirDeviceFamilyRecord passes null as variant data.
            if (familyDimData == null && variantDimData == null)
                return;

            AirDeviceDimData dimData = null;
            // A new AirDeviceDimData is built from the given block, and the family's zeroed D1 and
            // D2 are set only on that new object.
            if (recordType == RecordType.Family)
                dimData = new AirDeviceDimData(familyDimData) { D1 = 0, D2 = 0 };
            else if (recordType == RecordType.Variant)
            {
                if (variantDimData == null)
                    dimData = new AirDeviceDimData(familyDimData);
                else
                    dimData = new AirDeviceDimData(variantDimData);
            }

            // Written as a one-element array in 1650; ModifyAirDeviceDimData and the readers work
            // with its first element.
            AIRDEVICEDIMDATA[] qpdDimData = new AIRDEVICEDIMDATA[1];
            qpdDimData[0] = new AIRDEVICEDIMDATA() { Fnc = dimData.Function, d1 = dimData.D1, d2 = dimData.D2, qvmin = dimData.FlowMin, qvmax = dimData.FlowMax, dpmin = dimData.DpMin, dpmax = dimData.DpMax };

            if (!this.qbaseTempFile.setStructArray(1650, qpdDimData))
                throw new Exception();
        }

        private void InsertAirDeviceWebLinks(List<MarketAreaWebLink> webLinkList)
        {
            if (webLinkList == null || webLinkList.Count == 0)
                return;

            // Links for areas without an attribute id are skipped and failed sets are ignored,
            // except for ALL, which must be present and stored; a missing ALL entry throws only
            // after the other links were set.
            bool hasCommonLink = false;
            foreach (MarketAreaWebLink link in webLinkList)
            {
                if (link.MarketArea == "ALL")
                    hasCommonLink = true;

                short attrId = MagiQpdWebLinkId(link.MarketArea);
                if (attrId != 0)
                {
                    bool isSet = this.qbaseTempFile.setStr(attrId, link.WebLink);
                    if (link.MarketArea == "ALL" && !isSet)
                        throw new Exception(String.Empty);
                }
            }

            if (!hasCommonLink)
                throw new Exception(String.Empty);
        }

        private void InsertAirDeviceModelId(string geomModelId)
        {
            // The same model id goes into both 1525 and 1549; readers prefer 1549 and fall back to
            // 1525.
            if (!this.qbaseTempFile.setStr(1525, geomModelId))
                throw new Exception(String.Empty);

            if (!this.qbaseTempFile.setStr(1549, geomModelId))
                throw new Exception(String.Empty);
        }

        private void InsertAirDeviceQpdFamilyId(string qpdId)
        {
            // Attribute 1509 on a variant holds the family id given here.
            if (!this.qbaseTempFile.setStr(1509, qpdId))
                throw new Exception(String.Empty);
        }

        private void InsertAirDeviceProductCodes(List<ProductCode> productCodeList)
        {
            // The list must contain an ALL entry; areas without an attribute id are skipped, but a
            // failed set on a known area throws.
            if (productCodeList == null || productCodeList.Count == 0 || !productCodeList.Exists(code => code.Area == "ALL"))
                throw new Exception(String.Empty);

            foreach (ProductCode code in productCodeList)
            {
                short attrId = MagiQpdProductCodeId(code.Area);
                if (attrId != 0 && !this.qbaseTempFile.setStr(attrId, code.Value))
                    throw new Exception();
            }
        }

        private void InsertAirDeviceDescriptions(List<ProductDescription> descriptionList)
        {
            if (descriptionList == null || descriptionList.Count == 0)
                return;

            // Unknown languages are skipped and a failed set is ignored, so descriptions never
            // stop record creation.
            foreach (ProductDescription description in descriptionList)
            {
                short attrId = MagiQpdLanguageDescriptionId(description.Language);
                if (attrId != 0)
                    this.qbaseTempFile.setStr(attrId, description.Description);
            }
        }

        private void GetAtdFamilyRecordInfoWithProductCode(ref DDBase source, uint qpdClass, ref AirDevice airDevice, ref string qmodelId, ref string qmodelId13, ref string[] familySizeList)
        {
            // The family is looked up by its ALL product code, with an empty second entry, which
            // FetchDatabaseRecord passes as the operator of the 1150 filter.
            List<string> searchCriteria = new List<string> { airDevice.GetAirDeviceProductCodeAll(), string.Empty };
            FetchDatabaseRecord(ref source, searchCriteria, qpdClass);

            string recordId = string.Empty;
            // The found object id replaces the device ID, so later steps work with the database id
            // rather than the input one.
            if (!source.getObjId(ref recordId))
                throw new Exception("Product not found.");
            airDevice.ID = recordId;

            if (!source.getStrArray(1604, ref familySizeList))
                throw new Exception("Family variant list not found.");

            string installationDefinition = string.Empty;
            // A missing installation definition defaults to CH instead of failing.
            if (!source.getStr(1513, ref installationDefinition))
                airDevice.InstallationDefinition = "CH";
            else
                airDevice.InstallationDefinition = installationDefinition;

            // Each model id is optional on its own; only when both are empty does the family count
            // as having no model.
            source.getStr(1549, ref qmodelId13);
            source.getStr(1525, ref qmodelId);
            if (string.IsNullOrEmpty(qmodelId13) && string.IsNullOrEmpty(qmodelId))
                throw new Exception("Model not found.");

            short sizingMode = 0;
            if (!source.getShort(1150, ref sizingMode))
                throw new Exception("Sizing mode not found.");
            airDevice.SizingMode = sizingMode;
        }

        private void GetVariantRecordInfoWithProductCode(ref DDBase source, ref AirDevice airDevice, uint qpdClass, string[] sizeList)
        {
            // The selected variant is looked up by its ALL product code, with "!" passed as the
            // operator of the 1150 filter.
            List<string> searchCriteria = new List<string> { airDevice.GetSelectedVariantProductCodeAll(), "!" };
            FetchDatabaseRecord(ref source, searchCriteria, qpdClass);

            string variantId = string.Empty;
            if (!source.getObjId(ref variantId))
                throw new Exception("Product not found.");
            airDevice.SetSelectedVariantId(variantId);

            string modelParams = string.Empty;
            if (!source.getStr(1507, ref modelParams))
                throw new Exception("Model parameters not found.");
            // Model parameters are required and go onto the selected variant; the device type is
            // copied only when the record has one.
            airDevice.Variants[airDevice.GetSelectedVariantIndex()].GeometryModelParams = modelParams;

            string deviceType = null;
            if (source.getStr(1517, ref deviceType))
                airDevice.DeviceType = deviceType;

            // The variant's position in the family size list becomes VariantSizeIndex; e.g. list
            // A, B, C with variant id B gives 1. A variant not in the list throws.
            bool found = false;
            uint sizeIndex = 0;
            foreach (string sizeId in sizeList)
            {
                if (variantId == sizeId)
                {
                    found = true;
                    airDevice.VariantSizeIndex = sizeIndex;
                    break;
                }
                sizeIndex++;
            }

            if (!found)
                throw new Exception("Product not found.");
        }

        private AirDevice ReadAirDeviceProduct(string id, string className)
        {
            // Three ids get specialised device types; the four listed ids and any other id fall to
            // the plain AirDevice.
            AirDevice device = null;
            uint classId = MagiQpdClassId(className);

            switch (classId)
            {
                case 4474433u:
                    device = new FlowDamper();
                    break;
                case 4610113u:
                    device = new FireDamper();
                    break;
                case 5462081u:
                    device = new Silencer();
                    break;
                case 4474177u:
                case 4476737u:
                case 4477761u:
                case 5784897u:
                default:
                    device = new AirDevice();
                    break;
            }

            // Family attributes come from the record ReadProduct fetched; the size list is read
            // before the variant loop moves the cursor.
            device = (AirDevice)ReadCommonAttributes(device, id, className, false);
            device.AirDeviceDimData = ReadAirDeviceDimData();

            List<string> variantIds = GetSizeListVariantIDs();
            device.Variants = new List<AirDeviceVariant>();
            bool isFirst = true;
            foreach (string variantId in variantIds)
            {
                AirDeviceVariant variant = new AirDeviceVariant();
                variant = ReadAirDeviceVariant(variant, variantId, classId, className);
                // Only the first variant in size-list order is marked selected, with the string
                // "1".
                if (isFirst)
                {
                    variant.Selected = "1";
                    isFirst = false;
                }
                device.Variants.Add(variant);
            }

            // The geometry lookup fetches the family record again and reads its model id and model
            // attachment.
            device = ReadGeometryModelInfo(id, classId, device);
            return device;
        }

        private AirDevice ReadGeometryModelInfo(string id, uint classId, AirDevice device)
        {
            MemoryStream modelStream = GetQmodelStreamForRecord(classId, id);
            device.GeometryModel64bitEncoded = ConvertToBase64(modelStream);
            device.GeometryModelID = GetDbStringAttributeSilent(this.qbaseSourceFile, 1549);
            return device;
        }

        private AirDeviceVariant ReadAirDeviceVariant(AirDeviceVariant variant, string variantId, uint classId, string className)
        {
            // When the variant record is not found, the variant is returned as passed in, with
            // none of its fields read.
            if (FetchEqualRec(classId, variantId))
            {
                // isVariant true leaves the Class property unset on variants.
                variant = (AirDeviceVariant)ReadCommonAttributes(variant, variantId, className, true);
                variant.GeometryModelParams = GetDbStringAttributeSilent(this.qbaseSourceFile, 1507);
                variant.AirDeviceDimData = ReadAirDeviceDimData();
                variant.DpCurve = ReadDpCurve();

                // The local starts at 2 but is assigned to the variant only when getFloat
                // succeeds, so a record without 1365 leaves AirDpExponent as the new variant
                // object holds it.
                float airDpExponent = 2f;
                if (this.qbaseSourceFile.getFloat(1365, ref airDpExponent))
                    variant.AirDpExponent = airDpExponent;

                variant.ADpCurves = ReadADpCurves();
                variant.SoundGeneration = ReadSoundGeneration();
                variant.Dlw = ReadAttenuation();
                variant.Adlw = ReadAdjustableDeviceAttenuation();
            }
            return variant;
        }

        private List<ADlw> ReadAdjustableDeviceAttenuation()
        {
            // A missing attribute gives null rather than an empty list; null elements in the
            // returned array are skipped.
            Array values = this.qbaseSourceFile.getStructArray(1655, typeof(ADLW));
            if (values == null)
                return null;

            List<ADlw> attenuations = new List<ADlw>();
            foreach (ADLW item in values)
            {
                ADlw attenuation = new ADlw();
                if (item != null)
                {
                    attenuation.Adjustment = item.a;
                    attenuation.Lw63 = item.dLw63;
                    attenuation.Lw125 = item.dLw125;
                    attenuation.Lw250 = item.dLw250;
                    attenuation.Lw500 = item.dLw500;
                    attenuation.Lw1000 = item.dLw1000;
                    attenuation.Lw2000 = item.dLw2000;
                    attenuation.Lw4000 = item.dLw4000;
                    attenuation.Lw8000 = item.dLw8000;
                    attenuations.Add(attenuation);
                }
            }
            return attenuations;
        }

        private QvDpLwPoint ReadAttenuation()
        {
            // Only the band levels are filled; flow and pressure drop of the point stay at their
            // defaults.
            CDLW attenuation = (CDLW)this.qbaseSourceFile.getStruct(1654, typeof(CDLW));
            if (attenuation == null)
                return null;

            return new QvDpLwPoint() { Lw63 = attenuation.dLw63, Lw125 = attenuation.dLw125, Lw250 = attenuation.dLw250, Lw500 = attenuation.dLw500, Lw1000 = attenuation.dLw1000, Lw2000 = attenuation.dLw2000, Lw4000 = attenuation.dLw4000, Lw8000 = attenuation.dLw8000 };
        }

        private DpCurve ReadDpCurve()
        {
            // Returns null when the current record has no 1651 attribute.
            DpCurveAttri qpdCurve = (DpCurveAttri)this.qbaseSourceFile.getStruct(1651, typeof(DpCurveAttri));
            if (qpdCurve == null)
                return null;

            return new DpCurve() { DpRef = qpdCurve.Dp, FlowRef = qpdCurve.Qv };
        }

        private List<ADpCurve> ReadADpCurves()
        {
            // A missing attribute gives null; each stored curve keeps its adjustment, reference
            // flow and pressure drop.
            Array values = this.qbaseSourceFile.getStructArray(1652, typeof(ADPOINTS));
            if (values == null)
                return null;

            List<ADpCurve> curves = new List<ADpCurve>();
            foreach (ADPOINTS item in values)
            {
                ADpCurve curve = new ADpCurve();
                if (item != null)
                {
                    curve.DpRef = item.Dp;
                    curve.FlowRef = item.Qv;
                    curve.Adjustment = item.a;
                    curves.Add(curve);
                }
            }
            return curves;
        }

        private AirDeviceDimData ReadAirDeviceDimData()
        {
            // Returns null when the current record has no 1650 attribute.
            AIRDEVICEDIMDATA dimData = (AIRDEVICEDIMDATA)this.qbaseSourceFile.getStruct(1650, typeof(AIRDEVICEDIMDATA));
            if (dimData == null)
                return null;

            return new AirDeviceDimData() { Function = dimData.Fnc, D1 = dimData.d1, D2 = dimData.d2, FlowMin = dimData.qvmin, FlowMax = dimData.qvmax, DpMin = dimData.dpmin, DpMax = dimData.dpmax };
        }

        private List<QvDpLwPoint> ReadSoundGeneration()
        {
            // Point order follows the stored array, which keeps the two-per-curve layout
            // ModifyRecordQvDpLwPointsData relies on.
            Array values = this.qbaseSourceFile.getStructArray(1653, typeof(QVDPLW));
            if (values == null)
                return null;

            List<QvDpLwPoint> points = new List<QvDpLwPoint>();
            foreach (QVDPLW item in values)
            {
                QvDpLwPoint point = new QvDpLwPoint();
                point.Dp = item.Dp;
                point.Flow = item.Qv;
                point.Lw63 = item.Lw63;
                point.Lw125 = item.Lw125;
                point.Lw250 = item.Lw250;
                point.Lw500 = item.Lw500;
                point.Lw1000 = item.Lw1000;
                point.Lw2000 = item.Lw2000;
                point.Lw4000 = item.Lw4000;
                point.Lw8000 = item.Lw8000;
                points.Add(point);
            }
            return points;
        }
        #endregion

        #region Reading methods

        /// <summary>
        /// Gets modelstream for record
        /// </summary>
        /// <param name="classId"></param>
        /// <param name="recordID"></param>
        /// <returns></returns>
        public MemoryStream GetQmodelStreamForRecord(uint classId, string recordID)
        {
            // Returns an empty stream, not null, when the record, its model id or the model
            // attachment is missing.
            MemoryStream QmodelStream = new MemoryStream();

            if (FetchEqualRec(classId, recordID))
            {
                string qmodelId = string.Empty;
                // 1549 is preferred; 1525 is used only when 1549 is empty or cannot be read.
                qmodelId = GetDbStringAttributeSilent(qbaseSourceFile, 1549);
                if (qmodelId == string.Empty)
                    qmodelId = GetDbStringAttributeSilent(qbaseSourceFile, 1525);

                if (qmodelId != string.Empty)
                {
                    // 4476241u is the class in which CreateQModelRecord creates and
                    // FetchQmodelRecord finds model records.
                    if (FetchEqualRec(4476241u, qmodelId) && qbaseSourceFile.getAttachment(ref QmodelStream))
                    {
                        // The original record is fetched again so callers that read attributes
                        // afterwards, as ReadGeometryModelInfo does, see that record rather than
                        // the model.
                        FetchEqualRec(classId, recordID);
                        return QmodelStream;
                    }
                }
            }
            return QmodelStream;
        }
        /// <summary>
        /// Converts given memory stream into base64 string
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public string ConvertToBase64(MemoryStream stream)
        {
            byte[] bytes;
            using (var memoryStream = new MemoryStream())
            {
                // CopyTo starts at the stream's current position, so only the bytes from there to
                // the end are encoded; a stream positioned at its end gives an empty string.
                stream.CopyTo(memoryStream);
                bytes = memoryStream.ToArray();
            }
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Gets atdefinition family dimension info. Droplet type and droplet dimension.
        /// </summary>
        /// <returns></returns>
        public bool GetConnectionInfoFromAirDeviceDimData(ref int shapeID, ref double dim1, ref double dim2)
        {
            // Returns true even when the record has no dimension block, leaving the ref arguments
            // unchanged. d1 250 with d2 0 gives shape 0 and only dim1 250; d2 300 gives shape 1
            // with both dimensions set.
            AIRDEVICEDIMDATA airDeviceDimData;
            airDeviceDimData = (AIRDEVICEDIMDATA)this.qbaseSourceFile.getStruct(1650, typeof(AIRDEVICEDIMDATA));

            if (airDeviceDimData != null)
            {
                if (airDeviceDimData.d2 == 0)
                {
                    shapeID = 0;
                    dim1 = (double)airDeviceDimData.d1;
                }
                else
                {
                    shapeID = 1;
                    dim1 = (double)airDeviceDimData.d1;
                    dim2 = (double)airDeviceDimData.d2;
                }
            }
            return true;
        }

        /// <summary>
        /// Gets dp curve attribute.
        /// </summary>
        /// <returns></returns>
        public DpCurve GetDpCurveAttribute()
        {
            // An empty DpCurve, not null, is returned when the record has no 1651 attribute.
            DpCurve dpCurve = new DpCurve();
            DpCurveAttri qpdDpCurveAttri;
            qpdDpCurveAttri = (DpCurveAttri)this.qbaseSourceFile.getStruct(1651, typeof(DpCurveAttri));
            if (qpdDpCurveAttri != null)
            {
                dpCurve.FlowRef = qpdDpCurveAttri.Qv;
                dpCurve.DpRef = qpdDpCurveAttri.Dp;
            }
            return dpCurve;
        }

        /// <summary>
        /// Gets lw attribute values.
        /// </summary>
        /// <returns></returns>
        public List<double> GetAttenuationAttribute()
        {
            // Returns the eight bands from 63 to 8000 in ascending order, or null when the current
            // record has no 1654 attribute.
            List<double> lwValues = new List<double>();
            List<double> valuesToReturn = null;
            CDLW qpdAttenuation;
            qpdAttenuation = (CDLW)this.qbaseSourceFile.getStruct(1654, typeof(CDLW));

            if (qpdAttenuation != null)
            {
                lwValues.Add((double)qpdAttenuation.dLw63);
                lwValues.Add((double)qpdAttenuation.dLw125);
                lwValues.Add((double)qpdAttenuation.dLw250);
                lwValues.Add((double)qpdAttenuation.dLw500);
                lwValues.Add((double)qpdAttenuation.dLw1000);
                lwValues.Add((double)qpdAttenuation.dLw2000);
                lwValues.Add((double)qpdAttenuation.dLw4000);
                lwValues.Add((double)qpdAttenuation.dLw8000);

                return lwValues;
            }

            return valuesToReturn;
        }

        /// <summary>
        /// Gets sound generation attribute
        /// </summary>
        /// <returns></returns>
        public List<QvDpLwPoint> GetSoundGenerationAttribute()
        {
            // Null when the record has no 1653 attribute; otherwise one point per stored element
            // in stored order.
            List<QvDpLwPoint> points = new List<QvDpLwPoint>();
            Array values = this.qbaseSourceFile.getStructArray(1653, typeof(QVDPLW));
            if (values == null)
                return null;
            foreach (QVDPLW qpdVals in values)
            {
                QvDpLwPoint point = new QvDpLwPoint()
                {
                    Flow = qpdVals.Qv,
                    Dp = qpdVals.Dp,
                    Lw63 = qpdVals.Lw63,
                    Lw125 = qpdVals.Lw125,
                    Lw250 = qpdVals.Lw250,
                    Lw500 = qpdVals.Lw500,
                    Lw1000 = qpdVals.Lw1000,
                    Lw2000 = qpdVals.Lw2000,
                    Lw4000 = qpdVals.Lw4000,
                    Lw8000 = qpdVals.Lw8000
                };
                points.Add(point);
            }
            return points;
        }
        #endregion

        #region Create Methods
        /// <summary>
        /// Atempts to create a local database file from memory stream that holds the database in MagiQpd format.
        /// </summary>
        /// <param name="stream">Memory stream containing database to be stored in local file system.</param>
        /// <param name="fileName">File name and path for the new file. Usually this should be fully qualified path with file name.</param>
        public void CreateLocalDatabaseFileFromStream(MemoryStream stream, String fileName = "")
        {
            try
            {
                // Without a name the file goes next to the temp database: C:\Temp\tmpA1.qpd
                // becomes C:\Temp\tmpA1Stream.qpd. Any error, including a null TempQpdFileName, is
                // swallowed, so the caller gets no sign of failure.
                if (fileName == String.Empty)
                    fileName = Path.ChangeExtension(this.TempQpdFileName.Replace(".qpd", "Stream"), ".qpd");

                DDBase tempBase = new DDBase();
                tempBase.readStreamBuffer(stream);
                tempBase.writeStreamFile(fileName);
            }
            catch
            {
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Creates of opens a qpd database file
        /// </summary>
        /// <param name="mode">Operation mode for the QPD is NewDB or OpenDB.</param>
        private void CreateOpenDatabase(Mode mode, ref DDBase qbaseFile, string qbaseFileName)
        {
            try
            {
                // The ref field is replaced with a new instance before opening, so any earlier
                // handle stored in it is no longer referenced; the third openDatabase argument is
                // true only for NewDB.
                qbaseFile = new DDBase();
                if (mode == Mode.NewDB)
                {
                    if (!qbaseFile.openDatabase(this.DdqFileName, qbaseFileName, true))
                        throw new Exception();
                }
                else
                {
                    if (!qbaseFile.openDatabase(this.DdqFileName, qbaseFileName, false))
                        throw new Exception();
                }
            }
            catch
            {
                throw new Exception("Database handling error (6).");
            }
        }

        /// <summary>
        /// Reads a set of product codes from database file.
        /// </summary>
        /// <param name="productCodeAreaList">Attribute names to read.</param>
        /// <returns>Read attributes wrapped in a productcodes-object.</returns>
        private List<ProductCode> ReadProductCodes(List<String> productCodeAreaList)
        {
            // Reads from the current source record; empty or unreadable values are skipped, and
            // unlike ReadWebLinks and ReadDescriptions an empty result comes back as an empty
            // list, not null.
            List<ProductCode> codes = new List<ProductCode>();
            foreach (String item in productCodeAreaList)
            {
                short attrId = MagiQpdProductCodeId(item);
                String codeValue = GetDbStringAttributeSilent(qbaseSourceFile, attrId);

                if (codeValue != String.Empty)
                    codes.Add(new ProductCode() { Area = item, Value = codeValue });
            }
            return codes;
        }

        /// <summary>
        /// Reads a set of weblinks from database file.
        /// </summary>
        /// <param name="webLinkAreaList">Attribute names to read.</param>
        /// <returns>Read attributes wrapped in a MarketAreaWebLink-object.</returns>
        private List<MarketAreaWebLink> ReadWebLinks(List<String> webLinkAreaList)
        {
            // Areas whose link is empty or unreadable are skipped; with none found the result is
            // null.
            List<MarketAreaWebLink> links = new List<MarketAreaWebLink>();
            foreach (String item in webLinkAreaList)
            {
                short attrId = MagiQpdWebLinkId(item);
                String webLink = GetDbStringAttributeSilent(qbaseSourceFile, attrId);

                if (webLink != String.Empty)
                    links.Add(new MarketAreaWebLink() { MarketArea = item, WebLink = webLink });
            }

            return (links.Count != 0) ? links : null;
        }

        /// <summary>
        /// Reads a set of descriptions from database file.
        /// </summary>
        /// <param name="languageList">Attribute names to read.</param>
        /// <returns>Read attributes wrapped in a ProductDescription-object.</returns>
        private List<ProductDescription> ReadDescriptions(List<String> languageList)
        {
            // Languages without a stored description are skipped; with none found the result is
            // null.
            List<ProductDescription> descriptions = new List<ProductDescription>();
            foreach (String item in languageList)
            {
                short attrId = MagiQpdLanguageDescriptionId(item);
                String description = GetDbStringAttributeSilent(qbaseSourceFile, attrId);

                if (description != String.Empty)
                    descriptions.Add(new ProductDescription() { Description = description, Language = item });
            }

            return (descriptions.Count != 0) ? descriptions : null;
        }
        #endregion
        #region Create functions

        /// <summary>
        /// Creates the model record in database
        /// </summary>
        private byte[] CreateQModelRecord(ModelSource modelSource, string modelId, string modelBase64 = "", byte[] modelData = null)
        {
            // The model bytes come from a .qmd file under QmdPath, from a base64 string or from
            // the given array, by model source; any other source creates nothing and returns null.
            byte[] fileContent = null;

            switch (modelSource)
            {
                case ModelSource.ModelFile:
                    fileContent = GetModelFromFile(modelId);
                    break;
                case ModelSource.Base64String:
                    fileContent = Convert.FromBase64String(modelBase64);
                    break;
                case ModelSource.Bytes:
                    fileContent = modelData;
                    break;
            }

            if (fileContent != null)
            {
                // The model is stored as the attachment of a record in class 4476241u with the
                // model id as record id; it becomes the current temp record, so product records
                // must be saved before this.
                using (var ms = new MemoryStream(fileContent))
                {
                    CreateRecord(ref this.qbaseTempFile, 4476241u, modelId);
                    SetAttachment(ms);
                    SaveRecord(ref this.qbaseTempFile);
                }
            }
            return fileContent;
        }

        private byte[] GetModelFromFile(string modelId)
        {
            byte[] Buffer;
            // The path is QmdPath plus the model id plus .qmd, e.g. C:\App\Models\M1.qmd; a
            // missing file throws from the FileStream constructor.
            using (FileStream fileStream = new FileStream(QmdPath + modelId + ".qmd", FileMode.Open, FileAccess.Read))
            {
                Buffer = new byte[fileStream.Length];
                fileStream.Read(Buffer, 0, (int)fileStream.Length);
            }
            return Buffer;
        }

        private void CreateRecord(ref DDBase targetFile, string className, string recId)
        {
            // Resolves the class name first; an unknown name throws just like a failed create.
            uint classId = MagiQpdClassId(className);
            if (classId != 0)
            {
                if (!targetFile.createRec(classId, recId))
                    throw new Exception(String.Empty);
            }
            else
                throw new Exception(String.Empty);
        }

        private void CreateRecord(ref DDBase targetFile, uint classId, string recId)
        {
            if (!targetFile.createRec(classId, recId))
                throw new Exception(String.Empty);
        }

        private void SetAttachment(MemoryStream ms)
        {
            if (!this.qbaseTempFile.setAttachment(ms))
                throw new Exception();
        }

        private void SaveRecord(ref DDBase qbaseFile)
        {
            // Stores the current record; every create, copy, rename and delete in this class ends
            // with it.
            if (!qbaseFile.saveRec())
                throw new Exception(String.Empty);
        }
        #endregion

        #region Copy functions

        private void LockDatabaseForRead(ref DDBase qbaseFile)
        {
            // Qbase lock calls report failure by returning false; these wrappers turn that into an
            // exception so a failed lock stops the copy or modify step.
            if (qbaseFile.lockForRead() == false)
                throw new Exception();
        }

        private void LockDatabaseForUpdate(ref DDBase qbaseFile)
        {
            if (qbaseFile.lockForUpdate() == false)
                throw new Exception();
        }

        private void UnlockDatabase(ref DDBase qbaseFile)
        {
            if (!qbaseFile.endLock())
                throw new Exception(String.Empty);
        }

        private void CopyRecord(ref DDBase source, ref DDBase target)
        {
            // Copies the source's current record into the target through an intermediate record
            // object, resets that object and saves the target; the source cursor has to be on the
            // wanted record beforehand.
            QbRecord record = null;

            if (source.copyRecTo(ref record) == false)
                throw new Exception(String.Empty);

            if (target.copyRecFrom(record) == false)
                throw new Exception(String.Empty);

            record.reset();

            SaveRecord(ref target);
        }

        private void ChangeRecordId(ref DDBase file, string newId)
        {
            // Saves right after setting the new id; CopyExtractDeviceRecord and
            // CopySupplyDeviceRecords then delete the record still stored under the old id.
            if (!file.setObjId(newId))
                throw new Exception("Database record ID change failed");

            SaveRecord(ref file);
        }

        private void DeleteRecord(ref DDBase file, uint classId, string id)
        {
            // A failed delete throws; otherwise the change is saved at once.
            if (!file.deleteRec(classId, id))
                throw new Exception("Database record delete failed");

            SaveRecord(ref file);
        }

        private void FetchQmodelRecord(ref DDBase source, string qmodelId)
        {
            // Moves the cursor to the model record, or throws when the id has none.
            if (!source.fetchEqualRec(4476241u, qmodelId))
                throw new Exception("Model not found.");
        }

        private void CopyAttachment(ref DDBase source, ref DDBase target)
        {
            // An attachment is copied only when present and non-empty, but the target record is
            // saved in every case.
            MemoryStream attachment = null;

            if (source.getAttachment(ref attachment))
            {
                if (attachment.Length > 0)
                {
                    if (!target.setAttachment(attachment))
                        throw new Exception(String.Empty);
                }
            }

            SaveRecord(ref target);
        }

        /// <summary>
        /// Fetches variant records from source_db and copies them to temp database
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <param name="qpdClass"></param>
        /// <param name="sizeList"></param>
        private void CopyVariantRecords(ref DDBase source, ref DDBase target, uint qpdClass, string[] sizeList)
        {
            // Each size-list id is fetched by object id and copied; an id without a record throws
            // and stops the loop.
            foreach (string sizeId in sizeList)
            {
                FetchDatabaseRecordWithID(ref source, sizeId, qpdClass);
                CopyRecord(ref source, ref target);
            }
        }
        #endregion

        #region Get info from Qpd
        /// <summary>
        /// Search the database record with the given database attributes
        /// </summary>
        /// <param name="source">Query source database</param>
        /// <param name="searchCriteria">Search records using these database attribute(s)</param>
        /// <param name="magiqpdClass">Atdefinition product class</param>
        private void FetchDatabaseRecord(ref DDBase source, List<String> searchCriteria, uint magiqpdClass)
        {
            string error_msg = "Product not found.";

            #region Fetch family based on products unique code (Family code or Qpd record ID)

            // Three attempts, each from reset filters: attribute 1562 equal to the code,
            // optionally with a 1150 filter; then attribute 1505 equal to the code alone; last a
            // direct object-id match. A filter that cannot be set, or three misses, throws.
            source.resetFilters();

            if (!source.setFilter(1562, "=", searchCriteria[0]))
                throw new Exception(error_msg);

            // searchCriteria[1] is passed as the operator with an empty value; callers pass an
            // empty string or "!".
            if (searchCriteria.Count > 1 && !source.setFilter(1150, searchCriteria[1], string.Empty))
                throw new Exception(error_msg);

            if (!source.fetchFirstMember(magiqpdClass))
            {
                source.resetFilters();

                if (!source.setFilter(1505, "=", searchCriteria[0]))
                    throw new Exception(error_msg);

                if (!source.fetchFirstMember(magiqpdClass))
                {
                    if (!source.fetchEqualRec(magiqpdClass, searchCriteria[0]))
                        throw new Exception(error_msg);
                }
            }

            #endregion
        }

        /// <summary>
        /// Search the database record with the given database attributes
        /// </summary>
        /// <param name="source">Query source database</param>
        /// <param name="searchCriterias">Search records using these database attribute(s)</param>
        /// <param name="magiqpdClass">Atdefinition product class</param>
        private bool FetchDatabaseRecord(ref DDBase source, Dictionary<short, string> searchCriterias, uint magiqpdClass)
        {
            string error_msg = "Product not found.";

            // Filters are reset and one equality filter is set per pair before a single fetch; no
            // match returns false, while a filter that cannot be set throws.
            source.resetFilters();

            foreach (var criteria in searchCriterias)
            {
                if (!source.setFilter(criteria.Key, "=", criteria.Value))
                    throw new Exception(error_msg);
            }

            if (source.fetchFirstMember(magiqpdClass))
                return true;

            return false;
        }

        /// <summary>
        /// Search the database record with the given database attributes
        /// </summary>
        /// <param name="source">Query source database</param>
        /// <param name="searchCriteria">Search records using these database attribute(s)</param>
        /// <param name="magiqpdClass">Atdefinition product class</param>
        private void FetchDatabaseRecordWithID(ref DDBase source, string searchCriteria, uint magiqpdClass)
        {
            // Direct object-id lookup with no attribute filters; a miss throws.
            if (!source.fetchEqualRec(magiqpdClass, searchCriteria))
                throw new Exception("Product not found.");
        }

        /// <summary>
        /// Get database values as string.
        /// </summary>
        /// <param name="database">Query database</param>
        /// <param name="attributeId">Atdefinition attribute id</param>
        /// <returns></returns>
        private string GetDbStringAttribute(DDBase database, short attributeId)
        {
            // Strict form: a missing or unreadable attribute throws with an empty message, which
            // the public callers wrap in their own message.
            String result = String.Empty;
            if (!database.getStr(attributeId, ref result))
                throw new Exception(String.Empty);
            return result;
        }

        /// <summary>
        /// Get database values as string, silently catches errors and returns empty string if error occurs.
        /// </summary>
        /// <param name="database">Query database</param>
        /// <param name="attributeId">Atdefinition attribute id</param>
        /// <returns></returns>
        private string GetDbStringAttributeSilent(DDBase database, short attributeId)
        {
            // Lenient form used for optional fields: any failed read becomes an empty string, so
            // an empty stored value and a missing one look the same.
            String result = String.Empty;
            if (!database.getStr(attributeId, ref result))
                return String.Empty;
            return result;
        }

        /// <summary>
        /// Set database string value
        /// </summary>
        /// <param name="database">Query database</param>
        /// <param name="attributeId">Atdefinition attribute id</param>
        /// <param name="attributeValue">Atdefinition attribute value</param>
        private void SetDbStringAttribute(DDBase database, short attributeId, string attributeValue)
        {
            if (!database.setStr(attributeId, attributeValue))
                throw new Exception(String.Empty);
        }

        /// <summary>
        /// Set database string array
        /// </summary>
        /// <param name="database">Query database</param>
        /// <param name="attributeId">Atdefinition attribute id</param>
        /// <param name="array">Atdefinition attribute values</param>
        private void SetDbStringArrayAttribute(DDBase database, short attributeId, string[] array)
        {
            if (!database.setStrArray(attributeId, array))
                throw new Exception(String.Empty);
        }

        /// <summary>
        /// Set database short value
        /// </summary>
        /// <param name="database">Query database</param>
        /// <param name="attributeId">Atdefinition attribute id</param>
        /// <param name="attributeValue">Atdefinition attribute value</param>
        private void SetDbShortAttribute(DDBase database, short attributeId, short attributeValue)
        {
            if (!database.setShort(attributeId, attributeValue))
                throw new Exception(String.Empty);
        }

        /// <summary>
        /// Get database values as short.
        /// </summary>
        /// <param name="database">Query database</param>
        /// <param name="attributeId">Atdefinition attribute id</param>
        /// <returns></returns>
        private short GetDbShortAttribute(DDBase database, short attributeId)
        {
            // Strict form: a missing short attribute throws, as the sizing-mode reads require.
            short value = 0;
            if (!database.getShort(attributeId, ref value))
                throw new Exception(String.Empty);
            return value;
        }

        /// <summary>
        /// Get database values as short, silently catches errors and returns -1 if error occurs.
        /// </summary>
        /// <param name="database">Query database</param>
        /// <param name="attributeId">Atdefinition attribute id</param>
        /// <returns></returns>
        private short GetDbShortAttributeSilent(DDBase database, short attributeId)
        {
            // -1 marks a failed read, so a stored -1 cannot be told apart from a missing value.
            short value = 0;
            if (!database.getShort(attributeId, ref value))
                return -1;
            return value;
        }
        #endregion

        #region Insert methods

        /// <summary>
        /// Inserts air device electrical connection dimension data
        /// </summary>
        /// <param name="electData"></param>
        private void InsertElectConnDimData(ElectConnDimData electData)
        {
            if (electData == null)
                return;

            // A null value writes nothing; otherwise the six fields are copied into attribute 1694
            // of the current temp record.
            ELECTCONNDIMDATA connDimData = new ELECTCONNDIMDATA()
            {
                connId = electData.ConnId,
                cosPhi = electData.CosPhi,
                current = electData.Current,
                phases = electData.Phases,
                power = electData.Power,
                voltage = electData.Voltage
            };

            if (!this.qbaseTempFile.setStruct(1694, connDimData))
                throw new Exception(String.Empty);
        }

        /// <summary>
        /// Get all size list variant ids from Family MagiQPD record.
        /// </summary>
        /// <returns></returns>
        private List<string> GetSizeListVariantIDs()
        {
            // Reads 1604 from the current source record, so the cursor has to be on the family; a
            // record without it throws.
            string[] familySizeList = null;
            List<string> familySizeListOut = new List<string>();
            if (!qbaseSourceFile.getStrArray(1604, ref familySizeList))
                throw new Exception("Family variant list not found.");

            foreach (var id in familySizeList)
                familySizeListOut.Add(id);
            return familySizeListOut;
        }

        /// <summary>
        /// Loader air flow product common attributes from database.
        /// </summary>
        private DBCommon ReadCommonAttributes(DBCommon product, string id, string className, bool isVariant = false)
        {
            // Class is set only for families. Product codes and web links use six area codes and
            // descriptions twelve language codes, each mapped through the MagiQpd*Id helpers;
            // every value comes from the current source record.
            product.ID = id;
            if (!isVariant)
                product.Class = className;

            product.ProductCodes = ReadProductCodes(new List<String> { "ALL", "FIN", "SWE", "NOR", "DNK", "GBR" });
            product.Descriptions = ReadDescriptions(new List<String> { "FIN", "SWE", "NOR", "DNK", "GBR", "DEU", "POL", "CZE", "ITA", "RUS", "ESP", "FRA" });
            product.Manufacturer = GetDbStringAttributeSilent(qbaseSourceFile, 1503);
            product.MarketAreas = GetDbStringAttributeSilent(qbaseSourceFile, 1512);
            product.WebLinks = ReadWebLinks(new List<String> { "ALL", "FIN", "SWE", "NOR", "DNK", "GBR" });

            return product;
        }

        public void CreateShuntRecords(Shunt shunt)
        {
            // status is combined with the non-short-circuiting &=, so every setter runs and one
            // check afterwards rejects the record if any of them failed.
            bool status = true;

            try
            {
                // Record id and product code are shortened by the shunt's own helpers with a limit
                // of 30.
                CreateRecord(ref qbaseTempFile, "hShuntStationType", shunt.LengthLimitedProductID(30));
                status &= qbaseTempFile.setStr(9552, shunt.DescriptionGBR);
                status &= qbaseTempFile.setStr(9551, shunt.DescriptionSWE);

                status &= qbaseTempFile.setStr(1503, shunt.Manufacturer);
                status &= qbaseTempFile.setStr(1562, shunt.LengthLimitedProductCode(30));
                status &= qbaseTempFile.setStr(1549, shunt.GeometryModelID);
                status &= qbaseTempFile.setStr(1507, shunt.QModelParams);
                status &= qbaseTempFile.setStr(1512, shunt.MarketArea);
                status &= qbaseTempFile.setStr(1587, shunt.ProductURL);
                status &= qbaseTempFile.setShort(1150, shunt.SizingMode);
                status &= qbaseTempFile.setShort(1153, (short)shunt.CValve.Position);

                if (!status)
                    throw new Exception();

                // A single D is used for all four pipes; otherwise D1 to D4 must all be present
                // and parse. E.g. D = 25 gives four connections of dn 25. float.TryParse uses the
                // current culture, so the decimal separator follows it.
                Dictionary<string, string> modelParams = shunt.CreateQModelParamsDictionary();

                string d, d1, d2, d3, d4;
                d = d1 = d2 = d3 = d4 = string.Empty;

                MagiQpd.CqpdPipeConnectionInfo[] connInfos = new MagiQpd.CqpdPipeConnectionInfo[4];
                if (modelParams.TryGetValue("D", out d))
                {
                    float dn = 0.0f;
                    if (float.TryParse(d, out dn))
                    {
                        // Connections 301 and 302 carry the primary supply and return under sub
                        // item 101, and 303 and 304 the secondary pair under 201.
                        connInfos[0] = new MagiQpd.CqpdPipeConnectionInfo { connId = 301, dn = dn, functionId = (int)PipeConnFunctID.primSupply, subItemId = 101 };
                        connInfos[1] = new MagiQpd.CqpdPipeConnectionInfo { connId = 302, dn = dn, functionId = (int)PipeConnFunctID.primReturn, subItemId = 101 };
                        connInfos[2] = new MagiQpd.CqpdPipeConnectionInfo { connId = 303, dn = dn, functionId = (int)PipeConnFunctID.secSupply, subItemId = 201 };
                        connInfos[3] = new MagiQpd.CqpdPipeConnectionInfo { connId = 304, dn = dn, functionId = (int)PipeConnFunctID.secReturn, subItemId = 201 };
                    }
                    else
                        throw new Exception();
                }
                else if (modelParams.TryGetValue("D1", out d1) && modelParams.TryGetValue("D2", out d2) && modelParams.TryGetValue("D3", out d3) && modelParams.TryGetValue("D4", out d4))
                {
                    float dn1, dn2, dn3, dn4;
                    dn1 = dn2 = dn3 = dn4 = 0.0f;
                    if (float.TryParse(d1, out dn1) && float.TryParse(d2, out dn2) && float.TryParse(d3, out dn3) && float.TryParse(d4, out dn4))
                    {
                        connInfos[0] = new MagiQpd.CqpdPipeConnectionInfo { connId = 301, dn = dn1, functionId = (int)PipeConnFunctID.primSupply, subItemId = 101 };
                        connInfos[1] = new MagiQpd.CqpdPipeConnectionInfo { connId = 302, dn = dn2, functionId = (int)PipeConnFunctID.primReturn, subItemId = 101 };
                        connInfos[2] = new MagiQpd.CqpdPipeConnectionInfo { connId = 303, dn = dn3, functionId = (int)PipeConnFunctID.secSupply, subItemId = 201 };
                        connInfos[3] = new MagiQpd.CqpdPipeConnectionInfo { connId = 304, dn = dn4, functionId = (int)PipeConnFunctID.secReturn, subItemId = 201 };
                    }
                    else
                        throw new Exception();
                }
                else
                    throw new Exception();

                // All four connections are stored together in 1695 before the record is saved.
                if (!qbaseTempFile.setStructArray(1695, connInfos))
                    throw new Exception();


                SaveRecord(ref qbaseTempFile);
                // The model record is created only after the shunt record is saved, since
                // CreateRecord makes a new current record; only the source and model id are
                // passed, so the base64 and byte inputs keep their defaults.
                shunt.QModel = CreateQModelRecord(shunt.GetModelSource(), shunt.GeometryModelID);
            }
            catch (Exception)
            {
                throw new Exception("Database handling error (7).");
            }
        }

        /// <summary>
        /// Gets the database stream of shunt
        /// </summary>
        /// <param name="shunt"></param>
        public void GetDatabaseStream(ref Shunt shunt)
        {
            // The stream is made once from the shunt's own file name and kept while it is
            // non-null.
            if (shunt.QpdMemoryStream == null)
                shunt.QpdMemoryStream = GetDatabaseStream(shunt.QpdFileName);
        }

        /// <summary>
        /// Transforms Magi class names into Magi internal id values.
        /// </summary>
        /// <param name="className">Name of the class.</param>
        /// <returns>Integer value of the given class name.</returns>
        public static uint MagiQpdClassId(string className)
        {
            try
            {
                // Looks up a constant field named exactly like the class in MagiQpd.cid;
                // Type.GetField returns null for an unknown name, the following GetValue call then
                // throws, and the catch turns that into 0, the value callers test for.
                return (uint)GetId<MagiQpd.cid>(className);
            }
            catch (System.Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Transforms language description into Qpd Atdefinition attribute value.
        /// </summary>
        /// <param name="language">Three lettered language code e.g. SWE.</param>
        /// <returns>Atdefinition attribute value.</returns>
        public static short MagiQpdLanguageDescriptionId(string language)
        {
            try
            {
                // Builds the field name from the upper-cased code, e.g. swe gives DescriptionSWE;
                // a null language or unknown field gives 0.
                return (short)GetId<MagiQpd.aid>("Description" + language.ToUpper());
            }
            catch (System.Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Transforms market area code into Qpd Atdefinition product code attribute value.
        /// </summary>
        /// <param name="productCode">Three lettered area code e.g. SWE.</param>
        /// <returns>Atdefinition attribute value.</returns>
        public static short MagiQpdProductCodeId(string productCode)
        {
            try
            {
                // Same lookup with the ProductCode prefix, e.g. fin gives ProductCodeFIN; unknown
                // areas give 0, which the writers skip.
                return (short)GetId<MagiQpd.aid>("ProductCode" + productCode.ToUpper());
            }
            catch (System.Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Transforms market area code into Qpd Atdefinition web link attribute value.
        /// </summary>
        /// <param name="webLink">Three lettered area code e.g. SWE.</param>
        /// <returns>Atdefinition attribute value.</returns>
        public static short MagiQpdWebLinkId(string webLink)
        {
            try
            {
                // ALL maps to the bare qpdWeblink field and any other code to qpdWeblink plus the
                // upper-cased code, e.g. fin gives qpdWeblinkFIN.
                if (webLink.ToUpper() == "ALL")
                    webLink = string.Empty;

                return (short)GetId<MagiQpd.aid>("qpdWeblink" + webLink.ToUpper());
            }
            catch (System.Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Transforms Magi class names into Magi class name values used in MagiSrv.
        /// </summary>
        /// <param name="className">Name of the class.</param>
        /// <returns>Return class name.</returns>
        public static string MagiQpdSrvClassName(string className)
        {
            try
            {
                // Converts the name to its numeric id and then to the matching partClassId enum
                // name; ids outside the nine cases and unknown names both give an empty string.
                switch ((uint)GetId<MagiQpd.cid>(className))
                {
                    case 4476737u:
                        return Enum.GetName(typeof(MagiQpdSrv.partClassId), MagiQpdSrv.partClassId.dOutdoorType);
                    case 5784897u:
                        return Enum.GetName(typeof(MagiQpdSrv.partClassId), MagiQpdSrv.partClassId.dExhaustType);
                    case 4474177u:
                        return Enum.GetName(typeof(MagiQpdSrv.partClassId), MagiQpdSrv.partClassId.dExtractType);
                    case 4477761u:
                        return Enum.GetName(typeof(MagiQpdSrv.partClassId), MagiQpdSrv.partClassId.dSupplyType);
                    case 5462081u:
                        return Enum.GetName(typeof(MagiQpdSrv.partClassId), MagiQpdSrv.partClassId.dSilencerType);
                    case 4474433u:
                        return Enum.GetName(typeof(MagiQpdSrv.partClassId), MagiQpdSrv.partClassId.dFlowDamperType);
                    case 4610113u:
                        return Enum.GetName(typeof(MagiQpdSrv.partClassId), MagiQpdSrv.partClassId.dFireDamperType);
                    case 4342595u:
                        return Enum.GetName(typeof(MagiQpdSrv.partClassId), MagiQpdSrv.partClassId.dClimateBeamType);
                    case 5591880u:
                        return Enum.GetName(typeof(MagiQpdSrv.partClassId), MagiQpdSrv.partClassId.hShuntStationType);
                    default:
                        return String.Empty;
                }
            }
            catch (System.Exception)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Transforms Magi class names into Magi class name values used in MagiSrv.
        /// </summary>
        /// <param name="className">Name of the class.</param>
        /// <returns>Return class id.</returns>
        public static int MagiQpdSrvClassId(string className)
        {
            try
            {
                // An empty name from MagiQpdSrvClassName makes Enum.Parse throw, which gives 0.
                string classIdStr = QPDManager.MagiQpdSrvClassName(className);
                return (int)Enum.Parse(typeof(MagiQpdSrv.partClassId), classIdStr);
            }
            catch (System.Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Transforms Magi class idnames into Magi class name values used in MagiSrv.
        /// </summary>
        /// <param name="classId">Class Id name.</param>
        /// <returns>Return class name.</returns>
        public static string MagiQpdSrvClassName(int classId)
        {
            // Reverse direction for service ids. The climate beam id maps back to CoolingBeamType,
            // the name the air device writers check, and ids not listed, the shunt station id
            // among them, give an empty string.
            switch (classId)
            {
                case (int)MagiQpdSrv.partClassId.dSupplyType:
                    return "dSupplyType";
                case (int)MagiQpdSrv.partClassId.dExtractType:
                    return "dExtractType";
                case (int)MagiQpdSrv.partClassId.dExhaustType:
                    return "dExhaustType";
                case (int)MagiQpdSrv.partClassId.dOutdoorType:
                    return "dOutdoorType";
                case (int)MagiQpdSrv.partClassId.dClimateBeamType:
                    return "CoolingBeamType";
                case (int)MagiQpdSrv.partClassId.dFlowDamperType:
                    return "dFlowDamperType";
                case (int)MagiQpdSrv.partClassId.dFireDamperType:
                    return "dFireDamperType";
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Gets constant values from class. Class must be constant containing constant field values.
        /// </summary>
        /// <typeparam name="T">Class definition type.</typeparam>
        /// <param name="name">Name of the constant field from within the class.</param>
        /// <returns>Returns the value of the given constant field.</returns>
        private static object GetId<T>(string name)
        {
            // Reads a public field of T by exact, case-sensitive name with a null target;
            // constants are static, so GetValue(null) returns their boxed value.
            return typeof(T).GetField(name).GetValue(null);
        }

        #endregion
    }
}
