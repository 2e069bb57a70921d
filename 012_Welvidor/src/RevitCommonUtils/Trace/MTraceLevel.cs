/*
 * Trace severities numbered from Error 1 to Note 3, so smaller values are more severe.
 */
using System.Diagnostics;
using System.Resources;
using System.Windows.Media;
using Autodesk.Revit.DB;
using Welvidor.RevitCommonUtils.Trace;
using Welvidor.SymbolUtils;
using Color = System.Windows.Media.Color;

namespace Welvidor.RevitCommonUtils.Trace
{
    public enum MTraceLevel
{
    Error = 1, 
    Warning = 2,
    Note = 3
}
}
