/*
 * Holds a fixed catalogue of unit identifiers as public static ForgeTypeId fields, each built from
 * one Autodesk.Revit.DB.DisplayUnitType member, and indexes them for lookup. When the type is
 * first touched, C# runs every field initializer and then the static constructor, which calls
 * InitCollections. That method finds the public static ForgeTypeId fields by reflection and files
 * each value in a set and in two dictionaries, keyed by its DisplayUnitType and by its TypeId
 * string. All, IsValid and both Get overloads only read those collections. Declaring a new field
 * registers it, as long as its DisplayUnitType and TypeId are not already used.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Welvidor.RevitAPI.Unit.ForgeEmulate
{
    /// <summary>
    /// Static catalogue plus lookup tables. Every public member is either a ready-made ForgeTypeId
    /// or a query against the tables that InitCollections builds from those same fields. Callers
    /// can therefore go from a field to its legacy enum value (through the field's own
    /// DisplayUnitType), and back from an enum value or a TypeId string to the shared field
    /// instance. Because the class has an explicit static constructor, initialization runs at the
    /// first access to any static member rather than at an earlier point the runtime chooses.
    /// </summary>
    public static class UnitTypeId
    {
        /// <summary>
        /// Every field below is assigned exactly once, when the type initializes, from a single
        /// DisplayUnitType member. Get(DisplayUnitType) and Get(string) return these same
        /// instances, so code holding WattsPerSquareMeterKelvin and code that looked it up by
        /// DUT_WATTS_PER_SQUARE_METER_KELVIN end up with the same object. The fields are readonly,
        /// so the reference cannot be swapped after initialization. Their textual order carries no
        /// meaning for the lookups, because InitCollections finds them by reflection, not by
        /// position.
        /// </summary>
        public static readonly ForgeTypeId WattsPerSquareMeterKelvin
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_WATTS_PER_SQUARE_METER_KELVIN);
        public static readonly ForgeTypeId WattsPerSquareMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_WATTS_PER_SQUARE_METER);
        public static readonly ForgeTypeId WattsPerSquareFoot
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_WATTS_PER_SQUARE_FOOT);
        public static readonly ForgeTypeId WattsPerMeterKelvin
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_WATTS_PER_METER_KELVIN);
        public static readonly ForgeTypeId WattsPerCubicMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_WATTS_PER_CUBIC_METER);
        public static readonly ForgeTypeId WattsPerCubicFoot
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_WATTS_PER_CUBIC_FOOT);
        public static readonly ForgeTypeId Watts
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_WATTS);
        public static readonly ForgeTypeId Volts
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_VOLTS);
        public static readonly ForgeTypeId VoltAmperes
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_VOLT_AMPERES);
        /// <summary>
        /// The UsTonnes pair keeps mass and force apart through two separate enum members. A lookup
        /// by DUT_USTONNES_MASS returns this field, while DUT_USTONNES_FORCE returns UsTonnesForce.
        /// </summary>
        public static readonly ForgeTypeId UsTonnesMass
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_USTONNES_MASS);
        public static readonly ForgeTypeId UsTonnesForce
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_USTONNES_FORCE);
        public static readonly ForgeTypeId UsGallonsPerMinute
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_GALLONS_US_PER_MINUTE);
        public static readonly ForgeTypeId UsGallonsPerHour
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_GALLONS_US_PER_HOUR);
        public static readonly ForgeTypeId UsGallons
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_GALLONS_US);
        public static readonly ForgeTypeId TonsOfRefrigeration
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_TON_OF_REFRIGERATION);
        public static readonly ForgeTypeId TonnesForcePerSquareMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_TONNES_FORCE_PER_SQUARE_METER);
        public static readonly ForgeTypeId TonnesForcePerMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_TONNES_FORCE_PER_METER);
        public static readonly ForgeTypeId TonnesForce
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_TONNES_FORCE);
        /// <summary>
        /// The field name drops the word "mass" that the enum member carries.
        /// Get(DisplayUnitType.DUT_TONNES_MASS) therefore returns Tonnes, and TonnesForce is the
        /// entry for the force member.
        /// </summary>
        public static readonly ForgeTypeId Tonnes
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_TONNES_MASS);
        public static readonly ForgeTypeId TonneForceMetersPerMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_TONNE_FORCE_METERS_PER_METER);
        public static readonly ForgeTypeId TonneForceMeters
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_TONNE_FORCE_METERS);
        public static readonly ForgeTypeId Therms
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_THERMS);
        public static readonly ForgeTypeId SquareMillimetersPerMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_MILLIMETERS_PER_METER);
        public static readonly ForgeTypeId SquareMillimeters
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_MILLIMETERS);
        public static readonly ForgeTypeId SquareMetersPerMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_METERS_PER_METER);
        public static readonly ForgeTypeId SquareMetersPerKilowatt
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_METERS_PER_KILOWATTS);
        public static readonly ForgeTypeId SquareMetersPerKilonewton
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_METERS_PER_KILONEWTON);
        public static readonly ForgeTypeId SquareMeters
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_METERS);
        public static readonly ForgeTypeId SquareMeterKelvinsPerWatt
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_METER_KELVIN_PER_WATT);
        public static readonly ForgeTypeId SquareInchesPerFoot
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_INCHES_PER_FOOT);
        public static readonly ForgeTypeId SquareInches
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_INCHES);
        public static readonly ForgeTypeId SquareFeetPerTonOfRefrigeration
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_FEET_PER_TON_OF_REFRIGERATION);
        public static readonly ForgeTypeId SquareFeetPerKip
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_FEET_PER_KIP);
        public static readonly ForgeTypeId SquareFeetPerFoot
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_FEET_PER_FOOT);
        public static readonly ForgeTypeId SquareFeetPer1000BritishThermalUnitsPerHour
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_FEET_PER_THOUSAND_BRITISH_THERMAL_UNITS_PER_HOUR);
        public static readonly ForgeTypeId SquareFeet
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_FEET);
        public static readonly ForgeTypeId SquareCentimetersPerMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_CENTIMETERS_PER_METER);
        public static readonly ForgeTypeId SquareCentimeters
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_CENTIMETERS);
        public static readonly ForgeTypeId Seconds
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_SECONDS);
        /// <summary>
        /// The five RiseDividedBy fields use enum members whose names differ from the field names.
        /// For example, RiseDividedBy1Foot comes from DUT_RISE_OVER_FOOT and
        /// RiseDividedBy1000Millimeters comes from DUT_RISE_OVER_MMS. A text search for one name
        /// will not find the other, so trace the mapping through these initializers.
        /// </summary>
        public static readonly ForgeTypeId RiseDividedBy1Foot
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_RISE_OVER_FOOT);
        public static readonly ForgeTypeId RiseDividedBy12Inches
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_RISE_OVER_INCHES);
        public static readonly ForgeTypeId RiseDividedBy120Inches
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_RISE_OVER_120_INCHES);
        public static readonly ForgeTypeId RiseDividedBy10Feet
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_RISE_OVER_10_FEET);
        public static readonly ForgeTypeId RiseDividedBy1000Millimeters
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_RISE_OVER_MMS);
        /// <summary>
        /// RatioTo12, RatioTo10 and OneToRatio come from DUT_RATIO_12, DUT_RATIO_10 and DUT_1_RATIO
        /// respectively. Each is a separate enum member, so each needs its own field to be
        /// reachable through Get.
        /// </summary>
        public static readonly ForgeTypeId RatioTo12
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_RATIO_12);
        public static readonly ForgeTypeId RatioTo10
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_RATIO_10);
        /// <summary>
        /// Interval fields such as RankineInterval, KelvinInterval, FahrenheitInterval and
        /// CelsiusInterval come from the _DIFFERENCE enum members. The plain Rankine, Kelvin,
        /// Fahrenheit and Celsius fields use the non-difference members, so the two sets never
        /// collide as dictionary keys.
        /// </summary>
        public static readonly ForgeTypeId RankineInterval
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_RANKINE_DIFFERENCE);
        public static readonly ForgeTypeId Rankine
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_RANKINE);
        public static readonly ForgeTypeId RadiansPerSecond
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_RADIANS_PER_SECOND);
        public static readonly ForgeTypeId Radians
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_RADIANS);
        public static readonly ForgeTypeId PoundsMassPerSquareFoot
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_POUNDS_MASS_PER_SQUARE_FOOT);
        public static readonly ForgeTypeId PoundsMassPerFootSecond
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_POUNDS_MASS_PER_FOOT_SECOND);
        public static readonly ForgeTypeId PoundsMassPerFootHour
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_POUNDS_MASS_PER_FOOT_HOUR);
        public static readonly ForgeTypeId PoundsMassPerFoot
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_POUNDS_MASS_PER_FOOT);
        public static readonly ForgeTypeId PoundsMassPerCubicInch
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_POUNDS_MASS_PER_CUBIC_INCH);
        public static readonly ForgeTypeId PoundsMassPerCubicFoot
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_POUNDS_MASS_PER_CUBIC_FOOT);
        public static readonly ForgeTypeId PoundsMass
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_POUNDS_MASS);
        public static readonly ForgeTypeId PoundsForcePerSquareInch
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_POUNDS_FORCE_PER_SQUARE_INCH);
        public static readonly ForgeTypeId PoundsForcePerSquareFoot
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_POUNDS_FORCE_PER_SQUARE_FOOT);
        public static readonly ForgeTypeId PoundsForcePerFoot
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_POUNDS_FORCE_PER_FOOT);
        public static readonly ForgeTypeId PoundsForcePerCubicFoot
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_POUNDS_FORCE_PER_CUBIC_FOOT);
        public static readonly ForgeTypeId PoundsForce
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_POUNDS_FORCE);
        public static readonly ForgeTypeId PoundForceFeetPerFoot
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_POUND_FORCE_FEET_PER_FOOT);
        public static readonly ForgeTypeId PoundForceFeet
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_POUND_FORCE_FEET);
        /// <summary>
        /// Percentage and PerMille come from two distinct enum members. Each therefore gets its own
        /// key in allLegacyIds and is returned separately by Get.
        /// </summary>
        public static readonly ForgeTypeId Percentage
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_PERCENTAGE);
        public static readonly ForgeTypeId PerMille
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_PER_MILLE);
        public static readonly ForgeTypeId PascalsPerMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_PASCALS_PER_METER);
        public static readonly ForgeTypeId Pascals
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_PASCALS);
        public static readonly ForgeTypeId PascalSeconds
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_PASCAL_SECONDS);
        public static readonly ForgeTypeId OneToRatio
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_1_RATIO);
        public static readonly ForgeTypeId OhmMeters
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_OHM_METERS);
        public static readonly ForgeTypeId NewtonsPerSquareMillimeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_NEWTONS_PER_SQUARE_MILLIMETER);
        public static readonly ForgeTypeId NewtonsPerSquareMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_NEWTONS_PER_SQUARE_METER);
        public static readonly ForgeTypeId NewtonsPerMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_NEWTONS_PER_METER);
        public static readonly ForgeTypeId Newtons
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_NEWTONS);
        public static readonly ForgeTypeId NewtonMetersPerMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_NEWTON_METERS_PER_METER);
        public static readonly ForgeTypeId NewtonMeters
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_NEWTON_METERS);
        public static readonly ForgeTypeId NanogramsPerPascalSecondSquareMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_NANOGRAMS_PER_PASCAL_SECOND_SQUARE_METER);
        public static readonly ForgeTypeId Minutes
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_MINUTES);
        public static readonly ForgeTypeId Millivolts
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_MILLIVOLTS);
        /// <summary>
        /// The enum member this field uses is spelled DUT_MILISECONDS, with one L. A lookup with
        /// that member returns Milliseconds.
        /// </summary>
        public static readonly ForgeTypeId Milliseconds
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_MILISECONDS);
        public static readonly ForgeTypeId MillimetersToTheSixthPower
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_MILLIMETERS_TO_THE_SIXTH_POWER);
        public static readonly ForgeTypeId MillimetersToTheFourthPower
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_MILLIMETERS_TO_THE_FOURTH_POWER);
        public static readonly ForgeTypeId MillimetersOfMercury
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_MILLIMETERS_OF_MERCURY);
        public static readonly ForgeTypeId Millimeters
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_MILLIMETERS);
        public static readonly ForgeTypeId Milliamperes
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_MILLIAMPERES);
        public static readonly ForgeTypeId MilesPerSecondSquared
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_MILES_PER_SECOND_SQUARED);
        public static readonly ForgeTypeId MilesPerHour
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_MILES_PER_HOUR);
        public static readonly ForgeTypeId MicrometersPerMeterDegreeCelsius
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_MICROMETERS_PER_METER_CELSIUS);
        public static readonly ForgeTypeId MicroinchesPerInchDegreeFahrenheit
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_MICROINCHES_PER_INCH_FAHRENHEIT);
        public static readonly ForgeTypeId MetersToTheSixthPower
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_METERS_TO_THE_SIXTH_POWER);
        public static readonly ForgeTypeId MetersToTheFourthPower
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_METERS_TO_THE_FOURTH_POWER);
        public static readonly ForgeTypeId MetersPerSecondSquared
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_METERS_PER_SECOND_SQUARED);
        public static readonly ForgeTypeId MetersPerSecond
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_METERS_PER_SECOND);
        public static readonly ForgeTypeId MetersPerKilonewton
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_METERS_PER_KILONEWTON);
        public static readonly ForgeTypeId Meters
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_METERS);
        public static readonly ForgeTypeId Megapascals
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_MEGAPASCALS);
        public static readonly ForgeTypeId MeganewtonsPerSquareMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_MEGANEWTONS_PER_SQUARE_METER);
        public static readonly ForgeTypeId MeganewtonsPerMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_MEGANEWTONS_PER_METER);
        public static readonly ForgeTypeId Meganewtons
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_MEGANEWTONS);
        public static readonly ForgeTypeId MeganewtonMetersPerMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_MEGANEWTON_METERS_PER_METER);
        public static readonly ForgeTypeId MeganewtonMeters
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_MEGANEWTON_METERS);
        public static readonly ForgeTypeId Lux
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_LUX);
        public static readonly ForgeTypeId LumensPerWatt
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_LUMENS_PER_WATT);
        public static readonly ForgeTypeId Lumens
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_LUMENS);
        public static readonly ForgeTypeId LitersPerSecondSquareMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_LITERS_PER_SECOND_SQUARE_METER);
        public static readonly ForgeTypeId LitersPerSecondKilowatt
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_LITERS_PER_SECOND_KILOWATTS);
        public static readonly ForgeTypeId LitersPerSecondCubicMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_LITERS_PER_SECOND_CUBIC_METER);
        public static readonly ForgeTypeId LitersPerSecond
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_LITERS_PER_SECOND);
        public static readonly ForgeTypeId LitersPerMinute
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_LITERS_PER_MINUTE);
        public static readonly ForgeTypeId Liters
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_LITERS);
        public static readonly ForgeTypeId KipsPerSquareInch
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KIPS_PER_SQUARE_INCH);
        public static readonly ForgeTypeId KipsPerSquareFoot
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KIPS_PER_SQUARE_FOOT);
        public static readonly ForgeTypeId KipsPerInch
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KIPS_PER_INCH);
        public static readonly ForgeTypeId KipsPerFoot
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KIPS_PER_FOOT);
        public static readonly ForgeTypeId KipsPerCubicInch
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KIPS_PER_CUBIC_INCH);
        public static readonly ForgeTypeId KipsPerCubicFoot
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KIPS_PER_CUBIC_FOOT);
        public static readonly ForgeTypeId Kips
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KIPS);
        public static readonly ForgeTypeId KipFeetPerFoot
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KIP_FEET_PER_FOOT);
        public static readonly ForgeTypeId KipFeetPerDegreePerFoot
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KIP_FEET_PER_DEGREE_PER_FOOT);
        public static readonly ForgeTypeId KipFeetPerDegree
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KIP_FEET_PER_DEGREE);
        public static readonly ForgeTypeId KipFeet
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KIP_FEET);
        public static readonly ForgeTypeId Kilowatts
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILOWATTS);
        public static readonly ForgeTypeId KilowattHours
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILOWATT_HOURS);
        public static readonly ForgeTypeId Kilovolts
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILOVOLTS);
        public static readonly ForgeTypeId KilovoltAmperes
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILOVOLT_AMPERES);
        public static readonly ForgeTypeId Kilopascals
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILOPASCALS);
        public static readonly ForgeTypeId KilonewtonsPerSquareMillimeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILONEWTONS_PER_SQUARE_MILLIMETER);
        public static readonly ForgeTypeId KilonewtonsPerSquareMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILONEWTONS_PER_SQUARE_METER);
        public static readonly ForgeTypeId KilonewtonsPerSquareCentimeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILONEWTONS_PER_SQUARE_CENTIMETER);
        public static readonly ForgeTypeId KilonewtonsPerMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILONEWTONS_PER_METER);
        public static readonly ForgeTypeId KilonewtonsPerCubicMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILONEWTONS_PER_CUBIC_METER);
        public static readonly ForgeTypeId Kilonewtons
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILONEWTONS);
        public static readonly ForgeTypeId KilonewtonMetersPerMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILONEWTON_METERS_PER_METER);
        public static readonly ForgeTypeId KilonewtonMetersPerDegreePerMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILONEWTON_METERS_PER_DEGREE_PER_METER);
        public static readonly ForgeTypeId KilonewtonMetersPerDegree
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILONEWTON_METERS_PER_DEGREE);
        public static readonly ForgeTypeId KilonewtonMeters
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILONEWTON_METERS);
        public static readonly ForgeTypeId KilometersPerSecondSquared
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILOMETERS_PER_SECOND_SQUARED);
        public static readonly ForgeTypeId KilometersPerHour
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILOMETERS_PER_HOUR);
        public static readonly ForgeTypeId KilojoulesPerKelvin
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILOJOULES_PER_KELVIN);
        public static readonly ForgeTypeId Kilojoules
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILOJOULES);
        /// <summary>
        /// The kilogram-per fields map to DUT_KILOGRAMS_MASS_* members, except
        /// KilogramsPerCubicMeter, which maps to DUT_KILOGRAMS_PER_CUBIC_METER. The force variants
        /// further down use the DUT_KILOGRAMS_FORCE_* members.
        /// </summary>
        public static readonly ForgeTypeId KilogramsPerSquareMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILOGRAMS_MASS_PER_SQUARE_METER);
        public static readonly ForgeTypeId KilogramsPerMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILOGRAMS_MASS_PER_METER);
        public static readonly ForgeTypeId KilogramsPerCubicMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILOGRAMS_PER_CUBIC_METER);
        public static readonly ForgeTypeId KilogramsForcePerSquareMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILOGRAMS_FORCE_PER_SQUARE_METER);
        public static readonly ForgeTypeId KilogramsForcePerMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILOGRAMS_FORCE_PER_METER);
        public static readonly ForgeTypeId KilogramsForce
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILOGRAMS_FORCE);
        /// <summary>
        /// Kilograms comes from DUT_KILOGRAMS_MASS, just as Tonnes comes from DUT_TONNES_MASS.
        /// Get(DisplayUnitType.DUT_KILOGRAMS_MASS) returns this field.
        /// </summary>
        public static readonly ForgeTypeId Kilograms
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILOGRAMS_MASS);
        public static readonly ForgeTypeId KilogramForceMetersPerMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILOGRAM_FORCE_METERS_PER_METER);
        public static readonly ForgeTypeId KilogramForceMeters
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILOGRAM_FORCE_METERS);
        public static readonly ForgeTypeId KilocaloriesPerSecond
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILOCALORIES_PER_SECOND);
        public static readonly ForgeTypeId Kilocalories
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILOCALORIES);
        public static readonly ForgeTypeId Kiloamperes
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KILOAMPERES);
        public static readonly ForgeTypeId KelvinInterval
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KELVIN_DIFFERENCE);
        public static readonly ForgeTypeId Kelvin
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_KELVIN);
        public static readonly ForgeTypeId JoulesPerKilogramDegreeCelsius
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_JOULES_PER_KILOGRAM_CELSIUS);
        public static readonly ForgeTypeId JoulesPerKelvin
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_JOULES_PER_KELVIN);
        public static readonly ForgeTypeId JoulesPerGramDegreeCelsius
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_JOULES_PER_GRAM_CELSIUS);
        public static readonly ForgeTypeId JoulesPerGram
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_JOULES_PER_GRAM);
        public static readonly ForgeTypeId Joules
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_JOULES);
        /// <summary>
        /// The Inverse fields use the DUT_INV_ abbreviation in the enum, so searching for "Inverse"
        /// among enum names finds nothing.
        /// </summary>
        public static readonly ForgeTypeId InverseKips
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_INV_KIPS);
        public static readonly ForgeTypeId InverseKilonewtons
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_INV_KILONEWTONS);
        public static readonly ForgeTypeId InverseDegreesFahrenheit
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_INV_DEGREES_FAHRENHEIT);
        public static readonly ForgeTypeId InverseDegreesCelsius
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_INV_DEGREES_CELSIUS);
        public static readonly ForgeTypeId InchesToTheSixthPower
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_INCHES_TO_THE_SIXTH_POWER);
        public static readonly ForgeTypeId InchesToTheFourthPower
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_INCHES_TO_THE_FOURTH_POWER);
        public static readonly ForgeTypeId InchesPerSecondSquared
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_INCHES_PER_SECOND_SQUARED);
        /// <summary>
        /// The water and mercury pressure fields name a reference temperature that the enum members
        /// do not carry. InchesOfWater60DegreesFahrenheit comes from plain DUT_INCHES_OF_WATER, and
        /// the per-100-feet variant comes from DUT_INCHES_OF_WATER_PER_100FT.
        /// </summary>
        public static readonly ForgeTypeId InchesOfWater60DegreesFahrenheitPer100Feet
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_INCHES_OF_WATER_PER_100FT);
        public static readonly ForgeTypeId InchesOfWater60DegreesFahrenheit
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_INCHES_OF_WATER);
        public static readonly ForgeTypeId InchesOfMercury32DegreesFahrenheit
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_INCHES_OF_MERCURY);
        /// <summary>
        /// Inches is the decimal-inch unit, created from DUT_DECIMAL_INCHES. FractionalInches near
        /// the end of the list is a different field with a different enum member.
        /// Get(DisplayUnitType.DUT_DECIMAL_INCHES) returns Inches.
        /// </summary>
        public static readonly ForgeTypeId Inches
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_DECIMAL_INCHES);
        public static readonly ForgeTypeId Hours
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_HOURS);
        public static readonly ForgeTypeId HourSquareFootDegreesFahrenheitPerBritishThermalUnit
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_HOUR_SQUARE_FOOT_FAHRENHEIT_PER_BRITISH_THERMAL_UNIT);
        public static readonly ForgeTypeId Horsepower
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_HORSEPOWER);
        public static readonly ForgeTypeId Hertz
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_HERTZ);
        public static readonly ForgeTypeId Hectares
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_HECTARES);
        public static readonly ForgeTypeId GrainsPerHourSquareFootInchMercury
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_GRAINS_PER_HOUR_SQUARE_FOOT_INCH_MERCURY);
        /// <summary>
        /// Gradians comes from DUT_GRADS. This is another case where the field name and the enum
        /// member name differ.
        /// </summary>
        public static readonly ForgeTypeId Gradians
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_GRADS);
        public static readonly ForgeTypeId General
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_GENERAL);
        public static readonly ForgeTypeId Footlamberts
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_FOOTLAMBERTS);
        public static readonly ForgeTypeId Footcandles
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_FOOTCANDLES);
        public static readonly ForgeTypeId Fixed
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_FIXED);
        public static readonly ForgeTypeId FeetToTheSixthPower
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_FEET_TO_THE_SIXTH_POWER);
        public static readonly ForgeTypeId FeetToTheFourthPower
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_FEET_TO_THE_FOURTH_POWER);
        public static readonly ForgeTypeId FeetPerSecondSquared
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_FEET_PER_SECOND_SQUARED);
        public static readonly ForgeTypeId FeetPerSecond
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_FEET_PER_SECOND);
        public static readonly ForgeTypeId FeetPerMinute
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_FEET_PER_MINUTE);
        public static readonly ForgeTypeId FeetPerKip
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_FEET_PER_KIP);
        /// <summary>
        /// The feet-of-water fields name a reference temperature that their enum members,
        /// DUT_FEET_OF_WATER_PER_100FT and DUT_FEET_OF_WATER, do not carry.
        /// </summary>
        public static readonly ForgeTypeId FeetOfWater39_2DegreesFahrenheitPer100Feet
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_FEET_OF_WATER_PER_100FT);
        public static readonly ForgeTypeId FeetOfWater39_2DegreesFahrenheit
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_FEET_OF_WATER);
        /// <summary>
        /// Feet comes from DUT_DECIMAL_FEET, not from a member named plainly for feet.
        /// FeetFractionalInches is the separate feet-and-fractional-inches entry.
        /// </summary>
        public static readonly ForgeTypeId Feet
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_DECIMAL_FEET);
        public static readonly ForgeTypeId FahrenheitInterval
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_FAHRENHEIT_DIFFERENCE);
        public static readonly ForgeTypeId Fahrenheit
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_FAHRENHEIT);
        /// <summary>
        /// The Dekanewton fields are spelled with a K, while their enum members use DUT_DECANEWTONS
        /// and DUT_DECANEWTON_METERS with a C.
        /// </summary>
        public static readonly ForgeTypeId DekanewtonsPerSquareMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_DECANEWTONS_PER_SQUARE_METER);
        public static readonly ForgeTypeId DekanewtonsPerMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_DECANEWTONS_PER_METER);
        public static readonly ForgeTypeId Dekanewtons
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_DECANEWTONS);
        public static readonly ForgeTypeId DekanewtonMetersPerMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_DECANEWTON_METERS_PER_METER);
        public static readonly ForgeTypeId DekanewtonMeters
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_DECANEWTON_METERS);
        /// <summary>
        /// Degrees comes from DUT_DECIMAL_DEGREES. It is distinct from SlopeDegrees and
        /// DegreesMinutes below, which use their own enum members and so occupy their own
        /// dictionary keys.
        /// </summary>
        public static readonly ForgeTypeId Degrees
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_DECIMAL_DEGREES);
        public static readonly ForgeTypeId Decimeters
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_DECIMETERS);
        public static readonly ForgeTypeId CyclesPerSecond
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CYCLES_PER_SECOND);
        public static readonly ForgeTypeId Currency
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CURRENCY);
        public static readonly ForgeTypeId CubicYards
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_YARDS);
        public static readonly ForgeTypeId CubicMillimeters
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_MILLIMETERS);
        public static readonly ForgeTypeId CubicMetersPerSecond
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_METERS_PER_SECOND);
        public static readonly ForgeTypeId CubicMetersPerKilonewton
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_METERS_PER_KILONEWTON);
        public static readonly ForgeTypeId CubicMetersPerHour
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_METERS_PER_HOUR);
        public static readonly ForgeTypeId CubicMeters
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_METERS);
        public static readonly ForgeTypeId CubicInches
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_INCHES);
        public static readonly ForgeTypeId CubicFeetPerMinuteTonOfRefrigeration
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_FEET_PER_MINUTE_TON_OF_REFRIGERATION);
        public static readonly ForgeTypeId CubicFeetPerMinuteSquareFoot
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_FEET_PER_MINUTE_SQUARE_FOOT);
        public static readonly ForgeTypeId CubicFeetPerMinuteCubicFoot
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_FEET_PER_MINUTE_CUBIC_FOOT);
        public static readonly ForgeTypeId CubicFeetPerMinute
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_FEET_PER_MINUTE);
        public static readonly ForgeTypeId CubicFeetPerKip
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_FEET_PER_KIP);
        public static readonly ForgeTypeId CubicFeet
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_FEET);
        public static readonly ForgeTypeId CubicCentimeters
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_CENTIMETERS);
        public static readonly ForgeTypeId Centipoises
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CENTIPOISES);
        public static readonly ForgeTypeId CentimetersToTheSixthPower
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CENTIMETERS_TO_THE_SIXTH_POWER);
        public static readonly ForgeTypeId CentimetersToTheFourthPower
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CENTIMETERS_TO_THE_FOURTH_POWER);
        public static readonly ForgeTypeId CentimetersPerMinute
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CENTIMETERS_PER_MINUTE);
        public static readonly ForgeTypeId Centimeters
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CENTIMETERS);
        public static readonly ForgeTypeId CelsiusInterval
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CELSIUS_DIFFERENCE);
        public static readonly ForgeTypeId Celsius
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CELSIUS);
        public static readonly ForgeTypeId CandelasPerSquareMeter
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CANDELAS_PER_SQUARE_METER);
        public static readonly ForgeTypeId Candelas
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CANDELAS);
        public static readonly ForgeTypeId CaloriesPerSecond
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CALORIES_PER_SECOND);
        public static readonly ForgeTypeId Calories
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_CALORIES);
        public static readonly ForgeTypeId BritishThermalUnitsPerSecond
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_BRITISH_THERMAL_UNITS_PER_SECOND);
        public static readonly ForgeTypeId BritishThermalUnitsPerPoundDegreeFahrenheit
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_BRITISH_THERMAL_UNITS_PER_POUND_FAHRENHEIT);
        public static readonly ForgeTypeId BritishThermalUnitsPerPound
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_BRITISH_THERMAL_UNITS_PER_POUND);
        public static readonly ForgeTypeId BritishThermalUnitsPerHourSquareFootDegreeFahrenheit
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_BRITISH_THERMAL_UNITS_PER_HOUR_SQUARE_FOOT_FAHRENHEIT);
        public static readonly ForgeTypeId BritishThermalUnitsPerHourSquareFoot
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_BRITISH_THERMAL_UNITS_PER_HOUR_SQUARE_FOOT);
        public static readonly ForgeTypeId BritishThermalUnitsPerHourFootDegreeFahrenheit
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_BRITISH_THERMAL_UNITS_PER_HOUR_FOOT_FAHRENHEIT);
        public static readonly ForgeTypeId BritishThermalUnitsPerHourCubicFoot
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_BRITISH_THERMAL_UNITS_PER_HOUR_CUBIC_FOOT);
        public static readonly ForgeTypeId BritishThermalUnitsPerHour
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_BRITISH_THERMAL_UNITS_PER_HOUR);
        public static readonly ForgeTypeId BritishThermalUnitsPerDegreeFahrenheit
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_BRITISH_THERMAL_UNIT_PER_FAHRENHEIT);
        public static readonly ForgeTypeId BritishThermalUnits
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_BRITISH_THERMAL_UNITS);
        public static readonly ForgeTypeId Bars
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_BARS);
        public static readonly ForgeTypeId Atmospheres
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_ATMOSPHERES);
        public static readonly ForgeTypeId Amperes
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_AMPERES);
        public static readonly ForgeTypeId Acres
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_ACRES);
        /// <summary>
        /// These last fields sit outside the reverse-alphabetical order of the list above.
        /// Reflection registers them all the same, so a new field may be placed anywhere. What it
        /// must not do is reuse a DisplayUnitType or TypeId that another field already has, because
        /// the Dictionary.Add calls in InitCollections throw on a repeated key.
        /// </summary>
        public static readonly ForgeTypeId SlopeDegrees
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_SLOPE_DEGREES);
        public static readonly ForgeTypeId MetersCentimeters
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_METERS_CENTIMETERS);
        public static readonly ForgeTypeId FractionalInches
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_FRACTIONAL_INCHES);
        /// <summary>
        /// FeetFractionalInches comes from DUT_FEET_FRACTIONAL_INCHES. It is a separate key from
        /// both Feet (DUT_DECIMAL_FEET) and FractionalInches (DUT_FRACTIONAL_INCHES).
        /// </summary>
        public static readonly ForgeTypeId FeetFractionalInches
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES);
        public static readonly ForgeTypeId DegreesMinutes
  = new ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType.DUT_DEGREES_AND_MINUTES);

        /// <summary>
        /// Holds every registered field value. IsValid tests membership here, and All hands the set
        /// out. Membership relies on whatever equality ForgeTypeId defines, because HashSet uses
        /// its Equals and GetHashCode.
        /// </summary>
        private static HashSet<ForgeTypeId> allIds;
        /// <summary>
        /// Maps each legacy enum member to the field built from it, for Get(DisplayUnitType). A
        /// member that no field uses has no entry here.
        /// </summary>
        private static Dictionary<Autodesk.Revit.DB.DisplayUnitType, ForgeTypeId> allLegacyIds;
        /// <summary>
        /// Maps each field's TypeId string to the field, for Get(string). Keys are compared with
        /// the default ordinal, case-sensitive string comparer, so a string that differs only in
        /// case finds nothing.
        /// </summary>
        private static Dictionary<string, ForgeTypeId> allTypeIds;

        /// <summary>
        /// Static field initializers run in textual order before this body, so every public field
        /// already holds its ForgeTypeId when InitCollections reads it by reflection. If
        /// InitCollections throws, for example on a duplicate key, the first access to the type
        /// fails with a TypeInitializationException, and later accesses fail the same way.
        /// </summary>
        static UnitTypeId()
        {
            // This call is what fills the three lookup collections. Without it, All would return
            // null and IsValid and both Get overloads would throw a NullReferenceException,
            // because the collections are only assigned inside InitCollections.
            InitCollections();
        }

        /// <summary>
        /// Returns the set that IsValid itself checks, exposed through the ISet interface. Its
        /// count equals the number of distinct non-null public static ForgeTypeId field values.
        /// </summary>
        public static ISet<ForgeTypeId> All
        {
            get { return allIds; }
        }
        /// <summary>
        /// Answers whether an id is one of the catalogue's registered values. It is a set
        /// membership test, so it runs in constant time on average.
        /// </summary>
        public static bool IsValid(ForgeTypeId id)
        {
            // A null id is rejected with a plain ArgumentException rather than a false result. A
            // caller that may hold null must test for it before calling this method.
            if (id == null)
            {
                throw new System.ArgumentException("id is null");
            }
            // The result is true for any field instance. It is also true for another ForgeTypeId
            // that ForgeTypeId's own equality treats as equal to one of the fields.
            return allIds.Contains(id);
        }
        /// <summary>
        /// Maps a legacy DisplayUnitType to its catalogue field. For example, DUT_DECIMAL_FEET
        /// returns Feet, and DUT_METERS returns Meters. An enum member that no field was built from
        /// yields null, not an exception, so callers must check the result.
        /// </summary>
        public static ForgeTypeId Get(Autodesk.Revit.DB.DisplayUnitType legacyId)
        {
            ForgeTypeId id = null;
            // TryGetValue returns false for an enum member that has no field, including any cast
            // integer that is not a defined member. The null result then comes from that false
            // branch.
            if (!allLegacyIds.TryGetValue(legacyId, out id))
            {
                id = null;
            }
            return id;
        }
        /// <summary>
        /// Maps a TypeId string back to the catalogue field whose TypeId property holds exactly
        /// that string. An unknown string returns null. A null argument is different:
        /// Dictionary.TryGetValue throws ArgumentNullException for a null key, so that case never
        /// reaches the null result.
        /// </summary>
        public static ForgeTypeId Get(string typeId)
        {
            ForgeTypeId id = null;
            if (!allTypeIds.TryGetValue(typeId, out id))
            {
                id = null;
            }
            return id;
        }

        /// <summary>
        /// Builds all three collections in a single pass over the class's own declared fields. Each
        /// qualifying field value goes into the set and into both dictionaries, so the three
        /// collections always hold the same values. Any field skipped by the filters below is
        /// invisible to All, IsValid and both Get overloads.
        /// </summary>
        private static void InitCollections()
        {
            // New collections are created here, and they are assigned to the static fields before
            // the loop runs. If an Add throws partway through, the fields keep the partially
            // filled collections, but type initialization fails anyway, so nothing can read them.
            allIds = new HashSet<ForgeTypeId>();
            allLegacyIds = new Dictionary<Autodesk.Revit.DB.DisplayUnitType, ForgeTypeId>();
            allTypeIds = new Dictionary<string, ForgeTypeId>();

            // DeclaredFields lists only fields declared on this class itself, public and private
            // alike. This includes the three collection fields, which the filters below exclude.
            TypeInfo info = typeof(UnitTypeId).GetTypeInfo();
            foreach (FieldInfo fi in info.DeclaredFields)
            {
                if (fi == null)
                    continue;

                // Only public static fields count. A private or internal static ForgeTypeId field
                // would compile fine but would never be registered, so Get would not find it and
                // IsValid would return false for it.
                if (!fi.IsPublic || !fi.IsStatic)
                    continue;

                // The field type must match ForgeTypeId exactly. A field declared as object or as
                // a subtype is skipped even if it holds a ForgeTypeId. This check also removes the
                // HashSet and Dictionary fields.
                if (fi.FieldType != typeof(ForgeTypeId))
                    continue;

                // Passing null as the target reads a static field. The value is already set,
                // because field initializers finish before the static constructor body calls this
                // method.
                ForgeTypeId id = (ForgeTypeId)fi.GetValue(null);
                // A public static ForgeTypeId field left null is skipped rather than added. Adding
                // it would put a null into the set and make id.DisplayUnitType throw.
                if (id == null)
                    continue;

                // HashSet.Add ignores a value that is already present without throwing. The two
                // dictionary Adds that follow, however, do throw on a repeated key.
                allIds.Add(id);
                // Dictionary.Add throws ArgumentException when two fields share the same
                // DisplayUnitType. For example, a second field built from DUT_METERS would stop
                // initialization here, which guarantees each enum member maps to one field.
                allLegacyIds.Add(id.DisplayUnitType, id);
                // TypeId is read from ForgeTypeId. A repeated TypeId throws ArgumentException
                // here, and a null TypeId throws ArgumentNullException, because Dictionary does
                // not accept null keys.
                allTypeIds.Add(id.TypeId, id);
            }
        }
    }
}
