using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Welvidor.Lang;
using RevitSimpleLib;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Has no members, so it holds no connection points yet.
    /// </summary>
    class CQmdToRfaConnectorManager
    {
        public CQmdToRfaConnectorManager()
        {
        }
    }
}
