using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Has no members, so it holds no connection points yet.
    /// </summary>
    partial class CQmdToRfaConnectorManager
    {
        public CQmdToRfaConnectorManager()
        {
        }
    }
}
