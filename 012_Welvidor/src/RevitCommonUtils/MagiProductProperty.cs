/*
 * Internal product property numbers run from 0 to 8. Unlike ElementDataField, PartTypeId shifts
 * the later members here, so ProductFamilyId is 3 here but 2 there.
 */
using System;
using System.Resources;
using System.Windows.Media;
using Autodesk.Revit.DB;
using Welvidor.RevitCommonUtils.Trace;
using Welvidor.SymbolUtils;
using Color = System.Windows.Media.Color;

namespace Welvidor.RevitCommonUtils
{
    enum MagiProductProperty
{
    AdditionalSymbolId = 0,
    Flags = 1,
    PartTypeId = 2,
    ProductFamilyId = 3,
    Qpd = 4,
    SymbolFile = 5,
    SymbolId = 6,
    XML = 7,
    AttachmentsXML = 8,
}
}
