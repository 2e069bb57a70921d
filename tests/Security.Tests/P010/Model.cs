using System;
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
            Family = Change(Doc, () => new Family(Doc, "Unit") { FamilyCategory = Doc.Settings.Categories[category] });
            A = Change(Doc, () => new FamilySymbol(Doc, Family, "A"));
            B = Change(Doc, () => new FamilySymbol(Doc, Family, "B"));
        }

        // A change to set the model up, in a transaction of its own as the host wants (or in the open one).
        internal static T Change<T>(Document doc, Func<T> change)
        {
            if (doc.IsModifiable)
            {
                return change();
            }
            using (var t = new Transaction(doc, "Set up"))
            {
                t.Start();
                T result = change();
                t.Commit();
                return result;
            }
        }

        internal static void Change(Document doc, Action change) => Change(doc, () => { change(); return 0; });
    }
}
