/*
 * Wraps an extensible-storage entity so that a field is written only when the new value differs
 * from the stored one, and records whether any write has happened. SetFieldValue compares values
 * with EntityFieldValueEqualityComparer and marks changes as pending. SaveTo writes the entity to
 * an element only when changes are pending or the save is forced, then clears the flag.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Entity = Autodesk.Revit.DB.ExtensibleStorage.Entity;

namespace Welvidor.RevitAPI.ExtStorage
{
    public class StorageEntity
    {
        /// <summary>
        /// Instances come only from FromEntity, which rejects null, so ApiEntity is never null.
        /// </summary>
        private StorageEntity()
        {
        }

        public Entity ApiEntity { get; private set; }

        public bool ChangesPending { get; private set; }

        public static StorageEntity FromEntity(Entity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }
            
            return new StorageEntity() { ApiEntity = entity };
        }

        public void SaveTo(Autodesk.Revit.DB.Element targetElement)
        {
            SaveTo(targetElement, false);
        }

        public void SaveTo(Autodesk.Revit.DB.Element targetElement, bool forceSave)
        {
            if (forceSave || ChangesPending)
            {
                targetElement.SetEntity(ApiEntity);
                // The flag is cleared only after SetEntity returns, so a failed write leaves the
                // changes pending.
                ChangesPending = false;
            }
        }

        public void SetFieldValue<T>(string fieldName, T newValue)
        {
            // The field is looked up by name in the entity's own schema.
            var targetField = ApiEntity.Schema.GetField(fieldName);
            SetFieldValue(targetField, newValue);
        }

        public void SetFieldValue<T>(Field targetField, T newValue)
        {
            if (ValueUpdateNeeded(targetField, newValue))
            {
                ApiEntity.Set(targetField, newValue);
                ChangesPending = true;
            }
        }

        private bool ValueUpdateNeeded(Field targetField, object newValue)
        {
            var equalityComparer = new EntityFieldValueEqualityComparer(targetField);
            
            var oldValue = ApiEntity.GetFieldValue(targetField);
            return !equalityComparer.Equals(newValue, oldValue);
        }
    }
}
