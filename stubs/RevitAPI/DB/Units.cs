// Stand-in for the host's (Autodesk Revit) legacy units API: conversion between display units and
// the internal units (feet, kilograms, seconds, kelvin, radians), format options and formatting.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static partial class UnitUtils
    {
        // Per display unit: its kind of quantity and the internal value of one display unit (plus an
        // offset for temperatures). Units missing here are not convertible by the stand-in.
        private const double Ft = 0.3048;
        private static readonly Dictionary<DisplayUnitType, (string kind, double factor, double offset)> table =
            new Dictionary<DisplayUnitType, (string, double, double)>
            {
                { DisplayUnitType.DUT_DECIMAL_FEET, ("length", 1, 0) },
                { DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES, ("length", 1, 0) },
                { DisplayUnitType.DUT_DECIMAL_INCHES, ("length", 1 / 12.0, 0) },
                { DisplayUnitType.DUT_FRACTIONAL_INCHES, ("length", 1 / 12.0, 0) },
                { DisplayUnitType.DUT_METERS, ("length", 1 / Ft, 0) },
                { DisplayUnitType.DUT_METERS_CENTIMETERS, ("length", 1 / Ft, 0) },
                { DisplayUnitType.DUT_DECIMETERS, ("length", 0.1 / Ft, 0) },
                { DisplayUnitType.DUT_CENTIMETERS, ("length", 0.01 / Ft, 0) },
                { DisplayUnitType.DUT_MILLIMETERS, ("length", 0.001 / Ft, 0) },
                { DisplayUnitType.DUT_SQUARE_FEET, ("area", 1, 0) },
                { DisplayUnitType.DUT_SQUARE_METERS, ("area", 1 / (Ft * Ft), 0) },
                { DisplayUnitType.DUT_SQUARE_MILLIMETERS, ("area", 1e-6 / (Ft * Ft), 0) },
                { DisplayUnitType.DUT_CUBIC_FEET, ("volume", 1, 0) },
                { DisplayUnitType.DUT_CUBIC_METERS, ("volume", 1 / (Ft * Ft * Ft), 0) },
                { DisplayUnitType.DUT_LITERS, ("volume", 0.001 / (Ft * Ft * Ft), 0) },
                { DisplayUnitType.DUT_RADIANS, ("angle", 1, 0) },
                { DisplayUnitType.DUT_DECIMAL_DEGREES, ("angle", Math.PI / 180, 0) },
                { DisplayUnitType.DUT_DEGREES_AND_MINUTES, ("angle", Math.PI / 180, 0) },
                { DisplayUnitType.DUT_CUBIC_FEET_PER_MINUTE, ("flow", 1 / 60.0, 0) },
                { DisplayUnitType.DUT_CUBIC_METERS_PER_SECOND, ("flow", 1 / (Ft * Ft * Ft), 0) },
                { DisplayUnitType.DUT_CUBIC_METERS_PER_HOUR, ("flow", 1 / (3600 * Ft * Ft * Ft), 0) },
                { DisplayUnitType.DUT_LITERS_PER_SECOND, ("flow", 0.001 / (Ft * Ft * Ft), 0) },
                { DisplayUnitType.DUT_LITERS_PER_MINUTE, ("flow", 0.001 / (60 * Ft * Ft * Ft), 0) },
                { DisplayUnitType.DUT_GALLONS_US_PER_MINUTE, ("flow", 231 / (1728.0 * 60), 0) },
                { DisplayUnitType.DUT_GALLONS_US_PER_HOUR, ("flow", 231 / (1728.0 * 3600), 0) },
                { DisplayUnitType.DUT_PASCALS, ("pressure", Ft, 0) },
                { DisplayUnitType.DUT_KILOPASCALS, ("pressure", 1000 * Ft, 0) },
                { DisplayUnitType.DUT_MEGAPASCALS, ("pressure", 1e6 * Ft, 0) },
                { DisplayUnitType.DUT_BARS, ("pressure", 1e5 * Ft, 0) },
                { DisplayUnitType.DUT_KELVIN, ("temperature", 1, 0) },
                { DisplayUnitType.DUT_CELSIUS, ("temperature", 1, 273.15) },
                { DisplayUnitType.DUT_FAHRENHEIT, ("temperature", 5 / 9.0, 273.15 - 32 * 5 / 9.0) },
                { DisplayUnitType.DUT_KELVIN_DIFFERENCE, ("temperature difference", 1, 0) },
                { DisplayUnitType.DUT_CELSIUS_DIFFERENCE, ("temperature difference", 1, 0) },
                { DisplayUnitType.DUT_WATTS, ("power", 1 / (Ft * Ft), 0) },
                { DisplayUnitType.DUT_KILOWATTS, ("power", 1000 / (Ft * Ft), 0) },
                { DisplayUnitType.DUT_METERS_PER_SECOND, ("velocity", 1 / Ft, 0) },
                { DisplayUnitType.DUT_FEET_PER_SECOND, ("velocity", 1, 0) },
                { DisplayUnitType.DUT_FEET_PER_MINUTE, ("velocity", 1 / 60.0, 0) },
                { DisplayUnitType.DUT_KILOGRAMS_PER_CUBIC_METER, ("density", Ft * Ft * Ft, 0) },
                { DisplayUnitType.DUT_KILOGRAMS_MASS, ("mass", 1, 0) },
                { DisplayUnitType.DUT_GENERAL, ("number", 1, 0) },
                { DisplayUnitType.DUT_FIXED, ("number", 1, 0) },
                { DisplayUnitType.DUT_PERCENTAGE, ("number", 0.01, 0) },
            };

        private static readonly Dictionary<UnitType, string> kinds = new Dictionary<UnitType, string>
        {
            { UnitType.UT_Length, "length" }, { UnitType.UT_PipeSize, "length" }, { UnitType.UT_HVAC_DuctSize, "length" },
            { UnitType.UT_Piping_Roughness, "length" }, { UnitType.UT_HVAC_Roughness, "length" }, { UnitType.UT_Section_Dimension, "length" },
            { UnitType.UT_Area, "area" }, { UnitType.UT_HVAC_CrossSection, "area" }, { UnitType.UT_Volume, "volume" }, { UnitType.UT_Piping_Volume, "volume" },
            { UnitType.UT_Angle, "angle" }, { UnitType.UT_HVAC_Airflow, "flow" }, { UnitType.UT_Piping_Flow, "flow" },
            { UnitType.UT_HVAC_Pressure, "pressure" }, { UnitType.UT_Piping_Pressure, "pressure" },
            { UnitType.UT_HVAC_Temperature, "temperature" }, { UnitType.UT_Piping_Temperature, "temperature" },
            { UnitType.UT_HVAC_TemperatureDifference, "temperature difference" }, { UnitType.UT_Piping_TemperatureDifference, "temperature difference" },
            { UnitType.UT_HVAC_Power, "power" }, { UnitType.UT_Electrical_Power, "power" }, { UnitType.UT_HVAC_Cooling_Load, "power" }, { UnitType.UT_HVAC_Heating_Load, "power" },
            { UnitType.UT_HVAC_Velocity, "velocity" }, { UnitType.UT_Piping_Velocity, "velocity" }, { UnitType.UT_HVAC_Density, "density" },
            { UnitType.UT_Piping_Density, "density" }, { UnitType.UT_Mass, "mass" }, { UnitType.UT_Number, "number" },
        };

        private static (string kind, double factor, double offset) Of(DisplayUnitType unit)
        {
            if (!table.TryGetValue(unit, out var t))
            {
                throw new Exceptions.ArgumentException(unit + " is not a convertible display unit.");
            }
            return t;
        }

        internal static string KindOf(UnitType unitType) => kinds.TryGetValue(unitType, out var k) ? k : null;

        public static double ConvertToInternalUnits(double value, DisplayUnitType displayUnit)
        {
            var t = Of(displayUnit);
            return value * t.factor + t.offset;
        }

        public static double ConvertFromInternalUnits(double value, DisplayUnitType displayUnit)
        {
            var t = Of(displayUnit);
            return (value - t.offset) / t.factor;
        }

        public static double Convert(double value, DisplayUnitType currentDisplayUnit, DisplayUnitType desiredDisplayUnit)
        {
            if (Of(currentDisplayUnit).kind != Of(desiredDisplayUnit).kind)
            {
                throw new Exceptions.ArgumentException("The units measure different quantities.");
            }
            return ConvertFromInternalUnits(ConvertToInternalUnits(value, currentDisplayUnit), desiredDisplayUnit);
        }

        public static bool IsValidDisplayUnit(UnitType unitType, DisplayUnitType displayUnit)
        {
            return table.TryGetValue(displayUnit, out var t) && t.kind == KindOf(unitType);
        }

        public static string GetTypeCatalogString(UnitType unitType) => unitType.ToString().Substring(3).ToUpperInvariant();

        public static string GetTypeCatalogString(DisplayUnitType displayUnit) => displayUnit.ToString().Substring(4);
    }

    public partial class FormatOptions
    {
        public FormatOptions(DisplayUnitType displayUnits)
        {
            DisplayUnits = displayUnits;
        }

        public FormatOptions(FormatOptions other)
        {
            DisplayUnits = other.DisplayUnits;
            UnitSymbol = other.UnitSymbol;
            Accuracy = other.Accuracy;
        }

        public DisplayUnitType DisplayUnits { get; set; } = DisplayUnitType.DUT_UNDEFINED;

        public UnitSymbolType UnitSymbol { get; set; } = UnitSymbolType.UST_NONE;

        public double Accuracy { get; set; } = 0.01;
    }

    public partial class FormatValueOptions
    {
        public bool AppendUnitSymbol { get; set; }

        internal FormatOptions FormatOptions { get; private set; }
    }

    /// <summary>A document's units: the format options of each kind of quantity.</summary>
    public partial class Units
    {
        private readonly Dictionary<UnitType, FormatOptions> options = new Dictionary<UnitType, FormatOptions>();

        public Units(UnitSystem unitSystem)
        {
            UnitSystem = unitSystem;
        }

        public UnitSystem UnitSystem { get; }

        public FormatOptions GetFormatOptions(UnitType unitType)
        {
            if (!options.TryGetValue(unitType, out var fo))
            {
                fo = new FormatOptions(DefaultUnit(unitType));
            }
            return new FormatOptions(fo);
        }

        public void SetFormatOptions(UnitType unitType, FormatOptions options)
        {
            if (!IsModifiableUnitType(unitType))
            {
                throw new Exceptions.ArgumentException("The unit type is not modifiable.");
            }
            if (options.DisplayUnits != DisplayUnitType.DUT_UNDEFINED && !UnitUtils.IsValidDisplayUnit(unitType, options.DisplayUnits))
            {
                throw new Exceptions.ArgumentException("The display unit does not fit the unit type.");
            }
            this.options[unitType] = new FormatOptions(options);
        }

        public static bool IsModifiableUnitType(UnitType unitType) => unitType != UnitType.UT_Undefined;

        private DisplayUnitType DefaultUnit(UnitType unitType)
        {
            bool metric = UnitSystem == UnitSystem.Metric;
            switch (UnitUtils.KindOf(unitType))
            {
                case "length": return metric ? DisplayUnitType.DUT_MILLIMETERS : DisplayUnitType.DUT_DECIMAL_FEET;
                case "area": return metric ? DisplayUnitType.DUT_SQUARE_METERS : DisplayUnitType.DUT_SQUARE_FEET;
                case "volume": return metric ? DisplayUnitType.DUT_CUBIC_METERS : DisplayUnitType.DUT_CUBIC_FEET;
                case "angle": return DisplayUnitType.DUT_DECIMAL_DEGREES;
                case "flow": return metric ? DisplayUnitType.DUT_LITERS_PER_SECOND : DisplayUnitType.DUT_CUBIC_FEET_PER_MINUTE;
                case "pressure": return DisplayUnitType.DUT_PASCALS;
                case "temperature": return metric ? DisplayUnitType.DUT_CELSIUS : DisplayUnitType.DUT_FAHRENHEIT;
                case "temperature difference": return DisplayUnitType.DUT_CELSIUS_DIFFERENCE;
                case "power": return DisplayUnitType.DUT_WATTS;
                case "velocity": return metric ? DisplayUnitType.DUT_METERS_PER_SECOND : DisplayUnitType.DUT_FEET_PER_MINUTE;
                case "density": return DisplayUnitType.DUT_KILOGRAMS_PER_CUBIC_METER;
                case "mass": return DisplayUnitType.DUT_KILOGRAMS_MASS;
                case "number": return DisplayUnitType.DUT_GENERAL;
                default: return DisplayUnitType.DUT_UNDEFINED;
            }
        }
    }

    public enum UnitSystem
    {
        /// <summary>
        /// Only Metric exists here, with value 0; the host's UnitSystem also has Imperial, so a
        /// Units built here is metric and the imperial branches of DefaultUnit are reached only
        /// through a cast value.
        /// </summary>
        Metric
    }

    public static partial class UnitFormatUtils
    {
        public static string Format(Units units, UnitType unitType, double value, bool maxAccuracy, bool forEditing)
        {
            return Format(units, unitType, value, maxAccuracy, forEditing, new FormatValueOptions { AppendUnitSymbol = !forEditing });
        }

        public static string Format(Units units, UnitType unitType, double value, bool maxAccuracy, bool forEditing, FormatValueOptions formatValueOptions)
        {
            var fo = formatValueOptions?.FormatOptions ?? units.GetFormatOptions(unitType);
            if (fo.DisplayUnits == DisplayUnitType.DUT_UNDEFINED)
            {
                return value.ToString(CultureInfo.CurrentCulture);
            }
            double shown = UnitUtils.ConvertFromInternalUnits(value, fo.DisplayUnits);
            if (!maxAccuracy && fo.Accuracy > 0)
            {
                shown = Math.Round(shown / fo.Accuracy) * fo.Accuracy;
            }
            // Every display unit is written here as a plain fixed-point decimal; the host writes
            // units such as feet and fractional inches, or degrees and minutes, in their own mixed
            // notation.
            int decimals = maxAccuracy || fo.Accuracy <= 0 ? 6 : Math.Max(0, (int)Math.Ceiling(-Math.Log10(fo.Accuracy) - 1e-9));
            // The decimal separator comes from the current culture in this stub, whereas the host
            // uses the decimal symbol and digit grouping set in the document's Units.
            string text = shown.ToString("F" + decimals, CultureInfo.CurrentCulture);
            if (formatValueOptions != null && formatValueOptions.AppendUnitSymbol && fo.UnitSymbol != UnitSymbolType.UST_NONE)
            {
                text += " " + LabelUtils.GetLabelFor(fo.UnitSymbol);
            }
            return text;
        }
    }

    public static partial class LabelUtils
    {
        private static readonly Dictionary<UnitSymbolType, string> symbols = new Dictionary<UnitSymbolType, string>
        {
            { UnitSymbolType.UST_MM, "mm" }, { UnitSymbolType.UST_M, "m" }, { UnitSymbolType.UST_CM, "cm" },
            { UnitSymbolType.UST_PASCAL, "Pa" }, { UnitSymbolType.UST_KILOPASCAL, "kPa" }, { UnitSymbolType.UST_L_PER_S, "L/s" },
            { UnitSymbolType.UST_LPS, "L/s" }, { UnitSymbolType.UST_CU_M_PER_H, "m³/h" }, { UnitSymbolType.UST_DEGREE_C, "°C" },
            { UnitSymbolType.UST_WATT, "W" }, { UnitSymbolType.UST_KILOWATT, "kW" }, { UnitSymbolType.UST_M_PER_S, "m/s" },
        };

        public static string GetLabelFor(UnitSymbolType unitSymbol)
        {
            // Symbols missing from the table fall back here to the enum name without its first
            // four characters, lowercased; the host returns the symbol text for every symbol type.
            return symbols.TryGetValue(unitSymbol, out var s) ? s : unitSymbol == UnitSymbolType.UST_NONE ? string.Empty : unitSymbol.ToString().Substring(4).ToLowerInvariant();
        }

        /// <summary>
        /// The label is built from the enum name in this stub, whereas the host returns its own
        /// user-visible, localized name of the unit type.
        /// </summary>
        public static string GetLabelFor(UnitType unitType) => Words(unitType.ToString().Substring(3));

        /// <summary>
        /// Built from the enum name here, unlike the host, which returns the localized name of the
        /// display unit.
        /// </summary>
        public static string GetLabelFor(DisplayUnitType displayUnit) => Words(displayUnit.ToString().Substring(4).ToLowerInvariant());

        private static string Words(string name)
        {
            var text = name.Replace('_', ' ');
            return text.Length == 0 ? text : char.ToUpperInvariant(text[0]) + text.Substring(1);
        }
    }
}
