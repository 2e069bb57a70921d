// Stand-in for the host's (Autodesk Revit) extensible-storage Entity: the values of one schema's
// fields, stored on an element by Element.SetEntity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public partial class Entity
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Entity()
        {
        }

        public Entity(Schema schema)
        {
            Schema = schema ?? throw new Exceptions.ArgumentException("The schema is null.");
        }

        public Entity(Entity other)
        {
            Schema = other.Schema;
            foreach (var v in other.values)
            {
                values[v.Key] = Copy(v.Value);
            }
        }

        public Schema Schema { get; }

        public bool IsValid() => Schema != null;

        public void Set<FieldType>(Field field, FieldType value)
        {
            Check(field, typeof(FieldType));
            values[field.FieldName] = Copy(value);
        }

        public void Set<FieldType>(string fieldName, FieldType value) => Set(Lookup(fieldName), value);

        public FieldType Get<FieldType>(Field field)
        {
            Check(field, typeof(FieldType));
            if (values.TryGetValue(field.FieldName, out var v))
            {
                return (FieldType)Copy(v);
            }
            return (FieldType)Empty(field);
        }

        public FieldType Get<FieldType>(string fieldName) => Get<FieldType>(Lookup(fieldName));

        private Field Lookup(string fieldName)
        {
            return Schema?.GetField(fieldName) ?? throw new Exceptions.ArgumentException("The schema has no field " + fieldName + ".");
        }

        private void Check(Field field, Type requested)
        {
            if (Schema == null || field == null || field.Schema != Schema)
            {
                throw new Exceptions.ArgumentException("The field does not belong to the entity's schema.");
            }
            if (!FieldTypeOf(field).IsAssignableFrom(requested) && !requested.IsAssignableFrom(FieldTypeOf(field)))
            {
                throw new Exceptions.ArgumentException("The field holds values of another type.");
            }
        }

        private static Type FieldTypeOf(Field field)
        {
            switch (field.ContainerType)
            {
                case ContainerType.Array: return typeof(IList<>).MakeGenericType(field.ValueType);
                case ContainerType.Map: return typeof(IDictionary<,>).MakeGenericType(field.KeyType, field.ValueType);
                default: return field.ValueType;
            }
        }

        private static object Empty(Field field)
        {
            switch (field.ContainerType)
            {
                case ContainerType.Array: return Activator.CreateInstance(typeof(List<>).MakeGenericType(field.ValueType));
                case ContainerType.Map: return Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(field.KeyType, field.ValueType));
                default:
                    if (field.ValueType == typeof(string)) return string.Empty;
                    if (field.ValueType == typeof(ElementId)) return ElementId.InvalidElementId;
                    if (field.ValueType == typeof(Entity)) return new Entity();
                    return field.ValueType.IsValueType ? Activator.CreateInstance(field.ValueType) : null;
            }
        }

        // Containers are copied, so later changes to the caller's list or map do not reach the entity.
        private static object Copy(object value)
        {
            var type = value?.GetType();
            if (type != null && type.IsGenericType && value is IDictionary)
            {
                return Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(type.GetGenericArguments()), value);
            }
            if (type != null && value is IList && !(value is Array))
            {
                var item = type.GetInterfaces().First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>)).GetGenericArguments()[0];
                return Activator.CreateInstance(typeof(List<>).MakeGenericType(item), value);
            }
            return value;
        }
    }

    public partial class ExtensibleStorageFilter : ElementFilter
    {
        private readonly Guid schemaGuid;

        public ExtensibleStorageFilter(Guid schemaGuid) : base(false)
        {
            this.schemaGuid = schemaGuid;
        }

        internal override bool Test(Element element) => element.GetEntitySchemaGuids().Contains(schemaGuid);
    }
}
