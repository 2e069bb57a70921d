/*
 * Adds shared and plain parameters to a family document and gives each one the formula or default
 * value its binding carries for the family's category and part class. Shared parameters are looked
 * up by GUID and created from the external definition that CParamDefs holds. Plain parameters are
 * looked up by name and created from the definition's name, group and type. Every public path
 * first requires a family document and throws InvalidOperationException before changing anything
 * if it is not one. setFamilyParameter is the shared last step: a formula takes precedence over a
 * default value, and the default is written according to the parameter's storage type.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    public partial class CParameterManager
    {
        #region methods to add parameters to families

        /// <summary>
        /// Adds the shared parameter to the family (or returns the one there), bound as the
        /// category/part class binding says, with the binding's value or formula.
        /// </summary>
        public FamilyParameter addSharedFamilyParameter(CSharedParamId paramId, BuiltInCategory category, int partClassId)
        {
            // The id is resolved through the CParamDefs singleton, which may read its XML on first
            // use and throw.
            return addSharedFamilyParameter(CParamDefs.instance(m_application).definition(paramId), category, partClassId);
        }

        public Boolean addSharedFamilyParameters(List<CSharedParamId> paramIds, BuiltInCategory category, int partClassId)
        {
            Boolean bSuccess = true;
            foreach (CSharedParamId paramId in paramIds)
            {
                // The non-short-circuit & keeps trying every id after a failure. The result is
                // true only if every parameter was added or already present.
                bSuccess = bSuccess & (addSharedFamilyParameter(paramId, category, partClassId) != null);
            }
            return bSuccess;
        }

        /// <summary>
        /// Adds the shared parameters bound for the family's category; with setValues the binding's
        /// value or formula is also set.
        /// </summary>
        public Boolean addSharedFamilyParameters(List<CSharedParamDef> paramDefinitions, Boolean setValues)
        {
            Boolean bSuccess = true;
            // The category comes from the owner family, or is INVALID when that family has none.
            // Bindings here are looked up with part class 0.
            BuiltInCategory category = familyCategory();
            foreach (CSharedParamDef def in paramDefinitions)
            {
                FamilyParameter familyParam = addSharedFamilyParameter(def, category, 0);
                bSuccess = bSuccess & (familyParam != null);
                // A parameter that already existed is returned without values, so setValues is
                // what applies the binding to it. A newly added parameter gets its binding applied
                // a second time.
                if (familyParam != null && setValues)
                {
                    setFamilyParameter(familyParam, def.parameterBinding(category, 0));
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// Adds a (non shared) family parameter by name, with the value or formula of its binding.
        /// </summary>
        public FamilyParameter addFamilyParameter(CFamilyParamDef def, FamilySymbol symbol)
        {
            checkFamilyDocument();
            CParameterBinding binding = def.parameterBinding(familyCategory(), 0);
            // An existing parameter with this name is returned unchanged, whatever its type, and
            // its binding is not applied.
            FamilyParameter familyParam = m_document.FamilyManager.get_Parameter(def.name);
            if (familyParam == null)
            {
                // With no binding, the parameter is created as a type parameter.
                familyParam = m_document.FamilyManager.AddParameter(def.name, def.group, def.parameterType, binding != null && binding.isInstance);
                setFamilyParameter(familyParam, binding);
            }
            return familyParam;
        }

        /// <summary>
        /// Sets the value or formula of an existing shared family parameter from its binding.
        /// </summary>
        public Boolean setSharedFamilyParameter(CSharedParamDef def)
        {
            checkFamilyDocument();
            // Shared parameters are matched by GUID, not by name. A missing one returns false
            // without adding it.
            FamilyParameter familyParam = m_document.FamilyManager.get_Parameter(def.guid);
            if (familyParam == null)
            {
                return false;
            }
            return setFamilyParameter(familyParam, def.parameterBinding(familyCategory(), 0));
        }

        private FamilyParameter addSharedFamilyParameter(CSharedParamDef def, BuiltInCategory category, int partClassId)
        {
            checkFamilyDocument();
            // An existing parameter is returned as it is, without its binding values.
            FamilyParameter familyParam = m_document.FamilyManager.get_Parameter(def.guid);
            if (familyParam != null)
            {
                return familyParam;
            }
            // A null external definition means the parameter was not found in the shared parameter
            // file; this is traced and null is returned.
            if (def.externalDefinition == null)
            {
                StaticUtils.traceError(m_application, "CParameterManager::addSharedFamilyParameter: not in shared parameter file: " + def.name);
                return null;
            }
            CParameterBinding binding = def.parameterBinding(category, partClassId);
            // The binding's isInstance flag decides between an instance and a type parameter, and
            // no binding means a type parameter.
            familyParam = m_document.FamilyManager.AddParameter(def.externalDefinition, def.group, binding != null && binding.isInstance);
            setFamilyParameter(familyParam, binding);
            return familyParam;
        }

        /// <summary>
        /// A formula when the binding has one, else its default value when it has one.
        /// </summary>
        private Boolean setFamilyParameter(FamilyParameter familyParam, CParameterBinding binding)
        {
            if (familyParam == null || binding == null)
            {
                return false;
            }
            CCategoryBinding categoryBinding = binding as CCategoryBinding;
            // A category binding may build its formula from the document; any other binding gives
            // its stored formula.
            string formula = categoryBinding != null ? categoryBinding.getFormula(m_document) : binding.formula;
            if (!String.IsNullOrEmpty(formula))
            {
                // When a formula is set, the default value is ignored.
                m_document.FamilyManager.SetFormula(familyParam, formula);
                return true;
            }
            // A binding with neither a formula nor a default value counts as success.
            if (String.IsNullOrEmpty(binding.defaultValueStr))
            {
                return true;
            }
            switch (familyParam.StorageType)
            {
                case StorageType.String:
                    return setFamilyTypeParameter(m_document, familyParam, binding.defaultValueStr);
                case StorageType.Double:
                    return setFamilyTypeParameter(m_document, familyParam, binding.defaultValueDouble);
                case StorageType.Integer:
                    return setFamilyTypeParameter(m_document, familyParam, binding.defaultValueInt);
                case StorageType.ElementId:
                    // ElementId values are set directly on the family manager rather than through
                    // setFamilyTypeParameter.
                    m_document.FamilyManager.Set(familyParam, binding.defaultValueElementId);
                    return true;
                default:
                    return false;
            }
        }

        private BuiltInCategory familyCategory()
        {
            checkFamilyDocument();
            Family family = m_document.OwnerFamily;
            // For a built-in category, the integer value of its element id is the matching
            // BuiltInCategory value.
            return (family != null && family.FamilyCategory != null) ? (BuiltInCategory)family.FamilyCategory.Id.IntegerValue : BuiltInCategory.INVALID;
        }

        private void checkFamilyDocument()
        {
            if (m_document.IsFamilyDocument == false)
            {
                throw new InvalidOperationException("Allowed only for family documents");
            }
        }

        #endregion
    }
}
