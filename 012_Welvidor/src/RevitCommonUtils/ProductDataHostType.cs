/*
 * Where product data is held: on a family, a family symbol or an element type, numbered 0 to 2.
 */
using System.Resources;
using System.Windows.Media;
using Autodesk.Revit.DB;
using Welvidor.RevitCommonUtils.Trace;
using Welvidor.SymbolUtils;
using Color = System.Windows.Media.Color;

namespace Welvidor.RevitCommonUtils
{
    public enum ProductDataHostType
    {
        Family = 0,
        FamilySymbol = 1,
        ElementType = 2,
    }
}
