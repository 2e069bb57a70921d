/*
 * Extension helpers for family instances that read the family's part type and the space or room
 * holding the instance. The room and space lookups skip null and demolished instances, using
 * IsDemolished from ElementExtensions. They turn an InvalidOperationException from the property
 * read into a false result with a null out value.
 */
namespace Welvidor.RevitAPI.Element {
    using System;

    /// <summary>
    /// FamilyInstance extension methods.
    /// </summary>
    public static class FamilyInstanceExtension {
        /// <summary>
        /// Fetch part type of the instance's family.
        /// </summary>
        /// <param name="instance">family instance</param>
        /// <returns>part type</returns>
        public static Autodesk.Revit.DB.PartType PartType(this Autodesk.Revit.DB.FamilyInstance instance) {
            if (instance == null) throw new ArgumentNullException("instance");
            // The part type is read from the family's built-in parameter, not from the instance. A
            // missing parameter and an integer outside the PartType enum both yield
            // (PartType)(-1), so callers compare against that value.
            var par = instance.Symbol.Family.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.FAMILY_CONTENT_PART_TYPE);
            if (par == null) return (Autodesk.Revit.DB.PartType)(-1);
            if (Enum.IsDefined(typeof(Autodesk.Revit.DB.PartType), par.AsInteger())) {
                return (Autodesk.Revit.DB.PartType)par.AsInteger();
            } else {
                return (Autodesk.Revit.DB.PartType)(-1);
            }
        }

        public static bool TryGetSpace(this Autodesk.Revit.DB.FamilyInstance instance, out Autodesk.Revit.DB.Mechanical.Space space) {
            // space is cleared first, so every path that returns false, including null or
            // demolished input, leaves it null.
            space = null;
            if (instance != null && !instance.IsDemolished()) {
                try {
                    space = instance.Space;
                } catch (Autodesk.Revit.Exceptions.InvalidOperationException) {
                    space = null;
                }
            }
            return (space != null);
        }

        public static bool TryGetRoom(this Autodesk.Revit.DB.FamilyInstance instance, out Autodesk.Revit.DB.Architecture.Room room) {
            room = null;
            if (instance != null && !instance.IsDemolished()) {
                try {
                    room = instance.Room;
                } catch (Autodesk.Revit.Exceptions.InvalidOperationException) {
                    room = null;
                }
                return (room != null);
            }
            return false;
        }
    }
}
