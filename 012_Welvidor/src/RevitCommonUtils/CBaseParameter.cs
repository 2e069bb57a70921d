using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Unit.ForgeEmulate;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Base parameter
    /// </summary>
    public abstract class CBaseParameter
    {
        /// <summary>
        /// TRUE if parameter exists
        /// </summary>
        public abstract bool paramExists { get; }

        /// <summary>
        /// TRUE if parameter has a value
        /// </summary>
        public abstract bool hasValue { get; }

        /// <summary>
        /// Parameter storage type
        /// </summary>
        public abstract StorageType storageType { get; }

        /// <summary>
        /// Parameter name
        /// </summary>
        public abstract string name { get; }

        /// <summary>
        /// Get parameter value as a double value
        /// </summary>
        public abstract double asDouble(ForgeTypeId unit);

        /// <summary>
        /// Get parameter value as a double value
        /// </summary>
        public abstract double asDouble();

        /// <summary>
        /// Get parameter value as a int value
        /// </summary>
        public abstract int asInteger();

        /// <summary>
        /// Get parameter value as a string value
        /// </summary>
        public abstract string asString(ForgeTypeId unit);

        /// <summary>
        /// Get parameter value as a string value
        /// </summary>
        public abstract string asString();

        /// <summary>
        /// Set parameter string value
        /// </summary>
        public abstract bool set(string value);

        /// <summary>
        /// Set parameter int value
        /// </summary>
        public abstract bool set(int value);

        /// <summary>
        /// Set parameter double value
        /// </summary>
        public abstract bool set(double value, ForgeTypeId unit);

        /// <summary>
        /// Set parameter double value
        /// </summary>
        public abstract bool set(double value);

        /// <summary>
        /// Set parameter value as a string.
        /// param value = string
        /// </summary>
        public abstract bool setValueString(string value, ForgeTypeId unit);

        /// <summary>
        /// Set parameter value as a string.
        /// param value = string
        /// </summary>
        public abstract bool setValueString(string value);
    }
}
