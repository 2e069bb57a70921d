using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Welvidor.RevitAPI.ExtStorage
{
    public static class EntityExtensions
    {
        /// <summary>
        /// The current value of a field of any type: the value itself for a simple field, an IList
        /// for an array field and an IDictionary for a map field.
        /// </summary>
        public static object GetFieldValue(this Entity entity, Field field)
        {
            var type = field.ContainerType == ContainerType.Array
                ? typeof(IList<>).MakeGenericType(field.ValueType)
                : field.ContainerType == ContainerType.Map
                    ? typeof(IDictionary<,>).MakeGenericType(field.KeyType, field.ValueType)
                    : field.ValueType;
            var get = typeof(Entity).GetMethods().First(m => m.Name == nameof(Entity.Get) && m.IsGenericMethodDefinition
                && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(Field));
            return get.MakeGenericMethod(type).Invoke(entity, new object[] { field });
        }
    }
}
