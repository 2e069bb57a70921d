using System;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    public partial class CFamilyBuilderParametric
    {
        public override Boolean addType(Transaction projDocTr)
        {
            selectCurrentType();
            m_isFirstType = false;
            return setFamilyTypeParameters();
        }

        /// <summary>
        /// Sets the current type's parameters and runs the post steps on the family document.
        /// </summary>
        public override Boolean createCompleteFamily(ref Document completeFamilyDocument, ref COperationResult result)
        {
            if (m_familyDocument == null || m_currentProductFamily == null)
            {
                result.addMessage(COperationResultMessage.MessageType.Error, "", "No family document to complete");
                return false;
            }
            if (!setFamilyTypeParameters() || !runPostHandlings())
            {
                result.addMessage(COperationResultMessage.MessageType.Error, m_currentProductFamily.productId, "Family could not be completed");
                return false;
            }
            completeFamilyDocument = m_familyDocument;
            return true;
        }

        public override Boolean setFamilyTypeParameters()
        {
            return setRfaParameters() && m_currentProductFamily.setSymbolParameters(m_currentType);
        }

        protected override unsafe Boolean runPostHandlings()
        {
            return m_currentProductFamily.linkConnectors()
                && m_currentProductFamily.runPostRFACreationOperations(ref m_familyDocument, null);
        }

        /// <summary>
        /// Sets the model's detail levels for the conversion.
        /// </summary>
        protected override unsafe Boolean getUpdatedQmodel(CQmodel* qm)
        {
            return qm != null && CGmModelBuilder.setDetailMode(qm, false, m_currentProductFamily.forcedCATConversion);
        }
    }
}
