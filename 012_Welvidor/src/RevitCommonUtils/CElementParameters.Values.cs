using System;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Unit.ForgeEmulate;

namespace Welvidor.RevitCommonUtils
{
    public partial class CElementParameters
    {
        public bool tryGetValue(Guid paramGuid, ref double value, ForgeTypeId unit)
        {
            return tryGetDouble(parameter(paramGuid), ref value, unit);
        }

        public bool tryGetValue<T>(Guid paramGuid, ref T value)
        {
            return tryGetValue<T>(parameter(paramGuid), ref value);
        }

        public bool setValue<T>(Guid paramGuid, T value)
        {
            return setValue<T>(parameter(paramGuid), value);
        }

        private T getValue<T>(Guid paramGuid)
        {
            T value = default(T);
            if (!tryGetValue<T>(parameter(paramGuid), ref value))
            {
                throw new InvalidOperationException("Parameter value not found: " + paramGuid.ToString());
            }
            return value;
        }

        public bool tryGetValue(string paramName, ref double value, ForgeTypeId unit)
        {
            return tryGetDouble(parameter(paramName), ref value, unit);
        }

        public bool tryGetValue<T>(string paramName, ref T value)
        {
            return tryGetValue<T>(parameter(paramName), ref value);
        }

        public bool setValue<T>(string paramName, T value)
        {
            return setValue<T>(parameter(paramName), value);
        }

        private T getValue<T>(string paramName)
        {
            T value = default(T);
            if (!tryGetValue<T>(parameter(paramName), ref value))
            {
                throw new InvalidOperationException("Parameter value not found: " + paramName.ToString());
            }
            return value;
        }

        public bool tryGetValue(BuiltInParameter paramId, ref double value, ForgeTypeId unit)
        {
            return tryGetDouble(parameter(paramId), ref value, unit);
        }

        public bool tryGetValue<T>(BuiltInParameter paramId, ref T value)
        {
            return tryGetValue<T>(parameter(paramId), ref value);
        }

        public bool setValue<T>(BuiltInParameter paramId, T value)
        {
            return setValue<T>(parameter(paramId), value);
        }

        private T getValue<T>(BuiltInParameter paramId)
        {
            T value = default(T);
            if (!tryGetValue<T>(parameter(paramId), ref value))
            {
                throw new InvalidOperationException("Parameter value not found: " + paramId.ToString());
            }
            return value;
        }

        public bool tryGetValue(CSharedParamId paramId, ref double value, ForgeTypeId unit)
        {
            return tryGetDouble(parameter(paramId), ref value, unit);
        }

        public bool tryGetValue<T>(CSharedParamId paramId, ref T value)
        {
            return tryGetValue<T>(parameter(paramId), ref value);
        }

        public bool setValue<T>(CSharedParamId paramId, T value)
        {
            return setValue<T>(parameter(paramId), value);
        }

        private T getValue<T>(CSharedParamId paramId)
        {
            T value = default(T);
            if (!tryGetValue<T>(parameter(paramId), ref value))
            {
                throw new InvalidOperationException("Parameter value not found: " + paramId.ToString());
            }
            return value;
        }

        public bool tryGetValue(CParamId paramId, ref double value, ForgeTypeId unit)
        {
            return tryGetDouble(parameter(paramId), ref value, unit);
        }

        public bool tryGetValue<T>(CParamId paramId, ref T value)
        {
            return tryGetValue<T>(parameter(paramId), ref value);
        }

        public bool setValue<T>(CParamId paramId, T value)
        {
            return setValue<T>(parameter(paramId), value);
        }

        private T getValue<T>(CParamId paramId)
        {
            T value = default(T);
            if (!tryGetValue<T>(parameter(paramId), ref value))
            {
                throw new InvalidOperationException("Parameter value not found: " + paramId.ToString());
            }
            return value;
        }

        /// <summary>
        /// A double in the given unit; false when the parameter is missing, has no value or is no double.
        /// </summary>
        private static bool tryGetDouble(CParameter cParameter, ref double value, ForgeTypeId unit)
        {
            if (cParameter == null || cParameter.parameter == null || !cParameter.hasValue
                || cParameter.storageType != StorageType.Double)
            {
                return false;
            }
            value = unit != null ? cParameter.asDouble(unit) : cParameter.asDouble();
            return true;
        }

        /// <summary>
        /// Reads the stored value (internal units for doubles) and converts it to T; false when the
        /// parameter is missing, has no value or the value does not convert.
        /// </summary>
        private static bool tryGetValue<T>(CParameter cParameter, ref T value)
        {
            object stored = null;
            if (cParameter == null || cParameter.parameter == null || !cParameter.hasValue)
            {
                return false;
            }
            switch (cParameter.storageType)
            {
                case StorageType.Double: stored = cParameter.asDouble(); break;
                case StorageType.Integer: stored = cParameter.asInteger(); break;
                case StorageType.String: stored = cParameter.asString(null); break;
                case StorageType.ElementId: stored = cParameter.asElementId(); break;
                default: return false;
            }
            if (stored is T)
            {
                value = (T)stored;
                return true;
            }
            try
            {
                value = (T)Convert.ChangeType(stored is ElementId ? (object)((ElementId)stored).IntegerValue : stored, typeof(T));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the value by its type: text, whole number (bool as 0/1), double (internal units) or id.
        /// </summary>
        private static bool setValue<T>(CParameter cParameter, T value)
        {
            object v = value;
            if (cParameter == null || cParameter.parameter == null)
            {
                return false;
            }
            if (v is string)
            {
                return cParameter.storageType == StorageType.String ? cParameter.set((string)v) : cParameter.setValueString((string)v, null);
            }
            if (v is ElementId)
            {
                return cParameter.setValueString(((ElementId)v).IntegerValue.ToString(), null);
            }
            if (v is bool)
            {
                return cParameter.set((bool)v ? 1 : 0);
            }
            if (v is int || v is short || v is long)
            {
                return cParameter.storageType == StorageType.Double ? cParameter.set(Convert.ToDouble(v)) : cParameter.set(Convert.ToInt32(v));
            }
            if (v is double || v is float)
            {
                return cParameter.set(Convert.ToDouble(v));
            }
            return false;
        }
    }
}
