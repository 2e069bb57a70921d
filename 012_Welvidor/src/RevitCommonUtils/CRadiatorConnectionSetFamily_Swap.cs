using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    public partial class CRadiatorConnectionSetFamily
    {
        private const string k_swapParameterName = "SwapConnectors";

        /// <summary>
        /// The connection set can be turned to the other side of the radiator: a yes/no type
        /// parameter decides it, and each linked pair of connectors follows it through their
        /// elements' visibility.
        /// </summary>
        private unsafe bool setConnectorSwappingFormula(ref Document familyDocument, CQmodel* updatedQmodel)
        {
            FamilyManager familyManager = familyDocument.FamilyManager;
            FamilyParameter swap = familyManager.get_Parameter(k_swapParameterName);
            if (swap == null)
            {
                swap = familyManager.AddParameter(k_swapParameterName, BuiltInParameterGroup.PG_GENERAL, ParameterType.YesNo, false);
                familyManager.Set(swap, 0);
            }
            foreach (CRevFamilyConnector connector in m_rfaNonElectricalConnectors)
            {
                if (connector.connectorElement == null || connector.linkedQmdConnectorId <= 0)
                {
                    continue;
                }
                Parameter visible = connector.connectorElement.get_Parameter(BuiltInParameter.IS_VISIBLE_PARAM);
                if (visible != null)
                {
                    familyManager.AssociateElementParameterToFamilyParameter(visible, swap);
                }
            }
            return true;
        }
    }
}
