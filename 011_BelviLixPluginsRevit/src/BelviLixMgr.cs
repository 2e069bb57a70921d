using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using BelviLix.Plugins.Revit.AHU;
using Welvidor.RevitCommonUtils;
using BelviLix.Plugins.Revit.Filters;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Revit.Selections;
using static BelviLix.Plugins.Utils;
using System.Windows;
using BelviLix.Plugins.Models.AHU;
using MagiDefines = BelviLix.Plugins.MagiDefines;
using XmlSerializeUtils = BelviLix.Plugins.XmlSerializeUtils;
using JSonSerializeUtils = BelviLix.Plugins.JSonSerializeUtils;
using BelviLix.Plugins.Models.Device;
using Autodesk.Revit.Exceptions;
using System.Windows.Media.Media3D;
using Welvidor.RevitAPI.Unit.ForgeEmulate;
using DisplayUnitType = Welvidor.RevitAPI.Unit.ForgeEmulate.LegacyUnits.DisplayUnitType;
using UnitUtils = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitUtils;
using UnitTypeId = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitTypeId;

#if R2019
using Domain = Autodesk.Revit.DB.DomainType;
#elif R2020 || R2021
using Domain = Autodesk.Revit.DB.Domain;
#endif


namespace BelviLix.Plugins.Revit
{
    /// <summary>
    /// The Belvilix manager.
    /// </summary>
    public partial class BelviLixMgr
    {
        /// <summary>
        /// This method is used for both filters other one is for view.
        /// SelectFamilyInstance.
        /// </summary>
        /// <param name="uiDocument">
        /// The ui document.
        /// </param>
        /// <param name="selectionFilter">
        /// The selection filter.
        /// </param>
        /// <param name="prompt">
        /// The prompt.
        /// </param>
        /// <returns>
        /// Selected revit object <see cref="FamilyInstance"/>.
        /// </returns>
        public static FamilyInstance SelectFamilyInstance(UIDocument uiDocument, ISelectionFilter selectionFilter, string prompt)
        {
            Reference reference = uiDocument.Selection.PickObject(ObjectType.Element, selectionFilter, prompt);
            return uiDocument.Document.GetElement(reference) as FamilyInstance;
        }

