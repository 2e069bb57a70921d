/*
 * Gives the connector manager class a parameterless constructor that sets no state.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Welvidor.RevitCommonUtils
{
    partial class CQmdToRfaConnectorManager
    {
        public CQmdToRfaConnectorManager()
        {
        }
    }
}
