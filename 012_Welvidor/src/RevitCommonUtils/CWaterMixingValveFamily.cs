/*
 * Water mixing valve family that builds a CConnectorInfo for each connector and disposes the same
 * way as the other family classes. connectorInfo copies the connector's qmdTypeID and the given
 * index, sets the QPD ids to zero and the heating and cooling flags to false, and marks the
 * circuit role from the type id.
 */
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Xml.Serialization;

using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;


namespace Welvidor.RevitCommonUtils
{
    public partial class CWaterMixingValveFamily : CProductFamily
    {
        protected CConnectorInfo connectorInfo(CRevFamilyConnector rfaConnector, int connectorIndex)
        {
            CConnectorInfo result = null;
            //
            // Override: set seconday / primary circuit
            //
            result = new CConnectorInfo();
            result.qmdConnectorId = rfaConnector.qmdTypeID;
            result.qpdFunctionId = 0;
            result.qpdSubItemId = 0;
            result.qpdSystemId = 0;
            result.isCooling = false;
            result.isHeating = false;
            result.id = connectorIndex;
            result.isPrimaryCircuit = false;
            result.isSecondaryCircuit = false;
            // 421 and 441 are primary, and 442 to 459 are secondary. Every other id, including 422
            // to 440, leaves both flags false. Example: 450 gives secondary; 300 gives neither.
            if (rfaConnector.qmdTypeID == 421 || rfaConnector.qmdTypeID == 441)
            {
                result.isPrimaryCircuit = true;
                result.isSecondaryCircuit = false;
            }
            else if (rfaConnector.qmdTypeID >= 442 && rfaConnector.qmdTypeID <= 459)
            {
                result.isPrimaryCircuit = false;
                result.isSecondaryCircuit = true;
            }
            return result;
        }


        [
        HandleProcessCorruptedStateExceptions
        ]
        protected override void Dispose([
                MarshalAs(UnmanagedType.U1)
                ]
          bool A_0)
        {
            // True runs managed cleanup and false runs unmanaged cleanup. Either way, the finally
            // block still calls the base if the cleanup throws.
            if (A_0)
            {

                try
                {
                    //
                    // Get rid of the managed resources - 
                    // other CRefControl subclasses, if any
                    //
                    this.disposeManagedResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // Let go of unmanaged resources, like .NET wrappers around native resources - like file services, not
                    // e.g. db handlers, file access, etc
                    this.disposeUnmanagedResources();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

}
