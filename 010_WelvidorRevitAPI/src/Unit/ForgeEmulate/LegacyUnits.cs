namespace Welvidor.RevitAPI.Unit.ForgeEmulate.LegacyUnits
{
    /// <summary>
    /// The legacy display units that callers name through this namespace, with the host's values.
    /// </summary>
    public enum DisplayUnitType
    {
        DUT_CUBIC_FEET_PER_MINUTE = (int)Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_FEET_PER_MINUTE,
        DUT_CUBIC_METERS_PER_HOUR = (int)Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_METERS_PER_HOUR,
        DUT_CUBIC_METERS_PER_SECOND = (int)Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_METERS_PER_SECOND,
        DUT_GALLONS_US_PER_HOUR = (int)Autodesk.Revit.DB.DisplayUnitType.DUT_GALLONS_US_PER_HOUR,
        DUT_GALLONS_US_PER_MINUTE = (int)Autodesk.Revit.DB.DisplayUnitType.DUT_GALLONS_US_PER_MINUTE,
        DUT_LITERS_PER_MINUTE = (int)Autodesk.Revit.DB.DisplayUnitType.DUT_LITERS_PER_MINUTE,
        DUT_LITERS_PER_SECOND = (int)Autodesk.Revit.DB.DisplayUnitType.DUT_LITERS_PER_SECOND
    }
}
