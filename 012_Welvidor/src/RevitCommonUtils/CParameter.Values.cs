/*
 * Reads and writes a wrapped Revit Parameter according to its storage type. Doubles are converted
 * between a caller's unit and internal units, and values are turned into text and parsed back from
 * it. Every write goes through update, which asks checkUpdateStatus first and runs the Revit
 * setter only when the status is Success. update reports the outcome to the
 * CParameterUpdateMonitor singleton whether or not the write happened. When no Revit parameter is
 * wrapped, reads give empty text or StorageType.None and writes return false.
 */
using System;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Unit;
using Welvidor.RevitAPI.Unit.ForgeEmulate;
using UnitUtils = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitUtils;

namespace Welvidor.RevitCommonUtils
{
    public partial class CParameter
    {
        public override StorageType storageType
        {
            get
            {
                // With no wrapped parameter this returns StorageType.None, so the value methods
                // fall to their default branches.
                return m_parameter != null ? m_parameter.StorageType : StorageType.None;
            }
        }

        /// <summary>
        /// The value as text; a double is given in the unit when one is given, else in internal units.
        /// </summary>
        public override string asString(ForgeTypeId unit)
        {
            if (m_parameter == null)
            {
                return string.Empty;
            }
            switch (m_parameter.StorageType)
            {
                case StorageType.String:
                    // A null string value comes back as empty, so callers never receive null.
                    return m_parameter.AsString() != null ? m_parameter.AsString() : string.Empty;
                case StorageType.Double:
                    // With a null unit the double is formatted in internal units. asString()
                    // passes a unit only when hasConvertableUnit holds.
                    return StaticUtils.DoubleToString(unit != null ? asDouble(unit) : asDouble());
                case StorageType.Integer:
                    return asInteger().ToString();
                case StorageType.ElementId:
                    // The element id is written as its integer value, which is the same form
                    // setValueString parses back.
                    return asElementId().IntegerValue.ToString();
                default:
                    return string.Empty;
            }
        }

        public override string asString()
        {
            // A double parameter with a display unit is formatted in that unit. Every other
            // parameter gets a null unit, which only the double branch reads.
            return asString(hasConvertableUnit(m_parameter) ? ParameterHelpers.GetUnitTypeId(m_parameter) : null);
        }

        public override bool set(string value)
        {
            // A null string is stored as empty text.
            return update(() => m_parameter.Set(value != null ? value : string.Empty));
        }

        public override bool set(int value)
        {
            return update(() => m_parameter.Set(value));
        }

        public override bool set(double value, ForgeTypeId unit)
        {
            // A null unit means the value is already in internal units and is passed on unchanged.
            return set(unit != null ? UnitUtils.ConvertToInternalUnits(value, unit) : value);
        }

        public override bool set(double value)
        {
            return update(() => m_parameter.Set(value));
        }

        /// <summary>
        /// Parses the text by the parameter's storage type; a double is read in the given unit.
        /// </summary>
        public override bool setValueString(string value, ForgeTypeId unit)
        {
            // Null text is rejected here, whereas set(string) would store it as empty.
            if (m_parameter == null || value == null)
            {
                return false;
            }
            switch (m_parameter.StorageType)
            {
                case StorageType.String:
                    return set(value);
                case StorageType.Double:
                    double d = 0;
                    // If parsing fails, the short-circuit skips set, so no update runs and nothing
                    // reaches the monitor. The same holds for the integer and id branches.
                    return StaticUtils.StringToDouble(value, ref d) && set(d, unit);
                case StorageType.Integer:
                    int i = 0;
                    // int.TryParse accepts only whole numbers, so text such as 12.5 fails and
                    // returns false.
                    return int.TryParse(value, out i) && set(i);
                case StorageType.ElementId:
                    int id = 0;
                    return int.TryParse(value, out id) && update(() => m_parameter.Set(new ElementId(id)));
                default:
                    return false;
            }
        }

        /// <summary>
        /// Copies the source's value as stored; false when the source has no value.
        /// </summary>
        public bool copyValueFrom(CParameter source)
        {
            if (source == null || !source.hasValue || m_parameter == null)
            {
                return false;
            }
            switch (source.storageType)
            {
                case StorageType.String:
                    // A null unit is passed, so the source's text is returned as stored.
                    return set(source.asString(null));
                case StorageType.Double:
                    // The double is copied in internal units with no unit conversion.
                    return set(source.asDouble());
                case StorageType.Integer:
                    return set(source.asInteger());
                case StorageType.ElementId:
                    ElementId id = source.asElementId();
                    // The id is read into a local first, and the setter lambda captures that
                    // local.
                    return update(() => m_parameter.Set(id));
                default:
                    return false;
            }
        }

        /// <summary>
        /// Sets the empty value of the storage type.
        /// </summary>
        public bool resetValue()
        {
            if (m_parameter == null)
            {
                return false;
            }
            switch (m_parameter.StorageType)
            {
                case StorageType.String:
                    return set(string.Empty);
                case StorageType.Double:
                    // Zero is set in internal units, and ElementId parameters get
                    // InvalidElementId.
                    return set(0.0);
                case StorageType.Integer:
                    return set(0);
                case StorageType.ElementId:
                    return update(() => m_parameter.Set(ElementId.InvalidElementId));
                default:
                    return false;
            }
        }

        /// <summary>
        /// True for a double parameter whose value has a display unit.
        /// </summary>
        public static bool hasConvertableUnit(Parameter parameter)
        {
            if (parameter == null || parameter.StorageType != StorageType.Double)
            {
                return false;
            }
            // Any exception while reading the unit is treated as having no convertible unit.
            try
            {
                ForgeTypeId unit = ParameterHelpers.GetUnitTypeId(parameter);
                return unit != null && UnitUtils.IsUnit(unit);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs the setter when the update is allowed and reports the outcome to the update monitor.
        /// </summary>
        private bool update(Func<bool> setter)
        {
            if (m_parameter == null)
            {
                return false;
            }
            ParameterUpdateStatus status = checkUpdateStatus();
            // The setter runs only on Success; for any other status it is skipped and that status
            // is what gets reported.
            bool result = status == ParameterUpdateStatus.Success && setter();
            // A setter that returns false while the status is Success is reported as UnknownError.
            if (!result && status == ParameterUpdateStatus.Success)
            {
                status = ParameterUpdateStatus.UnknownError;
            }
            // The monitor gets an item for refused writes and failed writes as well as successful
            // ones.
            CParameterUpdateMonitor.instance().checkAndAddItem(new CParameterMonitorItem(m_parameter, status, name));
            return result;
        }
    }
}
