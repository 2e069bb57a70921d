/*
 * connectionPointType lists connector kinds with implicit values, so unknown is 0 and each later
 * member takes the next number; inserting a member shifts every value after it. parameterType
 * starts at 1, so its default value 0 names no member.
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
    public enum connectionPointType
{
    unknown,
    ductUndefined, 
    ductSupply,
    ductOutdoor,
    ductExtract, 
    ductExhaust, 
    pipeUndefined, 
    pipeSupply, 
    pipeSupplyHeating, 
    pipeSupplyCooling,
    pipeReturn, 
    pipeReturnHeating, 
    pipeReturnCooling,
    pipeHeating,
    pipeCooling,
    waterCold, 
    waterHot, 
    waterCirculation,
    sprinkler,
    sewer,
    cable,
    gas,
}

    /// <summary>
    /// Enum to check which parameter best matches with name in the MEPConnector
    /// </summary>
    public enum parameterType { BultInParam = 1, CParam, CSharedParam };

}
