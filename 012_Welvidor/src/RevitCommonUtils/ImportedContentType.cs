/*
 * Kinds of imported content, numbered from 1: the main symbol, an additional symbol, and
 * electrical or sprinkler operation areas.
 */
using System.Resources;
using System.Windows.Media;
using Autodesk.Revit.DB;
using Welvidor.RevitCommonUtils.Trace;
using Welvidor.SymbolUtils;
using Color = System.Windows.Media.Color;

namespace Welvidor.RevitCommonUtils
{
    public enum ImportedContentType
    {
        MainSymbol = 1,
        AdditionalSymbol,
        ElectricalOperationArea,
        SprinklerOperationArea
    }

}
