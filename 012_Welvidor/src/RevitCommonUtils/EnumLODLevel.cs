/*
 * LODLevel uses 0 and the single bits 1, 2 and 4, so levels can be combined with OR, as
 * LOD200|LOD350 = 5. parameterValidity starts at 1, and each member carries a Description
 * attribute holding display text for its context.
 */
using System.Resources;
using System.Windows.Media;
using Autodesk.Revit.DB;
using Welvidor.RevitCommonUtils.Trace;
using Welvidor.SymbolUtils;
using Color = System.Windows.Media.Color;

namespace Welvidor.RevitCommonUtils
{
    public enum LODLevel
    {
        NONE = 0,
        LOD200 = 1,
        LOD300 = 2,
        LOD350 = 4
    }

    /// <summary>
    /// Indicates in which context in Revit family resource is validated
    /// </summary>
    public enum parameterValidity
    {
        [System.ComponentModel.Description("BelviLix")]
        SharedProject = 1,
        [System.ComponentModel.Description("Family Creation")]
        FamilyCreation,
        [System.ComponentModel.Description("3rd party RFA")]
        Rfa3rdParty
    }
}
