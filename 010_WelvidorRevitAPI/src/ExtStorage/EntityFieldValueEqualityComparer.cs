/*
 * Compares two values of one extensible-storage field by content, choosing how to compare from the
 * field's container type: simple values by their own Equals, arrays element by element in order,
 * and string-to-string maps key by key. GetHashCode is kept consistent with that content
 * comparison.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Welvidor.RevitAPI.ExtStorage
{
    public class EntityFieldValueEqualityComparer : IEqualityComparer
    {
        private readonly Field _field;

        public EntityFieldValueEqualityComparer(Field field)
        {
            _field = field;
        }

        public new bool Equals(object value1, object value2)
        {
            // The container type of the field given to the constructor picks the comparison, not
            // the runtime type of the arguments, so both values must have the shape that field
            // declares.
            switch (_field.ContainerType)
            {
                case ContainerType.Simple:
                    return SimpleValuesEqual(value1, value2);
                case ContainerType.Array:
                    return ArrayValuesEqual(value1, value2);
                case ContainerType.Map:
                    return MapValuesEqual(value1, value2);
                default:
                    throw new InvalidOperationException($@"Field container type ""{_field.ContainerType}"" not supported");
            }
        }

        public int GetHashCode(object entity)
        {
            // Equal arrays or maps need not share a hash code, so every non-simple value hashes to
            // 0, which keeps equal values on equal hashes.
            if (entity == null || _field.ContainerType != ContainerType.Simple)
            {
                return 0;
            }
            return entity.GetHashCode();
        }

        private bool SimpleValuesEqual(object val1, object val2)
        {
            return val1.Equals(val2);
        }

        private bool ArrayValuesEqual(dynamic list1, dynamic list2)
        {
            // Unequal counts settle the result at once. Otherwise the comparison is ordered, so
            // [1,2] and [2,1] are unequal.
            if (list1.Count != list2.Count)
            {
                return false;
            }
            return Enumerable.SequenceEqual(list1, list2);
        }

        private bool MapValuesEqual(dynamic dict1, dynamic dict2)
        {
            if (dict1.Count != dict2.Count)
            {
                return false;
            }

            // Only string-to-string maps are supported; any other map type throws.
            if (dict1 is IDictionary<string, string>)
            {
                return MapValuesEqual((IDictionary<string, string>)dict1, (IDictionary<string, string>)dict2);
            }
            
            throw new InvalidOperationException("Suport for this dictionary type not implemented.");
        }

        private bool MapValuesEqual(IDictionary<string, string> dict1, IDictionary<string, string> dict2)
        {
            // The counts are already equal, so finding every key of the first map in the second
            // with the same value proves the maps equal. For {"a":"1"} against {"a":"2"} the value
            // check returns false. Null keys are skipped.
            foreach(var key in dict1.Keys)
            {
                if (key == null) { continue; }
                if (!dict2.TryGetValue(key, out string val2))
                {
                    return false;
                }
                
                if (!string.Equals(dict1[key], val2))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
