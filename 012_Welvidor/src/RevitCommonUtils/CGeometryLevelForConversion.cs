/*
 * Maps a QmodelGeometryBuildFalg set to a number: 0 when the DropAllCatUserItems bit is present,
 * otherwise 1.
 */
using System.Windows;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.ApplicationServices;

namespace Welvidor.RevitCommonUtils
{
    public class CGeometryLevelForConversion
    {
        public static double getQmdCATValue(QmodelGeometryBuildFalg qGeometryLevelForConversion)
        {
            double retVal = 0;
            // The masked comparison still matches when other flags are combined with
            // DropAllCatUserItems, so any such combination also yields 0.
            if ((qGeometryLevelForConversion & QmodelGeometryBuildFalg.DropAllCatUserItems)== QmodelGeometryBuildFalg.DropAllCatUserItems)
            {
                retVal = 0;
            }
            else
            {
                retVal = 1;
            }
            return retVal;
        }

    }
}
