/*
 * Radiator connection set family that links paired connectors and sets up connector swapping once
 * the family file exists. linkConnectors takes each non-electrical connector with a positive
 * linkedQmdConnectorId and links it to every connector whose qmdTypeID equals that id, when both
 * have a connector element. Revit InvalidOperationException and ArgumentException are traced and
 * skipped, so one failing pair does not stop the rest, and the method always returns true.
 * runPostRFACreationOperations returns whatever setConnectorSwappingFormula returns for the family
 * document and updated model.
 */
using System.Runtime.InteropServices;

using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
namespace Welvidor.RevitCommonUtils
{
    public partial class CRadiatorConnectionSetFamily : CPipeComponentFamily
    {
        [
            return: MarshalAs(UnmanagedType.U1)
        ]
        public override bool linkConnectors()
        {
            CRevFamilyConnector rfaSecondConnector = null;
            ArgumentException argumentException = null;

            InvalidOperationException invalidOperationException = null;
            //
            // Find pairs of connectors. If a connector has a link in qmodel
            // then link it with the other connector in the pair
            //
            foreach (CRevFamilyConnector rfaConnector in m_rfaNonElectricalConnectors)
            {
                // Zero or a negative value means no link. The inner scan covers every connector,
                // so one link id can match more than one partner.
                if (rfaConnector.linkedQmdConnectorId > 0)
                {
                    foreach (CRevFamilyConnector rfaSecondConnector1 in m_rfaNonElectricalConnectors)
                    {
                        rfaSecondConnector = rfaSecondConnector1;
                        //
                        // This connector is linked to the current one
                        //
                        if (rfaSecondConnector.qmdTypeID == rfaConnector.linkedQmdConnectorId)
                        {
                            try
                            {
                                // link the connectors
                                if (rfaConnector.connectorElement != null && rfaSecondConnector.connectorElement != null)
                                {
                                    // Links in one direction only. If the partner's own link id
                                    // points back, the outer loop reaches it later and links the
                                    // reverse way.
                                    rfaConnector.connectorElement.SetLinkedConnectorElement(rfaSecondConnector.connectorElement);
                                }
                            }
                            catch (InvalidOperationException exception)
                            {
                                invalidOperationException = exception;
                                // The null check above means connectorElement was non-null when
                                // the call threw, so reading its Document here works.
                                StaticUtils.traceError(rfaConnector.connectorElement.Document.Application, "CFamilyBuilder::linkConnectors exception: " + invalidOperationException.ToString());
                            }
                            catch (ArgumentException exception2)
                            {
                                argumentException = exception2;
                                StaticUtils.traceError(rfaConnector.connectorElement.Document.Application, "CFamilyBuilder::linkConnectors exception: " + argumentException.ToString());
                            }
                        }
                    }
                }
            }
            return true;
        }

        [
            return: MarshalAs(UnmanagedType.U1)
        ]
        public unsafe override bool runPostRFACreationOperations(ref Document familyDocument, CQmodel* updatedQmodel)
        {
            bool result = true;
            result = this.setConnectorSwappingFormula(ref familyDocument, updatedQmodel);
            return result;
        }
    }

}
