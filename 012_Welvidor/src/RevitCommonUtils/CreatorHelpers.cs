/*
 * ElementDataField numbers the data fields stored in families from 0 to 6. VisibilityDetailLevel
 * gives named detail-level combinations fixed numbers that are used as written.
 */
using System.Resources;
using System.Windows.Media;
using Autodesk.Revit.DB;
using Welvidor.RevitCommonUtils.Trace;
using Welvidor.SymbolUtils;
using Color = System.Windows.Media.Color;

namespace Welvidor.RevitCommonUtils
{
    // For handling storage of BelviLix specific data in families
    public enum ElementDataField
    {
        MagiAdditionalSymbolId = 0,
        MagiFlags = 1,
        MagiProductFamilyId = 2,
        MagiQpd = 3,
        Magi2DSymbolFile = 4,
        MagiSymbolId = 5,
        MagiXML = 6
    }

    public enum VisibilityDetailLevel
    {
        Fine = 32830,
        FineMedium = 49214,
        FineMediumCoarse = 57406,
        MediumCoarsePlan = 24586,
    }

}
