/*
 * Specializes CParameter for shared parameters by resolving the live Revit parameter through the
 * GUID of a CSharedParamDef. It also adds CBuiltInParam, which only records a BuiltInParameter id.
 * bindToCategory has the definition bind itself to the element's category, then re-reads the
 * parameter so the wrapper sees the new binding. Each Dispose override runs its own destroy and
 * then CParameter's Dispose in a finally block.
 */
using System;
using System.Runtime.ExceptionServices;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Unit;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// CSharedParameter
    /// </summary>
    public partial class CSharedParameter : CParameter
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CSharedParameter(CSharedParamDef definition, Element element)
        {
            // If reading the GUID or looking up the parameter throws, the finally block runs
            // CParameter's Dispose(true) before the exception leaves the constructor. Both the
            // definition and the element must be non-null.
            Boolean succeeded = false;

            try
            {
                {
                    Guid param_guid = definition.guid;
                    m_parameter = element.get_Parameter(param_guid);
                }
                m_element = element;
                m_definition = definition;
                succeeded = true;
            }
            finally
            {
                if (!succeeded)
                    base.Dispose(true);
            }
        }

        public CSharedParamDef sharedDefinition
        {
            get
            {
                // Returns null when the stored definition is not a CSharedParamDef, for example
                // after a plain CParamDef was assigned through magiDefinition.
                return m_definition as CSharedParamDef;
            }
            set
            {
                m_definition = value;
            }
        }

        public bool bindingExists
        {
            get
            {
                // Same test as paramExists: true once a parameter with the GUID was found on the
                // element.
                return m_parameter == null ? false : true;
            }
        }

        /// <summary>
        /// Set parameter value as a string.
        /// param value = string
        /// </summary>
        public override bool setValueString(string value)
        {
            return setValueString(value,
                CParameter.hasConvertableUnit(m_parameter) ? ParameterHelpers.GetUnitTypeId(m_parameter) : null); //No unit conversation
        }
        
        /// <summary>
        /// Bind shared parameter to a category
        /// </summary>
        protected bool bindToCategory()
        {
            // Requires a CSharedParamDef and an element with a category, whose id is cast to
            // BuiltInCategory. On failure m_parameter is left unchanged. On success it is fetched
            // again by GUID, so later reads use the newly bound parameter.
            if (!sharedDefinition.bindToCategory(m_element.Document, (BuiltInCategory)m_element.Category.Id.IntegerValue))
            {
                return false;
            }

            {
                Guid param_guid = sharedDefinition.guid;
                m_parameter = m_element.get_Parameter(param_guid);
            }
            return true;
        }

        #region IDisposable Support
        private void destroy()
        {
            //do nothing
        }

        // IDisposable
        [HandleProcessCorruptedStateExceptions()]
        protected override void Dispose(bool disposing)
        {
            // The finally block makes CParameter's Dispose(true) run even if destroy throws.
            if (disposing)
            {
                try
                {
                    destroy();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
        #endregion
    }

    /// <summary>
    /// CBuiltInParam
    /// </summary>
    public class CBuiltInParam : CParameter
    {
        private BuiltInParameter m_builtInParamDef;

        public CBuiltInParam(BuiltInParameter builtInParamDef)
        {
            Boolean succeeded = false;

            try
            {
                {
                    m_builtInParamDef = builtInParamDef;
                }
                succeeded = true;
            }
            finally
            {
                if (!succeeded)
                    base.Dispose(true);
            }
        }

        /// <summary>
        /// Built-in parameter
        /// </summary>
        public BuiltInParameter builtInParamDef
        {
            get
            {
                return m_builtInParamDef;
            }
        }

        #region IDisposable Support
        private void destroy()
        {
            //do nothing
        }

        // IDisposable
        [HandleProcessCorruptedStateExceptions()]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    destroy();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
        #endregion
    }
}
