using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

namespace BelviLix.Plugins.Revit
{
    /// <summary>
    /// Maps the host's duct and piping system kinds to the plug-in's system types.
    /// </summary>
    public static class SystemTypeConverter
    {
        /// <summary>
        /// Supply, return and exhaust air keep their kind; other air is outside air when it flows
        /// into the element and exhaust air when it flows out. Anything else is unknown.
        /// </summary>
        public static MagiDefines.EWA_SystemType ConvertDuctSystemTypeToEWASystemType(DuctSystemType ductSystemType, FlowDirectionType flowDirection)
        {
            switch (ductSystemType)
            {
                case DuctSystemType.SupplyAir:
                    return MagiDefines.EWA_SystemType.ESTYPE_SUPPLYAIR;
                case DuctSystemType.ReturnAir:
                    return MagiDefines.EWA_SystemType.ESTYPE_EXTRACTAIR;
                case DuctSystemType.ExhaustAir:
                    return MagiDefines.EWA_SystemType.ESTYPE_EXHAUSTAIR;
                case DuctSystemType.OtherAir:
                    if (flowDirection == FlowDirectionType.In)
                    {
                        return MagiDefines.EWA_SystemType.ESTYPE_OUTSIDEAIR;
                    }
                    if (flowDirection == FlowDirectionType.Out)
                    {
                        return MagiDefines.EWA_SystemType.ESTYPE_EXHAUSTAIR;
                    }
                    break;
            }
            return MagiDefines.EWA_SystemType.UnknownSystem;
        }

        /// <summary>
        /// Hydronic supply and return keep their kind (the cooler and heater system types name the
        /// supply and return pipes); other piping systems are unknown.
        /// </summary>
        public static MagiDefines.EWA_SystemType ConvertPipingSystemTypeToEWASystemType(PipingSystem system)
        {
            switch (system.SystemType)
            {
                case PipeSystemType.SupplyHydronic:
                    return MagiDefines.EWA_SystemType.ESTYPE_COOLER;
                case PipeSystemType.ReturnHydronic:
                    return MagiDefines.EWA_SystemType.ESTYPE_HEATER;
            }
            return MagiDefines.EWA_SystemType.UnknownSystem;
        }
    }
}
