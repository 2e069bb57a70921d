/*
 * Links the plugin's space and air-device model with the open Revit document. SpaceSelection gets
 * elements in one of three modes and turns them into plugin spaces. For a single selection it also
 * collects the duct terminals, duct accessories and mechanical equipment inside the space or
 * polygon, and turns each into a product instance plus an entry in a list of devices with no
 * repeated IDs. PlaceAirDevice, UpdateDevice, ReplaceDevice and DeleteDevice write changes back
 * inside transactions, store the room settings as element metadata, and connect duct systems
 * according to the device class. Initialize must run before any member that uses the UI document,
 * the Revit application or the plugin application.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Media3D;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using BelviLix.Plugins.Application;
using BelviLix.Plugins.Application.Ventilation;
using BelviLix.Plugins.Application.ViewModels;
using BelviLix.Plugins.Common;
using BelviLix.Plugins.Models;
using static BelviLix.Plugins.Models.CustomerData;
using BelviLix.Plugins.Models.Spaces;
using BelviLix.Plugins.Models.Ventilation;
using BelviLix.Plugins.Revit.Ventilation;
using Welvidor.RevitAPI.Unit.ForgeEmulate;
using Welvidor.RevitCommonUtils;
using UnitUtils = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitUtils;
using UnitTypeId = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitTypeId;

namespace BelviLix.Plugins.Revit.Spaces
{
    using Space = BelviLix.Plugins.Models.Spaces.Space;
    using Spaces = BelviLix.Plugins.Models.Spaces.Spaces;

    public class SpaceRevitService : SpaceService
    {
        /// <summary>
        /// Set only by Initialize; every member that reads or changes the model goes through this
        /// document.
        /// </summary>
        private UIDocument uiDoc;

        /// <summary>
        /// Given by the constructor and used while reading terminals, to choose active variants and
        /// to build devices from families that carry no serialized product.
        /// </summary>
        private VentilationRevitService ventilationService;

        /// <summary>
        /// Builds a new empty project on each read, so callers that change the result never share
        /// an instance.
        /// </summary>
        public SpaceProject EmptySpaceProject => new SpaceProject();

        protected Autodesk.Revit.ApplicationServices.Application RevitApp { get; set; }

        protected BasePluginApplication PluginApplication { get; set; }

        public SpaceRevitService(VentilationRevitService service)
        {
            ventilationService = service;
        }

        /// <summary>
        /// Captures the Revit application, the active UI document and the plugin application. Call
        /// it before any selection or placement.
        /// </summary>
        public void Initialize(ExternalCommandData extCmdData, BasePluginApplication pluginApplication)
        {
            RevitApp = extCmdData.Application.Application;
            uiDoc = extCmdData.Application.ActiveUIDocument;
            PluginApplication = pluginApplication;
        }

        /// <summary>
        /// Sys asks the user to pick spaces; Area and Poly read elements the plugin application
        /// stored earlier, which requires it to be a VentilationRevitApplication. Sys and Area must
        /// end with exactly one non-null element, and Poly needs at least three line elements with
        /// no nulls. roomHeight is in millimetres and only matters for Poly.
        /// </summary>
        public override SpaceProject SpaceSelection(string prompt, bool singleOnly = false, RoomSelectionType selType = RoomSelectionType.Sys, double roomHeight = 0.0)
        {
            List<Autodesk.Revit.DB.Element> list = null;
            switch (selType)
            {
                case RoomSelectionType.Sys:
                    list = SpaceRevitSelections.MepSpacesSelection(uiDoc, prompt, singleOnly);
                    // Rejects the result even when singleOnly is false, so Sys never reaches the
                    // conversion with more or fewer than one space.
                    if (list == null || list.Count != 1 || list.First() == null)
                    {
                        return EmptySpaceProject;
                    }
                    break;
                case RoomSelectionType.Area:
                    list = ((VentilationRevitApplication)PluginApplication).RoomSelectionElements;
                    if (list == null || list.Count != 1 || list.First() == null)
                    {
                        return EmptySpaceProject;
                    }
                    break;
                case RoomSelectionType.Poly:
                    list = ((VentilationRevitApplication)PluginApplication).RoomSelectionElements;
                    // A closed polygon needs at least three edges. For example, two picked lines
                    // return the empty project.
                    if (list == null || list.Count < 3 || list.Any((Autodesk.Revit.DB.Element elem) => elem == null))
                    {
                        return EmptySpaceProject;
                    }
                    break;
            }
            Spaces spaces = MechanicalElementsToPluginSpaces(selType, list, roomHeight);
            // A multi-selection stops here, with no terminal scan and an empty device list.
            if (!singleOnly)
            {
                return new SpaceProject
                {
                    SpaceList = spaces,
                    AirDevices = new List<AirDevice>()
                };
            }
            List<Autodesk.Revit.DB.Element> terminals;
            if (selType == RoomSelectionType.Poly)
            {
                // The polygon height arrives in millimetres; 3000 mm becomes about 9.84 internal
                // feet and sets the extrusion depth.
                double height = UnitUtils.ConvertToInternalUnits(roomHeight, UnitTypeId.Millimeters);
                terminals = FetchContainingFamilyInstances(list, height);
            }
            else
            {
                // Guards any selection type the switch above does not handle, because then no
                // space was read.
                if (selType != RoomSelectionType.Sys && selType != RoomSelectionType.Area)
                {
                    return EmptySpaceProject;
                }
                terminals = FetchContainingFamilyInstances((Autodesk.Revit.DB.Mechanical.Space)list[0]);
            }
            // Terminals are attached to the first space only, which for every path here is the one
            // selected or polygon space.
            HandleTerminals(terminals, ref spaces, out var airDevices);
            // The polygon's line elements are deleted only after the terminal search, because that
            // search builds its solid from their geometry.
            if (selType == RoomSelectionType.Poly)
            {
                using (Transaction transaction = new Transaction(uiDoc.Document, "Delete polygon area"))
                {
                    transaction.Start();
                    RevitUtils.DeleteFamilyInstances(uiDoc, list);
                    transaction.Commit();
                }
            }
            return new SpaceProject
            {
                SpaceList = spaces,
                AirDevices = airDevices
            };
        }

        /// <summary>
        /// Runs inside one transaction group so the placement and the parameter and system changes
        /// after it can be undone together. Returns the variant's full product code, or an empty
        /// string on any failure or when the ventilation service is not the Revit one.
        /// </summary>
        public override string PlaceAirDevice(Space pluginSpace, AirDevice airDevice, ProductInstance productInstance, VentilationService ventilationService)
        {
            using (TransactionGroup transactionGroup = new TransactionGroup(uiDoc.Document, "Place air device"))
            {
                transactionGroup.Start();
                Transaction transaction = null;
                try
                {
                    Autodesk.Revit.DB.Mechanical.Space space = pluginSpace.ToPluginSpace(uiDoc);
                    // A service that is not the Revit one returns empty with nothing shown. A
                    // missing space throws to the catch below, which shows and logs the message.
                    if (space == null || !(ventilationService is VentilationRevitService ventilationRevitService))
                    {
                        transactionGroup.RollBack();
                        if (space == null)
                        {
                            throw new Exception("Cannot find the space (" + pluginSpace.Name + ")");
                        }
                        return string.Empty;
                    }
                    // Takes the device by ref, so every later step uses whatever instance this
                    // call leaves in airDevice.
                    ventilationRevitService.CreateTempDatabase(ref airDevice);
                    AirDeviceVariant variant = airDevice.Variants.First((AirDeviceVariant v) => v.ID.Equals(productInstance.VariantId));
                    if (variant == null)
                    {
                        transactionGroup.RollBack();
                        throw new Exception("Cannot find the variant (" + productInstance.VariantId + ")");
                    }
                    // The product code is picked at the index the variant reports. Z and air flow
                    // are passed as float, and air flow is 0 for instances that are not
                    // AirDeviceInstance.
                    ProductToRevit productToRevit = new ProductToRevit(CustomerSpecificData.ApplicationName, RevitApp, uiDoc, variant.ProductCodes[variant.GetAirDeviceProductCodeAllIndex()].Value, productInstance.VariantId, airDevice.SizingMode, airDevice.Class, airDevice.QpdMemoryStream, (float)productInstance.Position.Z, (productInstance is AirDeviceInstance instance) ? ((float)instance.AirFlow) : 0f, productInstance.SystemId, airDevice);
                    string revitFamilyPath = string.Empty;
                    // Resolves the family symbol to place; the family path is filled in through
                    // the ref argument.
                    FamilySymbol familySymbol = productToRevit.GetFamilySymbol(ref revitFamilyPath);
                    double airFlow = (productInstance is AirDeviceInstance flowDevice) ? ((float)flowDevice.AirFlow) : 0f;
                    double pressureDrop = (productInstance is AirDeviceInstance pressureDropDevice) ? ((float)pressureDropDevice.PressureDrop) : 0f;
                    productToRevit.AddAdditionalParameters(familySymbol.Family, productInstance.AdditionalProperties, airFlow, pressureDrop);
                    // Product positions are in millimetres and Revit works in feet, so the point
                    // is converted before it is used.
                    XYZ instancePoint = new XYZ(productInstance.Position.X, productInstance.Position.Y, productInstance.Position.Z).ConvertMillimetersToFeet();
                    XYZ position = new XYZ(instancePoint.X, instancePoint.Y, instancePoint.Z);
                    transaction = new Transaction(uiDoc.Document);
                    transaction.Start("Place the actual device");
                    // Revit needs an active symbol before it can create an instance, and
                    // regenerating makes the activation take effect in this transaction.
                    if (!familySymbol.IsActive)
                    {
                        familySymbol.Activate();
                        uiDoc.Document.Regenerate();
                    }
                    // The plugin space keeps its Revit level as a plain object, hence the cast; a
                    // null result rolls back both the transaction and the group before throwing.
                    FamilyInstance familyInstance = uiDoc.Document.Create.NewFamilyInstance(position, familySymbol, (Autodesk.Revit.DB.Level)pluginSpace.Level, StructuralType.NonStructural);
                    if (familyInstance == null)
                    {
                        transaction.RollBack();
                        transactionGroup.RollBack();
                        throw new Exception("Cannot create instance of variant (" + productInstance.VariantId + ")");
                    }
                    // Regenerates so the new instance's orientation is current before it is
                    // rotated to the product's direction and normal.
                    uiDoc.Document.Regenerate();
                    CInstanceCreator.rotateInstance(familyInstance, productInstance.Direction.ToXYZ(), productInstance.Normal.ToXYZ());
                    // Room settings are stored as XML on the instance under a shared key;
                    // UpdateDevice rewrites them under the same key.
                    string elemdata = XmlSerializeUtils.SerializeObject(pluginSpace.RoomSettings);
                    string elementDataKeyForRoomSettings = RevitUtils.GetElementDataKeyForRoomSettings();
                    RevitUtils.SetElementMetaData(familyInstance, elementDataKeyForRoomSettings, elemdata);
                    // Committing here leaves the parameter and system helpers below running under
                    // the open group only.
                    transaction.Commit();
                    List<Autodesk.Revit.DB.Element> list = new List<Autodesk.Revit.DB.Element> { familyInstance };
                    if (productInstance is ClimateBeamInstance climateBeamInstance)
                    {
                        productToRevit.SetInstanceParams(list, airDevice, climateBeamInstance);
                    }
                    else
                    {
                        productToRevit.SetInstanceParams(list, airDevice);
                    }
                    // Systems are connected only when a system id is set. Extract and exhaust map
                    // to outgoing return air, supply and outdoor to incoming supply air, and
                    // cooling beams also get piping systems. Other classes keep Bidirectional with
                    // an undefined type, yet SetSystems is still called.
                    if (!string.IsNullOrEmpty(productInstance.SystemId))
                    {
                        FlowDirectionType direction = FlowDirectionType.Bidirectional;
                        DuctSystemType systemType = DuctSystemType.UndefinedSystemType;
                        switch (airDevice.Class)
                        {
                            case "dExtractType":
                            case "dExhaustType":
                                direction = FlowDirectionType.Out;
                                systemType = DuctSystemType.ReturnAir;
                                break;
                            case "dSupplyType":
                            case "dOutdoorType":
                                direction = FlowDirectionType.In;
                                systemType = DuctSystemType.SupplyAir;
                                break;
                            case "CoolingBeamType":
                                direction = FlowDirectionType.In;
                                systemType = DuctSystemType.SupplyAir;
                                productToRevit.SetClimateBeamPipingSystems(list, (ClimateBeamInstance)productInstance);
                                break;
                        }
                        productToRevit.SetSystems(list, systemType, direction);
                    }
                    transactionGroup.Commit();
                }
                catch (Exception ex2)
                {
                    MessageBox.Show(ex2.Message);
                    // The inner transaction may already be committed or rolled back, so its status
                    // is checked before rolling back. The same check on the group avoids a second
                    // rollback after the early exits above.
                    if (transaction != null && transaction.GetStatus() == TransactionStatus.Started)
                    {
                        transaction.RollBack();
                    }
                    if (transactionGroup.GetStatus() == TransactionStatus.Started)
                    {
                        transactionGroup.RollBack();
                    }
                    PluginApplication.WriteLogComment(ex2, "SpaceRevitService/PlaceAirDevice");
                    return string.Empty;
                }
            }
            // Runs after the group is committed. Single requires exactly one variant with the
            // instance's id.
            return airDevice.Variants.Single((AirDeviceVariant v) => v.ID == productInstance.VariantId)?.GetAirDeviceProductCodeAll() ?? null;
        }

        /// <summary>
        /// Changes the existing element in place rather than replacing it, and always returns an
        /// empty string. A missing element only shows a message.
        /// </summary>
        public override string UpdateDevice(AirDeviceInstance origInst, AirDeviceInstance newInst, AirDevice newDevice, VentilationService ventilationService, Space space)
        {
            Autodesk.Revit.DB.Element element = uiDoc.Document.GetElement(origInst.Id);
            if (element != null)
            {
                ProductToRevit productToRevit = new ProductToRevit(CustomerSpecificData.ApplicationName, RevitApp, uiDoc, newDevice, newInst);
                FamilyInstance familyInstance = (FamilyInstance)element;
                // New additional parameters are first defined on the family, then their values are
                // copied onto this instance.
                productToRevit.AddAdditionalParameters(familyInstance.Symbol.Family, newInst.AdditionalProperties, newInst.AirFlow, newInst.PressureDrop);
                productToRevit.UpdateAdditionalParamsToInstance(familyInstance, newInst.AdditionalProperties);
                // Only the room-settings metadata write is inside this transaction; the parameter
                // and system calls around it run without one here.
                Transaction transaction = new Transaction(uiDoc.Document);
                transaction.Start("Update room settings");
                string elemdata = XmlSerializeUtils.SerializeObject(space.RoomSettings);
                string elementDataKeyForRoomSettings = RevitUtils.GetElementDataKeyForRoomSettings();
                RevitUtils.SetElementMetaData(familyInstance, elementDataKeyForRoomSettings, elemdata);
                transaction.Commit();
                List<Autodesk.Revit.DB.Element> list = new List<Autodesk.Revit.DB.Element> { element };
                if (newInst is ClimateBeamInstance instance)
                {
                    productToRevit.SetInstanceParams(list, newDevice, instance);
                }
                else
                {
                    productToRevit.SetInstanceParams(list, newDevice);
                }
                // Systems are reassigned only when the new system id is non-empty and differs from
                // the old one. Unlike placement, unknown device classes skip SetSystems entirely.
                if (!string.IsNullOrEmpty(newInst.SystemId) && newInst.SystemId != origInst.SystemId)
                {
                    FlowDirectionType direction = FlowDirectionType.Bidirectional;
                    DuctSystemType systemType = DuctSystemType.UndefinedSystemType;
                    bool hasDuctSystem = true;
                    switch (newDevice.Class)
                    {
                        case "dExtractType":
                        case "dExhaustType":
                            direction = FlowDirectionType.Out;
                            systemType = DuctSystemType.ReturnAir;
                            break;
                        case "dSupplyType":
                        case "dOutdoorType":
                            direction = FlowDirectionType.In;
                            systemType = DuctSystemType.SupplyAir;
                            break;
                        case "CoolingBeamType":
                            direction = FlowDirectionType.In;
                            systemType = DuctSystemType.SupplyAir;
                            productToRevit.SetClimateBeamPipingSystems(list, (ClimateBeamInstance)newInst);
                            break;
                        default:
                            hasDuctSystem = false;
                            break;
                    }
                    if (hasDuctSystem)
                    {
                        productToRevit.SetSystems(list, systemType, direction);
                    }
                }
            }
            else
            {
                MessageBox.Show("Could not find the device to be updated.");
            }
            return string.Empty;
        }

        /// <summary>
        /// Places the replacement only when deletion reported success. The deletion is committed in
        /// its own transaction first, so a failed placement does not bring the old instance back.
        /// </summary>
        public override string ReplaceDevice(Space space, ProductInstance origInstance, ProductInstance newInstance, AirDevice newDevice, VentilationService ventilationService)
        {
            if (DeleteDevice(space, origInstance))
            {
                return PlaceAirDevice(space, newDevice, newInstance, ventilationService);
            }
            return string.Empty;
        }

        public override bool DeleteDevice(Space space, ProductInstance productInstance)
        {
            bool result = true;
            using (Transaction transaction = new Transaction(uiDoc.Document, "Delete instance"))
            {
                transaction.Start();
                try
                {
                    Autodesk.Revit.DB.Element element = uiDoc.Document.GetElement(productInstance.Id);
                    // Delete returns the ids of every element it removed, dependents included. A
                    // count other than one, such as an instance whose removal takes hosted
                    // elements with it, rolls back the change and reports failure.
                    if (uiDoc.Document.Delete(element.Id).Count == 1)
                    {
                        transaction.Commit();
                    }
                    else
                    {
                        transaction.RollBack();
                        MessageBox.Show("Failed to delete the device.");
                        result = false;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, such as a failed element lookup, undoes the transaction and
                    // returns false after telling the user.
                    transaction.RollBack();
                    MessageBox.Show("Failed to delete the device: " + ex.Message);
                    result = false;
                }
            }
            return result;
        }

        public override bool ShowInsertProductsView(SpaceProject customerSpaceProject, object viewConfig = null, List<BelviLixProjectSystem> selectedSystems = null, PlatformSettings settings = null)
        {
            // viewConfig must be null or an InsertProductsViewConfig; the ventilation and the
            // cooling and heating systems are read from the current document when the view opens.
            InsertProductsView window = new InsertProductsView(new InsertProductsViewModel(customerSpaceProject, BelviLixMgr.GetVentilationSystems(uiDoc), BelviLixMgr.GetCoolingAndHeatingSystems(uiDoc), (InsertProductsViewConfig)viewConfig, selectedSystems, settings));
            // A dialog closed without a result counts as false, so only an explicit true reports
            // success.
            return window.ShowDialog().GetValueOrDefault();
        }

        /// <summary>
        /// Expects at least one plugin space; every instance found goes into the first one. A
        /// family with no serialized product is passed to the database-product path, and terminals
        /// whose product fails to deserialize or lacks a device, variant or variant id are skipped.
        /// </summary>
        private void HandleTerminals(List<Autodesk.Revit.DB.Element> terminals, ref Spaces pluginSpaces, out List<AirDevice> airDevices)
        {
            AirDevice airDevice = null;
            airDevices = new List<AirDevice>();
            foreach (Autodesk.Revit.DB.Element terminal in terminals)
            {
                // The category filters used by both search methods return family instances, which
                // this cast relies on.
                FamilyInstance familyInstance = (FamilyInstance)terminal;
                string elementMetaData = RevitUtils.GetElementMetaData(familyInstance.Symbol.Family, CustomerSpecificData.XRecordVariableName);
                if (string.IsNullOrEmpty(elementMetaData))
                {
                    HandleMcDatabaseProduct(familyInstance, pluginSpaces[0], ref airDevices);
                    continue;
                }
                airDevice = Utils.DeserializeToProduct(elementMetaData);
                if (airDevice == null)
                {
                    continue;
                }
                AirDeviceVariant activeVariant = ventilationService.GetActiveVariant(airDevice, terminal);
                if (airDevice.ID == null || activeVariant == null || activeVariant.ID == null)
                {
                    continue;
                }
                AirDeviceInstance productInstance = CreateProductInstance(terminal, airDevice, activeVariant);
                if (pluginSpaces[0].ProductInstances == null)
                {
                    pluginSpaces[0].ProductInstances = new List<ProductInstance>();
                }
                pluginSpaces[0].ProductInstances.Add(productInstance);
                // Devices are kept once per ID. For example, two terminals of one device with
                // variants A and B give one device whose variant list gains B on the second pass.
                AirDevice airDevice2 = airDevices.Find((AirDevice a) => a.ID == airDevice.ID);
                if (airDevice2 == null)
                {
                    airDevice2 = airDevice;
                    airDevices.Add(airDevice2);
                }
                // The variant lookup tolerates null entries already in the list.
                if (airDevice2.Variants.Find((AirDeviceVariant v) => v?.ID == productInstance.VariantId) == null)
                {
                    airDevice2.Variants.Add(airDevice.Variants.FirstOrDefault((AirDeviceVariant v) => v.ID == productInstance.VariantId));
                }
            }
        }

        /// <summary>
        /// Builds a device from the family instance without reading working points and returns
        /// false when the service produces none. The device's first variant is the one the instance
        /// uses.
        /// </summary>
        private bool HandleMcDatabaseProduct(FamilyInstance familyInstance, Space space, ref List<AirDevice> airDevices)
        {
            AirDevice device = ventilationService.HandleMcDatabaseProduct(familyInstance, readWorkingPoints: false);
            if (device != null)
            {
                ProductInstance productInstance = null;
                // A device already in the list only gains the new variant if its id is missing;
                // the instance is still built from the freshly read device.
                AirDevice airDevice = airDevices.Find((AirDevice existing) => existing.ID == device.ID);
                if (airDevice == null)
                {
                    airDevices.Add(device);
                    productInstance = CreateProductInstance(familyInstance, device, device.Variants[0]);
                }
                else
                {
                    AirDeviceVariant newVariant = device.Variants[0];
                    if (!airDevice.Variants.Exists((AirDeviceVariant variant) => variant.ID == newVariant.ID))
                    {
                        airDevice.Variants.Add(newVariant);
                    }
                    productInstance = CreateProductInstance(familyInstance, device, newVariant);
                }
                if (productInstance != null)
                {
                    if (space.ProductInstances == null)
                    {
                        space.ProductInstances = new List<ProductInstance>();
                    }
                    space.ProductInstances.Add(productInstance);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns an empty collection for a null or empty list, a null first element or an
        /// unhandled selection type; otherwise Sys and Area convert MEP spaces, while Poly builds
        /// one space from lines.
        /// </summary>
        private Spaces MechanicalElementsToPluginSpaces(RoomSelectionType selType, List<Autodesk.Revit.DB.Element> elements, double height)
        {
            if (elements == null || elements.Count == 0 || elements.First() == null)
            {
                return new Spaces();
            }
            switch (selType)
            {
                case RoomSelectionType.Sys:
                case RoomSelectionType.Area:
                    return ConvertMechanicalSpacesToPluginSpaces(elements);
                case RoomSelectionType.Poly:
                    return ConvertMechanicalRoomsToPluginSpaces(elements, height);
                default:
                    return new Spaces();
            }
        }

        private string GetSystemId(Autodesk.Revit.DB.Element element)
        {
            FamilyInstance familyInstance = (FamilyInstance)element;
            try
            {
                // Takes the first HVAC connector that is not outgoing and belongs to a supply or
                // return air system. For example, a connected incoming supply-air connector yields
                // its system's unique id.
                Connector connector = familyInstance?.MEPModel?.ConnectorManager?.Connectors.Cast<Connector>().Where((Connector candidate) => candidate.Domain == Domain.DomainHvac && candidate.Direction != FlowDirectionType.Out && (candidate.DuctSystemType == DuctSystemType.SupplyAir || candidate.DuctSystemType == DuctSystemType.ReturnAir)).ToList()
                    .FirstOrDefault();
                if (connector?.MEPSystem != null)
                {
                    return connector.MEPSystem.UniqueId.ToString();
                }
            }
            catch (Exception)
            {
                // Failures while reading connectors give an empty id, the same result as an
                // unconnected device.
                return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Finds the connector whose description equals the number as text, so 341 matches "341",
        /// and looks up the project pipe system by that connector's system unique id; otherwise
        /// null.
        /// </summary>
        private BelviLixProjectSystem GetPipeSystem(Autodesk.Revit.DB.Element element, int connectionId)
        {
            FamilyInstance familyInstance = (FamilyInstance)element;
            try
            {
                Connector connector = familyInstance?.MEPModel?.ConnectorManager?.Connectors.Cast<Connector>().Where((Connector candidate) => candidate.Description == connectionId.ToString()).ToList()
                    .FirstOrDefault();
                if (connector?.MEPSystem != null)
                {
                    return RevitSystemsService.GetPipeSystem(uiDoc.Document, connector.MEPSystem.UniqueId.ToString());
                }
            }
            catch (Exception)
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Scans all duct terminals, duct accessories and mechanical equipment in the document and
        /// keeps those whose adjusted location lies in the space. Each instance must have a point
        /// location.
        /// </summary>
        private List<Autodesk.Revit.DB.Element> FetchContainingFamilyInstances(Autodesk.Revit.DB.Mechanical.Space revitSpace)
        {
            List<Autodesk.Revit.DB.Element> list = new List<Autodesk.Revit.DB.Element>();
            List<BuiltInCategory> builtInCategories = new List<BuiltInCategory>
            {
                BuiltInCategory.OST_DuctTerminal,
                BuiltInCategory.OST_DuctAccessory,
                BuiltInCategory.OST_MechanicalEquipment
            };
            IList<Autodesk.Revit.DB.Element> familyInstancesFromRevit = RevitUtils.GetFamilyInstancesFromRevit(uiDoc, builtInCategories);
            foreach (Autodesk.Revit.DB.Element item in familyInstancesFromRevit)
            {
                LocationPoint location = (LocationPoint)((FamilyInstance)item).Location;
                double absoluteZ = location.Point.Z;
                // Height is measured from the element's own level, else from the space's level,
                // and stays absolute when neither exists.
                double heightAboveLevel = absoluteZ;
                if (!(uiDoc.Document.GetElement(item.LevelId) is Autodesk.Revit.DB.Level level))
                {
                    if (revitSpace.Level != null)
                    {
                        heightAboveLevel = absoluteZ - revitSpace.Level.Elevation;
                    }
                }
                else
                {
                    heightAboveLevel = absoluteZ - level.Elevation;
                }
                // All values are in feet. For example, with an upper limit of 9.0, an element 8.5
                // above its level passes (7.5 < 9), while one at 10.5 fails (9.5 < 9 is false).
                if (heightAboveLevel - 1.0 < revitSpace.LimitOffset)
                {
                    XYZ point = new XYZ(location.Point.X, location.Point.Y, location.Point.Z);
                    // Points close to or above the limit are tested lower down. In the 8.5
                    // example, 9.0 − 8.5 = 0.5 < 1.64, so the point is tested 1.64 lower, at 6.86
                    // above the level.
                    if (revitSpace.LimitOffset - heightAboveLevel < 1.64)
                    {
                        double z = absoluteZ - 1.64;
                        point = new XYZ(location.Point.X, location.Point.Y, z);
                    }
                    if (revitSpace != null && revitSpace.IsPointInSpace(point))
                    {
                        list.Add(item);
                    }
                }
            }
            return list;
        }

        private List<Autodesk.Revit.DB.Element> FetchContainingFamilyInstances(List<Autodesk.Revit.DB.Element> elements, double height)
        {
            // The picked lines are ordered into a closed loop with a 0.001 tolerance, because a
            // curve loop needs its curves end to end.
            CurveLoop curveLoop = CurveLoop.Create(RevitUtils.SortCurves(RevitUtils.GetLinesFromElements(elements), 0.001));
            // The loop is extruded upward along +Z by the height in feet, giving the prism whose
            // contents count as being in the polygon room.
            Solid solid = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { curveLoop }, new XYZ(0.0, 0.0, 1.0), height);
            List<BuiltInCategory> builtInCategories = new List<BuiltInCategory>
            {
                BuiltInCategory.OST_DuctTerminal,
                BuiltInCategory.OST_DuctAccessory,
                BuiltInCategory.OST_MechanicalEquipment
            };
            return RevitUtils.GetElementsInsideSolid(uiDoc, solid, builtInCategories);
        }

        /// <summary>
        /// Builds an editable instance record from a placed element. Climate beams get cooling and
        /// heating power, air flow, and four pipe systems found by connector descriptions 341, 371,
        /// 331 and 361. Other devices read the first "Flow" and "Ventilation Pressure Drop"
        /// parameters when they exist.
        /// </summary>
        private AirDeviceInstance CreateProductInstance(Autodesk.Revit.DB.Element element, AirDevice airDevice, AirDeviceVariant variant)
        {
            AirDeviceInstance airDeviceInstance;
            if (airDevice is ClimateBeam)
            {
                airDeviceInstance = new ClimateBeamInstance
                {
                    Id = element.UniqueId,
                    FamilyId = airDevice.ID,
                    Operation = ProductInstance.OperationType.Edit,
                    Deleted = false,
                    VariantId = variant.ID,
                    CoolingPower = element.GetCoolingPower(out var _),
                    HeatingPower = element.GetHeatingPower(out var _),
                    AirFlow = element.GetAirFlow(out var hasMultipleFlowValues)
                };
                ((ClimateBeamInstance)airDeviceInstance).CoolingSystem = GetPipeSystem(element, 341);
                ((ClimateBeamInstance)airDeviceInstance).CoolinRetSystem = GetPipeSystem(element, 371);
                ((ClimateBeamInstance)airDeviceInstance).HeatingSystem = GetPipeSystem(element, 331);
                ((ClimateBeamInstance)airDeviceInstance).HeatingRetSystem = GetPipeSystem(element, 361);
            }
            else
            {
                airDeviceInstance = new AirDeviceInstance
                {
                    Id = element.UniqueId,
                    FamilyId = airDevice.ID,
                    Operation = ProductInstance.OperationType.Edit,
                    Deleted = false,
                    VariantId = variant.ID
                };
                IList<Autodesk.Revit.DB.Parameter> flowParameters = element.GetParameters("Flow");
                if (flowParameters != null && flowParameters.Count > 0)
                {
                    double internalFlow = flowParameters[0].AsDouble();
                    // Revit stores flow internally in cubic feet per second, so 1.0 internal
                    // becomes about 28.32 L/s.
                    airDeviceInstance.AirFlow = UnitUtils.ConvertFromInternalUnits(internalFlow, UnitTypeId.LitersPerSecond);
                }
                IList<Autodesk.Revit.DB.Parameter> pressureDropParameters = element.GetParameters("Ventilation Pressure Drop");
                if (pressureDropParameters != null && pressureDropParameters.Count > 0)
                {
                    double internalPressureDrop = pressureDropParameters[0].AsDouble();
                    // The pressure drop is converted to pascals.
                    airDeviceInstance.PressureDrop = UnitUtils.ConvertFromInternalUnits(internalPressureDrop, UnitTypeId.Pascals);
                }
            }
            // The element needs a point location and a level, both cast without checks.
            XYZ position = ((LocationPoint)element.Location).Point;
            Autodesk.Revit.DB.Level level = (Autodesk.Revit.DB.Level)uiDoc.Document.GetElement(element.LevelId);
            // Z is made relative to the level before conversion. For example, 13.0 ft on a level
            // at 10.0 ft gives 3.0 ft, which is 914.4 mm.
            position = new XYZ(position.X, position.Y, position.Z - level.Elevation);
            position = position.ConvertFeetToMillimeters();
            airDeviceInstance.Position = new Point3D(position.X, position.Y, position.Z);
            // Default axes used only when the element is not a FamilyInstance; otherwise they are
            // replaced below.
            airDeviceInstance.Direction = new Point3D(1.0, 0.0, 0.0);
            airDeviceInstance.Normal = new Point3D(0.0, 0.0, 1.0);
            // Additional properties are read from the family's metadata, so all instances of one
            // family share them.
            string elementDataKeyForAdditionalParams = RevitUtils.GetElementDataKeyForAdditionalParams();
            string elementMetaData = RevitUtils.GetElementMetaData(((FamilyInstance)element).Symbol.Family, elementDataKeyForAdditionalParams);
            if (!string.IsNullOrEmpty(elementMetaData))
            {
                airDeviceInstance.AdditionalProperties = XmlSerializeUtils.DeserializeObject<List<KeyValueItem>>(elementMetaData);
            }
            if (element is FamilyInstance familyInstance)
            {
                airDeviceInstance.Direction = familyInstance.HandOrientation.ToPoint3D();
                // The normal is the cross product of hand and facing. For example, hand (1,0,0)
                // and facing (0,1,0) give (0,0,1).
                airDeviceInstance.Normal = familyInstance.HandOrientation.CrossProduct(familyInstance.FacingOrientation).ToPoint3D();
            }
            airDeviceInstance.SystemId = GetSystemId(element);
            return airDeviceInstance;
        }

        private Spaces ConvertMechanicalSpacesToPluginSpaces(List<Autodesk.Revit.DB.Element> elements)
        {
            Spaces spaces = new Spaces();
            // Every element must be a Revit MEP space for the cast; null entries are dropped
            // before conversion.
            spaces.AddRange((from mechanicalSpace in elements.Cast<Autodesk.Revit.DB.Mechanical.Space>()
                where mechanicalSpace != null
                select mechanicalSpace).Select((Autodesk.Revit.DB.Mechanical.Space mechanicalSpace) => mechanicalSpace.ToPluginSpace()));
            return spaces;
        }

        /// <summary>
        /// Turns the polygon's lines into one unnamed space with zero demands, millimetre line
        /// curves, the given height and the active view's level.
        /// </summary>
        private Spaces ConvertMechanicalRoomsToPluginSpaces(List<Autodesk.Revit.DB.Element> elements, double height)
        {
            // Start and end points come back as parallel lists, so index i of both describes one
            // edge.
            RevitUtils.GetStartAndEndPointsFromLineElements(elements, out var startPoints, out var endPoints);
            List<SpaceCurve> list = new List<SpaceCurve>();
            for (int i = 0; i < startPoints.Count; i++)
            {
                SpaceCurve item = new SpaceCurve
                {
                    Type = "Line",
                    StartPoint = RevitUtils.PointToMillimeters(startPoints[i]).ToPoint3D(),
                    EndPoint = RevitUtils.PointToMillimeters(endPoints[i]).ToPoint3D()
                };
                list.Add(item);
            }
            Space polyRoom = new Space
            {
                Id = string.Empty,
                Name = string.Empty,
                SupplyAirFlow = 0.0,
                ExtractAirflow = 0.0,
                CoolingDemand = 0.0,
                HeatingDemand = 0.0,
                Height = height,
                Curves = list,
                Level = uiDoc.Document.GetElement(RevitUtils.ActiveViewLevel(uiDoc)) as Autodesk.Revit.DB.Level
            };
            // The result always holds exactly this one space, which HandleTerminals later treats
            // as the first space.
            return new Spaces { polyRoom };
        }
    }
}
