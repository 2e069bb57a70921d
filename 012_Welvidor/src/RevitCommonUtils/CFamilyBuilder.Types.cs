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
                return false;
            }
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
            foreach (FamilyType type in familyManager.Types)
            {
                if (type.Name == typeName)
                {
                    currentType = type;
                }
            }
            if (currentType == null)
            {
                currentType = familyManager.NewType(typeName);
            }
            familyManager.CurrentType = currentType;
        }

        /// <summary>
        /// Adds the current product's family and user shared parameters to the family document.
        /// </summary>
        protected Boolean setRfaParameters()
        {
            Boolean result = true;
            using (CParameterManager manager = new CParameterManager(m_familyDocument))
            {
                if (m_currentProductFamily.familyParams != null)
                {
                    foreach (CFamilyParamDef def in m_currentProductFamily.familyParams)
                    {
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
        /// Releases the product families and the family document handles.
        /// </summary>
        protected virtual void DisposeMgdResources()
        {
            if (m_productFamilies != null)
            {
                foreach (CProductFamily productFamily in m_productFamilies)
                {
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
