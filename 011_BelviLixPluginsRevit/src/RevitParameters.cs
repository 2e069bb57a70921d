/*
 * Older static helpers read cooling power, heating power and airflow from an element in the
 * caller's unit. Each builds a CElementParameters wrapper and calls tryGetValue, returning 0 when
 * the read fails. The Obsolete attributes point to the extension methods that replace them.
 */
using Autodesk.Revit.DB;
using BelviLix.Plugins.Models.Ventilation;
using Welvidor.RevitAPI.Unit.ForgeEmulate;
using Welvidor.RevitCommonUtils;
using System;

namespace BelviLix.Plugins.Revit
{
    public static class RevitParameters
    {
        [Obsolete("Use the GetCoolingPower extension method for the element.")]
        public static double GetElementCoolingPower(Element element, ForgeTypeId unitType)
        {
            var parameters = new CElementParameters(element);
            var power = 0.0;
            if (!parameters.tryGetValue(CSharedParamId.PipingCoolingLoad, ref power, unitType))
                return 0;
            return power;
        }

        [Obsolete("Use the GetHeatingPower extension method for the element.")]
        public static double GetElementHeatingPower(Element element, ForgeTypeId unitType)
        {
            var parameters = new CElementParameters(element);
            var power = 0.0;
            if (!parameters.tryGetValue(CSharedParamId.PipingHeatingLoad, ref power, unitType))
                return 0;
            return power;
        }

        [Obsolete("Use the GetAirFlow extension method for the element.")]
        public static double GetElementAirFlow<T>(Element element, ForgeTypeId unitType)
        {
            var parameters = new CElementParameters(element);
            var flow = 0.0;
            if (typeof(T) == typeof(AirDevice))
            {
                if (!parameters.tryGetValue(BuiltInParameter.RBS_DUCT_FLOW_PARAM, ref flow, unitType))
                    return 0;
                return flow;
            }
            if (typeof(T) == typeof(ClimateBeam))
            {
                if (!parameters.tryGetValue(CSharedParamId.HvacAirflow, ref flow, unitType))
                    return 0;
                return flow;
            }
            return flow;
        }
    }
}
