/*
 * Moves ventilation products between the plugin's data model and the Revit model. An insert first
 * builds a temporary product database through QPDManager. If API access is granted and the
 * customer allows it, the product goes to BelviLix's Revit API; otherwise ProductToRevit places
 * it, optionally after a confirmation dialog. A read goes the other way: a selected family
 * instance yields either its stored XML metadata or, for BelviLix database products, an AirDevice
 * rebuilt from family parameters, with flow and powers read from the instance. Initialize must
 * supply the application and document before inserts or reads, and CreateTempDatabase must run
 * before qpdManager is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BelviLix.Plugins.Models.Ventilation;
using BelviLix.Plugins.Models;
using static BelviLix.Plugins.Models.CustomerData;
using BelviLix.Plugins.QPD;
using BelviLix.Plugins.Application.Ventilation;
using BelviLix.Plugins.Common;
using BelviLix.Plugins.Revit.Filters;
using BelviLix.Plugins.Revit.Selections;
using BelviLix.Plugins.Application.ViewModels;
using BelviLix.Plugins.McRevClient;
using Welvidor.BelviLix.API.V1;
using Welvidor.RevitAPI.Unit.ForgeEmulate;
using Welvidor.RevitCommonUtils;

namespace BelviLix.Plugins.Revit.Ventilation
{
    /// <inheritdoc />
    public class VentilationRevitService : VentilationService
    {
        /// <summary>
        /// Created once when the type is first used, so every instance's API client gets the same
        /// id.
        /// </summary>
        private static readonly string MagiRevitApiClientId = Guid.NewGuid().ToString();

        private UIDocument uiDocument;
        private QPDManager qpdManager;
        /// <summary>
        /// Used only to look up manufacturer article numbers for database products.
        /// </summary>
        private VentilationConnectionModule connectionModule;

        /// <summary>
        /// The client instance is not kept; later code reads only McRevApiClient's static ApiAccess
        /// and ApiAccessGranted. RevitApp and uiDocument stay unset until Initialize is called.
        /// </summary>
        public VentilationRevitService
            (UIControlledApplication revitUiApplication, VentilationConnectionModule connModule)
        {
            var magiRevClient = new McRevApiClient(MagiRevitApiClientId);
            magiRevClient.Initialize(revitUiApplication);
            connectionModule = connModule;
        }

        /// <summary>
        /// Exposed as object; callers must cast to IApiAccess before use, as ProductToBelviLix
        /// does, and a failed cast means no API access.
        /// </summary>
        public object MagiRevClient => McRevApiClient.ApiAccess;

        /// <summary>
        /// True only when McRevApiClient reports access as granted. It chooses the insert path and
        /// the target name shown in insert errors.
        /// </summary>
        public bool BelviLixLoaded
        {
            get
            {
                if (McRevApiClient.ApiAccessGranted == true)
                    return true;
                else return false;
            }
        }

        /// <summary>
        /// Set by Initialize and passed to every ProductToRevit created in this class.
        /// </summary>
        protected Autodesk.Revit.ApplicationServices.Application RevitApp { get; set; }

        /// <inheritdoc />
        public override string InsertAirDevice(AirDevice airDevice, bool showInsertView, PlatformSettings settings = null)
        {
            // ProductToRevit calls fill errorMessage by ref, and its text becomes the exception
            // message when a call reports failure. Any exception in this method ends in a message
            // box and a null return; otherwise the selected variant's product codes are returned.
            string errorMessage = string.Empty;
            try
            {
                // Runs before anything else, because every insert path reads the temporary
                // database through qpdManager or airDevice.QpdMemoryStream.
                CreateTempDatabase(ref airDevice);

                // Checked after the database is built; a SizingMode of 3, for example, throws
                // "Database error." and ends in the message box.
                if (airDevice.SizingMode > 2)
                {
                    throw new Exception("Database error.");
                }

                // The BelviLix path needs both granted API access and the customer's
                // AddToMCDataSet setting; otherwise the product is placed directly in Revit.
                if (BelviLixLoaded && CustomerSpecificData.AddToMCDataSet)
                {
                    ProductToBelviLix(airDevice);
                }
                else
                {
                    // With the dialog, the product is inserted only if the user confirms. A
                    // declined dialog raises no error, and the method still deletes the temp
                    // database and returns the product codes.
                    if (showInsertView)
                    {
                        List<AirDevice> inserted = new List<AirDevice>();
                        inserted.Add(airDevice);
                        // Ventilation systems and cooling/heating systems of the current document
                        // are passed to the dialog's view model.
                        List<BelviLixProjectSystem> projectSystemsV = BelviLixMgr.GetVentilationSystems(uiDocument);
                        List<BelviLixProjectSystem> projectSystemsHC = BelviLixMgr.GetCoolingAndHeatingSystems(uiDocument);
                        InsertProductsView window = new InsertProductsView
                            (new InsertProductsViewModel(inserted, projectSystemsV, projectSystemsHC, false, null, settings));
                        if (window.ShowDialog() is true)
                        {
                            var productToRevit = new ProductToRevit
                                (CustomerSpecificData.ApplicationName,
                                    RevitApp,
                                    uiDocument,
                                    qpdManager.GetDatabaseStream(airDevice.QpdTempFileName),
                                    airDevice);
                            // Three cases that exclude each other: a selected variant with an
                            // additional device comes first, then AddAllVariants, then a plain
                            // single product.
                            if (airDevice.Variants[airDevice.GetSelectedVariantIndex()].AdditionalVentilationDevice != null)
                            {
                                var additionalVentilationDevice = airDevice.Variants[airDevice.GetSelectedVariantIndex()].AdditionalVentilationDevice;
                                if (!productToRevit.AddProductWithExtraDevice
                                    (airDevice, additionalVentilationDevice, 789, 791, ref errorMessage))
                                {
                                    throw new Exception(errorMessage);
                                }
                            }
                            else if (airDevice.AddAllVariants)
                            {
                                if (!productToRevit.AddProductWithAllVariants(airDevice, ref errorMessage))
                                {
                                    throw new Exception(errorMessage);
                                }
                            }
                            else if (!productToRevit.AddProduct(ref errorMessage))
                            {
                                throw new Exception(errorMessage);
                            }
                        }
                    }
                    else
                    {
                        // Without the dialog, ProductToRevit is built from the selected variant's
                        // codes, offset, air flow and system id instead of the whole AirDevice.
                        var productToRevit = new ProductToRevit
                            (CustomerSpecificData.ApplicationName,
                                RevitApp,
                                uiDocument,
                                airDevice.GetAirDeviceProductCodeAll(),
                                airDevice.GetSelectedVariantId(),
                                airDevice.SizingMode,
                                airDevice.Class,
                                qpdManager.GetDatabaseStream(airDevice.QpdTempFileName),
                                airDevice.Variants[airDevice.GetSelectedVariantIndex()].Offset,
                                airDevice.Variants[airDevice.GetSelectedVariantIndex()].AirFlow,
                                airDevice.Variants[airDevice.GetSelectedVariantIndex()].SystemId,
                                null );
                        if (!productToRevit.AddProduct(ref errorMessage))
                        {
                            throw new Exception(errorMessage);
                        }
                    }
                }
                // Reached only when nothing has thrown; the temp database file is removed before
                // the codes are returned.
                DeleteTempDatabase(airDevice);
                return airDevice.GetSelectedVariantProductCodeAll();
            }
            catch (Exception ex)
            {
                // The target is named BelviLix whenever API access is granted, and Revit
                // otherwise.
                string app = (BelviLixLoaded == true) ? "BelviLix" : "Revit";
                System.Windows.MessageBox.Show(string.Format("Cannot insert device to {0} project.{1}{2}", app, Environment.NewLine, ex.Message), "Air device insert operation", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Null tells callers the insert failed; the error has already been shown to the user.
            return null;
        }

        public override AirDevice GetAirDevice()
        {
            // Any exception ends in null, so callers cannot tell a failure from an unsupported
            // product.
            try
            {
                // Only duct accessories, duct terminals and mechanical equipment are accepted, the
                // same categories GetBuiltInCategory maps product classes to.
                List<BuiltInCategory> catFilter = new List<BuiltInCategory>() { BuiltInCategory.OST_DuctAccessory, BuiltInCategory.OST_DuctTerminal, BuiltInCategory.OST_MechanicalEquipment };
                // When RevitUtils reports a pre-selection, it must contain exactly one element;
                // otherwise null is returned without a prompt. If nothing is pre-selected, the
                // user is prompted to pick a device.
                if (RevitUtils.SingleFamilyInstanceSelected(uiDocument, catFilter, out var elemsFromSelection))
                {
                    if (elemsFromSelection != null && elemsFromSelection.Count == 1)
                    {
                        var mcCD = CustomerSpecificData;
                        var element = elemsFromSelection.First();
                        FamilyInstance familyInst = element as FamilyInstance;
                        string metaData = RevitUtils.GetElementMetaData(familyInst?.Symbol.Family, CustomerSpecificData.XRecordVariableName);
                        // Empty metadata means the family holds no serialized AirDevice. Such a
                        // family is rebuilt from database parameters only when the customer
                        // supports database products; otherwise the empty metadata goes on to
                        // SerializeAndReadAirDevice.
                        if (string.IsNullOrEmpty(metaData) && mcCD.SupportMcDatabaseProducts)
                        {
                            return HandleMcDatabaseProduct(familyInst);
                        }
                        else
                        {
                            return SerializeAndReadAirDevice(metaData, element);
                        }
                    }
                    return null;
                }
                else
                {
                    var mcCD = CustomerSpecificData;
                    var deviceSelection = new DeviceSelection(uiDocument);
                    // The filter gets the customer's metadata key and 2; the picked element is
                    // then handled exactly as in the pre-selection branch.
                    var filter = new AirDeviceFilter(mcCD.XRecordVariableName, 2);
                    var element = deviceSelection.SelectDevice("Select product:", filter);
                    FamilyInstance familyInst = element as FamilyInstance;
                    string metaData = RevitUtils.GetElementMetaData(familyInst?.Symbol.Family, mcCD.XRecordVariableName);
                    if (string.IsNullOrEmpty(metaData) && mcCD.SupportMcDatabaseProducts)
                    {
                        return HandleMcDatabaseProduct(familyInst);
                    }
                    else
                    {
                        return SerializeAndReadAirDevice(metaData, element);
                    }
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Handle product from BelviLix product database and return null, if product does not support by plugin.
        /// </summary>
        public AirDevice HandleMcDatabaseProduct(FamilyInstance familyInstance, bool readWorkingPoints = true)
        {
            // Everything is read from the family type's parameters. Null is returned if
            // magiPartTypeId or Manufacturer is missing, if the customer does not support the
            // manufacturer and class, if no cloud article number is found, or if the class is not
            // in the switch below.
            CElementParameters elementParameters = new CElementParameters(familyInstance?.Symbol);
            string manufacturerName = string.Empty;
            int classId = 0;
            AirDevice airDevice = null;
            AirDeviceVariant airDeviceVariant = null;
            // Without magiPartTypeId, classId stays 0 and null is returned.
            if (elementParameters.tryGetValue("magiPartTypeId", ref classId))
            {
                string classStr = QPDManager.MagiQpdSrvClassName(classId);
                var mcCustomerData = CustomerSpecificData;
                if (!elementParameters.tryGetValue("Manufacturer", ref manufacturerName))
                {
                    return null;
                }
                if (mcCustomerData.IsDBProductSupportedByPlugin(manufacturerName, classStr))
                {
                    string productId = string.Empty;
                    // The return value is ignored, so a missing magiProductId sends an empty id to
                    // the cloud lookup.
                    elementParameters.tryGetValue("magiProductId", ref productId);
                    string magiArtNumber = connectionModule.CloudGetManufacturerArticleNumber(productId, classId);
                    if (string.IsNullOrEmpty(magiArtNumber))
                    {
                        return null;
                    }
                    // Both spellings of the flow damper and cooling beam class names are accepted.
                    // Any other class leaves airDevice null, so the method returns null even for a
                    // supported product.
                    switch (classStr)
                    {
                        case "dSupplyType":
                        case "dExtractType":
                        case "dExhaustType":
                        case "dOutdoorType":
                            airDevice = new AirDevice();
                            airDeviceVariant = new AirDeviceVariant();
                            break;
                        case "dFlowDamperType":
                        case "dFlowdamperType":
                            airDevice = new FlowDamper();
                            airDeviceVariant = new AirDeviceVariant();
                            break;
                        case "CoolingbeamType":
                        case "CoolingBeamType":
                            airDevice = new ClimateBeam();
                            airDeviceVariant = new ClimateBeamVariant();
                            break;
                    }
                    if (airDevice != null)
                    {
                        airDevice.Class = classStr;
                        airDevice.Manufacturer = manufacturerName;
                        CMagiProductData magiProductData = new CMagiProductData(familyInstance?.Symbol.Family);

                        airDevice.ID = magiProductData.productFamilyId;
                        // The variant id is the database product id, which GetActiveVariant later
                        // compares with magiProductId.
                        airDeviceVariant.ID = productId;
                        airDeviceVariant.ManufArticleNumber = magiArtNumber;
                        // The family name is the default product code; a magiProductCode
                        // parameter, when present, replaces it.
                        airDeviceVariant.ProductCodes = new List<ProductCode>();
                        airDeviceVariant.ProductCodes.Add(new ProductCode() { Area = "ALL", Value = familyInstance?.Symbol.Family.Name });
                        string productCodes = string.Empty;
                        if (elementParameters.tryGetValue("magiProductCode", ref productCodes))
                        {
                            airDeviceVariant.ProductCodes = new List<ProductCode>();
                            airDeviceVariant.ProductCodes.Add(new ProductCode() { Area = "ALL", Value = productCodes });
                        }
                        // Callers can pass false to skip reading flow and powers from the
                        // instance.
                        if (readWorkingPoints)
                        {
                            ReadInstanceWorkingPoinData(familyInstance, airDeviceVariant);
                        }
                        airDevice.Variants.Add(airDeviceVariant);
                    }
                }
            }

            return airDevice;
        }

        /// <summary>
        /// Inits Revit Api variables
        /// </summary>
        public void Initialize(Autodesk.Revit.ApplicationServices.Application revitApplication, UIDocument revitUiDocument)
        {
            RevitApp = revitApplication;
            uiDocument = revitUiDocument;
        }

        /// <inheritdoc />
        public AirDeviceVariant GetActiveVariant(AirDevice airDevice, Element terminal)
        {
            // Non-family elements give null. A variant is found only when its ID equals the type's
            // magiProductId; otherwise Find returns null.
            if (!(terminal is FamilyInstance familyInstance)) return null;
            CElementParameters elementParameters = new CElementParameters(familyInstance.Symbol);
            string variantId = string.Empty;
            elementParameters.tryGetValue("magiProductId", ref variantId);
            return airDevice.Variants.Find((variant) => variant.ID == variantId);
        }

        /// <inheritdoc />
        public void CreateTempDatabase(ref AirDevice airDevice)
        {
            // Each call creates a new manager that replaces the previous one, so
            // DeleteTempDatabase acts on the latest insert's database.
            qpdManager = new QPDManager();
            qpdManager.OpenTempDb(ref airDevice);
            // A null DatabaseExistent is treated like false, and records are created from the
            // AirDevice; only an explicit true copies existing records.
            if(airDevice.DatabaseExistent == null || airDevice.DatabaseExistent == false)
            {
                qpdManager.CreateAirDeviceRecords(airDevice);
            }
            else
            {
                qpdManager.CopyAirDeviceRecords(ref airDevice, "");
            }
            // Copies the database stream into airDevice while the database is still open, since it
            // is closed on the next line.
            qpdManager.GetDatabaseStream(ref airDevice);
            qpdManager.CloseDB();
        }

        private AirDevice SerializeAndReadAirDevice(string metaData, Element element)
        {
            // A null from deserialization is passed through. Otherwise the instance's
            // working-point values overwrite the stored ones on the variant matched to this
            // element.
            AirDevice airDevice = Utils.DeserializeToProduct(metaData);
            if (airDevice == null)
            {
                return null;
            }
            var airDeviceVariant = GetActiveVariant(airDevice, element);
            ReadInstanceWorkingPoinData(element, airDeviceVariant);
            return airDevice;
        }

        private void ReadInstanceWorkingPoinData(Element element, AirDeviceVariant airDeviceVariant)
        {
            // Climate beam variants get cooling and heating power in watts plus air flow. Every
            // other variant gets only air flow in litres per second, narrowed to float.
            if (airDeviceVariant is ClimateBeamVariant climateAirDeviceVariant)
            {
                climateAirDeviceVariant.CoolingPower = RevitParameters.GetElementCoolingPower(element, UnitTypeId.Watts);
                climateAirDeviceVariant.HeatingPower = RevitParameters.GetElementHeatingPower(element, UnitTypeId.Watts);
                climateAirDeviceVariant.AirFlow = (float)(RevitParameters.GetElementAirFlow<ClimateBeam>(element, UnitTypeId.LitersPerSecond));
                return;
            }
            airDeviceVariant.AirFlow = (float)(RevitParameters.GetElementAirFlow<AirDevice>(element, UnitTypeId.LitersPerSecond));
        }

        private void ProductToBelviLix(AirDevice airDevice)
        {
            // The class id travels to the API together with the in-memory product database stream.
            int classId = QPDManager.MagiQpdSrvClassId(airDevice.Class);

            // If the API object is not IApiAccess, an exception is thrown, and InsertAirDevice
            // turns it into its error message box.
            if (MagiRevClient is IApiAccess magiRevitApi)
            {
                // Passed by ref, so the API can replace the variant id; the value after the call
                // is the one used for installation.
                string product_id = airDevice.GetSelectedVariantId();
                ApiStatusCode magiApiResult = magiRevitApi.Api.ProductManagement.AddProductToDataset(airDevice.QpdMemoryStream,
                                                        classId,
                                                        airDevice.DeviceType,
                                                        ref product_id);
                // A cancelled add returns false and the method ends quietly; an unsupported class
                // or an unknown status throws to InsertAirDevice.
                if (VerifyBelviLixApiResult(magiApiResult) == true)
                {
                    // The updater is registered for the class's category before installation
                    // starts, and the elements it collects are read afterwards. The UnRegister
                    // call in finally runs on every exit.
                    DynamicModelUpdater modelupdater = new DynamicModelUpdater(uiDocument.Application.ActiveAddInId);
                    try
                    {
                        modelupdater.Register(uiDocument.Document, GetBuiltInCategory(airDevice.Class));
                        // Only error statuses stop the method here, by throwing; a cancel returns
                        // false and processing goes on with the collected elements.
                        VerifyBelviLixApiResult(magiRevitApi.Api.ProductManagement.StartProductInstallation(classId, product_id));
                        List<Element> installedElements = modelupdater.GetCollectedElements();

                        StoreProductElementData(airDevice, installedElements);

                        ProductToRevit productToRevit = new ProductToRevit(CustomerSpecificData.ApplicationName, RevitApp, uiDocument, airDevice.QpdMemoryStream, airDevice);
                        // The foreach casts each collected element to FamilyInstance, so a
                        // non-instance element throws and is caught below.
                        foreach (FamilyInstance termInst in installedElements)
                        {
                            // Parameters come from the selected variant and are the same for every
                            // installed instance.
                            var variant = airDevice.Variants[airDevice.GetSelectedVariantIndex()];
                            productToRevit.AddAdditionalParameters(termInst.Symbol.Family,
                                variant.AdditionalProperties,
                                variant.AirFlow,
                                variant.PressureDrop);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors after a successful add are shown here and not rethrown, so
                        // InsertAirDevice still deletes the temp database and returns the codes.
                        System.Windows.MessageBox.Show(ex.Message);
                    }
                    finally
                    {
                        modelupdater.UnRegister();
                    }
                }
            }
            else
            {
                throw new Exception("The action was canceled. Cannot access to BelviLix for Revit API.");
            }

        }

        private void DeleteTempDatabase(AirDevice airDevice)
        {
            qpdManager.DeleteDB(airDevice.QpdTempFileName);
        }

        private bool VerifyBelviLixApiResult(ApiStatusCode magiResult)
        {
            // OK gives true and Cancelled gives false; class-not-supported and every other status
            // throw with a cancel message.
            switch (magiResult)
            {
                case ApiStatusCode.Api_ProductClassNotSupported:
                    {
                        throw new Exception("The action was canceled. Product class not supported by BelviLix.");
                    }
                case ApiStatusCode.Api_Cancelled:
                    {
                        return false;
                    }
                case ApiStatusCode.Api_OK:
                    {
                        return true;
                    }
                default:
                    {
                        throw new Exception("The action was canceled. Unknown status from BelviLix.");
                    }
            }
        }

        private void StoreProductElementData(AirDevice airDevice, List<Element> installedElements)
        {
            // Runs only when the customer stores metadata. All writes share one transaction, which
            // is rolled back, with a message, on any error.
            if (CustomerSpecificData.StoreProductMetaData)
            {
                Transaction documentTransaction = new Transaction(uiDocument.Document);
                try
                {
                    documentTransaction.Start("Store additional properties");
                    foreach (var elem in installedElements)
                    {
                        string metaData = string.Empty;
                        // Each listed class serializes the device cast to its own type; a class
                        // not listed leaves metaData empty, and the empty value is still written.
                        switch (airDevice.Class)
                        {
                            case "dSupplyType":
                            case "dExtractType":
                            case "dExhaustType":
                            case "dOutdoorType":
                                metaData = XmlSerializeUtils.SerializeObject(airDevice); break;
                            case "dFlowDamperType":
                                metaData = XmlSerializeUtils.SerializeObject((FlowDamper)airDevice); break;
                            case "dFireDamperType":
                                metaData = XmlSerializeUtils.SerializeObject((FireDamper)airDevice); break;
                            case "dSilencerType":
                                metaData = XmlSerializeUtils.SerializeObject((Silencer)airDevice); break;
                            case "CoolingBeamType":
                                metaData = XmlSerializeUtils.SerializeObject((ClimateBeam)airDevice); break;
                        }
                        // The hard cast throws for non-instances, and the catch then rolls back
                        // every write made so far.
                        FamilyInstance familyInstance = (FamilyInstance)elem;
                        // Metadata is stored on the family, not the instance, under the customer's
                        // key, which GetAirDevice later reads back.
                        RevitUtils.SetElementMetaData(familyInstance.Symbol.Family, CustomerSpecificData.XRecordVariableName, metaData);

                        List<KeyValueItem> additionalData = airDevice.Variants[airDevice.GetSelectedVariantIndex()].AdditionalProperties;
                        // Additional properties are written under a separate key only when the
                        // selected variant has at least one.
                        if (additionalData != null && additionalData.Count > 0)
                        {
                            var addParamsJson = XmlSerializeUtils.SerializeObject(additionalData);
                            var keyForAdditionalParams = RevitUtils.GetElementDataKeyForAdditionalParams();
                            RevitUtils.SetElementMetaData(familyInstance.Symbol.Family, keyForAdditionalParams, addParamsJson);
                        }
                    }
                    documentTransaction.Commit();
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message);
                    documentTransaction.RollBack();
                }
            }
        }

        private BuiltInCategory GetBuiltInCategory(string className)
        {
            // Unknown classes give INVALID, which ProductToBelviLix passes unchanged to the
            // updater registration.
            switch (className)
            {
                case "dSupplyType":
                case "dExtractType":
                case "dExhaustType":
                case "dOutdoorType":
                    return BuiltInCategory.OST_DuctTerminal;
                case "dFlowDamperType":
                case "dFireDamperType":
                case "dSilencerType":
                    return BuiltInCategory.OST_DuctAccessory;
                case "CoolingBeamType":
                    return BuiltInCategory.OST_MechanicalEquipment;
                default:
                    return BuiltInCategory.INVALID;
            }
        }
    }
}
