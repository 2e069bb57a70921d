/*
 * Shared steps of a family builder on its family document: placing the product's 2D symbol, making
 * the product's type current, adding its parameters and releasing what it holds. setRfaParameters
 * writes the class ids and the family and shared parameters through one parameter manager. It
 * folds each step's success into one result, so a failed step makes the result false without
 * stopping the others. DisposeMgdResources disposes the listed product families and drops the
 * builder's document and family references.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    public abstract partial class CFamilyBuilder
    {
        /// <summary>
        /// Places the current product's 2D symbol into the family document.
        /// </summary>
        protected unsafe Boolean add2DSymbol()
        {
            FamilyInstance symbolInstance = null;
            if (m_currentProductFamily == null || m_currentProductFamily.mcs2Dsymbol == null)
            {
                // Without a product family or its 2D symbol, nothing is placed and false is
                // returned.
                return false;
            }
            // The symbol goes at the origin with the X axis as its direction; the placed instance
            // is not used afterwards.
            return CFamilyCreator.placeSymbolTo3DRFA(ref m_familyDocument, m_currentProductFamily.mcs2Dsymbol, m_templateFolder,
                XYZ.Zero, XYZ.BasisX, ref symbolInstance, null);
        }

        /// <summary>
        /// Makes the current product's type the family's current type, adding it when missing.
        /// </summary>
        protected void selectCurrentType()
        {
            FamilyManager familyManager = m_familyDocument.FamilyManager;
            string typeName = m_currentProductFamily.symbolName;
            FamilyType currentType = null;
            // The loop does not stop at a match, so if several types share the name, the last one
            // wins.
            foreach (FamilyType type in familyManager.Types)
            {
                if (type.Name == typeName)
                {
                    currentType = type;
                }
            }
            if (currentType == null)
            {
                // A missing type is created under the product's symbol name, so later calls find
                // and reuse it.
                currentType = familyManager.NewType(typeName);
            }
            familyManager.CurrentType = currentType;
        }

        /// <summary>
        /// Adds the current product's family and user shared parameters to the family document,
        /// and its classes where the family's category has them: its part class and the class id
        /// of its record in the product database.
        /// </summary>
        protected unsafe Boolean setRfaParameters()
        {
            Boolean result = true;
            using (CParameterManager manager = new CParameterManager(m_familyDocument))
            {
                CParamDefs defs = CParamDefs.instance(m_app);
                // The non-short-circuit & runs both class parameter calls even when the first
                // fails; without a product database the class id written is 0.
                result = setClassParameter(manager, defs.definition(CParamId.ClassificationClassIdentifier), m_currentProductFamily.partClassId)
                    & setClassParameter(manager, defs.definition(CParamId.magiQpdClassId), m_qb != null ? (int)m_qb->productClassId(m_currentProductFamily.productId) : 0);
                if (m_currentProductFamily.familyParams != null)
                {
                    foreach (CFamilyParamDef def in m_currentProductFamily.familyParams)
                    {
                        // Each family parameter is still tried after an earlier failure, and a
                        // null return from the manager counts as a failure.
                        result = result & (manager.addFamilyParameter(def, m_currentType) != null);
                    }
                }
                if (m_currentProductFamily.userSharedParameterSet != null)
                {
                    result = result & manager.addSharedFamilyParameters(m_currentProductFamily.userSharedParameterSet, true);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true with nothing added when the definition has no binding for the family's
        /// category, so a category without that class counts as success. Otherwise the id is stored
        /// as text for a string parameter (1234 becomes "1234") and as an integer for any other
        /// storage type.
        /// </summary>
        private Boolean setClassParameter(CParameterManager manager, CFamilyParamDef def, int value)
        {
            if (def.categoryBinding((BuiltInCategory)m_currentProductFamily.rfaCategory) == null)
            {
                return true;
            }
            FamilyParameter parameter = manager.addFamilyParameter(def, m_currentType);
            return parameter.StorageType == StorageType.String
                ? CParameterManager.setFamilyTypeParameter(m_familyDocument, parameter, value.ToString())
                : CParameterManager.setFamilyTypeParameter(m_familyDocument, parameter, value);
        }

        /// <summary>
        /// Releases the product families and the family document handles.
        /// </summary>
        protected virtual void DisposeMgdResources()
        {
            if (m_productFamilies != null)
            {
                foreach (CProductFamily productFamily in m_productFamilies)
                {
                    // Each product family in the list is disposed before the list is cleared; the
                    // current product family and the documents are only dropped here, not disposed
                    // or closed.
                    productFamily.Dispose();
                }
                m_productFamilies.Clear();
            }
            m_currentProductFamily = null;
            m_familyDocument = null;
            m_familyInProject = null;
        }
    }
}
