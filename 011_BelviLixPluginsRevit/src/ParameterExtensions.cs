/*
 * Extension methods read and write Revit element parameters by name, by shared-parameter id or by
 * built-in parameter, and convert values to and from a caller's unit. Each public accessor fills
 * in a default unit when none is given. It then hands the id to one of the private helpers, which
 * build a fresh CElementParameters wrapper around the element and call it. The generic helpers use
 * their type argument to decide which id type the boxed id is cast to. Setters report success as a
 * bool and getters report it through an out status.
 */
using Autodesk.Revit.DB;
using BelviLix.Plugins.Models.Ventilation;
using Welvidor.RevitAPI.Unit.ForgeEmulate;
using Welvidor.RevitCommonUtils;
using System;

namespace BelviLix.Plugins.Revit
{
    /// <summary>
    /// The class holds no fields, and every call builds its own CElementParameters wrapper, so the
    /// accessors can be called in any order and share nothing between calls.
    /// </summary>
    public static class ParameterExtensions
    {
        /// <summary>
        /// The name-based overloads go straight to the non-generic helpers, which look the
        /// parameter up by its name string rather than by an id.
        /// </summary>
        public static bool SetNamedParameter(this Element element, string name, double value, ForgeTypeId unit)
        {
            return SetParameterValue(element, name, value, unit);
        }

        /// <summary>
        /// The int is widened to double in the helper, so it is stored through the same unit
        /// conversion as the double overload; for example, 3 with millimetres is written as 3.0 mm.
        /// </summary>
        public static bool SetNamedParameter(this Element element, string name, int value, ForgeTypeId unit)
        {
            return SetParameterValue(element, name, value, unit);
        }

        /// <summary>
        /// Strings are passed on without a unit, so no conversion takes place.
        /// </summary>
        public static bool SetNamedParameter(this Element element, string name, string value)
        {
            return SetParameterValue(element, name, value);
        }

        /// <summary>
        /// The target parameter is picked in three steps. Mechanical equipment always gets the
        /// shared airflow parameter. Any other element gets it only if it already carries it.
        /// Otherwise the built-in duct flow parameter is written. For example, SetAirFlow(element,
        /// 120) with no unit writes 120 L/s. The element must have a category, because Category.Id
        /// is read without a check.
        /// </summary>
        public static bool SetAirFlow(this Element element, double value, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.LitersPerSecond : unit;

            if (element.Category.Id.IntegerValue.Equals((int)BuiltInCategory.OST_MechanicalEquipment))
            {
                return SetParameterValue<CSharedParamId>(element, CSharedParamId.HvacAirflow, value, unit);
            }

            // The existence probe sends elements that lack the shared airflow parameter to the
            // built-in duct flow parameter instead.
            var parameters = new CElementParameters(element);
            if (parameters.paramExists(CSharedParamId.HvacAirflow))
            {
                return SetParameterValue<CSharedParamId>(element, CSharedParamId.HvacAirflow, value, unit);
            }

            return SetParameterValue<BuiltInParameter>(element, BuiltInParameter.RBS_DUCT_FLOW_PARAM, value, unit);
        }

        /// <summary>
        /// Cooling and heating flows go to two separate shared parameters, and both default to
        /// litres per second.
        /// </summary>
        public static bool SetPipingCoolingFlow(this Element element, double value, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.LitersPerSecond : unit;
            return SetParameterValue<CSharedParamId>(element, CSharedParamId.PipingCoolingFlow, value, unit);
        }

        public static bool SetPipingHeatingFlow(this Element element, double value, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.LitersPerSecond : unit;
            return SetParameterValue<CSharedParamId>(element, CSharedParamId.PipingHeatingFlow, value, unit);
        }

        /// <summary>
        /// Power values default to watts. GetCoolingPower and GetHeatingPower read the same two
        /// shared parameters back with the same default.
        /// </summary>
        public static bool SetPipingCoolingPower(this Element element, double value, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.Watts : unit;
            return SetParameterValue<CSharedParamId>(element, CSharedParamId.PipingCoolingLoad, value, unit);
        }

        public static bool SetPipingHeatingPower(this Element element, double value, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.Watts : unit;
            return SetParameterValue<CSharedParamId>(element, CSharedParamId.PipingHeatingLoad, value, unit);
        }

