using Autodesk.Revit.DB;


namespace Welvidor.SymbolUtils
{
    /// <summary>
    /// Load options that always accept the reload and always overwrite the parameter values of a
    /// family that is already loaded.
    /// </summary>
    public class AutomaticFamilyLoadOptions : Autodesk.Revit.DB.IFamilyLoadOptions
    {
        /// <summary>
        /// Called before family  is loaded.
        /// </summary>
        /// <param name="familyInUse">True if there are already instances of the family in the document.</param>
        /// <param name="overwriteParameterValues">Whether or not to overwrite its existing parameters returning.</param>
        /// <returns></returns>
        public virtual bool OnFamilyFound(bool familyInUse, out bool overwriteParameterValues)
        {
            // Returning true continues the load even when instances of the family already exist.
            overwriteParameterValues = true;
            return true;
        }

        public virtual bool OnSharedFamilyFound(Autodesk.Revit.DB.Family sharedFamily, bool familyInUse, out FamilySource source, out bool overwriteParameterValues)
        {
            // The default FamilySource is whatever the enum's zero value is; it is not selected
            // explicitly.
            source = default(FamilySource);
            overwriteParameterValues = true;
            return true;
        }
    }
}
