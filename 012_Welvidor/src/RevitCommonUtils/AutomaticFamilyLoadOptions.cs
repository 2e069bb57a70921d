using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
#if VER2020_OR_2021
using Autodesk.Revit.UI.Selection;
#endif
using Autodesk.Revit.ApplicationServices;
namespace Welvidor.RevitCommonUtils
{
    public class AutomaticFamilyLoadOptions : IFamilyLoadOptions
    {
        public virtual bool OnFamilyFound(bool familyInUse, out bool overwriteParameterValues)
        {
            overwriteParameterValues = true;
            return true;
        }

        public virtual bool OnSharedFamilyFound(
            Family sharedFamily,
            bool familyInUse,
            out FamilySource source,
            out bool overwriteParameterValues)
        {
            source = default(FamilySource);
            overwriteParameterValues = true;
            return true;
        }
    }
    public class FamilyLoadOptionsNoOverwriting : IFamilyLoadOptions
    {
        public virtual bool OnFamilyFound(bool familyInUse, out bool overwriteParameterValues)
        {
            overwriteParameterValues = false;
            return true;
        }

        public virtual bool OnSharedFamilyFound(
            Family sharedFamily,
            bool familyInUse,
            out FamilySource source,
            out bool overwriteParameterValues)
        {
            source = default(FamilySource);
            overwriteParameterValues = false;
            return true;
        }
    }

}
