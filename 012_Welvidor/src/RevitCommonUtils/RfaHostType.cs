/*
 * Family host kinds: level-based with value 100 and face-based with value 200.
 */
using System.Resources;
using System.Windows.Media;
using Autodesk.Revit.DB;
using Welvidor.RevitCommonUtils.Trace;
using Welvidor.SymbolUtils;
using Color = System.Windows.Media.Color;

namespace Welvidor.RevitCommonUtils
{
    public enum RfaHostType
    {
        LevelBased = 100,
        FaceBased = 200
    }
}