        /// <summary>
        /// The SelectBelviLixAhu.
        /// </summary>
        /// <param name="app">
        /// The application.
        /// </param>
        /// <param name="document">
        /// The document.
        /// </param>
        /// <param name="prompt">
        /// The prompt.
        /// </param>
        /// <param name="only_unit">
        /// If to select only whole ahu unit (no parts)
        /// </param>
        /// <param name="customerData">
        /// The custom data instance.
        /// </param>
        /// <param name = "viewOnly">
        /// Indicates if only selecting for view.
        /// </param>
        /// <param name="separateInletAndOutlet">
        /// AHU outlet and inlet has been given from different systems
        /// </param>
        /// <returns>
        /// The<see cref="BaseBelviLixAhu"/>.
        /// </returns>
        public static List<BaseBelviLixAhu> SelectBelviLixAhuOrComponent(Autodesk.Revit.ApplicationServices.Application app, UIDocument document, string prompt, bool only_unit, CustomerData customerData, bool viewOnly = false, bool separateInletAndOutlet = false)
        {
            List<BaseBelviLixAhu> returnAhus = new List<BaseBelviLixAhu>();
            BaseBelviLixAhu ahu = null;
            while (ahu == null)
            {
                Reference r;
                if (only_unit)
                {
                    r = document.Selection.PickObject(ObjectType.Element, new AhuFilter(), prompt);
                }
                else
                {
                    r = document.Selection.PickObject(ObjectType.Element, prompt);
                }

                FamilyInstance instance = document.Document.GetElement(r) as FamilyInstance;
                if (instance == null && only_unit)
                {
                    MessageBox.Show("Selected object is not " + customerData.Customer + " air handling unit.\nPlease, point out one of " + customerData.Customer + " ahu.");
                    break;
                }
                else if (instance == null && !only_unit)
                {
                    MessageBox.Show("Selected object is not " + customerData.Customer + " air handling unit or part.\nPlease, point out one of " + customerData.Customer + " ahu or part.");
                    break;
                }

                string xmlData = CPluginAhuCreator.getXmlData(instance);
                if (xmlData != null && xmlData.Length > 0)
                {

                    BelviLixAhu serialized_ahu = null;
                    if (!XmlSerializeUtils.TryDeserialize(xmlData, BelviLixAhu.GetKnownTypes().ToArray(), out serialized_ahu))
                    {
                        BelviLixAhuComponent serialized_component = null;
                        if (XmlSerializeUtils.TryDeserialize(xmlData, BelviLixAhuComponent.GetKnownTypes().ToArray(), out serialized_component))
                        {
                            ahu = serialized_component;
                        }
                    }
                    else
                    {
                        ahu = serialized_ahu;
                    }

                    if (ahu != null && ahu.Vendor == customerData.Customer)
                    {
                        if (string.IsNullOrEmpty(ahu.CustomerData.ApplicationName))
                        {
                            ahu.CustomerData = customerData;
                        }

                        ahu.AddRevitCommandData(document, app);
                        ahu.Instance = instance;
                        ahu.GetDataFromConnections(separateInletAndOutlet);
                        ElementId relatedId = null;

                        // Look for component instances
                        List<ElementId> childIds = new List<ElementId>();
                        CPluginAhuCreator.getRelatedInstanceIds(instance, ref relatedId, ref childIds);

                        List<BelviLixAhuComponent> components = AddDuctComponentInstance(
                            document,
                            childIds,
                            ahu);

                        if (components.Count > 0)
                        {
                            ahu.Childs.Clear();
                            ahu.Childs.AddRange(components);
                        }
                        ahu.GetOffset();
                        returnAhus.Add(ahu);

                        if (relatedId == null)
                        {
                            break;
                        }
                        else
                        {
                            FamilyInstance instanceRelated = (FamilyInstance)document.Document.GetElement(relatedId);
                            string xmlDataRelated = CPluginAhuCreator.getXmlData(instanceRelated);
                            if (xmlDataRelated != null && xmlDataRelated.Length > 0)
                            {
                                BelviLixAhu ahu2 = XmlSerializeUtils.DeserializeObject<BelviLixAhu>(xmlDataRelated, BelviLixAhu.GetKnownTypes().ToArray());
                                ahu2.Instance = instanceRelated;
                                ahu2.ReadChildComponents();
                                ahu2.CustomerData = customerData;
                                ahu2.AddRevitCommandData(document, app);
                                ahu2.GetDataFromConnections(separateInletAndOutlet);

                                relatedId = null;
                                childIds.Clear();
                                CPluginAhuCreator.getRelatedInstanceIds(instanceRelated, ref relatedId, ref childIds);

                                components.Clear();
                                components = AddDuctComponentInstance(
                                    document,
                                    childIds,
                                    ahu2);

                                if (components.Count > 0)
                                {
                                    ahu2.Childs.Clear();
                                    ahu2.Childs.AddRange(components);
                                }

                                ahu2.GetOffset();
                                returnAhus.Add(ahu2);
                                break;
                            }

                            break;
                        }
                    }
                    else
                    {
                        MessageBox.Show("Selected object is not " + customerData.Customer + " part. Please, point out one of " + customerData.Customer + " part.");
                    }
                }
                else
                {
                    MessageBox.Show("Selected object is not " + customerData.Customer + " part. Please, point out one of " + customerData.Customer + " part.");
                }
            }

            return returnAhus;
        }

        /// <summary>
        /// The GetAirFlowsAndPressureDrops.
        /// </summary>
        /// <param name="activeDocument">
        /// The active document.
        /// </param>
        /// <param name="prompt">
        /// The prompt.
        /// </param>
        /// <param name="ahu">
        /// The ahu.
        /// </param>
        /// <param name="separateInletAndOutlet">
        /// AHU outlet and inlet has been given from different systems
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool GetAirFlowsAndPressureDrops(
            UIDocument activeDocument,
            string prompt,
            PluginAhu ahu,
            bool separateInletAndOutlet)
        {
            AirSides airSides = new AirSides();
            while (!airSides.SupplyAirSide.SystemFound(MagiDefines.EWA_SystemType.ESTYPE_SUPPLYAIR) ||
                !airSides.SupplyAirSide.SystemFound(MagiDefines.EWA_SystemType.ESTYPE_OUTSIDEAIR) ||
                !airSides.ExtractAirSide.SystemFound(MagiDefines.EWA_SystemType.ESTYPE_EXTRACTAIR) ||
                !airSides.ExtractAirSide.SystemFound(MagiDefines.EWA_SystemType.ESTYPE_EXHAUSTAIR))
            {
                DuctSelection selection = new DuctSelection(activeDocument);
                List<Element> ducts = selection.SelectDucts(prompt);
                if (ducts == null || ducts.Count <= 0)
                {
                    airSides.SupplyAirSide.ClearSystems();
                    airSides.ExtractAirSide.ClearSystems();
                    break;
                }
                GetDataFromRevitObjects(ducts, ref airSides);
                if (airSides.SupplyAirSide.SystemFound(MagiDefines.EWA_SystemType.ESTYPE_SUPPLYAIR) &&
                    airSides.ExtractAirSide.SystemFound(MagiDefines.EWA_SystemType.ESTYPE_EXTRACTAIR))
                {
                    break;
                }
            }

            ahu.SetConfiguratorInputValues(airSides, separateInletAndOutlet);
            return true;
        }

