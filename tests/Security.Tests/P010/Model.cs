using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

namespace Security.Tests.P010
{
    // A small project on the host stand-in: one family of the given category with two symbols.
    internal class Model
    {
        public readonly Document Doc = new Document(new Application(), "Project");
        public readonly Family Family;
        public readonly FamilySymbol A, B;

        public Model(BuiltInCategory category = BuiltInCategory.OST_MechanicalEquipment)
        {
            Family = new Family(Doc, "Unit") { FamilyCategory = Doc.Settings.Categories[category] };
            A = new FamilySymbol(Doc, Family, "A");
            B = new FamilySymbol(Doc, Family, "B");
        }
    }
}
