/*
 * Revit external command with manual transaction and regeneration modes; Execute performs no work
 * and always returns success.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Welvidor.RevitCommonUtils.Trace;

namespace Welvidor.RevitCommonUtils.Developer
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class SmokeTest : IExternalCommand
    {
        public Result Execute(ExternalCommandData data, ref string message, ElementSet elements)
        {
            return Result.Succeeded;
        }
    }
}