        /// <summary>
        /// This writes the built-in free-host offset, in millimetres by default. GetOffset reads
        /// the same parameter with the same default, so a value written and read without units
        /// round-trips unchanged.
        /// </summary>
        public static bool SetOffset(this Element element, double value, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.Millimeters : unit;
            return SetParameterValue<BuiltInParameter>(element, BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM, value, unit);
        }

        /// <summary>
        /// The fitting loss method is written as text through the string helper, with no unit
        /// conversion.
        /// </summary>
        public static bool SetDuctFittingLossMethod(this Element element, string value)
        {
            return SetParameterValue<BuiltInParameter>(element, BuiltInParameter.RBS_DUCT_FITTING_LOSS_METHOD_SERVER_PARAM, value);
        }

        /// <summary>
        /// The four model setters write built-in text parameters and return the wrapper's result
        /// unchanged.
        /// </summary>
        public static bool SetModelUrl(this Element element, string value)
        {
            return SetParameterValue<BuiltInParameter>(element, BuiltInParameter.ALL_MODEL_URL, value);
        }

        public static bool SetModelModel(this Element element, string value)
        {
            return SetParameterValue<BuiltInParameter>(element, BuiltInParameter.ALL_MODEL_MODEL, value);
        }

        public static bool SetModelDescription(this Element element, string value)
        {
            return SetParameterValue<BuiltInParameter>(element, BuiltInParameter.ALL_MODEL_DESCRIPTION, value);
        }

        public static bool SetModelManufacturer(this Element element, string value)
        {
            return SetParameterValue<BuiltInParameter>(element, BuiltInParameter.ALL_MODEL_MANUFACTURER, value);
        }

        /// <summary>
        /// Primary and secondary values map to the A and B measured shared parameters, and the
        /// matching getters further down read the same ids.
        /// </summary>
        public static bool SetPrimaryFlow(this Element element, double value, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.LitersPerSecond : unit;
            return SetParameterValue<CSharedParamId>(element, CSharedParamId.HvacMeasuredFlowA, value, unit);
        }

        public static bool SetSecondaryFlow(this Element element, double value, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.LitersPerSecond : unit;
            return SetParameterValue<CSharedParamId>(element, CSharedParamId.HvacMeasuredFlowB, value, unit);
        }

        public static bool SetPrimaryPressureDrop(this Element element, double value, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.Pascals : unit;
            return SetParameterValue<CSharedParamId>(element, CSharedParamId.HvacMeasuredPressureDropA, value, unit);
        }

        public static bool SetSecondaryPressureDrop(this Element element, double value, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.Pascals : unit;
            return SetParameterValue<CSharedParamId>(element, CSharedParamId.HvacMeasuredPressureDropB, value, unit);
        }

        /// <summary>
        /// Kv is written through the unit-less double helper, so the number is passed on exactly as
        /// given.
        /// </summary>
        public static bool SetControlValveKv(this Element element, double value)
        {
            return SetParameterValue<CSharedParamId>(element, CSharedParamId.HvacControlValveKv, value);
        }

        public static bool SetControlValvePressureDrop(this Element element, double value, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.Pascals : unit;
            return SetParameterValue<CSharedParamId>(element, CSharedParamId.HvacControlValvePressureDrop, value, unit);
        }

        /// <summary>
        /// Unlike the other setters, this one returns nothing, so the caller cannot tell whether
        /// the write succeeded. The same applies to the max-pressure-drop variant below.
        /// </summary>
        public static void SetAdjustableValveKvForMinPressureDrop(this Element element, double value)
        {
            SetParameterValue<CSharedParamId>(element, CSharedParamId.HvacAdjustableValveKvMinPressureDrop, value);
        }

        public static void SetAdjustableValveKvForMaxPressureDrop(this Element element, double value)
        {
            SetParameterValue<CSharedParamId>(element, CSharedParamId.HvacAdjustableValveKvMaxPressureDrop, value);
        }

        public static bool SetAdjustableValveMinPressureDrop(this Element element, double value, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.Kilopascals : unit;
            return SetParameterValue<CSharedParamId>(element, CSharedParamId.HvacAdjustableValveMinPressureDrop, value, unit);
        }

