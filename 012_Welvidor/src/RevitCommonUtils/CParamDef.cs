/*
 * Describes one parameter definition: its numeric id, name, group, parameter type, descriptive and
 * release text, and lists of category bindings, part-class bindings and validity entries.
 * categoryBinding and partClassBinding look up a binding by key, and a sentinel key
 * (BuiltInCategory.INVALID or part class 0) returns the first entry. isInstance reads the binding
 * that parameterBinding finds with both sentinels. CParameter(CParamDef, Element) uses paramId to
 * choose how the live Revit parameter is looked up.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{

    /// <summary>
    /// CParamDef
    /// </summary>
    public partial class CParamDef : IDisposable
    {
        /// <summary>
        /// The id range selects the lookup in CParameter(CParamDef, Element): 2000 to 2999 by
        /// shared GUID, 1000 to 1999 by name, and anything else is cast to BuiltInParameter. The
        /// constructor leaves it at 0.
        /// </summary>
        protected int m_paramId;
        protected string m_name;
        protected BuiltInParameterGroup m_group;
        protected ParameterType m_parameterType;
        protected StorageType m_storageType;
        protected string m_description;
        protected string m_discipline;
        protected string m_firstRelease;
        protected string m_updatedRelease;
        protected List<CCategoryBinding> m_categoryBinding;
        protected List<CPartClassBinding> m_partClassBinding;
        protected List<parameterValidity> m_paramValidity;
        protected CAssociatedParam m_associate;

        /// <summary>
        /// Starts the strings empty, group and parameter type at their invalid values and all lists
        /// empty. paramId stays 0 and associateParm stays null until they are set.
        /// </summary>
        public CParamDef()
        {
            m_name = string.Empty;
            m_group = BuiltInParameterGroup.INVALID;
            m_parameterType = ParameterType.Invalid;
            m_description = string.Empty;
            m_discipline = string.Empty;
            m_firstRelease = string.Empty;
            m_updatedRelease = string.Empty;
            m_categoryBinding = new List<CCategoryBinding>();
            m_partClassBinding = new List<CPartClassBinding>();
            m_paramValidity = new List<parameterValidity>();
        }

        public int paramId { get { return m_paramId; } set { m_paramId = value; } }

        public virtual string name { get { return m_name; } set { m_name = value; } }

        public ParameterType parameterType { get { return m_parameterType; } set { m_parameterType = value; } }

        public StorageType storageType { set { m_storageType = value; } }

        public BuiltInParameterGroup group { get { return m_group; } set { m_group = value; } }

        public string description { get { return m_description; } set { m_description = value; } }

        public string discipline { get { return m_discipline; } set { m_discipline = value; } }

        public string firstRelease { get { return m_firstRelease; } set { m_firstRelease = value; } }

        public string updatedRelease { get { return m_updatedRelease; } set { m_updatedRelease = value; } }

        public CAssociatedParam associateParm { get { return m_associate; } set { m_associate = value; } }

        /// <summary>
        /// False when parameterBinding returns no binding for the sentinel category and part class.
        /// </summary>
        public bool isInstance
        {
            get
            {
                CParameterBinding param_binding = null;
                param_binding = parameterBinding(BuiltInCategory.INVALID, 0);
                return (param_binding != null) ? param_binding.isInstance : false;
            }
        }

        public List<CCategoryBinding> categoryBindings { get { return m_categoryBinding; } set { m_categoryBinding = value; } }

        public List<CPartClassBinding> partClassBindings { get { return m_partClassBinding; } set { m_partClassBinding = value; } }

        public List<parameterValidity> paramValidity { get { return m_paramValidity; } set { m_paramValidity = value; } }

        /// <summary>
        /// With the INVALID sentinel and at least one binding, returns the first binding. Otherwise
        /// a linear search returns the first binding whose category matches, or null. With bindings
        /// for Walls then Doors: INVALID gives Walls, Doors gives Doors and Windows gives null. An
        /// empty list gives null for every key.
        /// </summary>
        public CCategoryBinding categoryBinding(BuiltInCategory category)
        {
            if ((m_categoryBinding.Count != 0) && (category == BuiltInCategory.INVALID))
            {
                return m_categoryBinding[0];
            }

            CCategoryBinding binding = null;
            foreach (CCategoryBinding bindingLoopVariable in m_categoryBinding)
            {
                binding = bindingLoopVariable;
                if (binding.category == category)
                {
                    return binding;
                }
            }
            return null;
        }

        /// <summary>
        /// Same rule keyed on part class id, with 0 as the sentinel. With ids 5 and 9, 0 returns
        /// the entry for 5, 9 returns the entry for 9 and 7 returns null.
        /// </summary>
        public CPartClassBinding partClassBinding(int partClassId)
        {
            if ((m_partClassBinding.Count != 0) && (partClassId == 0))
            {
                return m_partClassBinding[0];
            }

            CPartClassBinding binding = null;
            foreach (CPartClassBinding bindingLoopVariable in m_partClassBinding)
            {
                binding = bindingLoopVariable;
                if (binding.partClassId == partClassId)
                {
                    return binding;
                }
            }
            return null;
        }

        /// <summary>
        /// string representation
        /// </summary>
        public override string ToString()
        {
            // Gives an empty string for a definition whose name was never set.
            return m_name;
        }

        #region IDisposable Support
        /// <summary>
        /// Nothing to release, so Dispose(true) ends here.
        /// </summary>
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
