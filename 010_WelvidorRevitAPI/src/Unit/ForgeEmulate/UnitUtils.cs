/*
 * Offers unit conversion and validation that take ForgeTypeId arguments; each method reads the
 * DisplayUnitType or UnitType held by the ForgeTypeId and passes it to
 * Autodesk.Revit.DB.UnitUtils. Unit and spec checks go through UnitTypeId, SpecTypeId and
 * SymbolTypeId. A null argument throws ArgumentException or ArgumentNullException before any Revit
 * call.
 */
using System;

namespace Welvidor.RevitAPI.Unit.ForgeEmulate
{
    public static class UnitUtils
    {
        public static double Convert(double val, ForgeTypeId from, ForgeTypeId to)
        {
            if (from == null)
            {
                throw new ArgumentException("from is null");
            }

            if (to == null)
            {
                throw new ArgumentException("to is null");
            }

            // Both ids are reduced to DisplayUnitType, so the conversion is the one Revit defines
            // between those two display units.
            return Autodesk.Revit.DB.UnitUtils.Convert(val, from.DisplayUnitType, to.DisplayUnitType);
        }

        public static Autodesk.Revit.DB.DisplayUnitType GetDisplayUnitType(ForgeTypeId unitTypeId)
        {
            if (unitTypeId == null)
            {
                throw new ArgumentException("unitTypeId is null");
            }

            return unitTypeId.DisplayUnitType;
        }

        public static ForgeTypeId GetUnitTypeId(Autodesk.Revit.DB.DisplayUnitType displayUnitTypeEnum)
        {
            // A null from UnitTypeId.Get means no id is known for the enum value; that case throws
            // ArgumentOutOfRangeException instead of returning null.
            ForgeTypeId result = UnitTypeId.Get(displayUnitTypeEnum);
            if (result == null)
            {
                throw new ArgumentOutOfRangeException(string.Format("displayUnitTypeEnum is out of range ({0})", displayUnitTypeEnum.ToString()));
            }

            return result;
        }

        public static string GetTypeCatalogStringForSpec(ForgeTypeId specTypeId)
        {
            if (specTypeId == null)
            {
                throw new ArgumentNullException();
            }

            // A spec id passes its UnitType to Revit's GetTypeCatalogString, while
            // GetTypeCatalogStringForUnit below passes DisplayUnitType to the other overload.
            return Autodesk.Revit.DB.UnitUtils.GetTypeCatalogString(specTypeId.UnitType);
        }

        public static string GetTypeCatalogStringForUnit(ForgeTypeId unitTypeId)
        {
            if (unitTypeId == null)
            {
                throw new ArgumentException("unitTypeId is null");
            }

            return Autodesk.Revit.DB.UnitUtils.GetTypeCatalogString(unitTypeId.DisplayUnitType);
        }

        public static double ConvertFromInternalUnits(double val, ForgeTypeId unitTypeId)
        {
            if (unitTypeId == null)
            {
                throw new ArgumentException("unitTypeId is null");
            }

            // ConvertFromInternalUnits and ConvertToInternalUnits are inverses for the same unit
            // id, moving a value between Revit's internal units and that unit.
            return Autodesk.Revit.DB.UnitUtils.ConvertFromInternalUnits(val, unitTypeId.DisplayUnitType);
        }

        public static double ConvertToInternalUnits(double val, ForgeTypeId unitTypeId)
        {
            if (unitTypeId == null)
            {
                throw new ArgumentException("unitTypeId is null");
            }

            return Autodesk.Revit.DB.UnitUtils.ConvertToInternalUnits(val, unitTypeId.DisplayUnitType);
        }

        public static bool IsUnit(ForgeTypeId unitId)
        {
            if (unitId == null)
            {
                throw new ArgumentNullException();
            }

            return UnitTypeId.IsValid(unitId);
        }

        /// <summary>
        /// Null arguments are not mapped to false: IsUnit and IsSpec throw ArgumentNullException,
        /// and unitTypeId is checked first. Only when both ids are recognized does Revit decide
        /// whether the unit fits the spec.
        /// </summary>
        public static bool IsValidUnit(ForgeTypeId specTypeId, ForgeTypeId unitTypeId)
        {
            if (!UnitUtils.IsUnit(unitTypeId))
            {
                return false;
            }

            if (!UnitUtils.IsSpec(specTypeId))
            {
                return false;
            }

            return Autodesk.Revit.DB.UnitUtils.IsValidDisplayUnit(specTypeId.UnitType, unitTypeId.DisplayUnitType);
        }

        public static bool IsSpec(ForgeTypeId specId)
        {
            if (specId == null)
            {
                throw new ArgumentNullException();
            }

            return SpecTypeId.IsValid(specId);
        }

        /// <summary>
        /// Follows the same null rule as IsUnit and IsSpec, and asks SymbolTypeId whether the id is
        /// a known symbol.
        /// </summary>
        public static bool IsSymbol(ForgeTypeId symbolId)
        {
            if (symbolId == null)
            {
                throw new ArgumentNullException();
            }

            return SymbolTypeId.IsValid(symbolId);
        }
    }
}
