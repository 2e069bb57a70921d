using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    public partial class CSharedParamDef
    {
        /// <summary>
        /// Categories whose bindings are project bindings.
        /// </summary>
        public List<BuiltInCategory> validProjectCategories
        {
            get
            {
                if (m_validProjectCategories == null)
                {
                    m_validProjectCategories = new List<BuiltInCategory>();
                    foreach (CCategoryBinding binding in m_categoryBinding)
                    {
                        if (binding.isProject && !m_validProjectCategories.Contains(binding.category))
                        {
                            m_validProjectCategories.Add(binding.category);
                        }
                    }
                }
                return m_validProjectCategories;
            }
        }

        /// <summary>
        /// Binds the parameter to the category in the project: a new binding, or the category added
        /// to the existing one.
        /// </summary>
        public bool bindToCategory(Document document, BuiltInCategory builtInCategory)
        {
            Category category = document.Settings.Categories[builtInCategory];
            if (category == null || externalDefinition == null)
            {
                return false;
            }
            if (document.ParameterBindings.Contains(externalDefinition))
            {
                return addToExistingBinding(document, category);
            }
            return createNewBinding(document, category);
        }
    }
}
