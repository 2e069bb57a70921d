using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils.RFAValidation
{
    public partial class RFAValidationManager
    {
        /// <summary>
        /// The family is compared with the product model its product data describes; the model
        /// is built by the native product engine from that data. A family without product data,
        /// or one the engine gives no model for, is reported as an error.
        /// </summary>
        private void ValidateFamily(Document familyDocument, ref COperationResult result)
        {
            string name = familyDocument.OwnerFamily != null ? familyDocument.OwnerFamily.Name : familyDocument.Title;
            string qpdHex = familyDocument.OwnerFamily != null ? new CMagiProductData(familyDocument.OwnerFamily).qpdHex : null;
            if (string.IsNullOrEmpty(qpdHex))
            {
                result.addMessage(COperationResultMessage.MessageType.Error, name, "Family has no product data");
                return;
            }
            unsafe
            {
                CQmodel* qm = QmodelNative.buildFromProductData(new CQbDataConverter(qpdHex).bytes);
                if (qm == null || qm->rfa == null)
                {
                    result.addMessage(COperationResultMessage.MessageType.Error, name, "No product model for the product data");
                    return;
                }
                using (CQmdRfaGeometryComparer comparer = new CQmdRfaGeometryComparer(qm->rfa, familyDocument))
                {
                    comparer.compareSolids(ref result);
                    comparer.compareNestedInstances(ref result);
                    comparer.compareArrays(ref result);
                    comparer.compareConnectors();
                }
            }
        }
    }
}
