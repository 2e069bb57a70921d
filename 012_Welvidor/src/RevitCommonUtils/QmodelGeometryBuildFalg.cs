/*
 * Build options as single bits from 0x0001 to 0x0020, combinable with OR, as in
 * DropAllCatUserItems|BuildVariableEquations = 0x000A.
 */
using System.Resources;
using System.Windows.Media;
using Autodesk.Revit.DB;
using Welvidor.RevitCommonUtils.Trace;
using Welvidor.SymbolUtils;
using Color = System.Windows.Media.Color;

namespace Welvidor.RevitCommonUtils
{
    public enum QmodelGeometryBuildFalg
{
    DropCatItemsMarkedInvisible = 0x0001,
    DropAllCatUserItems = 0x0002,
    DropAllNotExistingItems = 0x0004,
    BuildVariableEquations = 0x0008,
    bfBuildSubModels = 0x0010,
    bfLODDetailMode = 0x0020
}
}
