/*
 * Lists how a subcategory is defined: not at all (-1), by a QMD existence parameter, or by
 * product.
 */
using System.Resources;
using System.Windows.Media;
using Autodesk.Revit.DB;
using Welvidor.RevitCommonUtils.Trace;
using Welvidor.SymbolUtils;
using Color = System.Windows.Media.Color;

namespace Welvidor.RevitCommonUtils
{
    public enum CSubCategoryDefintionMethod
    {
        NONE = -1,
        BY_QMD_EXISTENCE_PARAM = 10,
        BY_PRODUCT = 20
    };
}
