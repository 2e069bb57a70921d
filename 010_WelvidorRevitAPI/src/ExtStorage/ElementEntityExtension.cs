using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Welvidor.RevitAPI.ExtStorage
{
    public static class ElementEntityExtension
    {
        /// <summary>
        /// Stores the storage entity's entity on the element.
        /// </summary>
        public static void SetEntity(this Autodesk.Revit.DB.Element element, StorageEntity entity)
        {
            entity.SaveTo(element, true);
        }

        /// <summary>
        /// Stores the entity on the element only when a field differs from what the element holds.
        /// </summary>
        public static void SetEntityCompare(this Autodesk.Revit.DB.Element element, Entity entity)
        {
            Entity current = element.GetEntity(entity.Schema);
            if (current != null && current.IsValid())
            {
                bool same = entity.Schema.ListFields().All(field =>
                    new EntityFieldValueEqualityComparer(field).Equals(entity.GetFieldValue(field), current.GetFieldValue(field)));
                if (same)
                {
                    return;
                }
            }
            element.SetEntity(entity);
        }
    }
}