        public static bool SetAdjustableValveMaxPressureDrop(this Element element, double value, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.Pascals : unit;
            return SetParameterValue<CSharedParamId>(element, CSharedParamId.HvacAdjustableValveMaxPressureDrop, value, unit);
        }

        /// <summary>
        /// The int argument binds to the int helper overload, because overload resolution prefers
        /// the exact int match over the double one.
        /// </summary>
        public static bool SetValveConfiguration(this Element element, int value)
        {
            return SetParameterValue<CSharedParamId>(element, CSharedParamId.HvacAdjustableValveConfiguration, value);
        }

        public static bool SetControlValveLocation(this Element element, int value)
        {
            return SetParameterValue<CSharedParamId>(element, CSharedParamId.HvacControlValveLocation, value);
        }

        /// <summary>
        /// The value is returned in the given unit, and status carries the result of the name-based
        /// read.
        /// </summary>
        public static double GetNamedParameter(this Element element, string name, out bool status, ForgeTypeId unit)
        {
            return GetParameterValue(element, name, out status, unit);
        }

        /// <summary>
        /// When forceMc is true, the category check is skipped and the shared airflow parameter is
        /// always read, so Category is dereferenced only when forceMc is false. Otherwise
        /// mechanical equipment reads the shared parameter and every other element reads the
        /// built-in duct flow parameter. Unlike SetAirFlow, this getter does not probe for the
        /// shared parameter on other categories.
        /// </summary>
        public static double GetAirFlow(this Element element, out bool status, bool forceMc = false, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.LitersPerSecond : unit;
            if (forceMc)
            {
                return GetParameterValue<CSharedParamId>(element, CSharedParamId.HvacAirflow, out status, unit);
            }

            if (element.Category.Id.IntegerValue.Equals((int)BuiltInCategory.OST_MechanicalEquipment))
            {
                return GetParameterValue<CSharedParamId>(element, CSharedParamId.HvacAirflow, out status, unit);
            }

            return GetParameterValue<BuiltInParameter>(element, BuiltInParameter.RBS_DUCT_FLOW_PARAM, out status, unit);
        }

        public static double GetOffset(this Element element, out bool status, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.Millimeters : unit;
            return GetParameterValue<BuiltInParameter>(element, BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM, out status, unit);
        }

        /// <summary>
        /// This reads the same shared cooling-load parameter that SetPipingCoolingPower writes, in
        /// watts unless another unit is given.
        /// </summary>
        public static double GetCoolingPower(this Element element, out bool status, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.Watts : unit;
            return GetParameterValue<CSharedParamId>(element, CSharedParamId.PipingCoolingLoad, out status, unit);
        }

        public static double GetHeatingPower(this Element element, out bool status, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.Watts : unit;
            return GetParameterValue<CSharedParamId>(element, CSharedParamId.PipingHeatingLoad, out status, unit);
        }

        /// <summary>
        /// Total pressure drops for ducting and piping are separate shared parameters, and both
        /// default to pascals.
        /// </summary>
        public static double GetDuctingTotalPressureDrop(this Element element, out bool status, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.Pascals : unit;
            return GetParameterValue<CSharedParamId>(element, CSharedParamId.DuctingTotalPressureDrop, out status, unit);
        }

        public static double GetPipingTotalPressureDrop(this Element element, out bool status, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.Pascals : unit;
            return GetParameterValue<CSharedParamId>(element, CSharedParamId.PipingTotalPressureDrop, out status, unit);
        }

        /// <summary>
        /// Width, height and length come from shared duct element parameters, in millimetres unless
        /// another unit is given.
        /// </summary>
        public static double GetWidth(this Element element, out bool status, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.Millimeters : unit;
            return GetParameterValue<CSharedParamId>(element, CSharedParamId.DuctElemWidth, out status, unit);
        }

        public static double GetHeight(this Element element, out bool status, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.Millimeters : unit;
            return GetParameterValue<CSharedParamId>(element, CSharedParamId.DuctElemHeight, out status, unit);
        }

        public static double GetLength(this Element element, out bool status, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.Millimeters : unit;
            return GetParameterValue<CSharedParamId>(element, CSharedParamId.DuctLength, out status, unit);
        }