        /// <summary>
        /// The GetAhuObjectByHandle.
        /// </summary>
        /// <param name="handle">
        /// The handle.
        /// </param>
        /// <param name="customerData">
        /// The custom data instance.
        /// </param>
        /// <typeparam name="T">
        /// Generic type
        /// </typeparam>
        /// <returns>
        /// The <see cref="T"/>.
        /// </returns>
        public static T GetAhuObjectByHandle<T>(string handle, CustomerData customerData)
        {
            T ahu = default(T);
            string script = string.Empty;
            if (script.Length > 0)
            {
                ahu = JSonSerializeUtils.DeserializeObject<T>(script);
            }

            return ahu;
        }

        /// <summary>
        /// Gets all BelviLix systems that are used in the active project.
        /// </summary>
        /// <param name="activeDocument">The active document.</param>
        /// <param name="ahuInstance">The instance for AHU.</param>
        /// <returns>Systemlist with all BelviLix systems <see cref="List{T}"/>.</returns>
        public static List<BelviLixProjectSystem> GetBelviLixSystems(UIDocument activeDocument, Instance ahuInstance = null)
        {
            List<BelviLixProjectSystem> belviLixProjectSystems = new List<BelviLixProjectSystem>();
            GetVentilationSystems(activeDocument, ref belviLixProjectSystems, ahuInstance, addEmptySystems: true);
            GetCoolingAndHeatingSystems(activeDocument, ref belviLixProjectSystems, addEmptySystems: true);

            return belviLixProjectSystems;
        }
        public static List<BelviLixProjectSystem> GetBelviLixSystems(UIDocument activeDocument)
        {
            List<BelviLixProjectSystem> belviLixProjectSystems = new List<BelviLixProjectSystem>();
            GetVentilationSystems(activeDocument, ref belviLixProjectSystems, null, false);
            GetCoolingAndHeatingSystems(activeDocument, ref belviLixProjectSystems, false);

            return belviLixProjectSystems;
        }

