/*
 * The parametric builder completes a family. When the database yields a product model, it first
 * converts that model into the family document. Then, in one family transaction, it adds the
 * product's type with its parameters and runs the post steps, rolling everything back on any
 * failure. On success the same family document is handed back as the complete one.
 */
using System;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    public partial class CFamilyBuilderParametric
    {
        /// <summary>
        /// Makes the product's type current, marks that a type has been added and then sets the
        /// type's parameters.
        /// </summary>
        public override Boolean addType(Transaction projDocTr)
        {
            selectCurrentType();
            m_isFirstType = false;
            return setFamilyTypeParameters();
        }

        /// <summary>
        /// Converts the product's model (when the product database gives one for its data, with
        /// the product's model parameters), then adds the product's type with its parameters and
        /// runs the post steps on the family document.
        /// </summary>
        public override unsafe Boolean createCompleteFamily(ref Document completeFamilyDocument, ref COperationResult result)
        {
            if (m_familyDocument == null || m_currentProductFamily == null)
            {
                result.addMessage(COperationResultMessage.MessageType.Error, "", "No family document to complete");
                return false;
            }
            byte[] productData = m_qb != null ? m_qb->productData(m_currentProductFamily.productId) : null;
            CQmodel* qm = productData != null ? QmodelNative.buildFromProductData(productData, m_currentProductFamily.rfaParams) : null;
            // Without a database, without product data or without an rfa part in the model, the
            // conversion is skipped and only the type and post steps run.
            if (qm != null && qm->rfa != null)
            {
                using (CQmd2013ToRfa converter = new CQmd2013ToRfa())
                {
                    // getUpdatedQmodel runs first, and the converter is not called when it fails;
                    // either failure ends the method before any type is added.
                    if (!getUpdatedQmodel(qm) || !converter.createRfa(m_projectDocument, m_familyDocument, m_qb, qm, m_currentProductFamily, m_templateFolder))
                    {
                        result.addMessage(COperationResultMessage.MessageType.Error, m_currentProductFamily.productId, "Product model could not be converted");
                        return false;
                    }
                }
            }
            // The type parameters and the post steps share one transaction, so a failure in either
            // rolls back both.
            using (Transaction transaction = new Transaction(m_familyDocument, "Family type parameters"))
            {
                transaction.Start();
                // addType gets null as its project transaction because only the family document
                // changes here.
                if (!addType(null) || !runPostHandlings())
                {
                    transaction.RollBack();
                    result.addMessage(COperationResultMessage.MessageType.Error, m_currentProductFamily.productId, "Family could not be completed");
                    return false;
                }
                transaction.Commit();
            }
            completeFamilyDocument = m_familyDocument;
            return true;
        }

        public override Boolean setFamilyTypeParameters()
        {
            // With &&, the symbol parameters are set only after setRfaParameters succeeds.
            return setRfaParameters() && m_currentProductFamily.setSymbolParameters(m_currentType);
        }

        protected override unsafe Boolean runPostHandlings()
        {
            // The post-creation operations run only when the connectors were linked.
            return m_currentProductFamily.linkConnectors()
                && m_currentProductFamily.runPostRFACreationOperations(ref m_familyDocument, null);
        }

        /// <summary>
        /// Sets the model's detail levels for the conversion.
        /// </summary>
        protected override unsafe Boolean getUpdatedQmodel(CQmodel* qm)
        {
            // A null model gives false without touching the detail mode; the product's forced
            // conversion flag is passed through.
            return qm != null && CGmModelBuilder.setDetailMode(qm, false, m_currentProductFamily.forcedCATConversion);
        }
    }
}
