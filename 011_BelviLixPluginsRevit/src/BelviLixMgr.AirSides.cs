using System.Collections.Generic;
using Autodesk.Revit.DB;
using BelviLix.Plugins.Models.AHU;

namespace BelviLix.Plugins.Revit
{
    public partial class BelviLixMgr
    {
        /// <summary>
        /// Reads the system, airflow and pressure drop of each picked duct or bend into the side
        /// its system type belongs to. Elements outside an air system are skipped.
        /// </summary>
        private static void GetDataFromRevitObjects(List<Element> elements, ref AirSides airSides)
        {
            foreach (Element element in elements)
            {
                ConnectorSet connectors = element is MEPCurve curve
                    ? curve.ConnectorManager.Connectors
                    : (element as FamilyInstance)?.MEPModel?.ConnectorManager?.Connectors;
                if (connectors == null)
                {
                    continue;
                }

                foreach (Connector connector in connectors)
                {
                    if (connector.ConnectorType != ConnectorType.End || connector.MEPSystem == null)
                    {
                        continue;
                    }

                    var system = new AirSideSystem
                    {
                        SystemType = SystemTypeConverter.ConvertDuctSystemTypeToEWASystemType(connector.DuctSystemType, connector.Direction),
                        SystemID = connector.MEPSystem.UniqueId,
                        AirFlow_ls = element.GetAirFlow(out bool _),
                        PressureDrop_Pa = element.GetDuctingTotalPressureDrop(out bool _)
                    };

                    if (system.SystemType == MagiDefines.EWA_SystemType.ESTYPE_SUPPLYAIR ||
                        system.SystemType == MagiDefines.EWA_SystemType.ESTYPE_OUTSIDEAIR)
                    {
                        airSides.SupplyAirSide.AddSystem(system);
                    }
                    else if (system.SystemType == MagiDefines.EWA_SystemType.ESTYPE_EXTRACTAIR ||
                        system.SystemType == MagiDefines.EWA_SystemType.ESTYPE_EXHAUSTAIR)
                    {
                        airSides.ExtractAirSide.AddSystem(system);
                    }
                    break;
                }
            }
        }
    }
}
