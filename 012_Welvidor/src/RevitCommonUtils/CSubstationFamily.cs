/*
 * Substation family that links paired pipe connectors and frees its native 2D symbol model when
 * disposed. linkConnectors links each connector with a positive linkedQmdConnectorId to every
 * connector whose qmdTypeID equals it. It traces and skips Revit InvalidOperationException and
 * ArgumentException and always returns true. Dispose(true) releases the symbol and then disposes
 * the base even if the release throws. Dispose(false) goes straight to the base without touching
 * the symbol.
 */
using Autodesk.Revit.Exceptions;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
namespace Welvidor.RevitCommonUtils
{
    public class CSubstationFamily : CPipeDeviceFamily
    {
        private unsafe void releaseSymbolModel()
        {
            // Skips the native call when there is no symbol.
            if (this.m_mcs2Dsymbol != null)
            {
                Module1.deleteSymbolModel(this.m_mcs2Dsymbol, 1u);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override unsafe bool skipConnector(int qmdConnectorTypeId)
        {
            bool result = false;
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool linkConnectors()
        {
            CRevFamilyConnector rfaSecondConnector = null;
            ArgumentException exception2 = null;
            InvalidOperationException exception = null;

            // Find pairs of connectors. If a connector has a link in qmodel
            // then link it with the other connector in the pair
            foreach (CRevFamilyConnector rfaConnector in m_rfaNonElectricalConnectors)
            {
                // Zero or a negative value means the connector has no link, so it is passed over.
                if (rfaConnector.linkedQmdConnectorId > 0)
                {
                    foreach (CRevFamilyConnector rfaSecondConnector1 in m_rfaNonElectricalConnectors)
                    {
                        rfaSecondConnector = rfaSecondConnector1;
                        // This connector is linked to the current one
                        if (rfaSecondConnector.qmdTypeID == rfaConnector.linkedQmdConnectorId)
                        {
                            try
                            {
                                // link the connectors
                                if (rfaConnector.connectorElement != null && rfaSecondConnector.connectorElement != null)
                                {
                                    // Runs only when both connectors have an element; a pair with
                                    // a missing element is skipped silently.
                                    rfaConnector.connectorElement.SetLinkedConnectorElement(rfaSecondConnector.connectorElement);
                                }
                            }
                            catch (InvalidOperationException exception1)
                            {
                                exception = exception1;
                                StaticUtils.traceError(rfaConnector.connectorElement.Document.Application, "CFamilyBuilder::linkConnectors exception: " + exception.ToString());
                            }
                            catch (ArgumentException exception3)
                            {
                                exception2 = exception3;
                                StaticUtils.traceError(rfaConnector.connectorElement.Document.Application, "CFamilyBuilder::linkConnectors exception: " + exception2.ToString());
                            }
                        }
                    }
                }
            }
            return true;
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                try
                {
                    this.releaseSymbolModel();
                }
                finally
                {
                    base.Dispose(true);
                }
                // Returns here so that the base is not disposed a second time by the line below.
                return;
            }
            // On the finalizer path the native symbol is not released; that happens only on
            // explicit disposal.
            base.Dispose(false);
        }

    }
}