        /// <summary>
        /// Unlike the other piping accessors, flow comes from the built-in system flow parameter,
        /// not a shared one.
        /// </summary>
        public static double GetPipingFlow(this Element element, out bool status, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.LitersPerSecond : unit;
            return GetParameterValue<BuiltInParameter>(element, BuiltInParameter.RBS_PIPING_SYSTEM_FLOW_PARAM, out status, unit);
        }

        public static double GetPrimaryFlow(this Element element, out bool status, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.LitersPerSecond : unit;
            return GetParameterValue<CSharedParamId>(element, CSharedParamId.HvacMeasuredFlowA, out status, unit);
        }

        public static double GetSecondaryFlow(this Element element, out bool status, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.LitersPerSecond : unit;
            return GetParameterValue<CSharedParamId>(element, CSharedParamId.HvacMeasuredFlowB, out status, unit);
        }

        /// <summary>
        /// The primary getter reads the measured pressure on side A. The secondary getter below
        /// reads the pressure drop on side B.
        /// </summary>
        public static double GetPrimaryDrivingPressure(this Element element, out bool status, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.Pascals : unit;
            return GetParameterValue<CSharedParamId>(element, CSharedParamId.HvacMeasuredPressureA, out status, unit);
        }

        public static double GetSecondaryPressureDrop(this Element element, out bool status, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.Pascals : unit;
            return GetParameterValue<CSharedParamId>(element, CSharedParamId.HvacMeasuredPressureDropB, out status, unit);
        }

        /// <summary>
        /// The default unit is a Celsius interval because the value is a temperature difference; a one-degree
        /// difference is the same size in Celsius and kelvin.
        /// </summary>
        public static double GetGivenTemperatureDifference(this Element element, out bool status, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.CelsiusInterval : unit;
            return GetParameterValue<CSharedParamId>(element, CSharedParamId.HvacTemperatureDifferenceSetpoint, out status, unit);
        }

        public static double GetControlValvePressureDrop(this Element element, out bool status, ForgeTypeId unit = null)
        {
            unit = unit == null ? UnitTypeId.Pascals : unit;
            return GetParameterValue<CSharedParamId>(element, CSharedParamId.HvacControlValvePressureDrop, out status, unit);
        }

        /// <summary>
        /// Kv is read through the unit-less getter, so no conversion is applied.
        /// </summary>
        public static double GetControlValveKv(this Element element, out bool status)
        {
            return GetParameterValue<CSharedParamId>(element, CSharedParamId.HvacControlValveKv, out status);
        }

        /// <summary>
        /// Valve configuration and location are read as integers through the int helper, so status
        /// reflects the integer read.
        /// </summary>
        public static int GetValveConfiguration(this Element element, out bool status)
        {
            return GetParameterIntValue<CSharedParamId>(element, CSharedParamId.HvacAdjustableValveConfiguration, out status);
        }

        public static int GetControlValveLocation(this Element element, out bool status)
        {
            return GetParameterIntValue<CSharedParamId>(element, CSharedParamId.HvacControlValveLocation, out status);
        }

        /// <summary>
        /// Each name-based helper wraps the element in a new CElementParameters and returns the
        /// wrapper's result as is.
        /// </summary>
        private static bool SetParameterValue(Element element, string name, double value, ForgeTypeId unit)
        {
            var element_parameters = new CElementParameters(element);
            return element_parameters.setValue(name, value, unit);
        }

        private static bool SetParameterValue(Element element, string name, int value, ForgeTypeId unit)
        {
            var element_parameters = new CElementParameters(element);
            return element_parameters.setValue(name, (double)value, unit);
        }

        private static bool SetParameterValue(Element element, string name, string value)
        {
            var element_parameters = new CElementParameters(element);
            return element_parameters.setValue(name, value);
        }

        /// <summary>
        /// T is never used as a value. It only selects which id type the boxed parameterId is cast
        /// to, so callers must pass an id of that type. When T is neither CSharedParamId nor
        /// BuiltInParameter, nothing is written and false is returned.
        /// </summary>
        private static bool SetParameterValue<T>(Element element, object parameterId, double value, ForgeTypeId unit)
        {
            var element_parameters = new CElementParameters(element);

            if (typeof(T) == typeof(CSharedParamId))
            {
                return element_parameters.setValue((CSharedParamId)parameterId, value, unit);
            }

            if (typeof(T) == typeof(BuiltInParameter))
            {
                return element_parameters.setValue((BuiltInParameter)parameterId, value, unit);
            }

            return false;
        }

