/*
 * Gathers duct and hydronic piping systems from a Revit document into BelviLixProjectSystem
 * records. Ventilation systems are grouped as supply, return and exhaust air. Hydronic systems are
 * reached through their piping system types, whose fluid temperature and density are converted to
 * Celsius and kg/m³ and shared by every system of that type. GetPipeSystem reuses the hydronic
 * listing with unique IDs to resolve one system.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Welvidor.RevitAPI.Element;
using UnitUtils = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitUtils;
using UnitTypeId = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitTypeId;
using Welvidor.RevitCommonUtils;

namespace BelviLix.Plugins.Revit
{
    public static class RevitSystemsService
    {
        /// <summary>
        /// Output order is all supply, then all return, then all exhaust systems; each record is
        /// keyed by the system's UniqueId.
        /// </summary>
        public static List<BelviLixProjectSystem> GetVentilationSystems(Document document)
        {
            var belviLixSystems = new List<BelviLixProjectSystem>();
            var supplyAirSystems = ElementIter.MechanicalSystems(document, DuctSystemType.SupplyAir);
            var returnAirSystems = ElementIter.MechanicalSystems(document, DuctSystemType.ReturnAir);
            var exhaustAirSystems = ElementIter.MechanicalSystems(document, DuctSystemType.ExhaustAir);

            foreach (var system in supplyAirSystems)
            {
                // All three loops pass FlowDirectionType.In; only the DuctSystemType differs.
                var systemType = SystemTypeConverter.ConvertDuctSystemTypeToEWASystemType(DuctSystemType.SupplyAir, FlowDirectionType.In);
                belviLixSystems.Add(new BelviLixProjectSystem(system.UniqueId, system.Name, systemType, string.Empty));
            }

            foreach (var system in returnAirSystems)
            {
                var systemType = SystemTypeConverter.ConvertDuctSystemTypeToEWASystemType(DuctSystemType.ReturnAir, FlowDirectionType.In);
                belviLixSystems.Add(new BelviLixProjectSystem(system.UniqueId, system.Name, systemType, string.Empty));
            }

            foreach (var system in exhaustAirSystems)
            {
                var systemType = SystemTypeConverter.ConvertDuctSystemTypeToEWASystemType(DuctSystemType.ExhaustAir, FlowDirectionType.In);
                belviLixSystems.Add(new BelviLixProjectSystem(system.UniqueId, system.Name, systemType, string.Empty));
            }
            
            return belviLixSystems;
        }

        /// <summary>
        /// storeUniqueId selects whether records carry the UniqueId string or the element Id as
        /// text; GetPipeSystem needs the UniqueId form to match its lookup key.
        /// </summary>
        public static List<BelviLixProjectSystem> GetHeatingCoolingSystems(Document document, bool storeUniqueId = false)
        {
            var belviLixSystems = new List<BelviLixProjectSystem>();
            // Classification alone decides the label: SupplyHydronic types become HW_SUPPLY
            // records and ReturnHydronic types become CHW_RETURN records.
            var hotWaterSystemTypes = ElementIter.PipingSystemTypes(document, MEPSystemClassification.SupplyHydronic);
            var chilledWaterSystemTypes = ElementIter.PipingSystemTypes(document, MEPSystemClassification.ReturnHydronic);
            var parameterManager = new CParameterManager(document);
            
            foreach (var hotSystemType in hotWaterSystemTypes)
            {
                // Read once per system type, so every system under this type gets the same
                // temperature and density.
                var temperature = UnitUtils.ConvertFromInternalUnits(hotSystemType.FluidTemperature, UnitTypeId.Celsius);
                var density = UnitUtils.ConvertFromInternalUnits(
                    parameterManager.parameter(BuiltInParameter.RBS_PIPE_FLUID_DENSITY_PARAM, hotSystemType).asDouble(),
                    UnitTypeId.KilogramsPerCubicMeter);
                
                // Systems are fetched by their type's Id; the foreach casts each item to
                // PipingSystem and throws if one is not.
                var belviLixSystemTypes = ElementIter.PipingSystems(document, hotSystemType.Id);
                foreach (PipingSystem hotSystemTypeSystem in belviLixSystemTypes)
                {
                    var systemId = storeUniqueId
                        ? hotSystemTypeSystem.UniqueId.ToString()
                        : hotSystemTypeSystem.Id.ToString();
                    // Positional arguments: ID, name, system type, an empty string, water as pipe
                    // system type, temperature, a fixed 0.0, then density.
                    belviLixSystems.Add(new BelviLixProjectSystem(
                        systemId, 
                        hotSystemTypeSystem.Name,
                        MagiDefines.EWA_SystemType.HW_SUPPLY,
                        string.Empty,
                        Utils.PipeSystemType.kWater,
                        temperature,
                        0.0d,
                        density));
                }
            }

            // Mirrors the hot-water loop; chilled-water records follow all hot-water records in
            // the list.
            foreach (var chilledSystemType in chilledWaterSystemTypes)
            {
                var temperature = UnitUtils.ConvertFromInternalUnits(chilledSystemType.FluidTemperature, UnitTypeId.Celsius);
                var density = UnitUtils.ConvertFromInternalUnits(
                    parameterManager.parameter(BuiltInParameter.RBS_PIPE_FLUID_DENSITY_PARAM, chilledSystemType).asDouble(),
                    UnitTypeId.KilogramsPerCubicMeter);
                
                var belviLixSystemTypes = ElementIter.PipingSystems(document, chilledSystemType.Id);
                foreach (PipingSystem chilledSystemTypeSystem in belviLixSystemTypes)
                {
                    var systemId = storeUniqueId
                        ? chilledSystemTypeSystem.UniqueId.ToString()
                        : chilledSystemTypeSystem.Id.ToString();

                    belviLixSystems.Add(new BelviLixProjectSystem(
                        systemId,
                        chilledSystemTypeSystem.Name,
                        MagiDefines.EWA_SystemType.CHW_RETURN,
                        string.Empty,
                        Utils.PipeSystemType.kWater,
                        temperature,
                        0.0d,
                        density));
                }
            }

            return belviLixSystems;
        }

        /// <summary>
        /// Rebuilds the full hydronic list on each call and matches ID against uniqueId, so
        /// ventilation systems are never found. List.Find returns the first match, or the type's
        /// default value when none matches.
        /// </summary>
        public static BelviLixProjectSystem GetPipeSystem(Document document, string uniqueId)
        {
            var belviLixSystems = GetHeatingCoolingSystems(document, true);

            return belviLixSystems.Find(sys => sys.ID == uniqueId);
        }
    }
}
