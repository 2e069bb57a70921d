/*
 * Wraps a Revit Parameter together with its Element and a CParamDef describing it. An instance is
 * built from an existing Parameter, or from a definition and an element; in the second case the
 * constructor resolves the live parameter by GUID, name or built-in id according to paramId. Most
 * read members fall back to neutral values (0, an empty string, InvalidElementId, read-only) when
 * no parameter was found, and unit-aware reads convert through the ForgeEmulate UnitUtils.
 * checkUpdateStatus decides whether a write may proceed: first on read-only state, then on group
 * variation when CParameterUpdateMonitor asks for it.
 */
using System;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Unit;
using Welvidor.RevitAPI.Unit.ForgeEmulate;
using UnitUtils = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitUtils;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Revit parameter
    /// </summary>
    public partial class CParameter : CBaseParameter, IDisposable
    {
        protected Parameter m_parameter;
        protected Element m_element;
        protected CParamDef m_definition;

        /// <summary>
        /// Constructor
        /// </summary>
        protected CParameter()
        {
            m_parameter = null;
            m_element = null;
            m_definition = new CParamDef();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CParameter(Parameter parameter)
        {
            m_parameter = parameter;
            // The element follows the parameter, so a null parameter gives an empty wrapper with a
            // fresh definition.
            m_element = parameter != null ? parameter.Element : null;
            m_definition = new CParamDef();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CParameter(CParamDef definition, Element element)
        {
            // paramId 2500 with a CSharedParamDef looks up by GUID. The same id with any other
            // definition type leaves m_parameter null. 1500 looks up by definition name, and any
            // other id, including negatives, is cast to BuiltInParameter. Both arguments must be
            // non-null.
            CSharedParamDef sharedDefinition = null;
            if (definition.paramId >= 2000 && definition.paramId < 3000)
            {
                sharedDefinition = definition as CSharedParamDef;
                if (sharedDefinition != null)
                {
                    Guid param_guid = sharedDefinition.guid;
                    m_parameter = element.get_Parameter(param_guid);
                }
            }
            else if (definition.paramId >= 1000 && definition.paramId < 2000)
            {
                m_parameter = element.LookupParameter(definition.name);
            }
            else
            {
                m_parameter = element.get_Parameter((BuiltInParameter)definition.paramId);
            }
            m_element = element;
            m_definition = definition;
        }

        /// <summary>
        /// Create a parameter wrapper, shared or not
        /// </summary>
        public static CParameter createParameter(Parameter parameter)
        {
            // A null input gives a null result, so callers must check it. Shared parameters get
            // the CSharedParameter subclass.
            if (parameter == null)
            {
                return null;
            }

            if (parameter.IsShared)
            {
                return new CSharedParameter(parameter);
            }

            return new CParameter(parameter);
        }

        public CParamDef magiDefinition
        {
            get
            {
                return m_definition;
            }
            // Replacing the definition does not re-resolve m_parameter, which keeps whatever the
            // constructor found.
            set
            {
                m_definition = value;
            }
        }

        /// <summary>
        /// TRUE if parameter is a shared parameter
        /// </summary>
        public bool isShared
        {
            get
            {
                if (m_parameter != null)
                {
                    return m_parameter.IsShared;
                }
                // Without a live parameter the answer comes from the definition's exact runtime
                // type, so a type derived from CSharedParamDef does not count as shared.
                return m_definition.GetType() == typeof(CSharedParamDef);
            }
        }

        /// <summary>
        /// TRUE if parameter is read only or does not exist
        /// </summary>
        public bool isReadOnly
        {
            get
            {
                return m_parameter != null ? m_parameter.IsReadOnly : true;
            }
        }

        public override bool paramExists
        {
            get
            {
                return m_parameter != null ? true : false;
            }
        }

        public override bool hasValue
        {
            get
            {
                return m_parameter != null ? m_parameter.HasValue : false;
            }
        }

        /// <summary>
        /// Prefers the live definition's name, then the stored definition's name, then an empty
        /// string.
        /// </summary>
        public override string name
        {
            get
            {
                if (m_parameter != null)
                {
                    return m_parameter.Definition.Name;
                }
                if (m_definition != null)
                {
                    return m_definition.name;
                }
                return string.Empty;
            }
        }

        public Parameter parameter
        {
            get
            {
                return m_parameter;
            }
        }

        public Element element
        {
            get
            {
                return m_element;
            }
        }

        public override double asDouble(ForgeTypeId unit)
        {
            // Converts the internal-unit value into the requested unit; a missing parameter
            // converts 0.
            return UnitUtils.ConvertFromInternalUnits(asDouble(), unit);
        }

        public override double asDouble()
        {
            return m_parameter != null ? m_parameter.AsDouble() : 0;
        }

        /// <summary>
        /// Get parameter value as an element id
        /// </summary>
        public ElementId asElementId()
        {
            return m_parameter != null ? m_parameter.AsElementId() : ElementId.InvalidElementId;
        }

        public override int asInteger()
        {
            return m_parameter != null ? m_parameter.AsInteger() : 0;
        }

        /// <summary>
        /// Get parameter value as a display string
        /// </summary>
        public virtual string asValueString()
        {
            return m_parameter != null ? m_parameter.AsValueString() : string.Empty;
        }

        /// <summary>
        /// Set parameter value as a string.
        /// param value = string
        /// </summary>
        public override bool setValueString(string value)
        {
            // Passes the parameter's unit type only when hasConvertableUnit accepts it, and null
            // otherwise, to the two-argument overload.
            return setValueString(value,
                hasConvertableUnit(m_parameter) ? ParameterHelpers.GetUnitTypeId(m_parameter) : null);
        }

        /// <summary>
        /// Requires m_parameter to be non-null. Read-only is checked first. The group check runs
        /// only when the monitor is enabled, its checkAllowVaryBetweenGroups option is set and the
        /// element sits in a group. In that case an InternalDefinition with VariesAcrossGroups
        /// false yields ValueCannotVaryBetweenGroups, and a definition that is not an
        /// InternalDefinition yields Success.
        /// </summary>
        private ParameterUpdateStatus checkUpdateStatus()
        {
            if (m_parameter.IsReadOnly)
            {
                return ParameterUpdateStatus.IsReadOnly;
            }

            if (CParameterUpdateMonitor.instance().isEnabled
                && CParameterUpdateMonitor.instance().options.checkAllowVaryBetweenGroups
                && m_element.GroupId != null
                && m_element.GroupId != ElementId.InvalidElementId)
            {
                InternalDefinition definition = m_parameter.Definition as InternalDefinition;
                if (definition != null)
                {
                    if (!definition.VariesAcrossGroups)
                    {
                        return ParameterUpdateStatus.ValueCannotVaryBetweenGroups;
                    }
                }
            }

            return ParameterUpdateStatus.Success;
        }

        #region IDisposable Support
        private void destroy()
        {
            //do nothing
        }

        // IDisposable
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                destroy();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