        /// <summary>
        /// The dispatch is the same as above, for string values written without a unit.
        /// </summary>
        private static bool SetParameterValue<T>(Element element, object parameterId, string value)
        {
            var element_parameters = new CElementParameters(element);

            if (typeof(T) == typeof(CSharedParamId))
            {
                return element_parameters.setValue((CSharedParamId)parameterId, value);
            }

            if (typeof(T) == typeof(BuiltInParameter))
            {
                return element_parameters.setValue((BuiltInParameter)parameterId, value);
            }

            return false;
        }

        /// <summary>
        /// This unit-less double variant is used for the Kv values, including the two
        /// adjustable-valve Kv setters.
        /// </summary>
        private static bool SetParameterValue<T>(Element element, object parameterId, double value)
        {
            var element_parameters = new CElementParameters(element);

            if (typeof(T) == typeof(CSharedParamId))
            {
                return element_parameters.setValue((CSharedParamId)parameterId, value);
            }

            if (typeof(T) == typeof(BuiltInParameter))
            {
                return element_parameters.setValue((BuiltInParameter)parameterId, value);
            }

            return false;
        }

        /// <summary>
        /// This int variant is used by the valve configuration and location setters.
        /// </summary>
        private static bool SetParameterValue<T>(Element element, object parameterId, int value)
        {
            var element_parameters = new CElementParameters(element);

            if (typeof(T) == typeof(CSharedParamId))
            {
                return element_parameters.setValue((CSharedParamId)parameterId, value);
            }

            if (typeof(T) == typeof(BuiltInParameter))
            {
                return element_parameters.setValue((BuiltInParameter)parameterId, value);
            }

            return false;
        }

        /// <summary>
        /// status starts false and value starts at 0.0, so when T matches neither id type the
        /// caller gets 0 with status false. The two checks are separate ifs, but at most one of
        /// them can hold for a given T.
        /// </summary>
        private static double GetParameterValue<T>(Element element, object parameterId, out bool status, ForgeTypeId unit)
        {
            var element_parameters = new CElementParameters(element);
            status = false;
            var value = 0.0;

            if (typeof(T) == typeof(CSharedParamId))
            {
                status = element_parameters.tryGetValue((CSharedParamId)parameterId, ref value, unit);
            }

            if (typeof(T) == typeof(BuiltInParameter))
            {
                status = element_parameters.tryGetValue((BuiltInParameter)parameterId, ref value, unit);
            }

            return value;
        }

        /// <summary>
        /// This is the unit-less variant of the getter above, used for Kv.
        /// </summary>
        private static double GetParameterValue<T>(Element element, object parameterId, out bool status)
        {
            var element_parameters = new CElementParameters(element);
            status = false;
            var value = 0.0;

            if (typeof(T) == typeof(CSharedParamId))
            {
                status = element_parameters.tryGetValue((CSharedParamId)parameterId, ref value);
            }

            if (typeof(T) == typeof(BuiltInParameter))
            {
                status = element_parameters.tryGetValue((BuiltInParameter)parameterId, ref value);
            }

            return value;
        }

        /// <summary>
        /// This is the integer counterpart. The value starts at 0 and status at false, as in the
        /// double getters.
        /// </summary>
        private static int GetParameterIntValue<T>(Element element, object parameterId, out bool status)
        {
            var element_parameters = new CElementParameters(element);
            status = false;
            var value = 0;

            if (typeof(T) == typeof(CSharedParamId))
            {
                status = element_parameters.tryGetValue((CSharedParamId)parameterId, ref value);
            }

            if (typeof(T) == typeof(BuiltInParameter))
            {
                status = element_parameters.tryGetValue((BuiltInParameter)parameterId, ref value);
            }

            return value;
        }

        /// <summary>
        /// Here status is taken directly from the result of tryGetValue rather than preset to
        /// false.
        /// </summary>
        private static double GetParameterValue(Element element, string name, out bool status, ForgeTypeId unit)
        {
            var element_parameters = new CElementParameters(element);
            var value = 0.0;
            status = element_parameters.tryGetValue(name, ref value, unit);

            return value;
        }
    }
}
