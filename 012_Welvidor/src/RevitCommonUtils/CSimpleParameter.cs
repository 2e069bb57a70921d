/*
 * Keeps a named parameter value in memory as a string, with no Revit element behind it. Each set
 * overload records both the text and a storage type. The typed readers return a value only when
 * storageType matches and the text parses, and 0 otherwise. The value counts as present, and the
 * parameter as existing, once any set call has run.
 */
using System;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Unit;
using Welvidor.RevitAPI.Unit.ForgeEmulate;
using UnitUtils = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitUtils;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Simple parameter
    /// </summary>
    public partial class CSimpleParameter : CBaseParameter
    {
        private string m_name;
        private StorageType m_storageType;
        private string m_value;

        /// <summary>
        /// Contructor
        /// </summary>
        public CSimpleParameter(string name)
        {
            // A null name is stored as empty. The null value keeps hasValue false until a set
            // call.
            m_name = name != null ? name : string.Empty;
            m_storageType = StorageType.None;
            m_value = null;
        }

        public override bool paramExists
        {
            get
            {
                return hasValue;
            }
        }

        public override bool hasValue
        {
            get
            {
                return m_value != null ? true : false;
            }
        }

        public override string name
        {
            get
            {
                return m_name;
            }
        }

        public override double asDouble(ForgeTypeId unit)
        {
            return UnitUtils.ConvertFromInternalUnits(asDouble(), unit);
        }

        public override double asDouble()
        {
            // Returns 0 unless storageType reports Double and the text parses. set uses ToString
            // and this uses TryParse, both in the current culture, so a value written by set(2.5)
            // reads back as 2.5 in that culture.
            if (storageType != StorageType.Double)
            {
                return 0;
            }

            double value = 0;
            if (Double.TryParse(m_value, out value))
            {
                return value;
            }

            return 0;
        }

        /// <summary>
        /// Get parameter value as a int value
        /// </summary>
        public override int asInteger()
        {
            // Returns 0 unless storageType reports Integer and the text parses as an int.
            if (storageType != StorageType.Integer)
            {
                return 0;
            }

            int value = 0;
            if (int.TryParse(m_value, out value))
            {
                return value;
            }

            return 0;
        }

        public override string asString(ForgeTypeId unit)
        {
            // The unit is ignored; the stored text comes back unchanged, or empty if nothing was
            // set.
            return m_value != null ? m_value : string.Empty;
        }

        public override string asString()
        {
            return asString(null);
        }

        public override bool set(string value)
        {
            m_storageType = StorageType.String;
            m_value = value != null ? value : string.Empty;
            return true;
        }

        public override bool set(int value)
        {
            m_storageType = StorageType.Integer;
            m_value = value.ToString();
            return true;
        }

        public override bool set(double value, ForgeTypeId unit)
        {
            // Converts from the given unit to internal units before storing, so asDouble with the
            // same unit gives back about the original value.
            return set(UnitUtils.ConvertToInternalUnits(value, unit));
        }

        public override bool set(double value)
        {
            m_storageType = StorageType.Double;
            m_value = value.ToString();
            return true;
        }

        public override bool setValueString(string value)
        {
            // Passes a null unit to the two-argument overload.
            return setValueString(value, null);
        }
    }
}