        /// <summary>
        /// Determines whether [revit document has BelviLix loaded].
        /// </summary>
        /// <param name="uiDocument">The revit ui document.</param>
        public static bool IsBelviLixLoaded(UIDocument uiDocument)
        {
            foreach (var application in uiDocument.Application.LoadedApplications)
            {
                // hardcoded version of type full name
                if (application.GetType().FullName.ToString() == "Welvidor.BelviLix.BelviLixforRevit")
                {
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Gets the cooling and heating systems.
        /// </summary>
        /// <param name="uiDoc">The UI document.</param>
        /// <returns>List of belvilix systems <see cref="List{BelviLixProjectSystem}"/>.</returns>
        public static List<BelviLixProjectSystem> GetCoolingAndHeatingSystems(UIDocument uiDoc)
        {
            List<BelviLixProjectSystem> belviLixProjectSystems = new List<BelviLixProjectSystem>();

            GetCoolingAndHeatingSystems(uiDoc, ref belviLixProjectSystems, false);

            return belviLixProjectSystems;
        }
        
        /// <summary>
        /// Gets the ventilation systems.
        /// </summary>
        /// <param name="uiDoc">The UI document.</param>
        /// <returns>List of belvilix systems <see cref="List{BelviLixProjectSystem}"/>.</returns>
        public static List<BelviLixProjectSystem> GetVentilationSystems(UIDocument uiDoc)
        {
            List<BelviLixProjectSystem> belviLixProjectSystems = new List<BelviLixProjectSystem>();

            GetVentilationSystems(uiDoc, ref belviLixProjectSystems, null, false);

            return belviLixProjectSystems;
        }
        
        /// <summary>
        /// Gets the ventilation systems.
        /// </summary>
        /// <param name="activeDocument">The active document.</param>
        /// <param name="belviLixProjectSystems">The belvilix systems.</param>
        /// <param name="ahuInstance">The AHU instance.</param>
        /// <param name="addEmptySystems">Boolean value if we want to add systems, which are not created yet.</param>
        private static void GetVentilationSystems(
            UIDocument activeDocument,
            ref List<BelviLixProjectSystem> belviLixProjectSystems,
            Instance ahuInstance = null,
            bool addEmptySystems = true)
        {
            if (addEmptySystems)
            {
                belviLixProjectSystems.Add(new BelviLixProjectSystem(
                    "-1",
                    "Can be defined later",
                    MagiDefines.EWA_SystemType.ESTYPE_SUPPLYAIR));
                belviLixProjectSystems.Add(new BelviLixProjectSystem(
                    "-1",
                    "Can be defined later",
                    MagiDefines.EWA_SystemType.ESTYPE_EXTRACTAIR));
                belviLixProjectSystems.Add(new BelviLixProjectSystem(
                    "-1",
                    "Can be defined later",
                    MagiDefines.EWA_SystemType.ESTYPE_OUTSIDEAIR));
                belviLixProjectSystems.Add(new BelviLixProjectSystem(
                    "-1",
                    "Can be defined later",
                    MagiDefines.EWA_SystemType.ESTYPE_EXHAUSTAIR));
            }

            FilteredElementCollector collector = new FilteredElementCollector(activeDocument.Document);
            collector.WherePasses(new ElementClassFilter(typeof(Autodesk.Revit.DB.Mechanical.MechanicalSystem)));
            IList<Element> belviLixElements = collector.ToElements();
            List<Autodesk.Revit.DB.Mechanical.MechanicalSystem> systems = new List<Autodesk.Revit.DB.Mechanical.MechanicalSystem>();
            for (int x = 0; x < belviLixElements.Count; x++)
            {
                Autodesk.Revit.DB.Mechanical.MechanicalSystem system = (Autodesk.Revit.DB.Mechanical.MechanicalSystem)belviLixElements[x];
                if (system != null)
                {
                    try
                    {
                        foreach (Element item in system.Elements)
                        {
                            // equipment or duct terminal
                            if (item.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctTerminal ||
                                item.Category.Id.IntegerValue == (int)BuiltInCategory.OST_MechanicalEquipment ||
                                (ahuInstance != null && ahuInstance.UniqueId == item.UniqueId))
                            {
                                foreach (Connector connector in (item as FamilyInstance).MEPModel.ConnectorManager.Connectors)
                                {
                                    if (connector.MEPSystem != null && connector.MEPSystem.Id.IntegerValue == system.Id.IntegerValue)
                                    {
                                        if (!(item.Category.Id.IntegerValue == (int)BuiltInCategory.OST_MechanicalEquipment
                                            && connector.DuctSystemType == Autodesk.Revit.DB.Mechanical.DuctSystemType.SupplyAir))
                                        {
                                            MagiDefines.EWA_SystemType systemType = SystemTypeConverter.ConvertDuctSystemTypeToEWASystemType(connector.DuctSystemType, connector.AssignedFlowDirection);
                                            if (!belviLixProjectSystems.Any(m => m.ID == system.UniqueId))
                                            {
                                                belviLixProjectSystems.Add(new BelviLixProjectSystem(
                                                    system.UniqueId,
                                                    system.Name,
                                                    systemType));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Autodesk.Revit.Exceptions.InvalidOperationException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Gets the cooling and heating systems.
        /// </summary>
        /// <param name="activeDocument">The active document.</param>
        /// <param name="systems">The belvilix systems.</param>
        /// <param name="addEmptySystems">Boolean value if we want to add systems, which are not created yet.</param>
        private static void GetCoolingAndHeatingSystems(UIDocument activeDocument, ref List<BelviLixProjectSystem> systems, bool addEmptySystems = true)
        {
            if (addEmptySystems)
            {
                systems.Add(new BelviLixProjectSystem(
                    "-1",
                    "Can be defined later",
                    MagiDefines.EWA_SystemType.ESTYPE_COOLER,
                    string.Empty,
                    PipeSystemType.Condensate));
                systems.Add(new BelviLixProjectSystem(
                    "-1",
                    "Can be defined later",
                    MagiDefines.EWA_SystemType.ESTYPE_HEATER,
                    string.Empty,
                    PipeSystemType.Condensate));
            }

            FilteredElementCollector collector = new FilteredElementCollector(activeDocument.Document);
            collector.WherePasses(new ElementClassFilter(typeof(Autodesk.Revit.DB.Plumbing.PipingSystem)));
            IList<Element> mechElems = collector.ToElements();
            List<Autodesk.Revit.DB.Plumbing.PipingSystem> belvilixSystems = new List<Autodesk.Revit.DB.Plumbing.PipingSystem>();
            for (int x = 0; x < mechElems.Count; x++)
            {
                Autodesk.Revit.DB.Plumbing.PipingSystem system = (Autodesk.Revit.DB.Plumbing.PipingSystem)mechElems[x];
                if (system != null)
                {
                    if (system.SystemType == Autodesk.Revit.DB.Plumbing.PipeSystemType.SupplyHydronic ||
                        system.SystemType == Autodesk.Revit.DB.Plumbing.PipeSystemType.ReturnHydronic)
                    {
                        try
                        {
                            foreach (Element item in system.Elements)
                            {
                                if (item is FamilyInstance)
                                {
                                    Utils.PipeSystemType pipeSystemType = PipeSystemType.NotValid;
                                    List<Connector> connectors = GetConnectors(item);
                                    if (connectors != null)
                                    {
                                        pipeSystemType = GetPipeSystemType(
                                                                activeDocument,
                                                                system,
                                                                connectors,
                                                                out double supplyTemp,
                                                                out double returnTemp,
                                                                out double supplyDensity,
                                                                out double returnDensity);
                                        if (pipeSystemType != PipeSystemType.NotValid)
                                        {
                                            MagiDefines.EWA_SystemType systemType = SystemTypeConverter.ConvertPipingSystemTypeToEWASystemType(system);
                                            double temperature = 0, density = 0;
                                            switch (systemType)
                                            {
                                                case MagiDefines.EWA_SystemType.ESTYPE_COOLER:
                                                    temperature = supplyTemp;
                                                    density = supplyDensity;
                                                    break;
                                                case MagiDefines.EWA_SystemType.ESTYPE_HEATER:
                                                    temperature = returnTemp;
                                                    density = returnDensity;
                                                    break;
                                            }

                                            if (systems.Any(m => m.ID == system.UniqueId && m.PipeSystemType == pipeSystemType) ||
                                                (int)systemType == -1)
                                            {
                                                break;
                                            }

                                            systems.Add(new BelviLixProjectSystem(
                                                system.UniqueId,
                                                system.Name,
                                                systemType,
                                                string.Empty,
                                                pipeSystemType,
                                                temperature,
                                                0.0,
                                                density));

                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Autodesk.Revit.Exceptions.InvalidOperationException)
                        {
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets the elements connectors.
        /// </summary>
        /// <param name="e">The given element.</param>
        /// <returns>List of connectors <see cref="List{Connector}"/>.</returns>
        private static List<Connector> GetConnectors(Element e)
        {
            ConnectorSet connectors = null;
            List<Connector> pipingConnectors = new List<Connector>();

            if (e is FamilyInstance)
            {
                MEPModel mepModel = ((FamilyInstance)e).MEPModel;
                if (mepModel != null && mepModel.ConnectorManager != null)
                {
                    connectors = mepModel.ConnectorManager.Connectors;
                }
            }

            foreach (Connector connector in connectors)
            {
                pipingConnectors.Add(connector);
            }

            return pipingConnectors;
        }

        /// <summary>
        /// Gets the BelviLix pipe system type.
        /// </summary>
        /// <param name="uiDoc">The UI document.</param>
        /// <param name="system">The piping system.</param>
        /// <param name="connectors">The element connectors.</param>
        /// <param name="supplyTemp">The supply temperature.</param>
        /// <param name="returnTemp">The return temperature.</param>
        /// <param name="supplyDensity">The supply density.</param>
        /// <param name="returnDensity">The return density.</param>
        private static Utils.PipeSystemType GetPipeSystemType(
                                                UIDocument uiDoc,
                                                Autodesk.Revit.DB.Plumbing.PipingSystem system,
                                                List<Connector> connectors,
                                                out double supplyTemp,
                                                out double returnTemp,
                                                out double supplyDensity,
                                                out double returnDensity)
        {
            Utils.PipeSystemType type = PipeSystemType.NotValid;
            supplyTemp = 0;
            returnTemp = 0;
            supplyDensity = 0;
            returnDensity = 0;

            // Get the other type of pipe systems
            if (connectors.Count > 2)
            {
                bool isCondensate = connectors.All(flow => flow.Domain == Domain.DomainPiping &&
                                                    flow.AssignedFlowDirection == FlowDirectionType.Bidirectional);
                if (isCondensate)
                {
                    type = PipeSystemType.Condensate;
                    return type;
                }
            }

            // Get either cooling or heating pipe system type
            Autodesk.Revit.DB.Plumbing.PipingSystemType supplyFluidType = null;
            Autodesk.Revit.DB.Plumbing.PipingSystemType returnFluidType = null;
            foreach (Connector connector in connectors)
            {
                if (connector.Domain == Domain.DomainPiping)
                {
                    if (connector.MEPSystem != null)
                    {
                        Autodesk.Revit.DB.Plumbing.PipingSystem pipingSystem = connector.MEPSystem as Autodesk.Revit.DB.Plumbing.PipingSystem;
                        if (pipingSystem != null)
                        {
                            if (system.SystemType == Autodesk.Revit.DB.Plumbing.PipeSystemType.ReturnHydronic &&
                                pipingSystem.SystemType == Autodesk.Revit.DB.Plumbing.PipeSystemType.Global)
                            {
                                continue;
                            }

                            if (system.Id.IntegerValue == connector.MEPSystem.Id.IntegerValue)
                            {
                                if (connector.PipeSystemType == Autodesk.Revit.DB.Plumbing.PipeSystemType.SupplyHydronic)
                                {
                                    supplyFluidType = (Autodesk.Revit.DB.Plumbing.PipingSystemType)pipingSystem.Document.GetElement(pipingSystem.GetTypeId());
                                }
                                else if (connector.PipeSystemType == Autodesk.Revit.DB.Plumbing.PipeSystemType.ReturnHydronic)
                                {
                                    returnFluidType = (Autodesk.Revit.DB.Plumbing.PipingSystemType)pipingSystem.Document.GetElement(pipingSystem.GetTypeId());
                                }
                            }
                            else
                            {
                                if (connector.PipeSystemType == Autodesk.Revit.DB.Plumbing.PipeSystemType.SupplyHydronic)
                                {
                                    supplyFluidType = (Autodesk.Revit.DB.Plumbing.PipingSystemType)pipingSystem.Document.GetElement(pipingSystem.GetTypeId());
                                }
                                else if (connector.PipeSystemType == Autodesk.Revit.DB.Plumbing.PipeSystemType.ReturnHydronic)
                                {
                                    returnFluidType = (Autodesk.Revit.DB.Plumbing.PipingSystemType)pipingSystem.Document.GetElement(pipingSystem.GetTypeId());
                                }
                            }
                        }
                    }
                }
            }

            if (supplyFluidType != null && returnFluidType != null)
            {
                if (supplyFluidType.FluidTemperature > returnFluidType.FluidTemperature)
                {
                    type = PipeSystemType.HotWater;
                }
                else if (supplyFluidType.FluidTemperature < returnFluidType.FluidTemperature)
                {
                    type = PipeSystemType.CoolingWater;
                }

                supplyTemp = UnitUtils.ConvertFromInternalUnits(supplyFluidType.FluidTemperature, UnitTypeId.Celsius);
                returnTemp = UnitUtils.ConvertFromInternalUnits(returnFluidType.FluidTemperature, UnitTypeId.Celsius);
                CParameterManager parameterManager = new CParameterManager(uiDoc.Document);
                CParameter parameter = parameterManager.parameter(BuiltInParameter.RBS_PIPE_FLUID_DENSITY_PARAM, supplyFluidType);
                supplyDensity = UnitUtils.ConvertFromInternalUnits(parameter.asDouble(), UnitTypeId.KilogramsPerCubicMeter);
                parameter = parameterManager.parameter(BuiltInParameter.RBS_PIPE_FLUID_DENSITY_PARAM, returnFluidType);
                returnDensity = UnitUtils.ConvertFromInternalUnits(parameter.asDouble(), UnitTypeId.KilogramsPerCubicMeter);
            }

            return type;
        }

        /// <summary>
        /// Adds the duct component instances inside the ahu.
        /// </summary>
        /// <param name="uiDoc">Ui document.</param>
        /// <param name="componentIds">A list of elementIds.</param>
        /// <param name="ahu">The AHU.</param>
        /// <returns>List of BelvilixAhuComponent instances.</returns>
        private static List<BelviLixAhuComponent> AddDuctComponentInstance(
            UIDocument uiDoc,
            List<ElementId> componentIds,
            PluginAhu ahu)
        {
            List<BelviLixAhuComponent> components = new List<BelviLixAhuComponent>();
            foreach (ElementId id in componentIds)
            {
                FamilyInstance instance = (FamilyInstance)uiDoc.Document.GetElement(id);
                if (instance != null)
                {
                    string xmlData = CPluginAhuCreator.getXmlData(instance);
                    BelviLixAhuComponent tempComponent = XmlSerializeUtils.DeserializeObject<BelviLixAhuComponent>(xmlData, BelviLixAhu.GetKnownTypes().ToArray());
                    BelviLixAhuComponent component = (BelviLixAhuComponent)ahu.Childs.FirstOrDefault(comp => comp.ID == tempComponent.ID);
                    if (component != null)
                    {
                        component.Instance = instance;
                        components.Add(component);
                    }
                }
            }

            return components;
        }

        /// <summary>
        /// Is system element valid to be  used for getting system information.
        /// </summary>
        /// <param name="element">The selected element.</param>
        /// <returns>Boolean value.</returns>
        private static bool IsSystemElementValid(Element element)
        {
            switch (element.Category.Id.IntegerValue)
            {
                case (int)BuiltInCategory.OST_DuctTerminal:
                    return true;
                case (int)BuiltInCategory.OST_MechanicalEquipment:
                    {
                        List<int> systemTypes = new List<int>();
                        foreach (Connector item in ((FamilyInstance)element).MEPModel.ConnectorManager.Connectors)
                        {
                            if (item.MEPSystem != null && item.ConnectorType == ConnectorType.End)
                            {
                                int systemType = (int)SystemTypeConverter.ConvertDuctSystemTypeToEWASystemType(item.DuctSystemType, item.AssignedFlowDirection);
                                if (!systemTypes.Contains(systemType))
                                {
                                    systemTypes.Add(systemType);
                                }
                            }
                        }

                        if (systemTypes.Count == 1)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
            }

            return false;
        }

        private static void SetSystemID(PluginAhu ahu, string systemID, string systemType)
        {
            if (!string.IsNullOrEmpty(systemID))
            {
                List<AhuConnection> connections = null;
                if (ahu != null && ahu.Connections != null)
                {
                    connections = ahu.Connections.FindAll(conn => conn.ID == systemID);
                }

                if (connections.Count == 0)
                {
                    ahu.Connections.Add(new AhuConnection(systemID, systemType, systemID, 0, 0, new Point3D(0, 0, 0), new Vector3D(0, 0, 0), new Vector3D(0, 0, 0), "duct"));
                }
                else
                {
                    connections.ForEach(conn => conn.SystemID = systemID);
                }
            }
        }


        /// <summary>
        /// Get datas for device object from air handling unit or device object from selected IDs.
        /// </summary>
        /// <param name="activeDocument">Active document parameter.</param>
        /// <param name="prompt">Prompt text parameter.</param>
        /// <param name="device">Device object of air handling unit.</param>
        /// <param name="customerData">
        /// The customer Data.
        /// </param>
        /// <param name="separateInletAndOutlet">
        /// AHU outlet and inlet has been given from different systems
        /// </param>
        public static bool GetDataFromDuctOrBend(UIDocument activeDocument, string prompt, PluginDevice device, CustomerData customerData, bool separateInletAndOutlet)
        {
            DeviceShape shape = DeviceShape.Round;
            double diameter = 0, width = 0, height = 0, airFlow_ls = 0;
            string sounds_dB = string.Empty;

            DuctSelection selection = new DuctSelection(activeDocument);
            List<Element> selection2 = selection.SelectDucts(prompt);

            FamilyInstance bend = null;

            if (selection2.Count > 0)
            {
                if (!GetDataFromRevitObjects(
                    selection2,
                    customerData,
                    ref shape,
                    ref diameter,
                    ref width,
                    ref height,
                    ref airFlow_ls,
                    ref sounds_dB,
                    ref bend))
                {
                    return false;
                }
            }

            if (device != null)
            {
                device.Properties.SetPropertyValue("Shape_ID", (int)shape);
                device.Properties.SetPropertyValue("Diameter_mm", diameter);
                device.Properties.SetPropertyValue("Width_mm", width);
                device.Properties.SetPropertyValue("Height_mm", height);
                device.Properties.SetPropertyValue("AirFlow_ls", airFlow_ls);
                device.Properties.SetPropertyValue("Sounds_dB", sounds_dB);
                device.ReplacableElement = bend;
            }

            return true;
        }

        public static List<Connector> GetEndConnectors(FamilyInstance instance)
        {
            List<Connector> ret = new List<Connector>();
            foreach (Connector connector in instance.MEPModel.ConnectorManager.Connectors)
            {
                if (connector.ConnectorType == ConnectorType.End)
                {
                    ret.Add(connector);
                }
            }

            if (ret.Count != 2)
            {
                return null;
            }

            return ret;
        }

        public static Connector GetLongerEndConnector(FamilyInstance instance)
        {
            LocationPoint location = instance.Location as LocationPoint;
            if (location == null)
            {
                return null;
            }

            List<Connector> connectors = GetEndConnectors(instance);
            if (connectors == null)
            {
                return null;
            }

            double distance1 = location.Point.DistanceTo(connectors[0].Origin);
            double distance2 = location.Point.DistanceTo(connectors[1].Origin);

            if (Math.Abs(Math.Abs(distance1) - Math.Abs(distance2)) > 0.00328084)
            {
                int indx = distance1 < distance2 ? 1 : 0;
                return connectors[indx];
            }

            return connectors[1];
        }

        private static bool GetDataFromRevitObjects(
            List<Element> elements,
            CustomerData customerData,
            ref DeviceShape deviceShape,
            ref double diameter,
            ref double width,
            ref double height,
            ref double airFlow_ls,
            ref string sounds_dB,
            ref FamilyInstance bend)
        {
            foreach (Element e in elements)
            {
                FamilyInstance ffi = e as FamilyInstance;
                Autodesk.Revit.DB.Mechanical.Duct duct = e as Autodesk.Revit.DB.Mechanical.Duct;

                if (ffi != null)
                {
                    // Is part type?
                    int component_type_id = 0;
                    CElementParameters elementParameters = new CElementParameters(ffi);
                    if (elementParameters.tryGetValue(BuiltInParameter.FAMILY_CONTENT_PART_TYPE, ref component_type_id))
                    {
                        if (component_type_id != (int)PartType.Elbow)
                        {
                            System.Windows.MessageBox.Show("Invalid part type", customerData.ApplicationName, System.Windows.MessageBoxButton.OK);
                            return false;
                        }
                    }

                    // Sounds
                    elementParameters.tryGetValue(CSharedParamId.NoiseLevelTotal, ref sounds_dB);

                    List<Connector> endConnectors = GetEndConnectors(ffi);
                    if (endConnectors != null)
                    {
                        Connector connector = endConnectors[0];
                        airFlow_ls = connector.Flow * 28.316846592000005;
                        if (connector.Shape == ConnectorProfileType.Round)
                        {
                            diameter = connector.Radius * 2 * 304.8;
                        }
                        else
                        {
                            deviceShape = DeviceShape.RectangularBend;
                            width = connector.Width * 304.8;
                            height = connector.Height * 304.8;
                        }
                    }

                    // Return element for replace
                    bend = ffi;
                }
                else if (duct != null)
                {
                    foreach (Connector connector in duct.ConnectorManager.Connectors)
                    {
                        if (connector.ConnectorType == ConnectorType.End && connector.Shape == ConnectorProfileType.Oval)
                        {
                            System.Windows.MessageBox.Show("No products available for oval ducts.", customerData.ApplicationName, System.Windows.MessageBoxButton.OK);
                            return false;
                        }
                    }

                    CElementParameters elementParameters = new CElementParameters(duct);
                    if (elementParameters.tryGetValue(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM, ref diameter, UnitTypeId.Millimeters))
                    {
                        deviceShape = DeviceShape.Round;
                    }
                    else
                    {
                        deviceShape = DeviceShape.Rectangular;
                        elementParameters.tryGetValue(BuiltInParameter.RBS_CURVE_WIDTH_PARAM, ref width, UnitTypeId.Millimeters);
                        elementParameters.tryGetValue(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM, ref height, UnitTypeId.Millimeters);
                    }

                    elementParameters.tryGetValue(BuiltInParameter.RBS_DUCT_FLOW_PARAM, ref airFlow_ls, UnitTypeId.LitersPerSecond);
                    elementParameters.tryGetValue(CSharedParamId.NoiseLevelTotal, ref sounds_dB);
                }
                else
                {
                    return false;
                }

                // Check if object contained valid sizes
                if (Math.Abs(width) < 0.001 && Math.Abs(diameter) < 0.001)
                {
                    return false;
                }

                diameter = Math.Round(diameter);
                width = Math.Round(width);
                height = Math.Round(height);
                airFlow_ls = Math.Round(airFlow_ls);
            }

            return true;
        }

        private static void GetDataFromACADObjects( // mCAD not implemented in Revit
            ref bool straightOrBendFound,
            ref DeviceShape shape,
            ref double width,
            ref double height,
            ref double diameter,
            ref double airFlow_ls,
            ref string sounds_dB,
            object selected_handles)
        {
        }
    }
}
