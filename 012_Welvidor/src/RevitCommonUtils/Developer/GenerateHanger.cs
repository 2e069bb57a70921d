/*
 * Revit external command with manual transaction and regeneration modes; its Execute does nothing
 * and always reports success.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Level = Autodesk.Revit.DB.Level;

namespace Welvidor.RevitCommonUtils.Developer
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class GenerateHanger : IExternalCommand
    {
        public Result Execute(ExternalCommandData data, ref string message, ElementSet elements)
        {
            return Result.Succeeded;
        }
    }
}
